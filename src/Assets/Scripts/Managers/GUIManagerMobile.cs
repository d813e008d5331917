/*
 * Draws the full-screen collection editor every GUI frame using Unity's immediate-mode GUI. It
 * shows the brand and collection pickers, a scrollable table of tile rows, the bottom action
 * buttons and any dialogs stacked on top. Each frame it works from a snapshot of the selected
 * collection's tiles. It recomputes the layout from the screen size and ratio, then draws in
 * layers: the base window, the table rows, then the per-row combobox heads, then any open dropdown
 * lists. Enable and disable calls on links.guiManager are nested and restored in reverse order, so
 * only the top-most open control stays interactive.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
    //Окно редактирования коллекций
    private void ShowEditCollectionWindow()
    {
        // Works on a snapshot of the selected collection's tiles, so changes to the collection's
        // list during this frame do not disturb the loops below. With no collection selected the
        // list stays empty and the table has no rows.
        List<TileInCollection> tics = new List<TileInCollection>();
        if (links.collectionEditor.collectionForEditCollectionWindow != null)
        {
            tics.AddRange(links.collectionEditor.collectionForEditCollectionWindow.tics);
        }

        // All three open-combobox flags are reset and recomputed each frame from the tiles' own
        // flags, so they reflect only the current state.
        links.guiManager.editCollectionWindow_anyTicComboboxOpened = false;
        links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = false;
        links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = false;
        foreach (TileInCollection tic in tics)
        {
            // Only the first tile with an open type or units combobox is recorded, because of the
            // break. When no tile has one open, editCollection_ticWithCombobox keeps whatever it
            // held before.
            if (tic.opened_comboboxType_editCollection == true || tic.opened_comboboxUnits_editCollection == true)
            {
                if (tic.opened_comboboxType_editCollection == true)
                {
                    links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = true;
                }

                if (tic.opened_comboboxUnits_editCollection == true)
                {
                    links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = true;
                }

                links.collectionEditor.editCollection_ticWithCombobox = tic;
                links.guiManager.editCollectionWindow_anyTicComboboxOpened = true;
                break;
            }
        }

        // Layout values are designed in reference pixels and scaled by ratio. For example, with
        // ratio 0.5 the gap is 25 and the block height is 42.5.
        float leftAreaBlock_gap = 50 * links.guiManager.ratio;
        float leftAreaBlock_height = 85 * links.guiManager.ratio;

        float mainFrame_width = Screen.width;
        float mainFrame_height = Screen.height;
        // The window spans the whole screen, so its origin works out to (0,0). For example,
        // 1920x1080 gives Rect(0, 0, 1920, 1080).
        editCollectionWindow_rect = new Rect(Screen.width / 2f - mainFrame_width / 2, Screen.height / 2f - mainFrame_height / 2, mainFrame_width, mainFrame_height);
        Rect windowTitle_rect = new Rect(0, 0, mainFrame_width, 150 * links.guiManager.ratio);

        float mainButtons_width = 425 * links.guiManager.ratio;
        float mainButtons_width_small = 280 * links.guiManager.ratio;
        
        float leftAreaBlock_width = 305 * links.guiManager.ratio;
        float leftAreaBlock_width_small = 220 * links.guiManager.ratio;
        string brandName = links.collectionEditor.brandForEditCollectionWindow != null ? links.collectionEditor.brandForEditCollectionWindow.brandName : Translator.GetString("Не выбрано");
        string collectionName = links.collectionEditor.collectionForEditCollectionWindow != null ? links.collectionEditor.collectionForEditCollectionWindow.collectionName : Translator.GetString("Не выбрано");
        // This is the width left for both picker head rows after subtracting gaps and the fixed
        // label widths. In horizontal layout, the two sort buttons and their offsets are also
        // subtracted because they share the row. Vertical example with ratio 1 and width 1920:
        // 1920 - 100 - 50 - 305 - 220 = 1245.
        float leftAreaBlock_maxWidth = links.guiManager.orientation == Orientation.Horizontal ?
                                            mainFrame_width - leftAreaBlock_gap * 2 - leftAreaBlock_width - leftAreaBlock_gap*1 - leftAreaBlock_width_small - links.guiManagerGeneral.standartOffset_02*2 - mainButtons_width_small*2
                                        :
                                            mainFrame_width - leftAreaBlock_gap*2 - leftAreaBlock_gap - leftAreaBlock_width - leftAreaBlock_width_small;
        // Head width is the rendered text width plus 75 scaled pixels. That extra space matches
        // the arrow area reserved on the right when the head button is drawn.
        float brandsComboboxHeadRowWidth = CalcSize_richText(brandName, 40).x + 75 * links.guiManager.ratio;
        float collectionsComboboxHeadRowWidth = CalcSize_richText(collectionName, 40).x + 75 * links.guiManager.ratio;

        // The brand head gets at most half of the available width, and the collection head gets
        // what remains. For example, with a max of 1000 and a 700-wide brand text, brand is
        // clamped to 500 and collection is limited to 500.
        brandsComboboxHeadRowWidth = Mathf.Clamp(brandsComboboxHeadRowWidth, 1, leftAreaBlock_maxWidth / 2);
        collectionsComboboxHeadRowWidth = Mathf.Clamp(collectionsComboboxHeadRowWidth, 1, leftAreaBlock_maxWidth - brandsComboboxHeadRowWidth);

        brandsComboboxHeadRow_editCollection_rect = new Rect(brandsComboboxHeadRow_editCollection_rect.xMin, brandsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxHeadRowWidth, brandsComboboxHeadRow_editCollection_rect.height);
        collectionsComboboxHeadRow_editCollection_rect = new Rect(collectionsComboboxHeadRow_editCollection_rect.xMin, collectionsComboboxHeadRow_editCollection_rect.yMin, collectionsComboboxHeadRowWidth, collectionsComboboxHeadRow_editCollection_rect.height);
                        
        // Despite its name, this rect holds the manufacturer label at the start of the header row.
        // It sits just below the title, and its height of 35 is not scaled.
        Rect sortByAlphabetButton_rect = new Rect(leftAreaBlock_gap, windowTitle_rect.yMax, leftAreaBlock_width, 35);

        // The brand head sits directly right of the manufacturer label and is 64 scaled pixels
        // tall. The collection head below reuses this y and height.
        brandsComboboxHeadRow_editCollection_rect = new Rect(sortByAlphabetButton_rect.xMax, sortByAlphabetButton_rect.yMin, brandsComboboxHeadRowWidth, 64 * links.guiManager.ratio);

        // This rect holds the collection label. It is placed one gap after the brand head, whose
        // width varies with the brand name.
        Rect brandLabel_rect = new Rect(brandsComboboxHeadRow_editCollection_rect.xMax + leftAreaBlock_gap, sortByAlphabetButton_rect.yMin, leftAreaBlock_width_small, sortByAlphabetButton_rect.height);
        collectionsComboboxHeadRow_editCollection_rect = new Rect(brandLabel_rect.xMax, brandsComboboxHeadRow_editCollection_rect.yMin, collectionsComboboxHeadRowWidth, brandsComboboxHeadRow_editCollection_rect.height);
        // This rect is where the alphabetical sort button is drawn in horizontal layout, right
        // after the collection head. It is nudged down by standartOffset_01.
        Rect collectionLabel_rect = new Rect(collectionsComboboxHeadRow_editCollection_rect.xMax + links.guiManagerGeneral.standartOffset_02, collectionsComboboxHeadRow_editCollection_rect.yMin + links.guiManagerGeneral.standartOffset_01, mainButtons_width_small, collectionsComboboxHeadRow_editCollection_rect.height);
        Rect sortByTypeButton_rect = new Rect(collectionLabel_rect.xMax + links.guiManagerGeneral.standartOffset_02, collectionLabel_rect.yMin, collectionLabel_rect.width, collectionLabel_rect.height);
        // Both rects default to empty and are given positions only in the two orientation branches
        // below.
        Rect addTileButton_rect;
        addTileButton_rect = new Rect();
        Rect addCollectionButton_rect;
        addCollectionButton_rect = new Rect();
        // Done sits in the bottom-right corner, inset by one gap. With ratio 1 on a 1920-wide
        // screen its x is 1920 - 335 - 50 = 1535.
        Rect doneButton_rect = new Rect(mainFrame_width - 335 * links.guiManager.ratio - leftAreaBlock_gap, mainFrame_height - links.guiManagerGeneral.standartButton_height_01 - leftAreaBlock_gap, 335 * links.guiManager.ratio, links.guiManagerGeneral.standartButton_height_01);
        // Cancel mirrors Done in the bottom-left corner, on the same row.
        Rect cancelButton_rect = new Rect(leftAreaBlock_gap, doneButton_rect.yMin, 335 * links.guiManager.ratio, doneButton_rect.height);
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            // In horizontal layout, the add buttons follow Cancel left to right, each separated by
            // one gap.
            addTileButton_rect = new Rect(cancelButton_rect.xMax + leftAreaBlock_gap, doneButton_rect.yMin, mainButtons_width, links.guiManagerGeneral.standartButton_height_01);
            addCollectionButton_rect = new Rect(addTileButton_rect.xMax + leftAreaBlock_gap, doneButton_rect.yMin, mainButtons_width, links.guiManagerGeneral.standartButton_height_01);
        }
        else if(links.guiManager.orientation == Orientation.Vertical)
        {
            // In vertical layout, the add-tile button is centred. The add-collection rect copies
            // it, but that button is drawn only in horizontal layout.
            addTileButton_rect = new Rect(mainFrame_width / 2 - mainButtons_width / 2, doneButton_rect.yMin, mainButtons_width, links.guiManagerGeneral.standartButton_height_01);
            addCollectionButton_rect = new Rect(addTileButton_rect);
        }

        // This button sits at the right end of the title bar. It is wider and shorter in
        // horizontal layout, and narrower and taller in vertical layout.
        Rect enterPasswordButton_rect = links.guiManager.orientation == Orientation.Horizontal
                                                ?
                                        new Rect(windowTitle_rect.xMax - 600 * links.guiManager.ratio - 20 * links.guiManager.ratio, windowTitle_rect.yMin + 20 * links.guiManager.ratio, 600 * links.guiManager.ratio, 70 * links.guiManager.ratio)
                                                :
                                        new Rect(windowTitle_rect.xMax - 350*links.guiManager.ratio - links.guiManagerGeneral.standartOffset_02, windowTitle_rect.yMin + 20 * links.guiManager.ratio, 350 * links.guiManager.ratio, 110 * links.guiManager.ratio);
        Rect passwordTextArea_rect = new Rect(20 * links.guiManager.ratio, windowTitle_rect.yMin + 20 * links.guiManager.ratio, 210 * links.guiManager.ratio, 70 * links.guiManager.ratio);
        // The scroll-up strip spans the window width just below the header row. The scroll-down
        // strip sits just above the bottom buttons.
        Rect scrollUpButton_rect = new Rect(leftAreaBlock_gap, brandsComboboxHeadRow_editCollection_rect.yMax + links.guiManagerGeneral.standartOffset_02, mainFrame_width - leftAreaBlock_gap * 2, leftAreaBlock_height);
        Rect scrollDownButton_rect = new Rect(scrollUpButton_rect.xMin, doneButton_rect.yMin - leftAreaBlock_height - links.guiManagerGeneral.standartOffset_02, scrollUpButton_rect.width, scrollUpButton_rect.height);
        
        // The table fills the space between the two scroll strips. contractionHeight is its
        // visible height.
        float table_yMin = scrollUpButton_rect.yMax + links.guiManagerGeneral.standartOffset_01;
        float contractionHeight = scrollDownButton_rect.yMin - table_yMin - links.guiManagerGeneral.standartOffset_01;

        List<float> editCollectionRowsHeights = new List<float>();
        float editCollectionRowsHeights_all = 0;
        // Each row is 250 scaled pixels tall, or 420 when its units are boxes. For example, three
        // rows with one box row at ratio 1 total 250 + 420 + 250 = 920.
        for (int i = 0; i < tics.Count; i++)
        {
            float height = 250 * links.guiManager.ratio;
            if (string.Equals(tics[i].ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
            {
                height = 420 * links.guiManager.ratio;
            }

            editCollectionRowsHeights.Add(height);
            editCollectionRowsHeights_all += height;
        }

        // Scrolling is enabled only when the rows overflow the visible height. The stored scroll
        // value is multiplied by the overflow and clamped to it. For example, 920 of rows in a
        // 600-high table gives a scrollHeight of 320, and a value of 0.5 offsets the rows by 160.
        bool scrollingEnabled = editCollectionRowsHeights_all > contractionHeight;
        float scrollSliderValue = 0;
        if (scrollingEnabled)
        {
            float scrollHeight = editCollectionRowsHeights_all - contractionHeight;
            links.guiManagerGeneral.editCollection_table_scrollHeight = scrollHeight;
            scrollSliderValue = Mathf.Clamp(scrollHeight * links.guiManagerGeneral.editCollection_table_scrollValue, 0, scrollHeight);
        }
        
        Rect table_rect = new Rect(leftAreaBlock_gap, table_yMin, mainFrame_width - leftAreaBlock_gap * 2, contractionHeight);

        // This is the table area in screen coordinates, found by adding the window origin to the
        // group-relative table rect.
        editCollectionRowsArea_rect = new Rect(editCollectionWindow_rect.xMin + table_rect.xMin, editCollectionWindow_rect.yMin + table_rect.yMin, table_rect.width, table_rect.height);

        // These lists are rebuilt every frame with one entry per row index. Rows skipped below add
        // empty rects. The later loops skip any index past the end of either list.
        comboboxes_editCollection_01_rects.Clear();
        comboboxes_editCollection_02_rects.Clear();

        // Disables the whole window while any dialog or dropdown is open. The matching
        // EnableGUI(state) is called only after the window group closes.
        GUIState state = links.guiManager.DisableGUI((links.guiManager.anyEditCollectionDialogOpened || links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection), links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(editCollectionWindow_rect);

        // Every rect drawn until the matching EndGroup is relative to the window.
        GUI.BeginGroup(editCollectionWindow_rect, string.Empty, styles.window);

        // The scroll strips are inactive while any dropdown is open, so the table cannot move
        // under an open list.
        GUIState state_11 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

        if (links.guiManagerGeneral.ShowButton(scrollDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDownButton_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollDownButton_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400*links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            // The step is scrollSpeed times the frame time, so the scroll rate does not depend on
            // frame rate. Down passes -1 and up passes 1, and both are bounded by the stored
            // scrollHeight.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.editCollection_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManagerGeneral.editCollection_table_scrollHeight);
        }

        if (links.guiManagerGeneral.ShowButton(scrollUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUpButton_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollUpButton_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.editCollection_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManagerGeneral.editCollection_table_scrollHeight);
        }

        links.guiManager.EnableGUI(state_11);

        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background);
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, Translator.GetString("Редактор коллекций"), "434343", 48, TextAnchor.MiddleCenter);

        //лейбл для выбора производителя
        links.guiManagerGeneral.ShowLabel(sortByAlphabetButton_rect, Translator.GetString("Производитель") + ":", "434343", 40, TextAnchor.MiddleLeft);

        links.guiManagerGeneral.ShowLabel(brandLabel_rect, Translator.GetString("Коллекция") + ":", "434343", 40, TextAnchor.MiddleLeft);

        // On mobile, all three branches open the shop window when pressed. Only the label differs:
        // one for the activated state, another otherwise.
        if (links.guiManager.guiMode == GUIMode.Mobile)
        {
            if(links.general.activationState_mobile == ActivationState.Activated)
            {
                if (links.guiManagerGeneral.ShowButton(enterPasswordButton_rect, Translator.GetString("Pro-версия"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
                {
                    links.guiManager.OpenCloseShopWindow(true);
                }
            }
            else if(links.general.proVersion)
            {
                if (links.guiManagerGeneral.ShowButton(enterPasswordButton_rect, Translator.GetString("Pro-версия не активирована"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
                {
                    links.guiManager.OpenCloseShopWindow(true);
                }
            }
            else
            {
                if (links.guiManagerGeneral.ShowButton(enterPasswordButton_rect, Translator.GetString("Pro-версия не активирована"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
                {
                    links.guiManager.OpenCloseShopWindow(true);
                }
            }            
        }

        if (links.guiManager.guiMode == GUIMode.Mobile && links.settingsManager.allowPasswordForMobileCollectionEditor)
        {
            // Edits go to a local copy. The stored password changes only when the touch keyboard
            // session with this id reports that it has finished.
            string enteredDalrodorPassword_temp = links.settingsManager.enteredDalrodorPassword;
            bool onFinish = false;
            // An empty value shows the localized placeholder text instead of a blank field.
            if (links.guiManagerGeneral.ShowButton(passwordTextArea_rect, enteredDalrodorPassword_temp == string.Empty ? Translator.GetString("Пароль") : enteredDalrodorPassword_temp, null, "2a80b9", 48, TextAnchor.MiddleLeft))
            {
                links.guiManagerGeneral.OpenTouchScreenKeyboard("enteredDalrodorPassword", enteredDalrodorPassword_temp, string.Empty, 1, false, false, false, false, string.Empty, string.Empty);
            }
            onFinish = links.guiManagerGeneral.CheckTouchScreenKeyboard("enteredDalrodorPassword", ref enteredDalrodorPassword_temp, false);
            links.guiManagerGeneral.DrawDottedUnderline(passwordTextArea_rect);
            if (onFinish)
            {
                links.settingsManager.enteredDalrodorPassword = enteredDalrodorPassword_temp;
            }
        }

        // The sort buttons appear only in horizontal layout, which matches the extra width
        // reserved for them in leftAreaBlock_maxWidth.
        if(links.guiManager.orientation == Orientation.Horizontal)
        {
            //Упорядочить плитки по алфавиту
            if (links.guiManagerGeneral.ShowButton(collectionLabel_rect, Translator.GetString("Упорядочить плитки\nпо алфавиту"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
            {
                EditCollectionWindowSortTilesByNameButton_Click();
            }

            //Упорядочить плитки по типу
            if (links.guiManagerGeneral.ShowButton(sortByTypeButton_rect, Translator.GetString("Упорядочить плитки\nпо типу"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
            {
                EditCollectionWindowSortTilesByTypeButton_Click();
            }
        }       

        //строки с плитками
        GUI.BeginGroup(new Rect(table_rect));
        {

            GUIState state_01 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);
            // Rows start above the table top by the scroll offset. Each row's top is the sum of
            // the heights before it.
            float yOffset = 0 - scrollSliderValue;
            for (int i = 0; i < tics.Count; i++)
            {
                float tic_row_height = editCollectionRowsHeights[i];

                // Rows entirely below or above the visible area are skipped, but they still
                // advance yOffset and add empty placeholder rects so list indices stay aligned
                // with tics. For example, with height 600 and offset 160, a row at y = -160 with h
                // = 250 is still drawn because it ends at 90.
                if (yOffset > table_rect.height || (yOffset + tic_row_height) < 0)
                {
                    comboboxes_editCollection_01_rects.Add(new Rect());
                    comboboxes_editCollection_02_rects.Add(new Rect());
                    yOffset += tic_row_height;
                    continue;
                }

                ShowEditCollectionTableRow(yOffset, tics[i], table_rect, tic_row_height, tics, i);

                yOffset += tic_row_height;
            }
            links.guiManager.EnableGUI(state_01);

            // This second pass draws the combobox head buttons after all rows, so they are laid
            // over the row content.
            for (int i = 0; i < tics.Count; i++)
            {
                if ((comboboxes_editCollection_01_rects.Count - 1) < i)
                {
                    continue;
                }

                if ((comboboxes_editCollection_02_rects.Count - 1) < i)
                {
                    continue;
                }

                TileInCollection tic = tics[i];
                // A tile's own heads are disabled only when a different tile has a dropdown open.
                // That keeps the tile that owns the open list interactive.
                bool anyTicComboboxOpened = false;
                foreach (TileInCollection item in tics)
                {
                    if (tic != item)
                    {
                        if (item.opened_comboboxType_editCollection == true || item.opened_comboboxUnits_editCollection == true)
                        {
                            anyTicComboboxOpened = true;
                            break;
                        }
                    }
                }

                GUIState state_09 = links.guiManager.DisableGUI(anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

                Rect comboboxRect = comboboxes_editCollection_01_rects[i];
                // A zero width marks a placeholder from a skipped row, so nothing is drawn for it.
                if (comboboxRect.width > 0)
                {
                    // The arrow image is switched by the open flag. Clicking only opens the list;
                    // closing is left to the dropdown handling.
                    if (links.guiManagerGeneral.ShowButton(comboboxRect, tic.opened_comboboxType_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, links.parser.GetTicTypeRussianName(tic.ticType), styles.combobox_02, "434343", 36, TextAnchor.MiddleCenter, new Rect(comboboxRect.width - 60*links.guiManager.ratio, comboboxRect.height / 2 - 29 * links.guiManager.ratio / 2, 45*links.guiManager.ratio, 29*links.guiManager.ratio), new Rect(0, 0, comboboxRect.width - 75*links.guiManager.ratio, comboboxRect.height)))
                    {
                        tic.opened_comboboxType_editCollection = true;
                    }
                }

                comboboxRect = comboboxes_editCollection_02_rects[i];

                string unitPresentation = UnitsManager.GetUnitsSquareForTile(tic);
                if (comboboxRect.width > 0)
                {
                    // In horizontal layout the units text gets a localized prefix. In vertical
                    // layout only the unit text is shown, to fit the narrower space.
                    if (links.guiManagerGeneral.ShowButton(comboboxRect, tic.opened_comboboxUnits_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, (links.guiManager.orientation == Orientation.Horizontal ? (Translator.GetString("за") + " ") : string.Empty) +unitPresentation, styles.combobox_01, "434343", 36, TextAnchor.MiddleCenter, new Rect(comboboxRect.width - 60 * links.guiManager.ratio, comboboxRect.height / 2 - 29 * links.guiManager.ratio / 2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio), new Rect(0, 0, comboboxRect.width - 75 * links.guiManager.ratio, comboboxRect.height)))
                    {
                        tic.opened_comboboxUnits_editCollection = true;
                    }
                }

                // The open tile's stored dropdown rect is copied into the window-level fields each
                // frame.
                if (tic.opened_comboboxType_editCollection == true)
                {
                    typeCombobox_editCollection_rect = tic.rect_comboboxType_editCollection;
                }

                if (tic.opened_comboboxUnits_editCollection == true)
                {
                    unitsCombobox_editCollection_rect = tic.rect_comboboxUnits_editCollection;
                }

                links.guiManager.EnableGUI(state_09);
            }
        }
        GUI.EndGroup();

        // These three disables nest in this order. They are restored in reverse (state_20, then
        // state_04, then state_02) so each EnableGUI returns the exact prior state.
        GUIState state_02 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened, links.guiManager.fadeColor_02);        
        
        GUIState state_04 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);
        // The add buttons stay disabled while the password feature is on and the entered password
        // does not match the stored mobile editor password.
        GUIState state_20 = links.guiManager.DisableGUI(links.settingsManager.allowPasswordForMobileCollectionEditor && (links.settingsManager.enteredDalrodorPassword != links.general.mobileEditor_password), links.guiManager.fadeColor_02);
        if (links.guiManagerGeneral.ShowButton(addTileButton_rect, Translator.GetString("Добавить плитку"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            EditCollectionWindow_AddTileButton_Click();
        }

        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            if (links.guiManagerGeneral.ShowButton(addCollectionButton_rect, Translator.GetString("Добавить\nколлекцию"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                EditCollectionWindow_AddCollectionButton_Click();
            }
        }        
        links.guiManager.EnableGUI(state_20);

        if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            EditCollectionWindow_DoneButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            EditCollectionWindow_CancelButton_Click();
        }
        links.guiManager.EnableGUI(state_04);

        // The brand and collection heads are under state_02 only. They are disabled when a tile
        // dropdown is open, but not when the other picker is open.
        if (links.guiManagerGeneral.ShowButton(brandsComboboxHeadRow_editCollection_rect, links.guiManager.openedComboboxBrands_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, brandName, GUIStyle.none, "2a80b9", 40, TextAnchor.MiddleLeft, new Rect(brandsComboboxHeadRow_editCollection_rect.width - 60 * links.guiManager.ratio, brandsComboboxHeadRow_editCollection_rect.height / 2 - 29 * links.guiManager.ratio / 2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio), new Rect(0, 0, brandsComboboxHeadRow_editCollection_rect.width - 75 * links.guiManager.ratio, brandsComboboxHeadRow_editCollection_rect.height)))
        {
            links.guiManager.openedComboboxBrands_editCollection = true;
        }

        if (links.guiManagerGeneral.ShowButton(collectionsComboboxHeadRow_editCollection_rect, links.guiManager.openedComboboxCollections_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, collectionName, GUIStyle.none, "2a80b9", 40, TextAnchor.MiddleLeft, new Rect(collectionsComboboxHeadRow_editCollection_rect.width - 60 * links.guiManager.ratio, collectionsComboboxHeadRow_editCollection_rect.height / 2 - 29 * links.guiManager.ratio / 2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio), new Rect(0, 0, collectionsComboboxHeadRow_editCollection_rect.width - 75 * links.guiManager.ratio, collectionsComboboxHeadRow_editCollection_rect.height)))
        {
            links.guiManager.openedComboboxCollections_editCollection = true;
        }
        links.guiManager.EnableGUI(state_02);

        // If the outer disable has turned the GUI off because a picker is open, it is turned on
        // temporarily so the open list can be used, then disabled again afterwards.
        bool exe_1 = !GUI.enabled && (links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection);
        if (exe_1)
        {
            links.guiManager.EnableGUI_Temp();
        }

        if (links.guiManager.openedComboboxBrands_editCollection)
        {
            // The list is drawn after the other window controls so it paints over them. It
            // receives the head rect in window coordinates and again offset by the window origin
            // into screen coordinates.
            links.guiManagerGeneral.ShowCombobox(brandsComboboxHeadRow_editCollection_rect, ComboboxReason.Brands_editCollection, ref links.guiManager.openedComboboxBrands_editCollection, ref links.guiManagerGeneral.editCollections_brands_scrollValue, ref brandsCombobox_editCollection_rect, ref brandsCombobox_editCollectionList_rect, null, new Rect(editCollectionWindow_rect.xMin + brandsComboboxHeadRow_editCollection_rect.xMin, editCollectionWindow_rect.yMin + brandsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxHeadRow_editCollection_rect.width, brandsComboboxHeadRow_editCollection_rect.height), Translator.GetString("Производитель"));
        }

        if (links.guiManager.openedComboboxCollections_editCollection)
        {
            links.guiManagerGeneral.ShowCombobox(collectionsComboboxHeadRow_editCollection_rect, ComboboxReason.Collections_editCollection, ref links.guiManager.openedComboboxCollections_editCollection, ref links.guiManagerGeneral.editCollections_collections_scrollValue, ref collectionsCombobox_editCollection_rect, ref collectionsCombobox_editCollectionList_rect, null, new Rect(editCollectionWindow_rect.xMin + collectionsComboboxHeadRow_editCollection_rect.xMin, editCollectionWindow_rect.yMin + collectionsComboboxHeadRow_editCollection_rect.yMin, collectionsComboboxHeadRow_editCollection_rect.width, collectionsComboboxHeadRow_editCollection_rect.height), Translator.GetString("Коллекция"));
        }

        if (exe_1)
        {
            links.guiManager.DisableGUI_Temp(links.guiManager.fadeColor_02);
        }

        // The table group is reopened so the tile dropdowns use the same coordinates as the rows
        // and the rects collected above.
        GUI.BeginGroup(new Rect(table_rect));

        bool exe_0 = !GUI.enabled && links.guiManager.editCollectionWindow_anyTicComboboxOpened;
        if (exe_0)
        {
            links.guiManager.EnableGUI_Temp();
        }

        // The same index guards as the head pass keep access within the collected rect lists.
        for (int i = 0; i < tics.Count; i++)
        {
            if ((comboboxes_editCollection_01_rects.Count - 1) < i)
            {
                continue;
            }

            if ((comboboxes_editCollection_02_rects.Count - 1) < i)
            {
                continue;
            }

            TileInCollection tic = tics[i];
            
            Rect comboboxType_01_rect = comboboxes_editCollection_01_rects[i];
            // Converts the group-relative head rect into screen coordinates by adding the window
            // and table origins.
            Rect comboboxRect = new Rect(editCollectionWindow_rect.xMin + table_rect.xMin + comboboxType_01_rect.xMin, editCollectionWindow_rect.yMin + table_rect.yMin + comboboxType_01_rect.yMin, comboboxType_01_rect.width, comboboxType_01_rect.height);
            
            if (comboboxType_01_rect.width > 0)
            {
                if (tic.opened_comboboxType_editCollection == true)
                {
                    // The tile's rect field is passed for both rect arguments, so the list rect
                    // and its inner rect share one storage slot.
                    links.guiManagerGeneral.ShowCombobox(comboboxType_01_rect, ComboboxReason.Type_editCollection, ref tic.opened_comboboxType_editCollection, ref links.guiManagerGeneral.editCollections_types_scrollValue, ref tic.rect_comboboxType_editCollection, ref tic.rect_comboboxType_editCollection, tic, comboboxRect, Translator.GetString("Тип плитки"));
                }
            }

            comboboxType_01_rect = comboboxes_editCollection_02_rects[i];
            comboboxRect = new Rect(editCollectionWindow_rect.xMin + table_rect.xMin + comboboxType_01_rect.xMin, editCollectionWindow_rect.yMin + table_rect.yMin + comboboxType_01_rect.yMin, comboboxType_01_rect.width, comboboxType_01_rect.height);

            if (comboboxType_01_rect.width > 0)
            {
                if (tic.opened_comboboxUnits_editCollection == true)
                {
                    links.guiManagerGeneral.ShowCombobox(comboboxType_01_rect, ComboboxReason.Units_editCollection, ref tic.opened_comboboxUnits_editCollection, ref links.guiManagerGeneral.editCollections_units_scrollValue, ref tic.rect_comboboxUnits_editCollection, ref tic.rect_comboboxUnits_editCollection, tic, comboboxRect, Translator.GetString("Единицы измерения"));
                }
            }
        }

        if (exe_0)
        {
            links.guiManager.DisableGUI_Temp(links.guiManager.fadeColor_02);
        }

        GUI.EndGroup();

        // Closes the window group opened at BeginGroup(editCollectionWindow_rect). The outer
        // disable is then restored.
        GUI.EndGroup();


        links.guiManager.EnableGUI(state);

        // Dialogs are drawn after the window closes, so they appear on top of it and outside its
        // disabled state.
        if (links.guiManager.onShowDeleteTilesWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteTiles);
        }

        if (links.guiManager.onShowAddTilesFromExtenralBrowserWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.AddTilesFromExternalBrowser);
        }

        if (links.guiManager.onShowValidateImagesFromWebWindow)
        {
            ShowValidateImagesFromWebWindow();
        }
        if (links.guiManager.onShowChangeBrowserWindow)
        {
            ShowValidateImagesFromWebWindow();
        }
        if(links.guiManager.onShowPhotoWindow)
        {
            ShowPhotoWindow();
        }

        if (links.guiManager.onShowChangeAddTilesModeWindow)
        {
            // The add-mode dialog is held back while the first shop status or the shop window is
            // showing.
            if (!links.guiManager.onShowShopStatus_01 && !links.guiManager.onShowShopWindow)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeAddTilesMode);
            }
        }

        if (links.guiManager.onShowFileBrowser)
        {
            ShowFileBrowserWindow();
        }

        if (links.guiManager.onShowCropImageWindow)
        {
            ShowCropImageWindow();
        }

        if (links.guiManager.onShowZipsBrowser)
        {
            ShowZipsBrowser();
        }

        // Brand and collection dialogs are disabled while any shop status or the shop window is
        // open. The two shop statuses drawn after EnableGUI(state_12) stay interactive and paint
        // over them.
        GUIState state_12 = links.guiManager.DisableGUI(links.guiManager.onShowShopStatus_01 || links.guiManager.onShowShopStatus_02 || links.guiManager.onShowShopStatus_03 || links.guiManager.onShowShopWindow, links.guiManager.fadeColor_02);
        if (links.guiManager.onShowChangeCollectionWindow)
        {
            ShowChangeCollectionWindow();
        }

        if (links.guiManager.onShowChangeBrandWindow)
        {
            ShowChangeBrandWindow();
        }

        if (links.guiManager.onShowRenameCreatedBrand)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCreatedBrand);
        }

        if (links.guiManager.onShowRenameCreatedCollection)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCreatedCollection);
        }

        if (links.guiManager.onShowRenameBrandWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameBrand);
        }

        if (links.guiManager.onShowRenameCollectionWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCollection);            
        }

        if (links.guiManager.onShowDeleteBrandWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteBrand);
        }

        if (links.guiManager.onShowDeleteCollectionWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteCollection);
        }

        if (links.guiManager.onShowActionsForBrandWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActionsForBrand);
        }

        if (links.guiManager.onShowActionsForCollectionWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActionsForCollection);
        }
        links.guiManager.EnableGUI(state_12);

        if (links.guiManager.onShowShopStatus_02)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatus_02);
        }

        if (links.guiManager.onShowShopStatus_03)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatus_03);
        }              
    }
}
