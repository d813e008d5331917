// контрольная сумма дизайн-проекта: список таких сумм хранит Requester
public class CheckSumForDesignProject
{
}
