// точка замкнутого списка вершин полигона (для определения направления обхода)
public class OrderPoint
{
	public float x;
	public float y;

	public OrderPoint next;
}
