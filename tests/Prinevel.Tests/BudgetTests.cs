using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Смета, клей, единицы измерения и заказ
public class BudgetTests
{
	// Ответы заглушки сервера приходят в реальном времени, кадры идут быстрее: ждём и кадры, и время
	public static bool WaitServer(Func<bool> _condition)
	{
		// Bounded at 1500 rounds of 20 ms sleep, about 30 s plus frame time. After that the
		// caller's Assert.True fails.
		for (int i = 0; i < 1500 && !_condition(); i++)
		{
			Thread.Sleep(20);
			TestProgram.Run("frames 1");
		}
		// Checked once more, so a condition met in the last round still counts.
		return _condition();
	}

	// Онлайн-версия на странице магазина (у заглушки сервера): каталог магазина, конфиг config.conf. Проверка домена
	// отказывает; тест ставит состояние, которое оставила бы успешная проверка домена.
	public static Links StartOnline(TestServer _server, string _brand, string _config)
	{
		// The program fetches its config from this path under the address it starts with. The
		// store script line comes first, and the test's own settings are appended after it.
		_server.Write("www/shop.example/Prinevel_Data/config.conf", "storeScript: http://belletro.example/api/prinevel/\n" + _config);
		// The third row has an empty price field. The assertion below needs it to load with price
		// 0 rather than stop the collection.
		_server.Write("store/" + _brand + "/Demo Collection.txt",
			"Wall Blue;250;400;Настенная плитка;1190;кв.м.;http://belletro.example/i/blue.png;A1;1;100;10 шт;12;/p/1\n" +
			"Floor Grey;330;330;Напольная плитка;720;кв.м.;http://belletro.example/i/grey.png;A2;2;100;1,44;20;/p/2\n" +
			"Wall Plain;250;400;Настенная плитка;;кв.м.;http://belletro.example/i/blue.png;A3;3;100;10 шт;12;/p/3\n");
		Directory.CreateDirectory(Path.Combine(_server.data, "www/belletro.example/i"));
		// Both image links in the catalogue must resolve, so each gets an 8x8 PNG.
		File.WriteAllBytes(Path.Combine(_server.data, "www/belletro.example/i/blue.png"), new Texture2D(8, 8).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(_server.data, "www/belletro.example/i/grey.png"), new Texture2D(8, 8).EncodeToPNG());

		Links links = TestProgram.Start(GUIMode.Online, false, "http://shop.example/Prinevel_Data");
		// The cracked window appears because the domain check refuses. Waiting for it makes sure
		// that check has finished before the test overrides its result.
		Assert.True(WaitServer(() => links.layouter.firstLayoutDone && links.guiManager.onShowCrackedWindow && !links.guiManager.onShowWaitWindow));
		// плитка без цены не обрывает загрузку коллекции: её цена 0
		Assert.Equal(0f, links.guiManager.ticCellsPalette_all.Single(c => c.tic.ticName == "Wall Plain").tic.ticPrice);
		links.parser.isAllowedDomain = true;
		links.guiManager.OpenCloseCrackedWindow(false);
		TestProgram.Run("wait 3", "click \"Метрическая\"", "frames 3");
		return links;
	}

	// Онлайн начинает с пустой раскладки: плитка палитры перетаскивается на стену (2,2 м) и на пол, раскладка создаётся
	public static void LayWallAndFloor(Links _links)
	{
		Drop(_links, "Wall Blue", _links.roomCreator.GetWalls(GetWallsMode.Walls)[1].tiles[30]);
		Drop(_links, "Floor Grey", _links.roomCreator.floor.tiles[30]);
		// Both drops must reach the budget before callers read rows. Row uses Single, which throws
		// when a type is missing.
		Assert.True(WaitServer(() => _links.budgeter.budgetTics.Count == 2));
	}

	static void Drop(Links _links, string _ticName, Tile _target)
	{
		Vector2 from = _links.guiManager.ticCellsPalette_all.First(c => c.tic.ticName == _ticName).ticCellRect.center;
		Vector3 to = _links.cameraManager.camera_in.WorldToScreenPoint(_target.transform.position);
		// WorldToScreenPoint counts y up from the bottom, while the drag command takes y down from
		// the top, hence Screen.height - y.
		TestProgram.Run("drag " + from.x + " " + from.y + " " + to.x + " " + (UnityEngine.Screen.height - to.y), "frames 3", "click \"Да\"", "wait 3");
	}

