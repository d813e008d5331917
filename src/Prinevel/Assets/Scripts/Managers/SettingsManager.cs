/*
 * Holds the application's runtime settings as public fields and moves them between those fields, a
 * plain-text settings file and an online config. CheckSettings resets every field through
 * SetDefaultSettings, moves a settings file from a fixed old location, then overlays values parsed
 * from "tag - value" lines. It then writes the full set back with SaveSettings. For web builds,
 * LoadOnlineConfig fetches config.conf, parses "key: value" lines into store, contact and variant
 * flags, applies per-variant overrides and calls FirstLaunch. If the fetch fails, it asks the host
 * page for a data folder URI, and GetOnlineDataFolderUri_Input restarts the load with that URI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every method here except GetOnlineDataFolderUri_Request and GetOnlineDataFolderUri_Input reaches
/// other components through links, so links must be assigned before CheckSettings,
/// SetDefaultSettings, SaveSettings, SetUnitMoney or LoadOnlineConfig runs.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	// ------------------------------------------------------
	// Variables.
	public Links links;
	/// <summary>
	/// Trimmed when read from the settings file and written back unchanged by SaveSettings.
	/// </summary>
	public string applicationPassword = string.Empty;
	public bool menuLocked = false;
	public bool printLocked = false;
	/// <summary>
	/// The initializers in this block are only starting values: CheckSettings calls
	/// SetDefaultSettings first, which sets this and most of the following flags again, for example
	/// allowPrint to true.
	/// </summary>
	public bool allowPrint = false;
	public bool allowSendDesignProjectToMail = false;
	public bool printOnlyToFile = false;
	public bool allowShowBudget = false;
	public bool allowCheckUpdate = false;
	public bool allowLearntips = false;
	/// <summary>
	/// Holds the Russian string form of the money unit. Assign it only through SetUnitMoney, which
	/// also updates links.general.currentUnits_money; CheckSettings parses the saved string back
	/// with Language.Ru.
	/// </summary>
	public string unit_money = string.Empty; // Денежные единицы.
	/// <summary>
	/// The three expense values are kept as strings. After the settings file is read, both '.' and
	/// ',' are replaced with Tools.floatSeparator, so "0,3" and "0.3" end up in the same form.
	/// </summary>
	public string primerExpense = string.Empty; // Размер грунтовки на компьютере.
	public string groutExpense = string.Empty; // Размер затирки на компьютере.
	public string glueExpense = string.Empty; // Размер клея на компьютере.
	/// <summary>
	/// Defaults are not saved to the file; SetDefaultSettings copies them into the working expense
	/// fields, and LoadOnlineConfig can override them for one variant.
	/// </summary>
	public string primerExpenseDefault = string.Empty; // Размер грунтовки по умолчанию.
	public string groutExpenseDefault = string.Empty; // Размер затирки по умолчанию.
	public string glueExpenseDefault = string.Empty; // Размер клея по умолчанию.
	/// <summary>
	/// A string of page digits. Each allowPrintPage flag is true when this string contains its
	/// digit, so "13" enables pages 1 and 3 and disables page 2.
	/// </summary>
	public string pagesForPrint = "123"; // Страницы для печати.
	public bool allowPrintPage_01 = true; // Разрешить печать страницы 01.
	public bool allowPrintPage_02 = true; // Разрешить печать страницы 02.
	public bool allowPrintPage_03 = true; // Разрешить печать страницы 03 (Схема раскладки плитки).
	public bool alternativePrint = false; // Альтернативная печать.
	public bool alternativeInstallWebZipCollections = false; // Альтернатива загрузки коллекций из нашей базы.
	public bool alternativeLoadBase = false; // Альтернативная загрузка базы с хоста (будет проверяться наличие файлов перед загрузкой).
	public bool allowSaveAndLoadProjectForOnline = false; // Разрешить сохранение и загрузку проекта для онлайн-версий.
	public bool alternativeMaterialsForFurniture_01 = false; // Альтернативные материалы для мебели 01.
	public bool alternativeMaterialsForFurniture_02 = false; // Альтернативные материалы для мебели 02.
	/// <summary>
	/// A string percentage: SetDefaultSettings gives "50" in Online and Mobile modes and "100"
	/// otherwise; the file value is read only in Mobile or PC mode.
	/// </summary>
	public string qualityDesignProject = string.Empty; // Качество картинки дизайн-проекта
	public string senderMailDesignProject = string.Empty; // Метка отправителя письма дизайн-проекта.
	public string subjectMailDesignProject = string.Empty; // Метка темы письма дизайн-проекта.
	public string bodyMailDesignProject = string.Empty; // Метка тела письма дизайн-проекта.
	public string defaultMailDesignProject = string.Empty; // Метка адреса по умолчанию письма дизайн-проекта.
	/// <summary>
	/// SetDefaultSettings sets this to true, so the custom server fields below are left empty by
	/// default.
	/// </summary>
	public bool customMailServer_defaultMailServer = false; // Использование стандартного почтового сервера.
	public string customMailServer_adress = string.Empty; // Метка адреса другого почтового сервера.
	public string customMailServer_port = string.Empty; // Метка порта другого почтового сервера.
	public string customMailServer_login = string.Empty; // Метка логина другого почтового сервера.
	public string customMailServer_password = string.Empty; // Метка пароля другого почтового сервера.
	public bool customMailServer_allowSSL = false; // Метка использовать ли SSL для другого почтового сервера.
	public bool allowBlockSleep = false; // Разрешить не отключать экрана при бездействии.
	public string tabletsSync_adressInstalledCollections = string.Empty; // Метка адреса установленных коллекций.
	public string tabletsSync_adressApkFiles = string.Empty; // Метка адреса .apk-файлов.
	public bool tabletsSync_allowCheckApkFiles = false; // Проверять ли apk-файлы при загрузке, если есть обновление.
	public bool tabletsSync_allowCheckInstalledCollections = false; // Проверять ли установленные коллекции при загрузке, если есть обновление.
	public bool localCollectionsAsDefaultSource = false; // Разрешить локальные коллекции как источник по умолчанию для склада.
	public bool allowScreenshots = false; // Разрешить скриншоты.
	public bool hiddenHud = false; // Скрыть интерфейс.
	public bool forceFullscreen = false; // Принудительный полноэкранный режим.
	public bool allowSaveStatistics = false; // Разрешить сохранять статистику о работе приложения.
	public string extraTextForPrint = string.Empty; // Дополнительный текст для печати.
	public bool allowExtraTextForPrint = false; // Разрешить дополнительный текст для печати.
	public bool allowResetApplication; // Разрешить перезагружать приложение с настройками по умолчанию.
	/// <summary>
	/// Most of these variant flags are set by LoadOnlineConfig, where a value is true only when it
	/// equals "True" ignoring case; isQuavirixTerminalVersion is derived there and isEvnezoVersion
	/// comes from the settings file.
	/// </summary>
	public bool isbelletroVersion; // Клиентская версия.
	public bool isPrivanixVersion; // Клиентская версия.
	public bool isWelrivexVersion; // Клиентская версия.
	public bool isCallaTixVersion; // Клиентская версия.
	public bool isCeramicVersion; // Клиентская версия.
	public bool isTalraniaVersion; // Клиентская версия.
	public bool isTorrizaVersion; // Клиентская версия.
	public bool isQuavirixVersion; // Клиентская версия.
	public bool isQuavirixTerminalVersion; // Терминальная клиентская версия.
	public bool isSoltatroVersion; // Клиентская версия.
	public bool isOnlineDemoVersion; // Онлайн демо-версия.
	public bool isSyvadexDravoraOnlineVersion; // Клиентская онлайн-версия.
	public bool isPelroRoOnlineVersion; // Клиентская онлайн-версия.
	public bool isGalnovanTilesVersion; // Клиентская версия.
	public bool isEvnezoVersion; // Клиентская версия.
	/// <summary>
	/// Set to true only when config.conf was fetched without error and its text was not empty.
	/// </summary>
	public bool configIsLoaded; // Онлайн-конфигурация загружена успешно.
	public string storeScriptUri = string.Empty; // Скрипт для получения склада с сервера.
	public string storeDomain = string.Empty; // Домен склада.
	/// <summary>
	/// LoadOnlineConfig takes this from the config only while it is empty and falls back to a fixed
	/// address when it is still empty afterwards.
	/// </summary>
	public string supportMail = string.Empty;
	/// <summary>
	/// The phone, mail and schedule are filled from the config only while still empty, so the first
	/// occurrence in the config wins and values set before the load are kept.
	/// </summary>
	public string storePhone = string.Empty; // Телефон склада.
	public string storeMail = string.Empty; // Почта склада.
	public string storeShedule = string.Empty; // Расписание работы склада.
	public string postPageUri = string.Empty; // Ссылка на страницу почты.
	public string welrivexHelpUri = string.Empty; // Страница помощи клиентской версии.
	public string pricesVersion = string.Empty; // Версия файла цен в Гугл-документе.
	public bool allowFastSaveFullProject = false; // Режим быстрого сохранения проекта.
	public bool contactsDisabled = false; // Не выводить блок контактов в верхней части приложения.
	public bool allowCheckDuplicatesForDesignProjects = false;
	public bool allowCeilAreaAndCost = false;
	public bool allowSendPennyInOrder = false;
	public int minimumCostOrder = 0;
	public bool allowLoadFakeOnlineBase = false;
	public bool allowRequestStoreContacts = false;
	public bool allowRequestMinimumCostOrder = false;
	public bool allowRequestDiscount = false;
	public bool disableCreateOrderButton = false;
	public bool allowRoundTilesCountToBoxes = false;
	public string textForBuyButton_01 = string.Empty;
	public string textForBuyButton_02 = string.Empty;
	public bool allowSkipOrderForm = false;
	public bool syvadexOrderViaRequest = false;
	public bool syvadexWithoutGlue = false;
	public string measurementSystem = string.Empty; // Метка системы измерений при печати.
	public bool AllowFullFurniture = false; // Позволить расставить всю мебель в комнате.
	public bool postEffects_allow = false; // Графика. Постэффекты.
	public bool shadows_allow = false; // Графика. Тени.
	public bool antiAliasing_allow = false; // Графика. Сглаживание.
	public bool pixelLights_allow = false; // Графика. Пиксельное освещение.
	/// <summary>
	/// Read from and written to the settings file only when links.general.version_dalrodor is true.
	/// </summary>
	public string enteredDalrodorPassword = string.Empty; // Введённый пароль в ВКЗ на главной странице.
	public bool allowPasswordForMobileCollectionEditor = false;
	public string quavirixStore = string.Empty; // Сохранённый склад для клиентской версии.
	public string currentStore = string.Empty; // Текущий склад.
	public List<string> storesList = new List<string>(); // Список складов.
	public string userLocation = string.Empty; // Значение Location из веб-плеера.
	/// <summary>
	/// When empty, LoadOnlineConfig builds the config path from Application.dataPath;
	/// GetOnlineDataFolderUri_Input sets it from the host page.
	/// </summary>
	public string onlineDataFolderUri = string.Empty; // Прямая ссылка на расположение файлов веб-версии.
	public string onlineOrderStorePhone = string.Empty; // Телефон в онлайн-заказе
	/// <summary>
	/// Standard numeric format with zero decimals, so 12.7 formatted with it gives "13"; being
	/// static, it is shared by every instance.
	/// </summary>
	public static string measurementSystemFormatToString = "f0"; // Формат вывода единицы измерения к строке.
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Проверка параметров.
	public void CheckSettings()
	{
		Debug.Log("Prinevel version: " + links.general.currentVersion);
		print("CheckSettings");
		SetDefaultSettings();
		// The migration copies the old file only when no file exists at the new location, so an
		// existing new file wins. The old file is deleted either way.
		string oldPrinevelSettingsUri = @"C:" + General.directorySeparator + "Prinevel" + General.directorySeparator + "Санвиз" + General.directorySeparator + "settings.txt";
		string newPrinevelSettingsUri = links.parser.contentFolderUri + "Разное" + General.directorySeparator + "settings.txt";
		if (Tools.FileExists(oldPrinevelSettingsUri))
		{
			if (!Tools.FileExists(newPrinevelSettingsUri))
				Tools.CopyFile(oldPrinevelSettingsUri, newPrinevelSettingsUri, false);
			Tools.DeleteFile(oldPrinevelSettingsUri);
		}
		// SaveSettings writes to this path, so it must be set here before the save at the end of
		// this method.
		links.parser.settingsFileUri = newPrinevelSettingsUri;
		if (Tools.FileExists(links.parser.settingsFileUri))
		{
			string text = Tools.ReadAllText(links.parser.settingsFileUri);
			// Lines are split on "\r\n" only, matching what SaveSettings writes, and empty lines
			// are dropped.
			string[] lines = text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i++)
				lines[i] = lines[i].Trim();
			for (int i = 0; i < lines.Length; i++)
			{
				// The first " - " splits tag from value, so a value may contain " - " itself. The
				// default print message "Если проект не напечатался - ВЫКЛЮЧИТЕ ..." keeps its
				// full text after the tag.
				int indexDelimiter = lines[i].IndexOf(" - ");
				int startIndexValue = indexDelimiter + 3;
				if (indexDelimiter == -1) continue;
				string tag = lines[i].Substring(0, indexDelimiter).Trim();
				// The value is not trimmed here; individual tags trim it where needed.
				string value = lines[i].Substring(startIndexValue, lines[i].Length - startIndexValue);
				// Only "выключено" (trimmed, case-insensitive) gives false. "включено", an empty
				// value or any other text counts as enabled.
				bool boolEnabledDisabled = value.Trim().Equals("выключено", System.StringComparison.CurrentCultureIgnoreCase) ? false : true;

				// Tags are compared exactly, so a tag renamed here must be renamed the same way in
				// SaveSettings, or saved values are silently ignored.
				if (tag == "Печать") allowPrint = boolEnabledDisabled;
				if (tag == "Отправка дизайн-проекта на почту") allowSendDesignProjectToMail = boolEnabledDisabled;
				if (tag == "Предварительная смета") allowShowBudget = boolEnabledDisabled;
				// Parsed with Language.Ru whatever the UI language is, because SetUnitMoney always
				// stores the Russian string.
				if (tag == "Денежные единицы") SetUnitMoney(UnitsManager.GetUnitsMoneyEnumByString(value, Language.Ru));
				if (tag == "Печать только в файл") printOnlyToFile = boolEnabledDisabled;
				if (tag == "Альтернативная печать") alternativePrint = boolEnabledDisabled;
				if (tag == "Альтернативная загрузка коллекций из нашей базы") alternativeInstallWebZipCollections = boolEnabledDisabled;
				if (tag == "Альтернативные материалы для мебели 01") alternativeMaterialsForFurniture_01 = boolEnabledDisabled;
				if (tag == "Альтернативные материалы для мебели 02") alternativeMaterialsForFurniture_02 = boolEnabledDisabled;
				if (tag == "Проверка обновлений") allowCheckUpdate = boolEnabledDisabled;
				if (tag == "Страницы для печати") pagesForPrint = value;
				if (tag == "Пароль приложения") applicationPassword = value.Trim();
				if (tag == "Меню СанВиза под паролем") menuLocked = boolEnabledDisabled;
				if (tag == "Печать под паролем") printLocked = boolEnabledDisabled;
				if (tag == "Расход грунтовки") primerExpense = value;
				if (tag == "Расход затирки") groutExpense = value;
				if (tag == "Расход клея") glueExpense = value;
				// Forward slashes become backslashes and a trailing backslash is added, so
				// "D:/Shared" becomes "D:\Shared\". The value lives on links.parser and
				// SaveSettings writes it from there.
				if (tag == "Общий Prinevel_Content")
				{
					links.parser.sharedContentFolderUri = value.Trim().Replace("/", @"\");
					if (!links.parser.sharedContentFolderUri.EndsWith(@"\"))
						links.parser.sharedContentFolderUri += @"\";
				}
				// In other GUI modes the saved quality is ignored and the per-mode default from
				// SetDefaultSettings is kept.
				if ((links.guiManager.guiMode == GUIMode.Mobile) || (links.guiManager.guiMode == GUIMode.PC))
				{
					if (tag == "Качество дизайн-проекта") qualityDesignProject = value;
				}
				if (tag == "Отправитель письма дизайн-проекта") senderMailDesignProject = value;
				if (tag == "Тема письма дизайн-проекта") subjectMailDesignProject = value;
				if (tag == "Текст письма дизайн-проекта") bodyMailDesignProject = value;
				if (tag == "Адрес по умолчанию письма дизайн-проекта") defaultMailDesignProject = value;
				// This flag is stored on links.parser rather than in this class, and SaveSettings
				// writes it back from there.
				if (tag == "Демонстрационные коллекции установлены (01.04.2014)") links.parser.demoZipCollectionsInstalled = boolEnabledDisabled;
				if (tag == "Блокировка спящего режима") allowBlockSleep = boolEnabledDisabled;
				if (tag == "Использовать стандартный почтовый сервер") customMailServer_defaultMailServer = boolEnabledDisabled;
				if (tag == "Адрес своего почтового сервера") customMailServer_adress = value;
				if (tag == "Порт своего почтового сервера") customMailServer_port = value;
				if (tag == "Логин своего почтового сервера") customMailServer_login = value;
				if (tag == "Пароль своего почтового сервера") customMailServer_password = value;
				if (tag == "SSL своего почтового сервера") customMailServer_allowSSL = boolEnabledDisabled;
				if (tag == "Адрес установленных коллекций для синхронизации") tabletsSync_adressInstalledCollections = value;
				if (tag == "Адрес apk-файлов для синхронизации") tabletsSync_adressApkFiles = value;
				if (tag == "Проверять установленные коллекции для синхронизации при запуске") tabletsSync_allowCheckInstalledCollections = boolEnabledDisabled;
				if (tag == "Проверять apk-файлы для синхронизации при запуске") tabletsSync_allowCheckApkFiles = boolEnabledDisabled;
				if (tag == "Локальные коллекции по умолчанию") localCollectionsAsDefaultSource = boolEnabledDisabled;
				if (tag == "Разрешить скриншоты") allowScreenshots = boolEnabledDisabled;
				if (tag == "Полноэкранный режим") forceFullscreen = boolEnabledDisabled;
				if (tag == "Собирать статистику") allowSaveStatistics = boolEnabledDisabled;
				if (tag == "Дополнительное сообщение при печати") extraTextForPrint = value;
				if (tag == "Разрешить дополнительное сообщение при печати") allowExtraTextForPrint = boolEnabledDisabled;
				if (tag == "Разрешить сброс СанВиза при бездействии") allowResetApplication = boolEnabledDisabled;
				// SaveSettings writes the measurementSystem field of this class, not the value
				// passed to links.general here.
				if (tag == "Система измерений") links.general.ChangeMeasurementSystem(UnitsManager.GetMeasurementSystemEnumByString(value, Language.Ru));
				// Guarded by the same flag that guards writing this tag in SaveSettings.
				if (links.general.version_dalrodor)
					if (tag == "Введённый пароль ВКЗ") enteredDalrodorPassword = value;
				if (tag == "Пароль редактора коллекций") allowPasswordForMobileCollectionEditor = boolEnabledDisabled;
				if (tag == "Версия Evnezo Bussines") isEvnezoVersion = boolEnabledDisabled;
				// The four graphics tags go through graphicsSettingsManager setters. SaveSettings
				// later writes the *_allow fields of this class and calls ApplyEffects.
				if (tag == "Графика. Пиксельное освещение") links.graphicsSettingsManager.SetPixelLights_allow(boolEnabledDisabled, false);
				if (tag == "Графика. Тени") links.graphicsSettingsManager.SetShadows_allow(boolEnabledDisabled, false);
				if (tag == "Графика. Сглаживание") links.graphicsSettingsManager.SetAntiAliasing_allow(boolEnabledDisabled, false);
				if (tag == "Графика. Постэффекты") links.graphicsSettingsManager.SetPostEffects_allow(boolEnabledDisabled, false);
			}

			// Приведение разделителя дробной части и разбор страниц для печати.
			primerExpense = primerExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);
			groutExpense = groutExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);
			glueExpense = glueExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);
			// The page flags are recomputed only when a settings file exists; otherwise the
			// defaults of "123" and three true flags stay.
			allowPrintPage_01 = pagesForPrint.Contains("1");
			allowPrintPage_02 = pagesForPrint.Contains("2");
			allowPrintPage_03 = pagesForPrint.Contains("3");
		}
		else
			links.general.FirstLaunch();
		// Forced off after loading, so a saved "включено" for statistics does not survive: the
		// save below writes "выключено".
		allowSaveStatistics = false;
		// Runs in both branches, so the first launch creates the file with defaults.
		SaveSettings();
		links.general.CheckOldGraphic();
		links.parser.settingsCheked = true;
	}
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Установка основных параметров.
	public void SetDefaultSettings()
	{
		print("SetDefaultSettings");
		applicationPassword = string.Empty;
		menuLocked = false;
		printLocked = false;

		allowPrint = true;
		if (links.guiManager.guiMode == GUIMode.Mobile)
			allowSendDesignProjectToMail = true;
		else
			allowSendDesignProjectToMail = false;
		allowShowBudget = true;
		// Only Ru and En set a money unit; any other language leaves unit_money and the general
		// unit as they were.
		if (Translator.language == Language.Ru)
			links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
		else if (Translator.language == Language.En)
			links.settingsManager.SetUnitMoney(MoneyUnits.Usd);
		printOnlyToFile = false;
		alternativePrint = false;
		alternativeInstallWebZipCollections = false;
		alternativeMaterialsForFurniture_01 = false;
		alternativeMaterialsForFurniture_02 = false;
		if (links.guiManager.guiMode == GUIMode.PC)
			allowCheckUpdate = true;
		else
			allowCheckUpdate = false;

		// Defaults use '.' as the separator; CheckSettings converts them to Tools.floatSeparator
		// only when a settings file exists.
		primerExpenseDefault = "0.3";
		groutExpenseDefault = "0.5";
		glueExpenseDefault = "10";
		pagesForPrint = "123";
		allowPrintPage_01 = true;
		allowPrintPage_02 = true;
		allowPrintPage_03 = true;
		primerExpense = primerExpenseDefault;
		groutExpense = groutExpenseDefault;
		glueExpense = glueExpenseDefault;

		// Online and Mobile both get "50"; every other mode, including PC, gets "100".
		if (links.guiManager.guiMode == GUIMode.Online)
			qualityDesignProject = "50";
		else if (links.guiManager.guiMode == GUIMode.Mobile)
			qualityDesignProject = "50";
		else
			qualityDesignProject = "100";

		senderMailDesignProject = "support@vendor.example";
		// Subject, body and print message are passed through Translator.GetString, so they follow
		// the current language.
		subjectMailDesignProject = Translator.GetString("Дизайн-проект ванной комнаты. СанВиз");
		bodyMailDesignProject = Translator.GetString("Был сформирован дизайн-проект для вашей ванной комнаты — он прикреплён к письму.");
		defaultMailDesignProject = string.Empty;
		allowBlockSleep = false;
		customMailServer_defaultMailServer = true;
		customMailServer_adress = string.Empty;
		customMailServer_port = string.Empty;
		customMailServer_login = string.Empty;
		customMailServer_password = string.Empty;
		customMailServer_allowSSL = false;
		tabletsSync_adressInstalledCollections = string.Empty;
		tabletsSync_adressApkFiles = string.Empty;
		tabletsSync_allowCheckInstalledCollections = false;
		tabletsSync_allowCheckApkFiles = false;
		localCollectionsAsDefaultSource = false;
		allowScreenshots = false;
		forceFullscreen = false;
		allowSaveStatistics = false;
		// True unless the stored PlayerPrefs value is exactly "false", so a key that was never
		// stored also gives true.
		allowLearntips = PlayerPrefs.GetString("settings_allowLearntips") != "false";
		extraTextForPrint = Translator.GetString("Если проект не напечатался - ВЫКЛЮЧИТЕ И ВКЛЮЧИТЕ ПРИНТЕР или обратитесь к персоналу");
		allowExtraTextForPrint = false;
		allowResetApplication = true;
		// English selects the imperial fractional system; every other language, including ones
		// without a money unit, gets metric.
		if (Translator.language == Language.En)
			links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
		else
			links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
		enteredDalrodorPassword = string.Empty;
		// All four graphics options default to on.
		links.graphicsSettingsManager.SetPixelLights_allow(true, false);
		links.graphicsSettingsManager.SetAntiAliasing_allow(true, false);
		links.graphicsSettingsManager.SetShadows_allow(true, false);
		links.graphicsSettingsManager.SetPostEffects_allow(true, false);
	}
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Сохраняет настройки.
	public void SaveSettings()
	{
		string text = string.Empty;
		text += "Печать - " + (allowPrint ? "включено" : "выключено") + "\r\n";
		text += "Отправка дизайн-проекта на почту - " + (allowSendDesignProjectToMail ? "включено" : "выключено") + "\r\n";
		text += "Предварительная смета - " + (allowShowBudget ? "включено" : "выключено") + "\r\n";
		// Writes the Russian unit string kept by SetUnitMoney, which CheckSettings parses back
		// with Language.Ru.
		text += "Денежные единицы - " + unit_money + "\r\n";
		text += "Печать только в файл - " + (printOnlyToFile ? "включено" : "выключено") + "\r\n";
		text += "Альтернативная печать - " + (alternativePrint ? "включено" : "выключено") + "\r\n";
		text += "Альтернативная загрузка коллекций из нашей базы - " + (alternativeInstallWebZipCollections ? "включено" : "выключено") + "\r\n";
		text += "Альтернативные материалы для мебели 01 - " + (alternativeMaterialsForFurniture_01 ? "включено" : "выключено") + "\r\n";
		text += "Альтернативные материалы для мебели 02 - " + (alternativeMaterialsForFurniture_02 ? "включено" : "выключено") + "\r\n";
		text += "Проверка обновлений - " + (allowCheckUpdate ? "включено" : "выключено") + "\r\n";
		text += "Страницы для печати - " + (pagesForPrint) + "\r\n";

		// An empty password is written as "Пароль приложения - ", which CheckSettings skips on
		// reload, leaving the default empty string.
		text += "Пароль приложения - " + applicationPassword + "\r\n";
		text += "Меню СанВиза под паролем - " + (menuLocked ? "включено" : "выключено") + "\r\n";
		text += "Печать под паролем - " + (printLocked ? "включено" : "выключено") + "\r\n";

		text += "Расход грунтовки - " + (primerExpense) + "\r\n";
		text += "Расход затирки - " + (groutExpense) + "\r\n";
		text += "Расход клея - " + (glueExpense) + "\r\n";

		// Read from links.parser, the field that CheckSettings normalizes when it loads this tag.
		text += "Общий Prinevel_Content - " + links.parser.sharedContentFolderUri + "\r\n";

		// Written in every GUI mode, although CheckSettings reads it back only in Mobile and PC
		// modes.
		text += "Качество дизайн-проекта - " + qualityDesignProject + "\r\n";
		text += "Отправитель письма дизайн-проекта - " + senderMailDesignProject + "\r\n";
		text += "Тема письма дизайн-проекта - " + subjectMailDesignProject + "\r\n";
		text += "Текст письма дизайн-проекта - " + bodyMailDesignProject + "\r\n";
		text += "Адрес по умолчанию письма дизайн-проекта - " + defaultMailDesignProject + "\r\n";
		text += "Демонстрационные коллекции установлены (01.04.2014) - " + (links.parser.demoZipCollectionsInstalled ? "включено" : "выключено") + "\r\n";
		text += "Блокировка спящего режима - " + (allowBlockSleep ? "включено" : "выключено") + "\r\n";
		text += "Использовать стандартный почтовый сервер - " + (customMailServer_defaultMailServer ? "включено" : "выключено") + "\r\n";
		text += "Адрес своего почтового сервера - " + (customMailServer_adress) + "\r\n";
		text += "Порт своего почтового сервера - " + (customMailServer_port) + "\r\n";
		text += "Логин своего почтового сервера - " + (customMailServer_login) + "\r\n";
		text += "Пароль своего почтового сервера - " + (customMailServer_password) + "\r\n";
		text += "SSL своего почтового сервера - " + (customMailServer_allowSSL ? "включено" : "выключено") + "\r\n";
		text += "Адрес установленных коллекций для синхронизации - " + (tabletsSync_adressInstalledCollections) + "\r\n";
		text += "Адрес apk-файлов для синхронизации - " + (tabletsSync_adressApkFiles) + "\r\n";
		text += "Проверять установленные коллекции для синхронизации при запуске - " + (tabletsSync_allowCheckInstalledCollections ? "включено" : "выключено") + "\r\n";
		text += "Проверять apk-файлы для синхронизации при запуске - " + (tabletsSync_allowCheckApkFiles ? "включено" : "выключено") + "\r\n";
		text += "Локальные коллекции по умолчанию - " + (localCollectionsAsDefaultSource ? "включено" : "выключено") + "\r\n";
		text += "Разрешить скриншоты - " + (allowScreenshots ? "включено" : "выключено") + "\r\n";
		text += "Полноэкранный режим - " + (forceFullscreen ? "включено" : "выключено") + "\r\n";
		text += "Собирать статистику - " + (allowSaveStatistics ? "включено" : "выключено") + "\r\n";
		text += "Дополнительное сообщение при печати - " + (extraTextForPrint) + "\r\n";
		text += "Разрешить дополнительное сообщение при печати - " + (allowExtraTextForPrint ? "включено" : "выключено") + "\r\n";
		text += "Разрешить сброс СанВиза при бездействии - " + (allowResetApplication ? "включено" : "выключено") + "\r\n";
		text += "Система измерений - " + (measurementSystem) + "\r\n";
		// Written only under the same flag that guards reading it.
		if (links.general.version_dalrodor)
			text += "Введённый пароль ВКЗ - " + (enteredDalrodorPassword) + "\r\n";
		text += "Пароль редактора коллекций - " + (allowPasswordForMobileCollectionEditor ? "включено" : "выключено") + "\r\n";
		text += "Версия Evnezo Bussines - " + (isEvnezoVersion ? "включено" : "выключено") + "\r\n";
		text += "Графика. Пиксельное освещение - " + (pixelLights_allow ? "включено" : "выключено") + "\r\n";
		text += "Графика. Тени - " + (shadows_allow ? "включено" : "выключено") + "\r\n";
		text += "Графика. Сглаживание - " + (antiAliasing_allow ? "включено" : "выключено") + "\r\n";
		text += "Графика. Постэффекты - " + (postEffects_allow ? "включено" : "выключено") + "\r\n";

		// Writes to the path set in CheckSettings; calling this before CheckSettings writes to
		// whatever links.parser.settingsFileUri holds.
		Tools.WriteAllText(links.parser.settingsFileUri, text);
		// Runs on every save, so graphics changes made through the setters take effect here.
		links.graphicsSettingsManager.ApplyEffects();

		// Material changes are applied to all placed furniture only while an alternative flag is
		// on.
		if (links.settingsManager.alternativeMaterialsForFurniture_01 || links.settingsManager.alternativeMaterialsForFurniture_02)
			links.roomCreator.ChangeFurnitureMaterialsForAllItems();
	}
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Устанавливает денежную единицу.
	public void SetUnitMoney(MoneyUnits _moneyUnits)
	{
		unit_money = UnitsManager.GetUnitsMoneyStringByEnum(_moneyUnits, Language.Ru);
		links.general.currentUnits_money = _moneyUnits;
	}
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Загружает конфиг с онлайн-версии.
	public IEnumerator LoadOnlineConfig()
	{
		print("LoadOnlineConfig");
		string configFileUri = string.Empty;
		// With no folder from the host page, the editor uses a fixed local file and other
		// platforms use onlineDataFolderName under Application.dataPath.
		if (onlineDataFolderUri == string.Empty)
		{
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				configFileUri = "file:///D:/Work/Projects/Prinevel/config.conf";
			}
			else
				configFileUri = Application.dataPath + "/" + links.parser.onlineDataFolderName + "/config.conf";
			print("Путь к config.conf: " + configFileUri);
		}
		else
		{
			configFileUri = onlineDataFolderUri + "/config.conf";
		}
		string configText = string.Empty;
		// Yielding the WWW object suspends the coroutine until the download finishes.
		WWW wwwConfig = new WWW(configFileUri);
		yield return wwwConfig;
		// A null or empty error counts as success.
		if ((wwwConfig.error == null) || (wwwConfig.error == string.Empty))
			configText = wwwConfig.text;
		else
		{
			print("Error:\r\n" + wwwConfig.error);
			// A later non-empty reply through GetOnlineDataFolderUri_Input starts this coroutine
			// again with the new folder.
			GetOnlineDataFolderUri_Request();
			yield break;
		}
		if (configText != string.Empty)
		{
			configIsLoaded = true;
			bool issetphone = false;
			print("Содержание config.conf:\r\n" + configText);
			// CRLF is normalized to LF so files with either line ending split the same way; empty
			// lines are dropped.
			string[] configLines = configText.Replace("\r\n", "\n").Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string configLine in configLines)
			{
				// Splits at the first colon only, so values may contain colons. "storeShedule:
				// Mon-Fri|n10:00-19:00" gives key storeShedule and value "Mon-Fri|n10:00-19:00",
				// and "|n" is later turned into a newline.
				int indexDelimiter = configLine.IndexOf(":");
				if (indexDelimiter == -1) continue;
				string[] parametr = new string[] { string.Empty, string.Empty };
				parametr[0] = configLine.Substring(0, indexDelimiter).Trim();
				parametr[1] = configLine.Substring(indexDelimiter + 1, configLine.Length - indexDelimiter - 1).Trim();
				if (parametr[0] == "storeScript")
				{
					storeScriptUri = parametr[1];
				}
				if (parametr[0] == "domain")
				{
					storeDomain = parametr[1];
				}
				if (parametr[0] == "supportMail")
				{
					// The first occurrence wins because later lines find the field already filled.
					if (supportMail == string.Empty)
						supportMail = parametr[1];
				}
				if (parametr[0] == "storePhone")
				{
					if ((storePhone == string.Empty))
					{
						// issetphone records that the config supplied a phone or a mail, even an
						// empty one, which enables the contacts check after the loop.
						issetphone = true;
						storePhone = parametr[1];
					}
				}
				if (parametr[0] == "storeMail")
				{
					if ((storeMail == string.Empty))
					{
						issetphone = true;
						storeMail = parametr[1];
					}
				}
				if (parametr[0] == "storeShedule")
				{
					if (storeShedule == string.Empty)
						storeShedule = parametr[1].Replace("|n", "\n");
				}
				if (parametr[0] == "postPageUri")
				{
					postPageUri = parametr[1];
				}
				if (parametr[0] == "helpPageUri")
				{
					welrivexHelpUri = parametr[1];
				}

				// Config keys do not share one pattern: most omit the "is" prefix, but
				// isTorrizaVersion, isSoltatroVersion and the two online-version keys include it.
				// Each key must be written exactly as compared here.
				if (parametr[0] == "belletroVersion") isbelletroVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "privanixVersion") isPrivanixVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "welrivexVersion") isWelrivexVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "isTorrizaVersion") isTorrizaVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "callatixVersion") isCallaTixVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "ceramicVersion") isCeramicVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "talraniaVersion") isTalraniaVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "quavirixVersion") isQuavirixVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "isSoltatroVersion") isSoltatroVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "isSyvadexDravoraOnlineVersion") isSyvadexDravoraOnlineVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "isPelroRoOnlineVersion") isPelroRoOnlineVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "isOnlineDemoVersion") isOnlineDemoVersion = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);

				if (parametr[0] == "allowSaveAndLoadProjectForOnline") links.settingsManager.allowSaveAndLoadProjectForOnline = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "pricesVersion") pricesVersion = parametr[1];
				if (parametr[0] == "allowFastSaveFullProject") allowFastSaveFullProject = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowSendPennyInOrder") allowSendPennyInOrder = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowCheckDuplicatesForDesignProjects") allowCheckDuplicatesForDesignProjects = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowCeilAreaAndCost") allowCeilAreaAndCost = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowLoadFakeOnlineBase") allowLoadFakeOnlineBase = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowRequestStoreContacts") allowRequestStoreContacts = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowRequestMinimumCostOrder") allowRequestMinimumCostOrder = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowRequestDiscount") allowRequestDiscount = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "disableCreateOrderButton") disableCreateOrderButton = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "allowRoundTilesCountToBoxes") allowRoundTilesCountToBoxes = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				// Both buy-button texts use "|n" as a line-break marker, in the same way as
				// storeShedule.
				if (parametr[0] == "textForBuyButton_01") textForBuyButton_01 = parametr[1].Replace("|n", "\n");
				if (parametr[0] == "textForBuyButton_02") textForBuyButton_02 = parametr[1].Replace("|n", "\n");
				if (parametr[0] == "allowSkipOrderForm") allowSkipOrderForm = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "syvadexOrderViaRequest") syvadexOrderViaRequest = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
				if (parametr[0] == "syvadexWithoutGlue") syvadexWithoutGlue = parametr[1].Equals("True", System.StringComparison.CurrentCultureIgnoreCase);
			}
			// The scheme of storeScriptUri and storeDomain is replaced with the scheme of
			// Application.dataPath, or "http:" when that has none. For example, a value starting
			// "http:" becomes "https:" on an https page. This is skipped when dataPath contains
			// one fixed host.
			if (links.settingsManager.isbelletroVersion)
			{
				Debug.Log("isbelletroVersion");
				string httpstatus = string.Empty;
				if (Application.dataPath.StartsWith("https:"))
				{
					Debug.Log("HTTPS!");
					httpstatus = "https:";
				}
				else if (Application.dataPath.StartsWith("http:"))
				{
					Debug.Log("HTTP!");
					httpstatus = "http:";
				}
				else
				{
					Debug.Log("I don't know!");
					httpstatus = "http:";
				}
				if (!Application.dataPath.Contains("vendor.example")) storeScriptUri = httpstatus + storeScriptUri.Replace("http:", string.Empty).Replace("https:", string.Empty);
				if (!Application.dataPath.Contains("vendor.example")) storeDomain = httpstatus + storeDomain.Replace("http:", string.Empty).Replace("https:", string.Empty);
				Debug.Log("Final storeScriptUri and storeDomain: " + storeScriptUri + "\n" + storeDomain);
			}
			if (links.settingsManager.isQuavirixVersion)
			{
				// Terminal mode is chosen when the data path contains "/t" or "\t", or when
				// running in the Windows editor.
				if (Application.dataPath.Contains("/t") || Application.dataPath.Contains("\\t") || Application.platform == RuntimePlatform.WindowsEditor)
					isQuavirixTerminalVersion = true;
				links.guiManagerOnline.styles.buyButton.padding = new RectOffset(22, 0, 0, 0);
				// Forced on for this variant regardless of the config value parsed above.
				allowRoundTilesCountToBoxes = true;
			}
			if (links.settingsManager.isSyvadexDravoraOnlineVersion)
			{
				// A config value for textForBuyButton_02 takes precedence; this default is used
				// only when it is empty.
				if (textForBuyButton_02 == string.Empty)
					textForBuyButton_02 = "Сохранить в\nсписке покупок";
				allowSkipOrderForm = true;
				links.guiManagerOnline.styles.SetFontsForSyravia();
				links.guiManagerGeneral.styles.SetFontsForSyravia();
			}
			// Replaces any store contacts from the config with fixed demo values and clears the
			// schedule.
			if (links.settingsManager.isOnlineDemoVersion)
			{
				storeShedule = string.Empty;
				storeMail = "sales@vendor.example";
				storePhone = "+7 (000) 000-00-00";
			}
			// Only one trailing slash is removed, so "host//" becomes "host/".
			if (storeDomain.EndsWith("/"))
				storeDomain = storeDomain.Remove(storeDomain.Length - 1, 1);
			// Example: the config has "storePhone:" and "storeMail:" with empty values, so both
			// fields stay empty, issetphone is true and the contact block is hidden.
			if (issetphone)
			{     //если не заданы телефон и почта, то не выводить в шапке
				if (storePhone == string.Empty && storeMail == string.Empty)
				{
					contactsDisabled = true;
				}
			}
		}

		// From here on the steps run even when the config text was empty.
		links.guiManager.customerMail = string.Empty;
		if (supportMail == string.Empty)
			supportMail = "support@vendor.example";
		if (isWelrivexVersion)
		{
			links.guiManager.customerMail_default = string.Empty;
			links.guiManager.customerMail = string.Empty;
		}
		if (isCallaTixVersion)
		{
			links.guiManagerOnline.styles = links.guiManagerOnline.styles_callatix;
			links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
		}
		else
			links.guiManagerOnline.styles = links.guiManagerOnline.styles_belletro;
		// Restores the stored online user name, using empty when no value is stored, and reuses it
		// as the fast-save mail.
		links.saver.userName = PlayerPrefs.GetString("userName_online", string.Empty);
		links.guiManager.fastsavefullproject_userMail = links.saver.userName;
		// Overrides glue expense to "5". These strings keep '.' because CheckSettings's separator
		// conversion is not applied here.
		if (isPrivanixVersion)
		{
			primerExpenseDefault = "0.3";
			groutExpenseDefault = "0.5";
			glueExpenseDefault = "5";
			primerExpense = primerExpenseDefault;
			groutExpense = groutExpenseDefault;
			glueExpense = glueExpenseDefault;
		}
		links.general.FirstLaunch();
	}
	// ------------------------------------------------------

	// ------------------------------------------------------
	// Получает прямую ссылку на расположение файлов веб-версии.
	public void GetOnlineDataFolderUri_Request()
	{
		Application.ExternalCall("GetOnlineDataFolderUri");
	}
	/// <summary>
	/// Empty input is ignored. A non-empty URI is stored and the config load restarts, and a
	/// further fetch failure sends the request again.
	/// </summary>
	public void GetOnlineDataFolderUri_Input(string _inputUri)
	{
		print("GetOnlineDataFolderUri_Input: " + _inputUri);
		if (_inputUri != string.Empty)
		{
			onlineDataFolderUri = _inputUri;
			StartCoroutine(LoadOnlineConfig());
		}
	}
	// ------------------------------------------------------
}
