/*
 * Tests of room editing in Mobile mode, fed through TestProgram input commands aimed at GUI
 * rectangles or at world points projected to the screen. Results are read back from the room model
 * through Links: walls, points, floor, items, hollows and tiles. At converts world coordinates
 * into the top-left-origin screen coordinates the command runner expects, and Lengths reads wall
 * lengths rounded to centimetres. The tests cover a standard room, drawing by points with
 * rejection of crossing walls, entering sizes, doors and windows, kitchen apron areas, items, the
 * camera, and the checks made on a concave floor and on items after a resize.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Работы с помещением от старта в режиме Mobile командами ввода, и правила, на которых они стоят
public class RoomTests
{
	static Links Start() { return TestProgram.StartWithoutTips(); }

	static void Run(params string[] _commands) { TestProgram.Run(_commands); }

	/// <summary>
	/// Three frames after each click let the GUI redraw before the next command or assertion reads
	/// it.
	/// </summary>
	static void Click(string _text) { Run("click \"" + _text + "\"", "frames 3"); }

	// размер в окне: нажатие на поле, ввод с экранной клавиатуры, Enter
	internal static void Enter(string _field, string _value) { Run("click " + _field, "frames 3", "type \"" + _value + "\"", "key Return", "frames 5"); }

	// точка экрана (GUI) для точки мира: в окнах помещения - по камере в их области, иначе по экрану
	static string At(Links _links, float _x, float _y, float _z)
	{
		Vector3 world = new Vector3(_x, _y, _z);
		Camera camera = _links.cameraManager.camera_in;
		// In the main view the camera fills the screen, so the screen point only needs y flipped
		// from bottom-origin to top-origin.
		if (_links.general.currentState == SanvizState.MainOnline)
		{
			Vector3 s = camera.WorldToScreenPoint(world);
			return Mathf.Round(s.x) + " " + Mathf.Round(Screen.height - s.y);
		}
		// In the items and sizes windows the camera draws into an area inside the window, so the
		// viewport point is scaled into that area and offset by both origins.
		Rect window = _links.general.currentState == SanvizState.PlaceRoomItems ? _links.guiManager.roomItemsWindow_rect : _links.guiManager.rectRoomSizesWindow;
		Rect area = _links.guiManager.GetCameraRect();
		Vector3 v = camera.WorldToViewportPoint(world);
		// e.g. viewport (0.5, 0.25), window at (100, 50), area (10, 20, 800, 600) gives x = 100 +
		// 10 + 400 = 510 and y = 50 + 20 + 0.75 × 600 = 520.
		return Mathf.Round(window.xMin + area.xMin + v.x * area.width) + " " + Mathf.Round(window.yMin + area.yMin + (1 - v.y) * area.height);
	}

	/// <summary>
	/// Rounded to whole pixels so the result can be used directly in a command string.
	/// </summary>
	internal static string Center(Rect _rect) { return Mathf.Round(_rect.center.x) + " " + Mathf.Round(_rect.center.y); }

	/// <summary>
	/// Rounding to two decimals absorbs float noise, so 1.4999 compares equal to 1.5 in the array
	/// assertions.
	/// </summary>
	static float[] Lengths(Links _links) { return _links.roomCreator.GetWalls(GetWallsMode.Walls).Select(w => (float)System.Math.Round(w.GetWallLength_base(), 2)).ToArray(); }

	/// <summary>
	/// Tolerance is 1 mm of Euclidean distance; the message shows both vectors with three decimals.
	/// </summary>
	static void Near(Vector3 _expected, Vector3 _actual) { Assert.True(Vector3.Distance(_expected, _actual) < 0.001f, _expected.ToString("F3") + " != " + _actual.ToString("F3")); }

	static Wall W(Links _links, int _index) { return _links.roomCreator.GetWalls(GetWallsMode.Walls)[_index]; }

	[Fact]
	public void StandardRoomChosenInRoomsWindow()
	{
		Links links = Start();
		Click("changeRoom_buttonIcon");
		Click("rooms_3");
		Click("Сохранить и закрыть");
		Run("wait 3");

		Assert.Equal(SanvizState.MainOnline, links.general.currentState);
		// The third standard room is a 2 × 1.5 m rectangle with one door on its first wall, and
		// after layout every wall has tiles.
		Assert.Equal(new[] { 2f, 1.5f, 2f, 1.5f }, Lengths(links));
		Assert.Single(W(links, 0).doors);
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.All), w => Assert.NotEmpty(w.tiles));
	}

	[Fact]
	public void BathroomDrawnByPoints()
	{
		Links links = Start();
		Click("changeRoom_buttonIcon");
		Click("Нарисовать свою");

		// крест-накрест: стены пересекаются
		foreach (Vector2 p in new[] { new Vector2(0, 0), new Vector2(2, -1.5f), new Vector2(2, 0), new Vector2(0, -1.5f), new Vector2(0, 0) })
		{
			Run("click " + At(links, p.x, 0, p.y), "frames 2");
		}
		Assert.Contains("Взаимопересечения стен недопустимы", TestProgram.Screen());
		Assert.False(links.roomCreator.roomCreated);
		Click("Закрыть");

		// точка ставится нажатием и ведётся до отпускания
		Run("click " + At(links, 0, 0, 0), "frames 2", "drag " + At(links, 1, 0, 0) + " " + At(links, 2, 0, 0), "frames 2");
		// The press places a point at x = 1 and the drag carries it to x = 2 instead of adding
		// points, so only two points exist; the following lengths confirm the second point ended
		// at (2, 0).
		Assert.Equal(2, links.roomCreator.roomPoints.Count);
		foreach (Vector2 p in new[] { new Vector2(2, -1.5f), new Vector2(0, -1.5f), new Vector2(0, 0) })
		{
			Run("click " + At(links, p.x, 0, p.y), "frames 2");
		}
		// Clicking the origin again closes the outline into the 2 × 1.5 m room.
		Assert.True(links.roomCreator.roomCreated);
		Assert.Equal(new[] { 2f, 1.5f, 2f, 1.5f }, Lengths(links));
		Assert.NotNull(links.roomCreator.floor);

		Click("Сбросить");
		Assert.Empty(links.roomCreator.roomPoints);
		Assert.False(links.roomCreator.roomCreated);

		// последняя точка убирается в окне рисования онлайн-версии
		using (TestServer server = new TestServer())
		{
			// A separate online launch is made inside the server scope. Three points followed by
			// removing the last one leave two.
			links = BudgetTests.StartOnline(server, "Demo Brand", string.Empty);
			Click("Планировка");
			Click("НАРИСОВАТЬ");
			foreach (Vector2 p in new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, -1.5f) })
			{
				Run("click " + At(links, p.x, 0, p.y), "frames 2");
			}
			Click("Убрать посл. точку");
			Assert.Equal(2, links.roomCreator.roomPoints.Count);
		}
	}

	[Fact]
	public void WallLengthsAndCeilingEntered()
	{
		Links links = Start();
		Click("editRoomSizes_buttonIcon");
		Enter(Center(W(links, 0).wallSize.guiSizeRect), "300");
		// The first wall becomes 300 cm and the second 150 cm; the walls opposite follow, giving
		// 3, 1.5, 3, 1.5.
		Enter(Center(W(links, 1).wallSize.guiSizeRect), "150");

		Assert.Equal(new[] { 3f, 1.5f, 3f, 1.5f }, Lengths(links));
		Near(new Vector3(3, 2.5f, -0.7f), links.roomCreator.roomPoints[1].transform.position); // сдвигается стена напротив
		// Points lie at y 2.5, the wall height; points 1 and 2 are 1.5 m apart along z, matching
		// the new second wall.
		Near(new Vector3(3, 2.5f, -2.2f), links.roomCreator.roomPoints[2].transform.position);
		Near(new Vector3(1, 1.5f, 3), links.roomCreator.floor.transform.localScale);

		// ноль: стена с дверью не короче двери с зазорами
		Enter(Center(W(links, 0).wallSize.guiSizeRect), "0");
		// With the default door, the shortest length allowed comes out at 0.8 m.
		Assert.Equal(0.8f, W(links, 0).GetWallLength_base(), 3);

		// The ceiling is edited through the button labelled with its current 250 cm. 270 then sets
		// every wall's y scale and every point's height to 2.7.
		Click("250 см.");
		Run("type \"270\"", "key Return", "frames 5");
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.Walls), w => Assert.Equal(2.7f, w.transform.localScale.y, 3));
		Assert.All(links.roomCreator.roomPoints, p => Assert.Equal(2.7f, p.transform.position.y, 3));
	}

	[Fact]
	public void DoorAndWindowAddedAndMoved()
	{
		Links links = Start();
		Click("editRoomSizes_buttonIcon");
		Click("editRoom_addWindowIcon");
		// The field labelled with the default 1200 mm takes 1000, which becomes a windowWidth of 1
		// m.
		Enter("\"1200 мм.\"", "1000"); // ширина окна
		Click("Продолжить");
		// Twenty frames let placement mode start before the click near the third wall.
		Run("frames 20", "click " + At(links, 1.25f, 2.5f, -2.08f), "frames 5"); // у стены, не на ней: широкий коллайдер
		Item window = Assert.Single(W(links, 2).windows);
		Assert.Equal(1f, window.windowWidth, 3);

		// расстояния от начала стены - по надписям размеров, ширина двери - в поле окна
		Enter(Center(window.windowSize.guiSizeRect), "30");
		Item door = W(links, 0).doors[0];
		Enter(Center(door.doorSize.guiSizeRect), "50");
		Enter("\"70 см.\"", "80");
		Assert.Equal(0.3f, window.windowPosition, 3);
		Assert.Equal(0.5f, door.doorPosition, 3);
		Assert.Equal(0.8f, door.doorWidth, 3);
		Wall doorWall = W(links, 0);
		// Vertex z is normalized by the 2.5 m wall length: the left edge is 0.5 / 2.5 = 0.2 and
		// the right edge is (0.5 + 0.8) / 2.5 = 0.52.
		Assert.Equal(0.5f / 2.5f, doorWall.wallVertices[doorWall.verticesForChangeWidth_left_forDoor[0]].z, 3); // проём в сетке стены
		Assert.Equal(1.3f / 2.5f, doorWall.wallVertices[doorWall.verticesForChangeWidth_right_forDoor[0]].z, 3);

		// плитка в проёмах после раскладки: целые внутри скрыты (окно 100x140 см в 40 см от пола - 9 плиток 25x40, дверь
		// 80x200 - 12), на краях обрезаны по ним (слева от окна - куски по 5 см)
		Click("Сохранить и закрыть");
		Run("wait 3");
		Assert.Equal(9, W(links, 2).tiles.Count(t => t.isTileHidden && t.isTileInArea && t.tileType == TileType.Face_01));
		Assert.Equal(12, W(links, 0).tiles.Count(t => t.isTileHidden && t.isTileInArea && t.tileType == TileType.Face_01));
		// Cut tiles are counted by their 0.05 m width with 1 mm tolerance, only among tiles left
		// visible.
		Assert.Equal(3, W(links, 2).tiles.Count(t => !t.isTileHidden && Mathf.Abs(t.tileSize.x - 0.05f) < 0.001f));
		Click("editRoomSizes_buttonIcon");

		Click("editRoom_addDoorIcon");
		Click("Продолжить");
		// A second door on the first wall is refused with a message, and the door count stays one.
		Run("frames 20", "click " + At(links, 1.25f, 2.5f, 0), "frames 5");
		Assert.Contains("На этой стене уже есть дверь", TestProgram.Screen());
		Assert.Single(W(links, 0).doors);
	}

	// изображения камер стен в окне стен фартука (текстуры без имени) по порядку стен
	static Rect WallImage(int _index)
	{
		// Unnamed textures in the screen dump, in order of appearance. An index past the last
		// match makes the MatchCollection indexer throw.
		Match m = Regex.Matches(TestProgram.Screen(), @"^Texture \[(\d+),(\d+),(\d+),(\d+)\]$", RegexOptions.Multiline)[_index];
		return new Rect(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
	}

	[Fact]
	public void KitchenApronWithHollow()
	{
		Links links = Start();
		Click("Кухонный");
		// Three points give an apron of two walls; "Далее" moves on to tuning the walls.
		foreach (Vector2 p in new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, -1.5f) })
		{
			Run("click " + At(links, p.x, 0, p.y), "frames 2");
		}
		Click("Далее");
		Assert.Equal(KitchenCreateStep.TuneWalls, links.roomCreator.kitchenCreateStep);
		// The height field labelled with its default 60 cm takes 80, giving a 0.8 m wall.
		Enter("\"60 см.\"", "80");
		Assert.Equal(0.8f, W(links, 0).GetWallHeight_base(), 3);

		Click("Добавить участок");
		Rect image = WallImage(0);
		// Clicking the first wall's image selects it; the three fields are then hit at fixed
		// coordinates and 1024 1176 confirms.
		Run("click " + Center(image), "frames 5");
		Enter("634 938", "50"); // длина, высота, отступ от левого края
		Enter("1024 938", "20");
		Enter("1414 938", "30");
		Run("click 1024 1176", "frames 5");
		Hollow hollow = Assert.Single(W(links, 0).hollows);
		Assert.Equal(0.3f, hollow.hollowPosition, 3);
		Assert.Equal(0.5f, hollow.width, 3);

		// участок тянется за пальцем вдоль стены
		Rect r = hollow.rectInViewport;
		// rectInViewport is normalized to the wall image, so it is mapped to pixels through the
		// image rect; the target is 0.2 of the image width further right.
		string from = Mathf.Round(image.xMin + r.center.x * image.width) + " " + Mathf.Round(image.yMin + r.center.y * image.height);
		string to = Mathf.Round(image.xMin + (r.center.x + 0.2f) * image.width) + " " + Mathf.Round(image.yMin + r.center.y * image.height);
		Run("move " + from, "frames 2", "drag " + from + " " + to, "frames 2");
		// The area starts at 0.3 and must end past 0.8 after the drag.
		Assert.True(hollow.hollowPosition > 0.8f);
		Assert.True(hollow.height > 0); // "Добавить" - участок наружу

		// "Вырезать": выемка; отступ за краем стены 150 см - участок у её конца
		Click("Вырезать участок");
		Run("click " + Center(WallImage(1)), "frames 5");
		Enter("634 938", "40");
		Enter("1024 938", "20");
		Enter("1414 938", "200");
		Run("click 1024 1176", "frames 5");
		Hollow cut = Assert.Single(W(links, 1).hollows);
		Assert.True(cut.height < 0);
		// The 200 cm offset is limited so the 40 cm area ends at the 1.5 m wall end: 1.5 − 0.4 =
		// 1.1.
		Assert.Equal(1.5f - 0.4f, cut.hollowPosition, 2);

		Click("Сохранить и закрыть");
		Run("wait 3");
		Assert.Equal(SanvizState.MainOnline, links.general.currentState);
		Assert.Equal(RoomMode.Kitchen, links.roomCreator.roomMode);
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.Walls), w => Assert.NotEmpty(w.tiles));
	}

	/// <summary>
	/// Looks up the icon of the catalog entry with that index in roomItems; First throws if no icon
	/// for it is listed.
	/// </summary>
	static string Icon(Links _links, int _roomItem) { return Center(_links.inputManager.itemIconRects.First(i => i.item == _links.roomCreator.roomItems[_roomItem]).rect); }

	[Fact]
	public void ItemsAtWallAndCornerBoxGetsMiniWalls()
	{
		Links links = Start();
		Click("placeRoomItems_buttonIcon");
		Run("drag " + Icon(links, 11) + " " + At(links, 2.3f, 0, -2f), "frames 3"); // короб - в ближайший угол
		Run("drag " + Icon(links, 3) + " " + At(links, 1.25f, 0, -1.9f), "frames 3"); // унитаз - к стене
		Item box = links.roomCreator.items.Single(i => i.roomItem_01.roomItemType == ItemType.Box);
		Item toilet = links.roomCreator.items.Single(i => i.roomItem_01.roomItemType == ItemType.Toilet);
		Assert.Equal(links.roomCreator.roomPoints[2], box.alignPoint);
		// The y component is subtracted so only the horizontal centre is compared.
		Near(new Vector3(2.34f, 0, -2.04f), box.bCollider.bounds.center - Vector3.up * box.bCollider.bounds.center.y); // с зазором от стен
		Assert.Equal(W(links, 2), toilet.alignWall_01);
		Assert.Equal(-2.2f + 0.35f + 0.01f, toilet.transform.position.z, 3); // у стены с зазором

		Vector3 button = toilet.deleteButton.transform.position;
		// The delete button is clicked through the projection of its world position.
		Run("click " + At(links, button.x, button.y, button.z), "frames 3");
		Assert.DoesNotContain(toilet, links.roomCreator.items);

		Click("и закрыть");
		Run("wait 3");
		// After layout the corner box has six mini walls, and at least one of them is tiled.
		Assert.Equal(6, box.miniWalls.Count);
		Assert.Contains(box.miniWalls, w => w.tiles.Count > 0);
	}

	[Fact]
	public void CameraRotateZoomViewsAndEditWall()
	{
		Links links = Start();
		Camera camera = links.cameraManager.camera_in;
		// The target is the room centre raised 1.25 m; its distance to the start position is the
		// orbit radius.
		Vector3 overview = camera.transform.position, target = links.roomCreator.roomCenter + Vector3.up * 1.25f;
		float distance = Vector3.Distance(overview, target);

		Run("press 1990 1190", "frames 10", "release 1990 1190", "frames 2"); // джойстик вправо
		Assert.NotEqual(overview, camera.transform.position);
		// Rotating with the joystick must keep the radius to two decimals, while zooming must
		// shorten it by more than 0.5 m.
		Assert.Equal(distance, Vector3.Distance(camera.transform.position, target), 2);
		Run("press 1658 1332", "frames 10", "release 1658 1332", "frames 2"); // ближе
		Assert.True(Vector3.Distance(camera.transform.position, target) < distance - 0.5f);

		// вид сверху в окне размеров, обзор по возвращении на весь экран
		Click("editRoomSizes_buttonIcon");
		// The sizes window switches to an orthographic top-down view; leaving it restores
		// perspective, the start position and a full-screen pixel rect.
		Assert.True(camera.orthographic);
		Near(new Vector3(90, 0, 0), camera.transform.eulerAngles);
		Click("Сохранить и закрыть");
		Run("wait 2");
		Assert.False(camera.orthographic);
		Near(overview, camera.transform.position);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), camera.pixelRect);

		// камера стены: долгое нажатие на плитку, меню, смещение стрелкой
		Wall wall = W(links, 2);
		// The point is 1.25 m up and just in front of the third wall; holding it for one second
		// opens the tile menu.
		string tile = At(links, 1.25f, 1.25f, -2.19f);
		Run("press " + tile, "wait 1", "release " + tile, "frames 3");
		Click("Редактировать стену");
		Camera wallCamera = links.cameraManager.camera_wall;
		Assert.Equal(wall, links.layouter.selectedWall);
		// The wall camera stands 1.25 m along the wall's forward, 1.25 m up and 1 m along its
		// right from the wall origin.
		Near(wall.transform.position + wall.transform.forward * 1.25f + Vector3.up * 1.25f + wall.transform.right, wallCamera.transform.position);
		Vector3 start = wallCamera.transform.position;
		Run("press 503 297", "frames 10", "release 503 297", "frames 2");
		Assert.True(Vector3.Distance(start, wallCamera.transform.position) > 0.1f);
	}

	// Правила: пол по точкам вогнутой комнаты (треугольники, развёртка), сантехника, которая не помещается после правки размеров, убирается
	[Fact]
	public void Rules_ConcaveFloorAndItemsValidatedAfterResize()
	{
		Links links = Start();
		RoomCreator rc = links.roomCreator;
		Click("changeRoom_buttonIcon");
		Click("Нарисовать свою");
		// An L shape: a 3 × 1 strip plus a 1 × 1 leg, so the floor area must be 4.
		foreach (Vector3 p in new[] { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(3, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, -2), new Vector3(0, 0, -2) })
		{
			rc.CreatePoint(p, string.Empty);
		}
		// Points are created through RoomCreator directly rather than by clicks, then the outline
		// is closed.
		rc.CloseWall(false);

		Mesh floor = rc.floor.wall_tr.GetComponent<MeshFilter>().sharedMesh;
		float area = 0;
		// Triangle areas are summed as half the cross-product magnitude, so the 4 m² total holds
		// only if the triangulation covers the concave notch without overlaps or gaps.
		for (int i = 0; i < floor.triangles.Length; i += 3)
		{
			Vector3 a = floor.vertices[floor.triangles[i]], b = floor.vertices[floor.triangles[i + 1]], c = floor.vertices[floor.triangles[i + 2]];
			area += Vector3.Cross(b - a, c - a).magnitude / 2;
		}
		Assert.Equal(4f, area, 3);

		Click("Сохранить и закрыть");
		Run("wait 2");
		Click("placeRoomItems_buttonIcon");
		// The bath from catalog entry 0 is placed 1.5 m along the 3 m first wall and survives the
		// first validation.
		Item bath = rc.CreateItem(rc.roomItems[0]);
		bath.AlignToWall(W(links, 0));
		bath.SetPositionAlongWall(1.5f);
		rc.selectedItem = null; // отпущена
		Click("и закрыть");
		Run("wait 2");
		Assert.Contains(bath, rc.items);

		Click("editRoomSizes_buttonIcon");
		// Shrinking the first wall to 150 cm leaves no room for the bath, so saving the sizes
		// removes it from items.
		Enter(Center(W(links, 0).wallSize.guiSizeRect), "150");
		Click("Сохранить и закрыть");
		Run("wait 2");
		Assert.DoesNotContain(bath, rc.items);
	}
}
