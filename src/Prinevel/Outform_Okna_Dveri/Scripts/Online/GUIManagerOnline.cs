/*
 * Draws the online-mode immediate-mode GUI each frame and decides which parts of it accept input.
 * ProcessStart runs once to fix version flags, record default font sizes and build the tile
 * context menu. ProcessUpdate and Update handle per-frame scrolling and keep the camera render
 * region valid. ProcessGUI runs for every GUI event: it works out which single startup dialog may
 * show, derives three nested disable levels from dozens of flags on the shared guiManager, and
 * draws panels, state windows and dialogs in a fixed order so later dialogs sit on top and stay
 * clickable. The Rect and scroll fields hold layout state that the drawing methods write and read
 * back.
 */
using System.Collections.Generic;
using HtmlAgilityPack;
using UnityEngine;
using UnityEngine.Networking;
using Rect = UnityEngine.Rect;

public partial class GUIManagerOnline : MonoBehaviour {

    /////////////////////////////////////////////////////////////////////////
    // Все необходимые ссылки
    /////////////////////////////////////////////////////////////////////////
    
	public Links links;
	/// <summary>
	/// Only styles is read here, for the FPS box in ShowGeneral; its textField style frames the
	/// counter.
	/// </summary>
	public StylesOnline styles;
	public StylesOnline styles_belletro;
	public StylesOnline styles_callatix;
	public GUITexturesOnline guitextures;
    
    /////////////////////////////////////////////////////////////////////////
    // Скрол - вью значения
    /////////////////////////////////////////////////////////////////////////
    
    // camera horizontal scrollView
    private float cameraHorizontal_scrollValue_min = 0;
    /// <summary>
    /// Horizontal camera scroll range; it is stored as a min/max pair, like the vertical range
    /// below.
    /// </summary>
    private float cameraHorizontal_scrollValue_max = 0;
    
    // camera vertical scrollView
    private float cameraVertical_scrollValue_min = 0;
    /// <summary>
    /// Together with the horizontal pair above, this bounds the camera scroll range.
    /// </summary>
    private float cameraVertical_scrollValue_max = 0;
    
    // budget rows scrollView
    private float budget_table_scrollValue = 0;
    
    // glue selector scrollView
	private float glueSelector_scrollValue = 0;
    
    // save list scrollView
    private float save_list_scrollValue = 0;
	
    // load list scrollView
    private float load_list_scrollValue = 0;
    
    // activation scrollView
    public float activation_scrollValue = 0;
    /// <summary>
    /// Scroll heights such as this one sit beside a scroll value and hold the content height that
    /// the scrollbar is sized against, as the zips browser comment states.
    /// </summary>
    private float activation_scrollHeight = 0;
    
    // collection images scrollView
    public float collectionImages_scrollValue = 0;

	// validate images from web scrollView
	private float validateImages_list_scrollValue = 0;
	/// <summary>
	/// Content height for the validate-images list, sized against the same way as the other scroll
	/// heights.
	/// </summary>
	private float validateImages_scrollHeight = 0;

    // zips browser list scroll height for generation of scrollbar
    private float zipsBrowser_list_scrollHeight = 0; 

    // zips browser list scroll view
    private float zipsBrowser_list_scrollValue = 0; 
    
    // edit collection rows content scrollView
    public float editCollection_table_scrollValue = 0;
    /// <summary>
    /// Content height for the edit-collection table, sized against the same way as the other scroll
    /// heights.
    /// </summary>
    private float editCollection_table_scrollHeight = 0;

	// editCollections brands scrollView
	private float editCollections_brands_scrollValue = 0;
    
    // editCollections collections scrollView
    public float editCollections_collections_scrollValue = 0;
	/// <summary>
	/// Public, like the collections scroll value above it, so other code can read or reset both.
	/// </summary>
	public float editCollections_collections_scrollHeight = 0;
    
    // editCollections units scrollView
    private float editCollections_units_scrollValue = 0;
    
    // editCollections types scrollView
    private float editCollections_types_scrollValue = 0;
    
    // application settings scrollView
    private float applicationSettings_main_scrollHeight = 0;
    /// <summary>
    /// Public scroll offset of the settings window, paired with the private height on the line
    /// above.
    /// </summary>
    public float applicationSettings_main_scrollValue = 0;
    
    // palette tics scrollValue
    public float palette_tics_scrollValue = 0;
    
    // palette changeBrand list scrollValue
    public float palette_changeBrand_list_scrollValue = 0;
    
    // palette changeCollection list scrollValue
    public float palette_changeCollection_list_scrollValue = 0;
    
