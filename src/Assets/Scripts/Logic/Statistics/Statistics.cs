using System.Collections.Generic;

// статистика работы программы за все время (файл statisticsFileUri, XmlSerializer)
public class Statistics
{
	// дата "dd-MM-yyyy", с которой статистика считается собранной верно
	public string statisticsVersion = string.Empty;

	public int countDesignProjects;

	public float workTime;
	public float activityTime;
	public float activityPercent;

	public string bestCollection_designProjects = string.Empty;
	public string bestCollection_countViews = string.Empty;

	public List<StatisticsDay> days = new List<StatisticsDay>();
	public List<StatisticsCollection> collections = new List<StatisticsCollection>();
}
