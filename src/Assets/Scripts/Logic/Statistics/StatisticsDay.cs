// статистика работы программы за одни сутки
public class StatisticsDay
{
	// "dd-MM-yyyy"
	public string date = string.Empty;

	public int countDesignProjects;

	public float workTime;
	public float activityTime;
	public float activityPercent;

	public string bestCollection_designProjects = string.Empty;
	public string bestCollection_countViews = string.Empty;
}
