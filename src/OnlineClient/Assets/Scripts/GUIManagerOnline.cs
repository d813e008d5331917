/*
 * Draws several modal windows with Unity's immediate-mode GUI, so each method runs on every GUI
 * event while its window is open: a computer or drive picker for the file browser, a prompt to
 * print or mail the design project, a customer order form, a design-project save prompt and a
 * full-project save form. Each window centres a group on the screen and lays out child rects
 * relative to that group. It reads and writes its state directly through the links object
 * (guiManager, fileBrowser, settingsManager, social, exporter, saver) and closes itself through
 * the matching OpenClose method on guiManager. The picker, print and order windows wrap their
 * drawing in DisableGUI and EnableGUI, so a window stacked on top of them can take input instead.
 * Longer work such as exporting, mailing, sharing or creating an order is started as a coroutine,
 * and the window is closed in the same pass.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {


    /// <summary>
    /// Draws a list of computers when fileBrowser.onChangeComputer is set, or a list of drives when
    /// onChangeDrive is set. When neither flag is set, only the frame and an empty title bar are
    /// drawn, with no buttons.
    /// </summary>
    void ShowFileBrowserWindow_ChandeDriveOrComputer()
    {
        // toProcessTextField is true only in PrintDirectory mode, and its only effect here is to
        // widen the window from 600 to 900 pixels.
        bool toProcessTextField = false;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
        {
            toProcessTextField = true;
        }
        else
        {
            toProcessTextField = false;
        }


        // While the wait window or the resource-unavailable window is open, this window is frozen
        // by DisableGUI and is not dimmed. The overlay above it therefore keeps input and is not
        // faded over.
        bool freeze = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;
        // DisableGUI returns the previous GUI state, and EnableGUI restores it at the very end of
        // the method. That call comes after the outer EndGroup, so every control here is drawn
        // under the state DisableGUI chose.
        GUIState oldstate = links.guiManager.DisableGUI(freeze);
        if (!freeze)
        {
            links.guiManager.FadeGUI();
        }

        // The height is the screen height minus 100, which leaves a 50-pixel margin above and
        // below the centred window.
        float windowWidth = toProcessTextField ? 900f : 600f;
        float windowHeight = Screen.height - 100f;
        Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        Rect title_bgRect = new Rect(0, 0, window_rect.width, 50f);
        Rect title_rect = new Rect(10, 5, title_bgRect.width, 40f);

        float button_height = 30f;
        float space = 5f;

        // Rows stack down from the 50-pixel title bar in this order: the back button, the
        // computer-name row, the scrolling list, then a reserved strip at the bottom. The bottom
        // strip, saveButton_rect, is used here only to set where the list ends.
        Rect back_rect = new Rect(5, title_bgRect.yMax + links.guiManagerGeneral.standartOffset_02, window_rect.width - 10, button_height);
        Rect enteredComputer_rect = new Rect(back_rect.xMin, back_rect.yMax + space, back_rect.width, button_height);
        // The text field is 36 pixels narrower than the row. The 30-pixel arrow button follows it
        // after a 2-pixel gap and ends 4 pixels short of the row's right edge.
        Rect enteredComputer_textfield_rect = new Rect(back_rect.xMin, back_rect.yMax + space, back_rect.width - 32 - 2 - 2, button_height);
        Rect enteredComputer_button_rect = new Rect(enteredComputer_textfield_rect.xMax + 2, enteredComputer_textfield_rect.yMin, 30f, 30f);
        // The bottom strip is two button heights tall (60 pixels) and sits 5 pixels above the
        // window's bottom edge.
        Rect saveButton_rect = new Rect(back_rect.xMin, window_rect.height - button_height * 2 - 5, back_rect.width, button_height * 2);
        // The list area fills the space between the name row and the bottom strip, less a 5-pixel
        // gap at each end.
        Rect list_back_rect = new Rect(0, enteredComputer_rect.yMax + space, window_rect.width, saveButton_rect.yMin - enteredComputer_rect.yMax - space * 2);
        int listCount = 0;

        // The list is chosen by a fixed priority: computers first, then drives, then folders. The
        // scroll value and the title below follow the same order, so all three choices must stay
        // in step.
        if (links.fileBrowser.onChangeComputer)
        {
            listCount = links.fileBrowser.computers_fileBrowser.Count;
        }
        else if (links.fileBrowser.onChangeDrive)
        {
            listCount = links.fileBrowser.drives_fileBrowser.Count;
        }
        else
        {
            listCount = links.fileBrowser.folders_fileBrowser.Count;
        }
        // allowable_y is how far the list content overflows its area, with each row taking 30 plus
        // 5 pixels. For example, 20 rows need 700 pixels, so a 500-pixel area gives 200. When all
        // rows fit, the clamp makes it 0.
        float allowable_y = Mathf.Clamp(listCount * button_height + listCount * space - list_back_rect.height, 0, 1000000);
        float scrollValue = 0f;
        if (links.fileBrowser.onChangeComputer)
        {
            scrollValue = links.guiManager.fileBrowser_computers_scrollValue;
        }
        else if (links.fileBrowser.onChangeDrive)
        {
            scrollValue = links.guiManager.fileBrowser_drives_scrollValue;
        }
        else
        {
            scrollValue = links.guiManager.fileBrowser_directories_scrollValue;
        }
        // The stored scroll value is a fraction of that overflow. Continuing the example, 0.5
        // gives y = 100, which moves every row up by 100 pixels. The clamp keeps y within 0 to
        // allowable_y even if the fraction falls outside 0 to 1.
        float y = Mathf.Clamp(allowable_y * scrollValue, 0, allowable_y);
        List<Rect> list_rect = new List<Rect>();
        float width = list_back_rect.width - enteredComputer_rect.xMin * 2;
        for (int i = 0; i < listCount; i++)
        {
            // Rects are relative to the list group that is opened later. Rows shifted above or
            // below that group are clipped by it rather than skipped, so every row is still drawn
            // and clickable where it shows.
            list_rect.Add(new Rect(enteredComputer_rect.xMin, button_height * i + space * i - y, width, button_height));
        }

        // In folder mode the title stays empty.
        string title = string.Empty;
        if (links.fileBrowser.onChangeComputer)
        {
            title = Translator.GetString("Выбор компьютера");
        }
        else if (links.fileBrowser.onChangeDrive)
        {
            title = Translator.GetString("Выбор диска");
        }

        GUI.DrawTexture(title_bgRect, guitextures.window_title_background);
        links.guiManagerGeneral.ShowLabel(title_rect, title, "434343", 50, TextAnchor.MiddleCenter);

        


        // COMPUTER_SELECTING
        if (links.fileBrowser.onChangeComputer)
        {
            // Back clears only onChangeComputer. On the next pass the window falls through to the
            // drive list if onChangeDrive is still set.
            if (links.guiManagerGeneral.ShowButton(back_rect, Translator.GetString("назад"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.onChangeComputer = false;
            }
            // The typed name is written back into fileBrowser on every pass, which keeps it
            // between frames. The arrow button submits it through ChangeCurrentComputer, the same
            // call a list row makes.
            links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(enteredComputer_textfield_rect, links.fileBrowser.enteredComputer_fileBrowser, styles.textField_01);
            if (links.guiManagerGeneral.ShowButton(enteredComputer_button_rect, "→", styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
            }
            GUI.BeginGroup(list_back_rect);
            // While onChangeDirectory_fileBrowser is set, no list rows are drawn for that pass.
            // The flag is then cleared unconditionally, so the list is hidden for exactly one pass
            // after something sets it.
            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                for (int i = 0; i < list_rect.Count; i++)
                {
                    if (links.guiManagerGeneral.ShowButton(list_rect[i], links.fileBrowser.computers_fileBrowser[i], styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
                    {
                        links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
                        // break ends the loop at the clicked row. That limits each pass to at most
                        // one ChangeCurrentComputer call, and rows after it are not drawn in that
                        // pass.
                        break;
                    }
                }
            }
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();


        }
        // DRIVE_SELECTING
        else if (links.fileBrowser.onChangeDrive)
        {
            // Back clears only onChangeDrive. If onChangeComputer is also clear, the next pass
            // lands in folder mode, which draws no list buttons here.
            if (links.guiManagerGeneral.ShowButton(back_rect, Translator.GetString("назад"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.onChangeDrive = false;
            }
            
            GUI.BeginGroup(list_back_rect);
            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                for (int i = 0; i < list_rect.Count; i++)
                {
                    // Each drive row both shows and submits the drive's path string.
                    if (links.guiManagerGeneral.ShowButton(list_rect[i], links.fileBrowser.drives_fileBrowser[i].path, styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
                    {
                        links.fileBrowser.ChangeCurrentDrive(links.fileBrowser.drives_fileBrowser[i].path);
                        break;
                    }
                }
            }
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

           
        }

       
        // Closes the window group. The nested list group has already been closed inside whichever
        // branch ran.
        GUI.EndGroup();

        links.guiManager.EnableGUI(oldstate);



    }


	/// <summary>
	/// Asks whether to print the design project and where it should go: to a file, to an e-mail
	/// address, or, when neither toggle is on, to the current printer. All sizes are multiplied by
	/// guiManager.ratio.
	/// </summary>
	void ShowDialogWindow_PrintDesignProject()
    {
        float oneLineHeight = 45f * links.guiManager.ratio;
        float toggleWidthHeight = 80f * links.guiManager.ratio;

        float buttonWidth = 200f * links.guiManager.ratio;
        float buttonHeight = 90f * links.guiManager.ratio;

        // The window is scaled by ratio, then capped by windows_maxWidth and windows_maxHeight and
        // kept at least 1. For example, a ratio of 0.5 gives 630 by 350 before the cap.
        float windowWidth = Mathf.Clamp(1260f * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Mathf.Clamp(700f * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

        Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
        Rect title_rect = new Rect(0f, 0f, windowWidth, 130f * links.guiManager.ratio);

        Rect toFileLabel_rect = new Rect(oneLineHeight, title_rect.yMax + 40f * links.guiManager.ratio, 520f * links.guiManager.ratio, toggleWidthHeight);
        Rect toFileToggle_rect = new Rect(toFileLabel_rect.xMax, toFileLabel_rect.yMin, toggleWidthHeight, toggleWidthHeight);
        Rect toPrinterLabel_rect = new Rect(oneLineHeight, toFileLabel_rect.yMax + 40f * links.guiManager.ratio, toFileLabel_rect.width, toFileLabel_rect.height);
        Rect toPrinterToggle_rect = new Rect(toPrinterLabel_rect.xMax, toPrinterLabel_rect.yMin, toggleWidthHeight, toggleWidthHeight);
        Rect buttonText_rect = new Rect(toPrinterLabel_rect.xMin, toPrinterLabel_rect.yMax + 40f * links.guiManager.ratio, windowWidth - toPrinterLabel_rect.xMin * 2f, 70f * links.guiManager.ratio);
        // Yes and No sit on either side of the window's centre line, each standartOffset_02 away
        // from it. They are the same offset above the bottom edge.
        Rect buttonYes_rect = new Rect(window_rect.width / 2f - buttonWidth - links.guiManagerGeneral.standartOffset_02, window_rect.height - buttonHeight - links.guiManagerGeneral.standartOffset_02, buttonWidth, buttonHeight);
        Rect buttonNo_rect = new Rect(window_rect.width / 2f + links.guiManagerGeneral.standartOffset_02, buttonYes_rect.yMin, buttonYes_rect.width, buttonHeight);

         

        // The window is frozen while the file browser or printers window opened from it is
        // showing. Unlike the other windows here, it calls no FadeGUI.
        GUIState oldState = links.guiManager.DisableGUI(links.guiManager.onShowFileBrowser || links.guiManager.onShowPrintersWindow);


        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        GUI.DrawTexture(title_rect, guitextures.window_title_background);
        links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Распечатать дизайн-проект?"), "434343", 50, TextAnchor.MiddleCenter);
        links.guiManagerGeneral.ShowLabel(toFileLabel_rect, Translator.GetString("Печать в файл"), "434343", 48, TextAnchor.UpperLeft);
        // The two toggles are image buttons that exclude each other: turning one on turns the
        // other off. Both can be off, and that state selects printing to the printer.
        if (links.guiManagerGeneral.ShowButton(toFileToggle_rect, links.guiManager.onShowAskPrintToFile ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false))
        {
            links.guiManager.onShowAskPrintToFile = !links.guiManager.onShowAskPrintToFile;
            if (links.guiManager.onShowAskPrintToFile) links.guiManager.onShowAskPrintToMail = false;
            
        }
        links.guiManagerGeneral.ShowLabel(toPrinterLabel_rect, Translator.GetString("Отправить на почту"), "434343", 48, TextAnchor.UpperLeft);
        if (links.guiManagerGeneral.ShowButton(toPrinterToggle_rect, links.guiManager.onShowAskPrintToMail ? guitextures.toggle_01_on : guitextures.toggle_01_off, null, false))
        {
            links.guiManager.onShowAskPrintToMail = !links.guiManager.onShowAskPrintToMail;
            if (links.guiManager.onShowAskPrintToMail) links.guiManager.onShowAskPrintToFile = false;
        }
        // The middle row depends on the mode. File mode shows a button with printsFolderUri that
        // opens the file browser in PrintDirectory mode, which makes that browser 900 pixels wide.
        // Mail mode shows an address field. Otherwise a button shows currentPrinter and opens the
        // printers window.
        if (links.guiManager.onShowAskPrintToFile)
        {
            if (links.guiManagerGeneral.ShowButton(buttonText_rect, Translator.GetString("В папку") + " " + links.parser.printsFolderUri, styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.PrintDirectory);
            }
        }
        else if (links.guiManager.onShowAskPrintToMail)
        {
            Rect mail_label_rect = new Rect(buttonText_rect.xMin, buttonText_rect.yMin, 300 * links.guiManager.ratio, buttonText_rect.height);
            Rect mail_field_rect = new Rect(mail_label_rect.xMax + 30 * links.guiManager.ratio, mail_label_rect.yMin, 600 * links.guiManager.ratio, buttonText_rect.height);

            links.guiManagerGeneral.ShowLabel(mail_label_rect, Translator.GetString("E-mail: "), "919191", 44, TextAnchor.MiddleLeft);
            // The address is stored in social.mailToSendDesignProject, the same field that is read
            // when Yes is pressed.
            links.social.mailToSendDesignProject = GUI.TextField(mail_field_rect, links.social.mailToSendDesignProject, styles.textField);
        }
        else 
        {
            if (links.guiManagerGeneral.ShowButton(buttonText_rect, Translator.GetString("На принтере") + " " + links.exporter.currentPrinter, styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                links.guiManager.OpenClosePrintersWindow(true);
            }
        }
        // Yes acts on the mode at the moment of the click. Mail mode sets
        // exporter.isTerminalMailSend and sends to the typed address, using the sender, subject
        // and body from settingsManager. Any other mode calls LaunchExport with File or Print,
        // chosen by the file toggle, and with settingsManager.pagesForPrint.
        if (links.guiManagerGeneral.ShowButton(buttonYes_rect, Translator.GetString("Да"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            if (links.guiManager.onShowAskPrintToMail)
            {
                links.exporter.isTerminalMailSend = true;
                // The address is passed as a one-item list; nothing here checks that it is
                // non-empty.
                StartCoroutine(links.social.SendDesignProjectToMail(links.settingsManager.senderMailDesignProject, new List<string> { links.social.mailToSendDesignProject }, links.settingsManager.subjectMailDesignProject, links.settingsManager.bodyMailDesignProject ));
                links.guiManager.OpenCloseAskPrintWindow(false);
            }
            else
                {
                     StartCoroutine(links.exporter.LaunchExport(links.guiManager.onShowAskPrintToFile ? PrintTarget.File : PrintTarget.Print, links.settingsManager.pagesForPrint, true));
                     // сначала вызываем LaunchExport
                     links.guiManager.OpenCloseAskPrintWindow(false);
                      // потом закрываем окно, иначе проблема с выводом окон при имортированном файле
                }
               
                
        }
        // No only closes the window; nothing here changes the toggles or the typed address.
        if (links.guiManagerGeneral.ShowButton(buttonNo_rect, Translator.GetString("Нет"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseAskPrintWindow(false);
        }

        GUI.EndGroup();

        links.guiManager.EnableGUI(oldState);
    }

    /// <summary>
    /// Order form that collects delivery address, e-mail, name, phone and comment into guiManager
    /// fields, plus an optional store choice. Done checks the fields, then either shows the
    /// post-info window in demo mode or starts order creation.
    /// </summary>
    void ShowOrderFormWindow()
    {
        // Dimming is skipped while the wait or empty-customer window is up. Only the
        // empty-customer window, which Done opens when a field is unfilled, freezes this form.
        bool freeze = links.guiManager.onShowWaitWindow || links.guiManager.onShowEmptyCustomerWindow;
        if (!freeze)
        {
            links.guiManager.FadeGUI();
        }
        GUIState oldstate = links.guiManager.DisableGUI(links.guiManager.onShowEmptyCustomerWindow);

        float windowWidth = 400;
        float windowHeight = 650;
        // Fixed size of 400 by 650 pixels, not scaled by ratio. The comments field ends 523 pixels
        // from the top, above the buttons.
        Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        Rect title_rect = new Rect(0, 5, windowWidth, 50);
        float x = 20;
        float space_01 = 7;
        float space_02 = 3;
        float label_height = 18;
        float oneLine_height = 25;
        float field_width = 350;

        
        Rect storeCaption_rect = new Rect(x, title_rect.yMax + space_01, field_width, label_height);
        // With no stores, the choice row gets height 0 and everything below moves up 25 pixels.
        // The caption rect keeps its 18 pixels even though it is not drawn.
        Rect storeChoice_rect = new Rect(x, storeCaption_rect.yMax + space_02, field_width, links.settingsManager.storesList.Count > 0 ? oneLine_height : 0);
        Rect deliveryAdressCaption_rect = new Rect(x, storeChoice_rect.yMax + space_01, field_width, label_height);
        Rect deliveryAdressField_rect = new Rect(x, deliveryAdressCaption_rect.yMax + space_02, field_width, oneLine_height * 3);
        Rect yourMailCaption_rect = new Rect(x, deliveryAdressField_rect.yMax + space_01, field_width, label_height);
        Rect yourMailField_rect = new Rect(x, yourMailCaption_rect.yMax + space_02, field_width, oneLine_height);
        Rect yourNameCaption_rect = new Rect(x, yourMailField_rect.yMax + space_01, field_width, label_height);
        Rect yourNameField_rect = new Rect(x, yourNameCaption_rect.yMax + space_02, field_width, oneLine_height * 2);
        Rect yourPhoneCaption_rect = new Rect(x, yourNameField_rect.yMax + space_01, field_width, label_height);
        Rect yourPhoneField_rect = new Rect(x, yourPhoneCaption_rect.yMax + space_02, field_width, oneLine_height);
        Rect commentsCaption_rect = new Rect(x, yourPhoneField_rect.yMax + space_01, field_width, label_height);
        Rect commentsField_rect = new Rect(x, commentsCaption_rect.yMax + space_02, field_width, oneLine_height * 4);

        // Three 120-pixel buttons are right-aligned with 5-pixel gaps: Done on the right, then
        // Cancel, then Back.
        Rect buttonDone_rect = new Rect(window_rect.width - 120 - 5, window_rect.height - mainButton_height - 5, 120, mainButton_height);
        Rect buttonCancel_rect = new Rect(buttonDone_rect.xMin - 120 - 5, buttonDone_rect.yMin, 120, mainButton_height);
        Rect buttonBack_rect = new Rect(buttonCancel_rect.xMin - 120 - 5, buttonCancel_rect.yMin, 120, mainButton_height);
        


        GUI.Label(title_rect, Translator.GetString("Форма заказа"), styles.label_06); // order_form

        if (links.settingsManager.storesList.Count > 0)
        {
            GUI.Label(storeCaption_rect, Translator.GetString("Выберите магазин") + ":", styles.label_01); // choose_store

            // The combobox's open flag, scroll value and list rect are passed by ref into fields,
            // so they persist between passes.
            ShowCombobox(storeChoice_rect, ComboboxReason.OrderStores, ref links.guiManager.openedComboboxStores_order, ref order_stores_list_scrollValue, ref orderStoresCombobox_rect, new List<Rect>() { window_rect }); // window_rect - обязательно!
        }


        // While the store list is open, the captions and text fields are not drawn, leaving their
        // area to the dropdown. Their stored values stay as they are.
        if (!links.guiManager.openedComboboxStores_order)
        {
            GUI.Label(deliveryAdressCaption_rect, Translator.GetString("Куда доставить") + ":", styles.label_01); // delivery_adress
            links.guiManager.customerAdress = GUI.TextArea(deliveryAdressField_rect, links.guiManager.customerAdress, styles.textField_02);
            GUI.Label(yourMailCaption_rect, Translator.GetString("Ваш e-mail (нужен, чтобы отправить дизайн-проект)") + ":", styles.label_01);
            links.guiManager.customerMail = GUI.TextField(yourMailField_rect, links.guiManager.customerMail, styles.textField_02);
            GUI.Label(yourNameCaption_rect, Translator.GetString("Представьтесь, пожалуйста") + ":", styles.label_01); // your_name_please
            links.guiManager.customerName = GUI.TextArea(yourNameField_rect, links.guiManager.customerName, styles.textField_02);
            GUI.Label(yourPhoneCaption_rect, Translator.GetString("Ваш номер телефона") + ":", styles.label_01); // yout_phone
            links.guiManager.customerPhone = GUI.TextField(yourPhoneField_rect, links.guiManager.customerPhone, styles.textField_02);
            GUI.Label(commentsCaption_rect, Translator.GetString("Комментарии") + ":", styles.label_01); // comments
            links.guiManager.customerComment = GUI.TextArea(commentsField_rect, links.guiManager.customerComment, styles.textField_02);
        }



        // touch-coords
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // Input.mousePosition counts y from the bottom of the screen, so it is flipped to GUI
        // coordinates. Each field rect is relative to the group, so the window origin is added
        // before the hit test.
        if (Input.GetMouseButtonDown(0))
        {
			// A field is emptied on the first press inside it, which removes its prefilled text.
			// Its *_reseted flag then stops later presses from wiping what the user typed. The
			// flags are fields of this class and stay set until something else clears them.
			if (! customerAdress_reseted) {
				if (new Rect(window_rect.xMin + deliveryAdressField_rect.xMin, window_rect.yMin + deliveryAdressField_rect.yMin, deliveryAdressField_rect.width, deliveryAdressField_rect.height).Contains (mousePosition)) {
					links.guiManager.customerAdress = string.Empty;
					customerAdress_reseted = true;
				}
			}

			if (! customerMail_reseted) {
				if (new Rect(window_rect.xMin + yourMailField_rect.xMin, window_rect.yMin + yourMailField_rect.yMin, yourMailField_rect.width, yourMailField_rect.height).Contains (mousePosition)) {
					links.guiManager.customerMail = string.Empty;
					customerMail_reseted = true;
				}
			}

			if (! customerName_reseted) {
				if (new Rect(window_rect.xMin + yourNameField_rect.xMin, window_rect.yMin + yourNameField_rect.yMin, yourNameField_rect.width, yourNameField_rect.height).Contains (mousePosition)) {
					links.guiManager.customerName = string.Empty;
					customerName_reseted = true;
				}
			}

			if (! customerPhone_reseted) {
				if (new Rect(window_rect.xMin + yourPhoneField_rect.xMin, window_rect.yMin + yourPhoneField_rect.yMin, yourPhoneField_rect.width, yourPhoneField_rect.height).Contains (mousePosition)) {
					links.guiManager.customerPhone = string.Empty;
					customerPhone_reseted = true;
				}
			}

			if (! customerComment_reseted) {
				if (new Rect(window_rect.xMin + commentsField_rect.xMin, window_rect.yMin + commentsField_rect.yMin, commentsField_rect.width, commentsField_rect.height).Contains (mousePosition)) {
					links.guiManager.customerComment = string.Empty;
					customerComment_reseted = true;
				}
			}
        }

		// Each value is capped on every pass after input is read, with the comment using its own
		// limit, maxStringLength_02. The result always has exactly the limit's length; for
		// example, with a limit of 10 and 12 characters, 2 characters are removed.
		if (links.guiManager.customerAdress.Length > maxStringLength_01)
		{
			links.guiManager.customerAdress = links.guiManager.customerAdress.Remove (maxStringLength_01 - 1, links.guiManager.customerAdress.Length - maxStringLength_01);
		}

		if (links.guiManager.customerMail.Length > maxStringLength_01)
		{
			links.guiManager.customerMail = links.guiManager.customerMail.Remove (maxStringLength_01 - 1, links.guiManager.customerMail.Length - maxStringLength_01);
		}

		if (links.guiManager.customerName.Length > maxStringLength_01)
		{
			links.guiManager.customerName = links.guiManager.customerName.Remove (maxStringLength_01 - 1, links.guiManager.customerName.Length - maxStringLength_01);
		}

		if (links.guiManager.customerPhone.Length > maxStringLength_01)
		{
			links.guiManager.customerPhone = links.guiManager.customerPhone.Remove (maxStringLength_01 - 1, links.guiManager.customerPhone.Length - maxStringLength_01);
		}

		if (links.guiManager.customerComment.Length > maxStringLength_02)
		{
			links.guiManager.customerComment = links.guiManager.customerComment.Remove (maxStringLength_02 - 1, links.guiManager.customerComment.Length - maxStringLength_02);
		}


        if (GUI.Button(buttonDone_rect, Translator.GetString("Готово"), styles.standartOrangeButton_02))
        {
            // A value counts as unfilled when it is empty or still equals its *_default text. The
            // address is required only when isWelrivexVersion is false, and the comment is never
            // required. Any unfilled value opens the empty-customer window and leaves this form
            // open.
            if (links.guiManager.customerPhone == string.Empty ||(!links.settingsManager.isWelrivexVersion && links.guiManager.customerAdress == string.Empty) || links.guiManager.customerName == string.Empty || links.guiManager.customerMail == string.Empty || links.guiManager.customerPhone == links.guiManager.customerPhone_default || (!links.settingsManager.isWelrivexVersion && links.guiManager.customerAdress == links.guiManager.customerAdress_default)  || links.guiManager.customerName == links.guiManager.customerName_default || links.guiManager.customerMail == links.guiManager.customerMail_default)
            {
                links.guiManager.OpenCloseEmptyCustomerWindow(true);
            }
            else if (links.general.version_demo)
            {
                // In demo mode the form closes and the post-info window opens; CreateOrder is not
                // started.
                links.guiManager.OpenCloseOrderFormWindow(false);
                links.guiManager.OpenCloseOrderPostInfoWindow(true);
            }
            else
            {
                // Otherwise the form closes and requester.CreateOrder runs as a coroutine.
                links.guiManager.OpenCloseOrderFormWindow(false);
                StartCoroutine(links.requester.CreateOrder());
            }
        }

        if (GUI.Button(buttonCancel_rect, Translator.GetString("Отмена"), styles.standartBlueButton_02)) // cancel
        {
            // Cancel also clears onBuyProcess, whereas Back keeps it set and reopens the budget
            // window.
            links.guiManager.onBuyProcess = false;
            links.guiManager.OpenCloseOrderFormWindow(false);
        }
        
        if (GUI.Button(buttonBack_rect, Translator.GetString("Назад"), styles.standartBlueButton_02)) // back
        {
            links.guiManager.OpenCloseOrderFormWindow(false);
            links.guiManager.OpenCloseBudgetWindow(true);
        }
        

        GUI.EndGroup();


        links.guiManager.EnableGUI(oldstate);
    }


    /// <summary>
    /// Prompts the user to save the design project. In Online mode saving is done by sharing to one
    /// of four social networks; in PC mode it is an export to a file. In any other mode nothing is
    /// drawn, though the background is still dimmed. This window uses no DisableGUI.
    /// </summary>
    void ShowSaveDesignProjectWindow()
    {
        bool freeze = links.guiManager.onShowWaitWindow;
        if (! freeze) links.guiManager.FadeGUI();

        if (links.guiManager.guiMode == GUIMode.Online) 
        {
            float windowWidth = 300f;
            float windowHeight = 150f;
            Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
            GUI.BeginGroup(window_rect, string.Empty, styles.window_socialWindow);

            Rect title_rect = new Rect(0, 30, windowWidth, 25);
            Rect text_rect = new Rect(0, 105f, windowWidth, 130);
            Rect close_rect = new Rect(window_rect.width - 22f, 5, 17, 17);
            // Four 36-pixel icons with 10-pixel gaps span 174 pixels. The row starts 82 pixels
            // left of the window centre and ends 92 pixels right of it.
            Rect vkontakte_rect = new Rect(window_rect.width / 2f - 72f - 10f, title_rect.yMax + 4f, 36, 36);
            Rect facebook_rect = new Rect(vkontakte_rect.xMax + 10f, vkontakte_rect.yMin, vkontakte_rect.width, vkontakte_rect.height);
            Rect twitter_rect = new Rect(facebook_rect.xMax + 10f, vkontakte_rect.yMin, vkontakte_rect.width, vkontakte_rect.height);
            Rect odnoklassniki_rect = new Rect(twitter_rect.xMax + 10f, vkontakte_rect.yMin, vkontakte_rect.width, vkontakte_rect.height);

            GUI.Box(title_rect, Translator.GetString("Опубликовать дизайн проект в:"), styles.label_13); // publish_design_project
            // The body text depends on isWelrivexVersion.
            GUI.Box(text_rect,  links.settingsManager.isWelrivexVersion ? Translator.GetString("Для сохранения 3D модели\nвоспользуйтесь кнопкой справа") : Translator.GetString("Дизайн-проект можно сохранить\nтолько публикацией в одной из социальных сетей") , styles.label_14);
            // The close button only closes the window.
            if (GUI.Button(close_rect, string.Empty, styles.closeButton_socialWindow))
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
            }
            // Each network button first closes the window, then starts ShareDesignProject with its
            // own ShareTarget.
            if (GUI.Button(vkontakte_rect, string.Empty, styles.vkontakte))
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
                StartCoroutine(links.social.ShareDesignProject(ShareTarget.Vkontakte));
            }
            if (GUI.Button(facebook_rect, string.Empty, styles.facebook))
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
                StartCoroutine(links.social.ShareDesignProject(ShareTarget.Facebook));
            }
            if (GUI.Button(twitter_rect, string.Empty, styles.twitter))
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
                StartCoroutine(links.social.ShareDesignProject(ShareTarget.Twitter));
            }
            if (GUI.Button(odnoklassniki_rect, string.Empty, styles.odnoklassniki))
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
                StartCoroutine(links.social.ShareDesignProject(ShareTarget.Odnoklassniki));
            }

            GUI.EndGroup();
        }


        // This is a separate check rather than an else, so a mode other than Online or PC matches
        // neither block.
        if (links.guiManager.guiMode == GUIMode.PC) // for PC user
        {
            float windowWidth = 400;
            float windowHeight = 150;
            Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
            GUI.BeginGroup(window_rect, string.Empty, styles.window);

            Rect text_rect = new Rect(0, 15, windowWidth, 70);
            // Yes and No are 55 by 30 pixels, 20 pixels on either side of the centre and 20 pixels
            // above the bottom.
            Rect buttonYes_rect = new Rect(window_rect.width / 2 - 20 - 55, window_rect.height - 30 - 20, 55, 30);
            Rect buttonNo_rect = new Rect(window_rect.width / 2 + 20, buttonYes_rect.yMin, buttonYes_rect.width, buttonYes_rect.height);

            GUI.Box(text_rect, Translator.GetString("Сохранить дизайн-проект?"), styles.label_06); // ask_save_design_project
            if (GUI.Button(buttonYes_rect, Translator.GetString("Да"), styles.standartBlueButton_02)) // yes
            {
                // Yes exports to a file with pagesForPrint, the same call the print dialog makes
                // in file mode, and then closes the window.
                StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint, true));
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
            }

            if (GUI.Button(buttonNo_rect, Translator.GetString("Нет"), styles.standartBlueButton_02)) // no
            {
                links.guiManager.OpenCloseSaveDesignProjectWindow(false);
            }

            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Form for saving the full project with an e-mail and a project name. Send stores both on
    /// saver, remembers the e-mail in PlayerPrefs and starts ShareFullProject. The background is
    /// dimmed unless the wait window is showing, and there is no DisableGUI here.
    /// </summary>
    void ShowFastSaveFullProjectWindow()
    {
        bool freeze = links.guiManager.onShowWaitWindow;
        if (!freeze)
        {
            links.guiManager.FadeGUI();
        }


        float windowWidth = 500f;
        float windowHeight = 550f;
        Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        GUI.BeginGroup(windowRect, string.Empty, styles.window);

        Rect titleRect = new Rect(0, 5, windowWidth, 50);
        float x = 20;
        float space_01 = 7;
        float space_02 = 3;
        float label_height = 18;
        float oneLine_height = 25;
        // The fields span the window width less a 20-pixel margin on each side, which is 460
        // pixels.
        float field_width = windowWidth - x * 2;

        Rect userMailCaption_rect = new Rect(x, titleRect.yMax + space_01, field_width, label_height);
        Rect userMailField_rect = new Rect(x, userMailCaption_rect.yMax + space_02, field_width, oneLine_height);
        Rect projectNameCaption_rect = new Rect(x, userMailField_rect.yMax + space_01, field_width, label_height);
        Rect projectNameField_rect = new Rect(x, projectNameCaption_rect.yMax + space_02, field_width, oneLine_height);

        Rect rightButton_rect = new Rect(windowRect.width - 120 - 5, windowRect.height - mainButton_height - 5, 120, mainButton_height);
        Rect leftButton_rect = new Rect(rightButton_rect.xMin - 120 - 5, rightButton_rect.yMin, 120, mainButton_height);



        GUI.Label(titleRect, Translator.GetString("Сохранение полного проекта"), styles.label_06);
        GUI.Label(userMailCaption_rect,Translator.GetString("Укажите Ваш e-mail, мы направим Вам ссылку на проект:"), styles.label_01);
        links.guiManager.fastsavefullproject_userMail = GUI.TextField(userMailField_rect, links.guiManager.fastsavefullproject_userMail, styles.textField_02);
        GUI.Label(projectNameCaption_rect, Translator.GetString("Имя проекта:"), styles.label_01);
        links.guiManager.fastsavefullproject_projectName = GUI.TextField(projectNameField_rect, links.guiManager.fastsavefullproject_projectName, styles.textField_02);

        // touch-coords
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // Uses the same clear-on-first-press scheme as the order form, with its own pair of
        // *_reseted flags.
        if (Input.GetMouseButtonDown(0))
        {
            if (!fastsavefullprojectUserMail_reseted)
            {
                if (new Rect(windowRect.xMin + userMailField_rect.xMin, windowRect.yMin + userMailField_rect.yMin, userMailField_rect.width, userMailField_rect.height).Contains(mousePosition))
                {
                    links.guiManager.fastsavefullproject_userMail = string.Empty;
                    fastsavefullprojectUserMail_reseted = true;
                }
            }

            if (!fastsavefullprojectProjectName_reseted)
            {
                if (new Rect(windowRect.xMin + projectNameField_rect.xMin, windowRect.yMin + projectNameField_rect.yMin, projectNameField_rect.width, projectNameField_rect.height).Contains(mousePosition))
                {
                    links.guiManager.fastsavefullproject_projectName = string.Empty;
                    fastsavefullprojectProjectName_reseted = true;
                }
            }
        }

        // Both values are capped at maxStringLength_01 characters on every pass.
        if (links.guiManager.fastsavefullproject_userMail.Length > maxStringLength_01)
        {
            links.guiManager.fastsavefullproject_userMail = links.guiManager.fastsavefullproject_userMail.Remove(maxStringLength_01 - 1, links.guiManager.fastsavefullproject_userMail.Length - maxStringLength_01);
        }

        if (links.guiManager.fastsavefullproject_projectName.Length > maxStringLength_01)
        {
            links.guiManager.fastsavefullproject_projectName = links.guiManager.fastsavefullproject_projectName.Remove(maxStringLength_01 - 1, links.guiManager.fastsavefullproject_projectName.Length - maxStringLength_01);
        }


        if (GUI.Button(rightButton_rect, Translator.GetString("Отправить"), styles.standartOrangeButton_02))// send
        {
            // The project name goes to saver.saveName and the e-mail to saver.userName. The e-mail
            // is also stored under the PlayerPrefs key "userName_online", so it carries over to
            // later runs.
            links.saver.saveName = links.guiManager.fastsavefullproject_projectName;
            links.saver.userName = links.guiManager.fastsavefullproject_userMail;
            PlayerPrefs.SetString("userName_online", links.saver.userName);


            // The coroutine receives the field values directly; nothing here checks that they are
            // non-empty.
            StartCoroutine(links.social.ShareFullProject(links.guiManager.fastsavefullproject_userMail, links.guiManager.fastsavefullproject_projectName));
            links.guiManager.OpenCloseFastSaveFullProjectWindow(false);
        }

        // Cancel only closes the window, leaving the typed values in the guiManager fields.
        if (GUI.Button(leftButton_rect, Translator.GetString("Отмена"), styles.standartBlueButton_02)) // cancel
        {
            links.guiManager.OpenCloseFastSaveFullProjectWindow(false);
        }

        GUI.EndGroup();


    }



}
