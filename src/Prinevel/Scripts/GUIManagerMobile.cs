/*
 * Lays out and draws the mobile and terminal immediate-mode GUI, with ProcessGUI as the per-event
 * entry point. ProcessGUI takes one of three paths: a black full-screen cover while quitting or
 * before init, a reduced view when the HUD is hidden, or ShowMainScreen. ShowMainScreen first
 * turns the guiManager's many onShow flags into a few summary flags and recomputes the panel rects
 * from screen size, orientation and ratio. It then draws panels, windows and dialogs in a fixed
 * order, so later calls paint on top. GUI enabled state is opened with DisableGUI and closed with
 * EnableGUI in reverse order. The budget and move-row windows read and write values held by
 * links.budgeter, links.layouter and links.guiManager.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerMobile : MonoBehaviour {

	public Links links;
	public GUITexturesMobile guitextures;
	public StylesMobile styles;
	/// <summary>
	/// Private style list; OnEnable uses it only to decide whether font sizes should be saved
	/// again.
	/// </summary>
	private List<GUIStyle> listStyles = new List<GUIStyle>();
	public bool allowSetFontSizes;
	public List<int> startFontSizesForStyles = new List<int>();
	public List<RectOffset> startPaddingsForStyles = new List<RectOffset>();


	/// <summary>
	/// Recomputed in every ShowMainScreen pass as 124 design units times guiManager.ratio, and used
	/// to size the right panel.
	/// </summary>
	private float rightPanel_button_height;
	/// <summary>
	/// Recomputed in every ShowMainScreen pass as 138 design units times ratio; it is also the
	/// right panel width in vertical orientation and in horizontal Mobile mode.
	/// </summary>
	private float rightPanel_buttonIcon_width;

	/// <summary>
	/// Rebuilt on every GUI pass in both the hidden-HUD and the full path from the sanvizLogo_ru
	/// texture size times ratio, whichever logo is actually drawn; it is both the drawn logo area
	/// and the menu toggle button.
	/// </summary>
	public Rect prinevelLogo_rect;
	public Rect settingsButton_rect;
	public Rect applicationMenuWindow_rect;
	public Rect applicationPasswordWindow_rect;
	public Rect updateWindow_rect;
	/// <summary>
	/// In vertical orientation this is a full-width strip along the bottom; in horizontal
	/// orientation it is a column under the logo. ShowMainScreen sets it each pass.
	/// </summary>
	public Rect palette_rect;
	public Rect tilesPanel_rect;
	public Rect rightPanel_rect;
	/// <summary>
	/// Square of 340 design units times ratio, placed by orientation and guiMode. If guiMode is
	/// neither Mobile nor Terminal in horizontal orientation, it keeps its previous value.
	/// </summary>
	public Rect joystick_rect;
	public Rect cameraArea_rect;
	public Rect cameraZoomPanel_rect;
	public Rect cameraMovePanel_rect;
	public Rect roomSizesWindow_rect;
	private Rect roomItemsWindow_rect;
	private Rect itemSizesWindow_rect;
	private Rect changeRoomButton_rect;
	public Rect changeRoomModeButton_rect;
	private Rect editRoomSizesButton_rect;
	private Rect placeRoomItemsButton_rect;
	private Rect fullBudgetButton_rect;
	private Rect sendDesignProjectButton_rect;		
	public Rect fileBrowser_filesArea_rect_world;
	public Rect fileBrowser_directoriesArea_rect_world;

	private Rect helpArrowMoveTic_rect;

	/// <summary>
	/// Screen-space copy of the budget rows area, made by adding the window origin to the
	/// window-local rows rect.
	/// </summary>
	public Rect budgetRowsArea_rect;
	/// <summary>
	/// Takes the rect that ShowCombobox writes for the last open budget units combobox drawn in the
	/// pass.
	/// </summary>
	public Rect unitsCombobox_budget_rect;
	/// <summary>
	/// Rebuilt on each budget pass with one entry per budget tile in list order; an empty Rect
	/// marks a row that was scrolled out of view.
	/// </summary>
	public List<Rect> rectsComboboxes_budget_01 = new List<Rect>();
	private float intervalPressChangeReserveButton = 0.2F;
	private float lastTimePressChangeReserveButton;
	private float intervalPressRotateGridButton = 0.2F;
	private float lastTimePressRotateGridButton;


	public Rect editCollectionWindow_rect;
	public Rect editCollectionRowsArea_rect;
	public Rect brandsCombobox_editCollection_rect;
	public Rect brandsCombobox_editCollectionList_rect;
	public Rect brandsComboboxHeadRow_editCollection_rect;
	public Rect collectionsCombobox_editCollection_rect;
	public Rect collectionsCombobox_editCollectionList_rect;
	public Rect collectionsComboboxHeadRow_editCollection_rect;
	public Rect unitsCombobox_editCollection_rect;
	public Rect typeCombobox_editCollection_rect;
	public List<Rect> comboboxes_editCollection_01_rects = new List<Rect>();
	private List<Rect> comboboxes_editCollection_02_rects = new List<Rect>();
	
	public Rect zipsBrowser_rect;
	public Rect zipsBrowserList_rect;
	
	public Rect validateImagesWindow_rect;

	public Rect saveLoadWindow_rect;

	private Rect rectChangeCollection_palette;

	public Rect changeCollectionWindow_rect;
	public Rect changeCollectionWindowCollectionsList_rect;

	public Rect changeBrandWindow_rect;
	public Rect changeBrandWindowBrandsList_rect;
	
	private int maxStringLength_01 = 200;

	/// <summary>
	/// Recomputed at the start of each ShowMainScreen pass. It hides the joystick, gates learntips
	/// and stops interval drawing in ProcessGUI.
	/// </summary>
	public bool anyDialogOpened;
	/// <summary>
	/// True while any of the six brand or collection action, rename or delete dialogs is open; set
	/// in ShowMainScreen.
	/// </summary>
	public bool anyChangeCollectionDialogOpened;
	/// <summary>
	/// True for the application-wide dialogs (wait, keyboard, activation, updater and similar).
	/// Together with applicationBlocked, it disables everything drawn before those dialogs.
	/// </summary>
	private bool anyApplicationDialogOpened;
	/// <summary>
	/// True while a border, decor, row-move or panno dialog is open; it fades the layout panels
	/// drawn beneath those dialogs.
	/// </summary>
	public bool anyLayoutDialogOpened;

	/// <summary>
	/// Reset to false at the start of each budget pass and set again if any budget tile has its
	/// units combobox open; the shown code always sets it together with the next flag.
	/// </summary>
	public bool budget_anyTicComboboxOpened;
	public bool budget_anyTicUnitsComboboxOpened;
	/// <summary>
	/// Not cleared when no combobox is open, so it keeps the last tile found.
	/// </summary>
	public TileInCollection budget_ticWithCombobox;
	
	private float lastTimeCheckMouse;
	
	public bool terminalSendDesignProjectToMailWindow;
	
	public string mailToShop = string.Empty;
	public string phoneToShop = string.Empty;
	
	public Vector2 lastMouseAnchor_X;
	public Vector2 lastMouseAnchor_Y;
	public Vector2 lastMouseDelta_X;
	public Vector2 lastMouseDelta_Y;
	public Vector2 lastMousePosition;
	
	private float lastTimeSizeChangedByButtons;
	private float lastTimeSetBrowserPosition;
	private float lastTimeSearchCollection;

	public int countAdditionTilesLimitForBuy;
	private int[] countAdditionTilesLimitForBuy_variants = new int[6] {1, 5, 10, 50, 100, 200};

	private int countMails_min = 1;
	private int countMails_max = 4;

	public Collection lastSelectedCollection_online = new Collection();

	public string searchCollectionString = string.Empty;
	public string previousSearchCollectionString = string.Empty;
	
	private List<TicCell> displayedTicCells = new List<TicCell>();
	private List<Rect> tileCells_rects = new List<Rect>();

	/// <summary>
	/// Cleared by OnEnable, so the cursor colour is applied again once after each enable on the
	/// full GUI path.
	/// </summary>
	private bool skinInited;

	/// <summary>
	/// All drawing here uses explicit Rects, so the GUILayout pass is switched off for this
	/// behaviour. Font sizes are saved again only once listStyles has entries; on a first enable
	/// the list is empty and ProcessStart does the save with true.
	/// </summary>
	private void OnEnable(){
		useGUILayout = false;

		if (listStyles.Count > 0) {
			SaveDefaultFontSizes (false);
		}
		this.skinInited = false;
	}

	/// <summary>
	/// Builds the tile context menu before the first font-size save; this is the only shown call
	/// that passes true.
	/// </summary>
	public void ProcessStart(){
		CreateContextMenuForTile ();
		SaveDefaultFontSizes (true);
	}

	/// <summary>
	/// Per-frame work here is only the shared scroll handling in guiManagerGeneral.
	/// </summary>
	public void ProcessUpdate(){
		this.links.guiManagerGeneral.Scroll ();
	}

	/// <summary>
	/// Unity calls GUI code several times per frame, once per event. Camera rendering and interval
	/// drawing are therefore limited to Repaint, while buttons must run on every event to receive
	/// clicks.
	/// </summary>
	public void ProcessGUI (){
		if (this.links.general.onQuit || !this.links.general.inited) {
			// Covers the whole screen and draws nothing else, so no input is handled while
			// quitting or before init.
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), this.guitextures.underline_black);
		}
		else if (this.links.settingsManager.hiddenHud) {
			this.SetScreen ();
			if (Event.current.type == EventType.Repaint && !this.links.layouter.onCreateAutoLayout){
				this.links.guiManager.DrawIntervals();
				// The item camera is rendered by hand only when the inner camera is on, the
				// wall-layout editor is closed and items are drawn as a texture.
				if (this.links.cameraManager.camera_in.enabled && !this.links.guiManager.onShowEditWallLayoutWindow && this.links.graphicsSettingsManager.itemsAsTexture){
					this.links.cameraManager.UpdateCameraItems();
					this.links.cameraManager.camera_items.Render();	
				}				
			}
			// Example: with a 300×120 logo texture and ratio 0.5, the rect is 150×60 at the
			// top-left corner.
			this.prinevelLogo_rect = new Rect(0,0,this.guitextures.sanvizLogo_ru.width * this.links.guiManager.ratio, this.guitextures.sanvizLogo_ru.height * this.links.guiManager.ratio);
			// The logo is an invisible button that toggles the menu. In Terminal mode, with a
			// non-empty password and a locked menu, a click also opens the password window.
			if (this.links.guiManagerGeneral.ShowButton (this.prinevelLogo_rect)) {
				bool bolIncrement = !this.links.guiManager.onShowApplicationMenuWindow;
				this.links.guiManager.OpenCloseApplicationMenuWindow (bolIncrement);
				if (this.links.settingsManager.applicationPassword != string.Empty && this.links.settingsManager.menuLocked && this.links.guiManager.guiMode == GUIMode.Terminal){
					this.links.guiManager.OpenCloseApplicationPasswordWindow (true);				
				}
			}
			// The menu is held back while the password window is up, so it cannot be used before
			// the password is entered.
			if (this.links.guiManager.onShowApplicationMenuWindow && !this.links.guiManager.onShowApplicationPasswordWindow) {
				this.ShowApplicationMenuWindow ();
			}
			if (this.links.guiManager.onShowApplicationSettingsWindow) {
				if (this.links.guiManager.guiMode == GUIMode.Mobile){
					this.ShowApplicationSettingsWindow_Main_Mobile();
				}
				else if (this.links.guiManager.guiMode == GUIMode.Terminal){
					this.ShowApplicationSettingsWindow_Main_Terminal();
				}			
			}
			this.ShowJoystick();
			if (this.links.guiManager.onShowWaitWindow){
				this.links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Wait);
			}
		}
		else{
			// GUI.skin is set once after enable rather than on every event.
			if (!this.skinInited){
				GUI.skin.settings.cursorColor = Color.black;
				this.skinInited = true;			
			}
			// Tooltips are collected again on each pass, so last pass's entries are dropped before
			// drawing.
			this.links.guiManager.tooltips.Clear();
			this.SetScreen ();
			// This is the same item-camera render as in the hidden-HUD path, and it runs even
			// while a screenshot is being made, when the main screen itself is skipped.
			if (Event.current.type == EventType.Repaint && !this.links.layouter.onCreateAutoLayout && this.links.cameraManager.camera_in.enabled && !this.links.guiManager.onShowEditWallLayoutWindow && this.links.graphicsSettingsManager.itemsAsTexture){
				this.links.cameraManager.UpdateCameraItems();
				this.links.cameraManager.camera_items.Render();	
			}
			if (!this.links.general.onCreateScreenshot){
				this.ShowMainScreen ();
			}
			// Intervals are drawn after the main screen, so they lie on top, but only while online
			// and with no context menu. An open dialog suppresses them unless it is the
			// wall-layout editor.
			if (Event.current.type == EventType.Repaint && !this.links.layouter.onCreateAutoLayout && this.links.general.currentState == SanvizState.MainOnline && !this.links.guiManager.onShowContextMenu) {
				if (!this.anyDialogOpened || this.links.guiManager.onShowEditWallLayoutWindow){
					this.links.guiManager.DrawIntervals();
				}					
			}
		}
	}
	
	/// <summary>
	/// Draws the full screen. Flags are derived first, then rects, then panels and windows back to
	/// front. Each DisableGUI scope must be closed with EnableGUI in the reverse of the order it
	/// was opened.
	/// </summary>
	private void ShowMainScreen (){
		this.anyApplicationDialogOpened = this.links.guiManager.onShowWaitWindow || this.links.guiManager.onShowVirtualKeyboard || this.links.guiManager.onShowFullVersionWindow || this.links.guiManager.onShowPreResetWindow || this.links.guiManager.onShowUpdaterWindow || 
			this.links.guiManager.onShowActivationWindow || this.links.guiManager.onShowActivationStatusWindow || this.links.guiManager.onShowSelectMeasurementSystemWindow;

		// Beyond application dialogs, the room-editing states count as dialogs even though they
		// are states of links.general rather than window flags.
		this.anyDialogOpened =	this.anyApplicationDialogOpened ||	 
			this.links.general.currentState == SanvizState.ChangeRoom || this.links.general.currentState == SanvizState.EditRoomSizes || this.links.general.currentState == SanvizState.PlaceRoomItems || 
			this.links.guiManager.onShowBudgetWindow || 
			this.links.guiManager.onShowWarningResetLayout || this.links.guiManager.onShowWarningCreateNewLayout || 
			this.links.guiManager.onShowFileBrowser || this.links.guiManager.onShowSaveProjectWindow || this.links.guiManager.onShowLoadProjectWindow || 
			this.links.guiManager.onShowBaseEditorWindow || this.links.guiManager.onShowApplicationSettingsWindow || this.links.guiManager.onShowIntervalsSettingsWindow || 
			this.links.guiManager.onShowChangeCollectionWindow || this.links.guiManager.onShowChangeBrandWindow || 
			this.links.guiManager.onShowWarningTurnOrientationWindow || 
			this.links.guiManager.onShowBadSizeTileReplaceWarningWindow || this.links.guiManager.onShowChangeBorderLayoutModeWindow || this.links.guiManager.onShowChangeBorderWallsCountWindow || this.links.guiManager.onShowChangeRemoveBorderWallsCountWindow || this.links.guiManager.onShowChangeReplaceBorderWallsCountWindow || 
			this.links.guiManager.onShowChangeBorderReplaceModeWindow || this.links.guiManager.onShowOverDecorWindow || this.links.guiManager.onShowEstrellaWindow || this.links.guiManager.onShowMoveRowWindow || this.links.guiManager.onShowPannoTilesDeficit || this.links.guiManager.onShowBadSizePanno || 
			this.links.guiManager.onShowUnitMoneyWindow || this.links.guiManager.onShowItemColorWindow || 
			this.links.guiManager.onShowSendDesignProjectWindow || 
			this.links.guiManager.onShowEditWallLayoutWindow || 
			this.links.guiManager.onShowEditCollectionWindow || 
			this.links.guiManager.onShowSaveForExitWindow || 
			this.links.guiManager.onShowApplicationMenuWindow || 
			this.links.guiManager.onShowSaveDesignProjectPostInfo || this.links.guiManager.onShowSendDesignProjectPostInfo ||  
			this.links.guiManager.onShowEditWallLayoutWindow ||
			this.links.guiManager.onShowDoneScreenshotWindow ||
			this.links.guiManager.onShowShopStatus_01 ||
			this.links.guiManager.onShowShopWindow ||
			this.links.guiManager.onShowApplicationPasswordWindow ||
			this.links.guiManager.onShowPrintWarningWindow;

			
		this.anyLayoutDialogOpened = this.links.guiManager.onShowChangeBorderReplaceModeWindow || this.links.guiManager.onShowChangeBorderLayoutModeWindow || this.links.guiManager.onShowChangeBorderWallsCountWindow || this.links.guiManager.onShowChangeRemoveBorderWallsCountWindow || this.links.guiManager.onShowChangeReplaceBorderWallsCountWindow || 
			this.links.guiManager.onShowOverDecorWindow || this.links.guiManager.onShowEstrellaWindow || this.links.guiManager.onShowMoveRowWindow || this.links.guiManager.onShowBadSizeTileReplaceWarningWindow || this.links.guiManager.onShowPannoTilesDeficit || this.links.guiManager.onShowBadSizePanno;
		// The result is stored on guiManager rather than on this class.
		this.links.guiManager.anyEditCollectionDialogOpened = this.links.guiManager.onShowDeleteTilesWindow || this.links.guiManager.onShowPhotoWindow || this.links.guiManager.onShowCropImageWindow || 
			this.links.guiManager.onShowZipsBrowser || this.links.guiManager.onShowAddTilesFromExtenralBrowserWindow || this.links.guiManager.onShowValidateImagesFromWebWindow || 
			this.links.guiManager.onShowChangeBrowserWindow || this.links.guiManager.onShowChangeAddTilesModeWindow || 
			this.links.guiManager.onShowChangeCollectionWindow || this.links.guiManager.onShowChangeBrandWindow || 
			this.links.guiManager.onShowRenameCreatedBrand || this.links.guiManager.onShowRenameCreatedCollection || 
			this.links.guiManager.onShowRenameBrandWindow || this.links.guiManager.onShowActionsForBrandWindow || 
			this.links.guiManager.onShowActionsForCollectionWindow || this.links.guiManager.onShowRenameCollectionWindow || 
			this.links.guiManager.onShowDeleteBrandWindow || this.links.guiManager.onShowDeleteCollectionWindow || 
			this.links.guiManager.onShowFileBrowser || this.links.guiManager.onShowEditWallLayoutWindow ||
			this.links.guiManager.onShowShopStatus_01 || this.links.guiManager.onShowShopStatus_02 || this.links.guiManager.onShowShopStatus_03 || this.links.guiManager.onShowShopWindow;
		this.anyChangeCollectionDialogOpened = this.links.guiManager.onShowActionsForBrandWindow || this.links.guiManager.onShowActionsForCollectionWindow || 
			this.links.guiManager.onShowDeleteBrandWindow || this.links.guiManager.onShowDeleteCollectionWindow || 
			this.links.guiManager.onShowRenameBrandWindow || this.links.guiManager.onShowRenameCollectionWindow;
		// Learntips need a still camera, a pending learntip, the online state, no tile being moved
		// and no dialog; ShowLearnTips runs late in the pass.
		this.links.guiManager.onShowLearntips = (this.links.cameraManager.cameraRotateDirection == Vector2.zero && this.links.guiManager.currentLearntip != Learntip.None && this.links.general.currentState == SanvizState.MainOnline && !TileInCollection.Exists(this.links.layouter.movedTic) && 
			!this.anyDialogOpened);
		this.prinevelLogo_rect = new Rect(0,0,this.guitextures.sanvizLogo_ru.width * this.links.guiManager.ratio, this.guitextures.sanvizLogo_ru.height * this.links.guiManager.ratio);

		// Sizes are authored in design units and scaled by ratio. With ratio 0.5 a button is 62
		// high, and the right panel is 62×11 plus ten standartOffset_03 gaps.
		this.rightPanel_button_height = 124F * this.links.guiManager.ratio;
		this.rightPanel_buttonIcon_width = 138F * this.links.guiManager.ratio;
		// Vertical layout stacks from the bottom: a 400-unit palette strip, then the 340-unit
		// joystick at the right edge above it, then the right panel above the joystick, each
		// separated by standartOffset_02.
		if (this.links.guiManager.orientation == Orientation.Vertical) {
			this.palette_rect = new Rect (0, Screen.height - 400F * this.links.guiManager.ratio, Screen.width, 400F * this.links.guiManager.ratio);
			float rightPanel_width = this.rightPanel_buttonIcon_width;
			float rightPanel_height = this.rightPanel_button_height * 11 + this.links.guiManagerGeneral.standartOffset_03 * 10;
			float joystickWidth_02 = 340F * this.links.guiManager.ratio;
			this.joystick_rect = new Rect (Screen.width - joystickWidth_02 - this.links.guiManagerGeneral.standartOffset_02, this.palette_rect.yMin - joystickWidth_02 - this.links.guiManagerGeneral.standartOffset_02, joystickWidth_02, joystickWidth_02);
			this.rightPanel_rect = new Rect (Screen.width - rightPanel_width, this.joystick_rect.yMin - rightPanel_height - this.links.guiManagerGeneral.standartOffset_02, rightPanel_width, rightPanel_height);
		} else {
			// Horizontal layout puts the palette as a 402-unit column from the logo's bottom to
			// the screen bottom. The right panel sits at the top right and is 400 units wide in
			// Terminal mode.
			this.palette_rect = new Rect (0, this.prinevelLogo_rect.yMax, 402F * this.links.guiManager.ratio, Screen.height - this.prinevelLogo_rect.yMax);
			float rightPanel_width = this.links.guiManager.guiMode == GUIMode.Mobile ? this.rightPanel_buttonIcon_width : 400F * this.links.guiManager.ratio;
			float rightPanel_height = this.rightPanel_button_height * 11 + this.links.guiManagerGeneral.standartOffset_03 * 10;
			this.rightPanel_rect = new Rect (Screen.width - rightPanel_width, 0, rightPanel_width, rightPanel_height);
			float joystickSize = 340F * this.links.guiManager.ratio;
			// In Mobile mode the joystick is in the bottom-right corner; in Terminal mode it moves
			// left of the wider right panel.
			if (this.links.guiManager.guiMode == GUIMode.Mobile){
				this.joystick_rect = new Rect (Screen.width - joystickSize - this.links.guiManagerGeneral.standartOffset_02, Screen.height - joystickSize - this.links.guiManagerGeneral.standartOffset_02, joystickSize, joystickSize);
			}
			else if (this.links.guiManager.guiMode == GUIMode.Terminal){
				this.joystick_rect = new Rect (this.rightPanel_rect.xMin - joystickSize - this.links.guiManagerGeneral.standartOffset_02, Screen.height - joystickSize - this.links.guiManagerGeneral.standartOffset_02, joystickSize, joystickSize);
			}

		}

		// Two scopes open here and close in reverse: fadelayoutpanel at the layout-dialog boundary
		// and disableGUI after the last ordinary dialog.
		GUIState disableGUI = this.links.guiManager.DisableGUI (this.anyApplicationDialogOpened || this.links.general.applicationBlocked, this.links.guiManager.fadeColor_02);
		GUIState fadelayoutpanel = this.links.guiManager.DisableGUI (this.anyLayoutDialogOpened, this.links.guiManager.fadeColor_02);
		// While the camera rotates, only the joystick is drawn; palette, logo, right panel and
		// version label disappear for those passes.
		if (this.links.cameraManager.cameraRotateDirection == Vector2.zero) {
			if(!this.links.guiManager.onShowEditCollectionWindow && !this.links.guiManager.onShowBudgetWindow && !this.anyDialogOpened){
				this.ShowJoystick();
			}
			// The Evnezo build always uses its English logo; otherwise the logo follows the
			// Translator language, Russian or English.
			Texture2D prinevelLogo = null;
			if (this.links.settingsManager.isEvnezoVersion){
				prinevelLogo = this.guitextures.evnezoLogo_en;
			}
			else{
				if (Translator.language == Language.Ru){
					prinevelLogo = this.guitextures.sanvizLogo_ru;
				}
				else{
					prinevelLogo = this.guitextures.sanvizLogo_en;
				}
			}
			
			// The palette is drawn before the logo background, so the logo covers any palette
			// overlap at the top.
			this.ShowPalette ();

			GUI.DrawTexture(this.prinevelLogo_rect, this.guitextures.sanvizLogo_background);
			GUI.DrawTexture(this.prinevelLogo_rect, prinevelLogo, ScaleMode.ScaleToFit);
			
			if (this.links.guiManager.guiMode == GUIMode.Mobile){
				this.ShowLayoutRightPanel_Mobile ();
			}
			else if (this.links.guiManager.guiMode == GUIMode.Terminal){
				this.ShowLayoutRightPanel_Terminal ();
			}
			// The version label is 265 units wide and right-aligned to the logo's right edge, or
			// placed 10 units from the left in the Evnezo build; the fps value is shown with no
			// decimals.
			Rect rect_version = new Rect(this.prinevelLogo_rect.xMax - 265F * this.links.guiManager.ratio, 0, 265F * this.links.guiManager.ratio, 23F * this.links.guiManager.ratio);
			if (this.links.settingsManager.isEvnezoVersion){
				rect_version = new Rect(10F * this.links.guiManager.ratio, 0, 265F * this.links.guiManager.ratio, 23F * this.links.guiManager.ratio);
			}
			this.links.guiManagerGeneral.ShowLabel(rect_version, links.general.currentVersion + " " + this.links.parser.versionOptions + ", " + this.links.general.fps.ToString("f0") + " fps", "434343", 18, TextAnchor.UpperLeft); 
		} else {
			this.ShowJoystick();
		}
			
		// The logo button is disabled while any dialog is open, except the application menu
		// itself, so the logo can still close the menu.
		GUIState logoForce = this.links.guiManager.DisableGUI (this.anyDialogOpened && !this.links.guiManager.onShowApplicationMenuWindow, this.links.guiManager.fadeColor_02);			
		// While the application is blocked, GUI.enabled is forced on just for the logo button and
		// switched off again straight after. This keeps the menu reachable; EnableGUI then
		// restores the saved state.
		if (this.links.general.applicationBlocked) {
			GUI.enabled = true;	
		}
		if (this.links.guiManagerGeneral.ShowButton (this.prinevelLogo_rect)) {
			bool bolIncrement = !this.links.guiManager.onShowApplicationMenuWindow;
			this.links.guiManager.OpenCloseApplicationMenuWindow (bolIncrement);
			if (this.links.settingsManager.applicationPassword != string.Empty && this.links.settingsManager.menuLocked && this.links.guiManager.guiMode == GUIMode.Terminal){
				this.links.guiManager.OpenCloseApplicationPasswordWindow (true);				
			}
		}
		if (this.links.general.applicationBlocked) {
			GUI.enabled = false;	
		}
		this.links.guiManager.EnableGUI (logoForce);

		// The room-editing windows follow links.general.currentState, so at most one of these
		// three groups shows in a pass. Kitchen editing switches between wall drawing and wall
		// tuning by creation step.
		if (this.links.general.currentState == SanvizState.ChangeRoom) {
			this.ShowRoomsWindow ();
		}
		if (this.links.general.currentState == SanvizState.EditRoomSizes) {
			if (this.links.roomCreator.roomMode == RoomMode.Bathroom){		
				this.ShowRoomSizesWindow_bathroom ();
			}
			else if (this.links.roomCreator.roomMode == RoomMode.Kitchen){
				if (this.links.roomCreator.kitchenCreateStep == KitchenCreateStep.DrawWalls){		
					this.ShowRoomSizesWindow_kitchen ();
				}
				else if (this.links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls){						
					this.ShowKitchenWallsWindow_kitchen ();		
				}
			}
		}
		if (this.links.general.currentState == SanvizState.PlaceRoomItems) {
			this.ShowRoomItemsWindow ();
		}
		// The collection editor replaces the change-collection, change-brand and action dialogs;
		// both it and the change-collection window are hidden while the password window is up.
		if (this.links.guiManager.onShowEditCollectionWindow && !this.links.guiManager.onShowApplicationPasswordWindow) {
			this.ShowEditCollectionWindow ();
		}		
		else {			
			if (this.links.guiManager.onShowChangeCollectionWindow && !this.links.guiManager.onShowApplicationPasswordWindow) {
				this.ShowChangeCollectionWindow ();
			}
			if (this.links.guiManager.onShowChangeBrandWindow) {
				this.ShowChangeBrandWindow ();
			}
			if (this.links.guiManager.onShowActionsForBrandWindow) {
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ActionsForBrand);		
			}
			if (this.links.guiManager.onShowActionsForCollectionWindow) {
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ActionsForCollection);		
			}			
		}
		if (this.links.guiManager.onShowBudgetWindow) {
			this.ShowBudgetWindow ();		
		}
		if (this.links.guiManager.onShowApplicationMenuWindow && !this.links.guiManager.onShowApplicationPasswordWindow) {
			this.ShowApplicationMenuWindow ();
		}
		if (this.links.guiManager.onShowApplicationSettingsWindow) {
			if (this.links.guiManager.guiMode == GUIMode.Mobile){
				this.ShowApplicationSettingsWindow_Main_Mobile();
			}
			else if (this.links.guiManager.guiMode == GUIMode.Terminal){
				this.ShowApplicationSettingsWindow_Main_Terminal();
			}			
		}
		// Inside the shop, the buy-pro window wins. Next, a pro build not yet activated on mobile
		// gets the pre-pro shop; otherwise the normal shop is shown.
		if (this.links.guiManager.onShowShopWindow){
			if (this.links.guiManager.onShowBuyProWindow){
				this.ShowBuyProWindow();
			}
			else if (this.links.general.proVersion && this.links.general.activationState_mobile != ActivationState.Activated){
				this.ShowShopWindow_PreProVersion();
			}
			else{
				this.ShowShopWindow();
			}
		}
		// The wall-layout editor and the intervals settings never show together; the editor wins.
		if (this.links.guiManager.onShowEditWallLayoutWindow) {
			this.ShowEditWallLayoutWindow ();
		} else if (this.links.guiManager.onShowIntervalsSettingsWindow) {
			this.ShowSetIntervalsWindow ();		
		}
		// The layout fade ends here, so the layout dialogs drawn below stay usable while the
		// panels behind them are faded.
		this.links.guiManager.EnableGUI (fadelayoutpanel);
		if (this.links.guiManager.onShowSaveProjectWindow) {
			this.ShowSaveLoadProjectWindow (0);		
		} 
		if (this.links.guiManager.onShowLoadProjectWindow) {
			this.ShowSaveLoadProjectWindow (1);
		}
		if (this.links.guiManager.onShowSendDesignProjectWindow && !this.links.guiManager.onShowApplicationPasswordWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.SendProjectToEmail);
		}
		// Tile moving runs after the windows, so whatever MoveTIC draws lies over them.
		if (TileInCollection.Exists (this.links.layouter.movedTic)) {
			this.links.guiManager.MoveTIC ();
		}
		// The context menu is suppressed while the wall-layout editor is open, even if its flag is
		// set.
		if (this.links.guiManager.onShowContextMenu && !this.links.guiManager.onShowEditWallLayoutWindow) {
			this.ShowContextMenuForTile ();
		}			
		if (this.links.guiManager.onShowWarningTurnOrientationWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.TurnOrientation);
		}
		if (this.links.guiManager.onShowWarningResetLayout) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ResetLayout);
		}
		if (this.links.guiManager.onShowWarningCreateNewLayout) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.CreateNewLayout);
		}
		// The five border dialogs form an else-if chain, so only the first set flag in this order
		// is shown.
		if (this.links.guiManager.onShowChangeBorderLayoutModeWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.BorderLayoutMode);
		}
		else if (this.links.guiManager.onShowChangeBorderReplaceModeWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.BorderReplaceMode);
		}
		else if (this.links.guiManager.onShowChangeBorderWallsCountWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ChangeBorderWallsCount);
		}
		else if (this.links.guiManager.onShowChangeRemoveBorderWallsCountWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ChangeRemoveBorderWallsCount);
		}
		else if (this.links.guiManager.onShowChangeReplaceBorderWallsCountWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ChangeReplaceBorderWallsCount);
		}
		if (this.links.guiManager.onShowBadSizeTileReplaceWarningWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.BadSizeTileReplace);
		}
		if (this.links.guiManager.onShowOverDecorWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.OverDecor);
		}
		if (this.links.guiManager.onShowEstrellaWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.Estrella);
		}
		if (this.links.guiManager.onShowMoveRowWindow) {
			this.ShowMoveRowWindow ();
		}
		if (this.links.guiManager.onShowPannoTilesDeficit) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.PannoTilesDeficit);
		}
		if (this.links.guiManager.onShowBadSizePanno) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.BadSizePanno);
		}
		if (this.links.guiManager.onShowBadSizeOneBorderWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.BadSizeOneBorder);
		}
		if (this.links.guiManager.onShowSaveForExitWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.SaveForExit);
		}
		if (this.links.guiManager.onShowSaveDesignProjectPostInfo) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.SaveDesignProjectPostInfo);
		}
		if (this.links.guiManager.onShowSendDesignProjectPostInfo) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.SendDesignProjectPostInfo);
		}
		if (this.links.guiManager.onShowShopStatus_01) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopStatus_01);
		}
		if (this.links.guiManager.onShowDoneScreenshotWindow){
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.DoneScreenshot);			
		}
		if (this.links.guiManager.onShowPrintWarningWindow){
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.PrintWarning);			
		}
		
		// The application-dialog scope ends here, so learntips, the black cover and the
		// application dialogs below are not disabled by their own flag.
		this.links.guiManager.EnableGUI (disableGUI);

		if (this.links.guiManager.onShowLearntips) {
			this.ShowLearnTips ();
		}
		
		// Until the first layout is done, a black cover hides everything drawn so far, but the
		// application dialogs and wait window below still appear over it.
		if (!this.links.layouter.firstLayoutDone){
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), this.guitextures.underline_black);			
		}

		// Application dialogs are skipped while the wait window shows. Among full-version,
		// activation, activation status, update and measurement-system, only the first set one
		// appears, and activation yields to the virtual keyboard.
		if (!this.links.guiManager.onShowWaitWindow) {
			if (this.links.guiManager.onShowFullVersionWindow){
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.FullVersionInfo);			
			}
			else if (this.links.guiManager.onShowActivationWindow && !this.links.guiManager.onShowVirtualKeyboard){
				this.ShowActivationWindow();			
			}
			else if (this.links.guiManager.onShowActivationStatusWindow){
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ActivationStatus);			
			}
			else if (this.links.guiManager.onShowUpdaterWindow){
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.Update);			
			}		
			else if (this.links.guiManager.onShowSelectMeasurementSystemWindow){
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.SelectMeasurementSystem);			
			}	
			if (this.links.guiManager.onShowApplicationPasswordWindow && !this.links.guiManager.onShowVirtualKeyboard) {
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ApplicationPassword);			
			}
			// The keyboard is drawn after the password dialog, so it lies on top; the password
			// dialog itself is hidden while the keyboard is up.
			if (this.links.guiManager.onShowVirtualKeyboard){
				ShowVirtualKeyboard();
			}
			if (this.links.guiManager.onShowPreResetWindow) {
				this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.PreReset);	
			}
		}
		// The wait dialog is drawn last, so it covers every other window.
		if (this.links.guiManager.onShowWaitWindow) {
			this.links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.Wait);			
		}
	}

	// Окно сметы: строки плиток (площадь или коробки, штуки, запас +/-, цена и её единицы, стоимость), итоговая стоимость,
	// использование обрезков и расходные материалы
	private void ShowBudgetWindow () {
		// The list is used both for row drawing and for the combobox pass; index i must refer to
		// the same tile in both.
		List<UsedTic> budgetTics = links.budgeter.budgetTics;

		// Only the first tile with an open units combobox is recorded; the loop stops there.
		budget_anyTicComboboxOpened = false;
		budget_anyTicUnitsComboboxOpened = false;
		foreach (UsedTic budgetTic in budgetTics) {
			if (budgetTic.tic.opened_comboboxUnits_budget) {
				budget_anyTicComboboxOpened = true;
				budget_anyTicUnitsComboboxOpened = true;
				budget_ticWithCombobox = budgetTic.tic;
				break;
			}
		}

		float offset = 45 * links.guiManager.ratio;
		float window_width = links.guiManagerGeneral.windows_maxWidth;
		float window_height = links.guiManagerGeneral.windows_maxHeight;
		float scrollArrow_height = 85 * links.guiManager.ratio;
		float toggleRow_height = 60 * links.guiManager.ratio;
		// Rows are 340 design units high in horizontal orientation and 400 in vertical, times
		// ratio.
		float row_height = (links.guiManager.orientation == Orientation.Horizontal ? 340 : 400) * links.guiManager.ratio;

		// The window takes the maximum window size from guiManagerGeneral and is centred on the
		// screen; all rects below except budgetRowsArea_rect are window-local.
		Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
		Rect title_rect = new Rect(0, 0, window_width, 130 * links.guiManager.ratio);
		Rect doneButton_rect = new Rect(window_width - links.guiManagerGeneral.standartButton_width_01 - offset, window_height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect resetReserveButton_rect = new Rect(offset, doneButton_rect.yMin, doneButton_rect.width, doneButton_rect.height);
		// The scraps and consumables blocks share one band four toggle rows high, each half the
		// inner width, directly above the bottom buttons.
		Rect scraps_rect = new Rect(offset, doneButton_rect.yMin - links.guiManagerGeneral.standartOffset_02 - toggleRow_height * 4, (window_width - offset * 2) / 2, toggleRow_height * 4);
		Rect consumables_rect = new Rect(scraps_rect.xMax, scraps_rect.yMin, scraps_rect.width, scraps_rect.height);
		Rect scrollUp_rect = new Rect(offset, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - offset * 2, scrollArrow_height);
		Rect scrollDown_rect = new Rect(offset, scraps_rect.yMin - links.guiManagerGeneral.standartOffset_02 - scrollArrow_height, scrollUp_rect.width, scrollArrow_height);
		// The rows area fills the space between the two scroll arrows, less standartOffset_01 at
		// each end.
		Rect rowsArea_rect = new Rect(offset, scrollUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollUp_rect.width, scrollDown_rect.yMin - scrollUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);
		Rect arrowIcon_rect = new Rect(scrollUp_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrow_height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio);
		budgetRowsArea_rect = new Rect(window_rect.xMin + rowsArea_rect.xMin, window_rect.yMin + rowsArea_rect.yMin, rowsArea_rect.width, rowsArea_rect.height);

		// Example: five rows of 340 in a 1200-high area give scrollHeight 500. A scroll value of
		// 0.4 gives rows_offset 200, clamped to 0..500. If all rows fit, scrollHeight is zero or
		// negative, rows_offset stays 0, the stored scroll height is not updated and no arrows are
		// drawn.
		float scrollHeight = row_height * budgetTics.Count - rowsArea_rect.height;
		float rows_offset = 0;
		if (scrollHeight > 0) {
			links.guiManagerGeneral.budget_table_scrollHeight = scrollHeight;
			rows_offset = Mathf.Clamp(scrollHeight * links.guiManagerGeneral.budget_table_scrollValue, 0, scrollHeight);
		}

		string moneyUnits = UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language).Trim();
		float tilesArea = links.budgeter.GetTotalTilesArea();
		// Each amount is the total tile area times the expense setting parsed from its string. The
		// result goes through UnitsManager with the litre/gallon or kilogram/pound pair and gets
		// the matching unit label. For example, area 10 with grout expense 0.5 gives 5 before
		// conversion.
		string consumables = Translator.GetString("Так же вам может понадобиться") + ":\n" +
			Translator.GetString("Грунтовка") + " " + UnitsManager.GetStringFromFloat(UnitsManager.GetVolume_from_l(tilesArea * Tools.TrimStringToFloat_float(links.settingsManager.primerExpense), Units.gal), 1, 2, 32) + " " + UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) + "\n" +
			Translator.GetString("Затирка") + " " + UnitsManager.GetStringFromFloat(UnitsManager.GetWeight_from_kg(tilesArea * Tools.TrimStringToFloat_float(links.settingsManager.groutExpense), Units.lb), 1, 2, 32) + " " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "\n" +
			Translator.GetString("Клей") + " " + UnitsManager.GetStringFromFloat(UnitsManager.GetWeight_from_kg(tilesArea * Tools.TrimStringToFloat_float(links.settingsManager.glueExpense), Units.lb), 1, 2, 32) + " " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb);

		// While a units combobox is open, the whole window is disabled, so only the combobox drawn
		// after EnableGUI takes input.
		GUIState state = links.guiManager.DisableGUI(budget_anyTicComboboxOpened, links.guiManager.fadeColor_02);

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);
		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		// The title shows the budgeter's total cost with two decimals and the trimmed money units.
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Смета. <b>Итоговая стоимость — ") + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + moneyUnits + "</b>", "434343", 48, TextAnchor.MiddleCenter);

		if (scrollHeight > 0) {
			// The up arrow passes direction 1 and the down arrow −1. The step is scrollSpeed times
			// Time.deltaTime, so scrolling speed does not depend on frame rate.
			if (links.guiManagerGeneral.ShowButton(scrollUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, arrowIcon_rect, new Rect(), true)) {
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.budget_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton(scrollDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, arrowIcon_rect, new Rect(), true)) {
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.budget_table_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, scrollHeight);
			}
		}

		// Строки плиток; у каждой - выпадающий список единиц цены (ShowBudgetRow запоминает его место в rectsComboboxes_budget_01)
		rectsComboboxes_budget_01.Clear();
		// The group clips partly visible rows to the area, and row coordinates inside it are
		// area-local.
		GUI.BeginGroup(rowsArea_rect);
		for (int i = 0; i < budgetTics.Count; i++) {
			// Row i starts at row_height×i minus the scroll offset. With 340-high rows and offset
			// 200, row 0 spans −200..140 and row 4 spans 1160..1500.
			Rect row_rect = new Rect(0, row_height * i - rows_offset, rowsArea_rect.width, row_height);
			// Only rows overlapping the area are drawn. Hidden rows push an empty Rect, so entry i
			// stays aligned with budgetTics[i]; a drawn row must add exactly one entry through
			// ShowBudgetRow.
			if (row_rect.yMax > 0 && row_rect.yMin < rowsArea_rect.height) {
				ShowBudgetRow(row_rect, budgetTics[i], i);
			} else {
				rectsComboboxes_budget_01.Add(new Rect());
			}
		}
		for (int i = 0; i < rectsComboboxes_budget_01.Count; i++) {
			Rect comboboxRect = rectsComboboxes_budget_01[i];
			TileInCollection tic = budgetTics[i].tic;
			// Zero-width placeholders are skipped. Combobox buttons are drawn after all rows so
			// they lie above row contents, and a click only sets the tile's open flag; the list
			// itself opens on a later pass.
			if (comboboxRect.width > 0 && links.guiManagerGeneral.ShowButton(comboboxRect, tic.opened_comboboxUnits_budget ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, Translator.GetString("за") + " " + UnitsManager.GetUnitsSquareForTile(tic), styles.combobox_01, "434343", 36, TextAnchor.MiddleCenter, new Rect(comboboxRect.width - 60 * links.guiManager.ratio, comboboxRect.height / 2 - 29 * links.guiManager.ratio / 2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio), new Rect(0, 0, comboboxRect.width - 75 * links.guiManager.ratio, comboboxRect.height), false)) {
				tic.opened_comboboxUnits_budget = true;
			}
		}
		GUI.EndGroup();

		// Обрезки
		links.guiManagerGeneral.ShowLabel(new Rect(scraps_rect.xMin, scraps_rect.yMin, scraps_rect.width, toggleRow_height), Translator.GetString("Настройка использования обрезков"), "434343", 40, TextAnchor.MiddleLeft);
		// The flags are copied into a local array and toggled there. Budgeter fields are written,
		// and a recalculation requested, only when something changed, so the budget is not
		// recalculated on every pass.
		bool[] scraps = new bool[] { links.budgeter.allowScrapsForFaces, links.budgeter.allowScrapsForDecors, links.budgeter.allowScrapsForBorders };
		string[] scrapsLabels = new string[] { Translator.GetString("Использовать для настенных и напольных плиток"), Translator.GetString("Использовать для декоров"), Translator.GetString("Использовать для бордюров") };
		for (int i = 0; i < scraps.Length; i++) {
			// Each toggle is a square inset by standartOffset_01 in rows 1–3 of the block; row 0
			// holds the heading.
			Rect toggle_rect = new Rect(scraps_rect.xMin, scraps_rect.yMin + toggleRow_height * (i + 1) + links.guiManagerGeneral.standartOffset_01, toggleRow_height - links.guiManagerGeneral.standartOffset_01 * 2, toggleRow_height - links.guiManagerGeneral.standartOffset_01 * 2);
			if (links.guiManagerGeneral.ShowButton(toggle_rect, scraps[i] ? guitextures.toggle_01_on : guitextures.toggle_01_off, null)) {
				scraps[i] = !scraps[i];
			}
			links.guiManagerGeneral.ShowLabel(new Rect(toggle_rect.xMax + links.guiManagerGeneral.standartOffset_02, scraps_rect.yMin + toggleRow_height * (i + 1), scraps_rect.width - toggleRow_height - links.guiManagerGeneral.standartOffset_02, toggleRow_height), scrapsLabels[i], "646464", 36, TextAnchor.MiddleLeft);
		}
		if (scraps[0] != links.budgeter.allowScrapsForFaces || scraps[1] != links.budgeter.allowScrapsForDecors || scraps[2] != links.budgeter.allowScrapsForBorders) {
			links.budgeter.allowScrapsForFaces = scraps[0];
			links.budgeter.allowScrapsForDecors = scraps[1];
			links.budgeter.allowScrapsForBorders = scraps[2];
			links.budgeter.TurnNeedCalculateBudget(true);
		}

		// Расходные материалы по расходу из настроек
		links.guiManagerGeneral.ShowLabel(consumables_rect, consumables, "646464", 36, TextAnchor.UpperLeft, true);

		if (links.guiManagerGeneral.ShowButton(resetReserveButton_rect, Translator.GetString("Вернуть значения\nрасчитанные программой"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter)) {
			// Puts reserve counts back to the budgeter's own calculated values.
			links.budgeter.ResetReserveCounts();
		}
		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
			links.guiManager.OpenCloseBudgetWindow(false);
		}

		GUI.EndGroup();
		// The disabled scope is closed before the open combobox is drawn, so that combobox stays
		// interactive.
		links.guiManager.EnableGUI(state);

		// Открытый список единиц цены - поверх строк
		if (budget_anyTicUnitsComboboxOpened) {
			// The second group uses the window rect without a style, so the combobox draws over
			// the rows and the bottom blocks in window-local coordinates.
			GUI.BeginGroup(window_rect);
			for (int i = 0; i < rectsComboboxes_budget_01.Count; i++) {
				TileInCollection tic = budgetTics[i].tic;
				// Closed comboboxes and rows that were off-screen in this pass (width 0) are
				// skipped.
				if (!tic.opened_comboboxUnits_budget || rectsComboboxes_budget_01[i].width == 0) continue;
				// The stored rect is local to the rows area, already shifted by scrolling, so the
				// area origin is added to make it window-local. The screen rect passed next adds
				// the window origin as well.
				Rect comboboxRect = new Rect(rowsArea_rect.xMin + rectsComboboxes_budget_01[i].xMin, rowsArea_rect.yMin + rectsComboboxes_budget_01[i].yMin, rectsComboboxes_budget_01[i].width, rectsComboboxes_budget_01[i].height);
				links.guiManagerGeneral.ShowCombobox(comboboxRect, ComboboxReason.Units_editCollection, ref tic.opened_comboboxUnits_budget, ref links.guiManagerGeneral.budget_units_scrollValue, ref tic.rect_comboboxUnits_budget, ref tic.rect_comboboxUnits_budget, tic, new Rect(window_rect.xMin + comboboxRect.xMin, window_rect.yMin + comboboxRect.yMin, comboboxRect.width, comboboxRect.height), Translator.GetString("Единицы измерения"));
				unitsCombobox_budget_rect = tic.rect_comboboxUnits_budget;
			}
			GUI.EndGroup();
		}
	}

	// Окно смещения ряда выбранной плитки (пункт контекстного меню "Сместить ряд")
	private void ShowMoveRowWindow () {
		// Window size is 1100×640 design units times ratio, clamped to the maximum window size;
		// with ratio 0.5 it is 550×320.
		float offset = 45 * links.guiManager.ratio;
		float window_width = Mathf.Clamp(1100 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float window_height = Mathf.Clamp(640 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

		Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
		Rect title_rect = new Rect(0, 0, window_width, 130 * links.guiManager.ratio);
		Rect description_rect = new Rect(offset, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - offset * 2, 110 * links.guiManager.ratio);
		Rect value_rect = new Rect(offset, description_rect.yMax + links.guiManagerGeneral.standartOffset_02, 500 * links.guiManager.ratio, 80 * links.guiManager.ratio);
		Rect closeButton_rect = new Rect(offset, window_height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect moveButton_rect = new Rect(window_width - links.guiManagerGeneral.standartButton_width_01 - offset, closeButton_rect.yMin, closeButton_rect.width, closeButton_rect.height);

		// moveRowValue is held in millimetres; the label and the shown value go through the
		// millimetre/inch pair, with zero to two decimals.
		string units = UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch);
		string value = UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_mm(links.guiManager.moveRowValue, Units.inch), 0, 2, 32);

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);
		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Смещение ряда"), "434343", 48, TextAnchor.MiddleCenter);
		links.guiManagerGeneral.ShowLabel(description_rect, Translator.GetString("Укажите величину смещения") + " " + Translator.GetString("в") + " " + units + "\n" + Translator.GetString("Положительные числа - смещение вправо, отрицательные - влево"), "434343", 36, TextAnchor.UpperLeft, true);

		if (links.guiManagerGeneral.ShowTextfield_Terminal(value_rect, new Rect(), null, "2a80b9", 60, TextAnchor.MiddleLeft, true, ref value, units, "moveRowValue", "смещение", 1, false, false, false, false, false)) {
			// A changed entry is parsed and converted back to millimetres before being stored, so
			// moveRowValue stays in millimetres whatever the display units.
			links.guiManager.moveRowValue = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(value), Units.mm);
		}

		// The button is tested first, so it is always drawn; MoveRow runs only when a tile is
		// selected. The millimetre value is divided by 1000 and clamped to ±10, so 250 passes 0.25
		// and 15000 passes 10.
		if (links.guiManagerGeneral.ShowButton(moveButton_rect, Translator.GetString("Сместить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter) && links.layouter.selectedTile) {
			links.layouter.MoveRow(links.layouter.selectedTile, Mathf.Clamp(links.guiManager.moveRowValue / 1000f, -10f, 10f));
		}
		if (links.guiManagerGeneral.ShowButton(closeButton_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			links.guiManager.OpenCloseMoveRowWindow(false);
		}

		GUI.EndGroup();
	}
}
