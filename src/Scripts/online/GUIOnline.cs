/*
 * Draws the kitchen wall-editing screen with Unity's immediate-mode GUI, plus a modal window for
 * entering section sizes. ShowKitchenWallsWindow_kitchen lays out a strip of wall blocks, scales
 * each wall preview by its height against the tallest wall and the shared zoom, then calls
 * ShowKitchenWallsBlock_kitchen once per wall. Each block draws the wall's render texture, a
 * height field with arrows and a length label, and it hit-tests the mouse against each projected
 * wall and section rectangle. When links.guiManager.onShowHollowSizesWindow is set, the main
 * window then draws ShowHollowSizesWindow_kitchen, which calls ShowHollowSizesBlock_kitchen once
 * for each of three size fields. Zoom, scroll fraction, reset flags and the arrow-repeat timer
 * live on links.guiManager, so their values carry over between frames.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Runs every GUI pass. Layout is recomputed from Screen size each time, then controls are
	/// drawn inside nested groups whose coordinates are relative to their parent group.
	/// </summary>
	void ShowKitchenWallsWindow_kitchen () {

		//строка нижнего окошка
		string forWhat_string = Translator.GetString("Настройте высоту стен. Добавьте выступы");

		// The block rects built below are indexed in the same order as this list, so walls[i] and
		// wallBlocks_rect[i] must describe the same wall.
		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);


		//отключить верхние окошки
			GUIState temp = links.guiManager.DisableGUI (links.guiManager.onShowHollowSizesWindow);

			// The background is faded only when the wait window is not already showing.
			if (links.guiManager.onShowWaitWindow == false) {
				links.guiManager.FadeGUI ();
			}



		// The window width subtracts this margin plus another 100, so both sides get equal
		// margins. For a 1920 px screen the window is 1720 wide and starts at x = 100.
		float marginFromEdges = 100f;



		//размер и положение окошка указания размеров комнаты
		float widthWindow = Screen.width - marginFromEdges-100f;
		float heightWindow = Screen.height - 40f;

		// Height is Screen.height - 40 and the window is centred vertically, which leaves 20 px
		// above and below.
		roomSizesWindow_rect = new Rect(marginFromEdges, Screen.height/2f - heightWindow/2f, widthWindow, heightWindow);

		// Published on guiManager so other code can read where the window sits.
		links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;




		// Coordinates from here on are local to the window group opened below.
		Rect titleLabel_rect = new Rect(50f, 20f, roomSizesWindow_rect.width-70f, 25f);

		//положение кнопки сохранить 
		Rect m_button_done_rect =  new Rect(roomSizesWindow_rect.width - mainButton_width - 5f, roomSizesWindow_rect.height - mainButton_height - 5f, mainButton_width, mainButton_height);

		//положение кнопки назад
		Rect m_button_back_rect = new Rect( m_button_done_rect.xMin - mainButton_width - 2f, m_button_done_rect.yMin, m_button_done_rect.width, m_button_done_rect.height);

		// listLabelsHeight also serves as the horizontal inset for the walls group.
		// horizontalScrollbar_height is reused as the 2 px gap between the stacked buttons.
		float listMargins = 10f;
		float horizontalScrollbar_height = 2f;
		float listLabelsHeight = 50f;
		float listButtonsHeight = 30f;

		//базисные координаты и размер groups

			float marginLeft = listMargins + listLabelsHeight + links.guiManagerGeneral.standartOffset_01;


			// The walls group starts one standard offset below the title.
			float marginTop = titleLabel_rect.yMax + links.guiManagerGeneral.standartOffset_01;

			// The inset is subtracted on both sides, so the group stays horizontally centred in
			// the window.
			float width = widthWindow - marginLeft*2;

			// The group ends two offsets above the Save button row.
			float height = m_button_done_rect.yMin - marginTop - links.guiManagerGeneral.standartOffset_01 * 2;


		Rect wallsGroup_rect = new Rect(marginLeft, marginTop, width, height);



		//высота выводимой части
		float maxHeight = height-(listButtonsHeight*3+horizontalScrollbar_height*2+links.guiManagerGeneral.standartOffset_01*2)-standartScrollbar_width-links.guiManagerGeneral.standartOffset_01;

		//базисные координаты и размер выводимой части расчетов
		float height_camera = maxHeight-(listButtonsHeight*2+(links.guiManagerGeneral.standartOffset_01*2));

		// maxHeight is the group height minus three button rows, the scrollbar and the gaps.
		// height_camera then removes two more rows for the height and length labels that sit under
		// each preview.
		cameraArea_rect = new Rect(wallsGroup_rect.xMin, wallsGroup_rect.yMin, wallsGroup_rect.width, height_camera);



		//sizing
		//находим максимальную высоту стены
		float heightWall_maximal = 0f;
		// Finds the tallest wall, which defines full preview height. If there are no walls it
		// stays 0, and the per-wall loops below run zero times.
		if (links                        && links.roomCreator) {
			foreach (Wall _wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
				if (_wall.GetWallHeight_full() > heightWall_maximal) {
					heightWall_maximal = _wall.GetWallHeight_full();
				}
			}
		}

		// This first pass estimates the strip width at zoom 1, so a reset can pick a zoom that
		// fits.
		float height_wallCameraTexture_max = height_camera;
		float wallsTexturesWidth_max = 0f;

		foreach (Wall _wall in walls) {
			float height_wallCamera = height_wallCameraTexture_max;
			// Each preview is scaled relative to the tallest wall, and its width follows the
			// wall's length/height ratio with a 175 px floor. Example: height_camera 400, tallest
			// wall 3 m, wall 2.5 x 5 m gives height 333.3 and width 666.7.
			height_wallCamera = height_wallCamera*(_wall.GetWallHeight_full()/heightWall_maximal);
			float width_wallCamera = height_wallCamera*(_wall.GetWallLength_full()/_wall.GetWallHeight_full());
			width_wallCamera = Mathf.Clamp(width_wallCamera, 175f, float.PositiveInfinity);
			wallsTexturesWidth_max += width_wallCamera;
		}

		// On reset, the zoom is chosen so the estimated strip fits the group width, minus 0.01 for
		// slack. Example: strip 2000, group 1500 gives 0.75, then 0.74. If everything already
		// fits, zoom is 1. Meshes are regenerated afterwards.
		if (links.guiManager.kitchenWallsZoom_needReset) {
			if (wallsTexturesWidth_max > width) {
				links.guiManager.kitchenWallsZoom = width/wallsTexturesWidth_max;
				links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0f, 1f)-0.01f;
			} else {
				links.guiManager.kitchenWallsZoom = 1f;
			}
			foreach (Wall _wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
				_wall.GenerateMesh();
			}
			links.guiManager.kitchenWallsZoom_needReset = false;
		}

		// This is the pixel height the tallest wall gets at the current zoom.
		float wallCameraTextures_maxHeight = height_camera * links.guiManager.kitchenWallsZoom;

		//spawn blocks
		List<Rect> wallBlocks_rect = new List<Rect> ();
		List<float> wallBlocks_width = new List<float> ();
		List<float> wallCameraTextures_height = new List<float> ();
		float width_wallCameraTextures_actual = 0f;
		float wallCameraTextures_height_max = 0f;

		// Second pass at the current zoom. It records each wall's texture height and block width,
		// and tracks the largest height so the blocks can align their previews.
		foreach (Wall _wall in walls) {
			float height_wallCameraTexture = wallCameraTextures_maxHeight;
			height_wallCameraTexture = height_wallCameraTexture*(_wall.GetWallHeight_full()/heightWall_maximal);
			wallCameraTextures_height.Add(height_wallCameraTexture);
			if (height_wallCameraTexture > wallCameraTextures_height_max) {
				wallCameraTextures_height_max = height_wallCameraTexture;
			}
			float width_wallCamera = height_wallCameraTexture*(_wall.GetWallLength_full()/_wall.GetWallHeight_full());
			width_wallCamera = Mathf.Clamp(width_wallCamera, 175f, float.PositiveInfinity);
			wallBlocks_width.Add(width_wallCamera);
			width_wallCameraTextures_actual += width_wallCamera; 
		}
		//pereschet scroll
		float _scroll_max = width_wallCameraTextures_actual+links.guiManagerGeneral.standartOffset_01*(walls.Count-1)-wallsGroup_rect.width;
		// The scroll range in pixels is the total block width plus the gaps between walls, minus
		// the visible width. Example: 2200 + 10*3 - 1500 = 730.
		links.guiManager.kitchenWalls_list_scrollHeight = _scroll_max; 
		// The stored scroll value is a 0..1 fraction and is turned into a pixel offset here.
		// Example: 0.5 of 730 gives 365. When the strip fits (range <= 0) the offset is 0.
		float _scroll_height = _scroll_max>0f ? Mathf.Clamp(_scroll_max*links.guiManager.kitchenWalls_list_scrollValue, 0f, _scroll_max) : 0f;

		// Blocks are chained left to right starting at minus the offset. Each block begins one
		// standard offset after the previous block's xMax, so the first block is also indented by
		// one offset.
		float _rect_start_xMin = 0f-_scroll_height;
		for (int i = 0; i < walls.Count; i++) {
			Rect _rect_window = new Rect(_rect_start_xMin+links.guiManagerGeneral.standartOffset_01, 0.0F, wallBlocks_width[i], maxHeight);
			wallBlocks_rect.Add(_rect_window);
			_rect_start_xMin = _rect_window.xMax;
		}




		// отрисовка скроллбара горизонтального
		Rect scroll_size_bar = new Rect (0f, maxHeight+links.guiManagerGeneral.standartOffset_01, wallsGroup_rect.width, standartScrollbar_width);

		// The arrow and track rects are local to the scrollbar group at scroll_size_bar.
		Rect leftarrow_rect = new Rect(0f, 0f, standartScrollbar_width, standartScrollbar_width);
		Rect rightarrow_rect = new Rect(scroll_size_bar.width-standartScrollbar_width, 0f, standartScrollbar_width, standartScrollbar_width);

		Rect center_main_scroll_rect = new Rect (leftarrow_rect.xMax, 0f, rightarrow_rect.xMin-leftarrow_rect.xMax, standartScrollbar_width);


		//кнопки добавления выступов
		Rect addHollowButton_rect = new Rect(wallsGroup_rect.width/2f-100f, scroll_size_bar.yMax+links.guiManagerGeneral.standartOffset_01, 200f, 30f);

		// The three section buttons are stacked under the scrollbar with 2 px gaps.
		Rect button_addHollowInOut_rect = new Rect(addHollowButton_rect.xMin, addHollowButton_rect.yMax+horizontalScrollbar_height, addHollowButton_rect.width, addHollowButton_rect.height);
		Rect button_addHollowDeleteAll_rect = new Rect(addHollowButton_rect.xMin, button_addHollowInOut_rect.yMax+horizontalScrollbar_height, addHollowButton_rect.width, addHollowButton_rect.height);


		//kнопки zoom
		Rect camera_zoomOut_rect = new Rect(addHollowButton_rect.xMax+links.guiManagerGeneral.standartOffset_01, addHollowButton_rect.yMin, 30f, 30f);

		// The zoom buttons sit to the right of the first section button, one above the other.
		Rect camera_zoomIn_rect = new Rect(camera_zoomOut_rect.xMin, camera_zoomOut_rect.yMax+2, camera_zoomOut_rect.width, camera_zoomOut_rect.height);





//отрисовка интерфейса начинается
		GUI.BeginGroup (roomSizesWindow_rect, string.Empty, styles.window);



				GUI.Box (titleLabel_rect, forWhat_string, styles.label_02);



				// Rects inside this group, including the block rects, are relative to
				// wallsGroup_rect.
				GUI.BeginGroup (wallsGroup_rect);

				//zoom




					if (GUI.RepeatButton(camera_zoomOut_rect, string.Empty, styles.cameraControlZoomOut) ) {
						// RepeatButton returns true on every frame it is held, so zoom changes by
						// 0.1 per second. The wall render textures are deleted so that
						// ShowKitchenWallsBlock_kitchen can rebuild them at the new size.
						links.guiManager.kitchenWallsZoom -= 0.1f*Time.deltaTime;
						foreach (Wall _wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
							_wall.DeleteWallRT();
						}
					}
					if (GUI.RepeatButton(camera_zoomIn_rect, string.Empty, styles.cameraControlZoomIn) ) {
						links.guiManager.kitchenWallsZoom += 0.1f*Time.deltaTime;
						foreach (Wall _wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
							_wall.DeleteWallRT();
						}
					}

					// Applied after both buttons and after any reset. A reset value of -0.01 (zoom
					// 0 minus slack) ends up as 0.1 here.
					links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0.1f, 1f);

					// This passes the shared camera-area height and the tallest texture height so
					// each block can bottom-align its preview.
					for (int i=0; i<wallBlocks_rect.Count; i++) {
						ShowKitchenWallsBlock_kitchen(wallBlocks_rect[i], wallsGroup_rect, walls[i], height_camera, wallCameraTextures_height[i], wallCameraTextures_height_max);
					}

					// The group is opened even when there is nothing to scroll, and it is closed
					// right after the scroll controls.
					GUI.BeginGroup (scroll_size_bar, string.Empty);
					//горизонтальные скроллбары

					if (_scroll_max > 0f) {
						// кнопки

						if (GUI.RepeatButton(leftarrow_rect, string.Empty, styles.horizontalScrollbar_buttonLeft) ) {
							// The arrows and the slider are drawn only when _scroll_max is
							// positive, that is, when the strip is wider than the group.
							TuneCameraScrolls(new Vector2(-1f,0f));
						}
						if (GUI.RepeatButton(rightarrow_rect, string.Empty, styles.horizontalScrollbar_buttonRight) ) {
							TuneCameraScrolls(new Vector2(1f,0f));
						}

						// The slider writes the 0..1 fraction, which is converted to pixels on the
						// next pass.
						links.guiManager.kitchenWalls_list_scrollValue = GUI.HorizontalSlider (center_main_scroll_rect, links.guiManager.kitchenWalls_list_scrollValue, 0f, 1f, styles.horizontalScrollbar, styles.horizontalScrollbar_thumb);
					}

					GUI.EndGroup ();


					// This arms wall selection for an added (Out) section. The armed flag also
					// shows the centred tip box below.
					if (GUI.Button(addHollowButton_rect, Translator.GetString("Добавить участок"), styles.standartBlueButton_02) ) {
						links.roomCreator.onSelectWallForHollow = true;
						links.roomCreator.hollowMode = HollowMode.Out;
					}
					// Same as above, but for a cut (In) section.
					if (GUI.Button(button_addHollowInOut_rect, Translator.GetString("Вырезать участок"), styles.standartBlueButton_02) ) {
						links.roomCreator.onSelectWallForHollow = true;
						links.roomCreator.hollowMode = HollowMode.In;
					}
					// This disarms selection, empties the section list of every wall and rebuilds
					// each mesh.
					if (GUI.Button(button_addHollowDeleteAll_rect, Translator.GetString("Удалить все участки"), styles.standartBlueButton_02) ) {
						links.roomCreator.onSelectWallForHollow = false;

						foreach (Wall _wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) {
							_wall.hollows.Clear();
							_wall.GenerateMesh();
						}
					}


					if (links.roomCreator.onSelectWallForHollow) {
						float _width = 330f;
						float _height = 90f;
						// The tip box is a 330x90 rect centred in the walls group.
						Rect _rectBox = new Rect(wallsGroup_rect.width/2f-_width/2f, wallsGroup_rect.height/2f-_height/2f, _width, _height);
						GUI.Box(_rectBox, Translator.GetString("Выберите стену для участка"), styles.tipTransparentBox_01);
					}



				GUI.EndGroup ();





				// Both exit buttons clear the armed selection before handing off, so selection
				// mode does not persist after leaving.
				if (GUI.Button(m_button_back_rect, Translator.GetString("Назад"), styles.standartBlueButton_02) ) {
					links.roomCreator.onSelectWallForHollow = false;
					RoomSizesWindow_kitchen_BackButton_Click();
				}
				if (GUI.Button(m_button_done_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02) ) {
					links.roomCreator.onSelectWallForHollow = false;
					RoomSizesWindow_kitchen_DoneButton_Click();
				}








		//конец отрисовки интерфейса
		GUI.EndGroup ();



        // Restores the GUI state captured by DisableGUI at the start. The two calls must stay
        // paired.
        links.guiManager.EnableGUI(temp);



		// Drawn after the main group closes, so the sizes window uses screen coordinates and is
		// painted on top of the main window.
		if(links.guiManager.onShowHollowSizesWindow){
			ShowHollowSizesWindow_kitchen();
		}



	}



/// <summary>
/// Draws one wall block in group-local coordinates. It also writes mouse-hover results back onto
/// the wall and its sections, so the hover data is only as fresh as the last GUI pass.
/// </summary>
void ShowKitchenWallsBlock_kitchen (Rect _block_rect, Rect _wallsGroup_rect, Wall _wall, float _wallCameraArea_height, float _wallCameraTexture_height, float _wallCameraTextures_maxHeight) {


	//elements rect		

		float leftMargin = 30f;

		// Centres the texture in the camera area, then shifts it down by half the gap to the
		// tallest texture, so all previews share one bottom edge. Example: area 400, tallest 300,
		// this 200 gives y = 200 - 100 + 50 = 150, bottom 350. The tallest gets y = 50, also
		// bottom 350.
		Rect cameraTexture_rect = new Rect (0f, 0f+_wallCameraArea_height/2f-_wallCameraTexture_height/2f+(_wallCameraTextures_maxHeight-_wallCameraTexture_height)/2f, _block_rect.width, _wallCameraTexture_height);

		// The height label and field sit just below the camera area, centred around the block's
		// middle.
		Rect heightLabel_rect = new Rect (_block_rect.width/2f-87f, _wallCameraArea_height+links.guiManagerGeneral.standartOffset_01, 80f, leftMargin);
		Rect heightTextfield_rect = new Rect (heightLabel_rect.xMax+20f, heightLabel_rect.yMin, 60f, heightLabel_rect.height);

		// h1 and h2 are the 14 px arrow buttons on either side of the height field.
		Rect h1 = new Rect (heightTextfield_rect.xMin-14f, heightTextfield_rect.yMin, 14f, 33f);
		Rect h2 = new Rect (heightTextfield_rect.xMax, h1.yMin, 14f, 33f);

		Rect lengthLabel_rect = new Rect (heightLabel_rect.xMin, heightLabel_rect.yMax+links.guiManagerGeneral.standartOffset_01, heightLabel_rect.width, heightLabel_rect.height);
		Rect lengthLabelData_rect = new Rect (heightTextfield_rect.xMin, lengthLabel_rect.yMin, heightTextfield_rect.width, heightTextfield_rect.height);



		// The render texture is created lazily when it is missing, not created, or not assigned to
		// the camera. Creation is skipped while disableCreateRT is set or the rect has zero width,
		// and the camera is created first if needed.
		if (_wall.wallRT == null || _wall.wallRT.IsCreated () == false || _wall.wallCamera.targetTexture == null) {
			if (
				!links.guiManager.disableCreateRT && 
				cameraTexture_rect.width != 0f) {
				
				if (_wall.wallCamera == null) {
					_wall.CreateWallCamera ();
				}
				links.general.CreateRenderTexture (ref _wall.wallRT, _wall.wallCamera, cameraTexture_rect);
			}
		}

//отрисовка интерфейса начинается
		GUI.BeginGroup (_block_rect);
			// A stretched backdrop fills the whole block behind the preview.
			GUI.DrawTexture(new Rect(0,0,_block_rect.width, _block_rect.height), guitextures.photo_fog, ScaleMode.StretchToFill);

			GUI.Label (heightLabel_rect, Translator.GetString("Высота"), styles.label_03);

			//sizes textfield
			if (_wall.enteredHeight_needReset) {
				// The field text is refilled from specialHeight only when flagged. specialHeight
				// is multiplied by 100 to get centimetres before the UnitsManager conversion.
				float a = UnitsManager.GetLength_from_cm(_wall.specialHeight*100f, Units.inch);


				string stringTemp2 = UnitsManager.GetStringFromFloat(a, 0, 2, 32);
				_wall.enteredHeight_kitchen = stringTemp2;
				_wall.enteredHeight_needReset = false;
			}
			// The field holds free text per wall. It is only parsed when the value is committed
			// below.
			_wall.enteredHeight_kitchen = GUI.TextField (heightTextfield_rect, _wall.enteredHeight_kitchen, styles.textField);


			// The field rect is combined with the window and block rects so it can be compared
			// with eventMousePosition.
			Rect _returnRect1 = GetWorldRect (new Rect[] {roomSizesWindow_rect, _block_rect }, heightTextfield_rect);
			// A typed height is committed on a mouse-down outside the field, and only when the
			// Tools.Apr check (tolerance 0.5) between the parsed value and specialHeight*100
			// fails. The value is converted back and divided by 100 to store it, and then the wall
			// is reprocessed and its mesh rebuilt.
			if ( eventType==EventType.MouseDown &&
				!_returnRect1.Contains (eventMousePosition) &&
				!Tools.Apr (UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float (_wall.enteredHeight_kitchen), Units.cm), _wall.specialHeight*100f, 0.5f) ) {

				_wall.SetSpecialHeight(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float (_wall.enteredHeight_kitchen), Units.cm)/100f);

				_wall.WallProcess (true);
				_wall.GenerateMesh ();

			}






			// The arrows step the height by 0.01 per firing. Firing is throttled by
			// intervalIncreaseRoomSize against a timestamp shared with the section-size arrows.
			if (GUI.RepeatButton (h1, string.Empty, styles.textFieldArrowLeft_01) ) {

				if (Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize) {
					_wall.SetSpecialHeight(_wall.specialHeight-0.01f);
					_wall.WallProcess (true);
					_wall.GenerateMesh ();
					ResetTextfields_wallHeights_kitchen ();
				
					links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
				}
			}
			if (GUI.RepeatButton (h2, string.Empty, styles.textFieldArrowRight_01) ) {

				if (Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize) {
					_wall.SetSpecialHeight(_wall.specialHeight+0.01f);
					_wall.WallProcess (true);
					_wall.GenerateMesh ();
					ResetTextfields_wallHeights_kitchen ();

					links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
				}
			}


			//sizes
			GUI.Label (lengthLabel_rect, Translator.GetString("Длина"), styles.label_03);
			// Shows the base length, multiplied by 100 and converted by UnitsManager, using the
			// measurement-system format.
			GUI.Label (lengthLabelData_rect, UnitsManager.GetLength_from_cm(_wall.GetWallLength_base()*100f, Units.inch).ToString(SettingsManager.measurementSystemFormatToString), styles.label_03);




			//render
			if (_wall.wallRT != null) {
				// ScaleToFit keeps the texture's aspect ratio inside the rect, with alpha blending
				// on.
				GUI.DrawTexture (cameraTexture_rect, _wall.wallRT, ScaleMode.ScaleToFit, true);
			}





			//обнаружение положения курсора
			float mousePositionInRT_x = (links.inputManager.mousePositionInGUI.x - 
				(_wallsGroup_rect.xMin
					+_block_rect.xMin
					+roomSizesWindow_rect.xMin))/_block_rect.width;

			// The mouse position is normalised into the preview by subtracting the window, group
			// and block offsets. x is divided by the block width, and y is measured from the
			// texture top over its height. Example: mouse x 600, offsets 100 + 70 + 200, width 460
			// gives 0.5.
			float mousePositionInRT_y = (links.inputManager.mousePositionInGUI.y - 
				(_wallsGroup_rect.yMin
					+_block_rect.yMin
					+cameraTexture_rect.yMin
					+roomSizesWindow_rect.yMin))/cameraTexture_rect.height;

			// Stored on the wall so other code can read the cursor position inside the preview.
			_wall.mousePositionInRT = new Vector2(mousePositionInRT_x, mousePositionInRT_y);



			Vector3[] vector3s_points;
			float min_x = float.PositiveInfinity;
			float max_x = float.NegativeInfinity;
			float max_y = float.NegativeInfinity;
			float min_y = float.PositiveInfinity;



			//рамки проемов и их распознание курсора
			foreach (Hollow _hollow in _wall.hollows) {
				vector3s_points = new Vector3[4];


				// Each section's four corners are projected to viewport space (0..1, origin at
				// bottom left), and their bounding box is taken.
				vector3s_points [0] = _wall.wallCamera.WorldToViewportPoint (_hollow.verticesInWorld [0]);
				vector3s_points [1] = _wall.wallCamera.WorldToViewportPoint (_hollow.verticesInWorld [1]);
				vector3s_points [2] = _wall.wallCamera.WorldToViewportPoint (_hollow.verticesInWorld [2]);
				vector3s_points [3] = _wall.wallCamera.WorldToViewportPoint (_hollow.verticesInWorld [3]);
				// The bounds are reset per section so one section's box does not extend into the
				// next.
				min_x = float.PositiveInfinity;
				max_x = float.NegativeInfinity;
				max_y = float.NegativeInfinity;
				min_y = float.PositiveInfinity;
				foreach (Vector3 _vertex in vector3s_points) {
					if (_vertex.x < min_x) {
						min_x = _vertex.x;
					}
					if (_vertex.x > max_x) {
						max_x = _vertex.x;
					}
					if (_vertex.y < min_y) {
						min_y = _vertex.y;
					}
					if (_vertex.y > max_y) {
						max_y = _vertex.y;
					}
				}
				// 1 - max_y flips to the top-down y used by mousePositionInRT. Example: y from 0.2
				// to 0.6 becomes a rect at y 0.4 with height 0.4.
				Rect _rect = new Rect (min_x, 1-max_y, max_x-min_x, max_y-min_y);
				_hollow.rectInViewport = _rect;


				// The hover flag is rewritten for every section on each pass.
				if (_hollow.rectInViewport.Contains (_wall.mousePositionInRT)) {
					_hollow.onMouseOver = true;
				} else {
					_hollow.onMouseOver = false;
				}


			}



			vector3s_points = new Vector3[4];


			// The same projection and flip are used for the wall's own quad, giving the wall's
			// hover rect.
			vector3s_points [0] = _wall.wallCamera.WorldToViewportPoint (_wall.wallVerticesInWorld [0]);
			vector3s_points [1] = _wall.wallCamera.WorldToViewportPoint (_wall.wallVerticesInWorld [1]);
			vector3s_points [2] = _wall.wallCamera.WorldToViewportPoint (_wall.wallVerticesInWorld [2]);
			vector3s_points [3] = _wall.wallCamera.WorldToViewportPoint (_wall.wallVerticesInWorld [3]);
			min_x = float.PositiveInfinity;
			max_x = float.NegativeInfinity;
			max_y = float.NegativeInfinity;
			min_y = float.PositiveInfinity;
			foreach (Vector3 _vertex in vector3s_points) {
				if (_vertex.x < min_x) {
					min_x = _vertex.x;
				}
				if (_vertex.x > max_x) {
					max_x = _vertex.x;
				}
				if (_vertex.y < min_y) {
					min_y = _vertex.y;
				}
				if (_vertex.y > max_y) {
					max_y = _vertex.y;
				}
			}
			Rect _rect1 = new Rect (min_x, 1-max_y, max_x-min_x, max_y-min_y);
			_wall.wallRectInViewport = _rect1;


			if (_wall.wallRectInViewport.Contains (_wall.mousePositionInRT)) {
				_wall.onMouseOver = true;
			} else {
				_wall.onMouseOver = false;
			}





			// Runs while a section is being moved. It draws the section's position, multiplied by
			// 100, next to the cursor.
			if (links.roomCreator.hollowForMove.wall) {
				//показать, где находится проем для переноса на стене
					Hollow _hollow = links.roomCreator.hollowForMove;

					float _mousePosInWallBlock_x =  (links.inputManager.mousePositionInGUI.x - 
						(_wallsGroup_rect.xMin
							+_block_rect.xMin
							+roomSizesWindow_rect.xMin));
				float _mousePosInWallBlock_y =  (links.inputManager.mousePositionInGUI.y - 
					(_wallsGroup_rect.yMin
						+_block_rect.yMin
						+roomSizesWindow_rect.yMin));
					// The label's right edge sits at the cursor, using block-local mouse
					// coordinates.
					Rect _rect2 = new Rect(_mousePosInWallBlock_x-70f, _mousePosInWallBlock_y, 70f, 30f);

				GUI.Label (_rect2, (_hollow.hollowPosition*100f).ToString(SettingsManager.measurementSystemFormatToString), styles.textField_02);

			links.guiManagerGeneral.ShowButton (
					_rect2,
					null,
					(_hollow.hollowPosition*100f).ToString(SettingsManager.measurementSystemFormatToString),
					styles.textField_02,
					"919191",
					22,
					TextAnchor.MiddleLeft,
					false, 
					new Rect(0f, 0f, _rect2.width, _rect2.height), 
					new Rect(20f*links.guiManager.ratio, 0f, _rect2.width, _rect2.height), false,false);

			}








		//конец отрисовки интерфейса
		GUI.EndGroup ();
	}

	/// <summary>
	/// Draws the fixed 800x600 section-size window centred over the current parent window. The
	/// three size fields and the Save button live inside one group.
	/// </summary>
	void ShowHollowSizesWindow_kitchen () {

		bool onShowWaitWindow_temp = links.guiManager.onShowWaitWindow;

        // The fade is skipped when the wait window is showing.
        if (!onShowWaitWindow_temp)
        {
            links.guiManager.FadeGUI();
        }



		//размер и положение окошка указания размеров комнаты
		if (links.general.currentState == SanvizState.PlaceRoomItems) {
			// In the PlaceRoomItems state the window is centred on the room-items window,
			// otherwise on the room-sizes window.
			itemSizesWindow_rect = new Rect(roomItemsWindow_rect.xMin+roomItemsWindow_rect.width/2f - 400f,roomItemsWindow_rect.yMin+roomItemsWindow_rect.height/2f - 300f, 800f,600f);
		} else {
			itemSizesWindow_rect = new Rect(roomSizesWindow_rect.xMin+roomSizesWindow_rect.width/2f - 400f,roomSizesWindow_rect.yMin+roomSizesWindow_rect.height/2f - 300f, 800f,600f);
		}
		GUI.BeginGroup (itemSizesWindow_rect, string.Empty, styles.window);





		Rect label1_rect = new Rect(30f, 45f, 435f, 110f);
		Rect sizeBlock1_rect = new Rect (label1_rect.xMin, label1_rect.yMax+25f, 350f, 37f);
		Rect sizeBlock2_rect = new Rect (sizeBlock1_rect.xMin, sizeBlock1_rect.yMax+17f, sizeBlock1_rect.width, sizeBlock1_rect.height);
		Rect sizeBlock3_rect = new Rect (sizeBlock1_rect.xMin, sizeBlock2_rect.yMax+17f, sizeBlock1_rect.width, sizeBlock1_rect.height);
		// The separator height is 600 - 45*2 - 200 = 310.
		Rect separatorVertical_rect = new Rect (label1_rect.xMax+10f, label1_rect.yMin, 2f, itemSizesWindow_rect.height-label1_rect.yMin*2f-200f);
		// The Save button is 60 high and 20 px above the bottom edge: y = 600 - 80 = 520.
		Rect done_button_rect = new Rect(50f, itemSizesWindow_rect.height-60f-20, mainButton_width, 60f);




		//тексты на окошках
		string toWhat_string = "Введите габаритные размеры выступа";

		//предупредительный текст
		GUI.Label(label1_rect, Translator.GetString(toWhat_string)+"\n"+Translator.GetString("На уже установленные выступы\nизменения не распостраняются."), styles.label_15);



		// Indices 0, 1 and 2 select the length, height and distance-from-left-edge entries in both
		// hollowSize and the text buffers.
		ShowHollowSizesBlock_kitchen(sizeBlock1_rect, Translator.GetString("Длина"), 0);
		ShowHollowSizesBlock_kitchen(sizeBlock2_rect, Translator.GetString("Высота"), 1);
		ShowHollowSizesBlock_kitchen(sizeBlock3_rect, Translator.GetString("Расстояние от левого\nкрая стены"), 2);


		GUI.Box (separatorVertical_rect, string.Empty, styles.verticalSeparator);



		//кнопка далее
		if (GUI.Button(done_button_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02) ) {

			// The edited sizes are applied to links.roomCreator.wallForHollow.
			HollowSizesWindow_DoneButton_Click (links.roomCreator.wallForHollow);

		}











		//конец отрисовки интерфейса 
		//закрываем окошко расчетов
		GUI.EndGroup ();
	}
/// <summary>
/// Draws one labelled numeric row: label, decrease arrow, text field, increase arrow and unit. The
/// text buffer for _index is kept apart from the stored roomCreator.hollowSize string until it is
/// committed.
/// </summary>
void ShowHollowSizesBlock_kitchen (Rect _rectBlock, string _text, int _index) {

	GUI.BeginGroup (_rectBlock, string.Empty);

	Rect rect_label = new Rect (0f, 2f, 150f, _rectBlock.height);

	Rect rect_quik_less = new Rect (rect_label.xMax, 0f, 14f, _rectBlock.height);
	Rect rect_textfield = new Rect (rect_quik_less.xMax, 0f, 120f, _rectBlock.height);
	Rect rect_quik_more = new Rect (rect_textfield.xMax, 0f, 14f, _rectBlock.height);

	Rect mm = new Rect(rect_quik_more.xMax+5f, 5f, 25f, _rectBlock.height);

	//sizes boxes
	GUI.Box (rect_label, _text, styles.label_01);


	//textfield
	if (textfieldvalue_hollowsizes_kitchen_needReset [_index]) {
		// When flagged, the buffer is reloaded from the stored string and the flag is cleared.
		string stringTemp2 = links.roomCreator.hollowSize[_index];
		textfieldvalue_hollowsizes_kitchen[_index] = stringTemp2;
		textfieldvalue_hollowsizes_kitchen_needReset [_index] = false;
	}
	textfieldvalue_hollowsizes_kitchen[_index] = GUI.TextField (rect_textfield, textfieldvalue_hollowsizes_kitchen[_index], styles.textField);


	Rect _returnRect1 = GetWorldRect (new Rect[] {itemSizesWindow_rect, _rectBlock }, rect_textfield);
	// The raw text is committed on a mouse-down outside the field, only when the Tools.Apr check
	// (tolerance 0.5) between the parsed buffer and the parsed stored value fails.
	if ( eventType==EventType.MouseDown &&
		!_returnRect1.Contains (eventMousePosition) &&
		!Tools.Apr (Tools.TrimStringToFloat_float(textfieldvalue_hollowsizes_kitchen[_index]), Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]), 0.5f) ) {

		links.roomCreator.hollowSize[_index] = textfieldvalue_hollowsizes_kitchen[_index];
	}
		



	// Each throttled firing subtracts 1 from the stored value and writes it back as a string. It
	// shares the repeat timer with the wall-height arrows.
	if (GUI.RepeatButton (rect_quik_less, string.Empty, styles.textFieldArrowLeft_01) ) {
		if (Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize) {
			float _value = Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]) - 1f;
			links.roomCreator.hollowSize[_index] = _value.ToString();
			links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
			ResetTextfields_hollowSizes ();
		}
	}
	// Same as the decrease arrow, but adds 1.
	if (GUI.RepeatButton (rect_quik_more, string.Empty, styles.textFieldArrowRight_01) ) {
		if (Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize) {
			float _value = Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]) + 1f;
			links.roomCreator.hollowSize[_index] = _value.ToString();

			links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
			ResetTextfields_hollowSizes ();
		}
	}
	//sizes boxes
	GUI.Box (mm, UnitsManager.GetUnitStringByEnum(Units.mm), styles.label_01);

	GUI.EndGroup ();

}














}
