/*
 * Draws two modal immediate-mode windows for the mobile interface and provides a shared row helper
 * for one of them. The activation window runs in two stages chosen by the activator's current
 * step: credential entry, then a read-only summary of license counts. Both stages lay out rows
 * through ShowActivationRow, which stacks each row below the previous one by advancing a y
 * position passed by reference. The save/load window edits the saver's name, filter and sort
 * settings and scrolls through its displayed saves list, with its scroll values stored on the
 * general GUI manager. Each window brackets its drawing between DisableGUI and EnableGUI so that
 * input is blocked while another overlay is active.
 */
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
	/// <summary>
	/// Called every GUI pass, so each stage rebuilds its whole layout from the current ratio on
	/// every frame. The two stages use independent if checks on activationStep, and only the block
	/// matching the current step draws.
	/// </summary>
	private void ShowActivationWindow()
	{
        if (links.activator.activationStep == ActivationStep.InputData)
        {
            // Width and height scale with ratio but are capped by the window limits. For example,
            // a ratio of 0.5 gives a width of 785, which is then centred on screen by the rect
            // below.
            float contentWidth = Mathf.Clamp(links.guiManager.ratio * 1570, 1f, links.guiManagerGeneral.windows_maxWidth);
            float contentHeight = Mathf.Clamp(links.guiManager.ratio * 1320, 1f, links.guiManagerGeneral.windows_maxHeight);
            Rect contentRect = new Rect(Screen.width / 2f - contentWidth / 2, Screen.height / 2f - contentHeight / 2, contentWidth, contentHeight);
            Rect caption_rect = new Rect(0, 0, contentWidth, 90 * links.guiManager.ratio);
            Rect info_rect = new Rect(0, caption_rect.yMax, caption_rect.width, 130 * links.guiManager.ratio);
            float leftOffset = 55 * links.guiManager.ratio;
            float contentOffset = 50 * links.guiManager.ratio;

            float leftWidth = 500 * links.guiManager.ratio;
            // The confirm button sits in the bottom-right corner, inset by leftOffset from both
            // edges. The cancel button mirrors it on the left at the same y.
            Rect confirmButtonRect = new Rect(contentRect.width - links.guiManagerGeneral.standartButton_width_01 - leftOffset, contentRect.height - links.guiManagerGeneral.standartButton_height_01 - leftOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            Rect cancelButtonRect = new Rect(leftOffset, confirmButtonRect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            // The rows area fills the vertical space between the info text and the buttons, with a
            // standartOffset_02 gap on each side. Its coordinates become the origin for every row
            // drawn inside the group.
            Rect contentListRect = new Rect(contentOffset, info_rect.yMax + links.guiManagerGeneral.standartOffset_02, contentWidth - contentOffset * 2, confirmButtonRect.yMin - info_rect.yMax - links.guiManagerGeneral.standartOffset_02 * 2);
            float scrollValue = 0;

            // The returned state must be handed back to EnableGUI at the end of this block.
            // Otherwise the disabled or tinted GUI state would leak into everything drawn after
            // this window.
            GUIState lastGUIState = links.guiManager.DisableGUI(links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

            links.guiManagerGeneral.DrawFadeBackground();
            links.guiManagerGeneral.DrawShadowForWindow(contentRect);

            // The group is opened with the window style and stays open until the final EndGroup of
            // this block. Everything drawn inside it is positioned relative to contentRect.
            GUI.BeginGroup(contentRect, string.Empty, styles.window);
            GUI.DrawTexture(caption_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

			links.guiManagerGeneral.ShowLabel(caption_rect, Translator.GetString("Активация СанВиза"), "434343", 50, TextAnchor.MiddleCenter);
			links.guiManagerGeneral.ShowLabel(info_rect, Translator.GetString("Введите логин и пароль, используемые вами для входа в личный кабинет portal.example\nЕсли у вас их нет, то обратитесь к техподдержке по адресу support@portal.example"), "434343", 24, TextAnchor.MiddleCenter, true);

            GUI.BeginGroup(contentListRect);

            // rows_yMin is the running top edge. Each ShowActivationRow call moves it down by one
            // row plus the row gap.
            float rows_yMin = 0f - scrollValue;
            bool[] valuesChanged = new bool[0];

			float rowHeight = 90 * links.guiManager.ratio;
			string enteredEmail = links.activator.enteredCompanyLogin;
			// A type 1 row returns true in slot 0 when the field is tapped. That tap is the only
			// thing that opens the on-screen keyboard.
			valuesChanged = ShowActivationRow(1, Translator.GetString("Логин") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { enteredEmail }, contentRect, rowHeight, leftWidth);
			if(valuesChanged[0])
			{
				// The key string passed here must match the one given to CheckTouchScreenKeyboard
				// below. That match is what lets the typed text be routed back into this field on
				// later frames.
				links.guiManagerGeneral.OpenTouchScreenKeyboard("enteredCompanyLogin", links.activator.enteredCompanyLogin, "логин", 0, false, false, false, false, string.Empty, "логин");
			}
			// This check runs every frame, even when the keyboard was not opened, and writes any
			// typed text into the local copy. The trimmed result is then stored back on the
			// activator, so surrounding whitespace never persists.
			links.guiManagerGeneral.CheckTouchScreenKeyboard("enteredCompanyLogin", ref enteredEmail, false);
			links.activator.enteredCompanyLogin = enteredEmail.Trim();

			string enteredPassword = links.activator.enteredCompanyPassword;
			valuesChanged = ShowActivationRow(1, Translator.GetString("Пароль") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { enteredPassword }, contentRect, rowHeight, leftWidth);
			if(valuesChanged[0])
			{
				links.guiManagerGeneral.OpenTouchScreenKeyboard("enteredCompanyPassword", links.activator.enteredCompanyPassword, "пароль", 0, false, false, false, false, string.Empty, "пароль");
            }
            // Same open-then-check pattern as the login field, using a separate key so the two
            // keyboards' text cannot mix.
            links.guiManagerGeneral.CheckTouchScreenKeyboard("enteredCompanyPassword", ref enteredPassword, false);
            links.activator.enteredCompanyPassword = enteredPassword.Trim();
            

			// A type 2 row draws a standard button. Clicking it opens a video link, and the link
			// is chosen by the current translator language.
			valuesChanged = ShowActivationRow(2, Translator.GetString("Инструкция по активации") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { "Посмотреть" }, contentRect, rowHeight, leftWidth);
			if(valuesChanged[0])
			{
				if(Translator.language == Language.Ru) Application.OpenURL("http://www.youtube.com/watch?v=qXPOopWBHE4");
				else Application.OpenURL("https://www.youtube.com/watch?v=XbCcz7fLjok");
			}

            GUI.EndGroup();

            // Exit starts the quit coroutine. Next starts CheckActivation(false), which is the
            // same coroutine the Activate button starts in the summary stage.
            if (links.guiManagerGeneral.ShowButton(cancelButtonRect, Translator.GetString("Выйти"), styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
            {
                StartCoroutine(links.general.QuitPrinevel(true));
            }
            if (links.guiManagerGeneral.ShowButton(confirmButtonRect, Translator.GetString("Далее"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
            {
                StartCoroutine(links.activator.CheckActivation(false));
            }

            // EnableGUI is called before the outer EndGroup closes. GUI state is restored at that
            // point, but the window group is still open.
            links.guiManager.EnableGUI(lastGUIState);
            GUI.EndGroup();
        }
		// The summary stage reuses the input stage's layout. Its label column is wider (700
		// instead of 500) and its rows are shorter (70 instead of 90).
		if (links.activator.activationStep == ActivationStep.SubmitData)
		{
			float contentWidth = Mathf.Clamp(links.guiManager.ratio * 1570, 1f, links.guiManagerGeneral.windows_maxWidth);
			float contentHeight = Mathf.Clamp(links.guiManager.ratio * 1320, 1f, links.guiManagerGeneral.windows_maxHeight);
			Rect contentRect = new Rect(Screen.width / 2f - contentWidth / 2, Screen.height / 2f - contentHeight / 2, contentWidth, contentHeight);
			Rect caption_rect = new Rect(0, 0, contentWidth, 90 * links.guiManager.ratio);
			Rect info_rect = new Rect(0, caption_rect.yMax, caption_rect.width, 130 * links.guiManager.ratio);
			float leftOffset = 55 * links.guiManager.ratio;
			float contentOffset = 50 * links.guiManager.ratio;

			float leftWidth = 700 * links.guiManager.ratio;
			Rect confirmButtonRect = new Rect(contentRect.width - links.guiManagerGeneral.standartButton_width_01 - leftOffset, contentRect.height - links.guiManagerGeneral.standartButton_height_01 - leftOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			Rect cancelButtonRect = new Rect(leftOffset, confirmButtonRect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			Rect contentListRect = new Rect(contentOffset, info_rect.yMax + links.guiManagerGeneral.standartOffset_02, contentWidth - contentOffset * 2, confirmButtonRect.yMin - info_rect.yMax - links.guiManagerGeneral.standartOffset_02 * 2);
			float scrollValue = 0;

			GUIState lastGUIState = links.guiManager.DisableGUI(links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(contentRect);

			GUI.BeginGroup(contentRect, string.Empty, styles.window);
			GUI.DrawTexture(caption_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

            links.guiManagerGeneral.ShowLabel(caption_rect, Translator.GetString("Активация СанВиза"), "434343", 50, TextAnchor.MiddleCenter);
            links.guiManagerGeneral.ShowLabel(info_rect, Translator.GetString("Информация о количестве лицензий"), "434343", 24, TextAnchor.MiddleCenter, true);

			GUI.BeginGroup(contentListRect);

			float rows_yMin = 0f - scrollValue;
			
			float rowHeight = 70 * links.guiManager.ratio;
			// The eight rows show four counters each for the terminal and PC platforms, all read
			// from foundedUser. The return values are ignored, so tapping these fields does
			// nothing.
			ShowActivationRow(1, Translator.GetString("Всего лицензий (терминал)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetLicensesCount(Platform.Terminal).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Всего лицензий (PC)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetLicensesCount(Platform.PC).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Активировано лицензий (терминал)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetActivationsCount(Platform.Terminal).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Активировано лицензий (PC)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetActivationsCount(Platform.PC).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Отменено активаций (терминал)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetCancelsCount(Platform.Terminal).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Отменено активаций (PC)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetCancelsCount(Platform.PC).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Осталось лицензий (терминал)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetAvailableLicensesCount(Platform.Terminal).ToString() }, contentRect, rowHeight, leftWidth);
            ShowActivationRow(1, Translator.GetString("Осталось лицензий (PC)") + ":", ref rows_yMin, new bool[1] { false }, new string[1] { links.activator.foundedUser.GetAvailableLicensesCount(Platform.PC).ToString() }, contentRect, rowHeight, leftWidth);

			GUI.EndGroup();

			// Back only resets the step to InputData. On the next GUI pass the credential form is
			// drawn again, with the fields the activator still holds.
			if (links.guiManagerGeneral.ShowButton(cancelButtonRect, Translator.GetString("Назад"), styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
			{
                links.activator.SetActivationStep(ActivationStep.InputData);
			}
			if (links.guiManagerGeneral.ShowButton(confirmButtonRect, Translator.GetString("Активировать"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
			{
				StartCoroutine(links.activator.CheckActivation(false));
			}

			links.guiManager.EnableGUI(lastGUIState);
			GUI.EndGroup();
		}
    }

    /// <summary>
    /// Draws one labelled row and returns a new array with one entry per value; the caller's array
    /// is left unchanged. For types 1 and 2 each entry is whether that value's button was clicked,
    /// and for type 0 it is the toggled state. For type 3, entry 0 means the left arrow was pressed
    /// and entry 1 the right arrow, so _values needs at least two elements. Types 1 to 3 index
    /// _labels directly, so _labels must be at least as long as the range they read.
    /// </summary>
    private bool[] ShowActivationRow(int _row_type, string _rowLabel, ref float _yMin, bool[] _values, string[] _labels, Rect _window_rect, float _row_height, float _row_left_width)
	{
        // Starting from a copy means entries that are not clicked keep their incoming value. For
        // type 0 this leaves unchanged toggles as they were.
        bool[] valuesNew = new bool[_values.Length];
        _values.CopyTo(valuesNew, 0);
        int valuesNew_length = _values.Length;

		float leftOffset = 0f * links.guiManager.ratio;
		float rect_yOffset = 10f * links.guiManager.ratio;
		float rowHeight = _row_height;
		float leftWidth = _row_left_width;
		// The value column gets whatever width remains after the label column and a 100*ratio
		// margin. For example, at ratio 1 a 1570-wide window with a 500 label column leaves 970.
		float rightWidth = _window_rect.width - leftWidth - 100 * links.guiManager.ratio;
		float totalWidth = leftWidth + rightWidth;
		float toggleSize = 50 * links.guiManager.ratio;
		// This centres the 50*ratio toggle vertically in the row. At ratio 1 with a 90 row, that
		// gives a 20 offset.
		float toggleTopOffset = (rowHeight - toggleSize) / 2f;
		float valueOffset = 80 * links.guiManager.ratio;
		float valueWidth = 250 * links.guiManager.ratio;
		Rect totalRect = new Rect(leftOffset, _yMin, totalWidth, rowHeight);
		Rect leftRect = new Rect(leftOffset, totalRect.yMin, leftWidth, totalRect.height);
		Rect leftToggleRect = new Rect(leftRect.xMax, leftRect.yMin + toggleTopOffset, toggleSize, toggleSize);
		Rect rightRect = new Rect(leftRect.xMax, leftRect.yMin, rightWidth, rowHeight);
		Rect rightToggleRect = new Rect(leftRect.xMax, leftRect.yMin + toggleTopOffset, valueWidth, toggleSize);
		Rect rightLabelRect = new Rect(leftRect.xMax, leftRect.yMin, rowHeight * 0.72f, rowHeight);
		Rect rightLeftArrowRect = new Rect(rightLabelRect.xMax, leftRect.yMin, 160 * links.guiManager.ratio, rowHeight);
		Rect rightRightArrowRect = new Rect(rightLeftArrowRect.xMax, leftRect.yMin, rightLabelRect.width, rightLabelRect.height);


		// The next row will start one row height plus a 10*ratio gap lower. At ratio 1 with a row
		// height of 90, that is 100 below this row's top.
		_yMin = totalRect.yMax + rect_yOffset;

		links.guiManagerGeneral.ShowLabel(leftRect, _rowLabel, "434343", 36, TextAnchor.MiddleLeft);
		
		for (int i = 0; i < valuesNew_length; i++)
		{
			if (_row_type == 0)
			{
				if (_labels.Length > i)
				{
					// For type 0, each toggle's caption is drawn in the valueOffset-wide slot just
					// left of the toggle. A label is drawn only if one exists for that index.
					links.guiManagerGeneral.ShowLabel(new Rect(leftToggleRect.xMin - valueOffset, leftToggleRect.yMin, valueOffset, leftToggleRect.height), _labels[i], "646464", 36, TextAnchor.MiddleCenter);
				}

				if (links.guiManagerGeneral.ShowButton(leftToggleRect, _values[i] ? guitextures.toggle_01_on : guitextures.toggle_01_off, (GUIStyle)null, false))
				{
					valuesNew[i] = !_values[i];
				}
				// Each subsequent toggle moves right by its own width plus valueOffset, leaving
				// room for the next caption.
				leftToggleRect = new Rect(leftToggleRect.xMax + valueOffset, leftToggleRect.yMin, leftToggleRect.width, leftToggleRect.height);

			}
			if (_row_type == 1)
			{
				valuesNew[i] = links.guiManagerGeneral.ShowButton(rightRect, _labels[i], styles.textField_01, "2a80b9", 36, TextAnchor.MiddleCenter);
			}
			if (_row_type == 2)
			{
				valuesNew[i] = links.guiManagerGeneral.ShowButton(rightToggleRect, _labels[i], styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter, false);
			}
			if (_row_type == 3)
			{
				// The type 3 layout is left arrow, value label, right arrow, placed side by side
				// starting at the end of the label column. The middle label is drawn as a button,
				// but its result is discarded.
				valuesNew[0] = links.guiManagerGeneral.ShowButton(rightLabelRect, (Texture2D)null, styles.textfieldArrow_01_left, false);
				links.guiManagerGeneral.ShowButton(rightLeftArrowRect, _labels[0], (GUIStyle)null, "2a80b9", 36, TextAnchor.MiddleCenter);
				valuesNew[1] = links.guiManagerGeneral.ShowButton(rightRightArrowRect, (Texture2D)null, styles.textfieldArrow_01_right, false);
			}
		}
		return valuesNew;
	}


    /// <summary>
    /// _mode 0 is save and _mode 1 is load. The mode selects which scroll value and scroll height
    /// fields are used, the caption, the confirm button text, and whether the name field opens a
    /// keyboard.
    /// </summary>
    private void ShowSaveLoadProjectWindow(int _mode)
    {
		float contentMargin = 40 * links.guiManager.ratio;
        float standartListItemHeight = 95 * links.guiManager.ratio;

		float contentWidth = Mathf.Clamp(900 * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float contentHeight = links.guiManagerGeneral.windows_maxHeight;
		// saveLoadWindow_rect is a field rewritten every frame. Its height is the full maximum
		// window height, not a scaled value.
		saveLoadWindow_rect = new Rect(Screen.width / 2f - contentWidth / 2, Screen.height / 2f - contentHeight / 2, contentWidth, contentHeight);
        Rect caption_rect = new Rect(contentMargin , 30 * links.guiManager.ratio, contentWidth, 55 * links.guiManager.ratio);
        // The bottom row holds three equal-width buttons. From left to right they are Cancel, the
        // save or load confirm button, and Delete; all three share saveButtonRect's y and size.
        Rect saveButtonRect = new Rect(contentMargin, saveLoadWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - contentMargin, 257 * links.guiManager.ratio, links.guiManagerGeneral.standartButton_height_01);
        Rect confirmButtonRect = new Rect(contentWidth / 2 - saveButtonRect.width / 2, saveButtonRect.yMin, saveButtonRect.width, saveButtonRect.height);
        Rect closeButtonRect = new Rect(contentWidth - saveButtonRect.width - contentMargin, saveButtonRect.yMin, saveButtonRect.width, saveButtonRect.height);
        Rect nameInputRect = new Rect(contentMargin, caption_rect.yMax + links.guiManagerGeneral.standartOffset_02, contentWidth - contentMargin * 2, 110 * links.guiManager.ratio);
        Rect sortByLettersRect = new Rect(nameInputRect.xMin, nameInputRect.yMax + links.guiManagerGeneral.standartOffset_02, nameInputRect.width / 3 - links.guiManagerGeneral.standartOffset_03 * 2, standartListItemHeight);
        Rect sortByDateRect = new Rect(sortByLettersRect.xMax + links.guiManagerGeneral.standartOffset_03, sortByLettersRect.yMin, sortByLettersRect.width, sortByLettersRect.height);
        Rect filterRect = new Rect(sortByDateRect.xMax + links.guiManagerGeneral.standartOffset_03, sortByLettersRect.yMin, nameInputRect.xMax - sortByDateRect.xMax - links.guiManagerGeneral.standartOffset_03, sortByLettersRect.height);
        float contentArrowHeight = 85 * links.guiManager.ratio;
        Rect upArrowRect = new Rect(contentMargin, sortByLettersRect.yMax + links.guiManagerGeneral.standartOffset_03, contentWidth - contentMargin * 2, contentArrowHeight);
        Rect downArrowRect = new Rect(upArrowRect.xMin, confirmButtonRect.yMin - contentArrowHeight - links.guiManagerGeneral.standartOffset_02, upArrowRect.width, upArrowRect.height);
        // The list area sits between the up and down arrows, with a standartOffset_01 gap on each
        // side. The rest of the window's controls are stacked above it.
        Rect projectsListRect = new Rect(nameInputRect.xMin, upArrowRect.yMax + links.guiManagerGeneral.standartOffset_01, nameInputRect.width, downArrowRect.yMin - upArrowRect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);

        // This is how many rows fit, using the name field's height plus a gap as the row pitch.
        // For example, at ratio 1 with a 110 field, a 10 offset and an 800-tall list,
        // floor(800/120) gives 6, so scrolling starts at 7 saves.
        int standartListItemsCount2 = Mathf.FloorToInt(projectsListRect.height / (nameInputRect.height + links.guiManagerGeneral.standartOffset_01));

        bool showScroll = links.saver.displayedSaves.Count > standartListItemsCount2;
        float list_yValue = 0f;
		if (showScroll)
		{
			// The scrollable distance is the full stacked height of all rows, minus the visible
			// height. For example, 12 saves at a 100 pitch in an 800 list gives 400. It is stored
			// per mode so the arrow buttons can scroll within that range.
			float _list_scrollHeight = (standartListItemHeight + links.guiManagerGeneral.standartOffset_03) * links.saver.displayedSaves.Count - projectsListRect.height;
			if (_mode == 0) links.guiManagerGeneral.save_list_scrollHeight = _list_scrollHeight;
			else links.guiManagerGeneral.load_list_scrollHeight = _list_scrollHeight;
            // The stored scroll value is multiplied by the scrollable height and clamped into
            // 0..height. With 400 scrollable and a value of 0.5, the list shifts up 200. When
            // there is no scroll, the offset stays 0 and the stored heights are left as they were.
            list_yValue = Mathf.Clamp(_list_scrollHeight * (_mode == 0 ? links.guiManagerGeneral.save_list_scrollValue : links.guiManagerGeneral.load_list_scrollValue), 0f, _list_scrollHeight);
		}

        // Input is blocked while the saver is checking, or while the file browser is open on top
        // of this window.
        GUIState lastGUIState = links.guiManager.DisableGUI(links.saver.onCheck || links.guiManager.onShowFileBrowser, links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(saveLoadWindow_rect);

        GUI.BeginGroup(saveLoadWindow_rect, string.Empty, styles.window);
        
		if (links.guiManagerGeneral.ShowButton(downArrowRect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(downArrowRect.width / 2 - 400 * links.guiManager.ratio / 2, downArrowRect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true))
		{
			// The down arrow passes -1 and the up arrow passes +1 as the direction. The step is
			// scrollSpeed multiplied by frame time, so scrolling speed per second does not depend
			// on frame rate.
			if (_mode == 0) links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.save_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.save_list_scrollHeight);
			else links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.load_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.load_list_scrollHeight);
		}
		if (links.guiManagerGeneral.ShowButton(upArrowRect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(upArrowRect.width / 2 - 400 * links.guiManager.ratio / 2, upArrowRect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true))
		{
            if (_mode == 0) links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.save_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.save_list_scrollHeight);
            else links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.load_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.load_list_scrollHeight);
		}

        links.guiManagerGeneral.ShowLabel(caption_rect, _mode == 0 ? Translator.GetString("Укажите имя сохранения") : Translator.GetString("Выберите сохранение"), "434343", 48, TextAnchor.UpperLeft);


        string enteredName = links.saver.saveName;
        // The name field always shows the current save name. Tapping it opens the keyboard only in
        // save mode; in load mode the name changes only when a list item is selected.
        if (links.guiManagerGeneral.ShowButton(nameInputRect, (Texture2D)null, links.saver.saveName, styles.textField_01, "646464", 50, TextAnchor.MiddleCenter, new Rect(), new Rect(0, 0, nameInputRect.width, nameInputRect.height), false))
        {
            if (_mode == 0) links.guiManagerGeneral.OpenTouchScreenKeyboard("saveName", links.saver.saveName, Translator.GetString("имя сохранения"), 0, false, false, false, false, string.Empty, Translator.GetString("имя"));
        }
		links.guiManagerGeneral.CheckTouchScreenKeyboard("saveName", ref enteredName, false);
        links.saver.saveName = enteredName;
        // Names longer than maxStringLength_01 are cut to their first maxStringLength_01
        // characters; a 25-character name with a limit of 20 keeps 20. Mathf.Max keeps the Remove
        // index from going negative.
        if (links.saver.saveName.Length > maxStringLength_01)
        {
            links.saver.saveName = links.saver.saveName.Remove(Mathf.Max(maxStringLength_01, 0));
        }

        // Each sort button uses the highlighted style when its mode is the active one: 0 is by
        // name and 1 is by date. SetSavesSortMode is called only when a button is clicked.
        if (links.guiManagerGeneral.ShowButton(sortByLettersRect, Translator.GetString("Сортировать\nпо имени"), links.saver.savesSortMode == 0 ? styles.standartButton_02 : styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
        {
            links.saver.SetSavesSortMode(0);
        }
        if (links.guiManagerGeneral.ShowButton(sortByDateRect, Translator.GetString("Сортировать\nпо дате"), links.saver.savesSortMode == 1 ? styles.standartButton_02 : styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
        {
            links.saver.SetSavesSortMode(1);
        }

        string enteredFilterString = links.saver.savesFilterString;
        // The search button switches to the highlighted style whenever a filter string is set.
        if (links.guiManagerGeneral.ShowButton(filterRect, (Texture2D)null, Translator.GetString("Поиск"), links.saver.savesFilterString == string.Empty ? styles.standartButton_01 : styles.standartButton_02, "ffffff", 24, TextAnchor.MiddleCenter, new Rect(), new Rect(0, 0, filterRect.width, filterRect.height), false))
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("savesFilterString", links.saver.savesFilterString, Translator.GetString("имя сохранения"), 0, false, false, false, false, string.Empty, Translator.GetString("имя"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("savesFilterString", ref enteredFilterString, false);
        // The displayed list is rebuilt only when the filter text actually changes. This avoids
        // calling CreateDisplayedSavesList on every frame.
        if (links.saver.savesFilterString != enteredFilterString)
        {
            links.saver.savesFilterString = enteredFilterString;
            links.saver.CreateDisplayedSavesList();
        }

        if (_mode == 0)
        {
            if (links.guiManagerGeneral.ShowButton(confirmButtonRect, Translator.GetString("Сохранить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                SaveLoadWindow_SaveLoadButton_Click(_mode);
            }
        }
        else if (_mode == 1)
        {
            if (links.guiManagerGeneral.ShowButton(confirmButtonRect, Translator.GetString("Загрузить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                SaveLoadWindow_SaveLoadButton_Click(_mode);
            }
        }

		if (links.guiManagerGeneral.ShowButton(closeButtonRect, Translator.GetString("Удалить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            SaveLoadWindow_DeleteButton_Click();
        }
        
        if (links.guiManagerGeneral.ShowButton(saveButtonRect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            SaveLoadWindow_CloseButton_Click(_mode);
        }

		// Rows are drawn in a clipped group, so rows scrolled above or below the list area are cut
		// off at its edges.
		GUI.BeginGroup(projectsListRect, string.Empty);
        // The first row starts at the negative scroll offset. Each next row moves down by the item
        // height plus standartOffset_03, the same pitch used for the scroll height above.
        Rect rowRect = new Rect(0, 0 - list_yValue, projectsListRect.width, standartListItemHeight);
		for (int i = 0; i < links.saver.displayedSaves.Count; i++)
		{
            // A row is highlighted when its save name equals the name currently in the field.
            // Typing an exact existing name therefore selects that row.
            bool selected = links.saver.saveName == links.saver.displayedSaves[i].saveName;

            if (links.guiManagerGeneral.ShowButton(rowRect, links.saver.displayedSaves[i].saveName, selected ? styles.standartButton_02 : styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
            {
                SaveLoadWindow_SelectItemButton_Click(links.saver.displayedSaves[i]);
            }
            rowRect = new Rect(0, rowRect.yMax + links.guiManagerGeneral.standartOffset_03, projectsListRect.width, standartListItemHeight);
		}
		GUI.EndGroup();
		
		GUI.EndGroup();
		// The file browser is drawn after the GUI state is restored. That keeps it interactive
		// while the save/load window beneath it stays blocked.
		links.guiManager.EnableGUI(lastGUIState);

        if (links.guiManager.onShowFileBrowser)
        {
            ShowFileBrowserWindow();
        }
    }
}
