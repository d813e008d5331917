// счетчики дизайн-проектов и просмотров одной коллекции (за все время и за текущие сутки)
public class StatisticsCollection
{
	public string brandName = string.Empty;
	public string collectionName = string.Empty;

	public int countDesignProjects;
	public int countDesignProjects_currentDay;

	public int countViews;
	public int countViews_currentDay;
}