    // order stores list scrollValue
    public float order_stores_list_scrollValue = 0;
    
    // change brand collections list scrollValue
    private float changeBrand_list_scrollValue = 0;
    /// <summary>
    /// Content height of the change-brand list, used with the private scroll value above.
    /// </summary>
    private float changeBrand_list_scrollHeight = 0;
    
    // change collection collections list scrollValue
    public float changeCollection_list_scrollValue = 0;
    /// <summary>
    /// Content height of the change-collection list; its scroll value above is public, this height
    /// is not.
    /// </summary>
    private float changeCollection_list_scrollHeight = 0;
    
    // order stores list scrollHeight
	private float order_stores_list_scrollHeight = 0;
    
    // roomItems list scrollHeight
    private float roomItems_list_scrollHeight = 0;
    
    /////////////////////////////////////////////////////////////////////////
    // Размеры различных окон и прочих GUI объектов
    /////////////////////////////////////////////////////////////////////////
    
    private Vector2 standartDialogWindow_size;
    /// <summary>
    /// Fixed pixel width of the right panel; the GUI layout code uses these constants as base
    /// sizes.
    /// </summary>
    private float rightPanel_width = 260;
	private float briefs_height = 25;
    private float mainButton_width = 230;
	private float mainButton_height = 60;
    private float closeButton_width = 38;
    private float closeButton_height = 39;
    private float budgetIcon_width = 92;
    /// <summary>
    /// Width reserved for the standard scrollbar next to scroll views.
    /// </summary>
    private float standartScrollbar_width = 23;
    
    /// <summary>
    /// ShowGeneral sets this and collectionPanel_rect to empty rects in fullscreen clear mode, so
    /// any code that hit-tests them sees zero-sized areas while the panels are hidden.
    /// </summary>
    public Rect palette_rect;
    public Rect collectionPanel_rect;
    public Rect collectionImages_rect;
    /// <summary>
    /// Region of the screen where the 3D view is rendered. ProcessUpdate re-applies it when either
    /// side is under 100 pixels, ShowGeneral skips the middle panel while its width is 0, and
    /// ShowBackgrounds paints around it.
    /// </summary>
    public Rect cameraArea_rect;
    
    public Rect cameraMovePanel_rect_01;
    public Rect cameraMovePanel_rect_02;
    public Rect cameraMovePanel_rect_03;
    
    public Rect roomSizesWindow_rect;
    private Rect roomItemsWindow_rect;
    private Rect itemSizesWindow_rect;
    
    private Rect changeRoomButton_rect;
    private Rect editRoomSizesButton_rect;
    private Rect placeRoomItemsButton_rect;

	/// <summary>
	/// Public rects with a _world suffix; the other file browser rects below are private.
	/// </summary>
	public Rect fileBrowser_filesArea_rect_world;
	public Rect fileBrowser_directoriesArea_rect_world;
	private Rect fileBrowserImages_rect;
    private Rect fileBrowserItems_rect;

	private Rect printerwWindowPrinters_rect;

	private Rect helpArrowMoveTic_rect;
    
    private Rect budgetRowsArea_rect;
    private Rect glueSelectorArea_rect;
    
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
    public Rect zipsBrowser_rect;
    public Rect zipsBrowserList_rect;
	public Rect validateImagesWindow_rect;
    
    private Rect brandsCombobox_rect;
    private Rect collectionsCombobox_rect;
    private Rect changeBrandWindow_rect;
    private Rect changeBrandWindowBrandsList_rect;
    private Rect orderStoresCombobox_rect;
	
    /////////////////////////////////////////////////////////////////////////
    // Прочие переменные
    /////////////////////////////////////////////////////////////////////////

    public List<Rect> comboboxes_editCollection_01_rects = new List<Rect>();
    private List<Rect> comboboxes_editCollection_02_rects = new List<Rect>();
    
    // время нажатия кнопки изменения стороны меры
    private float lastTimePressChangeReserveButton = 0;
    // интервал между допустимыми нажатиями на кнопку изменения стороны меры
    private float intervalPressChangeReserveButton = 0.2f;
    
    // время нажатия кнопки поворота вывения
    private float lastTimePressRotateGridButton = 0;
    // интервал между допустимыми нажатиями на кнопку поворота вывения
    private float intervalPressRotateGridButton = 0.2f;
    
    private float startTimeTooltip = 0;
    
    private float startTimeFullName = 0;
    
    // запомненное время каждного отрезка курсора ввода текста
    private float lastStartTimeTextFieldCursour = 0;
    private float lastEndTimeTextFieldCursour = 0;
    
