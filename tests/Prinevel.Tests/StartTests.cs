/*
 * Starts the program in each GUI mode through TestProgram and checks what its first frames hold.
 * Mobile and Tablet go through StartLaid, which waits for the first layout and answers the unit
 * dialog, then check the catalogue, the palette and the tiled walls. Terminal and PC start
 * unactivated, so they wait for the activation status window with no wait window over it before
 * reading Screen(). Tests that need the network open a TestServer in a using block, so its proxy
 * is reset and its process stopped even when an assertion fails.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void MobileStartLoadsTheDemoCatalogueAndLaysTheStandardRoom()
	{
		// StartLaid fails the test by itself if no first layout is made within 60 seconds, so the
		// checks below can count on laid tiles.
		Links links = TestProgram.StartLaid();

		Assert.Equal("Demo Collection", links.parser.selectedCollection.collectionName);
		// Five cells from the demo collection; TileTests aims at these cells by fixed screen
		// points, so a different count moves its targets.
		Assert.Equal(5, links.guiManager.ticCellsPalette_selectedCollection.Count);
		Assert.Equal(4, links.roomCreator.GetWalls(GetWallsMode.Walls).Count);
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.Walls), wall => Assert.NotEmpty(wall.tiles));
		Assert.NotEmpty(links.roomCreator.floor.tiles);
		// Screen() is the text description of the last drawn frame, so this matches only what was
		// actually drawn.
		Assert.Contains("Demo Wall White 20x30", TestProgram.Screen());
	}

	[Fact]
	public void TabletStartLoadsTheLocalCatalogueAndLaysTheStandardRoom()
	{
		Links links = TestProgram.StartLaid(GUIMode.Tablet);

		Assert.Equal("Demo Collection", links.parser.selectedCollection.collectionName);
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.All), wall => Assert.NotEmpty(wall.tiles));
		// Here the name is matched with its quotes, the way a control's text appears in the frame
		// description.
		Assert.Contains("\"Demo Wall White 20x30\"", TestProgram.Screen());
	}

	// Терминал рисует мобильный интерфейс; без активации он закрыт окном активации, за проверкой - главный экран
	[Fact]
	public void TerminalStartWithoutActivationIsLocked_BehindTheCheckDrawsItsPanel()
	{
		Links links = TestProgram.Start(GUIMode.Terminal);
		// Both conditions are needed: the status window can already be set while the wait window
		// still covers it. The two frames after it let the window be drawn.
		Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowActivationStatusWindow && !links.guiManager.onShowWaitWindow, 60));
		TestProgram.Run("frames 2");
		Assert.Contains("СанВиз не активирован", TestProgram.Screen());
		Assert.Contains("\"Выбрать\\nпланировку\" (label_wordWrap_ul) disabled", TestProgram.Screen());

		OutputTests.Activated(links);
		TestProgram.Run("click \"Метрическая\"", "frames 3");
		Assert.Contains("\"Выбрать\\nпланировку\" (label_wordWrap_ul)\n", TestProgram.Screen());
		Assert.All(links.roomCreator.GetWalls(GetWallsMode.All), wall => Assert.NotEmpty(wall.tiles));
	}

	[Fact]
	public void PcStartWithoutActivationRefusesTheEnteredLogin()
	{
		// While this server lives, HttpClient.DefaultProxy points at its process, so the program's
		// requests reach it; Dispose puts back an empty proxy.
		using (new TestServer())
		{
			Links links = TestProgram.Start(GUIMode.PC);
			Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowActivationStatusWindow && !links.guiManager.onShowWaitWindow, 60));
			TestProgram.Run("frames 2");
			Assert.Contains("СанВиз не активирован", TestProgram.Screen());

			TestProgram.Run("click \"Активировать\"", "frames 3");
			Assert.True(links.guiManager.onShowActivationWindow);
			// The two clicks at fixed points focus the login and password fields; "wait 3" gives
			// the server time to answer before the checks.
			TestProgram.Run("click 1100 537", "type \"company\"", "click 1100 590", "type \"password\"", "click \"Далее\"", "wait 3");

			Assert.Equal("company", links.activator.enteredCompanyLogin);

			// The refusal shows up in three places: the status stays NotActivated, the error is
			// UserNotFound, and its message is on screen.
			Assert.Equal(ActivationStatus.NotActivated, links.activator.activationStatus);
			Assert.Equal(ActivationError.UserNotFound, links.activator.activationError);
			Assert.Contains("пользователь с такими данными не найден", TestProgram.Screen());
		}
	}

	[Fact]
	public void OnlineStartOnADomainNotInTheListShowsTheWarningAndDisablesThePanel()
	{
		using (TestServer server = new TestServer())
		{
			// The path under www mirrors the host and folder of the data path given to Start
			// below, so the program reads this config from the server.
			server.Write("www/shop.example/Prinevel_Data/config.conf", "storeScript: http://belletro.example/api/prinevel/");
			// One catalogue line with semicolon-separated fields.
			server.Write("store/Demo Brand/Demo Collection.txt", "Demo Tile;200;300;Настенная плитка;850;кв.м.;;A1;1");
			Links links = TestProgram.Start(GUIMode.Online, false, "http://shop.example/Prinevel_Data");
			// Waits for the layout, not for a dialog, because the domain check does not stop the
			// room from being laid.
			Assert.True(TestProgram.WaitFor(() => links.layouter.firstLayoutDone && !links.guiManager.onShowWaitWindow, 60));
			TestProgram.Run("frames 2");

			Assert.False(links.parser.isAllowedDomain);
			Assert.Contains("Домен отсутствует в списке разрешённых", TestProgram.Screen());
			// The navigation button is still drawn at its usual rect but marked disabled.
			Assert.Contains("Button [319,17,125,60] \"Планировка\" (navigationButton) disabled", TestProgram.Screen());
		}
	}
}
