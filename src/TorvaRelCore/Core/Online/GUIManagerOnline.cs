/*
 * Draws, with Unity's immediate-mode GUI, two windows: one where a room's wall, door and ceiling
 * sizes and its windows and doors are set or its floor plan is drawn, and one that lists room
 * items to drag onto the plan. Both windows are laid out again from the screen size on every GUI
 * call. Each publishes its screen rects to links.guiManager and draws links.guiManager.roomRT, a
 * render texture of camera_in, into a camera area; that texture is created only when it is
 * missing. Mode flags on links.guiManager pick which controls appear, and each DisableGUI call is
 * paired with an EnableGUI call around the parts that must stop taking input while an overlay is
 * open. ShowRoomSizesBlock is the size editor used by ShowRoomSizesWindow; it keeps the text in
 * textfieldvalue_roomsizes in step with links.guiManager.roomSizes, which the conversions treat as
 * centimetres.
 */
using UnityEngine;
using System;
using System.Text;

public partial class GUIManagerOnline : MonoBehaviour
{
    /// <summary>
    /// Runs on every GUI call while the room sizes window is open. It lays out all rects, draws the
    /// main window inside one GUI group, then restores the GUI state. Item-size and warning
    /// overlays are drawn only after that, so they sit on top and still take input.
    /// </summary>
    void ShowRoomSizesWindow()
    {
        // The hint text depends on the mode, and the order of the checks decides which hint wins
        // if several flags are set. Window placement is checked first, then door placement, then
        // plan drawing, and typed sizes are the fallback.
        string string_01 = string.Empty;
        if (links.guiManager.onAddWindow) { string_01 = Translator.GetString("Нажмите на стену, в которую хотите установить окно, либо нажмите «Отменить»"); }
        else if (links.guiManager.onAddDoor) { string_01 = Translator.GetString("Нажмите на стену, в которую хотите установить дверь, либо нажмите «Отменить»"); }
        else if (links.guiManager.onDrawRoom) { string_01 = Translator.GetString("Нарисуйте планировку. Нажимайте справа, чтобы установить точку планировки. Точки можно перетаскивать. «Выравнивание точек» позволяет строить прямые углы. Размеры стен изменяются перетаскиванием точек, отступы окон и дверей — изменением значений в полях ввода"); }
        else { string_01 = Translator.GetString("Введите размеры стен и двери, установите окна"); }

        // The whole main window goes inert while the item sizes window or any warning dialog is
        // open. The returned state is handed back to EnableGUI further down; without that call the
        // GUI would stay disabled for everything drawn later.
        GUIState selectedItemSize_guiState = links.guiManager.DisableGUI(
            links.guiManager.onShowItemSizesWindow
            || links.guiManager.onShowBadSizeWindowWarningWindow_window
            || links.guiManager.onShowExistsOneWindowWarningWindow_window
            || links.guiManager.onShowExistsOneDoorWarningWindow_window
            || links.guiManager.onShowBadSizeDoorWarningWindow_door
            || links.guiManager.onShowExistsOneWindowWarningWindow_door
            || links.guiManager.onShowExistsOneDoorWarningWindow_door
            || links.guiManager.onShowRoomSelfIntersectWarningWindow
            );
        // The fade is skipped while the wait window is shown.
        if(!links.guiManager.onShowWaitWindow)
        {
            links.guiManager.FadeGUI();
        }

        // The window is the screen less 200 px in width and 40 px in height, centred on the
        // screen. For example, a 1920x1080 screen gives a 1720x1040 window at (100, 20).
        float roomSizesWindowMainRect_width = Screen.width - 200;
        float roomSizesWindowMainRect_height = Screen.height - 40;
        // окно со всеми параметрами комнаты
        roomSizesWindow_rect = new Rect(
        Screen.width / 2f - roomSizesWindowMainRect_width / 2,
        Screen.height / 2f - roomSizesWindowMainRect_height / 2,
        roomSizesWindowMainRect_width,
        roomSizesWindowMainRect_height);
        // The window's screen rect is stored on guiManager so code outside this method can read
        // it.
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;


        // This is true only while a plan is being drawn, it has at least two points and no room
        // has been created yet. It decides whether "Remove last point" is shown and where the
        // alignment button goes.
        bool existsRoomPoints = links.guiManager.onDrawRoom && links.roomCreator.roomPoints.Count > 1 && !links.roomCreator.roomCreated;


        // текст подсказки
        Rect textBlockReal_rect = new Rect(
            50,
            20,
            roomSizesWindow_rect.width - 70,
            links.guiManager.onDrawRoom ? 65 : 25);
        // блок «Размер стен»
        float roomSizesBlock_height = 65f;
        // On the terminal version the size blocks are 1.5 times taller, 97.5 px instead of 65 px,
        // which leaves room for the doubled arrow height set in ShowRoomSizesBlock.
        if (links.settingsManager.isQuavirixTerminalVersion) { roomSizesBlock_height *= 1.5f; }
        // The size blocks are stacked 20 px apart below the hint. Outside drawing mode the hint is
        // 25 px tall and ends at y 45, so the ceiling block spans y 65 to 130, door height 150 to
        // 215 and door width 235 to 300.
        Rect ceilingHeightBlock_rect = new Rect(
            50,
            textBlockReal_rect.yMax + 20,
            190,
            roomSizesBlock_height);
        Rect doorHeightBlock_rect = new Rect(
            ceilingHeightBlock_rect.xMin,
            ceilingHeightBlock_rect.yMax + 20,
            ceilingHeightBlock_rect.width,
            ceilingHeightBlock_rect.height);
        // The button column starts 15 px under the ceiling block in drawing mode, because the door
        // blocks are not drawn there, and under the door width block otherwise. Buttons are 30 px
        // tall with 2 px gaps. When existsRoomPoints is false the alignment button moves up into
        // the unused "Remove last point" slot.
        Rect doorWidthBlock_rect = new Rect(
            ceilingHeightBlock_rect.xMin,
            doorHeightBlock_rect.yMax + 20,
            ceilingHeightBlock_rect.width,
            ceilingHeightBlock_rect.height);
        // кнопка «добавить окно»
        Rect addWindowButton_rect = new Rect(
            doorWidthBlock_rect.xMin,
            links.guiManager.onDrawRoom ? ceilingHeightBlock_rect.yMax + 15 : doorWidthBlock_rect.yMax + 15,
            ceilingHeightBlock_rect.width,
            30);
        // кнопка «удалить все окна»
        Rect removeWindowsButton_rect = new Rect(
            addWindowButton_rect.xMin,
            addWindowButton_rect.yMax + 2,
            addWindowButton_rect.width,
            addWindowButton_rect.height);
        // кнопка «добавить дверь»
        Rect addDoorButton_rect = new Rect(
            addWindowButton_rect.xMin,
            removeWindowsButton_rect.yMax + 2,
            addWindowButton_rect.width,
            addWindowButton_rect.height);
        // кнопка «удалить все двери»
        Rect removeDoorsButton_rect = new Rect(
            addWindowButton_rect.xMin,
            addDoorButton_rect.yMax + 2,
            addWindowButton_rect.width,
            addWindowButton_rect.height);
        // кнопка «убрать последнюю точку»
        Rect removeLastPointButton_rect = new Rect(
            addWindowButton_rect.xMin,
            removeDoorsButton_rect.yMax + 2,
            addWindowButton_rect.width,
            addWindowButton_rect.height);
        // кнопка «выравнивание точек»
        Rect allignPointsButton_rect = new Rect(
            addWindowButton_rect.xMin,
            existsRoomPoints ? removeLastPointButton_rect.yMax + 2 : removeLastPointButton_rect.yMin,
            addWindowButton_rect.width,
            addWindowButton_rect.height);
        // кнопка «очистить планировку»
        Rect clearDesignButton_rect = new Rect(
            textBlockReal_rect.xMin,
            textBlockReal_rect.yMax + 20,
            addWindowButton_rect.width,
            mainButton_height);
        // кнопка «сохранить и закрыть»
        Rect saveAndCloseButton_rect = new Rect(
            roomSizesWindow_rect.width - mainButton_width - 5,
            roomSizesWindow_rect.height - mainButton_height - 5,
            mainButton_width,
            mainButton_height);
        // кнопка «сбросить»
        Rect resetButton_rect = new Rect(
            saveAndCloseButton_rect.xMin - mainButton_width - 2,
            saveAndCloseButton_rect.yMin,
            saveAndCloseButton_rect.width,
            saveAndCloseButton_rect.height);
        // то, что отображает камера для планировки
        float roomShowArea_rect_yMin = textBlockReal_rect.yMax + 10;
        // The plan area sits 20 px right of the size column and stops 20 px short of the window's
        // right edge. Vertically it runs from 10 px under the hint to 10 px above the row of
        // bottom buttons. The subtracted term (window height minus the save button's top) is the
        // height of that bottom strip.
        cameraArea_rect = new Rect(
            ceilingHeightBlock_rect.xMax + 20,
            roomShowArea_rect_yMin,
            roomSizesWindow_rect.width - ceilingHeightBlock_rect.xMax - 40,
            roomSizesWindow_rect.height - roomShowArea_rect_yMin - (roomSizesWindow_rect.height - saveAndCloseButton_rect.yMin) - 10);
        // кнопка «уменьшить» камеру
        Rect zoomOutCameraButton_rect = new Rect(
            cameraArea_rect.xMax - 32 - 2,
            cameraArea_rect.yMin + 2,
            32,
            32);
        // кнопка «увеличить» камеру
        Rect zoomInCameraButton_rect = new Rect(
            zoomOutCameraButton_rect.xMin,
            zoomOutCameraButton_rect.yMax + 1,
            zoomOutCameraButton_rect.width,
            zoomOutCameraButton_rect.height);
        // панель зума планировки
        links.guiManager.rectDrawRoomZoomPanel = new Rect(
            roomSizesWindow_rect.xMin + zoomOutCameraButton_rect.xMin,
            roomSizesWindow_rect.yMin + zoomOutCameraButton_rect.yMin,
            zoomOutCameraButton_rect.width,
            zoomInCameraButton_rect.yMax - zoomOutCameraButton_rect.yMin);


        // открываем список свойств комнаты
        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);

