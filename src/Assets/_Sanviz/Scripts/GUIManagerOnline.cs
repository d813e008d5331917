/*
 * Draws the immediate-mode Unity GUI for choosing room items, setting their sizes and color, and
 * drawing a kitchen outline from above. Because GUI.* calls rebuild the layout on every OnGUI
 * pass, each method recomputes its rects each time and keeps lasting state in shared fields such
 * as links.roomCreator.changedRoomItem, itemSizesWindow_rect and the textfieldvalue_itemsizes
 * buffers. Catalogue tiles open the sizes dialog through OpenCloseItemSizesWindow.
 * ShowItemSizesWindow stores itemSizesWindow_rect before it calls ShowItemsizesBlock once per
 * dimension, and the blocks use that rect to get screen coordinates. When the color flag is set,
 * the dialog draws ShowItemColorWindow below its preview.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Instruction shown at the top of the kitchen drawing window; it is passed through
	/// Translator.GetString before display.
	/// </summary>
	const string roomSizesWindow_kitchen_opening_hint = "Нарисуйте свой фартук. Расставьте точки с углами комнаты. Это вид сверху";

	/// <summary>
	/// Draws one tile of a three-column catalogue grid and returns the next free slot. Hidden items
	/// return _index unchanged, so the next visible item takes their slot and the grid has no gaps.
	/// Callers must chain the returned value. An item is hidden when roomItemDisabled is set, when
	/// roomItemDisabledInWeb is set in Online mode, or when roomItemDisabledInWebGL is set on WebGL
	/// and AllowFullFurniture is off.
	/// </summary>
	int ShowRoomItemBlock(int _index, float _offset_scroll, float _itemsBlock_height, Rect _rectWindow, Rect _rectGroup, string _text, RoomItem _roomItem)
	{
		if (_roomItem.roomItemDisabled)
			return _index;

		if (links.guiManager.guiMode == GUIMode.Online && _roomItem.roomItemDisabledInWeb)
			return _index;

		if (!links.settingsManager.AllowFullFurniture && links.general.isWebGL && _roomItem.roomItemDisabledInWebGL)
			return _index;

		// Only visible items advance the slot counter.
		int index_out = _index + 1;

		float verticalSpacing = 5f;

		float itemsBlock_width = 140f;

		// The tile is 10 px shorter than the row pitch. Rows are spaced by _itemsBlock_height plus
		// verticalSpacing.
		float itemsBlock_height = _itemsBlock_height - 10f;

		float horizontalSpacing = 10f;

		// Converts the slot to a cell: row = floor(index / 3), column = index - row * 3. For index
		// 7, row is 2 and column is 1, so x = 140 + 10 = 150 and y = 2 * h + 2 * 5 - scroll.
		float factorY = Mathf.Floor((float)_index / 3f);
		float factorX = Mathf.Round(_index - (factorY * 3f));

		// Subtracting _offset_scroll moves every row up by the scroll amount. Rows scrolled past
		// the top get negative y.
		float yPosition = factorY * _itemsBlock_height + factorY * verticalSpacing - _offset_scroll;
		float xPosition = factorX * itemsBlock_width + factorX * horizontalSpacing;

		Rect itemBlock_rect = new Rect(xPosition, yPosition, itemsBlock_width, itemsBlock_height);

		GUI.BeginGroup(itemBlock_rect);

		float icon_offset = 5f;
		float icon_y = 30f;
		// The icon spans the tile width less two 5 px margins. Its height leaves room for three 5
		// px gaps and two 30 px strips for the caption and the button. With _itemsBlock_height
		// 200, the tile is 190 high and the icon 190 - 15 - 60 = 115. The 126 px button is centred
		// at x = 140 / 2 - 63 = 7.
		Rect icon_rect = new Rect(icon_offset, icon_offset, itemBlock_rect.width - icon_offset*2, itemBlock_rect.height - icon_offset - icon_offset - icon_offset - icon_y - icon_y);
		Rect description_rect = new Rect(icon_offset, icon_rect.yMax + icon_offset, itemBlock_rect.width - icon_offset*2, icon_y);
		Rect button_rect = new Rect(itemBlock_rect.width/2f - 63, description_rect.yMax + icon_offset, 126, 30f);

		// The icon is optional. The Unity object test is false for a missing texture, and then
		// only the caption and button are drawn.
		if (_roomItem.guiIcon_01)
			GUI.DrawTexture(icon_rect, _roomItem.guiIcon_01, ScaleMode.ScaleToFit);

		GUI.Box(description_rect, _text, styles.label_07);

		if (GUI.Button(button_rect, Translator.GetString("Задать размеры"), styles.standartBlueButton_01))
			links.guiManager.OpenCloseItemSizesWindow(true, _roomItem);

		// Adds the group offsets of window, inner group, tile and icon to turn the local icon rect
		// into screen coordinates for the input manager. One entry is appended for each visible
		// tile every time it is drawn.
		links.inputManager.itemIconRects.Add(new RoomItemIcon(new Rect(_rectWindow.xMin + _rectGroup.xMin + itemBlock_rect.xMin + icon_rect.xMin, _rectWindow.yMin + _rectGroup.yMin + itemBlock_rect.yMin + icon_rect.yMin, icon_rect.width, icon_rect.height), _roomItem));

		GUI.EndGroup();


		return index_out;
	}

	/// <summary>
	/// Modal sizes dialog for links.roomCreator.changedRoomItem, which it reads throughout. It
	/// shows a hint, the dimension rows, optional "to ceiling" buttons, a live preview with layer
	/// toggles, and buttons to continue or change color.
	/// </summary>
	void ShowItemSizesWindow()
	{
		// The background fade is skipped while the wait window is already shown.
		bool window_showed = links.guiManager.onShowWaitWindow;
		if (!window_showed)
			links.guiManager.FadeGUI();

		// While the color window is open, this dialog's controls are disabled. The state is
		// restored at EnableGUI before the color window is drawn, so the color window stays
		// usable.
		GUIState guiState = links.guiManager.DisableGUI(links.guiManager.onShowItemColorWindow);

		float itemSizesWindow_width = 800f;
		float itemSizesWindow_height = 600f;

		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			itemSizesWindow_width = 1200f;
		}

		// In the PlaceRoomItems state the dialog is centred over the room items window, otherwise
		// over the room sizes window. It is kept in a field because ShowItemsizesBlock needs it
		// for screen-space rects.
		if (links.general.currentState == SanvizState.PlaceRoomItems)
			itemSizesWindow_rect = new Rect(roomItemsWindow_rect.xMin + roomItemsWindow_rect.width / 2f - itemSizesWindow_width / 2f, roomItemsWindow_rect.yMin + roomItemsWindow_rect.height / 2f - itemSizesWindow_height / 2f, itemSizesWindow_width, itemSizesWindow_height);
		else
			itemSizesWindow_rect = new Rect(roomSizesWindow_rect.xMin + roomSizesWindow_rect.width / 2f - itemSizesWindow_width / 2f, roomSizesWindow_rect.yMin + roomSizesWindow_rect.height / 2f - itemSizesWindow_height / 2f, itemSizesWindow_width, itemSizesWindow_height);

		GUI.BeginGroup(itemSizesWindow_rect, string.Empty, styles.window);

		//Размеры объекта
		Rect itemsizes_hintLabel_rect = new Rect(30f, 45f, 435f, 110f);
		float itemSizeBlock_height = 37f;
		float itemSizeBlock_width = 260f;
		float itemSizeBlock_spacing = 20f;
		float applyButton_height = 33f;
		// On the terminal version rows are twice as tall (74 px) and 15% wider (299 px), with no
		// spacing between them.
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			itemSizeBlock_height = 37f * 2f;
			itemSizeBlock_width = 260f * 1.15f;
			itemSizeBlock_spacing = 0f;
		}
		Rect itemWidthSize_rect = new Rect(itemsizes_hintLabel_rect.xMin, itemsizes_hintLabel_rect.yMax + itemSizeBlock_spacing, itemSizeBlock_width, itemSizeBlock_height);
		Rect itemHeightSize_rect = new Rect(itemWidthSize_rect.xMin, itemWidthSize_rect.yMax + itemSizeBlock_spacing, itemWidthSize_rect.width, itemWidthSize_rect.height);
		// Rows stack as length, width, height, then height above floor. With disableThickness the
		// width row is not drawn and the height row moves up into its slot. Default example:
		// length 175–212, width 232–269, height 289–326, or 232–269 when width is hidden.
		Rect itemThicknessSize_rect = new Rect(itemWidthSize_rect.xMin, links.roomCreator.changedRoomItem.disableThickness ? itemWidthSize_rect.yMax + itemSizeBlock_spacing : itemHeightSize_rect.yMax + itemSizeBlock_spacing, itemWidthSize_rect.width, itemWidthSize_rect.height);
		Rect itemOverheightSize_rect = new Rect(itemWidthSize_rect.xMin, itemThicknessSize_rect.yMax + itemSizeBlock_spacing, itemWidthSize_rect.width, itemWidthSize_rect.height);
		// The "to ceiling" button, 180 px wide, sits right of the height row and is vertically
		// centred on it. The second such button lines up the same way with the height-above-floor
		// row.
		Rect applyHeightToCeilButton_rect = new Rect(itemThicknessSize_rect.xMax + links.guiManagerGeneral.standartOffset_02, itemThicknessSize_rect.yMin + itemSizeBlock_height/2f - applyButton_height/2f, 180, applyButton_height);
		Rect applyOverHeightToCeilButton_rect = new Rect(itemOverheightSize_rect.xMax + links.guiManagerGeneral.standartOffset_02, itemOverheightSize_rect.yMin + itemSizeBlock_height / 2f - applyButton_height/2f, applyHeightToCeilButton_rect.width, applyButton_height);
		// A vertical 2 px divider sits after the buttons. Its height is the window height minus
		// twice the top margin minus 200, so 600 - 90 - 200 = 310.
		Rect separator_rect = new Rect(applyHeightToCeilButton_rect.xMax + 10f, itemsizes_hintLabel_rect.yMin, 2f, itemSizesWindow_rect.height - itemsizes_hintLabel_rect.yMin * 2 - 200);

		//Превью объекта
		Rect previewItemImageArea_rect = new Rect(separator_rect.xMax + 10f, separator_rect.yMin, itemSizesWindow_rect.width - separator_rect.xMax - 20f, separator_rect.yMax - separator_rect.yMin);

		//Слои
		Rect layouts_checkbox_rect = new Rect(previewItemImageArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, previewItemImageArea_rect.yMin + links.guiManagerGeneral.standartOffset_02, 200, 30f);
		// The toggles stack in the preview area's top-left corner. They are drawn after the
		// preview texture, so they appear on top of it.
		Rect behindLayouts_checkbox_rect = new Rect(layouts_checkbox_rect.xMin, layouts_checkbox_rect.yMax + links.guiManagerGeneral.standartOffset_01, layouts_checkbox_rect.width, layouts_checkbox_rect.height);
		Rect overLayouts_checkbox_rect = new Rect(layouts_checkbox_rect.xMin, behindLayouts_checkbox_rect.yMax + links.guiManagerGeneral.standartOffset_01, layouts_checkbox_rect.width, layouts_checkbox_rect.height);

		//Сохранение размеров
		Rect continueButton_rect = new Rect(50, itemSizesWindow_rect.height - 60f - 20f, mainButton_width, 60f);
		Rect changeColorButton_rect = new Rect(continueButton_rect.xMax + links.guiManagerGeneral.standartOffset_02, continueButton_rect.yMin, continueButton_rect.width, continueButton_rect.height);

		// The hint is built from Russian fragments and translated as a whole. Doors and windows
		// get their own noun, and every other type falls into the plumbing wording.
		string hintText = "Введите габаритные размеры ";


		if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Door)	
			hintText += "двери";
		else if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window)
			hintText += "окна";
		else
			hintText += "сантехники";
		hintText += ".";


		GUI.Label(itemsizes_hintLabel_rect, Translator.GetString(hintText) + "\n" + Translator.GetString("На уже установленные предметы\nизменения не распостраняются."), styles.label_15);

		// Index mapping into roomItemEnteredSize and the text buffers: 0 length, 2 width, 1
		// height, 3 height above floor. Width and height use indexes 2 and 1, not the order the
		// rows appear in.
		ShowItemsizesBlock(itemWidthSize_rect, Translator.GetString("Длина"), 0);
		if (!links.roomCreator.changedRoomItem.disableThickness)
			ShowItemsizesBlock(itemHeightSize_rect, Translator.GetString("Ширина"), 2);
		ShowItemsizesBlock(itemThicknessSize_rect, Translator.GetString("Высота"), 1);
		if (links.roomCreator.changedRoomItem.allowOverHeight)
			ShowItemsizesBlock(itemOverheightSize_rect, Translator.GetString("Высота над полом"), 3);

		if (links.roomCreator.changedRoomItem.allowHeightToCeilButton)
			if (GUI.Button(applyHeightToCeilButton_rect, Translator.GetString("До потолка"), styles.standartBlueButton_02))
				ItemSizesWindow_HeightToCeilButton_Click();

		if (links.roomCreator.changedRoomItem.allowOverHeightToCeilButton)
			if (GUI.Button(applyOverHeightToCeilButton_rect, Translator.GetString("Под потолок"), styles.standartBlueButton_02))
				ItemSizesWindow_OverHeightToCeilButton_Click();

		// The preview camera's aspect follows the preview rect each pass. Its render texture is
		// created lazily when it is missing or not created, unless disableCreateRT is set or the
		// area has zero width.
		links.cameraManager.camera_previewItem.aspect = previewItemImageArea_rect.width / previewItemImageArea_rect.height;
		if (links.guiManager.previewItemRT == null || !links.guiManager.previewItemRT.IsCreated())
			if (!links.guiManager.disableCreateRT)
				if (previewItemImageArea_rect.width != 0)
					links.general.CreateRenderTexture(ref links.guiManager.previewItemRT, links.cameraManager.camera_previewItem, previewItemImageArea_rect);

		if (links.guiManager.previewItemRT)
			GUI.DrawTexture(previewItemImageArea_rect, links.guiManager.previewItemRT, ScaleMode.StretchToFill, false);

		GUI.Box(separator_rect, string.Empty, styles.verticalSeparator);

		//Отображать галочки слоёв только если они доступны для настройки
		if (links.roomCreator.changedRoomItem.allowLayoutOptions)
		{
			// Labels start empty, and only Bath and HorizontalBox set text. Other types with
			// allowLayoutOptions get toggles without captions.
			string label1 = string.Empty;
			string label2 = string.Empty;
			string label3 = string.Empty;

			if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Bath)
			{
				label1 = Translator.GetString("Разрешить плитки на ванне");
				label2 = Translator.GetString("Разрешить плитки за ванной");
				label3 = Translator.GetString("Разрешить плитки под ванной");
			}

			if (links.roomCreator.changedRoomItem.roomItemType == ItemType.HorizontalBox)
			{
				label1 = Translator.GetString("Разрешить плитки на коробе");
				label2 = Translator.GetString("Разрешить плитки за коробом");
				label3 = Translator.GetString("Разрешить плитки под коробом");
			}

			// Each button works as a checkbox: orange when its flag is true, gray when false, and
			// a click flips the flag on changedRoomItem directly. The "on item" toggle appears
			// only when allowLayoutOnThisRoomItem is set.
			if (links.roomCreator.changedRoomItem.allowLayoutOnThisRoomItem)
				if (GUI.Button(layouts_checkbox_rect, label1, links.roomCreator.changedRoomItem.allowLayoutForItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))
					links.roomCreator.changedRoomItem.allowLayoutForItem = !links.roomCreator.changedRoomItem.allowLayoutForItem;

			if (GUI.Button(behindLayouts_checkbox_rect, label2, links.roomCreator.changedRoomItem.allowLayoutBehindItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))
				links.roomCreator.changedRoomItem.allowLayoutBehindItem = !links.roomCreator.changedRoomItem.allowLayoutBehindItem;

			if (GUI.Button(overLayouts_checkbox_rect, label3, links.roomCreator.changedRoomItem.allowLayoutUnderItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))
				links.roomCreator.changedRoomItem.allowLayoutUnderItem = !links.roomCreator.changedRoomItem.allowLayoutUnderItem;
		}

		// Windows and doors get "Continue", which starts placing them through StartAddWindow or
		// StartAddDoor. Other items get "Save and close". In every case the dialog is then closed
		// with roomItems[0], so that list must not be empty.
		if (GUI.Button(continueButton_rect, links.roomCreator.changedRoomItem.roomItemType == ItemType.Window || links.roomCreator.changedRoomItem.roomItemType == ItemType.Door ? Translator.GetString("Продолжить") : Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window)
			{
				links.guiManager.StartAddWindow();
			}
			else if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Door)
			{
				links.guiManager.StartAddDoor();
			}

			links.guiManager.OpenCloseItemSizesWindow(false, links.roomCreator.roomItems[0]);
		}

		// Color is editable only when the item's first color renderer exists and its shared
		// material has a _ColorBase property. The Count check comes first, so an empty list never
		// reaches the indexer.
		bool allowChangeColor = false;
		if (links.roomCreator.changedRoomItem != null) { Item item = links.roomCreator.changedRoomItem.model.GetComponent<Item>(); allowChangeColor = item.renderersForChangeColor.Count > 0 && item.renderersForChangeColor[0] && item.renderersForChangeColor[0].sharedMaterial.HasProperty("_ColorBase"); }
		if (allowChangeColor)
			if (GUI.Button(changeColorButton_rect, Translator.GetString("Изменить цвет"), styles.standartBlueButton_02))
				links.guiManager.OpenCloseItemColorWindow(true);
		GUI.EndGroup();

		links.guiManager.EnableGUI(guiState);

		// Drawn after the group has ended and the GUI state is restored. It sits 10 px below the
		// preview's bottom edge in screen coordinates.
		if (links.guiManager.onShowItemColorWindow)
			ShowItemColorWindow(itemSizesWindow_rect.yMin + previewItemImageArea_rect.yMax + 10);
	}

	/// <summary>
	/// Draws one dimension row: label, left arrow, value field, right arrow and an "mm" unit label.
	/// The field edits the text buffer textfieldvalue_itemsizes[_index], and the stored size is the
	/// string in roomItemEnteredSize[_index]. Values go between the two through UnitsManager
	/// conversions.
	/// </summary>
	void ShowItemsizesBlock(Rect _rectBlock, string _text, int _index)
	{
		GUI.BeginGroup(_rectBlock, string.Empty);

		float btn_height = 20f;
		float txt_height = 35f;
		float textField_height = _rectBlock.height;

		float arrow_width = 14f;
		float arrow_height = _rectBlock.height;
		// On the terminal version the arrows are twice as wide and the field takes half the row
		// height, centred vertically.
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			arrow_width = 14f * 2f;

			textField_height = _rectBlock.height/2f;
		}

		// The label is 35 px tall for the height-above-floor row and 20 px for the others, centred
		// in the row.
		Rect label_rect = new Rect(0, _rectBlock.height / 2f - (_index == 3 ? txt_height : btn_height) / 2f, 90f, _index == 3 ? txt_height : btn_height);
		Rect leftButton_rect = new Rect(label_rect.xMax, 0, arrow_width, arrow_height);
		Rect size_rect = new Rect(leftButton_rect.xMax, _rectBlock.height / 2f - textField_height/2, 120, textField_height);
		Rect rightButton_rect = new Rect(size_rect.xMax, 0, arrow_width, arrow_height);
		Rect unit_rect = new Rect(rightButton_rect.xMax + 5.0f, _rectBlock.height / 2f - btn_height / 2f, 25f, btn_height);

		GUI.Box(label_rect, _text, styles.label_01);

		// Screen-space rect of the field. A mouse press on it applies this index's sizes, but only
		// while the GUI is enabled, so not while the color window is open.
		Rect global_textfieldRect = new Rect(itemSizesWindow_rect.xMin + _rectBlock.xMin + size_rect.xMin, itemSizesWindow_rect.yMin + _rectBlock.yMin + size_rect.yMin, size_rect.width, size_rect.height);
		if (links.guiManager.currentEventType == EventType.MouseDown && global_textfieldRect.Contains(links.inputManager.mousePositionInGUI) && GUI.enabled)
			links.guiManager.ApplyItemSizes(_index);

		bool b_updateSize = false;

		//Без этого значения сбрасывались при каждом перерисовывании интерфейса
		string sizeChanged = string.Empty;
		// On the terminal version the buffer is reloaded from the stored size on every pass.
		// Elsewhere it is reloaded only after a commit sets needReset, so typing is kept between
		// passes.
		if (links.settingsManager.isQuavirixTerminalVersion || (textfieldvalue_itemsizes_needReset[_index]))
		{
			//изменение величин при смене mm на inch и обратно
			float insh_by_i = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.changedRoomItem.roomItemEnteredSize[_index]), Units.inch);

			//Записываем в ячейку инпута округленное значение до двух знаков после точки
			sizeChanged = UnitsManager.GetStringFromFloat(insh_by_i, 0, 2, 32);
			textfieldvalue_itemsizes[_index] = sizeChanged;

			textfieldvalue_itemsizes_needReset[_index] = false;
		}

		//текстовое поле
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			// On the terminal version the field is a button that opens the on-screen keyboard,
			// keyed "itemSize_" plus the index. CheckTouchScreenKeyboard writes into the buffer by
			// reference, and its result marks the value for commit.
			bool clickedByScreenKeyboard = false;
			if (GUI.Button(size_rect, textfieldvalue_itemsizes[_index], styles.textField))
			{
				Rect parentRect = GetWorldRect(
					new Rect[] { itemSizesWindow_rect, _rectBlock },
					size_rect);

				// The keyboard's parent rect is set to the field's screen rect before the keyboard
				// is opened.
				virtualKeyboard_parentRect = parentRect;

				links.guiManagerGeneral.OpenTouchScreenKeyboard("itemSize_" + _index, textfieldvalue_itemsizes[_index],
					UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch),
					1,
					false, false, false, false, string.Empty, "размер");
			}

			clickedByScreenKeyboard = links.guiManagerGeneral.CheckTouchScreenKeyboard("itemSize_" + _index, ref textfieldvalue_itemsizes[_index], false);
			if (clickedByScreenKeyboard)
				b_updateSize = true;
		}
		else
		{
			// On desktop a typed value is committed when the mouse is pressed anywhere outside the
			// field.
			textfieldvalue_itemsizes[_index] = GUI.TextField(size_rect, textfieldvalue_itemsizes[_index], styles.textField);

			Rect itemSizesWindow_textFieldRect = GetWorldRect(new Rect[] { itemSizesWindow_rect, _rectBlock }, size_rect);

			if (eventType == EventType.MouseDown && !itemSizesWindow_textFieldRect.Contains(eventMousePosition))
				b_updateSize = true;
		}

		//если новое значение отличается от текущего
		if (b_updateSize && !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_itemsizes[_index]), Units.mm), Tools.TrimStringToFloat_float(links.roomCreator.changedRoomItem.roomItemEnteredSize[_index]), 0.5f))
		{
			// A commit happens only when the converted buffer and the stored size are not equal
			// under Tools.Apr with 0.5. The size is stored as a formatted string and applied, and
			// needReset makes the next pass reload the normalized value into the field.
			links.roomCreator.changedRoomItem.ChangeEnteredSize(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_itemsizes[_index]), Units.mm).ToString(SettingsManager.measurementSystemFormatToString), _index);

			links.guiManager.ApplyItemSizes(_index);

			textfieldvalue_itemsizes_needReset[_index] = true;
		}
		
		// RepeatButton returns true on each pass while held, so the size keeps stepping by -1 or
		// +1 for as long as the arrow is pressed.
		if (GUI.RepeatButton(leftButton_rect, string.Empty, styles.textFieldArrowLeft_01))
		{
			links.guiManager.IncreaseItemSize(_index, -1f);
		}

		if (GUI.RepeatButton(rightButton_rect, string.Empty, styles.textFieldArrowRight_01))
		{
			links.guiManager.IncreaseItemSize(_index, 1f);
		}

		// The unit label is always mm, whatever the conversions above.
		GUI.Box(unit_rect, UnitsManager.GetUnitStringByEnum(Units.mm), styles.label_01);

		GUI.EndGroup();
	}

	/// <summary>
	/// Palette window, 830 × 300, centred horizontally on screen at _yMin. Swatch colors come from
	/// roomItemsColors and icons from roomItemsColorIcons at the same index, so the icon list must
	/// be at least as long. Its layout uses mainButton_width, mainButton_height and briefs_height.
	/// </summary>
	void ShowItemColorWindow(float _yMin)
	{
		bool window_showed = links.guiManager.onShowWaitWindow;
		if (!window_showed)
			links.guiManager.FadeGUI();

        float itemColorWindow_width = 830f;

        Rect itemColorWindow_rect = new Rect(Screen.width / 2f - itemColorWindow_width / 2f, _yMin, itemColorWindow_width, 300);

        RoomItem changedItem = links.roomCreator.changedRoomItem;
		Item model_item = changedItem.model.GetComponent<Item>();
		Item preview_item = links.roomCreator.previewedItem.GetComponent<Item>();

		GUI.BeginGroup(itemColorWindow_rect, string.Empty, styles.window);

		Rect label_rect = new Rect(120, 55, 505, briefs_height);
		List<Rect> icon_rects = new List<Rect>();
		// The first swatch sits at x 67, 34 px below the label. Swatches 1–9 each go 73 px right
		// of the previous one, so swatch 9 is at x = 67 + 9 * 73 = 724. Swatch 10 starts a second
		// row 34 px lower, and later ones continue to the right.
		for (int i = 0; i < links.roomCreator.roomItemsColors.Count; i++)
		{
			Rect lastRect = Tools.GetLastRect(icon_rects);

			Rect icon_rect = new Rect();
			if (i == 0)
				icon_rect = new Rect(67f, label_rect.yMax + 34f, 58f, 58f);
			else if (i <= 9)
				icon_rect = new Rect(lastRect.xMax + 15f, lastRect.yMin, lastRect.width, lastRect.height);
			else if (i == 10)
				icon_rect = new Rect(67f, lastRect.yMax + 34f, 58f, 58f);
			else
				icon_rect = new Rect(lastRect.xMax + 15f, lastRect.yMin, lastRect.width, lastRect.height);

			icon_rects.Add(icon_rect);
		}

		Rect complete_button_rect = new Rect(itemColorWindow_rect.width - mainButton_width - 5f, itemColorWindow_rect.height - mainButton_height - 5f, mainButton_width, mainButton_height);

		GUI.Label(label_rect, Translator.GetString("Выберите цвет для предмета"), styles.label_02);

		for (int i = 0; i < icon_rects.Count; i++)
		{
			Color col = links.roomCreator.roomItemsColors[i];
			GUI.DrawTexture(icon_rects[i], links.roomCreator.roomItemsColorIcons[i], ScaleMode.StretchToFill);
			if (GUI.Button(icon_rects[i], string.Empty, GUIStyle.none))
			{
				// Sets _ColorBase on the shared materials of the placed model and the preview.
				// Changing a shared material affects every renderer that uses it, not only this
				// item.
				foreach (MeshRenderer renderer in model_item.renderersForChangeColor)
				{
					renderer.sharedMaterial.SetColor("_ColorBase", col);
				}

				foreach (MeshRenderer renderer in preview_item.renderersForChangeColor)
				{
					renderer.sharedMaterial.SetColor("_ColorBase", col);
				}
			}

			// The green frame marks the swatch whose color equals the model's first renderer's
			// current _ColorBase.
			if (col == model_item.renderersForChangeColor[0].sharedMaterial.GetColor("_ColorBase"))
			{
				Rect selectionRect = new Rect(icon_rects[i].xMin - 9, icon_rects[i].yMin - 8, icon_rects[i].width + 18, icon_rects[i].height + 16);
				GUI.Box(selectionRect, string.Empty, styles.selectionFrame_green);
			}
		}

		// Colors are already applied when a swatch is clicked, so this button only closes the
		// window.
		if (GUI.Button(complete_button_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
			links.guiManager.OpenCloseItemColorWindow(false);

		GUI.EndGroup();
	}

	/// <summary>
	/// Kitchen outline window: instruction, remove-last-point and align-points buttons, the
	/// top-down camera_in view drawn from roomRT, zoom buttons, Reset and Next. Its screen rect and
	/// zoom panel rect go to guiManager for input handling. Controls are disabled while the
	/// self-intersection warning is shown.
	/// </summary>
	void ShowRoomSizesWindow_kitchen()
	{
		string curInstruction = Translator.GetString(roomSizesWindow_kitchen_opening_hint);

		GUIState guiState = links.guiManager.DisableGUI(links.guiManager.onShowRoomSelfIntersectWarningWindow);

		if (!links.guiManager.onShowWaitWindow)
			links.guiManager.FadeGUI();

		// The window fills the screen less 200 px in width and 40 px in height. At 1920 × 1080 it
		// is 1720 × 1040 at (100, 20).
		float roomSizesWindow_width = Screen.width - 200f;
		float roomSizesWindow_height = Screen.height - 40f;
		roomSizesWindow_rect = new Rect(Screen.width / 2f - roomSizesWindow_width / 2f, Screen.height / 2f - roomSizesWindow_height / 2f, roomSizesWindow_width, roomSizesWindow_height);
		links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;

		Rect topLabel = new Rect(50f, 20f, roomSizesWindow_rect.width - 50 - 20, 25);
		Rect label2 = new Rect(50, topLabel.yMax + 20, 190, 30);
		Rect label3 = new Rect(label2.xMin, label2.yMax + 2, label2.width, label2.height);
		Rect leftMenuComplete_button_rect = new Rect(roomSizesWindow_rect.width - mainButton_width - 5f, roomSizesWindow_rect.height - mainButton_height - 5f,
			mainButton_width, mainButton_height);
		Rect leftMenuReset_button_rect = new Rect(leftMenuComplete_button_rect.xMin - mainButton_width - 2f, leftMenuComplete_button_rect.yMin,
			leftMenuComplete_button_rect.width, leftMenuComplete_button_rect.height);

		float cameraArea_y = topLabel.yMax + 10;
		// The camera area runs from 20 px right of the buttons to 20 px before the window's right
		// edge, and from 10 px under the title to 10 px above the bottom buttons. With label2.xMax
		// at 240 it starts at x 260 and is W - 280 wide.
		cameraArea_rect = new Rect(label2.xMax + 20f, cameraArea_y, roomSizesWindow_rect.width - label2.xMax - 40f, roomSizesWindow_rect.height - cameraArea_y - (roomSizesWindow_rect.height - leftMenuComplete_button_rect.yMin) - 10f);

		Rect cameraZoomOutButton_rect = new Rect(cameraArea_rect.xMax - 32 - 2, cameraArea_rect.yMin + 2, 32, 32);
		Rect cameraZoomInButton_rect = new Rect(cameraZoomOutButton_rect.xMin, cameraZoomOutButton_rect.yMax + 1, cameraZoomOutButton_rect.width, cameraZoomOutButton_rect.height);
		// Screen rect covering both zoom buttons, 32 + 1 + 32 = 65 px tall, so the input side can
		// tell clicks there apart from clicks on the drawing.
		links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + cameraZoomOutButton_rect.xMin, roomSizesWindow_rect.yMin + cameraZoomOutButton_rect.yMin, cameraZoomOutButton_rect.width, cameraZoomInButton_rect.yMax - cameraZoomOutButton_rect.yMin);

		GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);

		// After the render texture is created, the camera view and the visual sizes are refreshed
		// once so the first frame is right.
		if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated())
			if (!links.guiManager.disableCreateRT)
				if (cameraArea_rect.width != 0)
				{
					links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
					links.cameraManager.UpdateCameraView(true);
					links.cameraManager.UpdateAllVisualSizes(true);
				}

            GUI.Box(topLabel, curInstruction, styles.label_02);

        // The disabled state is restored before the buttons are drawn, so it only decides whether
        // the fade overlay covers both buttons while no room has been created.
        GUIState guiState_undoButton = links.guiManager.DisableGUI(!links.roomCreator.roomCreated);
			if (!GUI.enabled)
				links.guiManager.FadeGUI(new Rect(label2.xMin, label2.yMin, label2.width, label3.yMax - label2.yMin));
			links.guiManager.EnableGUI(guiState_undoButton);
		if (GUI.Button(label2, Translator.GetString("Убрать посл. точку"), styles.standartBlueButton_02))			
			links.roomCreator.RemoveLastPoint();

		// The align toggle is orange while point-to-point alignment is on, and each click flips
		// it.
		if (GUI.Button(label3, 
				Translator.GetString("Выравнивание точек"), 
				links.roomCreator.allowAlignPointToPoint ? styles.standartOrangeButton_02 : styles.standartBlueButton_02))
			links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;

		if ((bool)links.guiManager.roomRT)
			GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);

        // Held zoom buttons call ZoomCamera on camera_in on every pass, +1 to zoom out and -1 to
        // zoom in.
        if (GUI.RepeatButton(cameraZoomOutButton_rect, string.Empty, styles.cameraControlZoomOut))
            links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);

        if (GUI.RepeatButton(cameraZoomInButton_rect, string.Empty, styles.cameraControlZoomIn))
            links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);

        if (GUI.Button(leftMenuReset_button_rect, Translator.GetString("Сбросить"), styles.standartBlueButton_02))
        {
            RoomSizesWindow_ResetButton_Click();
        }

		if (GUI.Button(leftMenuComplete_button_rect, Translator.GetString("Далее"), styles.standartOrangeButton_02))
			RoomSizesWindow_kitchen_NextButton_Click();
		GUI.EndGroup();

		// ShowSizes runs after the group has ended, so it draws in screen coordinates, and while
		// the warning state still disables the GUI.
		links.guiManager.ShowSizes();

		links.guiManager.EnableGUI(guiState);

		// The warning dialog is drawn after EnableGUI, so it stays usable while the window behind
		// it is disabled.
		if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
		{
			if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);


			return;
		}

	}
}
