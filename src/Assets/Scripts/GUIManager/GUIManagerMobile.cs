public partial class GUIManagerMobile: UnityEngine.MonoBehaviour {
	#region private
	#region methods part
	#region gui show
	#region ShowRoomItemsWindow
	/// <summary>
	/// Builds and draws the item catalog window on every GUI pass. It lays out a title strip, a
	/// three-column scrollable grid of item blocks between two scroll arrows, a camera preview
	/// area, and a done button and a reset button, using one of two arrangements chosen by
	/// orientation. All of this is drawn inside a group whose child rects are relative to
	/// roomItemsWindow_rect. Layout is recomputed on each call from ratio, so only the scroll value
	/// and the render texture carry over between passes.
	/// </summary>
	void ShowRoomItemsWindow(){
		// Height of each scroll arrow strip. Like every size here it is a design value multiplied
		// by ratio, so ratio 0.5 gives 42.5.
		var itemsBlock_height = 85 * links.guiManager.ratio;

		var offset_scroll = 0f;
		float windowWidth = 0f, windowHeight = 0f;
		var addOffset_01 = 0f;
		var addOffset_02 = 0f;
		// Used only by the horizontal branch; in the vertical branch it stays 0 and is never read.
		var roomItemsGroup_offsetFromRight = 0f;

		var group_title_rect = new UnityEngine.Rect();
		var resetRoom_rect = new UnityEngine.Rect();
		var group_roomItems_rect = new UnityEngine.Rect();
		var scrollArrowDown_rect = new UnityEngine.Rect();
		var scrollArrowUp_rect = new UnityEngine.Rect();
		var group_items_rect = new UnityEngine.Rect();

		// Horizontal arrangement: cells have a fixed size of 255 by 280 (times ratio), the list
		// sits on the left, the camera area on the right, and the buttons at the bottom right.
		if(links.guiManager.orientation == Orientation.Horizontal){
			addOffset_01 = 255 * links.guiManager.ratio;
			addOffset_02 = 280 * links.guiManager.ratio;

			roomItemsGroup_offsetFromRight = 360 * links.guiManager.ratio;

			// The 1900 by 1280 design size is scaled by ratio and clamped between 1 and the
			// general maxima. With ratio 1 and a maximum width of 1600, the width becomes 1600.
			windowWidth = UnityEngine.Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
			windowHeight = UnityEngine.Mathf.Clamp(1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

			// The window is centred on screen. Its rect is stored both on this class and on
			// guiManager, so code reading guiManager sees the current bounds.
			roomItemsWindow_rect = new UnityEngine.Rect(UnityEngine.Screen.width / 2f - windowWidth / 2, UnityEngine.Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
			links.guiManager.roomItemsWindow_rect = roomItemsWindow_rect;

			// The title strip spans the full window width and is 150 (times ratio) tall at the top
			// of the window group.
			group_title_rect = new UnityEngine.Rect(0, 0, windowWidth, 150 * links.guiManager.ratio);

			var scroll_items_offsetFromLeft = 80 * links.guiManager.ratio;

			// The visible list is exactly three cells wide and three rows tall, with
			// standartOffset_01 gaps between cells. ShowRoomItemBlock spaces its cells with the
			// same gap, so the three columns fill this width exactly.
			var listRect_width = addOffset_01 * 3 + links.guiManagerGeneral.standartOffset_01 * 2;
			var listRect_height = addOffset_02 * 3 + links.guiManagerGeneral.standartOffset_01 * 2;

			// Up arrow, list and down arrow are stacked under the title, separated by
			// standartOffset_01. All three share the 80 (times ratio) left margin and the list
			// width.
			scrollArrowUp_rect = new UnityEngine.Rect(scroll_items_offsetFromLeft, group_title_rect.yMax + links.guiManagerGeneral.standartOffset_01, listRect_width, itemsBlock_height);
			group_roomItems_rect = new UnityEngine.Rect(scroll_items_offsetFromLeft, scrollArrowUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, listRect_width, listRect_height);
			scrollArrowDown_rect = new UnityEngine.Rect(scrollArrowUp_rect.xMin, group_roomItems_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollArrowUp_rect.width, scrollArrowUp_rect.height);

			// Content height beyond the visible part, assuming twelve rows of three, which matches
			// the 36 ShowRoomItemBlock calls below. It is 12 cell heights plus 11 gaps, minus 3
			// cells and 2 gaps, leaving 9 cells and 9 gaps. With ratio 1 and a gap of 20, that is
			// 9*280+9*20 = 2700.
			var listRect_addedHeight = addOffset_02 * 12 + links.guiManagerGeneral.standartOffset_01 * 11 - group_roomItems_rect.height;
			// Stored so ScrollList can bound the scroll value when an arrow is pressed.
			links.guiManagerGeneral.roomItems_list_scrollHeight = listRect_addedHeight;

			// The scroll value is used as a fraction of the extra height, and the product is
			// clamped to [0, extra]. For example, 0.5 of 2700 shifts the blocks up by 1350. When
			// the content fits the visible list, the offset stays 0.
			offset_scroll = listRect_addedHeight > 0 ? UnityEngine.Mathf.Clamp(listRect_addedHeight * links.guiManager.roomItems_list_scrollValue, 0, listRect_addedHeight) : 0;

			// The done button is inset from the right edge by the same 80 (times ratio) margin,
			// with its bottom aligned to the bottom of the down arrow. The reset button sits
			// directly left of it, separated by one gap and with the same width.
			group_items_rect = new UnityEngine.Rect(windowWidth - roomItemsGroup_offsetFromRight - scroll_items_offsetFromLeft, scrollArrowDown_rect.yMax - links.guiManagerGeneral.standartButton_height_01, roomItemsGroup_offsetFromRight, links.guiManagerGeneral.standartButton_height_01);
			resetRoom_rect = new UnityEngine.Rect(group_items_rect.xMin - roomItemsGroup_offsetFromRight - links.guiManagerGeneral.standartOffset_01, group_items_rect.yMin, roomItemsGroup_offsetFromRight, links.guiManagerGeneral.standartButton_height_01);

            var offset_Y = group_title_rect.yMax + links.guiManagerGeneral.standartOffset_01;

			// The camera area fills the space right of the list, from one gap below the title to
			// one gap above the button row, with a gap kept on both horizontal sides.
			cameraArea_rect = new UnityEngine.Rect(group_roomItems_rect.xMax + links.guiManagerGeneral.standartOffset_01, offset_Y, windowWidth - group_roomItems_rect.xMax - links.guiManagerGeneral.standartOffset_01 * 2, group_items_rect.yMin - offset_Y - links.guiManagerGeneral.standartOffset_01);
		}
		else{
			// Vertical arrangement: the design size is swapped to 1280 by 1900, the camera area is
			// on top, the grid spans the full inner width below it, and the buttons sit at the
			// bottom.
			windowWidth = UnityEngine.Mathf.Clamp(1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
			windowHeight = UnityEngine.Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

			roomItemsWindow_rect = new UnityEngine.Rect(UnityEngine.Screen.width / 2f - windowWidth / 2, UnityEngine.Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
			links.guiManager.roomItemsWindow_rect = roomItemsWindow_rect;

			group_title_rect = new UnityEngine.Rect(0, 0, windowWidth, 150 * links.guiManager.ratio);

			var scroll_items_offsetFromLeft = 80 * links.guiManager.ratio;
			var listRect_offsetFromLeft = scroll_items_offsetFromLeft;
			var listRect_width = windowWidth - listRect_offsetFromLeft * 2;

			// Cell width is chosen so that three cells and two standartOffset_02 gaps fill the
			// list. For a 1280-wide window with an 80 margin and a gap of 20, the list is 1120
			// wide and each cell is (1120-40)/3 = 360.
			addOffset_01 = (listRect_width - links.guiManagerGeneral.standartOffset_02 * 2) / 3;
			addOffset_02 = 265 * links.guiManager.ratio;

			var listRect_height = addOffset_02 * 3 + links.guiManagerGeneral.standartOffset_01 * 2;

			// Reset button at the bottom left and done button at the bottom right, both with the
			// standard button size and 80 (times ratio) above the bottom edge.
			resetRoom_rect = new UnityEngine.Rect(listRect_offsetFromLeft, windowHeight - links.guiManagerGeneral.standartButton_height_01 - scroll_items_offsetFromLeft, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			group_items_rect = new UnityEngine.Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - listRect_offsetFromLeft, resetRoom_rect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

            var offset_Y = group_title_rect.yMax + links.guiManagerGeneral.standartOffset_01;

			// The camera height is whatever remains between the title and the button row after
			// reserving the list height, two arrow strips and four gaps.
			cameraArea_rect = new UnityEngine.Rect(listRect_offsetFromLeft, offset_Y, windowWidth - listRect_offsetFromLeft * 2, group_items_rect.yMin - offset_Y - listRect_height - itemsBlock_height * 2 - links.guiManagerGeneral.standartOffset_01 * 4);

			// Arrows and list are placed under the camera area, so their vertical positions depend
			// on the camera height just computed.
			scrollArrowUp_rect = new UnityEngine.Rect(listRect_offsetFromLeft, cameraArea_rect.yMax + links.guiManagerGeneral.standartOffset_01, listRect_width, itemsBlock_height);
			group_roomItems_rect = new UnityEngine.Rect(listRect_offsetFromLeft, scrollArrowUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, listRect_width, listRect_height);
			scrollArrowDown_rect = new UnityEngine.Rect(scrollArrowUp_rect.xMin, group_roomItems_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollArrowUp_rect.width, scrollArrowUp_rect.height);

			// Same twelve-row scroll range as the horizontal branch, here with 265 (times ratio)
			// cell heights.
			var listRect_addedHeight = addOffset_02 * 12 + links.guiManagerGeneral.standartOffset_01 * 11 - group_roomItems_rect.height;
			links.guiManagerGeneral.roomItems_list_scrollHeight = listRect_addedHeight;

			offset_scroll = listRect_addedHeight > 0 ? UnityEngine.Mathf.Clamp(listRect_addedHeight * links.guiManager.roomItems_list_scrollValue, 0, listRect_addedHeight) : 0;
		}

		// The list group's rect is converted with the window rect as its parent and published on
		// guiManager for code outside this GUI pass.
		links.guiManager.roomItemsGroup_rect = this.GetWorldRect(new UnityEngine.Rect[]{ roomItemsWindow_rect }, group_roomItems_rect);

		// The room render texture is recreated only when it is missing, not created, or no longer
		// set on camera_in. A texture that already exists keeps its size even if cameraArea_rect
		// has changed since it was made.
		if(links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated() || links.cameraManager.camera_in.targetTexture == null){
			// Creation is skipped when it is disabled or the camera area has zero width. After a
			// new texture is made, the camera view and visual sizes are refreshed so they match
			// it.
			if(!links.guiManager.disableCreateRT && cameraArea_rect.width != 0){
				links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);

				links.cameraManager.UpdateCameraView(true);
				links.cameraManager.UpdateAllVisualSizes(true);
			}
		}

		// DisableGUI receives whether the sizes window is open and a fade colour. Its return value
		// must be passed back to EnableGUI at the end, so everything in between is drawn in that
		// state, while the sizes window is drawn after EnableGUI.
		var et = links.guiManager.DisableGUI(links.guiManager.onShowItemSizesWindow, links.guiManager.fadeColor_02);
			// Draw order is fade, then shadow, then the window, so each later element covers the
			// earlier ones.
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(roomItemsWindow_rect);

			// Until the matching EndGroup, coordinates are relative to roomItemsWindow_rect.
			UnityEngine.GUI.BeginGroup(roomItemsWindow_rect, string.Empty, styles.window);
				UnityEngine.GUI.DrawTexture(group_title_rect, guitextures.window_title_background, UnityEngine.ScaleMode.StretchToFill);
				links.guiManagerGeneral.ShowLabel(group_title_rect, Translator.GetString("Перетащите сантехнику на планировку"), "434343", 50, UnityEngine.TextAnchor.MiddleCenter);

				// The nested group clips the blocks to the visible list area, so scrolled-out rows
				// are cut off.
				UnityEngine.GUI.BeginGroup(group_roomItems_rect);
					// Cleared before the blocks register their icon rects again, so the list holds
					// only this pass's rects instead of growing on every call.
					links.inputManager.itemIconRects.Clear();
					// i is the next free grid slot. ShowRoomItemBlock advances it only for items
					// it actually draws, so hidden items leave no hole. Grid position follows the
					// call order, not the roomItems index: the second visible call lands in row 0,
					// column 1.
					var i = 0;

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Сантехнический\nкороб"), links.roomCreator.roomItems[11]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Ванна"), links.roomCreator.roomItems[0]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Раковина с пьедесталом"), links.roomCreator.roomItems[14]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Унитаз"), links.roomCreator.roomItems[3]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Угловая ванна"), links.roomCreator.roomItems[6]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Ванна на ножках"), links.roomCreator.roomItems[18]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Ванна круглая"), links.roomCreator.roomItems[20]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Ванна угловая круглая с уголком"), links.roomCreator.roomItems[19]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душевая кабина"), links.roomCreator.roomItems[1]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Угловая душевая кабина"), links.roomCreator.roomItems[2]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ бокс"), links.roomCreator.roomItems[23]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ стеклянное ограждение"), links.roomCreator.roomItems[24]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ стеклянное ограждение 1"), links.roomCreator.roomItems[21]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ стеклянное ограждение 2"), links.roomCreator.roomItems[22]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ в нише"), links.roomCreator.roomItems[25]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душ поддон"), links.roomCreator.roomItems[26]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душевая кабина"), links.roomCreator.roomItems[27]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Душевая стойка"), links.roomCreator.roomItems[33]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Раковина отдельно"), links.roomCreator.roomItems[12]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Раковина со столешницей"), links.roomCreator.roomItems[13]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Раковина с тумбой\nи зеркалом"), links.roomCreator.roomItems[5]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Раковина"), links.roomCreator.roomItems[15]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Унитаз со скрытым бачком"), links.roomCreator.roomItems[4]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Унитаз в угол"), links.roomCreator.roomItems[16]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Подвесной унитаз"), links.roomCreator.roomItems[17]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Писсуар"), links.roomCreator.roomItems[35]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Полотенцесушитель"), links.roomCreator.roomItems[8]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Полотенцесушитель лесенка"), links.roomCreator.roomItems[28]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Радиатор"), links.roomCreator.roomItems[32]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Бойлер"), links.roomCreator.roomItems[36]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Стиральная машина"), links.roomCreator.roomItems[7]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Шкаф"), links.roomCreator.roomItems[29]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Пенал"), links.roomCreator.roomItems[30]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Тумба"), links.roomCreator.roomItems[34]);
					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Шкаф навесной"), links.roomCreator.roomItems[31]);

					i = ShowRoomItemBlock(i, offset_scroll, addOffset_02, addOffset_01, roomItemsWindow_rect, group_roomItems_rect, Translator.GetString("Зеркало"), links.roomCreator.roomItems[37]);
				UnityEngine.GUI.EndGroup();

				// Clicks are handled immediately inside this pass, after the grid has been drawn.
				if(links.guiManagerGeneral.ShowButton(group_items_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
					this.RoomItemsWindow_DoneButton_Click();
				}
				if(links.guiManagerGeneral.ShowButton(resetRoom_rect, Translator.GetString("Удалить всё"), styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
					this.RoomItemsWindow_ResetButton_Click();
				}

				// The arrow icon is a 400 by 48 (times ratio) rect centred in the strip. Each
				// scroll step is scrollSpeed times deltaTime, so it scales with frame time. The
				// down arrow passes -1, the up arrow +1, and both are bounded by the stored scroll
				// height.
				if(links.guiManagerGeneral.ShowButton_InputMouse(scrollArrowDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, UnityEngine.TextAnchor.UpperLeft, new UnityEngine.Rect(scrollArrowDown_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrowDown_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(UnityEngine.Rect), true, new UnityEngine.Rect[]{ roomItemsWindow_rect})){
					links.guiManagerGeneral.ScrollList(ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * UnityEngine.Time.deltaTime, -1, links.guiManagerGeneral.roomItems_list_scrollHeight);
				}
				// The up arrow reuses the down arrow's width and height for its icon rect. Both
				// strips are the same size, so the icon is centred identically.
				if(links.guiManagerGeneral.ShowButton_InputMouse(scrollArrowUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, UnityEngine.TextAnchor.UpperLeft, new UnityEngine.Rect(scrollArrowDown_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrowDown_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(UnityEngine.Rect), true, new UnityEngine.Rect[]{ roomItemsWindow_rect})){
					links.guiManagerGeneral.ScrollList(ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * UnityEngine.Time.deltaTime,  1, links.guiManagerGeneral.roomItems_list_scrollHeight);
				}

				// The Unity object test is false for a null or destroyed texture. ScaleToFit keeps
				// the texture's aspect inside the camera area.
				if(links.guiManager.roomRT){
					UnityEngine.GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, UnityEngine.ScaleMode.ScaleToFit);
				}
			UnityEngine.GUI.EndGroup();

			// This runs after the window group closes, so the dragged icon is drawn over the
			// window. selectedItem.roomItem_01 must be an element of roomItems; otherwise IndexOf
			// returns -1 and the indexer throws.
			if(links.roomCreator.selectedItem && links.roomCreator.selectedItem.alignWall_01 == null){
				links.guiManager.movedItemIcon = links.roomCreator.roomItems[links.roomCreator.roomItems.IndexOf(links.roomCreator.selectedItem.roomItem_01)].guiIcon_01;
				links.guiManager.MoveItemIcon();
			}
		links.guiManager.EnableGUI(et);

		// Drawn after EnableGUI, outside the disabled section, so the sizes window stacks on top
		// of this one.
		if(links.guiManager.onShowItemSizesWindow)
			ShowItemSizesWindow();
	}

	/// <summary>
	/// Draws one catalog cell at grid slot _index and returns the next free slot. The caller passes
	/// the cell height before the cell width.
	/// </summary>
	int ShowRoomItemBlock(int _index, float _offset_scroll, float _itemsBlock_height, float _itemsBlock_width, UnityEngine.Rect _rectWindow, UnityEngine.Rect _rectGroup, string _text, RoomItem _roomItem){
		// An item is skipped, without using a slot, when it is disabled at all, disabled in Online
		// mode, or disabled on WebGL.
		if(_roomItem.roomItemDisabled)
			return _index;
		if(links.guiManager.guiMode == GUIMode.Online && _roomItem.roomItemDisabledInWeb)
			return _index;
		if(links.general.isWebGL && _roomItem.roomItemDisabledInWebGL)
			return _index;

		var addedIndex = _index + 1;

		// Row and column in a three-column grid. Index 7 gives y = floor(7/3) = 2 and x = 7-6 = 1.
		// Round removes float error left by the subtraction.
		var y = UnityEngine.Mathf.Floor(_index / 3f);
		var x = UnityEngine.Mathf.Round(_index - y * 3);

		// Position is relative to the list group. The scroll offset is subtracted only from y, so
		// all rows move together. Row 2 with height 280, gap 20 and scroll 100 gives 560+40-100 =
		// 500.
		var itemsBlock_y_offset = y * _itemsBlock_height + y * links.guiManagerGeneral.standartOffset_01 - _offset_scroll;
		var itemsBlock_x_offset = x * _itemsBlock_width + x * links.guiManagerGeneral.standartOffset_01;

		var block_rect = new UnityEngine.Rect(itemsBlock_x_offset, itemsBlock_y_offset, _itemsBlock_width, _itemsBlock_height);

		// The cell is split top to bottom into icon, an 86 (times ratio) text strip, and a 60
		// (times ratio) button. A 280-tall cell at ratio 1 leaves the icon 134 tall.
		var itemIconOffset_from_NameBlock = 86 * links.guiManager.ratio;
		var buttonHeight = 60 * links.guiManager.ratio;

		var itemIconRect = new UnityEngine.Rect(0, 0, block_rect.width, block_rect.height - buttonHeight - itemIconOffset_from_NameBlock);
		var textRect = new UnityEngine.Rect(0, itemIconRect.yMax, block_rect.width, itemIconOffset_from_NameBlock);
		var buttonRect = new UnityEngine.Rect(0, textRect.yMax, block_rect.width, buttonHeight);

		UnityEngine.GUI.BeginGroup(block_rect);
			// Without an icon, only the icon area stays empty; the label and button are still
			// drawn.
			if(_roomItem.guiIcon_01){
				UnityEngine.GUI.DrawTexture(itemIconRect, _roomItem.guiIcon_01, UnityEngine.ScaleMode.ScaleToFit);
			}

			links.guiManagerGeneral.ShowLabel(textRect, _text, "434343", 24, UnityEngine.TextAnchor.MiddleCenter, true);

			// The click handler receives this block's RoomItem.
			if(links.guiManagerGeneral.ShowButton(buttonRect, Translator.GetString("Задать размер"), styles.standartButton_01, "ffffff", 24, UnityEngine.TextAnchor.MiddleCenter)){
				this.RoomItemBlock_ChangeItemSizeButton_Click(_roomItem);
			}

			// The icon's screen rect is built by adding the window, group and block origins. The
			// block's y already includes the scroll shift, so the registered rect follows
			// scrolling. It is added even when the block lies outside the visible list, because
			// clipping affects only drawing.
			links.inputManager.itemIconRects.Add(new RoomItemIcon(new UnityEngine.Rect(_rectWindow.xMin + _rectGroup.xMin + block_rect.xMin + itemIconRect.xMin, _rectWindow.yMin + _rectGroup.yMin + block_rect.yMin + itemIconRect.yMin, itemIconRect.width, itemIconRect.height), _roomItem));
		UnityEngine.GUI.EndGroup();

		// Returning index+1 only on this path gives the next visible item the following slot.
		return addedIndex;
	}
    #endregion
    #region ShowItemSizesWindow
    /// <summary>
    /// Draws the sizes dialog for links.roomCreator.changedRoomItem, which must be non-null. The
    /// dialog has a title built from the item type, a preview render, a row of size fields,
    /// optional ceiling buttons, optional tile-layout toggles, and a done button.
    /// </summary>
    void ShowItemSizesWindow(){
		// The title suffix depends on the item type: one word for doors, one for windows, and a
		// third for every other type. A period then closes the sentence.
		string label = Translator.GetString("Введите габаритные размеры") + " ";
		if(links.roomCreator.changedRoomItem.roomItemType == ItemType.Door)
			label += Translator.GetString("двери");
		else if(links.roomCreator.changedRoomItem.roomItemType == ItemType.Window)
			label += Translator.GetString("окна");
		else
			label += Translator.GetString("сантехники");
		label += ".";

		var groupOffset = 100 * links.guiManager.ratio;

		// The 1650 by 1150 design size is scaled and clamped like the items window, then centred
		// on screen.
		var windowWidth = UnityEngine.Mathf.Clamp(1650 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		var windowHeight = UnityEngine.Mathf.Clamp(1150 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

		itemSizesWindow_rect = new UnityEngine.Rect(UnityEngine.Screen.width / 2f - windowWidth / 2, UnityEngine.Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

		var labelHeight = 55 * links.guiManager.ratio;

		// The title starts 75 (times ratio) below the top and the subtitle sits directly under it.
		// The preview area follows after a standartOffset_02 gap, at full window width and 470
		// (times ratio) tall.
		var title_rect = new UnityEngine.Rect(0, 75 * links.guiManager.ratio, windowWidth, labelHeight);
		var subtitle_rect = new UnityEngine.Rect(0, title_rect.yMax, windowWidth, labelHeight);

		var groupBlocks_rect = new UnityEngine.Rect(0, subtitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, windowWidth, 470 * links.guiManager.ratio);

		// Number of size fields in the row: three by default, one fewer without thickness, one
		// more when height above floor is allowed, so between 2 and 4.
		var blocksCount = 3;
		if(links.roomCreator.changedRoomItem.disableThickness)
			blocksCount -= 1;
		if(links.roomCreator.changedRoomItem.allowOverHeight)
			blocksCount += 1;
		var blockWidth = 290 * links.guiManager.ratio;
		// The row spans n fields plus n-1 gaps and is centred. At ratio 1 with n = 3, it is
		// 3*290+2*100 = 1070 wide and starts at 825-535 = 290.
		var blocksWidth = blockWidth * blocksCount + groupOffset * (blocksCount - 1);
	    
		var widthPositionBlock_rect = new UnityEngine.Rect(windowWidth / 2 - blocksWidth / 2, groupBlocks_rect.yMax + links.guiManagerGeneral.standartOffset_02, blockWidth, 180 * links.guiManager.ratio);

		// The thickness rect is always computed but drawn only when thickness is enabled. Without
		// thickness, the height field follows the length field directly, so no hole remains. The
		// over-height field always follows the height field.
		var thicknessBlock_rect = new UnityEngine.Rect(widthPositionBlock_rect.xMax + groupOffset, widthPositionBlock_rect.yMin, widthPositionBlock_rect.width, widthPositionBlock_rect.height);
		var heightBlock_rect = new UnityEngine.Rect((links.roomCreator.changedRoomItem.disableThickness ? widthPositionBlock_rect.xMax : thicknessBlock_rect.xMax) + groupOffset, widthPositionBlock_rect.yMin, widthPositionBlock_rect.width, widthPositionBlock_rect.height);
		var overHeightBlock_rect =  new UnityEngine.Rect(heightBlock_rect.xMax + groupOffset, widthPositionBlock_rect.yMin, widthPositionBlock_rect.width, widthPositionBlock_rect.height);

		// The ceiling buttons sit directly under the height and over-height fields, with the same
		// widths.
		var heightButton_rect = new UnityEngine.Rect(heightBlock_rect.xMin, heightBlock_rect.yMax, heightBlock_rect.width, 70 * links.guiManager.ratio);
		var overHeightButton_rect = new UnityEngine.Rect(overHeightBlock_rect.xMin, overHeightBlock_rect.yMax, overHeightBlock_rect.width, heightButton_rect.height);

        // The three layout toggles are stacked at the top left of the preview area. They are drawn
        // after the preview texture, so they appear over it.
        var allowLayoutAllButton_rect = new UnityEngine.Rect(groupBlocks_rect.xMin + links.guiManagerGeneral.standartOffset_02, groupBlocks_rect.yMin + links.guiManagerGeneral.standartOffset_02, 670 * links.guiManager.ratio, 70 * links.guiManager.ratio);
		var allowLayoutBehindButton_rect = new UnityEngine.Rect(allowLayoutAllButton_rect.xMin, allowLayoutAllButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, allowLayoutAllButton_rect.width, allowLayoutAllButton_rect.height);
		var allowLayoutUnderButton_rect = new UnityEngine.Rect(allowLayoutAllButton_rect.xMin, allowLayoutBehindButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, allowLayoutAllButton_rect.width, allowLayoutAllButton_rect.height);

		// The done button is centred horizontally, standartOffset_02 above the bottom of the
		// window.
		var doneButton_rect = new UnityEngine.Rect(windowWidth / 2 - links.guiManagerGeneral.standartButton_width_01 / 2, itemSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - links.guiManagerGeneral.standartOffset_02, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// Uses the same disable/enable bracket as the items window, here keyed on whether the
		// colour window is open.
		var et = links.guiManager.DisableGUI(links.guiManager.onShowItemColorWindow, links.guiManager.fadeColor_02);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(itemSizesWindow_rect);
			UnityEngine.GUI.BeginGroup(itemSizesWindow_rect, string.Empty, styles.window);
				links.guiManagerGeneral.ShowLabel(title_rect, label, "434343", 48, UnityEngine.TextAnchor.MiddleCenter);
				links.guiManagerGeneral.ShowLabel(subtitle_rect, Translator.GetString("На уже установленные предметы изменения не распостраняются"), "434343", 36, UnityEngine.TextAnchor.MiddleCenter);
				// The third argument is the slot in roomItemEnteredSize: 0 for length, 2 for
				// width, 1 for height, 3 for height above floor. Draw order therefore differs from
				// slot order.
				this.ShowItemSizesBlock(widthPositionBlock_rect, Translator.GetString("Длина"), 0);
				if(!links.roomCreator.changedRoomItem.disableThickness)
					this.ShowItemSizesBlock(thicknessBlock_rect, Translator.GetString("Ширина"), 2);
				this.ShowItemSizesBlock(heightBlock_rect, Translator.GetString("Высота"), 1);
				if(links.roomCreator.changedRoomItem.allowOverHeight)
					this.ShowItemSizesBlock(overHeightBlock_rect, Translator.GetString("Высота\nнад полом"), 3);

				// When the flag is false, the && short-circuits and the button is not drawn at
				// all.
				if(links.roomCreator.changedRoomItem.allowHeightToCeilButton && links.guiManagerGeneral.ShowButton(heightButton_rect, Translator.GetString("До потолка"), styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
					this.ItemSizesWindow_HeightToCeilButton_Click();
				}

				if(links.roomCreator.changedRoomItem.allowOverHeightToCeilButton && links.guiManagerGeneral.ShowButton(overHeightButton_rect, Translator.GetString("Под потолок"), styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
					this.ItemSizesWindow_OverHeightToCeilButton_Click();
				}

				// The preview camera's aspect is set to the preview rect on every pass before the
				// texture check. Because the aspects match, drawing with StretchToFill does not
				// distort the image.
				links.cameraManager.camera_previewItem.aspect = groupBlocks_rect.width / groupBlocks_rect.height;
			    // Same creation rule as the room texture: the texture is made only when missing,
			    // not created or detached, creation is not disabled, and the width is non-zero.
			    if (links.guiManager.previewItemRT == null || !links.guiManager.previewItemRT.IsCreated() || links.cameraManager.camera_previewItem.targetTexture == null) {
			        if (!links.guiManager.disableCreateRT && groupBlocks_rect.width != 0)
			        {
			            links.general.CreateRenderTexture(ref links.guiManager.previewItemRT, links.cameraManager.camera_previewItem, groupBlocks_rect);
			        }
			    }
			
				if(links.guiManager.previewItemRT){
					// Passing false for alphaBlend draws the preview opaque.
					UnityEngine.GUI.DrawTexture(groupBlocks_rect, links.guiManager.previewItemRT, UnityEngine.ScaleMode.StretchToFill, false);
				}

                // Labels are set only for Bath and HorizontalBox. Other types with layout options
                // get buttons with empty labels.
                if (links.roomCreator.changedRoomItem.allowLayoutOptions){
					string allowLayoutForItem_label = string.Empty;
					string allowLayoutUnder_label = string.Empty;
					string allowLayoutBehind_label = string.Empty;

					if(links.roomCreator.changedRoomItem.roomItemType == ItemType.Bath){
						allowLayoutForItem_label = Translator.GetString("Разрешить плитки на ванне");
						allowLayoutBehind_label = Translator.GetString("Разрешить плитки за ванной");
						allowLayoutUnder_label = Translator.GetString("Разрешить плитки под ванной");
					}

					if(links.roomCreator.changedRoomItem.roomItemType == ItemType.HorizontalBox){
						allowLayoutForItem_label = Translator.GetString("Разрешить плитки на коробе");
						allowLayoutBehind_label = Translator.GetString("Разрешить плитки за коробом");
						allowLayoutUnder_label = Translator.GetString("Разрешить плитки под коробом");
					}

					// The on-item toggle appears only when allowLayoutOnThisRoomItem is set; the
					// behind and under toggles are always shown here.
					if(links.roomCreator.changedRoomItem.allowLayoutOnThisRoomItem){
						// Each click flips the flag, and the style shows the current state (04 on,
						// 01 off), so these buttons act as checkboxes.
						if(links.guiManagerGeneral.ShowButton(allowLayoutAllButton_rect, allowLayoutForItem_label, links.roomCreator.changedRoomItem.allowLayoutForItem ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
							links.roomCreator.changedRoomItem.allowLayoutForItem = !links.roomCreator.changedRoomItem.allowLayoutForItem;
						}
					}
					if(links.guiManagerGeneral.ShowButton(allowLayoutBehindButton_rect, allowLayoutBehind_label, links.roomCreator.changedRoomItem.allowLayoutBehindItem ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
						links.roomCreator.changedRoomItem.allowLayoutBehindItem = !links.roomCreator.changedRoomItem.allowLayoutBehindItem;
					}
					if(links.guiManagerGeneral.ShowButton(allowLayoutUnderButton_rect, allowLayoutUnder_label, links.roomCreator.changedRoomItem.allowLayoutUnderItem ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
						links.roomCreator.changedRoomItem.allowLayoutUnderItem = !links.roomCreator.changedRoomItem.allowLayoutUnderItem;
					}
				}

				// Windows and doors get a different label from all other items, but the same
				// handler runs either way.
				if(links.guiManagerGeneral.ShowButton(doneButton_rect, links.roomCreator.changedRoomItem.roomItemType == ItemType.Window || links.roomCreator.changedRoomItem.roomItemType == ItemType.Door ? Translator.GetString("Продолжить") : Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, UnityEngine.TextAnchor.MiddleCenter)){
					this.ItemSizesWindow_DoneButton_Click();
				}
			UnityEngine.GUI.EndGroup();
		links.guiManager.EnableGUI(et);
	}
	/// <summary>
	/// Draws one labelled field for slot _index of roomItemEnteredSize and writes a confirmed entry
	/// back to that slot.
	/// </summary>
	void ShowItemSizesBlock(UnityEngine.Rect _rectBlock, string _text, int _index){
		// In imperial fractional mode the field uses font size 36 and a 50 (times ratio) height,
		// instead of 60 and 75.
		var fontSize = 60;
		if(General.measurementSystem == MeasurementSystem.ImperialFractal)
			fontSize = 36;

        // The label fills the top 100 (times ratio) of the block, with its text anchored to the
        // bottom edge so it sits just above the field.
        var label_rect = new UnityEngine.Rect(0, 0 * links.guiManager.ratio, _rectBlock.width, 100 * links.guiManager.ratio);
		var mainField_rect = new UnityEngine.Rect(0, label_rect.yMax, label_rect.width, General.measurementSystem == MeasurementSystem.ImperialFractal ? 50 * links.guiManager.ratio : 75 * links.guiManager.ratio);

		UnityEngine.GUI.BeginGroup(_rectBlock, string.Empty);
			links.guiManagerGeneral.ShowLabel(label_rect, _text, "434343", 42, UnityEngine.TextAnchor.LowerCenter);

			// The stored string is parsed to a float and passed through GetLength_from_mm with
			// Units.inch. It is then formatted by GetStringFromFloat with the arguments 0, 2 and
			// 32, and that string is edited by ref.
			var text = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.changedRoomItem.roomItemEnteredSize[_index]), Units.inch);
            var text_string = UnitsManager.GetStringFromFloat(text, 0, 2, 32);

			// The id "itemSize_" plus the index keeps the up to four fields apart. The call
			// returns true when an entry is confirmed.
			var enterCondition = links.guiManagerGeneral.ShowTextfield_Terminal(mainField_rect, default(UnityEngine.Rect), null, "2a80b9", fontSize, UnityEngine.TextAnchor.MiddleCenter, true, ref text_string, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "itemSize_" + _index, "размер", 1, false, false, false, false, false);

			if (enterCondition) {
				// On confirm, the edited text is parsed and passed through GetLength_from_inch
				// with Units.mm. The result is stored as a string via ChangeEnteredSize for the
				// same slot, then ApplyItemSizes is called for that slot. ToString formats the
				// number with the current culture.
				var enteredSize = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(text_string), Units.mm);
				links.roomCreator.changedRoomItem.ChangeEnteredSize(enteredSize.ToString(), _index);
				links.guiManager.ApplyItemSizes(_index);
			}
		UnityEngine.GUI.EndGroup();
	}
    #endregion
    #endregion
    #endregion
    #endregion
}
