/*
 * Draws several immediate-mode windows of the mobile GUI: a dialog for the three size values of a
 * wall projection, the wall layout editor with its live camera view, and the tile seam settings
 * with a custom colour picker. Every call rebuilds each rectangle from fixed pixel sizes
 * multiplied by links.guiManager.ratio, then draws inside GUI.BeginGroup/EndGroup, so the inner
 * rects are relative to the window's top-left corner. Controls write straight into state shared
 * through links (roomCreator, layouter, general), and most buttons forward to *_Click handlers.
 * ShowEditWallLayoutWindow draws the context menu and ShowSetIntervalsWindow after its own group.
 * ShowSetIntervalsWindow in turn hands over to ShowCustomIntervalColorWindow while the custom
 * colour flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
	#region Other Methods

	/// <summary>
	/// Modal dialog that edits links.roomCreator.hollowSize[0..2] through three value blocks and
	/// saves through HollowSizesWindow_DoneButton_Click for links.roomCreator.wallForHollow. The
	/// window rect is stored in the shared field itemSizesWindow_rect and recomputed every frame.
	/// </summary>
	void ShowHollowSizesWindow_kitchen()
	{
		string title = Translator.GetString("Введите габаритные размеры") + " " + Translator.GetString("выступа") + ".";
		// Gap between the three value blocks; together with hollowSizeBlock_width it sets the
		// total row width used for centring.
		float standartIndent = 100f * links.guiManager.ratio;

		// Размер окна
		float windowSizes_width = Mathf.Clamp(1650f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		// Both window sides are clamped between 1 and the general maximum window size, so a large
		// ratio cannot push the window past those limits.
		float windowSizes_height = Mathf.Clamp(1150f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
		// Centres the window on screen. For example, a 1650 x 1150 window on a 1920 x 1080 screen
		// starts at x = 135 and y = -35.
		itemSizesWindow_rect = new Rect(Screen.width / 2f - windowSizes_width / 2f, Screen.height / 2f - windowSizes_height / 2f, windowSizes_width, windowSizes_height);

		// Title and subtitle are stacked directly. The content rect below them only serves as a
		// vertical anchor for the value blocks.
		Rect rectTitle = new Rect(0, 75f * links.guiManager.ratio, windowSizes_width, 55f * links.guiManager.ratio);
		Rect rectSubTitle = new Rect(0, rectTitle.yMax, windowSizes_width, 55f * links.guiManager.ratio);

		Rect rectContentAll = new Rect(0, rectSubTitle.yMax + links.guiManagerGeneral.standartOffset_02, windowSizes_width, 470f * links.guiManager.ratio);

		float hollowSizeBlock_width = (290f * links.guiManager.ratio);
		float hollowSizeBlock_sumWidthWithOffsets = hollowSizeBlock_width * 3f + standartIndent * 2f;      // 3 - Это количество блоков
		// Centres the row of three blocks: the total width is 3 block widths plus 2 gaps. At ratio
		// 1 that is 870 + 200 = 1070, so in a 1650-wide window the first block starts at 825 - 535
		// = 290.
		Rect rectHollowSizesBlock1 = new Rect(windowSizes_width / 2f - hollowSizeBlock_sumWidthWithOffsets / 2f, rectContentAll.yMax + links.guiManagerGeneral.standartOffset_02, hollowSizeBlock_width, 180f * links.guiManager.ratio);
		// Blocks 2 and 3 each start one gap to the right of the previous block and copy block 1's
		// top, width and height.
		Rect rectHollowSizesBlock2 = new Rect(rectHollowSizesBlock1.xMax + standartIndent, rectHollowSizesBlock1.yMin, rectHollowSizesBlock1.width, rectHollowSizesBlock1.height);
		Rect rectHollowSizesBlock3 = new Rect(rectHollowSizesBlock2.xMax + standartIndent, rectHollowSizesBlock1.yMin, rectHollowSizesBlock1.width, rectHollowSizesBlock1.height);


		// Done button is centred horizontally and sits one standard offset above the window's
		// bottom edge. It uses window-relative coordinates because it is drawn inside the group.
		Rect rectDoneButton = new Rect(windowSizes_width / 2f - links.guiManagerGeneral.standartButton_width_01 / 2f, itemSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - links.guiManagerGeneral.standartOffset_02,
			links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// GUI
		GUIState m_GUIState = links.guiManager.DisableGUI(links.guiManager.onShowItemColorWindow, links.guiManager.fadeColor_02);

		// Background fade and shadow are drawn before BeginGroup, so they use screen coordinates.
		links.guiManagerGeneral.DrawFadeBackground();   // Подложка
		links.guiManagerGeneral.DrawShadowForWindow(itemSizesWindow_rect);    // Тень под окном

		// From here until EndGroup all rects are relative to itemSizesWindow_rect.
		GUI.BeginGroup(itemSizesWindow_rect, string.Empty, styles.window);

		// Название
		links.guiManagerGeneral.ShowLabel(rectTitle, title, "434343", 48, TextAnchor.MiddleCenter);

		// Примечание
		links.guiManagerGeneral.ShowLabel(rectSubTitle, Translator.GetString("На уже установленные выступы изменения не распостраняются"), "434343", 36, TextAnchor.MiddleCenter);

		// Длина
		ShowHollowSizesBlock_kitchen(rectHollowSizesBlock1, Translator.GetString("Длина"), 0);

		// Высота
		ShowHollowSizesBlock_kitchen(rectHollowSizesBlock2, Translator.GetString("Высота"), 1);

		// Расстояние от левой стены
		ShowHollowSizesBlock_kitchen(rectHollowSizesBlock3, Translator.GetString("Расстояние от левого\nкрая стены"), 2);

		// Сохранить
		if (links.guiManagerGeneral.ShowButton(rectDoneButton, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			// The hollow sizes were already written into roomCreator.hollowSize by the blocks
			// while the user typed. This call receives only the target wall.
			HollowSizesWindow_DoneButton_Click(links.roomCreator.wallForHollow);
		}


		// EndGroup must come before EnableGUI so the GUIState taken at the start is restored
		// outside the group.
		GUI.EndGroup();

		// GUI
		links.guiManager.EnableGUI(m_GUIState);
	}

	/// <summary>
	/// Draws one labelled value field for hollowSize[_index], where _index 0, 1 and 2 are length,
	/// height and distance from the left edge.
	/// </summary>
	void ShowHollowSizesBlock_kitchen(Rect _rectBlock, string _text, int _index)
	{
		// Fractional imperial values make longer strings, so that system gets a smaller font (36
		// instead of 60) and a lower value row (50 instead of 75 before scaling).
		int resultsFontSize = 60;
		if (General.measurementSystem == MeasurementSystem.ImperialFractal)
		{
			resultsFontSize = 36;
		}

		// Расчёт Rect
		Rect rectBlockText = new Rect(0, 0f * links.guiManager.ratio, _rectBlock.width, 100f * links.guiManager.ratio);
		// The value row sits directly under the caption row and spans the full block width.
		Rect rectResults = new Rect(0, rectBlockText.yMax, rectBlockText.width, (General.measurementSystem == MeasurementSystem.ImperialFractal ? 50f : 75f) * links.guiManager.ratio);


		// Nested group, so the rects above are relative to the block rect passed in.
		GUI.BeginGroup(_rectBlock, string.Empty);

		// Заголовок
		links.guiManagerGeneral.ShowLabel(rectBlockText, _text, "434343", 42, TextAnchor.LowerCenter);

		// Значение
		float resultStringLength_float = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]), Units.inch);
		string resultStringLength_string = UnitsManager.GetStringFromFloat(resultStringLength_float, 0, 2);

		// The field key "hollowSize_" + _index gives each of the three blocks its own key.
		// ChangeUnitsBetween(Units.cm, Units.inch) supplies the unit text for the field.
		bool isChanged = links.guiManagerGeneral.ShowTextfield_Terminal(rectResults, default, default, "2a80b9", resultsFontSize, TextAnchor.MiddleCenter, true, ref resultStringLength_string, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), "hollowSize_" + _index, "размер");
		if (isChanged)
		{
			float outFloat = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(resultStringLength_string), Units.mm);
			links.roomCreator.hollowSize[_index] = outFloat.ToString();
		}





		GUI.EndGroup();
	}



	/// <summary>
	/// Wall layout editor: a camera render of the selected wall or floor on the left, and a column
	/// of tile offset and rotation controls on the right. The window geometry is published on
	/// links.guiManager (editWallLayoutWindow_rect, cameraWallArea_rect,
	/// rectEditWallLayoutZoomPanel) every frame.
	/// </summary>
	void ShowEditWallLayoutWindow()
	{
		// Расчёты

		float standartOffset = 30f * links.guiManager.ratio;
		float indentBetweenButtons = 10f * links.guiManager.ratio;

		float windowSizes_width = links.guiManager.orientation == Orientation.Horizontal ? Screen.width - palette_rect.width - rightPanel_rect.width - links.guiManagerGeneral.standartOffset_02 * 2f : Screen.width - rightPanel_rect.width - links.guiManagerGeneral.standartOffset_02 * 2f;
		float windowSizes_height = links.guiManager.orientation == Orientation.Horizontal ? Screen.height - links.guiManagerGeneral.standartOffset_02 * 2f : palette_rect.yMin - links.guiManagerGeneral.standartOffset_02 * 2f;
		Rect editWallLayoutWindow_rect = new Rect(links.guiManager.orientation == Orientation.Horizontal ? palette_rect.xMax + links.guiManagerGeneral.standartOffset_02 : links.guiManagerGeneral.standartOffset_02, links.guiManagerGeneral.standartOffset_02, windowSizes_width, windowSizes_height);
		// Published before any drawing, so rectsForSkipDraw below and other readers of
		// editWallLayoutWindow_rect see this frame's rect.
		links.guiManager.editWallLayoutWindow_rect = editWallLayoutWindow_rect;





		// Arrow buttons are 101 x 69 (at ratio 1). The left and right arrows reuse the pair
		// swapped, making them 69 wide and 101 tall.
		Vector2 centerButtonSize = new Vector2(101f * links.guiManager.ratio, 69f * links.guiManager.ratio);
		float selectButtonSize = 80f * links.guiManager.ratio;

		Rect rectTitle = new Rect(standartOffset, 30f * links.guiManager.ratio, windowSizes_width, 65f * links.guiManager.ratio);

		Rect rectDoneButton = new Rect(editWallLayoutWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - standartOffset, windowSizes_height - links.guiManagerGeneral.standartButton_height_01 - standartOffset,
			links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// Camera
		float sizeButtonY = 350f * links.guiManager.ratio;
		// The camera area takes the window width minus a 350-wide control column and two offsets.
		// It runs vertically from below the title to above the Done button.
		links.guiManager.cameraWallArea_rect = new Rect(standartOffset,rectTitle.yMax + standartOffset, windowSizes_width - sizeButtonY - standartOffset * 2f, rectDoneButton.yMin - rectTitle.yMax - standartOffset * 2f);

		// Смещение плиток
		Rect rectTitleTiles = new Rect(editWallLayoutWindow_rect.width - sizeButtonY, 50f * links.guiManager.ratio, sizeButtonY, 100f * links.guiManager.ratio);

		// Поворот плиток
		Rect rectTitleRotateTiles = new Rect(rectTitleTiles.xMin, links.guiManager.cameraWallArea_rect.yMax - 195f * links.guiManager.ratio, rectTitleTiles.width, rectTitleTiles.height);

		// Проверка существует ли?
		if (links.guiManager.roomRT == null || ! links.guiManager.roomRT.IsCreated() || links.cameraManager.camera_wall.targetTexture == null)
		{
			// A render texture is only created when disableCreateRT is off and the camera area has
			// a non-zero width. This runs when roomRT is missing, not created, or the wall camera
			// has no target texture.
			if (!links.guiManager.disableCreateRT && links.guiManager.cameraWallArea_rect.width != 0) links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_wall, links.guiManager.cameraWallArea_rect); // Фикс ошибки при создании RT на видимом расстоянии. Фикс ошибки был сделан при анализе логов из Unity Cloud Diagnostics
		}




		// Стрелки
		float sum = centerButtonSize.y + centerButtonSize.x + centerButtonSize.y + indentBetweenButtons * 2f;
		// sum is the width of the arrow cross: left arrow + up arrow + right arrow + 2 gaps (69 +
		// 101 + 69 + 20 = 259 at ratio 1). Subtracting half of it from the control column's centre
		// centres the cross. The left arrow is shifted down one arrow height so the up arrow fits
		// above it.
		Rect rectArrowLeft = new Rect(windowSizes_width - sizeButtonY / 2f - sum / 2f, rectTitleTiles.yMax + standartOffset + centerButtonSize.y, centerButtonSize.y, centerButtonSize.x);
		Rect rectArrowUp = new Rect(rectArrowLeft.xMax + indentBetweenButtons, rectArrowLeft.yMin - centerButtonSize.y - indentBetweenButtons, centerButtonSize.x, centerButtonSize.y);
		Rect rectArrowRight = new Rect(rectArrowUp.xMax + indentBetweenButtons, rectArrowLeft.yMin, centerButtonSize.y, centerButtonSize.x);
		// The down arrow shares the up arrow's x and sits one gap below the left arrow.
		Rect rectArrowDown = new Rect(rectArrowUp.xMin, rectArrowLeft.yMax + indentBetweenButtons, centerButtonSize.x, centerButtonSize.y);
		Rect rectButtonReset = new Rect(rectArrowLeft.xMin + (centerButtonSize.x + centerButtonSize.y * 2f) / 2f - (selectButtonSize * 2f + selectButtonSize) / 2f, links.guiManager.cameraWallArea_rect.yMax - selectButtonSize, selectButtonSize, selectButtonSize);
		Rect rectIntervalAngle = new Rect(rectButtonReset.xMax, rectButtonReset.yMin, 100f * links.guiManager.ratio, rectButtonReset.height);
		Rect rectIntervalRotateRight = new Rect(rectIntervalAngle.xMax, rectIntervalAngle.yMin, rectButtonReset.width, rectButtonReset.height);

		// Смещение по вертикали: для всех стен | для выделенной стены
		Rect rectMoveForAllWalls = new Rect(links.guiManager.cameraWallArea_rect.xMax + 20f * links.guiManager.ratio, rectArrowDown.yMax + 70f * links.guiManager.ratio, 280f * links.guiManager.ratio, 190f * links.guiManager.ratio);
		// Each toggle sits to the right of its label, 90 units below the label's top.
		Rect rectToggleMoveForAllWalls = new Rect(rectMoveForAllWalls.xMax, rectMoveForAllWalls.yMin + 90f * links.guiManager.ratio, 60f * links.guiManager.ratio, 60f * links.guiManager.ratio);
		Rect rectMoveForSelectedWall = new Rect(rectMoveForAllWalls.xMin, rectMoveForAllWalls.yMax + 10f * links.guiManager.ratio, rectMoveForAllWalls.width, rectMoveForAllWalls.height);
		Rect rectToggleMoveForSelectedWall = new Rect(rectToggleMoveForAllWalls.xMin, rectMoveForSelectedWall.yMin + 90f * links.guiManager.ratio, rectToggleMoveForAllWalls.width, rectToggleMoveForAllWalls.height);

		// Зумирование камеры
		Vector2 zoomArrowCenterButton = new Vector2(120f * links.guiManager.ratio, 82f * links.guiManager.ratio);
		Rect rectZoomAreaButton = new Rect(links.guiManager.cameraWallArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, links.guiManager.cameraWallArea_rect.yMin + zoomArrowCenterButton.y + links.guiManagerGeneral.standartOffset_02, zoomArrowCenterButton.y, zoomArrowCenterButton.x);
		Rect rectZoomArrowLeft = new Rect(rectZoomAreaButton.xMax, rectZoomAreaButton.yMin - zoomArrowCenterButton.y, zoomArrowCenterButton.x, zoomArrowCenterButton.y);

		Rect rectZoomArrowRight = new Rect(rectZoomArrowLeft.xMax, rectZoomAreaButton.yMin, zoomArrowCenterButton.y, zoomArrowCenterButton.x);
		Rect rectZoomArrowDown = new Rect(rectZoomArrowLeft.xMin, rectZoomAreaButton.yMax, zoomArrowCenterButton.x, zoomArrowCenterButton.y);
		// Centre square of the zoom cross, inset by standartOffset_01 on every side of the
		// 120-wide middle cell.
		Rect rectZoomCenter = new Rect(rectZoomAreaButton.xMax + links.guiManagerGeneral.standartOffset_01, rectZoomArrowLeft.yMax + links.guiManagerGeneral.standartOffset_01, zoomArrowCenterButton.x - links.guiManagerGeneral.standartOffset_01 * 2f, zoomArrowCenterButton.x - links.guiManagerGeneral.standartOffset_01 * 2f);


		float smallIndent = 70f * links.guiManager.ratio;
		Rect rectZoomMinus = new Rect(rectZoomAreaButton.xMin, rectZoomArrowDown.yMax + links.guiManagerGeneral.standartOffset_02, smallIndent, smallIndent);
		Rect rectZoomPlus = new Rect(rectZoomMinus.xMax + links.guiManagerGeneral.standartOffset_02, rectZoomMinus.yMin, smallIndent, smallIndent);

		// Bounds of the whole zoom panel in screen coordinates, adding the window's offset. They
		// run from the top slot of the cross to the bottom of the minus/plus row.
		links.guiManager.rectEditWallLayoutZoomPanel = new Rect(editWallLayoutWindow_rect.xMin + rectZoomAreaButton.xMin, editWallLayoutWindow_rect.yMin + rectZoomArrowLeft.yMin, rectZoomArrowRight.xMax - rectZoomAreaButton.xMin, rectZoomPlus.yMax - rectZoomArrowLeft.yMin);
		Rect[] rectsForSkipDraw = new Rect[] {links.guiManager.editWallLayoutWindow_rect };



		// GUI
		GUIState m_GUIState = links.guiManager.DisableGUI(anyLayoutDialogOpened || links.guiManager.onShowIntervalsSettingsWindow, links.guiManager.fadeColor_02);

		links.guiManagerGeneral.DrawShadowForWindow(editWallLayoutWindow_rect);    // Тень под окном

		GUI.BeginGroup(editWallLayoutWindow_rect, string.Empty, styles.window);

		// Название
		links.guiManagerGeneral.ShowLabel(rectTitle, Translator.GetString("Редактирование стены"), "434343", 48, TextAnchor.UpperLeft);

		// Смещение плиток
		links.guiManagerGeneral.ShowLabel(rectTitleTiles, Translator.GetString("Смещение\nплиток"), "434343", 36, TextAnchor.MiddleCenter);

		// Поворот плиток
		links.guiManagerGeneral.ShowLabel(rectTitleRotateTiles, Translator.GetString("Поворот\nплиток"), "434343", 36, TextAnchor.MiddleCenter);


		// Сместить плитку стен стрелкой влево
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectArrowLeft, null, styles.intervalsArrowLeft, true, rectsForSkipDraw))
		{
			// Arrow presses only forward to their handlers. Whether the offset applies to one wall
			// or to all walls depends on layouter.applyForAllWalls_moveTiles.
			EditWallLayoutWindow_ArrowLeftButton_Click();
		}
		// Сместить плитку стен стрелкой вправо
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectArrowRight, null, styles.intervalsArrowRight, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ArrowRightButton_Click();
		}
		// Сместить плитку стен стрелкой вниз
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectArrowDown, null, styles.intervalsArrowDown, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ArrowDownButton_Click();
		}
		// Сместить плитку стен стрелкой вверх
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectArrowUp, null, styles.intervalsArrowUp, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ArrowUpButton_Click();
		}



		// Для всех стен | Для выделенной стены
		if (!links.layouter.selectedWall.isFloor)
		{
			// Для всех стен
			links.guiManagerGeneral.ShowLabel(rectMoveForAllWalls, Translator.GetString("Смещение\nпо вертикали\nна всех\nстенах"), "434343", 36, TextAnchor.MiddleLeft);
			if (links.guiManagerGeneral.ShowButton(rectToggleMoveForAllWalls, links.layouter.applyForAllWalls_moveTiles ? guitextures.toggle_01_on : guitextures.toggle_01_off))
			{
				links.layouter.applyForAllWalls_moveTiles = true;
			}

			// Для выделенной стены
			links.guiManagerGeneral.ShowLabel(rectMoveForSelectedWall, Translator.GetString("Смещение\nпо вертикали\nна выбранной\nстене"), "434343", 36, TextAnchor.MiddleLeft);
			if (links.guiManagerGeneral.ShowButton(rectToggleMoveForSelectedWall, links.layouter.applyForAllWalls_moveTiles ? guitextures.toggle_01_off : guitextures.toggle_01_on))
			{
				links.layouter.applyForAllWalls_moveTiles = false;
			}
		}




		// Кнопка - Повернуть влево
		float tilesRootCurrentAngle = 0f;
		if (links.layouter.selectedWall.isFloor)
		{
			if (Tools.Less_01(links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
			{
				// Floor case: angles in [270, 360) become negative, so 300 gives -60, and angles
				// in (0, 90] stay as they are.
				tilesRootCurrentAngle = links.layouter.selectedWall.tilesRootCurrentAngle - 360f;
			}
			else if (Tools.More_01(links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
			{
				tilesRootCurrentAngle = links.layouter.selectedWall.tilesRootCurrentAngle;
			}
		}
		else
		{
			if (Tools.Less_01(links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
			{
				// Wall case: the sign is the opposite of the floor case, so 300 gives 60 and 45
				// gives -45.
				tilesRootCurrentAngle = 360f - links.layouter.selectedWall.tilesRootCurrentAngle;
			}
			else if (Tools.More_01(links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
			{
				tilesRootCurrentAngle = links.layouter.selectedWall.tilesRootCurrentAngle * -1;
			}
		}

		// Повернуть влево
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectButtonReset, guitextures.editWall_rotateLeft, styles.standartButton_01, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_RotateLeftButton_Click(tilesRootCurrentAngle);
		}

		// Кнопка - Повернуть вправо
		// Повернуть вправо
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectIntervalRotateRight, guitextures.editWall_rotateRight, styles.standartButton_01, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_RotateRightButton_Click(tilesRootCurrentAngle);
		}
		// The angle is drawn as an unstyled button with the result ignored, so it reads as a
		// label. "f0" rounds to whole degrees.
		float curRotate_VisibleFloat = tilesRootCurrentAngle;
		links.guiManagerGeneral.ShowButton(rectIntervalAngle, curRotate_VisibleFloat.ToString("f0") + "°", GUIStyle.none, "434343", 48, TextAnchor.MiddleCenter);


		// Отображение из камеры
		GUI.DrawTexture(links.guiManager.cameraWallArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);


		// Кнопка - Зумирование влево
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomAreaButton, null, styles.intervalsArrowLeft, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ZoomLeftButton_Click();
		}
		// Кнопка - Зумирование вправо
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomArrowRight, null, styles.intervalsArrowRight, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ZoomRightButton_Click();
		}
		// Кнопка - Зумирование вниз
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomArrowDown, null, styles.intervalsArrowDown, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ZoomDownButton_Click();
		}
		// Кнопка - Зумирование вверх
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomArrowLeft, null, styles.intervalsArrowUp, true, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ZoomUpButton_Click();
		}
		// Кнопка - Зумирование в центр
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomCenter, null, styles.intervalsCenter, false, rectsForSkipDraw))
		{
			EditWallLayoutWindow_ZoomCenterButton_Click();
		}

		// Кнопка - Камериа "-"
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomMinus, guitextures.minusIcon, styles.standartButton_03, true, rectsForSkipDraw))
		{
			// Minus passes +1 and plus passes -1 to ZoomCamera, both for the wall camera.
			links.cameraManager.ZoomCamera(1, links.cameraManager.camera_wall);
		}
		// Кнопка - Камериа "+"
		if (links.guiManagerGeneral.ShowButton_InputMouse(rectZoomPlus, guitextures.plusIcon, styles.standartButton_03, true, rectsForSkipDraw))
		{
			links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_wall);
		}




		// Кнопка "Сохранить и закрыть"
		if (links.guiManagerGeneral.ShowButton(rectDoneButton, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			EditWallLayoutWindow_CloseButton_Click();
		}

		GUI.EndGroup();

		// GUI
		links.guiManager.EnableGUI(m_GUIState);





		// Контекстное меню 
		if (links.guiManager.onShowContextMenu)
		{
			// The context menu and the seam settings window are drawn after EnableGUI, outside the
			// disabled state, so they stay usable while the editor behind them is disabled.
			ShowContextMenuForTile();
		}

		// Окно выбора цвета межплиточного шва
		if (links.guiManager.onShowIntervalsSettingsWindow)
		{
			ShowSetIntervalsWindow();
		}
	}


	/// <summary>
	/// Окно выбора межплиточного шва
	/// </summary>
	void ShowSetIntervalsWindow()
	{
		// Произвольный цвет
		if (links.guiManager.onShowIntervalsCustomColorWindow)
		{
			// While the custom colour flag is set, only the custom colour window is drawn. The
			// grid window is skipped for that frame.
			ShowCustomIntervalColorWindow();
			return;
		}




		// Расчёты
		float sizes = 40f * links.guiManager.ratio;
		float indentBetweenButtons = 9f * links.guiManager.ratio;

		// Размер окна
		float windowSizes_width = Mathf.Clamp(1260f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float windowSizes_height = Mathf.Clamp(1270f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
		// Centred on screen like the other dialogs. Its width and height are clamped to the
		// general maxima.
		Rect intervalWallSettingsWindow_rect = new Rect(Screen.width / 2f - windowSizes_width / 2f, Screen.height / 2f - windowSizes_height / 2f, windowSizes_width, windowSizes_height);

		Rect rectTitleColorInterval = new Rect(sizes, 75f * links.guiManager.ratio, windowSizes_width, 55 * links.guiManager.ratio);

		float intervalColor_indentBetweenButtons = 32f * links.guiManager.ratio;
		float intervalColor_indentBetweenRow = 32f * links.guiManager.ratio;
		float intervalColor_buttonSizes = 135f * links.guiManager.ratio;

		List<Rect> rectColorInterval = new List<Rect>();
		// Lays out one swatch per entry of layouter.tilesIntervalColors in rows of 7. Index 0
		// starts row 1, indexes 7 and 14 start new rows below, and all other indexes go one gap to
		// the right of the previous swatch. Indexes past 14 stay in row 3 without wrapping. For
		// example, index 9 is the third swatch of row 2.
		for (int i = 0; i < links.layouter.tilesIntervalColors.Count; i++)
		{
			Rect lastRect = Tools.GetLastRect(rectColorInterval);
			Rect curRect;
			curRect = new Rect();

			if (i == 0)
			{
				curRect = new Rect(sizes, rectTitleColorInterval.yMax + 50 * links.guiManager.ratio, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			else if (i > 0 && i < 7)
			{
				curRect = new Rect(lastRect.xMax + intervalColor_indentBetweenButtons, lastRect.yMin, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			else if (i == 7)
			{
				curRect = new Rect(sizes, lastRect.yMax + intervalColor_indentBetweenRow, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			else if (i > 7 && i < 14)
			{
				curRect = new Rect(lastRect.xMax + intervalColor_indentBetweenButtons, lastRect.yMin, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			else if (i == 14)
			{
				curRect = new Rect(sizes, lastRect.yMax + intervalColor_indentBetweenRow, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			else
			{
				curRect = new Rect(lastRect.xMax + intervalColor_indentBetweenButtons, lastRect.yMin, intervalColor_buttonSizes, intervalColor_buttonSizes);
			}
			rectColorInterval.Add(curRect);
		}

		// The custom colour button is placed below the last swatch row, so more colours push the
		// width controls further down.
		Rect rectCustomColorInterval = new Rect(rectTitleColorInterval.xMin, Tools.GetLastRect(rectColorInterval).yMax + indentBetweenButtons + 30f * links.guiManager.ratio, 300 * links.guiManager.ratio, 80f * links.guiManager.ratio);

		Rect rectTitleLenghtInterval = new Rect(rectTitleColorInterval.xMin, rectCustomColorInterval.yMax + 30 * links.guiManager.ratio, rectTitleColorInterval.width, rectTitleColorInterval.height);
		Rect rectMinusLenghtInterval = new Rect(rectTitleColorInterval.xMin, rectTitleLenghtInterval.yMax + links.guiManagerGeneral.standartOffset_02, 60 * links.guiManager.ratio, 60 * links.guiManager.ratio);
		Rect rectValueLenghtInterval = new Rect(rectMinusLenghtInterval.xMax, rectMinusLenghtInterval.yMin, 250f * links.guiManager.ratio, 60f * links.guiManager.ratio);
		// The plus button is square, using the minus button's height for both sides, and sits
		// right after the value label.
		Rect rectPlusLenghtInterval = new Rect(rectValueLenghtInterval.xMax, rectMinusLenghtInterval.yMin, rectMinusLenghtInterval.height, rectMinusLenghtInterval.height);

		Rect rectApplyForAllWalls_Setintervals = new Rect(rectMinusLenghtInterval.xMin, rectMinusLenghtInterval.yMax + 70f * links.guiManager.ratio, 550 * links.guiManager.ratio, 60f * links.guiManager.ratio);
		Rect rectCheckBoxIntervalForAllWalls_Setintervals = new Rect(rectApplyForAllWalls_Setintervals.xMax, rectApplyForAllWalls_Setintervals.yMin, 60f * links.guiManager.ratio, 60f * links.guiManager.ratio);

		Rect rectApplyForSelectedWall_Setintervals = new Rect(rectApplyForAllWalls_Setintervals.xMin, rectApplyForAllWalls_Setintervals.yMax + 10f * links.guiManager.ratio, rectApplyForAllWalls_Setintervals.width, rectApplyForAllWalls_Setintervals.height);
		Rect rectCheckBoxhIntervalForSelectedWall_Setintervals = new Rect(rectCheckBoxIntervalForAllWalls_Setintervals.xMin, rectApplyForSelectedWall_Setintervals.yMin, rectCheckBoxIntervalForAllWalls_Setintervals.width, rectCheckBoxIntervalForAllWalls_Setintervals.height);

		Rect rectDoneButton = new Rect(intervalWallSettingsWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - sizes, intervalWallSettingsWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - sizes,
			links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);




		// GUI
		links.guiManagerGeneral.DrawFadeBackground();   // Подложка
		links.guiManagerGeneral.DrawShadowForWindow(intervalWallSettingsWindow_rect);    // Тень под окном
		GUI.BeginGroup(intervalWallSettingsWindow_rect, string.Empty, styles.window);

		// Выберите цвет межплиточных швов
		links.guiManagerGeneral.ShowLabel(rectTitleColorInterval, Translator.GetString("Выберите цвет межплиточных швов"), "434343", 48, TextAnchor.MiddleLeft);

		// Межплиточные швы стен
		links.guiManagerGeneral.ShowLabel(rectTitleLenghtInterval, Translator.GetString("Выберите ширину межплиточных швов"), "434343", 48, TextAnchor.MiddleLeft);

		// Цвета
		for (int i = 0; i < rectColorInterval.Count; i++)
		{
			// tileColorIcons is indexed with the same i, so it needs at least as many entries as
			// tilesIntervalColors.
			Color color = links.layouter.tilesIntervalColors[i];

			GUI.DrawTexture(rectColorInterval[i], links.layouter.tileColorIcons[i]);
			if (links.guiManagerGeneral.ShowButton(rectColorInterval[i]))
			{
				SetIntervalsWindow_ColorIconButton_Click(color);
			}
			// An outline marks the swatch whose colour exactly equals the selected wall's seam
			// colour. A custom colour that matches no swatch gets no outline.
			if (color == links.layouter.selectedWall.tilesIntervalColor)
			{
				Rect rectLine = new Rect(rectColorInterval[i].xMin, rectColorInterval[i].yMin, rectColorInterval[i].width, rectColorInterval[i].height);
				links.guiManager.DrawOutline(rectLine, 5, guitextures.underline_blue_03);
			}
		}

		// Произвольный цвет
		if (links.guiManagerGeneral.ShowButton(rectCustomColorInterval, Translator.GetString("Произвольный цвет"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
		{
			links.guiManager.OpenCloseIntervalsCustomColorWindow(true);
		}



		// Межплиточные швы
		float radialWidth = UnitsManager.GetLength_from_mm((links.layouter.applyForAllWalls_setTilesIntervals ? links.layouter.generalTilesInterval : links.layouter.selectedWall.tilesInterval) * 1000f, Units.inch);
		string lenghtIntervalValue = UnitsManager.GetStringFromFloat(radialWidth, 1, 2);
		links.guiManagerGeneral.ShowLabel(rectValueLenghtInterval, lenghtIntervalValue + " " + UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), null, null, "434343", 48);

		// Межплиточные швы стен. Уменьшить ширину
		if (links.guiManagerGeneral.ShowButton(rectMinusLenghtInterval, guitextures.minusIcon, styles.standartButton_01, true))
		{
			SetIntervalsWindow_IntervalsWidthArrowLeftButton_Click();
		}
		// Межплиточные швы стен. Увеличить ширину
		if (links.guiManagerGeneral.ShowButton(rectPlusLenghtInterval, guitextures.plusIcon, styles.standartButton_01, true))
		{
			SetIntervalsWindow_IntervalsWidthArrowRightButton_Click();
		}

		// Ко всем
		links.guiManagerGeneral.ShowLabel(rectApplyForAllWalls_Setintervals, Translator.GetString("Применить ко всем стенам"), "434343", 36, TextAnchor.MiddleLeft);

		// К выделенной стене. Внутреннего пространства
		links.guiManagerGeneral.ShowLabel(rectApplyForSelectedWall_Setintervals, Translator.GetString("Применить к выбранной стене"), "434343", 36, TextAnchor.MiddleLeft);

		// Чекбокс
		if (links.guiManagerGeneral.ShowButton(rectCheckBoxIntervalForAllWalls_Setintervals, links.layouter.applyForAllWalls_setTilesIntervals ? guitextures.toggle_01_on : guitextures.toggle_01_off))
		{
			// Turning on "all walls" also copies the selected wall's seam colour to every wall
			// returned for AllPlusMini and calls SetWallColor on each.
			links.layouter.applyForAllWalls_setTilesIntervals = true;
			foreach (Wall w in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini)) { w.tilesIntervalColor = links.layouter.selectedWall.tilesIntervalColor; w.SetWallColor(w.tilesIntervalColor); }
		}

		// Чекбокс
		if (links.guiManagerGeneral.ShowButton(rectCheckBoxhIntervalForSelectedWall_Setintervals, links.layouter.applyForAllWalls_setTilesIntervals ? guitextures.toggle_01_off : guitextures.toggle_01_on))
		{
			// Turning it off reassigns the selected wall's own colour and calls SetWallColor only
			// for that wall.
			links.layouter.applyForAllWalls_setTilesIntervals = false;
			foreach (Wall w in new[] { links.layouter.selectedWall }) { w.tilesIntervalColor = links.layouter.selectedWall.tilesIntervalColor; w.SetWallColor(w.tilesIntervalColor); }
		}


		
		////////// Кнопки
		// Кнопка "Сохранить и закрыть"
		if (links.guiManagerGeneral.ShowButton(rectDoneButton, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			SetIntervalsWindow_DoneButton_Click();
		}




		// No EnableGUI here: this window is drawn after the editor's EnableGUI call, outside its
		// disabled state.
		GUI.EndGroup();
	}


	/// <summary>
	/// Окно задания произвольного цвета межплиточных швов: палитра, образец цвета и значения R, G, B
	/// </summary>
	void ShowCustomIntervalColorWindow()
	{
		// Window with a colour picker image, a tinted sample square and three 0-255 fields, all
		// bound to links.general.intervalsCustomColor.
		float offset = 55f * links.guiManager.ratio;
		float rowsOffset = 20f * links.guiManager.ratio;
		float window_width = Mathf.Clamp(1270f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float window_height = Mathf.Clamp(900f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);

		Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
		Rect title_rect = new Rect(0f, 0f, window_width, 90f * links.guiManager.ratio);
		Rect colorPicker_rect = new Rect(offset, title_rect.yMax + offset, 450f * links.guiManager.ratio, 450f * links.guiManager.ratio);
		Rect colorLabel_rect = new Rect(colorPicker_rect.xMax + 70f * links.guiManager.ratio, colorPicker_rect.yMin, 300f * links.guiManager.ratio, 80f * links.guiManager.ratio);
		Rect color_rect = new Rect(colorLabel_rect.xMax + 30f * links.guiManager.ratio, colorLabel_rect.yMin, colorLabel_rect.height, colorLabel_rect.height);
		Rect doneButton_rect = new Rect(window_width - links.guiManagerGeneral.standartButton_width_01 - offset, window_height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// The colour is read once at the top. The channel bytes are edited locally and written
		// back only if a field changed, keeping the original alpha.
		Color32 color = links.general.intervalsCustomColor;
		byte[] channels = new byte[] { color.r, color.g, color.b };
		string[] channelsLabels = new string[] { Translator.GetString("R (Red), 0-255"), Translator.GetString("G (Green), 0-255"), Translator.GetString("B (Blue), 0-255") };
		bool channelsChanged = false;

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);
		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Задание произвольного цвета межплиточных швов"), "434343", 48, TextAnchor.MiddleCenter);

		// Палитра: цвет под пальцем
		if (links.guiManagerGeneral.ShowButton(colorPicker_rect, true))
		{
			Vector2 mousePoint = Event.current.mousePosition;
			float xn = (mousePoint.x - colorPicker_rect.xMin) * (((float)links.general.colorPicker_01.width) / colorPicker_rect.width);
			float yn = (mousePoint.y - colorPicker_rect.yMin) * (((float)links.general.colorPicker_01.height) / colorPicker_rect.height);
			Color newColor = links.general.colorPicker_01.GetPixel((int)xn, links.general.colorPicker_01.height - (int)yn);
			// Fully transparent pixels, such as the area around a round palette, are ignored and
			// leave the colour unchanged.
			if (newColor.a != 0)
			{
				links.general.intervalsCustomColor = newColor;
			}
		}
		GUI.DrawTexture(colorPicker_rect, links.general.colorPicker_01, ScaleMode.ScaleToFit);

		// Образец цвета
		links.guiManagerGeneral.ShowLabel(colorLabel_rect, Translator.GetString("Цвет") + ":", "434343", 40, TextAnchor.MiddleLeft);
		// GUI.color tints the icon into a colour sample and is reset to white right after, so
		// later drawing is not tinted. Index 9 requires tileColorIcons to hold at least 10 icons.
		GUI.color = links.general.intervalsCustomColor;
		GUI.DrawTexture(color_rect, links.layouter.tileColorIcons[9], ScaleMode.StretchToFill);
		GUI.color = Color.white;

		// R, G, B
		for (int i = 0; i < channels.Length; i++)
		{
			// Each channel row is stacked below the colour label by one row height plus rowsOffset
			// per index.
			Rect channelLabel_rect = new Rect(colorLabel_rect.xMin, colorLabel_rect.yMax + rowsOffset + (colorLabel_rect.height + rowsOffset) * i, colorLabel_rect.width, colorLabel_rect.height);
			Rect channelField_rect = new Rect(channelLabel_rect.xMax + 30f * links.guiManager.ratio, channelLabel_rect.yMin, 200f * links.guiManager.ratio, channelLabel_rect.height);
			links.guiManagerGeneral.ShowLabel(channelLabel_rect, channelsLabels[i] + ":", "434343", 36, TextAnchor.MiddleLeft);
			string channelText = channels[i].ToString();
			if (links.guiManagerGeneral.ShowTextfield_Terminal(channelField_rect, new Rect(), null, "2a80b9", 48, TextAnchor.MiddleLeft, true, ref channelText, string.Empty, "intervalsCustomColor_" + i, channelsLabels[i], 1, false, false, false, false, false))
			{
				// Entered text is parsed, rounded and clamped, so "300" becomes 255, "12.6"
				// becomes 13 and a negative value becomes 0.
				channels[i] = (byte)Mathf.Clamp(Mathf.RoundToInt(Tools.TrimStringToFloat_float(channelText)), 0, 255);
				channelsChanged = true;
			}
		}
		if (channelsChanged)
		{
			links.general.intervalsCustomColor = new Color32(channels[0], channels[1], channels[2], color.a);
		}

		// Кнопка "Сохранить и закрыть": цвет применяется к стенам
		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			// Only closes the custom window through OpenCloseIntervalsCustomColorWindow(false).
			// The grid window is drawn again once onShowIntervalsCustomColorWindow is clear.
			links.guiManager.OpenCloseIntervalsCustomColorWindow(false);
		}

		GUI.EndGroup();
	}
	#endregion
}