	static UsedTic Row(Links _links, TicType _type)
	{
		// Single: exactly one row per tile type, otherwise it throws.
		return _links.budgeter.budgetTics.Single(b => b.tic.ticType == _type);
	}

	[Fact]
	public void BudgetOfTheLaidRoom_ReserveAndScraps()
	{
		Links links = TestProgram.StartLaid();
		TestProgram.Run("wait 3", "click \"Метрическая\"", "frames 3", "click \"budget_buttonIcon\"", "frames 5", "press 1024 824", "frames 60", "release 1024 824", "frames 5");

		// пол 2,5 x 2,2 м плиткой 330x330: 8 x 7 = 56 шт. по 0,1089 кв.м., 9 шт. в коробке, 720 руб./кв.м.
		string screen = TestProgram.Screen();
		Assert.Contains("Demo Floor Grey 33x33\\nНапольная 330x330 мм.", screen);
		// 56 x 0.1089 = 6.0984, shown as 6.10.
		Assert.Contains("\"6.10 кв.м.\"", screen);
		Assert.Contains("\"это 56 шт.\"", screen);
		// 6.0984 x 720 = 4390.848.
		Assert.Contains("\"4390.85 руб.\"", screen);
		// 56 / 9 per box = 6.2, rounded up to 7 boxes.
		Assert.Equal(7, Row(links, TicType.Floor).countBoxes_withReserve);
		// Summed from the rows, so the expected total follows every row's reserve.
		float total = links.budgeter.budgetTics.Sum(b => b.costTiles_withReserve);
		Assert.Contains("Итоговая стоимость — " + total.ToString("f2") + " руб.", screen);

		// запас +2 -1
		TestProgram.Run("click \"plusIcon\" 2", "frames 10", "click \"plusIcon\" 2", "frames 10", "click \"minusIcon\" 2", "frames 10");
		// Net +1 tile: 57.
		Assert.Contains("\"это 57 шт.\"", TestProgram.Screen());
		// 57 x 0.1089 x 720 = 4469.256.
		Assert.Contains("\"4469.26 руб.\"", TestProgram.Screen());
		TestProgram.Run("click \"Вернуть значения\"", "frames 10");
		Assert.Contains("\"это 56 шт.\"", TestProgram.Screen());

		// настенная плитка 25x40: 2 x 70 + 2 x 63 шт. (куски считаются), кроме 8 целых плиток в проёме двери - 258 шт.
		UsedTic face = Row(links, TicType.Face);
		int faceCount = face.countTiles_withReserve;
		Assert.Equal(258, faceCount);

		// обрезки идут в дело: 40 кусков высотой 5 см (38 шириной 25 см и 2 - 20 см) режутся из 6 плиток (до 8 кусков из
		// плитки; кусок 20 см отнимает у обрезка ширину): 258 - 34 = 224 шт.; итог меньше на их стоимость
		TestProgram.Run("click 120 972", "frames 10");
		face = Row(links, TicType.Face);
		Assert.Equal(224, face.countTiles_withReserve);
		Assert.NotEmpty(face.scraps);
		// 34 fewer tiles of 0.25 x 0.4 = 0.1 sq.m at 1190 lower the total by 4046.
		Assert.Contains("Итоговая стоимость — " + (total - (faceCount - face.countTiles_withReserve) * 0.1f * 1190).ToString("f2"), TestProgram.Screen());
		TestProgram.Run("click 120 972", "frames 10");
		// Toggling back restores the count without scraps.
		Assert.Equal(faceCount, Row(links, TicType.Face).countTiles_withReserve);
	}

