/*
 * Draws the immediate-mode windows used to edit tile layouts, and each method draws its window
 * again on every GUI pass. The wall editor shows the wall camera's render texture with controls to
 * move, rotate and zoom the tiles. The joint settings window sets the colour and width of the gaps
 * between tiles, and it hands off to the custom colour window while that window's flag is set. The
 * row shift window takes a shift value for the selected tile's row. Typed values live in text
 * buffers that reload only when their needReset flag is set. Each method must keep its
 * BeginGroup/EndGroup pair, and where DisableGUI is called it must be paired with EnableGUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TouchScript;
using IWshRuntimeLibrary;
using System.Linq;

public partial class GUIManagerOnline : MonoBehaviour
{

	private void ShowEditWallLayoutWindow ()
	{
		// The fade is skipped while the wait window is up.
		if (!links.guiManager.onShowWaitWindow)
		{
			links.guiManager.FadeGUI ();
		}

		ShowLeftPanel();

		if (links.guiManager.onShowLearntips)
		{
			ShowLearnTips ();
		}

		// The argument is true when any of these other windows is open. The GUIState returned here
		// goes back to EnableGUI at the end of the method, so every control drawn in between runs
		// under that state.
		GUIState guiState_edit = links.guiManager.DisableGUI (
				links.guiManager.onShowRenderWindow ||
				links.guiManager.onShowChangeBorderReplaceModeWindow ||
				links.guiManager.onShowChangeBorderLayoutModeWindow ||
				links.guiManager.onShowChangeBorderWallsCountWindow ||
				links.guiManager.onShowChangeRemoveBorderWallsCountWindow ||
				links.guiManager.onShowChangeReplaceBorderWallsCountWindow ||
				links.guiManager.onShowOverDecorWindow ||
				links.guiManager.onShowEstrellaWindow ||
				links.guiManager.onShowMoveRowWindow ||
				links.guiManager.onShowBadSizeTileReplaceWarningWindow ||
				links.guiManager.onShowPannoTilesDeficit ||
				links.guiManager.onShowBadSizePanno ||
				links.guiManager.onShowFloorTileOnWallWarningWindow ||
				links.guiManager.onShowWallTileOnFloorWarningWindow ||
				links.guiManager.onShowDecorOnEmptyWallWarningWindow
			);

		// The window leaves 350 px of screen width and 10 px of height free, then is capped at
		// 1000x700. At 1920x1080 it is 1000x700; at 800x600 it is 450x590.
		float width = Screen.width - 350f;
		float height = Screen.height - 10f;
		width = Mathf.Clamp (width, 1f, 1000f);
		height = Mathf.Clamp (height, 1f, 700f);

		Rect editWallLayoutWindow_rect = new Rect (Screen.width / 2f - width / 2f, Screen.height / 2f - height / 2f, width, height);

		// If the centred window overlaps the collection panel, it is pushed right to start 10 px
		// past the panel. Setting xMin alone would shrink the width, so xMax is set again to keep
		// it. At screen width 1280, xMin starts at 175; with the panel ending at 300 the window
		// runs from 310 to 1240.
		if (editWallLayoutWindow_rect.xMin < collectionPanel_rect.xMax)
		{
			editWallLayoutWindow_rect.xMin = collectionPanel_rect.xMax + 10f;
			editWallLayoutWindow_rect.xMax = editWallLayoutWindow_rect.xMin + width;
		}

		links.guiManager.editWallLayoutWindow_rect = editWallLayoutWindow_rect;
		GUI.BeginGroup (editWallLayoutWindow_rect, string.Empty, styles.window);

		Rect label_wall_rect = new Rect (50f, 20f, 350f, briefs_height);
		Rect button_close_rect = new Rect (editWallLayoutWindow_rect.width - mainButton_width - 5f, editWallLayoutWindow_rect.height - mainButton_height - 5f, mainButton_width, mainButton_height);
		// From here on, rects are relative to the group. The camera view fills the left side and
		// leaves 280 px on the right for the controls column.
		links.guiManager.cameraWallArea_rect = new Rect (10f, label_wall_rect.yMax + 10f, editWallLayoutWindow_rect.width - 280f, editWallLayoutWindow_rect.height - label_wall_rect.yMax - 46f);

		// The render texture is made lazily, only when it is missing or not created. It is not
		// made while disableCreateRT is set or while the view has zero width.
		if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated ())
		{
			if (!links.guiManager.disableCreateRT && links.guiManager.cameraWallArea_rect.width != 0f)
			{
				links.general.CreateRenderTexture (ref links.guiManager.roomRT, links.cameraManager.camera_wall, links.guiManager.cameraWallArea_rect);
			}
		}

		// The four move arrows form a plus sign. Left and right are tall (27x71), up and down are
		// wide (71x27), up sits above down, and both sit between left and right.
		Rect move_tiles_label_rect = new Rect (links.guiManager.cameraWallArea_rect.xMax + 40f, links.guiManager.cameraWallArea_rect.yMin, 200f, 30f);
		Rect move_tiles_arrow_left_rect = new Rect (move_tiles_label_rect.xMin, move_tiles_label_rect.yMax + 27f, 27f, 71f);
		Rect move_tiles_arrow_down_rect = new Rect (move_tiles_arrow_left_rect.xMax, move_tiles_arrow_left_rect.yMax, 71f, 27f);
		Rect move_tiles_arrow_right_rect = new Rect (move_tiles_arrow_down_rect.xMax, move_tiles_arrow_left_rect.yMin, 27f, 71f);
		Rect move_tiles_arrow_up_rect = new Rect (move_tiles_arrow_down_rect.xMin, move_tiles_label_rect.yMax, 71f, 27f);
		Rect rotate_tiles_label_rect = new Rect (move_tiles_label_rect.xMin, move_tiles_arrow_down_rect.yMax + 20f, 200f, 30f);
		Rect rotate_tiles_arrow_left_rect = new Rect (rotate_tiles_label_rect.xMin, rotate_tiles_label_rect.yMax, 34f, 35f);
		Rect rotate_tiles_angle_rect = new Rect (rotate_tiles_arrow_left_rect.xMax, rotate_tiles_arrow_left_rect.yMin, 90f, 32f);
		Rect rotate_tiles_arrow_right_rect = new Rect (rotate_tiles_angle_rect.xMax, rotate_tiles_angle_rect.yMin, rotate_tiles_arrow_left_rect.width, rotate_tiles_arrow_left_rect.height);
		Rect camera_controls_arrow_up_rect = new Rect (rotate_tiles_arrow_left_rect.xMin, rotate_tiles_arrow_left_rect.yMax + 20f, 32f, 36f);
		Rect camera_controls_arrow_down_rect = new Rect (camera_controls_arrow_up_rect.xMax + 2f, camera_controls_arrow_up_rect.yMin, camera_controls_arrow_up_rect.width, camera_controls_arrow_up_rect.height);
		Rect change_shifting_mode_label_rect = new Rect (links.guiManager.cameraWallArea_rect.xMax + 10f, camera_controls_arrow_up_rect.yMax + 30f, 190f, 40f);
		Rect change_shifting_mode_button_yes = new Rect (change_shifting_mode_label_rect.xMax, change_shifting_mode_label_rect.yMin, 40f, 40f);
		Rect change_shifting_mode_label_all_rect = new Rect (change_shifting_mode_label_rect.xMin, change_shifting_mode_label_rect.yMax + 10f, change_shifting_mode_label_rect.width, change_shifting_mode_label_rect.height);
		Rect change_shifting_mode_button_no = new Rect (change_shifting_mode_button_yes.xMin, change_shifting_mode_label_all_rect.yMin - 5f, change_shifting_mode_button_yes.width, change_shifting_mode_button_yes.height);

		GUI.Label (move_tiles_label_rect, Translator.GetString ("Смещение плиток"), styles.label_01);
		GUI.Label (rotate_tiles_label_rect, Translator.GetString ("Поворот плиток"), styles.label_01);

		// RepeatButton fires on every pass while it is held, so tiles keep moving one step per
		// pass. Horizontal moves only ever touch the selected wall.
		if (GUI.RepeatButton (move_tiles_arrow_left_rect, string.Empty, styles.intervalsArrowLeft))
		{
			links.layouter.MoveAllTiles (new Vector2 (-1f, 0f), links.layouter.selectedWall, true);
		}

		if (GUI.RepeatButton (move_tiles_arrow_right_rect, string.Empty, styles.intervalsArrowRight))
		{
			links.layouter.MoveAllTiles (new Vector2 (1f, 0f), links.layouter.selectedWall, true);
		}

		// Vertical moves apply to the floor alone when the floor is selected. For a wall, they
		// apply to every wall from GetWalls(WallsPlusMini) when applyForAllWalls_moveTiles is on,
		// and otherwise to the selected wall only.
		if (GUI.RepeatButton (move_tiles_arrow_down_rect, string.Empty, styles.intervalsArrowDown))
		{
			List<Wall> walls = new List<Wall> ();

			if (links.layouter.selectedWall.isFloor)
			{
				walls.Add (links.layouter.selectedWall);
			}
			else if (links.layouter.applyForAllWalls_moveTiles && !links.layouter.selectedWall.isFloor)
			{
				walls.AddRange (links.roomCreator.GetWalls (GetWallsMode.WallsPlusMini));
			}
			else
			{
				walls.Add (links.layouter.selectedWall);
			}

			foreach (Wall wall in walls)
			{
				links.layouter.MoveAllTiles (new Vector2 (0f, -1f), wall, true);
			}
		}

		if (GUI.RepeatButton (move_tiles_arrow_up_rect, string.Empty, styles.intervalsArrowUp))
		{
			List<Wall> walls = new List<Wall> ();

			if (links.layouter.selectedWall.isFloor)
			{
				walls.Add (links.layouter.selectedWall);
			}
			else if (links.layouter.applyForAllWalls_moveTiles && !links.layouter.selectedWall.isFloor)
			{
				walls.AddRange (links.roomCreator.GetWalls (GetWallsMode.WallsPlusMini));
			}
			else
			{
				walls.Add (links.layouter.selectedWall);
			}

			foreach (Wall wall in walls)
			{
				links.layouter.MoveAllTiles (new Vector2 (0f, 1f), wall, true);
			}
		}

		// rotAngle turns the stored root angle into a signed value near zero, and floors and walls
		// use opposite signs. A floor at 355 shows -5 and at 30 shows 30; a wall at 355 shows 5
		// and at 30 shows -30. Angles of exactly 0 or inside (90, 270) show 0.
		float rotAngle = 0f;

		if (links.layouter.selectedWall.isFloor)
		{
			if (Tools.Less_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
			{
				rotAngle = links.layouter.selectedWall.tilesRootCurrentAngle - 360f;
			}
			else if (Tools.More_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
			{
				rotAngle = links.layouter.selectedWall.tilesRootCurrentAngle;
			}
		}
		else
		{
			if (Tools.Less_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
			{
				rotAngle = 360f - links.layouter.selectedWall.tilesRootCurrentAngle;
			}
			else if (Tools.More_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01 (links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
			{
				rotAngle = links.layouter.selectedWall.tilesRootCurrentAngle * -1f;
			}
		}

		// On a wall, each +5 step lowers the shown angle by 5 (a wall at 5 shows -5), so this stop
		// halts it at -90. Both arrows share lastTimePressRotateGridButton, so a held button
		// rotates once per intervalPressRotateGridButton seconds and not once per pass.
		if (GUI.RepeatButton (rotate_tiles_arrow_left_rect, string.Empty, styles.intervalsRotateLeft) && !Tools.Apr_01 (rotAngle, -90f))
		{
			if (Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
			{
				links.layouter.RotateTilesRoot (links.layouter.selectedWall, 5f);

				lastTimePressRotateGridButton = Time.realtimeSinceStartup;
			}
		}

		// The mirror case: on a wall, each -5 step raises the shown angle, and this stop halts it
		// at 90.
		if (GUI.RepeatButton (rotate_tiles_arrow_right_rect, string.Empty, styles.intervalsRotateRight) && !Tools.Apr_01 (rotAngle, 90f))
		{
			if (Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
			{
				links.layouter.RotateTilesRoot (links.layouter.selectedWall, -5f);

				lastTimePressRotateGridButton = Time.realtimeSinceStartup;
			}
		}

		// The angle is shown in whole degrees.
		GUI.Label (rotate_tiles_angle_rect, rotAngle.ToString ("f0") + "°", styles.textField);

		// The texture goes inside the camera area, and the controls sit to the right of it,
		// outside that area.
		GUI.DrawTexture (links.guiManager.cameraWallArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);

		GUI.Box (label_wall_rect, Translator.GetString ("Редактирование стены"), styles.label_02);
		if (GUI.Button (button_close_rect, Translator.GetString ("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseEditWallLayoutWindow (false);
		}

		// The zoom-out button passes +1 and the zoom-in button passes -1, both to the wall camera.
		if (GUI.RepeatButton (camera_controls_arrow_up_rect, string.Empty, styles.cameraControlZoomOut))
		{
			links.cameraManager.ZoomCamera (1f, links.cameraManager.camera_wall);
		}

		if (GUI.RepeatButton (camera_controls_arrow_down_rect, string.Empty, styles.cameraControlZoomIn))
		{
			links.cameraManager.ZoomCamera (-1f, links.cameraManager.camera_wall);
		}

		// The vertical shift toggles appear only for walls, because the floor branch above ignores
		// the flag. The two buttons act as a radio pair, with their on/off styles swapped by the
		// same flag.
		if (!links.layouter.selectedWall.isFloor)
		{
			GUI.Label (change_shifting_mode_label_rect, Translator.GetString ("Смещение по вертикали\nна всех стенах"), styles.label_01);
			if (GUI.Button (change_shifting_mode_button_yes, string.Empty, links.layouter.applyForAllWalls_moveTiles ? styles.toggle_01_on : styles.toggle_01_off))
			{
				links.layouter.applyForAllWalls_moveTiles = true;
			}
			
			GUI.Label (change_shifting_mode_label_all_rect, Translator.GetString ("Смещение по вертикали\nна выбранной стене"), styles.label_01);
			if (GUI.Button (change_shifting_mode_button_no, string.Empty, links.layouter.applyForAllWalls_moveTiles ? styles.toggle_01_off : styles.toggle_01_on))
			{
				links.layouter.applyForAllWalls_moveTiles = false;
			}
		}

		// The scrolls get the group-relative camera area, so they line up with the drawn texture.
		ShowCameraScrolls (links.guiManager.cameraWallArea_rect);

		GUI.EndGroup ();

		links.guiManager.EnableGUI (guiState_edit);
	}








	/// <summary>
	/// While the custom colour window is open, only that window is drawn on the pass, and this
	/// window is skipped.
	/// </summary>
	private void ShowSetIntervalsWindow ()
	{
		if (links.guiManager.onShowIntervalsCustomColorWindow)
		{
			ShowCustomIntervalColorWindow ();
			return;
		}

		if (!links.guiManager.onShowWaitWindow)
		{
			links.guiManager.FadeGUI ();
		}

		float width = 850f;
		// The window has a fixed size of 850x640 and is centred. Unlike the other windows, it is
		// not clamped or scaled to the screen.
		Rect intervalWindow_rect = new Rect (Screen.width / 2f - width / 2f, Screen.height / 2f - 320f, width, 640f);
		GUI.BeginGroup (intervalWindow_rect, string.Empty, styles.window);

		Rect title_rect = new Rect (120f, 55f, 505f, briefs_height);

		List<Rect> color_rects = new List<Rect> ();
		// The swatches are 58 px squares 73 px apart. Indices 0 to 9 fill the first row, starting
		// at x 67, so index 9 runs from 724 to 782. Only index 10 starts a new row, 34 px lower,
		// and every later swatch stays on that second row.
		for (int i = 0; i < links.layouter.tilesIntervalColors.Count; i++)
		{
			Rect lastRect = Tools.GetLastRect (color_rects);

			Rect color_rect = new Rect ();

			if (i == 0)
			{
				color_rect = new Rect (67f, title_rect.yMax + 34f, 58f, 58f);
			}
			else if (i <= 9)
			{
				color_rect = new Rect (lastRect.xMax + 15f, lastRect.yMin, lastRect.width, lastRect.height);
			}
			else if (i == 10)
			{
				color_rect = new Rect (67f, lastRect.yMax + 34f, 58f, 58f);
			}
			else
			{
				color_rect = new Rect (lastRect.xMax + 15f, lastRect.yMin, lastRect.width, lastRect.height);
			}

			color_rects.Add (color_rect);
		}

		Rect custom_button_rect = new Rect (67f, Tools.GetLastRect (color_rects).yMax + 20f, 200f, 40f);
		Rect separator_rect = new Rect (82f, custom_button_rect.yMax + 20f, 670f, 2f);

		Rect header_interval_size_rect = new Rect (120f, separator_rect.yMax + 20f, 540f, briefs_height);

		// The width field is 140 px wide and centred in the window, with its arrows attached on
		// both sides.
		Rect interval_rect = new Rect (intervalWindow_rect.width / 2f - 70f, header_interval_size_rect.yMax + standartScrollbar_width, 140f, 50f);
		Rect interval_arrowLeft_rect = new Rect (interval_rect.xMin - 35f, interval_rect.yMin, 35f, interval_rect.height);
		Rect interval_arrowRight_rect = new Rect (interval_rect.xMax, interval_rect.yMin, interval_arrowLeft_rect.width, interval_rect.height);

		Rect change_shifting_mode_label_rect = new Rect (title_rect.xMin, interval_arrowLeft_rect.yMax + 30f, 220f, 30f);
		Rect change_shifting_mode_button_yes = new Rect (change_shifting_mode_label_rect.xMax, change_shifting_mode_label_rect.yMin - 5f, 30f, 30f);
		Rect change_shifting_mode_label_all_rect = new Rect (change_shifting_mode_label_rect.xMin, change_shifting_mode_label_rect.yMax + 5f, change_shifting_mode_label_rect.width, change_shifting_mode_label_rect.height);
		Rect change_shifting_mode_button_no = new Rect (change_shifting_mode_button_yes.xMin, change_shifting_mode_label_all_rect.yMin - 5f, change_shifting_mode_button_yes.width, change_shifting_mode_button_yes.height);

		Rect button_close_rect = new Rect (intervalWindow_rect.width - mainButton_width - 5f, intervalWindow_rect.height - mainButton_height - 5f, mainButton_width, mainButton_height);



		GUI.Box (title_rect, Translator.GetString ("Выберите цвет межплиточных швов"), styles.label_02);
		GUI.Box (header_interval_size_rect, Translator.GetString ("Выберите ширину межплиточных швов"), styles.label_02);

		// tileColorIcons is read with the same index as tilesIntervalColors, so it needs at least
		// as many entries.
		for (int i = 0; i < color_rects.Count; i++)
		{
			Color color = links.layouter.tilesIntervalColors [i];

			GUI.DrawTexture (color_rects [i], links.layouter.tileColorIcons [i], ScaleMode.StretchToFill);
			if (GUI.Button (color_rects [i], string.Empty, GUIStyle.none))
			{
				links.layouter.ChangeTilesIntervalColor (color);
			}
			
			//Frame selection
			if (color == links.layouter.selectedWall.tilesIntervalColor)
			{
				// The frame reaches 9 px past the swatch on each side horizontally and 8 px
				// vertically. It marks the swatch whose colour matches the selected wall's joint
				// colour by Color ==.
				Rect frameSelection_rect = new Rect (color_rects [i].xMin - 9f, color_rects [i].yMin - 8f, color_rects [i].width + 18f, color_rects [i].height + 16f);
				GUI.Box (frameSelection_rect, string.Empty, styles.selectionFrame_green);
			}
		}

		// Opening the custom window takes effect on the next pass, through the early return at the
		// top of the method.
		if (GUI.Button (custom_button_rect, Translator.GetString ("Произвольный цвет"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseIntervalsCustomColorWindow (true);
		}

		// tilesInterval is multiplied by 1000 before it goes to GetLength_from_mm, so it is held
		// in metres. The label shows it converted with Units.inch.
		GUI.Label (interval_rect, UnitsManager.GetStringFromFloat (UnitsManager.GetLength_from_mm (links.layouter.selectedWall.tilesInterval * 1000f, Units.inch), 1, 2, 32) + " " + UnitsManager.ChangeUnitsBetween (Units.mm, Units.inch), styles.textField);
		if (GUI.RepeatButton (interval_arrowLeft_rect, string.Empty, styles.textFieldArrowLeft_02))
		{
			// Held arrows change the joint width by one step on every pass.
			links.layouter.IncreaseInvervalsSize (-1f);
		}
		if (GUI.RepeatButton (interval_arrowRight_rect, string.Empty, styles.textFieldArrowRight_02))
		{
			links.layouter.IncreaseInvervalsSize (1f);
		}

		GUI.Label (change_shifting_mode_label_rect, Translator.GetString ("Применить ко всем стенам"), styles.label_01);
		// Switching to all walls copies only the selected wall's joint colour, not its width, to
		// every wall from GetWalls(AllPlusMini). Each wall's SetWallColor is then refreshed.
		if (GUI.Button (change_shifting_mode_button_yes, string.Empty, links.layouter.applyForAllWalls_setTilesIntervals ? styles.toggle_01_on : styles.toggle_01_off))
		{
			links.layouter.applyForAllWalls_setTilesIntervals = true;

			foreach (Wall wall in links.roomCreator.GetWalls (GetWallsMode.AllPlusMini))
			{
				wall.tilesIntervalColor = links.layouter.selectedWall.tilesIntervalColor;
				wall.SetWallColor (wall.tilesIntervalColor);
			}
		}
		
		GUI.Label (change_shifting_mode_label_all_rect, Translator.GetString ("Применить к выбранной стене"), styles.label_01);
		if (GUI.Button (change_shifting_mode_button_no, string.Empty, links.layouter.applyForAllWalls_setTilesIntervals ? styles.toggle_01_off : styles.toggle_01_on))
		{
			// Switching back touches only the selected wall, which reapplies its own joint colour.
			links.layouter.applyForAllWalls_setTilesIntervals = false;

			foreach (Wall wall in new[] { links.layouter.selectedWall })
			{
				wall.tilesIntervalColor = links.layouter.selectedWall.tilesIntervalColor;
				wall.SetWallColor (wall.tilesIntervalColor);
			}
		}

		GUI.Box (separator_rect, string.Empty, styles.horizontalSeparator);

		if (GUI.Button (button_close_rect, Translator.GetString ("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseIntervalsSettingsWindow (false);
		}

		GUI.EndGroup ();
	}







	/// <summary>
	/// Sizes scale by ratio and the window is clamped to the shared maximum size, but the picker is
	/// a fixed 300x300.
	/// </summary>
	private void ShowCustomIntervalColorWindow ()
	{
		float offset_01 = 55f * links.guiManager.ratio;
		float offset_02 = 20f * links.guiManager.ratio;
		float offset_03 = 30f * links.guiManager.ratio;
		float width = Mathf.Clamp (1270f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float height = Mathf.Clamp (700f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);

		Rect window_rect = new Rect (Screen.width / 2f - width / 2f, Screen.height / 2f - height / 2f, width, height);
		Rect title_rect = new Rect (0f, 0f, width, 90f * links.guiManager.ratio);
		Rect colorpicker_rect = new Rect (title_rect.xMin + 30f * links.guiManager.ratio, title_rect.yMax + 100f * links.guiManager.ratio, 300, 300);
		Rect color_label_rect = new Rect (colorpicker_rect.xMax + 70f * links.guiManager.ratio, colorpicker_rect.yMin, 230f * links.guiManager.ratio, 40f * links.guiManager.ratio);
		Rect color_rect = new Rect (color_label_rect.xMax + offset_03, color_label_rect.yMin, 40f * links.guiManager.ratio, 40f * links.guiManager.ratio);
		Rect r_label_rect = new Rect (color_label_rect.xMin, color_label_rect.yMax + offset_02, color_label_rect.width, color_label_rect.height);
		Rect r_textField_rect = new Rect (r_label_rect.xMax + offset_03, r_label_rect.yMin, 200f * links.guiManager.ratio, color_label_rect.height);
		Rect g_label_rect = new Rect (color_label_rect.xMin, r_label_rect.yMax + offset_02, r_label_rect.width, color_label_rect.height);
		Rect g_textField_rect = new Rect (r_textField_rect.xMin, g_label_rect.yMin, r_textField_rect.width, r_textField_rect.height);
		Rect b_label_rect = new Rect (color_label_rect.xMin, g_label_rect.yMax + offset_02, r_label_rect.width, color_label_rect.height);
		Rect b_textField_rect = new Rect (r_textField_rect.xMin, b_label_rect.yMin, r_textField_rect.width, r_textField_rect.height);

		Rect button_rect = new Rect (window_rect.width - links.guiManagerGeneral.standartButton_width_01 - offset_01, window_rect.height - links.guiManagerGeneral.standartButton_height_01 - offset_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// Here EnableGUI is called before EndGroup, the reverse of the order in the wall editor.
		GUIState guiState = links.guiManager.DisableGUI (links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

		GUI.BeginGroup (window_rect, string.Empty, styles.window);

		GUI.DrawTexture (title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel (title_rect, Translator.GetString ("Задание произвольного цвета межплиточных швов"), "434343", 50, TextAnchor.MiddleCenter);

		// While the picker is held, the mouse point relative to the picker is scaled to texture
		// pixels. y is flipped because GetPixel counts rows from the bottom. For a 512 px texture,
		// a click at (150, 75) gives (256, 128), which is read as pixel (256, 384).
		if (GUI.RepeatButton (colorpicker_rect, string.Empty, GUIStyle.none))
		{
			Vector2 mousePoint = Event.current.mousePosition;
			mousePoint.x -= colorpicker_rect.xMin;
			mousePoint.y -= colorpicker_rect.yMin;

			float xn = mousePoint.x * (((float)links.general.colorPicker_01.width) / colorpicker_rect.width);
			float yn = mousePoint.y * (((float)links.general.colorPicker_01.height) / colorpicker_rect.height);

			Color newColor = links.general.colorPicker_01.GetPixel ((int)xn, links.general.colorPicker_01.height - (int)yn);

			// Fully transparent pixels leave the colour unchanged.
			if (newColor.a != 0)
			{
				links.general.intervalsCustomColor = newColor;
			}

			// All three fields are flagged so they reload from the new colour the next time they
			// are drawn.
			textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
			textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
			textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
		}
		GUI.DrawTexture (colorpicker_rect, links.general.colorPicker_01, ScaleMode.ScaleToFit);

		links.guiManagerGeneral.ShowLabel (color_label_rect, Translator.GetString ("Цвет") + ":", "434343", 30, TextAnchor.MiddleLeft);
		// The swatch is tinted through GUI.color, which is reset to white so later controls are
		// not tinted.
		GUI.color = links.general.intervalsCustomColor;
		GUI.DrawTexture (color_rect, links.layouter.tileColorIcons [9], ScaleMode.StretchToFill);
		GUI.color = Color.white;

		links.guiManagerGeneral.ShowLabel (r_label_rect, Translator.GetString ("R (Red), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		// The buffer reloads from the colour only when flagged, so text being typed survives
		// across passes. The components are bytes, so the field shows values from 0 to 255.
		if (textfieldvalue_intervalsCustomColor_rgb_r_needReset)
		{
			textfieldvalue_intervalsCustomColor_rgb_r = links.general.intervalsCustomColor.r.ToString ();
			textfieldvalue_intervalsCustomColor_rgb_r_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_r = GUI.TextField (r_textField_rect, textfieldvalue_intervalsCustomColor_rgb_r, styles.textField);
		Rect wrect = GetWorldRect (new Rect[] {
			window_rect
		}, r_textField_rect);
		// A typed value is committed on a mouse-down outside the field. The field rect is turned
		// into screen space through the window rect so it can be tested against
		// eventMousePosition. The value is rounded and clamped, so "300" becomes 255 and "12.6"
		// becomes 13, and the field is then reloaded from the stored byte.
		if (eventType == EventType.MouseDown && !wrect.Contains (eventMousePosition))
		{
			if (!Tools.Apr (Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_r), links.general.intervalsCustomColor.r, 0.5f))
			{
				int parsedValue = Mathf.RoundToInt (Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_r));
				parsedValue = Mathf.Clamp (parsedValue, 0, 255);
				links.general.intervalsCustomColor.r = (byte)parsedValue;
				textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
			}
		}

		links.guiManagerGeneral.ShowLabel (g_label_rect, Translator.GetString ("G (Green), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		if (textfieldvalue_intervalsCustomColor_rgb_g_needReset)
		{
			textfieldvalue_intervalsCustomColor_rgb_g = links.general.intervalsCustomColor.g.ToString ();
			textfieldvalue_intervalsCustomColor_rgb_g_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_g = GUI.TextField (g_textField_rect, textfieldvalue_intervalsCustomColor_rgb_g, styles.textField);
		wrect = GetWorldRect (new Rect[] {
			window_rect
		}, g_textField_rect);
		// The same commit rule applies to the green component.
		if (eventType == EventType.MouseDown && !wrect.Contains (eventMousePosition))
		{
			if (!Tools.Apr (Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_g), links.general.intervalsCustomColor.g, 0.5f))
			{
				int parsedValue = Mathf.RoundToInt (Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_g));
				parsedValue = Mathf.Clamp (parsedValue, 0, 255);
				links.general.intervalsCustomColor.g = (byte)parsedValue;
				textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
			}
		}

		links.guiManagerGeneral.ShowLabel (b_label_rect, Translator.GetString ("B (Blue), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		if (textfieldvalue_intervalsCustomColor_rgb_b_needReset)
		{
			textfieldvalue_intervalsCustomColor_rgb_b = links.general.intervalsCustomColor.b.ToString ();
			textfieldvalue_intervalsCustomColor_rgb_b_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_b = GUI.TextField (b_textField_rect, textfieldvalue_intervalsCustomColor_rgb_b, styles.textField);
		wrect = GetWorldRect(new Rect[]{
			window_rect
		}, b_textField_rect);
		// The same commit rule applies to the blue component.
		if (eventType == EventType.MouseDown && !wrect.Contains (eventMousePosition))
		{
			if (!Tools.Apr(Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_b), links.general.intervalsCustomColor.b, 0.5f))
			{
				int parsedValue = Mathf.RoundToInt (Tools.TrimStringToFloat_float (textfieldvalue_intervalsCustomColor_rgb_b));
				parsedValue = Mathf.Clamp (parsedValue, 0, 255);
				links.general.intervalsCustomColor.b = (byte)parsedValue;
				textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
			}
		}

		//Save and close
		if (links.guiManagerGeneral.ShowButton (button_rect, Translator.GetString ("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			// The custom colour is already stored in intervalsCustomColor, so closing only clears
			// the window.
			links.guiManager.OpenCloseIntervalsCustomColorWindow (false);
		}


		links.guiManager.EnableGUI (guiState);

		GUI.EndGroup ();
	}




	private void ShowMoveRowWindow ()
	{
		// The window is ratio-scaled and placed near the top of the screen, not centred
		// vertically.
		float offset_01 = 45f * links.guiManager.ratio;
		
		float window_width = Mathf.Clamp (700f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float window_height = Mathf.Clamp (300f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
		
		Rect window_rect = new Rect (Screen.width / 2f - window_width / 2f, 50f * links.guiManager.ratio, window_width, window_height);
		Rect title_rect = new Rect (0f, 0f, window_width, 80f * links.guiManager.ratio);
		Rect description_rect = new Rect (offset_01, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - offset_01 * 2f, 45f * links.guiManager.ratio);
		Rect textField_rect = new Rect (offset_01, description_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - offset_01 * 2f, 50f * links.guiManager.ratio);
		Rect button_rect_ok = new Rect (offset_01, textField_rect.yMax + links.guiManagerGeneral.standartOffset_02, 300f * links.guiManager.ratio, 60f * links.guiManager.ratio);
		Rect button_rect_cancel = new Rect (window_width - 250f * links.guiManager.ratio - offset_01, button_rect_ok.yMin, 250f * links.guiManager.ratio, button_rect_ok.height);
		
		GUI.BeginGroup (window_rect, string.Empty, styles.window);
		
		GUI.DrawTexture (title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel (title_rect, Translator.GetString ("Смещение ряда"), "434343", 48, TextAnchor.MiddleCenter);
		links.guiManagerGeneral.ShowLabel (description_rect, Translator.GetString ("Укажите величину смещения") + " " + Translator.GetString ("в") + " " + UnitsManager.GetUnitStringByEnum (Units.mm) + "\n" + Translator.GetString ("Положительные числа - смещение вправо, отрицательные - влево"), "434343", 18, TextAnchor.UpperLeft);
		
		if (textfieldvalue_moverow_needReset)
		{
			// moveRowValue is kept in mm, and the text shows it converted with Units.inch.
			textfieldvalue_moverow = UnitsManager.GetStringFromFloat (UnitsManager.GetLength_from_mm (links.guiManager.moveRowValue, Units.inch), 0, 2, 32);
			textfieldvalue_moverow_needReset = false;
		}
		textfieldvalue_moverow = GUI.TextField (textField_rect, textfieldvalue_moverow, styles.textField);
		
		Rect wrect = GetWorldRect (new Rect[] {
			window_rect
		}, textField_rect);
		
		// On a mouse-down outside the field, the typed number goes through GetLength_from_inch
		// into mm and is stored in moveRowValue.
		if (eventType == EventType.MouseDown && !wrect.Contains (eventMousePosition))
		{
			if (!Tools.Apr (Tools.TrimStringToFloat_float (textfieldvalue_moverow), links.guiManager.moveRowValue, 0.5f))
			{
				links.guiManager.moveRowValue = UnitsManager.GetLength_from_inch (Tools.TrimStringToFloat_float (textfieldvalue_moverow), Units.mm);
			}
		}
		
		if (links.guiManagerGeneral.ShowButton (button_rect_ok, Translator.GetString ("Сместить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			float m = 0f;
			
			try
			{
				// The value goes from mm to metres and is clamped to ±10 m, so 250 gives 0.25 and
				// 20000 gives 10.
				m = Mathf.Clamp(links.guiManager.moveRowValue / 1000f, -10f, 10f);
			}
			catch
			{
				m = 0f;
			}
			
			// Nothing moves unless a tile is selected. The window stays open after a shift, and
			// only the close button shuts it.
			if (links.layouter.selectedTile)
			{
				links.layouter.MoveRow(links.layouter.selectedTile, m);
			}
		}
		
		//Cancel
		if (links.guiManagerGeneral.ShowButton (button_rect_cancel, Translator.GetString ("Закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			links.guiManager.OpenCloseMoveRowWindow (false);
		}
		
		GUI.EndGroup ();
	}



}
