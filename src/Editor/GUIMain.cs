/*
 * Draws the IMGUI modal windows for saving and loading projects, plus the user-name prompt and the
 * save-search prompt those windows open. Each method runs on every GUI pass, rebuilds its layout
 * from the screen size, and reads and writes shared state on links.saver directly (saveName,
 * userName, savesFilterString, displayedSaves), so typing in a field changes that state at once.
 * The save and load windows build their rects, draw their controls between DisableGUI and
 * EnableGUI, and then draw the user-name or search window on top when its flag is set. Saving,
 * loading, deleting and fetching the save list are started from button presses as coroutines or
 * calls on links.saver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;

public partial class GUIManagerOnline : MonoBehaviour
{
    /// <summary>
    /// Draws the save window. It shares its layout, list and sub-window handling with
    /// ShowLoadProjectWindow. The differences are the header text, the Save action, the
    /// file-browser mode and the scroll field it uses (save_list_scrollValue).
    /// </summary>
    void ShowSaveProjectWindow()
    {
        // The window's own controls are blocked while any overlay is open or links.saver.onCheck
        // is set. The background is only faded when nothing blocks, which leaves the fade to
        // whichever overlay sits on top.
        bool block = links.guiManager.onShowWaitWindow || links.guiManager.onShowUsernameWindow || links.saver.onCheck || links.guiManager.onShowFileBrowser || links.guiManager.onShowSearchSaveWindow;
        if (!block)
        {
            links.guiManager.FadeGUI();
        }

        // DisableGUI returns the previous state. It must be handed back to EnableGUI after the
        // window group closes, or the blocked state would carry over to later GUI code.
        GUIState guiState = links.guiManager.DisableGUI(block);
        float width = 600f;
        // The window is 600 wide and 100 shorter than the screen, centred on both axes. For
        // example, an 800-high screen gives a 700-high window starting at y 50.
        float height = Screen.height - 100f;
        Rect windowRect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);

        GUI.BeginGroup(windowRect, string.Empty, styles.window);

        Rect headerRect = new Rect(0, 15f, width, 40f);
        // The three bottom buttons are each 100 wide with 20 gaps. x starts at 300-50-100-20 =
        // 130, so Save spans 130–230, Delete 250–350 and Close 370–470. The middle button is
        // centred on the window's midline, and the row sits 50 above the window's bottom edge.
        Rect saveButtonRect = new Rect((windowRect.width / 2f) - (50f) - (100f) - (20f), windowRect.height - 30f - 20f, 100f, 30f);
        Rect deleteButtonRect = new Rect(saveButtonRect.xMax + 20f, saveButtonRect.yMin, saveButtonRect.width, saveButtonRect.height);
        Rect closeButtonRect = new Rect(deleteButtonRect.xMax + 20f, saveButtonRect.yMin, saveButtonRect.width, saveButtonRect.height);

        float inputField_width = windowRect.width - 100f;
        // The name field is 500 wide at x 50, directly under the header (y 55–88). Its height of
        // 33 also sets the height of every row in the save list.
        Rect inputField_01_rect = new Rect((windowRect.width / 2f) - (inputField_width / 2f), headerRect.yMax, inputField_width, 33f);


        // The user label (x 15–495) and the change-user button (x 495–570) share the row at y
        // 98–158. Only the Online branch draws them.
        Rect text_01_rect = new Rect(15f, inputField_01_rect.yMax + 10F, width - 120F, 60F);
        Rect button_01_rect = new Rect(text_01_rect.xMax, text_01_rect.yMin, 75F, 60F);



        Rect path_button_rect = new Rect(inputField_01_rect.xMin, inputField_01_rect.yMax + 10f, inputField_01_rect.width, 30f);
        // In PC mode the three sort/search buttons go under the folder-path button (y 138). In any
        // other mode they go under the user label row (y 168). Each button is (500-20)/3 = 160
        // wide, with 10 gaps.
        Rect button_03_rect = (links.guiManager.guiMode == GUIMode.PC) ? new Rect(path_button_rect.xMin, path_button_rect.yMax + 10f, (inputField_01_rect.width - 20f) / 3f, 35f) : new Rect(inputField_01_rect.xMin, text_01_rect.yMax + 10f, (inputField_01_rect.width - 20f) / 3f, 35f);
        Rect button_04_rect = new Rect(button_03_rect.xMax + 10f, button_03_rect.yMin, button_03_rect.width, button_03_rect.height);
        Rect button_05_rect = new Rect(button_04_rect.xMax + 10f, button_03_rect.yMin, button_03_rect.width, button_03_rect.height);

        // The list starts 15 below the buttons in Online mode and 5 below them otherwise. Its
        // height subtracts a 65 bottom margin so it stops above the Save/Delete/Close row. With a
        // 700-high window in PC mode: top 178, height 700-178-65 = 457.
        float saves_list_top = (links.guiManager.guiMode == GUIMode.Online) ? button_03_rect.yMax + 15f : button_03_rect.yMax + 5f;
        Rect saves_list_rect = new Rect(inputField_01_rect.xMin, saves_list_top, inputField_01_rect.width, windowRect.height - saves_list_top - 15f - 30f - 20f);
        Rect save_list_scrollbar_rect = new Rect(saves_list_rect.xMax + 3f, saves_list_rect.yMin, standartScrollbar_width, saves_list_rect.height);


        // Each row takes its 33 height plus a 5 gap, so 38 per row. A 457 list holds floor(457/38)
        // = 12 rows, and the scrollbar appears only when more saves than that are displayed.
        int saveButton_capacity = Mathf.FloorToInt(saves_list_rect.height / (inputField_01_rect.height + 5f));
        bool save_list_use_scrollbar = false;
        if (links.saver.displayedSaves.Count > saveButton_capacity)
        {
            save_list_use_scrollbar = true;
        }

        float save_list_offset = 0;
        if (save_list_use_scrollbar)
        {
            // The maximum offset is the total content height minus the visible height. With 20
            // saves: 38*20 - 457 = 303. The scroll value is multiplied into that range and
            // clamped, so a value of 0.5 gives an offset of 151.5. A value outside 0–1 still
            // cannot push the offset below 0 or past 303.
            float save_list_y_max = ((inputField_01_rect.height + 5f) * links.saver.displayedSaves.Count) - saves_list_rect.height;
            save_list_offset = Mathf.Clamp(save_list_y_max * save_list_scrollValue, 0, save_list_y_max);
        }


        GUI.Box(headerRect, Translator.GetString("Сохранение проекта"), styles.label_06);


        // The field reads and writes saver.saveName directly, so clicking a list row below
        // replaces what was typed. Text longer than maxStringLength_01 is cut back to that many
        // characters on the same frame.
        links.saver.saveName = GUI.TextField(inputField_01_rect, links.saver.saveName, styles.textField);
        if (links.saver.saveName.Length > maxStringLength_01) { links.saver.saveName = links.saver.saveName.Remove(maxStringLength_01); }


        // The Online and PC branches draw different top rows: the current user with a change
        // button, or the target folder. Both draw the same sort and search buttons. In any other
        // mode none of these controls are drawn.
        if (links.guiManager.guiMode == GUIMode.Online)
        {
            GUI.Label(text_01_rect, Translator.GetString("Проекты для пользователя ") + links.saver.userName, styles.label_06);
            if (GUI.Button(button_01_rect, Translator.GetString("сменить"), styles.standartBlueButton_02)) { links.guiManager.OpenCloseUsernameWindow(true); }

            if (GUI.Button(button_03_rect, Translator.GetString("Сортировать\nпо имени"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(0); }
            if (GUI.Button(button_04_rect, Translator.GetString("Сортировать\nпо дате"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(1); }
            // The search button switches to the orange style whenever a filter string is set, to
            // show that the list is currently filtered.
            if (GUI.Button(button_05_rect, Translator.GetString("Поиск"), (links.saver.savesFilterString == string.Empty) ? styles.standartBlueButton_01 : styles.standartOrangeButton_02)) { links.guiManager.OpenCloseSearchSaveWindow(true); }
        }
        else if (links.guiManager.guiMode == GUIMode.PC)
        {
            // The folder button shows the current savesFolderUri. It opens the file browser in
            // SaveDirectory mode, and while the browser is open the block flag disables this
            // window.
            if (GUI.Button(path_button_rect, Translator.GetString("В папку") + ": " + links.saver.savesFolderUri, styles.standartGrayButton_02)) { links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.SaveDirectory); }

            if (GUI.Button(button_03_rect, Translator.GetString("Сортировать\nпо имени"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(0); }
            if (GUI.Button(button_04_rect, Translator.GetString("Сортировать\nпо дате"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(1); }
            if (GUI.Button(button_05_rect, Translator.GetString("Поиск"), (links.saver.savesFilterString == string.Empty) ? styles.standartBlueButton_01 : styles.standartOrangeButton_02)) { links.guiManager.OpenCloseSearchSaveWindow(true); }
        }



        if (GUI.Button(saveButtonRect, Translator.GetString("Сохранить"), styles.standartBlueButton_02))
        {
            // The window is closed before the save coroutine starts, so the coroutine runs after
            // the window has stopped being drawn. Save is passed true here, and the load window
            // has no matching call.
            links.guiManager.OpenCloseSaveProjectWindow(false);
            StartCoroutine(links.saver.Save(true));
        }

        if (GUI.Button(deleteButtonRect, Translator.GetString("Удалить"), styles.standartBlueButton_02))
        {
            // Delete acts on whatever name is in the field, not necessarily a listed save. PC mode
            // deletes synchronously through DeleteSave_offline. Online mode runs a coroutine keyed
            // by both userName and saveName. Other modes do nothing.
            if (links.guiManager.guiMode == GUIMode.PC)
            {
                links.saver.DeleteSave_offline(links.saver.saveName);
            }
            else if (links.guiManager.guiMode == GUIMode.Online)
            {
                StartCoroutine(links.saver.DeleteSave_online(links.saver.userName, links.saver.saveName));
            }
        }

        if (GUI.Button(closeButtonRect, Translator.GetString("Закрыть"), styles.standartBlueButton_02))
        {
            links.guiManager.OpenCloseSaveProjectWindow(false);
        }



        // The scrollbar sits 3 to the right of the list, outside the list group, and it is only
        // drawn when the row count exceeds capacity. When it is hidden, the offset stays 0.
        if (save_list_use_scrollbar)
        {
            ShowVerticalScrollbar(save_list_scrollbar_rect, ref save_list_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
        }


        // Inside this nested group, row coordinates are relative to the list area. Rows shifted
        // above or below it by the offset are clipped by the group rather than drawn over the rest
        // of the window.
        GUI.BeginGroup(saves_list_rect, string.Empty);
        List<Rect> save_rects = new List<Rect>();

        for (int i = 0; i < links.saver.displayedSaves.Count; i++)
        {
            // Row i sits at 38*i minus the offset. With an offset of 151.5, row 4 starts at 0.5
            // and rows 0–3 fall above the visible area.
            save_rects.Add(new Rect(0, (5 * i) + (inputField_01_rect.height * i) - save_list_offset, inputField_01_rect.width, inputField_01_rect.height));
        }

        for (int i = 0; i < save_rects.Count; i++)
        {
            // A row is highlighted orange when its name equals the current saveName. If several
            // displayed saves share a name, all of them light up, and clicking any of them gives
            // the same result.
            if (GUI.Button(save_rects[i], links.saver.displayedSaves[i].saveName, (links.saver.saveName == links.saver.displayedSaves[i].saveName) ? styles.standartOrangeButton_01 : styles.standartBlueButton_01))
            {
                links.saver.saveName = links.saver.displayedSaves[i].saveName;
            }
        }

        GUI.EndGroup();


        GUI.EndGroup();
        links.guiManager.EnableGUI(guiState);


        // The overlays are drawn after EnableGUI and after the window group closes. That keeps
        // them outside the span wrapped by DisableGUI(block) and draws them later, and so on top,
        // in the same GUI pass.
        if (links.guiManager.onShowUsernameWindow)
        {
            ShowUsernameWindow();
        }

        if (links.guiManager.onShowSearchSaveWindow)
        {
            // savesFilterString is passed by ref, so text typed in the search window is written
            // straight into the saver's filter string every frame.
            ShowSearchSaveWindow(Translator.GetString("Поиск"), Translator.GetString("Введите имя для поиска"), ref links.saver.savesFilterString);
        }
    }

    /// <summary>
    /// Draws the load window. Its layout and list are the same as the save window's, but it has its
    /// own scroll field, the Load action and the LoadDirectory browser mode.
    /// </summary>
    void ShowLoadProjectWindow()
    {
        bool block = links.guiManager.onShowWaitWindow || links.guiManager.onShowUsernameWindow || links.saver.onCheck || links.guiManager.onShowFileBrowser || links.guiManager.onShowSearchSaveWindow;
        if (!block)
        {
            links.guiManager.FadeGUI();
        }

        GUIState guiState = links.guiManager.DisableGUI(block);
        float width = 600f;
        float height = Screen.height - 100f;
        Rect windowRect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);

        GUI.BeginGroup(windowRect, string.Empty, styles.window);

        Rect headerRect = new Rect(0, 15f, width, 40f);
        Rect loadButtonRect = new Rect((windowRect.width / 2f) - (50f) - (100f) - (20f), windowRect.height - 30f - 20f, 100f, 30f);
        Rect deleteButtonRect = new Rect(loadButtonRect.xMax + 20f, loadButtonRect.yMin, loadButtonRect.width, loadButtonRect.height);
        Rect closeButtonRect = new Rect(deleteButtonRect.xMax + 20f, loadButtonRect.yMin, loadButtonRect.width, loadButtonRect.height);

        float inputField_width = windowRect.width - 100f;
        Rect inputField_01_rect = new Rect((windowRect.width / 2f) - (inputField_width / 2f), headerRect.yMax, inputField_width, 33f);

        Rect text_01_rect = new Rect(15f, inputField_01_rect.yMax + 10F, width - 120F, 60F);

        Rect button_01_rect = new Rect(text_01_rect.xMax, text_01_rect.yMin, 75F, 60F);

        Rect path_button_rect = new Rect(inputField_01_rect.xMin, inputField_01_rect.yMax + 10f, inputField_01_rect.width, 30f);
        Rect button_03_rect = (links.guiManager.guiMode == GUIMode.PC) ? new Rect(path_button_rect.xMin, path_button_rect.yMax + 10f, (inputField_01_rect.width - 20f) / 3f, 35f) : new Rect(inputField_01_rect.xMin, text_01_rect.yMax + 10f, (inputField_01_rect.width - 20f) / 3f, 35f);
        Rect button_04_rect = new Rect(button_03_rect.xMax + 10f, button_03_rect.yMin, button_03_rect.width, button_03_rect.height);
        Rect button_05_rect = new Rect(button_04_rect.xMax + 10f, button_03_rect.yMin, button_03_rect.width, button_03_rect.height);

        float saves_list_top = (links.guiManager.guiMode == GUIMode.Online) ? button_03_rect.yMax + 15f : button_03_rect.yMax + 5f;
        Rect saves_list_rect = new Rect(inputField_01_rect.xMin, saves_list_top, inputField_01_rect.width, windowRect.height - saves_list_top - 15f - 30f - 20f);
        Rect save_list_scrollbar_rect = new Rect(saves_list_rect.xMax + 3f, saves_list_rect.yMin, standartScrollbar_width, saves_list_rect.height);


        int loadButton_capacity = Mathf.FloorToInt(saves_list_rect.height / (inputField_01_rect.height + 5f));
        bool load_list_use_scrollbar = false;
        if (links.saver.displayedSaves.Count > loadButton_capacity)
        {
            load_list_use_scrollbar = true;
        }

        float load_list_offset = 0;
        if (load_list_use_scrollbar)
        {
            float load_list_y_max = ((inputField_01_rect.height + 5f) * links.saver.displayedSaves.Count) - saves_list_rect.height;
            // load_list_scrollValue is separate from the save window's scroll value, so each
            // window keeps its own scroll position between openings.
            load_list_offset = Mathf.Clamp(load_list_y_max * load_list_scrollValue, 0, load_list_y_max);
        }


        GUI.Box(headerRect, Translator.GetString("Загрузка проекта"), styles.label_06);



        links.saver.saveName = GUI.TextField(inputField_01_rect, links.saver.saveName, styles.textField);
        if (links.saver.saveName.Length > maxStringLength_01) { links.saver.saveName = links.saver.saveName.Remove(maxStringLength_01); }


        if (links.guiManager.guiMode == GUIMode.Online)
        {
            GUI.Label(text_01_rect, Translator.GetString("Проекты для пользователя ") + links.saver.userName, styles.label_06);
            if (GUI.Button(button_01_rect, Translator.GetString("сменить"), styles.standartBlueButton_02)) { links.guiManager.OpenCloseUsernameWindow(true); }

            if (GUI.Button(button_03_rect, Translator.GetString("Сортировать\nпо имени"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(0); }
            if (GUI.Button(button_04_rect, Translator.GetString("Сортировать\nпо дате"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(1); }
            if (GUI.Button(button_05_rect, Translator.GetString("Поиск"), (links.saver.savesFilterString == string.Empty) ? styles.standartBlueButton_01 : styles.standartOrangeButton_02)) { links.guiManager.OpenCloseSearchSaveWindow(true); }
        }
        else if (links.guiManager.guiMode == GUIMode.PC)
        {
            // The file browser opens in LoadDirectory mode here rather than SaveDirectory, which
            // is the only layout difference from the save window's PC branch.
            if (GUI.Button(path_button_rect, Translator.GetString("В папку") + ": " + links.saver.savesFolderUri, styles.standartGrayButton_02)) { links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.LoadDirectory); }

            if (GUI.Button(button_03_rect, Translator.GetString("Сортировать\nпо имени"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(0); }
            if (GUI.Button(button_04_rect, Translator.GetString("Сортировать\nпо дате"), styles.standartBlueButton_01)) { links.saver.SetSavesSortMode(1); }
            if (GUI.Button(button_05_rect, Translator.GetString("Поиск"), (links.saver.savesFilterString == string.Empty) ? styles.standartBlueButton_01 : styles.standartOrangeButton_02)) { links.guiManager.OpenCloseSearchSaveWindow(true); }
        }



        if (GUI.Button(loadButtonRect, Translator.GetString("Загрузить"), styles.standartBlueButton_02))
        {
            // As with saving, the window is closed before the Load coroutine starts. Load takes no
            // arguments, so it relies on the saveName and other state already set on the saver.
            links.guiManager.OpenCloseLoadProjectWindow(false);
            StartCoroutine(links.saver.Load());
        }

        if (GUI.Button(deleteButtonRect, Translator.GetString("Удалить"), styles.standartBlueButton_02))
        {
            if (links.guiManager.guiMode == GUIMode.PC)
            {
                links.saver.DeleteSave_offline(links.saver.saveName);
            }
            else if (links.guiManager.guiMode == GUIMode.Online)
            {
                StartCoroutine(links.saver.DeleteSave_online(links.saver.userName, links.saver.saveName));
            }
        }

        if (GUI.Button(closeButtonRect, Translator.GetString("Закрыть"), styles.standartBlueButton_02))
        {
            links.guiManager.OpenCloseLoadProjectWindow(false);
        }




        if (load_list_use_scrollbar)
        {
            // The scrollbar reuses save_list_scrollbar_rect from this method's own layout, but it
            // drives load_list_scrollValue.
            ShowVerticalScrollbar(save_list_scrollbar_rect, ref load_list_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
        }


        GUI.BeginGroup(saves_list_rect, string.Empty);
        List<Rect> save_rects = new List<Rect>();

        for (int i = 0; i < links.saver.displayedSaves.Count; i++)
        {
            save_rects.Add(new Rect(0, (5 * i) + (inputField_01_rect.height * i) - load_list_offset, inputField_01_rect.width, inputField_01_rect.height));
        }

        for (int i = 0; i < save_rects.Count; i++)
        {
            if (GUI.Button(save_rects[i], links.saver.displayedSaves[i].saveName, (links.saver.saveName == links.saver.displayedSaves[i].saveName) ? styles.standartOrangeButton_01 : styles.standartBlueButton_01))
            {
                links.saver.saveName = links.saver.displayedSaves[i].saveName;
            }
        }

        GUI.EndGroup();


        GUI.EndGroup();
        links.guiManager.EnableGUI(guiState);


        if (links.guiManager.onShowUsernameWindow)
        {
            ShowUsernameWindow();
        }

        if (links.guiManager.onShowSearchSaveWindow)
        {
            ShowSearchSaveWindow(Translator.GetString("Поиск"), Translator.GetString("Введите имя для поиска"), ref links.saver.savesFilterString);
        }
    }


    /// <summary>
    /// Draws the user-name prompt. It is a fixed 700×400 centred window with no
    /// DisableGUI/EnableGUI wrapping, and only a wait window blocks the fade.
    /// </summary>
    void ShowUsernameWindow()
    {
        bool block = links.guiManager.onShowWaitWindow;
        if (!block)
        {
            links.guiManager.FadeGUI();
        }

        float width = 700f;
        float height = 400f;

        Rect windowRect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);

        GUI.BeginGroup(windowRect, string.Empty, styles.window);


        Rect headerRect = new Rect(0, 15f, width, 40f);
        // The description text box is 100 high, starting at y 60. The input field follows
        // immediately at y 160.
        Rect textRect = new Rect(25f, headerRect.yMax + 5f, width - 50f, 100f);

        float continueButton_width = 180f;
        Rect continueButtonRect = new Rect((windowRect.width / 2f) - (continueButton_width / 2f), windowRect.height - 30f - 20f, continueButton_width, 30f);


        float inputField_width = windowRect.width - 100f;
        Rect inputField_01_rect = new Rect((windowRect.width / 2f) - (inputField_width / 2f), textRect.yMax, inputField_width, 33f);


        GUI.Label(headerRect, Translator.GetString("Адрес пользователя (e-mail)"), styles.label_06);
        GUI.Label(textRect, Translator.GetString("Введите адрес вашей электронной почты (e-mail). В дальнейшем, вы будете видеть только проекты, сохранённые с использованием этого адреса.\nАдрес можно будет сменить в любой момент, но проекты для старого адреса вы перестанете видеть. Не забудьте, какой адрес использовали.\nПример адреса: user@mail.ru"), styles.label_01);
        // The field edits saver.userName in place and truncates it to maxStringLength_01
        // characters. The value is only persisted when Continue is pressed.
        links.saver.userName = GUI.TextField(inputField_01_rect, links.saver.userName, styles.textField);
        if (links.saver.userName.Length > maxStringLength_01) { links.saver.userName = links.saver.userName.Remove(maxStringLength_01); }


        // On Continue the name is stored in PlayerPrefs under "userName_online", the prompt is
        // closed, and a wait window is opened before CheckSaves_online starts refetching the save
        // list for the new user.
        if (GUI.Button(continueButtonRect, Translator.GetString("Продолжить"), styles.standartBlueButton_02))
        {
            PlayerPrefs.SetString("userName_online", links.saver.userName);
            links.guiManager.OpenCloseUsernameWindow(false);
            links.guiManager.OpenWaitWindow(Translator.GetString("Идёт получение списка сохранений"), false);
            StartCoroutine(links.saver.CheckSaves_online());
        }


        GUI.EndGroup();
    }

    /// <summary>
    /// Draws a generic prompt with a title, a description and a text field bound by ref to the
    /// caller's string. Unlike the other windows, its sizes scale with guiManager.ratio.
    /// </summary>
    void ShowSearchSaveWindow(string _title, string _description, ref string _value)
    {
        float headerHeight = 45f * links.guiManager.ratio;
        // Width and height are scaled by ratio, then clamped between 1 and the general window
        // maximums. At ratio 1 with large enough maximums, that gives 700×300. The window is
        // centred horizontally but placed 50*ratio from the top rather than centred vertically.
        float width = Mathf.Clamp(700F * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
        float height = Mathf.Clamp(300F * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
        Rect windowRect = new Rect((Screen.width / 2f) - (width / 2f), 50F * links.guiManager.ratio, width, height);

        Rect headerRect = new Rect(0, 0, width, 80f * links.guiManager.ratio);
        // headerHeight (45*ratio) serves as the left and right margin here. The content rows are
        // therefore width minus twice that, and they stack under the 80*ratio header with the
        // standard offset between rows.
        Rect titleRect = new Rect(headerHeight, headerRect.yMax + links.guiManagerGeneral.standartOffset_02, width - (headerHeight * 2f), 45 * links.guiManager.ratio);
        Rect inputRect = new Rect(headerHeight, titleRect.yMax + links.guiManagerGeneral.standartOffset_02, width - (headerHeight * 2f), 50 * links.guiManager.ratio);
        Rect buttonRect = new Rect(headerHeight, inputRect.yMax + links.guiManagerGeneral.standartOffset_02, 300 * links.guiManager.ratio, 60 * links.guiManager.ratio);

        GUI.BeginGroup(windowRect, string.Empty, styles.window);
        GUI.DrawTexture(headerRect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(headerRect, _title, "434343", 48, TextAnchor.MiddleCenter);
        links.guiManagerGeneral.ShowLabel(titleRect, _description, "434343", 18, TextAnchor.UpperLeft);
        // The field's result is assigned to _value every frame. Because _value is a ref parameter,
        // the caller's string updates as the user types, and no apply step is needed.
        _value = GUI.TextField(inputRect, _value, styles.textField);
        // The only button closes the window. The value entered so far stays in the bound string,
        // so the filter remains in effect after closing.
        if (links.guiManagerGeneral.ShowButton(buttonRect, Translator.GetString("Закрыть"), styles.standartBlueButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseSearchSaveWindow(false);
        }
        GUI.EndGroup();
    }
}
