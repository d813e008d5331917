/*
 * Draws the mobile shop windows and the application menu with Unity's immediate-mode GUI. On each
 * call, every method recomputes its rectangles from the screen size and the scale factor `ratio`,
 * draws its controls, and passes button presses to the matching `_Click` handlers. The three shop
 * windows share one sequence: an outer GUI lock while a shop warning is flagged, a fade background
 * and shadow, then a grouped window with a title and text. The tile-purchase and Pro-purchase
 * windows also lock their purchase controls while the shop is disabled, and draw the warning
 * dialogs after the outer lock is released. The tile window reads the pack size that its plus and
 * minus handlers change, and keeps the e-mail field in step with the touch keyboard.
 */
using UnityEngine;
using Ionic.Zip;

public partial class GUIManagerMobile : MonoBehaviour  // Класс отрисовки мобильного интерфейса
{
	//--------------Отрисовка окна магазина-------------

	void ShowShopWindow()  // Отрисовка окна магазина
	{		
		// Переменные

		string title = string.Empty;               // Заголовок окна
		string text = string.Empty;                // Тело сообщения

		float totalPrice = 0.0f;                        // Полная цена

		// The price comes from a fixed table keyed by pack size, with one column for English and
		// another for any other language. For example, a count of 50 gives 12 in English and 800
		// otherwise. Any count not listed leaves totalPrice at 0, and the label then shows that 0.
		if(countAdditionTilesLimitForBuy == 1)          // Вычисление текущей цены
			totalPrice = Translator.language == Language.En ? 1f : 30f;
		else if(countAdditionTilesLimitForBuy == 5)
			totalPrice = Translator.language == Language.En ? 2f : 140f;
		else if(countAdditionTilesLimitForBuy == 10)
			totalPrice = Translator.language == Language.En ? 3f : 200f;
		else if(countAdditionTilesLimitForBuy == 50)
			totalPrice = Translator.language == Language.En ? 12f : 800f;
		else if(countAdditionTilesLimitForBuy == 100)
			totalPrice = Translator.language == Language.En ? 23f : 1500f;
		else if(countAdditionTilesLimitForBuy == 200)
			totalPrice = Translator.language == Language.En ? 38f : 2500f;

		// Рассчитываемые параметры

		title = Translator.GetString("Управление счётом");



		// The text depends on the activation state, and both forms end with the device's unique
		// identifier, so the user always sees their ID here.
		if(links.general.activationState_mobile == ActivationState.Activated)
			text = Translator.GetString("У вас Pro-версия. Ваш ID") + ": " + SystemInfo.deviceUniqueIdentifier;
		else
			text = Translator.GetString("Pro-версия не активирована. Ваш ID") + ": " + SystemInfo.deviceUniqueIdentifier;

		// A second line shows the content folder path taken from the parser.
		text += "\n" + Translator.GetString("Путь к Prinevel_Content") + ": " + links.parser.contentFolderUri;


		// The window is inset 70*ratio on each side horizontally and 50*ratio vertically, and it
		// is then centred.
		float offset = 55f * links.guiManager.ratio;                            // Виртуальный отступ по бокам окна
		float width = (float)Screen.width - 140f * links.guiManager.ratio;              // Ширина окна
		float height = (float)Screen.height - 100f * links.guiManager.ratio;            // Высота окна
		// Example with a 1920x1080 screen and ratio 1: the width is 1780 and the height is 980, so
		// the window's origin is (960-890, 540-490) = (70, 50).
		Rect window_rect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);
		float textBlock_height = 0f;

		// When the device is not activated, the text block is much taller (570 or 750 against 100
		// or 200, times ratio), which pushes the purchase rows further down.
		if (links.general.activationState_mobile == ActivationState.Activated)
		{
			if(links.guiManager.orientation == Orientation.Horizontal)
				textBlock_height = 100 * links.guiManager.ratio;
			else
				textBlock_height = 200 * links.guiManager.ratio;
		}
		else
		{
			if(links.guiManager.orientation == Orientation.Horizontal)
				textBlock_height = 570 * links.guiManager.ratio;
			else
				textBlock_height = 750 * links.guiManager.ratio;
		}



