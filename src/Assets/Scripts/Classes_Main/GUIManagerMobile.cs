/*
 * Draws the mobile tile palette and the right-hand layout panel with Unity's immediate-mode GUI,
 * so both methods run on every GUI event. ShowPalette builds the list of tiles to show, with
 * pinned tiles swapped in for their collection copies. It then lays out one rectangle per tile for
 * the current orientation and calls ShowTicBlock for each block in view. ShowTicBlock stores
 * screen-space rectangles and a hidden flag on each TicCell and fills ticCellsPalette_all, so
 * other code can hit-test the palette. Every DisableGUI call returns a GUIState that must be
 * handed back to EnableGUI in reverse order, or the enabled state and fade colour leak into later
 * drawing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;

/// <summary>
/// --------------------------  МОБИЛЬНЫЙ  --------------------
/// GUIManager - класс,который содержит в себе все отрисовки, вычисления кнопочного интерфейса программы
/// </summary>
public partial class GUIManagerMobile : MonoBehaviour
{
    //ПАЛИТРА ПЛИТОК
    /// <summary>
    /// Рисует палитру плитки
    /// </summary>
    private void ShowPalette()
    {
        //начало рисования
        tileCells_rects.Clear();
        // These three lists are rebuilt from scratch on each call, so ticCellsPalette_all only
        // ever holds the cells that ShowTicBlock reached during this pass.
        links.guiManager.ticCellsPalette_all.Clear();
        displayedTicCells.Clear();


        // Each tile of the selected collection is replaced by the pinned TicCell with the same
        // collection index and ID when one exists, so the pinned instance with its own state is
        // the one that gets drawn.
        List<TicCell> ticCellsPalette_selectedCollection_refined = new List<TicCell>();
        //здесь мы получаем список с клонами всех плиток, но обычные заменяем закреплёнными
        foreach (TicCell ticCell in links.guiManager.ticCellsPalette_selectedCollection)
        {
            // Reset for each tile so that a match on an earlier tile does not suppress the
            // fallback add below.
            bool found = false;
            foreach (TicCell ticCellPiined in links.guiManager.ticCellsPalette_pinned)
            {
                if (ticCell.tic.ticCollectionIndex == ticCellPiined.tic.ticCollectionIndex && ticCell.tic.ticID == ticCellPiined.tic.ticID)
                {
                    ticCellsPalette_selectedCollection_refined.Add(ticCellPiined);
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                ticCellsPalette_selectedCollection_refined.Add(ticCell);
            }
        }

        // The same substitution is applied to the extra collections found by the search box.
        List<TicCell> ticCellsPalette_searchedExtraCollections_refined = new List<TicCell>();
        //здесь мы получаем список с клонами всех плиток, но обычные заменяем закреплёнными
        foreach (TicCell ticCell in links.guiManager.ticCellsPalette_searchedExtraCollections)
        {
            bool found = false;
            foreach (TicCell ticCellPiined in links.guiManager.ticCellsPalette_pinned)
            {
                if (ticCell.tic.ticCollectionIndex == ticCellPiined.tic.ticCollectionIndex && ticCell.tic.ticID == ticCellPiined.tic.ticID)
                {
                    ticCellsPalette_searchedExtraCollections_refined.Add(ticCellPiined);
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                ticCellsPalette_searchedExtraCollections_refined.Add(ticCell);
            }
        }

        foreach (TicCell ticCellPiined in links.guiManager.ticCellsPalette_pinned)
        {//теперь найдём те закреплённые плитки, которые не попали в выше созданные списки.
            // IndexOf compares references here, and this works because the refined lists hold the
            // pinned instances themselves. Pinned tiles from collections that are not on screen
            // are therefore placed first.
            if (ticCellsPalette_selectedCollection_refined.IndexOf(ticCellPiined) == -1 && ticCellsPalette_searchedExtraCollections_refined.IndexOf(ticCellPiined) == -1)
            {
                displayedTicCells.Add(ticCellPiined);
            }
        }

        // Final order: pinned tiles from other collections, then the selected collection, then the
        // searched extra collections. tileCells_rects is built in this same order, so index i in
        // both lists refers to the same cell.
        displayedTicCells.AddRange(ticCellsPalette_selectedCollection_refined);
        displayedTicCells.AddRange(ticCellsPalette_searchedExtraCollections_refined);


        //генерация текста о выбранной коллекции
        string changeCollectionLabel = Translator.GetString("Выберите коллекцию") + ":" + "\n<b>" + links.parser.selectedCollection.brandName + "\n" + links.parser.selectedCollection.collectionName + "</b>";


        //сгенерируем необходимые размеры для прямоугольников
        float palette_blockWidth = 140 * links.guiManager.ratio;
        // These base sizes are multiplied by ratio to scale to the screen. In the horizontal
        // layout blocks are stacked down the panel, so blockHeight sets the scroll length.
        float palette_blockHeight = 340 * links.guiManager.ratio;
        Rect changeCollectionLabel_rect;
        Rect searchFieldBackground_rect;
        Rect searchFieldIcon_rect;


        //генерируем прямоугольники areas и блоков с учётом ориентации
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            // A strip 60*ratio tall at the top for the collection search field. The icon is a
            // square at its right end, inset by 2 pixels top and bottom.
            searchFieldBackground_rect = new Rect(0, 0, palette_rect.width, 60 * links.guiManager.ratio);
            searchFieldIcon_rect = new Rect(searchFieldBackground_rect.xMax - searchFieldBackground_rect.height, searchFieldBackground_rect.yMin + 2f, searchFieldBackground_rect.height, searchFieldBackground_rect.height - 4f);

            // The change-collection button sits directly under the search strip and is 167*ratio
            // tall.
            rectChangeCollection_palette = new Rect(0, searchFieldBackground_rect.yMax, palette_rect.width, 167 * links.guiManager.ratio);

            changeCollectionLabel_rect = new Rect(rectChangeCollection_palette);

            float palette_startXPos_new = 40 * links.guiManager.ratio;
            float palette_tileSpace = 30 * links.guiManager.ratio;
            // The tiles panel starts 40*ratio above the bottom of the change-collection button, so
            // the two overlap. With ratio 1 it starts at y = 60 + 167 - 40 = 187.
            float palette_startYPos = rectChangeCollection_palette.yMax - 40 * links.guiManager.ratio;

            tilesPanel_rect = new Rect(0, palette_startYPos, palette_rect.width, palette_rect.height - palette_startYPos);

            // Two blocks per row. For example, 5 tiles give ceil(2.5) = 3 rows.
            int palette_rows = Mathf.CeilToInt(displayedTicCells.Count / 2f);
            // Total scrollable height: all rows, the gaps between them, and one margin at each
            // end. With ratio 1 and 3 rows this is 340*3 + 30*2 + 60 = 1140.
            float palette_viewArea_width = palette_blockHeight * palette_rows + palette_tileSpace * (palette_rows - 1) + palette_tileSpace * 2;
            //высчитываем то, что выходит за пределами высоты панели
            float palette_tics_maxScroll = Mathf.Clamp(palette_viewArea_width - tilesPanel_rect.height, 0, 1000000);
            // The maximum scroll is published so the scrollbar code can size itself.
            links.guiManagerGeneral.palette_tics_scrollValue = palette_tics_maxScroll;
            // palette_tics_scrollbarValue is used as a 0..1 fraction of the maximum scroll. With
            // 0.5 and a maximum of 340, the content shifts up by 170.
            float palette_tiles_scrollPos = Mathf.Clamp(palette_tics_maxScroll * links.guiManager.palette_tics_scrollbarValue, 0, palette_tics_maxScroll);

            int palette_currentIndexY = 0;
            int palette_currentIndexX = 0;
            for (var i = 0; i < displayedTicCells.Count; i++)
            {
                // Block 0 sets the scrolled origin, and every later block is placed relative to
                // tileCells_rects[0]. startXPos is both the left margin and the gap between the
                // two columns. With ratio 1, block 1 sits at x = 40 + 140 + 40 = 220, and block 2
                // starts the next row 340 + 30 = 370 below block 0.
                Rect palette_blockRect = (i == 0) ? new Rect(palette_startXPos_new, palette_tileSpace - palette_tiles_scrollPos, palette_blockWidth, palette_blockHeight) : new Rect(palette_startXPos_new + palette_blockWidth * palette_currentIndexX + palette_startXPos_new * palette_currentIndexX, tileCells_rects[0].yMin + palette_blockHeight * palette_currentIndexY + palette_tileSpace * palette_currentIndexY, palette_blockWidth, palette_blockHeight);
                tileCells_rects.Add(palette_blockRect);

                // The column index alternates 0,1,0,1, and the row index advances after each
                // second block.
                if (palette_currentIndexX == 1)
                {
                    palette_currentIndexX = 0;
                    palette_currentIndexY++;
                }
                else
                {
                    palette_currentIndexX++;
                }
            }
        }
        else
        {
            float changeCollectionButton_vertical_areaWidth = 60 * links.guiManager.ratio;
            float palette_startXPos = 25 * links.guiManager.ratio + palette_blockWidth + changeCollectionButton_vertical_areaWidth;
            tilesPanel_rect = new Rect(palette_startXPos, 0, palette_rect.width - palette_startXPos, palette_rect.height);

            // In this orientation every tile gets its own column in a single horizontal strip, so
            // the count equals the number of tiles.
            int palette_rows = Mathf.CeilToInt(displayedTicCells.Count);
            // Total scrollable width: blocks, 60*ratio gaps and a 60*ratio margin at each end.
            // With ratio 1 and 4 tiles: 560 + 180 + 120 = 860.
            float palette_viewArea_width = palette_blockWidth * palette_rows + changeCollectionButton_vertical_areaWidth * (palette_rows - 1) + changeCollectionButton_vertical_areaWidth * 2;
            float palette_tics_maxScroll = Mathf.Clamp(palette_viewArea_width - tilesPanel_rect.width, 0, 1000000);
            links.guiManagerGeneral.palette_tics_scrollValue = palette_tics_maxScroll;
            float palette_tiles_scrollPos = Mathf.Clamp(palette_tics_maxScroll * links.guiManager.palette_tics_scrollbarValue, 0, palette_tics_maxScroll);

            // No search field is shown in this orientation, but the rectangles must still be
            // assigned because they are declared without initial values.
            searchFieldBackground_rect = new Rect(0, 0, 1, 1);
            searchFieldIcon_rect = new Rect(0, 0, 1, 1);
            // The change-collection button becomes a full-height strip 167*ratio wide on the left
            // edge.
            rectChangeCollection_palette = new Rect(0, 0, 167 * links.guiManager.ratio, palette_rect.height);

            float rectChangeCollection_palette_height = rectChangeCollection_palette.height;
            float rectChangeCollection_palette_width = rectChangeCollection_palette.width;
            // Width and height are swapped on purpose. The label is drawn rotated by -90 degrees
            // further down, so its long side has to match the strip's height.
            changeCollectionLabel_rect = new Rect(rectChangeCollection_palette.xMin + 400 * links.guiManager.ratio / 2 - rectChangeCollection_palette_height / 2, rectChangeCollection_palette.yMin + rectChangeCollection_palette.height / 2 - rectChangeCollection_palette_width / 2, rectChangeCollection_palette_height, rectChangeCollection_palette_width);

            for (var i = 0; i < displayedTicCells.Count; i++)
            {
                // Block 0 takes the scroll offset, and each later block is derived from the
                // previous one. The whole strip therefore moves with the first block.
                Rect palette_blockRect = (i == 0) ?
                    new Rect(changeCollectionButton_vertical_areaWidth - palette_tiles_scrollPos, 15 * links.guiManager.ratio, palette_blockWidth, palette_blockHeight)
                    :
                    tileCells_rects[tileCells_rects.Count - 1];

                // Each block after the first is placed one 60*ratio gap to the right of the
                // previous block.
                Rect palette_blockRect_new = (i == 0) ?
                    new Rect(palette_blockRect.xMin, palette_blockRect.yMin, palette_blockRect.width, palette_blockRect.height)
                    :
                    new Rect(palette_blockRect.xMax + changeCollectionButton_vertical_areaWidth, palette_blockRect.yMin, palette_blockRect.width, palette_blockRect.height);

                tileCells_rects.Add(palette_blockRect_new);
            }
        }
        // While any dialog is open the whole palette is greyed out and non-interactive, except
        // when the edit-wall-layout window is the one showing. This state is restored at the end
        // of the method.
        GUIState palette_areaGUIState = links.guiManager.DisableGUI(anyDialogOpened && !links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);

        //отрисовка самой палитры со всем содержимым
        GUI.BeginGroup(palette_rect);
        //бекграунд палитры
        GUI.DrawTexture(new Rect(0, 0, palette_rect.width, palette_rect.height), guitextures.palette_background_transparent, ScaleMode.StretchToFill);

        // Inside this nested group, block rectangles are relative to tilesPanel_rect, and anything
        // outside it is clipped.
        GUI.BeginGroup(tilesPanel_rect);
        // Tile blocks are not drawn at all while the edit-collection or budget window is open.
        if (!links.guiManager.onShowEditCollectionWindow && !links.guiManager.onShowBudgetWindow)
        {
            for (var i = 0; i < tileCells_rects.Count; i++)
            {
                // Only blocks that overlap the panel's visible height reach ShowTicBlock. The
                // check is on the y axis only, so in the vertical orientation culling along x
                // happens through isTicCellHidden inside ShowTicBlock.
                if (tileCells_rects[i].yMax > 0)
                {
                    if (tileCells_rects[i].yMin < tilesPanel_rect.height)
                    {
                        ShowTicBlock(tileCells_rects[i], displayedTicCells[i]);
                    }
                }
            }
        }

        GUI.EndGroup();
        //поиск коллекция 
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            // The search controls are disabled while the edit-wall-layout window is shown.
            GUIState enableFromDisable_02 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);

            // The field is drawn as a button that shows a translated placeholder while the string
            // is empty. A tap hands control to Palette_SearchCollectionByNameField_Click.
            if (links.guiManagerGeneral.ShowButton(searchFieldBackground_rect, (Texture2D)null, searchCollectionString == string.Empty ? Translator.GetString("Введите название коллекции") + "..." : searchCollectionString, styles.textField_02, "919191", 22, TextAnchor.MiddleLeft, false, (new Rect(0, 0, searchFieldBackground_rect.width, searchFieldBackground_rect.height)), new Rect(20 * links.guiManager.ratio, 0, searchFieldBackground_rect.width - 30 * links.guiManager.ratio - searchFieldIcon_rect.width, searchFieldBackground_rect.height), false, false))
            {//главное тект поля ввода -- ввели название коллекции
             //если коллекция существует - то мы её устанавливаем 
                Palette_SearchCollectionByNameField_Click();
            }
            //новое поле поиска коллекции в правой панели

            bool startedEditingSearchCollectionField = links.guiManagerGeneral.CheckTouchScreenKeyboard("searchCollectionByName_palette", ref searchCollectionString, false);
            // The text is trimmed every frame, so surrounding spaces never reach the comparisons
            // or the change check below.
            searchCollectionString = searchCollectionString.Trim();

            links.guiManagerGeneral.ShowButton(searchFieldIcon_rect, guitextures.searchCollectionIcon, (GUIStyle)null);

            links.guiManager.EnableGUI(enableFromDisable_02);

            // An empty string never runs a search. This also keeps the previous extra collections
            // in place after the field is cleared.
            if (searchCollectionString != string.Empty) //если что-то есть в поле ввода, то
            {
                // A search runs when CheckTouchScreenKeyboard returns true. It also runs while
                // this field owns the keyboard, at least 3 seconds have passed since the last
                // search, and the text has changed. This throttles searches during typing.
                if (startedEditingSearchCollectionField || ((links.guiManager.keyboard_01_mode == "searchCollectionByName_palette" && (Time.realtimeSinceStartup - lastTimeSearchCollection > 3f) && searchCollectionString != previousSearchCollectionString)))
                {
                    Collection choosedCollectionForChooseFromAll = null;
                    List<Collection> choosedCollectionForChooseFromAll_variants = new List<Collection>();
                    // Candidates are collections whose name contains the text, ignoring case, or
                    // whose index contains it as an exact-case substring.
                    foreach (Brand brand in links.parser.brands) //мы перебираем все бренды и коллекции, чтобы найти то что ввёл пользователь
                    {
                        foreach (Collection collection in brand.collections)
                        {
                            if (collection.collectionName.ToLower().Contains(searchCollectionString.ToLower()) || collection.collectionIndex.Contains(searchCollectionString))
                            {
                                //если мы нашли соответствие указанному в строке поиске, то
                                choosedCollectionForChooseFromAll_variants.Add(collection);//для дальнейшей обработки.
                            }
                        }
                    }

                    if (choosedCollectionForChooseFromAll_variants.Count > 0)
                    {
                        //ищем окончательную коллекцию
                        foreach (Collection choosedCollection in choosedCollectionForChooseFromAll_variants)
                        {
                            // An exact match on name (ignoring case) or on index wins over the
                            // substring matches.
                            if (choosedCollection.collectionName.ToLower() == searchCollectionString.ToLower() || choosedCollection.collectionIndex == searchCollectionString)
                            {
                                choosedCollectionForChooseFromAll = choosedCollection;
                                break;
                            }
                        }

                        if (choosedCollectionForChooseFromAll == null)
                        {//берём первую попавшуюся
                            // Without an exact match, the first candidate in brand and collection
                            // order is used.
                            choosedCollectionForChooseFromAll = choosedCollectionForChooseFromAll_variants[0];
                        }

                        // The extra collections are replaced on every successful search, even when
                        // the chosen collection does not change.
                        links.parser.searchedExtraCollections.Clear();
                        //проверяем общее кол-во плиток - может выйти за пределы экрана, если плиток будет больше 50
                        int totalAmoundOfTics = 0;
                        // Cloned borders and decors are left out of the count, because they are
                        // variants of tiles that are already counted.
                        foreach (TileInCollection tic in choosedCollectionForChooseFromAll.tics)
                        {
                            if (!tic.ticIsClonedBorderOrDecor)
                            {//пропускаем клонированные декоры и границы
                                totalAmoundOfTics++;
                            }
                        }

                        // Every other candidate becomes an extra collection until the running
                        // total passes 50. The collection that crosses the limit is still added.
                        // For example, 30 + 25 = 55 adds the second collection and then stops.
                        foreach (Collection searchedCollection in choosedCollectionForChooseFromAll_variants)
                        {
                            //чтобы дублирований не возникло
                            if (searchedCollection != choosedCollectionForChooseFromAll)
                            {
                                links.parser.searchedExtraCollections.Add(searchedCollection);
                                //заодно и наращиваем кол-во плиток
                                foreach (TileInCollection tic in searchedCollection.tics)
                                {
                                    if (!tic.ticIsClonedBorderOrDecor)
                                    {//пропускаем клонированные декоры и границы
                                        totalAmoundOfTics++;
                                    }
                                }

                                if (totalAmoundOfTics > 50)
                                {
                                    break;
                                }
                            }
                        }

                        // The collection-change coroutine starts only for a different collection,
                        // so repeated searches for the current one just refresh the extra
                        // collections.
                        if (choosedCollectionForChooseFromAll != links.parser.selectedCollection)
                        {//если это не та коллекция, которая и так уже выбрана, то
                         //сменить выбранную коллекцию и перейти к выбору плитки
                            StartCoroutine(links.general.ChangeCollectionWrapper_Online(choosedCollectionForChooseFromAll, false, false, true));
                        }
                    }

                    // Recording the time and text drives both parts of the throttle condition
                    // above.
                    lastTimeSearchCollection = Time.realtimeSinceStartup;
                    previousSearchCollectionString = searchCollectionString;
                }
            }

            // When CheckTouchScreenKeyboard returns true the field is emptied, so the next typed
            // text counts as a change.
            if (startedEditingSearchCollectionField)
            {//очистка после того как пользователь нажал на кнопку done
                searchCollectionString = string.Empty;
                previousSearchCollectionString = string.Empty;
            }
        }


        //название текущей коллекции
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            GUIState disableFromEnable_03 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);
            // The horizontal button shows the translated prompt plus the current brand and
            // collection name, in bold, as its own text.
            if (links.guiManagerGeneral.ShowButton(rectChangeCollection_palette, (Texture2D)null, changeCollectionLabel, styles.changeCollectionButton_horizontal, "ffffff", 30, TextAnchor.MiddleCenter, false, new Rect(), new Rect(links.guiManagerGeneral.standartOffset_01, 0, rectChangeCollection_palette.width - links.guiManagerGeneral.standartOffset_01 * 2, 140 * links.guiManager.ratio), true, false))
            {//нажали на надпись о смене коллекции
                Palette_ChangeCollectionButton_Click();
            }
            links.guiManager.EnableGUI(disableFromEnable_03);
        }
        else
        {
            GUIState disableFromEnable_03 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);
            // The vertical button is drawn without text. The label is painted separately and
            // rotated below.
            if (links.guiManagerGeneral.ShowButton(rectChangeCollection_palette, (Texture2D)null, styles.changeCollectionButton_vertical))
            {//нажали на надпись о смене коллекции
                Palette_ChangeCollectionButton_Click();
            }
            links.guiManager.EnableGUI(disableFromEnable_03);

            //надпись надо повернуть

            if (links.guiManager.orientation == Orientation.Vertical)
            {
                // The matrix is saved so it can be restored exactly after the temporary half-unit
                // shift and rotation.
                Matrix4x4 oldMatrix = GUI.matrix;
                Matrix4x4 changedMatrix = GUI.matrix;
                Vector4 changedMatrixRow = changedMatrix.GetRow(0);
                // Adds 0.5 to the x and y translation parts of the GUI matrix, shifting the
                // rotated label by half a unit.
                changedMatrixRow.w += 0.5f;
                changedMatrix.SetRow(0, changedMatrixRow);
                changedMatrixRow = changedMatrix.GetRow(1);
                changedMatrixRow.w += 0.5f;
                changedMatrix.SetRow(1, changedMatrixRow);
                GUI.matrix = changedMatrix;
                // The pivot is the label's centre, moved 70*ratio left and down, to line up the
                // rotated text with the strip.
                Vector2 _rotateAroundPivot_pos = new Vector2(changeCollectionLabel_rect.xMin + changeCollectionLabel_rect.width / 2f - 70f * links.guiManager.ratio, changeCollectionLabel_rect.yMin + changeCollectionLabel_rect.height / 2f + 70f * links.guiManager.ratio);
                // Rotates -90 so the text reads bottom to top. The +90 rotation afterwards and the
                // matrix restore undo this before any other drawing.
                GUIUtility.RotateAroundPivot(-90, _rotateAroundPivot_pos);
                links.guiManagerGeneral.ShowButton(changeCollectionLabel_rect, changeCollectionLabel, GUIStyle.none, "ffffff", 30, TextAnchor.MiddleCenter);
                GUIUtility.RotateAroundPivot(90, _rotateAroundPivot_pos);
                GUI.matrix = oldMatrix;
            }
        }
        // Closes the palette_rect group. The nested tilesPanel group was already closed above, and
        // the groups must stay balanced.
        GUI.EndGroup();
        links.guiManager.EnableGUI(palette_areaGUIState);
    }

    /// <summary>
    /// Computes one tile block's layout and pinned state, stores its screen-space hit areas on the
    /// TicCell, and draws its icon, name, size and buttons unless the block is scrolled out of
    /// view.
    /// </summary>
    private void ShowTicBlock(Rect _ticBlock_rect, TicCell _ticCell)
    {
        //logic
        TileInCollection tic = _ticCell.tic;
        string ticName = tic.ticName;
        Vector2 tileSize = tic.ticSize;

        // A tile counts as pinned when brand name, collection name and ID all match a pinned cell.
        // This decides whether the unpin button is drawn.
        bool ticPinned = false;
        foreach (TicCell _ticCell_search in links.guiManager.ticCellsPalette_pinned)
        {
            if (_ticCell_search.tic.ticBrandName == _ticCell.tic.ticBrandName && _ticCell_search.tic.ticCollectionName == _ticCell.tic.ticCollectionName && _ticCell_search.tic.ticID == _ticCell.tic.ticID)
            {//закреплённая плитка
                ticPinned = true;
                break;
            }
        }

        Texture2D ticTexture = null;
        // The texture is picked by the tile's orientation only when a vertical texture exists. Any
        // other case falls back to the parser's default tile texture.
        if (tic.ticTexture_vertical)
        {
            if (tic.ticOrientation == LayoutOrientation.Vertical)
            {
                ticTexture = tic.ticTexture_vertical;
            }
            else if (tic.ticOrientation == LayoutOrientation.Horizontal)
            {
                ticTexture = tic.ticTexture_horizontal;
            }
            else
            {
                ticTexture = links.parser.tileTextureDefault;
            }
        }
        else
        {
            ticTexture = links.parser.tileTextureDefault;
        }

        Rect icon_rect = new Rect(_ticBlock_rect.xMin, _ticBlock_rect.yMin, _ticBlock_rect.width, 205 * links.guiManager.ratio);
        // GetRealIconRect gives the rectangle the texture actually fills inside the icon area. The
        // rotate and pin buttons are anchored to its corners, not to the full block.
        Rect icon_realRect = GetRealIconRect(icon_rect, ticTexture);

        float viewRoomOnPaletteButtonButton_size = 58 * links.guiManager.ratio;

        Rect rotate_rect = new Rect(icon_realRect.xMax - viewRoomOnPaletteButtonButton_size, icon_realRect.yMin, viewRoomOnPaletteButtonButton_size, viewRoomOnPaletteButtonButton_size);

        Rect pin_rect = new Rect(icon_realRect.xMin, icon_realRect.yMax - viewRoomOnPaletteButtonButton_size, viewRoomOnPaletteButtonButton_size, viewRoomOnPaletteButtonButton_size);


        //собственно названия и размер плитки
        Rect name_rect = new Rect(_ticBlock_rect.xMin, icon_rect.yMax + links.guiManagerGeneral.standartOffset_01, _ticBlock_rect.width, 90 * links.guiManager.ratio);
        Rect size_rect = new Rect(_ticBlock_rect.xMin, name_rect.yMax, _ticBlock_rect.width, 25 * links.guiManager.ratio);

        // GUI groups make block coordinates local, so the palette and tiles-panel offsets are
        // added back to get screen coordinates for hit-testing outside this GUI pass.
        _ticCell.ticCellRect = new Rect(palette_rect.xMin + tilesPanel_rect.xMin + _ticBlock_rect.xMin, palette_rect.yMin + tilesPanel_rect.yMin + _ticBlock_rect.yMin, icon_rect.width, _ticBlock_rect.height);
        _ticCell.ticCellNameRect = new Rect(palette_rect.xMin + tilesPanel_rect.xMin + name_rect.xMin, palette_rect.yMin + tilesPanel_rect.yMin + name_rect.yMin, name_rect.width, size_rect.yMax - name_rect.yMin);

        // The stored rectangles are clipped to the palette bounds along the scroll axis, so a
        // partly scrolled block cannot catch touches outside the palette.
        if (links.guiManager.orientation == Orientation.Vertical)
        {
            _ticCell.ticCellRect.xMin = Mathf.Clamp(_ticCell.ticCellRect.xMin, palette_rect.xMin, palette_rect.xMax);
            _ticCell.ticCellRect.xMax = Mathf.Clamp(_ticCell.ticCellRect.xMax, palette_rect.xMin, palette_rect.xMax);
            _ticCell.ticCellNameRect.xMin = Mathf.Clamp(_ticCell.ticCellNameRect.xMin, palette_rect.xMin, palette_rect.xMax);
            _ticCell.ticCellNameRect.xMax = Mathf.Clamp(_ticCell.ticCellNameRect.xMax, palette_rect.xMin, palette_rect.xMax);
        }
        else if (links.guiManager.orientation == Orientation.Horizontal)
        {
            _ticCell.ticCellRect.yMin = Mathf.Clamp(_ticCell.ticCellRect.yMin, palette_rect.yMin, palette_rect.yMax);
            _ticCell.ticCellRect.yMax = Mathf.Clamp(_ticCell.ticCellRect.yMax, palette_rect.yMin, palette_rect.yMax);
            _ticCell.ticCellNameRect.yMin = Mathf.Clamp(_ticCell.ticCellNameRect.yMin, palette_rect.yMin, palette_rect.yMax);
            _ticCell.ticCellNameRect.yMax = Mathf.Clamp(_ticCell.ticCellNameRect.yMax, palette_rect.yMin, palette_rect.yMax);
        }

        // The rotate rectangle is stored in local group coordinates, unlike the two rectangles
        // above.
        _ticCell.ticCellRotateRect = new Rect(rotate_rect.xMin, rotate_rect.yMin, rotate_rect.width, rotate_rect.height);

        // A block counts as hidden when its clipped rectangle falls before the tiles panel start
        // (plus a 25*ratio or 15*ratio margin) or past the palette end.
        _ticCell.isTicCellHidden = false;
        if (links.guiManager.orientation == Orientation.Vertical)
        {
            if (_ticCell.ticCellRect.xMax < tilesPanel_rect.xMin + 25 * links.guiManager.ratio || _ticCell.ticCellRect.xMin > palette_rect.xMax - +5)
            {
                _ticCell.isTicCellHidden = true;
            }
        }
        else if (links.guiManager.orientation == Orientation.Horizontal)
        {
            if (_ticCell.ticCellRect.yMax < tilesPanel_rect.yMin + 15 * links.guiManager.ratio || _ticCell.ticCellRect.yMin > palette_rect.yMax - +5)
            {
                _ticCell.isTicCellHidden = true;
            }
        }
        // Hidden cells are still added to ticCellsPalette_all, so their flag is available to
        // whatever reads that list.
        links.guiManager.ticCellsPalette_all.Add(_ticCell);

        if (_ticCell.isTicCellHidden)
        {
            return;
        }

        string size_str = string.Empty;
        int size_fontSize = 24;
        // ImperialFractal measurements get a smaller 16 font, down from 24.
        if (General.measurementSystem == MeasurementSystem.ImperialFractal)
        {//у дюймовых систем размер шрифта другой
            size_fontSize = 16;
        }

        // Size text is formatted only on Repaint events. On other events size_str stays empty,
        // which is harmless because labels are drawn only on Repaint.
        if (Event.current.type == EventType.Repaint)
        {
            //рисуем размер плитки
            float sizeX = tileSize.x / links.parser.sizeScale;
            // The model size is divided by sizeScale and then passed to the mm-to-inch conversion.
            float sizeY = tileSize.y / links.parser.sizeScale;

            sizeX = UnitsManager.GetLength_from_mm(sizeX, Units.inch);
            sizeY = UnitsManager.GetLength_from_mm(sizeY, Units.inch);

            string _wLabel = UnitsManager.GetStringFromFloat(sizeX, 0, 1, 32);
            string _hLabel = UnitsManager.GetStringFromFloat(sizeY, 0, 1, 32);

            size_str = _wLabel + "x" + _hLabel;
        }


        if (Event.current.type == EventType.Repaint)
        {
            //рисуем иконку плитки
            if (GUI.enabled && links.cameraManager.cameraRotateDirection == Vector2.zero)
            {
                GUI.DrawTexture(new Rect(icon_realRect.xMin - 2, icon_realRect.yMin - 2, icon_realRect.width + 4, icon_realRect.height + 4), guitextures.underline_blue_02, ScaleMode.StretchToFill);
            }
            GUI.DrawTexture(icon_rect, ticTexture, ScaleMode.ScaleToFit, false);

            // Name and size labels are not drawn while the editor is in the EditRoomSizes state.
            if (links.general.currentState != SanvizState.EditRoomSizes)
            {//названия плитки
                links.guiManagerGeneral.ShowLabel(name_rect, ticName, null, null, "434343", 24, TextAnchor.UpperCenter, true);
                links.guiManagerGeneral.ShowLabel(size_rect, size_str, "434343", size_fontSize, TextAnchor.MiddleCenter);
            }
        }


        // Only borders and decors get a rotate button.
        if (_ticCell.tic.ticType == TicType.Border || _ticCell.tic.ticType == TicType.Decor)
        {//кнопка поворачивает бордюры и декоры
            if (links.guiManagerGeneral.ShowButton(rotate_rect, guitextures.rotateTic_buttonIcon, styles.standartButton_03))
            {
                links.guiManagerGeneral.TicBlock_RotateButton_Click(_ticCell, tic);
            }

        }

        if (ticPinned)
        {//если плитка была закреплена, то кнопка её открепит
            // This button appears only on pinned tiles and calls PinTicInPalette, which the
            // adjacent comment describes as unpinning.
            if (links.guiManagerGeneral.ShowButton(pin_rect, guitextures.pinTic_buttonIcon, styles.standartButton_03))
            {
                links.guiManager.PinTicInPalette(_ticCell);
            }
        }
        Rect tile_rotate_tooltipIcon_rect = new Rect(rotate_rect.xMin, rotate_rect.yMin, rotate_rect.width, rotate_rect.height);
        // A rotate tooltip is registered for every visible block on each pass, whatever the tile
        // type, with its active flag taken from GUI.enabled.
        links.guiManager.tooltips.Add(new Tooltip("tileIconRotate", Translator.GetString("Смена ориентации бордюра"), tile_rotate_tooltipIcon_rect, GUI.enabled, false));

    }

    /// <summary>
    /// Новое меню работы с раскладкой
    /// </summary>
    private void ShowLayoutRightPanel_Mobile()
    {
        // Stacks the right-panel buttons vertically, each rightPanel_button_height tall with a
        // standartOffset_03 gap, and places the room-mode button to the left of the first one.
        float X = rightPanel_rect.xMin;
        float Width = rightPanel_rect.width;
        float Height = rightPanel_button_height;

        // Fill actions need a selected tile that is not a border of any kind.
        bool tileChoosed = (links.layouter.selectedTile != null && links.layouter.selectedTile.tileType != TileType.VerticalBorder && links.layouter.selectedTile.tileType != TileType.HorizontalBorder && !links.layouter.selectedTile.isOneBorder);
        // The all-walls fill also needs a selected wall that is not the floor and whose tile root
        // is not rotated.
        bool wallChoosed = (links.layouter.selectedWall != null && !links.layouter.selectedWall.tilesRootRotated && !links.layouter.selectedWall.isFloor);

        changeRoomButton_rect = new Rect(X, rightPanel_rect.yMin, Width, Height);
        editRoomSizesButton_rect = new Rect(X, changeRoomButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);
        placeRoomItemsButton_rect = new Rect(X, editRoomSizesButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);

        Rect fillColumnButton_rect = new Rect(X, placeRoomItemsButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);
        Rect fillRowButton_rect = new Rect(X, fillColumnButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);
        Rect fillRowAllWallButton_rect = new Rect(X, fillRowButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);
        fullBudgetButton_rect = new Rect(X, fillRowAllWallButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);
        sendDesignProjectButton_rect = new Rect(X, fullBudgetButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, Width, Height);


        // 250*ratio wide, placed left of the change-room button with a standartOffset_01 gap.
        changeRoomModeButton_rect = new Rect(changeRoomButton_rect.xMin - 250 * links.guiManager.ratio - links.guiManagerGeneral.standartOffset_01, changeRoomButton_rect.yMin, 250 * links.guiManager.ratio, Height);
        // Greys out the whole panel while a dialog other than the edit-wall-layout window is open.
        // Restored by the last line of the method.
        GUIState enableFromDisable_01 = links.guiManager.DisableGUI(anyDialogOpened && !links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);


        GUIState disableFromEnable_01 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);
        // The label names the other mode: in Kitchen mode it offers the bathroom, otherwise the
        // kitchen backsplash. A tap switches to that mode.
        if (links.guiManagerGeneral.ShowButton(changeRoomModeButton_rect, (links.roomCreator.roomMode == RoomMode.Kitchen) ? Translator.GetString("Ванная") : Translator.GetString("Кухонный\nфартук"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            RightPanel_ChangeRoomModeButton_Click(links.roomCreator.roomMode == RoomMode.Kitchen ? RoomMode.Bathroom : RoomMode.Kitchen);
        }
        if (links.guiManagerGeneral.ShowButton(changeRoomButton_rect, guitextures.changeRoom_buttonIcon, styles.standartButton_01))
        {
            RightPanel_ChangeRoomButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton(editRoomSizesButton_rect, guitextures.editRoomSizes_buttonIcon, styles.standartButton_01))
        {
            RightPanel_EditRoomSizesButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton(placeRoomItemsButton_rect, guitextures.placeRoomItems_buttonIcon, styles.standartButton_01))
        {
            RightPanel_PlaceRoomItemsButton_Click();
        }
        links.guiManager.EnableGUI(disableFromEnable_01);

        // The column and row fill buttons are disabled until a tile is chosen.
        GUIState disableFromEnable_02 = links.guiManager.DisableGUI(tileChoosed == false, links.guiManager.fadeColor_02);
        if (links.guiManagerGeneral.ShowButton(fillColumnButton_rect, guitextures.fillColumn_buttonIcon, styles.standartButton_01))
        {
            RightPanel_FillColumnButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton(fillRowButton_rect, guitextures.fillRow_buttonIcon, styles.standartButton_01))
        {
            RightPanel_FillRowButton_Click();
        }

        // Nested inside the tile check, so the all-walls fill is enabled only when a suitable tile
        // and a suitable wall are both selected.
        GUIState disableFromEnable_03 = links.guiManager.DisableGUI(wallChoosed == false, links.guiManager.fadeColor_02);
        if (links.guiManagerGeneral.ShowButton(fillRowAllWallButton_rect, guitextures.fillRowAllWalls_buttonIcon, styles.standartButton_01))
        {
            RightPanel_FillRowAllWallsButton_Click();
        }
        // States are restored in reverse order of the DisableGUI calls so each layer returns to
        // the state it found.
        links.guiManager.EnableGUI(disableFromEnable_03);
        links.guiManager.EnableGUI(disableFromEnable_02);


        // The budget and send-project buttons are not drawn at all while the edit-wall-layout
        // window is shown.
        if (!links.guiManager.onShowEditWallLayoutWindow)
        {
            GUIState disableFromEnable_06 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);
            //бюджет раскладки
            if (links.guiManagerGeneral.ShowButton(fullBudgetButton_rect, guitextures.budget_buttonIcon, styles.standartButton_01))
            {
                RightPanel_FullBudgetButton_Click();
            }

            //отправка проекта
            if (links.guiManagerGeneral.ShowButton(sendDesignProjectButton_rect, guitextures.sendDesignProjectToMail_buttonIcon, styles.standartButton_01))
            {
                RightPanel_SendDesignProjectButton_Click();
            }
            links.guiManager.EnableGUI(disableFromEnable_06);
        }
        // Restores the state captured before any right-panel button was drawn.
        links.guiManager.EnableGUI(enableFromDisable_01);
    }
}