            // The render texture is created only when it is null or no longer created, and never
            // while disableCreateRT is set or the area has zero width. After creation, the camera
            // view and the visual sizes are refreshed so the new texture shows the current scene.
            if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated())
            {
                if (!links.guiManager.disableCreateRT && cameraArea_rect.width != 0)
                {
                // The texture is passed by ref, so CreateRenderTexture assigns
                // links.guiManager.roomRT and sizes it from this window's camera area.
                // ShowRoomItemsWindow reuses the same texture.
                links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
                links.cameraManager.UpdateCameraView(true);
                links.cameraManager.UpdateAllVisualSizes(true);
                }
            }

            // There are three branches: placing a window, placing a door, and normal editing. The
            // two placement modes show only the hint, the plan image and a Cancel button, which
            // reuses the clearDesignButton_rect slot under the hint.
            if (links.guiManager.onAddWindow)
            {
                GUI.Box(textBlockReal_rect, string_01, styles.label_02);

                // Converting a Unity object to bool gives false when it is null or destroyed, so
                // the plan image is skipped when texture creation was skipped.
                if (links.guiManager.roomRT)
                {
                    GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
                }

                if (GUI.Button(clearDesignButton_rect, Translator.GetString("Отменить"), styles.standartBlueButton_02))
                {
                    // Cancel leaves window placement mode through guiManager, so on a later call
                    // the normal editing branch is drawn again.
                    links.guiManager.CancelAddWindow();
                }
            }
            else if (links.guiManager.onAddDoor)
            {
                GUI.Box(textBlockReal_rect, string_01, styles.label_02);

                if (links.guiManager.roomRT)
                {
                    GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
                }

                if (GUI.Button(clearDesignButton_rect, Translator.GetString("Отменить"), styles.standartBlueButton_02))
                {
                    // This is the same as the window Cancel, but for door placement.
                    links.guiManager.CancelAddDoor();
                }
            }
            else
            {
                // Normal editing: size fields, item buttons, plan image, zoom, Reset and Save and
                // close.
                GUI.Box(textBlockReal_rect, string_01, styles.label_02);

                // Indices 0, 1 and 2 select the ceiling height, door height and door width entries
                // in roomSizes, rectsRoomSizesFields and the text field arrays, so these arrays
                // need at least three entries.
                ShowRoomSizesBlock(ceilingHeightBlock_rect, Translator.GetString("Высота потолка"), 0);
                // Door size fields are hidden while a plan is drawn, which is also why the button
                // column moves up in that mode.
                if (!links.guiManager.onDrawRoom)
                {
                    ShowRoomSizesBlock(doorHeightBlock_rect, Translator.GetString("Высота двери"), 1);
                    ShowRoomSizesBlock(doorWidthBlock_rect, Translator.GetString("Ширина двери"), 2);
                }


                // The add and remove buttons accept input only once a room exists. The state saved
                // here is restored right after the four buttons.
                GUIState addWindowAddDoorAndRemoveSizesButtonAnRemoveDesignButton_guiState = links.guiManager.DisableGUI(!links.roomCreator.roomCreated); // если создана комната, кнопки становятся активны

                if (GUI.Button(addWindowButton_rect, Translator.GetString("Добавить окно"), styles.standartBlueButton_02))
                {
                    // Opening the item sizes window with roomItems[9] starts adding a window;
                    // roomItems[10] does the same for a door. The overlay itself is drawn at the
                    // end of this method when onShowItemSizesWindow is set.
                    links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[9]);
                }

                if (GUI.Button(removeWindowsButton_rect, Translator.GetString("Удалить все окна"), styles.standartBlueButton_02))
                {
                    // After windows or doors are cleared, UpdateSizes is called so the shown sizes
                    // reflect the change.
                    links.roomCreator.ClearWindows();
                    links.general.UpdateSizes();
                }


                if (GUI.Button(addDoorButton_rect, Translator.GetString("Добавить дверь"), styles.standartBlueButton_02))
                {
                    links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[10]);
                }


                if (GUI.Button(removeDoorsButton_rect, Translator.GetString("Удалить все двери"), styles.standartBlueButton_02))
                {
                    links.roomCreator.ClearDoors();
                    links.general.UpdateSizes();
                }

                // When the buttons are disabled, a fade is drawn over exactly their column, from
                // the top of "Add window" to the bottom of "Remove all doors". With 30 px buttons
                // and 2 px gaps that is 4 × 30 + 3 × 2 = 126 px tall.
                if (!GUI.enabled)
                {
                    links.guiManager.FadeGUI(new Rect(addWindowButton_rect.xMin, addWindowButton_rect.yMin, addWindowButton_rect.width, removeDoorsButton_rect.yMax - addWindowButton_rect.yMin));
                }

                // This must come before the buttons below, so that "Remove last point", alignment,
                // zoom, Reset and Save and close stay usable before a room exists.
                links.guiManager.EnableGUI(addWindowAddDoorAndRemoveSizesButtonAnRemoveDesignButton_guiState);


                // Because of short-circuit evaluation, the button is drawn and tested only when
                // existsRoomPoints is true.
                if (existsRoomPoints && GUI.Button(removeLastPointButton_rect, Translator.GetString("Убрать посл. точку"), styles.standartBlueButton_02))
                {
                    links.roomCreator.RemoveLastPoint();
                }
                if (links.guiManager.onDrawRoom)
                {
                    // The button works as a toggle: it is orange while alignment is on and blue
                    // while it is off, and each click flips allowAlignPointToPoint.
                    if (GUI.Button(allignPointsButton_rect, Translator.GetString("Выравнивание точек"), links.roomCreator.allowAlignPointToPoint ? styles.standartOrangeButton_02 : styles.standartBlueButton_02))
                    {
                        links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
                    }
                }


                if (links.guiManager.roomRT)
                {
                    GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
                }


                // Zoom buttons appear only while a plan is drawn and the item sizes window is
                // closed. Their screen rect is also stored as rectDrawRoomZoomPanel, computed
                // earlier.
                if (links.guiManager.onDrawRoom
                    && !links.guiManager.onAddDoor
                    && !links.guiManager.onAddWindow
                    && !links.guiManager.onShowItemSizesWindow)
                {
                    // RepeatButton returns true on every GUI call while it is held, so zooming
                    // goes on with a fixed step of +1 (out) or -1 (in) per call.
                    if (GUI.RepeatButton(zoomOutCameraButton_rect, string.Empty, styles.cameraControlZoomOut))
                    {
                        links.cameraManager.ZoomCamera(1f, links.cameraManager.camera_in);
                    }
                    if (GUI.RepeatButton(zoomInCameraButton_rect, string.Empty, styles.cameraControlZoomIn))
                    {
                        links.cameraManager.ZoomCamera(-1f, links.cameraManager.camera_in);
                    }
                }

                // Reset restores the room, then flags the room-size and wall-size text fields to
                // be refilled from the restored values.
                if (GUI.Button(resetButton_rect, Translator.GetString("Сбросить"), styles.standartBlueButton_02)) // новая кнопка «сбросить»
                {
                    links.roomCreator.ResetRoom();
                    ResetTextfields_roomSizes();
                    ResetTextfields_wallSizes();
                }

                // If no room was created, drawing mode is switched off and standartRooms[9] is
                // built, so this button never closes the window with no room.
                if (GUI.Button(saveAndCloseButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
                {
                    if (!links.roomCreator.roomCreated)
                    {
                        links.guiManager.onDrawRoom = false;
                        links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
                    }

                    links.guiManager.OpenCloseRoomSizesWindow(false);
                }
            }
        // This closes the group opened for roomSizesWindow_rect; all rects above are relative to
        // it.
        GUI.EndGroup();

        // Sizes are drawn outside the group, in screen coordinates, and not while a window or door
        // is being placed.
        if (!links.guiManager.onAddWindow && !links.guiManager.onAddDoor)
        {
            links.guiManager.ShowSizes();
        }

        // The main window's GUI state is restored before the overlays so the item sizes window and
        // dialogs can take input.
        links.guiManager.EnableGUI(selectedItemSize_guiState);


        if (links.guiManager.onShowItemSizesWindow)
        {
            ShowItemSizesWindow();
        }


        // Each warning flag is checked on its own, so if several are set in one call their dialogs
        // are drawn in the order listed.
        if (links.guiManager.onShowBadSizeWindowWarningWindow_window
            || links.guiManager.onShowExistsOneWindowWarningWindow_window
            || links.guiManager.onShowExistsOneDoorWarningWindow_window
            || links.guiManager.onShowBadSizeDoorWarningWindow_door
            || links.guiManager.onShowExistsOneWindowWarningWindow_door
            || links.guiManager.onShowExistsOneDoorWarningWindow_door
            || links.guiManager.onShowRoomSelfIntersectWarningWindow
            || links.guiManager.onShowRoomSelfIntersectWarningWindow)
        {
            #region Окно «неправильные размеры окна»
            if (links.guiManager.onShowBadSizeWindowWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeWindowWarning_window);
            }
            #endregion

            #region Окно «существует лишь одно окно»
            if (links.guiManager.onShowExistsOneWindowWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_window);
            }
            #endregion

            #region Окно «существует лишь одна дверь»
            if (links.guiManager.onShowExistsOneDoorWarningWindow_window)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_window);
            }
            #endregion

            #region Окно «неправильные размеры двери»
            if (links.guiManager.onShowBadSizeDoorWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeDoorWarning_door);
            }
            #endregion

            #region Окно «существует лишь одно окно» — второе
            if (links.guiManager.onShowExistsOneWindowWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_door);
            }
            #endregion

            #region Окно «существует лишь одна дверь» — второе
            if (links.guiManager.onShowExistsOneDoorWarningWindow_door)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_door);
            }
            #endregion

            #region Окно «Неправильная планировка»
            if (links.guiManager.onShowRoomSelfIntersectWarningWindow)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);
            }
            #endregion
        }
    }

    /// <summary>
    /// Draws one labelled size editor inside _rectBlock: a header label, a left arrow, the value
    /// field, a right arrow and a unit label. The typed text is committed to roomSizes[_index] only
    /// when editing is taken as finished, and only if Tools.Apr with tolerance 0.5 returns false
    /// for the converted text value against the stored value.
    /// </summary>
    void ShowRoomSizesBlock(
        Rect _rectBlock,
        string _text,
        int _index)
    {
        GUI.BeginGroup(_rectBlock, string.Empty);
        Rect roomSizesWindow_header_label_rect = new Rect(
            0,
            5,
            120,
            25);
        // Default field and arrow height is 33 px and arrow width is 14 px. The terminal version
        // doubles the arrows to 28 × 66 px so they are easier to touch.
        float roomSizesWindow_field_height = 33;
        float roomSizesWindow_arrow_height = 33;
        float roomSizesWindow_arrow_width = 14;
        if (links.settingsManager.isQuavirixTerminalVersion)
        {
            roomSizesWindow_field_height *= 1f;
            roomSizesWindow_arrow_height *= 2f;
            roomSizesWindow_arrow_width *= 2f;
        }
        // The arrows start right under the 25 px header label, at local y 30.
        Rect roomSizesWindow_leftArrow_rect = new Rect(
            roomSizesWindow_header_label_rect.xMin,
            roomSizesWindow_header_label_rect.yMax,
            roomSizesWindow_arrow_width,
            roomSizesWindow_arrow_height);
        // The 130 px field is centred vertically on the arrow. With the default sizes both are 33
        // px, so the field's y is also 30. On the terminal it is 30 + 33 − 16.5 = 46.5.
        Rect roomSizesWindow_field_rect = new Rect(
            roomSizesWindow_leftArrow_rect.xMax,
            roomSizesWindow_leftArrow_rect.yMin + roomSizesWindow_leftArrow_rect.height / 2 - roomSizesWindow_field_height / 2,
            130,
            roomSizesWindow_field_height);
        Rect roomSizesWindow_rightArrow_rect = new Rect(
            roomSizesWindow_field_rect.xMax,
            roomSizesWindow_leftArrow_rect.yMin,
            roomSizesWindow_arrow_width,
            roomSizesWindow_arrow_height);
        // The unit label starts 5 px right of the right arrow, at x 14 + 130 + 14 + 5 = 163 with
        // the default sizes, and 6 px lower so it lines up with the field text.
        Rect roomSizesWindow_fieldUnits_dimension_rect = new Rect(
            roomSizesWindow_rightArrow_rect.xMax + 5,
            roomSizesWindow_leftArrow_rect.yMin + 6,
            25,
            roomSizesWindow_field_height);


        // The field's screen rect is the sum of three origins: the window, the block and the
        // field. For example, a window at (100, 20), a ceiling block at (50, 65) and a field at
        // (14, 30) give (164, 115). It is stored per index so code outside this method can read
        // it.
        links.guiManager.rectsRoomSizesFields[_index] = new Rect(
            roomSizesWindow_rect.xMin + _rectBlock.xMin + roomSizesWindow_field_rect.xMin,
            roomSizesWindow_rect.yMin + _rectBlock.yMin + roomSizesWindow_field_rect.yMin,
            roomSizesWindow_field_rect.width,
            roomSizesWindow_field_rect.height);



        GUI.Label(roomSizesWindow_header_label_rect, _text, styles.label_01);
        bool forced_next_step = false;
        string textfieldvalue_roomsizes_dimension_string = string.Empty;
        // The text is refilled from the stored size when needReset is set, and on every call on
        // the terminal version, where the text is never typed directly. The flag is cleared after
        // the refill.
        if (links.settingsManager.isQuavirixTerminalVersion || textfieldvalue_roomsizes_needReset[_index])
        {
            // считываем размер, переводим в дюймы, конвертируем в строку и помещаем в текстовое поле
            float textfieldvalue_roomsizes_dimension_in_float = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(links.guiManager.roomSizes[_index]), Units.inch);
            textfieldvalue_roomsizes_dimension_string = UnitsManager.GetStringFromFloat(textfieldvalue_roomsizes_dimension_in_float, 0, 2, 32);
            textfieldvalue_roomsizes[_index] = textfieldvalue_roomsizes_dimension_string;
            textfieldvalue_roomsizes_needReset[_index] = false;
        }

        if (links.settingsManager.isQuavirixTerminalVersion)
        {
            bool KeyboardIsOpen = false;
            // On the terminal the field is drawn as a button styled like a text field. Pressing it
            // opens the on-screen keyboard under the key "roomSize_" plus the index, and records
            // the field's screen rect as the keyboard's parent rect.
            if (GUI.Button(roomSizesWindow_field_rect, textfieldvalue_roomsizes[_index], styles.textField)) // если нажать на кнопку, откроется экранная клавиатура
            {
                Rect virtualKeyboard_textFieldRect = GetWorldRect(new Rect[] { roomSizesWindow_rect, _rectBlock }, roomSizesWindow_field_rect);
                virtualKeyboard_parentRect = virtualKeyboard_textFieldRect;
                links.guiManagerGeneral.OpenTouchScreenKeyboard("roomSize_" + _index, textfieldvalue_roomsizes[_index], UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "размер");
            }
            // CheckTouchScreenKeyboard writes into textfieldvalue_roomsizes[_index] through ref.
            // Whenever it returns true, a commit is attempted on this call.
            KeyboardIsOpen = links.guiManagerGeneral.CheckTouchScreenKeyboard("roomSize_" + _index, ref textfieldvalue_roomsizes[_index], false);
            if (KeyboardIsOpen)
            {
                forced_next_step = true;
            }
        }
        else
        {
            // On desktop the text field edits the string directly, and nothing is committed while
            // typing. A commit is attempted only on a MouseDown outside the field's screen rect,
            // using the event type and mouse position stored in class fields.
            textfieldvalue_roomsizes[_index] = GUI.TextField(roomSizesWindow_field_rect, textfieldvalue_roomsizes[_index], styles.textField);
            Rect world_roomSizesWindow_field_rect = GetWorldRect(new Rect[] { roomSizesWindow_rect, _rectBlock }, roomSizesWindow_field_rect);
            if (eventType == EventType.MouseDown && !world_roomSizesWindow_field_rect.Contains(eventMousePosition))
            {
                forced_next_step = true;
            }
        }

        // The text is parsed and converted back with GetLength_from_inch to Units.cm, then
        // compared with the stored value through Tools.Apr at 0.5. The converted value is computed
        // twice, once for the check and once for storing.
        if (forced_next_step
            && !Tools.Apr(
                UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_roomsizes[_index]), Units.cm),
                Tools.TrimStringToFloat_float(links.guiManager.roomSizes[_index]),
                0.5f))
        {
            // The new value is stored as a string using measurementSystemFormatToString, and
            // ApplyRoomSizes pushes it to the room. The wall size selection is cleared, and
            // needReset makes the next call reformat the text from the stored value.
            links.guiManager.roomSizes[_index] = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_roomsizes[_index]), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
            links.guiManager.ApplyRoomSizes(_index);
            links.roomCreator.SelectWallSize(null);
            textfieldvalue_roomsizes_needReset[_index] = true;
        }



        // Arrows are RepeatButtons, so IncreaseRoomSize runs with −1 or +1 on every GUI call while
        // an arrow is held.
        if (GUI.RepeatButton(roomSizesWindow_leftArrow_rect, string.Empty, styles.textFieldArrowLeft_01))
        {
            links.guiManager.IncreaseRoomSize(_index, -1);
        }

        if (GUI.RepeatButton(roomSizesWindow_rightArrow_rect, string.Empty, styles.textFieldArrowRight_01))
        {
            links.guiManager.IncreaseRoomSize(_index, 1);
        }

        // The unit label uses the same ChangeUnitsBetween(Units.cm, Units.inch) call that is
        // passed to the terminal keyboard.
        GUI.Label(roomSizesWindow_fieldUnits_dimension_rect, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), styles.label_01);

        GUI.EndGroup();
    }


    /// <summary>
    /// Draws the room items window: a hint, a list of item blocks scrolled by the up and down arrow
    /// buttons, the plan image on the right, and the "Delete all" and Save and close buttons. It
    /// also drives the icon that follows a selected item that is not aligned to a wall.
    /// </summary>
    void ShowRoomItemsWindow()
    {
        // The screen fade is skipped while the wait window or the item sizes window is shown.
        bool waitWindow_01_opened = links.guiManager.onShowWaitWindow || links.guiManager.onShowItemSizesWindow;

        if (!waitWindow_01_opened)
        {
            links.guiManager.FadeGUI();
        }

        // The window goes inert while the item sizes window is open; its state is restored near
        // the end, before that overlay is drawn.
        GUIState roomItems_guiState = links.guiManager.DisableGUI(links.guiManager.onShowItemSizesWindow);

        // The window is the screen less 350 px in width, centred, then moved left if needed so its
        // right edge stays 40 px clear of the right panel. For example, on a 1920 px screen it is
        // 1570 px wide at x 175 to 1745; with a 300 px panel the limit is 1580, so xMin becomes
        // 1920 − 300 − 1570 − 40 = 10.
        float roomItemsWindow_mainRect_width = Screen.width - 350;
        float roomItemsWindow_mainRect_height = Screen.height - 40;
        // окно со всеми параметрами сантехники
        roomItemsWindow_rect = new Rect(
        Screen.width / 2f - roomItemsWindow_mainRect_width / 2,
        Screen.height / 2f - roomItemsWindow_mainRect_height / 2,
        roomItemsWindow_mainRect_width,
        roomItemsWindow_mainRect_height);
        if (roomItemsWindow_rect.xMax > Screen.width - rightPanel_width - 40)
        {
            roomItemsWindow_rect.xMin = Screen.width - rightPanel_width - roomItemsWindow_mainRect_width - 40;
            roomItemsWindow_rect.xMax = roomItemsWindow_rect.xMin + roomItemsWindow_mainRect_width;
        }
        // The final window rect is published to guiManager after the right-panel adjustment.
        links.guiManager.roomItemsWindow_rect = roomItemsWindow_rect;



        // открываем окно сантехники
        GUI.BeginGroup(roomItemsWindow_rect, string.Empty, styles.window);

        // Each item block is 160 px tall, blocks are 5 px apart, and the list is 450 px wide.
        float itemBlockReal_height = 160f;
        float itemGroup_width = 450;
        float itemOffset = 5;


        // «Перетащите сантехнику на планировку»
        Rect dragItem_text_rect = new Rect(
        50,
        20,
        330,
        briefs_height);


        // The up arrow button's height scales with guiManager.ratio; the down arrow button copies
        // its size, 5 px gaps aside.
        float doNotAllowOpenPopupMenu_button_height = 80 * links.guiManager.ratio;
        Rect doNotAllowOpenPopupMenu_button_rect = new Rect(
            50,
            dragItem_text_rect.yMax + 10,
            450,
            doNotAllowOpenPopupMenu_button_height);

        // «Удалить всё»
        Rect resetRoomAreaItems_button_rect = new Rect(
            roomItemsWindow_rect.width - mainButton_width * 2 - 10,
            roomItemsWindow_rect.height - mainButton_height - 5,
            mainButton_width,
            mainButton_height);
        // «Сохранить и закрыть»
        Rect saveAndClose_roomItems_button_rect = new Rect(
            resetRoomAreaItems_button_rect.xMax + 5,
            resetRoomAreaItems_button_rect.yMin,
            mainButton_width,
            mainButton_height);

        // кнопка «scroll вниз»
        Rect scroll_down_button_rect = new Rect(
            doNotAllowOpenPopupMenu_button_rect.xMin,
            saveAndClose_roomItems_button_rect.yMin - doNotAllowOpenPopupMenu_button_height - links.guiManagerGeneral.standartOffset_02,
            doNotAllowOpenPopupMenu_button_rect.width,
            doNotAllowOpenPopupMenu_button_rect.height);

        // The list viewport lies between the up and down arrow buttons, inset 5 px from each.
        Rect itemsGroup_rect = new Rect(
            50,
            doNotAllowOpenPopupMenu_button_rect.yMax + itemOffset,
            itemGroup_width,
            scroll_down_button_rect.yMin - doNotAllowOpenPopupMenu_button_rect.yMax - (itemOffset * 2));

        // Items are counted only if they pass all three filters: not disabled, not disabled for
        // web in Online mode, and not disabled for WebGL when running WebGL without
        // AllowFullFurniture.
        float itemsInList = 0;
        int itemsInList_count = 0;
        foreach (RoomItem _roomItem in links.roomCreator.roomItems)
        {
            if (_roomItem.roomItemDisabled) { continue; }
            if (links.guiManager.guiMode == GUIMode.Online && _roomItem.roomItemDisabledInWeb) { continue; }
            if (!links.settingsManager.AllowFullFurniture && links.general.isWebGL && _roomItem.roomItemDisabledInWebGL) { continue; }
            itemsInList_count++;
        }
        // Blocks are counted as rows of three, so 37 visible items give 13 rows. The scroll range
        // is 160 × 13 + 5 × 12 minus the viewport height; with a 700 px viewport that is 2140 −
        // 700 = 1440 px.
        itemsInList = Mathf.Ceil(itemsInList_count / 3f);
        float roomItems_group_scroll = itemBlockReal_height * itemsInList + itemOffset * (itemsInList - 1) - itemsGroup_rect.height;
        // The range is kept in roomItems_list_scrollHeight so the arrow buttons can pass it to
        // ScrollList.
        roomItems_list_scrollHeight = roomItems_group_scroll;
        // The scroll value is scaled by the range and clamped to 0..range, giving the pixel offset
        // of the list; a value of 0.5 on a 1440 px range shifts the list up by 720 px. When the
        // list fits, the range is not positive and the offset is 0.
        float roomItems_group_scroll_clamp = roomItems_group_scroll > 0 ? Mathf.Clamp(roomItems_group_scroll * links.guiManager.roomItems_list_scrollValue, 0, roomItems_group_scroll) : 0;

        // Six background rects are stacked at a 165 px pitch, starting at minus the scroll offset
        // so they move with the list.
        Rect itemBlockReal_1_rect = new Rect(
            0,
            0f - roomItems_group_scroll_clamp,
            itemGroup_width,
            itemBlockReal_height);
        Rect itemBlockReal_2_rect = new Rect(
            itemBlockReal_1_rect.xMin,
            itemBlockReal_1_rect.yMax + itemOffset,
            itemBlockReal_1_rect.width,
            itemBlockReal_height);
        Rect itemBlockReal_3_rect = new Rect(
            itemBlockReal_1_rect.xMin,
            itemBlockReal_2_rect.yMax + itemOffset,
            itemBlockReal_1_rect.width,
            itemBlockReal_height);
        Rect itemBlockReal_4_rect = new Rect(
            itemBlockReal_1_rect.xMin,
            itemBlockReal_3_rect.yMax + itemOffset,
            itemBlockReal_1_rect.width,
            itemBlockReal_height);
        Rect itemBlockReal_5_rect = new Rect(
            itemBlockReal_1_rect.xMin,
            itemBlockReal_4_rect.yMax + itemOffset,
            itemBlockReal_1_rect.width,
            itemBlockReal_height);
        Rect itemBlockReal_6_rect = new Rect(
            itemBlockReal_1_rect.xMin,
            itemBlockReal_5_rect.yMax + itemOffset,
            itemBlockReal_1_rect.width,
            itemBlockReal_height);


        // то, что отображает камера для планировки
        cameraArea_rect = new Rect(
            itemsGroup_rect.xMax + 20,
            doNotAllowOpenPopupMenu_button_rect.yMax,
            roomItemsWindow_rect.width - itemsGroup_rect.xMax - 40,
            scroll_down_button_rect.yMin - doNotAllowOpenPopupMenu_button_rect.yMax);


        // This is the same lazy creation as in the room sizes window, but here it uses this
        // window's camera area. It only runs when the shared roomRT is missing or no longer
        // created.
        if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated())
        {
            if (!links.guiManager.disableCreateRT && cameraArea_rect.width != 0)
            {
                links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
                links.cameraManager.UpdateCameraView(true);
                links.cameraManager.UpdateAllVisualSizes(true);
            }
        }




        // The list viewport's screen rect is published as roomItemsGroup_rect.
        links.guiManager.roomItemsGroup_rect = GetWorldRect(new Rect[] { roomItemsWindow_rect }, itemsGroup_rect);



        GUI.Box(dragItem_text_rect, Translator.GetString("Перетащите сантехнику на планировку"), styles.label_02);

        // Inside this group, coordinates are relative to the viewport, and blocks scrolled outside
        // it are clipped.
        GUI.BeginGroup(itemsGroup_rect);
        GUI.DrawTexture(itemBlockReal_1_rect, guitextures.background_03);
        GUI.DrawTexture(itemBlockReal_2_rect, guitextures.background_03);
        GUI.DrawTexture(itemBlockReal_3_rect, guitextures.background_03);
        GUI.DrawTexture(itemBlockReal_4_rect, guitextures.background_03);
        GUI.DrawTexture(itemBlockReal_5_rect, guitextures.background_03);
        GUI.DrawTexture(itemBlockReal_6_rect, guitextures.background_03);

        // The icon rect list is emptied before the blocks are drawn, so no entries from the
        // previous call remain.
        links.inputManager.itemIconRects.Clear();
        int itemIndex = 0;

        // Each call takes the running index and returns the next one, so the order of these calls
        // is the order of the list. The roomItems indices are chosen per entry and are not
        // sequential.
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Сантехнический\nкороб"), links.roomCreator.roomItems[11]);

        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Ванна"), links.roomCreator.roomItems[0]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Раковина с пьедесталом"), links.roomCreator.roomItems[14]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Унитаз"), links.roomCreator.roomItems[3]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Угловая ванна"), links.roomCreator.roomItems[6]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Ванна на ножках"), links.roomCreator.roomItems[18]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Ванна круглая"), links.roomCreator.roomItems[19]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Ванна угловая круглая с уголком"), links.roomCreator.roomItems[20]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душевая кабина"), links.roomCreator.roomItems[1]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Угловая душевая кабина"), links.roomCreator.roomItems[2]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ бокс"), links.roomCreator.roomItems[23]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ стеклянное ограждение"), links.roomCreator.roomItems[24]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ стеклянное ограждение 1"), links.roomCreator.roomItems[21]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ стеклянное ограждение 2"), links.roomCreator.roomItems[22]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ в нише"), links.roomCreator.roomItems[25]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душ поддон"), links.roomCreator.roomItems[26]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душевая кабина"), links.roomCreator.roomItems[27]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Душевая стойка"), links.roomCreator.roomItems[33]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Раковина отдельно"), links.roomCreator.roomItems[12]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Раковина со столешницей"), links.roomCreator.roomItems[13]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Раковина с тумбой\nи зеркалом"), links.roomCreator.roomItems[5]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Раковина"), links.roomCreator.roomItems[15]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Унитаз со скрытым бачком"), links.roomCreator.roomItems[4]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Унитаз в угол"), links.roomCreator.roomItems[16]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Подвесной унитаз"), links.roomCreator.roomItems[17]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Писсуар"), links.roomCreator.roomItems[35]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Полотенцесушитель"), links.roomCreator.roomItems[8]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Полотенцесушитель лесенка"), links.roomCreator.roomItems[28]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Радиатор"), links.roomCreator.roomItems[32]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Бойлер"), links.roomCreator.roomItems[36]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Стиральная машина"), links.roomCreator.roomItems[7]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Шкаф"), links.roomCreator.roomItems[29]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Пенал"), links.roomCreator.roomItems[30]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Тумба"), links.roomCreator.roomItems[34]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Шкаф навесной"), links.roomCreator.roomItems[31]);
        itemIndex = ShowRoomItemBlock(itemIndex, roomItems_group_scroll_clamp, itemBlockReal_height, roomItemsWindow_rect, itemsGroup_rect, Translator.GetString("Зеркало"), links.roomCreator.roomItems[37]);
        GUI.EndGroup();

        // Save and close hides this window through guiManager; "Delete all" removes the placed
        // items with ClearItems.
        if (GUI.Button(saveAndClose_roomItems_button_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
        {
            links.guiManager.OpenCloseRoomItemsWindow(false);
        }

        if (GUI.Button(resetRoomAreaItems_button_rect, Translator.GetString("Удалить всё"), styles.standartBlueButton_02))
        {
            links.roomCreator.ClearItems();
        }


        // The down arrow scrolls with direction −1 by scrollSpeed × Time.deltaTime, so the scroll
        // speed does not depend on the frame rate. The icon rect centres a 400 × 48 icon, scaled
        // by ratio, in the button. The last argument passes the window rect as the parent for the
        // button's position.
        if (links.guiManagerGeneral.ShowButton_InputMouse(
            scroll_down_button_rect,
            guitextures.scrollArrow_down, string.Empty, styles.scrollArrow,
            string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(scroll_down_button_rect.width / 2 - ((400 * links.guiManager.ratio) / 2), scroll_down_button_rect.height / 2 - ((48 * links.guiManager.ratio) / 2), 400 * links.guiManager.ratio, 48 * links.guiManager.ratio),
            default(Rect),
            true,
            new Rect[] { roomItemsWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, roomItems_list_scrollHeight);
        }

        // The up arrow reuses the down button's icon rect, which fits because the two buttons are
        // the same size, and scrolls with direction +1.
        if (links.guiManagerGeneral.ShowButton_InputMouse(
            doNotAllowOpenPopupMenu_button_rect,
            guitextures.scrollArrow_up, string.Empty, styles.scrollArrow,
            string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(scroll_down_button_rect.width / 2 - ((400 * links.guiManager.ratio) / 2), scroll_down_button_rect.height / 2 - ((48 * links.guiManager.ratio) / 2), 400 * links.guiManager.ratio, 48 * links.guiManager.ratio),
            default(Rect),
            true,
            new Rect[] { roomItemsWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, roomItems_list_scrollHeight);
        }


        // The plan image is drawn last inside the window group, over the area right of the list.
        if (links.guiManager.roomRT)
        {
            GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
        }
        // This closes the window group opened for roomItemsWindow_rect.
        GUI.EndGroup();

        // When the selected item has no alignWall_01, the icon of its RoomItem entry is given to
        // guiManager as the moved icon, and MoveItemIcon is called in screen coordinates outside
        // the group.
        if (links.roomCreator.selectedItem
            && links.roomCreator.selectedItem.alignWall_01 == null)
        {
            links.guiManager.movedItemIcon = links.roomCreator.roomItems[links.roomCreator.roomItems.IndexOf(links.roomCreator.selectedItem.roomItem_01)].guiIcon_01;
            links.guiManager.MoveItemIcon();
        }


        // The window's GUI state is restored before the item sizes overlay so the overlay can take
        // input.
        links.guiManager.EnableGUI(roomItems_guiState);


        if (links.guiManager.onShowItemSizesWindow)
        {
            ShowItemSizesWindow();
        }
    }
}
