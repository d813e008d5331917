/*
 * Draws the bathroom room-size editor as an immediate-mode GUI window, centred on screen and laid
 * out for either horizontal or vertical orientation. The main method first computes every rect
 * from the scale factor `links.guiManager.ratio`. It then draws the rendered room view and the
 * controls that fit the current mode: adding a window, adding a door, drawing the room, or editing
 * sizes. Modal warning dialogs are drawn last. Each size field is drawn by the helper, which
 * converts the stored value for display and, on commit, writes it back and applies it through
 * `links.guiManager` and `links.roomCreator`.
 */
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
    #region wall size
    /// <summary>
    /// Runs once per GUI pass. It rebuilds all layout rects, publishes `roomSizesWindow_rect`,
    /// `cameraArea_rect`, `rectRoomSizesWindow` and `rectDrawRoomZoomPanel` for other code to read,
    /// then draws the window. The mode flags are checked in a fixed order: add-window wins over
    /// add-door, which wins over draw-room, so only one prompt and one control set appear even if
    /// several flags are set.
    /// </summary>
    void ShowRoomSizesWindow_bathroom()
    {
        // The prompt comes from the same mode precedence used for the controls below; the plain
        // size-editing text is the fallback when no mode flag is set.
        string descLabelText = string.Empty;
        if (links.guiManager.onAddWindow)
        {
            descLabelText = Translator.GetString("Нажмите на стену, в которую хотите установить окно");
        }
        else if (links.guiManager.onAddDoor)
        {
            descLabelText = Translator.GetString("Нажмите на стену, в которую хотите установить дверь");
        }
        else if (links.guiManager.onDrawRoom)
        {
            descLabelText = Translator.GetString("Нарисуйте свою планировку. Расставьте точки с углами комнаты");
        }
        else
        {
            descLabelText = Translator.GetString("Введите размеры стен и двери, установите окна");
        }

        // `defaultHorInterval` is the gap along the button stack, and `defaultVerInterval` is the
        // margin from the window edges. Draw-room mode uses smaller values (35/50 scaled) than the
        // normal mode so that more buttons fit.
        float defaultHorInterval;
        float defaultVerInterval;
        float windowWidth;
        float windowHeight;

        // desc label rect
        Vector2 intervalZoomSize = new Vector2(120 * links.guiManager.ratio, 82 * links.guiManager.ratio);
        Rect descLabel_rect;
        // input rects and labels
        Rect input_ceil_rect;
        Rect label_ceil_rect;
        Rect input_door_height_rect;
        Rect input_door_width_rect;
        // buttons
        Rect addWindow_button_rect;
        Rect deleteWindow_button_rect;
        Rect addDoor_button_rect;
        Rect deleteDoor_button_rect;
        Rect doAlignment_button_rect;
        Rect done_button_rect;
        Rect reset_button_rect;
        Rect layoutZoomIn_button_rect;
        Rect layoutZoomOut_button_rect;
        // interval buttons
        Rect layoutZoomLeft_button_rect;
        Rect layoutZoomRight_button_rect;
        Rect layoutZoomDown_button_rect;
        Rect layoutZoomUp_button_rect;
        Rect layoutZoomCenter_button_rect;

        // The two branches build the same set of rects. Horizontal puts the action buttons in a
        // left column with the room view to their right; otherwise the buttons form a row above
        // the bottom buttons, with the room view above them.
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            defaultHorInterval = links.guiManager.onDrawRoom ? 35 * links.guiManager.ratio : 50 * links.guiManager.ratio;
            defaultVerInterval = links.guiManager.onDrawRoom ? 50 * links.guiManager.ratio : 80 * links.guiManager.ratio;
            // The base size is scaled by ratio, then clamped between 1 and the general maximum.
            // For example, ratio 0.5 gives 950 x 640, which is kept unless the maximum is smaller.
            windowWidth = Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
            windowHeight = Mathf.Clamp(1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
            // The window is centred. With Screen.width 1920 and windowWidth 950, x = 960 - 475 =
            // 485.
            roomSizesWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

            descLabel_rect = new Rect(0, 0, windowWidth, 150 * links.guiManager.ratio);

            // `label_ceil_rect` is the bottom-left slot, one standard button high and inset by the
            // margin. It serves as the cancel button in the add modes and matches
            // `reset_button_rect`, which is only drawn in the other branch, so the two never
            // overlap on screen.
            label_ceil_rect = new Rect(defaultVerInterval, roomSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - defaultVerInterval, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            // Done is mirrored to the bottom-right corner and shares the label's size and top
            // edge.
            done_button_rect = new Rect(roomSizesWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - defaultVerInterval, label_ceil_rect.yMin, label_ceil_rect.width, label_ceil_rect.height);
            reset_button_rect = new Rect(label_ceil_rect.xMin, label_ceil_rect.yMin, label_ceil_rect.width, label_ceil_rect.height);

            float verSize = 147 * links.guiManager.ratio;
            // The column of five buttons starts below the title bar. It starts closer (55 scaled
            // instead of 110) in draw-room mode, and each following button is placed one button
            // height plus `defaultHorInterval` below the previous one.
            addWindow_button_rect = new Rect(defaultVerInterval, descLabel_rect.yMax + (links.guiManager.onDrawRoom ? 55 * links.guiManager.ratio : 110 * links.guiManager.ratio), verSize, 136 * links.guiManager.ratio);
            deleteWindow_button_rect = new Rect(addWindow_button_rect.xMin, addWindow_button_rect.yMax + defaultHorInterval, addWindow_button_rect.width, addWindow_button_rect.height);
            addDoor_button_rect = new Rect(addWindow_button_rect.xMin, deleteWindow_button_rect.yMax + defaultHorInterval, addWindow_button_rect.width, addWindow_button_rect.height);
            deleteDoor_button_rect = new Rect(addWindow_button_rect.xMin, addDoor_button_rect.yMax + defaultHorInterval, addWindow_button_rect.width, addWindow_button_rect.height);
            doAlignment_button_rect = new Rect(addWindow_button_rect.xMin, deleteDoor_button_rect.yMax + defaultHorInterval, addWindow_button_rect.width, addWindow_button_rect.height);

            // In draw-room mode the ceiling field moves to the right edge under the title.
            // Otherwise it sits to the right of the button column, level with its top, and the two
            // door fields stack beneath it at 60-scaled gaps.
            input_ceil_rect = new Rect(links.guiManager.onDrawRoom ? windowWidth - 210 * links.guiManager.ratio - defaultVerInterval : addWindow_button_rect.xMax + 85 * links.guiManager.ratio, links.guiManager.onDrawRoom ? descLabel_rect.yMax + 75 * links.guiManager.ratio : addWindow_button_rect.yMin, 210 * links.guiManager.ratio, 180 * links.guiManager.ratio);
            input_door_height_rect = new Rect(input_ceil_rect.xMin, input_ceil_rect.yMax + 60 * links.guiManager.ratio, input_ceil_rect.width, input_ceil_rect.height);
            input_door_width_rect = new Rect(input_ceil_rect.xMin, input_door_height_rect.yMax + 60 * links.guiManager.ratio, input_ceil_rect.width, input_ceil_rect.height);

            // The room view fills the space right of the buttons, or right of the fields when they
            // are shown. Its right edge is done's right edge and its bottom edge is the alignment
            // button's bottom edge.
            float cameraArea_x = links.guiManager.onDrawRoom ? addWindow_button_rect.xMax + 50 * links.guiManager.ratio : input_ceil_rect.xMax + links.guiManagerGeneral.standartOffset_01;
            float cameraArea_y = links.guiManager.onDrawRoom ? addWindow_button_rect.yMin : descLabel_rect.yMax + links.guiManagerGeneral.standartOffset_01;
            cameraArea_rect = new Rect(cameraArea_x, cameraArea_y, done_button_rect.xMax - cameraArea_x, doAlignment_button_rect.yMax - cameraArea_y);

            // The arrow buttons form a cross in the room view's top-left corner. At ratio 1 the
            // size is (120,82). Left is 82x120, and up sits at left.xMax, 82 higher, as 120x82.
            // Right follows at up.xMax, and down sits under up, so the cross spans 82+120+82 = 284
            // wide.
            layoutZoomLeft_button_rect = new Rect(cameraArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, cameraArea_rect.yMin + intervalZoomSize.y + links.guiManagerGeneral.standartOffset_02, intervalZoomSize.y, intervalZoomSize.x);
            layoutZoomUp_button_rect = new Rect(layoutZoomLeft_button_rect.xMax, layoutZoomLeft_button_rect.yMin - intervalZoomSize.y, intervalZoomSize.x, intervalZoomSize.y);
            layoutZoomRight_button_rect = new Rect(layoutZoomUp_button_rect.xMax, layoutZoomLeft_button_rect.yMin, intervalZoomSize.y, intervalZoomSize.x);
            layoutZoomDown_button_rect = new Rect(layoutZoomUp_button_rect.xMin, layoutZoomLeft_button_rect.yMax, intervalZoomSize.x, intervalZoomSize.y);
            // The centre button fills the cross's middle cell, shrunk by `standartOffset_01` on
            // each side so that it stays square.
            layoutZoomCenter_button_rect = new Rect(layoutZoomLeft_button_rect.xMax + links.guiManagerGeneral.standartOffset_01, layoutZoomUp_button_rect.yMax + links.guiManagerGeneral.standartOffset_01, intervalZoomSize.x - links.guiManagerGeneral.standartOffset_01 * 2, intervalZoomSize.x - links.guiManagerGeneral.standartOffset_01 * 2);

            // Zoom out and zoom in are 70-scaled squares placed side by side under the down arrow.
            layoutZoomOut_button_rect = new Rect(layoutZoomLeft_button_rect.xMin, layoutZoomDown_button_rect.yMax + links.guiManagerGeneral.standartOffset_02, 70 * links.guiManager.ratio, 70 * links.guiManager.ratio);
            layoutZoomIn_button_rect = new Rect(layoutZoomOut_button_rect.xMax + links.guiManagerGeneral.standartOffset_02, layoutZoomOut_button_rect.yMin, layoutZoomOut_button_rect.width, layoutZoomOut_button_rect.height);

            // The cross and zoom buttons are stored as one rect in screen coordinates, offset by
            // the window origin, because the rects above are local to the group started later. It
            // runs from the left arrow's left edge to the right arrow's right edge, and from the
            // up arrow's top to the zoom-in bottom.
            links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + layoutZoomLeft_button_rect.xMin, roomSizesWindow_rect.yMin + layoutZoomUp_button_rect.yMin, layoutZoomRight_button_rect.xMax - layoutZoomLeft_button_rect.xMin, layoutZoomIn_button_rect.yMax - layoutZoomUp_button_rect.yMin);
        }
        else
        {
            // The vertical layout uses the same rules with a narrower, taller window and a
            // 60-scaled margin outside draw-room mode.
            defaultHorInterval = links.guiManager.onDrawRoom ? 35 * links.guiManager.ratio : 50 * links.guiManager.ratio;
            defaultVerInterval = links.guiManager.onDrawRoom ? 50 * links.guiManager.ratio : 60 * links.guiManager.ratio;
            windowWidth = Mathf.Clamp(1300 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
            windowHeight = Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
            roomSizesWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

            descLabel_rect = new Rect(0, 0, windowWidth, 150 * links.guiManager.ratio);

            label_ceil_rect = new Rect(defaultVerInterval, roomSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - defaultVerInterval, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            done_button_rect = new Rect(roomSizesWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - defaultVerInterval, label_ceil_rect.yMin, label_ceil_rect.width, label_ceil_rect.height);
            reset_button_rect = new Rect(label_ceil_rect.xMin, label_ceil_rect.yMin, label_ceil_rect.width, label_ceil_rect.height);

            // `horSize` spans four buttons and three gaps, so the add/clear window and door
            // buttons are centred horizontally and the alignment button follows to their right.
            // The row sits 180 scaled above the bottom buttons.
            float horSize = (147 * links.guiManager.ratio) * 4 + defaultVerInterval * 3;
            addWindow_button_rect = new Rect(windowWidth / 2 - horSize / 2, label_ceil_rect.yMin - 180 * links.guiManager.ratio, 147 * links.guiManager.ratio, 136 * links.guiManager.ratio);
            deleteWindow_button_rect = new Rect(addWindow_button_rect.xMax + defaultVerInterval, addWindow_button_rect.yMin, addWindow_button_rect.width, addWindow_button_rect.height);
            addDoor_button_rect = new Rect(deleteWindow_button_rect.xMax + defaultVerInterval, addWindow_button_rect.yMin, addWindow_button_rect.width, addWindow_button_rect.height);
            deleteDoor_button_rect = new Rect(addDoor_button_rect.xMax + defaultVerInterval, addWindow_button_rect.yMin, addWindow_button_rect.width, addWindow_button_rect.height);
            doAlignment_button_rect = new Rect(deleteDoor_button_rect.xMax + defaultVerInterval, addWindow_button_rect.yMin, addWindow_button_rect.width, addWindow_button_rect.height);

            // The three size fields form one row above the buttons, each 135 scaled apart,
            // starting 410 scaled left of centre.
            input_ceil_rect = new Rect(windowWidth / 2 - 410 * links.guiManager.ratio, addWindow_button_rect.yMin - 210 * links.guiManager.ratio, 195 * links.guiManager.ratio, 170 * links.guiManager.ratio);
            input_door_height_rect = new Rect(input_ceil_rect.xMax + 135 * links.guiManager.ratio, input_ceil_rect.yMin, input_ceil_rect.width, input_ceil_rect.height);
            input_door_width_rect = new Rect(input_door_height_rect.xMax + 135 * links.guiManager.ratio, input_ceil_rect.yMin, input_ceil_rect.width, input_ceil_rect.height);

            float cameraArea_x = defaultVerInterval;
            float cameraArea_y = descLabel_rect.yMax + links.guiManagerGeneral.standartOffset_01;
            // Here the room view spans the full inner width and runs from under the title down to
            // the field row.
            cameraArea_rect = new Rect(cameraArea_x, cameraArea_y, done_button_rect.xMax - cameraArea_x, input_ceil_rect.yMin - cameraArea_y);

            layoutZoomLeft_button_rect = new Rect(cameraArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, cameraArea_rect.yMin + intervalZoomSize.y + links.guiManagerGeneral.standartOffset_02, intervalZoomSize.y, intervalZoomSize.x);
            layoutZoomUp_button_rect = new Rect(layoutZoomLeft_button_rect.xMax, layoutZoomLeft_button_rect.yMin - intervalZoomSize.y, intervalZoomSize.x, intervalZoomSize.y);
            layoutZoomRight_button_rect = new Rect(layoutZoomUp_button_rect.xMax, layoutZoomLeft_button_rect.yMin, intervalZoomSize.y, intervalZoomSize.x);
            layoutZoomDown_button_rect = new Rect(layoutZoomUp_button_rect.xMin, layoutZoomLeft_button_rect.yMax, intervalZoomSize.x, intervalZoomSize.y);
            layoutZoomCenter_button_rect = new Rect(layoutZoomLeft_button_rect.xMax + links.guiManagerGeneral.standartOffset_01, layoutZoomUp_button_rect.yMax + links.guiManagerGeneral.standartOffset_01, intervalZoomSize.x - links.guiManagerGeneral.standartOffset_01 * 2, intervalZoomSize.x - links.guiManagerGeneral.standartOffset_01 * 2);

            layoutZoomOut_button_rect = new Rect(layoutZoomLeft_button_rect.xMin, layoutZoomDown_button_rect.yMax + links.guiManagerGeneral.standartOffset_02, 70 * links.guiManager.ratio, 70 * links.guiManager.ratio);
            layoutZoomIn_button_rect = new Rect(layoutZoomOut_button_rect.xMax + links.guiManagerGeneral.standartOffset_02, layoutZoomOut_button_rect.yMin, layoutZoomOut_button_rect.width, layoutZoomOut_button_rect.height);

            links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + layoutZoomLeft_button_rect.xMin, roomSizesWindow_rect.yMin + layoutZoomUp_button_rect.yMin, layoutZoomRight_button_rect.xMax - layoutZoomLeft_button_rect.xMin, layoutZoomIn_button_rect.yMax - layoutZoomUp_button_rect.yMin);
        }

        // The window rect is published before drawing, so other code reads this pass's position.
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;
        // While any item-size window or warning dialog is open, the whole window is drawn disabled
        // with `fadeColor_02`. The returned state is restored only after `EndGroup`, so the
        // dialogs drawn afterwards stay interactive.
        GUIState oldGUIState = links.guiManager.DisableGUI(links.guiManager.onShowItemSizesWindow || links.guiManager.onShowBadSizeWindowWarningWindow_window || links.guiManager.onShowExistsOneWindowWarningWindow_window || links.guiManager.onShowExistsOneDoorWarningWindow_window || links.guiManager.onShowBadSizeDoorWarningWindow_door || links.guiManager.onShowExistsOneWindowWarningWindow_door || links.guiManager.onShowExistsOneDoorWarningWindow_door || links.guiManager.onShowRoomSelfIntersectWarningWindow, links.guiManager.fadeColor_02);

        // The fade and shadow are drawn before the group, in screen coordinates, so they sit
        // behind the window.
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(roomSizesWindow_rect);

        // All rects inside the group are local to `roomSizesWindow_rect`.
        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);
        // render texture
        if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated() || links.cameraManager.camera_in.targetTexture == null)
        {
            // The render texture is created lazily when it is missing, not yet created, or the
            // camera has lost its target. Creation is skipped while `disableCreateRT` is set or
            // when the room view has zero width. After creation, the camera view and visual sizes
            // are refreshed to match the new area.
            if (!links.guiManager.disableCreateRT && cameraArea_rect.width != 0)
            {
                links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
                links.cameraManager.UpdateCameraView(true);
                links.cameraManager.UpdateAllVisualSizes(true);
            }
        }

        // The title background and prompt share the full-width header strip.
        GUI.DrawTexture(descLabel_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(descLabel_rect, descLabelText, "434343", 50, TextAnchor.MiddleCenter);
        // In the add-window and add-door modes, only the room view and a cancel button are shown.
        // The sizes, action buttons and done/reset buttons are left out.
        if (links.guiManager.onAddWindow)
        {
            if (links.guiManager.roomRT)
            {
                GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
            }

            if (links.guiManagerGeneral.ShowButton(label_ceil_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                RoomSizesWindow_CancelButton_Click();
            }
        }
        else if (links.guiManager.onAddDoor)
        {
            if (links.guiManager.roomRT)
            {
                GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
            }

            if (links.guiManagerGeneral.ShowButton(label_ceil_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                RoomSizesWindow_CancelButton_Click();
            }
        }
        else
        {
            // visual room
            if (links.guiManager.roomRT)
            {
                GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
            }
            // room sizes
            ShowRoomSizesBlock(input_ceil_rect, Translator.GetString("Высота\nпотолка"), 0);
            // The ceiling field (index 0) always appears. The door fields (indices 1 and 2) are
            // hidden while drawing the room.
            if (!links.guiManager.onDrawRoom)
            {
                ShowRoomSizesBlock(input_door_height_rect, Translator.GetString("Высота\nдвери"), 1);
                ShowRoomSizesBlock(input_door_width_rect, Translator.GetString("Ширина\nдвери"), 2);
            }

            // window and door buttons
            GUIState oldroomDoorWindowActionsGUIState = links.guiManager.DisableGUI(!links.roomCreator.roomCreated, links.guiManager.fadeColor_02);
            // The nested DisableGUI call just before this line disables the four window/door
            // buttons until `links.roomCreator.roomCreated` is true. Its saved state is restored
            // right after them, so later buttons keep the outer state.
            if (links.guiManagerGeneral.ShowButton(addWindow_button_rect, guitextures.editRoom_addWindowIcon, styles.standartButton_01))
            {
                RoomSizesWindow_AddWindowButton_Click();
            }
            if (links.guiManagerGeneral.ShowButton(deleteWindow_button_rect, guitextures.editRoom_deleteWindowIcon, styles.standartButton_01))
            {
                RoomSizesWindow_ClearWindowsButton_Click();
            }
            if (links.guiManagerGeneral.ShowButton(addDoor_button_rect, guitextures.editRoom_addDoorIcon, styles.standartButton_01))
            {
                RoomSizesWindow_AddDoorButton_Click();
            }
            if (links.guiManagerGeneral.ShowButton(deleteDoor_button_rect, guitextures.editRoom_deleteDoorIcon, styles.standartButton_01))
            {
                RoomSizesWindow_ClearDoorsButton_Click();
            }
            // `GUI.enabled` is false here when either this or the outer disable is in force. The
            // fade overlay spans from the add-window button's top to the delete-door button's
            // bottom, at the add-window width.
            if (!GUI.enabled)
            {
                links.guiManager.FadeGUI(new Rect(addWindow_button_rect.xMin, addWindow_button_rect.yMin, addWindow_button_rect.width, deleteDoor_button_rect.yMax - addWindow_button_rect.yMin));
            }
            links.guiManager.EnableGUI(oldroomDoorWindowActionsGUIState);
            // The alignment toggle is only available while drawing. Its style switches to
            // `standartButton_04` while point-to-point alignment is on, which shows its current
            // state.
            if (links.guiManager.onDrawRoom)
            {
                if (links.guiManagerGeneral.ShowButton(doAlignment_button_rect, guitextures.editRoom_alignPointsIcon, links.roomCreator.allowAlignPointToPoint ? styles.standartButton_04 : styles.standartButton_01))
                {
                    RoomSizesWindow_AlignPointToPointButton_Click();
                }
            }

            if (links.guiManagerGeneral.ShowButton(reset_button_rect, Translator.GetString("Сбросить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                RoomSizesWindow_ResetButton_Click();
            }

            // The save button uses `standartButton_04`, the same style the alignment toggle uses
            // when active.
            if (links.guiManagerGeneral.ShowButton(done_button_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
            {
                RoomSizesWindow_bathroom_DoneButton_Click();
            }
        }

        // interval buttons
        if (links.guiManager.onDrawRoom)
        {
            // The pan and zoom controls are drawn in every mode while drawing the room. Each one
            // receives the window rect in an array, along with the button rect.
            Rect[] ar = new Rect[] { roomSizesWindow_rect };
            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomLeft_button_rect, null, styles.intervalsArrowLeft, true, ar))
            {
                RoomSizesLayoutWindow_ZoomLeftButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomRight_button_rect, null, styles.intervalsArrowRight, true, ar))
            {
                RoomSizesLayoutWindow_ZoomRightButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomDown_button_rect, null, styles.intervalsArrowDown, true, ar))
            {
                RoomSizesLayoutWindow_ZoomDownButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomUp_button_rect, null, styles.intervalsArrowUp, true, ar))
            {
                RoomSizesLayoutWindow_ZoomUpButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomCenter_button_rect, null, styles.intervalsCenter, true, ar))
            {
                RoomSizesLayoutWindow_ZoomCenterButton_Click();
            }

            // zoom buttons
            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomOut_button_rect, guitextures.minusIcon, styles.standartButton_01, true, ar))
            {
                RoomSizesLayoutWindow_ZoomOutButton_Click();
            }

            if (links.guiManagerGeneral.ShowButton_InputMouse(layoutZoomIn_button_rect, guitextures.plusIcon, styles.standartButton_01, true, ar))
            {
                RoomSizesLayoutWindow_ZoomInButton_Click();
            }
        }

        // `ShowSizes` runs after the group closes, so it draws in screen coordinates. It is
        // skipped in the add-window and add-door modes.
        GUI.EndGroup();
        if (!links.guiManager.onAddWindow && !links.guiManager.onAddDoor)
        {
            links.guiManager.ShowSizes();
        }

        // This restores the GUI state saved before the window was drawn. The item-size window and
        // dialogs must come after this line, or they would be disabled too.
        links.guiManager.EnableGUI(oldGUIState);
        // The item-size window is drawn on top of the room-size window.
        if (links.guiManager.onShowItemSizesWindow)
        {
            ShowItemSizesWindow();
        }

        // Each dialog flag is checked on its own rather than in an else chain, so several dialogs
        // can be drawn in the same pass if several flags are set.
        if (links.guiManager.onShowBadSizeWindowWarningWindow_window
            || links.guiManager.onShowExistsOneWindowWarningWindow_window
            || links.guiManager.onShowExistsOneDoorWarningWindow_window
            || links.guiManager.onShowBadSizeDoorWarningWindow_door
            || links.guiManager.onShowExistsOneWindowWarningWindow_door
            || links.guiManager.onShowExistsOneDoorWarningWindow_door
            || links.guiManager.onShowRoomSelfIntersectWarningWindow || links.guiManager.onShowRoomSelfIntersectWarningWindow)
        {
            if (links.guiManager.onShowBadSizeWindowWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeWindowWarning_window);
            }

            if (links.guiManager.onShowExistsOneWindowWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_window);
            }

            if (links.guiManager.onShowExistsOneDoorWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_window);
            }

            if (links.guiManager.onShowBadSizeDoorWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeDoorWarning_door);
            }

            if (links.guiManager.onShowExistsOneWindowWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_door);
            }

            if (links.guiManager.onShowExistsOneDoorWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_door);
            }

            if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);
            }

            return;
        }
    }
    
    /// <summary>
    /// Draws one labelled size field inside `_rectBlock`, given in window-local coordinates.
    /// `_index` selects the entry in `roomSizes` and `rectsRoomSizesFields`; the callers pass 0, 1
    /// and 2. It must be called inside the `roomSizesWindow_rect` group, since the block rect is
    /// local to it.
    /// </summary>
    void ShowRoomSizesBlock(Rect _rectBlock, string _text, int _index)
    {
        // settings
        int inputFieldFontSize = 60;
        // Fractional imperial values are drawn with a smaller font (36 instead of 60) and a
        // shorter field (50 scaled instead of 75).
        if (General.measurementSystem == MeasurementSystem.ImperialFractal)
        {
            inputFieldFontSize = 36;
        }

        // gui
        Rect descLabelRect = new Rect(0, 0, _rectBlock.width, 100 * links.guiManager.ratio);
        // The input sits directly under the 100-scaled label inside the block.
        Rect inputRect =
            new Rect(0, descLabelRect.yMax, _rectBlock.width, General.measurementSystem == MeasurementSystem.ImperialFractal ? 50 * links.guiManager.ratio : 75 * links.guiManager.ratio);
        // The field's screen rect is the sum of the window, block and input origins. For example,
        // window x 485, block x 50 and input x 0 give 535. It is stored per index so that other
        // code can locate the field outside this group.
        links.guiManager.rectsRoomSizesFields[_index] = new Rect(roomSizesWindow_rect.xMin + _rectBlock.xMin + inputRect.xMin, roomSizesWindow_rect.yMin + _rectBlock.yMin + inputRect.yMin, inputRect.width, inputRect.height);
        // The group makes `descLabelRect` and `inputRect` relative to the block's top-left corner.
        GUI.BeginGroup(_rectBlock, string.Empty);
        links.guiManagerGeneral.ShowLabel(descLabelRect, _text, "434343", 40, TextAnchor.UpperLeft);
        // The stored string is parsed, converted with `GetLength_from_cm` to `Units.inch`, and
        // formatted with `GetStringFromFloat(length, 0, 2)` for display.
        float length = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(links.guiManager.roomSizes[_index]), Units.inch);
        string lengthStr = UnitsManager.GetStringFromFloat(length, 0, 2);
        // The text field edits `lengthStr` by reference, under the unique name "roomSize_" plus
        // the index. It returns true when a new value is to be applied.
        bool r = links.guiManagerGeneral.ShowTextfield_Terminal(inputRect, default, null, "2a80b9", inputFieldFontSize, TextAnchor.UpperLeft, true, ref lengthStr, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), "roomSize_" + _index);
        // On commit, the reverse conversion (`GetLength_from_inch` to `Units.cm`) turns the edited
        // text back into the stored form. The room is then updated before the wall size is
        // reselected.
        if (r)
        {
            float length_from_cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(lengthStr), Units.cm);
            links.guiManager.roomSizes[_index] = length_from_cm.ToString();
            // `ApplyRoomSizes` receives only the changed index, after `roomSizes` already holds
            // the new value.
            links.guiManager.ApplyRoomSizes(_index);
            links.roomCreator.SelectWallSize();
        }

        GUI.EndGroup();
    }
    #endregion
}
