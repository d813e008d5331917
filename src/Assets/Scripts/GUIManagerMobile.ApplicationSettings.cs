/*
 * Draws the mobile application-settings window with Unity's immediate-mode GUI. Each call draws
 * the window and writes edits straight into settingsManager fields during the same pass. The main
 * method stacks rows through ShowApplicationSettingsRow, which moves a shared scrolled offset
 * passed by ref. It applies toggles, arrow choices and touch-keyboard text as they arrive. When
 * their guiManager flags are set, the statistics, design-project, mail-sending and tablet-sync
 * sub-windows are drawn over the main window inside its still-open group. The mail and sync
 * sub-windows share a Begin/End pair that opens and then closes two nested GUI groups, with the
 * rows drawn between them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Ionic.Zip;
using HtmlAgilityPack;

public partial class GUIManagerMobile : MonoBehaviour
{
    /// <summary>
    /// Runs once per GUI pass while the window is open. Edits are written into settingsManager as
    /// they happen; the two bottom buttons only hand control to their click handlers.
    /// </summary>
    void ShowApplicationSettingsWindow_Main_Mobile()
    {
        // Size is scaled by ratio and clamped between 1 and the shared maximum. For example, ratio
        // 0.5 gives 800 by 660 unless windows_maxWidth or windows_maxHeight is smaller.
        float _window_width = Mathf.Clamp(1600f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
        float _window_height = Mathf.Clamp(1320f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);

        // Centres the window on screen. Every rect after this one is relative to the window,
        // because the group opened below shifts the origin.
        Rect _window_rect = new Rect(Screen.width / 2f - _window_width / 2f, Screen.height / 2f - _window_height / 2f, _window_width, _window_height);
        Rect _windowTitle_rect = new Rect(0f, 0f, _window_width, 90 * links.guiManager.ratio);
        float _positionStart = 55f * links.guiManager.ratio;
        float _rowHeight = 100f * links.guiManager.ratio;
        float _rowTextOffsetX = 50 * links.guiManager.ratio;
        // The rect named for cancel sits at the bottom right, inset by _positionStart. It is later
        // drawn with the save-and-close label and the done handler.
        Rect _cancelButton_rect = new Rect(_window_rect.width - links.guiManagerGeneral.standartButton_width_01 - _positionStart, _window_rect.height - links.guiManagerGeneral.standartButton_height_01 - _positionStart, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // The rect named for done sits at the bottom left on the same baseline. It is later drawn
        // with the cancel label and the cancel handler.
        Rect _doneButton_rect = new Rect(_positionStart, _cancelButton_rect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        float _scrollButtonHeight = 85f * links.guiManager.ratio;
        Rect _scrollButtonUp_rect = new Rect(_rowTextOffsetX, _windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, _window_width - _rowTextOffsetX * 2f, _scrollButtonHeight);
        // The down arrow sits directly above the bottom buttons, separated by standartOffset_02.
        Rect _scrollButtonDown_rect = new Rect(_scrollButtonUp_rect.xMin, _doneButton_rect.yMin - _scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, _scrollButtonUp_rect.width, _scrollButtonUp_rect.height);
        // The row area fills the gap between the two arrows, minus standartOffset_01 at top and
        // bottom. Rows outside it are clipped by the group drawn later.
        Rect _row_rect = new Rect(_rowTextOffsetX, _scrollButtonUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, _scrollButtonUp_rect.width, _scrollButtonDown_rect.yMin - _scrollButtonUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2f);
        // This is the number of rows the list is sized for, not the number on screen. It is
        // compared with how many whole rows fit.
        float _visibleRowsCount = 24;
        // Counts whole rows that fit. For example, a 700-high area with 50-high rows gives 14, so
        // 24 rows overflow.
        int _fullVisibleRowsCount = Mathf.FloorToInt(_row_rect.height / _rowHeight);
        bool _showVerticalScrollBar = _visibleRowsCount > _fullVisibleRowsCount;
        float _scrollPosition = 0f;

        if (_showVerticalScrollBar)
        {
            // Overflow distance is the full row stack minus the visible height. With rows of 50,
            // standartOffset_03 of 5 and a 700-high area: 55 * 24 - 700 = 620.
            float _height = (_rowHeight + links.guiManagerGeneral.standartOffset_03) * _visibleRowsCount - _row_rect.height;
            // Stored because the arrow buttons below, in this and later frames, scroll within this
            // range. When the list does not overflow, the stored value is left as it was.
            links.guiManagerGeneral.applicationSettings_main_scrollHeight = _height;
            // Converts the stored fraction to pixels. For example, 0.25 * 620 = 155; fractions
            // below 0 or above 1 stop at the ends.
            _scrollPosition = Mathf.Clamp(_height * links.guiManagerGeneral.applicationSettings_main_scrollValue, 0f, _height);
        }

        // The flag passed is true while any sub-window is open. The returned state goes back to
        // EnableGUI after the main controls, so only the main window's own controls are drawn
        // under this call.
        GUIState _guiState = links.guiManager.DisableGUI(links.guiManager.onShowDesignProjectSettingsWindow || links.guiManager.onShowMailSendingSettingsWindow || links.guiManager.onShowTabletsSyncSettingsWindow || links.guiManager.onShowCollectionEditorSettingsWindow || links.guiManager.onShowOtherSettingsWindow || links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

        // Fade and shadow are drawn before the group opens, so they use screen coordinates.
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(_window_rect);
        GUI.BeginGroup(_window_rect, string.Empty, styles.window);

        GUI.DrawTexture(_windowTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(_windowTitle_rect, Translator.GetString("Настройки СанВиза"), "434343", 50, TextAnchor.MiddleCenter);

        // Down arrow. It scrolls with direction -1 by scrollSpeed * deltaTime per frame it reports
        // true, so the speed does not depend on frame rate. Here both arrows are drawn even when
        // nothing overflows.
        if (links.guiManagerGeneral.ShowButton(_scrollButtonDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(_scrollButtonDown_rect.width/2f - 400f*links.guiManager.ratio/2f, _scrollButtonDown_rect.height/2f - 48f*links.guiManager.ratio/2f, 400f*links.guiManager.ratio, 48f*links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
        }
        if (links.guiManagerGeneral.ShowButton(_scrollButtonUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(_scrollButtonUp_rect.width/2f - 400f*links.guiManager.ratio/2f, _scrollButtonUp_rect.height/2f - 48f*links.guiManager.ratio/2f, 400f*links.guiManager.ratio, 48f*links.guiManager.ratio)))
        {
            // Up arrow, the same call with direction 1, bounded by the last stored scroll height.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
        }

        // Rows are drawn inside a group the size of the row area, so rows shifted above or below
        // it are clipped.
        GUI.BeginGroup(_row_rect);

        // Starts the first row above the top by the scroll amount. Each ShowApplicationSettingsRow
        // call advances this value by ref, so rows stack in call order.
        float _rowScrolledShift = 0f - _scrollPosition;
        bool[] _buttonClicked = new bool[0];
        string _text = string.Empty;

        // Mode 0 row with three toggles labelled 1 to 3. The returned array holds the toggle
        // states in the same order, and they are written back at once.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Печатать страницы") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowPrintPage_01, links.settingsManager.allowPrintPage_02, links.settingsManager.allowPrintPage_03}, new string[]{"1", "2", "3"}, _window_rect);
        links.settingsManager.allowPrintPage_01 = _buttonClicked[0];
        links.settingsManager.allowPrintPage_02 = _buttonClicked[1];
        links.settingsManager.allowPrintPage_03 = _buttonClicked[2];

        // The comparison means the field is written only on the frame the toggle changes.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Включить версию Evnezo Bussines") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.isEvnezoVersion}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.isEvnezoVersion)
        {
            links.settingsManager.isEvnezoVersion = _buttonClicked[0];
        }

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Редактор коллекций. Пароль") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowPasswordForMobileCollectionEditor}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.allowPasswordForMobileCollectionEditor)
        {
            links.settingsManager.allowPasswordForMobileCollectionEditor = _buttonClicked[0];
        }

        // Graphics toggles do not assign settingsManager here. The change goes through the
        // graphicsSettingsManager setter, with false as the second argument, and only on the frame
        // the value differs, not every pass.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Постэффекты") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.postEffects_allow}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.postEffects_allow)
        {
            links.graphicsSettingsManager.SetPostEffects_allow(_buttonClicked[0], false);
        }

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Тени") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.shadows_allow}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.shadows_allow)
        {
            links.graphicsSettingsManager.SetShadows_allow(_buttonClicked[0], false);
        }

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Сглаживание") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.antiAliasing_allow}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.antiAliasing_allow)
        {
            links.graphicsSettingsManager.SetAntiAliasing_allow(_buttonClicked[0], false);
        }

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Пиксельное освещение") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.pixelLights_allow}, new string[0], _window_rect);
        if (_buttonClicked[0] != links.settingsManager.pixelLights_allow)
        {
            links.graphicsSettingsManager.SetPixelLights_allow(_buttonClicked[0], false);
        }

        // Mode 3 row: one text label between two arrows. The two results are the left and right
        // clicks. Left is checked first, so only one handler runs per frame.
        _buttonClicked = ShowApplicationSettingsRow(3, Translator.GetString("Денежные единицы") + ":", ref _rowScrolledShift, new bool[2], new string[]{UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language)}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click();
        }
        else if (_buttonClicked[1])
        {
            ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click();
        }

        // Same arrow row for the measurement system, labelled from General.measurementSystem.
        _buttonClicked = ShowApplicationSettingsRow(3, Translator.GetString("Система измерений") + ":", ref _rowScrolledShift, new bool[2], new string[]{UnitsManager.GetMeasurementSystemStringByEnum_02(General.measurementSystem)}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_MeasurementSystemLeftArrowButton_Click();
        }
        else if (_buttonClicked[1])
        {
            ApplicationSettingsWindow_MeasurementSystemRightArrowButton_Click();
        }

        // Text rows follow one pattern. Copy the field into _text. On click, open the touch
        // keyboard under a string key. Every frame, CheckTouchScreenKeyboard with the same key may
        // overwrite _text by ref. Then write _text back. If the keys differ between the two calls,
        // typed text never reaches the field.
        _text = links.settingsManager.primerExpense;
        // The unit part of the label comes from two UnitsManager.ChangeUnitsBetween calls: a
        // volume or mass unit, then an area unit.
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Расход грунтовки") + ", " + UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("primerExpense", links.settingsManager.primerExpense, Translator.GetString("л/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("primerExpense", ref _text, false);
        // Written back every frame whether or not the keyboard produced anything, so the field
        // only changes when _text was overwritten.
        links.settingsManager.primerExpense = _text;

        _text = links.settingsManager.groutExpense;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Расход затирки") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("groutExpense", links.settingsManager.groutExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("groutExpense", ref _text, false);
        links.settingsManager.groutExpense = _text;

        _text = links.settingsManager.glueExpense;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Расход клея") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("glueExpense", links.settingsManager.glueExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("glueExpense", ref _text, false);
        links.settingsManager.glueExpense = _text;

        // Mode 2 row with a single "open" button. The sub-window itself is drawn further down,
        // only while its guiManager flag is set.
        _buttonClicked = ShowApplicationSettingsRow(2, Translator.GetString("Статистика СанВиза") + ":", ref _rowScrolledShift, new bool[1], new string[]{Translator.GetString("Открыть")}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_OpenApplicationStatistics_Click();
        }

        // Plain toggle: the returned state is assigned every frame with no change check.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Собирать статистику") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowSaveStatistics}, new string[0], _window_rect);
        links.settingsManager.allowSaveStatistics = _buttonClicked[0];

        _text = links.settingsManager.extraTextForPrint;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Дополнительное сообщение при печати") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("extraTextForPrint", links.settingsManager.extraTextForPrint, Translator.GetString("кг/м2"), 0, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("extraTextForPrint", ref _text, false);
        links.settingsManager.extraTextForPrint = _text;

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить дополнительное сообщение\nпри печати") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowExtraTextForPrint}, new string[0], _window_rect);
        links.settingsManager.allowExtraTextForPrint = _buttonClicked[0];

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить скриншоты") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowScreenshots}, new string[0], _window_rect);
        links.settingsManager.allowScreenshots = _buttonClicked[0];

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Скрыть интерфейс") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.hiddenHud}, new string[0], _window_rect);
        links.settingsManager.hiddenHud = _buttonClicked[0];

        // The default-source flag is mirrored into collectionEditor.zipsBrowserMode every pass:
        // true stores LOCAL, false stores SERVER, cast to int.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Локальные коллекции по умолчанию") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.localCollectionsAsDefaultSource}, new string[0], _window_rect);
        links.settingsManager.localCollectionsAsDefaultSource = _buttonClicked[0];
        links.collectionEditor.zipsBrowserMode = (int)(links.settingsManager.localCollectionsAsDefaultSource ? CollectionEditor.ZipsBrowserMode.LOCAL : CollectionEditor.ZipsBrowserMode.SERVER);

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Блокировка спящего режима") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.allowBlockSleep}, new string[0], _window_rect);
        links.settingsManager.allowBlockSleep = _buttonClicked[0];

        // The three rows that follow each open a sub-window through its click handler; that
        // sub-window is drawn after EnableGUI below.
        _buttonClicked = ShowApplicationSettingsRow(2, Translator.GetString("Настройка дизайн-проекта") + ":", ref _rowScrolledShift, new bool[1], new string[]{Translator.GetString("Открыть")}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_DesignProjectSettingsButton_Click();
        }

        _buttonClicked = ShowApplicationSettingsRow(2, Translator.GetString("Настройка почтового сервера") + ":", ref _rowScrolledShift, new bool[1], new string[]{Translator.GetString("Открыть")}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_MailSendingSettingsButton_Click();
        }

        _buttonClicked = ShowApplicationSettingsRow(2, Translator.GetString("Настройка синхронизации") + ":", ref _rowScrolledShift, new bool[1], new string[]{Translator.GetString("Открыть")}, _window_rect);
        if (_buttonClicked[0])
        {
            ApplicationSettingsWindow_TabletsSyncSettingsButton_Click();
        }

        // Closes the row group, so the bottom buttons use window coordinates again.
        GUI.EndGroup();

        // Rebuilt from the three page flags every pass, in fixed order. Pages 1 and 3 on give
        // "13"; none on leaves an empty string.
        links.settingsManager.pagesForPrint = string.Empty;
        if (links.settingsManager.allowPrintPage_01)
        {
            links.settingsManager.pagesForPrint += "1";
        }
        if (links.settingsManager.allowPrintPage_02)
        {
            links.settingsManager.pagesForPrint += "2";
        }
        if (links.settingsManager.allowPrintPage_03)
        {
            links.settingsManager.pagesForPrint += "3";
        }

        // Left button: cancel label, cancel handler.
        if (links.guiManagerGeneral.ShowButton(_doneButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            ApplicationSettingsWindow_CancelButton_Click();
        }

        // Right button: save-and-close label, done handler.
        if (links.guiManagerGeneral.ShowButton(_cancelButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            ApplicationSettingsWindow_DoneButton_Click();
        }

        // Restores the state captured before the main controls, so the sub-windows drawn next are
        // not under the DisableGUI call.
        links.guiManager.EnableGUI(_guiState);

        // Sub-windows are drawn inside the main window group and given its rect. Each builds a
        // rect at 0,0 of the same size, so it covers the main window exactly. If several flags are
        // set, all are drawn in this order, with later ones on top.
        if (links.guiManager.onShowApplicationStatisticsWindow)
        {
            ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(_window_rect);
        }

        if (links.guiManager.onShowDesignProjectSettingsWindow)
        {
            ShowApplicationSettingsWindow_DesignProject_Mobile(_window_rect);
        }

        if (links.guiManager.onShowMailSendingSettingsWindow)
        {
            ShowApplicationSettingsWindow_MailSending_Mobile(_window_rect);
        }

        if (links.guiManager.onShowTabletsSyncSettingsWindow)
        {
            ShowApplicationSettingsWindow_TabletsSync_Mobile(_window_rect);
        }

        // Closes the window group opened earlier. Each sub-window must have closed its own groups
        // before this point.
        GUI.EndGroup();
    }

    /// <summary>
    /// Design-project sub-window with five text rows edited through the touch keyboard. Each value
    /// is length-limited after input is applied. It has its own scroll fields, so its scroll is
    /// independent of the main list.
    /// </summary>
    void ShowApplicationSettingsWindow_DesignProject_Mobile(Rect _window_rect)
    {
        float _window_width = _window_rect.width;
        float _window_height = _window_rect.height;

        // Placed at the origin because the caller's window group already offsets coordinates.
        Rect _window_rect_new = new Rect(0f, 0f, _window_width, _window_height);
        Rect _windowTitle_rect = new Rect(0f, 0f, _window_width, 90 * links.guiManager.ratio);
        float _positionStart = 55f * links.guiManager.ratio;
        // Rows here are 90 * ratio high, against 100 * ratio in the main window.
        float _rowHeight = 90f * links.guiManager.ratio;
        float _rowTextOffsetX = 50 * links.guiManager.ratio;
        Rect _cancelButton_rect = new Rect(_window_rect_new.width - links.guiManagerGeneral.standartButton_width_01 - _positionStart, _window_rect_new.height - links.guiManagerGeneral.standartButton_height_01 - _positionStart, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        float _scrollButtonHeight = 85f * links.guiManager.ratio;
        Rect _scrollButtonUp_rect = new Rect(_rowTextOffsetX, _windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, _window_width - _rowTextOffsetX * 2f, _scrollButtonHeight);
        Rect _scrollButtonDown_rect = new Rect(_scrollButtonUp_rect.xMin, _cancelButton_rect.yMin - _scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, _scrollButtonUp_rect.width, _scrollButtonUp_rect.height);
        Rect _row_rect = new Rect(_rowTextOffsetX, _scrollButtonUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, _scrollButtonUp_rect.width, _scrollButtonDown_rect.yMin - _scrollButtonUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2f);
        // Row count used only for the scroll extent, compared with the whole rows that fit.
        float _visibleRowsCount = 17;
        int _fullVisibleRowsCount = Mathf.FloorToInt(_row_rect.height / _rowHeight);
        bool _showVerticalScrollBar = _visibleRowsCount > _fullVisibleRowsCount;
        float _scrollPosition = 0f;

        if (_showVerticalScrollBar)
        {
            // Same overflow formula as the main window, using the smaller row height.
            float _height = (_rowHeight + links.guiManagerGeneral.standartOffset_03) * _visibleRowsCount - _row_rect.height;
            // Stored in design-project fields so the arrows below scroll this list and not the
            // main one.
            links.guiManagerGeneral.applicationSettings_designProject_scrollHeight = _height;
            _scrollPosition = Mathf.Clamp(_height * links.guiManagerGeneral.applicationSettings_designProject_scrollValue, 0f, _height);
        }

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(_window_rect_new);
        GUI.BeginGroup(_window_rect_new, string.Empty, styles.window);

        GUI.DrawTexture(_windowTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(_windowTitle_rect, Translator.GetString("Настройки дизайн-проекта"), "434343", 50, TextAnchor.MiddleCenter);

        // Arrows are drawn unconditionally, as in the main window.
        if (links.guiManagerGeneral.ShowButton(_scrollButtonDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(_scrollButtonDown_rect.width/2f - 400f*links.guiManager.ratio/2f, _scrollButtonDown_rect.height/2f - 48f*links.guiManager.ratio/2f, 400f*links.guiManager.ratio, 48f*links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_designProject_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_designProject_scrollHeight);
        }
        if (links.guiManagerGeneral.ShowButton(_scrollButtonUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(_scrollButtonUp_rect.width/2f - 400f*links.guiManager.ratio/2f, _scrollButtonUp_rect.height/2f - 48f*links.guiManager.ratio/2f, 400f*links.guiManager.ratio, 48f*links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_designProject_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_designProject_scrollHeight);
        }

        GUI.BeginGroup(_row_rect);

        float _rowScrolledShift = 0f - _scrollPosition;
        bool[] _buttonClicked = new bool[0];
        // Loaded before the row is drawn, so keyboard input for the quality field lands in this
        // local.
        string _text = links.settingsManager.qualityDesignProject;

        // The label shows a range of 1 to 60, but the value is not range-checked here; only its
        // length is limited below.
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Качество дизайн-проекта,\nпроценты") + " " + Translator.GetString("от") + " 1 " + Translator.GetString("до") + " 60:", ref _rowScrolledShift, new bool[1], new string[]{links.settingsManager.qualityDesignProject}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("qualityDesignProject", links.settingsManager.qualityDesignProject, "%", 1, false, false, false, false, string.Empty, "показатель");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("qualityDesignProject", ref _text, false);
        links.settingsManager.qualityDesignProject = _text;

        // Each field has its own local and its own keyboard key, so a keyboard opened for one
        // field only ever updates that field.
        string _text2 = links.settingsManager.senderMailDesignProject;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Отправитель письма") + ":", ref _rowScrolledShift, new bool[1], new string[]{links.settingsManager.senderMailDesignProject}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("senderMailDesignProject", links.settingsManager.senderMailDesignProject, "e-mail", 3, false, false, false, false, string.Empty, "e-mail");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("senderMailDesignProject", ref _text2, false);
        links.settingsManager.senderMailDesignProject = _text2;

        string _text3 = links.settingsManager.subjectMailDesignProject;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Тема письма") + ":", ref _rowScrolledShift, new bool[1], new string[]{links.settingsManager.subjectMailDesignProject}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("subjectMailDesignProject", links.settingsManager.subjectMailDesignProject, "тема письма", 0, false, false, false, false, string.Empty, "тему письма");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("subjectMailDesignProject", ref _text3, false);
        links.settingsManager.subjectMailDesignProject = _text3;

        string _text4 = links.settingsManager.bodyMailDesignProject;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Текст письма") + ":", ref _rowScrolledShift, new bool[1], new string[]{links.settingsManager.bodyMailDesignProject}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("bodyMailDesignProject", links.settingsManager.bodyMailDesignProject, "текст письма", 0, false, false, false, false, string.Empty, "текст письма");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("bodyMailDesignProject", ref _text4, false);
        links.settingsManager.bodyMailDesignProject = _text4;

        string _text5 = links.settingsManager.defaultMailDesignProject;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Адрес по умолчанию") + ":", ref _rowScrolledShift, new bool[1], new string[]{links.settingsManager.defaultMailDesignProject}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("defaultMailDesignProject", links.settingsManager.defaultMailDesignProject, "адрес", 3, false, false, false, false, string.Empty, "адрес");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("defaultMailDesignProject", ref _text5, false);
        links.settingsManager.defaultMailDesignProject = _text5;

        // Limits run after this frame's keyboard input is applied, so an overlong value is cut on
        // the frame it arrives. Remove(max - 1, len - max) leaves exactly max characters: the
        // first max - 1 plus the last one. With max 5, "abcdefgh" becomes Remove(4, 3), giving
        // "abcdh".
        if (links.settingsManager.qualityDesignProject.Length > maxStringLength_01)
        {
            links.settingsManager.qualityDesignProject = links.settingsManager.qualityDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.qualityDesignProject.Length - maxStringLength_01);
        }

        if (links.settingsManager.senderMailDesignProject.Length > maxStringLength_01)
        {
            links.settingsManager.senderMailDesignProject = links.settingsManager.senderMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.senderMailDesignProject.Length - maxStringLength_01);
        }
        if (links.settingsManager.subjectMailDesignProject.Length > maxStringLength_01)
        {
            links.settingsManager.subjectMailDesignProject = links.settingsManager.subjectMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.subjectMailDesignProject.Length - maxStringLength_01);
        }
        if (links.settingsManager.bodyMailDesignProject.Length > maxStringLength_01)
        {
            links.settingsManager.bodyMailDesignProject = links.settingsManager.bodyMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.bodyMailDesignProject.Length - maxStringLength_01);
        }
        if (links.settingsManager.defaultMailDesignProject.Length > maxStringLength_01)
        {
            links.settingsManager.defaultMailDesignProject = links.settingsManager.defaultMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.defaultMailDesignProject.Length - maxStringLength_01);
        }

        // Closes the row group; the Close button is placed in this sub-window's coordinates.
        GUI.EndGroup();

        // The only exit from this sub-window. Its handler is the design-project done handler.
        if (links.guiManagerGeneral.ShowButton(_cancelButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            DesignProjectSettingsWindow_DoneButton_Click();
        }

        // Closes this sub-window's group. The main window group is still open for the caller to
        // close.
        GUI.EndGroup();
    }

    /// <summary>
    /// Mail-server sub-window built on the shared tab helpers. The row count of 6 matches the six
    /// rows drawn: one toggle, four text fields and an SSL toggle.
    /// </summary>
    void ShowApplicationSettingsWindow_MailSending_Mobile(Rect _window_rect)
    {
        // The same origin rect is passed to Begin and End, so both compute the same Close button
        // position.
        Rect _window_rect_new = new Rect(0f, 0f, _window_rect.width, _window_rect.height);
        // Opens two groups and returns the starting row shift. The mail-specific scroll fields are
        // passed by ref, so the helper reads and updates them in place.
        float _rowScrolledShift = BeginApplicationSettingsTab_Mobile(_window_rect_new, Translator.GetString("Настройки почты"), 6, ref links.guiManagerGeneral.applicationSettings_mailSending_scrollValue, ref links.guiManagerGeneral.applicationSettings_mailSending_scrollHeight);
        bool[] _buttonClicked = new bool[0];

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Стандартный сервер") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.customMailServer_defaultMailServer}, new string[0], _window_rect_new);
        links.settingsManager.customMailServer_defaultMailServer = _buttonClicked[0];

        string _text = links.settingsManager.customMailServer_adress;
        // The address row follows the same open-keyboard, check-keyboard, write-back pattern as
        // the main window's text rows.
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Адрес") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_adress", _text, string.Empty, 2, false, false, false, false, string.Empty, "адрес");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_adress", ref _text, false);
        links.settingsManager.customMailServer_adress = _text;

        // _text is reloaded from each field before its row, so no value carries over from the
        // previous row.
        _text = links.settingsManager.customMailServer_port;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Порт") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_port", _text, string.Empty, 1, false, false, false, false, string.Empty, "порт");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_port", ref _text, false);
        links.settingsManager.customMailServer_port = _text;

        _text = links.settingsManager.customMailServer_login;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Логин") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_login", _text, string.Empty, 3, false, false, false, false, string.Empty, "логин");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_login", ref _text, false);
        links.settingsManager.customMailServer_login = _text;

        _text = links.settingsManager.customMailServer_password;
        // Displays one asterisk per character. _text still holds the real value, and that is what
        // the keyboard opens with and what is written back.
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Пароль") + ":", ref _rowScrolledShift, new bool[1], new string[]{new string('*', _text.Length)}, _window_rect_new);
        if (_buttonClicked[0])
        {
            // This is the only keyboard call in this document that passes true in the seventh
            // argument.
            links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_password", _text, string.Empty, 0, false, false, true, false, string.Empty, "пароль");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_password", ref _text, false);
        links.settingsManager.customMailServer_password = _text;

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Использовать SSL") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.customMailServer_allowSSL}, new string[0], _window_rect_new);
        links.settingsManager.customMailServer_allowSSL = _buttonClicked[0];

        // True only on the frame Close is clicked; both groups are already closed when the handler
        // runs.
        if (EndApplicationSettingsTab_Mobile(_window_rect_new))
        {
            MailSendingSettingsWindow_DoneButton_Click();
        }
    }

    /// <summary>
    /// Tablet-sync sub-window on the same helpers: two address fields and two toggles, matching the
    /// row count of 4.
    /// </summary>
    void ShowApplicationSettingsWindow_TabletsSync_Mobile(Rect _window_rect)
    {
        Rect _window_rect_new = new Rect(0f, 0f, _window_rect.width, _window_rect.height);
        float _rowScrolledShift = BeginApplicationSettingsTab_Mobile(_window_rect_new, Translator.GetString("Настройка синхронизации"), 4, ref links.guiManagerGeneral.applicationSettings_tabletSync_scrollValue, ref links.guiManagerGeneral.applicationSettings_tabletSync_scrollHeight);
        bool[] _buttonClicked = new bool[0];

        // _text is reused across the two address rows, each time reloaded from its own field
        // first.
        string _text = links.settingsManager.tabletsSync_adressInstalledCollections;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Адрес коллекций") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("tabletsSync_adressInstalledCollections", _text, string.Empty, 2, false, false, false, false, string.Empty, "адрес");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("tabletsSync_adressInstalledCollections", ref _text, false);
        links.settingsManager.tabletsSync_adressInstalledCollections = _text;

        _text = links.settingsManager.tabletsSync_adressApkFiles;
        _buttonClicked = ShowApplicationSettingsRow(1, Translator.GetString("Адрес apk-файлов") + ":", ref _rowScrolledShift, new bool[1], new string[]{_text}, _window_rect_new);
        if (_buttonClicked[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("tabletsSync_adressApkFiles", _text, string.Empty, 2, false, false, false, false, string.Empty, "адрес");
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("tabletsSync_adressApkFiles", ref _text, false);
        links.settingsManager.tabletsSync_adressApkFiles = _text;

        // Toggles assign the returned state every frame, with no change check.
        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Проверять коллекции") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.tabletsSync_allowCheckInstalledCollections}, new string[0], _window_rect_new);
        links.settingsManager.tabletsSync_allowCheckInstalledCollections = _buttonClicked[0];

        _buttonClicked = ShowApplicationSettingsRow(0, Translator.GetString("Проверять apk-файлы") + ":", ref _rowScrolledShift, new bool[]{links.settingsManager.tabletsSync_allowCheckApkFiles}, new string[0], _window_rect_new);
        links.settingsManager.tabletsSync_allowCheckApkFiles = _buttonClicked[0];

        if (EndApplicationSettingsTab_Mobile(_window_rect_new))
        {
            TabletsSyncSettingsWindow_DoneButton_Click();
        }
    }

    // Начало вкладки настроек поверх окна настроек: окно, заголовок, стрелки прокрутки и группа строк (закрывается EndApplicationSettingsTab_Mobile);
    // возвращает положение первой строки с учётом прокрутки
    float BeginApplicationSettingsTab_Mobile(Rect _window_rect, string _title, int _rowsCount, ref float _scrollValue, ref float _scrollHeight)
    {
        // Tab rows use the same 90 * ratio height as the design-project window.
        float _rowHeight = 90f * links.guiManager.ratio;
        float _rowTextOffsetX = 50 * links.guiManager.ratio;
        float _scrollButtonHeight = 85f * links.guiManager.ratio;
        Rect _windowTitle_rect = new Rect(0f, 0f, _window_rect.width, 90 * links.guiManager.ratio);
        // Taken from the shared helper so this layout and the button drawn in End use the same
        // position.
        Rect _closeButton_rect = GetApplicationSettingsTabCloseButtonRect_Mobile(_window_rect);
        Rect _scrollButtonUp_rect = new Rect(_rowTextOffsetX, _windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, _window_rect.width - _rowTextOffsetX * 2f, _scrollButtonHeight);
        // The down arrow sits above the Close button, so the row area ends where that button's
        // area begins.
        Rect _scrollButtonDown_rect = new Rect(_scrollButtonUp_rect.xMin, _closeButton_rect.yMin - _scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, _scrollButtonUp_rect.width, _scrollButtonUp_rect.height);
        Rect _row_rect = new Rect(_rowTextOffsetX, _scrollButtonUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, _scrollButtonUp_rect.width, _scrollButtonDown_rect.yMin - _scrollButtonUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2f);
        // Arrow icon rect, 400 by 48 scaled, centred within an arrow button. Both arrows have the
        // same size, so one rect serves both.
        Rect _arrowIcon_rect = new Rect(_scrollButtonUp_rect.width/2f - 400f*links.guiManager.ratio/2f, _scrollButtonUp_rect.height/2f - 48f*links.guiManager.ratio/2f, 400f*links.guiManager.ratio, 48f*links.guiManager.ratio);
        // Overflow when the row count exceeds the whole rows that fit. For example, 6 rows of 45
        // in a 200-high area: floor(200 / 45) = 4, so it scrolls.
        bool _showVerticalScrollBar = _rowsCount > Mathf.FloorToInt(_row_rect.height / _rowHeight);
        float _scrollPosition = 0f;

        if (_showVerticalScrollBar)
        {
            // Written through ref only when the list overflows; otherwise the caller's field keeps
            // its old value and the position stays 0. Continuing the example with
            // standartOffset_03 of 5: 50 * 6 - 200 = 100.
            _scrollHeight = (_rowHeight + links.guiManagerGeneral.standartOffset_03) * _rowsCount - _row_rect.height;
            _scrollPosition = Mathf.Clamp(_scrollHeight * _scrollValue, 0f, _scrollHeight);
        }

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(_window_rect);
        GUI.BeginGroup(_window_rect, string.Empty, styles.window);

        GUI.DrawTexture(_windowTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(_windowTitle_rect, _title, "434343", 50, TextAnchor.MiddleCenter);

        // Unlike the main and design-project windows, arrows here are drawn only when the list
        // overflows.
        if (_showVerticalScrollBar)
        {
            // Same direction convention as the main window: down passes -1, up passes 1.
            if (links.guiManagerGeneral.ShowButton(_scrollButtonDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, _arrowIcon_rect, new Rect(), true))
            {
                links.guiManagerGeneral.ScrollList(ref _scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, _scrollHeight);
            }
            if (links.guiManagerGeneral.ShowButton(_scrollButtonUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, _arrowIcon_rect, new Rect(), true))
            {
                links.guiManagerGeneral.ScrollList(ref _scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, _scrollHeight);
            }
        }

        // The row group is left open for the caller's rows; EndApplicationSettingsTab_Mobile
        // closes it.
        GUI.BeginGroup(_row_rect);

        // Negative, so the first row starts above the area by the scroll amount.
        return 0f - _scrollPosition;
    }

    // Конец вкладки настроек: кнопка "Закрыть"; true - нажата
    bool EndApplicationSettingsTab_Mobile(Rect _window_rect)
    {
        // Closes the row group opened by Begin, so the button below uses window coordinates.
        GUI.EndGroup();

        bool _closeClicked = links.guiManagerGeneral.ShowButton(GetApplicationSettingsTabCloseButtonRect_Mobile(_window_rect), Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter);

        // Closes the window group. The click result is returned only after both groups are closed,
        // so the caller's handler runs inside the main window's group.
        GUI.EndGroup();
        return _closeClicked;
    }

    Rect GetApplicationSettingsTabCloseButtonRect_Mobile(Rect _window_rect)
    {
        // Same inset and size as the main window's bottom-right button, measured from the given
        // rect. The tab's Close button therefore lands where the main window's save button is.
        float _positionStart = 55f * links.guiManager.ratio;
        return new Rect(_window_rect.width - links.guiManagerGeneral.standartButton_width_01 - _positionStart, _window_rect.height - links.guiManagerGeneral.standartButton_height_01 - _positionStart, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
    }
}
