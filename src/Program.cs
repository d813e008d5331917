/*
 * Builds the whole scene in code, then hands control to the frame loop. Main reads the command
 * line, calls CreateScene, and feeds PlayerLoop.Run either a commands file or standard input.
 * CreateScene makes every scene object inactive and records it in a list, and it builds prefabs
 * into the static prefabs list. It then wires fields by hand and runs one reflection pass that
 * gives each still-null public field of project components a named placeholder. Only at the end
 * are the scene objects activated, in list order. Meshes for tiles, points, items and walls are
 * generated from quads by Box and WallMesh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Запуск программы: то, что в Unity делает загрузка сцены. Создаёт объекты сцены с компонентами проекта
/// (менеджеры, Links, корни, камеры, земля, префабы), заполняет значения инспектора в простейшем рабочем виде
/// (недостающая графика — пустые текстуры с именами полей), задаёт режим GUI и передаёт управление циклу кадров.
/// Всё остальное при запуске делает код самого проекта (General и менеджеры).
/// </summary>
public static class Program
{
	public static void Main(string[] _args)
	{
		GUIMode mode = GUIMode.Mobile;
		string commandsFile = null;
		// "--mode Name" takes a GUIMode member name, "--screen WxH" sets a windowed resolution,
		// and any other argument is taken as the commands file, with the last one winning; for
		// example "--screen 1280x720 cmds.txt" sets 1280 by 720 and reads cmds.txt.
		for (int i = 0; i < _args.Length; i++)
		{
			// Enum.Parse is case-sensitive and throws on an unknown name; ++i consumes the value,
			// so "--mode" as the last argument throws.
			if (_args[i] == "--mode") mode = (GUIMode)Enum.Parse(typeof(GUIMode), _args[++i]);
			else if (_args[i] == "--screen")
			{
				string[] size = _args[++i].Split('x');
				Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), false);
			}
			else commandsFile = _args[i];
		}

		CreateScene(mode);
		// Without a file, the commands come from standard input; the reader is disposed when the
		// loop returns.
		using (TextReader commands = commandsFile != null ? new StreamReader(commandsFile) : Console.In)
		{
			PlayerLoop.Run(commands);
		}
	}

	// Сцена программы; возвращает Links
	public static Links CreateScene(GUIMode _mode)
	{
		// Every scene object goes into this list in creation order, and that order is later the
		// activation order.
		List<GameObject> sceneObjects = new List<GameObject>();
		// The prefab list is static, so it is emptied to keep prefabs from an earlier call out of
		// this scene's filling pass.
		prefabs.Clear();

		// Links comes first so the managers can be given it before any of them wakes.
		GameObject linksGO = SceneObject("Links", sceneObjects);
		Links links = linksGO.AddComponent<Links>();

		links.managersRoot = SceneObject("Managers", sceneObjects).transform;
		links.pointsRoot = SceneObject("Points", sceneObjects).transform;
		links.wallsRoot = SceneObject("Walls", sceneObjects).transform;
		links.tilesRoot = SceneObject("Tiles", sceneObjects).transform;
		links.itemsRoot = SceneObject("Items", sceneObjects).transform;
		links.sizesRoot = SceneObject("Sizes", sceneObjects).transform;
		links.lettersRoot = SceneObject("Letters", sceneObjects).transform;
		links.miscRoot = SceneObject("Misc", sceneObjects).transform;

		// менеджеры; порядок - порядок Awake и Update: касания читаются после сброса флагов InputManager и до General
		links.inputManager = Manager<InputManager>(links, sceneObjects);
		// The touch manager is created right after InputManager and handed to it as tmanager.
		TouchScript.TouchManager touchManager = Manager<TouchScript.TouchManager>(links, sceneObjects);
		links.inputManager.tmanager = touchManager;
		links.guiManager = Manager<GUIManager>(links, sceneObjects);
		links.guiManagerGeneral = Manager<GUIManagerGeneral>(links, sceneObjects);
		links.cameraManager = Manager<CameraManager>(links, sceneObjects);
		links.roomCreator = Manager<RoomCreator>(links, sceneObjects);
		links.layouter = Manager<Layouter>(links, sceneObjects);
		links.parser = Manager<Parser>(links, sceneObjects);
		links.drawing = Manager<Drawing>(links, sceneObjects);
		links.exporter = Manager<Exporter>(links, sceneObjects);
		links.budgeter = Manager<Budgeter>(links, sceneObjects);
		links.settingsManager = Manager<SettingsManager>(links, sceneObjects);
		links.saver = Manager<Saver>(links, sceneObjects);
		links.webParser = Manager<WebParser>(links, sceneObjects);
		links.collectionEditor = Manager<CollectionEditor>(links, sceneObjects);
		links.statisticsManager = Manager<StatisticsManager>(links, sceneObjects);
		links.fileBrowser = Manager<FileBrowser>(links, sceneObjects);
		links.social = Manager<Social>(links, sceneObjects);
		links.requester = Manager<Requester>(links, sceneObjects);
		links.logger = Manager<Logger>(links, sceneObjects);
		links.activator = Manager<Activator>(links, sceneObjects);
		links.graphicsSettingsManager = Manager<GraphicsSettingsManager>(links, sceneObjects);
		links.browserReceiver = Manager<BrowserReceiver>(links, sceneObjects);
		links.glueManager = Manager<GlueManager>(links, sceneObjects);
		// General is created last, so it comes after every other manager in activation order.
		links.general = Manager<General>(links, sceneObjects);
		// Translator holds Links statically; it is set before activation so the reference is
		// already there when components wake.
		Translator.links = links;

		// камеры
		CameraManager cameraManager = links.cameraManager;
		// Five cameras for CameraManager, each an inactive scene object with field of view 60 and
		// clip range 0.01 to 1000, as set in CreateCamera.
		cameraManager.camera_in = CreateCamera("Camera_in", sceneObjects);
		cameraManager.camera_wall = CreateCamera("Camera_wall", sceneObjects);
		cameraManager.camera_wall.orthographic = true; // стена в окне редактирования видна прямо (CameraManager задаёт её orthographicSize)
		cameraManager.camera_gui = CreateCamera("Camera_gui", sceneObjects);
		cameraManager.camera_previewItem = CreateCamera("Camera_previewItem", sceneObjects);
		cameraManager.camera_items = CreateCamera("Camera_items", sceneObjects);
		// Both post effects live on the room camera, camera_in.
		cameraManager.postEffect_ssao = cameraManager.camera_in.gameObject.AddComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>();
		cameraManager.postEffect_motionBlur = cameraManager.camera_in.gameObject.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
		// -1 has every bit set, so each of these masks includes all layers.
		cameraManager.layerMask_forCamera_editRoomSizes = -1;
		cameraManager.layerMask_forCamera_placeRoomItems = -1;
		cameraManager.layerMask_forCamera_panoram = -1;
		cameraManager.layerMask_forCamera_export = -1;
		links.parser.camera_forStickers = CreateCamera("Camera_forStickers", sceneObjects);

		// земля, на которой рисуется помещение
		links.ground = SceneObject("Ground", sceneObjects);
		links.ground.layer = LayerMask.NameToLayer("Ground");
		links.ground.AddComponent<MeshRenderer>();
		BoxCollider groundCollider = links.ground.AddComponent<BoxCollider>();
		// A 1000 by 1000 slab 0.01 thick, centred at y = -0.005, spans y from -0.01 to 0, so its
		// top surface lies exactly on the floor plane y = 0.
		groundCollider.center = new Vector3(0, -0.005f, 0);
		groundCollider.size = new Vector3(1000, 0.01f, 1000);

		// префабы
		links.tile_pr = Prefab("tile_pr", "Tile", typeof(Tile), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
		links.point_pr = Prefab("point_pr", "Point", typeof(Point), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
		// A 0.1 cube around the point's origin, matched by a collider of the same size.
		links.point_pr.GetComponent<MeshFilter>().sharedMesh = Box("point", new Vector3(-0.05f, -0.05f, -0.05f), new Vector3(0.05f, 0.05f, 0.05f));
		links.point_pr.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		links.wall_pr = Prefab("wall_pr", "Wall", typeof(MeshFilter), typeof(MeshRenderer), typeof(Wall));
		// Mesh for a wall with no opening; the same instance becomes roomCreator.meshNormalWall
		// below.
		links.wall_pr.GetComponent<MeshFilter>().sharedMesh = WallMesh("meshNormalWall", 0);
		links.wall_pr.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "wall" };
		// The Wall component's references point at the prefab's own transform and mesh filter.
		links.wall_pr.GetComponent<Wall>().wall_tr = links.wall_pr.transform;
		links.wall_pr.GetComponent<Wall>().meshFilter = links.wall_pr.GetComponent<MeshFilter>();
		links.wall_pr.AddComponent<BoxCollider>();
		// широкий коллайдер для выбора стены сверху при вставке двери и окна; включается только на это время
		BoxCollider extraCollider = Child(links.wall_pr, "ExtraCollider").AddComponent<BoxCollider>();
		// In wall coordinates, where thickness x runs from -1 to 0, this box spans x from -2 to 2
		// over the full height and length, so the wall is easier to hit from above.
		extraCollider.center = new Vector3(0, 0.5f, 0.5f);
		extraCollider.size = new Vector3(4, 1, 1);
		extraCollider.enabled = false;
		links.wall_pr.GetComponent<Wall>().extraCollider = extraCollider;
		// The three size prefabs share one layout built by SizePrefab and differ only in the Size
		// subclass.
		links.wallSize_pr = SizePrefab("wallSize_pr", typeof(WallSize));
		links.doorSize_pr = SizePrefab("doorSize_pr", typeof(DoorSize));
		links.windowSize_pr = SizePrefab("windowSize_pr", typeof(WindowSize));
		links.letter_tm_pr = Prefab("letter_tm_pr", "Default", typeof(TextMesh));
		// A child renderer behind the letter text, on the parent's layer.
		Child(links.letter_tm_pr, "letter_back", typeof(MeshRenderer));
		links.outLine_pr = Prefab("outLine_pr", "Default", typeof(MeshFilter), typeof(MeshRenderer));

		// значения инспектора
		GUIManager guiManager = links.guiManager;
		guiManager.guiMode = _mode;
		guiManager.oldOrientation = Orientation.Vertical; // первый SetScreen видит смену ориентации и задаёт область камеры
		// All five size steps are 0.1.
		guiManager.intervalIncreaseDoorSize = guiManager.intervalIncreaseItemSize = guiManager.intervalIncreaseRoomSize = guiManager.intervalIncreaseWallSize = guiManager.intervalIncreaseWindowSize = 0.1f;
		guiManager.guiManagerMobile_prefab = Prefab("GUIManagerMobile_prefab", "Default", typeof(GUIManagerMobile), typeof(StylesMobile), typeof(GUITexturesMobile));
		guiManager.guiManagerOnline_prefab = Prefab("GUIManagerOnline_prefab", "Default", typeof(GUIManagerOnline), typeof(StylesOnline), typeof(GUITexturesOnline));
		// Each GUI prefab's styles and textures point at components on the same object, so the
		// filling pass later gives those components their placeholders.
		GUIManagerMobile guiManagerMobile = guiManager.guiManagerMobile_prefab.GetComponent<GUIManagerMobile>();
		guiManagerMobile.styles = guiManagerMobile.GetComponent<StylesMobile>();
		guiManagerMobile.guitextures = guiManagerMobile.GetComponent<GUITexturesMobile>();
		GUIManagerOnline guiManagerOnline = guiManager.guiManagerOnline_prefab.GetComponent<GUIManagerOnline>();
		// All three Online style fields share the one StylesOnline component.
		guiManagerOnline.styles = guiManagerOnline.styles_belletro = guiManagerOnline.styles_callatix = guiManagerOnline.GetComponent<StylesOnline>();
		guiManagerOnline.guitextures = guiManagerOnline.GetComponent<GUITexturesOnline>();
		// The general GUI's style and texture components are added to its manager object in the
		// scene.
		links.guiManagerGeneral.styles = links.guiManagerGeneral.gameObject.AddComponent<StylesGeneral>();
		links.guiManagerGeneral.guitextures = links.guiManagerGeneral.gameObject.AddComponent<GUITexturesGeneral>();

		RoomCreator roomCreator = links.roomCreator;
		// Room defaults: walls start 0.1 thick and 2.5 high within the 2 to 4 height range, and a
		// side may be up to 10 long.
		roomCreator.roomMode = RoomMode.Bathroom;
		roomCreator.wallsWidth = 0.1f;
		roomCreator.wallsHeight = 2.5f;
		roomCreator.wallsHeightMin = 2f;
		roomCreator.wallsHeightMax = 4f;
		roomCreator.doorTopFloorSpaceMin = 0.1f;
		roomCreator.minDoorSpace = 0.05f;
		roomCreator.minWindowSpace = 0.1f;
		roomCreator.maxLengthOfSide = 10f;
		roomCreator.minLengthOfWall = 0.3f;
		roomCreator.maxSizeOfItem = 3f;
		roomCreator.offsetBetweenItemAndWall = 0.01f;
		roomCreator.hollowSide = Side.Up; // участки фартука - по верхнему краю стены
		roomCreator.standartRooms = StandartRooms();
		roomCreator.roomItems = RoomItems();
		// Wall meshes by opening type: 0 comes from the wall prefab, 1 is a door and 2 is a
		// window, as built by WallMesh.
		roomCreator.meshNormalWall = links.wall_pr.GetComponent<MeshFilter>().sharedMesh;
		roomCreator.meshDoorWall = WallMesh("meshDoorWall", 1);
		roomCreator.meshWindowWall = WallMesh("meshWindowWall", 2);
		roomCreator.itemDeleteButton_prefab = Prefab("itemDeleteButton_prefab", "ItemDeleteButton", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));

		Layouter layouter = links.layouter;
		layouter.tileDepth = 0.005f;
		layouter.tilesOffset = -0.001f;
		layouter.allowAutoCrop = true; // каждая стена и пол режутся по краям сразу после раскладки
		layouter.fullTile_mesh = Box("fullTile_mesh", new Vector3(0, 0, -1), new Vector3(1, 1, 0)); // плитка от угла: x, y от 0 до 1, лицо к -z
		// The tile prefab shares this mesh; its collider centre (0.5, 0.5, -0.5) is the centre of
		// that unit box.
		links.tile_pr.GetComponent<MeshFilter>().sharedMesh = layouter.fullTile_mesh;
		links.tile_pr.GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, -0.5f);
		// Sixteen grey levels i/15, from black at 0 to white at 15 (i = 5 gives 0.333); each level
		// has a named placeholder icon at the same index.
		for (int i = 0; i < 16; i++)
		{
			layouter.tilesIntervalColors.Add(new Color(i / 15f, i / 15f, i / 15f));
			layouter.tileColorIcons.Add(Placeholder("tileColorIcons_" + i));
		}

		Parser parser = links.parser;
		// With this scale, a source size of 1000 becomes 1.
		parser.sizeScale = 0.001f;
		parser.tileTextureDefault = Placeholder("tileTextureDefault");
		// The allowed-domains list is given as a one-line TextAsset.
		parser.allowedDomainsListFile = new TextAsset("http://tiles-vendor.example/") { name = "allowedDomainsListFile" };
		// Every *.bytes file in Data/DemoCollections under the program's base directory becomes a
		// demo collection named after the file without its extension; the folder has to exist,
		// because Directory.GetFiles throws otherwise.
		foreach (string demo in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data", "DemoCollections"), "*.bytes"))
		{
			parser.demoZipCollections.Add(new TextAsset(File.ReadAllBytes(demo)) { name = Path.GetFileNameWithoutExtension(demo) });
		}
		// стикеры коллекций: корень с надписью (шаблоны стикеров - пустые заготовки)
		parser.stickersRoot = SceneObject("StickersRoot", sceneObjects);
		parser.textMesh_forStickers = Child(parser.stickersRoot, "textMesh_forStickers", typeof(TextMesh), typeof(MeshRenderer)).GetComponent<TextMesh>();
		// The sticker text renderer gets its own named material.
		parser.textMesh_forStickers.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "textMesh_forStickers" };

		// страница дизайн-проекта: камеры, надписи, подписи смет (TextMesh) и плоскости
		ExportRoot exportRoot = links.exporter.exportRoot = SceneObject("ExportRoot", sceneObjects).AddComponent<ExportRoot>();
		// Each public field declared on ExportRoot gets a child of the same name: a non-Transform
		// field gets a child with that component type, and a Transform field gets a TextMesh child
		// when its name starts with "budgetLabel" or a MeshRenderer child otherwise, then receives
		// that child's transform.
		foreach (FieldInfo field in typeof(ExportRoot).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type part = field.FieldType != typeof(Transform) ? field.FieldType : field.Name.StartsWith("budgetLabel") ? typeof(TextMesh) : typeof(MeshRenderer);
			Component component = Child(exportRoot.gameObject, field.Name, part).GetComponent(part);
			// Any renderer on the child gets a material named after the field.
			if (component.GetComponent<Renderer>() != null) component.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = field.Name };
			field.SetValue(exportRoot, field.FieldType == typeof(Transform) ? component.transform : component);
		}
		links.exporter.budget_textMesh_prefab = Prefab("budget_textMesh_prefab", "Default", typeof(TextMesh));

		// прочие значения инспектора: стили, текстуры, материалы, шрифты - пустые заготовки с именами полей
		foreach (GameObject root in sceneObjects.Concat(prefabs))
		{
			// Covers inactive children, which at this point means every scene object, plus every
			// prefab child; because it runs after the explicit wiring, only fields that are still
			// null get placeholders.
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				FillInspectorValues(t.gameObject);
			}
		}
		// Clears whatever the filling pass may have put in this field.
		links.exporter.logoForExport = null; // логотип страниц Exporter выбирает сам по режиму

		// загрузка сцены завершена: Awake и OnEnable в порядке объектов
		foreach (GameObject go in sceneObjects)
		{
			// Objects wake in list order: Links, the roots, the managers in creation order, the
			// cameras, the ground, then the sticker and export roots; prefabs are not in the list,
			// so they are never activated here.
			go.SetActive(true);
		}
		return links;
	}

	static GameObject SceneObject(string _name, List<GameObject> _sceneObjects)
	{
		GameObject go = new GameObject(_name);
		// Created inactive so Awake and OnEnable wait for the final activation loop in
		// CreateScene.
		go.SetActive(false);
		_sceneObjects.Add(go);
		return go;
	}

	static T Manager<T>(Links _links, List<GameObject> _sceneObjects) where T : Component
	{
		// The manager object is named after its type and placed under managersRoot.
		GameObject go = SceneObject(typeof(T).Name, _sceneObjects);
		go.transform.parent = _links.managersRoot;
		T component = go.AddComponent<T>();
		// Only a public instance field named "links" of type Links is set; components without one
		// get no reference.
		FieldInfo linksField = typeof(T).GetField("links");
		if (linksField != null && linksField.FieldType == typeof(Links))
		{
			linksField.SetValue(component, _links);
		}
		return component;
	}

	static Camera CreateCamera(string _name, List<GameObject> _sceneObjects)
	{
		Camera camera = SceneObject(_name, _sceneObjects).AddComponent<Camera>();
		camera.fieldOfView = 60f;
		camera.nearClipPlane = 0.01f;
		camera.farClipPlane = 1000f;
		return camera;
	}

	/// <summary>
	/// Filled by Prefab, read by CreateScene's filling pass, and emptied at the start of
	/// CreateScene.
	/// </summary>
	static readonly List<GameObject> prefabs = new List<GameObject>();

	static GameObject Prefab(string _name, string _layer, params Type[] _components)
	{
		GameObject go = new GameObject(_name);
		PlayerLoop.MarkAsPrefab(go);
		// Kept out of sceneObjects, so the activation loop never wakes a prefab.
		prefabs.Add(go);
		// The layer is looked up by name; children created with Child copy it.
		go.layer = LayerMask.NameToLayer(_layer);
		foreach (Type t in _components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	static GameObject Child(GameObject _parent, string _name, params Type[] _components)
	{
		// The GameObject constructor adds the components; parenting with worldPositionStays false
		// keeps the child at the parent's local origin.
		GameObject go = new GameObject(_name, _components);
		go.transform.SetParent(_parent.transform, false);
		go.layer = _parent.layer;
		return go;
	}

	// Размерная линия: выносные линии, стрелки, средняя линия и поле с текстом
	static GameObject SizePrefab(string _name, Type _sizeType)
	{
		// Sizes are on the Default layer, and every part below is a child of the size object.
		GameObject go = Prefab(_name, "Default", _sizeType);
		Size size = (Size)go.GetComponent(_sizeType);
		size.extensionLineLeft = Child(go, "extensionLineLeft", typeof(MeshRenderer)).transform;
		size.extensionLineRight = Child(go, "extensionLineRight", typeof(MeshRenderer)).transform;
		size.sizeLineArrowLeft = Child(go, "sizeLineArrowLeft", typeof(MeshRenderer)).transform;
		size.sizeLineArrowRight = Child(go, "sizeLineArrowRight", typeof(MeshRenderer)).transform;
		size.sizeLineMiddle = Child(go, "sizeLineMiddle", typeof(MeshRenderer)).transform;
		size.outSizeLine = Child(go, "outSizeLine", typeof(MeshRenderer)).transform;
		// The text field has a text mesh, a renderer and a collider.
		size.sizeField = Child(go, "sizeField", typeof(TextMesh), typeof(MeshRenderer), typeof(BoxCollider)).transform;
		return go;
	}

	// Стандартные планировки (десять, по две строки окна выбора): прямоугольные ванные разных размеров, дверь в первой стене
	static List<StandartRoom> StandartRooms()
	{
		List<StandartRoom> rooms = new List<StandartRoom>();
		// Ten width-depth pairs: for 2 by 1.7 the corners are (0,0,0), (2,0,0), (2,0,-1.7),
		// (0,0,-1.7), so the room extends along +x and -z from the origin.
		float[,] sizes = { { 1.5f, 1.5f }, { 1.7f, 1.5f }, { 1.7f, 1.7f }, { 2f, 1.5f }, { 2f, 1.7f }, { 2f, 2f }, { 2.2f, 1.7f }, { 2.5f, 1.7f }, { 2.5f, 2f }, { 2.5f, 2.2f } };
		for (int i = 0; i < sizes.GetLength(0); i++)
		{
			float w = sizes[i, 0], d = sizes[i, 1];
			rooms.Add(new StandartRoom
			{
				roomIndex = i,
				roomDisplayIndex = i,
				enabled = true,
				doorWallIndex = 0,
				points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(w, 0, 0), new Vector3(w, 0, -d), new Vector3(0, 0, -d) }
			});
		}
		return rooms;
	}

	// Сантехника и мебель в порядке индексов, по которым к ним обращается GUI: имя, тип, выравнивание, размеры (м)
	static readonly object[,] roomItemsTable =
	{
		{ "Ванна", ItemType.Bath, ItemAlighMode.Auto, 1.7f, 0.6f, 0.75f }, { "Душевая кабина", ItemType.Shower, ItemAlighMode.Wall, 0.9f, 2f, 0.9f },
		{ "Угловая душевая кабина", ItemType.Shower, ItemAlighMode.Corner, 0.9f, 2f, 0.9f }, { "Унитаз", ItemType.Toilet, ItemAlighMode.Wall, 0.4f, 0.8f, 0.7f },
		{ "Унитаз со скрытым бачком", ItemType.Toilet, ItemAlighMode.Wall, 0.4f, 0.4f, 0.55f }, { "Раковина с тумбой и зеркалом", ItemType.Sink, ItemAlighMode.Wall, 0.6f, 1.8f, 0.45f },
		{ "Угловая ванна", ItemType.Bath, ItemAlighMode.Corner, 1.5f, 0.6f, 1.5f }, { "Стиральная машина", ItemType.Washing, ItemAlighMode.Wall, 0.6f, 0.85f, 0.6f },
		{ "Полотенцесушитель", ItemType.Towel, ItemAlighMode.Wall, 0.5f, 0.8f, 0.1f }, { "Окно", ItemType.Window, ItemAlighMode.Wall, 1.2f, 1.4f, 0.1f },
		{ "Дверь", ItemType.Door, ItemAlighMode.Wall, 0.7f, 2f, 0.1f }, { "Сантехнический короб", ItemType.Box, ItemAlighMode.Corner, 0.3f, 2.5f, 0.3f },
		{ "Раковина отдельно", ItemType.Sink, ItemAlighMode.Wall, 0.5f, 0.2f, 0.4f }, { "Раковина со столешницей", ItemType.Sink, ItemAlighMode.Wall, 1f, 0.85f, 0.5f },
		{ "Раковина с пьедесталом", ItemType.Sink, ItemAlighMode.Wall, 0.55f, 0.85f, 0.45f }, { "Раковина", ItemType.Sink, ItemAlighMode.Wall, 0.5f, 0.85f, 0.45f },
		{ "Унитаз в угол", ItemType.Toilet, ItemAlighMode.Corner, 0.45f, 0.8f, 0.7f }, { "Подвесной унитаз", ItemType.Toilet, ItemAlighMode.Wall, 0.36f, 0.4f, 0.55f },
		{ "Ванна на ножках", ItemType.Bath, ItemAlighMode.Wall, 1.7f, 0.7f, 0.75f }, { "Ванна угловая круглая с уголком", ItemType.Bath, ItemAlighMode.Corner, 1.5f, 0.6f, 1.5f },
		{ "Ванна круглая", ItemType.Bath, ItemAlighMode.Wall, 1.5f, 0.6f, 1.5f }, { "Душ стеклянное ограждение 1", ItemType.Shower, ItemAlighMode.Wall, 0.9f, 2f, 0.9f },
		{ "Душ стеклянное ограждение 2", ItemType.Shower, ItemAlighMode.Corner, 0.9f, 2f, 0.9f }, { "Душ бокс", ItemType.Shower, ItemAlighMode.Corner, 1f, 2.2f, 1f },
		{ "Душ стеклянное ограждение", ItemType.Shower, ItemAlighMode.Wall, 1.2f, 2f, 0.1f }, { "Душ в нише", ItemType.Shower, ItemAlighMode.Wall, 0.9f, 2f, 0.9f },
		{ "Душ поддон", ItemType.Shower, ItemAlighMode.Corner, 0.9f, 0.1f, 0.9f }, { "Душевая кабина 2", ItemType.Shower, ItemAlighMode.Wall, 1f, 2.2f, 1f },
		{ "Полотенцесушитель лесенка", ItemType.Towel, ItemAlighMode.Wall, 0.5f, 0.8f, 0.1f }, { "Шкаф", ItemType.Furniture, ItemAlighMode.Wall, 0.6f, 2f, 0.45f },
		{ "Пенал", ItemType.Furniture, ItemAlighMode.Wall, 0.35f, 1.8f, 0.35f }, { "Шкаф навесной", ItemType.Furniture, ItemAlighMode.Wall, 0.6f, 0.7f, 0.2f },
		{ "Радиатор", ItemType.Other, ItemAlighMode.Wall, 0.6f, 0.5f, 0.1f }, { "Душевая стойка", ItemType.Shower, ItemAlighMode.Wall, 0.3f, 2f, 0.2f },
		{ "Тумба", ItemType.Furniture, ItemAlighMode.Wall, 0.6f, 0.85f, 0.45f }, { "Писсуар", ItemType.Toilet, ItemAlighMode.Wall, 0.35f, 0.6f, 0.35f },
		{ "Бойлер", ItemType.Other, ItemAlighMode.Wall, 0.45f, 0.8f, 0.45f }, { "Зеркало", ItemType.Mirror, ItemAlighMode.Wall, 0.6f, 0.8f, 0.05f }
	};

	// Модель предмета: коллайдер по размерам, тело и значок вида сверху
	static List<RoomItem> RoomItems()
	{
		List<RoomItem> items = new List<RoomItem>();
		// The table columns are name, type, align mode, width, height and depth; the three numbers
		// must be boxed floats written with the f suffix, because the unboxing casts below throw
		// on any other numeric type.
		for (int i = 0; i < roomItemsTable.GetLength(0); i++)
		{
			string name = (string)roomItemsTable[i, 0];
			ItemType type = (ItemType)roomItemsTable[i, 1];
			Vector3 size = new Vector3((float)roomItemsTable[i, 3], (float)roomItemsTable[i, 4], (float)roomItemsTable[i, 5]);
			// Doors go on the Door layer, and every other item goes on the Item layer.
			GameObject model = Prefab("model_" + i, type == ItemType.Door ? "Door" : "Item", typeof(Item), typeof(BoxCollider));
			Item item = model.GetComponent<Item>();
			item.bCollider = model.GetComponent<BoxCollider>();
			item.bCollider.size = size;
			// The collider is raised by half its height so the item stands on y = 0; for the 1.7 x
			// 0.6 x 0.75 bath the centre is (0, 0.3, 0).
			item.bCollider.center = new Vector3(0, size.y / 2f, 0);
			GameObject body = Child(model, "body", typeof(MeshFilter), typeof(MeshRenderer));
			// The body box has the same footprint as the collider, centred in x and z with its
			// base at y = 0.
			body.GetComponent<MeshFilter>().sharedMesh = Box(name, new Vector3(-size.x / 2f, 0, -size.z / 2f), new Vector3(size.x / 2f, size.y, size.z / 2f));
			item.topIcon = Child(model, "topIcon", typeof(MeshFilter), typeof(MeshRenderer));
			// The top-view icon reuses the body mesh.
			item.topIcon.GetComponent<MeshFilter>().sharedMesh = body.GetComponent<MeshFilter>().sharedMesh;
			item.mirrorRoot = body;
			items.Add(new RoomItem
			{
				name = name,
				assetBundleName = name,
				model = model,
				roomItemType = type,
				roomItemAlignMode = (ItemAlighMode)roomItemsTable[i, 2],
				isCornerToilet = i == 16,
				allowLayoutOptions = type == ItemType.Bath || type == ItemType.Box,
				allowLayoutForItem = type == ItemType.Bath || type == ItemType.Box,
				allowComboAsTowel = type == ItemType.Towel,
				limitSize_min = new Vector3(0.1f, 0.1f, 0.05f),
				limitSize_max = new Vector3(3f, 3f, 3f),
				guiIcon_01 = Placeholder(name)
			});
		}
		return items;
	}

	// Пустая текстура-заготовка с именем поля
	static Texture2D Placeholder(string _name)
	{
		// A 4 by 4 texture that carries only its name.
		Texture2D texture = new Texture2D(4, 4);
		texture.name = _name;
		return texture;
	}

	static void FillInspectorValues(GameObject _go)
	{
		// материал сетки, которой в сцене не задан: пустая заготовка с именем объекта
		Renderer renderer = _go.GetComponent<Renderer>();
		// Only a renderer that has no material yet gets one.
		if (renderer != null && renderer.sharedMaterial == null) renderer.sharedMaterial = new Material(Shader.Find("Standard")) { name = _go.name };
		foreach (Component component in _go.GetComponents<Component>())
		{
			// Only components whose type is in this program's assembly are touched; engine and
			// library components keep their values.
			if (component.GetType().Assembly != typeof(Program).Assembly) continue;
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only null fields are filled, so values set earlier in CreateScene stay;
				// value-type fields come back boxed and are never null, so they are always left
				// alone.
				if (field.GetValue(component) != null) continue;
				if (field.FieldType == typeof(GUIStyle))
				{
					GUIStyle style = new GUIStyle { name = field.Name };
					style.normal.background = Placeholder(field.Name);
					field.SetValue(component, style);
				}
				else if (field.FieldType == typeof(Texture2D)) field.SetValue(component, Placeholder(field.Name));
				else if (field.FieldType == typeof(Texture2D[])) field.SetValue(component, Enumerable.Range(0, 16).Select(i => Placeholder(field.Name + "_" + i)).ToArray());
				else if (field.FieldType == typeof(Material)) field.SetValue(component, new Material(Shader.Find("Standard")) { name = field.Name });
				else if (field.FieldType == typeof(Font)) field.SetValue(component, new Font { name = field.Name });
				else if (field.FieldType.IsDefined(typeof(SerializableAttribute), false) && !field.IsNotSerialized && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					// System.Activator is written in full because the project has its own
					// Activator class.
					field.SetValue(component, System.Activator.CreateInstance(field.FieldType));
				}
			}
		}
	}

	static Mesh Box(string _name, Vector3 _min, Vector3 _max)
	{
		Mesh mesh = new Mesh();
		mesh.name = _name;
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		// One axis-aligned box built from six separate quads: 24 vertices and 36 indices.
		AddBox(vertices, triangles, _min, _max);
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		// The UVs are all zero; since the faces share no vertices, RecalculateNormals gives each
		// face a flat normal.
		mesh.uv = new Vector2[vertices.Count];
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}

	static void AddQuad(List<Vector3> _vertices, List<int> _triangles, Vector3 _a, Vector3 _b, Vector3 _c, Vector3 _d)
	{
		// Quad a-b-c-d becomes triangles (a,b,c) and (a,c,d), so the corner order decides which
		// side faces front.
		int start = _vertices.Count;
		_vertices.AddRange(new[] { _a, _b, _c, _d });
		_triangles.AddRange(new[] { start, start + 1, start + 2, start, start + 2, start + 3 });
	}

	static void AddBox(List<Vector3> _v, List<int> _t, Vector3 _min, Vector3 _max)
	{
		// The faces are added in the order min z, max z, min x, max x, max y, min y, and each
		// corner order makes its face look out of the box.
		Vector3 a = _min, g = _max;
		AddQuad(_v, _t, new Vector3(a.x, a.y, a.z), new Vector3(a.x, g.y, a.z), new Vector3(g.x, g.y, a.z), new Vector3(g.x, a.y, a.z));
		AddQuad(_v, _t, new Vector3(g.x, a.y, g.z), new Vector3(g.x, g.y, g.z), new Vector3(a.x, g.y, g.z), new Vector3(a.x, a.y, g.z));
		AddQuad(_v, _t, new Vector3(a.x, a.y, g.z), new Vector3(a.x, g.y, g.z), new Vector3(a.x, g.y, a.z), new Vector3(a.x, a.y, a.z));
		AddQuad(_v, _t, new Vector3(g.x, a.y, a.z), new Vector3(g.x, g.y, a.z), new Vector3(g.x, g.y, g.z), new Vector3(g.x, a.y, g.z));
		AddQuad(_v, _t, new Vector3(a.x, g.y, a.z), new Vector3(a.x, g.y, g.z), new Vector3(g.x, g.y, g.z), new Vector3(g.x, g.y, a.z));
		AddQuad(_v, _t, new Vector3(a.x, a.y, g.z), new Vector3(a.x, a.y, a.z), new Vector3(g.x, a.y, a.z), new Vector3(g.x, a.y, g.z));
	}

	// Стена в своих координатах: толщина x от -1 до 0, высота y от 0 до 1, длина z от 0 до 1.
	// Проём (0 - нет, 1 - дверь до половины высоты, 2 - окно) задаётся вершинами, которые Wall двигает по размерам двери и окна.
	static Mesh WallMesh(string _name, int _opening)
	{
		List<Vector3> v = new List<Vector3>();
		List<int> t = new List<int>();
		// The opening runs along the length z from 0.33 to 0.66; a door (1) runs from the floor to
		// 0.5 high, and a window (2) from 0.33 to 0.66.
		float z0 = 0.33f, z1 = 0.66f, yBottom = _opening == 1 ? 0f : 0.33f, yTop = _opening == 1 ? 0.5f : 0.66f;
		// Both broad faces, x = 0 and then x = -1, are built the same way.
		foreach (float x in new[] { 0f, -1f })
		{
			Vector3 A = new Vector3(x, 0, 0), B = new Vector3(x, 1, 0), C = new Vector3(x, 1, 1), D = new Vector3(x, 0, 1);
			if (_opening == 0)
			{
				AddQuad(v, t, A, B, C, D);
				continue;
			}
			// With an opening, each face is four quads around the hole, each joining one wall edge
			// to the matching hole edge.
			Vector3 h1 = new Vector3(x, yBottom, z0), h2 = new Vector3(x, yTop, z0), h3 = new Vector3(x, yTop, z1), h4 = new Vector3(x, yBottom, z1);
			AddQuad(v, t, A, B, h2, h1);
			AddQuad(v, t, B, C, h3, h2);
			AddQuad(v, t, C, D, h4, h3);
			AddQuad(v, t, D, A, h1, h4);
		}
		// Both faces added the same number of indices, so the second half of t is exactly the x =
		// -1 face, and swapping the last two indices of each triangle reverses its winding.
		for (int i = t.Count / 2; i < t.Count; i += 3) { int s = t[i + 1]; t[i + 1] = t[i + 2]; t[i + 2] = s; } // грань x = -1 смотрит наружу, к -x
		// The top face, then the end faces at z = 0 and z = 1.
		AddQuad(v, t, new Vector3(-1, 1, 0), new Vector3(-1, 1, 1), new Vector3(0, 1, 1), new Vector3(0, 1, 0));
		AddQuad(v, t, new Vector3(-1, 0, 0), new Vector3(-1, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 0));
		AddQuad(v, t, new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(-1, 1, 1), new Vector3(-1, 0, 1));
		if (_opening != 0)
		{
			// The two sides of the opening, at z0 and z1, and its top face at yTop.
			AddQuad(v, t, new Vector3(0, yBottom, z0), new Vector3(0, yTop, z0), new Vector3(-1, yTop, z0), new Vector3(-1, yBottom, z0));
			AddQuad(v, t, new Vector3(-1, yBottom, z1), new Vector3(-1, yTop, z1), new Vector3(0, yTop, z1), new Vector3(0, yBottom, z1));
			AddQuad(v, t, new Vector3(0, yTop, z0), new Vector3(0, yTop, z1), new Vector3(-1, yTop, z1), new Vector3(-1, yTop, z0));
		}
		Mesh mesh = new Mesh();
		mesh.name = _name;
		mesh.vertices = v.ToArray();
		mesh.triangles = t.ToArray();
		mesh.uv = new Vector2[v.Count];
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}
}
