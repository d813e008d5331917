// контрольная сумма дизайн-проекта (Budgeter.GetCheckSumForDesignProject)
public class CheckSumForDesignProject
{
	public string checkSum = string.Empty;
}
