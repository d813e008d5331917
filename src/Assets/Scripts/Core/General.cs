/*
 * Runs the program's frame loop and the shared operations other components call into. Start sets
 * the platform flags and loads the stored tile limit, then initializes the parser, activator and
 * GUI in that order before setting inited; only then does it launch the parser's startup
 * coroutine. Update and LateUpdate do nothing until inited is set and stop once onQuit is set.
 * Room edits go through OnUpdateRoom, which reprocesses points, walls and openings, then refreshes
 * size labels and flags the budget. Collection changes swap the parser's selected collection,
 * rebuild the tile-cell palettes and move tile images in and out of memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Главный контроллер программы: запуск менеджеров, состояния программы, версии и ограничения, общие цвета и служебные функции.
/// </summary>
public class General : MonoBehaviour
{
	public Links links;

	/// <summary>
	/// Kept as a string so it can be concatenated straight into paths, as OpenReadme does.
	/// </summary>
	public static string directorySeparator = Path.DirectorySeparatorChar.ToString();
	public static MeasurementSystem measurementSystem = MeasurementSystem.Metric;

	// флаги остановки долгих операций из окна ожидания
	public static bool onStopGetBrandsFromPrinevelRu;
	public static bool onStopInstallZipCollection;
	public static bool onStopLoadImagesFromWeb;
	public static bool onStopLoadTilesImages;

	#region состояние

	public SanvizState currentState = SanvizState.MainOnline;
	public bool inited;
	public bool onQuit;
	public bool forceQuit;
	public bool webPlayerDisabled;
	public bool applicationBlocked;
	public bool applicationReseted_full;
	public bool applicationReseted_light;
	public float resetApplicationInterval_full = 300f;
	public bool firstLayoutFinished;
	public bool needResetLayout;
	public float fps;
	public float lastAnyKeyDownTime;
	public float lastTimeUnloadImages;
	public bool onChangeNewCollection;
	public int indexFirstCollection;

	#endregion

	#region версии, пароли, ограничения

	public bool version_full = true;
	public bool version_demo;
	public bool version_dalrodor;
	public bool proVersion;
	public bool shopDisabled;
	public bool isWebGL;
	public bool isOldGraphic;
	public string currentVersion = "20.06.2022"; // дд.мм.гггг: так версии сравнивает Parser.CompareVersions
	public string actualVersion = string.Empty;
	public string versionCheckUri = "http://prinevel.example/api/version/";

	// пароли задаются в сцене; пустые значения не открывают ничего
	public string dalrodor_password;
	public string mobileEditor_password;
	public string applicationPassword_default;

	public ActivationState activationState_mobile = ActivationState.None;
	public bool allowActivateAndLimiting = true;
	/// <summary>
	/// Fallback limit, used when the stored value does not parse as an integer.
	/// </summary>
	public int additionTilesLimit_start = 10;
	public int additionTilesLimit_current;
	public int countAdditionTilesForApplyBase;

	#endregion

	#region цвета и текстуры

	public MoneyUnits currentUnits_money = MoneyUnits.Rub;

	public Color32 intervalsCustomColor = new Color32(255, 255, 255, 255);
	public Color selectedTileFrameColor = new Color(1f, 0.5f, 0f, 1f);
	public Color wallColor_roomTop = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color wallColor_selected = new Color(1f, 0.5f, 0f, 1f);
	public Color floorColor_roomTop = new Color(0.9f, 0.9f, 0.9f, 1f);
	public Color floorColor_print = Color.white;
	public Color normalSizeColor_roomTop = Color.black;
	public Color selectedSizeColor_online_roomTop = new Color(1f, 0.5f, 0f, 1f);
	public Color normalWindowColor_roomTop = new Color(0.4f, 0.7f, 1f, 1f);
	public Color normalTopIconColor = Color.white;
	public Color enteredTopIconColor = new Color(1f, 0.5f, 0f, 1f);
	public Texture2D colorPicker_01;

	#endregion

	#region фото и скриншоты

	public WebCamTexture webcamtexture;
	public Texture2D photo;
	public bool onCreateScreenshot;
	public bool screenshotSaved;

	#endregion

	#region запуск и обновление

	void Start()
	{
		isWebGL = Application.platform == RuntimePlatform.WebGLPlayer;
		shopDisabled = links.guiManager.guiMode != GUIMode.Mobile; // магазин приложений и его окна есть только у мобильной версии
		additionTilesLimit_current = LoadAdditionTilesLimit();

		// Order matters: URIs first, then the activator and GUI, and inited last, so the frame
		// methods stay idle until all three have run.
		links.parser.GetUris();
		links.activator.ProcessOnEnable();
		links.guiManager.InitGM();
		inited = true;

		// Started after inited is true, so Update and LateUpdate run alongside the startup
		// coroutine.
		StartCoroutine(links.parser.ProcessStart_Coroutine());
	}

	void Update()
	{
		if (!inited || onQuit)
		{
			return;
		}

		// deltaTime can be zero, which would divide by zero. The Lerp moves 10% toward the instant
		// rate each frame: at fps 60 with a 0.02 s frame (50), the new value is 60 + 0.1 × (50 −
		// 60) = 59.
		if (Time.deltaTime > 0)
		{
			fps = Mathf.Lerp(fps, 1f / Time.deltaTime, 0.1f);
		}

		if (Input.anyKey)
		{
			// Real time since startup, so the idle timestamp does not depend on timeScale.
			lastAnyKeyDownTime = Time.realtimeSinceStartup;
		}

		// Online and PC share the online GUI; Tablet, Mobile and Terminal share the mobile GUI;
		// any other mode gets no GUI update this frame.
		if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC)
		{
			links.guiManagerOnline.ProcessUpdate();
		}
		else if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal)
		{
			links.guiManagerMobile.ProcessUpdate();
		}

		// Input is read after the GUI update in the same frame.
		links.inputManager.InputKeyboard();
		links.inputManager.InputMouse();
		links.parser.CheckUpdateTimeout();
	}

	void LateUpdate()
	{
		if (!inited || onQuit)
		{
			return;
		}

		// Layout runs before the budget and statistics in each LateUpdate.
		links.layouter.ProcessLateUpdate();
		links.budgeter.ProcessLateUpdate();
		links.statisticsManager.ProcessLateUpdate();
	}

	#endregion

	#region состояния программы

	public void ChangeState(SanvizState _state)
	{
		currentState = _state;

		if (_state == SanvizState.EditRoomSizes)
		{
			// Each editing state gets its own camera culling mask.
			links.cameraManager.SetCullingMaskForCamera(links.cameraManager.camera_in, links.cameraManager.layerMask_forCamera_editRoomSizes);
		}
		else if (_state == SanvizState.PlaceRoomItems)
		{
			links.cameraManager.SetCullingMaskForCamera(links.cameraManager.camera_in, links.cameraManager.layerMask_forCamera_placeRoomItems);
		}
		else if (_state == SanvizState.MainOnline && links.roomCreator.roomCreated)
		{
			if (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal)
			{
				links.guiManagerMobile.SetRectCameraForMainState();
			}
			links.cameraManager.UpdateCameraView(true);
		}
	}

	public void ChangeStateToMainOnlineWrapper_void()
	{
		// Runs ChangeStateToMainOnline as a coroutine on this component.
		StartCoroutine(ChangeStateToMainOnline());
	}

	// Возврат к главному экрану: проверка сантехники после правки помещения и укладка, если она сброшена
	IEnumerator ChangeStateToMainOnline()
	{
		if (currentState == SanvizState.EditRoomSizes || currentState == SanvizState.PlaceRoomItems)
		{
			// Items are validated before the state changes, and only when leaving a room-editing
			// state.
			links.roomCreator.ValidateItems();
		}

		ChangeState(SanvizState.MainOnline);

		// The layout is redone only if a collection is selected, its images are loaded and no
		// auto-layout is running. needResetLayout is not cleared here, so a skipped reset stays
		// pending.
		if (needResetLayout && links.parser.selectedCollection != null && links.parser.selectedCollection.tilesImagesLoaded && !links.layouter.onCreateAutoLayout)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт укладка плитки"), false);
			// Two end-of-frame waits let the wait window be drawn before the layout runs.
			for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

			links.layouter.isFirstAutoLayout = true;
			links.layouter.CreateLayoutForRoom_room(LayoutReason.CreateFirstLayout);
		}
	}

	// Укладка сбрасывается при возврате к главному экрану или по окончании загрузки изображений коллекции
	public void SetNeedResetLayout(bool _value, bool _roomChanged = false)
	{
		needResetLayout = _value;
	}

	#endregion

	#region помещение

	// Помещение изменено (построено, дверь или окно, высота потолка и размеры двери): точки, стены, проёмы и размеры по новым значениям
	public void OnUpdateRoom()
	{
		// Points are updated first, then each wall with its doors and windows, and the size labels
		// last, so the labels read the updated positions.
		foreach (Point point in links.roomCreator.roomPoints)
		{
			point.UpdatePosition();
		}

		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
		{
			wall.WallProcess(false);
			foreach (Item door in wall.doors) door.DoorProcess();
			// Loops over an array copy, so changes to wall.windows during WindowProcess do not
			// affect the loop.
			foreach (Item window in wall.windows.ToArray()) window.WindowProcess();
		}

		UpdateSizes();
		links.roomCreator.FindRoomCenter();
		links.cameraManager.CreateOverviewTargetPoint();
		links.budgeter.TurnNeedCalculateBudget(true);
	}

	public void UpdateSizes()
	{
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
		{
			// Walls, doors and windows without a size component are skipped.
			if (wall.wallSize) wall.wallSize.WallSizeProcess();

			foreach (Item door in wall.doors)
			{
				if (door.doorSize) door.doorSize.DoorSizeProcess();
			}

			foreach (Item window in wall.windows)
			{
				if (window.windowSize) window.windowSize.WindowSizeProcess(wall);
			}
		}

		// Runs after all labels are placed, so the visual sizes are drawn from the final
		// positions.
		links.cameraManager.UpdateAllVisualSizes(false);
	}

	public void ChangeStandartRoom(bool _closeWindow)
	{
		links.roomCreator.SetRoomMode(RoomMode.Bathroom);
		links.guiManager.onDrawRoom = false;
		links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[links.roomCreator.selectedStandartRoom]);

		if (_closeWindow)
		{
			links.guiManager.OpenCloseChangeRoomWindow(false);
		}
	}

	// Слой стены; плитки получают обычный слой или слой самой стены
	public void SetLayerForWall(Wall _wall, string _layerName, bool _standartTilesLayer = false)
	{
		if (_wall == null)
		{
			return;
		}

		_wall.SetWallLayer(_layerName);
		_wall.SetWallLayer_intervalLines(_layerName);
		// With _standartTilesLayer true, "BoxWall" gives the tiles "BoxTile" and any other layer
		// gives them "Tile"; with it false, the tiles take the wall's own layer.
		_wall.SetWallLayer_tiles(_standartTilesLayer ? (_layerName == "BoxWall" ? "BoxTile" : "Tile") : _layerName);
	}

	#endregion

	#region коллекции

	public IEnumerator ChangeCollectionWrapper_Online(Collection _collection, bool _force, bool _clearSearchedCollections, bool _fromSearch)
	{
		if (_collection == null)
		{
			yield break;
		}

		Collection previousCollection = links.parser.selectedCollection;

		// Ends early when the same collection is already selected and its images are loaded,
		// unless _force is set.
		if (!_force && previousCollection == _collection && _collection.tilesImagesLoaded)
		{
			yield break;
		}

		links.parser.selectedCollection = _collection;
		links.guiManager.SetLastSelectedCollection(_collection);
		// True only when the selection actually moved to a different collection.
		onChangeNewCollection = previousCollection != _collection;

		if (_clearSearchedCollections)
		{
			links.parser.searchedExtraCollections.Clear();
		}

		// Both palettes are rebuilt before any images are loaded, so the GUI lists the new tiles
		// at once.
		SetTicCellsPalette_selectedCollection();
		SetTicCellsPalette_searchedExtraCollections();

		// The previous collection's images are kept if it is still in use as a searched extra
		// collection.
		if (previousCollection != null && previousCollection != _collection && !links.parser.searchedExtraCollections.Contains(previousCollection))
		{
			links.parser.UnloadTilesImages(previousCollection, false, false);
		}

		yield return StartCoroutine(links.parser.LoadTilesImages(_collection, true, !_fromSearch));

		if (links.guiManager.guiMode == GUIMode.Online)
		{
			yield return StartCoroutine(links.requester.GetCollectionImageUri(_collection, false)); // изображения интерьера коллекции из каталога магазина
		}

		// Loops over a copy because the list can change while the coroutine yields.
		foreach (Collection searchedCollection in links.parser.searchedExtraCollections.ToArray())
		{
			if (!searchedCollection.tilesImagesLoaded)
			{
				yield return StartCoroutine(links.parser.LoadTilesImages(searchedCollection, false, false));
			}
		}

		// Records when the last collection switch finished.
		lastTimeUnloadImages = Time.realtimeSinceStartup;
	}

	public IEnumerator ChangeBrandForLeftPanelOfMainScreen(Brand _brand)
	{
		if (_brand == null)
		{
			yield break;
		}

		links.guiManager.brandForLeftPanelOfMainScreen = _brand.brandName;

		foreach (Collection collection in _brand.collections)
		{
			// Previews load one at a time, each waiting for the one before it.
			yield return StartCoroutine(links.parser.LoadPreviewImage(collection));
		}
	}

	public void SetTicCellsPalette_selectedCollection()
	{
		// A null selected collection gives an empty palette, because CreateTicCells skips null
		// entries.
		links.guiManager.ticCellsPalette_selectedCollection = CreateTicCells(new List<Collection> { links.parser.selectedCollection });
	}

	public void SetTicCellsPalette_searchedExtraCollections()
	{
		links.guiManager.ticCellsPalette_searchedExtraCollections = CreateTicCells(links.parser.searchedExtraCollections);
	}

	List<TicCell> CreateTicCells(List<Collection> _collections)
	{
		List<TicCell> ticCells = new List<TicCell>();

		foreach (Collection collection in _collections)
		{
			if (collection == null) continue;

			foreach (TileInCollection tic in collection.tics)
			{
				// Cloned borders and decors get no cell of their own.
				if (!tic.ticIsClonedBorderOrDecor)
				{
					ticCells.Add(new TicCell { tic = tic, isTicCellVertical = tic.ticOrientation == LayoutOrientation.Vertical });
				}
			}
		}

		return ticCells;
	}

	// Индекс демонстрационной коллекции среди всех коллекций базы
	public int FindDemoCollection()
	{
		List<Collection> collections = Parser.GetAllCollectionsForBrands(links.parser.brands);

		foreach (TextAsset demoZipCollection in links.parser.demoZipCollections)
		{
			// The asset name splits on "_-_" after ".bytes" is removed: "BrandA_-_CollB.bytes"
			// gives ["BrandA", "CollB"]. Any other number of parts never matches. The result is
			// the index in the flattened collection list for the first demo asset that matches, or
			// 0 if none does.
			string[] parts = demoZipCollection.name.Replace(".bytes", string.Empty).Split(new string[] { "_-_" }, StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < collections.Count; i++)
			{
				if (parts.Length == 2 && collections[i].brandName == parts[0] && collections[i].collectionName == parts[1])
				{
					return i;
				}
			}
		}

		return 0;
	}

	#endregion

	#region ограничение добавления плиток

	int LoadAdditionTilesLimit()
	{
		// The stored string is decrypted with links.parser.errorText, the same argument
		// ChangeAdditionTilesLimit encrypts with.
		string saved = Tools.GetDecryptedString_AES(PlayerPrefs.GetString("additionTilesLimit", string.Empty), links.parser.errorText);
		int limit;
		return int.TryParse(saved, out limit) ? limit : additionTilesLimit_start;
	}

	public void ChangeAdditionTilesLimit(int _difference, bool _showStatus)
	{
		// Clamped at zero: current 3 with difference −5 gives 0. Every change is saved at once.
		additionTilesLimit_current = Mathf.Max(0, additionTilesLimit_current + _difference);
		PlayerPrefs.SetString("additionTilesLimit", Tools.GetEncryptedString_AES(additionTilesLimit_current.ToString(), links.parser.errorText));

		if (_showStatus)
		{
			links.guiManager.OpenCloseShopStatus_01(true);
		}
	}

	// Покупка через магазин приложений
	public void BuyAdditionTilesLimit(int _count)
	{
		// Purchase is not attempted when the shop is disabled. That case and a failed purchase
		// both show the unknown-status warning.
		if (!shopDisabled && AppStore.Purchase("tiles_" + _count))
		{
			ChangeAdditionTilesLimit(_count, true);
		}
		else
		{
			links.guiManager.OpenCloseShopStatusUnknownWarning(true);
		}
	}

	#endregion

	#region единицы измерения, настройки, подсказки

	public void ChangeMeasurementSystem(MeasurementSystem _measurementSystem)
	{
		measurementSystem = _measurementSystem;
		// The settings string is always built in Russian, whatever the UI language.
		links.settingsManager.measurementSystem = UnitsManager.GetMeasurementSystemStringByEnum(_measurementSystem, Language.Ru);

		// Sizes and budget are refreshed only after init and when a room exists.
		if (inited && links.roomCreator.roomCreated)
		{
			UpdateSizes();
			links.budgeter.TurnNeedCalculateBudget(true);
		}
	}

	public void FirstLaunch()
	{
		links.guiManager.OpenCloseSelectMeasurementSystemWindow(true);

		if (links.settingsManager.allowLearntips)
		{
			links.guiManager.ChangeCurrentLearntip(Learntip.ChangeRoom);
		}
	}

	public void CheckOldGraphic()
	{
		if (isOldGraphic || isWebGL)
		{
			links.graphicsSettingsManager.SetOldGraphic();
		}
	}

	public void TurnLearntips(bool _value)
	{
		links.settingsManager.allowLearntips = _value;
		// Stored as the text "true" or "false". Turning tips on restarts them from ChangeRoom.
		PlayerPrefs.SetString("settings_allowLearntips", _value ? "true" : "false");
		links.guiManager.ChangeCurrentLearntip(_value ? Learntip.ChangeRoom : Learntip.None);
	}

	// Проверка последней версии программы на сервере для планшета (для ПК её проверяет парсер при загрузке базы)
	public void CheckLastVersion()
	{
		if (version_full && links.settingsManager.allowCheckUpdate && links.guiManager.guiMode == GUIMode.Tablet)
		{
			StartCoroutine(CheckLastVersion_Coroutine());
		}
	}

	IEnumerator CheckLastVersion_Coroutine()
	{
		WWW www = new WWW(versionCheckUri);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			actualVersion = www.text.Trim();

			// The updater opens only when CompareVersions returns −1 for the current version
			// against the server's.
			if (links.parser.CompareVersions(currentVersion, actualVersion) == -1)
			{
				links.guiManager.OpenCloseUpdaterWindow(true);
			}
		}
		else
		{
			// On error only a log line is printed, and actualVersion keeps its previous value.
			print("CheckLastVersion: " + www.error);
		}
	}

	public int GetResetApplicationInterval_full()
	{
		// Truncates toward zero: 300.9 gives 300.
		return (int)resetApplicationInterval_full;
	}

	#endregion

	#region экран, рендер, фото

	public void CreateRenderTexture(ref RenderTexture _renderTexture, Camera _camera, Rect _rect)
	{
		if (_renderTexture != null)
		{
			// The camera is detached before the old texture is released and destroyed, so it never
			// targets a destroyed texture.
			_camera.targetTexture = null;
			_renderTexture.Release();
			Destroy(_renderTexture);
		}

		// Max(1, …) keeps each side at least one pixel, so a 0.4-wide rect still gives width 1.
		// The texture has a 24-bit depth buffer.
		_renderTexture = new RenderTexture(Mathf.Max(1, (int)_rect.width), Mathf.Max(1, (int)_rect.height), 24);
		_renderTexture.Create();
		_camera.targetTexture = _renderTexture;
	}

	// 0 - текстура помещения, 1 - текстура превью сантехники
	public void ReleaseRenderTextures(int _index)
	{
		// Index 0 detaches both room cameras and index 1 the preview camera. Any other value does
		// nothing.
		if (_index == 0)
		{
			links.cameraManager.camera_in.targetTexture = null;
			links.cameraManager.camera_wall.targetTexture = null;
			if (links.guiManager.roomRT != null)
			{
				links.guiManager.roomRT.Release();
				Destroy(links.guiManager.roomRT);
				links.guiManager.roomRT = null;
			}
		}
		else if (_index == 1)
		{
			links.cameraManager.camera_previewItem.targetTexture = null;
			if (links.guiManager.previewItemRT != null)
			{
				links.guiManager.previewItemRT.Release();
				Destroy(links.guiManager.previewItemRT);
				links.guiManager.previewItemRT = null;
			}
		}
	}

	public void SetFullscreen(bool _value)
	{
		Screen.fullScreen = _value;
	}

	public void ChangeFullscreen()
	{
		SetFullscreen(!Screen.fullScreen);
	}

	public void CreateWebcamtextures()
	{
		if (webcamtexture == null)
		{
			webcamtexture = new WebCamTexture();
		}
		webcamtexture.Play();
	}

	public void DeleteWebcamtextures()
	{
		if (webcamtexture != null)
		{
			webcamtexture.Stop();
			webcamtexture = null;
		}
	}

	public void TakePhoto()
	{
		if (webcamtexture == null)
		{
			return;
		}

		// The photo takes the webcam's current frame size and a copy of its pixels.
		photo = new Texture2D(webcamtexture.width, webcamtexture.height);
		photo.SetPixels(webcamtexture.GetPixels());
		photo.Apply();
	}

	public IEnumerator CreateScreenshot()
	{
		onCreateScreenshot = true;
		// ReadPixels needs the frame fully rendered, hence the wait for end of frame.
		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();

		// A write failure is logged and screenshotSaved set to false. Either way the texture is
		// destroyed and the done window opens.
		try
		{
			Tools.WriteAllBytes(links.parser.screehshotFolderUri_full + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png", screenshot.EncodeToPNG());
			screenshotSaved = true;
		}
		catch (Exception e)
		{
			print("CreateScreenshot: " + e.Message);
			screenshotSaved = false;
		}

		Destroy(screenshot);
		onCreateScreenshot = false;
		links.guiManager.OpenCloseDoneScreenshotWindow(true);
	}

	#endregion

	#region служебное

	public void OpenReadme()
	{
		// The manual is looked up in the parent folder of the application's data folder.
		Application.OpenURL(new DirectoryInfo(Application.dataPath).Parent.FullName + directorySeparator + "Руководство пользователя.pdf");
	}

	public void OpenURL_Web(string _url, string _target, string _question, string _buttonText, string _windowParams)
	{
		// WebGL passes every argument to the page's OpenURL_Web function. Other platforms open
		// only _url.
		if (isWebGL)
		{
			Application.ExternalCall("OpenURL_Web", _url, _target, _question, _buttonText, _windowParams);
		}
		else
		{
			Application.OpenURL(_url);
		}
	}

	public void CopyToBuffer(string _text)
	{
		Tools.clipBoard = _text;
	}

	public IEnumerator QuitPrinevel(bool _force)
	{
		// onQuit is set first so the frame methods stop. Statistics are saved, then one frame
		// passes before quitting.
		onQuit = true;
		forceQuit = _force;

		links.statisticsManager.SaveStatistics();
		yield return new WaitForEndOfFrame();

		Application.Quit();
	}

	public void BlockPrinevel()
	{
		// Each call flips the blocked state, so two calls restore it.
		applicationBlocked = !applicationBlocked;
	}

	#endregion
}
