/*
 * Drives the program through TestProgram's text commands to check the tile catalogue: collections
 * installed in the content folder, choosing a collection into the palette, zip collections from a
 * local folder and from a test server, the collection editor, tiles from web page images, table
 * and sticker export, and the paid limit on added tiles. Before the program starts, helpers write
 * encrypted tables and JPG images into a fresh temp folder. StartLaid then launches the program,
 * and Laid waits for its first layout. Click and Type act on the control list that
 * TestProgram.Screen() dumps for the last frame, and Loaded keeps frames running until a server
 * answer arrives. Each test checks both Links objects and the files the program writes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zip;
using UnityEngine;
using Xunit;

// Каталог: коллекции из папки содержимого, смена коллекции, зип-коллекции, магазин, редактор, картинки с сайта, экспорт
public class CatalogueTests
{
	/// <summary>
	/// Used as the key of Tools.GetEncryptedString_AES for every table that Install and Zip write.
	/// </summary>
	const string key = "Error 00324: Tile with 32 vertices cannot be deleted"; // Parser.errorText

	/// <summary>
	/// Recomputed on each read, so once StartLaid or OutputTests.NewFolder has set
	/// TestProgram.folder, it points inside the new run folder. The program's C: drive is the "C:"
	/// folder there.
	/// </summary>
	static string Content { get { return Path.Combine(TestProgram.folder, "C:", "Prinevel_Content"); } }
	/// <summary>
	/// Installed tables go into one subfolder per brand, with one .txt per collection.
	/// </summary>
	static string Tables { get { return Path.Combine(Content, "Установленные коллекции", "tables"); } }

	/// <summary>
	/// Brand, collection and tile names pass through this before they become image folder or file
	/// names. This happens both when the tests write those files and when they look them up.
	/// </summary>
	static string Inv(string _name) { return Tools.GetEncryptedString_Inverter(_name); }

	// Картинка плитки в файле JPG
	static byte[] Image(int _width, int _height)
	{
		// Fills the whole texture with one colour, and Apply takes the pixels before EncodeToJPG
		// at quality 75. Only the width and height matter to the tests.
		Texture2D texture = new Texture2D(_width, _height);
		texture.SetPixels(Enumerable.Repeat(new Color(0.2f, 0.5f, 0.8f), _width * _height).ToArray());
		texture.Apply();
		return texture.EncodeToJPG(75);
	}

	// Таблица коллекции, как её читает Parser; плитка - "имя;высота;ширина;тип;цена;единицы" (мм)
	static string Table(string _brand, string _collection, string[] _tiles)
	{
		// Each tile becomes one tab-separated line: 0, brand, collection, the six tile fields with
		// ';' turned into tabs, four empty fields, then False, 1 and 1. For example, "Sea Wall
		// 20x50;500;200;…" gives "0\tKerama\tSea\tSea Wall
		// 20x50\t500\t200\t…\tкв.м.\t\t\t\t\tFalse\t1\t1\n".
		return string.Concat(_tiles.Select(t => "0\t" + _brand + "\t" + _collection + "\t" + t.Replace(';', '\t') + "\t\t\t\t\tFalse\t1\t1\n"));
	}

	/// <summary>
	/// Converts millimetres to image pixels at 5 mm per pixel. Column 1 is the height and column 2
	/// the width, so "Sea Wall 20x50;500;200" yields 100 and 40, and the image is 40 by 100.
	/// </summary>
	static int Size(string _tile, int _column) { return int.Parse(_tile.Split(';')[_column]) / 5; }

	// Коллекция, установленная в папку содержимого (таблицы и изображения, как их читает LoadBase)
	static void Install(string _brand, string _collection, params string[] _tiles)
	{
		// The brand folder must exist before the table files are written into it.
		Directory.CreateDirectory(Path.Combine(Tables, _brand));
		File.WriteAllText(Path.Combine(Tables, _brand, _collection + ".txt"), Tools.GetEncryptedString_AES(Table(_brand, _collection, _tiles), key));
		// The prices file gets only its header line, which marks the collection as not added by
		// the user.
		File.WriteAllText(Path.Combine(Tables, _brand, _collection + "_prices.txt"), "isAddedByUserCollection: False\n");
		// Images live under ie/t in one folder per brand and collection, each named by its
		// converted name.
		string images = Path.Combine(Content, "Установленные коллекции", "ie", "t", Inv(_brand), Inv(_collection));
		Directory.CreateDirectory(images);
		// Writes one JPG per tile, sized from its millimetres by Size, under its converted tile
		// name with no extension.
		foreach (string tile in _tiles) File.WriteAllBytes(Path.Combine(images, Inv(tile.Split(';')[0])), Image(Size(tile, 2), Size(tile, 1)));
	}

	// Зип-коллекция в формате, который читает InstallZipCollection
	static byte[] Zip(string _brand, string _collection, params string[] _tiles)
	{
		// The archive is built in memory; both it and the stream are disposed after ToArray has
		// copied the bytes out.
		using (ZipFile zip = new ZipFile(Encoding.UTF8))
		using (MemoryStream ms = new MemoryStream())
		{
			// The table entry is named after the collection only; the brand comes from inside the
			// table rows.
			zip.AddEntry(_collection + ".txt", Tools.GetEncryptedString_AES(Table(_brand, _collection, _tiles), key), Encoding.UTF8);
			// Images go under "t/" with the same converted tile names that Install uses.
			foreach (string tile in _tiles) zip.AddEntry("t/" + Inv(tile.Split(';')[0]), Image(Size(tile, 2), Size(tile, 1)));
			zip.Save(ms);
			return ms.ToArray();
		}
	}

	/// <summary>
	/// Puts the zip into the local folder of collections to install, named brand_-_collection.zip,
	/// the same naming the shop test uses for the server's zips.
	/// </summary>
	static void ZipToInstall(string _brand, string _collection, params string[] _tiles)
	{
		Directory.CreateDirectory(Path.Combine(Content, "Коллекции для установки"));
		File.WriteAllBytes(Path.Combine(Content, "Коллекции для установки", _brand + "_-_" + _collection + ".zip"), Zip(_brand, _collection, _tiles));
	}

	// Запуск в папке, подготовленной до запуска
	static Links StartLaid(Action _prepare)
	{
		// Each run gets its own folder under the temp directory, so one test's content never
		// reaches another.
		TestProgram.folder = Path.Combine(Path.GetTempPath(), "prinevel-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(TestProgram.folder);
		// Preparation runs before Start, so the files are already in place when the program first
		// loads its base.
		_prepare();
		return Laid(TestProgram.Start(GUIMode.Mobile, true));
	}

	/// <summary>
	/// Waits up to 60 seconds for either first-layout flag. It then waits up to 5 seconds for the
	/// measurement-system window of a first run. If that window shows with no wait window over it,
	/// two frames are drawn and "Метрическая" is clicked.
	/// </summary>
	static Links Laid(Links _links)
	{
		Assert.True(TestProgram.WaitFor(() => _links.general.firstLayoutFinished || _links.layouter.firstLayoutDone, 60), "the first layout was not made");
		if (TestProgram.WaitFor(() => _links.guiManager.onShowSelectMeasurementSystemWindow && !_links.guiManager.onShowWaitWindow, 5)) { TestProgram.Run("frames 2"); Click("Метрическая"); } // первый запуск
		return _links;
	}

	// Щелчок по элементу последнего кадра, текст которого равен тексту целиком
	static void Click(string _text, int _k = 1)
	{
		// The screen dump lists each control as [x,y,width,height] "text", with newlines written
		// as \n, so the text is converted and regex-escaped before matching. x and y may be
		// negative. _k picks the k-th match counting from 1: with _k = 2, the first match only
		// decrements it and the second is clicked.
		foreach (Match m in Regex.Matches(TestProgram.Screen(), "\\[(-?\\d+),(-?\\d+),(\\d+),(\\d+)\\] \"" + Regex.Escape(_text.Replace("\n", "\\n")) + "\""))
			if (--_k == 0)
			{
				// Clicks the middle of the rectangle; a control at [10,20,100,40] is clicked at 60
				// 40.
				Click(new Rect(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value), float.Parse(m.Groups[4].Value)).center);
				return;
			}
		// Reached when fewer than _k controls match; the failure message carries the whole screen
		// dump.
		Assert.Fail("no control \"" + _text + "\"\n" + TestProgram.Screen());
	}

	/// <summary>
	/// Invariant culture keeps a decimal point in command text on any locale: (12.5, 40) becomes
	/// "12.5 40".
	/// </summary>
	static string At(Vector2 _point) { return _point.x.ToString(CultureInfo.InvariantCulture) + " " + _point.y.ToString(CultureInfo.InvariantCulture); }

	/// <summary>
	/// Five frames after the click let the GUI react before the next step reads the screen.
	/// </summary>
	static void Click(Vector2 _point) { TestProgram.Run("click " + At(_point), "frames 5"); }

	// Ввод с экранной клавиатуры программы вместо прежнего текста
	static void Type(string _text)
	{
		// Up to 20 characters of the previous text are erased with Backspace; a longer text would
		// keep its start.
		TestProgram.Run("frames 2");
		for (int i = 0; i < 20; i++) TestProgram.Run("key Backspace");
		TestProgram.Run("type \"" + _text + "\"", "frames 2");
		Click("Готово");
	}

	static void OpenEditor()
	{
		// Opens the editor through the logo menu, then closes the window that appears over it.
		TestProgram.Run("click \"sanvizLogo_ru\"", "frames 5", "click \"editCollection_buttonIcon\"", "frames 5");
		Click("Закрыть");
	}

	// Зип-браузер редактора: «Добавить коллекцию» - «Загрузить из общей базы»
	static void OpenZipsBrowser(Links _links)
	{
		OpenEditor();
		Click("Добавить\nколлекцию");
		Click("Загрузить\nиз общей базы СанВиза");
		// The condition is always true, so this only waits, up to 20 seconds, for the wait window
		// of the brand list request to close.
		Loaded(_links, () => true); // список брендов с сервера
	}

	// «Сохранить и закрыть» редактора, согласие с состоянием счёта, сохранение базы
	static void SaveEditor(Links _links)
	{
		Click("Сохранить\nи закрыть");
		Click("Продолжить");
		// Saving counts as done once the edit window has closed, and 30 seconds are allowed for
		// that.
		Assert.True(TestProgram.WaitFor(() => !_links.guiManager.onShowEditCollectionWindow, 30), "the base was not saved");
	}

	// Ответ сервера приходит в реальном времени: кадры идут, пока условие не выполнено и окно ожидания не закрыто
	static bool Loaded(Links _links, Func<bool> _condition)
	{
		// The deadline is 20 seconds of real time rather than a frame count.
		DateTime end = DateTime.Now.AddSeconds(20);
		while (DateTime.Now < end && !(_condition() && !_links.guiManager.onShowWaitWindow)) TestProgram.Run("frames 1");
		// Two more frames let the GUI draw the answer. The condition is checked again, so a
		// timeout returns false for the caller to assert on.
		TestProgram.Run("frames 2");
		return _condition();
	}

	/// <summary>
	/// A point 20 pixels inside the right edge of a zip browser row, at its vertical middle; the
	/// zip tests click rows there.
	/// </summary>
	static Vector2 RightEnd(Rect _row) { return new Vector2(_row.xMax - 20, _row.center.y); }

	// точка на высоте надписи последнего кадра, правее её левого края на _widths её ширин
	static Vector2 RightOf(string _label, float _widths)
	{
		Rect r = TestProgram.Control("\"" + _label + "\"");
		// For a label at x 100 with width 200 and _widths 1.1, the point is at x 320, just past
		// the label's right edge.
		return new Vector2(r.xMin + r.width * _widths, r.center.y);
	}

	/// <summary>
	/// Names are sorted ordinally, so assertions don't depend on the order in which the parser
	/// loaded the brands.
	/// </summary>
	static string[] Brands(Links _links) { return _links.parser.brands.Select(b => b.brandName).OrderBy(n => n, StringComparer.Ordinal).ToArray(); }

	[Fact]
	public void LocalCatalogueIsReadWithPricesAndUnits()
	{
		// Installs two tiles of one collection: a 200 by 500 mm wall tile and a 400 by 400 mm
		// floor tile.
		Links links = StartLaid(() => Install("Kerama", "Sea", "Sea Wall 20x50;500;200;Настенная плитка;990.50;кв.м.", "Sea Floor 40x40;400;400;Напольная плитка;1200.00;кв.м."));

		Collection sea = links.parser.GetCollectionByNameAndBrand("Sea", "Kerama", Parser.GetAllCollectionsForBrands(links.parser.brands));
		// Cloned border or decor copies are skipped, so the original tile is the one checked.
		TileInCollection wall = sea.tics.First(t => t.ticName == "Sea Wall 20x50" && !t.ticIsClonedBorderOrDecor);
		// The 200 by 500 mm tile reads as 0.2 by 0.5 metres, width first.
		Assert.Equal(new Vector2(0.2f, 0.5f), wall.ticSize);
		Assert.Equal(990.5f, wall.ticPrice);
		Assert.Equal("кв.м.", wall.ticUnits);
		Assert.Equal(TicType.Floor, sea.tics.First(t => t.ticName == "Sea Floor 40x40").ticType);

		// The installed brand is listed in the change-collection window, and opening it shows its
		// collection.
		TestProgram.Run("click \"Выберите коллекцию\"", "frames 5");
		Click("Kerama");
		Assert.Contains("\"Sea\"", TestProgram.Screen());
	}

	[Fact]
	public void ChosenCollectionInPalette_LaidTilesStay_ItsTileDraggedIn()
	{
		Links links = StartLaid(() => Install("Kerama", "Sea", "Sea Wall 20x50;500;200;Настенная плитка;990.50;кв.м.", "Sea Floor 40x40;400;400;Напольная плитка;1200.00;кв.м."));

		TestProgram.Run("click \"Выберите коллекцию\"", "frames 5");
		Click("Kerama");
		Click("Выбрать");
		// Choosing counts as done when the parser's selected collection is Sea and no wait window
		// shows, within 30 seconds.
		Assert.True(TestProgram.WaitFor(() => links.parser.selectedCollection.collectionName == "Sea" && !links.guiManager.onShowWaitWindow, 30), "the collection was not chosen");
		TestProgram.Run("wait 3");
		Assert.Contains("\"Sea Wall 20x50\"", TestProgram.Screen());
		// Tiles already laid keep the Demo Collection they were laid from.
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.All).SelectMany(w => w.tiles), t => Assert.Equal("Demo Collection", t.tic.ticCollectionName));

		// плитка новой коллекции перетаскивается из палитры на стену
		Wall wall = links.roomCreator.GetWalls(GetWallsMode.Walls)[2];
		// The drag starts at the palette cell of the new wall tile and ends on the middle tile of
		// the third wall.
		Vector2 from = links.guiManager.ticCellsPalette_selectedCollection.First(c => c.tic.ticName == "Sea Wall 20x50").ticCellRect.center;
		Vector3 to = links.cameraManager.camera_in.WorldToScreenPoint(wall.tiles[wall.tiles.Count / 2].transform.position);
		// Unity screen points count y from the bottom, so y is flipped to the top-down coordinates
		// of the palette rects; "Да" is then clicked to confirm.
		TestProgram.Run("drag " + At(from) + " " + At(new Vector2(to.x, UnityEngine.Screen.height - to.y)), "frames 3", "click \"Да\"", "frames 5");
		Assert.Contains(wall.tiles, t => t.tic.ticName == "Sea Wall 20x50");
	}

	[Fact]
	public void ZipCollectionsAreListedInstalledAndDeleted()
	{
		Links links = StartLaid(() =>
		{
			// Three zips across two brands; Kerama has two collections.
			ZipToInstall("Kerama", "Sea", "Sea Wall 20x50;500;200;Настенная плитка;990.50;кв.м.", "Sea Floor 40x40;400;400;Напольная плитка;1200.00;кв.м.");
			ZipToInstall("Kerama", "Ocean", "Ocean Wall 25x40;400;250;Настенная плитка;500.00;кв.м.");
			ZipToInstall("Atlas", "Stone", "Stone Floor 30x30;300;300;Напольная плитка;700.00;кв.м.");
		});
		OpenZipsBrowser(links);
		Click("Локальная\nпапка");
		TestProgram.Run("wait 2");
		// Demo Brand is listed beside the three zips of the local folder.
		Assert.Equal(new[] { "Atlas", "Demo Brand", "Kerama" }, links.parser.zipBrands.Select(b => b.brandName).OrderBy(n => n, StringComparer.Ordinal));

		Click("Kerama");
		TestProgram.Run("wait 1");
		// Rows are clicked at their right end: first the Ocean collection, then the Kerama brand,
		// then, after "Установить все", the Demo Brand row. Each step gets two seconds of real
		// time.
		Click(RightEnd(links.parser.GetZipCollectionByName("Kerama", "Ocean").rect_zipsBrowser)); // одна коллекция
		TestProgram.Run("wait 2");
		Click(RightEnd(links.parser.GetZipBrandByName("Kerama").rect_zipsBrowser)); // бренд
		TestProgram.Run("wait 2");
		Click("Установить все");
		TestProgram.Run("wait 2");
		Click(RightEnd(links.parser.GetZipBrandByName("Demo Brand").rect_zipsBrowser)); // удаление
		TestProgram.Run("wait 2");
		Click("Сохранить и закрыть");
		SaveEditor(links);

		// After saving, Demo Brand is gone and only the installed brands remain.
		Assert.Equal(new[] { "Atlas", "Kerama" }, Brands(links));
		Assert.True(File.Exists(Path.Combine(Tables, "Kerama", "Sea.txt")) && File.Exists(Path.Combine(Tables, "Kerama", "Ocean.txt")) && File.Exists(Path.Combine(Tables, "Atlas", "Stone.txt")));
		Assert.False(File.Exists(Path.Combine(Tables, "Demo Brand", "Demo Collection.txt")));
		// The two Sea tiles give two image files in the collection's image folder.
		Assert.Equal(2, Directory.GetFiles(Path.Combine(Content, "Установленные коллекции", "ie", "t", Inv("Kerama"), Inv("Sea"))).Length);
		// Installed tiles use up the added-tiles limit: four tiles (two Sea, one Ocean, one Stone)
		// taken from 10 leave 6.
		Assert.Equal(10 - 4, links.general.additionTilesLimit_current);
	}

	[Fact]
	public void ZipShopListsDownloadsAndInstalls()
	{
		// Nothing is installed locally; the zips come only from the test server.
		Links links = StartLaid(() => { });
		using (TestServer server = new TestServer())
		{
			// Zips for the shop go into the server's data folder under zips, with the same
			// brand_-_collection.zip names as the local folder.
			Directory.CreateDirectory(Path.Combine(server.data, "zips"));
			File.WriteAllBytes(Path.Combine(server.data, "zips", "Kerama_-_Sea.zip"), Zip("Kerama", "Sea", "Sea Wall 20x50;500;200;Настенная плитка;990.50;кв.м."));
			File.WriteAllBytes(Path.Combine(server.data, "zips", "Atlas_-_Stone.zip"), Zip("Atlas", "Stone", "Stone Floor 30x30;300;300;Напольная плитка;700.00;кв.м."));

			OpenZipsBrowser(links);
			// Only the two server brands are listed here, so a count of 2 marks the list as
			// loaded.
			Assert.True(Loaded(links, () => links.parser.zipBrands.Count == 2), "the brands were not listed");
			Assert.Equal(new[] { "Atlas", "Kerama" }, links.parser.zipBrands.Select(b => b.brandName).OrderBy(n => n, StringComparer.Ordinal));
			Click("Kerama");
			Assert.True(Loaded(links, () => links.parser.GetZipCollectionByName("Kerama", "Sea") != null), "the collections were not listed");
			Click(RightEnd(links.parser.GetZipCollectionByName("Kerama", "Sea").rect_zipsBrowser));
			// Installation counts as done when the parser marks the zip collection installed.
			Assert.True(Loaded(links, () => links.parser.GetZipCollectionByName("Kerama", "Sea").isInstalled), "the collection was not installed");
			Click("Сохранить и закрыть");
			SaveEditor(links);
		}

		// The downloaded zip is kept in the local folder of collections to install.
		Assert.True(File.Exists(Path.Combine(Content, "Коллекции для установки", "Kerama_-_Sea.zip")));
		// Atlas was only listed, not installed, so it is not among the brands.
		Assert.Equal(new[] { "Demo Brand", "Kerama" }, Brands(links));
		// The price is read from the installed table, where 990.50 becomes 990.5.
		Assert.Equal(990.5f, links.parser.GetTicByNameAndCollection("Sea Wall 20x50", "Sea", "Kerama", Parser.GetAllCollectionsForBrands(links.parser.brands)).ticPrice);
		Assert.True(File.Exists(Path.Combine(Tables, "Kerama", "Sea.txt")));
	}

	[Fact]
	public void EditorAddsBrandCollectionAndCroppedTile_RenamesMovesAndSaves()
	{
		Links links = StartLaid(() => { });
		// The file browser's C: drive is the run folder's C: folder, so the 100 by 160 texture
		// file goes into C:/Images.
		Directory.CreateDirectory(Path.Combine(TestProgram.folder, "C:", "Images"));
		File.WriteAllBytes(Path.Combine(TestProgram.folder, "C:", "Images", "tile.jpg"), Image(100, 160));

		// новый бренд и коллекция из окна смены коллекции, плитка из файла
		TestProgram.Run("click \"Выберите коллекцию\"", "frames 5");
		Click("Добавить коллекцию");
		Click("Закрыть");
		Click("Загрузить файл текстуры");
		Click("Добавить фабрику");
		Click("Новый бренд");
		Type("Ceramo");
		Click("Сохранить");
		Click("Новая коллекция");
		Type("Marble");
		Click("Сохранить");
		Click("Images");
		TestProgram.Run("frames 10");
		Rect files = links.guiManagerMobile.fileBrowser_filesArea_rect_world;
		// Clicks 100 pixels into the file area to pick tile.jpg, the only file in the folder.
		Click(new Vector2(files.xMin + 100, files.yMin + 100));
		TestProgram.Run("click \"editCollection_editIcon\"", "frames 5");
		Rect image = links.guiManager.cropPhoto_image_rect_world;
		// Drags the crop frame's top edge from the image top down by a quarter of its height.
		TestProgram.Run("drag " + At(new Vector2(image.center.x, image.yMin)) + " " + At(new Vector2(image.center.x, image.yMin + image.height / 4)), "frames 2");
		Click("Обрезать");
		// обрезанная картинка остаётся, когда из папки выходят и возвращаются
		Click("C:");
		Click("Images");
		TestProgram.Run("frames 10");
		Click("Сохранить и закрыть");
		Collection marble = links.collectionEditor.collectionForEditCollectionWindow;
		// Single also checks that the new collection holds exactly one tile.
		Assert.Equal(new[] { "Ceramo", "Marble", "Настенная плитка 1" }, new[] { marble.brandName, marble.collectionName, marble.tics.Single().ticName });

		// переименование и перемещение: долгое нажатие на коллекции в списке редактора
		Click("Marble");
		Vector2 item = marble.rect_changeCollectionWindow.center;
		// A press held for 40 frames before release counts as the long press.
		TestProgram.Run("press " + At(item), "frames 40", "release " + At(item), "frames 5");
		Click("Переименовать");
		TestProgram.Run("click \"textField_01\"", "frames 5");
		Type("Onyx");
		Click("Сохранить");
		Click("Onyx");
		// The rect is read again from the same Collection object, because the list has been
		// redrawn under the new name.
		item = marble.rect_changeCollectionWindow.center;
		TestProgram.Run("press " + At(item), "frames 40", "release " + At(item), "frames 5");
		Click("Переместить");
		// After the move Ceramo has no collections, and after the restart it is not listed at all.
		Click("Demo Brand");
		SaveEditor(links);

		// прочитано заново после перезапуска, в ПК (за проверкой лицензии)
		links = OutputTests.Activated(TestProgram.Start(GUIMode.PC, true));
		Assert.Equal(new[] { "Demo Brand" }, Brands(links));
		Collection onyx = links.parser.GetCollectionByNameAndBrand("Onyx", "Demo Brand", links.parser.brands[0].collections);
		Assert.Equal("Настенная плитка 1", onyx.tics.First().ticName);
		Texture2D saved = new Texture2D(2, 2);
		saved.LoadImage(File.ReadAllBytes(links.parser.GetPathTicImage(onyx.tics.First())));
		Assert.Equal(100, saved.width);
		// 160 pixels less a quarter is 120; the range allows for where the drag ended.
		Assert.InRange(saved.height, 110, 130); // обрезана четверть высоты
		// Demo Brand's own tile keeps its price of 850 after the moved collection is saved into
		// it.
		Assert.Equal(850f, links.parser.GetTicByNameAndCollection("Demo Wall White 20x30", "Demo Collection", "Demo Brand", links.parser.brands[0].collections).ticPrice);

		// редактор ПК открыт для правки: плитка из файла
		TestProgram.Run("click \"Редактор коллекций\"", "frames 3");
		Click("Добавить плитку");
		Click("Загрузить файл текстуры");
		Click("Images");
		TestProgram.Run("frames 10");
		// In PC mode the file browser rect is read from guiManagerOnline.
		files = links.guiManagerOnline.fileBrowser_filesArea_rect_world;
		Click(new Vector2(files.xMin + 100, files.yMin + 100));
		Click("Сохранить и закрыть");
		SaveEditor(links);
		// Two user tiles in all: the cropped one in Onyx and the one added now.
		Assert.Equal(2, Parser.GetAllCollectionsForBrands(links.parser.brands).Sum(c => c.tics.Count(t => t.ticIsCreatedByUser && !t.ticIsClonedBorderOrDecor)));
	}

	[Fact]
	public void TilesFromWebPageImages()
	{
		Links links = StartLaid(() => { });
		using (TestServer server = new TestServer())
		{
			// One image has a path relative to the page's folder and the other a root path, so the
			// files are placed where those resolve: catalog/blue.jpg and img/grey.jpg.
			server.Write("www/shop.example/catalog/index.html", "<html><body><img src=\"blue.jpg\"><p>x</p><img src=\"/img/grey.jpg\"></body></html>");
			File.WriteAllBytes(Path.Combine(server.data, "www", "shop.example", "catalog", "blue.jpg"), Image(60, 90));
			Directory.CreateDirectory(Path.Combine(server.data, "www", "shop.example", "img"));
			File.WriteAllBytes(Path.Combine(server.data, "www", "shop.example", "img", "grey.jpg"), Image(90, 90));

			OpenEditor();
			Click("Добавить плитку");
			Click("Скачать с сайта автоматически");
			Click("http://");
			Type("shop.example/catalog/");
			Click("Обработать");
			// Both images must be downloaded within 20 seconds.
			Assert.True(Loaded(links, () => links.webParser.images.Count == 2), "the page images were not loaded");
			// Images are captioned with their file name in brackets.
			Assert.Contains("(blue.jpg)", TestProgram.Screen());
			// Clicks each downloaded texture by its name; ToArray copies the list before the
			// clicks.
			foreach (Texture2D image in links.webParser.images.ToArray()) TestProgram.Run("click \"" + image.name + "\"", "frames 2");
			Click("Сохранить и закрыть");
			SaveEditor(links);
		}

		// The new tiles were added to the selected collection, the Demo one.
		Collection demo = links.parser.selectedCollection;
		Assert.Equal(2, demo.tics.Count(t => t.ticIsCreatedByUser && !t.ticIsClonedBorderOrDecor));
		// Each user tile is written to the prices file with a True field, giving two such lines.
		Assert.Equal(2, File.ReadAllLines(Path.Combine(Tables, "Demo Brand", "Demo Collection_prices.txt")).Count(l => l.Contains("\tTrue\t")));
		Assert.Equal(7, Directory.GetFiles(Path.Combine(Content, "Установленные коллекции", "ie", "t", Inv("Demo Brand"), Inv("Demo Collection"))).Length);
	}

	// таблица с изображениями - «Расшифровать» в окне настроек ПК (за проверкой лицензии); стикеры установленных
	// коллекций - строки настроек Терминала (за проверкой активации)
	[Fact]
	public void ExportTableWithImages_PC_Stickers_Terminal()
	{
		OutputTests.Activated(OutputTests.StartWith(GUIMode.PC));
		TestProgram.Run("click \"Настройки\"", "frames 3");
		// Four scroll steps bring the "Расшифровать" button into view.
		TestProgram.Run(Enumerable.Repeat("click \"scrollArrow_down\"", 4).ToArray());
		Click("Расшифровать");
		TestProgram.Run("wait 3");
		string[] table = File.ReadAllLines(Path.Combine(TestProgram.folder, "C:\\Prinevel_Collections\\Table.txt"));
		// The row of the demo blue wall tile: height 400, width 250.
		Assert.Contains("0\tDemo Brand\tDemo Collection\tDemo Wall Blue 25x40\t400\t250\tНастенная", table);
		Assert.True(File.Exists(Path.Combine(TestProgram.folder, "C:\\Prinevel_Collections\\Images", "Demo Brand", "Demo Collection", "Demo Wall Blue 25x40.jpg")));

		OutputTests.Activated(TestProgram.Start(GUIMode.Terminal, true));
		TestProgram.Run("click 2 2", "frames 2", "click \"applicationSettings_buttonIcon\"", "frames 2");
		// Thirty scroll steps reach both "Создать" buttons; the second one is picked with _k = 2.
		TestProgram.Run(Enumerable.Repeat("click \"scrollArrow_down\"", 30).ToArray());
		Click("Создать");
		TestProgram.Run("wait 3");
		Click("Создать", 2);
		TestProgram.Run("wait 3");
		// Each of the two sticker kinds holds one PNG per installed collection, and each file must
		// decode as an image.
		foreach (string kind in new[] { "ЧБ", "Цветные" })
		{
			string mine = Path.Combine(Content, "Разное", "Мои стикеры", kind);
			Assert.Equal(new[] { "0_Demo Brand_Demo Collection.png" }, Directory.GetFiles(mine).Select(Path.GetFileName));
			Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(Path.Combine(mine, "0_Demo Brand_Demo Collection.png"))));
		}
	}

	// Mobile: добавленные плитки сверх остатка счёта не сохраняются, остаток убывает, покупка не оплачена
	[Fact]
	public void AddedTilesLimit_KeepsOnlyPaidTiles_BuyingAnswersUnpaid()
	{
		Links links = StartLaid(() => { });
		// Sets the limit to exactly 1 by adding 1 minus the current value; with 10 left, the
		// change is -9.
		links.general.ChangeAdditionTilesLimit(1 - links.general.additionTilesLimit_current, false);
		OpenEditor();
		Collection demo = links.collectionEditor.collectionForEditCollectionWindow;
		Texture2D image = new Texture2D(20, 30);
		// Two tiles are added straight through the editor, one more than the limit allows.
		links.collectionEditor.AddTile(demo.tics, image, demo, true, 0);
		links.collectionEditor.AddTile(demo.tics, image, demo, true, 0);
		TestProgram.Run("frames 2");
		SaveEditor(links);

		// Only one added tile is kept, and the limit drops to 0.
		Assert.Single(links.parser.selectedCollection.tics, t => t.ticIsCreatedByUser && !t.ticIsClonedBorderOrDecor);
		Assert.Equal(0, links.general.additionTilesLimit_current);

		// окно управления счётом: без e-mail - предупреждение; покупка 5 плиток - магазин отвечает «не оплачено»
		OpenEditor();
		Click("Pro-версия не активирована");
		Click("Купить плитки");
		Assert.Contains("Отсутствует e-mail", TestProgram.Screen());
		// Clicks the second "Закрыть" in the screen dump.
		Click("Закрыть", 2);
		Click(RightOf("Введите ваш e-mail:", 1.1f)); // поле справа от надписи
		Type("user@example.org");
		Click(RightOf("Купить", 2.2f)); // «+»: 1 -> 5
		Assert.Contains("\"плиток за 140 рублей\"", TestProgram.Screen());
		Click("Купить плитки");
		// The purchase is unpaid, so the limit stays at 0 and the shop-status warning shows.
		Assert.Equal(0, links.general.additionTilesLimit_current);
		Assert.True(links.guiManager.onShowShopStatusUnknownWarning);

		// покупка, которую оплатил сам тест, увеличивает остаток
		Click("Закрыть", 2);
		// The paid state is reset in finally, so a failing click does not leave later tests with
		// paid purchases.
		AppStore.SetPaidForTests(true);
		try { Click("Купить плитки"); }
		finally { AppStore.SetPaidForTests(false); }
		// The paid purchase adds the 5 chosen tiles to 0.
		Assert.Equal(5, links.general.additionTilesLimit_current);
	}
}
