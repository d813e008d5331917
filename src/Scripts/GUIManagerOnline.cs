/*
 * Draws the full-screen collection editor once per IMGUI pass. It shows a title, brand and
 * collection picker heads, two sort buttons and a scrollable table of tile rows. Below the table
 * sit add, save and cancel buttons, and any open dialogs are drawn over the window. Layout
 * rectangles are rebuilt on every call from the screen size and guiManager.ratio. Scroll values,
 * combobox rectangles and opened flags live in fields, so they carry over between frames. Controls
 * are drawn in layers (rows, then combobox heads, then open lists, then dialogs), so later items
 * overlay earlier ones, and nested DisableGUI/EnableGUI pairs grey out whatever an open list or
 * dialog blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Ionic.Zip;
using UnityEngine;
using Application = UnityEngine.Application;
using File = System.IO.File;
using Rect = UnityEngine.Rect;
using Screen = UnityEngine.Screen;
using Event = UnityEngine.Event;
using Color = UnityEngine.Color;
using Ray = UnityEngine.Ray;
using HtmlAgilityPack;

public partial class GUIManagerOnline: MonoBehaviour {

    /// <summary>
    /// Runs every GUI pass while the editor is shown, so all click handling is edge-triggered by
    /// ShowButton returning true on that pass.
    /// </summary>
    private void ShowEditCollectionWindow() {
        // The window fade is skipped while the wait window is shown.
        if (!links.guiManager.onShowWaitWindow) {
            links.guiManager.FadeGUI();
        }

        // Builds a new list holding the selected collection's tiles. The tile objects themselves
        // are shared, so flags set on them below persist. With no collection selected the list is
        // empty, so no rows, heads or lists are drawn.
        List<TileInCollection> tics = new List<TileInCollection>();
        if (links.collectionEditor.collectionForEditCollectionWindow != null) {
            tics.AddRange(links.collectionEditor.collectionForEditCollectionWindow.tics);
        }

        // These three flags are rebuilt from scratch on each pass from the tiles' own opened
        // flags. Because of the break, only the first tile with an open type or units list is
        // recorded in editCollection_ticWithCombobox and sets the flags.
        links.guiManager.editCollectionWindow_anyTicComboboxOpened = false;
        links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = false;
        links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = false;
        foreach (TileInCollection tic in tics) {
            if (tic.opened_comboboxType_editCollection || tic.opened_comboboxUnits_editCollection) {
                if (tic.opened_comboboxType_editCollection) {
                    links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = true;
                }

				if(tic.opened_comboboxUnits_editCollection) {
					links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = true;
				}

                links.collectionEditor.editCollection_ticWithCombobox = tic;
                links.guiManager.editCollectionWindow_anyTicComboboxOpened = true;
                break;
            }
        }

        // All sizes are design pixels scaled by ratio. For example, ratio 0.5 turns the 50 margin
        // into 25 screen pixels and the 85 scroll strip into 42.5.
        float standartElementsMargin = 50.0f * links.guiManager.ratio;
        float comboboxesRowsHeight = 85.0f * links.guiManager.ratio;
        float windowWidth = Screen.width;
        float windowHeight = Screen.height;

        // The window is the size of the screen, so both offsets come out as 0. Window-local
        // coordinates therefore match screen coordinates, although later code still adds
        // editCollectionWindow_rect.xMin/yMin when converting to screen space.
        editCollectionWindow_rect = new Rect(
            Screen.width / 2.0f - windowWidth / 2.0f,
            Screen.height / 2.0f - windowHeight / 2.0f,
            windowWidth, windowHeight);

        Rect titleRect = new Rect(0, 0, windowWidth, 150.0f * links.guiManager.ratio);

        float brandsComboboxWidth_01 = 425.0f * links.guiManager.ratio;
        float btnUniformAreaWidth = 280.0f * links.guiManager.ratio;
        float buttonWidth_01 = 305.0f * links.guiManager.ratio;
        float collectionsComboboxMinWidth = 220.0f * links.guiManager.ratio;

        // When no brand or collection is selected, the heads show a translated placeholder key
        // instead of a name.
        string brandName = links.collectionEditor.brandForEditCollectionWindow != null ? links.collectionEditor.brandForEditCollectionWindow.brandName : Translator.GetString("Не выбрано");
        string collectionName = links.collectionEditor.collectionForEditCollectionWindow != null ? links.collectionEditor.collectionForEditCollectionWindow.collectionName : Translator.GetString("Не выбрано");

        // Horizontal room left for the two picker heads after the side margins, the brand label
        // area, one gap, the collection label area and both sort buttons with their offsets. For
        // example, with ratio 1 and standartOffset_02 = 10: 1920 − 100 − 305 − 50 − 220 − 20 − 560
        // = 665.
        float minCBRestoredWidth = (windowWidth - (standartElementsMargin * 2.0f) - buttonWidth_01 - (standartElementsMargin * 1.0f)
                                    - collectionsComboboxMinWidth - links.guiManagerGeneral.standartOffset_02 * 2.0f -
                                    btnUniformAreaWidth * 2.0f);

        // Each head is sized to its text at font size 40, plus 75 scaled pixels. The arrow icon is
        // placed at width − 60 and is 45 wide, and the text area stops at width − 75.
        float brandsCBRestoredWidth_02 = CalcSize_richText(brandName, 40).x + 75.0f * links.guiManager.ratio;
        float collCBRestoredWidth_02 = CalcSize_richText(collectionName, 40).x + 75.0f * links.guiManager.ratio;

        // The brand head may take at most half of the shared room, and the collection head gets
        // whatever the brand head leaves. With 665 available, a 500-wide brand name is cut to
        // 332.5, so the collection head can be at most 332.5. A 200-wide brand name leaves up to
        // 465 for the collection head.
        brandsCBRestoredWidth_02 =
            Mathf.Clamp(brandsCBRestoredWidth_02, 1.0f, minCBRestoredWidth / 2.0f);
        collCBRestoredWidth_02 =
            Mathf.Clamp(collCBRestoredWidth_02, 1.0f, minCBRestoredWidth - brandsCBRestoredWidth_02);

        brandsComboboxHeadRow_editCollection_rect = new Rect(brandsComboboxHeadRow_editCollection_rect.xMin, brandsComboboxHeadRow_editCollection_rect.yMin, brandsCBRestoredWidth_02, brandsComboboxHeadRow_editCollection_rect.height);
        collectionsComboboxHeadRow_editCollection_rect = new Rect(collectionsComboboxHeadRow_editCollection_rect.xMin, collectionsComboboxHeadRow_editCollection_rect.yMin, collCBRestoredWidth_02, collectionsComboboxHeadRow_editCollection_rect.height);

        // The header row is chained left to right. Each element starts at the previous element's
        // xMax: brand label, brand head, a margin, collection label, collection head, then the two
        // sort buttons. A longer brand name therefore shifts everything to its right.
        Rect brandsCBAreaRect = new Rect(standartElementsMargin, titleRect.yMax, buttonWidth_01, 35.0f);
        brandsComboboxHeadRow_editCollection_rect = new Rect(brandsCBAreaRect.xMax, brandsCBAreaRect.yMin, brandsCBRestoredWidth_02, 64.0f * links.guiManager.ratio);
        Rect collectionsCBAreaRect = new Rect(brandsComboboxHeadRow_editCollection_rect.xMax + standartElementsMargin, brandsCBAreaRect.yMin, collectionsComboboxMinWidth, brandsCBAreaRect.height);
        collectionsComboboxHeadRow_editCollection_rect = new Rect(collectionsCBAreaRect.xMax, brandsComboboxHeadRow_editCollection_rect.yMin, collCBRestoredWidth_02, brandsComboboxHeadRow_editCollection_rect.height);
        // The sort buttons are pushed down by standartOffset_01 relative to the heads. The second
        // button copies the first one's size.
        Rect upBtnArea_rect = new Rect(collectionsComboboxHeadRow_editCollection_rect.xMax + links.guiManagerGeneral.standartOffset_02, collectionsComboboxHeadRow_editCollection_rect.yMin + links.guiManagerGeneral.standartOffset_01, btnUniformAreaWidth, collectionsComboboxHeadRow_editCollection_rect.height);
        Rect downBtnArea_rect = new Rect(upBtnArea_rect.xMax + links.guiManagerGeneral.standartOffset_02, upBtnArea_rect.yMin, upBtnArea_rect.width, upBtnArea_rect.height);

        Rect button_addTileEditCollection_rect = new Rect();
        Rect button_addCollectionEditCollection_rect = new Rect();
    
        // Save sits in the bottom-right corner and Cancel in the bottom-left corner. Both use the
        // standard button height and sit one margin in from the edges.
        Rect uploadToShopBtnRect = new Rect(
            windowWidth - 335.0f * links.guiManager.ratio - standartElementsMargin,
            windowHeight - links.guiManagerGeneral.standartButton_height_01 - standartElementsMargin,
            335.0f * links.guiManager.ratio,
            links.guiManagerGeneral.standartButton_height_01);

        Rect cancelButton_editCollection_rect = new Rect(
            standartElementsMargin,
            uploadToShopBtnRect.yMin,
            335.0f * links.guiManager.ratio,
            uploadToShopBtnRect.height);
        
        // Horizontal layout places Add Tile and Add Collection side by side to the right of
        // Cancel. Vertical layout centres Add Tile and gives Add Collection the same rectangle,
        // but Add Collection is only drawn in horizontal layout.
        if (links.guiManager.orientation == Orientation.Horizontal) {
            button_addTileEditCollection_rect = new Rect(cancelButton_editCollection_rect.xMax + standartElementsMargin,
                uploadToShopBtnRect.yMin, brandsComboboxWidth_01, links.guiManagerGeneral.standartButton_height_01);

            button_addCollectionEditCollection_rect = new Rect(
                button_addTileEditCollection_rect.xMax + standartElementsMargin, uploadToShopBtnRect.yMin, brandsComboboxWidth_01,
                links.guiManagerGeneral.standartButton_height_01);
        }
        else if (links.guiManager.orientation == Orientation.Vertical) {
            button_addTileEditCollection_rect = new Rect(
                Screen.width / 2.0f - brandsComboboxWidth_01 / 2.0f,
                uploadToShopBtnRect.yMin, brandsComboboxWidth_01, links.guiManagerGeneral.standartButton_height_01);

            button_addCollectionEditCollection_rect = new Rect(button_addTileEditCollection_rect);
        }

        // Top-right corner of the title bar. It holds the password text field that gates the add
        // buttons when version_dalrodor is set.
        Rect btnTipVKZRect = new Rect(titleRect.xMax - 300.0f * links.guiManager.ratio - (20.0f * links.guiManager.ratio), titleRect.yMin + (20.0f * links.guiManager.ratio), 300.0f * links.guiManager.ratio, 70.0f*links.guiManager.ratio);

        // The up-scroll strip runs full width just below the header row.
        Rect comboboxesRow_rect = new Rect(
            standartElementsMargin,
            brandsComboboxHeadRow_editCollection_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            windowWidth - standartElementsMargin * 2.0f,
            comboboxesRowsHeight);

        // The down-scroll strip is one offset above the bottom buttons, and the table fills the
        // space between the two strips.
        Rect lowerScrollBtnArea_rect = new Rect(
            comboboxesRow_rect.xMin,
                uploadToShopBtnRect.yMin - comboboxesRowsHeight - links.guiManagerGeneral.standartOffset_02,
                comboboxesRow_rect.width,
                comboboxesRow_rect.height);

            // The rows area keeps a standartOffset_01 gap from each scroll strip.
            float rowsRect_yMin = comboboxesRow_rect.yMax + links.guiManagerGeneral.standartOffset_01;
            float rowsRect_height = lowerScrollBtnArea_rect.yMin - rowsRect_yMin - links.guiManagerGeneral.standartOffset_01;

            List<float> rowHeights = new List<float>();
            float tableContentHeight = 0.0f;
            // Row heights are worked out before drawing, so the scroll range and the culling test
            // below use the same numbers. A row is 250 scaled pixels, or 420 when the tile's units
            // string equals the box unit string.
            for (int i = 0; i < tics.Count; i++) {
                float rowHeight = 250.0f * links.guiManager.ratio;

                if (string.Equals(tics[i].ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))) {
                    rowHeight = 420.0f * links.guiManager.ratio;
                }

                rowHeights.Add(rowHeight);
                tableContentHeight += rowHeight;
            }

            // Scrolling applies only when the rows are taller than the area.
            // editCollection_table_scrollValue acts as a fraction of the overflow. For example,
            // 2000 of content in an 800 area gives scrollHeight 1200, and a value of 0.5 gives a
            // 600-pixel offset, clamped to 0..1200. When there is no overflow, the offset stays 0
            // and editCollection_table_scrollHeight keeps its previous value.
            bool enableVerticalScroll = tableContentHeight > rowsRect_height;
            float editCollTableContentScroll = 0.0f;

            if (enableVerticalScroll) {
                float scrollHeight = tableContentHeight - rowsRect_height;
                editCollection_table_scrollHeight = scrollHeight;
                editCollTableContentScroll = Mathf.Clamp(scrollHeight * editCollection_table_scrollValue, 0.0f, scrollHeight);
            }
            
            Rect rowsAreaRect = new Rect(
                standartElementsMargin,
                rowsRect_yMin,
                windowWidth - (standartElementsMargin * 2.0f),
                rowsRect_height);

            // Screen-space copy of the rows area, found by adding the window origin to the local
            // rectangle.
            editCollectionRowsArea_rect = new Rect(editCollectionWindow_rect.xMin + rowsAreaRect.xMin,
                editCollectionWindow_rect.yMin + rowsAreaRect.yMin,
                rowsAreaRect.width,
                rowsAreaRect.height);

            // Both lists are emptied on each pass and refilled while the rows are drawn. Index i
            // in each list has to correspond to tics[i] for the two later passes to work.
            comboboxes_editCollection_01_rects.Clear();
            comboboxes_editCollection_02_rects.Clear();

            // Outermost disable. While any edit dialog, tile list or picker list is open, the
            // whole window is greyed with fadeColor_02, and the saved state is restored just
            // before the dialogs are drawn.
            GUIState guiModeSaved = links.guiManager.DisableGUI(links.guiManager.anyEditCollectionDialogOpened ||
		            links.guiManager.editCollectionWindow_anyTicComboboxOpened ||
		            links.guiManager.openedComboboxBrands_editCollection ||
		            links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

		    // Everything up to the matching EndGroup uses window-local coordinates.
		    GUI.BeginGroup(editCollectionWindow_rect, string.Empty, styles.window);
		    
		    // The scroll arrows are also blocked while any combobox list is open. This stops them
		    // from reacting while a list is shown.
		    GUIState guiModeSaved_02 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened ||
		                                                               links.guiManager.openedComboboxBrands_editCollection ||
		                                                               links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

		    // The down arrow passes direction −1 and the up arrow passes +1. The step is
		    // scrollSpeed × Time.deltaTime, so the scroll rate does not depend on frame rate.
		    if (links.guiManagerGeneral.ShowButton(lowerScrollBtnArea_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
			    lowerScrollBtnArea_rect.width / 2.0f - 400.0f * links.guiManager.ratio / 2.0f,
			    lowerScrollBtnArea_rect.height / 2.0f - 48.0f * links.guiManager.ratio / 2.0f,
			    400.0f * links.guiManager.ratio, 48.0f * links.guiManager.ratio), new Rect(), true)) {
				    links.guiManagerGeneral.ScrollList(ref editCollection_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1.0f, editCollection_table_scrollHeight);
			    }

		    if (links.guiManagerGeneral.ShowButton(comboboxesRow_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
			    comboboxesRow_rect.width / 2.0f - 400.0f * links.guiManager.ratio / 2.0f,
			    comboboxesRow_rect.height / 2.0f - 48.0f * links.guiManager.ratio / 2.0f,
			    400.0f * links.guiManager.ratio, 48.0f * links.guiManager.ratio), new Rect(), true)) {
				    links.guiManagerGeneral.ScrollList(ref editCollection_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1.0f, editCollection_table_scrollHeight);
			    }

		    links.guiManager.EnableGUI(guiModeSaved_02);

            GUI.DrawTexture(titleRect, guitextures.window_title_background);
            links.guiManagerGeneral.ShowLabel(titleRect, Translator.GetString("Редактор коллекций"), "434343", 48, TextAnchor.MiddleCenter);

            links.guiManagerGeneral.ShowLabel(brandsCBAreaRect, Translator.GetString("Производитель") + ":", "434343", 40, TextAnchor.MiddleLeft);
            links.guiManagerGeneral.ShowLabel(collectionsCBAreaRect, Translator.GetString("Коллекция") + ":", "434343", 40, TextAnchor.MiddleLeft);

		    // The password field is shown only in PC GUI mode when version_dalrodor is set. Its
		    // text is compared with dalrodor_password further down to enable the add buttons.
		    if (links.guiManager.guiMode == GUIMode.PC && links.general.version_dalrodor) {
			   links.settingsManager.enteredDalrodorPassword = GUI.TextField(btnTipVKZRect, links.settingsManager.enteredDalrodorPassword, styles.textField);
		    }

            if (links.guiManagerGeneral.ShowButton(upBtnArea_rect, Translator.GetString("Упорядочить плитки\nпо алфавиту"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
                EditCollectionWindowSortTilesByNameButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton(downBtnArea_rect, Translator.GetString("Упорядочить плитки\nпо типу"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
                EditCollectionWindowSortTilesByTypeButton_Click();
            }
           
            // Inner group for the table. Row coordinates are relative to rowsAreaRect, and
            // anything outside the group is clipped.
            GUI.BeginGroup(new Rect(rowsAreaRect));
		    
		    GUIState guiModeSaved_03 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened ||
		                                                               links.guiManager.openedComboboxBrands_editCollection ||
		                                                               links.guiManager.openedComboboxCollections_editCollection,
			    links.guiManager.fadeColor_02);

		    // The first row starts above the visible area by the scroll offset, so scrolling moves
		    // all rows up.
		    float rowPositionY = 0.0f - editCollTableContentScroll;
            
            //ROWS
            for (int i = 0; i < tics.Count; i++) {
                float rowHeight = rowHeights[i];
                // Only rows that overlap the area from 0 to its height are drawn. For example,
                // with height 800, a row at −300 with height 250 ends at −50 and is skipped, while
                // a row at −100 is drawn. Skipped rows add zero-width rectangles to both lists, so
                // indices stay matched to tics and the later width > 0 tests ignore them.
                if (!(rowPositionY > rowsAreaRect.height || (rowPositionY + rowHeight) < 0.0f)) {
                        ShowEditCollectionTableRow(rowPositionY, tics[i], rowsAreaRect, rowHeight, tics, i);
                } else {
					comboboxes_editCollection_01_rects.Add(new Rect());
					comboboxes_editCollection_02_rects.Add(new Rect());
                }

                rowPositionY += rowHeight;
            }

            links.guiManager.EnableGUI(guiModeSaved_03);
            
            // Second pass: the type and units heads are drawn after all rows so they sit above
            // them. The count checks skip any tile that has no stored rectangle.
            for (int i = 0; i < tics.Count; i++) {
                if (comboboxes_editCollection_01_rects.Count - 1 < i) {
                    continue;
                }

                if (comboboxes_editCollection_02_rects.Count - 1 < i) {
                    continue;
                }

                TileInCollection tic = tics[i];
                // Controls for this tile are disabled when some other tile has a list open. This
                // leaves only the tile that owns the open list interactive.
                bool disableControls = false;
                foreach (TileInCollection t in tics) {
                    if (tic != t) {
                        if (t.opened_comboboxType_editCollection || t.opened_comboboxUnits_editCollection) {
                            disableControls = true;
                            break;
                        }
                    }
                }

                GUIState guiModeSaved_04 = links.guiManager.DisableGUI(disableControls
                                                                       || links.guiManager.openedComboboxBrands_editCollection ||
                                                                       links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

                Rect toShowCombobox_01 = comboboxes_editCollection_01_rects[i];
                // A zero width means the row was culled, so no head is drawn for it.
                if (toShowCombobox_01.width > 0) {
                    if (links.guiManagerGeneral.ShowButton(toShowCombobox_01,
                        tic.opened_comboboxType_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off
                        , links.parser.GetTicTypeRussianName(tic.ticType),
                        styles.combobox_02, "434343", 36, TextAnchor.MiddleCenter,
                        new Rect(toShowCombobox_01.width - 60.0f * links.guiManager.ratio,
                            toShowCombobox_01.height / 2.0f - 29.0f * links.guiManager.ratio / 2.0f,
                            45.0f * links.guiManager.ratio, 29.0f * links.guiManager.ratio),
                        new Rect(0.0f, 0.0f, toShowCombobox_01.width - 75.0f * links.guiManager.ratio,
                            toShowCombobox_01.height), false)) {
                        // Clicking a head only opens its list. Closing is left to ShowCombobox,
                        // which receives the same flag by ref.
                        tic.opened_comboboxType_editCollection = true;
                    }
                }

                toShowCombobox_01 = comboboxes_editCollection_02_rects[i];
                // In horizontal layout, the units label is prefixed with a translated word and a
                // space.
                string unitsSquare = UnitsManager.GetUnitsSquareForTile(tic);
                if (toShowCombobox_01.width > 0) {
                    if (links.guiManagerGeneral.ShowButton(toShowCombobox_01,
                        tic.opened_comboboxUnits_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off
                        , (links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString("за") + " " : string.Empty) + unitsSquare,
                        styles.combobox_01, "434343", 36, TextAnchor.MiddleCenter,
                        new Rect(toShowCombobox_01.width - 60.0f * links.guiManager.ratio,
                            toShowCombobox_01.height / 2.0f - 29.0f * links.guiManager.ratio / 2.0f,
                            45.0f * links.guiManager.ratio, 29.0f * links.guiManager.ratio),
                        new Rect(0.0f, 0.0f, toShowCombobox_01.width - 75.0f * links.guiManager.ratio,
                            toShowCombobox_01.height), false)) {
                        tic.opened_comboboxUnits_editCollection = true;
                    }
                }

                // The open tile's list rectangles are copied into the window-level fields.
                if (tic.opened_comboboxType_editCollection) {
                    typeCombobox_editCollection_rect = tic.rect_comboboxType_editCollection;
                }

				if (tic.opened_comboboxUnits_editCollection) {
					unitsCombobox_editCollection_rect = tic.rect_comboboxUnits_editCollection;
				}

                links.guiManager.EnableGUI(guiModeSaved_04);
            }

            // Closes the rows group before the bottom buttons and picker heads, which use window
            // coordinates.
            GUI.EndGroup();
            
            // Save and Cancel are drawn under _05 and _06. The add buttons are also under _07,
            // which disables them when version_dalrodor is set and the entered text differs from
            // dalrodor_password. The picker heads are drawn after _06 is restored, so only _05 and
            // the outer state affect them.
            GUIState guiModeSaved_05 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened,
                links.guiManager.fadeColor_02);

            GUIState guiModeSaved_06 = links.guiManager.DisableGUI(links.guiManager.editCollectionWindow_anyTicComboboxOpened ||
			        links.guiManager.openedComboboxBrands_editCollection ||
			        links.guiManager.openedComboboxCollections_editCollection,
		        links.guiManager.fadeColor_02);

            GUIState guiModeSaved_07 = links.guiManager.DisableGUI((links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password),
		        links.guiManager.fadeColor_02);

            if (links.guiManagerGeneral.ShowButton(button_addTileEditCollection_rect, Translator.GetString("Добавить плитку"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
                EditCollectionWindow_AddTileButton_Click();
            }

            // Add Collection is offered only in horizontal layout, where it has its own rectangle.
            if (links.guiManager.orientation == Orientation.Horizontal) {
                if (links.guiManagerGeneral.ShowButton(button_addCollectionEditCollection_rect, Translator.GetString("Добавить\nколлекцию"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
                    EditCollectionWindow_AddCollectionButton_Click();
                }
            }
		    
            links.guiManager.EnableGUI(guiModeSaved_07);
            
            if (links.guiManagerGeneral.ShowButton(uploadToShopBtnRect,
                Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
                EditCollectionWindow_DoneButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton(cancelButton_editCollection_rect, Translator.GetString("Отменить"),
                styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
                EditCollectionWindow_CancelButton_Click();
            }

            links.guiManager.EnableGUI(guiModeSaved_06);

            // Picker heads use GUIStyle.none with a blue text colour. The arrow icon switches
            // between its on and off textures according to the opened flag.
            if (links.guiManagerGeneral.ShowButton(brandsComboboxHeadRow_editCollection_rect,
                links.guiManager.openedComboboxBrands_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off,
                brandName, GUIStyle.none, "2a80b9", 40, TextAnchor.MiddleLeft,
                new Rect(brandsComboboxHeadRow_editCollection_rect.width - 60.0f * links.guiManager.ratio,
                    brandsComboboxHeadRow_editCollection_rect.height / 2.0f - 29.0f * links.guiManager.ratio / 2.0f,
                    45.0f * links.guiManager.ratio, 29.0f * links.guiManager.ratio),
                new Rect(0.0f, 0.0f, brandsComboboxHeadRow_editCollection_rect.width - 75.0f * links.guiManager.ratio, brandsComboboxHeadRow_editCollection_rect.height),
                false)) {
                links.guiManager.openedComboboxBrands_editCollection = true;
            }

            if (links.guiManagerGeneral.ShowButton(collectionsComboboxHeadRow_editCollection_rect,
                links.guiManager.openedComboboxCollections_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off,
                collectionName, GUIStyle.none, "2a80b9", 40, TextAnchor.MiddleLeft,
                new Rect(collectionsComboboxHeadRow_editCollection_rect.width - 60.0f * links.guiManager.ratio,
                    collectionsComboboxHeadRow_editCollection_rect.height / 2.0f - 29.0f * links.guiManager.ratio / 2.0f,
                    45.0f * links.guiManager.ratio, 29.0f * links.guiManager.ratio),
                new Rect(0.0f, 0.0f, collectionsComboboxHeadRow_editCollection_rect.width - 75.0f * links.guiManager.ratio, collectionsComboboxHeadRow_editCollection_rect.height), false)) {
                links.guiManager.openedComboboxCollections_editCollection = true;
            }

            links.guiManager.EnableGUI(guiModeSaved_05);
            
            // When the GUI is disabled but a picker list is open, input is re-enabled for the list
            // with EnableGUI_Temp and disabled again afterwards with DisableGUI_Temp. Without
            // this, the open list would be greyed like the rest of the window.
            bool savedGUIState =
                (!GUI.enabled && (links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection));
            if (savedGUIState) {
                links.guiManager.EnableGUI_Temp();
            }

			if (links.guiManager.openedComboboxBrands_editCollection) {
                // ShowCombobox receives both the local head rectangle and a screen-space copy,
                // which is made by adding the window origin. The open flag and scroll value are
                // passed by ref, so the list can close itself and keep its position.
                links.guiManagerGeneral.ShowCombobox(brandsComboboxHeadRow_editCollection_rect, ComboboxReason.Brands_editCollection,
				        ref links.guiManager.openedComboboxBrands_editCollection, ref editCollections_brands_scrollValue,
				        ref brandsCombobox_editCollection_rect, ref brandsCombobox_editCollectionList_rect, null, new Rect(brandsComboboxHeadRow_editCollection_rect.xMin + editCollectionWindow_rect.xMin,
				            brandsComboboxHeadRow_editCollection_rect.yMin + editCollectionWindow_rect.yMin,
				            brandsComboboxHeadRow_editCollection_rect.width, brandsComboboxHeadRow_editCollection_rect.height), Translator.GetString("Производитель"));
			}

            if (links.guiManager.openedComboboxCollections_editCollection) {
                links.guiManagerGeneral.ShowCombobox(collectionsComboboxHeadRow_editCollection_rect, ComboboxReason.Collections_editCollection,
                    ref links.guiManager.openedComboboxCollections_editCollection, ref editCollections_collections_scrollValue,
                    ref collectionsCombobox_editCollection_rect, ref collectionsCombobox_editCollectionList_rect, null,
				    new Rect(collectionsComboboxHeadRow_editCollection_rect.xMin + editCollectionWindow_rect.xMin,
				    collectionsComboboxHeadRow_editCollection_rect.yMin + editCollectionWindow_rect.yMin,
				    collectionsComboboxHeadRow_editCollection_rect.width, collectionsComboboxHeadRow_editCollection_rect.height), Translator.GetString("Коллекция"));
            }

		    if(savedGUIState) {
				links.guiManager.DisableGUI_Temp(links.guiManager.fadeColor_02);
			}

            // The rows group is reopened so tile lists use the same local coordinates as their
            // heads. Because they are drawn after everything else in the window, they appear on
            // top.
            GUI.BeginGroup(new Rect(rowsAreaRect));

            // The same temporary re-enable as for the pickers is applied, this time for an open
            // tile list.
            savedGUIState = (!GUI.enabled && links.guiManager.editCollectionWindow_anyTicComboboxOpened);
			if (savedGUIState) {
				links.guiManager.EnableGUI_Temp();
			}
            
            for (int i = 0; i < tics.Count; i++) {
                if (comboboxes_editCollection_01_rects.Count - 1 < i) {
                    continue;
                }

                if (comboboxes_editCollection_02_rects.Count - 1 < i) {
                    continue;
                }

                TileInCollection tic = tics[i];

                Rect toShowCombobox_01 = comboboxes_editCollection_01_rects[i];
                // The screen position of a tile head is the sum of the window origin, the rows
                // area origin and the head's local position.
                Rect screenCoords = new Rect(editCollectionWindow_rect.xMin + rowsAreaRect.xMin + toShowCombobox_01.xMin, editCollectionWindow_rect.yMin + rowsAreaRect.yMin + toShowCombobox_01.yMin, toShowCombobox_01.width, toShowCombobox_01.height);

                if (toShowCombobox_01.width > 0 && tic.opened_comboboxType_editCollection) {
                    // The tile's own rectangle field is passed for both rectangle refs of the
                    // list. The opened flag lives on the tile, so ShowCombobox can close it for
                    // that tile only.
                    links.guiManagerGeneral.ShowCombobox(toShowCombobox_01, ComboboxReason.Type_editCollection,
                        ref tic.opened_comboboxType_editCollection, ref editCollections_types_scrollValue,
                        ref tic.rect_comboboxType_editCollection, ref tic.rect_comboboxType_editCollection, tic, screenCoords, Translator.GetString("Тип плитки"));
                }

                toShowCombobox_01 = comboboxes_editCollection_02_rects[i];
                screenCoords = new Rect(editCollectionWindow_rect.xMin + rowsAreaRect.xMin + toShowCombobox_01.xMin, editCollectionWindow_rect.yMin + rowsAreaRect.yMin + toShowCombobox_01.yMin, toShowCombobox_01.width, toShowCombobox_01.height);

				if (toShowCombobox_01.width > 0 && tic.opened_comboboxUnits_editCollection) {
					links.guiManagerGeneral.ShowCombobox(toShowCombobox_01, ComboboxReason.Units_editCollection,
					        ref tic.opened_comboboxUnits_editCollection, ref editCollections_units_scrollValue,
					        ref tic.rect_comboboxUnits_editCollection, ref tic.rect_comboboxUnits_editCollection, tic, screenCoords, Translator.GetString("Единицы измерения"));
				}
            }

			if (savedGUIState) {
				links.guiManager.DisableGUI_Temp(links.guiManager.fadeColor_02);
			}

            GUI.EndGroup();
                
            GUI.EndGroup();
            
            // The outermost state is restored before the dialogs, so the dialogs themselves are
            // not greyed by the window's own disable.
            links.guiManager.EnableGUI(guiModeSaved);
           
            // Dialogs follow the window in draw order, so each one overlays the editor and any
            // dialog drawn before it.
            if (links.guiManager.onShowDeleteTilesWindow) {
	            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteTiles);
            }

            if (links.guiManager.onShowAddTilesFromExtenralBrowserWindow) {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.AddTilesFromExternalBrowser);
            }

			if (links.guiManager.onShowValidateImagesFromWebWindow) {
				ShowValidateImagesFromWebWindow();
			}

			if(links.guiManager.onShowChangeBrowserWindow) {
				ShowValidateImagesFromWebWindow();
			}

            if (links.guiManager.onShowPhotoWindow) {
                ShowPhotoWindow();
            }
            
			// The add-tiles-mode dialog is held back while shop status 01 or the shop window is
			// showing.
			if (links.guiManager.onShowChangeAddTilesModeWindow && !links.guiManager.onShowShopStatus_01 && !links.guiManager.onShowShopWindow) {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeAddTilesMode);
            }

           if (links.guiManager.onShowFileBrowser) {
                ShowFileBrowserWindow();
            }
			
            if (links.guiManager.onShowCropImageWindow) {
                ShowCropImageWindow();
            }

            if (links.guiManager.onShowZipsBrowser) {
                ShowZipsBrowser();
            }

			// Brand and collection dialogs are greyed while any shop status or the shop window is
			// shown.
			GUIState guiModeSaved_100 = links.guiManager.DisableGUI(
			        links.guiManager.onShowShopStatus_01 || links.guiManager.onShowShopStatus_02 ||
			        links.guiManager.onShowShopStatus_03 || links.guiManager.onShowShopWindow , links.guiManager.fadeColor_02);

	        if (links.guiManager.onShowChangeBrandWindow) {
		        ShowChangeBrandWindow();
	        }

	        if (links.guiManager.onShowRenameCreatedBrand) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCreatedBrand);
	        }

	        if (links.guiManager.onShowRenameCreatedCollection) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCreatedCollection);
	        }

	        if (links.guiManager.onShowRenameBrandWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameBrand);
	        }

	        if (links.guiManager.onShowRenameCollectionWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RenameCollection);
	        }

	        if (links.guiManager.onShowDeleteBrandWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteBrand);
	        }

	        if (links.guiManager.onShowDeleteCollectionWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DeleteCollection);
	        }

	        if (links.guiManager.onShowActionsForBrandWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActionsForBrand);
	        }

	        if (links.guiManager.onShowActionsForCollectionWindow) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActionsForCollection);
	        }

			links.guiManager.EnableGUI(guiModeSaved_100);
            
            // Shop status 02 and 03 are drawn after the state is restored, so they stay
            // interactive and appear above the brand and collection dialogs.
            if (links.guiManager.onShowShopStatus_02) {
		        links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatus_02);
            }

            if (links.guiManager.onShowShopStatus_03) {
	            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatus_03);
            }
    	}
}
