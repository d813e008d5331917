/*
 * UI-driven tests of saving, listing, loading and deleting projects. Each test starts the app
 * through TestProgram and drives the menus with scripted click, type, frames and wait commands. It
 * then checks the zip and list files the saver wrote, the deserialized SaveObject and the text
 * dump of the screen. Walls and Tiles flatten the room into text lines, so a room captured before
 * saving can be compared as plain string lists with the one rebuilt after loading. The online test
 * runs against a local TestServer and watches the project folder appear and disappear in its data
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Ionic.Zip;
using UnityEngine;
using Xunit;

// Проекты: сохранение, список, загрузка, удаление
public class ProjectTests
{
	/// <summary>
	/// Adding 0.0 turns a rounded negative zero into positive zero, so a value like -0.0002 prints
	/// "0.000" rather than "-0.000" and does not break string comparisons.
	/// </summary>
	static string R(float _v) { return (Math.Round(_v, 3) + 0.0).ToString("0.000"); }
	/// <summary>
	/// Three space-separated rounded components, e.g. (1, -0.00004, 2.5) gives "1.000 0.000 2.500".
	/// </summary>
	static string R(Vector3 _v) { return R(_v.x) + " " + R(_v.y) + " " + R(_v.z); }

	// Стены с проёмами, рядами бордюров и панно; предметы
	static List<string> Walls(Links _links)
	{
		// One line per wall, mini walls included, in GetWalls order. The list comparison after
		// reload therefore also requires the same wall order.
		List<string> lines = _links.roomCreator.GetWalls(GetWallsMode.AllPlusMini).Select(w => w.name + " " + R(w.transform.position) + " " + R(w.transform.localScale)
			+ " doors " + string.Join(",", w.doors.Select(d => R(d.transform.position))) + " windows " + string.Join(",", w.windows.Select(d => R(d.transform.position)))
			+ " borders " + w.borderRows.Count + " pannos " + w.pannos.Count).ToList();
		// Item names are cut at the first '_' or digit, so instance suffixes do not matter:
		// "toilet_3" and "toilet12" both give "toilet".
		lines.AddRange(_links.roomCreator.items.Select(i => "item " + new string(i.name.TakeWhile(c => c != '_' && !char.IsDigit(c)).ToArray()) + " " + R(i.transform.position)));
		return lines;
	}

	// Плитки: стена, плитка каталога, тип, место и размер
	static List<string> Tiles(Links _links)
	{
		// Sorted so that the order in which tiles were created does not matter; duplicate lines
		// are kept.
		return _links.roomCreator.GetWalls(GetWallsMode.AllPlusMini).SelectMany(w => w.tiles.Select(t => w.name + " " + t.tic.ticName + " " + t.tileType
			+ " " + R(t.transform.localPosition) + " " + R(t.transform.localScale))).OrderBy(s => s).ToList();
	}

	/// <summary>
	/// Assumes the start dialog with the measurement choice is showing; it picks metric, opens the
	/// logo menu and clicks the named item.
	/// </summary>
	static void Menu(string _item)
	{
		TestProgram.Run("wait 3", "click \"Метрическая\"", "frames 3", "click \"sanvizLogo_ru\"", "frames 3", "click \"" + _item + "\"", "frames 3");
	}

	[Fact]
	public void ProjectSavedAsZipWithXmlAndImages_AndListed()
	{
		Links links = TestProgram.StartLaid();
		Menu("Сохранить");
		// имя с недопустимыми символами: они убираются
		TestProgram.Run("click 1024 205", "frames 3", "type \"Ванная: мой/проект?\"", "click \"Готово\"", "frames 3", "click \"Сохранить\"", "wait 3");

		// ':' is dropped but the space after it is kept, and '/' and '?' are dropped, so the typed
		// name becomes "Ванная мойпроект".
		string zip = links.saver.savesFolderUri + "/Ванная мойпроект.zip";
		Assert.True(File.Exists(zip));
		using (ZipFile file = ZipFile.Read(zip))
		{
			// Ordinal ordering makes the expected array independent of culture. Each catalog tile
			// used is stored under "t/", next to the xml named after the project.
			Assert.Equal(new[] { "t/Demo Border Brown 5x30", "t/Demo Floor Grey 33x33", "t/Demo Wall Blue 25x40", "Ванная мойпроект.xml" }, file.Entries.Select(e => e.FileName).OrderBy(n => n, StringComparer.Ordinal));
			MemoryStream xml = new MemoryStream();
			file["Ванная мойпроект.xml"].Extract(xml);
			// Extract leaves the stream at its end; without rewinding, Deserialize would read
			// nothing.
			xml.Position = 0;
			SaveObject saved = (SaveObject)new XmlSerializer(typeof(SaveObject)).Deserialize(xml);
			Assert.Equal("Demo Collection", saved.selectedCollection);
			Assert.Equal(Tiles(links).Count, saved.tiles.Count);
			Assert.Equal("20.06.2022", saved.sanvizVersion);
			// The list file entry begins with the name, "_-_", the save time from the xml, then
			// another "_-_".
			Assert.StartsWith("Ванная мойпроект_-_" + saved.saveTime + "_-_", File.ReadAllText(links.saver.savesListFileUri));
		}

		TestProgram.Run("click \"sanvizLogo_ru\"", "frames 3", "click \"Загрузить\"", "frames 3");
		// The first row of the load window is a button with the saved name as a label over the
		// same rect.
		Assert.Contains("Button [614,461,820,95] (standartButton_02)\nLabel [614,461,820,95] \"Ванная мойпроект\"", TestProgram.Screen());
	}

	[Fact]
	public void ProjectLoadedAfterRestart_AndDeleted()
	{
		Links links = TestProgram.StartLaid();
		TestProgram.Run("wait 3", "click \"Метрическая\"", "frames 3");
		// The window is inserted on the third wall directly through RoomCreator; five frames let
		// it settle before the snapshot.
		links.roomCreator.InsertWindow(links.roomCreator.GetWalls(GetWallsMode.Walls)[2], 1.2f, 0.9f, new Vector2(0.8f, 1.2f));
		TestProgram.Run("frames 5");
		List<string> walls = Walls(links), tiles = Tiles(links);
		Menu("Сохранить");
		TestProgram.Run("click \"Сохранить\"", "wait 3");

		// новый запуск в той же папке
		links = TestProgram.Start(GUIMode.Mobile, true);
		// Loading needs the first layout to be finished, so the test waits for it before opening
		// the menu.
		Assert.True(TestProgram.WaitFor(() => links.layouter.firstLayoutDone, 60));
		Menu("Загрузить");
		TestProgram.Run("click \"Загрузить\"");
		Assert.True(TestProgram.WaitFor(() => !links.saver.onLoad, 60));

		Assert.Equal(walls, Walls(links));
		// Except has set semantics: every tile line from before saving must reappear, but extra
		// tiles or changed duplicate counts after loading go unchecked.
		Assert.Empty(tiles.Except(Tiles(links)));
		Assert.Single(links.roomCreator.GetWalls(GetWallsMode.Walls)[2].windows);

		// The name is taken from the loaded project so that deletion can be checked both on disk
		// and in the list file.
		string save = links.saver.saveName;
		TestProgram.Run("click \"sanvizLogo_ru\"", "frames 3", "click \"Загрузить\"", "frames 3", "click \"Удалить\"", "frames 3");
		Assert.False(File.Exists(links.saver.savesFolderUri + "/" + save + ".zip"));
		Assert.DoesNotContain(save, File.ReadAllText(links.saver.savesListFileUri));
		Assert.DoesNotContain("Label [614,461,820,95]", TestProgram.Screen());
	}

	[Fact]
	public void OnlineSavesUploadedListedAndDeleted()
	{
		using (TestServer server = new TestServer())
		{
			Links links = BudgetTests.StartOnline(server, "Demo Brand", "allowSaveAndLoadProjectForOnline: True\nallowFastSaveFullProject: True");
			BudgetTests.LayWallAndFloor(links);

			TestProgram.Run("click \"Сохранить\"", "frames 3", "click 1024 511", "type \"ivanov@example.org\"", "click 1024 564", "type \"Ванная\"", "click \"Отправить\" 2");
			Assert.True(BudgetTests.WaitServer(() => links.social.createdProjectUri != string.Empty));
			string project = Path.Combine(server.data, "projects", "ivanov@example.org", "Ванная");
			Assert.Contains("<saveName>Ванная</saveName>", File.ReadAllText(Path.Combine(project, "project.txt")));

			TestProgram.Run("click \"Загрузить 3D проект\"");
			// Waits both for the list reply and for the wait window to close, so the screen dump
			// is complete.
			Assert.True(BudgetTests.WaitServer(() => links.saver.displayedSaves.Count == 1 && !links.guiManager.onShowWaitWindow));
			TestProgram.Run("frames 2");
			Assert.Contains("\"Проекты для пользователя ivanov@example.org\"", TestProgram.Screen());
			Assert.Contains("Button [774,268,500,33] \"Ванная\"", TestProgram.Screen());

			TestProgram.Run("click \"Ванная\" 2", "frames 2", "click \"Удалить\"");
			Assert.True(BudgetTests.WaitServer(() => links.saver.displayedSaves.Count == 0 && !links.guiManager.onShowWaitWindow));
			TestProgram.Run("frames 2");
			Assert.False(Directory.Exists(project));
			Assert.DoesNotContain("Button [774,268,500,33]", TestProgram.Screen());
		}
	}
}
