/*
 * Holds the shared state of the immediate-mode GUI and sends each OnGUI pass to one of two
 * mode-specific GUI managers, which InitGM creates from prefabs according to guiMode: Online and
 * PC use one, Tablet, Mobile and Terminal use the other. Most dialogs are a public onShow flag
 * plus an OpenClose method that sets it and causes side effects, such as changing the application
 * state, enabling cameras, releasing render textures or moving the learning tip on; the mode
 * managers read these flags when they draw. Typed room, item, wall, door and window sizes pass
 * through string fields. The Apply methods parse and clamp them, write them to the room model and
 * format them again. ShowSizes draws the on-screen size editors and records the hit rects that
 * PointInSizeExists tests, and CloseAllDialogs closes every open dialog through the same OpenClose
 * methods. InitGM must run before OnGUI, because the dispatch uses the manager it stores in links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Shared registry of the other managers. InitGM also writes the created mode manager into it
    /// and gives the same instance to that manager, so both sides work from one set of references.
    /// </summary>
    public Links links;
    /// <summary>
    /// Prefab that InitGM instantiates for the Online and PC modes. It must carry a
    /// GUIManagerOnline component, because the result of GetComponent is used at once without a
    /// null check; the mobile prefab below has the same requirement for GUIManagerMobile.
    /// </summary>
    public GameObject guiManagerOnline_prefab;
    public GameObject guiManagerMobile_prefab;
    /// <summary>
    /// Chooses which mode manager is created and which branch almost every method here takes.
    /// Online and PC lead to GUIManagerOnline; Tablet, Mobile and Terminal lead to
    /// GUIManagerMobile. For any other value the mode-dependent getters fall back to an empty Rect
    /// or a new Collection, and most mode-specific side effects are skipped.
    /// </summary>
    public GUIMode guiMode;

    /// <summary>
    /// Creates the mode manager for the current guiMode, names it, stores it in links, gives it the
    /// same links, parents it under managersRoot and then calls its ProcessStart. The two
    /// conditions share no mode, so at most one manager is made per call. ProcessStart is called
    /// last, after the links field is assigned, so the new manager can reach the registry while it
    /// starts. A second call instantiates another manager and overwrites the stored reference.
    /// </summary>
    public void InitGM()
    {
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            GUIManagerOnline guiManagerOnline = Instantiate(this.guiManagerOnline_prefab).GetComponent<GUIManagerOnline>();
            guiManagerOnline.name = "GUIManagerOnline";
            this.links.guiManagerOnline = guiManagerOnline;

            guiManagerOnline.links = this.links;
            guiManagerOnline.transform.parent = this.links.managersRoot;
            // Runs only after the new manager has its links and parent, so its start code sees the
            // finished setup.
            guiManagerOnline.ProcessStart();
        }

        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            GUIManagerMobile guiManagerMobile = Instantiate(this.guiManagerMobile_prefab).GetComponent<GUIManagerMobile>();
            guiManagerMobile.name = "GUIManagerMobile";
            this.links.guiManagerMobile = guiManagerMobile;

            guiManagerMobile.links = this.links;
            guiManagerMobile.transform.parent = this.links.managersRoot;
            guiManagerMobile.ProcessStart();
        }
    }

    /// <summary>
    /// Message, cancel permission and reason of the wait overlay. The three-argument OpenWaitWindow
    /// writes all three together, so a reopened overlay never keeps a stale reason or cancel
    /// setting.
    /// </summary>
    public string textForWaitWindow;
    public bool allowCancelWaitWindow = false;
    public WaitReason waitReason;

    /// <summary>
    /// Show flags of the dialogs follow. Each is set by its OpenClose method further down, and the
    /// mode managers read it when drawing; false means hidden. CloseAllDialogs checks most of them
    /// to decide which close calls to make.
    /// </summary>
    public bool onShowWaitWindow = false;

    public bool onShowBudgetWindow = false;

    public bool onShowEditWallLayoutWindow = false;

    public bool onShowIntervalsSettingsWindow = false;

    public bool onShowAskPrintWindow = false;

    public bool onShowAskPrintToFile = false;

    public bool onShowAskPrintToMail = false;

    public bool onShowRenderWindow = false;

    public bool onShowItemSizesWindow = false;

    public bool onShowBadSizeTicSelectWarningWindow = false;

    public bool onShowBadSizeTileReplaceWarningWindow = false;

    public bool onShowFloorTileOnWallWarningWindow = false;

    public bool onShowWallTileOnFloorWarningWindow = false;

    public bool onShowDecorOnEmptyWallWarningWindow = false;

    public bool onShowOrderFormWindow = false;

    public bool onShowAskQuitWindow = false;

    public bool onShowBadSizeOneBorderWindow = false;

    public bool onShowBadSizeDecorWindow = false;

    public bool onShowUpdaterWindow = false;

    public bool onShowFPS = false;

    public bool onShowContextMenu = false;

    public bool onShowSaveDesignProjectWindow = false;

    public bool onShowFastSaveFullProjectWindow = false;

    public bool onShowFullscreenWarningWindow = false;

    public bool onShowOrderPostInfoWindow = false;

    public bool onShowSyvadexDesignProjectMailPostInfoWindow = false;

    public bool onShowUploadDesignProjectStatusWindow = false;

    public bool onShowBugReportFormWindow = false;

    public bool onShowBugReportPostInfoWindow = false;

    public bool onShowDesignProjectLinkWindow = false;

    public bool onShowChangeBorderLayoutModeWindow = false;

    public bool onShowWarningTurnOrientationWindow = false;

    /// <summary>
    /// Unlike the flags around it this one has no initializer, so it starts at the C# default of
    /// false unless a serialized value is set on the component.
    /// </summary>
    public bool onShowLearntips;
    public bool onShowEmptyOrderWindow = false;

    public bool onShowEmptyCustomerWindow = false;

    public bool onShowSaveProjectWindow = false;
    public bool onShowLoadProjectWindow = false;

    public bool onShowBaseEditorWindow = false;
    public bool onShowFileBrowser = false;
    public bool onShowPrintersWindow = false;
    public bool onShowSaveDesignProjectPostInfo = false;
    public bool onShowSendDesignProjectPostInfo = false;
    public bool onShowWarningResetLayout = false;
    public bool onShowWarningCreateNewLayout = false;
    public bool onShowApplicationSettingsWindow = false;

    public bool onShowCrackedWindow = false;

    /// <summary>
    /// Interaction modes rather than windows. onAddWindow and onAddDoor are raised by
    /// StartAddWindow and StartAddDoor and cleared by the matching Finish and Cancel methods;
    /// onDrawRoom is raised by StartDrawRoom and cleared by FinishDrawRoom or by CloseAllDialogs
    /// when it builds a standard room.
    /// </summary>
    public bool onAddWindow = false;
    public bool onShowBadSizeWindowWarningWindow_window = false;
    public bool onShowExistsOneWindowWarningWindow_window = false;
    public bool onShowExistsOneDoorWarningWindow_window = false;
    public bool onDrawRoom = false;
    public bool onAddDoor = false;
    public bool onAddHallow = false;
    public bool onShowBadSizeDoorWarningWindow_door = false;
    public bool onShowExistsOneWindowWarningWindow_door = false;
    public bool onShowExistsOneDoorWarningWindow_door = false;
    public bool onShowRoomSelfIntersectWarningWindow = false;

    public bool onShowChangeBorderReplaceModeWindow = false;

    public bool onShowOverDecorWindow = false;

    public bool onShowEstrellaWindow = false;

    public bool onShowBriririoWindow = false;

    public bool onShowUsernameWindow = false;

    public bool onShowResourceUnavailableWindow = false;

    public bool onShowContentObsoleteWindow = false;

    public bool onShowPannoTilesDeficit = false;

    public bool onShowBadSizePanno = false;

    public bool onShowSaveForExitWindow = false;

    public bool onShowUnitMoneyWindow = false;

    public bool onShowItemColorWindow = false;

    public bool onShowApplicationMenuWindow = false;

    public bool onShowMenuOtherPanel = false;

    public bool onShowSendDesignProjectWindow = false;

    public bool onShowEditCollectionWindow = false;

    public bool onShowChangeCollectionWindow = false;

    public bool onShowChangeBrandWindow = false;

    public bool onShowDesignProjectSettingsWindow = false;

    public bool onShowMailSendingSettingsWindow = false;

    public bool onShowTabletsSyncSettingsWindow = false;

    public bool onShowCollectionEditorSettingsWindow = false;

    public bool onShowOtherSettingsWindow = false;

    public bool onShowRenameCreatedBrand = false;

    public bool onShowRenameCreatedCollection = false;

    public bool onShowRenameBrandWindow = false;

    public bool onShowRenameCollectionWindow = false;

    public bool onShowDeleteBrandWindow = false;

    public bool onShowDeleteCollectionWindow = false;

    public bool onShowDeleteTilesWindow = false;

    public bool onShowAddTilesFromExtenralBrowserWindow = false;

    public bool onShowValidateImagesFromWebWindow = false;

    public bool onShowChangeAddTilesModeWindow = false;

    public bool onShowInternalBrowser = false;

    public bool onShowPhotoWindow = false;

    public bool onShowCropImageWindow = false;

    public bool onShowChangeBrowserWindow = false;

    public bool onShowActionsForBrandWindow = false;

    public bool onShowActionsForCollectionWindow = false;

    public bool onShowZipsBrowser = false;

    public bool onShowVirtualKeyboard = false;

    public bool onShowShopStatus_01 = false;
    public bool onShowShopStatus_02 = false;
    public bool onShowShopStatus_03 = false;

    public bool onShowShopStatusUnknownWarning = false;

    public bool onShowShopWindow = false;

    public bool onShowShopMailWarning = false;

    public bool onShowFullVersionWindow = false;

    public bool onShowChangeBorderWallsCountWindow = false;

    public bool onShowChangeRemoveBorderWallsCountWindow = false;

    public bool onShowChangeReplaceBorderWallsCountWindow = false;

    public bool onShowApplicationPasswordWindow = false;

    public bool onShowBuyProWindow = false;

    public bool onShowPreResetWindow = false;

    public bool onShowDoneScreenshotWindow = false;

    public bool onShowApplicationStatisticsWindow = false;

    public bool onShowPrintWarningWindow = false;

    public bool onShowMoveRowWindow = false;

    public bool onShowSearchSaveWindow = false;

    public bool onShowMinimumCostOrderWarningWindow = false;

    public bool onShowSyraviaProjectCodeWindow = false;

    public bool onShowActivationWindow = false;

    public bool onShowActivationStatusWindow = false;

    public bool onShowHollowSizesWindow = false;

    public bool onShowScrapsSettingsWindow = false;

    public bool onShowIntervalsCustomColorWindow = false;

    public bool onShowSelectMeasurementSystemWindow = false;

    public bool onShowGlueBasisWindow = false;
    public bool onShowGlueSelectorWindow = false;

    /// <summary>
    /// Open states of drop-down lists. They have no OpenClose methods; CloseAllDialogs clears the
    /// four edit-collection ones by assigning false directly.
    /// </summary>
    public bool openedComboboxBrands_palette = false;

    public bool openedComboboxCollections_palette = false;

    public bool openedComboboxBrands_editCollection = false;

    public bool openedComboboxCollections_editCollection = false;
    public bool openedComboboxUnits_editCollection = false;
    public bool openedComboboxType_editCollection = false;

    public bool openedComboboxStores_order = false;

    public bool editCollectionWindow_anyTicComboboxOpened = false;

    public bool editCollectionWindow_anyTicTypeComboboxOpened = false;

    public bool editCollectionWindow_anyTicUnitsComboboxOpened = false;

    public bool anyEditCollectionDialogOpened = false;

    /// <summary>
    /// Time of the last accepted step and the minimum gap for IncreaseRoomSize. A call that comes
    /// within intervalIncreaseRoomSize seconds of the previous accepted one is dropped, which
    /// limits how fast a held repeat button changes the value; with an interval of 0.1, calls at
    /// 5.00 and 5.05 give one step. The four pairs below do the same for items, walls, doors and
    /// windows.
    /// </summary>
    public float lastTimeIncreaseRoomSize = 0f;
    public float intervalIncreaseRoomSize;

    float lastTimeIncreaseItemSize = 0f;
    public float intervalIncreaseItemSize;

    float lastTimeIncreaseWallSize = 0f;
    public float intervalIncreaseWallSize;

    float lastTimeIncreaseDoorSize = 0f;
    public float intervalIncreaseDoorSize;

    float lastTimeIncreaseWindowSize = 0f;
    public float intervalIncreaseWindowSize;

    /// <summary>
    /// realtimeSinceStartup at the last opening or closing of the item sizes window, stamped on
    /// both paths of OpenCloseItemSizesWindow.
    /// </summary>
    public float openCloseItemSizesWindowLastTime = 0f;

    public TicCell ticCellForFullName = null;

    public Tile tileContextMenu = null;
    /// <summary>
    /// Palette cell lists. PinTicInPalette toggles entries in the pinned list and matches them by
    /// brand name, collection name and tic ID rather than by reference, so a different TicCell for
    /// the same tile still counts as pinned.
    /// </summary>
    public List<TicCell> ticCellsPalette_all = new List<TicCell>();
    public List<TicCell> ticCellsPalette_pinned = new List<TicCell>();
    public List<TicCell> ticCellsPalette_selectedCollection = new List<TicCell>();
    public List<TicCell> ticCellsPalette_searchedExtraCollections = new List<TicCell>();
    public string brandForLeftPanelOfMainScreen = string.Empty;

    /// <summary>
    /// Static, so the context menu state, including the selected row that OpenCloseContextMenu sets
    /// back to -1 on closing, is shared by every instance of this class.
    /// </summary>
    public static ContextMenu contextMenuTile = new ContextMenu();
    public List<Rect> contextMenuRects = new List<Rect>();
    public Vector2 contextMenuGuiPoint = Vector2.zero;

    public List<Tooltip> tooltips = new List<Tooltip>();
    /// <summary>
    /// Current step of the learning tips. It is set only through ChangeCurrentLearntip, which
    /// several OpenClose methods call to move from one step to the next when their window opens or
    /// closes.
    /// </summary>
    public Learntip currentLearntip;
    /// <summary>
    /// Screen rect of the current learning tip. ChangeCurrentLearntip sets it to a 1x1 rect at the
    /// origin when the tip becomes None.
    /// </summary>
    public Rect rectCurrentLearntip = new Rect();

    public bool allowDisplayBrand;

    #region SANVIZ ONLINE
    /// <summary>
    /// Starts true, unlike the dialog flags, so this tip is shown until something clears it.
    /// </summary>
    public bool onShowSyraviaTip = true;
    public Rect rectSyraviaTip = new Rect();
    #endregion

    /// <summary>
    /// With useGUILayout off, Unity skips the Layout event for this component's OnGUI, so OnGUI and
    /// everything it calls in this class must use fixed-rect GUI calls and not GUILayout.
    /// </summary>
    private void OnEnable()
    {
        useGUILayout = false;
    }
    #region VirtualKeyboard

    /// <summary>
    /// Buffer and flags of the virtual keyboard. While virtualKeyboardReseted is false, the next
    /// string passed to AddStringToVirtualKeyboard replaces the whole text instead of being
    /// appended; OpenCloseVirtualKeyboard sets it back to false on opening and on closing.
    /// </summary>
    public string virtualKeyboardTitleWord = string.Empty;
    public string keyboard_01_mode = string.Empty;
    public string virtualKeyboard_text = string.Empty;
    public string virtualKeyboard_units = string.Empty;
    public bool onVirtualKeyboardShift;
    public Language virtualKeyboardLanguage;
    public bool virtualKeyboardReseted = false;
    public VirtualKeyboardType virtualKeyboardType;
    public bool virtualKeyboard_done = false;

    #endregion

    /// <summary>
    /// Screen rects of GUI areas. GetCameraRect returns cameraWallArea_rect while the wall layout
    /// editor is open, and DrawIntervals adds it to editWallLayoutWindow_rect to offset lines drawn
    /// through the wall camera.
    /// </summary>
    public Rect[] rectsRoomSizesFields = new Rect[3];
    public Rect roomItemsGroup_rect = new Rect();
    public Rect cameraWallArea_rect = new Rect();
    public Rect rectRoomSizesWindow = new Rect();
    public Rect roomItemsWindow_rect = new Rect();
    public Rect editWallLayoutWindow_rect = new Rect();
    public Rect rectDrawRoomZoomPanel = new Rect();
    public Rect rectEditWallLayoutZoomPanel = new Rect();
    public Rect cropPhoto_image_rect_world = new Rect();

    /// <summary>
    /// Render textures and the fade texture used by the GUI; FadeGUI draws fadeTexture stretched
    /// over the given rect.
    /// </summary>
    public RenderTexture previewItemRT;
    public RenderTexture roomRT;
    public bool disableCreateRT = false;
    public Texture2D fadeTexture;
    /// <summary>
    /// Copies of the current event's type and mouse position, taken by CheckEvents near the start
    /// of each OnGUI pass. The PC branches of the size editors read these copies to tell a click
    /// inside a text field from a click outside it.
    /// </summary>
    private EventType eventType = EventType.Repaint;
    private Vector2 eventMousePosition;
    public EventType currentEventType;
    public KeyCode currentEventKeyCode = KeyCode.None;
    /// <summary>
    /// Set to true in OnGUI when Return or Escape goes down. This class only ever sets them to true
    /// and never clears them.
    /// </summary>
    public bool enterPressedDown = false;
    public bool escapePressedDown = false;

    /// <summary>
    /// Four rects that start at zero size until assigned.
    /// </summary>
    public Rect[] cameraSideControlsRects = new Rect[]
    {
        new Rect(),
        new Rect(),
        new Rect(),
        new Rect()
    };

    /// <summary>
    /// False means the next digit typed into a room or item size replaces the old text instead of
    /// extending it. ApplyRoomSizes and ApplyItemSizes set it back to false, and the add-character
    /// and remove-character methods set it to true.
    /// </summary>
    public bool guiSizeTextReseted = false;
    /// <summary>
    /// Room size strings in centimetres. Index 0 is the wall height, 1 the door height and 2 the
    /// door width; ApplyRoomSizes multiplies them by 0.01 into metres and writes them back from the
    /// model with a factor of 100.
    /// </summary>
    public string[] roomSizes = new string[] { "0", "0", "0" };
    /// <summary>
    /// Index into roomSizes that keyboard input edits; -1 means none. The size editors call
    /// ApplyRoomSizes(-1) only when it is not -1, which commits a pending room size and clears the
    /// selection before a wall, door or window is edited.
    /// </summary>
    public int selectedRoomSize = -1;
    public float moveRowValue;

    /// <summary>
    /// Icon that MoveItemIcon draws under the cursor. It must be set before that call, because its
    /// width and height are read without a null check.
    /// </summary>
    public Texture2D movedItemIcon;

    /// <summary>
    /// Cleared whenever the ask-print, ask-quit or password window is opened, so an earlier entry
    /// never carries over into a new prompt.
    /// </summary>
    public string enteredPassword = string.Empty;

    public string ticNameFromEditCollectionWindow = string.Empty;

    public string heightFromEditCollectionWindow = string.Empty;
    public string widthFromEditCollectionWindow = string.Empty;
    public string priceFromEditCollectionWindow = string.Empty;
    public string unitsFromEditCollectionWindow = string.Empty;
    public string typeFromEditCollectionWindow = string.Empty;
    
    public string brandNameFieldValue_renameBrand = string.Empty;
    public string collectionNameFieldValue_renameCollection = string.Empty;
    public string webUriFieldValue_editCollection = string.Empty;

    public int startScreenWidth = 0;
    public int startScreenHeight = 0;

    public string fastsavefullproject_userMail = string.Empty;
    public string fastsavefullproject_projectName = string.Empty;

    public string customerName = string.Empty;
    public string customerMail = string.Empty;
    public string customerPhone = string.Empty;
    public string customerAdress = string.Empty;
    public string customerComment = string.Empty;

    public string customerName_default = string.Empty;
    public string customerMail_default = string.Empty;
    public string customerPhone_default = string.Empty;
    public string customerAdress_default = string.Empty;
    public string customerComment_default = string.Empty;

    public string bugreporterName = string.Empty;
    public string bugreporterMail = string.Empty;
    public string bugreporterPhone = string.Empty;
    public string bugreporterComment = string.Empty;

    public TicType tic_otherSize_ticType_global = TicType.Other;

    public float cameraVerticalScrollbarValue;
    public float cameraHorizontalScrollbarValue;
    public float roomItems_list_scrollValue = 0f;
    public float palette_tics_scrollbarValue = 0f;
    public float fileBrowser_files_scrollValue = 0f;
    public float fileBrowser_directories_scrollValue = 0f;
    public float fileBrowser_computers_scrollValue = 0f;
    public float fileBrowser_drives_scrollValue = 0f;
    public float printersBrowser_printers_scrollValue = 0f;
    public float fileBrowser_files_scrollHeight;
    public float fileBrowser_directories_scrollHeight;
    public float kitchenWalls_list_scrollHeight;
    public float kitchenWalls_list_scrollValue = 0f;

    /// <summary>
    /// Brand and collection shown in the change collection window, both set together by
    /// ChangeCollectionForChangeCollectionWindow.
    /// </summary>
    public Brand brandForChangeCollectionWindow = null;
    public Collection collectionForChangeCollectionWindow = null;

    public List<ContextMenuRow> disabledContextMenuRows = new List<ContextMenuRow>();

    /// <summary>
    /// Set to null whenever the bad-size tile replace warning is closed through
    /// OpenCloseBadSizeTileReplaceWarningWindow.
    /// </summary>
    public TileInCollection tic_otherSize_global = null;

    /// <summary>
    /// Cleared when the empty order window opens.
    /// </summary>
    public bool onBuyProcess = false;
    public TileInCollection ticForPriceChange = null;

    public float kitchenWallsZoom = 1.0f;
    public bool kitchenWallsZoom_needReset = false;

    /// <summary>
    /// Scale factor for the size editor buttons in Tablet and Mobile modes: the button is 45 times
    /// this value wide and as tall, so a ratio of 1.5 gives a 67.5 square.
    /// </summary>
    public float ratio;

    public Orientation orientation;
    public Orientation oldOrientation;

    public bool isFullscreenClearMode = false;
    /// <summary>
    /// Stamped with realtimeSinceStartup each time the application menu or the change collection
    /// window is opened or closed.
    /// </summary>
    public float timeOfOpenWindows_01 = 0f;

    /// <summary>
    /// Styles of the size editors. ShowWallSize, ShowDoorSize and ShowWindowSize set them on every
    /// call from the active mode manager's styles; 01 styles the field or button and 02 the unit
    /// label.
    /// </summary>
    private GUIStyle style_wallSize_01;
    private GUIStyle style_wallSize_02;




    /// <summary>
    /// Runs once per GUI event. It recomputes allowDisplayBrand from the online-version flag in
    /// settingsManager. If the web player is disabled, it covers the whole screen with the shadow
    /// texture and stops. Otherwise it captures the event data, records Return and Escape presses
    /// and passes drawing to the mode manager. In Online and PC modes the manager is called only
    /// after links.general.inited is true; the mobile manager is called on every pass.
    /// </summary>
    public void OnGUI()
    {
        this.allowDisplayBrand = !this.links.settingsManager.isPelroRoOnlineVersion;

        if (this.links.general.webPlayerDisabled)
        {
            // The early return skips the event capture below as well, so currentEventType and the
            // key flags keep their last values while the screen is covered.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.links.guiManagerGeneral.guitextures.window_shadow);
            return;
        }

        //Расчитаны Fading цвета
        CheckEvents();
        // The fade colors are set again on every pass, so a value written to them elsewhere lasts
        // only until the next GUI event.
        fadeColor_01 = new Color(1, 1, 1, 2);
        fadeColor_02 = new Color(0.7f, 0.7f, 0.7f, 2);

        // Public copies of the current event's type and key code, refreshed each pass for code
        // outside this method.
        currentEventType = Event.current.type;
        currentEventKeyCode = Event.current.keyCode;

        // Only KeyDown events count, so a held key that repeats KeyDown sets the flags again but
        // never clears them.
        if (Event.current.type == EventType.KeyDown)
        {
            if (Event.current.keyCode == KeyCode.Return)
            {
                this.enterPressedDown = true;
            }
            if (Event.current.keyCode == KeyCode.Escape)
            {
                this.escapePressedDown = true;
            }
        }

        // Online and PC drawing waits for links.general.inited; until then the mode manager is not
        // asked to draw.
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            if (this.links.general.inited)
            {
                this.links.guiManagerOnline.ProcessGUI();
            }
        }

        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            this.links.guiManagerMobile.ProcessGUI();
        }
    }

    /// <summary>
    /// Caches the event type and mouse position into the private fields. It runs before the mode
    /// manager draws, because the size editors reached from that drawing read these cached values.
    /// </summary>
    private void CheckEvents()
    {
        this.eventType = Event.current.type;
        this.eventMousePosition = Event.current.mousePosition;
    }

    /// <summary>
    /// Colors used to fade disabled GUI. DisableGUI(bool) uses fadeColor_01 and DisableGUI_Temp
    /// applies fadeColor_02; OnGUI resets both every pass.
    /// </summary>
    public Color fadeColor_01 { get; set; }
    public Color fadeColor_02 { get; set; }

    #region Utility

    /// <summary>
    /// Returns the screen area of the 3D view for the current mode. While the wall layout editor is
    /// open it returns cameraWallArea_rect in every known mode; otherwise it returns the
    /// cameraArea_rect of the active mode manager. For an unrecognized guiMode it returns an empty
    /// Rect. ShowSizes uses the result to cull size editors that lie outside the view.
    /// </summary>
    public Rect GetCameraRect()
    {
        if (this.guiMode == GUIMode.Online || guiMode == GUIMode.PC)
        {
            if (this.onShowEditWallLayoutWindow)
            {
                return this.cameraWallArea_rect;
            }
                
            else
                return this.links.guiManagerOnline.cameraArea_rect;
        }
        else if (this.guiMode == GUIMode.Tablet || guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal)
        {

            if (this.onShowEditWallLayoutWindow)
                return this.cameraWallArea_rect;
            else
                return this.links.guiManagerMobile.cameraArea_rect;
        }

        return new Rect();
    }

    /// <summary>
    /// Reads the last selected collection from the active mode manager. For an unrecognized mode it
    /// returns a new Collection rather than null, so callers always get an object, but not one
    /// taken from the loaded brands.
    /// </summary>
    public Collection GetLastSelectedCollection()
    {
        if(this.guiMode == GUIMode.Online || guiMode == GUIMode.PC)
        {
            return this.links.guiManagerOnline.lastSelectedCollection_online;
        }
        else if(this.guiMode == GUIMode.Tablet || guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal)
        {
            return this.links.guiManagerMobile.lastSelectedCollection_online;
        }
        return new Collection();
    }

    /// <summary>
    /// Stores the collection on the active mode manager; for an unrecognized mode the call does
    /// nothing.
    /// </summary>
    public void SetLastSelectedCollection(Collection _collection)
    {
        if(this.guiMode == GUIMode.Online || guiMode == GUIMode.PC)
        {
            this.links.guiManagerOnline.lastSelectedCollection_online = _collection;
        }
        else if(this.guiMode == GUIMode.Tablet || guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal)
        {
            this.links.guiManagerMobile.lastSelectedCollection_online = _collection;
        }
    }

    /// <summary>
    /// Returns the camera move panel rect of the active mode manager; the two managers keep it in
    /// fields with different names. For an unrecognized mode it returns an empty Rect.
    /// </summary>
    public Rect GetRectCameraMovePanel()
    {
        if (this.guiMode == GUIMode.Online || guiMode == GUIMode.PC)
        {
            return this.links.guiManagerOnline.cameraMovePanel_rect_01;
        }
        else if (this.guiMode == GUIMode.Tablet || guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal)
        {
            return this.links.guiManagerMobile.cameraMovePanel_rect;
        }
        return new Rect();
    }

    /// <summary>
    /// Closes every open dialog through its own OpenClose method, so side effects such as enabling
    /// cameras again, releasing render textures and changing learning tips happen as they would on
    /// a normal close. Windows tied to an application state are closed by checking
    /// links.general.currentState instead of a flag, and the edit-collection drop-downs are cleared
    /// by assignment. Each check tests the current flag, so a dialog that an earlier close has
    /// already shut is not closed twice.
    /// </summary>
    public void CloseAllDialogs()
    {
        if (this.onShowContextMenu)
        {
            this.OpenCloseContextMenu(false);
        }

        // State-bound windows have no show flag; the current state stands in for one.
        if (this.links.general.currentState == SanvizState.ChangeRoom)
        {
            this.OpenCloseChangeRoomWindow(false);
        }

        if (this.links.general.currentState == SanvizState.PlaceRoomItems)
        {
            this.OpenCloseRoomItemsWindow(false);
        }

        if (this.onShowItemSizesWindow)
        {
            this.OpenCloseItemSizesWindow(false, null);
        }

        // In the room-size state, a pending door or window placement is cancelled first, which
        // turns the wall extra colliders off again. If a bathroom room has not been created yet,
        // the standard room at index 9 of standartRooms is built and drawing mode is left before
        // the state itself is left.
        if (this.links.general.currentState == SanvizState.EditRoomSizes)
        {
            if (this.onAddDoor)
            {
                this.CancelAddDoor();
            }

            if (this.onAddWindow)
            {
                this.CancelAddWindow();
            }

            if (!this.links.roomCreator.roomCreated && this.links.roomCreator.roomMode == RoomMode.Bathroom)
            {
                this.onDrawRoom = false;
                this.links.roomCreator.CreateStandartRoom(this.links.roomCreator.standartRooms[9]);
            }

            this.OpenCloseRoomSizesWindow(false);
        }

        if (this.onShowBudgetWindow)
        {
            this.OpenCloseBudgetWindow(false);
        }

        if (this.onShowEditWallLayoutWindow)
        {
            this.OpenCloseEditWallLayoutWindow(false);
        }

        if (this.onShowIntervalsSettingsWindow)
        {
            this.OpenCloseIntervalsSettingsWindow(false);
        }

        if (this.onShowAskPrintWindow)
        {
            this.OpenCloseAskPrintWindow(false);
        }

        if (this.onShowRenderWindow)
        {
            // OpenCloseRenderWindow is a coroutine, so it has to be started with StartCoroutine;
            // called directly it would not run. With false the close branch runs at once without
            // yielding.
            StartCoroutine(this.OpenCloseRenderWindow(false, 0));
        }

        if (this.onShowItemSizesWindow)
        {
            this.OpenCloseItemSizesWindow(false, this.links.roomCreator.roomItems[0]);
        }

        if (this.onShowBadSizeTileReplaceWarningWindow)
        {
            this.OpenCloseBadSizeTileReplaceWarningWindow(false);
        }

        if (this.onShowOrderFormWindow)
        {
            this.OpenCloseOrderFormWindow(false);
        }

        if (this.onShowBadSizeOneBorderWindow)
        {
            this.OpenCloseBadSizeOneBorderWindow(false);
        }

        if (this.onShowFloorTileOnWallWarningWindow)
        {
            this.OpenCloseFloorTileOnWallWarningWindow(false);
        }

        if (this.onShowWallTileOnFloorWarningWindow)
        {
            this.OpenCloseWallTileOnFloorWarningWindow(false);
        }

        if (this.onShowDecorOnEmptyWallWarningWindow)
        {
            this.OpenCloseDecorOnEmptyWallWarningWindow(false);
        }

        if (this.onShowBadSizeDecorWindow)
        {
            this.OpenCloseBadSizeDecorWindow(false);
        }

        if (this.onShowUpdaterWindow)
        {
            this.OpenCloseUpdaterWindow(false);
        }

        if (this.onShowSelectMeasurementSystemWindow)
        {
            this.OpenCloseSelectMeasurementSystemWindow(false);
        }
        #region SANVIZ ONLINE
        if (this.onShowSaveDesignProjectWindow)
        {
            this.OpenCloseSaveDesignProjectWindow(false);
        }
        if (this.onShowFastSaveFullProjectWindow)
        {
            this.OpenCloseFastSaveFullProjectWindow(false);
        }
        if (this.onShowFullscreenWarningWindow)
        {
            this.OpenCloseAskFullscreenWarningWindow(false);
        }
        if (this.onShowOrderPostInfoWindow)
        {
            this.OpenCloseOrderPostInfoWindow(false);
        }
        if (this.onShowSyvadexDesignProjectMailPostInfoWindow)
        {
            this.OpenCloseSyvadexDesignProjectMailPostInfoWindow(false);
        }
        if (this.onShowUploadDesignProjectStatusWindow)
        {
            this.OpenCloseUploadDesignProjectStatusWindow(false);
        }
        if (this.onShowBugReportFormWindow)
        {
            this.OpenCloseBugReportFormWindow(false);
        }
        if (this.onShowBugReportPostInfoWindow)
        {
            this.OpenCloseBugReportPostInfoWindow(false);
        }
        if (this.onShowDesignProjectLinkWindow)
        {
            this.OpenCloseDesignProjectLinkWindow(false);
        }
        if (this.onShowChangeBorderLayoutModeWindow)
        {
            this.OpenCloseChangeBorderLayoutModeWindow(false);
        }
        if (this.onShowWarningTurnOrientationWindow)
        {
            this.OpenCloseWarningTurnOrientationWindow(false);
        }
        if (this.onShowGlueBasisWindow)
        {
            this.OpenCloseGlueBasisWindow(false);
        }
        if(this.onShowGlueSelectorWindow)
        {
            this.OpenCloseGlueSelectorWindow(false);
        }
        #endregion

        if (this.onShowEmptyOrderWindow)
        {
            this.OpenCloseEmptyOrderWindow(false);
        }

        if (this.onShowEmptyCustomerWindow)
        {
            this.OpenCloseEmptyCustomerWindow(false);
        }

        if (this.onShowSaveProjectWindow)
        {
            this.OpenCloseSaveProjectWindow(false);
        }

        if (this.onShowLoadProjectWindow)
        {
            this.OpenCloseLoadProjectWindow(false);
        }

        if (this.onShowFullVersionWindow)
        {
            this.OpenCloseFullVersionWindow(false);
        }

        if (this.onShowBaseEditorWindow)
        {
            this.OpenCloseBaseEditorWindow(false);
        }

        if (this.onShowFileBrowser)
        {
            this.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
        }

        if (this.onShowPrintersWindow)
        {
            this.OpenClosePrintersWindow(false);
        }

        if (this.onShowSaveDesignProjectPostInfo)
        {
            this.OpenCloseSaveDesignProjectPostInfo(false);
        }

        if (this.onShowSendDesignProjectPostInfo)
        {
            this.OpenCloseSendDesignProjectPostInfo(false);
        }
       
        if (this.onShowWarningResetLayout)
        {
            this.OpenCloseWarningResetLayout(false);
        }

        if (this.onShowWarningCreateNewLayout)
        {
            this.OpenCloseWarningCreateNewLayout(false);
        }

        if (this.onShowApplicationSettingsWindow)
        {
            this.OpenCloseApplicationSettingWindow(false);
        }

        if (this.onShowCrackedWindow)
        {
            this.OpenCloseCrackedWindow(false);
        }

        if (this.onShowBadSizeWindowWarningWindow_window)
        {
            this.OpenCloseBadSizeWindowWarningWindow_window(false);
        }

        if (this.onShowExistsOneWindowWarningWindow_window)
        {
            this.OpenCloseExistsOneWindowWarningWindow_window(false);
        }

        if (this.onShowExistsOneDoorWarningWindow_window)
        {
            this.OpenCloseExistsOneDoorWarningWindow_window(false);
        }

        if (this.onShowBadSizeDoorWarningWindow_door)
        {
            this.OpenCloseBadSizeDoorWarningWindow_door(false);
        }

        if (this.onShowExistsOneWindowWarningWindow_door)
        {
            this.OpenCloseExistsOneWindowWarningWindow_door(false);
        }

        if (this.onShowExistsOneDoorWarningWindow_door)
        {
            this.OpenCloseExistsOneDoorWarningWindow_door(false);
        }

        if (this.onShowRoomSelfIntersectWarningWindow)
        {
            this.OpenCloseRoomSelfIntersectWarningWindow(false);
        }

        if (this.onShowChangeBorderReplaceModeWindow)
        {
            this.OpenCloseChangeBorderReplaceModeWindow(false);
        }

        if (this.onShowOverDecorWindow)
        {
            this.OpenCloseOverDecorWindow(false);
        }

        if (this.onShowEstrellaWindow)
        {
            this.OpenCloseEstrellaWindow(false);
        }

        if (this.onShowBriririoWindow)
        {
            this.OpenCloseBriririoWindow(false);
        }

        if (this.onShowUsernameWindow)
        {
            this.OpenCloseUsernameWindow(false);
        }

        if (this.onShowResourceUnavailableWindow)
        {
            this.OpenCloseResourceUnavailableWindow(false);
        }

        if (this.onShowContentObsoleteWindow)
        {
            this.OpenCloseContentObsoleteWindow(false);
        }

        if (this.onShowPannoTilesDeficit)
        {
            this.OpenClosePannoTilesDeficitWindow(false);
        }

        if (this.onShowBadSizePanno)
        {
            this.OpenCloseBadSizePannoWindow(false);
        }

        if (this.onShowSaveForExitWindow)
        {
            this.OpenCloseSaveForExitWindow(false);
        }

        if (this.onShowSendDesignProjectWindow)
        {
            this.OpenCloseSendDesignProjectWindow(false);
        }

        if (this.onShowApplicationMenuWindow)
        {
            this.OpenCloseApplicationMenuWindow(false);
        }

        if (this.onShowApplicationSettingsWindow)
        {
            this.OpenCloseApplicationSettingWindow(false);
        }

        if (this.onShowAddTilesFromExtenralBrowserWindow)
        {
            this.OpenCloseAddTilesFromExternalBrowserWindow(false);
        }

        if (this.onShowRenameBrandWindow)
        {
            this.OpenCloseRenameBrandWindow(false);
        }

        if (this.onShowRenameCollectionWindow)
        {
            this.OpenCloseRenameCollectionWindow(false);
        }

        if (this.onShowRenameCreatedBrand)
        {
            this.OpenCloseRenameCreatedBrandWindow(false);
        }

        if (this.onShowRenameCreatedCollection)
        {
            this.OpenCloseRenameCreatedCollectionWindow(false);
        }

        // These drop-down flags have no OpenClose method and are cleared in place.
        if (this.openedComboboxBrands_editCollection)
        {
            this.openedComboboxBrands_editCollection = false;
        }

        if (this.openedComboboxCollections_editCollection)
        {
            this.openedComboboxCollections_editCollection = false;
        }

        if (this.openedComboboxType_editCollection)
        {
            this.openedComboboxType_editCollection = false;
        }

        if (this.openedComboboxUnits_editCollection)
        {
            this.openedComboboxUnits_editCollection = false;
        }

        if (this.onShowActionsForBrandWindow)
        {
            this.OpenCloseActionsForBrandWindow(false);
        }

        if (this.onShowActionsForBrandWindow)
        {
            this.OpenCloseActionsForBrandWindow(false);
        }

        if (this.onShowChangeAddTilesModeWindow)
        {
            this.OpenCloseChangeAddTilesModeWindow(false);
        }

        if (this.onShowEditCollectionWindow)
        {
            this.OpenCloseEditCollectionWindow(false);
        }

        if(this.onShowChangeCollectionWindow)
        {
            this.OpenCloseChangeCollectionWindow(false);
        }

        if (this.onShowVirtualKeyboard)
        {
            this.OpenCloseVirtualKeyboard(false);
        }
    }
    #endregion

    #region Open Windows

    /// <summary>
    /// Overloads for the common cases; they fill in no cancel button and WaitReason.Other.
    /// </summary>
    public void OpenWaitWindow(string _text)
    {
        this.OpenWaitWindow(_text, false, WaitReason.Other);
    }

    public void OpenWaitWindow(string _text, bool _allowCancelWaitWindow)
    {
        this.OpenWaitWindow(_text, _allowCancelWaitWindow, WaitReason.Other);
    }

    /// <summary>
    /// Sets every wait-window field together and calls SetLastTouchTime(false), as CloseWaitWindow
    /// also does, so both opening and closing the overlay are reported to the input manager.
    /// </summary>
    public void OpenWaitWindow(string _text, bool _allowCancelWaitWindow, WaitReason _waitReason)
    {
        this.onShowWaitWindow = true;
        this.textForWaitWindow = _text;
        this.allowCancelWaitWindow = _allowCancelWaitWindow;
        this.waitReason = _waitReason;
        this.links.inputManager.SetLastTouchTime(false);

    }

    public void CloseWaitWindow()
    {
        this.onShowWaitWindow = false;
        this.links.inputManager.SetLastTouchTime(false);
    }

    /// <summary>
    /// Enters window placement mode. It sets the flag, deselects any selected size, then for every
    /// wall refreshes the visibility of the wall size and of each window's size and enables the
    /// wall's extra collider; a second pass refreshes every door size. The flag is set before the
    /// refresh, so the refresh runs with the mode already active. FinishAddWindow or
    /// CancelAddWindow must follow to turn the colliders off again.
    /// </summary>
    public void StartAddWindow()
    {
        this.onAddWindow = true;
        this.links.roomCreator.DeselectSizes();
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(true);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
    }

    /// <summary>
    /// Leaves window placement mode and places a window on the chosen wall. It first clears the
    /// flag, refreshes all size visibility and disables every extra collider, then colors the
    /// chosen wall with the room-top color and calls InsertWindow with -1 for both size values and
    /// a zero vector. Door sizes are refreshed once more after the insertion, and all visual sizes
    /// are updated last so the labels match the changed wall.
    /// </summary>
    public void FinishAddWindow(Wall _wall)
    {
        this.onAddWindow = false;

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(false);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }

        _wall.SetWallColor(this.links.general.wallColor_roomTop);
        this.links.roomCreator.InsertWindow(_wall, -1f, -1f, Vector2.zero);

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
        this.links.cameraManager.UpdateAllVisualSizes(false);
    }

    /// <summary>
    /// Leaves window placement mode without inserting anything: it clears the flag, refreshes all
    /// size visibility, disables every extra collider and updates the visual sizes. CloseAllDialogs
    /// uses it to drop a pending placement.
    /// </summary>
    public void CancelAddWindow()
    {
        this.onAddWindow = false;
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(false);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
        this.links.cameraManager.UpdateAllVisualSizes(false);
    }

    /// <summary>
    /// Enters door placement mode with the same steps as StartAddWindow, but raises onAddDoor.
    /// FinishAddDoor or CancelAddDoor must follow to turn the extra colliders off.
    /// </summary>
    public void StartAddDoor()
    {
        this.onAddDoor = true;
        this.links.roomCreator.DeselectSizes();
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(true);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
    }

    /// <summary>
    /// Leaves door placement mode and inserts a door on the chosen wall with InsertDoor, passing
    /// -1, a zero vector and false. The cleanup, the wall coloring, the door-size refresh after
    /// insertion and the final visual-size update follow the same order as FinishAddWindow.
    /// </summary>
    public void FinishAddDoor(Wall _wall)
    {
        this.onAddDoor = false;
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(false);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
        _wall.SetWallColor(this.links.general.wallColor_roomTop);
        this.links.roomCreator.InsertDoor(_wall, -1f, Vector2.zero, false);

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
        this.links.cameraManager.UpdateAllVisualSizes(false);
    }

    /// <summary>
    /// Leaves door placement mode without inserting, with the same cleanup as CancelAddWindow.
    /// </summary>
    public void CancelAddDoor()
    {
        this.onAddDoor = false;
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            wall.wallSize.TuneVisiblitySizes();
            wall.SetExtraColliderEnabled(false);
            foreach (Item window in wall.windows)
            {
                window.windowSize.TuneVisiblitySizes();
            }
        }

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item door in wall.doors)
            {
                door.doorSize.TuneVisiblitySizes();
            }
        }
        this.links.cameraManager.UpdateAllVisualSizes(false);
    }

    /// <summary>
    /// Enters room drawing mode. The ground renderer is shown and the ground moved under camera_in
    /// at a height of -2. The draw-room camera size is set to 2 on first use, when the stored size
    /// is still 0; after that the stored size is applied again, so the zoom from a previous drawing
    /// session is kept.
    /// </summary>
    public void StartDrawRoom()
    {
        this.onDrawRoom = true;
        this.links.ground.GetComponent<Renderer>().enabled = true;
        this.links.ground.transform.position = new Vector3(this.links.cameraManager.camera_in.transform.position.x, -2f, this.links.cameraManager.camera_in.transform.position.z);

        if (this.links.cameraManager.cameraSizeForDrawRoom == 0f)
        {
            this.links.cameraManager.SetCameraSizeForDrawRoom(2f);
        }
        else
        {
            this.links.cameraManager.SetCameraSizeForDrawRoom(this.links.cameraManager.cameraSizeForDrawRoom);
        }
    }

    /// <summary>
    /// Leaves room drawing mode and hides the ground again; the ground position is left where
    /// StartDrawRoom put it.
    /// </summary>
    public void FinishDrawRoom()
    {
        this.onDrawRoom = false;
        this.links.ground.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Opening first closes the budget window if it is shown, so the two are never open together,
    /// and clears the password field. On both opening and closing, a CreateDesignProject learning
    /// tip is set to None.
    /// </summary>
    public void OpenCloseAskPrintWindow(bool _value)
    {
        if (_value)
        {
            if (this.onShowBudgetWindow)
                this.OpenCloseBudgetWindow(false);
            this.onShowAskPrintWindow = _value;

            this.enteredPassword = string.Empty;
        }
        else
        {
            this.onShowAskPrintWindow = _value;
        }

        if (this.currentLearntip == Learntip.CreateDesignProject)
        {
            ChangeCurrentLearntip(Learntip.None);
        }
    }

    /// <summary>
    /// Clears the password field on both opening and closing.
    /// </summary>
    public void OpenCloseAskQuitSanvizWindow(bool _value)
    {
        this.onShowAskQuitWindow = _value;

        this.enteredPassword = string.Empty;
    }

    /// <summary>
    /// Only Tablet and PC modes react; in the other modes both opening and closing are ignored and
    /// the flag keeps its value.
    /// </summary>
    public void OpenCloseUpdaterWindow(bool _value)
    {
        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.PC)
        {
            this.onShowUpdaterWindow = _value;
        }
    }

    /// <summary>
    /// Coroutine that opens or closes the render image window for the selected collection. If the
    /// collection image is not loaded yet, it shows a wait window, yields three end-of-frame waits
    /// and then runs the parser's LoadRenderImage with the requested image index. If the image is
    /// loaded, it sets the image index, shows the window and closes the wait window. Closing hides
    /// the window, makes the GUI camera background white in Tablet mode and unloads the image in PC
    /// mode or when a particular version flag in settingsManager is off.
    /// </summary>
    public IEnumerator OpenCloseRenderWindow(bool _value, int _imageIndex = 0)
    {
        if (_value)
        {
            if (!this.links.parser.selectedCollection.collectionImageLoaded)
            {
                this.OpenWaitWindow(Translator.GetString("Загрузка изображения"), false);
                // The three end-of-frame waits let the wait overlay be drawn before the load
                // begins.
                int count = 0;
                while (count < 3)
                {
                    yield return new WaitForEndOfFrame();
                    count++;
                }
                yield return StartCoroutine(this.links.parser.LoadRenderImage(this.links.parser.selectedCollection, false, _imageIndex, true, true));
            }
            else
            {
                this.links.parser.selectedCollection.currentImageUri = _imageIndex;
                this.onShowRenderWindow = _value;
                this.CloseWaitWindow();
            }
        }
        else
        {
            if (this.guiMode == GUIMode.Tablet)
            {
                this.links.cameraManager.camera_gui.backgroundColor = Color.white;
            }
            this.onShowRenderWindow = _value;
            if (this.guiMode == GUIMode.PC || !this.links.settingsManager.isWelrivexVersion)
                this.links.parser.UnloadRenderImage(this.links.parser.selectedCollection, true, false);
        }
    }

    /// <summary>
    /// Opens or closes the dialog for editing room item sizes. Opening releases render texture 1,
    /// writes the entered-size strings of every room item from its stored size, sets the item being
    /// changed, builds its preview and enables the preview camera. Closing applies the entered
    /// sizes, clears the changed item, deletes the preview and disables the camera. In both
    /// directions it stamps the time, and in Online and PC modes it resets the item size text
    /// fields.
    /// </summary>
    public void OpenCloseItemSizesWindow(bool _value, RoomItem _roomItem)
    {
        this.openCloseItemSizesWindowLastTime = Time.realtimeSinceStartup;
        if (_value)
        {
            this.links.general.ReleaseRenderTextures(1);
            this.onShowItemSizesWindow = _value;
            for (int i = 0; i < this.links.roomCreator.roomItems.Count; i++)
            {
                RoomItem tempRoomItem = this.links.roomCreator.roomItems[i];
                // Sizes are stored in metres and shown multiplied by 1000: a size of 0.75 becomes
                // "750". The fourth component is written only for items whose entered-size array
                // has more than three entries.
                tempRoomItem.ChangeEnteredSize((tempRoomItem.roomItemSize.x * 1000f).ToString(SettingsManager.measurementSystemFormatToString), 0);
                tempRoomItem.ChangeEnteredSize((tempRoomItem.roomItemSize.y * 1000f).ToString(SettingsManager.measurementSystemFormatToString), 1);
                tempRoomItem.ChangeEnteredSize((tempRoomItem.roomItemSize.z * 1000f).ToString(SettingsManager.measurementSystemFormatToString), 2);

                if (tempRoomItem.roomItemEnteredSize.Length > 3)
                {
                    tempRoomItem.ChangeEnteredSize((tempRoomItem.roomItemSize.w * 1000f).ToString(SettingsManager.measurementSystemFormatToString), 3);
                }
            }
            this.links.roomCreator.changedRoomItem = _roomItem;
            this.links.roomCreator.CreateItemPreview();
            this.links.cameraManager.camera_previewItem.enabled = _value;
        }
        else
        {
            this.onShowItemSizesWindow = _value;
            // ApplyItemSizes(-1) must run before changedRoomItem is cleared and the preview
            // deleted, because it reads both; closing with no changed item set would fail inside
            // it.
            this.ApplyItemSizes(-1);
            this.links.roomCreator.changedRoomItem = null;
            this.links.roomCreator.DeleteItemPreview();
            this.links.cameraManager.camera_previewItem.enabled = _value;
        }

        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.links.guiManagerOnline.ResetTextfields_itemSizes();
        }
    }

    /// <summary>
    /// Opening sets the CreateDesignProject learning tip to None. In Tablet and Mobile modes the
    /// inside camera is off while the window is shown and on again after it closes; the other modes
    /// leave the camera alone.
    /// </summary>
    public void OpenCloseBudgetWindow(bool _value)
    {
        if (_value)
        {
            if (this.currentLearntip == Learntip.CreateDesignProject)
            {
                ChangeCurrentLearntip(Learntip.None);
            }
            this.onShowBudgetWindow = _value;
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile)
                this.links.cameraManager.SetCameraInEnabled(false);
        }
        else
        {
            this.onShowBudgetWindow = _value;
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile)
                this.links.cameraManager.SetCameraInEnabled(true);
        }
    }

    /// <summary>
    /// Opens or closes the full-screen editor for the selected wall's layout. Opening releases
    /// render texture 0, enables the wall camera over the whole screen, resets both scrollbars,
    /// moves the selected wall onto the CurrentWall layer, starts the coroutine that positions the
    /// camera and disables the inside camera. Closing turns the inside camera back on if needed,
    /// disables the wall camera, restores the wall's layer by its kind, updates the camera view and
    /// deletes interval and frame lines. layouter.selectedWall must be set on both paths.
    /// </summary>
    public void OpenCloseEditWallLayoutWindow(bool _value)
    {
        if (_value)
        {
            this.onShowEditWallLayoutWindow = _value;
            this.links.general.ReleaseRenderTextures(0);
            this.links.cameraManager.camera_wall.enabled = _value;
            this.cameraHorizontalScrollbarValue = 0f;
            this.cameraVerticalScrollbarValue = 0f;

            this.links.general.SetLayerForWall(this.links.layouter.selectedWall, "CurrentWall", false);
            this.links.cameraManager.camera_wall.pixelRect = new Rect(0f, 0f, Screen.width, Screen.height);
            StartCoroutine(this.links.cameraManager.SetCameraStartPositionInLayoutWindow());
            if (this.links.layouter.selectedWall.isMiniWall)
            {
                this.links.cameraManager.SetCameraInEnabled(false);
            }
            else
                this.links.cameraManager.SetCameraInEnabled(false);

            // When intervals are drawn as a texture, interval lines are built for the wall on
            // opening with a width of 0.01.
            if (this.links.graphicsSettingsManager.intervalsAsTexture)
            {
                this.links.layouter.selectedWall.CreateIntervalLinesForWall(this.links.exporter.intervalLineMat, 0.01f);
            }
        }
        else
        {
            this.onShowEditWallLayoutWindow = _value;
            this.links.general.ReleaseRenderTextures(0);
            if (!this.links.cameraManager.camera_in.enabled)
                this.links.cameraManager.SetCameraInEnabled(true);

            this.links.cameraManager.camera_wall.enabled = _value;

            // The layer goes back by kind: mini walls to BoxWall, floors to Floor and the rest to
            // Wall.
            if (this.links.layouter.selectedWall.isMiniWall)
                this.links.general.SetLayerForWall(this.links.layouter.selectedWall, "BoxWall", true);
            else if (this.links.layouter.selectedWall.isFloor)
                this.links.general.SetLayerForWall(this.links.layouter.selectedWall, "Floor", true);
            else
                this.links.general.SetLayerForWall(this.links.layouter.selectedWall, "Wall", true);

            this.links.cameraManager.UpdateCameraView(false);
            this.links.layouter.selectedWall.DeleteIntervalLines();
            this.links.layouter.selectedWall.DeleteFrameLinesToTile();

            // For a mini wall with texture intervals, the lines just deleted are built again with
            // the wall's own tilesInterval, together with the frame of the selected tile, so they
            // stay visible in the room view.
            if (this.links.layouter.selectedWall.isMiniWall && this.links.graphicsSettingsManager.intervalsAsTexture)
            {
                this.links.layouter.selectedWall.CreateIntervalLinesForWall(this.links.exporter.intervalLineMat, this.links.layouter.selectedWall.tilesInterval);
                if (this.links.layouter.selectedTile)
                {
                    this.links.layouter.selectedTile.tileWall.CreateFrameLinesForTile(this.links.layouter.selectedTile, this.links.exporter.frameLineMat);
                }
            }

            // Closing also ends any pending choice of a wall for a hollow.
            if (this.links.roomCreator.onSelectWallForHollow)
                this.links.roomCreator.onSelectWallForHollow = false;
        }
    }

    public void OpenCloseIntervalsSettingsWindow(bool _value)
    {
        this.onShowIntervalsSettingsWindow = _value;
    }

    public void OpenCloseChangeBorderLayoutModeWindow(bool _value)
    {
        this.onShowChangeBorderLayoutModeWindow = _value;
    }

    public void OpenCloseBadSizeTicSelectWarningWindow(bool _value)
    {
        this.onShowBadSizeTicSelectWarningWindow = _value;
    }

    /// <summary>
    /// Closing also clears tic_otherSize_global, so the tile that triggered the warning is not kept
    /// afterwards.
    /// </summary>
    public void OpenCloseBadSizeTileReplaceWarningWindow(bool _value)
    {
        this.onShowBadSizeTileReplaceWarningWindow = _value;
        if (!_value)
            this.tic_otherSize_global = null;
    }

    public void OpenCloseBadSizeOneBorderWindow(bool _value)
    {
        this.onShowBadSizeOneBorderWindow = _value;
    }

    public void OpenCloseFloorTileOnWallWarningWindow(bool _value)
    {
        this.onShowFloorTileOnWallWarningWindow = _value;
    }

    public void OpenCloseWallTileOnFloorWarningWindow(bool _value)
    {
        this.onShowWallTileOnFloorWarningWindow = _value;
    }

    public void OpenCloseDecorOnEmptyWallWarningWindow(bool _value)
    {
        this.onShowDecorOnEmptyWallWarningWindow = _value;
    }

    public void OpenCloseBadSizeDecorWindow(bool _value)
    {
        this.onShowBadSizeDecorWindow = _value;
    }

    #region SanvizOnlineAPI
    /// <summary>
    /// Only opening clears a CreateDesignProject learning tip; closing leaves the tip unchanged.
    /// </summary>
    public void OpenCloseSaveDesignProjectWindow(bool _value)
    {
        this.onShowSaveDesignProjectWindow = _value;
        if (_value && this.currentLearntip == Learntip.CreateDesignProject)
        {
            ChangeCurrentLearntip(Learntip.None);
        }
    }

    public void OpenCloseFastSaveFullProjectWindow(bool _value)
    {
        this.onShowFastSaveFullProjectWindow = _value;
        if (_value && this.currentLearntip == Learntip.CreateDesignProject)
        {
            ChangeCurrentLearntip(Learntip.None);
        }
    }

    /// <summary>
    /// Opening refreshes the save list. Tablet, PC and Mobile scan local saves with argument 0 and
    /// clear the filter string; Online shows a wait window and starts the coroutine that fetches
    /// the list. Terminal mode only sets the flag.
    /// </summary>
    public void OpenCloseSaveProjectWindow(bool _value)
    {
        this.onShowSaveProjectWindow = _value;
        if (_value)
        {
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Mobile)
            {
                this.links.saver.CheckSaves_offline(0);
                this.links.saver.savesFilterString = string.Empty;
            }
            else if (this.guiMode == GUIMode.Online)
            {
                this.OpenWaitWindow(Translator.GetString("Идёт получение списка сохранений"), false);
                StartCoroutine(this.links.saver.CheckSaves_online());
            }

        }
    }

    /// <summary>
    /// Works like the save window, but the local scan gets argument 1.
    /// </summary>
    public void OpenCloseLoadProjectWindow(bool _value)
    {
        this.onShowLoadProjectWindow = _value;
        if (_value)
        {
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Mobile)
            {
                this.links.saver.CheckSaves_offline(1);
                this.links.saver.savesFilterString = string.Empty;
            }
            else if (this.guiMode == GUIMode.Online)
            {
                this.OpenWaitWindow(Translator.GetString("Идёт получение списка сохранений"), false);
                StartCoroutine(this.links.saver.CheckSaves_online());
            }
        }
    }

    public void OpenCloseOrderFormWindow(bool _value)
    {
        this.onShowOrderFormWindow = _value;
    }

    public void OpenCloseOrderPostInfoWindow(bool _value)
    {
        this.onShowOrderPostInfoWindow = _value;
    }

    public void OpenCloseSyvadexDesignProjectMailPostInfoWindow(bool _value)
    {
        this.onShowSyvadexDesignProjectMailPostInfoWindow = _value;
    }

    public void OpenCloseUploadDesignProjectStatusWindow(bool _value)
    {
        this.onShowUploadDesignProjectStatusWindow = _value;
    }
    #endregion
    /// <summary>
    /// Opening clears onBuyProcess before the window is shown.
    /// </summary>
    public void OpenCloseEmptyOrderWindow(bool _value)
    {
        if (_value)
        {
            this.onBuyProcess = false;
        }
        this.onShowEmptyOrderWindow = _value;
    }

    public void OpenCloseBugReportFormWindow(bool _value)
    {
        this.onShowBugReportFormWindow = _value;
    }

    public void OpenCloseBugReportPostInfoWindow(bool _value)
    {
        this.onShowBugReportPostInfoWindow = _value;
    }

    public void OpenCloseAskFullscreenWarningWindow(bool _value)
    {
        this.onShowFullscreenWarningWindow = _value;
    }

    /// <summary>
    /// Opening moves a ContextMenu learning tip on to CreateDesignProject. Closing sets the static
    /// menu's selected row back to -1, so the next opening starts with no row highlighted.
    /// </summary>
    public void OpenCloseContextMenu(bool _value)
    {
        this.onShowContextMenu = _value;
        if (_value)
        {
            if (this.currentLearntip == Learntip.ContextMenu)
            {
                ChangeCurrentLearntip(Learntip.CreateDesignProject);
            }
        }
        if (!_value)
        {
            contextMenuTile.selectedRowIndex = -1;
        }
    }

    public void OpenCloseDesignProjectLinkWindow(bool _value)
    {
        this.onShowDesignProjectLinkWindow = _value;
    }

    public void OpenCloseWarningTurnOrientationWindow(bool _value)
    {
        this.onShowWarningTurnOrientationWindow = _value;
    }

    /// <summary>
    /// Opening does nothing if the application is already in the ChangeRoom state; otherwise it
    /// switches to that state. Closing returns to the main state through the wrapper, and a
    /// ChangeRoom learning tip moves on to EditRoomSizes.
    /// </summary>
    public void OpenCloseChangeRoomWindow(bool _value)
    {
        if (_value)
        {
            if (this.links.general.currentState == SanvizState.ChangeRoom)
            {
                return;
            }
            this.links.general.ChangeState(SanvizState.ChangeRoom);
        }
        else
        {
            this.links.general.ChangeStateToMainOnlineWrapper_void();
            if (this.currentLearntip == Learntip.ChangeRoom)
            {
                ChangeCurrentLearntip(Learntip.EditRoomSizes);
            }
        }
    }

    /// <summary>
    /// Opening does nothing if the state is already EditRoomSizes. Otherwise it releases render
    /// texture 0, switches state and, for a kitchen, applies the current kitchen creation step
    /// again. Closing releases the texture, returns to the main state and moves the learning tip on
    /// to PlaceRoomItems when it was EditRoomSizes, or ChangeRoom with a drawn room. In Online and
    /// PC modes the room, kitchen wall height and wall size text fields are reset afterwards; the
    /// early return skips that reset.
    /// </summary>
    public void OpenCloseRoomSizesWindow(bool _value)
    {
        if (_value)
        {
            if (this.links.general.currentState == SanvizState.EditRoomSizes)
            {
                return;
            }
            this.links.general.ReleaseRenderTextures(0);
            this.links.general.ChangeState(SanvizState.EditRoomSizes);

            if (this.links.roomCreator.roomMode == RoomMode.Kitchen)
            {
                this.links.roomCreator.SetKitchenCreateStep(this.links.roomCreator.kitchenCreateStep);
            }
        }
        else
        {
            this.links.general.ReleaseRenderTextures(0);
            this.links.general.ChangeStateToMainOnlineWrapper_void();
            if ((this.currentLearntip == Learntip.ChangeRoom && this.links.roomCreator.roomDrawed) || this.currentLearntip == Learntip.EditRoomSizes)
            {
                ChangeCurrentLearntip(Learntip.PlaceRoomItems);
            }

        }

        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.links.guiManagerOnline.ResetTextfields_roomSizes();
            this.links.guiManagerOnline.ResetTextfields_wallHeights_kitchen();
            this.links.guiManagerOnline.ResetTextfields_wallSizes();
        }
    }

    /// <summary>
    /// Opening does nothing if the state is already PlaceRoomItems. Otherwise it resets the item
    /// list scroll, releases render texture 0, switches state and shows a wait window while room
    /// items are still loading. Closing returns to the main state, moves a PlaceRoomItems learning
    /// tip on to ChangeCollection, checks item areas, crops the tiles of every wall again and
    /// builds missing mini walls for items that allow a layout.
    /// </summary>
    public void OpenCloseRoomItemsWindow(bool _value)
    {
        if (_value)
        {
            if (this.links.general.currentState == SanvizState.PlaceRoomItems)
            {
                return;
            }

            this.roomItems_list_scrollValue = 0f;
            this.links.general.ReleaseRenderTextures(0);
            this.links.general.ChangeState(SanvizState.PlaceRoomItems);

            if (!this.links.parser.roomItemsLoadingFinished)
            {
                OpenWaitWindow(Translator.GetString("Подождите" + "\n" + "Идёт загрузка сантехники" + "\n" + "Это может занять до 2 минут"), false);
            }
        }
        else
        {
            this.links.general.ReleaseRenderTextures(0);
            this.links.general.ChangeStateToMainOnlineWrapper_void();

            if (this.currentLearntip == Learntip.PlaceRoomItems)
            {
                ChangeCurrentLearntip(Learntip.ChangeCollection);
            }

            // Item areas are checked before the tiles are cropped again, so the cropping works
            // from the final item placement.
            this.links.layouter.CheckItemsAreas();

            //Порезать все тайлы на стенах по прострелам для сантехники
            foreach (Wall wall in this.links.roomCreator.GetWalls(GetWallsMode.All))
            {
                this.links.layouter.UpdateCroppingOfTilesForWall(wall, true, new int[] { 0, 1, 2, 3 });
            }

            //Создать мини-стены бортов для прямоугольной ванной, если не были созданы
            foreach (Item item in this.links.roomCreator.items)
            {
                // Mini walls are built only for an item that allows a layout and has none yet.
                // DeleteMiniWalls runs first, then six mini walls with indexes 0 to 5 are created,
                // each with tiles unless its index is listed in miniWalls_withoutTiles. Only the
                // new mini walls that received tiles are cropped again.
                if (item.roomItem_01.allowLayoutOptions && item.allowLayoutForItem && item.miniWalls.Count == 0)
                {
                    item.DeleteMiniWalls();
                    for (int i = 0; i < 6; i++)
                    {
                        this.links.roomCreator.CreateMiniWallForItem(item, i, !item.miniWalls_withoutTiles.Contains(i));
                    }
                    //Перерезать созданные в ванной стены
                    foreach (Wall miniwall in item.miniWalls)
                    {
                        if (miniwall.tiles.Count > 0)
                        {
                            this.links.layouter.UpdateCroppingOfTilesForWall(miniwall, false, new int[] { 0, 1, 2, 3 });
                        }
                    }
                }
            }
        }
    }

    public void OpenCloseFullVersionWindow(bool _value)
    {
        this.onShowFullVersionWindow = _value;
    }

    public void OpenCloseBaseEditorWindow(bool _value)
    {
        this.onShowBaseEditorWindow = _value;
    }

    /// <summary>
    /// Opening clears the mobile selection, destroys and forgets any cropped images and chooses the
    /// start folder. In Tablet, Mobile and PC modes the base folder is the content folder on
    /// Android and the root of drive C elsewhere, and it also replaces startImagesFolderUri when
    /// that is empty or no longer exists. The target folder then depends on which dialog is open,
    /// and the browser changes to it according to the mode. Closing hides the browser, clears the
    /// computer and drive change flags and, in TilesImages mode, destroys the loaded thumbnails and
    /// unloads unused assets.
    /// </summary>
    public void OpenCloseFileBrowser(bool _value, FileBrowserMode _mode)
    {
        if (_value)
        {
            this.links.fileBrowser.selectedFiles_fileBrowser_mobile.Clear();
            for (int i = 0; i < this.links.fileBrowser.cropedImages_fileBrowser_mobile.Count; i++)
            {
                if (this.links.fileBrowser.cropedImages_fileBrowser_mobile[i] != null)
                    GameObject.Destroy(this.links.fileBrowser.cropedImages_fileBrowser_mobile[i]);
            }
            this.links.fileBrowser.cropedFiles_fileBrowser_mobile.Clear();
            this.links.fileBrowser.cropedImages_fileBrowser_mobile.Clear();

            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.PC)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    this.links.fileBrowser.startDirUri_fileBrowser_mobile = this.links.parser.contentFolderUri;
                }
                else
                {
                    this.links.fileBrowser.startDirUri_fileBrowser_mobile = "C:" + General.directorySeparator;
                }

                if (this.links.fileBrowser.startImagesFolderUri == string.Empty || !Tools.DirectoryExists(this.links.fileBrowser.startImagesFolderUri))
                {
                    this.links.fileBrowser.startImagesFolderUri = this.links.fileBrowser.startDirUri_fileBrowser_mobile;
                }
            }

            string get_targetFolderUri = string.Empty;

            // The target folder follows the open dialog: the prints folder for ask-print, the
            // saves folder for save or load, and the images folder for edit collection, which
            // overrides the others because it is checked last. With none of these open it stays an
            // empty string.
            if (this.onShowAskPrintWindow)
            {
                get_targetFolderUri = this.links.parser.printsFolderUri;
            }
            else if (this.onShowSaveProjectWindow || this.onShowLoadProjectWindow)
            {
                get_targetFolderUri = this.links.saver.savesFolderUri;
            }

            if (this.onShowEditCollectionWindow)
            {
                get_targetFolderUri = this.links.fileBrowser.startImagesFolderUri;
            }
            
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.PC)
            {
                // In these modes a failure while changing folder is printed and swallowed, so the
                // browser still opens; the else branch for the other modes has no such guard.
                try
                {
                    if (_mode == FileBrowserMode.TilesImages)
                    {
                        this.links.fileBrowser.ChangeCurrentDirectory_Mobile(get_targetFolderUri);
                    }
                    else if (_mode == FileBrowserMode.SaveDirectory || _mode == FileBrowserMode.LoadDirectory || _mode == FileBrowserMode.PrintDirectory)
                    {
                        this.links.fileBrowser.ChangeCurrentDirectory(get_targetFolderUri);
                    }
                }
                catch (Exception ex)
                {
                    print("Ошибка при выборе стартовой папки: " + ex.Message);
                }
            }
            else
            {
                this.links.fileBrowser.ChangeCurrentDirectory(get_targetFolderUri);
            }

            // Directory scroll is always reset on opening, while file scroll is reset only for the
            // TilesImages mode.
            this.fileBrowser_directories_scrollValue = 0f;
            this.onShowFileBrowser = _value;
            this.links.fileBrowser.fileBrowserMode = _mode;
            if (_mode == FileBrowserMode.TilesImages)
            {
                this.fileBrowser_files_scrollValue = 0f;
            }
        }
        else
        {
            this.onShowFileBrowser = _value;
            this.links.fileBrowser.onChangeComputer = false;
            this.links.fileBrowser.onChangeDrive = false;
            if (this.links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
            {
                // Each thumbnail texture is destroyed before the array is replaced with an empty
                // one; UnloadUnusedAssets then frees what no longer has a reference.
                for (int i = 0; i < this.links.fileBrowser.fileTextures_imageBrowser.Length; i++)
                {
                    GameObject.Destroy(this.links.fileBrowser.fileTextures_imageBrowser[i]);
                }
                this.links.fileBrowser.fileTextures_imageBrowser = new Texture2D[] { };
                Resources.UnloadUnusedAssets();
            }
        }
    }

    /// <summary>
    /// The printer list is refreshed before the window is shown, and only on opening.
    /// </summary>
    public void OpenClosePrintersWindow(bool _value)
    {
        if (_value)
        {
            this.links.exporter.UpdatePrinters();
        }

        this.onShowPrintersWindow = _value;
    }

    public void OpenCloseSaveDesignProjectPostInfo(bool _value)
    {
        this.onShowSaveDesignProjectPostInfo = _value;
    }

    public void OpenCloseWarningResetLayout(bool _value)
    {
        this.onShowWarningResetLayout = _value;
    }

    public void OpenCloseWarningCreateNewLayout(bool _value)
    {
        this.onShowWarningCreateNewLayout = _value;
    }

    public void OpenCloseApplicationSettingWindow(bool _value)
    {
        this.onShowApplicationSettingsWindow = _value;
    }

    public void OpenCloseCrackedWindow(bool _value)
    {
        this.onShowCrackedWindow = _value;
    }

    public void OpenCloseEmptyCustomerWindow(bool _value)
    {
        this.onShowEmptyCustomerWindow = _value;
    }


    public void OpenCloseBadSizeWindowWarningWindow_window(bool _value)
    {
        this.onShowBadSizeWindowWarningWindow_window = _value;
    }

    public void OpenCloseExistsOneWindowWarningWindow_window(bool _value)
    {
        this.onShowExistsOneWindowWarningWindow_window = _value;
    }

    public void OpenCloseExistsOneDoorWarningWindow_window(bool _value)
    {
        this.onShowExistsOneDoorWarningWindow_window = _value;
    }

    public void OpenCloseBadSizeDoorWarningWindow_door(bool _value)
    {
        this.onShowBadSizeDoorWarningWindow_door = _value;
    }

    public void OpenCloseExistsOneWindowWarningWindow_door(bool _value)
    {
        this.onShowExistsOneWindowWarningWindow_door = _value;
    }

    public void OpenCloseExistsOneDoorWarningWindow_door(bool _value)
    {
        this.onShowExistsOneDoorWarningWindow_door = _value;
    }

    public void OpenCloseRoomSelfIntersectWarningWindow(bool _value)
    {
        this.onShowRoomSelfIntersectWarningWindow = _value;
    }

    public void OpenCloseChangeBorderReplaceModeWindow(bool _value)
    {
        this.onShowChangeBorderReplaceModeWindow = _value;
    }
    public void OpenCloseOverDecorWindow(bool _value)
    {
        this.onShowOverDecorWindow = _value;
    }
    public void OpenCloseEstrellaWindow(bool _value)
    {
        this.onShowEstrellaWindow = _value;
    }
    #region SANVIZ ONLINE
    public void OpenCloseBriririoWindow(bool _value)
    {
        this.onShowBriririoWindow = _value;
    }
    #endregion
    public void OpenCloseUsernameWindow(bool _value)
    {
        this.onShowUsernameWindow = _value;
    }

    public void OpenCloseResourceUnavailableWindow(bool _value)
    {
        this.onShowResourceUnavailableWindow = _value;
    }

    public void OpenCloseContentObsoleteWindow(bool _value)
    {
        this.onShowContentObsoleteWindow = _value;
    }

    public void OpenClosePannoTilesDeficitWindow(bool _value)
    {
        this.onShowPannoTilesDeficit = _value;
    }

    public void OpenCloseBadSizePannoWindow(bool _value)
    {
        this.onShowBadSizePanno = _value;
    }

    public void OpenCloseSaveForExitWindow(bool _value)
    {
        this.onShowSaveForExitWindow = _value;
    }

    public void OpenCloseUnitMoneyWindow(bool _value)
    {
        this.onShowUnitMoneyWindow = _value;
    }

    public void OpenCloseItemColorWindow(bool _value)
    {
        this.onShowItemColorWindow = _value;
    }

    public void OpenCloseApplicationMenuWindow(bool _value)
    {
        this.onShowApplicationMenuWindow = _value;
        this.timeOfOpenWindows_01 = Time.realtimeSinceStartup;
    }

    public void OpenCloseMenuOtherPanel(bool _value)
    {
        this.onShowMenuOtherPanel = _value;
    }

    /// <summary>
    /// Runs on opening and on closing. It clears a CreateDesignProject learning tip. If the list of
    /// mail addresses is empty, it adds the default design-project address when one is set, then
    /// one more fixed entry, incrementing countMails for each. It also clears the mobile manager's
    /// terminal send flag, so links.guiManagerMobile must exist even in the online modes.
    /// </summary>
    public void OpenCloseSendDesignProjectWindow(bool _value)
    {
        if (this.currentLearntip == Learntip.CreateDesignProject)
        {
            ChangeCurrentLearntip(Learntip.None);
        }

        if (this.links.social.mailsToSendDesignProject.Count == 0)
        {
            if (this.links.settingsManager.defaultMailDesignProject != string.Empty)
            {
                this.links.social.mailsToSendDesignProject.Add(this.links.settingsManager.defaultMailDesignProject);
                this.links.social.countMails++;
            }

            this.links.social.mailsToSendDesignProject.Add("example@mail.ru");
            this.links.social.countMails++;
        }
        this.links.guiManagerMobile.terminalSendDesignProjectToMailWindow = false;
        this.onShowSendDesignProjectWindow = _value;
    }

    /// <summary>
    /// Does nothing at all when alternativeLoadBase is set. Opening clears the temp folder,
    /// disables the inside camera, numbers every collection, tic and brand with a new editorID, and
    /// then builds brandsTemp_01 as a copy of the brands without cloned border or decor tiles. If
    /// the application is not activated and the shop is not disabled, the first shop status window
    /// is opened too. Closing enables the camera again and clears the collection being edited.
    /// </summary>
    public void OpenCloseEditCollectionWindow(bool _value)
    {
        if (this.links.settingsManager.alternativeLoadBase)
        {
            return;
        }

        this.onShowEditCollectionWindow = _value;
        if (_value)
        {
            this.links.parser.ClearTempFolder();
            this.links.cameraManager.SetCameraInEnabled(false);

            //Clear temp brands list
            this.links.parser.brandsTemp_01.Clear();
            //Generate editorID's for all TICs in Collections
            this.links.collectionEditor.lastEditorID = 0;
            // editorIDs count up from 0 across collections and their tics first, then brands. With
            // two collections holding two tiles and one tile and two brands: collection A gets 0,
            // its tiles 1 and 2, collection B gets 3, its tile 4, and the brands get 5 and 6.
            // lastEditorID ends one past the last ID given out.
            List<Collection> collections = Parser.GetAllCollectionsForBrands(this.links.parser.brands);
            foreach (Collection collection in collections)
            {
                collection.editorID = this.links.collectionEditor.lastEditorID;
                this.links.collectionEditor.lastEditorID++;
                foreach (TileInCollection tic in collection.tics)
                {
                    tic.editorID = this.links.collectionEditor.lastEditorID;
                    this.links.collectionEditor.lastEditorID++;
                }
            }
            //Generate editorID's for Brands
            foreach (Brand brand in this.links.parser.brands)
            {
                brand.editorID = this.links.collectionEditor.lastEditorID;
                this.links.collectionEditor.lastEditorID++;
            }
            // The copy is made after the numbering, so it is taken from brands that already carry
            // the new editorIDs.
            this.links.parser.brandsTemp_01 = this.links.parser.CreateCopyOfBrands(this.links.parser.brands);

            List<Collection> tempCollections = Parser.GetAllCollectionsForBrands(this.links.parser.brandsTemp_01);
            foreach (Collection tempCollection in tempCollections)
            {
                // i is decremented after each RemoveAt, so the element that moves into the removed
                // slot is checked as well; two cloned tiles in a row are both removed.
                for (int i = 0; i < tempCollection.tics.Count; i++)
                {
                    TileInCollection tic = tempCollection.tics[i];
                    if (tic.ticIsClonedBorderOrDecor)
                    {
                        tempCollection.tics.RemoveAt(i);
                        i--;
                    }
                }
            }
            if (this.links.general.activationState_mobile != ActivationState.Activated && !this.links.general.shopDisabled)
            {
                this.OpenCloseShopStatus_01(true);
            }
        }
        else
        {
            this.links.cameraManager.SetCameraInEnabled(true);
            this.links.collectionEditor.collectionForEditCollectionWindow = null;
        }
    }

    /// <summary>
    /// Opening fills the name field from collectionEditor.brandForActions_editCollection, which
    /// must be set at that point.
    /// </summary>
    public void OpenCloseRenameBrandWindow(bool _value)
    {
        this.onShowRenameBrandWindow = _value;
        if (_value)
        {
            this.brandNameFieldValue_renameBrand = this.links.collectionEditor.brandForActions_editCollection.brandName;
        }
    }

    /// <summary>
    /// Opening fills the name field from the collection chosen for actions, which must be set at
    /// that point.
    /// </summary>
    public void OpenCloseRenameCollectionWindow(bool _value)
    {
        this.onShowRenameCollectionWindow = _value;
        if (_value)
        {
            this.collectionNameFieldValue_renameCollection = this.links.collectionEditor.collectionForActions_editCollection.collectionName;
        }
    }

    public void OpenCloseDeleteBrandWindow(bool _value)
    {
        this.onShowDeleteBrandWindow = _value;
    }

    public void OpenCloseDeleteCollectionWindow(bool _value)
    {
        this.onShowDeleteCollectionWindow = _value;
    }

    public void OpenCloseDeleteTilesWindow(bool _value)
    {
        this.onShowDeleteTilesWindow = _value;
    }

    public void OpenCloseAddTilesFromExternalBrowserWindow(bool _value)
    {
        this.onShowAddTilesFromExtenralBrowserWindow = _value;
    }

    public void OpenCloseValidateImagesFromWebWindow(bool _value)
    {
        this.onShowValidateImagesFromWebWindow = _value;
    }

    public void OpenCloseChangeAddTilesModeWindow(bool _value)
    {
        this.onShowChangeAddTilesModeWindow = _value;
    }

    public void OpenCloseChangeBrowserWindow(bool _value)
    {
        this.onShowChangeBrowserWindow = _value;
    }

    public void OpenCloseInternalBrowser(bool _value)
    {
    }

    /// <summary>
    /// Opening sets the proposed name of the new brand to a translated default.
    /// </summary>
    public void OpenCloseRenameCreatedBrandWindow(bool _value)
    {
        this.onShowRenameCreatedBrand = _value;
        if (_value)
        {
            this.links.collectionEditor.nameForCreatedBrand = Translator.GetString("Новый бренд");
        }
    }

    /// <summary>
    /// Opening sets the proposed name of the new collection to a translated default.
    /// </summary>
    public void OpenCloseRenameCreatedCollectionWindow(bool _value)
    {
        this.onShowRenameCreatedCollection = _value;
        if (_value)
        {
            this.links.collectionEditor.nameForCreatedCollection = Translator.GetString("Новая коллекция");
        }
    }

    public void OpenCloseActionsForBrandWindow(bool _value)
    {
        this.onShowActionsForBrandWindow = _value;
    }

    public void OpenCloseActionsForCollectionWindow(bool _value)
    {
        this.onShowActionsForCollectionWindow = _value;
    }

    /// <summary>
    /// Webcam textures are created on opening and deleted on closing, so they exist only while the
    /// photo window is shown.
    /// </summary>
    public void OpenClosePhotoWindow(bool _value)
    {
        this.onShowPhotoWindow = _value;
        if (_value)
        {
            this.links.general.CreateWebcamtextures();
        }
        else
        {
            this.links.general.DeleteWebcamtextures();
        }
    }

    /// <summary>
    /// The crop limits go back to the full image, (0, 0, 1, 1), on both opening and closing. The
    /// image to crop is replaced only when opening with a non-null texture; otherwise the previous
    /// one stays.
    /// </summary>
    public void OpenCloseCropImageWindow(bool _value, Texture2D _imageForCrop)
    {
        this.onShowCropImageWindow = _value;
        if (_value && _imageForCrop != null)
        {
            this.links.collectionEditor.imageForCrop = _imageForCrop;
        }
        this.links.collectionEditor.cropImage_limits = new Vector4(0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Stamps the time and, in the mobile modes, clears both collection search strings on opening
    /// and closing. Opening shows the collection being edited while a tile is being added, and the
    /// selected collection otherwise, without changing the palette. Closing moves a
    /// ChangeCollection learning tip on to MoveTile.
    /// </summary>
    public void OpenCloseChangeCollectionWindow(bool _value)
    {
        this.onShowChangeCollectionWindow = _value;
        this.timeOfOpenWindows_01 = Time.realtimeSinceStartup;
        if (guiMode == GUIMode.Mobile || guiMode == GUIMode.Tablet || guiMode == GUIMode.Terminal)
        {
            links.guiManagerMobile.searchCollectionString = string.Empty;
            links.guiManagerMobile.previousSearchCollectionString = string.Empty;
        }
        if (_value)
        {
            if (this.links.collectionEditor.onAddTile)
            {
                ChangeCollectionForChangeCollectionWindow(this.links.collectionEditor.collectionForEditCollectionWindow, false);
            }
            else
            {
                ChangeCollectionForChangeCollectionWindow(this.links.parser.selectedCollection, false);
            }
        }
        else
        {
            if (this.currentLearntip == Learntip.ChangeCollection)
            {
                ChangeCurrentLearntip(Learntip.MoveTile);
            }
        }
    }

    public void OpenCloseChangeBrandWindow(bool _value)
    {
        this.onShowChangeBrandWindow = _value;
    }

    /// <summary>
    /// Opening applies the current zips browser mode again, so its listing is refreshed.
    /// </summary>
    public void OpenCloseZipsBrowser(bool _value)
    {
        this.onShowZipsBrowser = _value;
        if (_value)
        {
            this.links.collectionEditor.ChangeZipsBrowserMode(this.links.collectionEditor.zipsBrowserMode);
        }
    }

    /// <summary>
    /// virtualKeyboardReseted is cleared in both directions, so the first key after the keyboard
    /// opens replaces the text it was opened with.
    /// </summary>
    public void OpenCloseVirtualKeyboard(bool _value)
    {
        this.onShowVirtualKeyboard = _value;
        this.virtualKeyboardReseted = false;
   
    }

    public void OpenCloseSendDesignProjectPostInfo(bool _value)
    {
        this.onShowSendDesignProjectPostInfo = _value;
    }

    public void OpenCloseDesignProjectSettingsWindow(bool _value)
    {
        this.onShowDesignProjectSettingsWindow = _value;
    }

    public void OpenCloseMailSendingSettingsWindow(bool _value)
    {
        this.onShowMailSendingSettingsWindow = _value;
    }

    public void OpenCloseTabletsSyncSettingsWindow(bool _value)
    {
        this.onShowTabletsSyncSettingsWindow = _value;
    }

    public void OpenCloseCollectionEditorSettingsWindow(bool _value)
    {
        this.onShowCollectionEditorSettingsWindow = _value;
    }

    public void OpenCloseOtherSettingsWindow(bool _value)
    {
        this.onShowOtherSettingsWindow = _value;
    }

    public void OpenCloseShopStatus_01(bool _value)
    {
        this.onShowShopStatus_01 = _value;
    }

    public void OpenCloseShopStatus_02(bool _value)
    {
        this.onShowShopStatus_02 = _value;
    }

    public void OpenCloseShopStatus_03(bool _value)
    {
        this.onShowShopStatus_03 = _value;
    }

    public void OpenCloseShopStatusUnknownWarning(bool _value)
    {
        this.onShowShopStatusUnknownWarning = _value;
    }

    public void OpenCloseShopMailWarning(bool _value)
    {
        this.onShowShopMailWarning = _value;
    }

    /// <summary>
    /// Opening sets the number of additional tiles to buy to 1 on the mobile manager.
    /// </summary>
    public void OpenCloseShopWindow(bool _value)
    {
        this.onShowShopWindow = _value;
        if (_value)
        {
            this.links.guiManagerMobile.countAdditionTilesLimitForBuy = 1;
        }
    }

    public void OpenCloseBuyProWindow(bool _value)
    {
        this.onShowBuyProWindow = _value;
    }

    public void OpenCloseChangeBorderWallsCountWindow(bool _value)
    {
        this.onShowChangeBorderWallsCountWindow = _value;
    }

    public void OpenCloseChangeRemoveBorderWallsCountWindow(bool _value)
    {
        this.onShowChangeRemoveBorderWallsCountWindow = _value;
    }

    public void OpenCloseChangeReplaceBorderWallsCountWindow(bool _value)
    {
        this.onShowChangeReplaceBorderWallsCountWindow = _value;
    }

    /// <summary>
    /// Opening clears the entered password.
    /// </summary>
    public void OpenCloseApplicationPasswordWindow(bool _value)
    {
        this.onShowApplicationPasswordWindow = _value;
        if (_value)
        {
            this.enteredPassword = string.Empty;
        }
    }

    public void OpenClosePreResetWindow(bool _value)
    {
        this.onShowPreResetWindow = _value;
    }

    public void OpenCloseDoneScreenshotWindow(bool _value)
    {
        this.onShowDoneScreenshotWindow = _value;
    }

    public void OpenCloseApplicationsStatisticsWindow(bool _value)
    {
        this.onShowApplicationStatisticsWindow = _value;
    }

    public void OpenClosePrintWarningWindow(bool _value)
    {
        this.onShowPrintWarningWindow = _value;
    }

    /// <summary>
    /// In Online and PC modes the move-row text fields are reset on both opening and closing.
    /// </summary>
    public void OpenCloseMoveRowWindow(bool _value)
    {
        this.onShowMoveRowWindow = _value;
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.links.guiManagerOnline.ResetTextfields_moveRow();
        }
    }

    /// <summary>
    /// Closing rebuilds the list of displayed saves, so the search result is applied when the
    /// window goes away.
    /// </summary>
    public void OpenCloseSearchSaveWindow(bool _value)
    {
        this.onShowSearchSaveWindow = _value;
        if (!_value)
            this.links.saver.CreateDisplayedSavesList();
    }

    public void OpenCloseActivationWindow(bool _value)
    {
        this.onShowActivationWindow = _value;
    }

    public void OpenCloseActivationStatusWindow(bool _value)
    {
        this.onShowActivationStatusWindow = _value;
    }

    /// <summary>
    /// In PC and Online modes the hollow size text fields are reset on both opening and closing.
    /// </summary>
    public void OpenCloseHollowSizesWindow(bool _value)
    {
        this.onShowHollowSizesWindow = _value;
        if (this.links.guiManager.guiMode == GUIMode.PC || this.links.guiManager.guiMode == GUIMode.Online)
        {
            this.links.guiManagerOnline.ResetTextfields_hollowSizes();
        }
    }

    public void OpenCloseMinimumCostOrderWarningWindow(bool _value)
    {
        this.onShowMinimumCostOrderWarningWindow = _value;
    }

    #region SANVIZ ONLINE
    /// <summary>
    /// Opening also starts the coroutine that uploads the design project; closing only hides the
    /// window.
    /// </summary>
    public void OpenCloseSyraviaProjectCodeWindow(bool _value)
    {
        this.onShowSyraviaProjectCodeWindow = _value;
        if (_value)
        {
            StartCoroutine(this.links.social.UploadDesignProject_Syvadex());
        }
    }
    #endregion


    public void OpenCloseScrapsSettingsWindow(bool _value)
    {
        this.onShowScrapsSettingsWindow = _value;
    }

    /// <summary>
    /// Opening copies the selected wall's interval color into general.intervalsCustomColor through
    /// Color32, which rounds each channel to 8 bits, and in Online and PC modes marks the three RGB
    /// text fields for reset. Closing applies the edited color to every wall including mini walls
    /// when applyForAllWalls_setTilesIntervals is set, otherwise only to the selected wall, and
    /// sets the interval line material to the same color.
    /// </summary>
    public void OpenCloseIntervalsCustomColorWindow(bool _value)
    {
        this.onShowIntervalsCustomColorWindow = _value;
        if (_value)
        {
            this.links.general.intervalsCustomColor = (Color32)this.links.layouter.selectedWall.tilesIntervalColor;
            if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
            {
                this.links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
                this.links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
                this.links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
            }
        }
        else
        {
            List<Wall> get_walls = new List<Wall>();

            if (this.links.layouter.applyForAllWalls_setTilesIntervals)
            {
                get_walls = this.links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);
            }
            else
            {
                get_walls.Add(this.links.layouter.selectedWall);
            }

            foreach (Wall wall in get_walls)
            {
                wall.tilesIntervalColor = this.links.general.intervalsCustomColor;

                wall.SetWallColor(this.links.general.intervalsCustomColor);
            }

            this.links.exporter.intervalLineMat.color = this.links.general.intervalsCustomColor;
        }
    }

    public void OpenCloseSelectMeasurementSystemWindow(bool _value)
    {
        this.onShowSelectMeasurementSystemWindow = _value;
    }

    public void OpenCloseGlueBasisWindow(bool _value)
    {
        this.onShowGlueBasisWindow = _value;
    }

    public void OpenCloseGlueSelectorWindow(bool _value)
    {
        this.onShowGlueSelectorWindow = _value;
    }

    #endregion

    #region Adding to strings

    /// <summary>
    /// Appends a digit to the selected room size. The first digit after an apply or selection
    /// replaces the old text. At most three characters are kept, and a leading 0 is refused. With
    /// "25" already typed, "0" gives "250"; a further digit is ignored. selectedRoomSize must be 0,
    /// 1 or 2 here, because -1 would index outside the array.
    /// </summary>
    public void AddCharacterToRoomSize(string _inputString)
    {
        if (!this.guiSizeTextReseted)
        {
            this.roomSizes[this.selectedRoomSize] = string.Empty;
            this.guiSizeTextReseted = true;
        }
        if (this.roomSizes[this.selectedRoomSize].Length < 3)
        {
            if (this.roomSizes[this.selectedRoomSize].Length > 0 || _inputString != "0")
            {
                this.roomSizes[this.selectedRoomSize] += _inputString;
            }
        }
    }

    /// <summary>
    /// Removes the last character of the selected room size; an empty string is left alone. It
    /// marks the text as reset, so a following digit is appended instead of replacing it.
    /// selectedRoomSize must be a valid index.
    /// </summary>
    public void RemoveLastCharacterFromRoomSize()
    {
        if (this.roomSizes[this.selectedRoomSize].Length > 0)
        {
            this.roomSizes[this.selectedRoomSize] = this.roomSizes[this.selectedRoomSize].Remove(this.roomSizes[this.selectedRoomSize].Length - 1, 1);
            this.guiSizeTextReseted = true;
        }
    }

    /// <summary>
    /// Steps the selected room size by _value centimetres, at most once per
    /// intervalIncreaseRoomSize. It applies first, so typed text is clamped and committed before
    /// stepping, then adds the step, formats and applies again so the result is clamped as well.
    /// From "270" with a step of 1 it writes "271", and the model then gets 2.71 m unless a limit
    /// cuts it. In PC and Online modes the room size text fields are reset afterwards.
    /// </summary>
    public void IncreaseRoomSize(int _targetSizeSelect, int _value)
    {
        if (Time.realtimeSinceStartup - this.lastTimeIncreaseRoomSize <= this.intervalIncreaseRoomSize)
        {
            return;
        }

        this.ApplyRoomSizes(_targetSizeSelect);
        float length = Tools.TrimStringToFloat_float(this.roomSizes[this.selectedRoomSize]);
        length += _value;
        this.roomSizes[this.selectedRoomSize] = length.ToString(SettingsManager.measurementSystemFormatToString);

        this.ApplyRoomSizes(_targetSizeSelect);
        this.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;

        if (this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Online)
        {
            this.links.guiManagerOnline.ResetTextfields_roomSizes();
        }
    }

    /// <summary>
    /// Parses the three room size strings, clamps them against the room and its doors, writes the
    /// results into the model and formats the strings again from the model. Empty strings become
    /// "0". Each value is clamped to between 0 and maxLengthOfSide times 100 centimetres, then
    /// converted to metres and clamped further. Windows that no longer fit under the new wall
    /// height are shortened or deleted. If anything changed, the layout is marked for reset and the
    /// room is updated. Finally the text is marked for replacement and _targetSizeSelect becomes
    /// the selected field.
    /// </summary>
    public void ApplyRoomSizes(int _targetSizeSelect)
    {
        for (int i = 0; i < this.roomSizes.Length; i++)
        {
            if (this.roomSizes[i] == string.Empty)
            {
                this.roomSizes[i] = "0";
            }
        }
        for (int i = 0; i < this.roomSizes.Length; i++)
        {
            float length = Mathf.Clamp(Tools.TrimStringToFloat_float(this.roomSizes[i]), 0f, this.links.roomCreator.maxLengthOfSide * 100f);
            this.roomSizes[i] = length.ToString();
        }

        float wallsHeight_01 = Convert.ToSingle(this.roomSizes[0]) * 0.01f;
        float doorHeight_01 = Convert.ToSingle(this.roomSizes[1]) * 0.01f;
        float doorWidth_01 = Convert.ToSingle(this.roomSizes[2]) * 0.01f;

        // The lowest allowed wall height depends on the tallest door on any wall, starting from
        // 0.5 m. With a 2.1 m door and a doorTopFloorSpaceMin of 0.1, the wall height cannot go
        // below 2.2 m or above wallsHeightMax.
        float maxItemHeight = 0.5f;
        foreach (Wall wall in this.links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item item in wall.doors)
            {
                if (item.doorHeight > maxItemHeight)
                    maxItemHeight = item.doorHeight;
            }
        }

        wallsHeight_01 = Mathf.Clamp(wallsHeight_01, maxItemHeight + this.links.roomCreator.doorTopFloorSpaceMin, this.links.roomCreator.wallsHeightMax);
        // The door height limits come from roomItems[10] below and from the current walls height
        // above; that upper limit is read before the new wall height is stored a few lines further
        // down.
        float minDoorHeight = this.links.roomCreator.roomItems[10].limitSize_min.y;
        float maxDoorHeight = this.links.roomCreator.wallsHeight - this.links.roomCreator.doorTopFloorSpaceMin;
        doorHeight_01 = Mathf.Clamp(doorHeight_01, minDoorHeight, maxDoorHeight);

        // If the room has several doors, the last one in items is the one edited here.
        Item door = null;
        foreach (Item item in this.links.roomCreator.items)
        {
            if (item.roomItem_01.roomItemType == ItemType.Door)
            {
                door = item;
            }
        }

        float minDoorWidth = this.links.roomCreator.roomItems[10].limitSize_min.x;
        // With a door, the width may reach the base length of its wall minus twice minDoorSpace: a
        // 3 m wall with a minDoorSpace of 0.1 allows 2.8 m. Without a door the maximum is twice
        // the minimum width, and door fields are not written.
        float maxDoorWidth = door ? door.alignWall_01.GetWallLength_base() - this.links.roomCreator.minDoorSpace * 2f : minDoorWidth * 2f;
        doorWidth_01 = Mathf.Clamp(doorWidth_01, minDoorWidth, maxDoorWidth);

        bool changeResult = false;

        // Each value is stored only when it differs from the model according to Tools.Apr_01, and
        // only a stored change sets changeResult.
        if (!Tools.Apr_01(this.links.roomCreator.wallsHeight, wallsHeight_01))
        {
            this.links.roomCreator.wallsHeight = wallsHeight_01;
            changeResult = true;
        }

        if (door)
        {
            if (!Tools.Apr_01(door.doorHeight, doorHeight_01))
            {
                door.doorHeight = doorHeight_01;
                changeResult = true;
            }
            if (!Tools.Apr_01(door.doorWidth, doorWidth_01))
            {
                door.doorWidth = doorWidth_01;
                changeResult = true;
            }
        }

        // The strings are rebuilt from the model in the measurement-system format, so a clamped
        // entry is shown at its clamped value.
        this.roomSizes[0] = (this.links.roomCreator.wallsHeight * 100f).ToString(SettingsManager.measurementSystemFormatToString);
        if (door)
        {
            this.roomSizes[1] = (door.doorHeight * 100f).ToString(SettingsManager.measurementSystemFormatToString);

            this.roomSizes[2] = (door.doorWidth * 100f).ToString(SettingsManager.measurementSystemFormatToString);
        }

        //Уменьшить размер окон
        foreach (Wall tempWall in this.links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            foreach (Item tempWindow in tempWall.windows)
            {
                // A window whose top is above wallsHeight minus minWindowSpace is shortened to end
                // there. With walls of 2.5, a minWindowSpace of 0.1, a bottom at 0.9 and a height
                // of 1.6, the top at 2.5 is cut back and the height becomes 1.5. If the new height
                // falls below the minimum of roomItems[9], the window is deleted instead.
                float wallTopLevel__WithBevel = tempWindow.windowBottomLevel + tempWindow.windowHeight;
                if (wallTopLevel__WithBevel > this.links.roomCreator.wallsHeight - this.links.roomCreator.minWindowSpace)
                {
                    tempWindow.windowHeight = this.links.roomCreator.wallsHeight - this.links.roomCreator.minWindowSpace - tempWindow.windowBottomLevel;
                    if (tempWindow.windowHeight < this.links.roomCreator.roomItems[9].limitSize_min.y)
                    {
                        this.links.roomCreator.DeleteItem(tempWindow);
                    }
                }
            }
        }

        // Only a real change to the wall height or the door triggers the layout reset and the room
        // update; shortened windows alone do not set changeResult.
        if (changeResult)
        {
            this.links.general.SetNeedResetLayout(true, true);
            this.links.general.OnUpdateRoom();
        }

        this.guiSizeTextReseted = false;
        this.selectedRoomSize = _targetSizeSelect;
    }

    /// <summary>
    /// Fills the three room size strings from the current wall height and the default size of
    /// roomItems[10], in centimetres. The door strings come from that default rather than from a
    /// placed door.
    /// </summary>
    public void SetDefaultRoomSizes()
    {
        this.roomSizes[0] = (this.links.roomCreator.wallsHeight * 100f).ToString(SettingsManager.measurementSystemFormatToString);
        this.roomSizes[1] = (this.links.roomCreator.roomItems[10].roomItemDefaultSize.y * 100f).ToString(SettingsManager.measurementSystemFormatToString);
        this.roomSizes[2] = (this.links.roomCreator.roomItems[10].roomItemDefaultSize.x * 100f).ToString(SettingsManager.measurementSystemFormatToString);
    }

    /// <summary>
    /// Appends a digit to the selected component of the changed room item; it does nothing when no
    /// component is selected (-1). As with room sizes, the first digit after an apply replaces the
    /// text and a leading 0 is refused, but up to five characters are kept, so millimetre values up
    /// to "99999" can be typed.
    /// </summary>
    public void AddCharacterToItemSize(string _inputString)
    {
        if (this.links.roomCreator.changedRoomItem.selectedSizeComponent == -1)
        {
            return;
        }

        if (!this.guiSizeTextReseted)
        {
            this.links.roomCreator.changedRoomItem.ChangeEnteredSize(string.Empty, this.links.roomCreator.changedRoomItem.selectedSizeComponent);
            this.guiSizeTextReseted = true;
        }
        if (this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent].Length < 5)
        {
            if (this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent].Length > 0 || _inputString != "0")
            {
                this.links.roomCreator.changedRoomItem.ChangeEnteredSize(this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent] + _inputString, this.links.roomCreator.changedRoomItem.selectedSizeComponent);
            }
        }
    }

    /// <summary>
    /// Removes the last character of the selected item component through ChangeEnteredSize; it does
    /// nothing when no component is selected or the text is empty.
    /// </summary>
    public void RemoveLastCharacterFromItemSize()
    {
        if (this.links.roomCreator.changedRoomItem.selectedSizeComponent != -1)
        {
            if (this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent].Length > 0)
            {
                this.links.roomCreator.changedRoomItem.ChangeEnteredSize(this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent].Remove(this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent].Length - 1, 1), this.links.roomCreator.changedRoomItem.selectedSizeComponent);
            }
        }
    }

    /// <summary>
    /// Steps the selected item component by _value millimetres, at most once per
    /// intervalIncreaseItemSize, applying before and after the step so both the starting and the
    /// resulting value are clamped. In PC and Online modes the item size text fields are reset
    /// afterwards.
    /// </summary>
    public void IncreaseItemSize(int _targetSizeSelect, float _value)
    {
        if (Time.realtimeSinceStartup - this.lastTimeIncreaseItemSize <= this.intervalIncreaseItemSize)
        {
            return;
        }

        this.ApplyItemSizes(_targetSizeSelect);
        float length = Tools.TrimStringToFloat_float(this.links.roomCreator.changedRoomItem.roomItemEnteredSize[this.links.roomCreator.changedRoomItem.selectedSizeComponent]);
        length += _value;
        this.links.roomCreator.changedRoomItem.ChangeEnteredSize(length.ToString(), this.links.roomCreator.changedRoomItem.selectedSizeComponent);

        this.ApplyItemSizes(_targetSizeSelect);
        this.lastTimeIncreaseItemSize = Time.realtimeSinceStartup;

        if (this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Online)
        {
            this.links.guiManagerOnline.ResetTextfields_itemSizes();
        }
    }

    /// <summary>
    /// Parses the entered millimetre strings of the changed item, clamps them, stores them in
    /// metres on roomItemSize, writes the clamped values back as text and scales the preview to
    /// match. Empty strings become "0", and every value is first limited to maxSizeOfItem times
    /// 1000. It needs both changedRoomItem and previewedItem to exist.
    /// </summary>
    public void ApplyItemSizes(int _targetSizeSelect)
    {
        RoomItem changedRoomItem = this.links.roomCreator.changedRoomItem;

        float minPossibleSize = 0f;

        if (changedRoomItem.roomItemType == ItemType.Box)
            minPossibleSize = 0.1f;
        else
            minPossibleSize = 0f;

        for (int i = 0; i < changedRoomItem.roomItemEnteredSize.Length; i++)
        {
            if (changedRoomItem.roomItemEnteredSize[i] == string.Empty)
            {
                changedRoomItem.ChangeEnteredSize("0", i);
            }
        }

        for (int i = 0; i < changedRoomItem.roomItemEnteredSize.Length; i++)
        {
            float value = Tools.TrimStringToFloat_float(changedRoomItem.roomItemEnteredSize[i]);
            value = Mathf.Clamp(value, 0f, this.links.roomCreator.maxSizeOfItem * 1000f);
            changedRoomItem.ChangeEnteredSize(value.ToString(), i);
        }

        // The strings hold millimetres, so the factor 0.001 gives metres: "1500" becomes 1.5.
        changedRoomItem.roomItemSize.x = Convert.ToSingle(changedRoomItem.roomItemEnteredSize[0]) * 0.001f;
        changedRoomItem.roomItemSize.y = Convert.ToSingle(changedRoomItem.roomItemEnteredSize[1]) * 0.001f;
        changedRoomItem.roomItemSize.z = Convert.ToSingle(changedRoomItem.roomItemEnteredSize[2]) * 0.001f;

        if (changedRoomItem.roomItemEnteredSize.Length > 3)
        {
            changedRoomItem.roomItemSize.w = Convert.ToSingle(changedRoomItem.roomItemEnteredSize[3]) * 0.001f;
        }

        float minPossibleSize_general = 0.1f;
        float maxPossibleSize_general = 3f;
        changedRoomItem.roomItemSize.x = Mathf.Clamp(changedRoomItem.roomItemSize.x, minPossibleSize_general, maxPossibleSize_general);
        // Width and depth are kept between 0.1 and 3 m. The height is also capped by the wall
        // height, minus minWindowSpace unless the item is a HorizontalBox. With walls of 2.7 and a
        // minWindowSpace of 0.1, a normal item can be at most 2.6 m tall.
        changedRoomItem.roomItemSize.y = Mathf.Clamp(changedRoomItem.roomItemSize.y, minPossibleSize_general, Mathf.Min(maxPossibleSize_general, changedRoomItem.roomItemType == ItemType.HorizontalBox ? this.links.roomCreator.wallsHeight : this.links.roomCreator.wallsHeight - this.links.roomCreator.minWindowSpace));
        changedRoomItem.roomItemSize.z = Mathf.Clamp(changedRoomItem.roomItemSize.z, minPossibleSize_general, maxPossibleSize_general);
        // The fourth component is kept between minPossibleSize (0.1 for a Box, otherwise 0) and
        // the room left above the item. A Box 1.0 m tall under 2.7 m walls allows 0.1 to 1.6. It
        // is clamped even for items without a fourth entered value.
        changedRoomItem.roomItemSize.w = Mathf.Clamp(changedRoomItem.roomItemSize.w, minPossibleSize, this.links.roomCreator.wallsHeight - minPossibleSize - changedRoomItem.roomItemSize.y);

        changedRoomItem.ChangeEnteredSize((changedRoomItem.roomItemSize.x * 1000f).ToString(), 0);
        changedRoomItem.ChangeEnteredSize((changedRoomItem.roomItemSize.y * 1000f).ToString(), 1);
        changedRoomItem.ChangeEnteredSize((changedRoomItem.roomItemSize.z * 1000f).ToString(), 2);
        if (changedRoomItem.roomItemEnteredSize.Length > 3)
        {
            changedRoomItem.ChangeEnteredSize((changedRoomItem.roomItemSize.w * 1000f).ToString(), 3);
        }

        BoxCollider tempCollider = this.links.roomCreator.previewedItem.GetComponent<BoxCollider>();
        // The preview is scaled so that its collider matches the new size: a size of 1.2 m on a
        // collider 0.6 m wide gives a scale of 2 on that axis.
        this.links.roomCreator.previewedItem.transform.localScale = new Vector3(this.links.roomCreator.changedRoomItem.roomItemSize.x / tempCollider.size.x, this.links.roomCreator.changedRoomItem.roomItemSize.y / tempCollider.size.y, this.links.roomCreator.changedRoomItem.roomItemSize.z / tempCollider.size.z);

        // The selection moves to _targetSizeSelect, so -1 leaves no component selected, and the
        // next digit replaces the text.
        this.links.roomCreator.changedRoomItem.selectedSizeComponent = _targetSizeSelect;
        this.guiSizeTextReseted = false;
    }

    /// <summary>
    /// Changes a wall's length by _value metres, at most once per intervalIncreaseWallSize. It
    /// marks the size as edited by the mouse this frame, commits any pending room size, applies the
    /// new base length and asks for the text field to be refilled. The arrow buttons in
    /// ShowWallSize pass 0.01, one centimetre per accepted step.
    /// </summary>
    public void IncreaseWallSize(WallSize _wallSize, float _value)
    {
        if (Time.realtimeSinceStartup - this.lastTimeIncreaseWallSize <= this.intervalIncreaseWallSize)
        {
            return;
        }

        _wallSize.sizeEditedInCurrentFrameByMouse = true;

        if (this.selectedRoomSize != -1)
        {
            this.ApplyRoomSizes(-1);
        }

        _wallSize.ApplyEnteredSize_Wall(_wallSize.wallParent.GetWallLength_base() + _value);

        this.lastTimeIncreaseWallSize = Time.realtimeSinceStartup;
        _wallSize.SetTexfieldvalue_size_needReset(true);
    }

    /// <summary>
    /// Works like IncreaseWallSize, but adds _value to the door's position and applies it as the
    /// door distance, not as a size.
    /// </summary>
    public void IncreaseDoorSize(DoorSize _doorSize, float _value)
    {
        if (Time.realtimeSinceStartup - this.lastTimeIncreaseDoorSize <= this.intervalIncreaseDoorSize)
        {
            return;
        }
        _doorSize.sizeEditedInCurrentFrameByMouse = true;
        if (this.selectedRoomSize != -1)
        {
            this.ApplyRoomSizes(-1);
        }

        _doorSize.ApplyEnteredSize_Door(_doorSize.door.doorPosition + _value);

        this.lastTimeIncreaseDoorSize = Time.realtimeSinceStartup;
        _doorSize.SetTexfieldvalue_size_needReset(true);
    }

    /// <summary>
    /// Works like IncreaseDoorSize, but for the window's position.
    /// </summary>
    public void IncreaseWindowSize(WindowSize _windowSize, float _value)
    {
        if (Time.realtimeSinceStartup - this.lastTimeIncreaseWindowSize <= this.intervalIncreaseWindowSize)
        {
            return;
        }
        _windowSize.sizeEditedInCurrentFrameByMouse = true;
        if (this.selectedRoomSize != -1)
        {
            this.ApplyRoomSizes(-1);
        }

        _windowSize.ApplyEnteredSize_Window(_windowSize.window.windowPosition + _value);

        this.lastTimeIncreaseWindowSize = Time.realtimeSinceStartup;
        _windowSize.SetTexfieldvalue_size_needReset(true);
    }

    #endregion

    /// <summary>
    /// Hit rects of the wall size editors from the latest ShowSizes pass. ShowSizes clears the
    /// list, and only ShowWallSize adds to it, so PointInSizeExists does not see door or window
    /// editors.
    /// </summary>
    public List<Rect> sizesRects = new List<Rect>();

    /// <summary>
    /// Draws the size editors of every size in the room that lies inside the visible view, choosing
    /// the door, window or wall editor by the size's flags. The camera rect from GetCameraRect is
    /// shifted by the room sizes window position of the active mode manager, because the view sits
    /// inside that window.
    /// </summary>
    public void ShowSizes()
    {
        List<Size> allSizes = this.links.roomCreator.GetSizes();

        this.sizesRects.Clear();

        Rect cameraRect = this.GetCameraRect();
        if (this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Online)
        {
            cameraRect = new Rect(this.links.guiManagerOnline.roomSizesWindow_rect.xMin + cameraRect.xMin, this.links.guiManagerOnline.roomSizesWindow_rect.yMin + cameraRect.yMin, cameraRect.width, cameraRect.height);
        }
        else if (this.guiMode == GUIMode.Tablet || guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal)
        {
            cameraRect = new Rect(this.links.guiManagerMobile.roomSizesWindow_rect.xMin + cameraRect.xMin, this.links.guiManagerMobile.roomSizesWindow_rect.yMin + cameraRect.yMin, cameraRect.width, cameraRect.height);
        }

        foreach (Size size in allSizes)
        {
            // A size is skipped only when its rect lies wholly outside the view, so editors that
            // overlap the edge are still drawn.
            if (size.guiSizeRect.xMax < cameraRect.xMin || size.guiSizeRect.xMin > cameraRect.xMax || size.guiSizeRect.yMax < cameraRect.yMin || size.guiSizeRect.yMin > cameraRect.yMax)
            {
                continue;
            }

            if (size.isDoorSize)
            {
                this.ShowDoorSize(size.GetComponent<DoorSize>());
            }
            else
            {
                if (size.isWindowSize)
                {
                    this.ShowWindowSize(size.GetComponent<WindowSize>());
                }
                else
                {
                    this.ShowWallSize(size.GetComponent<WallSize>());
                }
            }
        }
    }

    /// <summary>
    /// Draws the length editor of one wall next to its on-screen size rect, with the mode manager's
    /// styles. Tablet, Mobile and Terminal show a button that opens the touch keyboard and apply
    /// the finished text. PC and Online show either a button with the keyboard (in the terminal
    /// version) or a text field that is committed when the user clicks elsewhere, plus two repeat
    /// arrow buttons that step the length. A finished wall also gets a check icon.
    /// </summary>
    void ShowWallSize(WallSize _wallSize)
    {
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.style_wallSize_01 = this.links.guiManagerOnline.styles.textFieldWallSize;
            this.style_wallSize_02 = this.links.guiManagerOnline.styles.label_16;
        }
        else if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {

            this.style_wallSize_01 = this.links.guiManagerMobile.styles.textField_01;
            this.style_wallSize_02 = this.links.guiManagerMobile.styles.label_mc;
        }

        // Button sizes: a 45-times-ratio square in Tablet and Mobile, 28 by 66 in the terminal
        // version, and 14 by 33 otherwise. Terminal mode falls through to the last two cases, so
        // it never uses ratio.
        float buttonWidth = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? 45f * this.ratio : (links.settingsManager.isQuavirixTerminalVersion) ? 28f : 14f;
        float buttonHeight = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? buttonWidth : (links.settingsManager.isQuavirixTerminalVersion) ? 66f : 33f;

        Rect sizeArea = new Rect(_wallSize.guiSizeRect);

        // In Tablet and Mobile the arrows sit one standartOffset_01 away from the field; elsewhere
        // they touch its edges. Both are centred vertically on the field.
        Rect buttonBackward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMin - buttonWidth - this.links.guiManagerGeneral.standartOffset_01, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight) : new Rect(sizeArea.xMin - buttonWidth, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight);
        Rect buttonForward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMax + this.links.guiManagerGeneral.standartOffset_01, buttonBackward.yMin, buttonBackward.width, buttonBackward.height) : new Rect(sizeArea.xMax, buttonBackward.yMin, buttonBackward.width, buttonBackward.height);
        // The check icon is 12 by 14, placed 2 from the field's left edge, with its top 5 above
        // the field's vertical centre.
        Rect isFinished = new Rect(sizeArea.xMin + 2f, sizeArea.yMin + sizeArea.height / 2f - 7 + 2f, 12f, 14f);

        // The hit rect spans from the left of the back arrow to the right of the forward arrow at
        // the field's height. For a field at (100, 200, 80, 30) in PC mode with 14-wide arrows, it
        // is (86, 200, 108, 30).
        this.sizesRects.Add(new Rect(buttonBackward.xMin, sizeArea.yMin, buttonForward.xMax - buttonBackward.xMin, sizeArea.height));

        string text_01 = _wallSize.sizeText;

        // The touch path shows the value converted from centimetres by UnitsManager and uses the
        // key "wallSize_" plus the wall's name both to open the keyboard and to poll it. When the
        // poll reports a result, the text is converted back to centimetres and applied in metres.
        // The text field value is refreshed from sizeText on every pass.
        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
            string buttonText = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);

            bool keyboardProcess = false;
            int maxKeyboardTextLength = 48;
            // The keyboard text limit is 48 characters, or 24 when the measurement system is
            // ImperialFractal.
            if (General.measurementSystem == MeasurementSystem.ImperialFractal)
            {
                maxKeyboardTextLength = 24;
            }

            if (this.links.guiManagerGeneral.ShowButton(sizeArea, buttonText + " " + UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), this.style_wallSize_01, "434343", maxKeyboardTextLength, TextAnchor.MiddleCenter))
            {
                // Any pending room size is committed before the wall size is selected and the
                // keyboard opens.
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                this.links.roomCreator.SelectWallSize(_wallSize);
                this.links.guiManagerGeneral.OpenTouchScreenKeyboard("wallSize_" + _wallSize.wallParent.name, buttonText, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "размер стены");
            }

            keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("wallSize_" + _wallSize.wallParent.name, ref text_01, false);

            if (keyboardProcess)
            {
                float value_cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(text_01), Units.cm);
                _wallSize.ApplyEnteredSize_Wall(value_cm / 100f);
            }
            _wallSize.SetTexfieldvalue_size(UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(_wallSize.sizeText), Units.inch), 0, 2, 32));
        }
        else if (this.guiMode == GUIMode.PC || this.guiMode == GUIMode.Online)
        {

            // storageString is filled only in the terminal version or when the field was marked
            // for reset; in the other cases it stays empty and the field keeps its own text.
            bool target = false;
            string storageString = string.Empty;

            if (links.settingsManager.isQuavirixTerminalVersion || _wallSize.textfieldvalue_size_needReset)
            {
                float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
                storageString = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);
                _wallSize.SetTexfieldvalue_size(storageString);
                _wallSize.SetTexfieldvalue_size_needReset(false);
            }

            if (links.settingsManager.isQuavirixTerminalVersion)
            {
                bool keyboardProcess = false;
                if (GUI.Button(sizeArea, storageString, style_wallSize_01))
                {
                    this.links.guiManagerOnline.virtualKeyboard_parentRect = sizeArea;

                    this.links.guiManagerGeneral.OpenTouchScreenKeyboard("wallSize_" + _wallSize.wallParent.name, storageString, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "размер стены");
                }

                keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("wallSize_" + _wallSize.wallParent.name, ref _wallSize.textfieldvalue_size, false);
                if (keyboardProcess)
                {
                    target = true;
                }
            }
            else
            {
                // Plain text field path: a mouse-down inside the field selects this wall size, and
                // a mouse-down outside while this size is selected marks the typed value for
                // commit. Both checks use the event data cached by CheckEvents.
                _wallSize.textfieldvalue_size = GUI.TextField(sizeArea, _wallSize.textfieldvalue_size, style_wallSize_01);
                GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);

                Rect clickableArea = new Rect(sizeArea);

                if (this.eventType == EventType.MouseDown)
                {
                    if (clickableArea.Contains(this.eventMousePosition))
                    {
                        if (_wallSize != this.links.roomCreator.selectedWallSize)
                        {
                            this.links.roomCreator.SelectWallSize(_wallSize);
                        }
                    }
                }

                if (this.eventType == EventType.MouseDown)
                {
                    if (!clickableArea.Contains(this.eventMousePosition) && _wallSize == this.links.roomCreator.selectedWallSize)
                    {
                        target = true;
                    }
                }
            }

            // The typed value is converted back to centimetres and committed only when it differs
            // from the current size by more than 0.5 according to Tools.Apr. A change of a few
            // tenths of a centimetre is ignored, which keeps formatting round-trips from resizing
            // the wall.
            if (target && !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_wallSize.textfieldvalue_size), Units.cm), Tools.TrimStringToFloat_float(text_01), 0.5f))
            {
                text_01 = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_wallSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
                _wallSize.SetSizeText(text_01);
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                float value_cm = Tools.TrimStringToFloat_float(text_01);
                // The committed centimetre value is divided by 100 because ApplyEnteredSize_Wall
                // takes metres.
                _wallSize.ApplyEnteredSize_Wall(value_cm / 100f);
            }


            GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);


            // RepeatButton keeps reporting true while held, and IncreaseWallSize's interval
            // throttles the steps of 0.01 m.
            if (GUI.RepeatButton(buttonBackward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowLeft_01))
            {
                this.IncreaseWallSize(_wallSize, -0.01f);
            }

            if (GUI.RepeatButton(buttonForward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowRight_01))
            {
                this.IncreaseWallSize(_wallSize, 0.01f);
            }

        }

        // The check icon comes from the mobile manager's textures in the mobile modes and from the
        // online manager's otherwise, and is drawn only when that texture exists.
        if (_wallSize.isFinished)
        {
            Texture2D tex = null;
            if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
            {
                tex = this.links.guiManagerMobile.guitextures.wallSizeCheck;
            }
            else
            {
                tex = this.links.guiManagerOnline.guitextures.wallSizeCheck;
            }

            if (tex != null)
            {
                GUI.DrawTexture(isFinished, tex);
            }

        }
    
    }

    /// <summary>
    /// Draws the distance editor of one door with the same layout, keyboard keys and commit rules
    /// as ShowWallSize, but applies values through ApplyEnteredSize_Door and steps the door
    /// position with IncreaseDoorSize. It adds no hit rect and draws no check icon. A mouse-down
    /// inside the field selects the door size every time, and a commit selects it again before
    /// applying.
    /// </summary>
    void ShowDoorSize(DoorSize _doorSize)
    {
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.style_wallSize_01 = this.links.guiManagerOnline.styles.textFieldWallSize;
            this.style_wallSize_02 = this.links.guiManagerOnline.styles.label_16;
        }
        else if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {

            this.style_wallSize_01 = this.links.guiManagerMobile.styles.textField_01;
            this.style_wallSize_02 = this.links.guiManagerMobile.styles.label_mc;
        }

        float buttonWidth = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? 45f * this.ratio : (links.settingsManager.isQuavirixTerminalVersion) ? 28f : 14f;
        float buttonHeight = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? buttonWidth : (links.settingsManager.isQuavirixTerminalVersion) ? 66f : 33f;

        Rect sizeArea = new Rect(_doorSize.guiSizeRect);

        Rect buttonBackward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMin - buttonWidth - this.links.guiManagerGeneral.standartOffset_01, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight) : new Rect(sizeArea.xMin - buttonWidth, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight);
        Rect buttonForward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMax + this.links.guiManagerGeneral.standartOffset_01, buttonBackward.yMin, buttonBackward.width, buttonBackward.height) : new Rect(sizeArea.xMax, buttonBackward.yMin, buttonBackward.width, buttonBackward.height);

        string text_01 = _doorSize.sizeText;

        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
            string buttonText = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);

            bool keyboardProcess = false;
            int maxKeyboardTextLength = 48;
            if (General.measurementSystem == MeasurementSystem.ImperialFractal)
            {
                maxKeyboardTextLength = 24;
            }

            if (this.links.guiManagerGeneral.ShowButton(sizeArea, buttonText + " " + UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), this.style_wallSize_01, "434343", maxKeyboardTextLength, TextAnchor.MiddleCenter))
            {
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                this.links.roomCreator.SelectDoorSize(_doorSize);
                this.links.guiManagerGeneral.OpenTouchScreenKeyboard("doorSize_" + _doorSize.door.name, buttonText, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "расстояние");
            }

            keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("doorSize_" + _doorSize.door.name, ref text_01, false);

            if (keyboardProcess)
            {
                float value_cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(text_01), Units.cm);
                _doorSize.ApplyEnteredSize_Door(value_cm / 100f);
            }
            _doorSize.SetTexfieldvalue_size(UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(_doorSize.sizeText), Units.inch), 0, 2, 32));

        }
        else if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            bool target = false;
            string storageString = string.Empty;

            if (links.settingsManager.isQuavirixTerminalVersion || _doorSize.textfieldvalue_size_needReset)
            {
                float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
                storageString = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);
                _doorSize.SetTexfieldvalue_size(storageString);
                _doorSize.SetTexfieldvalue_size_needReset(false);
            }

            if (links.settingsManager.isQuavirixTerminalVersion)
            {
                bool keyboardProcess = false;
                if (GUI.Button(sizeArea, storageString, style_wallSize_01))
                {
                    this.links.guiManagerOnline.virtualKeyboard_parentRect = sizeArea;

                    this.links.guiManagerGeneral.OpenTouchScreenKeyboard("doorSize_" + _doorSize.door.name, storageString, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "расстояние");
                }

                keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("doorSize_" + _doorSize.door.name, ref _doorSize.textfieldvalue_size, false);

                if (keyboardProcess)
                {
                    target = true;
                }
            }
            else
            {
                _doorSize.textfieldvalue_size = GUI.TextField(sizeArea, _doorSize.textfieldvalue_size, style_wallSize_01);
                GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);

                Rect clickableArea = new Rect(sizeArea);

                if (this.eventType == EventType.MouseDown)
                {
                    if (clickableArea.Contains(this.eventMousePosition))
                    {
                        this.links.roomCreator.SelectDoorSize(_doorSize);
                    }
                }

                if (this.eventType == EventType.MouseDown)
                {
                    if (!clickableArea.Contains(this.eventMousePosition) && _doorSize == this.links.roomCreator.selectedDoorSize)
                    {
                        target = true;
                    }
                }
            }

            if (target && !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_doorSize.textfieldvalue_size), Units.cm), Tools.TrimStringToFloat_float(text_01), 0.5f))
            {
                text_01 = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_doorSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
                _doorSize.SetSizeText(text_01);
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                this.links.roomCreator.SelectDoorSize(_doorSize);
                float value_cm = Tools.TrimStringToFloat_float(text_01);
                _doorSize.ApplyEnteredSize_Door(value_cm / 100f);
            }

            GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);


            if (GUI.RepeatButton(buttonBackward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowLeft_01))
            {
                this.IncreaseDoorSize(_doorSize, -0.01f);
            }

            if (GUI.RepeatButton(buttonForward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowRight_01))
            {
                this.IncreaseDoorSize(_doorSize, 0.01f);
            }

        }

    }

    /// <summary>
    /// Draws the distance editor of one window in the same way as ShowDoorSize, using the window's
    /// size, the "windowSize_" keyboard key, ApplyEnteredSize_Window and IncreaseWindowSize.
    /// </summary>
    void ShowWindowSize(WindowSize _windowSize)
    {
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            this.style_wallSize_01 = this.links.guiManagerOnline.styles.textFieldWallSize;
            this.style_wallSize_02 = this.links.guiManagerOnline.styles.label_16;
        }
        else if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {

            this.style_wallSize_01 = this.links.guiManagerMobile.styles.textField_01;
            this.style_wallSize_02 = this.links.guiManagerMobile.styles.label_mc;
        }

        float buttonWidth = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? 45f * this.ratio : (links.settingsManager.isQuavirixTerminalVersion) ? 28f : 14f;
        float buttonHeight = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? buttonWidth : (links.settingsManager.isQuavirixTerminalVersion) ? 66f : 33f;

        Rect sizeArea = new Rect(_windowSize.guiSizeRect);

        Rect buttonBackward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMin - buttonWidth - this.links.guiManagerGeneral.standartOffset_01, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight) : new Rect(sizeArea.xMin - buttonWidth, sizeArea.yMin + sizeArea.height / 2f - buttonHeight / 2f, buttonWidth, buttonHeight);
        Rect buttonForward = (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile) ? new Rect(sizeArea.xMax + this.links.guiManagerGeneral.standartOffset_01, buttonBackward.yMin, buttonBackward.width, buttonBackward.height) : new Rect(sizeArea.xMax, buttonBackward.yMin, buttonBackward.width, buttonBackward.height);

        string text_01 = _windowSize.sizeText;
        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
            string buttonText = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);

            bool keyboardProcess = false;
            int maxKeyboardTextLength = 48;
            if (General.measurementSystem == MeasurementSystem.ImperialFractal)
            {
                maxKeyboardTextLength = 24;
            }

            if (this.links.guiManagerGeneral.ShowButton(sizeArea, buttonText + " " + UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), this.style_wallSize_01, "434343", maxKeyboardTextLength, TextAnchor.MiddleCenter))
            {
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                this.links.roomCreator.SelectWindowSize(_windowSize);
                this.links.guiManagerGeneral.OpenTouchScreenKeyboard("windowSize_" + _windowSize.window.name, buttonText, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "расстояние");
            }

            keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("windowSize_" + _windowSize.window.name, ref text_01, false);

            if (keyboardProcess)
            {
                float value_cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(text_01), Units.cm);
                _windowSize.ApplyEnteredSize_Window(value_cm / 100f);
            }
            _windowSize.SetTexfieldvalue_size(UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(_windowSize.sizeText), Units.inch), 0, 2, 32));

        }
        else if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            bool target = false;
            string storageString = string.Empty;

            if (links.settingsManager.isQuavirixTerminalVersion || _windowSize.textfieldvalue_size_needReset)
            {
                float value_01 = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(text_01), Units.inch);
                storageString = UnitsManager.GetStringFromFloat(value_01, 0, 2, 32);
                _windowSize.SetTexfieldvalue_size(storageString);
                _windowSize.SetTexfieldvalue_size_needReset(false);
            }

            if (links.settingsManager.isQuavirixTerminalVersion)
            {
                bool keyboardProcess = false;
                if (GUI.Button(sizeArea, storageString, style_wallSize_01))
                {
                    this.links.guiManagerOnline.virtualKeyboard_parentRect = sizeArea;

                    this.links.guiManagerGeneral.OpenTouchScreenKeyboard("windowSize_" + _windowSize.window.name, storageString, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "расстояние");
                }

                keyboardProcess = this.links.guiManagerGeneral.CheckTouchScreenKeyboard("windowSize_" + _windowSize.window.name, ref _windowSize.textfieldvalue_size, false);

                if (keyboardProcess)
                {
                    target = true;
                }
            }
            else
            {
                _windowSize.textfieldvalue_size = GUI.TextField(sizeArea, _windowSize.textfieldvalue_size, style_wallSize_01);
                GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);

                Rect clickableArea = new Rect(sizeArea);

                if (this.eventType == EventType.MouseDown)
                {
                    if (clickableArea.Contains(this.eventMousePosition))
                    {
                        this.links.roomCreator.SelectWindowSize(_windowSize);
                    }
                }

                if (this.eventType == EventType.MouseDown)
                {
                    if (!clickableArea.Contains(this.eventMousePosition) && _windowSize == this.links.roomCreator.selectedWindowSize)
                    {
                        target = true;
                    }
                }
            }

            if (target && !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_windowSize.textfieldvalue_size), Units.cm), Tools.TrimStringToFloat_float(text_01), 0.5f))
            {
                text_01 = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_windowSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
                _windowSize.SetSizeText(text_01);
                if (this.selectedRoomSize != -1)
                {
                    this.ApplyRoomSizes(-1);
                }
                this.links.roomCreator.SelectWindowSize(_windowSize);
                float value_cm = Tools.TrimStringToFloat_float(text_01);
                _windowSize.ApplyEnteredSize_Window(value_cm / 100f);
            }

            GUI.Label(new Rect(sizeArea.xMax - 30f, sizeArea.yMin, 30f, sizeArea.height), UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), style_wallSize_02);



            if (GUI.RepeatButton(buttonBackward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowLeft_01))
            {
                this.IncreaseWindowSize(_windowSize, -0.01f);
            }

            if (GUI.RepeatButton(buttonForward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowRight_01))
            {
                this.IncreaseWindowSize(_windowSize, 0.01f);
            }
        }


        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            if (GUI.RepeatButton(buttonBackward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowLeft_01))
            {
                this.IncreaseWindowSize(_windowSize, -0.01f);
            }

            if (GUI.RepeatButton(buttonForward, string.Empty, this.links.guiManagerOnline.styles.textFieldArrowRight_01))
            {
                this.IncreaseWindowSize(_windowSize, 0.01f);
            }
        }

    }

    /// <summary>
    /// Reports whether a point falls inside any wall size editor recorded by the latest ShowSizes
    /// pass.
    /// </summary>
    public bool PointInSizeExists(Vector2 _point)
    {
        foreach (Rect sizeRect in this.sizesRects)
        {
            if (sizeRect.Contains(_point))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws the tile being dragged under the cursor. In the mobile modes nothing is drawn while
    /// the pointer is over the palette or the logo rect. Dragging an existing tile starts only
    /// after the pointer has moved more than 10 pixels on some axis from the start point, while a
    /// tile dragged from the palette shows at once. The texture is rotated to follow the selected
    /// wall's tile angle while the layout editor is open, and drawn at 80 percent opacity.
    /// </summary>
    public void MoveTIC()
    {
        if (this.guiMode == GUIMode.Tablet || this.guiMode == GUIMode.Mobile || this.guiMode == GUIMode.Terminal)
        {
            if (this.links.guiManagerMobile.palette_rect.Contains(this.links.inputManager.mousePositionInGUI) || links.guiManagerMobile.prinevelLogo_rect.Contains(links.inputManager.mousePositionInGUI))
            {
                return;
            }
        }
        else if (this.guiMode == GUIMode.Online)
        {
            // In Online mode the help arrow flags are cleared on the first drag.
            if (this.links.guiManagerOnline.alphaForHelpArrow_firstProcess)
            {
                this.links.guiManagerOnline.alphaForHelpArrow_onProcess = false;
                this.links.guiManagerOnline.alphaForHelpArrow_firstProcess = false;
            }
        }
        Vector2 difference = this.links.inputManager.mousePosition - this.links.inputManager.startMoveTile;
        float minDifferenceForActivation = this.links.layouter.movedTile ? 10f : 0f;
        // Example: with a placed tile, a move of (6, -8) stays inside the 10-pixel box and nothing
        // is drawn; (12, 0) starts the drag image.
        if (Mathf.Abs(difference.x) <= minDifferenceForActivation && Mathf.Abs(difference.y) <= minDifferenceForActivation)
        {
            return;
        }

        Texture2D getTexture = null;

        if (this.links.layouter.movedTile)
        {
            getTexture = this.links.layouter.movedTile.GetComponent<Renderer>().material.GetTexture(Layouter.tileMaterial_mainTexture_name) as Texture2D;
        }
        else
        {
            // For a palette tile, a square tile uses its vertical texture and a wider one its
            // horizontal texture. movedTexture overrides either choice, and the default tile
            // texture is used when nothing else is found.
            TileInCollection tic = this.links.layouter.movedTic;
            if (tic.ticSize.x == tic.ticSize.y)
                getTexture = tic.ticTexture_vertical;
            else
                getTexture = tic.ticSize.x >= tic.ticSize.y ? tic.ticTexture_horizontal : tic.ticTexture_vertical;
        }

        if (this.links.layouter.movedTexture != null)
        {
            getTexture = this.links.layouter.movedTexture;
        }

        if (getTexture == null)
        {
            getTexture = this.links.parser.tileTextureDefault;
        }

        // Input.mousePosition counts y from the bottom, GUI from the top, hence Screen.height
        // minus y.
        Vector3 mouseGuiPosition = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        // The image is sized by Tools.GetSizeOfImageByLimits with a limit of 150 and centred on
        // the cursor.
        Vector2 imageSize = getTexture != null ? Tools.GetSizeOfImageByLimits(getTexture, 150f) : Vector2.one;
        float width = imageSize.x;
        float height = imageSize.y;

        Rect cachedTileRect = new Rect(mouseGuiPosition.x - width / 2, mouseGuiPosition.y - height / 2, width, height);

        // GUI.matrix and GUI.color are saved before the rotation and tint and restored afterwards,
        // so later GUI drawing is not rotated or faded.
        Matrix4x4 matrix = GUI.matrix;
        Vector2 pivotPoint = new Vector2(cachedTileRect.xMin + cachedTileRect.width / 2f, cachedTileRect.yMin + cachedTileRect.height / 2f);

        float getZAngle = 0f;
        // The angle is derived only for tile angles in (0, 90] or [270, 360). A floor at 300 gives
        // -60 and at 45 gives 45; a wall is mirrored, so 300 gives 60 and 45 gives -45. Other
        // angles, and any case outside the layout editor, leave 0.
        if (this.links.layouter.selectedWall && this.onShowEditWallLayoutWindow)
        {
            if (this.links.layouter.selectedWall.isFloor)
            {
                if (Tools.Less_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
                {
                    getZAngle = this.links.layouter.selectedWall.tilesRootCurrentAngle - 360f;
                }
                else if (Tools.More_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
                {
                    getZAngle = this.links.layouter.selectedWall.tilesRootCurrentAngle;
                }
            }
            else
            {
                if (Tools.Less_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 360f) && Tools.MoreEqual_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 270f))
                {
                    getZAngle = 360f - this.links.layouter.selectedWall.tilesRootCurrentAngle;
                }
                else if (Tools.More_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 0f) && Tools.LessEqual_01(this.links.layouter.selectedWall.tilesRootCurrentAngle, 90f))
                {
                    getZAngle = this.links.layouter.selectedWall.tilesRootCurrentAngle * -1f;
                }
            }
        }

        GUIUtility.RotateAroundPivot(getZAngle, pivotPoint);

        Color matColor = GUI.color;
        GUI.color = new Color(1f, 1f, 1f, 0.8f);
        if (getTexture != null)
        {
            GUI.DrawTexture(cachedTileRect, getTexture);
        }

        GUI.color = matColor;
        GUI.matrix = matrix;
    }

    /// <summary>
    /// Draws the item icon being dragged, centred on the cursor. Its size shrinks as the inside
    /// camera zooms out: at an orthographic size of 3.41 the icon is drawn at half its pixel size.
    /// It is then stretched by the ratio of the item's current size to its default size, with the
    /// two ratios swapped for a Toilet. roomCreator.selectedItem and movedItemIcon must be set.
    /// </summary>
    public void MoveItemIcon()
    {
        Vector3 mouseGuiPosition = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        float width = movedItemIcon.width;
        float height = movedItemIcon.height;

        width = width / (this.links.cameraManager.camera_in.orthographicSize / 1.705f);
        height = height / (this.links.cameraManager.camera_in.orthographicSize / 1.705f);

        RoomItem item_getRoomItem = this.links.roomCreator.selectedItem.roomItem_01;
        float widthRatio = item_getRoomItem.roomItemSize.x / item_getRoomItem.roomItemDefaultSize.x;
        float heightRatio = item_getRoomItem.roomItemSize.z / item_getRoomItem.roomItemDefaultSize.z;
        if (this.links.roomCreator.selectedItem.roomItem_01.roomItemType == ItemType.Toilet)
        {
            width *= heightRatio;
            height *= widthRatio;
        }
        else
        {
            width *= widthRatio;
            height *= heightRatio;
        }


        Rect textureRect = new Rect(mouseGuiPosition.x - width / 2f, mouseGuiPosition.y - height / 2f, width, height);

        GUI.DrawTexture(textureRect, movedItemIcon);
    }


    #region Интервалы
    /// <summary>
    /// Draws interval lines through camera_wall when the layout editor is open, offset by the
    /// editor's window and view rects, or through camera_in otherwise. The interval lines of every
    /// visible wall are drawn only when intervals are drawn as a texture. The frame of the selected
    /// tile is drawn in either case, unless that tile's wall is invisible.
    /// </summary>
    public void DrawIntervals()
    {
        Vector2 cameraOffset = Vector2.zero;
        Camera cameraToDraw = null;
        if (this.onShowEditWallLayoutWindow)
        {
            cameraToDraw = this.links.cameraManager.camera_wall;
            cameraOffset = new Vector2(this.editWallLayoutWindow_rect.xMin + this.links.guiManager.cameraWallArea_rect.xMin, this.editWallLayoutWindow_rect.yMin + (this.editWallLayoutWindow_rect.height - this.links.guiManager.cameraWallArea_rect.yMax));
        }
        else
        {
            cameraToDraw = this.links.cameraManager.camera_in;
        }

        bool clipping = true;

        #region Под плиткой
        if (this.links.graphicsSettingsManager.intervalsAsTexture)
        {
            foreach (Wall wall in this.links.roomCreator.GetWalls(GetWallsMode.All))
            {
                if (wall.isInvisible)
                    continue;

                // Line thickness is half the interval in millimetres, clamped to 1 to 4: an
                // interval of 0.006 gives 3, of 0.002 gives 1, and of 0.01 is capped at 4.
                float thickness = Mathf.Clamp(wall.tilesInterval * 1000f / 2f, 1f, 4f);
                foreach (SegmentForIntervals segmentr in wall.intervalSegments)
                {
                    links.drawing.DrawLine(cameraToDraw, segmentr.start, segmentr.end, wall.tilesIntervalColor, thickness, clipping, cameraOffset);
                }
            }
        }
        #endregion

        #region Над плиткой
        if ((this.links.layouter.selectedTile != null) && !this.links.layouter.selectedTile.tileWall.isInvisible)
        {
            foreach (SegmentForIntervals segment in this.links.layouter.selectedTile.intervalSegments)
            {
                links.drawing.DrawLine(cameraToDraw, segment.start, segment.end, links.general.selectedTileFrameColor, 2f, clipping, cameraOffset);
            }
        }
        #endregion
    }

    /// <summary>
    /// Draws the border of _rect outside it with the given width and texture, one strip per letter
    /// found in _mode (t, r, b, l). The top and bottom strips extend over the corners. For (10, 10,
    /// 100, 50) with width 2, "t" draws (8, 8, 104, 2).
    /// </summary>
    public void DrawOutline(Rect _rect, float _width, Texture2D _texture, string _mode = "lrtb")
    {
        Rect temp_rect = new Rect();
        if (_mode.Contains("t"))
        {
            temp_rect = new Rect(_rect.xMin - _width, _rect.yMin - _width, _rect.width + _width * 2f, _width);
            GUI.DrawTexture(temp_rect, _texture);
        }
        if (_mode.Contains("r"))
        {
            temp_rect = new Rect(_rect.xMax, _rect.yMin - _width, _width, _rect.height + _width * 2f);
            GUI.DrawTexture(temp_rect, _texture);
        }
        if (_mode.Contains("b"))
        {
            temp_rect = new Rect(_rect.xMin - _width, _rect.yMax, _rect.width + _width * 2f, _width);
            GUI.DrawTexture(temp_rect, _texture);
        }
        if (_mode.Contains("l"))
        {
            temp_rect = new Rect(_rect.xMin - _width, _rect.yMin - _width, _width, _rect.height + _width * 2f);
            GUI.DrawTexture(temp_rect, _texture);
        }
    }

    #endregion

    #region VirtualKeyboard

    /// <summary>
    /// The first string after a reset replaces the whole text; later strings are appended.
    /// </summary>
    public void AddStringToVirtualKeyboard(string _inputString)
    {
        if (!this.virtualKeyboardReseted)
        {
            this.virtualKeyboard_text = string.Empty;
            this.virtualKeyboardReseted = true;
        }
        this.virtualKeyboard_text += _inputString;
    }

    /// <summary>
    /// Removes the last character if there is one and marks the text as reset, so the next input is
    /// appended rather than replacing it.
    /// </summary>
    public void RemoveLastCharFromVirtualKeyboard()
    {
        if (this.links.guiManager.virtualKeyboard_text.Length > 0)
        {
            this.links.guiManager.virtualKeyboard_text = this.links.guiManager.virtualKeyboard_text.Remove(this.links.guiManager.virtualKeyboard_text.Length - 1, 1);
            links.guiManager.virtualKeyboardReseted = true;
        }
    }

    public void CopyFromVirtualKeyboard()
    {
        Tools.clipBoard = this.virtualKeyboard_text;
    }

    /// <summary>
    /// Pasting replaces the whole text with the clipboard, and an empty clipboard leaves the text
    /// unchanged.
    /// </summary>
    public void PasteToVirtualKeyboard()
    {
        if (Tools.clipBoard != string.Empty)
        {
            this.virtualKeyboard_text = Tools.clipBoard;
        }
    }

    public void SetVirtualKeyboardDone(bool _value)
    {
        this.virtualKeyboard_done = _value;
    }

    #endregion

    #region Utility

    /// <summary>
    /// Saves GUI.enabled and GUI.color into a GUIState and, when asked, disables the GUI and tints
    /// it with fadeColor_01. The returned state should be passed to EnableGUI after the disabled
    /// controls, which restores exactly the earlier values, so calls can be nested.
    /// </summary>
    public GUIState DisableGUI(bool _needDisable)
    {
        GUIState guistate = DisableGUI(_needDisable, this.fadeColor_01);
        return guistate;
    }

    /// <summary>
    /// Same as the overload above, with the tint color chosen by the caller.
    /// </summary>
    public GUIState DisableGUI(bool _needDisable, Color _fadeColor)
    {
        GUIState guistate = new GUIState(GUI.enabled, GUI.color);
        if (_needDisable)
        {
            GUI.enabled = false;
            GUI.color = _fadeColor;
        }
        return guistate;
    }

    /// <summary>
    /// Disables the GUI and sets the color to fadeColor_02; nothing of the previous state is saved.
    /// </summary>
    public void DisableGUI_Temp(Color _fadeColor)
    {
        GUI.color = this.fadeColor_02;
        GUI.enabled = false;
    }

    /// <summary>
    /// Sets white color and enabled GUI, rather than the state in place before DisableGUI_Temp, so
    /// it should not be used inside an already disabled section.
    /// </summary>
    public void EnableGUI_Temp()
    {
        GUI.color = Color.white;
        GUI.enabled = true;
    }

    /// <summary>
    /// Restores the enabled flag and color saved by DisableGUI.
    /// </summary>
    public void EnableGUI(GUIState _guistate)
    {
        GUI.color = _guistate.guicolor;
        GUI.enabled = _guistate.guienabled;
    }

    public void FadeGUI()
    {
        FadeGUI(new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>
    /// Draws the fade texture stretched over the rect with alpha blending, so what lies beneath
    /// stays visible through it.
    /// </summary>
    public void FadeGUI(Rect _rect)
    {
        GUI.DrawTexture(_rect, this.fadeTexture, ScaleMode.StretchToFill, true);
    }

    #endregion

    #region Specials

    /// <summary>
    /// Sets the current learning tip. The online-version flag in settingsManager turns ChangeBrand
    /// into ChangeCollection. In Online and PC modes the background of the learning-tip style is
    /// swapped: the CreateDesignProject tip uses its own texture and every other tip the common
    /// one, from the texture set that matches the version flag. When the tip becomes None, its rect
    /// is reset.
    /// </summary>
    public void ChangeCurrentLearntip(Learntip _learntip)
    {
        if (this.links.settingsManager.isPelroRoOnlineVersion && _learntip == Learntip.ChangeBrand)
        {
            _learntip = Learntip.ChangeCollection;
        }
        this.currentLearntip = _learntip;
        if (this.guiMode == GUIMode.Online || this.guiMode == GUIMode.PC)
        {
            Texture2D learntipTexture = this.links.settingsManager.isPelroRoOnlineVersion ? this.links.guiManagerOnline.guitextures.learntip_syravia_01 : this.links.guiManagerOnline.guitextures.learntip_01;
            Texture2D createDesignProjectTexture = this.links.settingsManager.isPelroRoOnlineVersion ? this.links.guiManagerOnline.guitextures.learntip_syravia_02 : this.links.guiManagerOnline.guitextures.learntip_02;
            GUIStyle learntip = this.links.settingsManager.isPelroRoOnlineVersion ? this.links.guiManagerOnline.styles.learnTip_syravia : this.links.guiManagerOnline.styles.learnTip;
            if (_learntip == Learntip.CreateDesignProject)
            {
                learntip.normal.background = createDesignProjectTexture;
            }
            else
            {
                learntip.normal.background = learntipTexture;
            }
        }
        if (this.currentLearntip == Learntip.None)
        {
            this.rectCurrentLearntip = new Rect(0f, 0f, 1f, 1f);
        }
    }

    /// <summary>
    /// Toggles a palette cell in the pinned list: an entry with the same brand name, collection
    /// name and tic ID is removed, and otherwise the given cell is added. Only the first match is
    /// removed.
    /// </summary>
    public void PinTicInPalette(TicCell _ticCell)
    {
        bool alreadyPinned = false;
        int indexToDelete = -1;
        int index = 0;
        foreach (TicCell ticCellPinned in this.ticCellsPalette_pinned)
        {
            if (ticCellPinned.tic.ticBrandName == _ticCell.tic.ticBrandName && ticCellPinned.tic.ticCollectionName == _ticCell.tic.ticCollectionName && ticCellPinned.tic.ticID == _ticCell.tic.ticID)
            {
                alreadyPinned = true;
                indexToDelete = index;
                break;
            }
            index++;
        }
        if (alreadyPinned)
        {
            this.ticCellsPalette_pinned.RemoveAt(indexToDelete);
        }
        else
        {
            this.ticCellsPalette_pinned.Add(_ticCell);
        }
    }

    /// <summary>
    /// Sets the brand and collection shown in the change collection window; a null collection falls
    /// back to the selected one. While a tile is being added, the brand is looked up in the working
    /// copy brandsTemp_01. Otherwise it is looked up in the loaded brands, and with
    /// _changeForPalette the coroutine that switches the active collection is started as well.
    /// </summary>
    public void ChangeCollectionForChangeCollectionWindow(Collection _collection, bool _changeForPalette)
    {
        if (_collection == null)
        {
            print("_collection == null");
            _collection = this.links.parser.selectedCollection;
        }

        if (this.links.collectionEditor.onAddTile)
        {
            Brand brand = this.links.parser.GetBrandByName(_collection.brandName, this.links.parser.brandsTemp_01);
            brandForChangeCollectionWindow = brand;
            collectionForChangeCollectionWindow = _collection;
        }
        else
        {
            Brand brand = this.links.parser.GetBrandByName(_collection.brandName, this.links.parser.brands);
            brandForChangeCollectionWindow = brand;
            collectionForChangeCollectionWindow = _collection;
            if (_changeForPalette)
            {
                StartCoroutine(this.links.general.ChangeCollectionWrapper_Online(_collection, false, true, false));
            }
        }
    }
    #endregion
}
