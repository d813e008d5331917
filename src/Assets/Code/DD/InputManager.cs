/*
 * Turns touch events, mouse buttons and keys into per-frame press flags, then into edits of the
 * room, items, tiles, dialogs and crop frame. TouchScript callbacks keep the touches list and set
 * the left and right down, stay and up flags. CheckCursourState adds the mouse right button,
 * pointer position, viewport ray and overlay flags. InputMouse runs CheckCursourState, then
 * InputMouse_All for dialog bookkeeping, then the handler for the current state and the crop
 * handler. InputKeyboard routes Escape, Enter, Delete, Backspace and typed characters to the open
 * keyboard or size field, and Update clears the one-frame flags and stale touches.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using TouchScript;
using TouchScript.Events;
using UnityEngine;

/// <summary>
/// The public fields are the input state other components read; most carry HideInInspector, so only
/// links, a few thresholds and a few flags show in the Inspector.
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Hub of references: every call into the GUI managers, room creator, layouter, camera manager,
    /// parser and collection editor goes through it, so it must be assigned before Update or
    /// InputMouse run, as both read it at once.
    /// </summary>
    public Links links;

    /// <summary>
    /// Screen-space pointer position with the origin at the bottom left, rewritten by
    /// CheckCursourState: the first entry of touches while any touch is held, otherwise
    /// Input.mousePosition.
    /// </summary>
    [HideInInspector]
    public Vector2 mousePosition;
    /// <summary>
    /// The same point with y flipped to Screen.height minus y, so it matches GUI rects with the
    /// origin at the top left; a y of 100 on a 1080-pixel screen becomes 980. Every rect hit test
    /// in this class uses this value.
    /// </summary>
    [HideInInspector]
    public Vector2 mousePositionInGUI;
    /// <summary>
    /// Values from the previous CheckCursourState call; the delta fields below are the current
    /// values minus these, taken before these are overwritten.
    /// </summary>
    [HideInInspector]
    public Vector2 lastMousePosition;
    [HideInInspector]
    public Vector2 lastMousePositionInGUI;
    [HideInInspector]
    public Vector2 deltaMousePosition;
    [HideInInspector]
    public Vector2 deltaMousePositionInGUI;
    /// <summary>
    /// True only when the pointer maps strictly inside 0..1 on both viewport axes of the active
    /// camera; a point exactly on an edge counts as outside. It also decides whether rayMouse is a
    /// real ray.
    /// </summary>
    public bool isMouseOverViewport;
    /// <summary>
    /// Set only in Tablet and Mobile modes, when the pointer is over the palette or the logo rect;
    /// on PC it stays false.
    /// </summary>
    [HideInInspector]
    public bool isMouseOverPalette;
    /// <summary>
    /// Ray from the active camera through the pointer, or a ray with zero origin and zero direction
    /// when the pointer is off the viewport or the camera rect is 0.01 wide or less.
    /// </summary>
    [HideInInspector]
    public Ray rayMouse = new Ray();
    /// <summary>
    /// Shared hit result: CheckCursourState resets it each call, every Physics.Raycast in the
    /// handlers overwrites it, and OpenContextMenu reads whatever the raycast just before its call
    /// stored here, so no other raycast may sit between that check and the call.
    /// </summary>
    [HideInInspector]
    public RaycastHit hitMouse = new RaycastHit();
    /// <summary>
    /// Time and GUI position of the last press, stored by InputMouse_All; the long-press checks
    /// compare against them (more than 1 second for the brand and collection actions, under 15
    /// pixels of travel for those and for the tile context menu).
    /// </summary>
    [HideInInspector]
    public float leftDown_lastTime;
    [HideInInspector]
    public Vector2 leftDown_startPosition;
    [HideInInspector]
    public List<UnityEngine.Touch> standartTouches = new List<UnityEngine.Touch>();
    /// <summary>
    /// Real time of the last keyboard or touch activity, stamped by SetLastTouchTime.
    /// </summary>
    [HideInInspector]
    public float lastTouchTime;
    /// <summary>
    /// Pan start point, recorded on a press over the viewport outside the camera move panel; on
    /// Tablet and Mobile a release within 20 pixels of it on both axes counts as a tap that selects
    /// a wall or floor, and all three pan fields return to zero after every release there.
    /// </summary>
    [HideInInspector]
    public Vector2 startPanRotateMP = Vector3.zero;
    [HideInInspector]
    public Vector2 lastPanRotateMP;
    [HideInInspector]
    public Vector2 diffPanRotateMP;
    [HideInInspector]
    public Vector2 startPanMoveMP;
    /// <summary>
    /// Pointer position at the moment a tile was picked up in the panorama view.
    /// </summary>
    [HideInInspector]
    public Vector2 startMoveTile;
    public float touchMoveMinLimit;
    public float alignRayDistance;
    /// <summary>
    /// World point hit when a room point was pressed or created; its y is reused for every later
    /// drag position, so dragged points stay at the height where the drag began.
    /// </summary>
    [HideInInspector]
    public Vector3 startMovePoint = Vector3.zero;
    /// <summary>
    /// Set to the selected horizontal border tile just before Delete opens the border walls window,
    /// so that window has a tile to act on.
    /// </summary>
    [HideInInspector]
    public Tile hitTile_global;
    [HideInInspector]
    public Vector3 hitPoint_global;
    [HideInInspector]
    public TileInCollection movedTic_global;
    /// <summary>
    /// Screen rects of the item icons; a press inside roomItemsGroup_rect creates the item of every
    /// icon whose rect contains the pointer.
    /// </summary>
    public List<RoomItemIcon> itemIconRects = new List<RoomItemIcon>();
    [HideInInspector]
    public TileInCollection hitTic_global;
    /// <summary>
    /// GUI position where a palette cell was pressed; on Tablet and Mobile, moving more than 30
    /// pixels from it cancels the pin timer.
    /// </summary>
    [HideInInspector]
    public Vector2 startPinMP;
    /// <summary>
    /// leftDown and leftUp mark the frame of a press or release and are cleared by Update; leftStay
    /// stays true while the press is held. The left flags are set only by the touch callbacks; the
    /// right flags come from a second touch or from the mouse right button in CheckCursourState.
    /// </summary>
    [HideInInspector]
    public bool leftDown;
    [HideInInspector]
    public bool leftStay;
    [HideInInspector]
    public bool leftUp;
    /// <summary>
    /// rightDown, rightStay and rightUp follow the same one-frame and held pattern as the left
    /// flags.
    /// </summary>
    [HideInInspector]
    public bool rightDown;
    [HideInInspector]
    public bool rightStay;
    [HideInInspector]
    public bool rightUp;
    /// <summary>
    /// Each leftDown_* flag records whether the last press began over that window, list or
    /// combobox; InputMouse_All sets them on press and clears them all on release, and the release
    /// logic uses them so a press that starts inside a popup does not close it.
    /// </summary>
    [HideInInspector]
    public bool leftDown_joystick;
    [HideInInspector]
    public bool leftDown_fileBrowser_filesList;
    [HideInInspector]
    public bool leftDown_fileBrowser_directoriesList;
    [HideInInspector]
    public bool leftDown_budget_table;
    [HideInInspector]
    public bool leftDown_editCollection_table;
    [HideInInspector]
    public bool leftDown_editCollection_brandsComboboxList;
    [HideInInspector]
    public bool leftDown_editCollection_collectionsComboboxList;
    [HideInInspector]
    public bool leftDown_editCollection_unitsCombobox;
    [HideInInspector]
    public bool leftDown_editCollection_typesCombobox;
    [HideInInspector]
    public bool leftDown_budget_unitsCombobox;
    [HideInInspector]
    public bool leftDown_save_list;
    [HideInInspector]
    public bool leftDown_load_list;
    [HideInInspector]
    public bool leftDown_palette_tics;
    [HideInInspector]
    public bool leftDown_changeCollectionWindowCollectionsList;
    [HideInInspector]
    public bool leftDown_changeBrandWindowBrandsList;
    [HideInInspector]
    public bool leftDown_validateImagesWindow;
    [HideInInspector]
    public bool leftDown_zipsBrowserList;
    [HideInInspector]
    public bool leftDown_applicationMenuWindow;
    [HideInInspector]
    public bool leftDown_actionsForBrandWindow;
    [HideInInspector]
    public bool leftDown_actionsForCollectionWindow;
    [HideInInspector]
    public bool leftDown_applicationPasswordWindow;
    [HideInInspector]
    public bool leftDown_updateWindow;
    /// <summary>
    /// Brand or collection row under the last press, found by scanning the brand lists; the
    /// long-press handler opens an actions window for it and then clears it, so one press opens
    /// that window once.
    /// </summary>
    [HideInInspector]
    public Brand leftDown_brandInChangeCollectionWindow;
    [HideInInspector]
    public Collection leftDown_collectionInChangeCollectionWindow;
    /// <summary>
    /// Edge of the crop frame grabbed on press: 0 left, 1 top, 2 right, 3 bottom, 4 elsewhere in
    /// the image, -1 nothing; only 0 to 3 change the limits while dragging.
    /// </summary>
    int leftDown_cropSide = -1;

    /// <summary>
    /// Source of the touch events; when it is left unassigned no callbacks are subscribed.
    /// </summary>
    public TouchScript.TouchManager tmanager;

    /// <summary>
    /// Held touches in the order they began; index 0 drives mousePosition and the left flags, index
    /// 1 the right flags, and the pinch zoom reads the first two.
    /// </summary>
    [HideInInspector]
    public List<MyTouch> touches = new List<MyTouch>();
    /// <summary>
    /// Set when a pinch actually zoomed the camera; while true, the long-press and right-release
    /// context menus stay closed. It is reset at the start of every held two-finger frame and set
    /// again only if that frame zoomed, and also cleared on a right press, on right release in
    /// Tablet and Mobile, and by Update when the right flag is not held in those modes.
    /// </summary>
    private bool zoomed;

    /// <summary>
    /// lastPrintTime_02 paces the stale-touch check in Update to once per second of real time.
    /// </summary>
    float lastPrintTime_01, lastPrintTime_02;
    /// <summary>
    /// pickTicStartTime is when a palette cell was pressed, with 0 meaning no pin pending;
    /// contextMenuStartTime is when a viewport press began, with -1 meaning no long press is being
    /// timed.
    /// </summary>
    [HideInInspector]
    public float pickTicStartTime, contextMenuStartTime;
    /// <summary>
    /// Set when the long-press timer fires, whether or not a menu opened, so the release ending
    /// that same press does not close the menu again; cleared on every release.
    /// </summary>
    bool onStartContextMenu;
    /// <summary>
    /// Each *_lastLeftDown flag stores whether that popup was open at the last press. A release
    /// outside closes a popup only if it was already open at press time, so the click that opened
    /// it cannot also close it.
    /// </summary>
    bool editCollection_brandsCombobox_opened_lastLeftDown;
    bool editCollection_collectionsCombobox_opened_lastLeftDown;
    bool editCollection_unitsCombobox_opened_lastLeftDown;
    bool editCollection_typeCombobox_opened_lastLeftDown;
    bool budget_unitsCombobox_opened_lastLeftDown;
    bool changeCollectionWindow_lastLeftDown;
    bool changeBrandWindow_lastLeftDown;
    bool applicationMenuWindow_lastLeftDown;
    bool actionsForBrandWindow_lastLeftDown;
    bool actionsForCollectionWindow_lastLeftDown;
    bool applicationPasswordWindow_lastLeftDown;
    bool updateWindow_lastLeftDown;
    bool virtualKeyboard_lastLeftDown;
    /// <summary>
    /// Whether the context menu was open at the last press; such a press does not pick up tiles,
    /// apply a moved tic or select a wall on tap, so dismissing the menu does not also edit the
    /// layout.
    /// </summary>
    [HideInInspector]
    public bool contextMenuOpenedWhenLeftDown;

    /// <summary>
    /// Recomputed at the start of each InputMouse by CheckCursourState; the room, item and panorama
    /// handlers return early or skip work when any of them is set.
    /// </summary>
    bool anyDialogWindowOpened, isMouseOverLearntip;
    public bool isMouseOverRightPanelOrJoystick, isMouseOverRoomSize;
    /// <summary>
    /// Makes CheckCursourState read the mouse right button as it does in PC and Online modes.
    /// </summary>
    public bool isWindowsTablet;

    /// <summary>
    /// A delete-button press is remembered here, and the item is deleted only if the release also
    /// lands on that item's own delete button.
    /// </summary>
    bool itemDeleteButtonPressed;
    Item itemForDelete;

    /// <summary>
    /// Pointer position inside the camera rect and the rect itself, as computed by the last
    /// CheckCursourState.
    /// </summary>
    public Vector2 positionInCameraRect;
    public Rect rectCamera;


    /// <summary>
    /// Subscribes the three touch callbacks when a touch manager is assigned.
    /// </summary>
    void OnEnable()
    {

        if (tmanager != null)
        {
            tmanager.TouchesBegan += onTouchesBegan;
            tmanager.TouchesMoved += onTouchesMoved;
            tmanager.TouchesEnded += onTouchesEnded;
        }
    }

    /// <summary>
    /// Runs once per frame: clears the one-frame down and up flags, recovers from touches whose end
    /// events never arrived, and drops held flags when no touch remains. While webPlayerDisabled is
    /// set nothing here runs, so the flags keep their last values.
    /// </summary>
    void Update()
    {
        if (links.general.webPlayerDisabled) { return; }
        leftDown = false;
        rightDown = false;
        leftUp = false;
        rightUp = false;


        // Checked at most once per second of real time; a touch list that still has entries while
        // the manager counts zero touch points is treated as stale and cleared along with every
        // flag.
        if (Time.realtimeSinceStartup - lastPrintTime_02 > 1)
        {
            if (touches.Count > 0 && tmanager.TouchPointsCount == 0)
            {
                touches.Clear();
                leftDown = false;
                leftStay = false;
                leftUp = false;
                rightDown = false;
                rightStay = false;
                rightUp = false;
            }

            lastPrintTime_02 = Time.realtimeSinceStartup;
        }

        // With no touches the held flags are cleared; the mouse right-button path recomputes its
        // own flags on the next CheckCursourState call.
        if (touches.Count == 0)
        {
            leftDown = false;
            leftStay = false;
            rightDown = false;
            rightStay = false;
        }

        // In Tablet and Mobile modes, zoomed survives only while a two-finger gesture holds the
        // right flag.
        if (!rightStay)
        {
            if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                zoomed = false;
            }
        }
    }

    /// <summary>
    /// Adds each new touch point, skipping any native Id already in the list, then marks a left
    /// press even when the new point is a second finger. Outside Tablet mode two or more touches
    /// also count as a right press: a first finger gives touches [A] and leftDown, and a second
    /// finger in Mobile mode gives [A, B] with both leftDown and rightDown set.
    /// </summary>
    void onTouchesBegan(System.Object sender, TouchEventArgs touchEventArgs)
    {
        for (int t = 0; t < touchEventArgs.TouchPoints.Count; t++)
        {
            var currTouch = touchEventArgs.TouchPoints[t];
            // The new entry gets the current list count and the native Id; all later lookups match
            // on nativeID only.
            MyTouch myTouch = new MyTouch(currTouch.Position, 0, touches.Count, currTouch.Id);
            bool touchAlreadyExists = false;

            for (int i = 0; i < touches.Count; i++)
            {
                if (touches[i].nativeID == currTouch.Id)
                {
                    touchAlreadyExists = true;
                }
            }

            if (!touchAlreadyExists)
            {
                touches.Add(myTouch);
            }
        }

        leftDown = true;
        leftStay = true;

        if (links.guiManager.guiMode != GUIMode.Tablet)
        {
            if (touches.Count > 1)
            {
                rightDown = true;
                rightStay = true;
            }
        }
    }

    /// <summary>
    /// Copies the new position and the per-event delta into each matching entry and marks it with
    /// state 1, which the pinch zoom requires before it measures anything.
    /// </summary>
    void onTouchesMoved(System.Object sender, TouchEventArgs touchEventArgs)
    {
        for (int i = 0; i < touchEventArgs.TouchPoints.Count; i++)
        {
            var currTouch = touchEventArgs.TouchPoints[i];

            for (int j = 0; j < touches.Count; j++)
            {
                if (touches[j].nativeID == currTouch.Id)
                {
                    touches[j].touchDeltaPosition = currTouch.Position - currTouch.PreviousPosition;
                    touches[j].position = currTouch.Position;
                    touches[j].state = 1;
                }
            }
        }
    }

    /// <summary>
    /// Removes every entry whose native Id ended and records the index each had at the moment of
    /// removal, then turns index 0 into a left release and index 1 into a right release.
    /// </summary>
    void onTouchesEnded(System.Object sender, TouchEventArgs touchEventArgs)
    {
        List<int> removingIndexes = new List<int>();

        for (int i = 0; i < touchEventArgs.TouchPoints.Count; i++)
        {
            var currTouch = touchEventArgs.TouchPoints[i];

            for (int j = 0; j < touches.Count; j++)
            {
                if (touches[j].nativeID == currTouch.Id)
                {
                    removingIndexes.Add(j);
                    // After RemoveAt the next entry shifts into j, so j steps back to test it too.
                    // Indexes are recorded after earlier removals in the same event: with [A, B]
                    // both ending, A is recorded as 0 and B, now at 0, also as 0, and the right
                    // flags are then cleared by the empty-list check below.
                    touches.RemoveAt(j);
                    j--;
                }
            }
        }

        for (int j = 0; j < removingIndexes.Count; j++)
        {
            int currTouchIndex = removingIndexes[j];

            if (currTouchIndex == 0)
            {
                leftUp = true;
                leftDown = false;
                leftStay = false;
            }

            // Lifting only the second of two fingers records index 1, so the right gesture ends
            // while the left press stays held.
            if (currTouchIndex == 1)
            {
                rightUp = true;
                rightDown = false;
                rightStay = false;
            }
        }

        // Same stale-touch recovery as in Update; when it fires it also clears the up flags set
        // above, so no release is reported for this event.
        if (touches.Count > 0 && tmanager.TouchPointsCount == 0)
        {
            touches.Clear();
            leftDown = false;
            leftStay = false;
            leftUp = false;
            rightDown = false;
            rightStay = false;
            rightUp = false;
        }

        // Once the list is empty the held flags drop, but leftUp and rightUp stay set so the
        // handlers still see the release.
        if (touches.Count == 0)
        {
            leftDown = false;
            leftStay = false;
            rightDown = false;
            rightStay = false;
        }
    }



    /// <summary>
    /// Handles shortcuts and typed text, reading key states from Input and the Enter and Escape
    /// flags the GUI raises; any held key counts as user activity at the end.
    /// </summary>
    public void InputKeyboard()
    {
        // Escape, real or raised by the GUI, closes all dialogs; the GUI flag is consumed so it
        // acts once.
        if (Input.GetKeyDown(KeyCode.Escape) || links.guiManager.escapePressedDown)
        {
            links.guiManager.CloseAllDialogs();
            links.guiManager.escapePressedDown = false;
        }

        // Y works as a modifier. S, O and P open the save, load and print windows only in PC mode,
        // in the MainOnline state, with an online GUI present and no online dialog open; Z and K
        // run only in the Windows editor.
        if (Input.GetKey(KeyCode.Y))
        {
            if (links.guiManager.guiMode == GUIMode.PC && links.guiManagerOnline != null && links.general.currentState == SanvizState.MainOnline && !links.guiManagerOnline.anyDialogOpened)
            {
                if (Input.GetKeyDown(KeyCode.S))
                {
                    links.guiManager.OpenCloseSaveProjectWindow(true);
                }
                if (Input.GetKeyDown(KeyCode.O))
                {
                    links.guiManager.OpenCloseLoadProjectWindow(true);
                }
                if (Input.GetKeyDown(KeyCode.P))
                {
                    links.guiManager.OpenCloseAskPrintWindow(true);
                }
            }

            if (Input.GetKeyDown(KeyCode.Z) && Application.platform == RuntimePlatform.WindowsEditor)
            {
                links.layouter.CreateLayoutForRoom_room(LayoutReason.CreateFirstLayout);
            }

            if (Input.GetKeyDown(KeyCode.K) && Application.platform == RuntimePlatform.WindowsEditor)
            {
                // K runs the crop tool again on every tile flagged needToCrop or isSpecialCrop
                // across all walls, mini walls included.
                List<Wall> allWalls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);

                for (int i = 0; i < allWalls.Count; i++)
                {
                    Wall currWall = allWalls[i];

                    for (int j = 0; j < currWall.tiles.Count; j++)
                    {
                        Tile currTile = currWall.tiles[j];

                        if (currTile.needToCrop || currTile.isSpecialCrop)
                        {
                            TileCropTools.LaunchCropTile(currTile);
                        }
                    }
                }
            }
        }

        // Enter goes to the first open target in this order: virtual keyboard, item size window
        // while placing items, then in the room-size state the selected wall size, door size,
        // window size or room size field, where a selected size is confirmed by deselecting it.
        // The GUI's Enter flag is consumed in every case.
        if (Input.GetKeyDown(KeyCode.Return) || links.guiManager.enterPressedDown)
        {
            if (links.guiManager.onShowVirtualKeyboard)
            {
                links.guiManager.SetVirtualKeyboardDone(true);
                links.guiManager.OpenCloseVirtualKeyboard(false);
            }
            else if (links.general.currentState == SanvizState.PlaceRoomItems && links.guiManager.onShowItemSizesWindow)
            {
                if (links.roomCreator.changedRoomItem != null && links.roomCreator.changedRoomItem.model != null)
                {
                    links.guiManager.ApplyItemSizes(-1);
                }
            }
            else if (links.general.currentState == SanvizState.EditRoomSizes)
            {
                if (links.roomCreator.selectedWallSize)
                {
                    links.roomCreator.SelectWallSize(null);
                }
                else if (links.roomCreator.selectedDoorSize)
                {
                    links.roomCreator.SelectDoorSize(null);
                }
                else if (links.roomCreator.selectedWindowSize)
                {
                    links.roomCreator.SelectWindowSize(null);
                }
                else if (links.guiManager.selectedRoomSize != -1)
                {
                    links.guiManager.ApplyRoomSizes(-1);
                }
            }
            links.guiManager.enterPressedDown = false;
        }
        else if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Delete erases the last character of the same targets as Enter, without the window
            // size field, and when none of them is active it removes the selected tile according
            // to its kind.
            if (links.guiManager.onShowVirtualKeyboard)
            {
                links.guiManager.RemoveLastCharFromVirtualKeyboard();
            }
            else if (links.general.currentState == SanvizState.PlaceRoomItems && links.guiManager.onShowItemSizesWindow)
            {
                if (links.roomCreator.changedRoomItem != null && links.roomCreator.changedRoomItem.model != null)
                {
                    links.guiManager.RemoveLastCharacterFromItemSize();
                }
            }
            else if (links.general.currentState == SanvizState.EditRoomSizes)
            {
                if (links.roomCreator.selectedWallSize)
                {
                    links.roomCreator.selectedWallSize.RemoveLastCharacterFromRoomSize();
                }
                else if (links.roomCreator.selectedDoorSize)
                {
                    links.roomCreator.selectedDoorSize.RemoveLastCharacterFromRoomSize();
                }
                else if (links.guiManager.selectedRoomSize != -1)
                {
                    links.guiManager.RemoveLastCharacterFromRoomSize();
                }
            }
            else if (links.layouter.selectedTile)
            {
                // One-border, over-decor and estrella tiles are deleted alone; a vertical border
                // removes its whole border row on that wall; a horizontal border is stored in
                // hitTile_global and a window opens to choose how many walls are affected.
                if (links.layouter.selectedTile.isOneBorder || links.layouter.selectedTile.isOverDecor || links.layouter.selectedTile.isEstrella)
                {
                    links.layouter.DeleteTile(links.layouter.selectedTile);
                }
                else if (links.layouter.selectedTile.tileType == TileType.VerticalBorder)
                {
                    links.layouter.RemoveBorderRow(links.layouter.selectedTile.tileWall, links.layouter.selectedTile.borderRow);
                }
                else if (links.layouter.selectedTile.tileType == TileType.HorizontalBorder)
                {
                    hitTile_global = links.layouter.selectedTile;
                    links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(true);
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Backspace))
        {
            // Backspace edits text exactly like Delete but never deletes tiles.
            if (links.guiManager.onShowVirtualKeyboard)
            {
                links.guiManager.RemoveLastCharFromVirtualKeyboard();
            }
            else if (links.general.currentState == SanvizState.PlaceRoomItems && links.guiManager.onShowItemSizesWindow)
            {
                if (links.roomCreator.changedRoomItem != null && links.roomCreator.changedRoomItem.model != null)
                {
                    links.guiManager.RemoveLastCharacterFromItemSize();
                }
            }
            else if (links.general.currentState == SanvizState.EditRoomSizes)
            {
                if (links.roomCreator.selectedWallSize)
                {
                    links.roomCreator.selectedWallSize.RemoveLastCharacterFromRoomSize();
                }
                else if (links.roomCreator.selectedDoorSize)
                {
                    links.roomCreator.selectedDoorSize.RemoveLastCharacterFromRoomSize();
                }
                else if (links.guiManager.selectedRoomSize != -1)
                {
                    links.guiManager.RemoveLastCharacterFromRoomSize();
                }
            }
        }
        else if (Input.anyKey)
        {
            // Any other key feeds typed text into the active field, checked in the same order as
            // Enter.
            if (links.guiManager.onShowVirtualKeyboard)
            {
                if (Input.inputString != string.Empty)
                {
                    // The whole inputString is passed on when its first character is a letter,
                    // digit or punctuation, so a frame with several typed characters adds all of
                    // them.
                    if (char.IsLetterOrDigit(Input.inputString[0]) || char.IsPunctuation(Input.inputString[0]))
                    {
                        links.guiManager.AddStringToVirtualKeyboard(Input.inputString);
                    }
                }
            }
            else if (links.general.currentState == SanvizState.PlaceRoomItems && links.guiManager.onShowItemSizesWindow)
            {
                // Size fields accept only an inputString equal to one single digit; a frame whose
                // inputString is "12" or "1a" is ignored as a whole.
                if (Input.inputString != string.Empty && Array.IndexOf("0,1,2,3,4,5,6,7,8,9".Split(','), Input.inputString) != -1)
                {
                    if (links.roomCreator.changedRoomItem != null && links.roomCreator.changedRoomItem.model != null)
                    {
                        links.guiManager.AddCharacterToItemSize(Input.inputString);
                    }
                }
            }
            else if (links.general.currentState == SanvizState.EditRoomSizes)
            {
                if (Input.inputString != string.Empty && Array.IndexOf("0,1,2,3,4,5,6,7,8,9".Split(','), Input.inputString) != -1)
                {
                    if (links.roomCreator.selectedWallSize)
                    {
                        links.roomCreator.selectedWallSize.AddString(Input.inputString);
                    }
                    else if (links.roomCreator.selectedDoorSize)
                    {
                        links.roomCreator.selectedDoorSize.AddString(Input.inputString);
                    }
                    else if (links.roomCreator.selectedWindowSize)
                    {
                        links.roomCreator.selectedWindowSize.AddString(Input.inputString);
                    }
                    else if (links.guiManager.selectedRoomSize != -1)
                    {
                        links.guiManager.AddCharacterToRoomSize(Input.inputString);
                    }
                }
            }
        }

        // Any held key refreshes the idle time, closes the pre-reset window and clears both reset
        // flags.
        if (Input.anyKey)
        {
            SetLastTouchTime(true);
            links.general.applicationReseted_full = false;
            links.general.applicationReseted_light = false;
        }
    }

    /// <summary>
    /// Entry point for pointer handling each frame. CheckCursourState runs first, even while the
    /// application is blocked, so position, ray and overlay flags stay current; then the shared
    /// window bookkeeping runs, then the handler for the current state, and the crop handler runs
    /// on top of any of them while its window is shown.
    /// </summary>
    public void InputMouse()
    {
        CheckCursourState();

        if (links.general.applicationBlocked)
        {
            return;
        }

        InputMouse_All();

        if (links.general.currentState == SanvizState.EditRoomSizes)
        {
            InputMouse_EditRoomSizes();
        }

        if (links.general.currentState == SanvizState.PlaceRoomItems)
        {
            InputMouse_PlaceRoomItems();
        }

        if (links.general.currentState == SanvizState.MainOnline)
        {
            InputMouse_Panoram();
        }

        if (links.guiManager.onShowCropImageWindow)
        {
            InputMouse_CropPhoto();
        }
    }

    /// <summary>
    /// Room drawing and editing: hover highlight while placing windows and doors, point creation
    /// and dragging, hollow dragging in the kitchen wall step, and the release actions that finish
    /// a window, door or closed outline.
    /// </summary>
    void InputMouse_EditRoomSizes()
    {
        // Nothing here reacts while a dialog is open, the pointer is off the viewport, or it is
        // over a learn tip or a room size field.
        if (anyDialogWindowOpened || !isMouseOverViewport || isMouseOverLearntip || isMouseOverRoomSize)
        {
            return;
        }

        if (links.guiManager.onAddWindow || links.guiManager.onAddDoor)
        {
            if (!anyDialogWindowOpened)
            {
                List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

                for (int i = 0; i < walls.Count; i++)
                {
                    Wall wall = walls[i];

                    // Walls still tinted with the selection colour go back to the room-top colour
                    // first, so at most the wall under the pointer ends up highlighted.
                    if (wall.wall_tr.GetComponent<Renderer>().material.color == links.general.selectedTileFrameColor)
                    {
                        wall.SetWallColor(links.general.wallColor_roomTop);
                    }
                }

                if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall")))
                {   
                    // Hits on a child named ExtraCollider are credited to the Wall on its parent;
                    // any other hit must carry the Wall itself, otherwise nothing is highlighted.
                    Wall hitred_wall = hitMouse.transform.name == "ExtraCollider" && hitMouse.transform.parent != null ? hitMouse.transform.parent.GetComponent<Wall>() : hitMouse.transform.GetComponent<Wall>();

                    if (hitred_wall != null)
                    {
                        hitred_wall.SetWallColor(links.general.selectedTileFrameColor);
                    }
                }
            }
        }

        if (leftDown)
        {
            // A press in drawing mode, away from the zoom panel and any size label, grabs an
            // existing point first; only when no point is hit does a ground hit create a new
            // point, and only until the room is created, after which it just clears the selection.
            if (links.guiManager.onDrawRoom && !links.guiManager.onAddWindow && !links.guiManager.onAddDoor && !links.guiManager.rectDrawRoomZoomPanel.Contains(mousePositionInGUI) && !links.guiManager.PointInSizeExists(mousePositionInGUI))
            {
                if (links.roomCreator.roomMode != RoomMode.Kitchen || links.roomCreator.kitchenCreateStep != KitchenCreateStep.TuneWalls)
                {
                    if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Point")))
                    {
                        links.roomCreator.SelectPoint(hitMouse.transform.GetComponent<Point>());

                        startMovePoint = hitMouse.point;
                    }
                    else if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
                    {
                        if (!links.roomCreator.roomCreated)
                        {
                            links.roomCreator.SelectPoint(links.roomCreator.CreatePoint(hitMouse.point, string.Empty));

                            startMovePoint = hitMouse.point;
                        }
                        else
                        {
                            links.roomCreator.SelectPoint(null);
                        }
                    }
                }
            }


            // In the kitchen wall step a press picks a hovered hollow to drag; the break leaves
            // only the inner loop, so when hollows on several walls are hovered the last such
            // wall's hollow is kept.
            if (links.roomCreator.roomMode == RoomMode.Kitchen && links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
            {
                List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

                for (int i = 0; i < walls.Count; i++)
                {
                    Wall wall = walls[i];

                    for (int j = 0; j < wall.hollows.Count; j++)
                    {
                        Hollow hollow = wall.hollows[j];

                        if (hollow.onMouseOver)
                        {
                            links.roomCreator.hollowForMove = hollow;
                            break;
                        }
                    }
                }
            }
        }



        if (leftStay)
        {
            // Dragging moves the selected point to the ground hit at the start height, and only
            // once it is more than 0.01 units from the start: a start at (1, 0, 1) and a hit at
            // (1.005, 0.3, 1) gives (1.005, 0, 1), 0.005 away, so the point stays put.
            if (links.guiManager.onDrawRoom && !links.guiManager.onAddWindow && !links.guiManager.onAddDoor && !links.guiManager.rectDrawRoomZoomPanel.Contains(mousePositionInGUI) && !links.guiManager.PointInSizeExists(mousePositionInGUI) && Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
            {
                if (links.roomCreator.movedPoint != null)
                {
                    Vector3 nextMovedPointPosition = new Vector3(hitMouse.point.x, startMovePoint.y, hitMouse.point.z);
                    float dist_0 = Vector3.Distance(startMovePoint, nextMovedPointPosition);
                    if (dist_0 > 0.01f)
                    {
                        links.roomCreator.MovePoint(links.roomCreator.movedPoint, nextMovedPointPosition, false);
                    }
                }
            }

            // Hollow dragging maps the pointer's place inside the wall's viewport rect to a
            // distance along the wall, measured from the side each orientation counts from. For
            // Up, with xMin 100, width 200 and pointer x 150, the hollow goes to 0.25 of the base
            // length; Down measures from xMax, Front from yMax, Right from yMin. The wall mesh is
            // rebuilt after each move.
            if (links.roomCreator.roomMode == RoomMode.Kitchen && links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
            {
                if (links.roomCreator.hollowForMove.wall)
                {
                    Hollow hollow = links.roomCreator.hollowForMove;
                    Wall wall = hollow.wall;

                    if (hollow.side == Side.Front)
                    {
                        hollow.SetHollowPosition((wall.wallRectInViewport.yMax - wall.mousePositionInRT.y) / wall.wallRectInViewport.height * wall.GetWallHeight_base());
                    }
                    if (hollow.side == Side.Up)
                    {
                        hollow.SetHollowPosition((wall.mousePositionInRT.x - wall.wallRectInViewport.xMin) / wall.wallRectInViewport.width * wall.GetWallLength_base());
                    }
                    if (hollow.side == Side.Right)
                    {
                        hollow.SetHollowPosition((wall.mousePositionInRT.y - wall.wallRectInViewport.yMin) / wall.wallRectInViewport.height * wall.GetWallHeight_base());
                    }
                    if (hollow.side == Side.Down)
                    {
                        hollow.SetHollowPosition((wall.wallRectInViewport.xMax - wall.mousePositionInRT.x) / wall.wallRectInViewport.width * wall.GetWallLength_base());
                    }
                    links.roomCreator.hollowForMove.wall.GenerateMesh();
                }
            }
        }



        if (leftUp)
        {
            // A release places a pending window or door on the wall under the pointer, but only
            // while the size window is closed and more than 0.5 seconds after it last opened or
            // closed, so a release right after that window changes places nothing.
            if (links.guiManager.onAddWindow || links.guiManager.onAddDoor)
            {
                if (!links.guiManager.onShowItemSizesWindow)
                {
                    if (Time.realtimeSinceStartup - links.guiManager.openCloseItemSizesWindowLastTime > 0.5f)
                    {
                        if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall")))
                        {
                            Wall hitred_wall = hitMouse.transform.name == "ExtraCollider" && hitMouse.transform.parent != null ? hitMouse.transform.parent.GetComponent<Wall>() : hitMouse.transform.GetComponent<Wall>();
                            if (links.guiManager.onAddWindow)
                            {
                                links.guiManager.FinishAddWindow(hitred_wall);
                            }
                            else if (links.guiManager.onAddDoor)
                            {
                                links.guiManager.FinishAddDoor(hitred_wall);
                            }
                        }
                    }
                }
            }

            // On release in drawing mode a dragged point takes its final position if it moved more
            // than 0.01 units; an unmoved release on the first point closes the outline when there
            // are at least two points, and for a dragged point only in bathroom mode. The
            // selection is cleared on every release in this mode.
            if (links.guiManager.onDrawRoom)
            {
                if (isMouseOverViewport && !links.roomCreator.roomCreated && !links.guiManager.rectDrawRoomZoomPanel.Contains(mousePositionInGUI) && !links.guiManager.PointInSizeExists(mousePositionInGUI))
                {
                    if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Point")))
                    {
                        // Null unless the ray hit a Point, so the comparisons with roomPoints[0]
                        // below only match a release on the first point.
                        UnityEngine.Object hitObject = hitMouse.transform.GetComponent<Point>();

                        if (links.roomCreator.movedPoint != null)
                        {
                            Vector3 nextPosition = new Vector3(hitMouse.point.x, startMovePoint.y, hitMouse.point.z);
                            float dist_0 = Vector3.Distance(startMovePoint, nextPosition);
                            if (dist_0 > 0.01f)
                            {
                                links.roomCreator.MovePoint(links.roomCreator.movedPoint, nextPosition, false);
                            }
                            else if (links.roomCreator.roomMode == RoomMode.Bathroom && hitObject == links.roomCreator.roomPoints[0] && links.roomCreator.roomPoints.Count > 1)
                            {
                                links.roomCreator.CloseWall(false);
                            }
                            links.roomCreator.SelectPoint(null);
                        }
                        else
                        {
                            if (hitObject != null)
                            {
                                if (hitObject == links.roomCreator.roomPoints[0])
                                {
                                    if (links.roomCreator.roomPoints.Count > 1)
                                    {
                                        links.roomCreator.CloseWall(false);
                                    }
                                }
                            }
                        }
                    }
                }

                links.roomCreator.SelectPoint(null);
            }

            // Every size loses its edited-this-frame mark on release, and a visual size update
            // postponed during the drag runs now, once.
            List<Size> sizes = links.roomCreator.GetSizes();

            for (int i = 0; i < sizes.Count; i++)
            {
                Size size = sizes[i];

                size.sizeEditedInCurrentFrameByMouse = false;
            }

            if (links.cameraManager.needDelayedUpdateVisualSizes)
            {
                links.cameraManager.UpdateAllVisualSizes(true);

                links.cameraManager.needDelayedUpdateVisualSizes = false;
            }


            // In the kitchen wall step, a release over a hovered wall while one is awaited picks
            // it for a new hollow and opens the hollow size window; a hollow being dragged is let
            // go by replacing it with an empty Hollow.
            if (links.roomCreator.roomMode == RoomMode.Kitchen && links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
            {
                if (links.roomCreator.onSelectWallForHollow)
                {
                    List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

                    for (int i = 0; i < walls.Count; i++)
                    {
                        Wall wall = walls[i];

                        if (wall.onMouseOver)
                        {
                            links.roomCreator.wallForHollow = wall;
                            links.roomCreator.onSelectWallForHollow = false;
                            links.guiManager.OpenCloseHollowSizesWindow(true);
                        }
                    }
                }

                if (links.roomCreator.hollowForMove.wall != null)
                {
                    links.roomCreator.hollowForMove = new Hollow();
                }
            }
        }
    }

    /// <summary>
    /// Item placement: pick, delete or create items, drag the picked one along walls or into
    /// corners, and on release keep it only if it ended aligned and not intersecting.
    /// </summary>
    void InputMouse_PlaceRoomItems()
    {
        // Unlike room drawing this runs even when the pointer is off the viewport, so palette
        // icons can be pressed.
        if (anyDialogWindowOpened || isMouseOverLearntip)
        {
            return;
        }


        if (leftDown)
        {
            // A press first drops any pending delete. If an item is still selected from before,
            // that press deletes it; otherwise delete buttons are tested before the items
            // themselves.
            itemDeleteButtonPressed = false;

            if (links.roomCreator.selectedItem)
            {
                links.roomCreator.DeleteItem(links.roomCreator.selectedItem);
            }
            else
            {
                if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("ItemDeleteButton")))
                {
                    itemForDelete = null;

                    for (int i = 0; i < links.roomCreator.items.Count; i++)
                    {
                        Item currItem = links.roomCreator.items[i];

                        // The hit button is matched by GameObject against each item's
                        // deleteButton; if no item owns it, nothing is armed.
                        if (currItem.deleteButton == hitMouse.transform.gameObject)
                        {
                            itemForDelete = currItem;
                            break;
                        }
                    }

                    if (itemForDelete)
                    {
                        itemDeleteButtonPressed = true;
                    }
                }
                else
                {
                    if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Item") | 1 << LayerMask.NameToLayer("InvisibleItem")))
                    {
                        Item itemForSelect = hitMouse.transform.GetComponent<Item>();

                        // Decor and door items cannot be picked; any other picked item stores its
                        // position, rotation and both align walls so a failed drop can put it
                        // back.
                        if (itemForSelect.roomItem_01.roomItemType != ItemType.Decor && itemForSelect.roomItem_01.roomItemType != ItemType.Door)
                        {
                            links.roomCreator.SelectItem(itemForSelect);

                            itemForSelect.startPosition = itemForSelect.transform.position;
                            itemForSelect.startAngle = itemForSelect.transform.eulerAngles;
                            itemForSelect.startAlignWall_01 = itemForSelect.alignWall_01;
                            itemForSelect.startAlignWall_02 = itemForSelect.alignWall_02;
                        }
                    }
                }

                // Palette icons are checked on every press that did not start with a selected
                // item, after the raycasts.
                if (links.guiManager.roomItemsGroup_rect.Contains(mousePositionInGUI))
                {
                    for (int i = 0; i < itemIconRects.Count; i++)
                    {
                        if (itemIconRects[i].rect.Contains(mousePositionInGUI))
                        {
                            links.roomCreator.CreateItem(itemIconRects[i].item);
                        }
                    }
                }
            }
        }

        // While held, the selected item follows the ground hit, with y forced to -0.5 before any
        // distance is measured.
        if (leftStay)
        {
            if (links.roomCreator.selectedItem)
            {
                if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
                {
                    Vector3 hitPoint = hitMouse.point;

                    hitPoint.y = -0.5f;

                    // Corner items snap to the room point nearest the hit; roomPoints must hold at
                    // least one point for this to run.
                    if (links.roomCreator.selectedItem.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner)
                    {
                        Point nearestPoint = links.roomCreator.roomPoints[0];

                        foreach (Point currPoint in links.roomCreator.roomPoints)
                        {
                            if (Vector3.Distance(currPoint.transform.position, hitPoint) < Vector3.Distance(nearestPoint.transform.position, hitPoint))
                            {
                                nearestPoint = currPoint;
                            }
                        }

                        links.roomCreator.selectedItem.AlignToCorner(nearestPoint);
                    }
                    else
                    {
                        // Wall items first keep walls whose span covers the hit: the hit's local z
                        // on the wall, scaled by the wall's full length, must lie between 0 and
                        // the base length.
                        List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
                        List<Wall> nearestWalls = new List<Wall>();

                        foreach (Wall wall in walls)
                        {
                            float x_01 = wall.transform.InverseTransformPoint(hitPoint).z * wall.GetWallLength_full();

                            if (x_01 >= 0 && x_01 <= wall.GetWallLength_base())
                            {
                                nearestWalls.Add(wall);
                            }
                        }

                        Wall nearestWall = null;
                        float minDist = Mathf.Infinity;

                        // Among those, the wall whose start, middle or end is closest wins. The
                        // wall the item is already on gets a factor of 1.5: with another wall at
                        // 0.8 checked first and the current wall at 1.0, 1.0 is below 0.8 × 1.5 =
                        // 1.2, so the item stays. An item with no wall yet needs a distance under
                        // 1 to snap at all.
                        foreach (Wall wall in nearestWalls)
                        {
                            Vector3 wallPoint_0 = wall.transform.position;
                            wallPoint_0.y = 0;

                            Vector3 wallPoint_1 = wallPoint_0 + wall.transform.forward * wall.GetWallLength_base();
                            wallPoint_1.y = 0;

                            Vector3 wallPoint_2 = wallPoint_0 + (wallPoint_1 - wallPoint_0) / 2;
                            wallPoint_2.y = 0;


                            float dist_0 = Vector3.Distance(hitPoint, wallPoint_0);
                            float dist_1 = Vector3.Distance(hitPoint, wallPoint_2);
                            float dist_2 = Vector3.Distance(hitPoint, wallPoint_1);


                            float minDistForCurrwall = Mathf.Min(dist_0, dist_1, dist_2);

                            float mdc = 1;
                            if (wall == links.roomCreator.selectedItem.alignWall_01)
                            {
                                mdc = 1.5f;
                            }

                            float minDist_01 = Mathf.Infinity;
                            if (links.roomCreator.selectedItem.alignWall_01 == null)
                            {
                                minDist_01 = 1;
                            }

                            if (minDistForCurrwall < minDist * mdc && minDistForCurrwall < minDist_01)
                            {
                                minDist = minDistForCurrwall;
                                nearestWall = wall;
                            }
                        }

                        // Realigning happens only when the winner differs from the current wall,
                        // so an item already on it is not snapped again each frame.
                        if (nearestWall)
                        {
                            if (nearestWall != links.roomCreator.selectedItem.alignWall_01)
                            {
                                links.roomCreator.selectedItem.AlignToWall(nearestWall);
                            }
                        }

                        // The item then slides along its wall to the hit's local z times the
                        // wall's z scale, only while that stays from 0 up to, but not including,
                        // the base length.
                        if (links.roomCreator.selectedItem.alignWall_01)
                        {
                            float x_01 = links.roomCreator.selectedItem.alignWall_01.transform.InverseTransformPoint(hitPoint).z * links.roomCreator.selectedItem.alignWall_01.transform.localScale.z;

                            if (x_01 >= 0 && x_01 < links.roomCreator.selectedItem.alignWall_01.GetWallLength_base())
                            {
                                links.roomCreator.selectedItem.SetPositionAlongWall(x_01);
                            }
                        }
                    }
                }
            }
        }

        // A release deletes the armed item only when it ends on that item's own delete button.
        // Otherwise the dragged item is deselected; if it ended unaligned or intersecting, a newly
        // created one (no start wall) is deleted and an existing one is restored to its pick-up
        // pose and walls.
        if (leftUp)
        {
            if (itemDeleteButtonPressed && itemForDelete != null && Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("ItemDeleteButton")) && hitMouse.transform.gameObject == itemForDelete.deleteButton)
            {
                links.roomCreator.DeleteItem(itemForDelete);

                itemDeleteButtonPressed = false;
            }
            else if (links.roomCreator.selectedItem)
            {
                Item selItem = links.roomCreator.selectedItem;

                links.roomCreator.selectedItem = null;
                if (selItem.alignWall_01 == null || selItem.intersected)
                {

                    if (selItem.startAlignWall_01 == null)
                    {
                        links.roomCreator.DeleteItem(selItem);
                    }
                    else
                    {
                        selItem.transform.position = selItem.startPosition;
                        selItem.transform.eulerAngles = selItem.startAngle;
                        selItem.alignWall_01 = selItem.startAlignWall_01;
                        selItem.alignWall_02 = selItem.startAlignWall_02;
                        selItem.intersected = false;
                    }

                    selItem.SetIntersected(false);
                }
            }
        }
    }




    /// <summary>
    /// Main 3D view: picking tiles from the palette or the walls, long-press and right-click
    /// context menus, taps that select a wall or floor for layout, and pinch zoom on Tablet and
    /// Mobile.
    /// </summary>
    void InputMouse_Panoram()
    {
        // Camera rotation stops on release and whenever no left press is active.
        if (leftUp)
        {
            links.cameraManager.cameraRotateDirection = Vector2.zero;
        }

        if (!leftDown && !leftStay)
        {
            links.cameraManager.cameraRotateDirection = Vector2.zero;
        }

        // Over a dialog, a learn tip or the right panel, a release drops any tile or tic being
        // carried, and the long-press timer is cancelled before returning.
        if (anyDialogWindowOpened || isMouseOverLearntip || isMouseOverRightPanelOrJoystick)
        {
            if (leftUp)
            {
                links.layouter.movedTile = null;
                links.layouter.movedTic = new TileInCollection();
            }

            contextMenuStartTime = -1;

            return;
        }

        if (leftDown)
        {
            if (touches.Count == 1)
            {
                // Picking starts only with a single touch, and b turns false when a palette
                // combobox is open, the pointer is over a camera side control (PC and Online,
                // outside the wall layout editor), the context menu was open at press, or the
                // pointer is over the right panel, the wall layout zoom panel or a dialog.
                bool b = true;

                if (links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette)
                {
                    b = false;
                }

                if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC)
                {
                    if (!links.guiManager.onShowEditWallLayoutWindow)
                    {
                        foreach (Rect r in links.guiManager.cameraSideControlsRects)
                        {
                            if (r.Contains(mousePositionInGUI))
                            {
                                b = false;
                            }
                        }
                    }
                }
                if (contextMenuOpenedWhenLeftDown)
                {
                    b = false;
                }

                if (isMouseOverRightPanelOrJoystick)
                {
                    b = false;
                }
                if (links.guiManager.rectEditWallLayoutZoomPanel.Contains(mousePositionInGUI))
                {
                    b = false;
                }
                if (anyDialogWindowOpened)
                {
                    b = false;
                }




                if (b)
                {
                    // A palette cell is picked when the pointer is inside it but outside its
                    // rotate button; the first visible match wins.
                    TicCell[] allTicCells = links.guiManager.ticCellsPalette_all.ToArray();

                    for (int i = 0; i < allTicCells.Length; i++)
                    {
                        if (allTicCells[i] != null)
                        {
                            if (!allTicCells[i].isTicCellHidden)
                            {
                                if (allTicCells[i].ticCellRect.Contains(mousePositionInGUI) && !allTicCells[i].ticCellRotateRect.Contains(mousePositionInGUI))
                                {
                                    TileInCollection tic = allTicCells[i].tic;

                                    links.layouter.movedTic = tic;

                                    // True when the tic is not square and has a vertical texture
                                    // that is itself not square.
                                    bool differentSizesAndExistSideVerticalTex = tic.ticSize.x != tic.ticSize.y && tic.ticTexture_vertical != null && tic.ticTexture_vertical.width != tic.ticTexture_vertical.height;

                                    // Decor tics without such a texture, or any tic while Left
                                    // Control is held, set the layouter's moved material and
                                    // texture from the tic for its orientation; all others carry
                                    // only the tic, with material and texture set to null.
                                    if ((tic.ticType == TicType.Decor && !differentSizesAndExistSideVerticalTex) || Input.GetKey(KeyCode.LeftControl))
                                    {
                                        links.layouter.movedMaterial = tic.ticOrientation == LayoutOrientation.Vertical ? tic.ticMaterial_vertical : tic.ticMaterial_horizontal;

                                        links.layouter.movedTexture = tic.ticOrientation == LayoutOrientation.Vertical ? tic.ticTexture_vertical : tic.ticTexture_horizontal;
                                    }
                                    else
                                    {
                                        links.layouter.movedMaterial = null;
                                        links.layouter.movedTexture = null;
                                    }

                                    // Starts the Tablet and Mobile pin timer and remembers where
                                    // it began.
                                    pickTicStartTime = Time.realtimeSinceStartup;
                                    startPinMP = mousePositionInGUI;

                                    break;
                                }
                            }
                        }
                    }



                    // A press over the viewport records the pan start unless it is on the camera
                    // move panel, picks up the visible tile under the pointer, and starts the
                    // long-press timer even when no tile was hit.
                    if (isMouseOverViewport)
                    {
                        if (!links.guiManager.GetRectCameraMovePanel().Contains(mousePositionInGUI))
                        {
                            startPanRotateMP = mousePosition;
                            lastPanRotateMP = mousePosition;
                        }

                        // In the wall layout editor only the selected wall's own layer is hit; in
                        // the room view only the Tile and BoxTile layers.
                        LayerMask cullingMask = links.guiManager.onShowEditWallLayoutWindow ? 1 << links.layouter.selectedWall.gameObject.layer : (1 << LayerMask.NameToLayer("Tile") | 1 << LayerMask.NameToLayer("BoxTile"));

                        if (!isMouseOverPalette)
                        {
                            if (!links.guiManager.GetRectCameraMovePanel().Contains(mousePositionInGUI) || links.guiManager.onShowEditWallLayoutWindow)
                            {
                                if (!links.guiManager.onShowContextMenu)
                                {
                                    if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, cullingMask))
                                    {
                                        Tile hitMouse_tileScript = hitMouse.transform.GetComponent<Tile>();

                                        if (hitMouse_tileScript != null)
                                        {
                                            if (!hitMouse_tileScript.isTileHidden)
                                            {
                                                startMoveTile = mousePosition;

                                                links.layouter.movedTile = hitMouse_tileScript;
                                                links.layouter.movedTic = hitMouse_tileScript.tic;

                                                links.layouter.SelectTile(hitMouse_tileScript);

                                                // Left Control copies the tile's current material
                                                // and main texture so they travel with it, not only
                                                // the tic.
                                                if (Input.GetKey(KeyCode.LeftControl))
                                                {
                                                    links.layouter.movedMaterial = hitMouse_tileScript.GetComponent<Renderer>().material;
                                                    links.layouter.movedTexture = hitMouse_tileScript.GetComponent<Renderer>().material.GetTexture(Layouter.tileMaterial_mainTexture_name) as Texture2D;
                                                }
                                                else
                                                {
                                                    links.layouter.movedMaterial = null;
                                                    links.layouter.movedTexture = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        contextMenuStartTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }

        if (leftStay)
        {
            if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                // Long presses exist only on Tablet and Mobile and only with one touch held.
                if (touches.Count == 1)
                {
                    // Moving more than 30 pixels from the press cancels the pin; a palette tic
                    // still held over its own cell after more than 1 second is pinned once.
                    if (pickTicStartTime != 0)
                    {
                        if (Vector2.Distance(mousePositionInGUI, startPinMP) > 30)
                        {
                            pickTicStartTime = 0;
                        }
                    }

                    if (links.layouter.movedTic != null && links.layouter.movedTile == null)
                    {
                        if (pickTicStartTime != 0)
                        {
                            if (Time.realtimeSinceStartup - pickTicStartTime > 1)
                            {
                                TicCell[] allTicCells = links.guiManager.ticCellsPalette_all.ToArray();

                                for (int i = 0; i < allTicCells.Length; i++)
                                {
                                    if (allTicCells[i] != null)
                                    {
                                        if (!allTicCells[i].isTicCellHidden)
                                        {
                                            if (allTicCells[i].ticCellRect.Contains(mousePositionInGUI) && !allTicCells[i].ticCellRotateRect.Contains(mousePositionInGUI))
                                            {
                                                if (allTicCells[i].tic == links.layouter.movedTic)
                                                {
                                                    pickTicStartTime = 0;
                                                    links.guiManager.PinTicInPalette(allTicCells[i]);

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The long-press menu fires after 0.4 seconds with under 15 pixels of travel.
                    // The check is for more than 1, so -1 (cancelled) fails, as does a press in
                    // the first second after startup. Any open menu closes first; a new one opens
                    // only when not zoomed, off the camera move panel and right panel, and over
                    // the selected wall in the layout editor or, in the room view, over the
                    // picked-up tile, or over a wall or floor when no tile is hit.
                    if (contextMenuStartTime > 1)
                    {
                        if (Time.realtimeSinceStartup - contextMenuStartTime > 0.4f)
                        {
                            if (Vector2.Distance(mousePositionInGUI, leftDown_startPosition) < 15)
                            {
                                links.guiManager.OpenCloseContextMenu(false);

                                if (!zoomed)
                                {
                                    if (!links.guiManager.GetRectCameraMovePanel().Contains(mousePositionInGUI) || links.guiManager.onShowEditWallLayoutWindow)
                                    {
                                        if (!isMouseOverRightPanelOrJoystick)
                                        {
                                            if (links.guiManager.onShowEditWallLayoutWindow)
                                            {
                                                if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << links.layouter.selectedWall.gameObject.layer))
                                                {
                                                    OpenContextMenu();
                                                }
                                            }
                                            else
                                            {
                                                if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Tile") | 1 << LayerMask.NameToLayer("BoxTile")))
                                                {
                                                    if (hitMouse.transform.GetComponent<Tile>() == links.layouter.movedTile)
                                                    {
                                                        OpenContextMenu();
                                                    }
                                                }
                                                else if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoxWall") | 1 << LayerMask.NameToLayer("Floor")))
                                                {
                                                    OpenContextMenu();
                                                }
                                            }
                                        }
                                    }
                                }

                                // The timer is spent either way, and onStartContextMenu shields
                                // the menu from the release that follows.
                                contextMenuStartTime = -1;
                                onStartContextMenu = true;
                            }
                        }
                    }
                }
            }
        }

        if (leftUp)
        {
            // An open context menu closes on release unless the release is inside one of its rects
            // or the menu was opened by this same long press.
            if (links.guiManager.onShowContextMenu && !onStartContextMenu)
            {
                bool canClose = true;

                for (int i = 0; i < links.guiManager.contextMenuRects.Count; i++)
                {
                    if (links.guiManager.contextMenuRects[i].Contains(mousePositionInGUI))
                    {
                        canClose = false;
                    }
                }

                if (canClose)
                {
                    links.guiManager.OpenCloseContextMenu(false);
                }
            }

            onStartContextMenu = false;

            // A carried tic is handed to the layouter with the current ray, hit and viewport flag,
            // unless the press was used to dismiss the context menu.
            if (TileInCollection.Exists(links.layouter.movedTic) && !contextMenuOpenedWhenLeftDown)
            {
                links.layouter.ApplyMovedTic(rayMouse, hitMouse, isMouseOverViewport);
            }


            if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                // On Tablet and Mobile a release less than 20 pixels from the pan start on both
                // axes is a tap: over a wall it selects that wall for layout, otherwise a Floor
                // found on the hit's parent is selected unless it is the top floor.
                Vector2 diffMP = mousePosition - startPanRotateMP;
                if (Mathf.Abs(diffMP.x) < 20 && Mathf.Abs(diffMP.y) < 20)
                {
                    if (!isMouseOverPalette)
                    {
                        if (!links.guiManager.onShowEditWallLayoutWindow)
                        {
                            if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoxWall") | 1 << LayerMask.NameToLayer("Floor")))
                            {
                                if (!contextMenuOpenedWhenLeftDown)
                                {
                                    Wall wall = hitMouse.transform.GetComponent<Wall>();
                                    Floor floor = hitMouse.transform.parent.GetComponent<Floor>();

                                    if (wall != null)
                                    {
                                        links.layouter.SelectWallForLayout(wall);
                                    }
                                    else
                                    {
                                        if (floor != null && !floor.isTopFloor)
                                        {
                                            links.layouter.SelectWallForLayout(floor);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                startPanRotateMP = Vector3.zero;
                lastPanRotateMP = Vector3.zero;
                diffPanRotateMP = Vector3.zero;
            }
        }

        // A right press closes the context menu and drops whatever tile or tic was being carried.
        if (rightDown)
        {
            if (links.guiManager.onShowContextMenu)
            {
                links.guiManager.OpenCloseContextMenu(false);
            }


            links.layouter.movedTic = null;
            links.layouter.movedTile = null;

            zoomed = false;
        }

        if (rightStay)
        {
            if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                if (links.guiManager.onShowContextMenu)
                {
                    links.guiManager.OpenCloseContextMenu(false);
                }


                links.layouter.movedTic = null;
                links.layouter.movedTile = null;

                zoomed = false;

                // Pinch zoom compares the current distance of the first two touches with their
                // distance before the last move. 210 against 200 gives a diff of 10; with
                // deltaTime 0.02 the amount is 10 × 0.02 × 2 = 0.4, clamped to 0..2, and
                // ZoomCamera gets -0.4, so spreading the fingers passes a negative value. Changes
                // of 1 pixel or less are ignored.
                if (touches.Count > 1)
                {
                    if (touches[0].state == 1 || touches[1].state == 1)
                    {
                        float distance = Vector2.Distance(touches[0].position, touches[1].position);
                        float lastDistance = Vector2.Distance(touches[0].position - touches[0].touchDeltaPosition, touches[1].position - touches[1].touchDeltaPosition);

                        float diffDistance = (distance - lastDistance);

                        float pinchMinSpeed = 1;
                        float _amount = Math.Abs(diffDistance) * Time.deltaTime * 2.0f;
                        _amount = Mathf.Clamp(_amount, 0f, 2);
                        if (Mathf.Abs(diffDistance) > Mathf.Abs(pinchMinSpeed))
                        {
                            links.cameraManager.ZoomCamera(-Mathf.Sign(diffDistance) * _amount, links.guiManager.onShowEditWallLayoutWindow ? links.cameraManager.camera_wall : links.cameraManager.camera_in);

                            zoomed = true;
                        }
                    }
                }
            }
        }

        // On PC and Online the right button acts on release: the old menu closes and, when not
        // zoomed and off the camera move panel and right panel, a new one opens over the selected
        // wall in the layout editor or over any wall, floor or tile in the room view.
        if (rightUp)
        {
            if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
            {
                links.guiManager.OpenCloseContextMenu(false);

                if (!zoomed)
                {
                    if (!links.guiManager.GetRectCameraMovePanel().Contains(mousePositionInGUI) || links.guiManager.onShowEditWallLayoutWindow)
                    {
                        if (!isMouseOverRightPanelOrJoystick)
                        {
                            if (Physics.Raycast(rayMouse, out hitMouse, Mathf.Infinity, links.guiManager.onShowEditWallLayoutWindow ? 1 << links.layouter.selectedWall.gameObject.layer : (1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoxWall") | 1 << LayerMask.NameToLayer("Floor") | 1 << LayerMask.NameToLayer("Tile") | 1 << LayerMask.NameToLayer("BoxTile"))))
                            {
                                OpenContextMenu();
                            }
                        }
                    }
                }
            }
            else if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                zoomed = false;
            }
        }
    }

    /// <summary>
    /// Crop frame editing. The limits are fractions of the image rect, x left, y top, z right and w
    /// bottom, and fRect is the frame they describe: for an image at (100, 100) sized 400 by 200
    /// with limits (0.25, 0, 0.75, 1), the frame spans x 200 to 400 and y 100 to 300.
    /// </summary>
    void InputMouse_CropPhoto()
    {
        Rect pRect = links.guiManager.cropPhoto_image_rect_world;
        Vector4 lims = links.collectionEditor.cropImage_limits;
        Rect fRect = new Rect(pRect.xMin + pRect.width * lims.x, pRect.yMin + pRect.height * lims.y, pRect.width * (lims.z - lims.x), pRect.height * (lims.w - lims.y));

        // Each edge has a grab band 2 × margin wide centred on it, with margin 50 scaled by the
        // GUI ratio; where bands overlap, the first test below wins.
        float margin = 50 * links.guiManager.ratio;
        Rect sideXMin = new Rect(fRect.xMin - margin, fRect.yMin, margin * 2, fRect.height);
        Rect sideXMax = new Rect(fRect.xMax - margin, fRect.yMin, margin * 2, fRect.height);
        Rect sideYMin = new Rect(fRect.xMin, fRect.yMin - margin, fRect.width, margin * 2);
        Rect sideYMax = new Rect(fRect.xMin, fRect.yMax - margin, fRect.width, margin * 2);

        // The grab tests run in the order left, top, right, bottom, then the whole image.
        if (leftDown)
        {
            leftDown_cropSide = -1;
            if (sideXMin.Contains(mousePositionInGUI))
            {
                leftDown_cropSide = 0;
            }
            else if (sideYMin.Contains(mousePositionInGUI))
            {
                leftDown_cropSide = 1;
            }
            else if (sideXMax.Contains(mousePositionInGUI))
            {
                leftDown_cropSide = 2;
            }
            else if (sideYMax.Contains(mousePositionInGUI))
            {
                leftDown_cropSide = 3;
            }
            else if (pRect.Contains(mousePositionInGUI))
            {
                leftDown_cropSide = 4;
            }
        }

        if (leftStay)
        {
            // The pointer as a fraction of the image; it can fall outside 0..1 and is clamped
            // below.
            float x_01 = (mousePositionInGUI.x - pRect.xMin) / pRect.width;
            float y_01 = (mousePositionInGUI.y - pRect.yMin) / pRect.height;

            Vector4 lims_new = lims;

            if (leftDown_cropSide == 0)
            {
                lims_new.x = x_01;
            }
            else if (leftDown_cropSide == 1)
            {
                lims_new.y = y_01;
            }
            else if (leftDown_cropSide == 2)
            {
                lims_new.z = x_01;
            }
            else if (leftDown_cropSide == 3)
            {
                lims_new.w = y_01;
            }

            // The first pass keeps each limit inside the image with 0.01 of room on the far side;
            // the second keeps every low limit at least 0.01 below its high limit. Both bounds in
            // the second pass come from the values before that line, so pushing the left edge to
            // 0.8 past a right edge at 0.75 gives left 0.74 and right 0.81.
            float minDelta = 0.01f;
            lims_new = new Vector4(Mathf.Clamp(lims_new.x, 0, 1 - minDelta), Mathf.Clamp(lims_new.y, 0, 1 - minDelta), Mathf.Clamp(lims_new.z, minDelta, 1), Mathf.Clamp(lims_new.w, minDelta, 1));
            lims_new = new Vector4(Mathf.Clamp(lims_new.x, 0, (lims_new.z - minDelta)), Mathf.Clamp(lims_new.y, 0, (lims_new.w - minDelta)), Mathf.Clamp(lims_new.z, (lims_new.x + minDelta), 1), Mathf.Clamp(lims_new.w, (lims_new.y + minDelta), 1));

            // Written back on every held frame, also when no edge is grabbed, in which case only
            // the clamping can change it.
            links.collectionEditor.cropImage_limits = lims_new;
        }

        // Release ends the edge drag.
        if (leftUp)
        {
            leftDown_cropSide = -1;
        }
    }

    /// <summary>
    /// Bookkeeping shared by every state: on press it records which window, list or combobox the
    /// pointer started in and which popups were open; while held it turns long presses in the
    /// collection editor into actions windows; on release it closes popups clicked outside and
    /// clears the press flags.
    /// </summary>
    void InputMouse_All()
    {
        if (leftDown)
        {
            leftDown_lastTime = Time.realtimeSinceStartup;
            leftDown_startPosition = mousePositionInGUI;

            // PC mode tests the online GUI's rects; Tablet and Mobile below test the mobile GUI's
            // rects and track more areas.
            if (links.guiManager.guiMode == GUIMode.PC)
            {
                leftDown_fileBrowser_filesList = links.guiManager.onShowFileBrowser && links.fileBrowser.fileBrowserMode == FileBrowserMode.Open &&
                                                !links.guiManager.onShowCropImageWindow &&
                                                links.guiManagerOnline.fileBrowser_filesArea_rect_world.Contains(mousePositionInGUI);
                leftDown_fileBrowser_directoriesList = links.guiManager.onShowFileBrowser && !links.fileBrowser.onChangeComputer && !links.fileBrowser.onChangeDrive && !links.guiManager.onShowCropImageWindow && links.guiManagerOnline.fileBrowser_directoriesArea_rect_world.Contains(mousePositionInGUI);
                leftDown_editCollection_table = links.guiManager.onShowEditCollectionWindow && !links.guiManager.anyEditCollectionDialogOpened && !links.guiManager.openedComboboxBrands_editCollection && !links.guiManager.openedComboboxCollections_editCollection && !links.guiManager.editCollectionWindow_anyTicComboboxOpened && links.guiManagerOnline.editCollectionRowsArea_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_brandsComboboxList = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && links.guiManagerOnline.brandsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_collectionsComboboxList = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && links.guiManagerOnline.collectionsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_unitsCombobox = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened && links.guiManagerOnline.unitsCombobox_editCollection_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_typesCombobox = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened && links.guiManagerOnline.typeCombobox_editCollection_rect.Contains(mousePositionInGUI);
                leftDown_zipsBrowserList = links.guiManager.onShowZipsBrowser && links.guiManagerOnline.zipsBrowserList_rect.Contains(mousePositionInGUI);
                leftDown_validateImagesWindow = links.guiManager.onShowValidateImagesFromWebWindow && !links.guiManager.onShowCropImageWindow && links.guiManagerOnline.validateImagesWindow_rect.Contains(mousePositionInGUI);
                leftDown_actionsForBrandWindow = links.guiManager.onShowActionsForBrandWindow && links.guiManagerGeneral.actionsForBrandWindow_rect.Contains(mousePositionInGUI);
                leftDown_actionsForCollectionWindow = links.guiManager.onShowActionsForCollectionWindow && links.guiManagerGeneral.actionsForCollectionWindow_rect.Contains(mousePositionInGUI);

                // When the press began in a brand or collection list, the rows are scanned for
                // what lies under it: the temporary brand list while the collection editor is
                // shown, the main list otherwise. Each brand row is tested before that brand's
                // collections, and the scan stops at the first row of either kind that contains
                // the pointer.
                if ((links.guiManager.onShowChangeBrandWindow && leftDown_changeBrandWindowBrandsList) ||
                    (links.guiManager.onShowChangeCollectionWindow && leftDown_changeCollectionWindowCollectionsList) ||
                    (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && leftDown_editCollection_brandsComboboxList) ||
                    (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && leftDown_editCollection_collectionsComboboxList)
                   )
                {
                    List<Brand> allBrandsLists_01 = new List<Brand>();
                    if (links.guiManager.onShowEditCollectionWindow)
                    {
                        allBrandsLists_01 = links.parser.brandsTemp_01;
                    }
                    else
                    {
                        allBrandsLists_01 = links.parser.brands;
                    }
                    foreach (Brand currBrand in allBrandsLists_01)
                    {
                        if (currBrand.rect_changeCollectionWindow.Contains(mousePositionInGUI))
                        {
                            leftDown_brandInChangeCollectionWindow = currBrand;
                            break;
                        }

                        bool breakLoop = false;
                        foreach (Collection currCollection in currBrand.collections)
                        {
                            if (currCollection.rect_changeCollectionWindow.Contains(mousePositionInGUI))
                            {
                                leftDown_collectionInChangeCollectionWindow = currCollection;
                                breakLoop = true;
                                break;
                            }
                        }

                        if (breakLoop)
                        {
                            break;
                        }
                    }
                }

                // Popup states at press time, compared on release so a popup is closed only by a
                // click that began while it was already open.
                editCollection_brandsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection;
                editCollection_collectionsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection;
                editCollection_unitsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened;
                editCollection_typeCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened;

                changeCollectionWindow_lastLeftDown = links.guiManager.onShowChangeCollectionWindow;
                changeBrandWindow_lastLeftDown = links.guiManager.onShowChangeBrandWindow;

                applicationMenuWindow_lastLeftDown = links.guiManager.onShowApplicationMenuWindow;
                actionsForBrandWindow_lastLeftDown = links.guiManager.onShowActionsForBrandWindow;
                actionsForCollectionWindow_lastLeftDown = links.guiManager.onShowActionsForCollectionWindow;
                contextMenuOpenedWhenLeftDown = links.guiManager.onShowContextMenu;
            }
            else if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                // Joystick presses count only when no mobile dialog is open; their start position
                // seeds the mobile GUI's last position and both axis anchors below.
                leftDown_joystick = !links.guiManagerMobile.anyDialogOpened && links.guiManagerMobile.joystick_rect.Contains(mousePositionInGUI);
                leftDown_fileBrowser_filesList = links.guiManager.onShowFileBrowser && links.fileBrowser.fileBrowserMode == FileBrowserMode.Open && !links.guiManager.onShowCropImageWindow && links.guiManagerMobile.fileBrowser_filesArea_rect_world.Contains(mousePositionInGUI);
                leftDown_fileBrowser_directoriesList = links.guiManager.onShowFileBrowser && !links.fileBrowser.onChangeComputer && !links.fileBrowser.onChangeDrive && !links.guiManager.onShowCropImageWindow && links.guiManagerMobile.fileBrowser_directoriesArea_rect_world.Contains(mousePositionInGUI);
                leftDown_budget_table = links.guiManager.onShowBudgetWindow && links.guiManagerMobile.budgetRowsArea_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_table = links.guiManager.onShowEditCollectionWindow && !links.guiManager.anyEditCollectionDialogOpened && !links.guiManager.openedComboboxBrands_editCollection && !links.guiManager.openedComboboxCollections_editCollection && !links.guiManager.editCollectionWindow_anyTicComboboxOpened && links.guiManagerMobile.editCollectionRowsArea_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_brandsComboboxList = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && links.guiManagerMobile.brandsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_collectionsComboboxList = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && links.guiManagerMobile.collectionsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_unitsCombobox = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened && links.guiManagerMobile.unitsCombobox_editCollection_rect.Contains(mousePositionInGUI);
                leftDown_editCollection_typesCombobox = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened && links.guiManagerMobile.typeCombobox_editCollection_rect.Contains(mousePositionInGUI);
                leftDown_budget_unitsCombobox = links.guiManager.onShowBudgetWindow && links.guiManagerMobile.budget_anyTicUnitsComboboxOpened && links.guiManagerMobile.unitsCombobox_budget_rect.Contains(mousePositionInGUI);
                leftDown_save_list = links.guiManager.onShowSaveProjectWindow && !links.guiManager.onShowFileBrowser && links.guiManagerMobile.saveLoadWindow_rect.Contains(mousePositionInGUI);
                leftDown_load_list = links.guiManager.onShowLoadProjectWindow && !links.guiManager.onShowFileBrowser && links.guiManagerMobile.saveLoadWindow_rect.Contains(mousePositionInGUI);
                leftDown_changeCollectionWindowCollectionsList = links.guiManager.onShowChangeCollectionWindow && links.guiManagerMobile.changeCollectionWindowCollectionsList_rect.Contains(mousePositionInGUI);
                leftDown_changeBrandWindowBrandsList = links.guiManager.onShowChangeBrandWindow && links.guiManagerMobile.changeBrandWindowBrandsList_rect.Contains(mousePositionInGUI);
                leftDown_zipsBrowserList = links.guiManager.onShowZipsBrowser && links.guiManagerMobile.zipsBrowserList_rect.Contains(mousePositionInGUI);
                leftDown_validateImagesWindow = links.guiManager.onShowValidateImagesFromWebWindow && !links.guiManager.onShowCropImageWindow && links.guiManagerMobile.validateImagesWindow_rect.Contains(mousePositionInGUI);
                // While the password window is open, a press anywhere counts as inside the
                // application menu.
                leftDown_applicationMenuWindow = links.guiManager.onShowApplicationMenuWindow && (links.guiManagerMobile.applicationMenuWindow_rect.Contains(mousePositionInGUI) || links.guiManager.onShowApplicationPasswordWindow);
                leftDown_actionsForBrandWindow = links.guiManager.onShowActionsForBrandWindow && links.guiManagerGeneral.actionsForBrandWindow_rect.Contains(mousePositionInGUI);
                leftDown_actionsForCollectionWindow = links.guiManager.onShowActionsForCollectionWindow && links.guiManagerGeneral.actionsForCollectionWindow_rect.Contains(mousePositionInGUI);
                leftDown_applicationPasswordWindow = links.guiManager.onShowApplicationPasswordWindow && links.guiManagerMobile.applicationPasswordWindow_rect.Contains(mousePositionInGUI);
                leftDown_updateWindow = links.guiManager.onShowUpdaterWindow && links.guiManagerMobile.updateWindow_rect.Contains(mousePositionInGUI);

                if ((links.guiManager.onShowChangeBrandWindow && leftDown_changeBrandWindowBrandsList) ||
                    (links.guiManager.onShowChangeCollectionWindow && leftDown_changeCollectionWindowCollectionsList) ||
                    (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && leftDown_editCollection_brandsComboboxList) ||
                    (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && leftDown_editCollection_collectionsComboboxList)
                   )
                {
                    List<Brand> allBrandsLists_02 = new List<Brand>();
                    if (links.guiManager.onShowEditCollectionWindow)
                    {
                        allBrandsLists_02 = links.parser.brandsTemp_01;
                    }
                    else
                    {
                        allBrandsLists_02 = links.parser.brands;
                    }
                    foreach (Brand currBrand in allBrandsLists_02)
                    {
                        if (currBrand.rect_changeCollectionWindow.Contains(mousePositionInGUI))
                        {
                            leftDown_brandInChangeCollectionWindow = currBrand;
                            break;
                        }

                        bool breakLoop = false;
                        foreach (Collection currCollection in currBrand.collections)
                        {
                            if (currCollection.rect_changeCollectionWindow.Contains(mousePositionInGUI))
                            {
                                leftDown_collectionInChangeCollectionWindow = currCollection;
                                breakLoop = true;
                                break;
                            }
                        }

                        if (breakLoop)
                        {
                            break;
                        }
                    }
                }

                // Palette presses count when no mobile dialog is open, or in the wall layout
                // editor when no layout dialog is open.
                leftDown_palette_tics = (!links.guiManagerMobile.anyDialogOpened || (links.guiManager.onShowEditWallLayoutWindow && !links.guiManagerMobile.anyLayoutDialogOpened)) && links.guiManagerMobile.palette_rect.Contains(mousePositionInGUI);

                if (leftDown_joystick)
                {
                    links.guiManagerMobile.lastMousePosition = mousePositionInGUI;
                    links.guiManagerMobile.lastMouseAnchor_X = mousePositionInGUI;
                    links.guiManagerMobile.lastMouseAnchor_Y = mousePositionInGUI;
                }
                editCollection_brandsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection;
                editCollection_collectionsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection;
                editCollection_unitsCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened;
                editCollection_typeCombobox_opened_lastLeftDown = links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened;
                budget_unitsCombobox_opened_lastLeftDown = links.guiManager.onShowBudgetWindow && links.guiManagerMobile.budget_anyTicUnitsComboboxOpened;

                changeCollectionWindow_lastLeftDown = links.guiManager.onShowChangeCollectionWindow;
                changeBrandWindow_lastLeftDown = links.guiManager.onShowChangeBrandWindow;

                applicationMenuWindow_lastLeftDown = links.guiManager.onShowApplicationMenuWindow;
                actionsForBrandWindow_lastLeftDown = links.guiManager.onShowActionsForBrandWindow;
                actionsForCollectionWindow_lastLeftDown = links.guiManager.onShowActionsForCollectionWindow;
                applicationPasswordWindow_lastLeftDown = links.guiManager.onShowApplicationPasswordWindow;
                updateWindow_lastLeftDown = links.guiManager.onShowUpdaterWindow;
                virtualKeyboard_lastLeftDown = links.guiManager.onShowVirtualKeyboard;
                contextMenuOpenedWhenLeftDown = links.guiManager.onShowContextMenu;
            }
        }

        // A hold of more than 1 second that moves under 15 pixels inside the collection editor
        // opens the actions window for the brand or collection row found at press, unless a
        // rename, delete or move is already under way.
        if (leftStay)
        {
            if (links.guiManager.guiMode == GUIMode.PC)
            {
                if ((links.guiManager.onShowEditCollectionWindow))
                {
                    if (Time.realtimeSinceStartup - leftDown_lastTime > 1.0f)
                    {
                        if (Vector2.Distance(mousePositionInGUI, leftDown_startPosition) < 15)
                        {
                            // On PC this also needs the check below to pass: either that version
                            // flag on general is off, or the password entered in settings equals
                            // the stored one.
                            if (!links.general.version_dalrodor || links.settingsManager.enteredDalrodorPassword == links.general.dalrodor_password)
                            {
                                if (!links.guiManager.onShowRenameBrandWindow && !links.guiManager.onShowRenameCollectionWindow&& !links.collectionEditor.onMoveCollection && !links.guiManager.onShowDeleteBrandWindow && !links.guiManager.onShowDeleteCollectionWindow)
                                {
                                    // On PC one hold can open both a brand and a collection
                                    // actions window; each row reference is cleared so each window
                                    // opens only once per press.
                                    if (!links.guiManager.onShowActionsForBrandWindow && leftDown_brandInChangeCollectionWindow != null && leftDown_brandInChangeCollectionWindow.brandName != string.Empty)
                                    {
                                        links.collectionEditor.brandForActions_editCollection = leftDown_brandInChangeCollectionWindow;
                                        links.guiManager.OpenCloseActionsForBrandWindow(true);
                                        leftDown_brandInChangeCollectionWindow = null;
                                    }

                                    if (!links.guiManager.onShowActionsForCollectionWindow && leftDown_collectionInChangeCollectionWindow != null && leftDown_collectionInChangeCollectionWindow.collectionName != string.Empty)
                                    {
                                        links.collectionEditor.collectionForActions_editCollection = leftDown_collectionInChangeCollectionWindow;
                                        links.guiManager.OpenCloseActionsForCollectionWindow(true);
                                        leftDown_collectionInChangeCollectionWindow = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            else if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                if ((links.guiManager.onShowEditCollectionWindow))
                {
                    if (Time.realtimeSinceStartup - leftDown_lastTime > 1.0f)
                    {
                        if (Vector2.Distance(mousePositionInGUI, leftDown_startPosition) < 15)
                        {
                            if (!links.guiManager.onShowRenameBrandWindow && !links.guiManager.onShowRenameCollectionWindow && !links.collectionEditor.onMoveCollection && !links.guiManager.onShowDeleteBrandWindow && !links.guiManager.onShowDeleteCollectionWindow)
                            {
                                // On Tablet and Mobile the open combobox decides which kind of row
                                // can open its actions window.
                                if (links.guiManager.openedComboboxBrands_editCollection)
                                {
                                    if (!links.guiManager.onShowActionsForBrandWindow && !links.guiManager.onShowRenameBrandWindow && leftDown_brandInChangeCollectionWindow != null && leftDown_brandInChangeCollectionWindow.brandName != string.Empty)
                                    {
                                        links.collectionEditor.brandForActions_editCollection = leftDown_brandInChangeCollectionWindow;
                                        links.guiManager.OpenCloseActionsForBrandWindow(true);
                                        leftDown_brandInChangeCollectionWindow = null;
                                    }
                                }
                                else if (links.guiManager.openedComboboxCollections_editCollection)
                                {
                                    if (!links.guiManager.onShowActionsForCollectionWindow && !links.guiManager.onShowRenameCollectionWindow && leftDown_collectionInChangeCollectionWindow != null && leftDown_collectionInChangeCollectionWindow.collectionName != string.Empty)
                                    {
                                        links.collectionEditor.collectionForActions_editCollection = leftDown_collectionInChangeCollectionWindow;
                                        links.guiManager.OpenCloseActionsForCollectionWindow(true);
                                        leftDown_collectionInChangeCollectionWindow = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (leftUp)
        {
            if (links.guiManager.guiMode == GUIMode.PC)
            {
                // Closing popups on release is skipped while the virtual keyboard is shown or was
                // shown at press, so presses that involve the keyboard never close these popups.
                if (!links.guiManager.onShowVirtualKeyboard && !virtualKeyboard_lastLeftDown)
                {
                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && !links.guiManagerOnline.brandsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_brandsComboboxList && editCollection_brandsCombobox_opened_lastLeftDown)
                    {
                        links.guiManager.openedComboboxBrands_editCollection = false;
                    }

                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && !links.guiManagerOnline.collectionsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_collectionsComboboxList && editCollection_collectionsCombobox_opened_lastLeftDown)
                    {
                        links.guiManager.openedComboboxCollections_editCollection = false;
                    }

                    // Closing either the units or the type combobox of the tic row clears both
                    // flags on that row.
                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened && !links.guiManagerOnline.unitsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_unitsCombobox && editCollection_unitsCombobox_opened_lastLeftDown && links.collectionEditor.editCollection_ticWithCombobox != null)
                    {
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxType_editCollection = false;
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxUnits_editCollection = false;
                    }

                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened && !links.guiManagerOnline.typeCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_typesCombobox && editCollection_typeCombobox_opened_lastLeftDown && links.collectionEditor.editCollection_ticWithCombobox != null)
                    {
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxType_editCollection = false;
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxUnits_editCollection = false;
                    }

                    if (links.guiManager.onShowActionsForBrandWindow && !leftDown_actionsForBrandWindow && !links.guiManagerGeneral.actionsForBrandWindow_rect.Contains(mousePositionInGUI) && actionsForBrandWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseActionsForBrandWindow(false);
                    }

                    if (links.guiManager.onShowActionsForCollectionWindow && !leftDown_actionsForCollectionWindow && !links.guiManagerGeneral.actionsForCollectionWindow_rect.Contains(mousePositionInGUI) && actionsForCollectionWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseActionsForCollectionWindow(false);
                    }
                }

                // Every press flag and remembered row is cleared on release, and the general GUI's
                // onScroll flag drops, whether or not a popup closed.
                leftDown_joystick = false;
                leftDown_fileBrowser_filesList = false;
                leftDown_fileBrowser_directoriesList = false;
                leftDown_budget_table = false;
                leftDown_editCollection_table = false;
                leftDown_editCollection_brandsComboboxList = false;
                leftDown_editCollection_collectionsComboboxList = false;
                leftDown_editCollection_unitsCombobox = false;
                leftDown_editCollection_typesCombobox = false;
                leftDown_budget_unitsCombobox = false;
                leftDown_save_list = false;
                leftDown_load_list = false;
                leftDown_palette_tics = false;
                leftDown_changeCollectionWindowCollectionsList = false;
                leftDown_changeBrandWindowBrandsList = false;
                leftDown_zipsBrowserList = false;
                leftDown_validateImagesWindow = false;
                leftDown_applicationMenuWindow = false;
                leftDown_actionsForBrandWindow = false;
                leftDown_actionsForCollectionWindow = false;
                leftDown_brandInChangeCollectionWindow = null;
                leftDown_collectionInChangeCollectionWindow = null;
                links.guiManagerGeneral.onScroll = false;
            }

            else if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
            {
                if (!links.guiManager.onShowVirtualKeyboard && !virtualKeyboard_lastLeftDown)
                {
                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxBrands_editCollection && !links.guiManagerMobile.brandsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_brandsComboboxList && editCollection_brandsCombobox_opened_lastLeftDown)
                    {
                        links.guiManager.openedComboboxBrands_editCollection = false;
                    }

                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.openedComboboxCollections_editCollection && !links.guiManagerMobile.collectionsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_collectionsComboboxList && editCollection_collectionsCombobox_opened_lastLeftDown)
                    {
                        links.guiManager.openedComboboxCollections_editCollection = false;
                    }

                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened && !links.guiManagerMobile.unitsCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_unitsCombobox && editCollection_unitsCombobox_opened_lastLeftDown && links.collectionEditor.editCollection_ticWithCombobox != null)
                    {
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxType_editCollection = false;
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxUnits_editCollection = false;
                    }

                    if (links.guiManager.onShowEditCollectionWindow && links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened && !links.guiManagerMobile.typeCombobox_editCollection_rect.Contains(mousePositionInGUI) && !leftDown_editCollection_typesCombobox && editCollection_typeCombobox_opened_lastLeftDown && links.collectionEditor.editCollection_ticWithCombobox != null)
                    {
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxType_editCollection = false;
                        links.collectionEditor.editCollection_ticWithCombobox.opened_comboboxUnits_editCollection = false;
                    }

                    if (links.guiManager.onShowBudgetWindow && links.guiManagerMobile.budget_anyTicUnitsComboboxOpened && !links.guiManagerMobile.unitsCombobox_budget_rect.Contains(mousePositionInGUI) && !leftDown_budget_unitsCombobox && budget_unitsCombobox_opened_lastLeftDown && links.guiManagerMobile.budget_ticWithCombobox != null)
                    {
                        links.guiManagerMobile.budget_ticWithCombobox.opened_comboboxUnits_budget = false;
                    }

                    // The change collection window and the application menu also need more than
                    // 0.1 seconds since timeOfOpenWindows_01; a release within that time leaves
                    // them open.
                    if (links.guiManager.onShowChangeCollectionWindow && !leftDown_changeCollectionWindowCollectionsList && !links.guiManagerMobile.changeCollectionWindow_rect.Contains(mousePositionInGUI) && changeCollectionWindow_lastLeftDown && Time.realtimeSinceStartup - links.guiManager.timeOfOpenWindows_01 > 0.1f)
                    {
                        links.guiManager.OpenCloseChangeCollectionWindow(false);
                        links.collectionEditor.onAddTile = false;
                    }

                    if (links.guiManager.onShowChangeBrandWindow && !leftDown_changeBrandWindowBrandsList && !links.guiManagerMobile.changeBrandWindow_rect.Contains(mousePositionInGUI) && changeBrandWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseChangeBrandWindow(false);
                        links.collectionEditor.onAddTile = false;
                        links.collectionEditor.onAddCollection = false;
                    }

                    if (links.guiManager.onShowApplicationMenuWindow && !leftDown_applicationMenuWindow && !links.guiManagerMobile.applicationMenuWindow_rect.Contains(mousePositionInGUI) && applicationMenuWindow_lastLeftDown && Time.realtimeSinceStartup - links.guiManager.timeOfOpenWindows_01 > 0.1f)
                    {
                        links.guiManager.OpenCloseApplicationMenuWindow(false);
                    }

                    if (links.guiManager.onShowActionsForBrandWindow && !leftDown_actionsForBrandWindow && !links.guiManagerGeneral.actionsForBrandWindow_rect.Contains(mousePositionInGUI) && actionsForBrandWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseActionsForBrandWindow(false);
                    }

                    if (links.guiManager.onShowActionsForCollectionWindow && !leftDown_actionsForCollectionWindow && !links.guiManagerGeneral.actionsForCollectionWindow_rect.Contains(mousePositionInGUI) && actionsForCollectionWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseActionsForCollectionWindow(false);
                    }

                    // In these modes a click outside the password window runs its apply-password
                    // action rather than just closing it.
                    if (links.guiManager.onShowApplicationPasswordWindow && !leftDown_applicationPasswordWindow && !links.guiManagerMobile.applicationPasswordWindow_rect.Contains(mousePositionInGUI) && applicationPasswordWindow_lastLeftDown)
                    {
                        if (links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Tablet)
                        {
                            links.guiManagerMobile.ApplicationPasswordWindow_ApplyPasswordButton_Click();
                        }
                        else
                        {
                            links.guiManager.OpenCloseApplicationPasswordWindow(false);
                        }
                    }

                    if (links.guiManager.onShowUpdaterWindow && !leftDown_updateWindow && !links.guiManagerMobile.updateWindow_rect.Contains(mousePositionInGUI) && updateWindow_lastLeftDown)
                    {
                        links.guiManager.OpenCloseUpdaterWindow(false);
                    }
                }

                leftDown_joystick = false;
                leftDown_fileBrowser_filesList = false;
                leftDown_fileBrowser_directoriesList = false;
                leftDown_budget_table = false;
                leftDown_editCollection_table = false;
                leftDown_editCollection_brandsComboboxList = false;
                leftDown_editCollection_collectionsComboboxList = false;
                leftDown_editCollection_unitsCombobox = false;
                leftDown_editCollection_typesCombobox = false;
                leftDown_budget_unitsCombobox = false;
                leftDown_save_list = false;
                leftDown_load_list = false;
                leftDown_palette_tics = false;
                leftDown_changeCollectionWindowCollectionsList = false;
                leftDown_changeBrandWindowBrandsList = false;
                leftDown_zipsBrowserList = false;
                leftDown_validateImagesWindow = false;
                leftDown_applicationMenuWindow = false;
                leftDown_actionsForBrandWindow = false;
                leftDown_actionsForCollectionWindow = false;
                leftDown_brandInChangeCollectionWindow = null;
                leftDown_collectionInChangeCollectionWindow = null;
                leftDown_applicationPasswordWindow = false;
                leftDown_updateWindow = false;
                links.guiManagerGeneral.onScroll = false;
            }
        }
    }




    /// <summary>
    /// Refreshes everything the handlers read this frame: right-button flags from the mouse,
    /// pointer position and delta, viewport position and ray for the active camera, and which
    /// overlays the pointer is over.
    /// </summary>
    void CheckCursourState()
    {
        // The mouse right button is read only in PC and Online modes or on a Windows tablet; a new
        // press sets down and stay, a release sets up, and a hold keeps stay with down false.
        if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online || isWindowsTablet)
        {

            if (Input.GetMouseButtonDown(1))
            {
                rightDown = true;
                rightStay = true;
                rightUp = false;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                rightDown = false;
                rightStay = false;
                rightUp = true;
            }
            else if (Input.GetMouseButton(1))
            {
                rightDown = Input.GetMouseButtonDown(1);
                rightStay = true;
                rightUp = false;
            }
            else
            {
                rightDown = false;
                rightStay = false;
                rightUp = false;
            }
        }

        // The wall camera is used while the wall layout editor is open, the room camera otherwise.
        Camera currCam = links.guiManager.onShowEditWallLayoutWindow ? links.cameraManager.camera_wall : links.cameraManager.camera_in;

        if (touches.Count > 0)
        {
            mousePosition = touches[0].position;
        }
        else
        {
            mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        mousePositionInGUI = new Vector2(mousePosition.x, Screen.height - mousePosition.y);



        // Deltas are taken before the last values are overwritten, so each spans exactly one call.
        deltaMousePosition = mousePosition - lastMousePosition;
        deltaMousePositionInGUI = mousePositionInGUI - lastMousePositionInGUI;

        lastMousePosition = mousePosition;
        lastMousePositionInGUI = mousePositionInGUI;

        Vector3 positionInViewport = Vector3.zero;
        rectCamera = links.guiManager.GetCameraRect();
        positionInCameraRect = Vector2.zero;

        // Cameras drawn inside a window need manual mapping: x loses the window's left edge and
        // the camera rect's xMin; y loses the window's bottom in screen space (Screen.height minus
        // its yMax) and the gap below the camera inside the window (window height minus camera
        // yMax). With Screen.height 1000, window yMax 900 and height 600, camera yMax 550 and
        // height 400, a pointer y of 350 gives 350 - 100 - 50 = 200, viewport y 0.5.
        if (links.general.currentState == SanvizState.EditRoomSizes && (links.guiManager.onDrawRoom || links.guiManager.onAddWindow || links.guiManager.onAddDoor))
        {
            positionInCameraRect.x = mousePosition.x - links.guiManager.rectRoomSizesWindow.xMin - rectCamera.xMin;
            positionInCameraRect.y = mousePosition.y - (Screen.height - links.guiManager.rectRoomSizesWindow.yMax) - (links.guiManager.rectRoomSizesWindow.height - rectCamera.yMax);

            positionInViewport = new Vector3(positionInCameraRect.x / rectCamera.width, positionInCameraRect.y / rectCamera.height, 0);
        }
        else if (links.general.currentState == SanvizState.PlaceRoomItems)
        {
            positionInCameraRect.x = mousePosition.x - links.guiManager.roomItemsWindow_rect.xMin - rectCamera.xMin;
            positionInCameraRect.y = mousePosition.y - (Screen.height - links.guiManager.roomItemsWindow_rect.yMax) - (links.guiManager.roomItemsWindow_rect.height - rectCamera.yMax);

            positionInViewport = new Vector3(positionInCameraRect.x / rectCamera.width, positionInCameraRect.y / rectCamera.height, 0);
        }
        else if (links.guiManager.onShowEditWallLayoutWindow)
        {
            positionInCameraRect.x = mousePosition.x - links.guiManager.editWallLayoutWindow_rect.xMin - rectCamera.xMin;
            positionInCameraRect.y = mousePosition.y - (Screen.height - links.guiManager.editWallLayoutWindow_rect.yMax) - (links.guiManager.editWallLayoutWindow_rect.height - rectCamera.yMax);

            positionInViewport = new Vector3(positionInCameraRect.x / rectCamera.width, positionInCameraRect.y / rectCamera.height, 0);
        }
        else
        {
            // Outside those windows the camera maps the screen point itself.
            positionInViewport = currCam.ScreenToViewportPoint(mousePosition);
        }

        isMouseOverViewport = positionInViewport.x > 0 && positionInViewport.x < 1 && positionInViewport.y > 0 && positionInViewport.y < 1;



        // Raycasts get a real ray only when the camera rect is larger than 0.01 both ways and the
        // pointer is on the viewport; otherwise they get a ray with zero origin and direction.
        if (currCam.rect.width > 0.01f && currCam.rect.height > 0.01f && isMouseOverViewport)
        {
            rayMouse = currCam.ViewportPointToRay(positionInViewport);
        }
        else
        {
            rayMouse = new Ray(Vector3.zero, Vector3.zero);
        }
        hitMouse = new RaycastHit();


        // All overlay flags start false each call and are set only by the tests that follow.
        anyDialogWindowOpened = false;
        isMouseOverLearntip = false;
        isMouseOverRightPanelOrJoystick = false;
        isMouseOverRoomSize = false;
        isMouseOverPalette = false;

        // Any of these windows, or an automatic layout in progress, counts as an open dialog and
        // blocks the room, item and panorama handlers.
        if (links.guiManager.onShowAskPrintWindow || links.guiManager.onShowWaitWindow || links.guiManager.onShowAskQuitWindow || links.guiManager.onShowUpdaterWindow ||
            links.guiManager.onShowSelectMeasurementSystemWindow || links.guiManager.onShowBugReportPostInfoWindow || links.guiManager.onShowApplicationSettingsWindow ||
            links.guiManager.onShowSaveDesignProjectPostInfo || links.guiManager.onShowSendDesignProjectPostInfo || links.guiManager.onShowDoneScreenshotWindow ||
            links.guiManager.onShowSendDesignProjectWindow || links.guiManager.onShowBudgetWindow || links.guiManager.onShowIntervalsSettingsWindow ||
            links.guiManager.onShowOrderFormWindow || links.guiManager.onShowOrderPostInfoWindow || links.guiManager.onShowSyvadexDesignProjectMailPostInfoWindow ||
            links.guiManager.onShowUploadDesignProjectStatusWindow || links.guiManager.onShowEmptyOrderWindow || links.guiManager.onShowMinimumCostOrderWarningWindow ||
            links.guiManager.onShowSyraviaProjectCodeWindow || links.guiManager.onShowSaveDesignProjectWindow || links.guiManager.onShowFastSaveFullProjectWindow ||
            links.guiManager.onShowBaseEditorWindow || links.guiManager.onShowFileBrowser || links.guiManager.onShowWarningResetLayout || links.guiManager.onShowWarningCreateNewLayout ||
            links.guiManager.onShowBugReportFormWindow || links.guiManager.onShowItemSizesWindow || links.guiManager.onShowHollowSizesWindow || links.guiManager.onShowRenderWindow ||
            links.guiManager.onShowWarningTurnOrientationWindow || links.guiManager.onShowSaveProjectWindow || links.guiManager.onShowLoadProjectWindow ||
            links.guiManager.onShowFullVersionWindow || links.guiManager.onShowBadSizeTileReplaceWarningWindow ||
            links.guiManager.onShowFloorTileOnWallWarningWindow || links.guiManager.onShowWallTileOnFloorWarningWindow ||
            links.guiManager.onShowDecorOnEmptyWallWarningWindow || links.guiManager.onShowChangeBorderLayoutModeWindow ||
            links.guiManager.onShowChangeBorderWallsCountWindow || links.guiManager.onShowChangeRemoveBorderWallsCountWindow ||
            links.guiManager.onShowChangeReplaceBorderWallsCountWindow || links.guiManager.onShowChangeBorderReplaceModeWindow ||
            links.guiManager.onShowOverDecorWindow || links.guiManager.onShowEstrellaWindow || links.guiManager.onShowMoveRowWindow || links.layouter.onCreateAutoLayout ||
            links.guiManager.onShowPrintersWindow || links.guiManager.onShowContentObsoleteWindow ||
            links.guiManager.onShowPannoTilesDeficit || links.guiManager.onShowBadSizePanno || links.guiManager.onShowCrackedWindow || links.guiManager.onShowBadSizeDecorWindow ||
            links.guiManager.onShowRoomSelfIntersectWarningWindow || links.guiManager.onShowSaveForExitWindow ||
            links.guiManager.onShowUnitMoneyWindow || links.guiManager.onShowItemColorWindow || links.guiManager.onShowEditCollectionWindow || links.guiManager.onShowChangeAddTilesModeWindow ||
            links.guiManager.onShowInternalBrowser || links.guiManager.onShowChangeCollectionWindow || links.guiManager.onShowChangeBrandWindow ||
            links.guiManager.onShowApplicationMenuWindow || links.guiManager.onShowApplicationMenuWindow ||
            links.guiManager.onShowShopStatus_01 || links.guiManager.onShowShopStatus_02 || links.guiManager.onShowShopStatus_03 || links.guiManager.onShowShopWindow ||
            links.guiManager.onShowVirtualKeyboard || links.guiManager.onShowApplicationPasswordWindow || links.guiManager.onShowPreResetWindow || links.guiManager.onShowPrintWarningWindow ||
            links.guiManager.onShowActivationWindow || links.guiManager.onShowActivationStatusWindow || links.guiManager.onShowFullscreenWarningWindow ||
            links.guiManager.onShowGlueBasisWindow || links.guiManager.onShowGlueSelectorWindow)
        {
            anyDialogWindowOpened = true;
        }

        // Being over the current learn tip, or over the other tip rect while it is shown, blocks
        // the room, item and panorama handlers.
        if ((links.guiManager.onShowLearntips && links.guiManager.rectCurrentLearntip.Contains(mousePositionInGUI)) ||
            (links.guiManager.onShowSyraviaTip && links.guiManager.rectSyraviaTip.Contains(mousePositionInGUI)))
        {
            isMouseOverLearntip = true;
        }

        // On Tablet and Mobile in MainOnline, the right panel, settings button, joystick, zoom
        // panel and room mode button all count as right panel; in the room-size state the size
        // fields count as room size.
        if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
        {
            if (links.general.currentState == SanvizState.MainOnline)
            {
                if (links.guiManagerMobile.rightPanel_rect.Contains(mousePositionInGUI) || links.guiManagerMobile.settingsButton_rect.Contains(mousePositionInGUI) || links.guiManagerMobile.joystick_rect.Contains(mousePositionInGUI) || links.guiManagerMobile.cameraZoomPanel_rect.Contains(mousePositionInGUI) || links.guiManagerMobile.changeRoomModeButton_rect.Contains(mousePositionInGUI))
                {
                    isMouseOverRightPanelOrJoystick = true;
                }
            }

            if (links.general.currentState == SanvizState.EditRoomSizes)
            {
                foreach (Rect r in links.guiManager.rectsRoomSizesFields)
                {
                    if (r.Contains(mousePositionInGUI))
                    {
                        isMouseOverRoomSize = true;
                    }
                }
            }
        }

        // The palette and the logo rect both count as palette, which stops viewport tile picking
        // and taps from starting there.
        if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
        {
            if (links.guiManagerMobile.palette_rect.Contains(mousePositionInGUI) || links.guiManagerMobile.prinevelLogo_rect.Contains(mousePositionInGUI))
            {
                isMouseOverPalette = true;
            }
        }
    }

    /// <summary>
    /// Opens the context menu for the object hit by the raycast the caller made just before, so
    /// hitMouse must hold a hit. A visible tile becomes the menu's tile and is selected with its
    /// wall; a hidden tile or a wall, found on the hit or its parent, selects only the wall, and
    /// only outside the wall layout editor. The menu is placed at the pointer and any carried tile
    /// or tic is dropped.
    /// </summary>
    void OpenContextMenu()
    {
        Tile tileScript = hitMouse.transform.GetComponent<Tile>();
        Wall wallScript = hitMouse.transform.GetComponent<Wall>();

        if (wallScript == null)
        {
            if (hitMouse.transform.parent)
            {
                wallScript = hitMouse.transform.parent.GetComponent<Wall>();
            }
        }

        links.guiManager.tileContextMenu = null;

        if (tileScript != null)
        {
            if (!tileScript.isTileHidden)
            {
                links.guiManager.tileContextMenu = tileScript;
                links.layouter.SelectTile(tileScript);
                links.layouter.SelectWallForLayout(tileScript.tileWall);
            }
            else
            {
                if (!links.guiManager.onShowEditWallLayoutWindow)
                {
                    links.layouter.SelectWallForLayout(tileScript.tileWall);
                }
            }
        }
        else if (wallScript != null)
        {
            if (!links.guiManager.onShowEditWallLayoutWindow)
            {
                links.layouter.SelectWallForLayout(wallScript);
            }
        }

        links.guiManager.OpenCloseContextMenu(true);
        links.guiManager.contextMenuGuiPoint = mousePositionInGUI;

        links.layouter.movedTile = null;
        links.layouter.movedTic = null;
    }

    /// <summary>
    /// Marks user activity: stamps lastTouchTime, closes the pre-reset window and, for real input,
    /// calls TurnDelayTimer(false) on the statistics manager.
    /// </summary>
    public void SetLastTouchTime(bool _isTrueTouch)
    {
        lastTouchTime = Time.realtimeSinceStartup;

        links.guiManager.OpenClosePreResetWindow(false);

        if (_isTrueTouch)
        {
            links.statisticsManager.TurnDelayTimer(false);
        }
    }
}