    // старт процесса мигания текстового курсора
    private bool textFieldCursour_started = false;
    
    // время старта для альфа анимации для стрелки помощи перемещения плитки
    private float startTimeAlphaForHelpArrow_firstProcess = 0;
    
    // время последней установки рект для позиции рабочей области рендера
    // каждые 5 секунд перемещает регион на случай переключения формата камеры
    private float lastTimeSetRectCamera = 0;
    
    // время последнего изменения размеров плитки с помощью кнопки размеров
    private float lastTimeSizeChangedByButton = 0;
    
    // любое актуальное диалоговое окно
    public bool anyDialogOpened = false;
    
    // есть открытое окно смены коллекции
    private bool anyChangeCollectionDialogOpened = false;
    
    private bool onCursourHand_logo = false;
    private bool onCursourHand_banner = false;
    
    // тип виртуальной клавиатуры
	private VirtualKeyboardType virtualKeyboardType = VirtualKeyboardType.MoveTileRow;

	// custom button styles
	private GUIStyle dialogTitleStyle;
	private GUIStyle dialogTextStyle;

	// GUI disabled states
	private bool guiDisabled_01 = false;
	/// <summary>
	/// Recomputed from false on every GUI event in ProcessGUI. The levels nest: _01 always forces
	/// _02, _02 always forces _03, and the edit wall layout window alone raises only _03.
	/// </summary>
	private bool guiDisabled_02 = false;
	private bool guiDisabled_03 = false;

	// Пользовательские флаги версии
	private bool version_full;
	/// <summary>
	/// ProcessStart clears all three flags and then sets only version_full.
	/// </summary>
	private bool version_demo;
	private bool version_vkz;

	// Resets
	private bool textfieldvalue_moverow_needReset = false;
	/// <summary>
	/// One reset flag per room size text field; the three entries match the three room size
	/// strings.
	/// </summary>
	private bool[] textfieldvalue_roomsizes_needReset = new bool[3];
	private bool[] textfieldvalue_itemsizes_needReset = new bool[4];
	/// <summary>
	/// Public, with three entries matching textfieldvalue_hollowsizes_kitchen.
	/// </summary>
	public bool[] textfieldvalue_hollowsizes_kitchen_needReset = new bool[3];

    private bool customerName_reseted;
    private bool customerMail_reseted;
    private bool customerPhone_reseted;
    private bool customerAdress_reseted;
    private bool customerComment_reseted;

    private bool bugreporterName_reseted;
    private bool bugreporterMail_reseted;
    private bool bugreporterPhone_reseted;
    private bool bugreporterComment_reseted;

    private bool fastsavefullprojectUserMail_reseted;
    private bool fastsavefullprojectProjectName_reseted;

	// Стартовое время анимации выцветания полупрозрачности для камеры
	private float alphaForCameraSidesControls_firstProcess_startTime = 0;
    
    // Значение полупрозрачности для стрелочек управления камерой
    public float alphaForCameraSidesControls = 1f;
    
    // Старотовая точка стрелочек управления камерой
    private float alphaForCameraSidesControls_startValue = 1;
    // Процесс выцветания полупрозрачности
    private bool alphaForCameraSidesControls_onProcess = true;
    // Самый первый процесс выцветания полупрозрачности
    private bool alphaForCameraSidesControls_firstProcess = true;
    
    // Последний выбранный индекс стрелочки переключения камеры
    private int cameraSideControlLastSelectedIndex = -1;
    
    // Значение полупрозрачности для стрелки помощи перемещения плитки
    public float alphaForHelpArrow = 1;
    // Процесс выцветания полупрозрачности
    public bool alphaForHelpArrow_onProcess = true;
    // Самый первый процесс выцветания полупрозрачности
    public bool alphaForHelpArrow_firstProcess = true;
    
    // был ли произведен клик по плашке подсказки
    private bool tooltipClicked;

    /////////////////////////////////////////////////////////////////////////
    // Строковые переменные
    /////////////////////////////////////////////////////////////////////////

