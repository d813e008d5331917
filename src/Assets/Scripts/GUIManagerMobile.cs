/*
 * Draws two steps of a kitchen room editor with Unity's immediate-mode GUI. The first window shows
 * a render texture of the room camera with a pan pad, zoom buttons, align, reset and next actions.
 * The second lays out every wall as a horizontally scrolling strip of per-wall camera renders,
 * where wall heights can be edited and hollows added, cut or cleared. Each call rebuilds its
 * layout from scratch, scaled by links.guiManager.ratio and clamped to the window maximums, and
 * writes rects to shared fields (roomSizesWindow_rect, cameraArea_rect) and to links.guiManager.
 * ShowKitchenWallsBlock_kitchen reads roomSizesWindow_rect as set by its caller in the same pass
 * to turn the mouse into per-wall viewport coordinates, while zoom and scroll values persist on
 * links.guiManager between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using TouchScript;

public partial class GUIManagerMobile : MonoBehaviour
{
    /// <summary>
    /// Lays out and draws the outline-drawing window, with one layout branch for horizontal
    /// orientation and one for vertical. The rects from the chosen branch are in coordinates local
    /// to the window group that is opened later.
    /// </summary>
    void ShowRoomSizesWindow_kitchen()
    {
        string roomSizesWindow_title = Translator.GetString("Нарисуйте свой фартук. Расставьте точки с углами комнаты. Это вид сверху");

        float side_offset, maxWidth, maxHeight;
        // Base pad arm size of 120 by 82, scaled. Vertical arms use it swapped (82 wide, 120
        // tall), so with ratio 1 the pad is 82+120+82 = 284 wide.
        Vector2 cameraViewport_buttonSize = new Vector2(120 * links.guiManager.ratio, 82 * links.guiManager.ratio);
        
        Vector2 cameraViewport_size;
        Rect 
            windowTitle_rect,
            nextButton_rect,
            doneButton_rect,
            resetButton_rect,
            alignPointsButton_rect,
            cameraViewport_buttonRight_rect,
            cameraViewport_buttonEnlarge_rect,
            cameraViewport_buttonDown_rect,
            cameraViewport_buttonUp_rect,
            cameraViewport_rect,
            zoomIn_rect,
            zoomOut_rect;

        // Both branches share the button, pad and zoom formulas. They differ in the window aspect
        // (1900x1280 against 1300x1900 before clamping) and in where the align button and the
        // camera area sit.
        if (links.guiManager.orientation == Orientation.Horizontal)
        {
            side_offset = 50 * links.guiManager.ratio;
            // The lower bound of 1 keeps the window from collapsing to zero or negative size, and
            // the upper bound caps it at the general window limit.
            maxWidth = Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
            maxHeight = Mathf.Clamp(1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

            // Centres the window on screen. This rect is stored in the shared field and is also
            // the group that all the local rects below are relative to.
            roomSizesWindow_rect = new Rect(Screen.width / 2f - maxWidth / 2, Screen.height / 2f - maxHeight / 2, maxWidth, maxHeight);

            windowTitle_rect = new Rect(0, 0, maxWidth, 150 * links.guiManager.ratio);

            // Bottom-left slot, side_offset in from the left and bottom edges of the window.
            nextButton_rect = new Rect(side_offset, roomSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - side_offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            // Mirror of the bottom-left slot at the right edge, sharing its y, width and height.
            doneButton_rect = new Rect(roomSizesWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - side_offset, nextButton_rect.yMin, nextButton_rect.width, nextButton_rect.height);

            // Reset reuses the bottom-left slot exactly. Only reset is drawn there; that slot's
            // own rect is not drawn in this window.
            resetButton_rect = new Rect(nextButton_rect.xMin, nextButton_rect.yMin, nextButton_rect.width, nextButton_rect.height);

            // Places the align button under the title, 55 scaled units down, against the left
            // margin.
            alignPointsButton_rect = new Rect(side_offset, windowTitle_rect.yMax + 55 * links.guiManager.ratio, 147 * links.guiManager.ratio, 136 * links.guiManager.ratio);

            float cameraArea_xMin = alignPointsButton_rect.xMax + 50 * links.guiManager.ratio;
            float cameraArea_yMin = alignPointsButton_rect.yMin;
            // The camera area runs from right of the align button to the right edge of the done
            // button, and from the align button's top down to standartOffset_02 above the bottom
            // buttons.
            cameraArea_rect = new Rect(cameraArea_xMin, cameraArea_yMin, doneButton_rect.xMax - cameraArea_xMin, doneButton_rect.yMin - cameraArea_yMin - links.guiManagerGeneral.standartOffset_02);

            // Left vertical arm of the pad, one arm-height below the top of the camera area so the
            // top arm fits above it.
            cameraViewport_buttonEnlarge_rect = new Rect(cameraArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, cameraArea_rect.yMin + cameraViewport_buttonSize.y + links.guiManagerGeneral.standartOffset_02, cameraViewport_buttonSize.y, cameraViewport_buttonSize.x);
            // Top horizontal arm, starting at the left arm's right edge and ending where that arm
            // begins vertically.
            cameraViewport_buttonRight_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMax, cameraViewport_buttonEnlarge_rect.yMin - cameraViewport_buttonSize.y, cameraViewport_buttonSize.x, cameraViewport_buttonSize.y);
            // Right vertical arm, level with the left one.
            cameraViewport_buttonDown_rect = new Rect(cameraViewport_buttonRight_rect.xMax, cameraViewport_buttonEnlarge_rect.yMin, cameraViewport_buttonSize.y, cameraViewport_buttonSize.x);
            // Bottom horizontal arm, directly below the top arm and starting where the left arm
            // ends.
            cameraViewport_buttonUp_rect = new Rect(cameraViewport_buttonRight_rect.xMin, cameraViewport_buttonEnlarge_rect.yMax, cameraViewport_buttonSize.x, cameraViewport_buttonSize.y);
            // The centre square is the arm length minus standartOffset_01 on each side. With ratio
            // 1 and an offset of 10, it is 120 − 20 = 100.
            cameraViewport_size = new Vector2(cameraViewport_buttonSize.x - (links.guiManagerGeneral.standartOffset_01 * 2), cameraViewport_buttonSize.x - (links.guiManagerGeneral.standartOffset_01 * 2));
            // The centre square is inset by standartOffset_01 from the inner corner formed by the
            // left and top arms.
            cameraViewport_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMax + links.guiManagerGeneral.standartOffset_01, cameraViewport_buttonRight_rect.yMax + links.guiManagerGeneral.standartOffset_01, cameraViewport_size.x, cameraViewport_size.x);

            // The two zoom buttons sit in a row under the pad's bottom arm, 70 scaled units square
            // each.
            zoomIn_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMin, cameraViewport_buttonUp_rect.yMax + links.guiManagerGeneral.standartOffset_02, 70 * links.guiManager.ratio, 70 * links.guiManager.ratio);
            zoomOut_rect = new Rect(zoomIn_rect.xMax + links.guiManagerGeneral.standartOffset_02, zoomIn_rect.yMin, zoomIn_rect.width, zoomIn_rect.height);

            // Converts the pad plus zoom row into screen coordinates by adding the window origin.
            // The rect spans from the left arm to the right arm and from the top arm to the bottom
            // of the zoom row.
            links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + cameraViewport_buttonEnlarge_rect.xMin, roomSizesWindow_rect.yMin + cameraViewport_buttonRight_rect.yMin, cameraViewport_buttonDown_rect.xMax - cameraViewport_buttonEnlarge_rect.xMin, zoomOut_rect.yMax - cameraViewport_buttonRight_rect.yMin);
        }
        else
        {
            side_offset = 50 * links.guiManager.ratio;
            // Portrait variant: the window is taller than wide before clamping.
            maxWidth = Mathf.Clamp(1300 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
            maxHeight = Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

            roomSizesWindow_rect = new Rect(Screen.width / 2f - maxWidth / 2, Screen.height / 2f - maxHeight / 2, maxWidth, maxHeight);

            windowTitle_rect = new Rect(0, 0, maxWidth, 150 * links.guiManager.ratio);

            nextButton_rect = new Rect(side_offset, roomSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - side_offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
            doneButton_rect = new Rect(roomSizesWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - side_offset, nextButton_rect.yMin, nextButton_rect.width, nextButton_rect.height);

            resetButton_rect = new Rect(nextButton_rect.xMin, nextButton_rect.yMin, nextButton_rect.width, nextButton_rect.height);

            // Width that four 147-wide buttons with three side_offset gaps would take. It is used
            // only to find the centred starting x for the single align button.
            float alignPointsButtons_width = 147 * links.guiManager.ratio * 4 + side_offset * 3;
            // The align button sits 180 scaled units above the bottom buttons instead of beside
            // the camera area.
            alignPointsButton_rect = new Rect(maxWidth / 2 - alignPointsButtons_width / 2, nextButton_rect.yMin - 180 * links.guiManager.ratio, 147 * links.guiManager.ratio, 136 * links.guiManager.ratio);

            float cameraArea_xMin = side_offset;
            // In portrait the camera area takes the full width between the margins, starting just
            // below the title.
            float cameraArea_yMin = windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_01;

            cameraArea_rect = new Rect(cameraArea_xMin, cameraArea_yMin, doneButton_rect.xMax - cameraArea_xMin, doneButton_rect.yMin - cameraArea_yMin - links.guiManagerGeneral.standartOffset_02);

            cameraViewport_buttonEnlarge_rect = new Rect(cameraArea_rect.xMin + links.guiManagerGeneral.standartOffset_02, cameraArea_rect.yMin + cameraViewport_buttonSize.y + links.guiManagerGeneral.standartOffset_02, cameraViewport_buttonSize.y, cameraViewport_buttonSize.x);
            cameraViewport_buttonRight_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMax, cameraViewport_buttonEnlarge_rect.yMin - cameraViewport_buttonSize.y, cameraViewport_buttonSize.x, cameraViewport_buttonSize.y);
            cameraViewport_buttonDown_rect = new Rect(cameraViewport_buttonRight_rect.xMax, cameraViewport_buttonEnlarge_rect.yMin, cameraViewport_buttonSize.y, cameraViewport_buttonSize.x);
            cameraViewport_buttonUp_rect = new Rect(cameraViewport_buttonRight_rect.xMin, cameraViewport_buttonEnlarge_rect.yMax, cameraViewport_buttonSize.x, cameraViewport_buttonSize.y);
            cameraViewport_size = new Vector2(cameraViewport_buttonSize.x - (links.guiManagerGeneral.standartOffset_01 * 2), cameraViewport_buttonSize.x - (links.guiManagerGeneral.standartOffset_01 * 2));
            cameraViewport_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMax + links.guiManagerGeneral.standartOffset_01, cameraViewport_buttonRight_rect.yMax + links.guiManagerGeneral.standartOffset_01, cameraViewport_size.x, cameraViewport_size.x);

            zoomIn_rect = new Rect(cameraViewport_buttonEnlarge_rect.xMin, cameraViewport_buttonUp_rect.yMax + links.guiManagerGeneral.standartOffset_02, 70 * links.guiManager.ratio, 70 * links.guiManager.ratio);
            zoomOut_rect = new Rect(zoomIn_rect.xMax + links.guiManagerGeneral.standartOffset_02, zoomIn_rect.yMin, zoomIn_rect.width, zoomIn_rect.height);

            // Same screen-space pad rect as the landscape branch, derived from the portrait
            // positions.
            links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + cameraViewport_buttonEnlarge_rect.xMin, roomSizesWindow_rect.yMin + cameraViewport_buttonRight_rect.yMin, cameraViewport_buttonDown_rect.xMax - cameraViewport_buttonEnlarge_rect.xMin, zoomOut_rect.yMax - cameraViewport_buttonRight_rect.yMin);
        }

        // Published so other code on links.guiManager can read the window bounds for this frame.
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;

        /* ========================================================================= lets go */

        GUIState rssw_guiState = links.guiManager.DisableGUI(links.guiManager.onShowRoomSelfIntersectWarningWindow, links.guiManager.fadeColor_02);

        // Fade and shadow are drawn before the group opens, so they use screen coordinates rather
        // than window-local ones.
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(roomSizesWindow_rect);

        // Everything until the matching EndGroup is positioned relative to the window and clipped
        // to it.
        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);

        /* CAMERA RENDER */
        if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated() || links.cameraManager.camera_in.targetTexture == null)
        {
            // The texture is rebuilt only when creation is allowed and the area has a width. A
            // zero-width rect would produce an empty texture. After it is rebuilt, the camera view
            // and visual sizes are refreshed so they match the new texture.
            if (!links.guiManager.disableCreateRT && cameraArea_rect.width != 0)
            {
                links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
                links.cameraManager.UpdateCameraView(true);
                links.cameraManager.UpdateAllVisualSizes(true);
            }
        }
        /* CAMERA RENDER END */

        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, roomSizesWindow_title, "434343", 50, TextAnchor.MiddleCenter);

        // The texture is drawn only if it exists. ScaleToFit keeps its aspect inside the camera
        // area, so it may be letterboxed.
        if (links.guiManager.roomRT)
        {
            GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
            
        }

        // While no room exists, a fade is drawn over the align button's area. The GUI state is
        // restored before that button is drawn, so the fade changes only how the button looks.
        GUIState saveButton_guiState = links.guiManager.DisableGUI(!links.roomCreator.roomCreated, links.guiManager.fadeColor_02);
        if (!GUI.enabled)
        {
            links.guiManager.FadeGUI(new Rect(alignPointsButton_rect.xMin, alignPointsButton_rect.yMin, alignPointsButton_rect.width, alignPointsButton_rect.yMax - alignPointsButton_rect.yMin));
        }
        links.guiManager.EnableGUI(saveButton_guiState);

        // The button switches to the highlighted style while align-point-to-point mode is on.
        if (links.guiManagerGeneral.ShowButton(alignPointsButton_rect, guitextures.editRoom_alignPointsIcon, (links.roomCreator.allowAlignPointToPoint) ? styles.standartButton_04 : styles.standartButton_01))
        {
            RoomSizesWindow_AlignPointToPointButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(resetButton_rect, Translator.GetString("Сбросить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            RoomSizesWindow_ResetButton_Click();
        }

        // The bottom-right slot runs the next-step handler for the kitchen flow.
        if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Далее"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            RoomSizesWindow_kitchen_NextButton_Click();
        }

        // All pad and zoom buttons receive the window rect as their drag-freeze area.
        Rect[] dragMouseFreezeArea = new Rect[] { roomSizesWindow_rect };
        // The left arm uses the left-arrow style and triggers the left move, and the top arm
        // (buttonRight_rect) is wired to the up move. Each arm's handler follows its arrow style,
        // not its rect name.
        if (links.guiManagerGeneral.ShowButton_InputMouse(cameraViewport_buttonEnlarge_rect, null, styles.intervalsArrowLeft, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomLeftButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(cameraViewport_buttonDown_rect, null, styles.intervalsArrowRight, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomRightButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(cameraViewport_buttonUp_rect, null, styles.intervalsArrowDown, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomDownButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(cameraViewport_buttonRight_rect, null, styles.intervalsArrowUp, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomUpButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(cameraViewport_rect, null, styles.intervalsCenter, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomCenterButton_Click();
        }
        // The first zoom button shows the minus icon and zooms out, and the second shows plus and
        // zooms in.
        if (links.guiManagerGeneral.ShowButton_InputMouse(zoomIn_rect, guitextures.minusIcon, styles.standartButton_01, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomOutButton_Click();
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(zoomOut_rect, guitextures.plusIcon, styles.standartButton_01, true, dragMouseFreezeArea))
        {
            RoomSizesLayoutWindow_ZoomInButton_Click();
        }

        GUI.EndGroup();

        // Called after the window group is closed, so whatever it draws is not clipped to or
        // offset by the window.
        links.guiManager.ShowSizes();

        // Restores the state saved when the GUI was disabled for the self-intersection warning.
        links.guiManager.EnableGUI(rssw_guiState);

        // The warning dialog is drawn after GUI state is restored, so it stays usable while the
        // window behind it was drawn disabled.
        if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
        {
            if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);
            }
            return;
        }
    }

    /// <summary>
    /// Lays out and draws the walls window: a strip of wall blocks with left and right scroll
    /// arrows, zoom buttons, three hollow actions, and back and save buttons. The hollow sizes
    /// window is drawn on top when it is open.
    /// </summary>
    void ShowKitchenWallsWindow_kitchen()
    {
        string roomHollowsWindow_title = Translator.GetString("Настройте высоту стен. Добавьте выступы");

        // This list fixes the order of the blocks. The per-wall width and height lists built below
        // are indexed the same way.
        List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

        float maxWidth = Mathf.Clamp(1900 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth),
            maxHeight = Mathf.Clamp(1280 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight); ;

        roomSizesWindow_rect = new Rect(Screen.width / 2f - maxWidth / 2, Screen.height / 2f - maxHeight / 2, maxWidth, maxHeight);
        // Sets the shared window rect that ShowKitchenWallsBlock_kitchen later uses to convert the
        // mouse position.
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;

        Rect windowTitle_rect = new Rect(0, 0, maxWidth, 150 * links.guiManager.ratio);

        // In this method maxHeightThreshold is the row height (60) and minHeightThreshold (140)
        // sets the minimum wall texture width of 280, both scaled.
        float zoomBtnSize = 85f * links.guiManager.ratio;
        float maxHeightThreshold = 60f * links.guiManager.ratio;
        float minHeightThreshold = 140f * links.guiManager.ratio;

        float bottomButtonsOffset = 50f * links.guiManager.ratio;

        float switchWallsButtonWidth = 300f * links.guiManager.ratio;


        Rect backButton_rect = new Rect(bottomButtonsOffset, roomSizesWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - bottomButtonsOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect doneButton_rect = new Rect(roomSizesWindow_rect.width - links.guiManagerGeneral.standartButton_width_01 - bottomButtonsOffset, backButton_rect.yMin, backButton_rect.width, backButton_rect.height);

        // The walls group is inset on both sides by room for a scroll arrow plus an offset.
        // Subtracting xMin twice keeps the group centred.
        float wallsGroup_xMin = bottomButtonsOffset + zoomBtnSize + links.guiManagerGeneral.standartOffset_01;
        float wallsGroup_yMin = windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_01;
        float wallsGroup_width = maxWidth - wallsGroup_xMin * 2;
        // The group ends two offsets above the bottom buttons.
        float wallsGroup_height = doneButton_rect.yMin - wallsGroup_yMin - links.guiManagerGeneral.standartOffset_01 * 2;
        Rect wallsGroup_rect = new Rect(wallsGroup_xMin, wallsGroup_yMin, wallsGroup_width, wallsGroup_height);

        // Block height equals the group height minus three button rows and four offsets, which
        // leaves room for the three stacked hollow buttons beneath the blocks.
        float wallCameraArea_height = wallsGroup_height - ((maxHeightThreshold * 3) + links.guiManagerGeneral.standartOffset_01 * 2 + links.guiManagerGeneral.standartOffset_01 * 2);
        // Inside each block, room is reserved below the wall texture for the height and length
        // rows.
        float wallCameraAreaTextures_height = wallCameraArea_height - (maxHeightThreshold * 2 + links.guiManagerGeneral.standartOffset_01 * 2);
        // Sets the shared camera area to the texture band at the top of the walls group.
        cameraArea_rect = new Rect(wallsGroup_rect.xMin, wallsGroup_rect.yMin, wallsGroup_rect.width, wallCameraAreaTextures_height);

        float wallCameraArea_heightThreshold = 0f;
        // Finds the tallest wall. It is the reference that fills the full texture height, and
        // every other wall is drawn in proportion to it.
        if (links && links.roomCreator)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if (wall.GetWallHeight_full() > wallCameraArea_heightThreshold)
                {
                    wallCameraArea_heightThreshold = wall.GetWallHeight_full();
                }
            }
        }

        float wallCameraArea_wallHeight = wallCameraAreaTextures_height;
        float wallCameraTextures_maxWidth = 0;

        // First pass at zoom 1, used only to decide the zoom when a reset is pending. For example,
        // with a texture height of 600, a tallest wall of 3 and a 2.5-by-4 wall, that wall gets
        // height 500 and width 500·4/2.5 = 800. The width is raised to 280·ratio if it is
        // narrower.
        foreach (Wall wall in walls)
        {
            float wallCameraTexture_height = wallCameraArea_wallHeight;
            wallCameraTexture_height *= wall.GetWallHeight_full() / wallCameraArea_heightThreshold;

            float wallCameraTexture_width = wallCameraTexture_height * (wall.GetWallLength_full() / wall.GetWallHeight_full());
            wallCameraTexture_width = Mathf.Clamp(wallCameraTexture_width, minHeightThreshold * 2, Mathf.Infinity);

            wallCameraTextures_maxWidth += wallCameraTexture_width;
        }

        // On reset, zoom is chosen so all walls at zoom 1 fit the group. For example, 3000 total
        // in a 1500 group gives 0.5 − 0.01 = 0.49. If everything already fits, zoom is 1. Meshes
        // are regenerated, and the flag is cleared so this runs once.
        if (links.guiManager.kitchenWallsZoom_needReset)
        {
            if (wallCameraTextures_maxWidth > wallsGroup_width)
            {
                links.guiManager.kitchenWallsZoom = wallsGroup_width / wallCameraTextures_maxWidth;
                // The clamp can leave −0.01 here, but zoom is clamped again to at least 0.1 before
                // any drawing.
                links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0, 1) - 0.01f;
            }
            else
            {
                links.guiManager.kitchenWallsZoom = 1;
            }

            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.GenerateMesh();
            }

            links.guiManager.kitchenWallsZoom_needReset = false;
        }

        // Second pass: the same proportions at the current zoom. These values drive the actual
        // block sizes.
        float wallCameraArea_wallHeight_zoom = wallCameraArea_wallHeight * links.guiManager.kitchenWallsZoom;

        // The arrows sit just outside the walls group, one on each side, as tall as the block
        // area.
        Rect leftScroll_rect = new Rect(wallsGroup_xMin - zoomBtnSize - links.guiManagerGeneral.standartOffset_01, wallsGroup_yMin, zoomBtnSize, wallCameraArea_height);
        Rect rightScroll_rect = new Rect(wallsGroup_xMin + wallsGroup_width + links.guiManagerGeneral.standartOffset_01, wallsGroup_yMin, zoomBtnSize, wallCameraArea_height);

        List<Rect> wallBlocks_rect = new List<Rect>();

        List<float> wallCameraTextures_width = new List<float>();
        List<float> wallCameraTextures_height = new List<float>();

        float wallCameraTextures_height_maxHeight = 0;
        float wallCameraTextures_maxWidth_zoom = 0;

        foreach (Wall wall in walls)
        {
            float wallCameraTexture_height = wallCameraArea_wallHeight_zoom;
            wallCameraTexture_height *= wall.GetWallHeight_full() / wallCameraArea_heightThreshold;
            wallCameraTextures_height.Add(wallCameraTexture_height);
            // Tracks the tallest zoomed texture, which ShowKitchenWallsBlock_kitchen uses to give
            // all wall textures a common bottom edge.
            if (wallCameraTexture_height > wallCameraTextures_height_maxHeight)
            {
                wallCameraTextures_height_maxHeight = wallCameraTexture_height;
            }

            float wallCameraTexture_width = wallCameraTexture_height * (wall.GetWallLength_full() / wall.GetWallHeight_full());
            // Walls narrower than the minimum are widened, so short walls keep a usable block with
            // their height unchanged.
            wallCameraTexture_width = Mathf.Clamp(wallCameraTexture_width, minHeightThreshold * 2, Mathf.Infinity);
            wallCameraTextures_width.Add(wallCameraTexture_width);

            wallCameraTextures_maxWidth_zoom += wallCameraTexture_width;
        }

        // Scroll range is the total block width plus the gaps between walls, minus the visible
        // width. For example, 2000 + 20·2 − 1500 = 540 for three walls with a 20 offset. The range
        // is stored so the scroll arrows can use it.
        float scrollValuesCount = wallCameraTextures_maxWidth_zoom + links.guiManagerGeneral.standartOffset_01 * (walls.Count - 1) - wallsGroup_rect.width;
        links.guiManager.kitchenWalls_list_scrollHeight = scrollValuesCount;
        // The stored scroll fraction is mapped into pixels. With a range of 540 and a fraction of
        // 0.5, the strip shifts left by 270. A range of zero or less means no shift.
        float wallBlock_offset = scrollValuesCount > 0 ? Mathf.Clamp(scrollValuesCount * links.guiManager.kitchenWalls_list_scrollValue, 0, scrollValuesCount) : 0;

        // Blocks are placed left to right starting from the scroll offset. Each block is preceded
        // by standartOffset_01, the first one included.
        float lastWallBlocks_xMax = 0 - wallBlock_offset;
        for (int i = 0; i < walls.Count; i++)
        {
            float wallBlock_width = wallCameraTextures_width[i];
            Rect wallBlock_rect = new Rect(lastWallBlocks_xMax + links.guiManagerGeneral.standartOffset_01, 0, wallBlock_width, wallCameraArea_height);
            wallBlocks_rect.Add(wallBlock_rect);
            lastWallBlocks_xMax = wallBlock_rect.xMax;
        }

        // The three hollow buttons are stacked and centred below the blocks, in walls-group
        // coordinates because they are drawn inside that group.
        Rect hollowButton1_rect = new Rect(wallsGroup_rect.width / 2 - switchWallsButtonWidth / 2, wallCameraArea_height + links.guiManagerGeneral.standartOffset_01, switchWallsButtonWidth, maxHeightThreshold);
        Rect hollowButton2_rect = new Rect(hollowButton1_rect.xMin, hollowButton1_rect.yMax + links.guiManagerGeneral.standartOffset_01, hollowButton1_rect.width, hollowButton1_rect.height);
        Rect hollowButton3_rect = new Rect(hollowButton1_rect.xMin, hollowButton2_rect.yMax + links.guiManagerGeneral.standartOffset_01, hollowButton1_rect.width, hollowButton1_rect.height);

        // The two zoom buttons are square and stacked to the right of the first two hollow
        // buttons.
        Rect zoomOutButton_rect = new Rect(hollowButton1_rect.xMax + links.guiManagerGeneral.standartOffset_01, hollowButton1_rect.yMin, maxHeightThreshold, maxHeightThreshold);
        Rect zoomInButton_rect = new Rect(zoomOutButton_rect.xMin, zoomOutButton_rect.yMax + links.guiManagerGeneral.standartOffset_01, zoomOutButton_rect.width, zoomOutButton_rect.height);

        /* ========================================================================= lets go */

        GUIState rhsw_guiState = links.guiManager.DisableGUI(links.guiManager.onShowHollowSizesWindow, links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(roomSizesWindow_rect);

        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);

        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, roomHollowsWindow_title, "434343", 50, TextAnchor.MiddleCenter);

        // Blocks, zoom and hollow controls are drawn inside this nested group, so blocks scrolled
        // beyond its edges are clipped.
        GUI.BeginGroup(wallsGroup_rect);

        // Zoom changes at 0.1 per second, scaled by frame time. Wall textures are deleted so each
        // block recreates its texture at the new size.
        if (links.guiManagerGeneral.ShowButton(zoomOutButton_rect, guitextures.minusIcon, styles.standartButton_03, true))
        {
            links.guiManager.kitchenWallsZoom -= 0.1f * Time.deltaTime;
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) { wall.DeleteWallRT(); }
        }
        if (links.guiManagerGeneral.ShowButton(zoomInButton_rect, guitextures.plusIcon, styles.standartButton_03, true))
        {
            links.guiManager.kitchenWallsZoom += 0.1f * Time.deltaTime;
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls)) { wall.DeleteWallRT(); }
        }
        // Keeps zoom in [0.1, 1] after any button or reset change.
        links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0.1f, 1);


        // Blocks, walls and per-wall heights share one index, because all three lists were built
        // in wall order.
        for (int e = 0; e < wallBlocks_rect.Count; e++)
        {
            ShowKitchenWallsBlock_kitchen(wallBlocks_rect[e], wallsGroup_rect, walls[e], wallCameraArea_wallHeight, wallCameraTextures_height[e], wallCameraTextures_height_maxHeight);
        }

        // Add-hollow waits for a wall to be picked, with mode Out. Cut-hollow uses mode In.
        if (links.guiManagerGeneral.ShowButton(hollowButton1_rect, Translator.GetString("Добавить участок"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.roomCreator.onSelectWallForHollow = true;
            links.roomCreator.hollowMode = HollowMode.Out;
        }
        if (links.guiManagerGeneral.ShowButton(hollowButton2_rect, Translator.GetString("Вырезать участок"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.roomCreator.onSelectWallForHollow = true;
            links.roomCreator.hollowMode = HollowMode.In;
        }
        // Clears the pending wall selection, removes every hollow from every wall and rebuilds
        // each wall mesh.
        if (links.guiManagerGeneral.ShowButton(hollowButton3_rect, Translator.GetString("Удалить все участки"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.roomCreator.onSelectWallForHollow = false;
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.hollows.Clear();
                wall.GenerateMesh();
            }
        }
        // While a wall is being picked, a centred prompt is drawn over the blocks, using a
        // transparent button style.
        if (links.roomCreator.onSelectWallForHollow)
        {
            float info_width = 600 * links.guiManager.ratio,
                info_height = 250 * links.guiManager.ratio;
            Rect hollowInfo_rect = new Rect(wallsGroup_rect.width / 2 - info_width / 2, wallsGroup_rect.height / 2 - info_height / 2, info_width, info_height);

            links.guiManagerGeneral.ShowButton(hollowInfo_rect, Translator.GetString("Выберите стену для участка"), styles.transparentBackground,
                "ffffff", 36, TextAnchor.MiddleCenter);
        }

        GUI.EndGroup();

        // Both exit buttons clear the pending wall selection before leaving, so it does not carry
        // over into another window.
        if (links.guiManagerGeneral.ShowButton(backButton_rect, Translator.GetString("Назад"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            links.roomCreator.onSelectWallForHollow = false;
            RoomSizesWindow_kitchen_BackButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            links.roomCreator.onSelectWallForHollow = false;
            RoomSizesWindow_kitchen_DoneButton_Click();
        }

        // The left arrow scrolls with direction +1 and the right arrow with −1, both at
        // scrollSpeed per second, bounded by the stored scroll range. The inner icon rect is a 40
        // by 300 strip centred in the arrow.
        if (links.guiManagerGeneral.ShowButton_InputMouse(leftScroll_rect,
            guitextures.scrollArrow_left,
            string.Empty,
            styles.scrollArrow,
            string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(leftScroll_rect.width / 2 - 40 * links.guiManager.ratio / 2, leftScroll_rect.height / 2 - 300 * links.guiManager.ratio / 2, 40 * links.guiManager.ratio, 300 * links.guiManager.ratio), new Rect(), true, 
            new Rect[] { roomSizesWindow_rect} ))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManager.kitchenWalls_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManager.kitchenWalls_list_scrollHeight);
        }

        // The icon rect is computed from leftScroll_rect. Both arrows share the same width and
        // height, so it lands in the same relative spot.
        if (links.guiManagerGeneral.ShowButton_InputMouse(rightScroll_rect,
            guitextures.scrollArrow_right,
            string.Empty,
            styles.scrollArrow,
            string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(leftScroll_rect.width / 2 - 40 * links.guiManager.ratio / 2, leftScroll_rect.height / 2 - 300 * links.guiManager.ratio / 2, 40 * links.guiManager.ratio, 300 * links.guiManager.ratio), new Rect(), true,
            new Rect[] { roomSizesWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManager.kitchenWalls_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManager.kitchenWalls_list_scrollHeight);
        }

        GUI.EndGroup();



        links.guiManager.EnableGUI(rhsw_guiState);

        // The hollow sizes window is drawn after the GUI state is restored, so it is the only
        // enabled part.
        if (links.guiManager.onShowHollowSizesWindow)
        {
            ShowHollowSizesWindow_kitchen();
        }
    }

    /// <summary>
    /// Draws one wall block, editing its height and showing its length and render. It writes hover
    /// state onto the wall and its hollows by mapping the mouse into the wall camera's viewport.
    /// </summary>
    void ShowKitchenWallsBlock_kitchen(Rect _block_rect, Rect _wallsGroup_rect, Wall _wall, float _wallCameraArea_height, float _wallCameraTexture_height, float _wallCameraTextures_maxHeight)
    {
        // Here the names are inverted relative to the caller: 140 is the label width and 60 is the
        // row height.
        float maxHeightThreshold = 140f * links.guiManager.ratio;
        float minHeightThreshold = 60f * links.guiManager.ratio;

        // Places the texture so that every wall shares one bottom edge. Since y + h = (A + M)/2, A
        // = 500 and M = 400 give a bottom edge of 450 for any wall height h.
        Rect wallCamera_rect = new Rect(0, _wallCameraArea_height / 2 - _wallCameraTexture_height / 2 + (_wallCameraTextures_maxHeight - _wallCameraTexture_height) / 2, _block_rect.width, _wallCameraTexture_height);
        // The label and value columns are centred together, using a total width of two columns
        // plus one offset.
        Rect heightLabel_rect = new Rect(_block_rect.width / 2 - (maxHeightThreshold + links.guiManagerGeneral.standartOffset_01 + maxHeightThreshold) / 2, wallCamera_rect.yMax + links.guiManagerGeneral.standartOffset_01, maxHeightThreshold, minHeightThreshold);
        Rect heightText_rect = new Rect(heightLabel_rect.xMax, heightLabel_rect.yMin, heightLabel_rect.width, heightLabel_rect.height);
        Rect lengthLabel_rect = new Rect(heightLabel_rect.xMin, heightText_rect.yMax + links.guiManagerGeneral.standartOffset_01, heightLabel_rect.width, heightLabel_rect.height);
        Rect lengthText_rect = new Rect(heightText_rect.xMin, lengthLabel_rect.yMin, heightText_rect.width, heightText_rect.height);

        // The wall camera and texture are created lazily under the same guards as the room
        // texture. The texture is recreated after zoom deletes it.
        if (_wall.wallRT == null || !_wall.wallRT.IsCreated() || _wall.wallCamera.targetTexture == null)
        {
            if (!links.guiManager.disableCreateRT && wallCamera_rect.width != 0)
            {
                if (_wall.wallCamera == null) { _wall.CreateWallCamera(); }
                links.general.CreateRenderTexture(ref _wall.wallRT, _wall.wallCamera, wallCamera_rect);
            }
        }

        GUI.BeginGroup(_block_rect);

        GUI.DrawTexture(new Rect(0, 0, _block_rect.width, _block_rect.height), guitextures.sanvizLogo_background, ScaleMode.StretchToFill);

        // HEIGHT
        links.guiManagerGeneral.ShowLabel(heightLabel_rect, Translator.GetString("Высота"), "434343", 40, TextAnchor.UpperLeft);

        // The base height is multiplied by 100 and passed through UnitsManager with Units.inch,
        // then formatted with 0 to 2 decimals for editing.
        float cmScaled = UnitsManager.GetLength_from_cm(_wall.GetWallHeight_base() * 100, Units.inch);
        string heightText = UnitsManager.GetStringFromFloat(cmScaled, 0, 2);

        bool heightText_changed = links.guiManagerGeneral.ShowTextfield_Terminal(heightText_rect, default(Rect), null, "2a80b9", 44, TextAnchor.UpperLeft, true, ref heightText,
            UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch),
            "wallHeight_" + _wall.name, "высота", 1, false, false, false, false, false);
        // When the field changes, the text is parsed and converted back with Units.cm. The result
        // is divided by 100, undoing the ×100 used for display. The wall is then reprocessed and
        // its mesh rebuilt.
        if (heightText_changed)
        {
            float heightCm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(heightText), Units.cm);
            float height = heightCm / 100;

            _wall.SetSpecialHeight(height);

            _wall.WallProcess(true);
            _wall.GenerateMesh();
        }

        // LENGTH
        links.guiManagerGeneral.ShowLabel(lengthLabel_rect, Translator.GetString("Длина"), "434343", 40, TextAnchor.UpperLeft);
        
        // Length goes through the same conversion as height but is shown as a read-only button
        // with its unit suffix.
        cmScaled = UnitsManager.GetLength_from_cm(_wall.GetWallLength_base() * 100, Units.inch);
        heightText = UnitsManager.GetStringFromFloat(cmScaled, 0, 2);
        links.guiManagerGeneral.ShowButton(lengthText_rect, heightText + " " + UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), null, "919191", 44, TextAnchor.UpperLeft);

        if (_wall.wallRT != null)
        {
            GUI.DrawTexture(wallCamera_rect, _wall.wallRT, ScaleMode.ScaleToFit, true);
        }

        // The mouse is made relative to the texture by subtracting every nested origin (window,
        // walls group, block, texture rect), then divided by the texture size. Inside the texture
        // this gives 0 to 1 on both axes.
        float mousePositionInRTx = (links.inputManager.mousePositionInGUI.x - (wallCamera_rect.xMin + _wallsGroup_rect.xMin + _block_rect.xMin + roomSizesWindow_rect.xMin)) / wallCamera_rect.width;
        float mousePositionInRTy = (links.inputManager.mousePositionInGUI.y - (wallCamera_rect.yMin + _wallsGroup_rect.yMin + _block_rect.yMin + roomSizesWindow_rect.yMin)) / wallCamera_rect.height;
        _wall.mousePositionInRT = new Vector2(mousePositionInRTx, mousePositionInRTy);

        Vector3[] verticesInRT = new Vector3[4];
        float leftX, rightX, upY, downY;
        foreach (Hollow hollow in _wall.hollows)
        {
            verticesInRT = new Vector3[4];
            // Hollow corners are projected into the wall camera's viewport so they can be compared
            // with the normalised mouse position.
            verticesInRT[0] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[0]);
            verticesInRT[1] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[1]);
            verticesInRT[2] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[2]);
            verticesInRT[3] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[3]);

            leftX = Mathf.Infinity;
            rightX = Mathf.NegativeInfinity;
            upY = Mathf.NegativeInfinity;
            downY = Mathf.Infinity;

            foreach (Vector3 p in verticesInRT)
            {
                if (p.x < leftX) { leftX = p.x; }
                if (p.x > rightX) { rightX = p.x; }
                if (p.y < downY) { downY = p.y; }
                if (p.y > upY) { upY = p.y; }
            }
            // Viewport y grows upward while GUI y grows downward, so the box is flipped. For upY
            // 0.8 and downY 0.3, the rect has y 0.2 and height 0.5.
            Rect hollowFlipRectInViewport = new Rect(leftX, 1 - upY, rightX - leftX, upY - downY);
            hollow.rectInViewport = hollowFlipRectInViewport;
            // Hover is recomputed every draw, so it is false as soon as the mouse leaves the box.
            if (hollow.rectInViewport.Contains(_wall.mousePositionInRT))
            {
                hollow.onMouseOver = true;
            }
            else
            {
                hollow.onMouseOver = false;
            }
        }

        // The same projection, bounding box and flip is applied to the wall's own four corners to
        // set the wall's hover flag.
        verticesInRT = new Vector3[4];
        verticesInRT[0] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[0]);
        verticesInRT[1] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[1]);
        verticesInRT[2] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[2]);
        verticesInRT[3] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[3]);

        leftX = Mathf.Infinity;
        rightX = Mathf.NegativeInfinity;
        upY = Mathf.NegativeInfinity;
        downY = Mathf.Infinity;

        foreach (Vector3 p in verticesInRT)
        {
            if (p.x < leftX) { leftX = p.x; }
            if (p.x > rightX) { rightX = p.x; }
            if (p.y < downY) { downY = p.y; }
            if (p.y > upY) { upY = p.y; }
        }
        Rect wallFlipRectInViewport = new Rect(leftX, 1 - upY, rightX - leftX, upY - downY);
        _wall.wallRectInViewport = wallFlipRectInViewport;
        if (_wall.wallRectInViewport.Contains(_wall.mousePositionInRT))
        {
            _wall.onMouseOver = true;
        }
        else
        {
            _wall.onMouseOver = false;
        }

        // While a hollow is being moved, its position times 100 is shown without decimals in a
        // small label placed just left of the cursor, in block-local coordinates.
        if (links.roomCreator.hollowForMove.wall)
        {
            Hollow hollow = links.roomCreator.hollowForMove;

            float heightValuePositionX = (links.inputManager.mousePositionInGUI.x - (_wallsGroup_rect.xMin + _block_rect.xMin + roomSizesWindow_rect.xMin));
            float heightValuePositionY = (links.inputManager.mousePositionInGUI.y - (_wallsGroup_rect.yMin + _block_rect.yMin + roomSizesWindow_rect.yMin));

            Rect heightValueLabel_rect = new Rect(heightValuePositionX - 70, heightValuePositionY, 70, 30);
            GUI.Label(heightValueLabel_rect, (hollow.hollowPosition * 100).ToString("f0"), styles.textField_02);
            links.guiManagerGeneral.ShowButton(heightValueLabel_rect, null, (hollow.hollowPosition * 100).ToString("f0"), styles.textField_02, "919191", 22, TextAnchor.MiddleLeft, false, new Rect(0, 0, heightValueLabel_rect.width, heightValueLabel_rect.height), new Rect(20f * links.guiManager.ratio, 0, heightValueLabel_rect.width, heightValueLabel_rect.height), false, false);
        }
        GUI.EndGroup();
    }
}
