/*
 * Drives the app through TestProgram text commands (click, drag, press/wait/release, type, key,
 * frames, wait) and then checks the scene objects reached through Links: walls, tiles, border
 * rows, pannos and grout settings. Each test starts the program with Start. It finds tiles by
 * fractions of a wall's layout with TileAt, turns tile-local points into GUI coordinates with Gui
 * or At, drops palette cells with Drop and picks context-menu rows with Menu. Steps inside a test
 * depend on their order: later steps reuse tiles, toggles and collection changes left by earlier
 * ones. AddTic edits the selected collection so that the sixth palette cell holds a resized copy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Работы с плиткой от старта в режиме Mobile командами ввода, и правила, на которых они стоят
public class TileTests
{
	// клетки палитры демо-коллекции; шестая - плитка, которую тест добавляет в коллекцию
	const string White = "110 320", FloorTile = "110 690", Border = "290 750", Decor = "110 1060", Sixth = "290 1100";
	/// <summary>
	/// Tile names are compared verbatim after dropping the White cell.
	/// </summary>
	const string WhiteName = "Demo Wall White 20x30";

	/// <summary>
	/// Every test calls this first and then reads all scene state through the returned links.
	/// </summary>
	static Links Start() { return TestProgram.StartWithoutTips(); }

	/// <summary>
	/// Commands run in the order given.
	/// </summary>
	static void Run(params string[] _commands) { TestProgram.Run(_commands); }

	/// <summary>
	/// The text is wrapped in quotes, and three frames pass so the UI reacts before the next
	/// command or assertion.
	/// </summary>
	static void Click(string _text) { Run("click \"" + _text + "\"", "frames 3"); }

	// 0-3 стены, 4 пол
	static Wall W(Links _links, int _index) { return _links.roomCreator.GetWalls(GetWallsMode.AllPlusMini)[_index]; }

	// точка на экране (GUI) для точки плитки в её координатах (0..1, лицо -1)
	static string Gui(Tile _tile, Vector3 _local)
	{
		// The tile-local point goes to world space and then to screen space, where y is measured
		// from the bottom.
		Vector3 s = _tile.links.cameraManager.camera_in.WorldToScreenPoint(_tile.transform.TransformPoint(_local));
		// GUI y runs down from the top, hence Screen.height - s.y; rounding gives integer
		// coordinates for the command string, e.g. height 1080 and s.y 300.4 give y 780.
		return Mathf.Round(s.x) + " " + Mathf.Round(Screen.height - s.y);
	}

	/// <summary>
	/// The centre of the tile face; z -1 puts the point in front of the face.
	/// </summary>
	static string At(Tile _tile) { return Gui(_tile, new Vector3(0.5f, 0.5f, -1f)); }

	// видимая плитка стены, ближайшая к долям ширины и высоты её раскладки
	static Tile TileAt(Links _links, int _wall, float _fx, float _fy)
	{
		// Walls come from W, so index 4 is the floor.
		Wall w = W(_links, _wall);
		// Lerp maps the fractions onto the layout bounds, e.g. xMin 0, xMax 2.5 and fx 0.5 give x
		// 1.25.
		Vector3 p = w.tilesRoot.TransformPoint(new Vector3(Mathf.Lerp(w.tilesRoot_xMin, w.tilesRoot_xMax, _fx), Mathf.Lerp(w.tilesRoot_yMin, w.tilesRoot_yMax, _fy), 0));
		// Hidden tiles are skipped, so a point in a door opening returns the nearest visible tile;
		// First throws if no visible tile exists.
		return w.tiles.Where(t => !t.isTileHidden).OrderBy(t => Vector3.Distance(t.transform.TransformPoint(new Vector3(0.5f, 0.5f, 0)), p)).First();
	}

	/// <summary>
	/// The drag runs from a palette cell to a GUI point, and each answer is clicked in turn; no
	/// answers are passed when no dialog is expected.
	/// </summary>
	static void Drop(string _cell, string _target, params string[] _answers)
	{
		Run("drag " + _cell + " " + _target, "frames 3");
		foreach (string answer in _answers) Click(answer);
	}

	// долгое нажатие открывает контекстное меню
	static void Menu(Tile _tile, string _row)
	{
		// Press and release use the same point so the gesture is a hold, not a drag.
		string p = At(_tile);
		// The one-second wait makes it a long press, which opens the context menu.
		Run("press " + p, "wait 1", "release " + p, "frames 3");
		Click(_row);
	}

	// кнопка поворота бордюра в палитре (бордюр - первая клетка с ней)
	static void RotateBorder()
	{
		// Clicks the centre of the control's rect.
		Rect r = TestProgram.Control("rotateTic_buttonIcon");
		Run("click " + r.center.x + " " + r.center.y, "frames 2");
	}

	static void Hold(Rect _rect, float _seconds)
	{
		string p = _rect.center.x + " " + _rect.center.y;
		// Invariant culture keeps 0.5 as "0.5" rather than "0,5" under a comma-decimal locale; a
		// longer hold keeps the pressed button acting longer.
		Run("press " + p, "wait " + _seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "release " + p, "frames 3");
	}

	// копия бордюра или декора коллекции другого размера, в палитре шестой клеткой
	static TileInCollection AddTic(Links _links, TicType _type, string _name, float _x, float _y, LayoutOrientation _orientation)
	{
		// Only the first tic of the given type is copied, and the copy is then renamed and
		// resized.
		TileInCollection tic = _links.parser.selectedCollection.tics.First(t => t.ticType == _type).ShallowCopy();
		tic.ticName = _name;
		// The ID "added" marks the copy so that the RemoveAll below drops any earlier copy, which
		// leaves exactly one added tic at the end of the list.
		tic.ticID = "added";
		tic.ticSize = new Vector2(_x, _y);
		tic.ticOrientation = _orientation;
		_links.parser.selectedCollection.tics.RemoveAll(t => t.ticID == "added");
		_links.parser.selectedCollection.tics.Add(tic);
		// The palette is rebuilt from the changed collection, and two frames let it redraw before
		// the sixth cell is dragged.
		_links.general.SetTicCellsPalette_selectedCollection();
		Run("frames 2");
		return tic;
	}

	/// <summary>
	/// Only visible tiles count.
	/// </summary>
	static int Count(Wall _wall, TicType _type) { return _wall.tiles.Count(t => t.tic.ticType == _type && !t.isTileHidden); }

	[Fact]
	public void FirstLayout_ResetToEmptyAndStandard_TurnOrientation()
	{
		Links links = Start();
		// The standard layout has a middle horizontal border row on each of the four walls.
		for (int i = 0; i < 4; i++) Assert.Contains(W(links, i).borderRows, r => r.borderAlign == BorderAlign.MiddleHorizontalBorder);

		// угловые куски стен обрезаны, не скрыты; скрыты только целые плитки в проёме двери 70x200 (8 плиток и 2 бордюра);
		// пол 2,5 x 2,2 м плиткой 33x33 обрезан по стенам: последний столбец и ряд
		for (int i = 0; i < 4; i++) Assert.True(TileAt(links, i, 0f, 1f).isTileCropped);
		// Per the comment above, the ten hidden tiles are eight tiles and two borders, and all of
		// them lie in wall 0's door opening.
		Assert.Equal(10, Enumerable.Range(0, 4).Sum(i => W(links, i).tiles.Count(t => t.isTileHidden)));
		Assert.Equal(10, W(links, 0).tiles.Count(t => t.isTileHidden && t.isTileInArea));
		// 250/33 gives 8 columns and 220/33 gives 7 rows, so the last column (7) plus the last row
		// (8) minus the shared corner makes 14 cropped tiles.
		Assert.Equal(14, W(links, 4).tiles.Count(t => t.isTileCropped && !t.isTileHidden));

		Menu(TileAt(links, 2, 0.5f, 0.5f), "Сбросить раскладку полностью");
		// The toggle stays on for the later dialogs in this test.
		TestProgram.ToggleRightOf("Применить ко всем стенам");
		Click("Да");
		// All five surfaces, floor included, end up holding only dummy tics.
		for (int i = 0; i < 5; i++) Assert.All(W(links, i).tiles, t => Assert.True(t.tic.ticIsDummy));

		Menu(TileAt(links, 2, 0.5f, 0.5f), "Сбросить раскладку на стандартную");
		Click("Да"); // "ко всем стенам" осталось выбранным
		for (int i = 0; i < 4; i++) Assert.Contains(W(links, i).borderRows, r => r.borderAlign == BorderAlign.MiddleHorizontalBorder);
		// The standard reset brings back face tiles on the wall and floor tiles on the floor.
		Assert.True(Count(W(links, 2), TicType.Face) > 0 && Count(W(links, 4), TicType.Floor) > 0);

		Menu(TileAt(links, 2, 0.5f, 0.5f), "Изменить ориентацию раскладки");
		Click("Да");
		// Wall 2 turns horizontal and its Face_01 tiles take horizontal tics, while wall 3 keeps
		// vertical.
		Assert.Equal(LayoutOrientation.Horizontal, W(links, 2).layoutOrientation);
		Assert.All(W(links, 2).tiles.Where(t => t.tileType == TileType.Face_01), t => Assert.Equal(LayoutOrientation.Horizontal, t.tic.ticOrientation));
		Assert.Equal(LayoutOrientation.Vertical, W(links, 3).layoutOrientation);

		// комната 264 x 231 см: на полу ровно 8 x 7 целых плиток 33x33, угловые у правой стены не выпадают из комнаты
		Click("editRoomSizes_buttonIcon");
		// Wall 0 gets 264 cm and wall 1 gets 231 cm.
		RoomTests.Enter(RoomTests.Center(W(links, 0).wallSize.guiSizeRect), "264");
		RoomTests.Enter(RoomTests.Center(W(links, 1).wallSize.guiSizeRect), "231");
		Click("Сохранить и закрыть");
		// Two seconds let the room and its tiling rebuild.
		Run("wait 2");
		// 264/33 = 8 and 231/33 = 7, so 8 x 7 = 56 whole tiles and none cropped.
		Assert.Equal(56, W(links, 4).tiles.Count(t => !t.isTileHidden && !t.isTileCropped));
	}

	[Fact]
	public void PaletteTileReplacesWallAndFloor_FloorTileOnWallWarned()
	{
		Links links = Start();
		Drop(White, At(TileAt(links, 2, 0.5f, 0.5f)), "Да");
		Assert.All(W(links, 2).tiles, t => Assert.Equal(WhiteName, t.tic.ticName));
		// Wall 1 keeps its own tile, so the drop changes only the target wall.
		Assert.Equal("Demo Wall Blue 25x40", TileAt(links, 1, 0.5f, 0.2f).tic.ticName);

		// A floor tile dropped on a wall brings up a size warning, and "Нет" leaves the wall as it
		// was.
		Drop(FloorTile, At(TileAt(links, 2, 0.5f, 0.3f)));
		Assert.Contains("Размер этой плитки другой", TestProgram.Screen());
		Click("Нет");
		Assert.All(W(links, 2).tiles, t => Assert.Equal(WhiteName, t.tic.ticName));

		Drop(White, At(TileAt(links, 4, 0.5f, 0.5f)), "Да");
		Assert.All(W(links, 4).tiles, t => Assert.Equal(WhiteName, t.tic.ticName));
	}

	[Fact]
	public void FillByExample_Rotate_Delete_MoveRow_HideWall()
	{
		Links links = Start();
		// No answers are given here because the dialog is answered after the all-walls toggle is
		// switched on.
		Drop(White, At(TileAt(links, 2, 0.5f, 0.5f)));
		TestProgram.ToggleRightOf("Применить ко всем стенам");
		Click("Да");
		// This Tile object is kept and checked again after its tic changes in place.
		Tile decor = TileAt(links, 2, 0.5f, 0.2f);
		Drop(Decor, At(decor));
		// Clicking the tile selects it, which shows the fill buttons.
		Run("click " + At(decor), "frames 2");
		Click("fillRow_buttonIcon");
		// A row is taken to be the tiles whose local y is within 0.01 of the decor tile's.
		Assert.All(W(links, 2).tiles.Where(t => Mathf.Abs(t.transform.localPosition.y - decor.transform.localPosition.y) < 0.01f), t => Assert.Equal(TicType.Decor, t.tic.ticType));
		Click("fillRowAllWalls_buttonIcon");
		// At least ten decor tiles end up on each wall.
		for (int i = 0; i < 4; i++) Assert.True(Count(W(links, i), TicType.Decor) >= 10);
		Click("fillColumn_buttonIcon");
		Assert.All(W(links, 2).tiles.Where(t => Mathf.Abs(t.transform.localPosition.x - decor.transform.localPosition.x) < 0.01f), t => Assert.Equal(TicType.Decor, t.tic.ticType));

		Menu(decor, "Повернуть плитку");
		// One rotation gives an angle of 180.
		Assert.Equal(180, decor.textureAngle);
		Tile face = TileAt(links, 2, 0.2f, 0.6f);
		Menu(face, "Удалить плитку");
		Assert.True(face.isDeletedTile);
		// x is read before the shift; shifting the row by 100 mm should move the tile by 0.1 local
		// units.
		float x = face.transform.localPosition.x;
		Menu(face, "Сместить ряд");
		// The "0 мм." field holds the current offset; clicking it lets "100" be typed.
		Click("0 мм.");
		Run("type \"100\"");
		Click("Готово");
		Click("Сместить");
		Click("Закрыть");
		Assert.Equal(x + 0.1f, face.transform.localPosition.x, 3);

		Menu(decor, "Замостить всю стену этой плиткой");
		Assert.Equal(0, Count(W(links, 2), TicType.Face));
		Menu(decor, "Скрыть стену");
		// Hiding a wall moves its object to the InvisibleWall layer.
		Assert.Equal("InvisibleWall", LayerMask.LayerToName(W(links, 2).gameObject.layer));
	}

	[Fact]
	public void BorderRows_OneBorder_CornerBorder()
	{
		Links links = Start();
		Wall wall = W(links, 2);
		// The palette border is turned before these drops and turned back at the vertical drop
		// below.
		RotateBorder();

		// верхний бордюр: настенная плитка обрезана по нему, верхние куски под ним скрыты
		Drop(Border, Gui(TileAt(links, 2, 0.5f, 1f), new Vector3(0.5f, 0.1f, -1f)), "На эту стену");
		BorderRow top = wall.borderRows.Single(r => r.borderAlign == BorderAlign.TopBorder);
		// No visible face tile may reach above the top border's lower edge, with a 0.001
		// tolerance.
		Assert.DoesNotContain(wall.tiles, t => t.tic.ticType == TicType.Face && !t.isTileHidden && t.transform.localPosition.y + t.tileSize.y > top.borderRow_yMin + 0.001f);

		Drop(Border, Gui(TileAt(links, 2, 0.5f, 0f), new Vector3(0.5f, 0.05f, -1f)), "На все стены");
		for (int i = 0; i < 4; i++) Assert.Contains(W(links, i).borderRows, r => r.borderAlign == BorderAlign.BottomBorder);

		// The tile count of the first bottom row is used to check the copy made by the "whole row"
		// drop.
		BorderRow bottom = wall.borderRows.First(r => r.borderAlign == BorderAlign.BottomBorder);
		int count = bottom.tiles.Count;
		Drop(Border, At(bottom.tiles[4]), "Весь ряд", "На этой стене");
		Assert.Contains(wall.borderRows, r => r.borderAlign == BorderAlign.BottomBorder && r != bottom && r.tiles.Count == count);

		Menu(wall.borderRows.First(r => r.borderAlign == BorderAlign.BottomBorder).tiles[4], "Удалить бордюр");
		Click("На всех стенах");
		// "На всех стенах" removes every bottom border row on all four walls.
		for (int i = 0; i < 4; i++) Assert.DoesNotContain(W(links, i).borderRows, r => r.borderAlign == BorderAlign.BottomBorder);

		RotateBorder();
		Drop(Border, At(TileAt(links, 2, 0.5f, 0.7f)));
		BorderRow vertical = wall.borderRows.Single(r => r.borderAlign == BorderAlign.MiddleVerticalBorder);
		// The menu is opened on a visible, non-dummy tile of the vertical row.
		Menu(vertical.tiles.First(t => !t.isTileHidden && !t.isBorderDummy), "Удалить бордюр");
		Assert.DoesNotContain(vertical, wall.borderRows);

		// одиночный бордюр слева и снизу от плитки 20x30 и угловой бордюр между ними
		Drop(White, At(TileAt(links, 2, 0.5f, 0.5f)), "Да");
		Tile tile = TileAt(links, 2, 0.5f, 0.6f);
		// The first single border goes on the left side of the tile at x 0.2.
		Drop(Border, Gui(tile, new Vector3(0.2f, 0.5f, -1f)), "Одиночный бордюр");
		// A 20x5 border copy matches the 20 cm width of the tile for the bottom edge.
		AddTic(links, TicType.Border, "Border 20x5", 0.2f, 0.05f, LayoutOrientation.Horizontal);
		Drop(Sixth, Gui(tile, new Vector3(0.5f, 0.2f, -1f)), "Одиночный бордюр");
		Assert.Equal(2, tile.oneBorderTiles.Count(t => t != null));
		// Two single borders meeting at a corner give exactly one corner rect.
		CornerBorderRect corner = Assert.Single(wall.cornerBorderRects);
		AddTic(links, TicType.Border, "Corner 5x5", 0.05f, 0.05f, LayoutOrientation.Vertical);
		// The corner cube's world position is converted to tile-local coordinates so Gui can map
		// it to the screen.
		Drop(Sixth, Gui(tile, tile.transform.InverseTransformPoint(corner.cornerBorderCube.transform.position)));
		Assert.Single(tile.oneCornerBorderTiles, t => t != null);

		// угловой бордюр не того размера: диалог, закрывается кнопкой "назад"
		AddTic(links, TicType.Border, "Corner 10x10", 0.1f, 0.1f, LayoutOrientation.Vertical);
		Drop(Sixth, Gui(tile, tile.transform.InverseTransformPoint(corner.cornerBorderCube.transform.position)));
		Assert.Contains("Бордюр не подходит", TestProgram.Screen());
		// Escape works as the back button and closes the mismatch dialog.
		Run("key Escape", "frames 3");
		Assert.DoesNotContain("Бордюр не подходит", TestProgram.Screen());
	}

	[Fact]
	public void Decor_OverDecor_Estrella_Panno()
	{
		Links links = Start();
		Tile blue = TileAt(links, 2, 0.5f, 0.5f);
		Drop(Decor, At(blue), "Поверх плитки");
		// The over-decor child exists and is visible.
		Assert.True(blue.childOverDecor && !blue.childOverDecor.isTileHidden);

		Tile floor = TileAt(links, 4, 0.5f, 0.5f);
		// A drop near the corner of a floor tile with "Между плиток" creates an estrella.
		Drop(Decor, Gui(floor, new Vector3(0.1f, 0.1f, -1f)), "Между плиток");
		Assert.Contains(W(links, 4).tiles, t => t.isEstrella && !t.isTileHidden);

		Drop(White, At(TileAt(links, 2, 0.5f, 0.2f)), "Да");
		Tile white = TileAt(links, 2, 0.5f, 0.3f);
		Drop(Decor, At(white));
		// After the wall is refilled with White, a decor drop needs no answer and changes the
		// tile's type in place.
		Assert.Equal(TicType.Decor, white.tic.ticType);

		AddTic(links, TicType.Decor, "Panno 40x60", 0.4f, 0.6f, LayoutOrientation.Vertical);
		Drop(Sixth, At(TileAt(links, 2, 0.5f, 0.6f)));
		// Wall 2 now holds 20x30 tiles, so a 40x60 panno covers 2 x 2 = 4 tiles.
		Assert.Equal(4, Assert.Single(W(links, 2).pannos).pannoTiles.Count);

		AddTic(links, TicType.Decor, "Panno 280x30", 2.8f, 0.3f, LayoutOrientation.Vertical);
		Drop(Sixth, At(TileAt(links, 2, 0.3f, 0.8f)));
		// A panno 280 cm wide does not fit, so a warning appears and no second panno is added.
		Assert.Contains("Панно не поместится", TestProgram.Screen());
		Assert.Single(W(links, 2).pannos);
	}

	[Fact]
	public void EditWall_ShiftRotateZoom()
	{
		Links links = Start();
		Wall wall = W(links, 2);
		Tile tile = TileAt(links, 2, 0.5f, 0.5f);
		float x = tile.transform.localPosition.x;
		Menu(tile, "Редактировать стену");
		Assert.True(links.guiManager.onShowEditWallLayoutWindow);
		// The camera size is read before zooming so the change can be compared.
		float size = links.cameraManager.camera_wall.orthographicSize;

		Hold(TestProgram.Control("intervalsArrowRight"), 0.5f);
		// A half-second hold on the right arrow shifts the layout by more than 0.05.
		Assert.True(tile.transform.localPosition.x > x + 0.05f);
		Hold(TestProgram.Control("editWall_rotateRight"), 0.3f);
		// The 5..355 range means the layout really turned one way or the other, not only by a hair
		// around zero.
		Assert.True(wall.tilesRootRotated && wall.tilesRootCurrentAngle > 5 && wall.tilesRootCurrentAngle < 355);
		Hold(TestProgram.Control("plusIcon", true), 0.3f);
		// Zooming in makes the orthographic size smaller.
		Assert.True(links.cameraManager.camera_wall.orthographicSize < size);

		// ориентация раскладки всех стен меняется и при открытой правке: прочие стены с плиткой в её обычном слое
		Menu(tile, "Изменить ориентацию раскладки");
		TestProgram.ToggleRightOf("Применить ко всем стенам");
		Click("Да");
		Assert.Equal(LayoutOrientation.Horizontal, W(links, 1).layoutOrientation);
		// Wall 1's tiles stay on the ordinary Tile layer.
		Assert.All(W(links, 1).tiles, t => Assert.Equal("Tile", LayerMask.LayerToName(t.gameObject.layer)));

		Click("Сохранить и закрыть");
		Assert.False(links.guiManager.onShowEditWallLayoutWindow);
	}

	[Fact]
	public void GroutWidthColourCustomColour()
	{
		Links links = Start();
		Wall wall = W(links, 2);
		Menu(TileAt(links, 2, 0.5f, 0.5f), "Настройка швов");
		Hold(TestProgram.Control("plusIcon", true), 0.5f);
		Assert.True(wall.tilesInterval >= 0.001f);
		// Widening the grout on wall 2 leaves wall 1's interval at 0.
		Assert.Equal(0, W(links, 1).tilesInterval);
		Run("click " + TestProgram.Control("tileColorIcons_3").center.x + " " + TestProgram.Control("tileColorIcons_3").center.y, "frames 2");
		// Swatch 3 sets the colour at index 3 of the layouter's grout colours.
		Assert.Equal(links.layouter.tilesIntervalColors[3], wall.tilesIntervalColor);

		Click("Произвольный цвет");
		Rect red = TestProgram.Control("R (Red)");
		// The click lands 130 px to the right of the R label; three backspaces clear up to three
		// digits, and then 200 is typed.
		Run("click " + (red.xMax + 130) + " " + red.center.y, "frames 2", "key Backspace", "key Backspace", "key Backspace", "type \"200\"");
		Click("Готово");
		Click("и закрыть");
		// Color32 gives the red channel as a byte, so 200 is checked exactly.
		Assert.Equal(200, ((Color32)wall.tilesIntervalColor).r);
		// переключатель «к выбранной стене» не перекрашивает швы других стен
		Color other = W(links, 1).tilesIntervalColor;
		TestProgram.ToggleRightOf("Применить к выбранной стене");
		Assert.Equal(other, W(links, 1).tilesIntervalColor);
		Click("Сохранить и закрыть");
		Assert.False(links.guiManager.onShowIntervalsSettingsWindow);
	}

	// то же окно в онлайн-версии: цвет швов выбранной стены, переключатель «к выбранной стене» не перекрашивает остальные
	[Fact]
	public void GroutColourOfSelectedWall_Online()
	{
		// The using block disposes the server when the test ends.
		using (TestServer server = new TestServer())
		{
			Links links = BudgetTests.StartOnline(server, "Belletro", string.Empty);
			BudgetTests.LayWallAndFloor(links);
			// Tips are switched off first, then the grout window is opened.
			Run("click \"отключить подсказки\"", "frames 3", "click \"Цвет и ширина швов\"", "frames 3");
			Rect swatch = TestProgram.Control("tileColorIcons_3");
			Run("click " + swatch.center.x + " " + swatch.center.y, "frames 2");
			// First throws unless some wall's colour differs from the selected wall's after the
			// swatch click.
			Color other = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini).Select(w => w.tilesIntervalColor).First(c => c != links.layouter.selectedWall.tilesIntervalColor);
			TestProgram.ToggleRightOf("Применить к выбранной стене");
			// That differing colour is still found after the toggle.
			Assert.Contains(other, links.roomCreator.GetWalls(GetWallsMode.AllPlusMini).Select(w => w.tilesIntervalColor));
		}
	}

	// Правила: бордюр без светлоты для стандартной раскладки; обрезка по контуру стены и пола в плоскости самой плитки
	[Fact]
	public void Rules_DefaultBorder_CropOfWallFloorAndOverDecor()
	{
		Links links = Start();
		// With no lightness given, the default horizontal border is the named brown border.
		Assert.Equal("Demo Border Brown 5x30", links.layouter.GetDefatultTic(TicType.Border, LayoutOrientation.Horizontal, TicLightness.None, links.parser.selectedCollection).ticName);

		foreach (int i in new[] { 2, 4 })
		{
			Wall wall = W(links, i);
			// Cropping is recomputed for wall 2 and the floor with indices 0..3 before the checks.
			links.layouter.UpdateCroppingOfTilesForWall(wall, true, new int[] { 0, 1, 2, 3 });
			Tile inner = TileAt(links, i, 0.5f, 0.5f), top = TileAt(links, i, 0.5f, 1f);
			Assert.False(inner.isTileHidden || inner.isTileCropped);
			Assert.True(top.isTileCropped && !top.isTileHidden);
			// The top tile's height equals the distance from its position to the layout top,
			// checked to two decimals.
			Assert.Equal(wall.tilesRoot_yMax - top.transform.localPosition.y, top.tileSize.y, 2);
		}

		Tile tile = TileAt(links, 2, 0.5f, 0.5f);
		links.layouter.CreateOverDecor(links.parser.selectedCollection.tics.First(t => t.ticType == TicType.Decor), tile);
		// An over-decor created directly through the layouter is visible.
		Assert.False(tile.childOverDecor.isTileHidden);
	}
}