    private string textfieldvalue_moverow = string.Empty;
    /// <summary>
    /// Text field buffers start empty; each array index pairs with the same index in its needReset
    /// array.
    /// </summary>
    private string[] textfieldvalue_roomsizes = { string.Empty, string.Empty, string.Empty };
    private string[] textfieldvalue_itemsizes = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public string[] textfieldvalue_hollowsizes_kitchen = { string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// Each RGB channel of the custom interval color has a public reset flag next to its private
    /// text buffer.
    /// </summary>
    public bool textfieldvalue_intervalsCustomColor_rgb_r_needReset = false;
    private string textfieldvalue_intervalsCustomColor_rgb_r = string.Empty;
    public bool textfieldvalue_intervalsCustomColor_rgb_g_needReset = false;
    private string textfieldvalue_intervalsCustomColor_rgb_g = string.Empty;
    public bool textfieldvalue_intervalsCustomColor_rgb_b_needReset = false;
    private string textfieldvalue_intervalsCustomColor_rgb_b = string.Empty;

	// search collection GUI string
	private string searchCollectionString = string.Empty; 
	private float lastTimeSearchCollection;

    /////////////////////////////////////////////////////////////////////////
    // Эвент переменные
    /////////////////////////////////////////////////////////////////////////

    private EventType eventType = EventType.Repaint;
    
	// Последняя позиция курсора в момент ивента
    private Vector2 eventMousePosition;

    /////////////////////////////////////////////////////////////////////////
    // Различные максимальные длины строк
    /////////////////////////////////////////////////////////////////////////

    private int maxStringLength_01 = 200;
    private int maxStringLength_02 = 500;
    
    /////////////////////////////////////////////////////////////////////////
    // Размер и расположение виртуальной клавиатуры
    /////////////////////////////////////////////////////////////////////////
    
    public Rect virtualKeyboard_parentRect;
    
    /////////////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////////////

    private string virtualKeyboardTitleWord = string.Empty; // temporary using

    // lastSelectedCollection contains information about collection what we changed last time from UI (through the collections comboboxes)
	public Collection lastSelectedCollection_online = new Collection();

    /////////////////////////////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////////////

    // saving custom selectors
	private List<GUIStyle> listStyles = new List<GUIStyle>();
	/// <summary>
	/// Public lists kept beside listStyles; OnEnable only acts when listStyles is non-empty.
	/// </summary>
	public List<int> startFontSizesForStyles = new List<int>();
	public List<RectOffset> startPaddingsForStyles = new List<RectOffset>();

    /// <summary>
    /// Runs when the component is enabled and touches nothing while listStyles is empty, so a fresh
    /// component skips the call.
    /// </summary>
    private void OnEnable() {
		// A false argument here contrasts with the true passed from ProcessStart.
		if (listStyles.Count > 0) {
			// удаление из списка дубликатов
			// после перезапуска проекта в инспекторе эти списки почему-то обнуляются, и ссылки которые здесь происходили до - теряются
			// из-зи чего эти дубликаты и не находятся и не удаляются
			// используем финт ушами - после загрузки проекта просто вызывается эта функция

			SaveDefaultFontSizes (false);
		}
    }

	/// <summary>
	/// One-time setup, meant to run before ProcessGUI, since the tile context menu that ProcessGUI
	/// may show is built here.
	/// </summary>
	public void ProcessStart() {
		version_full = false;
		version_demo = false;
		version_vkz = false;
		// After the three resets only the full-version flag remains true.
		version_full = true;

		SaveDefaultFontSizes(true);

		CreateContextMenuForTile();
	}

	/// <summary>
	/// Per-frame work that does not need GUI events; mouse-wheel scrolling runs before the camera
	/// region check.
	/// </summary>
	public void ProcessUpdate() {
		ScrollByMouseWheel ();

		// костыль для того чтобы регион рендера камеры успевал правильно ставиться по разным событиям - иначе сбоит регион рендера
		if (links.general.currentState == SanvizState.MainOnline) {
			// Re-applies the render region on a 5-second cadence or at once if the region looks
			// collapsed. Example: with lastTimeSetRectCamera 7.0 and realtimeSinceStartup 12.3,
			// the gap 5.3 exceeds 5 and the rect is set; a rect 80 pixels wide triggers it
			// regardless of time.
			if (Time.realtimeSinceStartup - lastTimeSetRectCamera > 5 || cameraArea_rect.width < 100 || cameraArea_rect.height < 100) {
				SetRectCameraForMainState ();
			}
		}
	}

	/// <summary>
	/// Called for every GUI event, both layout and repaint, so all flags below are rebuilt each
	/// pass and drawing order decides what lies on top.
	/// </summary>
	public void ProcessGUI() {
		// Cached so other drawing methods can read the event type and cursor position of this
		// pass.
		eventType = Event.current.type;
		eventMousePosition = Event.current.mousePosition;
		GUI.skin.settings.cursorColor = Color.black;
		// Tooltips are collected afresh on each pass; ShowTooltips in ShowGeneral draws what was
		// added during this pass.
		links.guiManager.tooltips.Clear();
		
		// Fade values are updated before any drawing so panels and arrows use this pass's alpha.
		SetAlphaForCameraArrowsAndHelpArrow ();
		SetScreen ();

		// The next six flags form a priority chain: each needs the main online state, no wall
		// layout editor and no wait window, and each is false when any earlier one is true.
		// Example: with both the update and activation flags set, onWindowUpdate is true and
		// onWindowActivation becomes false, so only one of these dialogs is drawn.
		bool onWindowCrackWarning = links.guiManager.onShowCrackedWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow;

		bool onWindowFullVersionInfo = links.guiManager.onShowFullVersionWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onWindowCrackWarning;

		bool onWindowUpdate = links.guiManager.onShowUpdaterWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onWindowCrackWarning && !onWindowFullVersionInfo;

		bool onWindowActivation = links.guiManager.onShowActivationWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onWindowCrackWarning && !onWindowFullVersionInfo && !onWindowUpdate;

		bool onWindowActivationStatus = links.guiManager.onShowActivationStatusWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onWindowCrackWarning && !onWindowFullVersionInfo && !onWindowUpdate && !onWindowActivation;

		// Lowest priority of the chain; it shows only when crack warning, full version, update,
		// activation and activation status are all inactive.
		bool onWindowSelectMeasurementSystem = links.guiManager.onShowSelectMeasurementSystemWindow && links.general.currentState == SanvizState.MainOnline &&
			!links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onWindowCrackWarning && !onWindowFullVersionInfo && !onWindowUpdate && !onWindowActivation && !onWindowActivationStatus;

		// Published on the shared guiManager for other code; it does not feed the disable levels
		// computed below.
		links.guiManager.anyEditCollectionDialogOpened = 
			links.guiManager.onShowDeleteTilesWindow ||
			links.guiManager.onShowPhotoWindow ||
			links.guiManager.onShowCropImageWindow ||
			links.guiManager.onShowZipsBrowser ||
			links.guiManager.onShowAddTilesFromExtenralBrowserWindow ||
			links.guiManager.onShowValidateImagesFromWebWindow ||
			links.guiManager.onShowChangeBrowserWindow ||
			links.guiManager.onShowChangeAddTilesModeWindow ||
			links.guiManager.onShowChangeCollectionWindow ||
			links.guiManager.onShowChangeBrandWindow ||
			links.guiManager.onShowRenameCreatedBrand ||
			links.guiManager.onShowRenameCreatedCollection ||
			links.guiManager.onShowRenameBrandWindow ||
			links.guiManager.onShowActionsForBrandWindow ||
			links.guiManager.onShowActionsForCollectionWindow ||
			links.guiManager.onShowRenameCollectionWindow ||
			links.guiManager.onShowDeleteBrandWindow ||
			links.guiManager.onShowDeleteCollectionWindow ||
			links.guiManager.onShowFileBrowser ||
			links.guiManager.onShowEditWallLayoutWindow ||
			links.guiManager.onShowShopStatus_01 ||
			links.guiManager.onShowShopStatus_02 ||
			links.guiManager.onShowShopStatus_03 ||
			links.guiManager.onShowShopWindow;

		// Narrower set limited to brand and collection action, rename and delete dialogs.
		anyChangeCollectionDialogOpened =
			links.guiManager.onShowActionsForBrandWindow ||
			links.guiManager.onShowActionsForCollectionWindow ||
			links.guiManager.onShowDeleteBrandWindow ||
			links.guiManager.onShowDeleteCollectionWindow ||
			links.guiManager.onShowRenameBrandWindow ||
			links.guiManager.onShowRenameCollectionWindow;
		
		// Chained assignment resets all three levels before they are rebuilt, so a flag that
		// turned off last pass releases the GUI now.
		guiDisabled_01 =
		guiDisabled_02 =
		guiDisabled_03 = false;

		// Level 01 covers overlays that must block everything beneath them, including the startup
		// chain dialogs, the virtual keyboard and the tile context menu.
		if (links.guiManager.onShowWaitWindow || onWindowUpdate || onWindowFullVersionInfo || links.guiManager.onShowContentObsoleteWindow ||
			links.guiManager.onShowVirtualKeyboard || onWindowActivation || onWindowActivationStatus || links.guiManager.onShowContextMenu || onWindowSelectMeasurementSystem) {
			guiDisabled_01 = true;
		}
		
		// Level 02 adds the room editing states and every ordinary modal window; guiDisabled_01 is
		// included first so the nesting always holds.
		if (guiDisabled_01 || links.general.currentState == SanvizState.ChangeRoom || links.general.currentState == SanvizState.EditRoomSizes || 
			links.general.currentState == SanvizState.PlaceRoomItems || links.guiManager.onShowRenderWindow || links.guiManager.onShowBudgetWindow ||
			links.guiManager.onShowSaveDesignProjectPostInfo || links.guiManager.onShowOrderFormWindow || links.guiManager.onShowOrderPostInfoWindow ||
			links.guiManager.onShowSyvadexDesignProjectMailPostInfoWindow || links.guiManager.onShowUploadDesignProjectStatusWindow ||
			links.guiManager.onShowEmptyOrderWindow || links.guiManager.onShowMinimumCostOrderWarningWindow || links.guiManager.onShowSyraviaProjectCodeWindow ||
            links.guiManager.onShowWarningResetLayout || links.guiManager.onShowWarningCreateNewLayout ||
			links.guiManager.onShowEditCollectionWindow || links.guiManager.onShowBugReportFormWindow ||
			links.guiManager.onShowBugReportPostInfoWindow || links.guiManager.onShowFileBrowser ||
			links.guiManager.onShowSaveProjectWindow || links.guiManager.onShowLoadProjectWindow || links.guiManager.onShowBaseEditorWindow ||
			links.guiManager.onShowSaveDesignProjectWindow || links.guiManager.onShowFastSaveFullProjectWindow || links.guiManager.onShowDesignProjectLinkWindow ||
			links.guiManager.onShowAskPrintWindow || links.guiManager.onShowApplicationSettingsWindow || links.guiManager.onShowIntervalsSettingsWindow ||
			links.guiManager.onShowFullscreenWarningWindow || links.guiManager.onShowWarningTurnOrientationWindow || links.guiManager.onShowCrackedWindow ||
			links.guiManager.onShowBadSizeTileReplaceWarningWindow || links.guiManager.onShowFloorTileOnWallWarningWindow || links.guiManager.onShowWallTileOnFloorWarningWindow ||
			links.guiManager.onShowDecorOnEmptyWallWarningWindow || links.guiManager.onShowChangeBorderLayoutModeWindow ||
			links.guiManager.onShowChangeBorderWallsCountWindow || links.guiManager.onShowChangeRemoveBorderWallsCountWindow || links.guiManager.onShowChangeReplaceBorderWallsCountWindow ||
			links.guiManager.onShowChangeBorderReplaceModeWindow || links.guiManager.onShowOverDecorWindow || links.guiManager.onShowEstrellaWindow ||
			links.guiManager.onShowMoveRowWindow || links.guiManager.onShowFullVersionWindow ||
            links.guiManager.onShowPannoTilesDeficit || links.guiManager.onShowBadSizePanno || links.guiManager.onShowUnitMoneyWindow ||
			links.guiManager.onShowItemColorWindow || links.guiManager.onShowPrintersWindow || links.guiManager.onShowSaveForExitWindow ||
			links.guiManager.onShowPrintWarningWindow || links.guiManager.onShowActivationWindow || links.guiManager.onShowActivationStatusWindow ||
            links.guiManager.onShowGlueBasisWindow || links.guiManager.onShowGlueSelectorWindow)
		{
			guiDisabled_02 = true;
		}

		// The wall layout editor blocks the general panels through level 03 without raising level
		// 02.
		if (
			guiDisabled_02 ||
			links.guiManager.onShowEditWallLayoutWindow
		) {
			guiDisabled_03 = true;
		}

		// anyDialogOpened always equals level 03 after this pass.
		if (guiDisabled_03) {
			anyDialogOpened = true;
		} else {
			anyDialogOpened = false;
		}

		// Drawing of the 3D backdrop happens only on repaint events, in the main state, with the
		// inner camera enabled and no wall layout editor; layout events skip it.
		if (
			Event.current.type == EventType.Repaint && 
			links.general.currentState == SanvizState.MainOnline && 
			links.cameraManager.camera_in.enabled &&
			!links.guiManager.onShowEditWallLayoutWindow
		) {

            // With itemsAsTexture on, the items camera is updated and rendered by hand on each
            // such repaint.
            if (links.graphicsSettingsManager.itemsAsTexture) {
                links.cameraManager.UpdateCameraItems ();
                links.cameraManager.camera_items.Render();
            }

            // Drawn before any panel, so in immediate-mode order every panel drawn later paints
            // over these strips.
            ShowBackgrounds ();
		}

		// The edit collection window replaces the whole normal GUI while no application password
		// window is shown; only the wait dialog can appear over it.
		if (links.guiManager.onShowEditCollectionWindow && !links.guiManager.onShowApplicationPasswordWindow) {

			// DisableGUI returns a GUIState that EnableGUI takes back, so every disable here is
			// paired with a restore.
			GUIState guiState_01 = links.guiManager.DisableGUI(guiDisabled_01);
			ShowEditCollectionWindow();
			links.guiManager.EnableGUI(guiState_01);

			// Drawn after the restore so the wait dialog stays on top of the edit collection
			// window.
			if (links.guiManager.onShowWaitWindow) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Wait);
			}

		} else {

			// Two disable levels are applied together; they are restored in reverse order, 02
			// first, then 01.
			GUIState guiState_01 = links.guiManager.DisableGUI(guiDisabled_01);
			GUIState guiState_02 = links.guiManager.DisableGUI(guiDisabled_02);

			// The general panels run with levels 01 and 02 active and ShowGeneral also applies
			// level 03 to part of its own drawing.
			ShowGeneral();

			// From here on only level 01 applies, so the state windows below stay usable while an
			// ordinary modal window is open.
			links.guiManager.EnableGUI(guiState_02);

			// The state checks are separate ifs rather than an else chain; currentState holds one
			// value, so one window at most is drawn per pass.
			if (links.general.currentState == SanvizState.MainOnline) {
				ShowMainScreen ();
			}

			if (links.general.currentState == SanvizState.ChangeRoom) {
				ShowRoomsWindow ();
			}

			// Room size editing picks a window by room mode; in kitchen mode the creation step
			// chooses between the wall drawing and wall tuning windows, and any other step draws
			// nothing.
			if (links.general.currentState == SanvizState.EditRoomSizes) {

				if (links.roomCreator.roomMode == RoomMode.Bathroom) {
					ShowRoomSizesWindow ();
				} else if (links.roomCreator.roomMode == RoomMode.Kitchen) {
					if (links.roomCreator.kitchenCreateStep == KitchenCreateStep.DrawWalls)
						ShowRoomSizesWindow_kitchen ();
					else if (links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
						ShowKitchenWallsWindow_kitchen ();
				}
			}

			if (links.general.currentState == SanvizState.PlaceRoomItems) {
				ShowRoomItemsWindow ();
			}

			// After this restore every element below is drawn enabled, which keeps the context
			// menu, dialogs and keyboard clickable while they block what lies beneath.
			links.guiManager.EnableGUI(guiState_01);

			// if onShowContextMenu opened for tile then show it
			if (links.guiManager.onShowContextMenu) {
				ShowContextMenuForTile ();
			}

			// diferrent type of dialogs
			if (onWindowUpdate) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Update);
			} else if (onWindowSelectMeasurementSystem) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SelectMeasurementSystem);
			} else if (onWindowFullVersionInfo) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.FullVersionInfo);
			} else if (onWindowActivation) {
				ShowActivationWindow ();
			} else if (onWindowActivationStatus) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActivationStatus);
			}

			// The crack warning is checked apart from the chain and is drawn after it.
			if (onWindowCrackWarning) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.CrackWarning);
			}

			// Wait, resource unavailable and content obsolete dialogs are drawn in this order, so
			// the later ones cover the earlier ones when several are set.
			if (links.guiManager.onShowWaitWindow) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Wait);
			}

			if (links.guiManager.onShowResourceUnavailableWindow) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
			}
			
			if (links.guiManager.onShowContentObsoleteWindow) {
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ContentObsolete);
			}

			// While a tile is being dragged, MoveTIC runs after the dialogs and so draws above
			// them.
			if (TileInCollection.Exists(links.layouter.movedTic)) {
                links.guiManager.MoveTIC ();
			}

			if (links.guiManager.onShowVirtualKeyboard) {
				// The terminal version gets its own keyboard layout; the standard keyboard is
				// drawn otherwise.
				if (links.settingsManager.isQuavirixTerminalVersion) {
					ShowVirtualKeyboard_Quavirix ();
				} else {
					ShowVirtualKeyboard ();
				}
			}

			// The hand cursor follows the two hover flags, which the code that draws the logo and
			// banner can set during this same pass.
			if (onCursourHand_banner || onCursourHand_logo) {
				ShowCursourAsHand (true);
			} else {
				ShowCursourAsHand (false);
			}
		}
		
		// Intervals are drawn on repaint only, in the main state, outside auto layout and without
		// the context menu.
		if (
			Event.current.type == EventType.Repaint && 
			!links.layouter.onCreateAutoLayout &&
			links.general.currentState == SanvizState.MainOnline 
			&& !links.guiManager.onShowContextMenu
		) {
			// The wall layout editor raises anyDialogOpened through level 03, so it is named here
			// to let intervals still show under it.
			if (!anyDialogOpened || links.guiManager.onShowEditWallLayoutWindow) {
				links.guiManager.DrawIntervals ();
			}
		}
	}
    
    /////////////////////////////////////////////////////////////////////////
    
    private void Update() {
	    // Unity calls Update every frame, so this scrolling runs even without a ProcessUpdate
	    // call.
	    Scroll ();
    }

	/// <summary>
	/// Draws the panels around the 3D view; level 03 is applied to the top, right and middle panels
	/// and the FPS box, then released before the left panel.
	/// </summary>
	private void ShowGeneral() {
		GUIState guiState = links.guiManager.DisableGUI(guiDisabled_03);

		// In fullscreen clear mode the top and right panels are skipped and their rects emptied,
		// so stale rects from earlier passes do not linger.
		if (Screen.fullScreen && links.guiManager.isFullscreenClearMode) {
			collectionPanel_rect = new Rect ();
			palette_rect = new Rect ();
		} else {
			ShowTopPanel ();
			ShowRightPanel ();
		}

		// The middle panel needs a camera area with nonzero width, which ProcessUpdate keeps
		// re-applying.
		if (!links.guiManager.onShowEditWallLayoutWindow && cameraArea_rect.width != 0 && links.general.currentState == SanvizState.MainOnline) {
			ShowMiddlePanel ();
		}

		// instant hide timer for learn tips
		if (links.guiManager.currentLearntip == Learntip.None || links.general.currentState != SanvizState.MainOnline ||
			links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette ||
			TileInCollection.Exists(links.layouter.movedTic)) {
			// Learn tips are hidden at once when no tip is chosen, outside the main state, while a
			// palette combobox is open or while a tile is dragged, and shown otherwise.
			links.guiManager.onShowLearntips = false;
		} else {
			links.guiManager.onShowLearntips = true;
		}

		if (links.guiManager.onShowFPS) {
			// The FPS value is printed with no decimals; a rate of 59.6 shows as 60 in a 100 by 30
			// box at the top-left corner.
			GUI.Box (new Rect (0, 0, 100, 30), links.general.fps.ToString("f0"), styles.textField);
		}
        
		// Level 03 is lifted before the left panel, so the left panel and learn tips depend only
		// on the outer levels set in ProcessGUI.
		links.guiManager.EnableGUI(guiState);

		// The left panel, learn tips and banner are hidden in the wall layout editor and in
		// fullscreen clear mode.
		if (!links.guiManager.onShowEditWallLayoutWindow && !(Screen.fullScreen && links.guiManager.isFullscreenClearMode)) {
			ShowLeftPanel ();

			if (links.guiManager.onShowLearntips) {
				ShowLearnTips ();
			}

			// Syravia banner
			if (links.guiManager.onShowSyraviaTip && links.settingsManager.isSyvadexDravoraOnlineVersion) {
				ShowSyraviaTip();
			}
		}

		// Tooltips are drawn after the panels so they lie over them; ShowTicCellFullName runs in
		// every state.
		if (links.general.currentState == SanvizState.MainOnline) {
			ShowTooltips ();
		}

		ShowTicCellFullName ();
	}
    
	/// <summary>
	/// Fills the four screen strips outside the camera area with one texture. Example: on a 1920 by
	/// 1080 screen with a camera area at x 300, y 50, size 1360 by 980, left is 300 by 1080, top is
	/// 1920 by 50, right starts at 1660 and is 260 wide, bottom starts at 1030 and is 50 high.
	/// </summary>
	private void ShowBackgrounds() {
		// Left and right strips span the full screen height and top and bottom the full width, so
		// they overlap at the corners with the same texture.
		Rect left = new Rect (0, 0, cameraArea_rect.xMin, Screen.height);
		Rect top = new Rect (0, 0, Screen.width, cameraArea_rect.yMin);
		// Widths come from Screen.width minus xMax, so a camera area reaching the right edge gives
		// a zero-width strip.
		Rect right = new Rect (cameraArea_rect.xMax, 0, Screen.width - cameraArea_rect.xMax, Screen.height);
		Rect bottom = new Rect (0, cameraArea_rect.yMax, Screen.width, Screen.height - cameraArea_rect.yMax);

		// draw backgrounds (top and bottom)
		GUI.DrawTexture (left, guitextures.background_09, ScaleMode.StretchToFill);
		GUI.DrawTexture (top, guitextures.background_09, ScaleMode.StretchToFill);
		GUI.DrawTexture (right, guitextures.background_09, ScaleMode.StretchToFill);
		GUI.DrawTexture (bottom, guitextures.background_09, ScaleMode.StretchToFill);
	}
}
