/*
 * Draws three parts of the mobile immediate-mode GUI: the right-hand column of action buttons, an
 * on-screen joystick with zoom buttons that turns and zooms the camera, and the modal window for
 * picking a standard room layout. Each method rebuilds its rectangles on every call from the scale
 * factor links.guiManager.ratio and shared offsets, then draws and sends clicks to click handlers
 * or to links.guiManager window methods. Some rectangles are kept in fields rather than locals, so
 * other code can read where a button last sat. Interactivity is gated by DisableGUI/EnableGUI
 * pairs that must be released in reverse order of opening.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.EventSystems;

//Менеджер GUI для мобильной версии
public partial class GUIManagerMobile : MonoBehaviour
{
	#region Панель справа с кнопками

	/// <summary>
	/// Buttons are stacked top to bottom, each placed at the previous button's yMax plus
	/// standartOffset_03, so removing or reordering one rect shifts every rect below it.
	/// </summary>
	private void ShowLayoutRightPanel_Terminal()
	{
		float panelX = rightPanel_rect.xMin;
		float panelWidth = rightPanel_rect.width;
		float buttonHeight = rightPanel_button_height;

		// True only when a tile is selected and that tile is neither a vertical or horizontal
		// border nor a one-border tile; it gates the column and row fill buttons.
		bool noTileSelected = links.layouter.selectedTile != null && links.layouter.selectedTile.tileType != TileType.VerticalBorder && links.layouter.selectedTile.tileType != TileType.HorizontalBorder && !links.layouter.selectedTile.isOneBorder;
		// True only when a wall is selected whose tiles root is not rotated and which is not the
		// floor; it additionally gates the "fill row on all walls" button.
		bool noWallIntervalSelected = links.layouter.selectedWall != null && !links.layouter.selectedWall.tilesRootRotated && !links.layouter.selectedWall.isFloor;

		changeRoomButton_rect = new Rect(panelX, rightPanel_rect.yMin, panelWidth, buttonHeight);
		editRoomSizesButton_rect = new Rect(panelX, changeRoomButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		// Outside bathroom mode the rect has zero size but keeps its y position, so the next
		// button still adds its own offset. With standartOffset_03 = 10, fill column then starts
		// at editRoomSizes.yMax + 20 instead of below a plumbing button. The zero width is also
		// what hides that button later.
		placeRoomItemsButton_rect = links.roomCreator.roomMode == RoomMode.Bathroom ? new Rect(panelX, editRoomSizesButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight) : new Rect(panelX, editRoomSizesButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, 0, 0);
		Rect fillColumnButton_rect = new Rect(panelX, placeRoomItemsButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		Rect fillRowButton_rect = new Rect(panelX, fillColumnButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		Rect fillRowAllWallsButton_rect = new Rect(panelX, fillRowButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		Rect turnLayoutOrientationButton_rect = new Rect(panelX, fillRowAllWallsButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		Rect editWallLayoutButton_rect = new Rect(panelX, turnLayoutOrientationButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		Rect setIntervalsButton_rect = new Rect(panelX, editWallLayoutButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		fullBudgetButton_rect = new Rect(panelX, setIntervalsButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);
		sendDesignProjectButton_rect = new Rect(panelX, fullBudgetButton_rect.yMax + links.guiManagerGeneral.standartOffset_03, panelWidth, buttonHeight);

		// The mode toggle sits to the left of the change-room button on the same row, 250 * ratio
		// wide, with a standartOffset_01 gap; at ratio 0.5 it is 125 px wide.
		changeRoomModeButton_rect = new Rect(changeRoomButton_rect.xMin - 250 * links.guiManager.ratio - links.guiManagerGeneral.standartOffset_01, changeRoomButton_rect.yMin, 250 * links.guiManager.ratio, buttonHeight);

		// state_1 dims the whole panel while any dialog is open, except when the edit-wall window
		// is the open one. In that case state_2 dims only the room buttons, and it is released
		// before the fill buttons so they stay usable for wall editing.
		GUIState state_1 = links.guiManager.DisableGUI(anyDialogOpened && !links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);
		GUIState state_2 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);

		// The label names the mode the button switches to: in kitchen mode it reads "Bathroom",
		// otherwise "Kitchen backsplash".
		if (links.guiManagerGeneral.ShowButton(changeRoomModeButton_rect, links.roomCreator.roomMode == RoomMode.Kitchen ? Translator.GetString("Ванная") : Translator.GetString("Кухонный\nфартук"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleCenter))
		{
			RightPanel_ChangeRoomModeButton_Click(links.roomCreator.roomMode == RoomMode.Kitchen ? RoomMode.Bathroom : RoomMode.Kitchen);
		}

		if (links.guiManagerGeneral.ShowButton(changeRoomButton_rect, guitextures.changeRoom_buttonIcon, Translator.GetString("Выбрать\nпланировку"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_ChangeRoomButton_Click();
		}

		if (links.guiManagerGeneral.ShowButton(editRoomSizesButton_rect, guitextures.editRoomSizes_buttonIcon, Translator.GetString("Изменить\nразмеры комнаты"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_EditRoomSizesButton_Click();
		}

		// The width check short-circuits, so outside bathroom mode ShowButton is never called and
		// no button is drawn.
		if (placeRoomItemsButton_rect.width != 0 && links.guiManagerGeneral.ShowButton(placeRoomItemsButton_rect, guitextures.placeRoomItems_buttonIcon, Translator.GetString("Расставить\nсантехнику"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_PlaceRoomItemsButton_Click();
		}

		// state_2 must be released here, before state_3 opens, so the disable states stay properly
		// nested.
		links.guiManager.EnableGUI(state_2);
		// Dims the fill buttons when no suitable tile is selected. state_4 below is opened inside
		// it and closed before it, in reverse order.
		GUIState state_3 = links.guiManager.DisableGUI(!noTileSelected, links.guiManager.fadeColor_02);

		if (links.guiManagerGeneral.ShowButton(fillColumnButton_rect, guitextures.fillColumn_buttonIcon, Translator.GetString("Замостить\nстолбец"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_FillColumnButton_Click();
		}

		if (links.guiManagerGeneral.ShowButton(fillRowButton_rect, guitextures.fillRow_buttonIcon, Translator.GetString("Замостить ряд"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_FillRowButton_Click();
		}

		// Adds the wall condition on top of the tile condition, so "fill row on all walls" needs
		// both a suitable tile and a suitable wall.
		GUIState state_4 = links.guiManager.DisableGUI(!noWallIntervalSelected, links.guiManager.fadeColor_02);

		if (links.guiManagerGeneral.ShowButton(fillRowAllWallsButton_rect, guitextures.fillRowAllWalls_buttonIcon, Translator.GetString("Замостить ряд\nна всех стенах"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			RightPanel_FillRowAllWallsButton_Click();
		}

		links.guiManager.EnableGUI(state_4);
		links.guiManager.EnableGUI(state_3);

		if (links.guiManagerGeneral.ShowButton(turnLayoutOrientationButton_rect, guitextures.turnLayoutOrientation_buttonIcon, Translator.GetString("Изменить ориентацию раскладки"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
		{
			// resetLayoutFull is set to false before the orientation warning window is opened, so
			// that window sees false.
			links.layouter.resetLayoutFull = false;
			links.guiManager.OpenCloseWarningTurnOrientationWindow(true);
		}

		// While the edit-wall window is open, the last four buttons are not drawn at all.
		// fullBudgetButton_rect and sendDesignProjectButton_rect are still assigned above, though.
		if (!links.guiManager.onShowEditWallLayoutWindow)
		{
			GUIState state_5 = links.guiManager.DisableGUI(links.guiManager.onShowEditWallLayoutWindow, links.guiManager.fadeColor_02);

			if (links.guiManagerGeneral.ShowButton(editWallLayoutButton_rect, guitextures.editWallLayout_buttonIcon, Translator.GetString("Редактировать стену"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
			{
				links.guiManager.OpenCloseEditWallLayoutWindow(true);
			}

			if (links.guiManagerGeneral.ShowButton(setIntervalsButton_rect, guitextures.setIntervals_buttonIcon, Translator.GetString("Настройка швов"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
			{
				links.guiManager.OpenCloseIntervalsSettingsWindow(true);
			}

			if (links.guiManagerGeneral.ShowButton(fullBudgetButton_rect, guitextures.budget_buttonIcon, Translator.GetString("Смета"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
			{
				RightPanel_FullBudgetButton_Click();
			}

			// allowPrint is checked first, so when printing is off the button is skipped and its
			// slot at the bottom of the column stays empty.
			if (links.settingsManager.allowPrint && links.guiManagerGeneral.ShowButton(sendDesignProjectButton_rect, guitextures.sendDesignProjectToMail_buttonIcon, Translator.GetString("Сохранить\nдизайн-проект"), styles.standartButton_01, "ffffff", (int)(30), TextAnchor.MiddleLeft, true, new Rect(0, 0, rightPanel_buttonIcon_width, buttonHeight), new Rect(rightPanel_buttonIcon_width, 0, panelWidth - rightPanel_buttonIcon_width, buttonHeight), true, false))
			{
				RightPanel_SendDesignProjectButton_Click();
			}

			links.guiManager.EnableGUI(state_5);
		}

		links.guiManager.EnableGUI(state_1);
	}

	#endregion

	#region Джойстик

	/// <summary>
	/// Arrow icons are placed 30 * ratio from the circle's edge and 130 * ratio along it. The top
	/// and bottom arrows swap width and height, so one landscape-shaped image size serves both
	/// axes.
	/// </summary>
	private void ShowJoystick()
	{
		float iconWidth = 59 * links.guiManager.ratio;
		float iconHeight = 87 * links.guiManager.ratio;

		Rect arrow_left_rect = new Rect(joystick_rect.xMin + 30 * links.guiManager.ratio, joystick_rect.yMin + 130 * links.guiManager.ratio, iconWidth, iconHeight);
		Rect arrow_top_rect = new Rect(joystick_rect.xMin + 130 * links.guiManager.ratio, joystick_rect.yMin + 30 * links.guiManager.ratio, iconHeight, iconWidth);
		Rect arrow_right_rect = new Rect(joystick_rect.xMax - 30 * links.guiManager.ratio - iconWidth, joystick_rect.yMin + 130 * links.guiManager.ratio, iconWidth, iconHeight);
		Rect arrow_bottom_rect = new Rect(joystick_rect.xMin + 130 * links.guiManager.ratio, joystick_rect.yMax - 30 * links.guiManager.ratio - iconWidth, iconHeight, iconWidth);

		// Only the drawing depends on hiddenHud; the invisible hit areas below still rotate the
		// camera when the HUD is hidden.
		if (!links.settingsManager.hiddenHud)
		{
			GUI.DrawTexture(joystick_rect, guitextures.joystick_circle, ScaleMode.ScaleAndCrop);
			// Each arrow uses its active texture while cameraRotateDirection has the matching
			// sign, for example x < 0 lights the left arrow.
			GUI.DrawTexture(arrow_left_rect, links.cameraManager.cameraRotateDirection.x < 0 ? guitextures.joystick_arrow_left_active : guitextures.joystick_arrow_left, ScaleMode.ScaleAndCrop);
			GUI.DrawTexture(arrow_top_rect, links.cameraManager.cameraRotateDirection.y > 0 ? guitextures.joystick_arrow_top_active : guitextures.joystick_arrow_top, ScaleMode.ScaleAndCrop);
			GUI.DrawTexture(arrow_right_rect, links.cameraManager.cameraRotateDirection.x > 0 ? guitextures.joystick_arrow_right_active : guitextures.joystick_arrow_right, ScaleMode.ScaleAndCrop);
			GUI.DrawTexture(arrow_bottom_rect, links.cameraManager.cameraRotateDirection.y < 0 ? guitextures.joystick_arrow_bottom_active : guitextures.joystick_arrow_bottom, ScaleMode.ScaleAndCrop);
		}

		// GUI.RepeatButton returns true on every GUI pass while it is held, so RotateCamera is
		// called repeatedly for continuous rotation. The left hit strip runs from the circle's
		// left edge to the left arrow's right edge at full height. With ratio 1 and a 400 px
		// circle at x = 0, that is x 0..89.
		if (GUI.RepeatButton(new Rect(joystick_rect.xMin, joystick_rect.yMin, arrow_left_rect.xMax - joystick_rect.xMin, joystick_rect.yMax - joystick_rect.yMin), string.Empty, GUIStyle.none))
		{
			links.cameraManager.RotateCamera(new Vector2(-1, 0));
		}
		// The middle column between the side arrows is split into halves: the top half rotates up
		// and the bottom half (below) rotates down. With the example above, the column spans x
		// 89..311.
		if (GUI.RepeatButton(new Rect(arrow_left_rect.xMax, joystick_rect.yMin, arrow_right_rect.xMin - arrow_left_rect.xMax, joystick_rect.height / 2), string.Empty, GUIStyle.none))
		{
			links.cameraManager.RotateCamera(new Vector2(0, 1));
		}
		// The right strip runs from the right arrow's left edge to the circle's right edge; for a
		// 400 px circle at ratio 1 the arrow starts at 400 - 30 - 59 = 311.
		if (GUI.RepeatButton(new Rect(arrow_right_rect.xMin, joystick_rect.yMin, joystick_rect.xMax - arrow_right_rect.xMin, joystick_rect.yMax - joystick_rect.yMin), string.Empty, GUIStyle.none))
		{
			links.cameraManager.RotateCamera(new Vector2(1, 0));
		}
		if (GUI.RepeatButton(new Rect(arrow_left_rect.xMax, joystick_rect.yMin + joystick_rect.height / 2, arrow_right_rect.xMin - arrow_left_rect.xMax, joystick_rect.height / 2), string.Empty, GUIStyle.none))
		{
			links.cameraManager.RotateCamera(new Vector2(0, -1));
		}

		// The two square zoom buttons, 70 * ratio wide, sit left of the joystick with minus above
		// plus. The plus button's bottom lands exactly on the joystick's yMax, because minus
		// starts 2 * zoomOffset + standartOffset_02 above it.
		float zoomOffset = 70 * links.guiManager.ratio;
		Rect zoomMinusButton_rect = new Rect(joystick_rect.xMin - zoomOffset, joystick_rect.yMax - zoomOffset * 2 - links.guiManagerGeneral.standartOffset_02, zoomOffset, zoomOffset);
		Rect zoomPlusButton_rect = new Rect(zoomMinusButton_rect.xMin, zoomMinusButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, zoomOffset, zoomOffset);
		// cameraZoomPanel_rect is the bounding box of both zoom buttons, including the gap between
		// them, kept in a field for use outside this method.
		cameraZoomPanel_rect = new Rect(zoomMinusButton_rect.xMin, zoomMinusButton_rect.yMin, zoomPlusButton_rect.xMax - zoomMinusButton_rect.xMin, zoomPlusButton_rect.yMax - zoomMinusButton_rect.yMin);

		if (links.guiManagerGeneral.ShowButton(zoomMinusButton_rect, guitextures.minusIcon, styles.standartButton_03, true))
		{
			// Minus passes +1 and plus passes -1 to ZoomCamera, both for camera_in.
			links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
		}

		if (links.guiManagerGeneral.ShowButton(zoomPlusButton_rect, guitextures.plusIcon, styles.standartButton_03, true))
		{
			links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
		}
	}

	#endregion

	#region Окно выбора размеров комнаты

	/// <summary>
	/// Only rooms with enabled set are shown, ordered by RoomsComparerByRoomDisplayIndex. List
	/// position then decides grid cells, while roomIndex decides texture, click and selection.
	/// </summary>
	private void ShowRoomsWindow()
	{
		List<StandartRoom> enabledStandartRooms = new List<StandartRoom>();
		for (int i = 0; i < links.roomCreator.standartRooms.Count; i++)
		{
			if (links.roomCreator.standartRooms[i].enabled)
				enabledStandartRooms.Add(links.roomCreator.standartRooms[i]);
		}
		enabledStandartRooms.Sort(new RoomsComparerByRoomDisplayIndex());

		// The screen is faded only when the wait window is not showing.
		if (!links.guiManager.onShowWaitWindow)
		{
			links.guiManager.FadeGUI();
		}

		// The window is 1620 * ratio wide in horizontal orientation and 1280 * ratio otherwise,
		// clamped to 1..windows_maxWidth; the height is 1280 * ratio in both orientations. It is
		// centred on screen.
		float windowWidth = Mathf.Clamp(links.guiManager.orientation == Orientation.Horizontal ? 1620 * links.guiManager.ratio : 1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float windowHeight = Mathf.Clamp(links.guiManager.orientation == Orientation.Horizontal ? 1280 * links.guiManager.ratio : 1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

		float offset = 80 * links.guiManager.ratio;
		Rect titleLabel_rect = new Rect(0, 0, windowWidth, 260 * links.guiManager.ratio);
		// These rects are relative to the window group opened below, not the screen. Done sits in
		// the bottom-right corner inset by offset, draw is in the bottom-left on the same row, and
		// kitchen follows draw after standartOffset_02.
		Rect doneButton_rect = new Rect(windowRect.width - links.guiManagerGeneral.standartButton_width_01 - offset, windowRect.height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect drawButton_rect = new Rect(offset, doneButton_rect.yMin, 530 * links.guiManager.ratio, links.guiManagerGeneral.standartButton_height_01);
		Rect kitchenButton_rect = new Rect(drawButton_rect.xMax + links.guiManagerGeneral.standartOffset_02, drawButton_rect.yMin, 300 * links.guiManager.ratio, drawButton_rect.height);

		int roomsHorizontalCount = links.guiManager.orientation == Orientation.Horizontal ? 5 : 5;
		float roomButtonHeight = 242 * links.guiManager.ratio;
		float roomButtonWidth = links.guiManager.orientation == Orientation.Horizontal ? 180 * links.guiManager.ratio : 150 * links.guiManager.ratio;
		float roomButtonOffset = 26 * links.guiManager.ratio;
		float roomButtonOffsetX = 85 * links.guiManager.ratio;
		float roomButtonOffsetY = 90 * links.guiManager.ratio;
		// Width of one full row, used to centre it. At ratio 1 in horizontal orientation: 180 * 5
		// + 85 * 4 = 1240, so column 0 starts at 1620 / 2 - 620 = 190.
		float roomButtonsTotalWidth = roomButtonWidth * roomsHorizontalCount + roomButtonOffsetX * (roomsHorizontalCount - 1);

		List<Rect> smallRoomsRects = new List<Rect>();
		// Rooms fill rows of roomsHorizontalCount: indices 0–4 go in row 0, 5–9 in row 1 and 10
		// onward in row 2. Row r's top is titleLabel_rect.yMax + roomButtonOffsetY + r *
		// (roomButtonHeight + roomButtonOffsetY). At ratio 1, i = 7 is row 1, column 2, at x = 190
		// + 2 * (180 + 85) = 720.
		for (int i = 0; i < enabledStandartRooms.Count; i++)
		{
			Rect roomRect = new Rect();
			int index = 0;

			if (i >= roomsHorizontalCount * 2)
			{
				index = i - roomsHorizontalCount * 2;
				roomRect = new Rect(windowRect.width / 2 - roomButtonsTotalWidth / 2 + roomButtonWidth * index + roomButtonOffsetX * index, titleLabel_rect.yMax + roomButtonOffsetY + roomButtonHeight * 2 + roomButtonOffsetY * 2, roomButtonWidth, roomButtonHeight);
			}
			else if (i >= roomsHorizontalCount)
			{
				index = i - roomsHorizontalCount;
				roomRect = new Rect(windowRect.width / 2 - roomButtonsTotalWidth / 2 + roomButtonWidth * index + roomButtonOffsetX * index, titleLabel_rect.yMax + roomButtonOffsetY + roomButtonHeight + roomButtonOffsetY, roomButtonWidth, roomButtonHeight);
			}
			else
			{
				index = i;
				roomRect = new Rect(windowRect.width / 2 - roomButtonsTotalWidth / 2 + roomButtonWidth * index + roomButtonOffsetX * index, titleLabel_rect.yMax + roomButtonOffsetY, roomButtonWidth, roomButtonHeight);
			}

			smallRoomsRects.Add(roomRect);
		}

		// Fade and shadow are drawn in screen space before BeginGroup; everything after it is
		// clipped to and positioned within windowRect until EndGroup.
		links.guiManagerGeneral.DrawFadeBackground();

		links.guiManagerGeneral.DrawShadowForWindow(windowRect);
		GUI.BeginGroup(windowRect, string.Empty, styles.window);

		GUI.DrawTexture(titleLabel_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(titleLabel_rect, Translator.GetString("Выберите планировку, наиболее похожую на вашу,\nлибо нажмите кнопку «Нарисовать» для создания\nболее сложных решений"), "434343", 50, TextAnchor.MiddleCenter);

		for (int i = 0; i < enabledStandartRooms.Count; i++)
		{
			// Textures are looked up by roomIndex, not by list position, so guitextures.rooms
			// needs an entry at each enabled room's roomIndex.
			Texture2D roomTexture = guitextures.rooms[enabledStandartRooms[i].roomIndex];
			GUI.DrawTexture(smallRoomsRects[i], roomTexture, ScaleMode.ScaleAndCrop);

			// Called with only the rect, over the already drawn thumbnail; a click reports the
			// room's roomIndex, not its position in the grid.
			if (links.guiManagerGeneral.ShowButton(smallRoomsRects[i]))
			{
				RoomsWindow_RoomIcon_Click(enabledStandartRooms[i].roomIndex);
			}

			// The selected room gets an orange outline 5 px thick, enlarged by roomButtonOffset on
			// every side of the thumbnail.
			if (links.roomCreator.selectedStandartRoom == enabledStandartRooms[i].roomIndex)
			{
				links.guiManager.DrawOutline(new Rect(smallRoomsRects[i].xMin - roomButtonOffset, smallRoomsRects[i].yMin - roomButtonOffset, smallRoomsRects[i].width + roomButtonOffset * 2, smallRoomsRects[i].height + roomButtonOffset * 2), 5 * 1, guitextures.underline_orange);
			}
		}

		if (links.guiManagerGeneral.ShowButton(drawButton_rect, Translator.GetString("Нарисовать свою\nпланировку"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			RoomsWindow_DrawButton_Click();
		}

		// The backsplash button is hidden only on mobile in horizontal orientation; its rect is
		// computed regardless.
		if (links.guiManager.guiMode != GUIMode.Mobile || links.guiManager.orientation != Orientation.Horizontal)
		{
			if (links.guiManagerGeneral.ShowButton(kitchenButton_rect, Translator.GetString("Сделать\nфартук"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				RoomsWindow_CreateKitchen_Click();
			}
		}

		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			RoomsWindow_DoneButton_Click();
		}

		// Closes the group opened by GUI.BeginGroup; every BeginGroup needs a matching EndGroup in
		// the same pass.
		GUI.EndGroup();
	}

	#endregion
}