		// Rects used inside BeginGroup are relative to the window's top-left corner, not to the
		// screen.
		Rect title_rect = new Rect(0, 0, width, 150 * links.guiManager.ratio);
		Rect textBlock_rect = new Rect(offset, title_rect.yMax + 20 * links.guiManager.ratio, width - (offset * 2), textBlock_height);
		// The line showing the available tiles sits 30*ratio below the text block, and it is
		// taller in vertical orientation (110 against 60) to leave room for wrapped text.
		Rect additionTilesLimit_textBlock_01 = new Rect(offset, textBlock_rect.yMax + 30 * links.guiManager.ratio, width - (offset * 2),links.guiManager.orientation == Orientation.Horizontal ? 60 * links.guiManager.ratio : 110 * links.guiManager.ratio); 




		// The buy row is built from left to right: each piece starts at the previous one's xMax,
		// so changing one width shifts every piece after it.
		Rect additionTilesLimit_textBlock_02 = new Rect(additionTilesLimit_textBlock_01.xMin, additionTilesLimit_textBlock_01.yMax + 20 * links.guiManager.ratio, 200 * links.guiManager.ratio, 60 * links.guiManager.ratio);
		Rect additionTilesLimit_textBlock_021 = new Rect(additionTilesLimit_textBlock_02.xMax, additionTilesLimit_textBlock_02.yMin, 60 * links.guiManager.ratio, 60 * links.guiManager.ratio);
		Rect additionTilesLimit_textBlock_022 = new Rect(additionTilesLimit_textBlock_021.xMax, additionTilesLimit_textBlock_021.yMin, 150 * links.guiManager.ratio, 60 * links.guiManager.ratio);
		// The plus button copies the minus button's size so the two match around the count label.
		Rect additionTilesLimit_textBlock_023 = new Rect(additionTilesLimit_textBlock_022.xMax, additionTilesLimit_textBlock_021.yMin, additionTilesLimit_textBlock_021.width, additionTilesLimit_textBlock_021.height);
		// The price label is separated from the plus button by the shared standartOffset_02 gap.
		Rect additionTilesLimit_textBlock_024 = new Rect(additionTilesLimit_textBlock_023.xMax + links.guiManagerGeneral.standartOffset_02, additionTilesLimit_textBlock_022.yMin, 600 * links.guiManager.ratio, additionTilesLimit_textBlock_022.height);

		Rect additionTilesLimit_textBlock_03 = new Rect(additionTilesLimit_textBlock_02.xMin, additionTilesLimit_textBlock_02.yMax + 20 * links.guiManager.ratio, 500 * links.guiManager.ratio, 60 * links.guiManager.ratio);
		// The e-mail field starts at the right edge of its 500*ratio label. It is wider in
		// horizontal orientation and taller than the label (80 against 60).
		Rect additionTilesLimit_textBlock_031 = new Rect(additionTilesLimit_textBlock_03.xMax, additionTilesLimit_textBlock_03.yMin, links.guiManager.orientation == Orientation.Horizontal ? 800 * links.guiManager.ratio : 500 * links.guiManager.ratio, 80 * links.guiManager.ratio);


		// The bottom buttons sit one offset above the window's lower edge, in group coordinates: y
		// = height - offset - button height.
		Rect cancelButton_01_rect = new Rect(offset, height - offset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		// This button mirrors the left button against the right edge and reuses its y and size.
		Rect cancelButton_02_rect = new Rect(width - links.guiManagerGeneral.standartButton_width_01 - offset, cancelButton_01_rect.yMin, cancelButton_01_rect.width, cancelButton_01_rect.height);
		float zenrerexBannerWidth = links.guiManager.orientation == Orientation.Horizontal ? 450 * links.guiManager.ratio : 500 * links.guiManager.ratio;
		float zenrerexBannerHeight = zenrerexBannerWidth / 2f;
		// The banner is drawn after EndGroup, so its x comes from window_rect's screen edge. It
		// overhangs the window's right edge by 60*ratio, and its height is half its width
		// (225*ratio in horizontal orientation). Its y is taken from the button row's
		// group-relative top minus 30*ratio.
		Rect zenrerexBanner_rect = new Rect(window_rect.xMax - zenrerexBannerWidth + 60 * links.guiManager.ratio, cancelButton_02_rect.yMin - zenrerexBannerHeight - 30 * links.guiManager.ratio, zenrerexBannerWidth, zenrerexBannerHeight);





		// Отрисовка внешнего вида

		// Блокировка

		GUIState storedGUIState = links.guiManager.DisableGUI(links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);                  // Блокируем контент, включая содержимый внутри меню и другие действия

		// Задний фон

		links.guiManagerGeneral.DrawFadeBackground();
		// Drawing order matters: the fade covers the scene first, then the shadow, then the window
		// drawn over both.
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);


