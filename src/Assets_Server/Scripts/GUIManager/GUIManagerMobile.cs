/*
 * Draws the mobile immediate-mode GUI pieces of the GUI manager: the tile context menu, the
 * step-by-step learn tips and the on-screen keyboard, plus helpers for screen changes, style
 * scaling and rect arithmetic. Sizes are written in reference units multiplied by
 * links.guiManager.ratio. The drawing methods use GUI.BeginGroup and GUI.Box and so must run
 * inside an OnGUI pass. They share state through links.guiManager (disabled rows, row rects, the
 * current learn tip and its rect, keyboard text). SaveDefaultFontSizes(true) must run before
 * SetFontSizesInStyles, because the second reads the saved start lists by the same index as
 * listStyles. SetScreen reacts to an orientation change by releasing render textures and
 * recomputing the camera area after a five-frame wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GUIManagerMobile : MonoBehaviour {

    /// <summary>
    /// Runs in two passes over GUIManager.contextMenuTile.rows. The first pass collects the rows to
    /// hide for the tile held in links.guiManager.tileContextMenu and the current GUI mode. The
    /// second pass stacks only the remaining rows in a window centred on screen. A click on a row
    /// goes to ContextMenuTile_ItemButton_Click.
    /// </summary>
    private void ShowContextMenuForTile()
    {
        Tile _tileTemp = links.guiManager.tileContextMenu;

        // The disabled set is rebuilt on every GUI pass, so it always matches the current tile and
        // mode rather than the tile a previous call saw.
        links.guiManager.disabledContextMenuRows.Clear();

        foreach (ContextMenuRow _itemRow in GUIManager.contextMenuTile.rows)
        {
            // Rotate and delete need a real tile. They are hidden when no tile is targeted or when
            // its tic is marked as a dummy.
            if (_itemRow.entry == ContextMenuEntry.RotateTile || _itemRow.entry == ContextMenuEntry.DeleteTile)
            {
                if (_tileTemp == null || _tileTemp.tic.ticIsDummy)
                {
                    DisableRowInContextMenuForTile(_itemRow);
                }

            }

            // Hides the wall-layout entry while that window is already open, so it cannot be
            // opened twice.
            if(_itemRow.entry == ContextMenuEntry.EditWallLayout && links.guiManager.onShowEditWallLayoutWindow)
            {
                DisableRowInContextMenuForTile(_itemRow);
            }//if(_itemRow.entry == ContextMenuEntry.EditWallLayout && links.guiManager.onShowEditWallLayoutWindow)

            // The row and column fill entries are hidden unconditionally here. Because of that,
            // the later fill check only decides whether FillWall is shown.
            if (_itemRow.entry == ContextMenuEntry.FillRow || _itemRow.entry == ContextMenuEntry.FillRowAllWalls || _itemRow.entry == ContextMenuEntry.FillColumn)
            {
                DisableRowInContextMenuForTile(_itemRow);
            }

            // The learn-tip mobile mode hides layout editing, intervals and layout turning,
            // whatever tile is targeted.
            if (links.guiManager.guiMode == GUIMode.Mobile_Learntip)
            {
                if (_itemRow.entry == ContextMenuEntry.EditWallLayout || _itemRow.entry == ContextMenuEntry.SetIntervals || _itemRow.entry == ContextMenuEntry.TurnLayoutOrientation)
                {
                    DisableRowInContextMenuForTile(_itemRow);
                }
            }

            // Fill is hidden for no tile, for horizontal or vertical borders, for one-border
            // tiles, for dummy tics, and for a tile whose panno holds at least one tile. A null
            // panno does not hide the entry.
            if (_itemRow.entry == ContextMenuEntry.FillRow || _itemRow.entry == ContextMenuEntry.FillRowAllWalls || _itemRow.entry == ContextMenuEntry.FillColumn || _itemRow.entry == ContextMenuEntry.FillWall)
            {
                if (_tileTemp == null || _tileTemp.tileType == TileType.HorizontalBorder || _tileTemp.tileType == TileType.VerticalBorder || _tileTemp.isOneBorder || _tileTemp.tic.ticIsDummy || (_tileTemp.panno != null && _tileTemp.panno.pannoTiles.Count > 0))
                {
                    DisableRowInContextMenuForTile(_itemRow);
                }
            }
        }

        // Every disabled entry comes from rows and DisableRowInContextMenuForTile never adds a
        // duplicate, so this is the exact number of visible rows. Example: 9 rows with 3 disabled
        // gives 6.
        int _allowsCount = GUIManager.contextMenuTile.rows.Length - links.guiManager.disabledContextMenuRows.Count;

        // After the loop this list holds one screen-space rect per entry in rows, in the same
        // order, including disabled entries.
        links.guiManager.contextMenuRects.Clear();

        float _itemRowHeight = 140 * links.guiManager.ratio;
        // The window height is n rows plus n-1 gaps. Example with ratio 1 and 6 visible rows:
        // 6*140 plus 5 times standartOffset_03.
        float _windowHeight = _allowsCount * _itemRowHeight + (_allowsCount - 1) * links.guiManagerGeneral.standartOffset_03;

        float _itemRowWidth = 680 * links.guiManager.ratio;

        // The window is centred on both axes, using the row width and the summed height.
        Rect _window = new Rect(Screen.width / 2f - _itemRowWidth / 2, Screen.height / 2f - _windowHeight / 2, _itemRowWidth, _windowHeight);

        GUI.BeginGroup(_window , string.Empty);

        // The start height of zero is replaced with the row height at the top of each iteration.
        // Coordinates here are local to the group.
        Rect _itemRowRect = new Rect(0, 0, _window.width, 0);

        for (int i = 0; i < GUIManager.contextMenuTile.rows.Length; i++)
        {
            // The icon is chosen by the row's index in rows, not by its visible position. An icons
            // array shorter than rows gives null icons for the later rows.
            int _row = i;
            ContextMenuRow _contextMenuTile = GUIManager.contextMenuTile.rows[i];
            _itemRowRect = new Rect(_itemRowRect.xMin, _itemRowRect.yMin, _itemRowRect.width, _itemRowHeight);

            // The group origin is added to give absolute screen coordinates. Disabled rows do not
            // advance the position, so a disabled row's rect matches the rect of the next shown
            // row.
            links.guiManager.contextMenuRects.Add(new Rect(_window.xMin + _itemRowRect.xMin, _window.yMin + _itemRowRect.yMin, _itemRowRect.width, _itemRowRect.height));

            if (!links.guiManager.disabledContextMenuRows.Contains(_contextMenuTile))
            {
                string str = _contextMenuTile.text;

                // The delete label depends on links.layouter.selectedTile, not on tileContextMenu.
                // It uses a border-specific string for horizontal and vertical border tiles and a
                // tile string otherwise.
                if (_contextMenuTile.entry == ContextMenuEntry.DeleteTile && links.layouter.selectedTile != null)
                {
                    if (links.layouter.selectedTile.tileType == TileType.HorizontalBorder || links.layouter.selectedTile.tileType == TileType.VerticalBorder)
                    {
                        str = Translator.GetString("Удалить бордюр");
                    }
                    else
                    {
                        str = Translator.GetString("Удалить плитку");
                    }

                }

                // The icon area is a square of row height at the left edge. The text area starts
                // after it plus standartOffset_02 and is 72 reference units narrower than the row.
                if (links.guiManagerGeneral.ShowButton(_itemRowRect, guitextures.contextMenuIcons.Length > _row ? guitextures.contextMenuIcons[_row] : null, str,  styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleLeft, new Rect(0, 0 , _itemRowHeight, _itemRowHeight), new Rect(_itemRowHeight + links.guiManagerGeneral.standartOffset_02, 0, _itemRowRect.width- 72*links.guiManager.ratio, _itemRowHeight), false))
                {
                    ContextMenuTile_ItemButton_Click(_contextMenuTile);
                }

                // The position advances only after a shown row, so visible rows stack with a
                // standartOffset_03 gap and no holes where disabled rows would be.
                _itemRowRect = new Rect(_itemRowRect.xMin, _itemRowRect.yMax + links.guiManagerGeneral.standartOffset_03, _itemRowRect.width, _itemRowRect.height);
            }
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Adds a row at most once, which keeps the visible-row count in ShowContextMenuForTile correct
    /// when several rules hide the same row.
    /// </summary>
    void DisableRowInContextMenuForTile(ContextMenuRow _row)
    {
        if(!links.guiManager.disabledContextMenuRows.Contains(_row))
        {
            links.guiManager.disabledContextMenuRows.Add(_row);
        }
    }

    /// <summary>
    /// Draws the tip for links.guiManager.currentLearntip. Each step picks its text, width, height
    /// and style, and the box is anchored next to the control it describes. The method also
    /// publishes the box rect and handles two buttons: one turns tips off, the other is the whole
    /// box and advances to the next step.
    /// </summary>
    private void ShowLearnTips()
    {
        Learntip _learntip = links.guiManager.currentLearntip;

        // With no tip active, nothing is drawn and rectCurrentLearntip keeps its previous value.
        if (_learntip == Learntip.None)
        {
            return;
        }

        // A 1x1 placeholder is stored first. The final rect is stored only after the layout has
        // been computed.
        links.guiManager.rectCurrentLearntip = new Rect(0,0,1,1);

        GUIStyle _styleLearntip = styles.learnTip_03;

        float _widthLearnTip = 1200 * links.guiManager.ratio;
        float _heightLearnTip = 150 * links.guiManager.ratio;

        // The text stays empty for steps not listed below, and for CreateDesignProject in modes
        // other than the two mobile ones.
        string _str = string.Empty;

        // The text is the translated step word, a fixed step number, then the translated
        // instruction. FirstMoveTile (step 0) and MoveTile (step 5) share the same instruction.
        if (_learntip == Learntip.FirstMoveTile)
        {
            _str = Translator.GetString("Шаг") + " 0. " + Translator.GetString("Перенесите плитку из палитры на стену");
        }

        if (_learntip == Learntip.ChangeRoom)
        {
            _str = Translator.GetString("Шаг") + " 1. " + Translator.GetString("Выберите вашу планировку");
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            _str = Translator.GetString("Шаг") + " 2. " + Translator.GetString("Задайте размеры комнаты");
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            _str = Translator.GetString("Шаг") + " 3. " + Translator.GetString("Расставьте сантехнику");
        }

        if (_learntip == Learntip.ChangeCollection)
        {
            _str = Translator.GetString("Шаг") + " 4. " + Translator.GetString("Выберите коллекцию плитки");
        }

        if (_learntip == Learntip.MoveTile)
        {
            _str = Translator.GetString("Шаг") + " 5. " + Translator.GetString("Перенесите плитку из палитры на стену");
        }

        if (_learntip == Learntip.ContextMenu)
        {
            _str = Translator.GetString("Шаг") + " 6. " + Translator.GetString("Вызовите контекстное меню,\nудерживая палец на плитке");
        }

        if (_learntip == Learntip.CreateDesignProject)
        {
            if (links.guiManager.guiMode == GUIMode.Mobile)
            {
                _str = Translator.GetString("Шаг") + " 7. " + Translator.GetString("Вышлите дизайн-проект на свой e-mail");
            }
            else if (links.guiManager.guiMode == GUIMode.Mobile_Learntip)

            {
                _str = Translator.GetString("Шаг") + " 7. " + Translator.GetString("Сохраните или распечатайте\nсозданный дизайн-проект");
            }
        }

        // These widths override the 1200 default for each listed step. Example at ratio 0.5:
        // ChangeRoom is 425 wide.
        if (_learntip == Learntip.FirstMoveTile)
        {
            _widthLearnTip = 1050 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.ChangeRoom)
        {
            _widthLearnTip = 850 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            _widthLearnTip = 850 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            _widthLearnTip = 850 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.ChangeCollection)
        {
            _widthLearnTip = 830 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.MoveTile)
        {
            _widthLearnTip = 1050 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.ContextMenu)
        {
            _widthLearnTip = 1050 * links.guiManager.ratio;
        }

        if (_learntip == Learntip.CreateDesignProject)
        {
            _widthLearnTip = 1000 * links.guiManager.ratio;
        }

        // Heights depend on orientation for some steps. Horizontal FirstMoveTile and MoveTile use
        // 290 instead of 150. ContextMenu uses 250 or 350.
        if (_learntip == Learntip.FirstMoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _heightLearnTip = 150 * links.guiManager.ratio;
            }
            else
            {
                _heightLearnTip = 290 * links.guiManager.ratio;
            }
        }

        if (_learntip == Learntip.ChangeRoom)
        {
            _heightLearnTip = 150f * links.guiManager.ratio;
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            _heightLearnTip = 150f * links.guiManager.ratio;
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            _heightLearnTip = 150f * links.guiManager.ratio;
        }

        if (_learntip == Learntip.ChangeCollection)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _heightLearnTip = 250 * links.guiManager.ratio;
            }
            else
            {
                _heightLearnTip = 150 * links.guiManager.ratio;
            }
        }

        if (_learntip == Learntip.MoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _heightLearnTip = 150 * links.guiManager.ratio;
            }
            else
            {
                _heightLearnTip = 290 * links.guiManager.ratio;
            }
        }

        if (_learntip == Learntip.ContextMenu)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _heightLearnTip = 250 * links.guiManager.ratio;
            }
            else
            {
                _heightLearnTip = 350 * links.guiManager.ratio;
            }
        }

        if (_learntip == Learntip.CreateDesignProject)
        {
            if (links.guiManager.guiMode == GUIMode.Mobile)
            {
                _heightLearnTip = 150 * links.guiManager.ratio;
            }
            else if (links.guiManager.guiMode == GUIMode.Mobile_Learntip)
            {
                _heightLearnTip = 220f * links.guiManager.ratio;
            }
        }

        // The style defaults to learnTip_03. The move-tile steps and ChangeCollection switch
        // styles with orientation.
        if (_learntip == Learntip.FirstMoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _styleLearntip = styles.learnTip_04;
            }
            else
            {
                _styleLearntip = styles.learnTip_01;
            }
        }

        if (_learntip == Learntip.ChangeRoom)
        {
            _styleLearntip = styles.learnTip_03;
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            _styleLearntip = styles.learnTip_03;
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            _styleLearntip = styles.learnTip_03;
        }

        if (_learntip == Learntip.ChangeCollection)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _styleLearntip = styles.learnTip_05;
            }
            else
            {
                _styleLearntip = styles.learnTip_04;
            }
        }

        if (_learntip == Learntip.MoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _styleLearntip = styles.learnTip_04;
            }
            else
            {
                _styleLearntip = styles.learnTip_01;
            }
        }

        if (_learntip == Learntip.ContextMenu)
        {
            _styleLearntip = styles.learnTip_01;
        }

        if (_learntip == Learntip.CreateDesignProject)
        {
            _styleLearntip = styles.learnTip_03;
        }

        // The arrow rect is computed on every call, because the move-tile tips are positioned from
        // it. Vertical orientation gives a tall 80x410 arrow starting 200 units above the palette
        // top. Horizontal gives a wide 410x80 arrow near the palette's right edge.
        if (links.guiManager.orientation == Orientation.Vertical)
        {
            helpArrowMoveTic_rect = new Rect(palette_rect.xMin + 200 * links.guiManager.ratio, palette_rect.yMin - 200 * links.guiManager.ratio, 80 * links.guiManager.ratio, 410 * links.guiManager.ratio);
        }
        else
        {
            helpArrowMoveTic_rect = new Rect(palette_rect.xMax - 260 * links.guiManager.ratio, palette_rect.yMin + 220 * links.guiManager.ratio, 410 * links.guiManager.ratio, 80 * links.guiManager.ratio);
        }

        // The tip starts at the origin. A step or mode not matched below stays at (0,0), for
        // example CreateDesignProject in horizontal PC mode.
        Rect _rectLearnTip = new Rect(0, 0, _widthLearnTip, _heightLearnTip);
        Rect _rectButtonClose = new Rect(0, 0, 345 * links.guiManager.ratio, 54 * links.guiManager.ratio);

        // The move-tile tips start 20 units right of the arrow. In vertical orientation they begin
        // at the arrow's vertical middle; in horizontal orientation, below the arrow.
        if (_learntip == Learntip.FirstMoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(helpArrowMoveTic_rect.xMin + 20 * links.guiManager.ratio, helpArrowMoveTic_rect.yMin + helpArrowMoveTic_rect.height / 2, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(helpArrowMoveTic_rect.xMin + 20 * links.guiManager.ratio, helpArrowMoveTic_rect.yMax, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        // The tip is placed directly left of its button with the top edges aligned. Both
        // orientation branches compute the same rect.
        if (_learntip == Learntip.ChangeRoom)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(changeRoomModeButton_rect.xMin - _rectLearnTip.width, changeRoomModeButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(changeRoomModeButton_rect.xMin - _rectLearnTip.width, changeRoomModeButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(editRoomSizesButton_rect.xMin - _rectLearnTip.width, editRoomSizesButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(editRoomSizesButton_rect.xMin - _rectLearnTip.width, editRoomSizesButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(placeRoomItemsButton_rect.xMin - _rectLearnTip.width, placeRoomItemsButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(placeRoomItemsButton_rect.xMin - _rectLearnTip.width, placeRoomItemsButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        // rectChangeCollection_palette is relative to the palette, so palette_rect.yMin is added.
        // The vertical tip sits above it with a standartOffset_02 gap; the horizontal tip sits to
        // its right.
        if (_learntip == Learntip.ChangeCollection)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(rectChangeCollection_palette.xMin, palette_rect.yMin + rectChangeCollection_palette.yMin - _rectLearnTip.height - links.guiManagerGeneral.standartOffset_02, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(rectChangeCollection_palette.xMax, palette_rect.yMin + rectChangeCollection_palette.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        if (_learntip == Learntip.MoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(helpArrowMoveTic_rect.xMin + 20 * links.guiManager.ratio, helpArrowMoveTic_rect.yMin + helpArrowMoveTic_rect.height / 2, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(helpArrowMoveTic_rect.xMin + 20 * links.guiManager.ratio, helpArrowMoveTic_rect.yMax, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        // The tip is centred horizontally, and its bottom edge is one tip height above the screen
        // bottom. Example with a 250-high tip on a 1920 screen: y = 1420.
        if (_learntip == Learntip.ContextMenu)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(Screen.width / 2 - _rectLearnTip.width / 2, Screen.height - _rectLearnTip.height * 2, _rectLearnTip.width, _rectLearnTip.height);
            }
            else
            {
                _rectLearnTip = new Rect(Screen.width / 2 - _rectLearnTip.width / 2, Screen.height - _rectLearnTip.height * 2, _rectLearnTip.width, _rectLearnTip.height);
            }
        }

        // In vertical orientation, and in horizontal Mobile mode, the tip sits left of the send
        // button. In horizontal learn-tip mode its bottom edge is pinned to the screen bottom
        // instead.
        if (_learntip == Learntip.CreateDesignProject)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectLearnTip = new Rect(sendDesignProjectButton_rect.xMin - _rectLearnTip.width, sendDesignProjectButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
            else if (links.guiManager.guiMode == GUIMode.Mobile_Learntip)
            {
                _rectLearnTip = new Rect(sendDesignProjectButton_rect.xMin - _rectLearnTip.width, Screen.height - _rectLearnTip.height, _rectLearnTip.width, _rectLearnTip.height);
            }
            else if (links.guiManager.guiMode == GUIMode.Mobile)
            {
                _rectLearnTip = new Rect(sendDesignProjectButton_rect.xMin - _rectLearnTip.width, sendDesignProjectButton_rect.yMin, _rectLearnTip.width, _rectLearnTip.height);
            }
            
        }

        // The close button's top is 70 units above the tip bottom. Its height is 54, so it ends 16
        // units above the bottom. Example at ratio 1 with a tip at y=100 and height 150: the
        // button spans y 180 to 234 and the tip ends at 250.
        float _offset = 70 * links.guiManager.ratio;

        if (_learntip == Learntip.FirstMoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                // The vertical move-tile tips indent the button a fixed 120 units. Most other
                // steps use the style's left padding.
                _rectButtonClose = new Rect(_rectLearnTip.xMin + 120 * links.guiManager.ratio, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
            else
            {
                _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
        }

        if (_learntip == Learntip.ChangeRoom)
        {
            _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
        }

        if (_learntip == Learntip.EditRoomSizes)
        {
            _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
        }

        if (_learntip == Learntip.PlaceRoomItems)
        {
            _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
        }

        if (_learntip == Learntip.ChangeCollection)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                // The vertical ChangeCollection button is raised a further 110 units, matching
                // that step's 250-high box.
                _rectButtonClose = new Rect(_rectLearnTip.xMin + 30 * links.guiManager.ratio, _rectLearnTip.yMax - 110 * links.guiManager.ratio - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
            else
            {
                _rectButtonClose = new Rect(_rectLearnTip.xMin + 140 * links.guiManager.ratio, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
        }

        if (_learntip == Learntip.MoveTile)
        {
            if (links.guiManager.orientation == Orientation.Vertical)
            {
                _rectButtonClose = new Rect(_rectLearnTip.xMin + 120 * links.guiManager.ratio, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
            else
            {
                _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
            }
        }

        if (_learntip == Learntip.ContextMenu)
        {
            _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
        }

        if (_learntip == Learntip.CreateDesignProject)
        {
            _rectButtonClose = new Rect(_rectLearnTip.xMin + _styleLearntip.padding.left, _rectLearnTip.yMax - _offset, _rectButtonClose.width, _rectButtonClose.height);
        }

        // A 1-pixel underline sits directly under the close button. It is drawn after the buttons,
        // so it appears on top.
        Rect _rectUnderline = new Rect(_rectButtonClose.xMin, _rectButtonClose.yMax, _rectButtonClose.width, 1);

        // The computed box rect is stored on links.guiManager so code outside this method can read
        // where the tip is.
        links.guiManager.rectCurrentLearntip = _rectLearnTip;

        float _labelHeight = 0;

        // Both the ContextMenu text and the learn-tip-mode CreateDesignProject text contain a line
        // break, so they get a two-line label height.
        if (_learntip == Learntip.ContextMenu || (links.guiManager.guiMode == GUIMode.Mobile_Learntip && _learntip == Learntip.CreateDesignProject) )
        {
            _labelHeight = 90 * links.guiManager.ratio;
        }
        else
        {
            _labelHeight = 45 * links.guiManager.ratio;
        }

        // The label is placed above the close button with a 15-unit gap. It runs from the button's
        // left edge to the tip's right edge.
        Rect _rectLabel = new Rect(_rectButtonClose.xMin, _rectButtonClose.yMin - _labelHeight - 15 * links.guiManager.ratio, _rectLearnTip.xMax - _rectButtonClose.xMin, _labelHeight);

        GUI.Box(_rectLearnTip, string.Empty, _styleLearntip);
        links.guiManagerGeneral.ShowLabel(_rectLabel, _str, (GUIStyle)null, (GUIStyle)null, "434343", 36, TextAnchor.UpperLeft, false);

        // The close button clears the current tip. In the learn-tip mobile, PC and Mobile modes it
        // also turns learn tips off through links.general.
        if (links.guiManagerGeneral.ShowButton(_rectButtonClose, Translator.GetString("Отключить подсказки"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.guiManager.ChangeCurrentLearntip(Learntip.None);

            if (links.guiManager.guiMode == GUIMode.Mobile_Learntip
                || links.guiManager.guiMode == GUIMode.PC
                || links.guiManager.guiMode == GUIMode.Mobile)
            {
                links.general.TurnLearntips(false);
            }
        }

        // The whole box acts as a button. Clicking it advances to the next step, and after
        // CreateDesignProject it clears the tip.
        if (links.guiManagerGeneral.ShowButton(_rectLearnTip))
        {
            if (links.guiManager.currentLearntip != Learntip.CreateDesignProject)
            {
                // This relies on the numeric order of Learntip. After PlaceRoomItems the value one
                // step ahead is skipped (value + 2); every other step moves by 1.
                links.guiManager.ChangeCurrentLearntip((Learntip)((int)links.guiManager.currentLearntip + (_learntip == Learntip.PlaceRoomItems ? 2 : 1)));
            }
            else
            {
                links.guiManager.ChangeCurrentLearntip(Learntip.None);
            }
        }

        GUI.DrawTexture(_rectUnderline, guitextures.underline_orange);

        // This reads currentLearntip again, so a click above that changed the step this pass also
        // decides whether the arrow is drawn.
        if (links.guiManager.currentLearntip == Learntip.MoveTile || links.guiManager.currentLearntip == Learntip.FirstMoveTile)
        {
            GUI.DrawTexture(helpArrowMoveTic_rect, links.guiManager.orientation == Orientation.Vertical ? guitextures.helpArrowMoveTic_vertical : guitextures.helpArrowMoveTic, ScaleMode.ScaleToFit, true);
        }
    }

    /// <summary>
    /// Draws a full-width panel anchored to the screen bottom, over a faded background. It holds an
    /// input line, a units label, Done and Cancel buttons and the key grid. The panel height is 500
    /// units for letters and 400 for numbers; any other keyboard type fills the whole screen
    /// height.
    /// </summary>
    void ShowVirtualKeyboard()
    {
        float _width = Screen.width;
        float _height = Screen.height;

        if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Letters)
        {
            _height = 500 * links.guiManager.ratio;
        }
        else if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Numbers)
        {
            _height = 400 * links.guiManager.ratio;
        }

        Rect _window = new Rect(Screen.width/2f - _width/2, Screen.height - _height, _width, _height);
        Rect _rectUnderline = new Rect(0, 0, _width, 3);
        // Coordinates from here on are local to the group. The 1100-wide field is centred in the
        // panel, 25 units from its top.
        Rect _rectField = new Rect(_width / 2 - 1100 * links.guiManager.ratio / 2, 25 * links.guiManager.ratio, 1100 * links.guiManager.ratio, 60 * links.guiManager.ratio);

        // The units label takes the width to the right of the field, less a standartOffset_02 gap
        // on each side.
        Rect _labelUnits = new Rect(_rectField.xMax + links.guiManagerGeneral.standartOffset_02, _rectField.yMin, _width - _rectField.xMax - links.guiManagerGeneral.standartOffset_02*2, _rectField.height);

        // OK is right-aligned with the field, and its bottom is 30 units above the panel bottom.
        // Cancel uses the same size and row, aligned with the field's left edge.
        Rect _rectButtonOK = new Rect(_rectField.xMax - 240 * links.guiManager.ratio, _height - 80 * links.guiManager.ratio - 30 * links.guiManager.ratio, 240 * links.guiManager.ratio, 80 * links.guiManager.ratio);
        Rect _rectButtonCancel = new Rect(_rectField.xMin, _rectButtonOK.yMin, _rectButtonOK.width, _rectButtonOK.height);

        links.guiManagerGeneral.DrawFadeBackground();
         
        links.guiManagerGeneral.DrawShadowForWindow(_window);

        GUI.BeginGroup(_window, string.Empty, styles.window);

        GUI.DrawTexture(new Rect(0, 0, _width, _height), guitextures.virtualKeyboard_background);
        GUI.DrawTexture(_rectUnderline, guitextures.underline);


        // Mobile mode edits the text through a Unity TextField. Learn-tip mode only shows the text
        // inside a button, so input there comes from the virtual keys. Other modes draw no field.
        if (links.guiManager.guiMode == GUIMode.Mobile)
        {
            links.guiManager.virtualKeyboard_text = GUI.TextField(_rectField, links.guiManager.virtualKeyboard_text, styles.virtualKeyboard_textField);
        }
        else if (links.guiManager.guiMode == GUIMode.Mobile_Learntip)
        {
            links.guiManagerGeneral.ShowButton(_rectField, null, links.guiManager.virtualKeyboard_text, styles.textField_02, "646464", 30, TextAnchor.MiddleLeft, false, new Rect(0, 0, _rectField.width, _rectField.height), new Rect(30 * links.guiManager.ratio, 0, _rectField.width - 30 * links.guiManager.ratio, _rectField.height), false, false);
        }

        links.guiManagerGeneral.ShowLabel(_labelUnits, links.guiManager.virtualKeyboard_units, "646464", 30, TextAnchor.MiddleLeft);

        if (links.guiManagerGeneral.ShowButton(_rectButtonOK, Translator.GetString("Готово"), styles.standartButton_04, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            // Done sets the done flag before closing. Cancel only closes, so callers can tell the
            // two apart by that flag.
            links.guiManager.SetVirtualKeyboardDone(true);
            links.guiManager.OpenCloseVirtualKeyboard(false);
        }

        if (links.guiManagerGeneral.ShowButton(_rectButtonCancel, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseVirtualKeyboard(false);
        }

        // The key grid starts 25 units below the field, in the panel's local coordinates.
        links.guiManagerGeneral.ShowVirtualKeys(_window, _rectField.yMax + 25 * links.guiManager.ratio);

        GUI.EndGroup();
    }

    /// <summary>
    /// Runs the general screen setup first and then rescales the saved styles. Scaling is skipped
    /// until SaveDefaultFontSizes has stored start sizes.
    /// </summary>
    void SetScreen()
    {
        links.guiManagerGeneral.SetScreen();

        if (startFontSizesForStyles.Count > 0)
        {
            SetFontSizesInStyles();
        }

        // oldOrientation is updated straight away, so one orientation change triggers the
        // coroutine and the release of render textures 0 and 1 only once.
        if(links.guiManager.orientation != links.guiManager.oldOrientation)
        {
            StartCoroutine(SetRectCameraForMainStateWithWaiting());

            links.guiManager.oldOrientation = links.guiManager.orientation;

            links.general.ReleaseRenderTextures(0);
            links.general.ReleaseRenderTextures(1);
        }


    }

    /// <summary>
    /// Rebuilds listStyles on every call, but captures start font sizes and paddings only when
    /// _updateSizes is true. Both start lists stay parallel to listStyles by index. A call with
    /// true after scaling would capture the already scaled values as start values.
    /// </summary>
    void SaveDefaultFontSizes(bool _updateSizes)
    {
        listStyles.Clear();

        listStyles.Add(styles.label_ul_48);
        listStyles.Add(styles.label_ml_40);
        listStyles.Add(styles.virtualKeyboard_textField);

        if (_updateSizes)
        {
            startFontSizesForStyles.Clear();
            startPaddingsForStyles.Clear();

            for (int i = 0; i < listStyles.Count; i++)
            {
                startFontSizesForStyles.Add(listStyles[i].fontSize);
            }

            for (int i = 0; i < listStyles.Count; i++)
            {
                // The padding is stored as a separate RectOffset, so the saved start values do not
                // follow later changes to the style's padding object.
                startPaddingsForStyles.Add(new RectOffset(listStyles[i].padding.left, listStyles[i].padding.right, listStyles[i].padding.top, listStyles[i].padding.bottom));
            }
        }
    }

    /// <summary>
    /// Scales each style from its saved start values rather than its current ones, so repeated
    /// calls do not compound. Font sizes are floored and paddings are rounded up. Example at ratio
    /// 0.5: font 48 gives 24, padding 5 gives 3.
    /// </summary>
    void SetFontSizesInStyles()
    {
        if (allowSetFontSizes)
        {
            for (int i = 0; i < listStyles.Count; i++)
            {
                listStyles[i].fontSize = Mathf.FloorToInt(startFontSizesForStyles[i] * links.guiManager.ratio);
                listStyles[i].padding = new RectOffset(Mathf.CeilToInt(startPaddingsForStyles[i].left * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].right * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].top * links.guiManager.ratio), Mathf.CeilToInt(startPaddingsForStyles[i].bottom * links.guiManager.ratio));
            }
        }
    }


    /// <summary>
    /// Measures text as drawn with label_ul at a ratio-scaled font size, applied through a
    /// rich-text size tag. Example: font 30 at ratio 0.6 rounds to 18, giving
    /// "&lt;size=18&gt;text&lt;/size&gt;". A size that rounds to 0 adds no tag, so the style's own
    /// size is used.
    /// </summary>
    Vector2 CalcSize_richText(string _label_text, int _label_fontSize)
    {
        GUIStyle style = styles.label_ul;
        _label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
        if (_label_fontSize != 0)
        {
            _label_text = "<size="+ _label_fontSize.ToString() + ">" + _label_text + "</size>";
        }

        Vector2 _resultSize = (style).CalcSize(new GUIContent(_label_text));

        return _resultSize;
    }

    /// <summary>
    /// Picks a label style from the anchor and the wrap flag; the two sets cover all nine
    /// TextAnchor values. It wraps the text in a ratio-scaled size tag, as CalcSize_richText does,
    /// and returns the style's height for that text at _targetWidth.
    /// </summary>
    float CalcHeight_richText(string _label_text, int _label_fontSize, TextAnchor _label_textAnchor, float _targetWidth, bool _wordWrap)
    {
        GUIStyle style = null;

        if (style == null)
        {
            if (_wordWrap)
            {
                if (_label_textAnchor == TextAnchor.UpperLeft) { style = styles.label_wordWrap_ul; }
                if (_label_textAnchor == TextAnchor.UpperCenter) { style = styles.label_wordWrap_uc; }
                if (_label_textAnchor == TextAnchor.UpperRight) { style = styles.label_wordWrap_ur; }

                if (_label_textAnchor == TextAnchor.MiddleLeft) { style = styles.label_wordWrap_ml; }
                if (_label_textAnchor == TextAnchor.MiddleCenter) { style = styles.label_wordWrap_mc; }
                if (_label_textAnchor == TextAnchor.MiddleRight) { style = styles.label_wordWrap_mr; }

                if (_label_textAnchor == TextAnchor.LowerLeft) { style = styles.label_wordWrap_ll; }
                if (_label_textAnchor == TextAnchor.LowerCenter) { style = styles.label_wordWrap_lc; }
                if (_label_textAnchor == TextAnchor.LowerRight) { style = styles.label_wordWrap_lr; }
            }
            else
            {
                if (_label_textAnchor == TextAnchor.UpperLeft) { style = styles.label_ul; }
                if (_label_textAnchor == TextAnchor.UpperCenter) { style = styles.label_uc; }
                if (_label_textAnchor == TextAnchor.UpperRight) { style = styles.label_ur; }

                if (_label_textAnchor == TextAnchor.MiddleLeft) { style = styles.label_ml; }
                if (_label_textAnchor == TextAnchor.MiddleCenter) { style = styles.label_mc; }
                if (_label_textAnchor == TextAnchor.MiddleRight) { style = styles.label_mr; }

                if (_label_textAnchor == TextAnchor.LowerLeft) { style = styles.label_ll; }
                if (_label_textAnchor == TextAnchor.LowerCenter) { style = styles.label_lc; }
                if (_label_textAnchor == TextAnchor.LowerRight) { style = styles.label_lr; }
            }
        }

        _label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);

        if (_label_fontSize != 0)
        {
            _label_text = "<size=" + _label_fontSize.ToString() + ">" + _label_text + "</size>";
        }

        float _result = style.CalcHeight(new GUIContent(_label_text), _targetWidth);

        return _result;
    }

    /// <summary>
    /// Returns a rect for the texture centred inside _rect. A texture no larger than the rect keeps
    /// its native size. A larger texture is scaled, keeping its aspect, to the rect's width or
    /// height, whichever the texture exceeds more. Example: a 200x100 texture in a 100x100 rect
    /// becomes 100x50 at y offset 25.
    /// </summary>
    Rect GetRealIconRect(Rect _rect, Texture2D _tex)
    {
        Rect _result = new Rect(_rect);


        float _x;
        float _y;

        float _widthDifference = _tex.width - _rect.width;
        float _heightDifference = _tex.height - _rect.height;

        if (_widthDifference > 0 || _heightDifference > 0)
        {
            if (_widthDifference > _heightDifference)
            {
                _x = _rect.width;
                _y = _tex.height / ((float)_tex.width / (float)_rect.width);
            }
            else if (_widthDifference < _heightDifference)
            {
                _y = _rect.height;
                _x = _tex.width / ((float)_tex.height / (float)_rect.height);
            }
            else
            {
                _x = _rect.width;
                _y = _rect.height;
            }
        }
        else
        {
            _x = _tex.width;
            _y = _tex.height;
        }

        _result = new Rect(_rect.xMin + _rect.width / 2 - _x / 2, _rect.yMin + _rect.height / 2 - _y / 2, _x, _y);

        return _result;
    }

    /// <summary>
    /// Converts a rect nested in groups to outer coordinates by adding every parent's origin. The
    /// size is unchanged and the order of parents does not matter. An empty array returns the
    /// rect's own position.
    /// </summary>
    Rect GetWorldRect(Rect[] _parentRects, Rect _rect)
    {
        float _x = 0;
        float _y = 0;
        float _width = _rect.width;
        float _height = _rect.height;

        foreach(Rect _parentRect in _parentRects)
        {
            _x += _parentRect.xMin;
            _y += _parentRect.yMin;
        }

        _x += _rect.xMin;
        _y += _rect.yMin;

        Rect _result = new Rect(_x, _y, _width, _height);

        return _result;
    }

    /// <summary>
    /// Vertical orientation keeps 58 units on each side, 110 at the top and 360 at the bottom.
    /// Example at ratio 1 on a 1080x1920 screen: x 58, y 110, width 964, height 1450. Horizontal
    /// orientation uses the whole screen.
    /// </summary>
    public void SetRectCameraForMainState()
    {
        if (links.guiManager.orientation == Orientation.Vertical)
        {
            cameraArea_rect = new Rect(48 * links.guiManager.ratio + 10 * links.guiManager.ratio, 110 * links.guiManager.ratio, Screen.width - 48 * links.guiManager.ratio * 2 - 10 * links.guiManager.ratio * 2, Screen.height - 350 * links.guiManager.ratio - 110 * links.guiManager.ratio - 10 * links.guiManager.ratio);
        }
        else
        {
            cameraArea_rect = new Rect(0, 0, Screen.width, Screen.height);
        }
    }

    /// <summary>
    /// Yields five end-of-frame waits before recomputing, so the screen size is read five frames
    /// after the orientation change was detected, not in the same frame.
    /// </summary>
    public IEnumerator SetRectCameraForMainStateWithWaiting()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }
    

        SetRectCameraForMainState();
    }
}
