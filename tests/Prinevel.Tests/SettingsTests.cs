/*
 * Settings and service features tested in Mobile, Terminal and PC modes. The settings window
 * writes "Name - value" lines ending in CRLF to the settings file, and a second Start in the same
 * folder must read them back into settingsManager and General. Other tests cover the password lock
 * on the menu, removal of old log folders at start, statistics written on quit and read at the
 * next start, the update check against a local TestServer, the file browser with drives and a
 * shortcut, and the on-screen keyboard with the quit dialog. WaitReal is used where replies arrive
 * in the background and frame stepping alone does not wait for them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Настройки и служебное: окно настроек, статистика и логи, проверка обновлений, файловый браузер, клавиатура и выход
public class SettingsTests
{
	[Fact]
	public void ApplicationSettingsSavedAndReadBackAtNextStart()
	{
		// StartWith seeds the settings file with the given lines before the app reads it.
		Links links = OutputTests.StartWith(GUIMode.Mobile, "Пароль приложения - 1234", "Печать под паролем - включено");
		// окно настроек из меню (кнопка - логотип): пиксельное освещение выключено, следующие денежная единица и система измерений
		TestProgram.Run("click 2 2", "frames 2", "click \"applicationSettings_buttonIcon\"", "frames 2", "click \"toggle_01_on\" 7");
		TestProgram.Run(Enumerable.Repeat("click \"scrollArrow_down\"", 4).ToArray());
		TestProgram.Run("click \"textfieldArrow_01_right\"", "click \"textfieldArrow_01_right\" 2", "frames 2");
		// Captured right after the change so that the restarted app can be compared against the
		// same value.
		MoneyUnits units = links.general.currentUnits_money;
		// сбор статистики включается своим переключателем
		TestProgram.Run(Enumerable.Repeat("click 1024 1069", 18).ToArray());
		TestProgram.ToggleRightOf("Собирать статистику");
		// вкладка почтового сервера внизу списка: стандартный сервер выключен, вкладка закрывается своей кнопкой «Закрыть»
		TestProgram.Run(Enumerable.Repeat("click 1024 1069", 42).ToArray());
		TestProgram.Run("click \"Открыть\" 2", "frames 2", "click 1099 290", "click \"Закрыть\"", "frames 2");
		Assert.False(links.guiManager.onShowMailSendingSettingsWindow);
		// Learning tips are switched off from the menu; currentLearntip is checked now and
		// allowLearntips after the restart.
		TestProgram.Run("click \"и закрыть\"", "frames 2", "click 2 2", "frames 2", "click \"turnLearntips_buttonIcon\"", "frames 2");

		Assert.NotEqual(MoneyUnits.Rub, units);
		Assert.Equal(0, QualitySettings.pixelLightCount);
		// Every expected line ends in "\r\n", so the checks also pin the line ending.
		string settings = File.ReadAllText(links.parser.settingsFileUri);
		Assert.Contains("Графика. Пиксельное освещение - выключено\r\n", settings);
		Assert.Contains("Денежные единицы - " + links.settingsManager.unit_money + "\r\n", settings);
		Assert.Contains("Система измерений - Английская (десятичные дроби)\r\n", settings);
		Assert.Contains("Использовать стандартный почтовый сервер - выключено\r\n", settings);
		Assert.Contains("Собирать статистику - включено\r\n", settings);
		Assert.Contains("Пароль приложения - 1234\r\nМеню СанВиза под паролем - выключено\r\nПечать под паролем - включено\r\n", settings);
		Assert.Equal(Learntip.None, links.guiManager.currentLearntip);

		links = TestProgram.Start(GUIMode.Mobile, true);
		// The restart waits until the settings file has been parsed before reading any value.
		Assert.True(TestProgram.WaitFor(() => links.parser.settingsCheked, 30));
		Assert.False(links.settingsManager.pixelLights_allow);
		Assert.Equal(0, QualitySettings.pixelLightCount);
		Assert.Equal(units, links.general.currentUnits_money);
		Assert.Equal(MeasurementSystem.ImperialDecimal, General.measurementSystem);
		Assert.Equal("1234", links.settingsManager.applicationPassword);
		Assert.True(links.settingsManager.printLocked);
		Assert.False(links.settingsManager.allowLearntips);
	}

	// Терминал (за проверкой активации): пароль из строки настроек закрывает меню, неверный пароль его не открывает;
	// пароль для печати - сохраняемая настройка
	[Fact]
	public void ApplicationPasswordLocksTheMenu_WrongOneRefused_PrintLockSaved_Terminal()
	{
		// In Terminal mode the app must be activated before the menu can be used.
		Links links = OutputTests.Activated(OutputTests.StartWith(GUIMode.Terminal));
		TestProgram.Run("click 2 2", "frames 2", "click \"applicationSettings_buttonIcon\"", "frames 2");
		TestProgram.Run(Enumerable.Repeat("click \"scrollArrow_down\"", 12).ToArray());
		TestProgram.ToggleRightOf("Пароль для меню и печати:");
		TestProgram.Run("type \"1234\"", "click \"Готово\"", "frames 2");
		TestProgram.ToggleRightOf("Запрашивать пароль для открытия меню:");
		TestProgram.ToggleRightOf("Запрашивать пароль для печати:");
		TestProgram.Run("click \"и закрыть\"", "frames 2");
		Assert.Contains("Пароль приложения - 1234\r\nМеню СанВиза под паролем - включено\r\nПечать под паролем - включено\r\n", File.ReadAllText(links.parser.settingsFileUri));

		// Each pass clicks the logo, which asks for the password because the menu lock is on:
		// "0000" must leave the menu closed and "1234" must open it.
		foreach (string password in new[] { "0000", "1234" })
		{
			TestProgram.Run("click 2 2", "frames 2");
			Assert.Contains("Введите пароль приложения", TestProgram.Screen());
			TestProgram.Run("click \"не введён\"", "frames 2", "type \"" + password + "\"", "click \"Готово\"", "frames 2", "click \"Применить пароль\"", "frames 2");
			Assert.Equal(password == "1234", links.guiManager.onShowApplicationMenuWindow);
		}
		Assert.Contains("applicationSettings_buttonIcon", TestProgram.Screen());
	}

	[Fact]
	public void StatisticsSavedAndReadBack_LogsWrittenAndOldOnesRemoved_Terminal()
	{
		string logs = Path.Combine(OutputTests.NewFolder(), "Логи", "Санвиз");
		// Log folders are named day-month-year. A folder 41 days old must be removed at start and
		// one 39 days old kept, so the cutoff lies between the two.
		string old = Directory.CreateDirectory(Path.Combine(logs, DateTime.Now.AddDays(-41).ToString("dd-MM-yyyy"))).FullName;
		string recent = Directory.CreateDirectory(Path.Combine(logs, DateTime.Now.AddDays(-39).ToString("dd-MM-yyyy"))).FullName;
		Links links = OutputTests.Activated(TestProgram.Start(GUIMode.Terminal, true));

		Assert.False(Directory.Exists(old));
		Assert.True(Directory.Exists(recent));
		// The log file starts with today's date and contains the version line.
		Assert.StartsWith(DateTime.Now.ToString("dd-MM-yyyy"), File.ReadAllText(links.parser.logFileUri));
		Assert.Contains(" СанВиз версии " + links.general.currentVersion, File.ReadAllText(links.parser.logFileUri));

		// статистика работы пишется при выходе и читается при следующем запуске
		TestProgram.Run("wait 30");
		links.general.StartCoroutine(links.general.QuitPrinevel(false));
		Assert.True(TestProgram.WaitFor(() => PlayerLoop.QuitRequested, 5));
		links = OutputTests.Activated(TestProgram.Start(GUIMode.Terminal, true));
		Assert.InRange(links.statisticsManager.statistics.workTime, 30f, 60f);
		Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), links.statisticsManager.statistics.days.Single().date);
	}

	// Ответы серверов приходят в фоне: ждём в реальном времени
	static bool WaitReal(Func<bool> _condition)
	{
		// Up to 200 tries of 50 ms plus one frame each, so roughly ten seconds or more; the final
		// call reports the outcome.
		for (int i = 0; i < 200 && !_condition(); i++)
		{
			Thread.Sleep(50);
			TestProgram.Run("frames 1");
		}
		return _condition();
	}

	[Fact]
	public void UpdateCheck_NewerVersionOpensUpdater_SameVersionDoesNot_PC()
	{
		using (TestServer server = new TestServer())
		{
			// ПК проверяет версию через HttpWebRequest: тот же http_proxy и для него; версия - дата дд.мм.гггг
			WebRequest.DefaultWebProxy = HttpClient.DefaultProxy;
			server.Write("version-pc.txt", "01.01.2100");
			Links links = OutputTests.Activated(OutputTests.StartWith(GUIMode.PC));
			Assert.True(WaitReal(() => links.guiManager.onShowUpdaterWindow));
			TestProgram.Run("frames 2");
			Assert.Contains("Доступна новая версия программы: 01.01.2100", TestProgram.Screen());

			server.Write("version-pc.txt", links.general.currentVersion);
			links = OutputTests.Activated(TestProgram.Start(GUIMode.PC, true));
			// Waits until the fetched version equals the running one; only then can the closed
			// updater window be asserted.
			Assert.True(WaitReal(() => links.general.actualVersion == links.general.currentVersion));
			Assert.False(links.guiManager.onShowUpdaterWindow);
			WebRequest.DefaultWebProxy = new WebProxy();
			// версии сравниваются как даты: год, месяц, день
			Assert.Equal(-1, links.parser.CompareVersions("31.12.2021", "01.01.2022"));
			Assert.Equal(1, links.parser.CompareVersions("01.07.2022", "30.06.2022"));
		}
	}

	[Fact]
	public void FileBrowser_DrivesFoldersLnk_PrintsAndSavesFoldersChosen_PC()
	{
		Links links = OutputTests.Activated(OutputTests.StartWith(GUIMode.PC));
		// ярлык (.lnk, относительный путь) в папке распечаток ведёт на папку вне содержимого программы
		string target = Directory.CreateDirectory(Path.Combine(TestProgram.folder, "Мои проекты")).FullName;
		// The array is sized to hold the UTF-16 path after offset 0x4E. The path's character
		// count, byte length / 2, goes in the byte at 0x4C, and the path climbs three levels from
		// the prints folder to the target.
		byte[] relative = Encoding.Unicode.GetBytes(@"..\..\..\Мои проекты"), lnk = new byte[0x4E + relative.Length];
		lnk[0] = 0x4C; lnk[0x14] = 0x88; lnk[0x4C] = (byte)(relative.Length / 2); relative.CopyTo(lnk, 0x4E);
		File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(links.parser.printsFolderUri).FullName, "Мои проекты.lnk"), lnk);

		// печать в файл: папка распечаток выбирается в файловом браузере
		TestProgram.Run("click \"Распечатать\"", "frames 2", "click \"toggle_01_off\"", "frames 2", "click \"В папку\"", "frames 2", "click \"Выбрать диск\"", "frames 2");
		Assert.Contains(links.fileBrowser.drives_fileBrowser.First().name, TestProgram.Screen());
		// "назад" leaves the drive list for the folder; opening the shortcut enters the target
		// folder, which is then chosen for printing.
		TestProgram.Run("click \"назад\"", "frames 2", "click \"(ярлык) Мои проекты.lnk\"", "frames 2", "click \"Выбрать открытую папку\"", "frames 2", "click \"Да\"");
		Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowSaveDesignProjectPostInfo, 60));
		// Chosen folders are stored as full paths ending in '/', and printing into this one writes
		// three PNG files.
		Assert.Equal(target + "/", links.parser.printsFolderUri);
		Assert.Equal(3, Directory.GetFiles(target, "*.png", SearchOption.AllDirectories).Length);

		// папка сохранений: из окна сохранения в её подпапку
		string saves = links.saver.savesFolderUri;
		// The concatenation relies on savesFolderUri ending in a separator, as chosen folders do.
		Directory.CreateDirectory(saves + "Объекты");
		TestProgram.Run("click \"Закрыть\"", "frames 2", "click \"Сохранить проект\"", "frames 2", "click \"В папку:\"", "frames 2", "click \"Объекты\"", "frames 2", "click \"Выбрать открытую папку\"", "frames 2");
		Assert.Equal(Path.GetFullPath(saves + "Объекты") + "/", links.saver.savesFolderUri);

		// диск из списка открывается; смена диска удаётся только на существующий диск
		NetDrive drive = links.fileBrowser.drives_fileBrowser.First();
		TestProgram.Run("click \"В папку:\"", "frames 2", "click \"Выбрать диск\"", "frames 2", "click \"" + drive.name + "\"", "frames 2");
		Assert.Equal(new DirectoryInfo(drive.path).FullName, links.fileBrowser.currentDirectory_fileBrowser.fullName);
		// ChangeCurrentDrive returns false for a path that does not exist.
		Assert.False(links.fileBrowser.ChangeCurrentDrive(Path.Combine(target, "нет такой папки")));
	}

	[Fact]
	public void VirtualKeyboardTypesSavesSearch_QuitAsksToSaveAndEnds()
	{
		Links links = OutputTests.StartWith(GUIMode.Mobile);
		// клавиши экранной клавиатуры: «в», «а», «я», стирание, «Готово» - строка поиска сохранений
		TestProgram.Run("wait 3", "click \"sanvizLogo_ru\"", "frames 3", "click \"Загрузить\"", "frames 3", "click \"Поиск\"", "frames 3",
			"click 664 280", "frames 2", "click 754 280", "frames 2", "click 529 350", "frames 2", "click \"virtualKeyboard_backspaceIcon\"", "frames 2", "click \"Готово\"", "frames 2");
		Assert.Equal("ва", links.saver.savesFilterString);

		// "Выйти" ends the app without saving, and the statistics file must exist after the quit.
		TestProgram.Run("click \"Отменить\"", "frames 2", "click \"sanvizLogo_ru\"", "frames 3", "click \"applicationQuit_buttonIcon\"", "frames 2");
		Assert.Contains("Сохранить проект?", TestProgram.Screen());
		TestProgram.Run("click \"Выйти\"", "frames 2");
		Assert.True(PlayerLoop.QuitRequested);
		Assert.True(File.Exists(links.parser.statisticsFileUri));
	}
}