		// Отрисовка окна

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		// Отрисовка заголовка

		GUI.DrawTexture(title_rect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(title_rect, title, "434343", 48, TextAnchor.MiddleCenter);

		// Отрисовка основного блока

		links.guiManagerGeneral.ShowLabel(textBlock_rect, text, null, null, "434343", 36, TextAnchor.MiddleLeft, true);


		// Кнопка отмены

		GUIState storedGUIState_01 = links.guiManager.DisableGUI(links.general.shopDisabled, links.guiManager.fadeColor_02);

		// Every control from here to the inner EnableGUI (counter, e-mail field and buy button) is
		// locked while the shop is disabled.
		links.guiManagerGeneral.ShowLabel(additionTilesLimit_textBlock_01, Translator.GetString("Доступно плиток для добавления") + ": " + links.general.additionTilesLimit_current, "434343", 36, TextAnchor.MiddleLeft);
		links.guiManagerGeneral.ShowLabel(additionTilesLimit_textBlock_02, Translator.GetString("Купить"), "434343", 36, TextAnchor.MiddleLeft);
		if (links.guiManagerGeneral.ShowButton(additionTilesLimit_textBlock_021, guitextures.minusIcon, styles.standartButton_03))
		{
			ShopWindow_TargetCountMinusButton_Click();
		}
		// The label shows the current pack size. The minus and plus handlers change that field,
		// and the price at the top of the method is recomputed from it on the next call.
		links.guiManagerGeneral.ShowLabel(additionTilesLimit_textBlock_022, countAdditionTilesLimitForBuy.ToString(), "434343", 36, TextAnchor.MiddleCenter);
		if (links.guiManagerGeneral.ShowButton(additionTilesLimit_textBlock_023, guitextures.plusIcon, styles.standartButton_03))
		{
			ShopWindow_TargetCountPlusButton_Click();
		}
		// The price label joins totalPrice through string concatenation, so a whole value prints
		// without decimals, for example "2".
		links.guiManagerGeneral.ShowLabel(additionTilesLimit_textBlock_024, Translator.GetString("плиток за") + " " + totalPrice + " " + Translator.GetString("рублей"), "434343", 36, TextAnchor.MiddleLeft);

		links.guiManagerGeneral.ShowLabel(additionTilesLimit_textBlock_03, Translator.GetString("Введите ваш e-mail") + ":", "434343", 36, TextAnchor.MiddleLeft);
		if (links.guiManagerGeneral.ShowButton(additionTilesLimit_textBlock_031, mailToShop, null, "2a80b9", 36, TextAnchor.MiddleLeft))
		{
			// The keyboard is opened under the key "mailToShop" with the current value pre-filled.
			links.guiManagerGeneral.OpenTouchScreenKeyboard("mailToShop", mailToShop, "e-mail", 3, false, false, false, false, string.Empty, "e-mail");
		}
		// This check runs on every call, not only after a click, so text typed on the keyboard is
		// written back into mailToShop. The key must match the one passed when the keyboard was
		// opened.
		links.guiManagerGeneral.CheckTouchScreenKeyboard("mailToShop", ref mailToShop, false);
		// The dotted underline reuses the field's rect so it always lines up under the text.
		links.guiManagerGeneral.DrawDottedUnderline(additionTilesLimit_textBlock_031);

		if (links.guiManagerGeneral.ShowButton(cancelButton_02_rect, Translator.GetString("Купить плитки"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))          // кнопка "Купить плитки"
		{
			ShopWindow_BuyTilesButton_Click();
		}

		// The inner lock is released before the Close button, so Close depends only on the outer
		// warning lock and stays usable when the shop is disabled.
		links.guiManager.EnableGUI(storedGUIState_01);

		if (links.guiManagerGeneral.ShowButton(cancelButton_01_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))          // кнопка "Закрыть"
		{
			ShopWindow_CancelButton_Click();
		}


		// EndGroup must pair with the BeginGroup above, or later GUI calls would be offset and
		// clipped by the window group.
		GUI.EndGroup();



		// Кнопки внешних сообщений

		links.guiManager.EnableGUI(storedGUIState);

		// The banner appears only for the Russian language. Because it comes after the outer
		// EnableGUI, it is not affected by the warning lock.
		if(Translator.language == Language.Ru)
		{
			if(links.guiManagerGeneral.ShowButton(zenrerexBanner_rect, guitextures.zenrerexBanner, null, false))
			{
				Application.OpenURL("http://tile-partner.example");
			}
		}

		// Диалоговые окна

		if(links.guiManager.onShowShopMailWarning)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopMailWarning);

		// The two warning checks are independent, so both dialogs can be drawn in the same call.
		if(links.guiManager.onShowShopStatusUnknownWarning)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatusUnknownWarning);
	}

	/// <summary>
	/// Variant of the shop shown before the Pro version is activated: no purchase controls, only
	/// instructions ending with the device ID, and a Close button. It uses the same warning-based
	/// outer lock but draws no warning dialogs.
	/// </summary>
	void ShowShopWindow_PreProVersion()            // Отрисовка окна магазина (до активации Pro-версии)
	{		
		// Переменные

		string title = string.Empty;           // Заголовок окна
		string text = string.Empty;            // Тело сообщения
		title = Translator.GetString("Активация Pro-версии");
		// The instructions are one translated string, and the device ID is appended after it.
		text = Translator.GetString("Для активации Pro-версии напишите нам на адрес support@prinevel.ru письмо содержащее: ID устройства (он указан ниже), имя для аккаунта Google Play и примерное время покупки. Лучше всего высылать ID в виде снимка экрана. Видеоинструкция по написанию письма доступна по ссылке ниже. Активация будет произведена в течение 48 часов и добавление плиток будет разблокировано.\nВаш ID") + ": " + SystemInfo.deviceUniqueIdentifier;
		float offset = 55f * links.guiManager.ratio;                            // Виртуальный отступ по бокам окна
		float width = (float)Screen.width - 140f * links.guiManager.ratio;              // Ширина окна
		float height = (float)Screen.height - 100f * links.guiManager.ratio;            // Высота окна
		Rect window_rect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);
		Rect title_rect = new Rect(0, 0, width, 150 * links.guiManager.ratio);
		// The text block is given 210*ratio in horizontal orientation or 280*ratio in vertical, to
		// hold the long instructions.
		Rect textBlock_rect = new Rect(offset, title_rect.yMax + 20 * links.guiManager.ratio, width - (offset * 2), links.guiManager.orientation == Orientation.Horizontal ? 210 * links.guiManager.ratio : 280 * links.guiManager.ratio);
		Rect cancelButton_rect = new Rect(offset, height - offset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);




		// Отрисовка внешнего вида

		// Блокировка

		GUIState storedGUIState = links.guiManager.DisableGUI(links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);                  // Блокируем контент, включая содержимый внутри меню и другие действия

		// Задний фон

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);


		// Отрисовка окна

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		// Отрисовка заголовка

		GUI.DrawTexture(title_rect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(title_rect, title, "434343", 48, TextAnchor.MiddleCenter);

		// Отрисовка основного текста

		links.guiManagerGeneral.ShowLabel(textBlock_rect, text, null, null, "434343", 36, TextAnchor.MiddleLeft, true);


		// Кнопка отмены

		GUIState storedGUIState_01 = links.guiManager.DisableGUI(links.general.shopDisabled, links.guiManager.fadeColor_02);
		links.guiManager.EnableGUI(storedGUIState_01);

		// Close is drawn inside the group but after the inner lock ends, so only the outer warning
		// lock can disable it.
		if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))          // кнопка "Закрыть"
		{
			ShopWindow_CancelButton_Click();
		}


		GUI.EndGroup();



		// Кнопки внешних сообщений

		links.guiManager.EnableGUI(storedGUIState);
	}

	/// <summary>
	/// Offers the Pro version: explanatory text with the device ID, a buy button on the right, and
	/// Close on the left. It uses the same lock and dialog order as the tile shop.
	/// </summary>
	void ShowBuyProWindow()       // Отрисовка окна с возможностью приобрести Pro-версию
	{		
		// Переменные

		string title = string.Empty;  // Заголовок окна
		string text = string.Empty;   // Тело сообщения

		// Рассчитываемые параметры

		title = Translator.GetString("Покупка Pro-версии");
		// The translated text is followed by the device ID so the user can copy or capture it.
		text = Translator.GetString("Вы можете приобрести Pro-версию, в которой отсутствуют ограничения на количество добавляемых плиток. Pro-версия будет привязана к данном устройству и не распостраняется на любые другие устройства. После совершения покупки сообщите нам по адресу support@prinevel.ru ваш ID, указанный ниже, чтобы мы активировали ваше устройство. Активация займёт до 24 часов.\nВаш ID") + ": " + SystemInfo.deviceUniqueIdentifier;

		float offset = 55f * links.guiManager.ratio;                            // Виртуальный отступ по бокам окна
		float width = (float)Screen.width - 140f * links.guiManager.ratio;              // Ширина окна
		float height = (float)Screen.height - 100f * links.guiManager.ratio;            // Высота окна
		Rect window_rect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (height / 2f), width, height);

		Rect title_rect = new Rect(0, 0, width, 150 * links.guiManager.ratio);
		// The text block is taller in vertical orientation (400 against 250, times ratio) because
		// narrower lines wrap more.
		Rect textBlock_rect = new Rect(offset, title_rect.yMax + 20 * links.guiManager.ratio, width - (offset * 2), links.guiManager.orientation == Orientation.Horizontal ? 250 * links.guiManager.ratio : 400 * links.guiManager.ratio);

		Rect cancelButton_01_rect = new Rect(offset, height - offset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect cancelButton_02_rect = new Rect(width - links.guiManagerGeneral.standartButton_width_01 - offset, cancelButton_01_rect.yMin, cancelButton_01_rect.width, cancelButton_01_rect.height);

		// Отрисовка внешнего вида

		// Блокировка

		GUIState storedGUIState = links.guiManager.DisableGUI(links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);                  // Блокируем контент, включая содержимый внутри меню и другие действия

		// Задний фон

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);

		// Отрисовка окна

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		// Отрисовка заголовка

		GUI.DrawTexture(title_rect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(title_rect, title, "434343", 48, TextAnchor.MiddleCenter);

		// Отрисовка основного текста

		links.guiManagerGeneral.ShowLabel(textBlock_rect, text, null, null, "434343", 36, TextAnchor.MiddleLeft, true);

		// Кнопка покупки

		GUIState storedGUIState_01 = links.guiManager.DisableGUI(links.general.shopDisabled, links.guiManager.fadeColor_02);

		// When the shop is disabled, the button gets an extra "(отключено)" line and is also
		// locked by the inner DisableGUI, so it shows the state and ignores presses.
		if (links.guiManagerGeneral.ShowButton(cancelButton_02_rect, Translator.GetString("Купить\nPro-версию") + (links.general.shopDisabled ? "\n" + Translator.GetString("(отключено)") : string.Empty), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))          // кнопка "Купить Pro-версию"
		{
			BuyProWindow_BuyProButton_Click();
		}

		// The inner lock ends before Close, so Close stays usable when the shop is disabled.
		links.guiManager.EnableGUI(storedGUIState_01);

		// Кнопка отмены

		if (links.guiManagerGeneral.ShowButton(cancelButton_01_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))          // кнопка "Закрыть"
		{
			ShopWindow_CancelButton_Click();
		}

		GUI.EndGroup();

		// Кнопки внешних сообщений

		links.guiManager.EnableGUI(storedGUIState);

		// Диалоговые окна

		if(links.guiManager.onShowShopMailWarning)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopMailWarning);

		if(links.guiManager.onShowShopStatusUnknownWarning)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ShopStatusUnknownWarning);
	}

	/// <summary>
	/// Draws the application menu as seven full-width button rows stacked vertically in a centred
	/// group, with separator lines between them.
	/// </summary>
	void ShowApplicationMenuWindow()       // Отрисовка окна меню приложения
	{
		// Рассчитываемые параметры
			float height = 175 * links.guiManager.ratio; 
		// The width is 780*ratio, limited to at least 1 and at most windows_maxWidth. For example,
		// with ratio 1 and a larger maximum it stays 780.
		float width = Mathf.Clamp(780 * links.guiManager.ratio,1, links.guiManagerGeneral.windows_maxWidth);              // Ширина окна
		// The total height is seven rows, also limited to windows_maxHeight. With ratio 1, one row
		// is 175 and the total is 1225 when the limit allows.
		float totalHeight = Mathf.Clamp(height * 7,1, links.guiManagerGeneral.windows_maxHeight);     // Общая высота

		// The rect is stored in a member rather than a local, so its value remains after this call
		// returns.
		applicationMenuWindow_rect = new Rect((Screen.width / 2f) - (width / 2f), (Screen.height / 2f) - (totalHeight / 2f), width, totalHeight);
		Rect tile01 = new Rect(0, 0, width, height);
		// Each row starts at the previous row's yMax, so with ratio 1 the seventh row starts at
		// 6*175 = 1050.
		Rect tile02 = new Rect(tile01.xMin, tile01.yMax, width, tile01.height);
		Rect tile03 = new Rect(tile01.xMin, tile02.yMax, width, tile01.height);
		Rect tile04 = new Rect(tile01.xMin, tile03.yMax, width, tile01.height);
		Rect tile05 = new Rect(tile01.xMin, tile04.yMax, width, tile01.height);
		Rect tile06 = new Rect(tile01.xMin, tile05.yMax, width, tile01.height);
		Rect tile07 = new Rect(tile01.xMin, tile06.yMax, width, tile01.height);

		// The separators are inset 50*ratio from each side (x = 50*ratio, width = width -
		// 100*ratio).
		float lineMaxWidth = width - 100 * links.guiManager.ratio;
		float lineThickness = 1f;
		// Each separator is 1 unscaled pixel thick and sits on the bottom edge of rows one to six,
		// so there is none under the last row.
		Rect dot_line_01 = new Rect(50 * links.guiManager.ratio, tile01.yMax - lineThickness, lineMaxWidth, lineThickness);
		Rect dot_line_02 = new Rect(dot_line_01.xMin, tile02.yMax - lineThickness, lineMaxWidth, lineThickness);
		Rect dot_line_03 = new Rect(dot_line_01.xMin, tile03.yMax - lineThickness, lineMaxWidth, lineThickness);
		Rect dot_line_04 = new Rect(dot_line_01.xMin, tile04.yMax - lineThickness, lineMaxWidth, lineThickness);
		Rect dot_line_05 = new Rect(dot_line_01.xMin, tile05.yMax - lineThickness, lineMaxWidth, lineThickness);
		Rect dot_line_06 = new Rect(dot_line_01.xMin, tile06.yMax - lineThickness, lineMaxWidth, lineThickness);

		// In every row the icon starts 50*ratio from the left, at its texture's own width, and the
		// label starts 190*ratio from the left and fills the rest of the row.
		float buttonIconOffset = 190 * links.guiManager.ratio;
		float standartOffset = 50 * links.guiManager.ratio;




		// Отрисовка внешнего вида

		GUI.BeginGroup(applicationMenuWindow_rect, string.Empty, styles.window);

		// Содержимое внутреннего окна
		// Сохранить

		if(links.guiManagerGeneral.ShowButton(tile01, guitextures.saveProject_buttonIcon, Translator.GetString("Сохранить"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.saveProject_buttonIcon.width, tile01.height), new Rect(buttonIconOffset, 0, tile01.width - buttonIconOffset, height)))
		{
			MenuPanel_SaveProjectButton_Click();
		}

		// Загрузить

		if(links.guiManagerGeneral.ShowButton(tile02, guitextures.loadProject_buttonIcon, Translator.GetString("Загрузить"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.loadProject_buttonIcon.width, tile02.height), new Rect(buttonIconOffset, 0, tile02.width - buttonIconOffset, height)))
		{
			MenuPanel_LoadProjectButton_Click();
		}

		// Обучающие подсказки

		string learntips_string = Translator.GetString("Подсказки") + "\n<color=#e77e23>" + (!links.settingsManager.allowLearntips ? Translator.GetString("выкл.") : Translator.GetString("вкл.")) + "</color>";

		// The label is two lines: the caption, then "вкл." or "выкл." wrapped in a rich-text
		// colour tag, chosen from allowLearntips. Each press of the handler is shown by the label
		// on the next call.
		if(links.guiManagerGeneral.ShowButton(tile03, guitextures.turnLearntips_buttonIcon, learntips_string, styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.turnLearntips_buttonIcon.width, tile03.height), new Rect(buttonIconOffset, 0, tile03.width - buttonIconOffset, height)))
		{
			MenuPanel_LearntipsButton_Click();
		}

		// Редактор коллекций

		if(links.guiManagerGeneral.ShowButton(tile04, guitextures.editCollection_buttonIcon, Translator.GetString("Редактор коллекций"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.editCollection_buttonIcon.width, tile04.height), new Rect(buttonIconOffset, 0, tile04.width - buttonIconOffset, height)))
		{
			MenuPanel_EditCollectionsButton_Click();
		}

		// Справка

		if(links.guiManagerGeneral.ShowButton(tile05, guitextures.help_buttonIcon, Translator.GetString("Справка"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.help_buttonIcon.width, tile05.height), new Rect(buttonIconOffset, 0, tile05.width - buttonIconOffset, height)))
		{
			MenuPanel_HelpButton_Click();
		}

		// Настройки

		if(links.guiManagerGeneral.ShowButton(tile06, guitextures.applicationSettings_buttonIcon, Translator.GetString("Настройки"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.applicationSettings_buttonIcon.width, tile06.height), new Rect(buttonIconOffset, 0, tile06.width - buttonIconOffset, height)))
		{
			MenuPanel_ApplicationSettingsButton_Click();
		}

		// Выход

		if(links.general.applicationBlocked)
			GUI.enabled = true;

		// When the application is blocked, GUI.enabled is forced to true for this button only, so
		// Quit stays clickable.
		if(links.guiManagerGeneral.ShowButton(tile07, guitextures.applicationQuit_buttonIcon, Translator.GetString("Выход"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(standartOffset, 0, guitextures.applicationQuit_buttonIcon.width, tile07.height), new Rect(buttonIconOffset, 0, tile07.width - buttonIconOffset, height)))
		{
			MenuPanel_QuitButton_Click();
		}

		// GUI.enabled is then set to false whatever it was before the quit button, so the
		// separators and any GUI drawn after this method stay disabled while the application is
		// blocked.
		if(links.general.applicationBlocked)
			GUI.enabled = false;


		// Линии

		GUI.DrawTexture(dot_line_01, guitextures.underline_blue_03);
		GUI.DrawTexture(dot_line_02, guitextures.underline_blue_03);
		GUI.DrawTexture(dot_line_03, guitextures.underline_blue_03);
		GUI.DrawTexture(dot_line_04, guitextures.underline_blue_03);
		GUI.DrawTexture(dot_line_05, guitextures.underline_blue_03);
		GUI.DrawTexture(dot_line_06, guitextures.underline_blue_03);

		// The separators are drawn after all the buttons so they appear on top of the button
		// backgrounds, and this EndGroup closes the menu's group.
		GUI.EndGroup();
	}
}
