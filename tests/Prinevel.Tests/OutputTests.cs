/*
 * Checks the outputs of a design project: pages and budget saved as files, printing to a PDF
 * printer in PC and Terminal modes, mail through a local stub server, sharing through the test
 * store server, screenshots and collection render images. NewFolder, StartWith and Activated are
 * helpers also used by CatalogueTests. NewFolder makes a fresh run folder, and StartWith writes
 * settings.txt into it before starting the program. Activated moves a PC or Terminal run past its
 * failed licence check. Each test then acts through TestProgram commands and checks Links state,
 * the screen dump and the files written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Дизайн-проект: печать в файлы и на принтер, почта, скриншот
public class OutputTests
{
	// Новая папка запуска; возвращает папку содержимого программы (C:/Prinevel_Content)
	public static string NewFolder()
	{
		// Changing TestProgram.folder moves every path built from it, including CatalogueTests'
		// content paths.
		TestProgram.folder = Path.Combine(Path.GetTempPath(), "prinevel-tests", Guid.NewGuid().ToString("N"));
		return Directory.CreateDirectory(Path.Combine(TestProgram.folder, "C:", "Prinevel_Content")).FullName;
	}

	// Запуск со строками Разное/settings.txt, которые пользователь задал бы в настройках (прочие - по умолчанию)
	public static Links StartWith(GUIMode _mode, params string[] _settings)
	{
		// Settings go into Разное/settings.txt under the content folder.
		string settings = Directory.CreateDirectory(Path.Combine(NewFolder(), "Разное")).FullName;
		// Lines are joined with CRLF and end with one; with no settings, the file holds only a
		// CRLF.
		File.WriteAllText(Path.Combine(settings, "settings.txt"), string.Join("\r\n", _settings) + "\r\n");
		Links links = TestProgram.Start(_mode, true);
		// Unlike CatalogueTests.Laid, this dismisses no first-run measurement window; the Terminal
		// print test clicks "Метрическая" itself.
		Assert.True(TestProgram.WaitFor(() => links.general.firstLayoutFinished || links.layouter.firstLayoutDone, 60));
		return links;
	}

	// ПК за проверкой лицензии: проверка закончилась отказом, тест ставит состояние, которое оставила бы успешная активация
	public static Links Activated(Links _links)
	{
		// The state is set only after the check has reported NotActivated with no wait window
		// showing, which must happen within 60 seconds.
		Assert.True(TestProgram.WaitFor(() => _links.activator.activationStatus == ActivationStatus.NotActivated && !_links.guiManager.onShowWaitWindow, 60));
		_links.activator.SetActivationStatus(ActivationStatus.Activated);
		_links.activator.SetActivationError(ActivationError.None);
		// Closes the activation window and draws two frames, so the next step sees the normal
		// screen.
		_links.guiManager.OpenCloseActivationStatusWindow(false);
		TestProgram.Run("frames 2");
		return _links;
	}

	static string[] Files(string _folder, string _pattern)
	{
		// A missing folder yields an empty array rather than an exception, and subfolders are
		// searched too.
		return Directory.Exists(_folder) ? Directory.GetFiles(_folder, _pattern, SearchOption.AllDirectories) : new string[0];
	}

	[Fact]
	public void DesignProjectSavedToFiles_PagesAndBudget()
	{
		Links links = StartWith(GUIMode.Mobile);
		TestProgram.Run("click \"sendDesignProjectToMail_buttonIcon\"", "frames 3", "click \"на планшете\"");
		Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowSaveDesignProjectPostInfo, 60));

		// Three page PNGs somewhere under the prints folder.
		Assert.Equal(3, Files(links.parser.printsFolderUri, "*.png").Length);
		string budget = File.ReadAllText(Files(links.parser.printsFolderUri, "budget.txt").Single());
		// The budget row of the demo floor tile, with its sizes in metres written with decimal
		// commas.
		Assert.Contains("Demo Brand\tDemo Collection\tНапольная\tDemo Floor Grey 33x33\t0,33\t0,33", budget);
		Assert.Contains("Дизайн-проект сохранён", TestProgram.Screen());
		// Export uses the very same Mobile logo texture object.
		Assert.Same(links.guiManagerMobile.guitextures.sanvizLogo_ru, links.exporter.logoForExport);
	}

	[Fact]
	public void DesignProjectPrintedOnPrinter_PC()
	{
		Links links = Activated(StartWith(GUIMode.PC));
		// принтер - виртуальный CUPS-PDF: каждое задание ложится PDF-файлом в ~/PDF
		string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
		// The count is taken before printing because PDFs from earlier runs stay in that folder.
		int before = Files(pdfs, "*.pdf").Length;

		TestProgram.Run("click \"Распечатать\"", "frames 3");
		// The confirm dialog names the current printer, which must be among the listed printers.
		Assert.Contains("На принтере " + links.exporter.currentPrinter, TestProgram.Screen());
		Assert.Contains(links.exporter.currentPrinter, links.exporter.printers_printersWindow);
		TestProgram.Run("click \"Да\"");
		// Printing must start within 5 seconds and end within 60.
		Assert.True(TestProgram.WaitFor(() => links.exporter.onPrint, 5) && TestProgram.WaitFor(() => !links.exporter.onPrint, 60));

		// Polls every 200 ms, up to 150 times (30 seconds), until three new PDFs appear.
		for (int i = 0; i < 150 && Files(pdfs, "*.pdf").Length < before + 3; i++) Thread.Sleep(200);
		Assert.Equal(before + 3, Files(pdfs, "*.pdf").Length);
	}

	// Терминал (за проверкой активации): печать на принтер с дополнительным сообщением из настроек
	[Fact]
	public void DesignProjectPrintedWithTheExtraMessage_Terminal()
	{
		// These settings set the extra print message and turn it on.
		Links links = Activated(StartWith(GUIMode.Terminal, "Дополнительное сообщение при печати - Заберите распечатку у кассы", "Разрешить дополнительное сообщение при печати - включено"));
		string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
		int before = Files(pdfs, "*.pdf").Length;

		// Dismisses the measurement window first, then prints from the design project window.
		TestProgram.Run("click \"Метрическая\"", "frames 2", "click \"sendDesignProjectToMail_buttonIcon\"", "frames 2", "click \"Распечатать\"");
		Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowPrintWarningWindow, 60));
		TestProgram.Run("frames 2");
		// The message from settings appears in the print warning.
		Assert.Contains("\"Заберите распечатку у кассы\"", TestProgram.Screen());
		for (int i = 0; i < 150 && Files(pdfs, "*.pdf").Length < before + 3; i++) Thread.Sleep(200);
		Assert.Equal(before + 3, Files(pdfs, "*.pdf").Length);
	}

	// Почтовый сервер-заглушка (stubs/MailServer) на свободном порту; каждое письмо - файлом в своей папке
	sealed class MailServer : IDisposable
	{
		/// <summary>
		/// Each server gets its own mail folder.
		/// </summary>
		public readonly string folder = Path.Combine(Path.GetTempPath(), "prinevel-tests", "mails-" + Guid.NewGuid().ToString("N"));
		public readonly string port;
		readonly Process process;

		public MailServer()
		{
			// Port 0 and the folder are passed to the stub, whose first output line carries its
			// address.
			process = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "MailServer.dll") + "\" 0 \"" + folder + "\"") { RedirectStandardOutput = true });
			port = process.StandardOutput.ReadLine().Split(':').Last().TrimEnd('/');
		}

		/// <summary>
		/// The stub is killed and waited for, so it has exited before Dispose returns.
		/// </summary>
		public void Dispose() { process.Kill(); process.WaitForExit(); }
	}

	[Fact]
	public void DesignProjectMailedToTwoAddresses_EmptyFieldWarned()
	{
		using (MailServer mail = new MailServer())
		{
			Links links = StartWith(GUIMode.Mobile, "Использовать стандартный почтовый сервер - выключено", "Адрес своего почтового сервера - 127.0.0.1", "Порт своего почтового сервера - " + mail.port);
			// Twenty Backspaces clear the default address before typing.
			string[] clear = Enumerable.Repeat("key Backspace", 20).ToArray();
			TestProgram.Run("click \"sendDesignProjectToMail_buttonIcon\"", "frames 2", "click \"example@mail.ru\"", "frames 2");
			TestProgram.Run(clear);
			// The plus icon adds a second field, and the second "textField_01" is that new field.
			TestProgram.Run("type \"one@test.example\"", "click \"Готово\"", "frames 2", "click \"plusIcon\"", "frames 2", "click \"textField_01\" 2", "frames 2", "type \"two@test.example\"", "click \"Готово\"", "frames 2", "click \"Отправить\"");
			Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowSendDesignProjectPostInfo, 60));

			Assert.Contains("Письмо успешно отправлено", TestProgram.Screen());
			// Each address gets its own mail, numbered in sending order.
			Assert.Contains("RCPT TO: one@test.example", File.ReadAllText(Path.Combine(mail.folder, "mail_1.txt")));
			Assert.Contains("RCPT TO: two@test.example", File.ReadAllText(Path.Combine(mail.folder, "mail_2.txt")));
			// The second mail carries the three pages as JPG files.
			Assert.Equal(new[] { "mail_2_page_1.jpg", "mail_2_page_2.jpg", "mail_2_page_3.jpg" }, Files(mail.folder, "mail_2_*").Select(Path.GetFileName).OrderBy(f => f));

			// пустые поля: письмо не уходит, программа предупреждает
			TestProgram.Run("click \"Закрыть\"", "frames 2", "click \"sendDesignProjectToMail_buttonIcon\"", "frames 2", "click \"minusIcon\"", "frames 2", "click \"two@test.example\"", "frames 2");
			TestProgram.Run(clear);
			TestProgram.Run("click \"Готово\"", "frames 2", "click \"Отправить\"", "frames 3");
			Assert.Contains("Отсутствует e-mail", TestProgram.Screen());
			// Still only two mail files, so nothing was sent.
			Assert.Equal(2, Files(mail.folder, "mail_?.txt").Length);
		}
	}

	// Публикация (онлайн, за проверкой домена): проект уходит на сервер магазина, ссылка на него открывается в соцсети
	[Fact]
	public void DesignProjectSharedThroughTheStoreServer_Online()
	{
		using (TestServer server = new TestServer())
		{
			Links links = BudgetTests.StartOnline(server, "Demo Brand", "");
			BudgetTests.LayWallAndFloor(links);
			// The share link is checked in the [OpenURL] line the program writes to the console.
			// Console output is captured here and restored in finally.
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				TestProgram.Run("click \"Сохранить\"", "frames 3", "click 960 693");
				Assert.True(BudgetTests.WaitServer(() => links.social.createdProjectUri != string.Empty && !links.guiManager.onShowWaitWindow));
			}
			finally { Console.SetOut(console); }

			// The first design gets number 1 on the server, with page 0 as its thumbnail.
			Assert.Equal("/designs/1/page0.jpg", links.social.firstPageThumbUri);
			Assert.True(File.Exists(Path.Combine(server.data, "designs", "1", "page0.jpg")));
			// The full project URI is escaped into the VK share link.
			Assert.Contains("[OpenURL] https://vk.com/share.php?url=" + Uri.EscapeDataString(links.social.createdProjectUri_full), output.ToString());
		}
	}

	[Fact]
	public void ScreenshotSaved_RenderImageShown()
	{
		Links links = StartWith(GUIMode.Mobile, "Разрешить скриншоты - включено");
		TestProgram.Run("click \"sendDesignProjectToMail_buttonIcon\"", "frames 2", "click \"скриншот\"");
		Assert.True(TestProgram.WaitFor(() => links.general.screenshotSaved, 5));

		Texture2D screenshot = new Texture2D(1, 1);
		Assert.True(screenshot.LoadImage(File.ReadAllBytes(Files(links.parser.screehshotFolderUri_full, "*.png").Single())));
		// The saved PNG has the size of the screen.
		Assert.Equal(new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height), new Vector2(screenshot.width, screenshot.height));

		// изображение интерьера коллекции (рендер) рядом с её плитками; кнопка рендера - у ПК, за проверкой лицензии
		string render = links.parser.GetPathForCollectionRenderImage(links.parser.selectedCollection);
		Directory.CreateDirectory(Path.GetDirectoryName(render));
		File.WriteAllBytes(render, new Texture2D(300, 200).EncodeToPNG());
		links = Activated(TestProgram.Start(GUIMode.PC, true));
		TestProgram.Run("click \"renderButton\"");
		Assert.True(TestProgram.WaitFor(() => links.guiManager.onShowRenderWindow, 5));
		// The 300-pixel width shows that the written file was loaded.
		Assert.Equal(300, links.parser.selectedCollection.collectionImages[0].width);

		// онлайн (за проверкой домена): изображение коллекции из каталога магазина
		using (TestServer server = new TestServer())
		{
			// The store site's image for the demo collection is 400 pixels wide, which tells it
			// apart from the local 300.
			Directory.CreateDirectory(Path.Combine(server.data, "www/belletro.example/collections/Demo Brand/Demo Collection"));
			File.WriteAllBytes(Path.Combine(server.data, "www/belletro.example/collections/Demo Brand/Demo Collection/1.png"), new Texture2D(400, 250).EncodeToPNG());
			links = BudgetTests.StartOnline(server, "Demo Brand", "");
			TestProgram.Run("click \"renderButton\"");
			Assert.True(BudgetTests.WaitServer(() => links.guiManager.onShowRenderWindow && !links.guiManager.onShowWaitWindow));
			Assert.Equal(400, links.parser.selectedCollection.collectionImages[0].width);
		}
	}
}
