using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using HtmlAgilityPack;

#if UNITY_WINRT && !UNITY_EDITOR
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
#endif

public partial class GUIManagerMobile : MonoBehaviour {
    private void ShowApplicationSettingsWindow_Main_Terminal()
    {
        #region Общие начисления
        //окно
        float window_width = Mathf.Clamp(1270 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float window_height = Mathf.Clamp(1320 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
        Rect window_rect = new Rect(Screen.width / 2f - window_width / 2, Screen.height / 2f - window_height / 2, window_width, window_height);
        //заголовок окна
        Rect window_title_rect = new Rect(0, 0, window_width, 90 * links.guiManager.ratio);
        //отступ кнопок от краев окна
        float standartOffset = 55 * links.guiManager.ratio;
        //высота строки настроек с отступом
        float rowHeight = 100 * links.guiManager.ratio;
        //боковой отступ
        float sideOffset = 50 * links.guiManager.ratio;
        //кнопка готово
        Rect doneButton_rect = new Rect(window_rect.width - links.guiManagerGeneral.standartButton_width_01 - standartOffset, window_rect.height - links.guiManagerGeneral.standartButton_height_01 - standartOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        //кнопка отмены окна
        Rect cancelButton_rect = new Rect(standartOffset, doneButton_rect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        #endregion

        //высота кнопок скроллинга
        float width = 85 * links.guiManager.ratio;

        #region Скроллинг
        //кнопка вверх
        Rect upScrollButton_rect = new Rect(sideOffset, window_title_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - sideOffset * 2, width);
        //кнопка вниз
        Rect downScrollButton_rect = new Rect(upScrollButton_rect.xMin, doneButton_rect.yMin - width - links.guiManagerGeneral.standartOffset_02, upScrollButton_rect.width, upScrollButton_rect.height);
        //область строк настроек
        Rect content_rect = new Rect(sideOffset, upScrollButton_rect.yMax + links.guiManagerGeneral.standartOffset_01, upScrollButton_rect.width, downScrollButton_rect.yMin - upScrollButton_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);

        float numberOfRows = 28;
        int numberFinallyRows = Mathf.FloorToInt(content_rect.height / rowHeight);

        bool scrollActive = numberOfRows > numberFinallyRows;
        float scrollValue = 0;

        if (scrollActive)
        {
            float scrollHeight = (rowHeight + links.guiManagerGeneral.standartOffset_03) * numberOfRows - content_rect.height;
            links.guiManagerGeneral.applicationSettings_main_scrollHeight = scrollHeight;

            scrollValue = Mathf.Clamp(scrollHeight * links.guiManagerGeneral.applicationSettings_main_scrollValue, 0, scrollHeight);
        }
        #endregion

        GUIState GUIState = links.guiManager.DisableGUI(links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(window_rect);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        {
            GUI.DrawTexture(window_title_rect, guitextures.window_title_background);
            links.guiManagerGeneral.ShowLabel(window_title_rect, Translator.GetString("Настройки СанВиза"), "434343", 50, TextAnchor.MiddleCenter);

            #region Скроллинг
            Rect[] group_01 = new Rect[] { window_rect };
            //кнопка вниз
            if (links.guiManagerGeneral.ShowButton_InputMouse(downScrollButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(downScrollButton_rect.width / 2 - 400 * links.guiManager.ratio / 2, downScrollButton_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true, group_01))
            {
                links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
            }

            //кнопка вверх
            if (links.guiManagerGeneral.ShowButton_InputMouse(upScrollButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(upScrollButton_rect.width / 2 - 400 * links.guiManager.ratio / 2, upScrollButton_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true, group_01))
            {
                links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
            }

            GUI.BeginGroup(content_rect);
            #endregion

            #region Строки настроек
            float yMin = 0 - scrollValue;
            bool[] buttonState = new bool[0];

            //проверять наличие обновлений
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Проверять обновления") + ":", ref yMin, new bool[] { links.settingsManager.allowCheckUpdate }, new string[0], window_rect);
            links.settingsManager.allowCheckUpdate = buttonState[0];

            //разрешить печать документов
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить печать") + ":", ref yMin, new bool[] { links.settingsManager.allowPrint }, new string[0], window_rect);
            links.settingsManager.allowPrint = buttonState[0];

            //разрешить отправку на email
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить отправку на email") + ":", ref yMin, new bool[] { links.settingsManager.allowSendDesignProjectToMail }, new string[0], window_rect);
            links.settingsManager.allowSendDesignProjectToMail = buttonState[0];

            //печать только в файл
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Печать только в файл") + ":", ref yMin, new bool[] { links.settingsManager.printOnlyToFile }, new string[0], window_rect);
            links.settingsManager.printOnlyToFile = buttonState[0];

            //использование альтернативного метода печати
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Альтернативная печать") + ":", ref yMin, new bool[] { links.settingsManager.alternativePrint }, new string[0], window_rect);
            links.settingsManager.alternativePrint = buttonState[0];

            //использовать альтернативное средство загрузки коллекций из нашей базы
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Альтернативная загрузка коллекций из нашей базы") + ":", ref yMin, new bool[] { links.settingsManager.alternativeInstallWebZipCollections }, new string[0], window_rect);
            links.settingsManager.alternativeInstallWebZipCollections = buttonState[0];

            //графика. постэффекты
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Постэффекты") + ":", ref yMin, new bool[] { links.settingsManager.postEffects_allow }, new string[0], window_rect);
            if (buttonState[0] != links.settingsManager.postEffects_allow)
                links.graphicsSettingsManager.SetPostEffects_allow(buttonState[0], false);

            //графика. тени
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Тени") + ":", ref yMin, new bool[] { links.settingsManager.shadows_allow }, new string[0], window_rect);
            if (buttonState[0] != links.settingsManager.shadows_allow)
                links.graphicsSettingsManager.SetShadows_allow(buttonState[0], false);

            //графика. сглаживание
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Сглаживание") + ":", ref yMin, new bool[] { links.settingsManager.antiAliasing_allow }, new string[0], window_rect);
            if (buttonState[0] != links.settingsManager.antiAliasing_allow)
                links.graphicsSettingsManager.SetAntiAliasing_allow(buttonState[0], false);

            //графика. пиксельное освещение
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Пиксельное освещение") + ":", ref yMin, new bool[] { links.settingsManager.pixelLights_allow }, new string[0], window_rect);
            if (buttonState[0] != links.settingsManager.pixelLights_allow)
                links.graphicsSettingsManager.SetPixelLights_allow(buttonState[0], false);

            //разрешить просмотр сметы в СанВизио
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить просмотр сметы") + ":", ref yMin, new bool[] { links.settingsManager.allowShowBudget }, new string[0], window_rect);
            links.settingsManager.allowShowBudget = buttonState[0];

            //страницы какого этапа печатаем
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Печатать страницы") + ":", ref yMin, new bool[] { links.settingsManager.allowPrintPage_01, links.settingsManager.allowPrintPage_02, links.settingsManager.allowPrintPage_03 }, new string[] { "1", "2", "3" }, window_rect);
            links.settingsManager.allowPrintPage_01 = buttonState[0];
            links.settingsManager.allowPrintPage_02 = buttonState[1];
            links.settingsManager.allowPrintPage_03 = buttonState[2];

            //пароль для работы в режиме администрирования
            string _text = links.settingsManager.applicationPassword;
            buttonState = ShowApplicationSettingsRow(1, Translator.GetString("Пароль для меню и печати") + ":", ref yMin, new bool[1], new string[] { _text }, window_rect);
            if (buttonState[0])
                links.guiManagerGeneral.OpenTouchScreenKeyboard("applicationPassword", links.settingsManager.applicationPassword, Translator.GetString("пароль"), 1, false, false, false, false, string.Empty, Translator.GetString("пароль"));
            links.guiManagerGeneral.CheckTouchScreenKeyboard("applicationPassword", ref _text, false);
            links.settingsManager.applicationPassword = _text;

            //запрос пароля для открытия меню настроек
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Запрашивать пароль для открытия меню") + ":", ref yMin, new bool[] { links.settingsManager.menuLocked }, new string[0], window_rect);
            links.settingsManager.menuLocked = buttonState[0];

            //запрос пароля для печати
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Запрашивать пароль для печати") + ":", ref yMin, new bool[] { links.settingsManager.printLocked }, new string[0], window_rect);
            links.settingsManager.printLocked = buttonState[0];

            //денежные единицы
            buttonState = ShowApplicationSettingsRow(3, Translator.GetString("Денежные единицы") + ":", ref yMin, new bool[2], new string[] {UnitsManager.GetUnitsMoneyStringByEnum (links.general.currentUnits_money, Translator.language)}, window_rect);
            if (buttonState[0])
                ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click();
            else if (buttonState[1])
                ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click();

            //расход грунтовки
            _text = links.settingsManager.primerExpense;
            buttonState = ShowApplicationSettingsRow(1, Translator.GetString("Расход грунтовки") + ", " + UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref yMin, new bool[1], new string[] { _text }, window_rect);
            if (buttonState[0])
                links.guiManagerGeneral.OpenTouchScreenKeyboard("primerExpense", links.settingsManager.primerExpense, Translator.GetString("л/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
            links.guiManagerGeneral.CheckTouchScreenKeyboard("primerExpense", ref _text, false);
            links.settingsManager.primerExpense = _text;

            //расход затирки на одну СанВию
            _text = links.settingsManager.groutExpense;
            buttonState = ShowApplicationSettingsRow(1, Translator.GetString("Расход затирки") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref yMin, new bool[1], new string[] { _text }, window_rect);
            if (buttonState[0])
                links.guiManagerGeneral.OpenTouchScreenKeyboard("groutExpense", links.settingsManager.groutExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
            links.guiManagerGeneral.CheckTouchScreenKeyboard("groutExpense", ref _text, false);
            links.settingsManager.groutExpense = _text;

            //расход клея на одну СанВию
            _text = links.settingsManager.glueExpense;
            buttonState = ShowApplicationSettingsRow(1, Translator.GetString("Расход клея") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref yMin, new bool[1], new string[] { _text }, window_rect);
            if (buttonState[0])
                links.guiManagerGeneral.OpenTouchScreenKeyboard("glueExpense", links.settingsManager.glueExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
            links.guiManagerGeneral.CheckTouchScreenKeyboard("glueExpense", ref _text, false);
            links.settingsManager.glueExpense = _text;

            //открыть окно статистики
            buttonState = ShowApplicationSettingsRow(2, Translator.GetString("Статистика СанВиза") + ":", ref yMin, new bool[1], new string[] { Translator.GetString("Открыть") }, window_rect);
            if (buttonState[0])
                ApplicationSettingsWindow_OpenApplicationStatistics_Click();

            //полноэкранный режим
            bool _fullscreen = links.settingsManager.forceFullscreen;
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Полноэкранный режим") + ":", ref yMin, new bool[] { links.settingsManager.forceFullscreen }, new string[0], window_rect);
            links.settingsManager.forceFullscreen = buttonState[0];

            //собирать статистику СанВиза
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Собирать статистику") + ":", ref yMin, new bool[] { links.settingsManager.allowSaveStatistics }, new string[0], window_rect);
            links.settingsManager.allowSaveStatistics = buttonState[0];

            //рекламное сообщение при печати
            _text = links.settingsManager.extraTextForPrint;
            buttonState = ShowApplicationSettingsRow(1, Translator.GetString("Дополнительное сообщение при печати") + ":", ref yMin, new bool[1], new string[] { _text }, window_rect);
            if (buttonState[0])
                links.guiManagerGeneral.OpenTouchScreenKeyboard("extraTextForPrint", links.settingsManager.extraTextForPrint, Translator.GetString("кг/м2"), 0, false, false, false, false, string.Empty, Translator.GetString("количество"));
            links.guiManagerGeneral.CheckTouchScreenKeyboard("extraTextForPrint", ref _text, false);
            links.settingsManager.extraTextForPrint = _text;

            //разрешить рекламное сообщение при печати
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить дополнительное сообщение\nпри печати") + ":", ref yMin, new bool[] { links.settingsManager.allowExtraTextForPrint }, new string[0], window_rect);
            links.settingsManager.allowExtraTextForPrint = buttonState[0];

            //разрешить сброс при бездействии
            buttonState = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить сброс СанВиза при бездействии") + ":", ref yMin, new bool[] { links.settingsManager.allowResetApplication }, new string[0], window_rect);
            links.settingsManager.allowResetApplication = buttonState[0];

            buttonState = ShowApplicationSettingsRow(2, Translator.GetString("Создание стикеров") + " (" + Translator.GetString("ЧБ") + "):", ref yMin, new bool[1], new string[] { Translator.GetString("Создать") }, window_rect);
            if (buttonState[0])
                ApplicationSettingsWindow_CreateBlackStickersButton_Click();
            buttonState = ShowApplicationSettingsRow(2, Translator.GetString("Создание стикеров") + " (" + Translator.GetString("цветные") + "):", ref yMin, new bool[1], new string[] { Translator.GetString("Создать") }, window_rect);
            if (buttonState[0])
                ApplicationSettingsWindow_CreateColorStickersButton_Click();
            #endregion

            GUI.EndGroup();

            #region Полноэкранный режим
            //изменение полноэкранного режима
            if (_fullscreen != links.settingsManager.forceFullscreen)
            {
                if (links.settingsManager.forceFullscreen)
                    links.general.SetFullscreen(true);
                else
                    links.general.SetFullscreen(false);
            }
            #endregion

            links.settingsManager.pagesForPrint = string.Empty;
            if (links.settingsManager.allowPrintPage_01)
                links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "1";
            if (links.settingsManager.allowPrintPage_02)
                links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "2";
            if (links.settingsManager.allowPrintPage_03)
                links.settingsManager.pagesForPrint = links.settingsManager.pagesForPrint + "3";

            #region Кнопки
            //кнопка отмены
            if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
            {
                ApplicationSettingsWindow_CancelButton_Click();
            }

            //кнопка готово
            if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
            {
                ApplicationSettingsWindow_DoneButton_Click();
            }
            #endregion
        }
        links.guiManager.EnableGUI(GUIState);

        #region Окно статистики
        if (links.guiManager.onShowApplicationStatisticsWindow)
            ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(window_rect);
        #endregion
        GUI.EndGroup();
    }
    private void ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(Rect _window_rect)
    {
        float window_width = _window_rect.width;
        float window_height = _window_rect.height;

        //общие расчеты
        float standartOffset = 55 * links.guiManager.ratio;
        //окно
        Rect window_rect = new Rect(0, 0, window_width, window_height);
        //кнопка закрытия окна
        Rect closeButton_rect = new Rect(window_rect.width - links.guiManagerGeneral.standartButton_width_01 - standartOffset, window_rect.height - links.guiManagerGeneral.standartButton_height_01 - standartOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

        //начальная точка для строк настроек
        float yMin = 0;

        #region Контент
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(window_rect);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        {
            if (links.statisticsManager.statistics != null)
            {
                ShowApplicationSettingsRow(1, Translator.GetString("Количество дизайн-проектов") + ":", ref yMin, new bool[1], new string[] { "" + links.statisticsManager.statistics.countDesignProjects }, window_rect);
                ShowApplicationSettingsRow(1, Translator.GetString("Время работы") + ":", ref yMin, new bool[1], new string[] { "" + links.statisticsManager.statistics.workTime.ToString("f0") }, window_rect);
                ShowApplicationSettingsRow(1, Translator.GetString("Время активности") + ":", ref yMin, new bool[1], new string[] { "" + links.statisticsManager.statistics.activityTime.ToString("f0") }, window_rect);
                ShowApplicationSettingsRow(1, Translator.GetString("Доля активности") + ":", ref yMin, new bool[1], new string[] { "" + links.statisticsManager.statistics.activityPercent.ToString("f2") }, window_rect);
            }

            #region Кнопки
            //кнопка закрытия
            if (links.guiManagerGeneral.ShowButton(closeButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
                links.guiManager.OpenCloseApplicationsStatisticsWindow(false);
            #endregion
        }
        #endregion

        GUI.EndGroup();
    }
    private bool[] ShowApplicationSettingsRow (int _row_type, string _rowLabel, ref float _yMin, bool[] _values, string[] _labels, Rect _window_rect)
    {
        bool[] result = new bool[_values.Length];
        _values.CopyTo(result, 0);

        int length = _values.Length;
        if (_row_type == 3)
            length = 1;

        //начальная точка всегда 0
        float xMin = 0;
        //высота строки
        float standartRowWidth = 90 * links.guiManager.ratio;
        //ширина левого прямоугольника последней строки основная + отступ справа
        float width_01 = _window_rect.width / 2;
        //ширина правого прямоугольника последней строки основная + отступ
        float width_02 = _window_rect.width - width_01 - (100 * links.guiManager.ratio);
        //ширина строки
        float rowWidth = width_01 + width_02;
        //высота лейбла чекбокса и текстового поля
        float labelHeight = 50 * links.guiManager.ratio;
        //смещение лейбла и чекбокса на середину высоты строки
        float labelOffset = (standartRowWidth - labelHeight) / 2;
        //отступ между лейблом и чекбоксом
        float labelOffset_02 = 80 * links.guiManager.ratio;
        //ширина текстового поля
        float textFieldWidth = 250 * links.guiManager.ratio;

        //прямоугольник для строки
        Rect row_rect = new Rect(xMin, _yMin, rowWidth, standartRowWidth);
        //прямоугольник для лейбла
        Rect row_rect_01 = new Rect(xMin, row_rect.yMin, width_01, row_rect.height);

        #region Координаты отрисовки для первой строки 
        //прямоугольник чекбокса
        Rect rowButton_rect = new Rect(row_rect_01.xMax, row_rect_01.yMin + labelOffset, labelHeight, labelHeight);
        //строка подстановки
        Rect row_substitution_rect = new Rect(row_rect_01.xMax, row_rect_01.yMin, width_02, standartRowWidth);
        //прямоугольник текстового поля или выпадающего списка в первой строке
        Rect rowTextField_rect = new Rect(row_rect_01.xMax, row_rect_01.yMin + labelOffset, textFieldWidth, labelHeight);

        #region 3
        Rect row_substitution_rect_02 = new Rect(row_rect_01.xMax, row_rect_01.yMin, standartRowWidth * 0.72f, standartRowWidth);
        Rect row_substitution_rect_03 = new Rect(row_substitution_rect_02.xMax, row_rect_01.yMin, 160 * links.guiManager.ratio, standartRowWidth);
        Rect row_substitution_rect_04 = new Rect(row_substitution_rect_03.xMax, row_rect_01.yMin, row_substitution_rect_02.width, row_substitution_rect_02.height);
        #endregion
        #endregion

        _yMin = row_rect.yMax + (5 * links.guiManager.ratio) * 2;
        #region Лейбл первой строки
        links.guiManagerGeneral.ShowLabel(row_rect_01, _rowLabel, "434343", 36, TextAnchor.MiddleLeft);
        #endregion

        #region Отрисовка строк настроек
        //цикл отрисовки строк подстановки в строку настроек
        for (int i = 0; i < length; i++)
        {
            #region Кнопка
            if (_row_type == 0)
            {
                #region Лейбл кнопки
                if (_labels.Length > i)
                    links.guiManagerGeneral.ShowLabel(new Rect(rowButton_rect.xMin - labelOffset_02, rowButton_rect.yMin, labelOffset_02, rowButton_rect.height), _labels[i], "646464", 36, TextAnchor.MiddleCenter);
                #endregion

                #region Отображение радиокнопки
                if (links.guiManagerGeneral.ShowButton(rowButton_rect, _values[i] == false ? guitextures.toggle_01_off : guitextures.toggle_01_on, null, false))
                {
                    //смена значения кнопки при нажатии
                    result[i] = !_values[i];
                }
                #endregion

                #region Перемещение отрисовывающего прямоугольника
                rowButton_rect = new Rect(rowButton_rect.xMax + labelOffset_02, rowButton_rect.yMin, rowButton_rect.width, rowButton_rect.height);
                #endregion
            }
            #endregion

            #region Текстовое поле
            if (_row_type == 1)
            {
                //отрисовка текстового поля
                result[i] = links.guiManagerGeneral.ShowButton(row_substitution_rect, _labels[i], styles.textField_01, "2a80b9", 36, TextAnchor.MiddleCenter);
            }
            #endregion

            #region Кнопка 2
            if (_row_type == 2)
            {
                //отрисовка кнопки 2 типа
                result[i] = links.guiManagerGeneral.ShowButton(rowTextField_rect, _labels[i], styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter, false);
            }
            #endregion

            #region Кнопка 3
            if (_row_type == 3)
            {
                result[0] = links.guiManagerGeneral.ShowButton(row_substitution_rect_02, null, styles.textfieldArrow_01_left, false);
                links.guiManagerGeneral.ShowButton(row_substitution_rect_03, _labels[0], null, "2a80b9", 36, TextAnchor.MiddleCenter);
                result[1] = links.guiManagerGeneral.ShowButton(row_substitution_rect_04, null, styles.textfieldArrow_01_right, false);
            }
            #endregion
        }
        #endregion
        return result;
    }
}