	[Fact]
	public void MeasurementSystemAndMoneyUnitsChangeTheBudgetAndSizes()
	{
		Links links = TestProgram.StartLaid();
		TestProgram.Run("wait 3", "click \"Метрическая\"", "frames 3", "click \"sanvizLogo_ru\"", "frames 3", "click \"Настройки\"", "frames 3",
			"click \"textfieldArrow_01_right\"", "frames 2", "click \"textfieldArrow_01_right\"", "frames 2");
		for (int i = 0; i < 4; i++) TestProgram.Run("click \"scrollArrow_down\"", "frames 2");
		TestProgram.Run("click \"textfieldArrow_01_right\" 2", "frames 2", "click \"и закрыть\"", "frames 3", "click \"budget_buttonIcon\"", "frames 5",
			"press 1024 824", "frames 60", "release 1024 824", "frames 5");

		// английская, десятичные дроби; доллары: пол 6,0984 кв.м. плиткой 330x330 мм.
		string screen = TestProgram.Screen();
		// 330 mm / 25.4 = 12.99 inches.
		Assert.Contains("Напольная 12.99x12.99 дм.", screen);
		// 6.0984 sq.m x 10.7639 = 65.64 sq.ft.
		Assert.Contains("\"65.64 кв.фт.\"", screen);
		// Only the money label changes; the amount is not converted.
		Assert.Contains("\"4390.85 дол.\"", screen);

		// английская, простые дроби: размеры в окне размеров помещения
		TestProgram.Run("click \"и закрыть\"", "frames 3", "click \"sanvizLogo_ru\"", "frames 3", "click \"Настройки\"", "frames 3");
		for (int i = 0; i < 4; i++) TestProgram.Run("click \"scrollArrow_down\"", "frames 2");
		TestProgram.Run("click \"textfieldArrow_01_right\" 2", "frames 2", "click \"и закрыть\"", "frames 3", "click \"editRoomSizes_buttonIcon\"", "frames 5");
		Assert.Equal(MeasurementSystem.ImperialFractal, General.measurementSystem);
		// 2.5 m = 98.43 in. The fraction is in 32nds and drops the rest: 0.43 x 32 = 13.6, shown
		// as 13.
		Assert.Contains("\"98 13/32 дм.\"", TestProgram.Screen());
		Assert.Contains("\"86 19/32 дм.\"", TestProgram.Screen());
		General.measurementSystem = MeasurementSystem.Metric; // статическое поле живёт дольше программы в процессе тестов
	}

	[Fact]
	public void GlueChosenPerProduct_Online()
	{
		using (TestServer server = new TestServer())
		{
			server.Write("store/glues.txt", "Клей Керамик;;false;true;0x0;0.6x0.6;4;25;400\nКлей Гранит;;true;true;0.6x0.6;0.6x0.6;5;25;500\n");
			Links links = StartOnline(server, "Syvadex", "isSyvadexDravoraOnlineVersion: True\nisPelroRoOnlineVersion: True\nsyvadexOrderViaRequest: True\nallowRoundTilesCountToBoxes: True");
			// The glue list arrives from the server, so the test waits until both entries are
			// read.
			Assert.True(WaitServer(() => links.glueManager.Glues.Count == 2));
			LayWallAndFloor(links);

			// настенной (керамика) подходят оба клея, напольной (керамогранит) - только для гранита
			TestProgram.Run("click \"Подбор клея\"", "frames 3", "click \"Вперёд\"", "frames 3");
			Assert.Equal(new[] { "Клей Керамик", "Клей Гранит" }, Row(links, TicType.Face).tic.AllowedGlues.Select(g => g.article));
			Assert.Equal(new[] { "Клей Гранит" }, Row(links, TicType.Floor).tic.AllowedGlues.Select(g => g.article));
			TestProgram.Run("click 699 491", "frames 2", "click 699 681", "frames 3");
			Assert.Contains("\"2 уп.\"", TestProgram.Screen());
			TestProgram.Run("click \"textFieldArrowRight_02\"", "frames 3"); // клея «Керамик» на упаковку больше
			Assert.Contains("\"3 уп.\"", TestProgram.Screen());

			// до целых коробок: настенной 63 -> 70 шт. (10 шт. в коробке) = 7 кв.м. x 4 кг = 28 кг: 2 уп., стрелкой 3 уп. по 400 руб.;
			// напольной 14 шт. в коробке (1,44 кв.м.): 56 шт. = 4 коробки, 6,10 кв.м. x 5 кг = 30,49 кг: 2 уп. по 500 руб.
			TestProgram.Run("click \"Сохранить и закрыть\"", "frames 3", "click \"Смета\"", "frames 5");
			string screen = TestProgram.Screen();
			// 7 sq.m x 4 kg = 28 kg.
			Assert.Contains("\"28.00\"", screen);
			// 28 kg needs 2 packs of 25 kg, and the arrow adds one: 3 x 400.
			Assert.Contains("\"1200.00\"", screen);
			// 6.0984 x 5 = 30.49 kg.
			Assert.Contains("\"30.49\"", screen);
			// 2 packs x 500.
			Assert.Contains("\"1000.00\"", screen);
			// 8330 + 4390.85 + 1200 + 1000. The floor's 56 tiles already fill 4 boxes of 14, so
			// its cost is unchanged.
			Assert.Contains("Итого: 14920.85 руб.", screen);

			// список покупок уходит в магазин: цена, вес и ссылка плитки, клей
			TestProgram.Run("click \"списке покупок\" 2");
			Assert.True(WaitServer(() => links.guiManager.onShowOrderPostInfoWindow));
			string order = File.ReadAllText(Path.Combine(server.data, "orders", "1.txt"));
			// 7.00000 sq.m (70 tiles) x 1190 = 8330.
			Assert.Contains("http://belletro.example/i/blue.png;A1;Syvadex;Demo Collection;Wall Blue;1190;кв.м.;7.00000;8330;12;/p/1;", order);
		}
	}

