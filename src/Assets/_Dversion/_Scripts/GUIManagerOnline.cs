/*
 * Draws the online build's immediate-mode GUI for the left panel, the wall camera's scrollbars and
 * the standard-room picker, and is called again on every GUI pass. ShowLeftPanel lays out the
 * collection panel and the palette under it, then ShowLeftPanel_Palette merges the pinned tiles
 * with the selected collection's tiles and draws each one through ShowTiсBlock. ShowTiсBlock
 * rebuilds links.guiManager.ticCellsPalette_all and stores each cell's screen rectangles and
 * visibility flags on the TicCell for use outside this pass. ShowCameraScrolls computes the scroll
 * ranges that TuneCameraScrolls later clamps against, so the ranges must be computed before the
 * buttons nudge the values. Tooltips are added to links.guiManager.tooltips as each control is
 * drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Sizes the two left-hand regions and draws them; the palette takes all the screen height left
	/// below the collection panel, less a 1-pixel gap.
	/// </summary>
	private void ShowLeftPanel () {

		// The panel is 80 high when isPelroRoOnlineVersion is set, since only the collection
		// picker is shown then, and 130 when the brand picker is shown as well.
		collectionPanel_rect = new Rect (0f, 90f, 315f, links.settingsManager.isPelroRoOnlineVersion ? 80f : 130f);

		palette_rect = new Rect (0f, collectionPanel_rect.yMax + 1f, collectionPanel_rect.width, Screen.height - collectionPanel_rect.yMax - 1f);



		// The palette is drawn first so the collection panel, drawn later, paints on top of it.
		ShowLeftPanel_Palette();

		ShowLeftPanel_CollectionPanel();
	}

	/// <summary>
	/// Draws the brand and collection pickers and the render button inside the box set up by
	/// ShowLeftPanel, with fixed screen coordinates that start at y 95, just below the panel's top
	/// at 90.
	/// </summary>
	private void ShowLeftPanel_CollectionPanel () {
		GUI.Box (collectionPanel_rect, string.Empty, styles.background_01);

		Rect rect_bounds2;
        Rect rect_combobox2;
        Rect rect_labelSelect;
        Rect rect_combobox;
        // With the brand picker shown, the controls stack as brand label, brand combobox,
        // collection label, collection combobox, each placed from the bottom of the one above.
        if (!links.settingsManager.isPelroRoOnlineVersion) {
            rect_bounds2 = new Rect (30f, 95f, 170f, 18f);
            rect_combobox = new Rect(rect_bounds2.xMin, rect_bounds2.yMax + 5f, 189f, 25f);
            rect_labelSelect = new Rect(rect_bounds2.xMin, rect_combobox.yMax + 10f, 140f, rect_bounds2.height);
            rect_combobox2 = new Rect(rect_bounds2.xMin, rect_labelSelect.yMax + 5f, rect_combobox.width, rect_combobox.height);
        } else {
            // In isPelroRoOnlineVersion mode the brand rectangles stay empty and are never drawn,
            // and the collection label moves up to the brand label's slot.
            rect_bounds2 = new Rect();
            rect_combobox = new Rect();
            rect_labelSelect = new Rect (30f, 95f, 170f, 18f);
            rect_combobox2 = new Rect(rect_labelSelect.xMin, rect_labelSelect.yMax + 5f, 189f, 25f);
        }

		// The render button sits 10 pixels to the right of the collection combobox and is aligned
		// with its top.
		Rect rect_renderButton = new Rect (rect_combobox2.xMax + 10f, rect_combobox2.yMin, 60f, 25f);

        //select brand (palette)
        if (!links.settingsManager.isPelroRoOnlineVersion) { 
		    GUI.Label (rect_bounds2, Translator.GetString ("Выберите производителя"), styles.label_01);
		    ShowCombobox (rect_combobox, ComboboxReason.Brands_palette, ref links.guiManager.openedComboboxBrands_palette, ref palette_changeBrand_list_scrollValue, ref brandsCombobox_rect);
        }


        // The collection picker is hidden while the brand list is open, so the open list is not
        // overlapped.
        if (!links.guiManager.openedComboboxBrands_palette) {
            //select collection (palette)
            GUI.Label (rect_labelSelect, Translator.GetString ("Выберите коллекцию"), styles.label_01);
            ShowCombobox(rect_combobox2, ComboboxReason.Collections_palette, ref links.guiManager.openedComboboxCollections_palette, ref palette_changeCollection_list_scrollValue, ref collectionsCombobox_rect);
        }

        //palette, render button
		var collectionImageAvailable = links.parser.selectedCollection.brandName != string.Empty && ((links.guiManager.guiMode == GUIMode.Online && links.parser.selectedCollection.collectionImageUris.Count > 0) || (links.guiManager.guiMode == GUIMode.PC && links.parser.selectedCollection.collectionImageExists));
		// The state returned here is restored by the EnableGUI call at the end, so every control
		// drawn in between is greyed out while no image is available.
		var guiState4 = links.guiManager.DisableGUI (!collectionImageAvailable, links.guiManager.fadeColor_02);
		if(!links.guiManager.openedComboboxBrands_palette && !links.settingsManager.isPelroRoOnlineVersion) {
			// The same button toggles the render window, opening it when it is not shown and
			// closing it otherwise.
			if(GUI.Button (rect_renderButton, string.Empty, (Translator.language == Language.Ru) ? styles.renderButton : styles.renderButton_en)) {
				if(!links.guiManager.onShowRenderWindow) {
					StartCoroutine(links.guiManager.OpenCloseRenderWindow(true, 0));
				}
				else {
					StartCoroutine(links.guiManager.OpenCloseRenderWindow(false, 0));
				}
			} 
            // The tooltip is added every pass and carries GUI.enabled, so it reflects whether the
            // button is currently disabled.
            links.guiManager.tooltips.Add(new Tooltip("render", Translator.GetString("Открывает фотографию интерьера с этой коллекцией"), rect_renderButton, GUI.enabled, false));
		}
		links.guiManager.EnableGUI (guiState4);
	}

	/// <summary>
	/// The whole palette is disabled while either combobox is open, and in PC mode while activation
	/// status is NotActivated.
	/// </summary>
	private void ShowLeftPanel_Palette () {
		var guiState1 = links.guiManager.DisableGUI (links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette || (links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated));



		string hint = Translator.GetString("Можно смешивать коллекции") + ".";
		var hint_height = 35f;
		// In WebGL builds the hint gets a second paragraph and its box grows from 35 to 73 pixels,
		// which pushes the tile area down.
		if(links.general.isWebGL) {
            if (links.settingsManager.isPelroRoOnlineVersion) {
                hint += "\n\n" + Translator.GetString("Если плитки отображаются серыми, то откройте данную страницу в другом браузере: Firefox, Internet Explorer или Opera");
            }
            else {
                hint += "\n\n" + Translator.GetString("Если плитки отображаются серыми, то откройте СанВиз в другом браузере: Firefox, Internet Explorer или Opera");
            }
			hint_height = 73f;
        }

		// The title leaves room on the right for the scrollbar, whose width is
		// standartScrollbar_width.
		Rect title_rect = new Rect (palette_rect.xMin + 30f, palette_rect.yMin + 8f, palette_rect.width - standartScrollbar_width - 30f, 25f);
		Rect hint_rect = new Rect (title_rect.xMin, title_rect.yMax, title_rect.width, hint_height);
		// The tile area fills the palette below the title and hint, so its height shrinks as the
		// hint grows.
		Rect tics_rect = new Rect (palette_rect.xMin, palette_rect.yMin + title_rect.height + hint_rect.height, palette_rect.width, palette_rect.height - title_rect.height - hint_rect.height);


		GUI.Box (palette_rect, string.Empty, styles.background_02);

		GUI.Box (title_rect, Translator.GetString ("Палитра"), styles.label_02);
		GUI.Box (hint_rect, hint, styles.label_04);



		// Builds the display order: pinned tiles that are not in the selected collection come
		// first, followed by the collection's tiles. For example, with collection [A, B, C] and
		// pinned [B', X], where B' has the same collection index and ID as B, the result is [X, A,
		// B', C].
		List<TicCell> ticCellsSelectedCollection_filterByPinning = new List<TicCell> ();
		List<TicCell> ticCellsPalette_filterBySelectedCollection = new List<TicCell> ();
		foreach(var ticCell in links.guiManager.ticCellsPalette_selectedCollection) {
			var pinnedFound = false;
			foreach(var ticCell_pinned in links.guiManager.ticCellsPalette_pinned) {
				// A match on collection index and tile ID puts the pinned TicCell instance in
				// place of the collection's own, so pinned state and rectangles are written to a
				// single object.
				if(ticCell.tic.ticCollectionIndex == ticCell_pinned.tic.ticCollectionIndex && ticCell.tic.ticID == ticCell_pinned.tic.ticID) {
					ticCellsPalette_filterBySelectedCollection.Add(ticCell_pinned);
					pinnedFound = true;
					break;
				}
			}
			if(!pinnedFound) {
				ticCellsPalette_filterBySelectedCollection.Add(ticCell);
			}
		}
		foreach(var ticCell_pinned in links.guiManager.ticCellsPalette_pinned) {
			// IndexOf finds pinned instances that were already substituted above, so those cells
			// are not added twice.
			if(ticCellsPalette_filterBySelectedCollection.IndexOf(ticCell_pinned) == -1) {
				ticCellsSelectedCollection_filterByPinning.Add(ticCell_pinned);
			}
		}
		ticCellsSelectedCollection_filterByPinning.AddRange(ticCellsPalette_filterBySelectedCollection);

		// The out-of-stock message appears only for isQuavirixVersion when the merged list is
		// empty.
		if (ticCellsSelectedCollection_filterByPinning.Count == 0 && links.settingsManager.isQuavirixVersion) {
			var rect_noTics = new Rect (palette_rect.xMin, hint_rect.yMax + 20f, palette_rect.width, 90f);
			GUI.Box (rect_noTics, Translator.GetString ("Плитки данной коллекции сейчас отсутствуют в продаже"), styles.label_03);
		}

		// Inside the group, coordinates are relative to tics_rect, and tiles scrolled outside it
		// are clipped.
		GUI.BeginGroup (tics_rect, string.Empty);

		// Tiles are laid out two per row. Content height is 225 per row, plus 10 between rows,
		// plus 40 of padding. With 5 tiles that gives 3 rows, 675 + 20 + 40 = 735, and a 500-high
		// area then gives a maximum scroll of 235.
		var ticsQuantityInHeight = Mathf.CeilToInt(ticCellsSelectedCollection_filterByPinning.Count / 2f);
		var shield_height = 225f;
		var width = 125f;
		var indent = 10f;
		var scrollValue_posY_max = Mathf.Clamp(shield_height * ticsQuantityInHeight + indent * (ticsQuantityInHeight - 1) + 20f + 20f - tics_rect.height, 0f, 1000000f);
		// The stored scroll value is scaled by the maximum and clamped. When content fits, the
		// maximum is 0, so scrollY is 0.
		var scrollY = Mathf.Clamp ((scrollValue_posY_max * palette_tics_scrollValue), 0f, scrollValue_posY_max);



		List<Rect> rects_tics = new List<Rect> ();
		// The first tile goes at (30, 10 - scrollY). Odd indices sit 5 pixels to the right of the
		// previous tile, and even indices start a new row 10 pixels below it, giving columns at x
		// 30 and x 160.
		for(int index = 0; index < ticCellsSelectedCollection_filterByPinning.Count; index ++) {
			Rect lastRect_shield = Tools.GetLastRect (rects_tics);
			Rect currRect_shield = new Rect ();
			if(index == 0) {
				currRect_shield = new Rect (30f, 10f - scrollY, width, shield_height);
			}
			else {
				if(index % 2 != 0) {
					currRect_shield = new Rect (lastRect_shield.xMax + 5f, lastRect_shield.yMin, width, shield_height);
				}
				else {
					currRect_shield = new Rect (30f, lastRect_shield.yMax + indent, width, shield_height);
				}
			}
			rects_tics.Add (currRect_shield);
		}


		var rect_scrollbar = new Rect (tics_rect.width - standartScrollbar_width - 2f, 0f, standartScrollbar_width, tics_rect.height);
		// The scrollbar is drawn only when content is taller than the area.
		if(scrollValue_posY_max > 0f) {
			ShowVerticalScrollbar (rect_scrollbar, ref palette_tics_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
		}

        // The list is cleared here and refilled by ShowTiсBlock, so after this pass it holds
        // exactly the cells drawn in this pass.
        links.guiManager.ticCellsPalette_all.Clear();
		for(int index = 0; index < rects_tics.Count; index ++) {
            ShowTiсBlock (tics_rect, rects_tics[index], ticCellsSelectedCollection_filterByPinning[index]);
		}

		GUI.EndGroup ();


		links.guiManager.EnableGUI (guiState1);
	}

	/// <summary>
	/// Draws one 125×225 tile card in the tile area's coordinates: image, pin button, name, and
	/// size in inches. It then records screen-space rectangles on the TicCell and adds the cell to
	/// ticCellsPalette_all.
	/// </summary>
	private void ShowTiсBlock (Rect _rectGroup, Rect _rectBlock, TicCell _ticCell) {
		var tic = _ticCell.tic;
		var name = tic.ticName;
		Vector2 tileSizes = tic.ticSize;
		string sizes_string = string.Empty;

		// Tile size is divided by the parser's sizeScale into millimetres and then converted to
		// inches for the label.
		float sizes_x = tileSizes.x / links.parser.sizeScale;
		float sizes_y = tileSizes.y / links.parser.sizeScale;
		sizes_x = UnitsManager.GetLength_from_mm (sizes_x, Units.inch);
		sizes_y = UnitsManager.GetLength_from_mm (sizes_y, Units.inch);

		string sizes_x_string = UnitsManager.GetStringFromFloat (sizes_x, 0, 1, 32);
		string sizes_y_string = UnitsManager.GetStringFromFloat (sizes_y, 0, 1, 32);
		sizes_string = sizes_x_string + "x" + sizes_y_string;



		GUI.BeginGroup (_rectBlock);

		Rect tics_button_rect = new Rect (0f, 0f, _rectBlock.width, 130f);
		Rect buttonRect = new Rect (tics_button_rect.xMin, tics_button_rect.yMax + 2f, tics_button_rect.width, 30f);
		Rect ticIconRotate_rect = new Rect (tics_button_rect.xMax - 24f, tics_button_rect.yMin, 24f, 25f);

		//подбор размера бокса с названием плитки
		_ticCell.isTicCellWithShortName = false;
		// The name box gets whatever height is left in the card: 225 - 130 - 30 - 2 - 20 = 43
		// pixels.
		var indents_TicBlock = _rectBlock.height - tics_button_rect.height - buttonRect.height - 2f - 20f; //2f после ticBox_rect; 20f размер надписи с размером
		var ticLabel_height = styles.label_04.CalcHeight(new GUIContent(name), tics_button_rect.width);
		// A name that needs more than that is flagged with isTicCellWithShortName, and its box is
		// clamped to the available height.
		if(ticLabel_height > indents_TicBlock) {
			_ticCell.isTicCellWithShortName = true;
		}
		ticLabel_height = Mathf.Clamp (ticLabel_height, 0f, indents_TicBlock);
		Rect ticName_rect = new Rect (tics_button_rect.xMin, buttonRect.yMax, tics_button_rect.width, ticLabel_height);
		Rect ticSize_rect = new Rect(ticName_rect.xMin, ticName_rect.yMax, ticName_rect.width, 20f);
        Texture2D texture = null;
        // When the vertical texture is missing, the parser's default texture is used for either
        // orientation. When it exists, the orientation picks the texture, and any other
        // orientation leaves it null so no image is drawn.
        if(tic.ticTexture_vertical != null) {
            if(tic.ticOrientation == LayoutOrientation.Vertical) {
                texture = tic.ticTexture_vertical;
            }
            else if(tic.ticOrientation == LayoutOrientation.Horizontal) {
                texture = tic.ticTexture_horizontal;
            }
        }
        else {
            texture = links.parser.tileTextureDefault;
        }
		bool isTicPinned = false;
		foreach(var tic_pinned in links.guiManager.ticCellsPalette_pinned) {
			// Pinned state is matched by brand name, collection name and tile ID, so a pinned copy
			// from another collection object still counts.
			if(tic_pinned.tic.ticBrandName == _ticCell.tic.ticBrandName && tic_pinned.tic.ticCollectionName == _ticCell.tic.ticCollectionName && tic_pinned.tic.ticID == _ticCell.tic.ticID) {
				isTicPinned = true;
				break;
			}
		}
		if(texture != null) {
			GUI.DrawTexture  (tics_button_rect, texture, ScaleMode.ScaleToFit);
		}
		GUI.Box (ticName_rect, name, styles.label_04);
		GUI.Label (ticSize_rect, sizes_string, styles.label_04);

		// The label and style switch on pinned state, and PinTicInPalette is called in both cases.
		if(GUI.Button (buttonRect, isTicPinned ? Translator.GetString("Убрать из\nпалитры") : Translator.GetString("Сохранить в\nпалитре"), isTicPinned ? styles.standartOrangeButton_01 : styles.standartBlueButton_01)) {
            links.guiManager.PinTicInPalette(_ticCell);
		}
		if(GUI.Button(ticIconRotate_rect, string.Empty, styles.rotateTileIconButton)) {
            links.guiManagerGeneral.TicBlock_RotateButton_Click(_ticCell, tic);
		}

        // The stored rectangles add the group's origin to convert block coordinates to screen
        // coordinates. The image and name rectangles are then clamped vertically to palette_rect,
        // so a partly scrolled-out tile keeps only its visible part.
        _ticCell.ticCellRect = new Rect(_rectGroup.xMin + _rectBlock.xMin, _rectGroup.yMin + _rectBlock.yMin, tics_button_rect.width, tics_button_rect.height);
        _ticCell.ticCellRect.yMin = Mathf.Clamp(_ticCell.ticCellRect.yMin, palette_rect.yMin, palette_rect.yMax);
        _ticCell.ticCellRect.yMax = Mathf.Clamp(_ticCell.ticCellRect.yMax, palette_rect.yMin, palette_rect.yMax);
        _ticCell.ticCellNameRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticName_rect.xMin, _rectGroup.yMin + _rectBlock.yMin + ticName_rect.yMin, ticName_rect.width, ticSize_rect.yMax - ticName_rect.yMin);
        _ticCell.ticCellNameRect.yMin = Mathf.Clamp(_ticCell.ticCellNameRect.yMin, palette_rect.yMin, palette_rect.yMax);
        _ticCell.ticCellNameRect.yMax = Mathf.Clamp(_ticCell.ticCellNameRect.yMax, palette_rect.yMin, palette_rect.yMax);
        _ticCell.ticCellRotateRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticIconRotate_rect.xMin, _rectGroup.yMin + _rectBlock.yMin + ticIconRotate_rect.yMin, ticIconRotate_rect.width, ticIconRotate_rect.height);
        _ticCell.isTicCellHidden = false;
        // A card counts as hidden when it ends above 5 pixels or starts below palette_rect.height
        // - 5 in the tile area's coordinates.
        if (_rectBlock.yMax < 5f || _rectBlock.yMin > palette_rect.height - 5f) {
            _ticCell.isTicCellHidden = true;
        }

        links.guiManager.ticCellsPalette_all.Add(_ticCell);

        // Tooltip rectangles are converted to screen coordinates the same way, because the tooltip
        // list is used outside the groups.
        Rect lastTooltipRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + buttonRect.xMin, _rectGroup.yMin + _rectBlock.yMin + buttonRect.yMin, buttonRect.width, buttonRect.height);
        links.guiManager.tooltips.Add(new Tooltip("tilepin", Translator.GetString("Плитка не исчезнет из палитры при смене коллекции"), lastTooltipRect, GUI.enabled, false));


        lastTooltipRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticIconRotate_rect.xMin, _rectGroup.yMin + _rectBlock.yMin + ticIconRotate_rect.yMin, ticIconRotate_rect.width, ticIconRotate_rect.height);
        links.guiManager.tooltips.Add(new Tooltip("tileIconRotate", Translator.GetString("Смена ориентации бордюра"), lastTooltipRect, GUI.enabled, false));


        GUI.EndGroup ();
	}

	/// <summary>
	/// Draws the horizontal and vertical scrollbars beside the wall camera view. Nothing is drawn
	/// unless a wall is selected.
	/// </summary>
	private void ShowCameraScrolls (Rect _rectCamera) {
		if(links.layouter.selectedWall == null) {
			return;
		}
		var wall_transform = links.layouter.selectedWall.transform;


		//prepare data
		var camera_wall_height = links.cameraManager.camera_wall.orthographicSize * 2f;
		// Orthographic view height is twice orthographicSize, and the width follows from the pixel
		// aspect ratio.
		var camera_wall_width = camera_wall_height * (links.cameraManager.camera_wall.pixelRect.width / links.cameraManager.camera_wall.pixelRect.height);

		// The camera centre may move from half the view size up to the wall extent minus half the
		// view size, which keeps the view inside the wall. For example, orthographicSize 1.5 and
		// aspect 2 give a view of 6×3, so a wall with localScale.z of 10 scrolls between 3 and 7.
		cameraHorizontal_scrollValue_min = camera_wall_width / 2f;
		cameraHorizontal_scrollValue_max = wall_transform.transform.localScale.z - camera_wall_width / 2f;

		cameraVertical_scrollValue_min = camera_wall_height / 2f;
		cameraVertical_scrollValue_max = wall_transform.transform.localScale.y - camera_wall_height / 2f;




		//scrollbar
		Rect scrollbarHorizontal_rect = new Rect (_rectCamera.xMin, _rectCamera.yMax, _rectCamera.width, standartScrollbar_width);
		Rect scrollbarVertical_rect = new Rect (_rectCamera.xMax, _rectCamera.yMin, standartScrollbar_width, _rectCamera.height);

		//horizontal
		if(cameraHorizontal_scrollValue_max > cameraHorizontal_scrollValue_min && Mathf.Abs(cameraHorizontal_scrollValue_max - cameraHorizontal_scrollValue_min) > 0.1f) {
			GUI.BeginGroup (scrollbarHorizontal_rect, string.Empty);

			//left button
			Rect buttonLeft_rect = new Rect (0f, 0f, standartScrollbar_width, standartScrollbar_width);
			// RepeatButton fires on every pass while it is held, so TuneCameraScrolls moves the
			// camera continuously.
			if(GUI.RepeatButton (buttonLeft_rect, string.Empty, styles.horizontalScrollbar_buttonLeft)) {
				TuneCameraScrolls(new Vector2(-1f, 0f));
			}

			//right button
			Rect buttonRight_rect = new Rect (scrollbarHorizontal_rect.width - standartScrollbar_width, 0f, standartScrollbar_width, standartScrollbar_width);
			if(GUI.RepeatButton (buttonRight_rect, string.Empty, styles.horizontalScrollbar_buttonRight)) {
				TuneCameraScrolls(new Vector2(1f, 0f));
			}

			//slider
			Rect sliderRect = new Rect (buttonLeft_rect.xMax, 0f, buttonRight_rect.xMin - buttonLeft_rect.xMax, standartScrollbar_width);
			links.guiManager.cameraHorizontalScrollbarValue = GUI.HorizontalSlider (sliderRect, links.guiManager.cameraHorizontalScrollbarValue, cameraHorizontal_scrollValue_min, cameraHorizontal_scrollValue_max, styles.horizontalScrollbar, styles.horizontalScrollbar_thumb);

			GUI.EndGroup ();
		}
		else {
			links.guiManager.cameraHorizontalScrollbarValue = links.layouter.selectedWall.GetWallLength_full () * 0.5f;
		}

		//vertical
		if(cameraVertical_scrollValue_max > cameraVertical_scrollValue_min && Mathf.Abs(cameraVertical_scrollValue_max - cameraVertical_scrollValue_min) > 0.1f) {
			GUI.BeginGroup (scrollbarVertical_rect, string.Empty);

			//up button
			Rect buttonUp_rect = new Rect (0f, 0f, standartScrollbar_width, standartScrollbar_width);
			if(GUI.RepeatButton (buttonUp_rect, string.Empty, styles.verticalScrollbar_buttonUp)) {
				TuneCameraScrolls(new Vector2(0f, 1f));
			}

			//down button
			Rect buttonDown_rect = new Rect (0f, scrollbarVertical_rect.height - buttonUp_rect.height, standartScrollbar_width, standartScrollbar_width);
			if(GUI.RepeatButton (buttonDown_rect, string.Empty, styles.verticalScrollbar_buttonDown)) {
				TuneCameraScrolls(new Vector2(0f, -1f));
			}

			//slider
			Rect sliderRect = new Rect (0f, buttonUp_rect.yMax, standartScrollbar_width, buttonDown_rect.yMin - buttonUp_rect.yMax);
			// The maximum is passed as the slider's top value, so dragging up raises the camera,
			// which matches the up button adding +1.
			links.guiManager.cameraVerticalScrollbarValue = GUI.VerticalSlider (sliderRect, links.guiManager.cameraVerticalScrollbarValue, cameraVertical_scrollValue_max, cameraVertical_scrollValue_min, styles.verticalScrollbar, styles.verticalScrollbar_thumb);
			
			GUI.EndGroup ();
		}
		else {
			links.guiManager.cameraVerticalScrollbarValue = links.layouter.selectedWall.GetWallHeight_full () * 0.5f;
		}
	}

	/// <summary>
	/// Moves the scroll values by _diff units per second and clamps them to the ranges last
	/// computed in ShowCameraScrolls. Until that method has run, the range fields may not match the
	/// current wall.
	/// </summary>
	public void TuneCameraScrolls (Vector2 _diff) {
		_diff *= Time.deltaTime;
		links.guiManager.cameraHorizontalScrollbarValue += _diff.x;
		links.guiManager.cameraVerticalScrollbarValue += _diff.y;
		links.guiManager.cameraHorizontalScrollbarValue = Mathf.Clamp (links.guiManager.cameraHorizontalScrollbarValue, cameraHorizontal_scrollValue_min, cameraHorizontal_scrollValue_max);
		links.guiManager.cameraVerticalScrollbarValue = Mathf.Clamp (links.guiManager.cameraVerticalScrollbarValue, cameraVertical_scrollValue_min, cameraVertical_scrollValue_max);
	}

	/// <summary>
	/// Draws the centred 800×560 standard-room picker. Enabled rooms are sorted by display index
	/// and shown five per row, with a selection frame around the current room.
	/// </summary>
	private void ShowRoomsWindow () {
		List<StandartRoom> enabledStandartRooms = new List<StandartRoom> ();
		foreach(var room in links.roomCreator.standartRooms) {
			if(room.enabled) {
				enabledStandartRooms.Add (room);
			}
		}
		enabledStandartRooms.Sort (new RoomsComparerByRoomDisplayIndex());


		float rect_width = 800f;
		float rect_height = 560f;
		Rect rect_window = new Rect (Screen.width / 2f - rect_width / 2f, Screen.height / 2f - rect_height / 2f, rect_width, rect_height);
		Rect rect_label = new Rect (50f, 20f, rect_window.width - 100f, 45f);
		Rect rect_button1 = new Rect (rect_window.width - mainButton_width - 5f, rect_window.height - mainButton_height - 5f, mainButton_width, mainButton_height);
		Rect rect_button2 = new Rect (5f, rect_button1.yMin, 330f, mainButton_height);
		Rect rect_button3 = new Rect (rect_button2.xMax + 5f, rect_button1.yMin, 160f, mainButton_height);

		float roomImageWidth = 140f;
		// Each image is roomImageHeigth (140 / 1.3, about 107.7) wide and roomImageWidth (140)
		// tall, because of the order the two values are passed to Rect.
		float roomImageHeigth = 140f / 1.3f;

		float roomImagesIndent = 40f;

		float allImages_width = roomImageHeigth * 5f + roomImagesIndent * 5f;
		// The row is centred using five image widths plus five indents.
		float rect_left = rect_window.width / 2f - allImages_width / 2f;

		List<Rect> rects_rooms = new List<Rect> ();
		Rect rect_selection = new Rect ();
		Rect rect_roomImage;
		int index_second;
		Rect rect_roomImageSelection;
		for(int index_first = 0; index_first < enabledStandartRooms.Count; index_first ++) {
			rect_roomImage = new Rect ();
			index_second = 0;
			// Rooms at index 5 and above go to a second row, placed 140 + 50 pixels below the
			// first and indexed from 0 again.
			if(index_first >= 5) {
				index_second = index_first - 5;
				rect_roomImage = new Rect (rect_left + roomImageHeigth * index_second + roomImagesIndent * index_second, rect_label.yMax + 50f + roomImageWidth + 50f, roomImageHeigth, roomImageWidth);
			}
			else {
				index_second = index_first;
				rect_roomImage = new Rect (rect_left + roomImageHeigth * index_second + roomImagesIndent * index_second, rect_label.yMax + 50f, roomImageHeigth, roomImageWidth);
			}
			rects_rooms.Add (rect_roomImage);

            // The frame is the selected room's image grown by 20 pixels on each side. It stays
            // zero-sized when the selected room is not among the enabled ones.
            if(links.roomCreator.selectedStandartRoom == enabledStandartRooms[index_first].roomIndex) {
                var selectOffset = 20f;
                rect_roomImageSelection = new Rect(rect_roomImage.xMin - selectOffset, rect_roomImage.yMin - selectOffset, rect_roomImage.width + selectOffset * 2f, rect_roomImage.height + selectOffset * 2f);
                rect_selection = rect_roomImageSelection;
            }
		}

		// The rectangles computed above are relative to rect_window and become valid once this
		// group begins.
		GUI.BeginGroup (rect_window, string.Empty, styles.window);
        GUI.Box(rect_label, Translator.GetString("Выберите планировку, наиболее похожую на вашу, либо нажмите кнопку «Нарисовать» для создания более сложных решений"), styles.label_02);


		for(int index_first = 0; index_first < enabledStandartRooms.Count; index_first ++) {
			//show room images
			GUI.DrawTexture (rects_rooms[index_first], guitextures.rooms[enabledStandartRooms[index_first].roomIndex], ScaleMode.ScaleToFit);
			// An invisible button over each image selects that room and applies it immediately
			// through ChangeStandartRoom(false).
			if(GUI.Button (rects_rooms[index_first], string.Empty, GUIStyle.none)) {
				links.roomCreator.selectedStandartRoom = enabledStandartRooms[index_first].roomIndex;
                links.general.ChangeStandartRoom(false);
            }
        }

		//selection
		if(rect_selection.width != 0f) {
			GUI.Box (rect_selection, string.Empty, styles.selectionFrame_orangeGradient);
		}

		// This button discards the current room, starts drawing a new one, and switches to the
		// EditRoomSizes state.
		if(GUI.Button(rect_button2, Translator.GetString("Я не нашёл нужный тип планировки\nи хочу НАРИСОВАТЬ её"), styles.standartBlueButton_02)) {
            links.roomCreator.ClearRoom();
			links.guiManager.StartDrawRoom ();
			links.general.ChangeState(SanvizState.EditRoomSizes);
        }
		// Because of the short-circuit, this button is not even drawn unless the measurement
		// system is metric and isPelroRoOnlineVersion is off.
		if(General.measurementSystem == MeasurementSystem.Metric && !links.settingsManager.isPelroRoOnlineVersion && GUI.Button(rect_button3, Translator.GetString("Нарисовать\nфартук"), styles.standartBlueButton_02)) {
			RoomsWindow_CreateKitchen_Click();
		}
		// This button only closes the window; any room choice has already been applied when it was
		// clicked.
		if(GUI.Button(rect_button1, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseChangeRoomWindow(false);
		}

		GUI.EndGroup ();
	}
}
