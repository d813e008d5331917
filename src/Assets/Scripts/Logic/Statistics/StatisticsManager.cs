using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


public class StatisticsManager : MonoBehaviour
{
    public Links links;

    public Statistics statistics;                    // данные о статистике

    private float statisticsWriteLastTime = 0.0f;    // последний раз, когда была произведина запись данных о статистике
    private bool isFirstChangeCollection = true;     // первое изменение коллекции с момента запуска программы
    private StatisticsDay currentStatisticsDay;      // текущие сутки, за которые ведется статистика работы

    public bool onDelayTimer;                       // включен ли таймер обработки паузы
    public float delayTime;                         // время бездействия, которое вычитается из времени активной работы (н-р: 240 == 4 минуты)
    public float lastTimeDelayTimeCheck;            // сколько было времени, когда была проведена последняя проверка

    public void ProcessLateUpdate()
    {

    }

    public void LoadStatistics()
    {
        print("LoadStatistics");

        statistics = (Statistics)Tools.LoadXml(typeof(Statistics), links.parser.statisticsFileUri);

        if (statistics == null)
        {
            // файл статитики на устройстве отсутствует - создаем новый
            CreateNewStatistics();
        }
        else
        {
            DateTime statisticsVersion = new DateTime(1900, 1, 1);

            try
            {
                // парсим дату, до которой считается статистика собранной верно
                statisticsVersion = DateTime.ParseExact(statistics.statisticsVersion, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            }
            catch
            {

            }

            if (statisticsVersion < new DateTime(2015, 01, 25))
            {
                // текущая статистика собрана неверно - создаем новую
                CreateNewStatistics();
            }
            else
            {
                // проверяем, существуют ли данные для сегодняшнего дня
                currentStatisticsDay = GetDayFromStatisticsByDate(DateTime.Now);

                if (currentStatisticsDay == null)
                {
                    // статистики за сегодняшний день не существует - создаем и добавляем в общую оказаку
                    AddCurrentDayToStatistics();
                }
            }
        }
    }

    public void SaveStatistics()
    {
        if (statistics == null || currentStatisticsDay == null || currentStatisticsDay != GetDayFromStatisticsByDate(DateTime.Now))
        {
            // загружаем статистику, если ее не была выполнена ранее
            // или если запись выполняется за сутки до смены даты
            LoadStatistics();

            return;
        }

        float diffTime = Time.realtimeSinceStartup - statisticsWriteLastTime;                           // сколько провел времени с последнего обновления
        float diffActivityTime = diffTime - delayTime;                                                  // сколько провел времени за активной работой

        statistics.workTime += diffTime;
        statistics.activityTime += diffActivityTime;

        currentStatisticsDay.workTime += diffTime;
        currentStatisticsDay.activityTime += diffActivityTime;

        // округляем до целых значений
        statistics.workTime = Mathf.Round(statistics.workTime);
        statistics.activityTime = Mathf.Round(statistics.activityTime);

        currentStatisticsDay.workTime = Mathf.Round(currentStatisticsDay.workTime);
        currentStatisticsDay.activityTime = Mathf.Round(currentStatisticsDay.activityTime);

        statistics.activityPercent = statistics.activityTime / statistics.workTime;
        currentStatisticsDay.activityPercent = currentStatisticsDay.activityTime / currentStatisticsDay.workTime;

        statisticsWriteLastTime = Time.realtimeSinceStartup;
        lastTimeDelayTimeCheck = Time.realtimeSinceStartup;

        delayTime = 0.0f;

        // найти коллекцию с наибольшим количеством реализованных проектов и количеством просмотров
        StatisticsCollection bestCollection_countDesignProjects = null;
        StatisticsCollection bestCollection_countViews = null;

        /* данные за все время */

        if (bestCollection_countDesignProjects != null)
        {
            statistics.bestCollection_designProjects = bestCollection_countDesignProjects.brandName + "_-_" + bestCollection_countDesignProjects.collectionName;
        }
        else
        {
            statistics.bestCollection_designProjects = "отсутствует";
        }

        if (bestCollection_countViews != null)
        {
            statistics.bestCollection_countViews = bestCollection_countViews.brandName + "_-_" + bestCollection_countViews.collectionName;
        }
        else
        {
            statistics.bestCollection_countViews = "отсутствует";
        }

        /* данные за текущие сутки */

        bestCollection_countDesignProjects = null;
        bestCollection_countViews = null;

        if (bestCollection_countDesignProjects != null)
        {
            currentStatisticsDay.bestCollection_designProjects = bestCollection_countDesignProjects.brandName + "_-_" + bestCollection_countDesignProjects.collectionName;
        }
        else
        {
            currentStatisticsDay.bestCollection_designProjects = "отсутствует";
        }

        if (bestCollection_countViews != null)
        {
            currentStatisticsDay.bestCollection_countViews = bestCollection_countViews.brandName + "_-_" + bestCollection_countViews.collectionName;
        }
        else
        {
            currentStatisticsDay.bestCollection_countViews = "отсутствует";
        }

        // удаляем данные о коллекциях, т.к. они не должны записываться
        statistics.collections = new List<StatisticsCollection>();


        // сохраняем данные
        Tools.SaveXml(statistics, links.parser.statisticsFileUri);
    }

    private void CreateNewStatistics()
    {
        statistics = new Statistics();

        // ВНИМАНИЕ: если изменяется дата, то необходимо учитывать этот факт в соответствующем разделе метода LoadStatistics
        statistics.statisticsVersion = new DateTime(2015, 01, 25).ToString("dd-MM-yyyy");

        AddCurrentDayToStatistics();

        // додаем статистику по коллекциям
        foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
        {
            if (collection.isDummyCollection)
            {
                // заглушки не добавляем в статистику
                continue;
            }

            StatisticsCollection statisticsCollection = new StatisticsCollection();
            statisticsCollection.brandName = collection.brandName;
            statisticsCollection.collectionName = collection.collectionName;

            statistics.collections.Add(statisticsCollection);
        }
    }

    private void AddCurrentDayToStatistics()
    {
        // додаем текущие сутки в статистику
        StatisticsDay statisticsDay = new StatisticsDay();
        statisticsDay.date = DateTime.Now.ToString("dd-MM-yyyy");

        statistics.days.Add(statisticsDay);
        currentStatisticsDay = statisticsDay;

        // сбрасываем счетчик текущих суток статистики для всех коллекций
        ResetCounterForAllCollections();
    }

    private void UpdateCollectionsInStatistics()
    {
        List<Collection> allCollections = Parser.GetAllCollectionsForBrands(links.parser.brands);

        // проверяем текущую статистику на наличие коллекций, которых больше нет

        for (int i = 0; i < statistics.collections.Count; i++)
        {
            StatisticsCollection statisticsCollection = statistics.collections[i];

            Collection collection = links.parser.GetCollectionByNameAndBrand(statisticsCollection.collectionName, statisticsCollection.brandName, allCollections);

            if (collection == null)
            {
                statistics.collections.RemoveAt(i);
                i--;
            }
        }

        // проверяем список коллекций на наличие новых коллекций

        foreach (Collection collection in allCollections)
        {
            if (collection.isDummyCollection)
            {
                // заглушки не добавляем в статистику
                continue;
            }

            StatisticsCollection statisticsCollection = GetCollectionFromStatisticsByName(collection.brandName, collection.collectionName);

            if (statisticsCollection == null)
            {
                // новая коллекция - создаем контейнер для нее и вносим в статистику

                StatisticsCollection statisticsCollectionNew = new StatisticsCollection();
                statisticsCollectionNew.brandName = collection.brandName;
                statisticsCollectionNew.collectionName = collection.collectionName;

                statistics.collections.Add(statisticsCollectionNew);
            }
        }
    }

    public StatisticsCollection GetCollectionFromStatisticsByName(string _brandName, string _collectionName)
    {
        StatisticsCollection statisticsCollection = null;

        if (statistics != null)
        {
            foreach (StatisticsCollection currentStatisticsCollection in statistics.collections)
            {
                if (currentStatisticsCollection.brandName == _brandName && currentStatisticsCollection.collectionName == _collectionName)
                {
                    statisticsCollection = currentStatisticsCollection;

                    break;
                }
            }
        }

        return statisticsCollection;
    }

    private StatisticsDay GetDayFromStatisticsByDate(DateTime _dateTime)
    {
        StatisticsDay statisticsDay = null;

        foreach (StatisticsDay currentStatisticsDay in statistics.days)
        {
            DateTime currentDateTime = DateTime.ParseExact(currentStatisticsDay.date, "dd-MM-yyyy", CultureInfo.InvariantCulture);

            if (currentDateTime.Year == _dateTime.Year && currentDateTime.DayOfYear == _dateTime.DayOfYear)
            {
                // нашли сутки - выходим и возвращаем результат
                statisticsDay = currentStatisticsDay;

                break;
            }
        }

        return statisticsDay;
    }

    public void IncreaseCounterForGeneral(int _diffCounterProjects)
    {
        if (statistics != null)
        {
            statistics.countDesignProjects += _diffCounterProjects;
            currentStatisticsDay.countDesignProjects += _diffCounterProjects;
        }
    }

    public void IncreaseCounterForCollection(Collection _collection, int _diffCounterProjects, int _diffCounterViews)
    {
        if (isFirstChangeCollection && _diffCounterViews != 0)
        {
            // первое изменение коллекции с момента запуска программы

            isFirstChangeCollection = false;

            return;
        }

        StatisticsCollection statisticsCollection = GetCollectionFromStatisticsByName(_collection.brandName, _collection.collectionName);

        if (statisticsCollection != null)
        {
            statisticsCollection.countDesignProjects += _diffCounterProjects;
            statisticsCollection.countDesignProjects_currentDay += _diffCounterProjects;

            statisticsCollection.countViews += _diffCounterViews;
            statisticsCollection.countViews_currentDay += _diffCounterViews;
        }
    }

    private void ResetCounterForAllCollections()
    {
        foreach (StatisticsCollection currentStatisticsCollection in statistics.collections)
        {
            currentStatisticsCollection.countDesignProjects_currentDay = 0;
            currentStatisticsCollection.countViews_currentDay = 0;
        }
    }

    public void TurnDelayTimer(bool _value)
    {
        if (_value)
        {
            lastTimeDelayTimeCheck = Time.realtimeSinceStartup;
            delayTime += 240.0f;
        }

        onDelayTimer = _value;
    }
}