	[Fact]
	public void OrderForm_EmptyCustomerWarnedAndFilledOrderSent_Online()
	{
		using (TestServer server = new TestServer())
		{
			server.Write("store/settings.txt", "storePhone: +7 000 000-00-01\ndiscount: 10\n");
			Links links = StartOnline(server, "Demo Brand", "allowRequestDiscount: True");
			LayWallAndFloor(links);
			Assert.True(WaitServer(() => links.budgeter.allowDiscount));

			TestProgram.Run("click \"заказать доставку\"", "frames 3");
			// (63 x 0.1 x 1190 + 4390.85) x 0.9 = (7497 + 4390.85) x 0.9 = 10699.06.
			Assert.Contains("Итого (со скидкой): 10699.06 руб.", TestProgram.Screen());
			TestProgram.Run("click \"Оформить заказ\"", "frames 3", "click \"Готово\"", "frames 3");
			Assert.Contains("Неполные контактные данные", TestProgram.Screen());
			// An incomplete form must not write any order file.
			Assert.False(Directory.Exists(Path.Combine(server.data, "orders")));

			TestProgram.Run("click \"Закрыть\"", "frames 3", "click 1019 514", "type \"Москва, Плиточная, 1\"", "click 1019 592", "type \"ivanov@example.org\"",
				"click 1019 658", "type \"Иванов Иван\"", "click 1019 723", "type \"+7 900 000-00-00\"", "click \"Готово\"");
			Assert.True(WaitServer(() => links.guiManager.onShowOrderPostInfoWindow));
			TestProgram.Run("frames 2");

			string order = File.ReadAllText(Path.Combine(server.data, "orders", "1.txt"));
			// Each line's cost is discounted and rounded on its own: 7497 x 0.9 = 6747.3 -> 6747,
			// and 4390.85 x 0.9 = 3951.76 -> 3952.
			Assert.Contains("tiles: A1;Demo Brand;Demo Collection;Wall Blue;1190;кв.м.;6.30000;6747\nA2;Demo Brand;Demo Collection;Floor Grey;720;кв.м.;6.09840;3952\n", order);
			Assert.Contains("totalCost: 10699\n", order);
			Assert.Contains("nameCustomer: Иванов Иван\n", order);
			Assert.Contains("Номер вашего заказа: 1", TestProgram.Screen());
			Assert.Contains("+7 000 000-00-01", TestProgram.Screen());
		}
	}

	// Правила, на которых стоит смета
	[Fact]
	public void BudgetRules_BoxesGivenByAreaOnly()
	{
		Links links = TestProgram.StartLaid();
		TestProgram.Run("frames 5");
		UsedTic floor = Row(links, TicType.Floor);
		// Zero per box leaves only the area per box for rounding up.
		floor.tic.ticCountInBox = 0;
		floor.tic.ticAreaInBox = 1.08f;
		links.settingsManager.allowRoundTilesCountToBoxes = true;
		// The values changed by hand take effect only after a recalculation is requested.
		links.budgeter.TurnNeedCalculateBudget(true);
		TestProgram.Run("frames 5");

		// 56 шт. = 6,10 кв.м. -> до целых коробок 6 x 1,08 = 6,48 кв.м. -> 60 шт.
		floor = Row(links, TicType.Floor);
		// 6.0984 / 1.08 = 5.65 -> 6 boxes = 6.48 sq.m, and 6.48 / 0.1089 = 59.5 -> 60 tiles.
		Assert.Equal(60, floor.countTiles_withReserve);
		// The area follows the rounded count: 60 x 0.1089 = 6.534, compared to three places.
		Assert.Equal(60 * 0.33f * 0.33f, floor.areaTiles_withReserve, 3);
	}
}
