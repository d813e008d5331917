/*
 * Loads the tile catalogue into brands, collections and tiles, installs and removes zipped
 * collections, saves edits back to disk, and loads tile textures, previews, room items and
 * stickers for the Unity scene. Startup runs through ProcessStart_Coroutine, which hands over to
 * LoadBase. On desktop, each collection is an encrypted main table plus a plain price table;
 * CreateParseCollection merges the two row by row, CreateRealCollection turns the rows into
 * Collection objects, and FinalParsing finishes the load. Editing works on a second list,
 * brandsTemp_01, matched to brands by editorID: zip installs, renames, moves and deletions change
 * that list, and ApplyBase merges it into brands and rewrites the files. Decoded images pass from
 * the loaders to LoadTileImage through the shared tex2D_01 field. imagesLoadings records running
 * LoadTilesImages calls so that ApplyBase can wait for them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using Ionic.Zip;
using System.Net;
using UnityEngine.Networking;
using System.Globalization;
using System.Linq;

public class Parser : MonoBehaviour {

	/// <summary>
	/// Hub of references to the other managers (GUI, settings, layouter, general state and so on);
	/// every method here reaches the rest of the program through it.
	/// </summary>
	public Links links;

	/// <summary>
	/// Folder roots filled by GetUris from contentFolderUri; each one ends with a directory
	/// separator, so file names are appended to them directly.
	/// </summary>
	[HideInInspector]
	public string
	contentFolderUri = string.Empty,
	otherFolderUri = string.Empty,
	zipCollectionsFolderUri = string.Empty,
	tempFolderUri = string.Empty;

	/// <summary>
	/// Roots for installed tile images and tables. imagesFolderUri holds tile images under "t" and
	/// collection previews under "p", and brand, collection and tile names in those paths are
	/// passed through Tools.GetEncryptedString_Inverter.
	/// </summary>
	private string
	imagesFolderUri = string.Empty,
	previewsFolderUri = string.Empty,
	userImagesFolderUri = string.Empty,
	tablesFolderUri = string.Empty,
	userTablesFolderUri = string.Empty;

	/// <summary>
	/// Output folders and the settings file path; screenshotsFolderUri equals
	/// screehshotFolderUri_full with persistentDataPath stripped on Android, as set in GetUris.
	/// </summary>
	[HideInInspector]
	public string
	printsFolderUri = string.Empty,
	screenshotsFolderUri = string.Empty,
	screehshotFolderUri_full = string.Empty,
	settingsFileUri = string.Empty;

	/// <summary>
	/// Version endpoint chosen by CheckUpdate according to the GUI mode.
	/// </summary>
	private string updateScriptUri = string.Empty;

	/// <summary>
	/// Log folder and log file paths, filled by GetUris and used when the logger creates the log
	/// file.
	/// </summary>
	public string
	logsFolderUri = string.Empty,
	logFileUri = string.Empty;

	/// <summary>
	/// Text files read by CheckAdvertisement and CheckExtraRemark into advertisement and
	/// extraRemark after the base has loaded on desktop and PC.
	/// </summary>
	private string
	advertisementFileUri = string.Empty,
	extraRemarkFileUri = string.Empty;

	/// <summary>
	/// PNG read by CheckLogoForExport into links.exporter.logoForExport when the file exists.
	/// </summary>
	public string logoForExportFileUri = string.Empty;

	/// <summary>
	/// zipCollectionsScriptUri is the endpoint that the brand-list and collection-list downloads
	/// post their form requests to.
	/// </summary>
	private string
	userCollectionsFolderUri = string.Empty,
	zipCollectionsScriptUri = string.Empty;

	/// <summary>
	/// Both paths are assigned in GetUris; the statistics file sits in the misc folder of the
	/// content root.
	/// </summary>
	[HideInInspector]
	public string
	purchasesScriptUri = string.Empty,
	statisticsFileUri = string.Empty;

	/// <summary>
	/// Sticker folders: CreateStickers writes under stickersMyFolderUri, and
	/// SortStickersForInstalledCollections copies matching files from stickersAllFolderUri into it.
	/// </summary>
	public string
	stickersAllFolderUri = string.Empty,
	stickersMyFolderUri = string.Empty;

	/// <summary>
	/// Optional second content root; when it is set outside online mode, CompareBases checks its
	/// version markers against the local ones before anything loads.
	/// </summary>
	[HideInInspector]
	public string sharedContentFolderUri = string.Empty;

	/// <summary>
	/// Marker folders scanned by GetDateFromVersionMarker; the shared one is built from
	/// sharedContentFolderUri, so that field must be set before GetUris runs.
	/// </summary>
	private string
	localMarkersFolderUri = string.Empty,
	sharedMarkersFolderUri = string.Empty;

	/// <summary>
	/// Data folder name for online builds; GetUris sets it for the WebGL player, and LoadBase,
	/// LoadAssetBundleRoomItem and LoadExtaResources build paths with it.
	/// </summary>
	public string onlineDataFolderName = string.Empty;

	public static DateTime dateForDeleteOldFolders = new DateTime(2013, 9, 1);

	/// <summary>
	/// Main catalogue shown to the user. SortBrands_CyrillicPriority returns a new list that is
	/// assigned back here, so other code should not hold on to an older list object.
	/// </summary>
	public List<Brand> brands = new List<Brand>();

	/// <summary>
	/// Editor copy of the catalogue. Zip installs, renames, moves and deletions happen here, and
	/// ApplyBase merges it into brands by editorID.
	/// </summary>
	public List<Brand> brandsTemp_01 = new List<Brand>();

	/// <summary>
	/// Intermediate per-collection rows from the local tables or the fake online table, turned into
	/// collections by CreateRealCollections.
	/// </summary>
	public List<ParseCollection> parseCollections_01 = new List<ParseCollection>();

	/// <summary>
	/// Set once a loader has built the catalogue; FinalParsing and both online loaders set it.
	/// </summary>
	[HideInInspector]
	public bool finishParsing;

	/// <summary>
	/// Placeholder brand and collection rebuilt by CreateDummyCollection; FinalParsing and
	/// ApplyBase add dummyBrand when no real brand remains.
	/// </summary>
	public Brand dummyBrand;
	public Collection dummyCollection;
	/// <summary>
	/// The two placeholder tiles of dummyCollection, one face and one floor tile, both using the
	/// default texture.
	/// </summary>
	[HideInInspector]
	public TileInCollection defaultFaceTic, defaultFloorTic;


	/// <summary>
	/// Column positions in a table row. columnTileIndex keeps its default 0, so a row reads index,
	/// brand, collection, tile name, height, width, type, price, units and so on up to box area in
	/// column 16. Every ParseTile gets 21 slots, so any index up to 20 is safe to read.
	/// </summary>
	int 
	columnTileIndex,
	columnBrandName = 1,
	columnCollectionName = 2,
	columnTileName = 3,
	columnTileHeight = 4,
	columnTileWidth = 5,
	columnTileType = 6,
	columnTilePrice = 7,
	columnTileUnits = 8,
	columnBoxCount = 9,
	columnBoxPrice = 10,
	columnCollectionColor = 11,
	columnTileArticle = 12,
	columnTileCurveSide = 13,
	columnTileAddedByUser = 14,
	columnTileCountInBox = 15,
	columnTileAreaInBox = 16;

	/// <summary>
	/// Fallback texture for tiles without an image; LoadTileImage and UnloadTilesImages never
	/// destroy it, and AddAlphaToDefaultTextures replaces it with a stroked copy.
	/// </summary>
	public Texture2D tileTextureDefault;
	
	/// <summary>
	/// The same value is passed to the AES encrypt and decrypt helpers for the main tables, so
	/// writing and reading stay paired only while it is unchanged.
	/// </summary>
	public string errorText = "Error 00324: Tile with 32 vertices cannot be deleted";

	/// <summary>
	/// Character sets the brand sorters use to find the first brand whose name starts with a
	/// Cyrillic letter.
	/// </summary>
	public static string
	alphabet_rus = "йцукенгшщзхъфывапролджэячсмитьбюёЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮЁ",
	alphabet_eng = "qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";

	/// <summary>
	/// Multiplier applied to the table's width and height when building ticSize;
	/// SaveCollectionToFile writes sizes times 1000, so a value of 0.001 makes sizes round-trip
	/// unchanged.
	/// </summary>
	public float sizeScale;

	/// <summary>
	/// IDs of running LoadTilesImages calls; ApplyBase waits up to 30 seconds for this list to
	/// empty before saving.
	/// </summary>
	[HideInInspector]
	public List<string> imagesLoadings = new List<string>();

	public WWW wwwUpdate;

	/// <summary>
	/// Texts loaded from the two printable-text files; they stay empty until FinalParsing calls the
	/// readers on desktop and PC.
	/// </summary>
	[HideInInspector]
	public string advertisement = string.Empty;
	[HideInInspector]
	public string extraRemark = string.Empty;

	/// <summary>
	/// Start brand and collection for the online store; LoadBase_onlineStore falls back to the
	/// first collection when the server leaves startBrand empty.
	/// </summary>
	public string
	startBrand = string.Empty,
	startCollection = string.Empty;


	/// <summary>
	/// roomItemsLoadingFinished is set after LoadAllItems has gone through every item;
	/// roomBaseItemsLoadingFinished is set as soon as a door item has loaded, and the online
	/// loaders wait on it before building the room.
	/// </summary>
	public bool roomItemsLoadingFinished;

	public bool roomBaseItemsLoadingFinished;

	[HideInInspector]
	public string orderIndex = string.Empty;

	public bool
	isAllowedDomain = true;

	public TextAsset allowedDomainsListFile;

	/// <summary>
	/// Set when LoadExtaResources finds logo.png.
	/// </summary>
	[HideInInspector]
	public bool logoFounded = false;

	/// <summary>
	/// Start time and in-flight flag of the update request; CheckUpdateTimeout aborts the request
	/// when more than 15 seconds pass.
	/// </summary>
	private float startTimeCheckUpdate;
	private bool onCheckUpdate;

	/// <summary>
	/// Brand whitelists per language used by RemoveUnDemoCollections: the first for Russian, the
	/// second for English.
	/// </summary>
	private string[]
	allowedBrands_01 = { "La Favola", "Monopole Ceramica" },
	allowedBrands_02 = { "Aparici Ceramicas", "Argenta Ceramica", "Azahar", "Brennero", "Ecoceramic" };

	/// <summary>
	/// Brands kept when links.general.version_dalrodor is set; CreateRealCollections and ApplyBase
	/// drop every brand not on this list.
	/// </summary>
	private List<string>
	allowedBrands_dalrodor = new List<string>
	{
		"La Favola",
		"Example Tile Works",
		"Коллекции прошлых лет",
		"Керамогранит",
		"Керамическая плитка JALDEVAN",
		"Керамогранит JALDEVAN"
	};

	/// <summary>
	/// Returned by GetDateFromVersionMarker when no marker file is found or parsed, so any parsed
	/// marker replaces it.
	/// </summary>
	private System.DateTime zeroDate = new System.DateTime(1,1,1,1,1,1);


	/// <summary>
	/// Version labels appended during startup before the log file is created.
	/// </summary>
	[HideInInspector]
	public string versionOptions = string.Empty;


	private List<string>
	cyrillicBrands = new List<string>(
		new string[] { "Azori" });
	

	/// <summary>
	/// Default content root; GetContentFolderUri swaps it for a folder under persistentDataPath on
	/// Android.
	/// </summary>
	private string contentFolderUri_default = "C:/Prinevel_Content/";


	/// <summary>
	/// Kept as fields because the response arrives later in GetCallback_HttpWebRequest, and
	/// CheckUpdateTimeout may need to abort the request or close the response.
	/// </summary>
	private System.Net.HttpWebRequest updateRequest;
	private System.Net.HttpWebResponse updateResponse;

	/// <summary>
	/// Installable collections grouped by brand, built either from local zip files by
	/// LoadZipsCollections or from the server's brand list.
	/// </summary>
	public List<ZipBrand> zipBrands = new List<ZipBrand>();
	/// <summary>
	/// Brands returned by the server list; copied into zipBrands after download and sorting.
	/// </summary>
	[HideInInspector]
	public List<ZipBrand> brands_fromPrinevelRU = new List<ZipBrand>();

	/// <summary>
	/// True while ApplyBase is running, cleared at its end.
	/// </summary>
	[HideInInspector]
	public bool onApplyCollections;

	/// <summary>
	/// Bundled zip archives whose names are brand, "_-_", collection; installed on first start of a
	/// full version that is not yet activated.
	/// </summary>
	public List<TextAsset> demoZipCollections = new List<TextAsset>();
	/// <summary>
	/// Persisted through settings so the demo collections are installed only once.
	/// </summary>
	[HideInInspector]
	public bool demoZipCollectionsInstalled;
	
	// Подставная база
	[HideInInspector]
	public bool allowOnlineFakeBase;
	public string
	onlineFakeBaseDirectoryUri = string.Empty,
	onlineFakeBaseTableFileUri = string.Empty;
	/// <summary>
	/// Collection shown in the palette; ApplyBase finds it again in the merged base by editorID.
	/// </summary>
	public Collection selectedCollection;
	[HideInInspector]
	public List<Collection> searchedExtraCollections = new List<Collection>();

	[HideInInspector]
	public bool settingsCheked;

	/// <summary>
	/// Hand-off slot between the image loaders and LoadTileImage: LoadImage_online and
	/// LoadImage_offline leave the decoded texture here, and LoadTileImage takes it and sets the
	/// field back to null.
	/// </summary>
	private Texture2D tex2D_01;

	/// <summary>
	/// Coroutine and request kept so the brand-list download can be stopped and its request
	/// disposed by its cancel method.
	/// </summary>
	public IEnumerator getBrandsListFromPrinevelRu_coroutine;
	public WWW getBrandsListFromPrinevelRu_www;

	/// <summary>
	/// Same for a single zip install: CancelInstallZipCollection stops the coroutine and disposes
	/// both the direct and the fallback download.
	/// </summary>
	public IEnumerator installZipCollection_coroutine;
	public WWW installZipCollection_www;
	public WWW installZipCollection_reserve_www;


	public const string SyvadexOnlineBrandName = "Syvadex";

	/// <summary>
	/// Points at one of the two sticker templates while a sticker is drawn; it is the template
	/// itself, not a copy.
	/// </summary>
	Texture2D pageTexture2DFinish;

	/// <summary>
	/// Sticker templates; CreateStickerForCollection paints straight into them, so pixels from one
	/// sticker remain until overwritten by the next.
	/// </summary>
	public Texture2D templateStickerImage_color;
	public Texture2D templateStickerImage_bw;

	/// <summary>
	/// Text colours: the number uses textColor_color or textColor_black, the collection line
	/// textColor_gray or textColor_black.
	/// </summary>
	public Color textColor_color;
	public Color textColor_black;
	public Color textColor_gray;

	/// <summary>
	/// Set by CreateStickers before CreateStickerForCollection reads them.
	/// </summary>
	string stickersColorFolderUri = string.Empty;
	string stickersBlackFolderUri = string.Empty;

	/// <summary>
	/// Off-screen rig for stickers: the TextMesh is rendered by camera_forStickers into a
	/// RenderTexture and copied into the template; CreateStickers turns the root and camera on and
	/// off around the whole run.
	/// </summary>
	public GameObject stickersRoot;
	public TextMesh textMesh_forStickers;
	public Camera camera_forStickers;


	/// <summary>
	/// Startup: clears temp files, checks settings, installs demo zips once, sets the window size,
	/// does online-only setup, creates the log and folders and finally starts loading the base. The
	/// two WaitForEndOfFrame yields after each OpenWaitWindow let the new message appear before the
	/// next blocking step.
	/// </summary>
	public IEnumerator ProcessStart_Coroutine()
	{
		yield return null;


		Color timerColor = Color.red;
		

		// Remembers whether a wait window was already open on entry, so only a window opened here
		// gets closed after the resolution step.
		bool onWaitWindow =
		           links.guiManager.onShowWaitWindow;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт удаление временных файлов с прошлого запуска и проверка настроек программы"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		// удаление папки временных файлов
		yield return StartCoroutine(ClearTempFolder_Coroutine());
		
		// устанавливаем значения по умолчанию для частных параметров
		links.settingsManager.CheckSettings ();

		// Mobile and DesktopRoom start the zip browser on the user or the content source depending
		// on the setting.
		if ((links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.DesktopRoom))
		{
			links.collectionEditor.zipsBrowserMode = (int)((links.settingsManager.localCollectionsAsDefaultSource)? GetCollectionsType.user : GetCollectionsType.content);
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт установка демонстрационных коллекций и настройка разрешения экрана"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// устанавливаем демонстрационные коллекции, если они ещё не установлены (после первого запуска они устанавливаются)
		if (!demoZipCollectionsInstalled &&
		    links.general.activationState_mobile != ActivationState.Activated &&
		    links.general.version_full)
		{
			// Asset names are split on "_-_": for a file named X_-_Y, part 0 is the brand X and
			// part 1 the collection Y; a name without the separator yields one part and fails at
			// parts[1].
			foreach (TextAsset demoZipCollection in demoZipCollections)
			{
				string[] parts =
					demoZipCollection.name.Replace(".bytes", string.Empty).
						Split(new string[] { "_-_" }, StringSplitOptions.RemoveEmptyEntries);
				
				yield return StartCoroutine(InstallDemoZipCollection(parts[0], parts[1], demoZipCollection.bytes));
			}
			
			// Saving right away persists the flag so the next start skips this block.
			demoZipCollectionsInstalled = true;
			links.settingsManager.SaveSettings();
		}


		// устанавливаем разрешения окна программы
		if (links.guiManager.guiMode == GUIMode.DesktopRoom)
		{
			// Demo desktop runs windowed 10 by 80 pixels smaller than the screen; the full version
			// runs fullscreen when forced, otherwise in a fixed 1680 by 1050 window.
			if (links.general.version_demo)
				Screen.SetResolution(Screen.currentResolution.width - 10, Screen.currentResolution.height - 80, false);
			else if (links.settingsManager.forceFullscreen)
				links.general.SetFullscreen(true);
			else 
				Screen.SetResolution(1680, 1050, false);
				
		}
		else if (links.guiManager.guiMode == GUIMode.PC)
		{
			Screen.SetResolution(Screen.currentResolution.width - 10, Screen.currentResolution.height - 80, false);
		}
		else if (links.guiManager.guiMode == GUIMode.Mobile &&
				 Application.platform == RuntimePlatform.WindowsPlayer)
		{
			// Windows builds of the mobile UI get a fixed window that matches the orientation:
			// 1280 by 758 horizontal, 800 by 1232 vertical.
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				Screen.SetResolution(1280, 758, false);
			}
			else if (links.guiManager.orientation == Orientation.Vertical)
			{
				Screen.SetResolution(800, 1232, false);
			}

		}

		if (!onWaitWindow)
		{
			links.guiManager.CloseWaitWindow();
		}


		// устанавливаем значения параметров для редактора онлайн-версии по умолчанию
		if (links.guiManager.guiMode == GUIMode.Online)
		{
			// Waits for the online config; if it is still not loaded, gives it another half second
			// and carries on either way.
			yield return StartCoroutine(links.settingsManager.LoadOnlineConfig());

			if (!links.settingsManager.configIsLoaded)
			{
				yield return new WaitForSeconds(0.5f);
			}

			// Outside the editor, asks the hosting page for store, region and start collection,
			// then polls dataReceived once a second for at most ten seconds.
			if (links.settingsManager.isSyvadexDravoraOnlineVersion &&
			    Application.platform != RuntimePlatform.WindowsEditor)
			{
				// выполняем запрос ID магазина
				links.browserReceiver.Syvadex_GetStoreID();
				links.browserReceiver.Syvadex_GetRegionID();
				links.browserReceiver.Syvadex_GetStartCollection();
				
				for (int i = 0; i < 10; i++)
				{
					if (!links.browserReceiver.dataReceived)
					{
						yield return new WaitForSeconds(1);
					}
					else break;
				}
				
				Debug.Log("links.broserReceiver.dataReceived: "+links.browserReceiver.dataReceived);
			}

			// Allowed domains are awaited before the base; the store lookups and item loading
			// started after it run alongside and are not awaited.
			yield return StartCoroutine(links.requester.LoadAllowedDomains());

			if (links.settingsManager.isQuavirixVersion)
			{
				StartCoroutine(links.requester.GetQuavirixStore());
			}

			if (links.settingsManager.isSoltatroVersion)
			{
				StartCoroutine(links.requester.GetListOfStores());
			}

			// LoadAllItems clears both room-item flags first, and the online base loaders wait on
			// roomBaseItemsLoadingFinished.
			StartCoroutine(LoadAllItems());

			if (!links.settingsManager.isbelletroVersion)
			{
				StartCoroutine(LoadExtaResources());
			}
		}
		else
		{
			// Offline modes do not load asset-bundle room items, so both flags are set here and
			// default item sizes are applied directly.
			roomItemsLoadingFinished = true;
			roomBaseItemsLoadingFinished = true;
			links.roomCreator.SetDefaultItemSize_AllItems();
		}

		if (links.guiManager.guiMode == GUIMode.DesktopRoom || 
		    links.guiManager.guiMode == GUIMode.PC)
		{
			StartCoroutine(LoadExtaResources_01());
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт настройка печати и создание лог-файлов"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// Print setup runs before the log file is created; versionOptions collects the labels that
		// go into it.
		links.exporter.ProcessStart();


		// устанавливаем версию программы, которая будет записана в лог-файл
		if (links.general.version_dalrodor)
			versionOptions += Translator.GetString("ВКЗ") + " ";

		if (links.general.version_demo)
			versionOptions += Translator.GetString("Демо") + " ";

		if (links.general.version_full)
			versionOptions += Translator.GetString("Полная") + " ";


		// создаем лог-файл
		links.logger.CreateLogFile();



		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт создание основных директорий и перемещение статистики"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		// создаем основные папки для плитки
		CreateCollectionsDirectories();
		// Folders are created before statistics load and before the base is read from
		// tablesFolderUri.
		links.statisticsManager.LoadStatistics();



		// запускаем загрузку базы

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// With a shared content root outside online mode, CompareBases decides between loading and
		// showing the obsolete-content window; otherwise the base loads directly.
		if (links.guiManager.guiMode != GUIMode.Online &&
		    sharedContentFolderUri != string.Empty)
		{
			CompareBases();
		}
		else
		{
			StartCoroutine(LoadBase());
		}
	}

	/// <summary>
	/// Chooses the loader for the current mode and starts it without waiting for it. It clears
	/// brands first, so whichever loader runs rebuilds the list from scratch. Online mode first
	/// probes the local fake base table and uses that base only if the probe succeeds.
	/// </summary>
	public IEnumerator LoadBase()
	{
		brands.Clear();

		// определяем полный ли это вариант программы или демо
		if (links.guiManager.guiMode == GUIMode.DesktopRoom || 
		    links.guiManager.guiMode == GUIMode.PC||
		    links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Terminal)
		{
			// Store endpoint set for every offline mode before a loader starts.
			links.settingsManager.storeScriptUri = "http://belletro.example/api/prinevel/";

			// The alternative loader takes precedence over the version flags; LoadBase_localDemo
			// and the loader after it yield once and return, so in those versions no base is built
			// here.
			if (links.settingsManager.alternativeLoadBase)
			{
				StartCoroutine(LoadBase_localFull_alternative(null));
			}
			else if (links.general.version_full)
			{
				StartCoroutine(LoadBase_localFull());
			}
			else if (links.general.version_demo)
			{
				StartCoroutine(LoadBase_localDemo());
			}
			else if (links.general.version_dalrodor)
			{
				StartCoroutine(LoadBase_localDALRODOR());
			}
		}
		else if (links.guiManager.guiMode == GUIMode.Online)
		{
			// The WebGL player reads the fake base from its data folder; other platforms use a
			// fixed local path.
			if (Application.platform == RuntimePlatform.WebGLPlayer) // веб-плеер
			{
				onlineFakeBaseDirectoryUri = Application.dataPath + "/" + onlineDataFolderName + "/TilesBase/";
			}
			else  // редактор 
			{
				onlineFakeBaseDirectoryUri = "file:///D:/Work/UnityProjects/Prinevel_SmallScreen/Builds/Online/SharedFiles/TilesBase/";
			}
			
			onlineFakeBaseTableFileUri = onlineFakeBaseDirectoryUri + "Table.txt";
		
			// The probe only runs when the settings allow a fake base; otherwise the real store is
			// used.
			if (links.settingsManager.allowLoadFakeOnlineBase)
			{
				print("Путь к таблице подставной базы: " + onlineFakeBaseTableFileUri);
			
				WWW wwwTable = new WWW(onlineFakeBaseTableFileUri);
				yield return wwwTable;
		
				// A null or empty WWW error means the table was found, so the fake base is used.
				if (wwwTable.error == null ||
					wwwTable.error == string.Empty)
				{
					allowOnlineFakeBase = true;
				}
				else
				{
					print("Подставная база не обнаружена, будет загружаться настоящая: " + wwwTable.error);
					allowOnlineFakeBase = false;
				}
			}
			else
			{
				allowOnlineFakeBase = false;
			}
			
			
			if (allowOnlineFakeBase)
			{
				StartCoroutine(LoadBase_onlineStore_fake());
			}
			else
			{
				StartCoroutine(LoadBase_onlineStore());
			}
		}

		yield return null;
	}

	/// <summary>
	/// Loads every collection under tablesFolderUri: keeps each main .txt that has a matching
	/// _prices.txt, decrypts the main file, merges each pair into a ParseCollection, drops
	/// collections bound to another device, then builds the catalogue and finishes through
	/// FinalParsing.
	/// </summary>
	public IEnumerator LoadBase_localFull()
	{
		yield return null;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПоиск файлов коллекций"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		parseCollections_01.Clear();

		// Without the tables folder no collection is read, and FinalParsing falls back to the
		// dummy brand.
		if (Tools.DirectoryExists(tablesFolderUri))
		{
			List<FileInfo> generalFiles =
				new List<FileInfo>(new DirectoryInfo(tablesFolderUri).GetFiles("*.txt", SearchOption.AllDirectories));
			List<FileInfo> priceFiles = new List<FileInfo>();


			// First pass filters the list in place: price files are removed from it (kept aside
			// only when their main file exists), and a main file with no price file is removed as
			// well; a-- after RemoveAt keeps the index on the next file.
			for (int a = 0; a < generalFiles.Count; a++)
			{
				if (generalFiles[a].Name.Contains("_price"))
				{
					if (Tools.FileExists(generalFiles[a].FullName.Replace("_prices", string.Empty)))
					{
						priceFiles.Add(generalFiles[a]);
					}
					generalFiles.RemoveAt(a);
					a--;
					continue;
				}
				
				
				if (!Tools.FileExists(generalFiles[a].FullName.Replace(".txt", "_prices.txt")))
				{
					generalFiles.RemoveAt(a);
					a--;
					continue;
				}
			}


			for (int i = 0; i < generalFiles.Count; i++)
			{
				// Progress text refreshes on files 1, 11, 21 and so on, with one frame yield each.
				if ((i) % 10 == 0)
				{
					links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток") + "\n" + (i + 1).ToString() + " " + Translator.GetString("файл из") + " " + generalFiles.Count, false);
					yield return new WaitForEndOfFrame();
				}

				// The main file is decrypted and the price file read as is; both have CRLF turned
				// into LF so CreateParseCollection can split rows on LF.
				string
				generalText_temp = Tools.GetDecryptedString_AES(Tools.ReadAllText(generalFiles[i].FullName),errorText).Replace("\r\n", "\n"),
				pricesText_temp = Tools.ReadAllText(generalFiles[i].FullName.Replace(".txt", "_prices.txt")).Replace("\r\n", "\n"); // таблица цен - по имени таблицы, порядок файлов в папке не задан

				try
				{
					if (pricesText_temp[pricesText_temp.Length-1] == '\n')
					{
						pricesText_temp.Remove(pricesText_temp.Length-1, 1);
					}
				}
				catch
				{
					Debug.Log(priceFiles[i].FullName);
				}


				// CreateParseCollection returns null for a collection whose rows have fewer than
				// four columns; such a collection is not added and is logged below.
				ParseCollection parseCollection = CreateParseCollection(generalText_temp, pricesText_temp);


				if (parseCollection != null)
				{
					parseCollections_01.Add(parseCollection);
				}

				if (parseCollection == null ||
				    generalText_temp == string.Empty ||
				    pricesText_temp == string.Empty)
				{
					print("Bad collection: "+generalFiles[i].FullName);
				}
			}
		}

		// в полной версии проверяем deviceID
		for (int a = 0; a < parseCollections_01.Count; a++)
		{
			// A collection saved on a mobile device carries that device's ID; on any other device
			// it is dropped unless the mobile activation state is Activated.
			if (parseCollections_01[a].deviceID != string.Empty &&
			    parseCollections_01[a].deviceID != SystemInfo.deviceUniqueIdentifier &&
			    links.general.activationState_mobile != ActivationState.Activated)
			{
				parseCollections_01.RemoveAt(a);
				a--;
			}
		}
		
		CreateRealCollections();

		FinalParsing();
	}

	/// <summary>
	/// Loads a single brand. With null, it rebuilds brands as empty shells from the subfolders of
	/// tablesFolderUri and fills only the first; otherwise it fills the given brand. At least one
	/// brand folder must exist when null is passed, since brands[0] is read.
	/// </summary>
	public IEnumerator LoadBase_localFull_alternative(Brand brand)
	{
		yield return null;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПоиск файлов коллекций"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
		
		if (brand == null)
		{
			GetBrands();
			
			ParseCollection[] parseCollecitons_temp = GetparseCollectionsFilesForBrand(brands[0]);
			CreateRealCollections(parseCollecitons_temp);
		}
		else
		{
			ParseCollection[] parseCollecitons_temp = GetparseCollectionsFilesForBrand(brand);
			CreateRealCollections(parseCollecitons_temp);
		}
		
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
		
		FinalParsing();
	}

	/// <summary>
	/// Each top-level subfolder of tablesFolderUri becomes a brand with no collections and no logo;
	/// CreateRealCollections later adds collections to these shells by matching the brand name.
	/// </summary>
	public void GetBrands()
	{
		brands.Clear();

		DirectoryInfo tablesFolderInfo = new DirectoryInfo(tablesFolderUri);
		DirectoryInfo[] brandsFolderInfo = tablesFolderInfo.GetDirectories("*", SearchOption.TopDirectoryOnly);

		foreach (DirectoryInfo brandFolderInfo in brandsFolderInfo)
		{
			Brand brand = new Brand(brandFolderInfo.Name, null, new List<Collection>());
			brands.Add(brand);
		}
	}

	/// <summary>
	/// Reads the brand folder's top-level main tables that have a _prices.txt companion, decrypts
	/// each main file and returns one ParseCollection per pair in directory order.
	/// </summary>
	public ParseCollection[] GetparseCollectionsFilesForBrand(Brand brand)
	{
		List<ParseCollection> result = new List<ParseCollection>();

		DirectoryInfo currentBrandFolderInfo = new DirectoryInfo(tablesFolderUri + General.directorySeparator + brand.brandName);
		FileInfo[] filesInfo = currentBrandFolderInfo.GetFiles("*.txt", SearchOption.TopDirectoryOnly);

		foreach (FileInfo fileInfo in filesInfo)
		{
			if (!fileInfo.Name.Contains("_prices"))
			{
				if (File.Exists(fileInfo.FullName.Replace(".txt", "_prices.txt")))
				{
					string
						generalText_temp = Tools.ReadAllText(fileInfo.FullName),
						pricesText_temp = Tools.ReadAllText(fileInfo.FullName.Replace(".txt", "_prices.txt"));

					ParseCollection parseCollection = CreateParseCollection(Tools.GetDecryptedString_AES(generalText_temp,errorText), pricesText_temp);
					result.Add(parseCollection);
				}
			}
		}

		return result.ToArray();
	}

	/// <summary>
	/// Yields once and returns; nothing is loaded in this version.
	/// </summary>
	public IEnumerator LoadBase_localDemo()
	{
		yield return null;
	}
	
	/// <summary>
	/// Same as LoadBase_localDemo: yields once and returns.
	/// </summary>
	public IEnumerator LoadBase_localDALRODOR()
	{
		yield return null;
	}


	/// <summary>
	/// Online base: starts the store requests it needs, then loads the brand list, the start
	/// brand's collections and the start collection's tiles, finds that collection and switches to
	/// it once the door model has loaded. collectionIndex is used as a position in
	/// GetAllCollectionsForBrands(brands), so the server's indices must match that order.
	/// </summary>
	private IEnumerator LoadBase_onlineStore()
	{
		if (links.settingsManager.allowRequestMinimumCostOrder)
			StartCoroutine(links.requester.GetMinimumCostOrder());
		
		if (links.settingsManager.allowRequestDiscount)
			StartCoroutine(links.requester.GetDiscount());
		
		if (links.settingsManager.allowRequestStoreContacts)
			StartCoroutine(links.requester.GetStoreContacts());

		if (links.settingsManager.isbelletroVersion)
		{
			StartCoroutine(links.requester.GetUserLocation());
		}

		if (links.settingsManager.isPelroRoOnlineVersion)
			StartCoroutine(links.glueManager.ProcessStart_Coroutine());
			
		
		// The dummy collection is built before any brand arrives from the server.
		CreateDummyCollection();


		yield return StartCoroutine(links.requester.GetListOfBrands());

		yield return StartCoroutine(links.requester.GetStartCollection());

		// Without a start collection from the server, the first collection in brand order is used;
		// at least one collection must be loaded by then.
		if (startBrand == string.Empty)
		{
			UnityEngine.MonoBehaviour.print ("Стартовая коллекция не была получена от сервера");
			startBrand = GetAllCollectionsForBrands(brands)[0].brandName;
			startCollection = GetAllCollectionsForBrands(brands)[0].collectionName;
		}

		yield return StartCoroutine
			(links.requester.GetListOfCollectionsInBrand(startBrand));

		yield return StartCoroutine
			(links.requester.GetListOfTilesInCollection(startBrand, startCollection));

		links.guiManager.OpenWaitWindow(Translator.GetString("Коллекция")+" «"+
		                                (links.guiManager.allowDisplayBrand ? startBrand+" - " : string.Empty)+startCollection+"» "+

		                                Translator.GetString("загружается"), false);

		// Linear search for the start collection by brand and collection name among all loaded
		// collections.
		Collection foundedCollection = null;
		foreach (Collection col in GetAllCollectionsForBrands(brands))
		{
			if (col.brandName == startBrand &&
			    col.collectionName == startCollection)
			{
				foundedCollection = col;
				break;
			}
		}

		finishParsing = true;
		
		links.general.lastTimeUnloadImages = Time.realtimeSinceStartup;
		

		links.general.indexFirstCollection = Convert.ToInt32(foundedCollection.collectionIndex);

		
		// Waits until LoadAllItems has loaded a door or finished, so that CreateStandartRoom has
		// its base models.
		while (!roomBaseItemsLoadingFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine(
			links.general.ChangeCollectionWrapper_Online(GetAllCollectionsForBrands(brands)[links.general.indexFirstCollection],
			                                      false, true, false));
		
		// Builds standard room number 9 and switches to the main online state.
		links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
		links.general.ChangeStateToMainOnlineWrapper_void();
	}

	/// <summary>
	/// Builds the catalogue from one local table instead of the store. Each row becomes a ParseTile
	/// grouped by brand and collection. After the door model has loaded, the collections are
	/// created and numbered across all brands, and tile image paths point into the fake base's
	/// Images folder.
	/// </summary>
	private IEnumerator LoadBase_onlineStore_fake()
	{
		yield return null;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПоиск файлов коллекций"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		parseCollections_01.Clear();


		string generalText = string.Empty;

		// загружаем обобщённую таблицу	с диска
		WWW onlineFakeTableWWW = new WWW(onlineFakeBaseTableFileUri);
		yield return onlineFakeTableWWW;
		
		if (onlineFakeTableWWW.error == null ||
		    onlineFakeTableWWW.error == string.Empty)
		{
			generalText = onlineFakeTableWWW.text;
		}
		else
		{
			print("onlineFakeTableWWW.error: "+onlineFakeTableWWW.error);
		}

		// Rows are split on LF after CRLF normalisation; empty lines are dropped, and cells are
		// split on tabs below.
		string[] generalRows = generalText.Replace("\r\n", "\n").Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);
		
		// генерируем в каждой строчке данные о плитке и записываем строчки в список

		foreach (string generalRow in generalRows)
		{
			ParseTile parseTile = new ParseTile();
			
			// записываем в строчку данные таблицы
			string[] generalRowParameters = generalRow.Split('\t');
			
			
			// записываем в строчку параметры по умолчанию (чтобы не вылезало excepton, когда параметр не указан
			parseTile.parameters = new string[21];
			for (int j = 0; j < parseTile.parameters.Length; j++)
			{
				parseTile.parameters[j] = string.Empty;
			}
			
			// записываем параметры из таблиц в строчку
			for (int j = 0; j < parseTile.parameters.Length; j++)
			{
				if (generalRowParameters.Length > j)
				{
					parseTile.parameters[j] = generalRowParameters[j].Trim();
				}
			}
			
			// Type text is lowercased here, and CreateRealCollection compares it
			// case-insensitively anyway.
			parseTile.parameters[columnTileType] = parseTile.parameters[columnTileType].ToLower();
			
			// записываем строчку в список
			// предварительно проверяем, есть ли в списке ParseCollection с таким же именем, как у плитки
			ParseCollection parseCollection = null;
			// Rows with the same brand and collection are grouped under one ParseCollection;
			// collections keep the order in which they first appear.
			foreach (ParseCollection c in parseCollections_01)
			{
				if (c.brandName == parseTile.parameters[columnBrandName] &&
				    c.collectionName == parseTile.parameters[columnCollectionName])
				{
					parseCollection = c;
					break;
				}
			}
			
			if (parseCollection == null)
			{
				ParseCollection parseCollection_temp = new ParseCollection();
				parseCollection_temp.brandName = parseTile.parameters[columnBrandName];
				parseCollection_temp.collectionName = parseTile.parameters[columnCollectionName];
				parseCollection_temp.parseTiles.Add(parseTile);
				
				parseCollections_01.Add(parseCollection_temp);
			}
			else
			{
				parseCollection.parseTiles.Add(parseTile);
			}
		}


		
		Collection foundedCollection = null;
		if (brands.Count > 0 && brands[0].collections.Count > 0)
		{
			foundedCollection = brands[0].collections[0];
		}
		
		if (foundedCollection != null)
			links.general.indexFirstCollection = Convert.ToInt32(foundedCollection.collectionIndex);
		
		
		
		
		finishParsing = true;
		
		links.general.lastTimeUnloadImages = Time.realtimeSinceStartup;

		
		
		while (!roomBaseItemsLoadingFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		
		
		
		// Collections are created only now, after the room's base items are ready.
		CreateRealCollections();
		
		// Sequential numbering: brands with 2 and 1 collections give indices 0, 1 and 2, and every
		// tile takes its collection's index, which makes collectionIndex equal to the position in
		// GetAllCollectionsForBrands.
		int collectionIndex = 0;
		foreach (Brand brand in brands)
		{
			foreach(Collection collection in brand.collections)
			{
				collection.collectionIndex = collectionIndex.ToString();
				
				foreach(TileInCollection tic in collection.tics)
				{
					tic.ticCollectionIndex = collectionIndex.ToString();
					tic.ticImageUri = GetPathTicImage(tic, false);
				}
				collectionIndex++;
			}
		}
		
		StartCoroutine(
			links.general.ChangeCollectionWrapper_Online(GetAllCollectionsForBrands(brands)[links.general.indexFirstCollection],
			                                      false, true, false));
		
		links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
		links.general.ChangeStateToMainOnlineWrapper_void();
	}

	/// <summary>
	/// Merges a main table and its price table into a ParseCollection. Each main row becomes a
	/// 21-slot parameter array, and the price row with the same tile name (column 3) overrides only
	/// the price, units, box, colour, article, count-in-box and area-in-box slots. Example: a price
	/// row with "120,5" in column 7 sets slot 7 while size and type stay from the main row. Header
	/// rows are not tiles: a main row with "deviceID" sets deviceID, a price row with
	/// "isAddedByUserCollection" sets that flag. A row shorter than four columns met in the price
	/// loop makes it return null.
	/// </summary>
	private ParseCollection CreateParseCollection(string _generalText, string _pricesText)
	{
		string[] generalRows = _generalText.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		string[] pricesRows = _pricesText.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);


		ParseCollection parseCollection = new ParseCollection();

		foreach (string generalRow in generalRows)
		{
			// Contains rather than StartsWith, so any main row holding this text is treated as the
			// device header and not as a tile.
			if (generalRow.Contains("deviceID"))
			{
				parseCollection.deviceID =
					generalRow.
						Replace("deviceID: ", string.Empty).Trim();
				continue;
			}

			ParseTile parseTile = new ParseTile();

			// записываем в строчку данные таблицы
			string[] generalRowParameters = generalRow.Split('\t');


			// записываем в строчку параметры по умолчанию (чтобы не вылезало excepton, когда параметр не указан
			parseTile.parameters = new string[21];
			for (int j = 0; j < parseTile.parameters.Length; j++)
			{
				parseTile.parameters[j] = string.Empty;
			}

			// записываем в строчку данные таблицы цен
			string[] priceRowParameters = new string[] { };


			// цены, единицы и количество в коробке SaveCollectionToFile пишет только в таблицу цен, на всех платформах
			{
				// The price rows are scanned again for every main row, so the work grows with the
				// square of the row count; the first row with a matching name wins.
				foreach (string priceRow in pricesRows)
				{
					if (priceRow.Contains("isAddedByUserCollection"))
					{
						parseCollection.isAddedByUserCollection =
							String.Equals
							(priceRow.
								Replace("isAddedByUserCollection: ", string.Empty).Trim(),
							 "True",
							 StringComparison.CurrentCultureIgnoreCase);
						continue;
					}

					string[] parameters_pricerow_temp = priceRow.Split('\t');
					for (int i = 0; i < parameters_pricerow_temp.Length; i++)
					{
						parameters_pricerow_temp[i] = parameters_pricerow_temp[i].Trim();
					}

					// Both the price row and the main row need a tile-name column; either one
					// lacking it aborts the whole collection with null.
					if (parameters_pricerow_temp.Length <= columnTileName) return null;
					if (generalRowParameters.Length <= columnTileName) return null;

					// Matching is by tile name only, so two tiles sharing a name in one collection
					// both take the first matching price row.
					if (parameters_pricerow_temp[columnTileName] == generalRowParameters[columnTileName])
					{
						priceRowParameters = priceRow.Split('\t');
						break;
					}
				}
			}


			// записываем параметры из таблиц в строчку
			for (int j = 0; j < parseTile.parameters.Length; j++)
			{
				if (generalRowParameters.Length > j)
				{
					parseTile.parameters[j] = generalRowParameters[j].Trim();
				}

				if (priceRowParameters.Length > j)
				{
					// Only these columns come from the price table; everything else, including the
					// user-created flag in column 14, comes from the main table.
					if (j == columnTilePrice ||
						j == columnTileUnits ||
					    j == columnBoxCount ||
					    j == columnBoxPrice ||
					    
					    j == columnCollectionColor ||
					    j == columnTileArticle ||
					    
					    j== columnTileCountInBox ||
					    j== columnTileAreaInBox)
						{
							parseTile.parameters[j] = priceRowParameters[j].Trim();
					}
				}
			}


			// Lowercased once more after the merge, so the type slot is always lowercase when
			// CreateRealCollection reads it.
			parseTile.parameters[columnTileType] = parseTile.parameters[columnTileType].ToLower();


			// записываем строчку в список
			parseCollection.parseTiles.Add(parseTile);
		}
		
		return parseCollection;
	}

	/// <summary>
	/// Builds collections from the rows collected in parseCollections_01.
	/// </summary>
	private void CreateRealCollections()
	{
		CreateRealCollections(parseCollections_01.ToArray());
	}
	
	/// <summary>
	/// Turns each ParseCollection into a Collection and files it under its brand in brands;
	/// collections with no rows yield null and are skipped.
	/// </summary>
	private void CreateRealCollections(ParseCollection[] parseCollecitons)
	{
		foreach (ParseCollection parseCollection in parseCollecitons)
		{
			Collection createdCollection = CreateRealCollection(parseCollection);

			if (createdCollection == null)
			{
				continue;
			}

			// With the restricted version flag, collections of brands outside
			// allowedBrands_dalrodor are skipped.
			if (links.general.version_dalrodor &&
			    !allowedBrands_dalrodor.Contains(createdCollection.brandName))
			{
				continue;
			}
			
			AddCollectionToList(createdCollection, ref brands, false);
		}
	}

	/// <summary>
	/// Builds a Collection from parsed rows. Names come from the first row; each row becomes a
	/// TileInCollection with parsed type, size, price, units and box data; finally the tiles are
	/// regrouped by type and expanded by GetTicsInAllOrientations. Returns null for a collection
	/// with no rows.
	/// </summary>
	private Collection CreateRealCollection(ParseCollection _parseCollection)
	{
		if (_parseCollection.parseTiles.Count == 0)
		{
			return null;
		}

		ParseTile firstParseTile = _parseCollection.parseTiles[0];
		
		Collection collection = new Collection();

		collection.collectionIndex = "0";
		collection.collectionName = firstParseTile.parameters[columnCollectionName];
		collection.brandName = firstParseTile.parameters[columnBrandName];
		collection.isAddedByUserCollection = _parseCollection.isAddedByUserCollection;

		// One empty render slot so LoadRenderImage can index collectionImages[0].
		collection.collectionImageUris.Add(string.Empty);
		collection.collectionImages.Add(null);
		// Records whether a render image file already exists at the path derived from the names.
		collection.collectionImageExists = Tools.FileExists(GetPathForCollectionRenderImage(collection));


		// генерируем реальные плитки и заносим их в список
		for (int k = 0; k < _parseCollection.parseTiles.Count; k++)
		{
			TileInCollection tileInCollection = new TileInCollection();

			ParseTile parseTile = _parseCollection.parseTiles[k];

			// Overwritten on every row, so the collection keeps the index from its last row.
			collection.collectionIndex = parseTile.parameters[columnTileIndex];

			tileInCollection.ticCollectionIndex = collection.collectionIndex;
			tileInCollection.ticCollectionName = collection.collectionName;
			tileInCollection.ticBrandName = collection.brandName;
			tileInCollection.ticName = parseTile.parameters[columnTileName];
			// The tile ID equals its name; GetHorizontalVerticalTic and ChangeTicMaterial pair
			// orientations through it.
			tileInCollection.ticID = tileInCollection.ticName;


			string tileTypeString = parseTile.parameters[columnTileType];

			// Recognises the table's Russian names for wall tile, decor, border (including pencil
			// and corner border) and floor tile; any other text, empty included, becomes Decor, so
			// Other never arises from a table.
			if (tileTypeString.Equals("настенная плитка", StringComparison.CurrentCultureIgnoreCase) ||
			    tileTypeString.Equals("настенная", StringComparison.CurrentCultureIgnoreCase))
			{
				tileInCollection.ticType = TicType.Face;
			}
			else if (tileTypeString.Equals("декор", StringComparison.CurrentCultureIgnoreCase))
			{
				tileInCollection.ticType = TicType.Decor;
			}
			else if (tileTypeString.Equals("бордюр", StringComparison.CurrentCultureIgnoreCase) ||
			    tileTypeString.Equals("карандаш", StringComparison.CurrentCultureIgnoreCase) ||
			    tileTypeString.Equals("угловой бордюр", StringComparison.CurrentCultureIgnoreCase))
			{
				tileInCollection.ticType = TicType.Border;
			}
			else if (tileTypeString.Equals("напольная плитка", StringComparison.CurrentCultureIgnoreCase) ||
			    tileTypeString.Equals("напольная", StringComparison.CurrentCultureIgnoreCase))
			{
				tileInCollection.ticType = TicType.Floor;
			}
			else
			{
				tileInCollection.ticType = TicType.Decor;
			}

			tileInCollection.ticType_russianName = GetTicTypeRussianName(tileInCollection.ticType);


			// Both sizes are required. Commas and dots are mapped to Tools.floatSeparator before
			// Convert.ToSingle, which parses with the current culture. Example with sizeScale
			// 0.001: width "300" and height "600,0" give ticSize (0.3, 0.6), x being the width.
			if (parseTile.parameters[columnTileHeight] != string.Empty &&
			    parseTile.parameters[columnTileWidth] != string.Empty)
			{
				string
					height_temp =
						parseTile.parameters[columnTileHeight].
							Replace(".", Tools.floatSeparator).
							Replace(",", Tools.floatSeparator),
					width_temp =
						parseTile.parameters[columnTileWidth].
							Replace(".", Tools.floatSeparator).
							Replace(",", Tools.floatSeparator);

				tileInCollection.ticSize = 
					new Vector2(
						Convert.ToSingle(width_temp)*sizeScale,
						Convert.ToSingle(height_temp)*sizeScale);
			}
			else
			{
				// A missing size falls back to 0.33 by 0.05 for borders and 0.33 by 0.33 for
				// everything else.
				print("Пустой размер у плитки "+tileInCollection.ticName+" коллекции "+collection.collectionName);

				if (tileInCollection.ticType == TicType.Border)
				{
					tileInCollection.ticSize = new Vector2(0.33f, 0.05f);
				}
				else
				{
					tileInCollection.ticSize = new Vector2(0.33f, 0.33f);
				}
			}


			// An unparsable price becomes 0; an empty price is 0 except in the demo version, which
			// assigns a fixed price per type.
			if (parseTile.parameters[columnTilePrice] != string.Empty)
			{
				try
				{
					tileInCollection.ticPrice =
						Convert.ToSingle(parseTile.parameters[columnTilePrice].
							Replace(".", Tools.floatSeparator).
							Replace(",", Tools.floatSeparator));
				}
				catch
				{
					tileInCollection.ticPrice = 0;
				}
			}
			else
				if (links.general.version_demo)
			{
				// Demo prices: 500 for face, floor and other tiles, 1500 for decors, 1200 for
				// borders.
				if (tileInCollection.ticType == TicType.Face)        tileInCollection.ticPrice = 500;
				if (tileInCollection.ticType == TicType.Floor)       tileInCollection.ticPrice = 500;
				if (tileInCollection.ticType == TicType.Decor)       tileInCollection.ticPrice = 1500;
				if (tileInCollection.ticType == TicType.Border)      tileInCollection.ticPrice = 1200;
				if (tileInCollection.ticType == TicType.Other)       tileInCollection.ticPrice = 500;
			}
			else
			{
				tileInCollection.ticPrice = 0;
			}

			// The table's unit is kept only if it equals one of the pcs, sqm or box strings from
			// UnitsManager; otherwise face and floor tiles default to sqm, decors and borders to
			// pcs, anything else to sqm.
			if (parseTile.parameters[columnTileUnits] != string.Empty &&
			    	(
				string.Equals(parseTile.parameters[columnTileUnits], 
				              UnitsManager.GetUnitStringByEnum(Units.pcs)) ||
				string.Equals(parseTile.parameters[columnTileUnits], 
				              UnitsManager.GetUnitStringByEnum(Units.sqm)) ||
				string.Equals(parseTile.parameters[columnTileUnits], 
				              UnitsManager.GetUnitStringByEnum(Units.box))
				)
			    )
			{
				tileInCollection.ticUnits = parseTile.parameters[columnTileUnits];
			}
			else
			if (tileInCollection.ticType == TicType.Face ||
			    tileInCollection.ticType == TicType.Floor)
			{
				tileInCollection.ticUnits =
					UnitsManager.GetUnitStringByEnum(Units.sqm);
			}
			else if (tileInCollection.ticType == TicType.Decor ||
			         tileInCollection.ticType == TicType.Border)
			{
				tileInCollection.ticUnits =
					UnitsManager.GetUnitStringByEnum(Units.pcs);
			}
			else
			{
				tileInCollection.ticUnits =
					UnitsManager.GetUnitStringByEnum(Units.sqm);
			}
			
			// Count in box is rounded to the nearest integer; an empty or unparsable cell gives 0,
			// and area in box below behaves the same way.
			try
			{
				tileInCollection.ticCountInBox =
					Mathf.RoundToInt(
						Convert.ToSingle(
							parseTile.parameters[columnTileCountInBox].
								Replace(".", Tools.floatSeparator).
								Replace(",", Tools.floatSeparator)));
			}
			catch
			{
				tileInCollection.ticCountInBox = 0;
			}

			try
			{
				tileInCollection.ticAreaInBox =
					Convert.ToSingle(
						parseTile.parameters[columnTileAreaInBox].
							Replace(".", Tools.floatSeparator).
							Replace(",", Tools.floatSeparator));
			}
			catch
			{
				tileInCollection.ticAreaInBox = 0;
			}

			// Case-insensitive "True", which is what bool.ToString writes in SaveCollectionToFile.
			tileInCollection.ticIsCreatedByUser =
				String.Equals(parseTile.parameters[columnTileAddedByUser],
				              "True", StringComparison.CurrentCultureIgnoreCase);


			collection.tics.Add(tileInCollection);
		}

		// здесь надо собрать все плитки по типам в отдельные массивы
		List<TileInCollection> listFace = new List<TileInCollection>();
		List<TileInCollection> listFloor = new List<TileInCollection>();
		List<TileInCollection> listBorder = new List<TileInCollection>();
		List<TileInCollection> listDecor = new List<TileInCollection>();
		List<TileInCollection> listOther = new List<TileInCollection>();

		// Moves every tile into a per-type list; i-- after RemoveAt keeps the index on the next
		// tile. A tile whose type matches none of the five stays ahead of the regrouped ones.
		for (int i = 0; i < collection.tics.Count; i++)
		{
			TileInCollection t = collection.tics[i];

			if (t.ticType == TicType.Face)
			{
				listFace.Add(t);
				collection.tics.RemoveAt(i);
				i--;
			}
			else
			if (t.ticType == TicType.Floor)
			{
				listFloor.Add(t);
				collection.tics.RemoveAt(i);
				i--;
			}
			else
			if (t.ticType == TicType.Border)
			{
				listBorder.Add(t);
				collection.tics.RemoveAt(i);
				i--;
			}
			else
			if (t.ticType == TicType.Decor)
			{
				listDecor.Add(t);
				collection.tics.RemoveAt(i);
				i--;
			}
			else
			if (t.ticType == TicType.Other)
			{
				listOther.Add(t);
				collection.tics.RemoveAt(i);
				i--;
			}	
		}
		
		// Each group is expanded by the layouter and appended in the order face, floor, border,
		// decor, other.
		listFace = links.layouter.GetTicsInAllOrientations(listFace);
		collection.tics.AddRange(listFace);
		
		listFloor = links.layouter.GetTicsInAllOrientations(listFloor);
		collection.tics.AddRange(listFloor);
		
		listBorder = links.layouter.GetTicsInAllOrientations(listBorder);
		collection.tics.AddRange(listBorder);
		
		listDecor = links.layouter.GetTicsInAllOrientations(listDecor);
		collection.tics.AddRange(listDecor);
		
		listOther = links.layouter.GetTicsInAllOrientations(listOther);
		collection.tics.AddRange(listOther);


		return collection;
	}

	/// <summary>
	/// Adds a collection to the brand of the same name, creating the brand when it is missing. A
	/// new brand triggers a logo lookup, and the whole list is re-sorted and assigned back through
	/// ref, so the caller's field ends up pointing at a new list. With _needUpdateEditorID, the new
	/// brand, the collection and each tile take consecutive values from lastEditorID, which
	/// ApplyBase uses to match editor and base objects.
	/// </summary>
	private void AddCollectionToList(Collection _collection, ref List<Brand> _brands, bool _needUpdateEditorID)
	{
		Brand brand = GetBrandByName(_collection.brandName, _brands);

		if (brand == null)
		{
			brand = new Brand(_collection.brandName, null, new List<Collection>());

			if (_needUpdateEditorID)
			{
				brand.editorID = links.collectionEditor.lastEditorID;
				links.collectionEditor.lastEditorID++;
			}
			
			_brands.Add(brand);

			// устанавливаем логотип для бренда из файла, если не устанавливали с флеш-сервера
			if (brand.brandLogo == null)
			{
				// Both logo lookups start because LoadUserBrandLogo waits a frame before reading,
				// so brandLogo is still null at the second check; if both files exist, whichever
				// loads last wins.
				string uri = imagesFolderUri + "bl/" + Tools.GetEncryptedString_Inverter(brand.brandName);

				StartCoroutine(LoadUserBrandLogo(uri, brand));
			}
			
			// пытаемся загрузить логотип в пользовательских директориях (старый формат)
			if (brand.brandLogo == null)
			{
				string uri = userImagesFolderUri + brand.brandName + " мз " + brand.brandName + ".jpg";
				
				StartCoroutine(LoadUserBrandLogo(uri, brand));
			}

			// Sorting happens only when a brand is created; adding to an existing brand leaves
			// brand order alone.
			_brands = SortBrands_CyrillicPriority(_brands);
		}

		if (_needUpdateEditorID)
		{
			_collection.editorID = links.collectionEditor.lastEditorID;
			links.collectionEditor.lastEditorID++;
			
			foreach (TileInCollection tile in _collection.tics)
			{
				tile.editorID = links.collectionEditor.lastEditorID;
				links.collectionEditor.lastEditorID++;
			}
		}
		
		// Collections are re-sorted by name after every add.
		brand.collections.Add(_collection);
		brand.collections.Sort(new CollectionsComparerByName());
	}

	/// <summary>
	/// Sorts brands by name, then rotates the list so everything from the first brand whose name
	/// starts with a Cyrillic letter onward comes first, whatever the later names start with.
	/// Example: sorted A1, B1 and two Cyrillic names give the two Cyrillic names followed by A1,
	/// B1; with no Cyrillic name the sorted list comes back unchanged. Every brand name must be
	/// non-empty since its first character is read.
	/// </summary>
	public List<Brand> SortBrands_CyrillicPriority(List<Brand> _brands)
	{
		List<Brand> result = new List<Brand>();


		List<Brand> brandsTemp = new List<Brand>(_brands);
		brandsTemp.Sort(new BrandsComparerByName());

		int
		cyrillicStartIndex = brandsTemp.Count, 
		latinStartIndex = brandsTemp.Count;

		for (int j = 0; j < brandsTemp.Count; j++)
		{
			if (alphabet_rus.IndexOf(brandsTemp[j].brandName[0]) != -1 && j < cyrillicStartIndex)
			{
				cyrillicStartIndex = j;
			} 

			if (alphabet_eng.IndexOf(brandsTemp[j].brandName[0]) != -1 && j < latinStartIndex)
			{
				latinStartIndex = j;
			} 
		}

		result = new List<Brand>();
		// Tail from the first Cyrillic brand, then the head before it; GetRange with a start equal
		// to the count yields an empty range.
		result.AddRange(brandsTemp.GetRange(cyrillicStartIndex, brandsTemp.Count - cyrillicStartIndex));
		result.AddRange(brandsTemp.GetRange(0, cyrillicStartIndex));

		return result;
	}

	/// <summary>
	/// Same rotation for ZipBrand lists, using ZipBrandsComparerByName.
	/// </summary>
	private List<ZipBrand> SortZipBrands_CyrillicPriority(List<ZipBrand> _brands)
	{
		List<ZipBrand> result = new List<ZipBrand>();
		

		List<ZipBrand> brandsTemp = new List<ZipBrand>(_brands);
		brandsTemp.Sort(new ZipBrandsComparerByName());
		
		int
		cyrillicStartIndex = brandsTemp.Count,
		latinStartIndex = brandsTemp.Count;
		
		for (int j = 0; j < brandsTemp.Count; j++)
		{
			if (alphabet_rus.IndexOf(brandsTemp[j].brandName[0]) != -1 && j < cyrillicStartIndex)
			{
				cyrillicStartIndex = j;
			} 
			
			if (alphabet_eng.IndexOf(brandsTemp[j].brandName[0]) != -1 && j < latinStartIndex)
			{
				latinStartIndex = j;
			} 
		}
		
		result = new List<ZipBrand>();
		result.AddRange(brandsTemp.GetRange(cyrillicStartIndex, brandsTemp.Count - cyrillicStartIndex));
		result.AddRange(brandsTemp.GetRange(0, cyrillicStartIndex));
		
		return result;
	}

	/// <summary>
	/// Final step of the local loaders: adds the dummy brand if nothing loaded, fills tile image
	/// paths, sorts brands and their collections, marks parsing finished, loads print texts, export
	/// logo and the update check on desktop and PC, runs the activation check, and opens the first
	/// collection in standard room 9.
	/// </summary>
	private void FinalParsing()
	{
		CreateDummyCollection();

		// An empty base gets the dummy brand so the first-collection lookup below always has
		// something to return.
		if (brands.Count == 0)
		{
			brands.Add(dummyBrand);
		}

		foreach (Brand brand in brands)
		{
			foreach (Collection collection in brand.collections)
			{
				foreach (TileInCollection tic in collection.tics)
				{
					tic.ticImageUri = GetPathTicImage(tic, false);
				}
			}
		}
		
		
		// Collections were already sorted by name in AddCollectionToList; here they are sorted
		// again by brand and name.
		brands = SortBrands_CyrillicPriority(brands);
		
		
		foreach (Brand b in brands)
		{
			b.collections.Sort(new CollectionsComparerByBrandAndName());
		}
		
		
		links.guiManager.CloseWaitWindow();
		finishParsing = true;
		
		links.general.lastTimeUnloadImages = Time.realtimeSinceStartup;
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC)
		{
			CheckAdvertisement();
			CheckExtraRemark();
			CheckLogoForExport();
		}
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC)
		{
			// The update check runs only in the full version with the setting enabled.
			if (links.settingsManager.allowCheckUpdate && links.general.version_full)
			{
				CheckUpdate();
			}
		}

		links.general.CheckLastVersion();
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Terminal)
		{
			StartCoroutine(links.activator.CheckActivation(true));
		}
		
		// FindDemoCollection gives the start position in the flattened collection list; positions
		// past the end fall back to 0.
		links.general.indexFirstCollection = links.general.FindDemoCollection();
		if (GetAllCollectionsForBrands(brands).Count <= links.general.indexFirstCollection)
		{
			links.general.indexFirstCollection = 0;
		}
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.Online||
		    links.guiManager.guiMode == GUIMode.PC||
		    links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Terminal)
		{
			StartCoroutine(
				links.general.ChangeCollectionWrapper_Online(GetAllCollectionsForBrands(brands)[links.general.indexFirstCollection],
		                                      true, true, false));

			links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
			links.general.ChangeStateToMainOnlineWrapper_void();
		}
	}

	#region коллекции для установки

	/// <summary>
	/// Scans zipCollectionsFolderUri for archives named brand_-_collection.zip, groups them into
	/// zipBrands, then marks which are already in the editor copy. Files without "_-_" are skipped,
	/// and the progress text refreshes every 50 files.
	/// </summary>
	public IEnumerator LoadZipsCollections()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт определение готовых к установке коллекций"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();


		zipBrands.Clear();
		
		DirectoryInfo installerZipsFolder = new DirectoryInfo(zipCollectionsFolderUri);
		FileInfo[] zipFiles = installerZipsFolder.GetFiles("*.zip");
		
		for (int i = 0; i < zipFiles.Length; i++)
		{
			if ((i+1)%50 == 0)
			{
				links.guiManager.OpenWaitWindow(Translator.GetString("Идёт определение готовых к установке коллекций")+"\n"+(i+1)+"/"+zipFiles.Length);
				for (int j = 0; j < 2; j++) yield return new WaitForEndOfFrame();
			}

			if (!zipFiles[i].Name.Contains("_-_"))
				continue;

			
			// For "B_-_C.zip", part 0 is the brand B and part 1 the collection C; they are passed
			// to the ZipCollection constructor in the order collection, brand.
			string[] partsFileIname = zipFiles[i].Name.Replace(".zip", string.Empty).Split(new string[]{"_-_"}, StringSplitOptions.RemoveEmptyEntries);
			
			ZipCollection createdCollection = new ZipCollection(partsFileIname[1], partsFileIname[0], zipFiles[i].FullName);
			
			// Collections of one brand are gathered under a single ZipBrand, created on the first
			// archive for that brand.
			ZipBrand foundedBrand = GetZipBrandByName(createdCollection.brandName);
			if (foundedBrand != null)
			{
				foundedBrand.zipCollections.Add(createdCollection);
			}
			else
			{
				ZipBrand brand = new ZipBrand(createdCollection.brandName);
				brand.zipCollections.Add(createdCollection);
				
				zipBrands.Add(brand);
			}
		}
		
		CheckStatusForZipCollections();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Marks each zip brand and collection as installed when the editor copy brandsTemp_01 has a
	/// matching brand and collection. A brand counts as installed only if all its collections do,
	/// and a brand missing from the editor marks all its collections as not installed.
	/// </summary>
	private void CheckStatusForZipCollections()
	{
		foreach (ZipBrand zipBrand in zipBrands)
		{
			zipBrand.isInstalled = true;
			
			Brand brandInBase = GetBrandByName(zipBrand.brandName, brandsTemp_01);
			
			if (brandInBase != null)
			{
				foreach (ZipCollection zipCollection in zipBrand.zipCollections)
				{
					Collection collectionInBase =
						GetCollectionByNameAndBrand(zipCollection.collectionName, zipCollection.brandName, brandInBase.collections);
					
					if (collectionInBase != null)
					{
						zipCollection.isInstalled = true;
					}
					else
					{
						zipCollection.isInstalled = false;
						zipBrand.isInstalled = false;
					}
				}
			}
			else
			{
				zipBrand.isInstalled = false;
				
				foreach (ZipCollection zipCollection in zipBrand.zipCollections)
				{
					zipCollection.isInstalled = false;
				}
			}
		}
	}

	/// <summary>
	/// Installs every collection of a zip brand one after another, optionally fetching the brand's
	/// collection list first. General.onStopInstallZipCollection is checked before each collection;
	/// when it is set, it is cleared, the loop stops and the brand is not marked installed.
	/// </summary>
	public IEnumerator InstallZipBrand(ZipBrand _zipBrand, bool _needDownload, bool _allowChangeCollection)
	{
		yield return null;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт установка коллекций"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		if (_needDownload)
		{
			yield return StartCoroutine(GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
		}

		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		bool insallCanceled = false;
		for (int i = 0;i < _zipBrand.zipCollections.Count;i ++)
		{
			if (General.onStopInstallZipCollection)
			{
				links.guiManager.CloseWaitWindow();
				General.onStopInstallZipCollection = false;
				insallCanceled = true;
				break;
			}

			yield return StartCoroutine(InstallZipCollection(_zipBrand.zipCollections[i], _needDownload, false));
		}
		
		// Collections installed before a cancel stay installed even though the brand flag is left
		// as it was.
		if (!insallCanceled) 
		{
			_zipBrand.isInstalled = true;
		}


		if (_allowChangeCollection)
		{
			Brand targetBrand = GetBrandByName(_zipBrand.brandName, brandsTemp_01);
		
			if (targetBrand != null)
			{
				links.collectionEditor.ChangeBrandForEditCollectionWindow(targetBrand);
			}
		}
		
		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Stores the IEnumerator before starting it, because StopCoroutine in
	/// CancelInstallZipCollection needs that same instance.
	/// </summary>
	public void LaunchInstallZipCollection(ZipCollection _zipCollection, bool _needDownload, bool _allowChangeCollection)
	{
		links.parser.installZipCollection_coroutine =
			links.parser.InstallZipCollection(_zipCollection, _needDownload, _allowChangeCollection);

		StartCoroutine(links.parser.installZipCollection_coroutine);
	}

	/// <summary>
	/// Stops the install coroutine and disposes any download in progress; files already written are
	/// left on disk.
	/// </summary>
	public void CancelInstallZipCollection()
	{
		if (links.parser.installZipCollection_coroutine != null)
		{
			StopCoroutine(links.parser.installZipCollection_coroutine);
			links.parser.installZipCollection_coroutine = null;
		}
		
		if (installZipCollection_www != null)
		{
			installZipCollection_www.Dispose();
			installZipCollection_www = null;
		}
		
		if (installZipCollection_reserve_www != null)
		{
			installZipCollection_reserve_www.Dispose();
			installZipCollection_reserve_www = null;
		}

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Installs one zip archive into the editor copy brandsTemp_01. It reads
	/// "&lt;collection&gt;.txt" (decrypted) and "&lt;collection&gt;_prices.txt" from the archive
	/// root and removes the orientation clones, so only non-clone tiles enter the editor; ApplyBase
	/// adds clones again when saving. If the collection exists and the zip is marked installed,
	/// tiles with existing names are skipped and the old tiles kept; if it exists but is not marked
	/// installed, its tiles are replaced; otherwise a new collection is added. Images go to temp
	/// files named by editorID.
	/// </summary>
	public IEnumerator InstallZipCollection(ZipCollection _zipCollection, bool _needDownload, bool _allowChangeCollection)
	{
		// загружаем зип-коллекцию с нашего сервера по ссылке
		if (_needDownload)
		{
			yield return StartCoroutine(GetAndExtractZipForCollection_fromPrinevelRu(_zipCollection));
		}


		// проставляем входные параметры
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт установка коллекции")+" "+_zipCollection.brandName +" - "+_zipCollection.collectionName, true, WaitReason.InstallZipCollection);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		// A missing archive, for example after a failed download, ends the install quietly with
		// the wait window closed.
		if (!Tools.FileExists(_zipCollection.fileUri))
		{
			links.guiManager.CloseWaitWindow();
			
			yield break;
		}

		// The lookup is in the editor copy, not in brands.
		Brand foundedBrand = GetBrandByName(_zipCollection.brandName,brandsTemp_01);
		Collection foundedCollection = null;
		bool allowReloadImages = false;
		List<TileInCollection> oldTics = new List<TileInCollection>();
		
		if (foundedBrand != null)
		{
			foundedCollection = GetCollectionByNameAndBrand(_zipCollection.collectionName, _zipCollection.brandName, foundedBrand.collections);
		}
		
		// Old tiles are kept only for a zip already marked installed; if that collection is open
		// in the edit window, its images are reloaded at the end.
		if (_zipCollection.isInstalled && foundedCollection != null)
		{
			oldTics = new List<TileInCollection>(foundedCollection.tics);
			
			if (foundedCollection == links.collectionEditor.collectionForEditCollectionWindow)
			{
				allowReloadImages = true;
			}
		}
		
		
		// распаковываем коллекцию в список
		string generalText = string.Empty;
		string pricesText = string.Empty;

		ZipFile zip = null;
		try
		{
			// Entry names are decoded as UTF-8 so Cyrillic collection names compare correctly; an
			// archive that cannot be opened ends the install.
			zip = new ZipFile(_zipCollection.fileUri, Encoding.UTF8);
		}
		catch (Exception e)
		{
			print(e.Message);

			links.guiManager.CloseWaitWindow();
			yield break;
		}

		List<ZipEntry> entries = new List<ZipEntry>(zip.Entries);
		
		// Entry names must equal the collection name exactly, at the archive root; missing entries
		// leave the text empty.
		foreach (ZipEntry e in entries)
		{
			if (e.FileName == _zipCollection.collectionName + ".txt")
			{
				generalText = Tools.GetTextFromZipEntry(e);
			}
			else if 
				(e.FileName == _zipCollection.collectionName + "_prices.txt")
			{
				pricesText = Tools.GetTextFromZipEntry(e);
			}
		}

		// The archive's main table is encrypted like the installed ones, while the price table is
		// plain.
		ParseCollection parseCollection = CreateParseCollection(Tools.GetDecryptedString_AES(generalText,errorText), pricesText);
		Collection collection =  CreateRealCollection(parseCollection);

		// удаляем дубликаты декоров и бордюров
		for (int i = 0; i < collection.tics.Count; i++)
		{
			TileInCollection tic = collection.tics[i];
			
			if (tic.ticIsClonedBorderOrDecor)
			{
				collection.tics.RemoveAt(i);
				i--;
				continue;
			}
		}
		
		// в случае, если это обновление коллекции, то
		// удаляем из новой коллекции все плитки, которые уже существуют
		if (foundedCollection != null)
		{
			// A new tile whose name already exists among the old tiles is dropped; the remaining
			// new tiles get consecutive editorIDs from lastEditorID.
			for (int i = 0; i < collection.tics.Count; i++)
			{
				TileInCollection ticInNewCollection = collection.tics[i];
				
				for (int j = 0; j < oldTics.Count; j++)
				{
					TileInCollection ticInOldCollection = oldTics[j];
					
					if (ticInNewCollection.ticName == ticInOldCollection.ticName)
					{
						collection.tics.RemoveAt(i);
						i--;
						break;
					}
				}
			}
			
			foreach (TileInCollection t in collection.tics)
			{
				t.editorID = links.collectionEditor.lastEditorID;
				links.collectionEditor.lastEditorID++;
			}
		}
		
		
		// Old tiles are appended after the new ones.
		collection.tics.AddRange(oldTics);
		foreach (TileInCollection t in collection.tics)
		{
			// Flags the edit window to refresh its size fields for every tile.
			t.textfieldvalue_editcollection_ticSizeX_needReset = true;
			t.textfieldvalue_editcollection_ticSizeY_needReset = true;
		}
		
		
		if (foundedCollection != null)
		{
			foundedCollection.tics.Clear();
			// The existing collection object is kept, so references to it stay valid; only its
			// tile list is replaced.
			foundedCollection.tics = new List<TileInCollection>(collection.tics);
			
			foreach (TileInCollection t in collection.tics)
			{
				// Every tile of the merged set points at a temp file named by its editorID; only
				// temp files that do not exist yet are written from entries named "t/" plus the
				// inverted tile name.
				t.ticImageUri = GetPathTicImage(t, true);
				t.imageEdited = true;
			}
			
			foreach (ZipEntry e in entries)
			{
				if (e.FileName.StartsWith("t/") && e.FileName != "t/")
				{
					foreach (TileInCollection t in collection.tics)
					{
						if (e.FileName == "t/" + Tools.GetEncryptedString_Inverter(t.ticName))
						{
							if (!Tools.FileExists(t.ticImageUri))
							{
								Tools.WriteAllBytes(GetPathTicImage(t, true), Tools.GetBytesFromZipEntry(e));
							}
						}
					}
				}
			}
		}
		else
		{
			// New collection: ref lets AddCollectionToList replace brandsTemp_01 with its sorted
			// list, and editor IDs are assigned there; every image is then extracted to its temp
			// path.
			AddCollectionToList(collection, ref brandsTemp_01, true);
			
			foreach (TileInCollection t in collection.tics)
			{
				t.ticImageUri = GetPathTicImage(t, true);
				t.imageEdited = true;
			}
			
			foreach (ZipEntry e in entries)
			{
				if (e.FileName.StartsWith("t/") && e.FileName != "t/")
				{
					foreach (TileInCollection t in collection.tics)
					{
						if (e.FileName == "t/" + Tools.GetEncryptedString_Inverter(t.ticName))
						{
							Tools.WriteAllBytes(GetPathTicImage(t, true), Tools.GetBytesFromZipEntry(e));
						}
					}
				}
			}
		}
		

		zip.Dispose();

		_zipCollection.isInstalled = true;
		
		// The zip brand counts as installed only when none of its collections is still
		// uninstalled.
		ZipBrand foundedZipBrand =
			GetZipBrandByName(_zipCollection.brandName);
		
		if (foundedZipBrand != null)
		{
			foundedZipBrand.isInstalled = true;
			
			foreach (ZipCollection zipCollection in foundedZipBrand.zipCollections)
			{
				if (!zipCollection.isInstalled)
				{
					foundedZipBrand.isInstalled = false;
					break;
				}
			}
		}

		// Looked up again because AddCollectionToList may have created the brand and replaced
		// brandsTemp_01 with a new list.
		foundedBrand = GetBrandByName(_zipCollection.brandName,brandsTemp_01);
		foundedCollection = null;
		
		if (foundedBrand != null)
		{
			foundedCollection = GetCollectionByNameAndBrand(_zipCollection.collectionName, _zipCollection.brandName, foundedBrand.collections);
		}

		if (_allowChangeCollection)
		{
			if (foundedCollection != null)
			{
				links.collectionEditor.ChangeCollectionForEditCollectionWindow(foundedCollection);
			}
		}
		else if (allowReloadImages &&
		         foundedCollection != null)
		{
			// Only reached without _allowChangeCollection, when the updated collection was open in
			// the edit window.
			StartCoroutine(LoadTilesImages(foundedCollection, true, true));
		}


		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Installs a bundled demo archive straight to disk: "t/" entries go to the collection's tile
	/// image folder, .txt entries to the brand's tables folder, and the archive is copied into
	/// zipCollectionsFolderUri as brand_-_collection.zip so LoadZipsCollections lists it. Nothing
	/// is added to the in-memory lists; the base load that follows in ProcessStart_Coroutine reads
	/// the files.
	/// </summary>
	public IEnumerator InstallDemoZipCollection(string _brandName, string _collectionName, byte[] _zipBytes)
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт установка демонстрационных коллекций")+" "+ _brandName +" - "+_collectionName);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		
		// распаковываем коллекцию в список
		string collectionImagesFolderUri =
			imagesFolderUri +
				"t" + General.directorySeparator +
					Tools.GetEncryptedString_Inverter(_brandName) + General.directorySeparator +
						Tools.GetEncryptedString_Inverter(_collectionName) + General.directorySeparator;

		// Tables use plain brand names as folder names, while image folders use the inverted
		// names, matching GetPathTicImage.
		string collectionTablesFolderUri =
			tablesFolderUri + General.directorySeparator +
				_brandName + General.directorySeparator;



		MemoryStream ms = new MemoryStream(_zipBytes);

		ZipFile zip = ZipFile.Read(ms);
		List<ZipEntry> entries = new List<ZipEntry>(zip.Entries);
		
		foreach (ZipEntry e in entries)
		{
			// An entry "t/<name>" lands in the collection image folder under <name>, the same
			// place GetPathTicImage points at.
			if (e.FileName.StartsWith("t/"))
			{
				Tools.WriteAllBytes(collectionImagesFolderUri + e.FileName.Replace("t/",string.Empty),
				                    Tools.GetBytesFromZipEntry(e));
				continue;
			}

			if (e.FileName.EndsWith(".txt"))
			{
				Tools.WriteAllBytes(collectionTablesFolderUri + e.FileName,
				                    Tools.GetBytesFromZipEntry(e));
			}
		}
		
		zip.Dispose();
		ms.Close();

		// The copy is written after extraction, from the same bytes.
		Tools.WriteAllBytes(zipCollectionsFolderUri + _brandName + "_-_" + _collectionName + ".zip",
		                    _zipBytes);

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Removes a zip brand from the editor copy: each collection goes through DeleteZipCollection,
	/// then the brand itself is removed. No files are touched here; ApplyBase later deletes them
	/// because the removed collections are missing from the editor copy. Afterwards the edit window
	/// shows the first remaining brand or a newly added one.
	/// </summary>
	public IEnumerator DeleteZipBrand(ZipBrand _zipBrand, bool _needGetList, bool _allowChangeCollection)
	{
		yield return null;
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт удаление коллекций бренда")+" "+ _zipBrand.brandName);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// загрузка списка коллекций
		if (_needGetList)
		{
			yield return StartCoroutine(GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
		}
		
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// удаление файлов
		for (int i = 0; i < _zipBrand.zipCollections.Count; i++)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт удаление коллекции")+" "+_zipBrand.zipCollections[i].brandName+" - "+_zipBrand.zipCollections[i].collectionName);
			// Yields two frames on every tenth collection.
			if (i%10 == 0f)
			{
				for (int j = 0; j < 2; j++) yield return new WaitForEndOfFrame();
			}
			DeleteZipCollection(_zipBrand.zipCollections[i]);
		}
		
		
		// определяем, был ли удалён бренд с фабрикой
		Brand foundedBrand = GetBrandByName(_zipBrand.brandName, brandsTemp_01);
		
		// удаление бренда со списка
		brandsTemp_01.Remove(foundedBrand);
		// The brand is removed even if some of its collections could not be found in the editor
		// copy.
		_zipBrand.isInstalled = false;

		links.guiManager.CloseWaitWindow();
		
		// меняем показываемую коллекцию в окне редактирования коллекций на другую уже после удаления этой коллекции
		if (_allowChangeCollection)
		{
			if (brandsTemp_01.Count > 0)
			{
				links.collectionEditor.ChangeBrandForEditCollectionWindow(brandsTemp_01[0]);
			}
			else
			{
				links.collectionEditor.AddBrand(false, true, true, brandsTemp_01);
			}
		}
	}

	/// <summary>
	/// Marks the zip collection and its zip brand as not installed and removes the collection from
	/// its brand in brandsTemp_01, leaving that brand in place.
	/// </summary>
	public void DeleteZipCollection(ZipCollection _zipCollection)
	{
		string collectionName = _zipCollection.collectionName;
		string brandName = _zipCollection.brandName;

		_zipCollection.isInstalled = false;
		
		ZipBrand foundedBrand = GetZipBrandByName(brandName);
		if (foundedBrand != null)
		{
			foundedBrand.isInstalled = false;
		}
		
		Brand foundedBrandInBase  = GetBrandByName(brandName, brandsTemp_01);
		if (foundedBrandInBase != null)
		{
			Collection foundedCollectionInBase = GetCollectionByNameAndBrand(collectionName, brandName, foundedBrandInBase.collections);
			if (foundedCollectionInBase != null)
			{
				foundedBrandInBase.collections.Remove(foundedCollectionInBase);
			}
		}
	}

	/// <summary>
	/// Installs all zip brands in order, then optionally shows the first brand of the editor copy
	/// in the edit window.
	/// </summary>
	public IEnumerator InstallAllZipCollections(bool _needDownload, bool _allowChangeCollection)
	{
		yield return null;
		
		// установка всех брендов и коллекций
		foreach (ZipBrand brand in zipBrands)
		{
			yield return StartCoroutine(InstallZipBrand(brand, _needDownload, false));
		}
		
		// меняем показываемую коллекцию в окне редактирования коллекций на первую из установленных
		if (_allowChangeCollection)
		{
			if (brandsTemp_01.Count > 0)
			{
				Brand targetBrand = brandsTemp_01[0];
				if (targetBrand != null)
				{
					links.collectionEditor.ChangeBrandForEditCollectionWindow(targetBrand);
				}
			}
		}
	}

	/// <summary>
	/// Deletes all zip brands, then switches the edit window to the first remaining brand or adds a
	/// new brand when none is left.
	/// </summary>
	public IEnumerator DeleteAllZipCollections(bool _needGetList, bool _allowChangeCollectio)
	{
		foreach (ZipBrand brand in zipBrands)
		{
			yield return StartCoroutine(DeleteZipBrand(brand, _needGetList, false));
		}


		if (brandsTemp_01.Count > 0)
		{
			links.collectionEditor.ChangeBrandForEditCollectionWindow(brandsTemp_01[0]);
		}
		else
		{
			links.collectionEditor.AddBrand(false, true, true, brandsTemp_01);
		}
	}
	/// <summary>
	/// First zip brand with exactly this name, or null.
	/// </summary>
	public ZipBrand GetZipBrandByName(string _brandName)
	{
		foreach (ZipBrand brand in zipBrands)
		{
			if (brand.brandName ==  _brandName)
			{
				return brand;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Stops at the first brand with that name even when the collection is not in it, returning
	/// null.
	/// </summary>
	public ZipCollection GetZipCollectionByName(string _brandName, string _collectionName)
	{
		// ищем бренд
		foreach (ZipBrand brand in zipBrands)
		{
			if (brand.brandName == _brandName)
			{
				// ищем коллекцию
				foreach (ZipCollection collection in brand.zipCollections)
				{
					if (collection.collectionName == _collectionName)
					{
						return collection;
					}
				}
				
				break;
			}
		}
		
		return null;
	}
	#endregion

	#region парсинг с сервера prinevel

	/// <summary>
	/// Stores the IEnumerator so the cancel method can stop this very instance.
	/// </summary>
	public void LaunchGetBrandsList_fromPrinevelRu()
	{
		links.parser.getBrandsListFromPrinevelRu_coroutine =
			links.parser.GetBrandsList_fromPrinevelRu();
		
		StartCoroutine(links.parser.getBrandsListFromPrinevelRu_coroutine);
	}

	/// <summary>
	/// Fetches brand names from zipCollectionsScriptUri with reason getListOfBrands, one name per
	/// CRLF-separated line, sorts them with Cyrillic names first under Russian or by name
	/// otherwise, and replaces zipBrands with a copy of the result. Brands from the server start
	/// with no collections; the per-brand list download fills them.
	/// </summary>
	public IEnumerator GetBrandsList_fromPrinevelRu()
	{
		brands_fromPrinevelRU.Clear();
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт поиск брендов на сайте"), true, WaitReason.GetBrandsFromPrinevelRu);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// проверяем, скачали ли мы уже список брендов во время парсинга
		if (brands_fromPrinevelRU.Count == 0)
		{
			WWWForm formList = new WWWForm();  
			formList.AddField("reason", "getListOfBrands");
			
			getBrandsListFromPrinevelRu_www = new WWW(zipCollectionsScriptUri, formList);    
			yield return getBrandsListFromPrinevelRu_www;
			
			if (getBrandsListFromPrinevelRu_www.error == null || 
			    getBrandsListFromPrinevelRu_www.error == string.Empty)
			{
				// Only CRLF separates rows, so a response using bare LF comes back as a single
				// brand name.
				string[] rows = getBrandsListFromPrinevelRu_www.text.Split(new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
				
				foreach (string row in rows)
				{
					ZipBrand zipBrand = new ZipBrand();
					zipBrand.brandName = row.Trim();
					brands_fromPrinevelRU.Add(zipBrand);
				}
			}
			else
			{
				print(getBrandsListFromPrinevelRu_www.error);
			}
		}

		// Sort order depends on the UI language at the time of download.
		if (Translator.language == Language.Ru)
		{
			brands_fromPrinevelRU = SortZipBrands_CyrillicPriority(brands_fromPrinevelRU);
		}
		else
		{
			brands_fromPrinevelRU.Sort(new ZipBrandsComparerByName());
		}
		
		// zipBrands becomes a new list; earlier local zip entries are dropped.
		zipBrands = new List<ZipBrand>(brands_fromPrinevelRU);
		CheckStatusForZipCollections();
		
		links.guiManager.CloseWaitWindow();
	}

	public void CancelGetBrandsList_fromPrinevelRu()
	{
		if (links.parser.getBrandsListFromPrinevelRu_coroutine != null)
		{
			StopCoroutine(links.parser.getBrandsListFromPrinevelRu_coroutine);
			links.parser.getBrandsListFromPrinevelRu_coroutine = null;
		}

		if (getBrandsListFromPrinevelRu_www != null)
		{
			getBrandsListFromPrinevelRu_www.Dispose();
			getBrandsListFromPrinevelRu_www = null;
		}
		
		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Fills a zip brand's collection list from the server only when it is empty; a list that
	/// already has entries is kept. Rows become trimmed collection names, then the list is sorted
	/// and installed status refreshed.
	/// </summary>
	public IEnumerator GetCollectionsListForBrand_fromPrinevelRu(ZipBrand _zipBrand)
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт поиск коллекций на сайте"));
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		// проверяем, скачали ли мы уже список коллекций перед установкой
		if (_zipBrand.zipCollections.Count == 0)
		{
			_zipBrand.zipCollections.Clear();
			
			WWWForm formList = new WWWForm();  
			formList.AddField("reason", "getListOfCollectionsInBrand");
			formList.AddField("brand", _zipBrand.brandName);
			
			WWW www = new WWW(zipCollectionsScriptUri, formList);    
			yield return www;
			
			if (www.error == null || www.error == string.Empty)
			{
				string[] rows = www.text.Split(new string[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
				
				foreach (string row in rows)
				{
					ZipCollection zipCollection = new ZipCollection();
					zipCollection.brandName = _zipBrand.brandName;
					zipCollection.collectionName = row.Trim();
					_zipBrand.zipCollections.Add(zipCollection);
				}
			}
			else
			{
				print(www.error);
			}
		}
		
		_zipBrand.zipCollections.Sort(new ZipCollectionsComparerByBrandAndName());
		CheckStatusForZipCollections();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Downloads one collection's archive to zipCollectionsFolderUri as brand_-_collection.zip. The
	/// direct file download runs unless the alternative setting is on; if it fails, or the setting
	/// is on, a fallback script is asked for the same file. A response with zero bytes writes
	/// nothing, and InstallZipCollection then finds no file and stops.
	/// </summary>
	public IEnumerator GetAndExtractZipForCollection_fromPrinevelRu(ZipCollection _zipCollection)
	{

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка и установка коллекции")+" " + _zipCollection.brandName + " - " + _zipCollection.collectionName, true, WaitReason.InstallZipCollection);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		

		string fileName = _zipCollection.brandName + "_-_" + _zipCollection.collectionName + ".zip";
		
		_zipCollection.fileUri = zipCollectionsFolderUri + fileName;
		_zipCollection.webUri = "http://prinevel.example/tile_base/files/" + fileName;

		bool done = false;
		
		// скачиваем байты zip-архива с сервера
		if (!links.settingsManager.alternativeInstallWebZipCollections)
		if (_zipCollection.webUri != string.Empty)
		{
			installZipCollection_www = new WWW(_zipCollection.webUri);
			yield return installZipCollection_www;

			if (installZipCollection_www.error == null ||
			    installZipCollection_www.error == string.Empty)
			{
				// A direct response with zero bytes still counts as done, so the fallback is
				// skipped.
				if (installZipCollection_www.bytes.Length != 0)
				{
					Tools.WriteAllBytes(_zipCollection.fileUri, 
					                    installZipCollection_www.bytes);
				}
			
				done = true;
			}
			else
			{
				print("wwwZipBytes.error: "+installZipCollection_www.error);
			}
		}

		if (!done || links.settingsManager.alternativeInstallWebZipCollections)
		{
			WWWForm formZipBytesReserve = new WWWForm();
			formZipBytesReserve.AddField("reason", "readBytesFromFile");
			// The fallback request names the file relative to the script's own location.
			formZipBytesReserve.AddField("filename", "../../../tile_base/files/" + fileName);

			installZipCollection_reserve_www = new WWW("http://prinevel.example/uploads/others/Scripts/PrinevelScript_01.php", formZipBytesReserve);
			yield return installZipCollection_reserve_www;
			
			if (installZipCollection_reserve_www.error == null ||
			    installZipCollection_reserve_www.error == string.Empty)
			{
				print(installZipCollection_reserve_www.bytes.Length);
				if (installZipCollection_reserve_www.bytes.Length != 0)
				{					
					Tools.WriteAllBytes(_zipCollection.fileUri, 
					                    installZipCollection_reserve_www.bytes);
				}
			}
			else
			{
				print(installZipCollection_reserve_www.error);
			}
		}

		links.guiManager.CloseWaitWindow();
	}
	#endregion

	/// <summary>
	/// Rebuilds the placeholder brand, collection and two tiles. The brand name is made unique
	/// against brands; tile names are not checked because the list is null. All four non-floor
	/// material slots share one Material instance and the four floor slots share another, so the
	/// naming and texture calls below act on those two shared objects.
	/// </summary>
	public void CreateDummyCollection()
	{
		dummyBrand = 
			new Brand(Translator.GetString("Новый бренд")+" 1",
			          null,
			          new List<Collection>());

		// A taken name is bumped, for instance "... 1" becomes "... 2".
		dummyBrand.brandName = GetUniqueBrandName(dummyBrand, dummyBrand.brandName, brands);
		dummyBrand.isDummyBrand = true;

		dummyCollection = new Collection();
		dummyCollection.collectionIndex = "0";
		dummyCollection.collectionName = GetUniqueCollectionName(dummyCollection, Translator.GetString("Новая коллекция")+" 1", dummyBrand.collections);
		dummyCollection.brandName = dummyBrand.brandName;
		dummyCollection.isDummyCollection = true;


		defaultFaceTic = new TileInCollection();
		defaultFloorTic = new TileInCollection();

		// The tile ID and name are the same string, as for loaded tiles.
		defaultFaceTic.ticID = defaultFaceTic.ticName = GetUniqueTicName(defaultFaceTic, Translator.GetString("Настенная плитка")+" 1", null);
		defaultFloorTic.ticID = defaultFloorTic.ticName = GetUniqueTicName(defaultFloorTic, Translator.GetString("Напольная плитка")+" 1", null);
		defaultFaceTic.ticUnits = defaultFloorTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);

		defaultFaceTic.ticLightness = defaultFloorTic.ticLightness = 0.9f;
		defaultFaceTic.ticIsDummy = defaultFloorTic.ticIsDummy = true;
		defaultFaceTic.ticIsDummyTexture = defaultFloorTic.ticIsDummyTexture = true;
		
		defaultFaceTic.ticArticle = "0";
		defaultFloorTic.ticArticle = "1";
		

		defaultFaceTic.ticBrandName = defaultFloorTic.ticBrandName = dummyBrand.brandName;
		defaultFaceTic.ticCollectionName = defaultFloorTic.ticCollectionName = dummyCollection.collectionName;
		defaultFaceTic.ticCollectionIndex = defaultFloorTic.ticCollectionIndex = dummyCollection.collectionIndex;

		defaultFaceTic.ticType = TicType.Face;
		defaultFloorTic.ticType = TicType.Floor;
		defaultFaceTic.ticType_russianName = GetTicTypeRussianName(defaultFaceTic.ticType);
		defaultFloorTic.ticType_russianName = GetTicTypeRussianName(defaultFloorTic.ticType);

		// Face placeholder 0.25 by 0.4, floor placeholder 0.31 by 0.31.
		defaultFaceTic.ticSize = new Vector2(0.25f, 0.4f);
		defaultFloorTic.ticSize = new Vector2(0.31f, 0.31f);

		defaultFaceTic.ticTexture_horizontal = defaultFaceTic.ticTexture_vertical =
		defaultFloorTic.ticTexture_horizontal = defaultFloorTic.ticTexture_vertical = tileTextureDefault;

		defaultFaceTic.ticMaterial_horizontal = defaultFaceTic.ticMaterial_vertical =
		defaultFloorTic.ticMaterial_horizontal = defaultFloorTic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);

		defaultFaceTic.ticMaterial_horizontal_floor = defaultFaceTic.ticMaterial_vertical_floor =
		defaultFloorTic.ticMaterial_horizontal_floor = defaultFloorTic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);

		// All these assignments hit one material, which ends up named after defaultFaceTic.ticID;
		// the floor material gets that name plus "_floor".
		defaultFaceTic.ticMaterial_horizontal.name = defaultFloorTic.ticMaterial_vertical.name =
		defaultFloorTic.ticMaterial_horizontal.name = defaultFaceTic.ticMaterial_vertical.name = 
		defaultFaceTic.ticMaterial_horizontal.name = defaultFaceTic.ticID;

		defaultFaceTic.ticMaterial_horizontal_floor.name = defaultFloorTic.ticMaterial_vertical_floor.name =
		defaultFloorTic.ticMaterial_horizontal_floor.name = defaultFaceTic.ticMaterial_vertical_floor.name =
		defaultFaceTic.ticMaterial_horizontal_floor.name = defaultFaceTic.ticID + "_floor";

		defaultFaceTic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFaceTic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFaceTic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFaceTic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);

		defaultFloorTic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFloorTic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFloorTic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);
		defaultFloorTic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, tileTextureDefault);

		List<TileInCollection> tics = new List<TileInCollection>();
		tics.Add(defaultFaceTic);
		tics.Add(defaultFloorTic);
		// Expanded to every orientation like a loaded collection.
		tics = links.layouter.GetTicsInAllOrientations(tics);
		
		dummyCollection.tics = new List<TileInCollection>(tics);

		dummyBrand.collections.Add(dummyCollection);
	}

	/// <summary>
	/// Replaces the default texture with a copy that has a translucent border; the previous texture
	/// is not destroyed here.
	/// </summary>
	public void AddAlphaToDefaultTextures()
	{
		tileTextureDefault = AddAlphaStrokeToTexture(tileTextureDefault);
	}

	/// <summary>
	/// Counts tiles in brandsTemp_01 with no counterpart in brands, matching by editorID: every
	/// tile of an editor brand or collection that has no base match, plus tiles of matched
	/// collections whose editorID is missing from the base collection. Orientation clones are
	/// counted as well.
	/// </summary>
	public int CheckCountAddedTiles()
	{
		int countResult = 0;


		// 0) добавленные бренды

		foreach (Brand brandInEditor_temp in brandsTemp_01)
		{
			Brand brandInBase = null;
			bool foundedBrand = false;
			foreach (Brand brandInBase_temp in brands)
			{
				if (brandInEditor_temp.editorID == brandInBase_temp.editorID)
				{
					brandInBase = brandInBase_temp;
					foundedBrand = true;
					break;
				}
			}
			
			// 2.1) бренды, которые не были найдены в основной базе
			if (!foundedBrand)
			{
				foreach (Collection collection in brandInEditor_temp.collections)
				{
					countResult += collection.tics.Count;
				}
				
			}
			// 2.2) бренды, которые были найдены в основной базе
			else
			{
				foreach (Collection collectionInEditor in brandInEditor_temp.collections)
				{
					bool foundedCollection = false;
					foreach (Collection collectionInBase in brandInBase.collections)
					{
						if (collectionInEditor.editorID == collectionInBase.editorID)
						{
							foundedCollection = true;
							break;
						}
					}
					
					if (!foundedCollection)
					{
						countResult += collectionInEditor.tics.Count;
					}
				}
			}
		}


		// 1) добавленные плитки в измененных коллекциях

		foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
		{
			// Tiles of new brands are counted in the first part, while this part counts only tiles
			// of collections whose editorID exists in the base.
			foreach (Collection cincollectionInBasei in GetAllCollectionsForBrands(brands))
			{
				if (collectionInEditor.editorID == cincollectionInBasei.editorID)
				{
					foreach (TileInCollection ticInural in collectionInEditor.tics)
					{
						bool foundedTic = false;
						foreach (TileInCollection tizInCollection in cincollectionInBasei.tics)
						{
							if (ticInural.editorID == tizInCollection.editorID)
							{
								foundedTic = true;
								break;
							}
						}
						
						if (!foundedTic)
						{
							countResult++;
						}
					}
					break;
				}
			}
		}

		return countResult;
	}

	/// <summary>
	/// Saves the editor copy brandsTemp_01 into brands and onto disk, matching brands, collections
	/// and tiles by editorID. After waiting for image loads, it makes tiles portrait and adds
	/// horizontal clones, removes from brands whatever the editor no longer has, adds what is new
	/// within the tile allowance, copies edited fields across, moves files of renamed brands and
	/// collections, rewrites every collection and deletes removed collections' files. Finally it
	/// reselects collections, refreshes palette and budget, relays the room when used tiles
	/// changed, and charges the allowance.
	/// </summary>
	public IEnumerator ApplyBase()
	{
		yield return null;

		bool needResetLayout = false;

		// Activated installs have no limit; otherwise additions stop once countForAdd_allowLeft
		// reaches 0. Example: 100 pending tiles with a current limit of 40 allow 40, and
		// orientation clones never consume any.
		bool noLimit = links.general.activationState_mobile == ActivationState.Activated;
		
		int
			countForAdd_allow = 
			Mathf.Min(links.general.countAdditionTilesForApplyBase, links.general.additionTilesLimit_current),
			countForAdd_allowLeft = countForAdd_allow;

		onApplyCollections = true;

		links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: окончание загрузки изображений коллекции"), 
		                                 false);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
		float timerA = Time.realtimeSinceStartup;

		// Waits for running LoadTilesImages calls to finish, but for at most 30 seconds of real
		// time.
		while (imagesLoadings.Count > 0 &&
		       Time.realtimeSinceStartup - timerA < 30)
		{
			yield return new WaitForEndOfFrame();
		}

		links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: обработка коллекций"), 
		                                 false);
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();


		// The demo version skips the whole merge and only clears temp files and refreshes the
		// selection.
		if (!links.general.version_demo)
		{
			// PC only: an edited tile whose name clashes with another tile in its collection gets
			// a unique name, and its vertical texture is written as PNG to its temp path.
			if (links.guiManager.guiMode == GUIMode.PC)
			{
				// Если в коллеции, которую хотят сохранить, есть новые плитки с такими же именами, как уже имеющиеся плитки,
				// то сохраняем с новыми именами и удаляем старые плитки (они перезапишутся новыми)
				foreach (Collection collection in GetAllCollectionsForBrands(brandsTemp_01))
				{
					foreach (TileInCollection tic in collection.tics)
					{
						string ticNameNew = GetUniqueTicName(tic, tic.ticName, collection.tics);
						
						if (ticNameNew != tic.ticName &&
						    tic.imageEdited)
						{
							tic.ticName = ticNameNew;
							tic.imageEdited = true;
							tic.ticImageUri = GetPathTicImage(tic, true);
							if (tic.ticTexture_vertical)
								Tools.WriteAllBytes(tic.ticImageUri, tic.ticTexture_vertical.EncodeToPNG());
						}
					}
				}
			}
			
			// находим места, где коллекции были созданы или переименованы
			// убираем пустые коллекции
			foreach (Brand brand in brandsTemp_01)
			{
				// Empty collections and then empty brands are removed first, so they are neither
				// saved nor added.
				RemoveEmptyCollections(brand.collections);
			}
			RemoveEmptyBrands(brandsTemp_01);
			
			
			// удаление лишних коллекций и плиток
			List<Collection> collectionsForDelete = new List<Collection>();
			
			// Tiles currently placed in the room; used at the end to decide whether to relay it.
			List<TileInCollection> usedTics = new List<TileInCollection>();
			
			foreach (UsedTic ut in links.layouter.usedTics)
			{
				usedTics.Add(ut.tic);
			}
			
			List<TileInCollection> editedTics = new List<TileInCollection>();
			
			List<Brand> renamedBrands_old = new List<Brand>();
			List<Brand> renamedBrands_target = new List<Brand>();
			
			List<Collection> renamedCollections_old = new List<Collection>();
			List<Collection> renamedCollections_target = new List<Collection>();
			
			
			
			// создаем все плитки в обеих ориентациях
			foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
			{
				// Each non-clone editor tile becomes portrait (e.g. 0.6 by 0.3 becomes 0.3 by 0.6)
				// and is followed by a horizontal clone from CreateCloneForTic with a fresh
				// editorID.
				for (int i = 0; i < collectionInEditor.tics.Count; i++)
				{
					TileInCollection t = collectionInEditor.tics[i];

					if (t.ticIsClonedBorderOrDecor)
					{
						continue;
					}

					t.ticOrientation = LayoutOrientation.Vertical;

					if (t.ticSize.x > t.ticSize.y)
					{
						t.ticSize = new Vector2(t.ticSize.y, t.ticSize.x);
					}

					TileInCollection tw = links.layouter.CreateCloneForTic(t, LayoutOrientation.Horizontal);
					tw.editorID = links.collectionEditor.lastEditorID;
					links.collectionEditor.lastEditorID++;

					collectionInEditor.tics.Insert(i+1, tw);
				}
			}
			
			
			// плитки в редакторе и плитки в базе не сравниваются - поэтому надо менять
			// editorID плиток в редакторе для декоров и бордюров
			// также такая проблема с плитками стен и пола, у которых поменялись размеры
			// такого рода плитки будут добавлены и созданы как новые
			foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
			{
				// Editor clones take the editorID of the base clone with the same ticID, so the
				// matching steps below pair them.
				Collection collectionInBase = null;
				foreach (Collection collectionInBase_temp in GetAllCollectionsForBrands(brands))
				{
					if (collectionInBase_temp.editorID == collectionInEditor.editorID)
					{
						collectionInBase = collectionInBase_temp;
						break;
					}
				}
				
				if (collectionInBase != null)
				{
					foreach (TileInCollection ticInEditor in collectionInEditor.tics)
					{
						if (ticInEditor.ticIsClonedBorderOrDecor)
						{
							foreach (TileInCollection ticInBase in collectionInBase.tics)
							{
								if (ticInEditor.ticID == ticInBase.ticID &&
								    ticInBase.ticIsClonedBorderOrDecor)
								{
									ticInEditor.editorID = ticInBase.editorID;
									break;
								}
							}
						}
					}
				}
			}
			
			// WaitWindow
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			
			// проходимся по списку коллекций в исходной базе
			// - удаляем брендам из исходной базы
			for (int i = 0; i < brands.Count; i++)
			{
				// Base brands with no editor counterpart are removed, and all their collections
				// are queued for file deletion.
				Brand brandInBase = brands[i];
				
				bool foundedBrand = false;
				foreach (Brand brandInEditor in brandsTemp_01)
				{
					if (brandInBase.editorID == brandInEditor.editorID)
					{
						foundedBrand = true;
						break;
					}
				}
				
				if (!foundedBrand)
				{
					// если бренд не был найден, то его надо удалить
					collectionsForDelete.AddRange(brandInBase.collections);
					brands.RemoveAt(i);
					i--;
				}
			}
			
			// - удаляем плитки
			// - удаляем переименованные коллекции
			// - удаляем переименованные бренды
			for (int i = 0; i < brands.Count; i++)
			{
				// Base collections missing from the editor are removed and queued for deletion;
				// their tiles go into editedTics so a relayout follows if any of them is in use.
				for (int j = 0; j < brands[i].collections.Count; j++)
				{
					Collection collectionInBase = brands[i].collections[j];
					
					bool foundedCollection = false;
					foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
					{
						if (collectionInBase.editorID == collectionInEditor.editorID)
						{
							foundedCollection = true;
							break;
						}
					}
					
					if (!foundedCollection)
					{
						print(collectionInBase.collectionName);

						// если не найдена в редакторе, удаляем эту коллекцию
						collectionsForDelete.Add(collectionInBase);
						editedTics.AddRange(brands[i].collections[j].tics);
						brands[i].collections.RemoveAt(j);
						j--;
					}
				}
			}
			
			// Within matched collections, a base tile missing from the editor is removed together
			// with its clone (decors and borders only) and recorded in editedTics; clones
			// themselves are skipped by this scan.
			foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
			{
				foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
				{
					if (collectionInBase.editorID == collectionInEditor.editorID)
					{
						for (int j = 0; j < collectionInBase.tics.Count; j++)
						{
							TileInCollection ticInBase = collectionInBase.tics[j];

							if (ticInBase.ticIsClonedBorderOrDecor)
							{
								continue;
							}

							bool foundedTic = false;
							foreach (TileInCollection ticInEditor in collectionInEditor.tics)
							{
								if (ticInEditor.ticIsClonedBorderOrDecor)
								{
									continue;
								}

								if (ticInBase.editorID == ticInEditor.editorID)
								{
									foundedTic = true;
									break;
								}
							}

							if (!foundedTic)
							{
								TileInCollection tic_cloned = null;
								if (ticInBase.ticType == TicType.Decor ||
								    ticInBase.ticType == TicType.Border)
								{
									foreach (TileInCollection t in collectionInBase.tics)
									{
										if (t.ticIsClonedBorderOrDecor &&
										    t.ticID == ticInBase.ticID)
										{
											tic_cloned = t;
											break;
										}
									}
								}
								
								print("Detele Tic: "+ticInBase.ticName);
								
								editedTics.Add(collectionInBase.tics[j]);
								
								collectionInBase.tics.Remove(ticInBase);
								collectionInBase.tics.Remove(tic_cloned);
								j--;
							}
						}
						break;
					}
				}
			}
			
			// WaitWindow
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			
			
			// проходимся по списку коллекций в редакторе и сравниваем с исходной базой
			// 1) бренд, которого нет в исходной базе
			// 2) плитка, которой нет в исходной базе
			foreach (Brand brandInEditor in brandsTemp_01)
			{
				// Additions: a new brand goes to the front of brands and a new collection to the
				// front of its brand, trimmed to the remaining allowance when limited.
				if (!noLimit && countForAdd_allowLeft <= 0)
				{
					break;
				}
				
				Brand foundBrand = null;
				bool foundedBrand = false;
				foreach (Brand brandInBase in brands)
				{
					if (brandInEditor.editorID == brandInBase.editorID)
					{
						foundBrand = brandInBase;
						foundedBrand = true;
						break;
					}
				}
				
				// 1) бренд, которого нет в исходной базе
				if (!foundedBrand)
				{
					// перебираем плитки в обеих ориентациях и отбрасываем все лишние
					if (!noLimit)
					{
						// For a new brand, collections after the allowance is used up are removed;
						// inside a collection, a tile is skipped once the allowance is 0 unless it
						// is a clone of a same-named non-clone tile. Example with 1 left and tiles
						// A, clone of A, B: A is added (0 left), the clone is kept, B is dropped.
						for (int j = 0; j < brandInEditor.collections.Count; j++)
						{
							if (!noLimit && countForAdd_allowLeft <= 0)
							{
								brandInEditor.collections.RemoveAt(j);
								j--;
								continue;
							}

							List<TileInCollection> tics_temp = new List<TileInCollection>(brandInEditor.collections[j].tics);
							brandInEditor.collections[j].tics.Clear();
							
							foreach (TileInCollection t in tics_temp)
							{
								bool equalsTicClonedFound =
									false;
								
								foreach (TileInCollection t_2 in tics_temp)
								{
									if (t_2.ticName == t.ticName && // если у плитки был дубликат с горизонтальной ориентацией и разными размерами, проверяем кавере
									    !t_2.ticIsClonedBorderOrDecor &&
									    t.ticIsClonedBorderOrDecor)
									{
										equalsTicClonedFound = true;
									}
								}

								if (!noLimit && countForAdd_allowLeft <= 0 && !equalsTicClonedFound)
								{
									continue;
								}
								
								brandInEditor.collections[j].tics.Add(t);
								
								if (!t.ticIsClonedBorderOrDecor) // клоны второй ориентации не считаются добавленными плитками
								{
									countForAdd_allowLeft--;
								}
							}
						}
					}
					
					// Inserted at the front; SortBrands_CyrillicPriority near the end restores
					// brand order.
					brands.Insert(0, brandInEditor);
				}
				// 2) бренд был найден
				else
				{
					// перебираем коллекции
					foreach (Collection collectionInEditor in brandInEditor.collections)
					{
						if (!noLimit && countForAdd_allowLeft <= 0)
						{
							break;
						}
						
						foundedBrand = false;
						foreach (Collection collectionInBase in foundBrand.collections)
						{
							if (collectionInEditor.editorID == collectionInBase.editorID)
							{
								foundedBrand = true;
								break;
							}
						}
						
						// 1) коллекции, которой нет в исходной базе, не было
						if (!foundedBrand)
						{
							// перебираем плитки в обеих ориентациях и отбрасываем все лишние
							if (!noLimit)
							{
								// New collection in an existing brand: the same trimming, except
								// that the first dropped tile ends the loop, so every tile after
								// it, clones included, is dropped.
								List<TileInCollection> tics_temp = new List<TileInCollection>(collectionInEditor.tics);
								collectionInEditor.tics.Clear();
								
								foreach (TileInCollection t in tics_temp)
								{
									bool equalsTicClonedFound =
										false;
									
									foreach (TileInCollection t_2 in tics_temp)
									{
										if (t_2.ticName == t.ticName && // если у плитки был дубликат с горизонтальной ориентацией и разными размерами, проверяем кавере
										    !t_2.ticIsClonedBorderOrDecor &&
										    t.ticIsClonedBorderOrDecor)
										{
											equalsTicClonedFound = true;
										}
									}

									if (!noLimit && countForAdd_allowLeft <= 0 && !equalsTicClonedFound)
									{
										break;
									}
									
									collectionInEditor.tics.Add(t);
									
									if (!t.ticIsClonedBorderOrDecor) // клоны второй ориентации не считаются добавленными плитками
									{
										countForAdd_allowLeft--;
									}
								}
							}
							
							foundBrand.collections.Insert(0, collectionInEditor);
						}
					}
				}
			}
			
			// 2) плитка, которой нет в исходной базе
			foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
			{
				// New tiles in matched collections are inserted at the front of the base
				// collection, each non-clone consuming one unit of allowance.
				if (!noLimit && countForAdd_allowLeft <= 0)
				{
					break;
				}

				foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
				{
					if (!noLimit && countForAdd_allowLeft <= 0)
					{
						break;
					}
					
					if (collectionInEditor.editorID == collectionInBase.editorID)
					{
						foreach (TileInCollection ticInEditor in collectionInEditor.tics)
						{
							if (!noLimit && countForAdd_allowLeft <= 0)
							{
								break;
							}
							
							bool foundedTic =
								false;
							
							foreach (TileInCollection ticInBase in collectionInBase.tics)
							{
								if (ticInEditor.editorID == ticInBase.editorID)
								{
									foundedTic = true;
									break;
								}
							}
							
							if (!foundedTic)
							{
								collectionInBase.tics.Insert(0, ticInEditor);
								
								if (!ticInEditor.ticIsClonedBorderOrDecor) // клоны второй ориентации не считаются добавленными плитками
								{
									countForAdd_allowLeft--;
								}
							}
						}
						
						break;
					}
				}
			}

			// WaitWindow
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			
			
			// переносим все изменения из редактора в базу
			// сохраняем в исходную базу после её проверки на полноту
			// 1) бренд
			foreach (Brand brandInEditor in brandsTemp_01)
			{
				// перебираем всю базу
				foreach (Brand brandInBase in brands)
				{
					// A rename is recorded as copies of the old and new brand before the base
					// brand is overwritten, for MoveRenamedBrandFiles below.
					if (brandInEditor.editorID == brandInBase.editorID)
					{
						if (brandInEditor.brandName != brandInBase.brandName)
						{
							renamedBrands_old.Add(brandInBase.ShallowCopy());
							renamedBrands_target.Add(brandInEditor.ShallowCopy());
						}

						brandInBase.brandName = brandInEditor.brandName;
						brandInBase.brandLogo = brandInEditor.brandLogo;
						break;
					}
				}

			}
			
			// 2) коллекция
			foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
			{
				// перебираем всю базу
				foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
				{
					// Same for collections; brand name, collection name and user-added flag are
					// copied across.
					if (collectionInEditor.editorID == collectionInBase.editorID)
					{
						if (collectionInEditor.collectionName != collectionInBase.collectionName)
						{
							renamedCollections_old.Add(collectionInBase.ShallowCopy());
							renamedCollections_target.Add(collectionInEditor.ShallowCopy());
						}

						collectionInBase.brandName = collectionInEditor.brandName;
						collectionInBase.collectionName = collectionInEditor.collectionName;
						collectionInBase.isAddedByUserCollection = collectionInEditor.isAddedByUserCollection;
						break;
					}
				}
				
			}
			
			// 3) плитка
			foreach (Collection collectionInEditor in GetAllCollectionsForBrands(brandsTemp_01))
			{
				// перебираем всю базу
				foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
				{
					if (collectionInEditor.editorID == collectionInBase.editorID)
					{
						foreach (TileInCollection ticInEditor in collectionInEditor.tics)
						{
							foreach (TileInCollection ticInBase in collectionInBase.tics)
							{
								if (ticInEditor.editorID == ticInBase.editorID)
								{
									// A change of size or type marks the base tile as edited,
									// which triggers a relayout if the tile is in use.
									bool tiktype_edited = false;


									if (ticInEditor.ticSize != ticInBase.ticSize ||
									    ticInEditor.ticType != ticInBase.ticType)
									{
										tiktype_edited = true;
									}

									ticInBase.ticBrandName = ticInEditor.ticBrandName;
									ticInBase.ticCollectionIndex = ticInEditor.ticCollectionIndex;
									ticInBase.ticCollectionName = ticInEditor.ticCollectionName;
									ticInBase.ticImageUri = ticInEditor.ticImageUri;
									ticInBase.ticImageWebUri = ticInEditor.ticImageWebUri;

									ticInBase.ticIsClonedBorderOrDecor = ticInEditor.ticIsClonedBorderOrDecor;
									ticInBase.ticIsCreatedByUser = ticInEditor.ticIsCreatedByUser;
									ticInBase.ticIsDummyTexture = ticInEditor.ticIsDummyTexture;
									ticInBase.ticLightness = ticInEditor.ticLightness;
									ticInBase.ticName = ticInEditor.ticName;

									ticInBase.ticOrientation = ticInEditor.ticOrientation;

									ticInBase.ticPrice = ticInEditor.ticPrice;
									ticInBase.ticSize = ticInEditor.ticSize;
									ticInBase.ticTexture_horizontal = ticInEditor.ticTexture_horizontal;
									ticInBase.ticTexture_vertical = ticInEditor.ticTexture_vertical;

									ticInBase.ticMaterial_horizontal = ticInEditor.ticMaterial_horizontal;
									ticInBase.ticMaterial_vertical = ticInEditor.ticMaterial_vertical;

									ticInBase.ticMaterial_horizontal_floor = ticInEditor.ticMaterial_horizontal_floor;
									ticInBase.ticMaterial_vertical_floor = ticInEditor.ticMaterial_vertical_floor;

									ticInBase.ticType = ticInEditor.ticType;
									ticInBase.ticType_russianName = ticInEditor.ticType_russianName;
									ticInBase.ticUnits = ticInEditor.ticUnits;
									ticInBase.ticAreaInBox = ticInEditor.ticAreaInBox;
									ticInBase.ticCountInBox = ticInEditor.ticCountInBox;
									ticInBase.imageEdited = ticInEditor.imageEdited;

									if (tiktype_edited)
									{
										editedTics.Add(ticInBase);
									}

									break;
								}
							}
						}

						break;
					}
				}
			}
			
			
			
			// проверяем, не изменились ли плитки, которые сейчас используются
			needResetLayout = false;
			
			// Tiles are matched by ticID, so a change to either orientation of a tile in use
			// counts.
			foreach (TileInCollection ticInUse in usedTics)
			{
				foreach (TileInCollection ticInEditedBase in editedTics)
				{
					if (ticInUse.ticID == ticInEditedBase.ticID)
					{
						needResetLayout = true;

						break;
					}
				}
			}
			
			
			// WaitWindow
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			
			
			
			// переименовываем переименованные бренды
			links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: переименование брендов"), 
			                                 false);
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			// Brand folders move before collection files, using the old and new names recorded
			// above.
			for (int i = 0; i < renamedBrands_old.Count; i++)
			{
				MoveRenamedBrandFiles(renamedBrands_old[i].brandName,
				                      renamedBrands_target[i].brandName);
			}
			
			// переименовываем переименованные коллекции
			links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: переименование коллекций"), 
			                                 false);
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			for (int i = 0; i < renamedCollections_old.Count; i++)
			{
				MoveRenamedCollectionFiles(
					renamedCollections_old[i].brandName, renamedCollections_old[i].collectionName, 
					renamedCollections_target[i].brandName, renamedCollections_target[i].collectionName);
			}
			
			
			// сохраняем новые коллекции и обновляем изменившиеся
			List<Collection> collections = GetAllCollectionsForBrands(brands);
			// Every collection in brands is written again, not only changed ones;
			// SaveCollectionToFile also moves edited images out of the temp folder.
			for (int i = 0; i < collections.Count; i++)
			{
				links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: сохранение коллекций") +", "+ (i+1) +" "+ Translator.GetString ("из") +" "+ collections.Count, 
				                                 false);
				for (int j = 0; j < 2; j++) yield return new WaitForEndOfFrame();
				
				SaveCollectionToFile(collections[i], true);
			}
			
			// удаляем коллекции
			links.guiManager.OpenWaitWindow (Translator.GetString ("Идёт сохранение базы: удаление коллекций"), 
			                                 false);
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();
			
			// Files of removed brands and collections are deleted after saving.
			foreach (Collection collectionForDelete in collectionsForDelete)
			{
				DeleteCollectionFiles(collectionForDelete);
			}
			
			
			// Image paths are recomputed from names now that files sit in their final folders.
			foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
			{
				foreach (TileInCollection ticInBase in collectionInBase.tics)
				{
					ticInBase.ticImageUri = GetPathTicImage(ticInBase, false);
				}
			}
			
			yield return new WaitForSeconds(3.0f);
		}


		// Temp files are cleared in every version, demo included, so unsaved temp images do not
		// survive this call.
		ClearTempFolder();
		
		
		// удаляем лишние коллекции из демо и вкз версий
		if (links.general.version_dalrodor)
		{
			// The restricted version keeps only brands on its allowed list.
			for (int i = 0; i < brands.Count; i++)
			{
				if (!allowedBrands_dalrodor.Contains(brands[i].brandName))
				{
					brands.RemoveAt(i);
					i--;
				}
			}
		}
		
		// An empty base gets the dummy brand so a collection can always be selected.
		if (brands.Count == 0)
		{
			brands.Add(dummyBrand);
		}
		
		brands = SortBrands_CyrillicPriority(brands);
		
		
		// меняем выбранные коллекции и брэнды на новые по collectionForEditCollectionWindow
		Collection collectionForSelect = null;
		// Selections are found again by editorID; if the edited collection is gone, the first
		// collection or else the dummy one is used.
		foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
		{
			if (collectionInBase.editorID == links.collectionEditor.collectionForEditCollectionWindow.editorID)
			{
				collectionForSelect = collectionInBase;
				break;
			}
		}
		
		if (collectionForSelect == null)
		{
			if (brands.Count > 0 && brands[0].collections.Count > 0)
			{
				collectionForSelect = brands[0].collections[0];
			}
			else
			{
				collectionForSelect = links.parser.dummyCollection;
			}
		}
		
		links.guiManager.ChangeCollectionForChangeCollectionWindow(collectionForSelect, false);
		
		// меняем выбранные коллекции и брэнды на новые по selectedCollection
		Collection collectionForPalette = null;
		
		foreach (Collection collectionInBase in GetAllCollectionsForBrands(brands))
		{
			if (collectionInBase.editorID == selectedCollection.editorID)
			{
				collectionForPalette = collectionInBase;
				break;
			}
		}
		
		// The palette collection falls back the same way, and losing it also forces a layout
		// reset.
		if (collectionForPalette == null)
		{
			if (brands.Count > 0 && brands[0].collections.Count > 0)
			{
				collectionForPalette = brands[0].collections[0];
			}
			else
			{
				collectionForPalette = links.parser.dummyCollection;
			}

			links.general.SetNeedResetLayout(true, true);
		}
		
		StartCoroutine(
			links.general.ChangeCollectionWrapper_Online(collectionForPalette,
		                                      false, true, false));

		links.general.SetTicCellsPalette_selectedCollection();
		links.general.SetTicCellsPalette_searchedExtraCollections();
		links.layouter.SortTileTypes();
		
		links.budgeter.TurnNeedCalculateBudget(true);
		
		// только если затрагиваются плитки, которые уже были уложены
		if (needResetLayout)
		{
			// Relayout happens only when a tile in use was removed or changed size or type.
			links.layouter.CreateLayoutForRoom_room(LayoutReason.CreateFirstLayout);
		}
		
		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseEditCollectionWindow(false);
		onApplyCollections = false;

		// Charges the limit with countForAdd_allow as computed at the start and clears the pending
		// count.
		if (links.general.allowActivateAndLimiting)
		{
			links.general.ChangeAdditionTilesLimit(-countForAdd_allow, false);
			links.general.countAdditionTilesForApplyBase = 0;
		}
	}

	/// <summary>
	/// Keeps only brands on the whitelist for the current language: the first list for Russian, the
	/// second for English, and none at all for any other language.
	/// </summary>
	private void RemoveUnDemoCollections()
	{
		string[] cols = new string[0];
		if (Translator.language == Language.Ru)
			cols = allowedBrands_01;
		else if (Translator.language == Language.En)
			cols = allowedBrands_02;

		for (int a = 0; a < brands.Count; a++)
		{
			if(Array.IndexOf(cols, brands[a].brandName) == -1)
			{
				brands.RemoveAt(a);
				a--;
			}
		}
		
		RemoveEmptyBrands(brands);
	}

	/// <summary>
	/// Renames a brand in the editor copy unless another brand there already has the target name,
	/// in which case nothing changes; its collections and tiles take the new brand name as well.
	/// </summary>
	public void RenameBrand(Brand _brand, string _targetName)
	{
		foreach (Brand brandForSearch in brandsTemp_01)
		{
			if (brandForSearch != _brand)
			{
				if (brandForSearch.brandName == _targetName)
				{
					return;
				}
			}
		}
		
		
		_brand.brandName = _targetName;

		foreach (Collection c in _brand.collections)
		{
			c.brandName = _targetName;
			foreach (TileInCollection t in c.tics)
			{
				t.ticBrandName = _targetName;
				if (!t.imageEdited) t.ticImageUri = GetPathTicImage(t, false); // новое изображение остаётся во временной папке до сохранения базы
			}
		}
	}

	/// <summary>
	/// Same for a collection, where only collections of the same brand count as a clash; its tiles
	/// take the new collection name.
	/// </summary>
	public void RenameCollection(Collection _collection, string _targetName)
	{
		foreach (Collection collectionForSearch in GetAllCollectionsForBrands(brandsTemp_01))
		{
			if (collectionForSearch != _collection)
			{
				if (collectionForSearch.brandName == _collection.brandName)
				{
					if (collectionForSearch.collectionName == _targetName)
					{
						return;
					}
				}
			}
		}
		
		
		_collection.collectionName = _targetName;
		
		foreach (TileInCollection t in _collection.tics)
		{
			t.ticCollectionName = _targetName;
			if (!t.imageEdited) t.ticImageUri = GetPathTicImage(t, false); // новое изображение остаётся во временной папке до сохранения базы
		}
	}

	public void DeleteBrand(Brand _brand, List<Brand> _brands)
	{
		_brands.Remove(_brand);
	}

	public void DeleteCollection(Collection _collection, List<Collection> _collections)
	{
		_collections.Remove(_collection);
	}

	/// <summary>
	/// Moves a collection to another brand in the editor copy: it is passed through
	/// GetUniqueCollectionName against the target's collections, renamed to the target brand, and
	/// it and its tiles get new editorIDs. With new IDs, ApplyBase treats it as a new collection
	/// and deletes the old one's files. The source brand is removed when left empty.
	/// </summary>
	public void MoveCollection(Collection _collection, Brand _targetBrand)
	{
		// проверка, что не перемещают в то же самое место
		if (_targetBrand.brandName == _collection.brandName) return;

		print(_collection.collectionName+" to "+_targetBrand.brandName);

		// перемещение коллекции
		Brand sourceBrand = GetBrandByName(_collection.brandName, brandsTemp_01);
		// The collection is found again by name in the source brand, so _collection may be another
		// object with the same names.
		Collection collectionForMove =
			GetCollectionByNameAndBrand(_collection.collectionName,
			                            sourceBrand.brandName, sourceBrand.collections);
		sourceBrand.collections.Remove(collectionForMove);
		collectionForMove.collectionName = GetUniqueCollectionName(collectionForMove,
		                                                           collectionForMove.collectionName, _targetBrand.collections);
		collectionForMove.brandName = _targetBrand.brandName;
		
		foreach (TileInCollection tic in collectionForMove.tics)
		{
			tic.ticCollectionName = collectionForMove.collectionName;
			tic.ticBrandName = _targetBrand.brandName;
		}
		
		// Fresh editorIDs break the link to the base collection of the old brand.
		collectionForMove.editorID = links.collectionEditor.lastEditorID;
		links.collectionEditor.lastEditorID++;
		foreach (TileInCollection tic in collectionForMove.tics)
		{
			tic.editorID = links.collectionEditor.lastEditorID;
			links.collectionEditor.lastEditorID++;
		}
		
		foreach (TileInCollection tic in collectionForMove.tics)
		{
			tic.editorID = links.collectionEditor.lastEditorID;
			links.collectionEditor.lastEditorID++;
		}
		
		_targetBrand.collections.Add(collectionForMove);
		
		links.collectionEditor.ChangeCollectionForEditCollectionWindow(collectionForMove);


		// удалять ли исходный бренд, если после перемещения коллекции в нем не остается ни одной коллекции
		if (sourceBrand.collections.Count == 0)
		{
			DeleteBrand(sourceBrand, brandsTemp_01);
		}
	}

	/// <summary>
	/// Removes brands with no collections in place; i-- after RemoveAt keeps the index on the next
	/// brand.
	/// </summary>
	public void RemoveEmptyBrands(List<Brand> _brands)
	{
		for (int i = 0; i < _brands.Count; i++)
		{
			if (_brands[i].collections.Count == 0)
			{
				_brands.RemoveAt(i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Removes collections with no tiles in place, in the same way.
	/// </summary>
	public void RemoveEmptyCollections(List<Collection> _collections)
	{
		for (int i = 0; i < _collections.Count; i++)
		{
			if (_collections[i].tics.Count == 0)
			{
				_collections.RemoveAt(i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Returns a name no other brand in the list has, by incrementing trailing digits or appending
	/// " 1". Examples: "New brand 1" taken gives "New brand 2", "Brand" taken gives "Brand 1",
	/// "B09" taken gives "B10". The scan repeats until a full pass finds no clash; a null list
	/// returns the name unchanged.
	/// </summary>
	public string GetUniqueBrandName(Brand _brand, string _targetName, List<Brand> _brands)
	{
		if (_brands == null)
		{
			return _targetName;
		}
		
		bool allUnique = true;
		
		while (allUnique)
		{
			allUnique = false;
			foreach (Brand brandForSearch in _brands)
			{
				if (brandForSearch != _brand)
				{
					if (brandForSearch.brandName == _targetName)
					{
						allUnique = true;
						
						// Collects the run of digits at the end of the name, right to left.
						string substring_digits = string.Empty;
						for (int i = _targetName.Length - 1; i > -1; i--)
						{
							if (Char.IsDigit(_targetName[i]))
							{
								substring_digits = substring_digits.Insert(0, _targetName[i].ToString());
							}
							else
							{
								break;
							}
						}
						
						// Empty digits make Convert.ToInt32 throw FormatException and too many
						// digits OverflowException; both leave -1, which appends " 1".
						int indexValue = -1;
						try
						{
							indexValue = (Convert.ToInt32(substring_digits));
						}
						catch
						{
						}
						
						if (indexValue > -1)
						{
							indexValue += 1;
							_targetName = _targetName.Remove(_targetName.Length - substring_digits.Length, substring_digits.Length);
							_targetName += indexValue.ToString();
						}
						else
						{
							_targetName += " 1";
						}
					}
				}
			}
		}
		
		return _targetName;
	}
	/// <summary>
	/// Same scheme for collections, counting only those whose brand name equals _collection's brand
	/// name.
	/// </summary>
	public string GetUniqueCollectionName(Collection _collection, string _targetName, List<Collection> _collections)
	{
		if (_collections == null)
		{
			return _targetName;
		}
		
		bool allUnique = true;

		while (allUnique)
		{
			allUnique = false;
			foreach (Collection collectionForSearch in _collections)
			{
				if (collectionForSearch != _collection)
				{
					if (collectionForSearch.brandName == _collection.brandName)
					{
						if (collectionForSearch.collectionName == _targetName)
						{
							allUnique = true;
							
							string substring_digits = string.Empty;
							for (int i = _targetName.Length - 1; i > -1; i --)
							{
								if(Char.IsDigit(_targetName[i]))
								{
									substring_digits = substring_digits.Insert(0, _targetName[i].ToString());
								}
								else
								{
									break;
								}
							}
							
							int indexValue = -1;
							try
							{
								indexValue = (Convert.ToInt32(substring_digits));
							}
							catch
							{
							}

							if (indexValue > -1)
							{
								indexValue += 1;
								_targetName = _targetName.Remove(_targetName.Length - substring_digits.Length, substring_digits.Length);
								_targetName += indexValue.ToString();
							}
							else
							{
								_targetName += " 1";
							}
						}
					}
				}
			}
		}
		
		return _targetName;
	}
	/// <summary>
	/// Same scheme for tiles; clones are never renamed and never count as clashes.
	/// </summary>
	public string GetUniqueTicName(TileInCollection _tic, string _targetName, List<TileInCollection> _tics)
	{
		if (_tics == null || _tic.ticIsClonedBorderOrDecor)
		{
			return _targetName;
		}
		
		bool allUnique = true;
		
		while (allUnique)
		{
			allUnique = false;
			foreach (TileInCollection ticForSearch in _tics)
			{
				if (ticForSearch != _tic)
				{
					if (ticForSearch.ticName == _targetName &&
					    !ticForSearch.ticIsClonedBorderOrDecor)
					{
						allUnique = true;
						
						string substring_digits = string.Empty;
						for (int i = _targetName.Length - 1; i > -1; i--)
						{
							if (Char.IsDigit(_targetName[i]))
							{
								substring_digits = substring_digits.Insert(0, _targetName[i].ToString());
							}
							else
							{
								break;
							}
						}
						
						int indexValue = -1;
						try 
						{
							indexValue = (Convert.ToInt32(substring_digits));
						}
						catch
						{
						}
						
						if (indexValue > -1)
						{
							indexValue += 1;
							_targetName = _targetName.Remove(_targetName.Length - substring_digits.Length, substring_digits.Length);
							_targetName += indexValue.ToString();
						}
						else
						{
							_targetName += " 1";
						}
					}
				}
			}
		}
		
		return _targetName;
	}

	/// <summary>
	/// Writes a collection's two tables and moves its images. The main .txt holds index, brand,
	/// collection, name, height and width times 1000, the Russian type name and, seven empty cells
	/// later, the user-created flag; on mobile a deviceID line comes first, and the text is
	/// encrypted. The _prices.txt holds an isAddedByUserCollection line, then the same four key
	/// columns, price, units, user flag, box count and box area in the columns
	/// CreateParseCollection reads. Clones are skipped. pricesTextData is the text for the main
	/// file and generalTextData the text for the price file.
	/// </summary>
	public void SaveCollectionToFile(Collection _collection, bool _allowUpdateImage)
	{
		if (_collection == null) return;

		// Tables live at tablesFolderUri/brand/collection.txt and collection_prices.txt, using
		// plain names.
		string brandFolderUri = tablesFolderUri + _collection.brandName + "/";
		if (!Tools.DirectoryExists(brandFolderUri))
		{
			Tools.CreateDirectory(brandFolderUri);
		}
		
		string collectionFileUri = brandFolderUri + _collection.collectionName + ".txt";
		string pricesFileUri = brandFolderUri + _collection.collectionName +"_prices.txt";
		
		string
		generalTextData = string.Empty,
		pricesTextData = string.Empty;

		// Only mobile writes the device header, which ties the collection to this device when it
		// is loaded elsewhere.
		if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			pricesTextData += "deviceID: " + SystemInfo.deviceUniqueIdentifier + "\r\n";
		}

		generalTextData += "isAddedByUserCollection: " + _collection.isAddedByUserCollection.ToString() + "\r\n";

		foreach (TileInCollection tic in _collection.tics)
		{
			if (tic.ticIsClonedBorderOrDecor)
			{
				continue;
			}
			
			pricesTextData += tic.ticCollectionIndex + "\t";
			pricesTextData += tic.ticBrandName + "\t";
			pricesTextData += tic.ticCollectionName + "\t";
			pricesTextData += tic.ticName + "\t";
			
			// Sizes in thousandths, height first: ticSize 0.3 by 0.6 is written as "600" then
			// "300".
			pricesTextData += (tic.ticSize.y*1000).ToString("f0") + "\t";
			pricesTextData += (tic.ticSize.x *1000).ToString("f0") + "\t";
			
			// Type names match what CreateRealCollection recognises; the name written for Other
			// reads back as Decor.
			string typeString = string.Empty;
			if (tic.ticType == TicType.Face)       typeString = "Настенная плитка";
			if (tic.ticType == TicType.Decor)      typeString = "Декор";
			if (tic.ticType == TicType.Floor)      typeString = "Напольная плитка";
			if (tic.ticType == TicType.Border)     typeString = "Бордюр";
			if (tic.ticType == TicType.Other)      typeString = "Неизвестно";
			
			pricesTextData += typeString + "\t";

			pricesTextData += "\t";
			pricesTextData += "\t";
			pricesTextData += "\t";
			pricesTextData += "\t";
			pricesTextData += "\t";
			pricesTextData += "\t";
			pricesTextData += "\t"; 
			pricesTextData += tic.ticIsCreatedByUser.ToString() + "\t";
			
			generalTextData += tic.ticCollectionIndex +"\t";
			generalTextData += tic.ticBrandName + "\t";
			generalTextData += tic.ticCollectionName + "\t";
			generalTextData += tic.ticName + "\t";
			
			generalTextData += "\t";
			generalTextData += "\t";
			generalTextData += "\t";
			
			// Example: price 120.5 is written "120.50" with the current culture's decimal mark; a
			// price of 0 leaves the cell empty, which reads back as 0 outside the demo version.
			generalTextData += (tic.ticPrice > 0 ? tic.ticPrice.ToString("f2") : string.Empty) + "\t";
			generalTextData += tic.ticUnits + "\t";

			generalTextData += "\t"; 
			generalTextData += "\t";
			generalTextData += "\t"; 
			generalTextData += "\t";
			generalTextData += "\t";
			generalTextData += tic.ticIsCreatedByUser.ToString() + "\t";
			generalTextData += tic.ticCountInBox.ToString() + "\t";
			generalTextData += tic.ticAreaInBox.ToString() + "\t";
			
			generalTextData += "\r\n";
			pricesTextData += "\n";



			// An edited image, or one not yet at its final path, is decoded and re-encoded as JPG
			// at quality 80 at the path derived from the names; the source is deleted if it
			// differs, and the tile points at the new file.
			if (_allowUpdateImage)
			{
				string
				sourcePath = tic.ticImageUri,
				targetPath =  GetPathTicImage(tic, false);
				
				if (tic.imageEdited || sourcePath != targetPath)
				{
					string directoryUri = Tools.PathGetDirectoryName(targetPath);
					Tools.CreateDirectory(directoryUri);



					// Decoded into a small RGB24 texture that LoadImage resizes; the temporary
					// texture is destroyed right after encoding.
					byte[] textureBytes = Tools.ReadAllBytes(sourcePath);
					if (textureBytes.Length != 0)
					{
						Texture2D tex2D_temp = new Texture2D(8,8, TextureFormat.RGB24, false);
						tex2D_temp.LoadImage(textureBytes);

						JPGEncoder encoder = 
							new JPGEncoder(tex2D_temp, 80);

						Tools.WriteAllBytes(targetPath, encoder.GetBytes());

						Destroy(tex2D_temp);
						tex2D_temp = null;
					}

					if (sourcePath != targetPath)
					{
						Tools.DeleteFile(sourcePath);
					}
					
					tic.ticImageUri = targetPath;
					tic.imageEdited = false;
				}
			}
		}

		// Only the main file's text is encrypted; the price file is written plain.
		pricesTextData = Tools.GetEncryptedString_AES(pricesTextData, errorText);


		Tools.WriteAllText(collectionFileUri, pricesTextData);
		Tools.WriteAllText(pricesFileUri, generalTextData);
	}
	/// <summary>
	/// Deletes a collection's tile images by their current paths, both tables, the preview file and
	/// the render image file, which is the file named after the collection inside its tile folder.
	/// </summary>
	public void DeleteCollectionFiles(Collection _collection)
	{
		print("DeleteCollectionFiles: "+_collection.brandName+" / "+_collection.collectionName);

		string tablesBrandFolderUri = tablesFolderUri + _collection.brandName+General.directorySeparator;
		string
		fileToDeletePath = tablesBrandFolderUri + _collection.collectionName + ".txt",
		fileToDeletePath2 = tablesBrandFolderUri + _collection.collectionName + "_prices.txt",
		folderToDeletePath_previews = imagesFolderUri +"p"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_collection.brandName)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collection.collectionName),
		folderToDeletePath_tiles = imagesFolderUri +"t"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_collection.brandName)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collection.collectionName)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collection.collectionName);
		
		foreach (TileInCollection tic in _collection.tics)
		{
			Tools.DeleteFile(tic.ticImageUri);
		}

		Tools.DeleteFile(fileToDeletePath);
		Tools.DeleteFile(fileToDeletePath2);
		
		Tools.DeleteFile(folderToDeletePath_previews);
		Tools.DeleteFile(folderToDeletePath_tiles);
	}

	/// <summary>
	/// Moves the brand's tile image folder and preview folder (inverted names) and its tables
	/// folder (plain name) to the new brand name.
	/// </summary>
	public void MoveRenamedBrandFiles(string _brandName_old, string _brandName_target)
	{
		print("MoveRenamedBrandFiles: "+_brandName_old);

		string
		ticImagesBrandFolderUri_old = imagesFolderUri + "t" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_old) + General.directorySeparator,
		ticImagesBrandFolderUri_target = imagesFolderUri + "t" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_target) + General.directorySeparator;
		
		print(ticImagesBrandFolderUri_old + " ====== " + ticImagesBrandFolderUri_target);

		Tools.DirectoryMove(ticImagesBrandFolderUri_old, ticImagesBrandFolderUri_target);

		string
		collectionPreviewImagesBrandFolderUri_old = imagesFolderUri + "p" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_old) + General.directorySeparator,
		collectionPreviewImagesBrandFolderUri_target = imagesFolderUri + "p" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_target) + General.directorySeparator;
		
		Tools.DirectoryMove(collectionPreviewImagesBrandFolderUri_old, collectionPreviewImagesBrandFolderUri_target);


		string
		tablesBrandFolderUri_old = tablesFolderUri + _brandName_old+General.directorySeparator,
		tablesBrandFolderUri_target = tablesFolderUri + _brandName_target+General.directorySeparator;

		Tools.DirectoryMove(tablesBrandFolderUri_old, tablesBrandFolderUri_target);
	}

	/// <summary>
	/// Moves one collection's tile image folder, its two tables, its preview file and its render
	/// image from the old brand and collection names to the new ones.
	/// </summary>
	public void MoveRenamedCollectionFiles(string _brandName_old, string _collectionName_old, 
	                                       string _brandName_target, string _collectionName_target)
	{
		print("MoveRenamedCollectionFiles: "+_brandName_old +" / "+_collectionName_old);

		string
		ticImagesCollectionFolderUri_old = imagesFolderUri + "t" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_old) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_old) + General.directorySeparator,
		ticImagesCollectionFolderUri_target = imagesFolderUri + "t" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName_target) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_target) + General.directorySeparator;
		
		print(ticImagesCollectionFolderUri_old + " ====== " + ticImagesCollectionFolderUri_target);

		Tools.DirectoryMove(ticImagesCollectionFolderUri_old, ticImagesCollectionFolderUri_target);


		string tablesBrandFolderUri_old = tablesFolderUri + _brandName_old+General.directorySeparator;
		string
		collectionTableFileUri_old = tablesBrandFolderUri_old + _collectionName_old + ".txt",
		pricesTableFileUri_old = tablesBrandFolderUri_old + _collectionName_old+"_prices.txt";


		string tablesBrandFolderUri_target = tablesFolderUri + _brandName_target+General.directorySeparator;
		string
		collectionTableFileUri_target = tablesBrandFolderUri_target + _collectionName_target + ".txt",
		pricesTableFileUri_target = tablesBrandFolderUri_target + _collectionName_target+"_prices.txt";

		Tools.FileMove(collectionTableFileUri_old, collectionTableFileUri_target);
		Tools.FileMove(pricesTableFileUri_old, pricesTableFileUri_target);


		string
		collectionPreviewImageFileUri_old = imagesFolderUri +"p"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_brandName_old)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_old),
		collectionPreviewImageFileUri_target = imagesFolderUri +"p"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_brandName_target)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_target);
		
		Tools.FileMove(collectionPreviewImageFileUri_old, collectionPreviewImageFileUri_target);




		string
		ticFolderUri_old = imagesFolderUri +"t"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_brandName_old)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_old)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_old),
		ticFolderUri_target = imagesFolderUri +"t"+General.directorySeparator+ Tools.GetEncryptedString_Inverter(_brandName_target)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_target)+General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName_target);

		Tools.FileMove(ticFolderUri_old, ticFolderUri_target);
	}
	
	/// <summary>
	/// Empties and recreates the temp folder; any edited image still waiting there is deleted with
	/// it.
	/// </summary>
	public void ClearTempFolder()
	{
		Tools.DeleteAllFilesInDirectory(tempFolderUri);
		Tools.CreateDirectory(tempFolderUri);
	}
	/// <summary>
	/// Coroutine form used at startup; it does the same work one frame later.
	/// </summary>
	public IEnumerator ClearTempFolder_Coroutine()
	{
		yield return null;

		Tools.DeleteAllFilesInDirectory(tempFolderUri);
		Tools.CreateDirectory(tempFolderUri);
	}
	
	/// <summary>
	/// Render image path: the file named after the inverted collection name inside the collection's
	/// tile folder; empty in online mode.
	/// </summary>
	public string GetPathForCollectionRenderImage(Collection _collection) // uri для изображения коллекции
	{
		string result = string.Empty;
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC||
		    links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Terminal)
			result = imagesFolderUri + "t" + General.directorySeparator +  Tools.GetEncryptedString_Inverter(_collection.brandName) + General.directorySeparator +  Tools.GetEncryptedString_Inverter(_collection.collectionName) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_collection.collectionName);
		
		return result;
	}

	/// <summary>
	/// Preview path: the file named after the inverted collection name inside the brand's preview
	/// folder.
	/// </summary>
	public string GetPathCollectionPreviewImage(Collection _collection) // uri для изображения превью коллекции
	{
		string result = imagesFolderUri + "p" + General.directorySeparator +  Tools.GetEncryptedString_Inverter(_collection.brandName) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_collection.collectionName);

		return result;
	}
	
	/// <summary>
	/// Temp images are named by editorID alone inside tempFolderUri, so their paths survive renames
	/// until the base is saved.
	/// </summary>
	public string GetPathTicImage(TileInCollection _tic, bool _isTempImage = false) // uri для изображения плитки
	{
		string result = string.Empty;
		
		if (_isTempImage)
		{
			result = tempFolderUri + _tic.editorID;
		}
		else
		{
			result = GetPathTicImage(_tic.ticBrandName, _tic.ticCollectionName, _tic.ticName, _tic.ticImageWebUri);
		}
		
		return result;
	}

	/// <summary>
	/// Desktop and mobile modes use the local tree with inverted names. Online uses the fake base's
	/// Images/brand/collection/tile.jpg when active; otherwise a web URI starting with "http" is
	/// used as is, and a relative one is prefixed with the scheme of storeScriptUri in the online
	/// demo ("http:" by default) or with storeDomain otherwise. One version flag forces the as-is
	/// branch and adds "https:" when Application.dataPath contains a particular host.
	/// </summary>
	public string GetPathTicImage(string _brandName, string _collectionName, string _ticName, string _ticImageWebUri) // uri для изображения плитки
	{
		string result = string.Empty;
		
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC ||
		    links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Terminal)
		{
			result = imagesFolderUri + "t" + General.directorySeparator + Tools.GetEncryptedString_Inverter(_brandName) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_collectionName) + General.directorySeparator + Tools.GetEncryptedString_Inverter(_ticName);
		}
		else if (links.guiManager.guiMode == GUIMode.Online)
		{
			if (allowOnlineFakeBase)
			{
				result = onlineFakeBaseDirectoryUri + "Images/" + _brandName + "/" + _collectionName + "/" + _ticName + ".jpg";
			}
			else
			{
				if (_ticImageWebUri.StartsWith("http") || links.settingsManager.isbelletroVersion)
				{
					if (links.settingsManager.isbelletroVersion && 
					    Application.dataPath.Contains("prinevel.example"))
					{
						string prefix = "https:";
						
						result = prefix + _ticImageWebUri;
					}
					else
					{
						result = _ticImageWebUri;
					}
				}
				else
				{
					if (links.settingsManager.isOnlineDemoVersion)
					{
						string prefix = string.Empty;;
						if (links.settingsManager.storeScriptUri.StartsWith("https:"))
						{
							prefix = "https:";
						}
						else if (links.settingsManager.storeScriptUri.StartsWith("http:"))
						{
							prefix = "http:";
						}
						else
						{
							prefix = "http:";
						}
						
						result = prefix + _ticImageWebUri;
					}
					else
					{
						result = links.settingsManager.storeDomain + _ticImageWebUri;
					}
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Loads a collection's preview from its preview file. If that fails or the image is exactly
	/// 225 by 225 pixels, it uses the first decor tile image, else the first face, else the first
	/// floor, passing non-square tiles through Tools.GetVerticalTexture. Errors are swallowed.
	/// </summary>
	public IEnumerator LoadPreviewImage(Collection _collection) // загрузка превью коллекции из памяти
	{
		yield return new WaitForEndOfFrame();

		// пытаемся загрузить изображение превью из папки
		if (_collection.collectionPreviewImage == null)
		{
			// Reset before the attempt; it becomes true only when a tile image is used.
			_collection.collectionPreviewImageIsTileImage = false;
			
			string imageUri = GetPathCollectionPreviewImage(_collection);
			
			try
			{
				if (Tools.FileExists(imageUri))
				{
					byte[] textureBytes = Tools.ReadAllBytes(imageUri);
					if (textureBytes.Length != 0)
					{
						_collection.collectionPreviewImage = new Texture2D(0,0,TextureFormat.RGB24, false);
						_collection.collectionPreviewImage.LoadImage(textureBytes);
					}
				}
			}
			catch{}
		}
		
		// B) если она не была найдена, пытаемся загрузить главное изображение из первой попавшейся плитки коллекции
		if(_collection.collectionPreviewImage == null ||
		   _collection.collectionPreviewImage.width == 225 && _collection.collectionPreviewImage.height == 225)
		{
			// Tile priority for the fallback is decor, then face, then floor; borders are never
			// used.
			TileInCollection ticForPreview = null;
			foreach(TileInCollection tic in _collection.tics)
			{
				if(tic.ticType == TicType.Decor)
				{
					ticForPreview = tic;
					break;
				}
			}

			if(ticForPreview == null)
			{
				foreach(TileInCollection tic in _collection.tics)
				{
					if(tic.ticType == TicType.Face)
					{
						ticForPreview = tic;
						break;
					}
				}
			}
			
			if(ticForPreview == null)
			{
				foreach(TileInCollection tic in _collection.tics)
				{
					if(tic.ticType == TicType.Floor)
					{
						ticForPreview = tic;
						break;
					}
				}
			}
			
			if (ticForPreview != null)
			{
				_collection.collectionPreviewImageIsTileImage = true;

				string imageUri = ticForPreview.ticImageUri;
				
				try
				{
					if (Tools.FileExists(imageUri))
					{
						if (_collection.collectionPreviewImage != null)
						{
							Destroy(_collection.collectionPreviewImage);
							_collection.collectionPreviewImage = null;
						}

						byte[] textureBytes = Tools.ReadAllBytes(imageUri);
						if (textureBytes.Length != 0)
						{
							Texture2D tex2D = new Texture2D(8, 8, TextureFormat.RGB24, false);
							tex2D.LoadImage(textureBytes);
							
							// A square tile image is used as loaded; otherwise
							// GetVerticalTexture's result replaces it.
							if (ticForPreview.ticSize.x == ticForPreview.ticSize.y)
							{
								_collection.collectionPreviewImage = tex2D;
							}
							else
							{
								_collection.collectionPreviewImage = Tools.GetVerticalTexture(tex2D);
								
							}
						}
						
						_collection.collectionPreviewImageLoaded = true;
					}
				}
				catch{}
			}
		}
		
		if (_collection.collectionPreviewImage != null)
		{
			_collection.collectionPreviewImageLoaded = true;
		}
	}

	/// <summary>
	/// Loads render image _index: online from collectionImageUris over WWW, otherwise from the
	/// render or preview file. With a single slot still empty and a preview in memory, it restarts
	/// itself in preview mode; on success it marks the collection loaded and may open the render
	/// window.
	/// </summary>
	public IEnumerator LoadRenderImage(Collection _collection, bool _renderIsPreview, int _index, bool _allowOpenRenderWindow, bool _allowChangeCurrentImage)
	{
		yield return new WaitForEndOfFrame();

		// currentImageUri holds the index of the displayed render, not a path.
		if (_allowChangeCurrentImage)
		{
			_collection.currentImageUri = _index;
		}

		// пытаемся загрузить изображение рендера из папки
		string imageUri = string.Empty;
		if (links.guiManager.guiMode == GUIMode.Online)
			imageUri = _collection.collectionImageUris[_index];
		else
		if (_renderIsPreview)
			imageUri = GetPathCollectionPreviewImage(_collection);
		else
			imageUri = GetPathForCollectionRenderImage(_collection);
		

		// An already loaded slot is not reloaded.
		if (_collection.collectionImages[_index] == null)
		{
			if (links.guiManager.guiMode == GUIMode.Online)
			{
				// экранируем путь к файлу перед загрузкой
				imageUri = Tools.EscapeString(imageUri);
				
				// The escaped URI is downloaded over WWW into a new RGB24 texture that
				// LoadImageIntoTexture resizes.
				WWW wwwImage = new WWW(imageUri);
				yield return wwwImage;
				if (wwwImage.error == null || wwwImage.error == string.Empty)
				{
					_collection.collectionImages[_index] = new Texture2D(0, 0, TextureFormat.RGB24, false);
					wwwImage.LoadImageIntoTexture(_collection.collectionImages[_index]);
				}
			}
			else
			{
				try
				{
					if (Tools.FileExists(imageUri))
					{
						byte[] textureBytes = Tools.ReadAllBytes(imageUri);
						if (textureBytes.Length != 0)
						{
							_collection.collectionImages[_index] = new Texture2D(8, 8, TextureFormat.RGB24, false);
							_collection.collectionImages[_index].LoadImage(textureBytes);
						}
					}
				}
				catch{}
			}
		}
		
		// если рендера нет, пытаемся загрузить превью
		if (_collection.collectionImages.Count == 1 &&
		    _collection.collectionImages[0] == null)
		{
			// Retries with the preview file as render 0 without changing currentImageUri, then
			// ends this call.
			if (_collection.collectionPreviewImage)
			{
				StartCoroutine(LoadRenderImage(_collection, true, 0, _allowOpenRenderWindow, false));
				yield break;
			}
			
			links.guiManager.CloseWaitWindow();
		}
		// рендер или превью найдены успешно
		else
		{
			_collection.collectionImageLoaded = true;
			

			if (_allowOpenRenderWindow)
			{
			
				if(links.guiManager.guiMode == GUIMode.DesktopRoom)
				{
					// Dark grey GUI camera background behind the render window in DesktopRoom.
					links.cameraManager.camera_gui.backgroundColor = new Color32(36,36,36,255);
				}

				StartCoroutine(links.guiManager.OpenCloseRenderWindow(true, _index));
			}
		}
	}

	/// <summary>
	/// Loads images for every tile of a collection one by one, two frames apart, counting progress
	/// over non-clone tiles. Its ID in imagesLoadings lets ApplyBase wait for it. While
	/// General.onStopLoadTilesImages is set, remaining tiles get the default texture; the flag is
	/// cleared at the end. Afterwards unused assets are unloaded and, in the main online state with
	/// a pending reset, the room is laid out again.
	/// </summary>
	public IEnumerator LoadTilesImages(Collection _collection, bool _needSort, bool _needWaitWindow) // загрузка изображений всех плиток в коллекции
	{
		// Collection name plus frame count plus a random number; Remove at the end takes out one
		// matching entry.
		string loadingID = _collection.collectionName+Time.frameCount.ToString() + UnityEngine.Random.Range(0, 90000);
		imagesLoadings.Add(loadingID);

		if (_needWaitWindow)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Коллекция")+" «" + (links.guiManager.allowDisplayBrand ? _collection.brandName + " - " : string.Empty) + _collection.collectionName + "» "+ Translator.GetString("загружается")+ "\n" + Translator.GetString("получение изображений"), false);
		}
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
		
		
		
		// Progress counts only non-clone tiles, while every tile, clones included, is loaded.
		int countTics = 0;
		foreach (TileInCollection t in _collection.tics)
		{
			if (!t.ticIsClonedBorderOrDecor)
			{
				countTics++;
			}
		}
		
		int j = 0;
		foreach (TileInCollection tic in _collection.tics)
		{
			if (!tic.ticIsClonedBorderOrDecor)
			{
				j++;
			}

			if (_needWaitWindow)
			{
				if (General.onStopLoadTilesImages)
				{
					links.guiManager.OpenWaitWindow(Translator.GetString("Завершение загрузки коллекции"));
				}
				else
				{
					links.guiManager.OpenWaitWindow(Translator.GetString("Коллекция") + " «" +
					                                (links.guiManager.allowDisplayBrand ? _collection.brandName + " - " : string.Empty) +
					                                _collection.collectionName + "» " + Translator.GetString("загружается") + "\n" +
					                                Translator.GetString("получение изображений") + "\n" +
					                                j + Translator.GetString(" из ") + countTics, 
					                                true, 
					                                WaitReason.LoadTilesImages);
				}
			}
			
			for (int i = 0; i < 2; i++)
				yield return new WaitForEndOfFrame();
			
			// The stop flag is passed as _forceDummy, so after a stop the remaining tiles skip
			// loading.
			yield return StartCoroutine(LoadTileImage(tic, _collection, true, General.onStopLoadTilesImages, false, false));
		}

		General.onStopLoadTilesImages = false;
		
		if (_needSort)
		{
			links.layouter.SortTileTypes();
		}

		// Unloading unused assets after the batch frees textures destroyed along the way.
		Resources.UnloadUnusedAssets();

		_collection.tilesImagesLoaded = true;

		links.guiManager.CloseWaitWindow();

		// Lays the room out with the new images when a reset is pending, the wall-layout editor is
		// closed and the app is in the main online state.
		if (!links.guiManager.onShowEditWallLayoutWindow &&
			links.general.currentState == SanvizState.MainOnline &&
		    links.general.needResetLayout)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт укладка плитки"), false);
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

			links.layouter.isFirstAutoLayout = true;
			links.layouter.CreateLayoutForRoom_room(LayoutReason.CreateFirstLayout);
		}

		if (links.general.onChangeNewCollection)
		{
			links.general.onChangeNewCollection = false;
		}

		imagesLoadings.Remove(loadingID);
	}
	
	/// <summary>
	/// Toggles a tile between matte and gloss, reloads its image with new materials and puts the
	/// matching material on each placed tile with the same brand, collection, ID and clone flag.
	/// Tiles with Original orientation pick by their wall's layout orientation, the others by the
	/// tile's orientation; floor walls get the floor materials.
	/// </summary>
	public IEnumerator ChangeTicMaterial(TileInCollection _tic)
	{
		// декомбинируем объект в отрисовке
		links.layouter.DecombineTiles();


		// Matte becomes gloss, and any other mode becomes matte.
		if (_tic.tileGlossMode == TileGlossMode.Mat)
		{
			_tic.tileGlossMode = TileGlossMode.Gloss;
		}
		else
		{
			_tic.tileGlossMode = TileGlossMode.Mat;
		}


		// Forced reload and material recreation, so the base material of the new gloss mode is
		// used.
		yield return StartCoroutine(LoadTileImage(_tic, null, true, false, true, true));

		foreach (Tile tile in GetAllTiles())
		{
			if (tile.tic.ticBrandName == _tic.ticBrandName &&
			    tile.tic.ticCollectionName == _tic.ticCollectionName &&
			    tile.tic.ticID == _tic.ticID &&
			    _tic.ticIsClonedBorderOrDecor == tile.tic.ticIsClonedBorderOrDecor)
			{
				Material newMaterial = null;
				if (tile.tic.ticOrientation == LayoutOrientation.Original)
				{
					if (tile.tileWall.layoutOrientation == LayoutOrientation.Horizontal)
					{
						if (tile.tileWall.isFloor)
						{
							newMaterial = _tic.ticMaterial_horizontal_floor;
						}
						else
						{
							newMaterial = _tic.ticMaterial_horizontal;
						}
					}
					else
					{
						if (tile.tileWall.isFloor)
						{
							newMaterial = _tic.ticMaterial_vertical_floor;
						}
						else
						{
							newMaterial = _tic.ticMaterial_vertical;
						}
					}
				}
				else if (_tic.ticOrientation == LayoutOrientation.Horizontal)
				{
					if (tile.tileWall.isFloor)
					{
						newMaterial = _tic.ticMaterial_horizontal_floor;
					}
					else
					{
						newMaterial = _tic.ticMaterial_horizontal;
					}
				}
				else
				{
					if (tile.tileWall.isFloor)
					{
						newMaterial = _tic.ticMaterial_vertical_floor;
					}
					else
					{
						newMaterial = _tic.ticMaterial_vertical;
					}
				}
				
				tile.SetSharedMaterial(newMaterial);
			}
		}
	}
	
	/// <summary>
	/// Tiles of all walls returned for GetWallsMode.AllPlusMini.
	/// </summary>
	public List<Tile> GetAllTiles()
	{
		List<Tile> result = new List<Tile>();
		
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			result.AddRange(wall.tiles);
		}
		
		return result;
	}

	/// <summary>
	/// Loads a tile's textures and builds its materials. It returns at once for dummies outside
	/// mobile, and for a tile that already has a non-default texture unless _forceLoadImage, which
	/// first destroys the old textures. Otherwise it loads the diffuse image (or uses the default
	/// when _forceDummy), derives horizontal and vertical textures, records lightness for face and
	/// floor tiles, loads normal maps according to the graphics setting, and creates materials when
	/// missing or forced.
	/// </summary>
	public IEnumerator LoadTileImage(TileInCollection _tic, Collection _collection, bool _needUnloadAssets, bool _forceDummy, bool _forceLoadImage, bool _forceCreateMaterial) // загрузка изображения плитки
	{
		
		yield return new WaitForEndOfFrame();

		// The collection no longer counts as fully unloaded once any of its tiles is loaded.
		if (_collection != null) _collection.allTilesImagesUnloaded = false;
		
		// Dummy tiles keep their default materials except on mobile.
		if (_tic.ticIsDummy &&
		    links.guiManager.guiMode != GUIMode.Mobile)
		{
			yield break;
		}

		// A forced reload destroys the current textures, except the shared default texture, and
		// both normal maps.
		if (_forceLoadImage)
		{
			if (_tic.ticTexture_horizontal != null &&
			    _tic.ticTexture_horizontal != tileTextureDefault)
			{
				Destroy(_tic.ticTexture_horizontal);
				_tic.ticTexture_horizontal = null;
			}
			
			if (_tic.ticTexture_vertical != null &&
			    _tic.ticTexture_vertical != tileTextureDefault)
			{
				Destroy(_tic.ticTexture_vertical);
				_tic.ticTexture_vertical = null;
			}
			
			if (_tic.ticNormalMap_horizontal != null)
			{
				Destroy(_tic.ticNormalMap_horizontal);
				_tic.ticNormalMap_horizontal = null;
			}
			
			if (_tic.ticNormalMap_vertical != null)
			{
				Destroy(_tic.ticNormalMap_vertical);
				_tic.ticNormalMap_vertical = null;
			}
		}
			else if (_tic.ticTexture_horizontal != null &&
			         _tic.ticTexture_horizontal != tileTextureDefault ||
			         _tic.ticTexture_vertical != null &&
			         _tic.ticTexture_vertical != tileTextureDefault)
		{
			yield break;
		}
		
		// A forced dummy skips loading and uses the default texture, as after the user stops a
		// collection load.
		if (_forceDummy)
		{			
			
			_tic.ticTexture_horizontal = tileTextureDefault;
			_tic.ticTexture_vertical = tileTextureDefault;
			
			_tic.ticNormalMap_horizontal = null;
			_tic.ticNormalMap_vertical = null;
			
			_tic.ticIsDummyTexture = true;
		}
		else
		{				
			Texture2D tex2D = null;
			
			// загружаем изображение из файла или веб-сервера
			string imageUri_diffuse = _tic.ticImageUri;
			
			// The loaders put their result in tex2D_01, which is read right after and cleared, so
			// no other load may run in between.
			if (links.guiManager.guiMode == GUIMode.Online)
			{
				yield return StartCoroutine(LoadImage_online(imageUri_diffuse, _tic,
				                                      TextureFormat.RGBA32));
			}
			else
			{
				LoadImage_offline(imageUri_diffuse, _tic, false, TextureFormat.RGBA32);
			}
			
			
			// With the alpha border setting, the stroked copy replaces the loaded texture, which
			// is destroyed.
			if (links.graphicsSettingsManager.alphaBorderForTiles)
			{
				tex2D = AddAlphaStrokeToTexture(tex2D_01);
				Destroy(tex2D_01);
			}
			else
			{
				tex2D = tex2D_01;
			}
			tex2D_01 = null;


			// записываем текстуру в разных форматах
			if (tex2D != null)
			{
				// An image wider than tall starts horizontal; square and tall images start
				// vertical.
				if (tex2D.width > tex2D.height)
				{
					_tic.ticImageStartOrientation = LayoutOrientation.Horizontal;
				}
				else
				{
					_tic.ticImageStartOrientation = LayoutOrientation.Vertical;
				}

				// Both orientations are derived from one image by Tools helpers, then the source
				// texture is destroyed.
				_tic.ticTexture_horizontal = Tools.GetHorizontalTexture(tex2D);
				_tic.ticTexture_vertical = Tools.GetVerticalTexture(tex2D);

				_tic.ticTexture_horizontal.name = _tic.ticName + "_horizontal";
				_tic.ticTexture_vertical.name = _tic.ticName + "_vertical";
				_tic.ticIsDummyTexture = false;
				
				// запись яркости плитки
				if (_tic.ticType == TicType.Face ||
				    _tic.ticType == TicType.Floor)
				{
					// Lightness is measured only for face and floor tiles.
					if (tex2D != null)
					{
						_tic.ticLightness = Tools.GetLightnessFloat(tex2D);
					}
				}

				Destroy(tex2D);
				tex2D = null;
			}
			else
			{
				// No image: the tile gets the default texture and a vertical start orientation.
				_tic.ticImageStartOrientation = LayoutOrientation.Vertical;

				_tic.ticTexture_horizontal = tileTextureDefault;
				_tic.ticTexture_vertical = tileTextureDefault;
				
				_tic.ticIsDummyTexture = true;
			}
			
			
			// загружаем изображение из файла или веб-сервера
			_tic.ticNormalMap_horizontal = null;
			_tic.ticNormalMap_vertical = null;
			
			
			if (links.graphicsSettingsManager.normalsLoadingMode == NormalMapsLoadingMode.WWW)
			{
				tex2D = null;

				string imageUri_normal = string.Empty;
				
				// Normal map path: "a.jpg" becomes "a_normalMap.png"; a path not ending in .jpg
				// gets "_normalMap" appended.
				if (imageUri_diffuse.EndsWith(".jpg"))
				{
					imageUri_normal = imageUri_diffuse.Replace(".jpg","_normalMap.png");
				}
				else
				{
					imageUri_normal = imageUri_diffuse+"_normalMap";
				}
				
				if (links.guiManager.guiMode == GUIMode.Online)
				{
					yield return StartCoroutine(LoadImage_online(imageUri_normal, _tic,
					                                      TextureFormat.ARGB32));
				}
				else
				{
					LoadImage_offline(imageUri_normal, _tic, false, TextureFormat.ARGB32);
				}
				
				// The normal map also arrives through tex2D_01 and is cleared right after.
				tex2D = tex2D_01;
				tex2D_01 = null;


				// записываем текстуру в разных форматах
				if (tex2D != null)
				{					
					_tic.ticNormalMap_horizontal = Tools.GetHorizontalTexture(tex2D);
					_tic.ticNormalMap_vertical = Tools.GetVerticalTexture(tex2D);
					
					Destroy(tex2D);
					tex2D = null;
				}
			}
			else if (links.graphicsSettingsManager.normalsLoadingMode == NormalMapsLoadingMode.Resources)
			{
				tex2D = null;

				// Resources mode expects prebuilt maps at
				// NormalMaps/brand/collection/name_normalMap_horizontal and _vertical.
				_tic.ticNormalMap_horizontal = (Resources.Load("NormalMaps/"+_tic.ticBrandName + "/" + _tic.ticCollectionName + "/"+_tic.ticName+"_normalMap_horizontal", typeof(Texture2D)) as Texture2D);
				_tic.ticNormalMap_vertical = (Resources.Load("NormalMaps/"+_tic.ticBrandName + "/" + _tic.ticCollectionName + "/"+_tic.ticName+"_normalMap_vertical", typeof(Texture2D)) as Texture2D);
			}
		}
		
		// создаём материал для плитки, если его нет или принудительно
		if (_tic.ticMaterial_horizontal == null ||
		    _forceCreateMaterial)
		{
			// Matte or gloss base material according to tileGlossMode; materials are named by
			// ticID, with "_floor" for the floor variant.
			if (_tic.tileGlossMode == TileGlossMode.Mat)
			{
				_tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_mat);
				_tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_mat_floor);
			}
			else
			{
				_tic.ticMaterial_horizontal = new Material(links.layouter.tileMaterial_gloss);
				_tic.ticMaterial_horizontal_floor = new Material(links.layouter.tileMaterial_gloss_floor);
			}
			_tic.ticMaterial_horizontal.name = _tic.ticID;
			_tic.ticMaterial_horizontal_floor.name = _tic.ticID + "_floor";
		}
		
		if (_tic.ticMaterial_vertical == null ||
		    _forceCreateMaterial)
		{
			if (_tic.tileGlossMode == TileGlossMode.Mat)
			{
				_tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_mat);
				_tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_mat_floor);
			}
			else
			{
				_tic.ticMaterial_vertical = new Material(links.layouter.tileMaterial_gloss);
				_tic.ticMaterial_vertical_floor = new Material(links.layouter.tileMaterial_gloss_floor);
			}

			_tic.ticMaterial_vertical.name = _tic.ticID;
			_tic.ticMaterial_vertical_floor.name = _tic.ticID + "_floor";
		}
		
		// присваиваем текстуры материалу
		_tic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		// Vertical materials take the vertical texture, horizontal ones the horizontal texture,
		// for walls and floors alike.
		_tic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);
		_tic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_horizontal);
		_tic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_mainTexture_name, _tic.ticTexture_vertical);

		// Normal maps are applied only when enabled and the horizontal map exists; the vertical
		// map is set in the same step.
		if (links.graphicsSettingsManager.normalsLoadingMode != NormalMapsLoadingMode.None &&
		    _tic.ticNormalMap_horizontal != null)
		{
			_tic.ticMaterial_horizontal.SetTexture(Layouter.tileMaterial_normalMap_name, _tic.ticNormalMap_horizontal);
			_tic.ticMaterial_vertical.SetTexture(Layouter.tileMaterial_normalMap_name, _tic.ticNormalMap_vertical);
			
			_tic.ticMaterial_horizontal_floor.SetTexture(Layouter.tileMaterial_normalMap_name, _tic.ticNormalMap_horizontal);
			_tic.ticMaterial_vertical_floor.SetTexture(Layouter.tileMaterial_normalMap_name, _tic.ticNormalMap_vertical);
		}
		
		// When set, Resources.UnloadUnusedAssets runs after this tile; LoadTilesImages passes true
		// and also unloads once at the end.
		if (_needUnloadAssets)
		{
			Resources.UnloadUnusedAssets();
		}

	}
	
	/// <summary>
	/// Downloads an image into tex2D_01 and resizes it with Tools.ResizeImage_02 to 100 by 100 on
	/// WebGL or 500 by 500 elsewhere. On WebGL an image whose width plus height exceeds 1800, e.g.
	/// 1200 by 800, is discarded, and the tile falls back to the default texture. On error tex2D_01
	/// stays null.
	/// </summary>
	private  IEnumerator LoadImage_online(string _imageUri, TileInCollection _tic, TextureFormat _format)
	{
		_imageUri = Tools.EscapeString(_imageUri);
		
		WWW wwwImage =
			new WWW(_imageUri);
		
		yield return wwwImage;
		if (wwwImage.error == null || wwwImage.error == string.Empty)
		{
			bool cutSize = false;
			if(cutSize)
			if (links.general.isWebGL)
			{
				yield break;
			}
			
			// Created at size 0; LoadImageIntoTexture sets the real size.
			tex2D_01 = new Texture2D(0, 0, _format, false);
			wwwImage.LoadImageIntoTexture(tex2D_01);
			
			if (tex2D_01.width + tex2D_01.height > 1800)
			{
				cutSize = true;
			}
			
			if(cutSize)
			if (links.general.isWebGL)
			{
				Destroy(tex2D_01);
				tex2D_01 = null;
				yield break;
			}
			
			if (links.general.isWebGL)
				Tools.ResizeImage_02(tex2D_01, 100, 100);
			else
				Tools.ResizeImage_02(tex2D_01, 500, 500);
		}
		else
		{
			print("LoadTileImage. WWW Error: "+wwwImage.error+"\r\noriginal imageUri: "+_tic.ticImageUri + "\r\nescaped imageUri: " + _imageUri);
		}
	}

	/// <summary>
	/// Reads a local image into tex2D_01, trying the path with « and » replaced by '_' when the
	/// given file is missing. Read errors are swallowed. With _allowResize, an image over 400
	/// pixels on a side is resized and written back over its file as JPG quality 80.
	/// </summary>
	private  void LoadImage_offline(string _imageUri, TileInCollection _tic, bool _allowResize, TextureFormat _format)
	{
		string imageFileUriCorrect =
			_imageUri.Replace("«","_").Replace("»","_");
		
		if (!Tools.FileExists(_imageUri))
		{
			if (Tools.FileExists(imageFileUriCorrect))
			{
				_imageUri = imageFileUriCorrect;
			}
		}
		
		try
		{
			if (Tools.FileExists(_imageUri))
			{
				byte[] textureBytes = Tools.ReadAllBytes(_imageUri);
				if (textureBytes.Length != 0)
				{
					tex2D_01 = new Texture2D(8, 8, _format, false);
					tex2D_01.LoadImage(textureBytes);
				}
			}
		}
		catch
		{
		}
		
		if (tex2D_01 != null && _allowResize)
		{
			if (tex2D_01.width > 400 || tex2D_01.height > 400)
			{
				Tools.ResizeImage_02(tex2D_01, 400, 400);
				
				
				JPGEncoder encoder = 
					new JPGEncoder(tex2D_01, 80);
				Tools.WriteAllBytes(_imageUri, encoder.GetBytes());
			}
		}
	}

	/// <summary>
	/// Returns a new RGBA32 copy whose outer ring of pixels has alpha 0.1. The ring is 4 pixels
	/// wide when width plus height exceeds 600, 3 above 400, 2 above 200, else 1; a 256 by 256
	/// texture sums to 512 and gets 3. The source must be readable for GetPixel and is not
	/// destroyed here.
	/// </summary>
	public Texture2D AddAlphaStrokeToTexture(Texture2D _tex2D)
	{
		if (_tex2D == null) return _tex2D;
		
		int alphaBorderSize = 0;
		float sumSideSizes = _tex2D.width+_tex2D.height;
		
		if (sumSideSizes > 600)
		{
			alphaBorderSize = 4;
		}
		else if (sumSideSizes > 400)
		{
			alphaBorderSize = 3;
		}
		else if (sumSideSizes > 200)
		{
			alphaBorderSize = 2;
		}
		else
		{
			alphaBorderSize = 1;
		}
		
		
		Texture2D result = new Texture2D(_tex2D.width, _tex2D.height, TextureFormat.RGBA32, false);
		
		for (int i = 0; i < result.width; i++)
		{
			for (int j = 0; j < result.height; j++)
			{
				Color sourcePixel = _tex2D.GetPixel(i, j);
				
				// Pixel (i, j) is in the ring when it lies within alphaBorderSize of any edge;
				// colour is kept and only alpha changes.
				if (i < alphaBorderSize ||
				    j < alphaBorderSize ||
				    i > result.width - alphaBorderSize - 1 ||
				    j > result.height - alphaBorderSize - 1)
				{
					sourcePixel.a = 0.1f;
				}
				
				result.SetPixel(i, j, sourcePixel);
			}
		}
		
		// One Apply after all SetPixel calls uploads the result.
		result.Apply();
		
		return result;
	}

	/// <summary>
	/// Loads a brand logo from a local file one frame later; a missing file or a read error leaves
	/// the logo unchanged.
	/// </summary>
	private IEnumerator LoadUserBrandLogo(string _imageUri, Brand _brand)
	{
		yield return new WaitForEndOfFrame();

		if (Tools.FileExists(_imageUri))
		{
			try
			{
				byte[] textureBytes = Tools.ReadAllBytes(_imageUri);
				if (textureBytes.Length != 0)
				{
					Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
					texture.LoadImage(textureBytes);
					_brand.brandLogo = texture;
				}
			}
			catch{}
		}
	}

	/// <summary>
	/// Destroys the preview texture, marks it not loaded and optionally unloads unused assets.
	/// </summary>
	public void UnloadPreviewImage(Collection _collection, bool _needUnload)
	{
		if (_collection == null) return;
		
		if (_collection.collectionPreviewImage)
		{
			Destroy(_collection.collectionPreviewImage);
			_collection.collectionPreviewImage = null;
		}
		
		_collection.collectionPreviewImageLoaded = false;

		if (_needUnload)
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Destroys every render texture; destroyed Unity objects compare equal to null, so
	/// LoadRenderImage treats those slots as empty. The list itself is emptied only online with
	/// _needClear.
	/// </summary>
	public void UnloadRenderImage(Collection _collection, bool _needUnload, bool _needClear)
	{
		if (_collection == null) return;
		
		foreach (Texture2D img in _collection.collectionImages)
		{
			if (img != null) Destroy(img);
		}

		if (links.guiManager.guiMode == GUIMode.Online &&
		    _needClear)
		{
			_collection.collectionImages.Clear();
		}

		_collection.collectionImageLoaded = false;

		if (_needUnload)
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Frees the textures of a collection's tiles. Without _force, a tile is kept when it, or its
	/// horizontal or vertical counterpart, is placed in the room or shown in the full or pinned
	/// palette; placed tiles also match by name, collection and brand. Tiles that are dummies or
	/// have dummy textures are skipped. allTilesImagesUnloaded ends true only if every tile was
	/// freed.
	/// </summary>
	public void UnloadTilesImages(Collection _collection, bool _needUnloadResources, bool _force)
	{
		if (_collection == null) return;

		int countTotal = 0;

		for (int i = 0; i < _collection.tics.Count; i++)
		{
			TileInCollection ticInBase = _collection.tics[i];
			
			// Skipped tiles are not counted, so a collection with any dummy tile never counts as
			// fully unloaded.
			if (ticInBase.ticIsDummy || ticInBase.ticIsDummyTexture)
			{
				continue;
			}

			// allowUnload set to true means the tile is in use and is kept.
			bool allowUnload = false;

			if (!_force)
			{
				// 0) проверка использования плитки в помещении
				foreach (UsedTic ut in links.layouter.usedTics)
				{
					// GetHorizontalVerticalTic creates a clone when none is found in brands, so
					// these checks can allocate.
					if (ut.tic == ticInBase ||
					    ut.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Horizontal, ticInBase.ticType) ||
					    ut.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Vertical, ticInBase.ticType))
					{
						allowUnload = true;
						break;
					}
				}


				// 0.1) проверка использования плитки в помещении - через список usedTic
				foreach (UsedTic ut in links.layouter.usedTics)
				{
					// The name match catches copies of the same tile that are different objects.
					if ((ut.tic.ticName == ticInBase.ticName) && (ut.tic.ticCollectionName == ticInBase.ticCollectionName) && (ut.tic.ticBrandName == ticInBase.ticBrandName))
					{
						allowUnload = true;
						break;
					}
				}

				if (allowUnload)
				{
					continue;
				}




				// 1) проверка плитки в списке плиток в обычном режиме
				foreach (TicCell tc in links.guiManager.ticCellsPalette_all)
				{
					if (tc.tic == ticInBase ||
					    tc.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Horizontal, ticInBase.ticType) ||
					    tc.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Vertical, ticInBase.ticType))
					{
						allowUnload = true;
						break;
					}
				}
				
				if (allowUnload)
				{
					continue;
				}


				// 2) проверка плитки в списка плиток в закреплённом режиме
				foreach (TicCell tc in links.guiManager.ticCellsPalette_pinned)
				{
					if (tc.tic == ticInBase ||
					    tc.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Horizontal, ticInBase.ticType) ||
					    tc.tic == GetHorizontalVerticalTic(ticInBase, LayoutOrientation.Vertical, ticInBase.ticType))
					{
						allowUnload = true;
						break;
					}
				}
				
				if (allowUnload)
				{
					continue;
				}
			}
			
			
			// 3) выгрузка
			if (ticInBase.ticTexture_horizontal)
			{
				// The shared default texture is never destroyed; the field is cleared either way.
				try
				{
					if (_collection.tics[i].ticTexture_horizontal != tileTextureDefault)
					{
						Destroy(_collection.tics[i].ticTexture_horizontal);
					}
				}
				catch{}
				ticInBase.ticTexture_horizontal = null;
			}
			
			if (ticInBase.ticTexture_vertical)
			{
				try
				{
					if (_collection.tics[i].ticTexture_horizontal != tileTextureDefault)
					{
						Destroy(_collection.tics[i].ticTexture_vertical);
					}
				}
				catch{}
				
				ticInBase.ticTexture_vertical = null;
			}
			
			if (ticInBase.ticNormalMap_horizontal)
			{
				try
				{
					Destroy(_collection.tics[i].ticNormalMap_horizontal);
				}
				catch{}
				
				ticInBase.ticNormalMap_horizontal = null;
			}
			
			if (ticInBase.ticNormalMap_vertical)
			{
				try
				{
					Destroy(_collection.tics[i].ticNormalMap_vertical);
				}
				catch{}
				
				ticInBase.ticNormalMap_vertical = null;
			}
			
			
			// Panno textures are destroyed slot by slot and each slot is cleared.
			for (int j = 0; j < ticInBase.pannoTextures.Length; j++)
			{
				try
				{
					Destroy(ticInBase.pannoTextures[j]);
				}
				catch{}
				
				ticInBase.pannoTextures[j] = null;
			}



			countTotal++;
		}

		// Example: 10 tiles with 2 kept give countTotal 8, so the flag is false.
		if (countTotal == _collection.tics.Count)
		{
			_collection.allTilesImagesUnloaded = true;
		}
		else
		{
			_collection.allTilesImagesUnloaded = false;
		}
		

		_collection.tilesImagesLoaded = false;

		if (_needUnloadResources)
		{			
			Resources.UnloadUnusedAssets();
		}
	}

	private void CheckAdvertisement()
	{
		advertisement = Tools.ReadAllText(advertisementFileUri);
	}

	private void CheckExtraRemark()
	{
		extraRemark = Tools.ReadAllText(extraRemarkFileUri);
	}

	/// <summary>
	/// Loads the export logo through System.Drawing and re-encodes it as PNG bytes for
	/// Texture2D.LoadImage.
	/// </summary>
	private void CheckLogoForExport()
	{
		if (Tools.FileExists(logoForExportFileUri))
		{
			links.exporter.logoForExport = new Texture2D(8, 8, TextureFormat.RGBA32, false);
			
			System.Drawing.Image image = 
				System.Drawing.Image.FromFile(logoForExportFileUri);
			
			MemoryStream ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			
			links.exporter.logoForExport.LoadImage(ms.ToArray());
			
			image.Dispose();
			ms.Close();
		}
	}

	/// <summary>
	/// Starts an asynchronous HttpWebRequest to the version endpoint for the current mode;
	/// GetCallback_HttpWebRequest handles the answer, and CheckUpdateTimeout aborts the request
	/// after 15 seconds. Outside the full version, actualVersion is simply set to currentVersion.
	/// </summary>
	private void CheckUpdate()
	{
		if (links.general.version_full)
		{
			try
			{
				if (links.guiManager.guiMode == GUIMode.DesktopRoom)
				{
					updateScriptUri = "http://prinevel.example/api/version/";
				}
				else if (links.guiManager.guiMode == GUIMode.PC)
				{
					updateScriptUri = "http://prinevel.example/api/version-pc/";
				}
			

				// The timer starts before the request, so CheckUpdateTimeout measures from here.
				startTimeCheckUpdate = Time.realtimeSinceStartup;
				onCheckUpdate = true;
				
				
				// BeginGetResponse returns immediately; the callback runs when the response
				// arrives.
				updateRequest = (HttpWebRequest) WebRequest.Create(updateScriptUri);
				updateRequest.BeginGetResponse(new AsyncCallback(GetCallback_HttpWebRequest), updateRequest);
			}
			catch (Exception e)
			{
				// An exception while setting up aborts the request and only logs the error.
				if (updateRequest != null)
				{
					updateRequest.Abort();
				}
				print("CheckUpdate Exception\n"+e.ToString());
			}
		}
		else
		{
			links.general.actualVersion = links.general.currentVersion;
			onCheckUpdate = false;
		}
	}

	/// <summary>
	/// Called by HttpWebRequest when the response completes, outside Unity's coroutine flow: reads
	/// the body as the latest version, stores it in actualVersion and opens the updater window when
	/// the current version is lower.
	/// </summary>
	private void GetCallback_HttpWebRequest(IAsyncResult _result)
	{
		if (links.general.version_full)
		{
			updateResponse = (HttpWebResponse) updateRequest.EndGetResponse(_result);
			
			StreamReader readStream = new StreamReader (updateResponse.GetResponseStream());
			string response_string = readStream.ReadToEnd();
			
			readStream.Close();
			updateResponse.Close();
			
			onCheckUpdate = false;
			links.general.actualVersion = response_string;
			
			int compareResult = CompareVersions(links.general.currentVersion, links.general.actualVersion);
			
			if (compareResult == -1)
			{
				links.guiManager.OpenCloseUpdaterWindow(true);
			}
		}
	}

	/// <summary>
	/// Compares two dotted versions and returns -1, 0 or 1. The actual version must have exactly
	/// three parts or 0 is returned, and the current one needs at least three. The third parts are
	/// compared first, then the second, then the first. Example: 1.2.5 against 1.2.7 compares 5
	/// with 7 and returns -1. Non-numeric parts make Convert.ToInt32 throw.
	/// </summary>
	public int CompareVersions(string _current, string _actual)
	{
		string[] currentVersionParts = _current.Split(new string[]{"."}, StringSplitOptions.RemoveEmptyEntries);
		string[] actualVersionParts = _actual.Split(new string[]{"."}, StringSplitOptions.RemoveEmptyEntries);

		// For instance a response "1.2" has two parts, returns 0 and leaves the updater closed.
		if (actualVersionParts.Length != 3)
		{
			print ("Ответ от скрипта версии неверный");
			
			return 0;
		}
		
		// Parts are compared as integers, so 1.10.0 against 1.9.0 compares 10 with 9 and returns
		// 1.
		int cur_iteration_3 = Convert.ToInt32(currentVersionParts[2]);
		int cur_iteration_2 = Convert.ToInt32(currentVersionParts[1]);
		int cur_iteration_1 = Convert.ToInt32(currentVersionParts[0]);
		
		int act_iteration_3 = Convert.ToInt32(actualVersionParts[2]);
		int act_iteration_2 = Convert.ToInt32(actualVersionParts[1]);
		int act_iteration_1 = Convert.ToInt32(actualVersionParts[0]);
		
		int first = cur_iteration_3.CompareTo(act_iteration_3);
		
		if (first == 0)
		{
			int second = cur_iteration_2.CompareTo(act_iteration_2);
			
			if (second == 0)
			{
				int third = cur_iteration_1.CompareTo(act_iteration_1);
				
				return third;
			}
			else
			{
				return second;
			}
		}
		else
		{
			return first;
		}
	}
	
	/// <summary>
	/// Has to be called repeatedly from elsewhere; after 15 seconds without an answer it aborts the
	/// request and closes any response.
	/// </summary>
	public void CheckUpdateTimeout()
	{
		if (links.general.version_full &&
		    onCheckUpdate && Time.realtimeSinceStartup - startTimeCheckUpdate > 15)
		{
			onCheckUpdate = false;
			
			print("SendRequestDotNet Abort");
			
			if (updateRequest != null)
			{
				updateRequest.Abort();	
			}
			if (updateResponse != null)
			{
				updateResponse.Close();
			}
		}
	}

	/// <summary>
	/// Creates the zip and tables folders and empties the temp folder.
	/// </summary>
	private void CreateCollectionsDirectories()
	{
		// создаем основные папки
		Tools.CreateDirectory(zipCollectionsFolderUri);

		// создаем таблицы и директории всех коллекций для их последующей загрузки
		Tools.CreateDirectory(tablesFolderUri);

		Tools.DeleteAllFilesInDirectory(tempFolderUri);
		Tools.CreateDirectory(tempFolderUri);
	}

	/// <summary>
	/// Finds the tile with the same ticID and type but the target orientation inside the tile's
	/// collection in brands, or in the dummy collection for dummy tiles. If none matches, the
	/// layouter creates a clone; the input tile is returned only when that clone is null.
	/// </summary>
	public TileInCollection GetHorizontalVerticalTic(TileInCollection _ticOriginal, LayoutOrientation _targetOrientation, TicType _ticType)
	{
		TileInCollection resultTic = null;

		// The search is in brands, the loaded base, not in the editor copy.
		Brand foundedBrand_ticOriginal = GetBrandByName(_ticOriginal.ticBrandName, brands);
		Collection foundedCollection_ticOriginal = null;
		if(foundedBrand_ticOriginal != null)
		{
			foundedCollection_ticOriginal = 
				GetCollectionByNameAndBrand(_ticOriginal.ticCollectionName,
				                            _ticOriginal.ticBrandName, foundedBrand_ticOriginal.collections);
		}

		// Dummy tiles are looked up in the dummy collection whatever the search above found.
		if (_ticOriginal.ticIsDummy)
		{
			foundedBrand_ticOriginal = dummyBrand;
			foundedCollection_ticOriginal = dummyCollection;
		}

		if (foundedCollection_ticOriginal != null)
		{
			foreach (TileInCollection ticFromBase in foundedCollection_ticOriginal.tics)
			{
				if (ticFromBase.ticType == _ticType &&
				    ticFromBase.ticID == _ticOriginal.ticID &&
				    ticFromBase.ticOrientation == _targetOrientation)
				{
					resultTic = ticFromBase;
					break;
				}
			}
		}
		
		if (resultTic == null)
		{
			resultTic = links.layouter.CreateCloneForTic(_ticOriginal, _targetOrientation);
		}

		if (resultTic != null)
		{
			return resultTic;
		}
		else
		{
			return _ticOriginal;
		}
	}

	/// <summary>
	/// Editor and platforms other than Android use the given default root; Android uses a folder
	/// under persistentDataPath.
	/// </summary>
	private string GetContentFolderUri(string _defaultResult)
	{
		string result = _defaultResult;

		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			result = _defaultResult;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			result =
				Application.persistentDataPath + General.directorySeparator +
					"Prinevel_Content" + General.directorySeparator;
		}

		return result;
	}

	/// <summary>
	/// Derives every content path from contentFolderUri and must run before any loader, installer
	/// or save; every folder path ends with a separator.
	/// </summary>
	public void GetUris()
	{
		if (links.guiManager.guiMode == GUIMode.DesktopRoom ||
		    links.guiManager.guiMode == GUIMode.PC ||
		    links.guiManager.guiMode == GUIMode.Mobile)
		{
			contentFolderUri = GetContentFolderUri(contentFolderUri_default);
		}
		else
		{
			contentFolderUri = contentFolderUri_default;
		}

			
		// Folder names are fixed Russian strings, and existing installs are found only under these
		// names.
		zipCollectionsFolderUri = 		contentFolderUri + "Коллекции для установки" + General.directorySeparator;
		tempFolderUri = 				contentFolderUri + "Временные файлы" + General.directorySeparator;
		
		tablesFolderUri = 				contentFolderUri + "Установленные коллекции" + General.directorySeparator + "tables" + General.directorySeparator;
		userTablesFolderUri = 				contentFolderUri + "Коллекции пользователя" + General.directorySeparator + "tables" + General.directorySeparator;
		

		imagesFolderUri = 				contentFolderUri + "Установленные коллекции" + General.directorySeparator + "ie" + General.directorySeparator;
		previewsFolderUri = 			imagesFolderUri + "p" + General.directorySeparator;
		
		printsFolderUri = 				contentFolderUri + "Распечатки" + General.directorySeparator;
		screehshotFolderUri_full = 		contentFolderUri + "Скриншоты" + General.directorySeparator;
		// On Android the screenshot path is kept relative to persistentDataPath.
		screenshotsFolderUri = 			(Application.platform == RuntimePlatform.Android) ? screehshotFolderUri_full.Replace(Application.persistentDataPath, string.Empty) : screehshotFolderUri_full;

		userCollectionsFolderUri = 		contentFolderUri + "Коллекции пользователя" + General.directorySeparator;
		userImagesFolderUri = 			userCollectionsFolderUri + "Изображения" + General.directorySeparator;
		logsFolderUri = 				contentFolderUri + "Логи" + General.directorySeparator;
		otherFolderUri = 				contentFolderUri + "Разное" + General.directorySeparator;
		
		stickersAllFolderUri =			otherFolderUri + "Все стикеры" + General.directorySeparator;
		stickersMyFolderUri = 			otherFolderUri + "Мои стикеры" + General.directorySeparator;
		
		advertisementFileUri = 			otherFolderUri + "Текст для распечатки.txt";
		extraRemarkFileUri = 			otherFolderUri + "Текст для распечатки 2.txt";
		logoForExportFileUri = 			otherFolderUri + "Логотип для распечатки.png";

		localMarkersFolderUri = 		contentFolderUri + "Маркеры" + General.directorySeparator;
		// Built from sharedContentFolderUri, which must already be set.
		sharedMarkersFolderUri = 		sharedContentFolderUri + "Маркеры" + General.directorySeparator;
		
		zipCollectionsScriptUri = 		"http://prinevel.example/prinevelAPI/";
		purchasesScriptUri = 			"http://prinevel.example/uploads/others/Prinevel_Tablet/Purchases/Purchases.php";
		
		// Saves go to a separate subfolder for mobile, PC and every other mode.
		if(links.guiManager.guiMode == GUIMode.Mobile)
		{
			links.saver.savesFolderUri = 		contentFolderUri + "Сохранения" + General.directorySeparator + "Prinevel_Android" + General.directorySeparator;
		}
		else if(links.guiManager.guiMode == GUIMode.PC)
		{
			links.saver.savesFolderUri = 		contentFolderUri + "Сохранения" + General.directorySeparator + "Prinevel_PC" + General.directorySeparator;
		}
		else
		{
			links.saver.savesFolderUri = 		contentFolderUri + "Сохранения" + General.directorySeparator + "Prinevel" + General.directorySeparator;
		}
		
		statisticsFileUri = 			contentFolderUri + "Разное" + General.directorySeparator + "Статистика использования.xml";
		
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			onlineDataFolderName = "WebGL_Data";
		}
	}

	public string GetEscapedUri(string _original)
	{
		string result = string.Empty;

		string[] nameParts = _original.Split(new string[]{" "}, System.StringSplitOptions.None);
		
		for (int i = 0; i < nameParts.Length; i++)
		{
			result += WWW.EscapeURL(nameParts[i]);
			
			if (i != nameParts.Length-1)
			{
				result += " ";
			}
		}
		
		return result;
	}

	/// <summary>
	/// First brand with exactly this name, or null.
	/// </summary>
	public Brand GetBrandByName(string _brandName,List<Brand> _brands)
	{
		Brand result = null;
		
		foreach (Brand br in _brands)
		{
			if (br.brandName == _brandName)
			{
				result = br; break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// First collection matching both brand and collection name, or null.
	/// </summary>
	public Collection GetCollectionByNameAndBrand(string _collectionName, string _brandName, List<Collection> _collections)
	{
		Collection result = null;

		foreach (Collection c in _collections)
		{
			if (c.brandName == _brandName &&
			    c.collectionName == _collectionName)
			{
				result = c; break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// The collection must exist, since the loop reads its tiles without a null check; returns the
	/// first tile with the name, or null.
	/// </summary>
	public TileInCollection GetTicByNameAndCollection(string _ticName, string _collectionName, string _brandName, List<Collection> _collections)
	{
		TileInCollection result = null;
		Collection collection = GetCollectionByNameAndBrand(_collectionName, _brandName, _collections);

		foreach (TileInCollection t in collection.tics)
		{
			if (t.ticName == _ticName)
			{
				result = t; break;
			}
		}
		
		return result;
		
	}

	/// <summary>
	/// New lists at each level, filled with ShallowCopy of each item, so adding or removing items
	/// in the copy leaves the source lists as they are.
	/// </summary>
	public List<Collection> CreateCopyOfCollections(List<Collection> _collections)
	{
		List<Collection> result = new List<Collection>();
		
		foreach (Collection c in _collections)
		{	
			// сначала создаем массив плиток
			List<TileInCollection> ticsTemp = new List<TileInCollection>();
			foreach (TileInCollection t in c.tics)
			{
				TileInCollection tCopy = t.ShallowCopy();
				ticsTemp.Add(tCopy);
				
			}
			
			
			Collection cCopy = c.ShallowCopy();
			cCopy.tics = ticsTemp;
			result.Add(cCopy);
		}
		
		
		
		return result;
	}

	/// <summary>
	/// Same copying for brands, their collections and their tiles, with a new list at each level.
	/// </summary>
	public List<Brand> CreateCopyOfBrands(List<Brand> _brands)
	{
		List<Brand> result = new List<Brand>();
		
		foreach (Brand b in _brands)
		{
			Brand bCopy = b.ShallowCopy();
			bCopy.collections = new List<Collection>();

			foreach (Collection c in b.collections)
			{	
				Collection cCopy = c.ShallowCopy();
				cCopy.tics = new List<TileInCollection>();

				foreach (TileInCollection t in c.tics)
				{
					cCopy.tics.Add(t.ShallowCopy());
				}
				bCopy.collections.Add(cCopy);
			}
			
			result.Add(bCopy);
		}
		
		return result;
	}

	/// <summary>
	/// Translated short type names; any type outside the five gives the name for Other.
	/// </summary>
	public string GetTicTypeRussianName(TicType _ticType)
	{
		if (_ticType == TicType.Face)
		{
			return Translator.GetString("Настенная");
		}
		
		if (_ticType == TicType.Decor)
		{
			return Translator.GetString("Декор");
		}
		
		if (_ticType == TicType.Floor)
		{
			return Translator.GetString("Напольная");
		}
		
		if (_ticType == TicType.Border)
		{
			return Translator.GetString("Бордюр");
		}

		if (_ticType == TicType.Other)
		{
			return Translator.GetString("Другая");
		}
				
		return Translator.GetString("Другая");
	}

	/// <summary>
	/// Reverse of GetTicTypeRussianName under the current translation; unrecognised text gives
	/// Other.
	/// </summary>
	public TicType GetTicTypeNativeName(string _russianName)
	{
		if (_russianName == Translator.GetString("Настенная"))
		{
			return TicType.Face;
		}
		else if (_russianName == Translator.GetString("Декор"))
		{
			return TicType.Decor;
		}
		else if (_russianName == Translator.GetString("Напольная"))
		{
			return TicType.Floor;
		}
		else if (_russianName == Translator.GetString("Бордюр"))
		{
			return TicType.Border;
		}
		else if (_russianName == Translator.GetString("Другая"))
		{
			return TicType.Other;
		}
		else
		{
			return TicType.Other;
		}
	}

	/// <summary>
	/// Flattens collections in brand order; positions in this list are what indexFirstCollection
	/// indexes.
	/// </summary>
	public static List<Collection> GetAllCollectionsForBrands(List<Brand> _brands)
	{
		List<Collection> result = new List<Collection>();

		foreach (Brand brand in _brands)
		{
			result.AddRange(brand.collections);
		}

		return result;
	}

	/// <summary>
	/// Writes the catalogue to a fixed folder that is deleted first: a Table.txt with index, brand,
	/// collection, name, height and width in thousandths and the translated type for each non-clone
	/// tile, and every tile image copied as Images/brand/collection/name.jpg. This is the layout
	/// the fake online base reads.
	/// </summary>
	public IEnumerator ExportCollectionsAsTableWithImages()
	{
		yield return null;

		string folderUri = @"C:\Prinevel_Collections\";
		string result = string.Empty;

		Tools.DeleteDirectoryWithFiles(folderUri);

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+Translator.GetString("Поиск коллекций"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		List<Collection> collectionsForExport = GetAllCollectionsForBrands(brands);

		int c = 0;
		foreach (Collection collection in collectionsForExport)
		{
			// Progress every ten collections.
			if (c%10 == 0)
			{
				links.guiManager.OpenWaitWindow(
					Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+
					Translator.GetString("Обработка коллекции")+" "+(c+1).ToString()+" "+Translator.GetString("из")+" "+collectionsForExport.Count, false);
				for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
			}

			foreach (TileInCollection t in collection.tics)
			{
				if (t.ticIsClonedBorderOrDecor)
				{
					continue;
				}

				result += t.ticCollectionIndex + "\t";
				result += t.ticBrandName + "\t";
				result += t.ticCollectionName + "\t";
				result += t.ticName + "\t";

				result += (t.ticSize.y*1000).ToString("f0") + "\t";
				result += (t.ticSize.x*1000).ToString("f0") + "\t";

				// The fake-base loader accepts the Russian short names for face, decor, border and
				// floor, so those types read back when the translated names are the Russian ones.
				result += t.ticType_russianName;
					
				result += "\r\n";
			}

			c++;
		}
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+Translator.GetString("Запись таблицы"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();


		Tools.WriteAllText(folderUri+"Table.txt", result);


		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+Translator.GetString("Запись изображений"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		c = 0;
		foreach (Collection collection in collectionsForExport)
		{
			foreach (TileInCollection t in collection.tics)
			{
				// Tiles without an image path are skipped, and existing target files are
				// overwritten.
				if (t.ticImageUri == string.Empty)
				{
					continue;
				}

				if (c%20 == 0)
				{
					links.guiManager.OpenWaitWindow(
						Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+
						Translator.GetString("Запись изображений")+" "+(c+1).ToString(), false);
					for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
				}

				Tools.CopyFile(t.ticImageUri,
				               folderUri + "Images" + General.directorySeparator +
				               t.ticBrandName + General.directorySeparator +
				               t.ticCollectionName + General.directorySeparator +
				               t.ticName+".jpg", true);
				c++;
			}
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт эскпорт базы коллекций")+"\n"+Translator.GetString("Завершение работы"), false);
		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Loads every enabled room item's asset bundle in order, skipping items disabled overall,
	/// disabled online, or disabled on WebGL without full furniture. The first door sets
	/// roomBaseItemsLoadingFinished early so the room can be built while the rest load.
	/// </summary>
	private IEnumerator LoadAllItems()
	{
		roomItemsLoadingFinished = false;
		roomBaseItemsLoadingFinished = false;

		yield return null;

		foreach (RoomItem roomItem in links.roomCreator.roomItems)
		{
			if (roomItem.roomItemDisabled)
			{
				continue;
			}
			
			if (links.guiManager.guiMode == GUIMode.Online &&
			    roomItem.roomItemDisabledInWeb)
			{
				continue;
			}

			if(!links.settingsManager.AllowFullFurniture &&
			   links.general.isWebGL &&
			   roomItem.roomItemDisabledInWebGL)
			{
				continue;
			}
			
			yield return StartCoroutine(LoadAssetBundleRoomItem(roomItem));
			links.roomCreator.SetDefaultItemSize(roomItem);
			
			
			if (roomItem.roomItemType == ItemType.Door)
			{
				roomBaseItemsLoadingFinished = true;
			}
		}

		// If the user is already placing items, the wait window closes once all have loaded.
		if (links.general.currentState == SanvizState.PlaceRoomItems)
		{
			links.guiManager.CloseWaitWindow();
		}

		roomItemsLoadingFinished = true;
		roomBaseItemsLoadingFinished = true;
	}

	private IEnumerator LoadAssetBundleRoomItem(RoomItem _roomItem)
	{
		string uri = string.Empty;

		if (links.settingsManager.onlineDataFolderUri == string.Empty)
		{
			uri = Application.dataPath;
			
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (Application.platform == RuntimePlatform.WindowsEditor)
				{
					uri += "/AssetBundles_Windows/";
				}
				else if (links.general.isWebGL)
				{
					uri += "/AssetBundles_WebGL/";
				}
			}
			else if (Application.platform == RuntimePlatform.WebGLPlayer)
			{
				uri += "/"+onlineDataFolderName+"/AssetBundles/";
			}
			else
			{
				uri += "/AssetBundles/";
			}
		}
		else
		{
			uri = links.settingsManager.onlineDataFolderUri + "/AssetBundles/";
		}
		
		// Bundle file names are the lowercase asset bundle names.
		uri += _roomItem.assetBundleName.ToLower();
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			uri = "file://" + uri;
		}
		
		WWW wwwBundle = new WWW(uri);
		yield return wwwBundle;
		
		if (wwwBundle.error == null || wwwBundle.error == string.Empty)
		{
			// Takes the first GameObject in the bundle, so a bundle must contain at least one.
			GameObject goTemp = wwwBundle.assetBundle.LoadAllAssets<GameObject>()[0];
			_roomItem.model = UnityEngine.Object.Instantiate(goTemp) as GameObject;
			
			if (_roomItem.model)
			{
				_roomItem.model.transform.position = new Vector3(500, 500, 500);
				_roomItem.model.transform.parent = links.miscRoot; // перемещаем модель в папку miscRoot в иерархии, чтобы она не мешалась на сцене
				
				_roomItem.model.name = _roomItem.assetBundleName + "_prefab";
			}
		}
		else
		{
			print("Error:\r\n"+wwwBundle.error);

		}
	}

	/// <summary>
	/// Loads logo.png and banner.png from the ExtraResources folder; the logo goes to the Russian
	/// or English slot by language, the banner to a single slot. In the editor one version flag
	/// swaps in a different logo file.
	/// </summary>
	private IEnumerator LoadExtaResources()
	{
		string folderUri = string.Empty;
		
		if (links.settingsManager.onlineDataFolderUri == string.Empty)
		{
			folderUri = Application.dataPath;
			
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (links.guiManager.guiMode == GUIMode.Online)
				{
					folderUri += "/ExtraResources_WebPlayer/";
				}
			}
			else if (Application.platform == RuntimePlatform.WebGLPlayer)
			{
				folderUri += "/"+onlineDataFolderName+"/ExtraResources/";
			}
			else
			{
				folderUri += "/"+onlineDataFolderName+"/ExtraResources/";
			}
		}
		else
		{
			folderUri = links.settingsManager.onlineDataFolderUri + "/ExtraResources/";
		}
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			folderUri = "file://" + folderUri;
		}


		string logoUri = folderUri + "logo.png";
		if (links.settingsManager.isSyvadexDravoraOnlineVersion && 
		    Application.platform == RuntimePlatform.WindowsEditor)
		{
			logoUri = folderUri + "logo_syravia.png";
		}

		WWW wwwLogo = new WWW(logoUri);
		
		yield return wwwLogo;
		
		if (wwwLogo.error == null || wwwLogo.error == string.Empty)
		{
			print("logo founded");
			
			logoFounded = true;
			
			if (Translator.language == Language.Ru)
			{
				links.guiManagerOnline.guitextures.ourstoreLogo_ru = new Texture2D(8, 8, TextureFormat.RGB24, false);
				links.guiManagerOnline.guitextures.ourstoreLogo_ru.LoadImage(wwwLogo.bytes);
			}
			else if (Translator.language == Language.En)
			{
				links.guiManagerOnline.guitextures.ourstoreLogo_en = new Texture2D(8, 8, TextureFormat.RGB24, false);
				links.guiManagerOnline.guitextures.ourstoreLogo_en.LoadImage(wwwLogo.bytes);
			}

		}
		else
		{
			print("Error:\r\n"+wwwLogo.error);
			
		}
		
		string bannerUri = folderUri + "banner.png";
		WWW wwwBanner = new WWW(bannerUri);
		
		yield return wwwBanner;
		
		if (wwwBanner.error == null || wwwBanner.error == string.Empty)
		{
			print("banner founded");
			
			links.guiManagerOnline.guitextures.onlineBanner_02_ru = new Texture2D(8, 8, TextureFormat.RGB24, false);
			links.guiManagerOnline.guitextures.onlineBanner_02_ru.LoadImage(wwwBanner.bytes);
		}
		else
		{
			print("Error:\r\n"+wwwBanner.error);
		}
		
	}

	/// <summary>
	/// Desktop and PC: loads a custom right banner and a left-top logo from otherFolderUri when the
	/// files exist, converting them through System.Drawing to PNG bytes; the logo goes to the
	/// desktop GUI in DesktopRoom and to the online GUI otherwise.
	/// </summary>
	private IEnumerator LoadExtaResources_01()
	{
		print("LoadExtaResources_01");
		
		yield return null;
		
		string rightBannerUri = otherFolderUri + "CustomBanner_Right.png";
		if (Tools.FileExists(rightBannerUri))
		{
			links.guiManagerOnline.guitextures.onlineBanner_02_en = new Texture2D(8, 8, TextureFormat.RGBA32, false);
			
			System.Drawing.Image image = 
				System.Drawing.Image.FromFile(rightBannerUri);
			
			MemoryStream ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
			
			links.guiManagerOnline.guitextures.onlineBanner_02_en.LoadImage(ms.ToArray());
			
			image.Dispose();
			ms.Close();
		}


		string leftTopLogoUri = otherFolderUri + "CustomLogo_LeftTop.png";

		// In online mode a version flag may swap in a built-in alternative logo before the custom
		// file is checked.
		if (links.guiManager.guiMode == GUIMode.Online)
		{
			if (links.settingsManager.isGalnovanTilesVersion)
			{
				if (links.guiManagerOnline.guitextures.sanvizLogo_en_galnovanTiles)
				{
					links.guiManagerOnline.guitextures.sanvizLogo_en = links.guiManagerOnline.guitextures.sanvizLogo_en_galnovanTiles;
				}
			}
		}

		if (Tools.FileExists(leftTopLogoUri))
		{
			System.Drawing.Image image = 
				System.Drawing.Image.FromFile(leftTopLogoUri);
			
			MemoryStream ms = new MemoryStream();
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);



			if (links.guiManager.guiMode == GUIMode.DesktopRoom)
			{
				links.guiManagerMobile.guitextures.sanvizLogo_en = new Texture2D(8, 8, TextureFormat.RGBA32, false);
				links.guiManagerMobile.guitextures.sanvizLogo_en.LoadImage(ms.ToArray());
			}
			else
			{
				links.guiManagerOnline.guitextures.sanvizLogo_en = new Texture2D(8, 8, TextureFormat.RGBA32, false);
				links.guiManagerOnline.guitextures.sanvizLogo_en.LoadImage(ms.ToArray());
			}
			
			
			image.Dispose();
			ms.Close();
		}
	}

	/// <summary>
	/// Opens the obsolete-content window when the newest local marker is older than the newest
	/// shared one, and loads the base otherwise. With no markers on either side both dates are
	/// equal, so the base loads.
	/// </summary>
	private void CompareBases() // сравнение версий установленных коллекций и общих коллекций, если они есть
	{
		DateTime localTime = GetDateFromVersionMarker(localMarkersFolderUri);
		DateTime sharedTime = GetDateFromVersionMarker(sharedMarkersFolderUri);


		// DateTime.CompareTo returns -1 here when the local date is earlier.
		int result = localTime.CompareTo(sharedTime);
		
		if (result == -1)
		{
			links.guiManager.OpenCloseContentObsoleteWindow(true);
		}
		else
		{
			StartCoroutine(LoadBase());
		}
	}

	/// <summary>
	/// Newest date among files named date_maker_ followed by a dd-MM-yyyy_HH-mm-ss stamp and .txt,
	/// searched in all subfolders and parsed with the invariant culture; names that do not parse
	/// are skipped.
	/// </summary>
	private DateTime GetDateFromVersionMarker(string _folderUri)
	{
		DateTime result = zeroDate;

		if (!Tools.DirectoryExists(_folderUri))
			return result;

		string[] markersUri = Tools.GetFilesFromDirectory(_folderUri, 
		                                                  "date_maker_*", SearchOption.AllDirectories);
		
		foreach (string uri in markersUri)
		{
			try
			{
				string dateString = Tools.PathGetFileName(uri).Replace("date_maker_",string.Empty).Replace(".txt",string.Empty);
				DateTime dt =
					DateTime.ParseExact(dateString,
					                    "dd-MM-yyyy_HH-mm-ss", 
					                    CultureInfo.InvariantCulture);


				if (dt > result)
				{
					result = dt;
				}
			}
			catch{}
		}

		
		return result;
	}

	/// <summary>
	/// Rebuilds the personal sticker folders and copies into them every sticker from the full
	/// black-and-white and colour folders whose name index_brand_collection.png matches an
	/// installed collection, then opens Explorer. Names are split on every underscore, so brand or
	/// collection names containing '_' never match, and a name with fewer than three parts throws.
	/// </summary>
	public IEnumerator SortStickersForInstalledCollections()
	{
		yield return null;

		string 
		stickersMyBlackFolderUri = stickersMyFolderUri + "ЧБ/",
		stickersMyColorFolderUri = stickersMyFolderUri + "Цветные/",
		
		stickersAllBlackFolderUri = stickersAllFolderUri + "ЧБ/",
		stickersAllColorFolderUri = stickersAllFolderUri + "Цветные/";

		// удаляем предыдущие файлы
		if (Directory.Exists(stickersMyFolderUri))
		{
			// The personal folder is deleted and recreated empty on each run; the full folders are
			// only created when missing.
			Tools.DeleteDirectoryWithFiles(stickersMyFolderUri);
		}
		

		// создаём папки
		Directory.CreateDirectory(stickersMyBlackFolderUri);
		Directory.CreateDirectory(stickersMyColorFolderUri);

		if (!Directory.Exists(stickersAllBlackFolderUri))
		{
			Directory.CreateDirectory(stickersAllBlackFolderUri);
		}
		if (!Directory.Exists(stickersAllColorFolderUri))
		{
			Directory.CreateDirectory(stickersAllColorFolderUri);
		}

		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}


		// перебираем файлы
		int i2 = 0;
		// Black-and-white pass; the colour pass below does the same with the colour folders.
		FileInfo[] stickersFiles = new DirectoryInfo(stickersAllBlackFolderUri).GetFiles();

		foreach (FileInfo stickerFile in stickersFiles)
		{
			i2++;

			// Progress every 20 files.
			if (i2%20 == 0)
			{
				links.guiManager.OpenWaitWindow("Идёт отбор стикеров: "+i2+" из "+stickersFiles.Length);

				for (int i = 0; i < 3; i++)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			
			string[] stickerNameParts = 
				stickerFile.Name.Replace(".png",string.Empty).
					Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
			
			foreach (Brand brand in brands)
			{
				foreach (Collection collection in brand.collections)
				{
					// Name parts: [0] index, [1] brand, [2] collection, as written by
					// CreateStickerForCollection.
					if (collection.brandName == stickerNameParts[1] &&
					    collection.collectionName == stickerNameParts[2])
					{
						stickerFile.CopyTo(stickersMyBlackFolderUri + stickerFile.Name, true);
						break;
					}
				}
			}
		}

		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}


		// перебираем файлы
		i2 = 0;
		stickersFiles = new DirectoryInfo(stickersAllColorFolderUri).GetFiles();

		foreach (FileInfo stickerFile in stickersFiles)
		{
			i2++;
			if (i2%20 == 0)
			{
				links.guiManager.OpenWaitWindow("Идёт отбор стикеров: "+i2+" из "+stickersFiles.Length);

				for (int i = 0; i < 3; i++)
				{
					yield return new WaitForEndOfFrame();
				}
			}


			string[] stickerNameParts = 
				stickerFile.Name.Replace(".png",string.Empty).
					Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
			
			foreach (Brand brand in brands)
			{
				foreach (Collection collection in brand.collections)
				{
					if (collection.brandName == stickerNameParts[1] &&
					    collection.collectionName == stickerNameParts[2])
					{
						stickerFile.CopyTo(stickersMyColorFolderUri + stickerFile.Name, true);
						break;
					}
				}
			}
		}


		// пробуем открыть заданную папку
		try
		{
			// Explorer opens with the black-and-white folder selected; a failure is only logged.
			System.Diagnostics.Process.Start("explorer.exe", "/select," + stickersMyBlackFolderUri.Replace("/", "\\"));
		}
		catch(Exception e)
		{
			print("Не удалось открыть explorer:\n"+e.ToString());
		}

		links.guiManager.CloseWaitWindow();
	}

	/// <summary>
	/// Generates a sticker for every collection, black-and-white or colour, with three frames
	/// between stickers and a progress update every third one, then opens Explorer and turns the
	/// sticker rig off.
	/// </summary>
	public IEnumerator CreateStickers(bool _color)
	{
		links.guiManager.OpenWaitWindow("Идёт создание стикеров");

		stickersRoot.SetActive(true);
		camera_forStickers.gameObject.SetActive(true);

		for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

		stickersBlackFolderUri = stickersMyFolderUri + "ЧБ" + General.directorySeparator;
		stickersColorFolderUri = stickersMyFolderUri + "Цветные" + General.directorySeparator;

		string stickersFolderUri = string.Empty;
		if (_color) stickersFolderUri = stickersColorFolderUri;
		else stickersFolderUri = stickersBlackFolderUri;
		

		Tools.CreateDirectory(stickersFolderUri);

		// генерируем с одной стороны
		List<Collection> collectionsForStickers =
			GetAllCollectionsForBrands(brands);

		int i4 = 0;
		foreach (Collection numeratedCollection in collectionsForStickers)
		{
			i4++;
			if (i4%3 == 0)
			{
				links.guiManager.OpenWaitWindow("Идёт создание стикеров" + "\n" +
				                               i4 + "/" +
				                               collectionsForStickers.Count);
				for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();

			}
			CreateStickerForCollection(numeratedCollection, _color);
			for (int i = 0; i < 3; i++) yield return new WaitForEndOfFrame();
		}

		try
		{
			System.Diagnostics.Process.Start("explorer.exe", "/select," + stickersMyFolderUri.Replace("/", "\\"));
		}
		catch(Exception e)
		{
			print("Не удалось открыть explorer:\n"+e.ToString());
		}

		links.guiManager.CloseWaitWindow();
		stickersRoot.SetActive(false);
		camera_forStickers.gameObject.SetActive(false);
	}	

	/// <summary>
	/// Draws one sticker into the template and saves it as index_brand_collection.png unless that
	/// file exists. First the collection index in « » is rendered at character size 12 and copied
	/// in at (1710, 289); then the collection and brand line, right-aligned at size 6, ending 110
	/// pixels from the right edge and 34 from the bottom. Each area is painted white before the
	/// render is copied in, because the template still holds the previous sticker's pixels.
	/// </summary>
	void CreateStickerForCollection(Collection _collection, bool _color)
	{
		string stickersFolderUri = string.Empty;
		if (_color) stickersFolderUri = stickersColorFolderUri;
		else stickersFolderUri = stickersBlackFolderUri;

		StringBuilder sb = new StringBuilder();
		sb.Append(_collection.collectionIndex).
			Append("_").Append(_collection.brandName).
				Append("_").Append(_collection.collectionName);

		string creatingStickerUri = stickersFolderUri + General.directorySeparator +
			sb.ToString()+".png";
		
		// Existing stickers are kept; deleting the file makes the next run regenerate it.
		if (Tools.FileExists(creatingStickerUri))
		{
			return;
		}


		// рисуем цифры
		if (_color) pageTexture2DFinish = templateStickerImage_color;
		else pageTexture2DFinish = templateStickerImage_bw;
		
		// Number colour: textColor_color for colour stickers, textColor_black for black-and-white.
		if (_color) textMesh_forStickers.GetComponent<MeshRenderer>().material.color = textColor_color;
		else textMesh_forStickers.GetComponent<MeshRenderer>().material.color = textColor_black;
		
		textMesh_forStickers.characterSize = 12;
		textMesh_forStickers.alignment = TextAlignment.Left;
		textMesh_forStickers.fontStyle = FontStyle.Bold;
		textMesh_forStickers.text = "«"+_collection.collectionIndex+"»";
		
		float textWidth = textMesh_forStickers.GetComponent<MeshRenderer>().bounds.size.x;
		// The number's band height is the text bounds height minus 87.
		float textHeight = textMesh_forStickers.GetComponent<MeshRenderer>().bounds.size.y-87;
		Rect numberRect_forward = new Rect(1045 + 665, 10+ 279, textWidth, textHeight);
		
		
		// The white band for the number runs from its left edge to the texture's right edge.
		for (int i = (int)numberRect_forward.xMin; i < pageTexture2DFinish.width; i++)
		{
			for (int j = (int)numberRect_forward.yMin; j < numberRect_forward.yMax; j++)
			{
				pageTexture2DFinish.SetPixel(i, j, Color.white);
			}
		}
		
		
		
		// очищаем изображение под цифрами истинного текста
		RenderTexture rt = new RenderTexture((int)numberRect_forward.width, (int)numberRect_forward.height, 24, RenderTextureFormat.Default);
		// The render target is sized to the text bounds, and an orthographic size of half its
		// height maps one world unit to one pixel vertically.
		rt.Create();
		
		// Camera centred at x 0 and 28 above the text mesh; the second render uses an offset of
		// 15.68.
		camera_forStickers.transform.position = 
			new Vector3(0, textMesh_forStickers.transform.position.y +28, -10);
		camera_forStickers.orthographicSize = rt.height*0.5f;
		camera_forStickers.targetTexture = rt;
		
		
		camera_forStickers.Render();
		// ReadPixels copies from RenderTexture.active, so the active target is set after Render
		// and cleared afterwards together with the camera target.
		RenderTexture.active = rt;
		pageTexture2DFinish.ReadPixels(new Rect(0,0,rt.width,rt.height), (int)numberRect_forward.xMin, (int)numberRect_forward.yMin);
		
		camera_forStickers.targetTexture = null;
		RenderTexture.active = null;
		
		
		// Each RenderTexture is destroyed right after its pixels are copied.
		Destroy(rt);
		
		
		
		
		// рисуем истинный текст
		if (_color) textMesh_forStickers.GetComponent<MeshRenderer>().material.color = textColor_gray;
		else textMesh_forStickers.GetComponent<MeshRenderer>().material.color = textColor_black;
		
		// Collection line: right-aligned, size 6, normal weight, collection and brand in « ».
		textMesh_forStickers.alignment = TextAlignment.Right;
		textMesh_forStickers.characterSize = 6;
		textMesh_forStickers.fontStyle = FontStyle.Normal;
		textMesh_forStickers.text = "Коллекция «"+_collection.collectionName+"»\nфабрики «"+_collection.brandName+"»";
		
		
		textWidth = textMesh_forStickers.GetComponent<MeshRenderer>().bounds.size.x;
		textHeight = textMesh_forStickers.GetComponent<MeshRenderer>().bounds.size.y;
		// The block's right edge sits 110 pixels from the template's right edge, and its bottom 34
		// pixels up.
		numberRect_forward = new Rect(pageTexture2DFinish.width-110-textWidth, 34, textWidth, textHeight);
		
		
		// The white band for the name line spans the full texture width.
		for (int i = 0; i < pageTexture2DFinish.width; i++)
		{
			for (int j = (int)numberRect_forward.yMin; j < numberRect_forward.yMax; j++)
			{
				pageTexture2DFinish.SetPixel(i, j, Color.white);
			}
		}
		rt = new RenderTexture((int)numberRect_forward.width, (int)numberRect_forward.height, 24, RenderTextureFormat.Default);
		rt.Create();
		
		camera_forStickers.transform.position = 
			new Vector3(0, textMesh_forStickers.transform.position.y + 15.68f, -10);
		camera_forStickers.orthographicSize = rt.height*0.5f;
		camera_forStickers.targetTexture = rt;
		
		
		camera_forStickers.Render();
		RenderTexture.active = rt;
		pageTexture2DFinish.ReadPixels(new Rect(0,0,rt.width,rt.height), (int)numberRect_forward.xMin, (int)numberRect_forward.yMin);
		
		camera_forStickers.targetTexture = null;
		RenderTexture.active = null;
		
		
		Destroy(rt);
		
		// Apply pushes the pixel edits to the texture before EncodeToPNG turns it into bytes.
		pageTexture2DFinish.Apply(false);
		
		
		byte[] pageTextureBytes = pageTexture2DFinish.EncodeToPNG();
		
		
		
		// The PNG bytes pass through System.Drawing, which writes the file.
		MemoryStream ms = new MemoryStream(pageTextureBytes);
		System.Drawing.Image img = System.Drawing.Image.FromStream(ms,true,true);


		img.Save(creatingStickerUri, System.Drawing.Imaging.ImageFormat.Png);
		img.Dispose();
		
		if (ms != null)ms.Close();


		// Only the reference is cleared; the template keeps the drawn pixels for the next sticker.
		pageTexture2DFinish = null;
		Resources.UnloadUnusedAssets();
	}
}
