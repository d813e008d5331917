/*
 * Holds a shared table that maps Russian interface strings to the text for the current language,
 * and answers lookups from it. CreateLanguageTable clears the table and refills it through
 * AddElement. AddElement decides the stored value from the language set when it runs, so each
 * entry holds either the Russian key itself or its English counterpart. The same method also
 * writes language-specific placeholder texts into links.guiManager and copies the customer
 * placeholders into the live customer fields. GetString returns its argument unchanged in Russian
 * mode; otherwise it reads the table and falls back to the argument when no entry matches.
 * ChangeLanguage sets the language before rebuilding the table, because the stored values depend
 * on it, and only then calls GUIManagerOnline.CreateContextMenuForTile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoBehaviour, but every member is static, so one table and one current language
/// are shared by all callers whether or not a component instance exists.
/// </summary>
public class Translator : MonoBehaviour {
/// <summary>
/// CreateLanguageTable writes through this reference to links.guiManager. It must therefore hold an
/// object with a non-null guiManager before the first rebuild, or that method throws partway
/// through.
/// </summary>
public static Links links;
/// <summary>
/// Read at two moments: by AddElement while the table is built, to choose the stored value, and by
/// GetString on every lookup. Because it starts as Ru, lookups return their input untouched until
/// ChangeLanguage switches to En.
/// </summary>
public static Language language = Language.Ru;

/// <summary>
/// Keys are the Russian strings exactly as written below. Values are the text for whichever
/// language was current at the last rebuild. Matching uses ordinal string equality, so case,
/// punctuation, colons, spaces and newlines are all part of a key. Values come back as object,
/// which is why GetString calls ToString on the result.
/// </summary>
public static Hashtable table = new Hashtable();


/// <summary>
/// Rebuilds the whole table for the value of language at call time, so language must be set first;
/// ChangeLanguage keeps that order. It is a single long run of AddElement calls with the guiManager
/// placeholder block in the middle. Calling it again simply replaces the previous contents.
/// </summary>
public static void CreateLanguageTable()
{
	// Clearing comes first because Hashtable.Add rejects keys that already exist. Without it, a
	// rebuild after a language switch would hit every key again, each Add would throw into
	// AddElement's catch, and the old language's values would stay in place.
	table.Clear();

	// Entries are independent of one another. Their order only matters if the same key is added
	// twice, in which case the first value wins and the later call is dropped by AddElement's
	// catch.
	AddElement("Шаг", "Step");
	
	AddElement( "отключить подсказки", "disable hints");
	
	AddElement("Выберите вашу планировку", "Choose the bathroom layout");
	
	AddElement("Задайте размеры комнаты", "Enter your room dimensions");
	
	AddElement("Расставьте сантехнику", "Place a furniture");
	
	AddElement("Выберите коллекцию плитки", "Choose a tile collection");
	
	AddElement("Выберите производителя плитки", "Choose a tile producer");
	
	AddElement("Перенесите плитку из палитры на стену", "Drag the tile from the palette to the wall");
	
	AddElement("Вышлите дизайн-проект на свой e-mail", "Send the design project to your e-mail");

	// The key contains a newline followed by a run of spaces that indent the second line. A lookup
	// matches only if the caller passes exactly the same characters, including that indentation.
	AddElement("Сохраните созданный дизайн-проект\n           или сделайте заказ", "Save design project created\n           or  make an order");

	AddElement("Сохраните или распечатайте\nсозданный дизайн-проект", "Save or print\ndesign project created");
	
	AddElement("Вызовите контекстное меню,\nудерживая палец на плитке", "Call the context menu, hold your finger on the tile");

	AddElement("Вызовите контекстное меню,\nкликом правой кнопки мыши", "Bring on the context menu\nby clicking on the right mouse button");
	// This capitalised form is a different key from the lower-case "отключить подсказки" added
	// earlier, because matching is case-sensitive. The two keys also map to different English
	// texts.
	AddElement("Отключить подсказки", "Help messages off");
	AddElement("Оформить заказ", "Place an order");
	
	AddElement( "Форма заказа","Order form");

	
	// Each order-form caption is stored whole. A caption built from pieces has to be looked up
	// piece by piece, because the table never matches a substring.
	AddElement("Куда доставить","Delivery site");
	
	AddElement("Куда отправить дизайн-проект","Design project send to");
	
	
	// The same prompt is registered with and without a trailing colon, and both map to one English
	// text. A caller may pass either form; a form that is not registered falls back to the Russian
	// source in English mode.
	AddElement("Представьтесь, пожалуйста:", "Please introduce yourself");
	
	AddElement("Представьтесь, пожалуйста", "Please introduce yourself");
	
	
	// The phone and comment prompts follow the same pattern: a colon variant and a plain variant,
	// both mapping to the same English value without a colon.
	AddElement("Ваш номер телефона:","Your phone number");
	
	AddElement("Ваш номер телефона","Your phone number");
	
	
	AddElement("Комментарии:","Comments");
	
	AddElement("Комментарии","Comments");
	
	
	AddElement("Ваш заказ принят","Thank you for you order");
	
	// The trailing space belongs to both key and value. Text appended after the looked-up result
	// therefore keeps its gap in either language, and a lookup without the space misses.
	AddElement("Номер вашего заказа: ","You order number: ");
	
	AddElement("Здравствуйте. Номер вашего заказа: ","Dear Sir or Madam, You order number: ");
	
	AddElement("Наши менеджеры перезвонят вам","Our managers will contact you");
	
	// This key starts with a space and the next one ends with one. The spacing is part of the key,
	// so lookups must carry it exactly, and the English values keep it so joined fragments read
	// with correct gaps.
	AddElement(" в течение часа"," within an hour");
	
	AddElement(" для уточнения деталей и времени доставки.\nТакже вы можете узнать о состоянии вашего заказа по номеру "," to specify your order details and delivery time.\nAlso you order status are available by the number ");
	
	
	// The arguments are spread over several source lines, but the key is still one string that
	// starts with a period and a newline.
	AddElement(".\nДизайн-проект выслан на ваш e-mail."
				,".\nDesign project was sent to you e-mail."
				);
	
	
	AddElement("Ваш заказ пуст","Your order is empty");
	
	// Long sentences are keyed by their full text. Any wording change in the Russian passed to
	// GetString must be mirrored here, or English mode shows the Russian text instead.
	AddElement("Для создания заказа в дизайн-проекте должна использоваться хотя бы одна плитка"
				,"Use at least a tile in your design project to create an order"
				);

	AddElement("Неполные контактные данные","Please indicate your full contact details");
	
	AddElement("Для создания заказа должны быть указаны хотя бы имя, e-mail и телефон"
				,"Please indicate your name, e-mail and phone number to create an order"
				);
	
	
	// This message differs from the previous key only by the added delivery-address clause. Both
	// need their own entries, because the table compares whole strings.
	AddElement("Для создания заказа должны быть указаны хотя бы имя, e-mail, телефон и адрес доставки"
				,"Please indicate your name, e-mail, phone number and delivery address to create an order"
				);
	
	// The + operands are constants, so the compiler joins them into one key that ends with three
	// newlines. Those trailing newlines must also be present in the lookup string.
	AddElement(	"Уточните наличие плитки\n"+
				"по телефону\n\n\n"
				,
				"Please check the availability of the\n"+
				"tile by phone\n\n\n"
				);
	
	
	AddElement("Дизайн-проект ванной комнаты. СанВиз","Design project for the bathroom. PrineVel");
	
	AddElement(	"Был сформирован дизайн-проект для вашей ванной комнаты — он прикреплён к письму."
				,
				"Formed a design project for your bathroom - it is enclosed to this e-mail.");
	
	
	// Together with the following "здесь" entry, this registers both the whole sentence and its
	// last word as separate keys. Looking up one never returns the other.
	AddElement(	"Если вы нашли ошибку,\nто сообщите нам об этом здесь"
				,
				"If you found a mistake,\nplease inform us immediately here"
				);
	
	AddElement("здесь","here");
	
	AddElement("Ваше сообщение отправлено","Your message was sent");
	
	AddElement(	"Сообщение об ошибке", "Bug report");
	AddElement(	"Куда отправить ответ:", "Reply send to:");
	AddElement( "Опишите ошибку:",	"Please describe the error:");
	AddElement( "Отправить", "Send");
	
	// The "№0" and the trailing newline are literal characters of the key, not a placeholder. A
	// string with any other number after "№" is a different key and will not match.
	AddElement(	"Сообщение об ошибке №0\n", "Bug report №0\n");
	AddElement("Имя: ", "Name: ");
	AddElement("E-mail: ", "E-mail: ");
	AddElement("Телефон: ", "Phone number: ");
	
	// The save and load captions come in three forms: with "3D", two-line, and one-line. Each
	// layout of the text needs its own entry, because lookup does not normalise whitespace.
	AddElement("Сохранить 3D проект","Save 3D project");
	AddElement("Загрузить 3D проект","Load 3D project");
	AddElement("Сохранить\nпроект","Save\nproject");
	AddElement("Загрузить\nпроект","Load\nproject");
	
	AddElement("Сохранить проект","Save the project");
	AddElement("Загрузить проект","Load the project");
	AddElement("Изменить размер и цену плитки","Change size and price of the tile");
	
	// The «» quotation marks belong to the key. Replacing them with straight quotes at a call site
	// makes the lookup miss.
	AddElement("Перейти в «Редактор коллекций»","Go to «Collections editor»");
	
	AddElement("Открыть справку", "Open Help");
	AddElement("Открыть\nсправку", "Open\nHelp");
	AddElement("Настройки", "Settings");
	AddElement("Настройки\nСанВиза", "Settings");
	
	
	// Paired on and off captions for the hints toggle are stored as separate keys. Which one a
	// caller passes decides which English text comes back.
	AddElement("Выключить\nподсказки",		"Switch off\nhints");
	AddElement("Включить\nподсказки",		"Switch on\nhints");
	
	
	
	AddElement("Выключить подсказки насовсем", "Never show hints again");

	AddElement("Включить подсказки",		"Switch on hints");
	AddElement("Проверять обновления при запуске", "Check for updates when starting");
	
	
	AddElement("Страницы для печати","Page to print");
	
	
	
	// The consumption labels here are single-line. Two-line versions with a newline after the
	// first word are registered separately further down and have slightly different English
	// values.
	AddElement("Денежные единицы", "Unit of currency");
	
	AddElement("Расход грунтовки", "Coat consumption");
	AddElement("Расход затирки", "Trowel consumption");
	AddElement("Расход клея", "Glue consumption");
	
	AddElement("Купить СанВиз", "Buy PrineVel");
	
	// Several Russian keys may map to the same English value, here and for the later "Справка";
	// only keys must be unique, values may repeat.
	AddElement("Руководство", "Help");
	
	AddElement("Стандартный сервер", "Use the default server");
	
	
	// Single-character keys behave like any other entry: the whole string "№" is matched, so a
	// longer label that starts with this sign will not hit it.
	AddElement("№", "#");
	
	AddElement("Наименование", "Description");
	
	AddElement("Цена", "Price");
	
	AddElement("Кол-во", "Q-ty");
	
	AddElement("Стоимость", "Cost");
	
	AddElement("Коллекция: ", "Collection: ");
	
	AddElement("Фабрика: ", "Factory: ");
	
	AddElement("Это ", "It is ");
	
	AddElement("Смета", "Budget");

	// A two-paragraph note stored as one key, with the paragraph break written as \n inside the
	// literal. Lookups must pass the text including that newline.
	AddElement("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nПри расчёте количества плитки не учитывается её рисунок. Рекомендуем вам перепроверить количество.",
				"Tile quantity was calculated with maximum tiling efficiency and without consideration of possible tile splits during tiling. Tile is fragile material so it's recommended to add 5% of basic tile as a reserve.\nAlso mind that cut tile specific picture aren't taking into account in calculation. It's recommended to check back the quantity.");
	
	
	AddElement("Итого", "Total");
	
	AddElement( "Вернуть количество, расчитанное программой без учета запаса" ,"Restore quantity calculated by the program with no consideration to reserve");

	// The <b> sequence is stored as plain characters in both key and value. The table does not
	// interpret markup, and the lookup string must contain it exactly.
	AddElement( "Смета. <b>Итоговая стоимость — ","Cost estimate. <b> Total cost —  ");
	
	AddElement( "Вернуть значения\nрасчитанные программой","Get back to values\nmade by program");
	

	
	AddElement("Выберите цвет межплиточных швов", "Choose tile-to-tile joint colour");
	
	AddElement("Выберите ширину межплиточных швов", "Choose tile-to-tile joint width");
	
	
	// Short dialog button labels. "Отмена" and "Отменить" are separate keys that both map to
	// "Cancel", which is allowed because only keys need to be unique.
	AddElement( "Да", "Yes");
	AddElement( "Нет", "No");
	AddElement( "Готово", "Done");
	AddElement( "Отмена", "Cancel");
	AddElement( "Отменить", "Cancel");
	AddElement( "Применить", "Apply");
	AddElement( "Назад", "Back");
	// Lower-case "назад" is a separate key from "Назад" above, with a lower-case English value,
	// because key comparison is case-sensitive.
	AddElement( "назад", "back");
	AddElement( "Скачать", "Download");
	AddElement( "Сбросить", "Clear");
	AddElement( "Закрыть", "Close");
	AddElement( "Сохранить и закрыть", "Save and close");
	AddElement( "Применить и закрыть", "Apply and close");
	AddElement( "Продолжить", "Continue");
	AddElement( "Перейти", "Go");
	AddElement( "Выйти", "Exit");

	// The same command appears with and without a line break. Lookup is exact, so every layout
	// used on a button needs its own row.
	AddElement( "Замостить\nряд", "Fill\nthe row");
	AddElement( "Замостить ряд", "Fill the row");

	// Three layouts of the all-walls command, with no break, breaks after each word group, and one
	// break, are all listed. Each one maps to an English value with the same line structure.
	AddElement( "Замостить ряд на всех стенах", "Fill the row on all walls");
	AddElement( "Замостить\nряд на\nвсех стенах", "Fill\nthe row on\nall walls");
	AddElement( "Замостить ряд\nна всех стенах", "Fill the row\non all walls");

	AddElement( "Замостить\nстолбец", "Fill\nthe column");
	AddElement( "Замостить столбец", "Fill the column");

	AddElement( "Повернуть\nплитку","Turn\nthe tile over");

	AddElement( "Цвет и\nширина швов","Joints color\nand wight");

	AddElement( "Сброс\nраскладки","Reset\nthe plan");
	
	
	// These "в ряд" wordings are distinct keys from the "Замостить ряд" entries above, even where
	// the English value is identical.
	AddElement( "Замостить в ряд", "Fill the row");
	AddElement( "Замостить в ряд на всех стенах", "Fill the row on all walls");
	AddElement( "Замостить в столбец", "Fill the column");
	AddElement( "Замостить все стены или пол", "Pave all walls ans floor");
	AddElement( "Повернуть плитку","Turn the tile over");
	AddElement( "Удалить", "Delete");
	
	AddElement( "Смещение сетки и поворот сетки","Grid shift and grid rotation");
	
	
	// Shorter single-line form of the layout prompt. A three-line version of the same sentence is
	// registered later with its own English text.
	AddElement( "Выберите планировку, наиболее похожую на вашу, либо нажмите кнопку «Нарисовать» для создания более сложных решений"
				, "Please choose the layout which is more similar to yours or you can press the blue button to create more specific one");
	
	AddElement( "Убрать посл. точку","Delete the last point");
	
	AddElement( "Выравнивание точек","Points alignment");
	
	AddElement( "Нарисовать","Draw");
	
	
	// Window and door placement prompts differ by one word. Each needs a separate entry, because
	// no partial matching happens.
	AddElement(
		"Нажмите на стену, в которую хотите установить окно, либо нажмите «Отменить»",
		"Press on the wall you would like to place a window or press «Cancel»");

	AddElement(
		"Нажмите на стену, в которую хотите установить дверь, либо нажмите «Отменить»",
		"Press on the wall you would like to place a door or press «Cancel»");

	// The multi-sentence drawing help is one key. Its English value follows its own wording rather
	// than translating the key sentence by sentence; only the key has to match.
	AddElement(	
		"Нарисуйте планировку. Нажимайте справа, чтобы установить точку планировки. Точки можно перетаскивать. «Выравнивание точек» позволяет строить прямые углы. Размеры стен изменяются перетаскиванием точек, отступы окон и дверей — изменением значений в полях ввода",
	"Place the corner point of desired layout, to close the contour combine first and last points. You can drag the points Using «Points alignment» you can make right angles. You can change the wall size by dragging of the point and set windows and doors offset by entering the value in input fields");
	AddElement(	"Введите размеры стен и двери, установите окна",
	"Enter walls and door dimensions, place the windows");
	
	AddElement(	"Высота потолка","Ceiling height");
	
	// The combined message and its two halves are each registered, so a caller can look up either
	// the whole sentence or the parts separately.
	AddElement("Взаимопересечения стен недопустимы. Постройте комнату заново"
				,"Walls can't be crossed. Remake the room model");
	
	AddElement( "Взаимопересечения стен недопустимы", "Walls can't be crossed");
	AddElement("Постройте комнату заново","Remake the room model");
	
	// The door dimension labels are single-line here. Two-line variants are added later, and they
	// map to single-line English.
	AddElement( "Высота двери", "Door height");
	AddElement( "Ширина двери", "Door width");
	
	
	AddElement( "Добавить окно","Add window");
	AddElement( "Удалить все окна","Remove all windows");
	
	AddElement( "Добавить дверь","Add door");
	AddElement( "Удалить все двери","Remove all doors");
	
	
	// Placement error messages, each stored whole. One key per distinct message is needed, because
	// the table cannot build a sentence from parts.
	AddElement( "Стена слишком маленькая для окна","Wall size is too small to apply a window");
	
	AddElement( "На этой стене уже есть окно","There is a window on this wall");
	
	AddElement( "Невозможно установить окно на стену с дверью", "Window can't be placed on the wall with door");
	AddElement( "Невозможно установить дверь на стену с окном", "Door can't be placed on the wall with window");
	
	AddElement( "Стена слишком маленькая для двери","Wall size is too small to apply a door");
	
	AddElement( "На этой стене уже есть дверь","There is a door on this wall");
	
	AddElement( "Длина стены меньше, чем ширина окна", "Wall length is less than window width");
	
	AddElement( "На одной стене может быть только одно окно", "On one wall there can be only one window");
	
	AddElement( "На одной стене может быть только одна дверь", "On one wall there can be only one door");
	
	AddElement( "На одной стене может быть либо дверь, либо окно", "On one wall there can be either a door or a window");
	
	AddElement( "Длина стены меньше, чем ширина двери", "Wall length is less than door width");

	
	// Fixture names follow. Each is an exact key, so any variant spelling a caller uses, such as a
	// different word for the same item, needs its own entry.
	AddElement("Перетащите сантехнику на планировку", "Drag the furniture on the plane");
	
	AddElement("Ванна","Bathroom");
	
	AddElement("Угловая ванна","Corner bathroom");
	
	
	AddElement("Полотенцесушитель", "Towel dryer");
	
	AddElement("Стиральная машина", "Washing-machine");
	
	AddElement("Душевая кабинка", "Shower cubicle");
	
	AddElement("Угловая душевая кабинка", "Corner shower cubicle");
	
	
	AddElement("Раковина","Sink");
	
	
	AddElement("Унитаз", "Toilet sink");
	
	AddElement("Биде", "Bidet");
	
	
	AddElement("Задать размеры","Enter dimensions");
	
	AddElement("Удалить всё","Delete all");
	
	AddElement("Длина","Length");
	
	AddElement("Высота над полом","Over floor height");
	
	AddElement("Высота\nнад полом","Over floor\nheight");
	
	
	// Long and short forms of the tile-type names map to the same English value, so either
	// spelling returns the same label.
	AddElement("Настенная плитка","Wall Tile");
	
	AddElement("Напольная плитка","Floor Tile");
	
	AddElement("Настенная","Wall Tile");
	
	AddElement("Напольная","Floor Tile");
	
	AddElement("Декор","Decor");
	
	AddElement("Бордюр","Border");
	
	AddElement("Другая","Other");
	

	
	
	
	AddElement( "Домен отсутствует в списке разрешённых для СанВиза"
				,"The domain is not in the list of allowed for PrineVel");
	
	// Joined at compile time into one key with two inner newlines. The English value is built the
	// same way, so its line structure matches.
	AddElement( 
		"Верхняя панель отключена.\n"+
		"Если вы администрация сайта, то свяжитесь с разработчиками СанВиза\n"+
		"Если вы покупатель плитки, то свяжитесь с администрацией сайта."
		,
		"Top panel is disabled. \n"+
		"If you are the site administrator please contact SanVis developer\n"+
		"If you are the tile buyer please contact site administration."
		);
	
	// The key ends with a colon and a space, and the value keeps them, so text appended after the
	// result stays separated.
	AddElement("Доступна новая версия программы: ", "New version of the program is available: ");
	
	
	// The \" sequences are C# escapes, so the stored key contains plain double-quote characters.
	// The English value keeps part of the Russian wording as written.
	AddElement("На нашем сайте, в разделе \"Для клиентов → Скачать СанВиз PC\""
				,"On our web-site, section \"Для клиентов > Скачать СанВиз PC\"");
	
	
	// The call spans three lines but registers one ordinary key-value pair.
	AddElement(
		"Ограничения демо-версии",
		"Demo version restriction");
	
	
	// Each line of the notice ends in \n before the + join, so the stored key is one string with
	// four inner newlines. A lookup must reproduce all of them.
	AddElement(
		"На печать выводится всегда один и тот же дизайн-проект.\n"+
		"Для использования доступны только поставляемые на диске коллекции и не более двух созданных вами коллекций.\n"+
		"Недоступна функция изменения плиток напрямую из СанВиза.\n"+
		"Срок работы демо-версии: 90 дней с момента установки\n"+
		"Чтобы снять эти ограничения, купите полную версию на сайте vendor-site.example"
		,
		"Only one and same design project are always printed.\n"+
		"Only collection supplied on the disk are available and maximum two collections created by you.\n"+
		"Changing tiles function directly from PrineVel are unavailable.\n"+
		"Demo version valid time: 90 days from the installation moment\n"+
		"You can buy the full version without restriction on our site vendor-site.example"
		);
	
	AddElement("Купить сервис «СанВиз»\nдля своего интернет-магазина"
				,"Purchase «PrineVel» service\nfor your web store"
				);
	
	
	// Step captions for the main workflow. They are short single words, so each key matches only
	// that exact word.
	AddElement("Планировка","Layout");

	AddElement("Размеры","Dimensions");

	AddElement("Сантехника","Furniture");
	


	
	// Action captions. The English value of the e-mail caption contains a newline that its Russian
	// key lacks, which is allowed because values are returned as stored.
	AddElement(
		"Купить эту плитку по специальной цене",
		"Buy this tile for special price");
	
	
	
	AddElement(
		"Отправить дизайн-проект на e-mail и заказать доставку",
		"Sent this design project to\ne-mail and order the delivery");
	
	
	AddElement(
		"Распечатать\nдизайн-проект",
		"Print\ndesign project");
	
	
	// Shift and rotation captions, stored separately from the two-line "Смещение\nплиток" and
	// "Поворот\nплиток" variants added further down.
	AddElement( "Смещение и вращение раскладки", "Plan shifting and rotation");

	AddElement( "Смещение плиток","Tiles shifting");

	AddElement( "Поворот плиток","Tiles rotation");


	
	// Palette-related captions. Two-line keys such as "Убрать из\nпалитры" need the newline at the
	// call site as well.
	AddElement(	"Палитра", "Palette");

	
	AddElement(	"Можно смешивать коллекции", "You can mix collections");

	
	AddElement(	"Убрать из\nпалитры", "Remove from\nthe palette");
	
	
	AddElement(	"Сохранить в\nпалитре", "Save in\nthe palette");
	
	
	AddElement(	"Выберите коллекцию", "Choose a collection");
	
	AddElement(	"Выберите производителя", "Choose a producer");
	
	AddElement(	
				"Смена ориентации бордюра", "Change the border orientation");
	
	AddElement("Открывает фотографию интерьера с этой коллекцией","Open photo of the interior in this tile");
	
	AddElement("Плитка не исчезнет из палитры при смене коллекции","Tile will stay in the palette after collection is changed");
	
	
	// Camera and view captions. The two-line full-screen key differs from the single-line
	// "Полноэкранный режим" added later.
	AddElement("Отдаление камеры", "Move camera further");
	
	AddElement("Приближение камеры", "Move camera closer");
	
	
	AddElement("Полноэкранный\nрежим","Full-screen\nmode");
	
	AddElement("Смена ориентации\nраскладки","Change the plan\norientation");
	
	AddElement( "Горизонтальная раскладка", "Horizontal plan");
	
	AddElement( "Вертикальная раскладка", "Vertical plan");
	
	// This single-line form is separate from the two-line "Сброс\nраскладки" registered earlier.
	AddElement( "Сброс раскладки", "Reset the plan");
	
	AddElement("Цвет и ширина швов", "Joints color and width");
	
	AddElement("фабрика", "factory");
	
	// Label keys that end with a colon or a colon and a space. The punctuation is part of the key
	// and is kept in the English value.
	AddElement( "Размеры стен:", "Wall dimensions:");
	
	
	AddElement( "высота потолка: ", "Ceiling height: ");
	
	
	AddElement( "Расходные материалы расчитаны из расхода", "Consumable material were calculated on the following consumption base");
	

	// Capitalised and lower-case forms of the same word are separate keys, so both are listed to
	// support use at the start and in the middle of a sentence.
	AddElement( "Грунтовки", "Coat");
	
	AddElement( "грунтовки", "coat");
	
	AddElement( "затирки", "trowel");
	
	AddElement( "клея", "glue");
	
	
	AddElement( "Ширина шва составляет", "Joint width are");
	
	
	
	// The note is built from two constants joined with +, and the first one ends in a newline. The
	// stored key is a single two-line string.
	AddElement( 
	"При расчёте количества плиток учитывается использование обрезков (кроме декоров и бордюров).\n"+
	"При расчёте количества плитки не учитывается её рисунок. Рекомендуем перепроверить количество.",
		
	"In calculation cutting material usage were considered (except for decors and borders).\n"+
	"Tile picture aren't taking into account in calculation. It's recommended to check back the quantity.");
	
	


	// The key starts with a newline, so it can be looked up as a suffix and the returned text
	// already carries the line break.
	AddElement( "\n(смешано с другой коллекцией)","\n(mixed with another collection)");
	
	// This key is only the opening of a column header, ending in an open parenthesis. Whatever
	// follows the parenthesis has to be added by the caller after the lookup.
	AddElement( "Цена\n(","Price\n(");
	
	// Two-line column headers for the estimate table. The newline position differs between Russian
	// and English values, which the table allows because only the key must match.
	AddElement( "Кол-во\nрасчётное","Estimated\nq-ty");
	
	AddElement( "Кол-во\nваше","Your\nq-ty");
	
	AddElement( "ID плитки","Tile ID");
	
	AddElement( "Номер\nколлекции","Colection\nnumber");
	
	AddElement("Запас","Reserve");
	
	AddElement( "Кол-во\nбез запаса","Q-ty with-\nout reserve");
	
	AddElement( "Кол-во\nс запасом","Q-ty with\nreserve");
	

	AddElement( "Так же вам может понадобиться", "You might need");
	
	AddElement( "Грунтовка", "Coat");
	AddElement( "Затирка", "Trowel");
	AddElement( "Клей", "Glue");
	AddElement( "Специальный клей", "Special glue");
	

	// Progress messages. Some keys here differ from one another only by a trailing period or a
	// suffix, and each such variant is a separate entry.
	AddElement( "Подождите","Please wait");

	AddElement( "Идёт загрузка коллекции", "Collections loading in progress");

	AddElement( "Идёт укладка плитки", "Tiling in progress");
	
	// Four loading-stage messages share the same first line. Each full two-line string is its own
	// key, because the table cannot combine a shared prefix with a stage name.
	AddElement( "Идёт загрузка базы плиток.\nОпределение стартовой коллекции", "Tile base loading in progress.\nStarting collection indication");
	AddElement( "Идёт загрузка базы плиток.\nПолучение списка производителей", "Tile base loading in progress.\nProducers list generation");
	AddElement( "Идёт загрузка базы плиток.\nПолучение списка коллекций для производителя", "Tile base loading in progress.\nCollections list generation for producer");
	AddElement( "Идёт загрузка базы плиток.\nПолучение списка плиток для коллекции", "Tile base loading in progress.\nTiles list generation for collection");
	
	AddElement( "Идёт загрузка изображения коллекции", "Collections picture loading in progress");

	AddElement( "Идёт отправка данных для заказа", "Order details sending in progress");

	AddElement( "Идёт отправка дизайн-проекта", "Design project sending in progress");
	
	AddElement( "Идёт подготовка дизайн-проекта.", "Design project preparation in progress.");
	
	AddElement( "Идёт отправка дизайн-проекта.\nЭто может занять до 5 минут.", "Design project sending in progress.\nIt may take 5 minutes.");

	AddElement( "Идёт создание дизайн-проекта\n(подготовка)", "Design project creation is in progress ");
	
	// This key ends with the word for page and a space, so the page number can follow it. The next
	// two entries supply the surrounding fragments, and their spaces are part of the keys.
	AddElement( "Идёт создание дизайн-проекта\nстраница ", "Design project creation is in progress\npage ");

	AddElement( "Лист ", "Page ");

	// " из " with surrounding spaces is a different key from the bare "из" added later. Which form
	// is found depends on the exact string passed.
	AddElement( " из ", " from ");
	
	AddElement( "\nЭто может занять до 2 минут.", "\nIt may take 2 minutes.");

	AddElement("Идёт загрузка картинок","Pictures loading in progress");

	AddElement("Подождите\nИдёт примение изменений","Please wait\nChanges applying in progress");

	AddElement( "Загрузка изображения","Collections picture loading in progress");

	AddElement( "Подождите\nИдёт загрузка сантехники\nЭто может занять до 2 минут", "Please wait\nFurniture loading in progress.\nIt may take 2 minutes.");
	
	AddElement( "Идёт создание дизайн-проекта", "Design project creation is in progress");
	
	AddElement( "Идёт отправка дизайн-проекта на e-mail", "Design project sending in progress");
	
	

	// Save and load dialog captions, including the bare verbs used on the dialog buttons.
	AddElement( "Сохранение проекта", "Project saving");
	
	AddElement( "Проекты для пользователя ", "Projects for user ");
	
	AddElement( "сменить", "change");

	AddElement( "Сохранить", "Save");


	AddElement( "Загрузка проекта", "Project loading");
	
	AddElement( "Загрузить", "Load");

	

	AddElement( "Адрес пользователя (e-mail)", "User address (e-mail)");
	
	AddElement( "Введите адрес вашей электронной почты (e-mail). В дальнейшем, вы будете видеть только проекты, сохранённые с использованием этого адреса.\nАдрес можно будет сменить в любой момент, но проекты для старого адреса вы перестанете видеть. Не забудьте, какой адрес использовали.\nПример адреса: user@mail.ru",
	"Please fill in your e-mail address (e-mail). From this moment only projects saved by means of this e-mail will be shown.\nYou can always change this e-mail but projects connected to the old one won't be visible. Don't forget the e-mail used.\nE-mail example: user@mail.ru");



	// Single-message entries like this are looked up only by their full text.
	AddElement("Идёт получение списка сохранений", "Saved data list loading");


	

	AddElement( "Как положить эту плитку?", "How to apply this tile?");
	
	AddElement( "Как заменить этот бордюр?", "How to change the border?");
	
	// The single-line question here differs from the later version that has a newline after
	// "только". Both are needed, and they carry different English wording.
	AddElement( 
			"Можно положить новую плитку только полностью заменив старую. Заменить?",
			
			"New tile can be applied only with total replacement of the old tile by a new one. Replace?");
	
	// A combined two-line confirmation. Its two lines are also registered separately further down,
	// for callers that show them apart.
	AddElement("Раскладка плитки будет сброшена.\nПоменять ориентацию раскладки?",
		"This will reset the tile layout.\nChange the layout orientation?");

	AddElement("Распечатать дизайн-проект?",
		"Print your design project?");
	
	AddElement( "Вы хотите\nотменить полноэкранный режим?"
				,"Would you like to\nexit full-screen mode?");
	
	AddElement( "Вы хотите\nперейти в полноэкранный режим?"
				,"Would you like to\napply full-screen mode?");
	
	AddElement( "Раскладка плитки будет сброшена.\nПродолжить?"
				,"This will reset the tile layout.\nContinue?");

	// Answer options for the border and tile dialogs. Each button label is a separate exact key.
	AddElement( "Ряд бордюров", "Borders row");

	AddElement( "Одиночный бордюр", "Single border");

	AddElement("Весь ряд", "Whole row");
	
	AddElement( "Одну плитку", "One tile");
	

	AddElement( "Поверх плитки", "Over the tile");
	
	AddElement( "Между плиток", "Between tiles");

	// The arguments sit on separate source lines for layout only; the key is the single short
	// question.
	AddElement( 
			"Сохранить дизайн-проект?"
			,
			"Save design project?");
	AddElement( 
			"Перейти к отправке письма?"
			,
			"Begin to send a letter?");
	AddElement( 
			"Перейти к просмотру дизайн-проекта?"
			,
			"Do you want to view the design project?");
	

	
	// Notices and errors. The two error keys end with \n, so the text that follows the result
	// starts on a new line.
	AddElement(	"Открытие «Редактора коллекций»",
				"«Collection redactor» opening");
	
	AddElement( "Бордюр не подходит по размеру к этой плитке","The border does not fit this tile size");

	AddElement( "Размер этой плитки другой.","Tile has another size.");

	AddElement( "Не удаётся открыть помощь\n", "Can not open Help\n");
	AddElement( "Не удалось открыть редактор коллекций\n", "Can not open the «Collections editor»\n");
	AddElement( "Успешно применено", "Changes was successfully applied");

	AddElement("Ваш дизайн-проект опубликован", "You've sheared your design project");

	AddElement("Для перехода к нему нажмите кнопку «Посмотреть»", "Press «View» to open the project");
	
	AddElement("Посмотреть", "View");

	

	// Publishing captions. The trailing colon is part of the key.
	AddElement("Опубликовать дизайн проект в:", "Share my design project in:");
	
	
	// Two constants joined into one key with one inner newline. The English value has a space
	// before its newline, which does not affect matching.
	AddElement(
		"Дизайн-проект можно сохранить\n"+
		"только публикацией в одной из социальных сетей"
		,
		"You can save design project \n"+
		"only shared it in one of social network services");


	AddElement( "Переход к публикации", "Go to publication");
	
	
	// The key starts with \n and ends with \r\n. Both line-break characters are part of the key,
	// so a lookup must use the same pair.
	AddElement("\nВы можете посмотреть ваш дизайн-проект, перейдя по нижеследующей ссылке:\r\n"
				,"\nYou can view your design project using the link below:\r\n");
	
	AddElement("Дизайн-проект от СанВиза","Design project from PrineVel");
	
	AddElement("Сервис по созданию дизайн-проектов ванных комнат «СанВиз»"
				,"Service for creation bathroom design projects «PrineVel»");
	
	AddElement("Дизайн-проект ванной бесплатно!","Bathroom design projects for free!");

	AddElement("Мой дизайн-проект ванной комнаты в магазине "
				,"My bathroom design project in the store ");
	
	
	AddElement("Поделиться:","Share:");
	
	AddElement("Использует технологию vendor-site.example","Use vendor-site.example technology");
	
	AddElement("Перейти на сайт","Go to web-site");
	
	AddElement("Версия ","Version ");
	
	AddElement("СанВиз","PrineVel");
	
	AddElement("Перейти на сайт ","Go to site ");

	// Folder captions come in capitalised and lower-case forms, and each is its own key.
	AddElement("Дизайн-проект сохранён"
				,"Design project was saved");
	
	
	AddElement("В папку","In the folder");
	AddElement("в папку","in the folder");
	
	AddElement("печать в файл"
		,"print in file");

	AddElement("Печать в файл"
		,"Print in file");

	AddElement("На принтере"
		,"On the printer");
	
	
	AddElement("Сохранить дизайн-проект в:","Save design project to:");

	
	
	// The key ends with a newline so the current printer or path can follow on the next line after
	// lookup.
	AddElement("Выбор принтера. Текущий принтер:\n"
				, "Printer selection Current printerr:\n");
	
	AddElement("Выбор папки для сохранения. Текущий путь:\n"
				,"Destination folder for saving selection. Current path:\n");
	
	AddElement("Выбрать открытую папку", "Choose the open folder");
	
	AddElement("Не удалось открыть директорию\n"
				,"Can not open the directory\n");
	
	AddElement("Путь к открытой папке: "
				,"Folder location: ");
	
	AddElement("на рабочий стол","on desk top");
	AddElement("к предыдущей папке","to the previous folder");
	
	// Tile-parameter labels with and without colons are registered as separate keys.
	AddElement("Введите параметры плитки","Enter tile parameters");
	AddElement("Бренд:","Brand:");
	AddElement("Коллекция:","Collection:");
	
	AddElement("Плитка:", "Tile:");
	
	AddElement("Имя плитки:", "Tile description:");
	
	AddElement("Высота:","Height:");
	AddElement("Высота","Height");
	AddElement("Ширина:","Width:");
	AddElement("Ширина","Width");
	
	AddElement("Цена:","Price:");
	
	AddElement("Единицы измерения:","Units of measurement:");
	AddElement("Ед.изм.","Units");

	AddElement("Тип", "Type");
	
	
	// Title and question for the border-placement dialog. The removal and replacement pairs that
	// follow use the same layout.
	AddElement("Способ укладки бордюра"
				,"Border layout mode ");
	AddElement("Уложить бордюр только на эту стену или на все стены?"
				,"Do you want to apply the border only for this one wall or all walls?");
	
	
	AddElement("Способ удаления бордюра"
				,"Border removal mode");
	AddElement("Удалять бордюр только на этой стене или на всех стенах?"
				,"Do you want to remove the border only for this one wall or all walls?");

	
	AddElement("Способ замены бордюра"
				,"Border replacement mode");
	AddElement("Заменить бордюр только на этой стене или на всех стенах?"
				,"Do you want to replace the border only for this one wall or all walls?");


	// The form without a trailing period is a separate key from "Размер этой плитки другой." added
	// earlier.
	AddElement("Размер этой плитки другой", "This tile size is different");

	AddElement("Можно положить новую плитку только\nполностью заменив старую. Заменить?"
				,"You can put a new tile only if you completely replace the old one. Do you want to replace?");

	
	AddElement("Выберите способ укладки плитки"
				,"Select  tile layout mode");

	AddElement("Раскладка плитки будет сброшена", "The tile layout will be reset");

	AddElement("Поменять ориентацию раскладки?", "Change the layout direction?");

	AddElement("Сбросить раскладку?", "Reset the layout?");

	AddElement("Выберите способ укладки декора"
				,"Select decoration layout mode");

	
	// Size-error messages. Single-line and two-line forms of the same sentence are both
	// registered.
	AddElement("Размер панно больше, чем размер стены"
				,"The panel size is larger than the wall size ");

	AddElement("Это панно и оно не подходит по размеру", "It is a panel and it does not fit");

	AddElement("Это панно и оно\nне подходит по размеру", "It is a panel and it does not fit");

	AddElement("Панно не соответствует по размеру плитке, на которую его перетащили"
				,"The panel does not match the tile size on which it is dragged");

	
	// Two prepositions and two scopes give four separate captions, each an exact key.
	AddElement("На эту стену","For this wall");
	AddElement("На все стены","For all walls");
	AddElement("На этой стене","On this wall");
	AddElement("На всех стенах","On  all walls");
	
	AddElement("Панно не поместится","Panel will not fit");

	AddElement("Редактировать стену", "Edit wall");
	
	AddElement("Редактировать\nстену", "Edit\nwall");
	
	// The English value ends with a space, so text joined after it keeps a gap.
	AddElement("Горизонтальная\nраскладка", "Horizontal\nlayout");
	AddElement("Вертикальная\nраскладка", "Vertical\nlayout ");

	
	AddElement("Выберите способ укладки бордюра"
				,"Select  border layout mode");


	// Start-up progress messages. Two keys differ only in the final letter of the last word, and
	// each needs its own entry.
	AddElement("Идёт создание цветов затирки и стандартных плиток","Generating grout colors and standard tiles ");

	AddElement("Идёт определение путей к файлам","Definition of file paths");
	 
	AddElement("Идёт настройка цвета фона и стандартного цвета затирки","Background color and standard grout color configuration");
	
	AddElement("Идёт активация","Activation in progress");
 
	AddElement("Идёт определение состояния счёта","Definition of account state");
	
	AddElement("Идёт загрузка базы коллекций","Collections base loading");
	
	AddElement("Идёт удаление временных файлов с прошлого запуска и проверка настроек программы","Temporary files from the last run are being removed and the program settings are checked");
	
	AddElement("Идёт установка демонстрационных коллекций и настройка разрешения экран","Installation for demonstration collections is in progress and screen resolution is set up");
	
	AddElement("Идёт настройка печати и создание лог-файлов", "Print settings are in progress and log files are being created");
	
	 AddElement("Идёт создание основных директорий и перемещение статистики", "Main directories are being created and statistics are transferred");

	AddElement("Идёт загрузка базы", "Loading base");
	
	 AddElement("Идёт установка демонстрационных коллекций и настройка разрешения экрана", "Installation for demonstration collections is in progress and screen resolution is set up");
	
	
	// Another two-line loading-stage key that shares a prefix with the loading messages above.
	AddElement("Идёт загрузка базы плиток.\nПоиск файлов коллекций"
				,"Loading database files for tiles.\nSearching for collections files");

	AddElement("Идёт загрузка базы плиток", "Loading tile base ");
	 
	AddElement("файл из" , "File from");

	AddElement("Подсказки", "Help messages"); // Hint
	AddElement("выкл.", "off");
	AddElement("вкл.", "on");
	
	// Menu captions. Several Russian keys map to "Help", which is allowed because values may
	// repeat.
	AddElement("Редактор коллекций", "Collections editor");

	AddElement("Справка", "Help");
	
	
	AddElement("Выход", "Exit");
	
	AddElement("Выберите денежные единицы", "Select currency unit");
	AddElement("Денежная единица", "Currency unit");


	// Two-line forms of the consumption labels. Their English values differ from the single-line
	// entries earlier in the table.
	AddElement("Расход\nгрунтовки", "Primer coat\nconsumption");
	AddElement("Расход\nзатирки", "Grout\nconsumption");
	AddElement("Расход\nклея", "Glue\nconsumption");
	AddElement("Настройка\nдизайн-проекта", "Design project layout");
	AddElement("Блокировка спящего режиима", "Sleep mode block");
	AddElement("Настройка\nпочтового сервера","Mail server settings");
	AddElement("Настройка\nсинхронизации","Synchronization settings");
	AddElement("Сохранить\nи закрыть", "Save and close");
	AddElement("Настройки СанВиза", "PrineVel program settings");
	AddElement("Проверять обновления", "Check for updates");
	
	
	// Settings checkbox captions.
	AddElement("Разрешить печать", "Print allowed");
	AddElement("Печать только в файл", "Print-to-file only");
	AddElement("Разрешить просмотр сметы", "Cost estimates vision allowed");
	
	AddElement("Печатать страницы","Print the pages");
	
	AddElement("Пароль для меню и печати", "Menu and print with  password ");
	AddElement("Меню СанВиза под паролем", "PrineVel menu with password");
	AddElement("Печать под паролем", "Print with password");
	
	AddElement("Качество дизайн-проекта,\nпроценты", "Design project quality\nin percent");
	
	// Very short prepositions are stored as whole keys. They only match when passed on their own,
	// never as part of a longer string.
	AddElement("от", "from");
	AddElement("из", "from");
	AddElement("до", "to");
	AddElement("Отправитель письма", "Message sender ");
	AddElement("Тема письма", "Subject");
	AddElement("Текст письма", "Text");
	
	
	// Mail server field labels. The Latin "SSL" inside a key is matched like any other character.
	AddElement("Адрес по умолчанию", "Default address");
	AddElement("Адрес", "Address");
	AddElement("Порт", "Port");
	AddElement("Использовать SSL", "Use SSL");
	AddElement("Логин", "Login");
	
	
	AddElement("Адрес коллекций","Collections path");
	AddElement("Адрес apk-файлов","Apk-files path");
	
	
	AddElement("Проверять коллекции","Check up the collection");
	AddElement("Проверять apk-файлы","Check up the apk-files");

	// Save-list captions. The two-line sort keys map to single-line English values.
	AddElement("Укажите имя сохранения", "Specify name");
	AddElement("Выберите сохранение", "Click to save");
	
	AddElement("Сортировать\nпо имени", "Sort by name");
	AddElement("Сортировать\nпо дате", "Sort by date");
	
	AddElement("Поиск", "Search");
	AddElement("Текущая коллекция", "Current collection");
	AddElement("Выберите коллекцию из списка", "Select a collection from the list");
	
	AddElement("Добавить коллекцию", "Add a collection");
	AddElement("Добавить\nколлекцию", "Add a\ncollection");
	AddElement("Выберите фабрику, в которую хотите\nдобавить коллекцию", "Select a factory where you want to add a collection");
	
	AddElement("Добавить фабрику", "Add a factory");
	
	AddElement("Выбрать", "Select");
	
	// Three-line version of the layout prompt registered earlier on one line. Each line layout is
	// a separate key.
	AddElement("Выберите планировку, наиболее похожую на вашу,\nлибо нажмите кнопку «Нарисовать» для создания\nболее сложных решений", "Select a layout that is most similar to yours,\nor click «Draw» to create more complex solutions");
	
	AddElement("Нарисовать свою\nпланировку", "Draw your layout");

	AddElement("Нажмите на стену, в которую хотите установить окно", "Click on the wall where you want to install the window");
	
	AddElement("Нажмите на стену, в которую хотите установить дверь", "Click on the wall where you want to install the door");
	
	AddElement("Нарисуйте свою планировку", "Draw your layout");
	
	
	AddElement("Высота\nпотолка", "Ceiling\nheight");
	// Two-line Russian keys here map to single-line English values. The returned text carries
	// whatever line breaks the value has.
	AddElement("Высота\nдвери", "Door height");
	AddElement("Ширина\nдвери", "Door width");
	
	
	AddElement("Я не нашёл нужный тип планировки\nи хочу НАРИСОВАТЬ её", "I have not found the desired layout and want to DRAW it myself");

	
	AddElement("Полотенце-\nсушитель", "Towel rail");
	AddElement("Стиральная\nмашина", "Washing\nmachine");
	AddElement("Душевая кабина", "Shower\ncabin");
	
	
	AddElement("Задать размер","Sizes specification");
	
	AddElement( "Введите габаритные размеры","Enter overall dimensions");
	

	// Single words in a grammatical case that does not stand alone. These fragments are looked up
	// separately from the sentences they appear in.
	AddElement("двери","doors");
	AddElement("окна","window");
	AddElement("сантехники", "furniture");
	AddElement("выступа", "offset");
	
	
	// A form without a trailing period. The versions with a period, one of them with a newline,
	// are added further down as separate keys.
	AddElement("На уже установленные предметы изменения не распостраняются","No changes will be made for already installed items");
	
	
	AddElement("Отправка проекта на вашу почту", "Send the project to your e-mail");
	AddElement("Сохранить\nна планшете", "Save on your\ntouch pad");
	
	
	AddElement("Письмо успешно отправлено", "Letter has been sent successfully");
	AddElement("Письмо не было отправлено", "Letter hasn’t been sent");

	
	AddElement("Удалить бордюр","Remove border ");
	
	AddElement("Удалить плитку","Remove tiles");

	AddElement("Замостить всю стену этой плиткой", "Cover the whole wall with tiles");

	AddElement("Сбросить раскладку на стандартную", "Back to standard layout");

	AddElement("Сбросить раскладку полностью","Reset the layout completely");

	AddElement("Изменить ориентацию раскладки","Change the layout direction");

	AddElement("Настройка швов", "Apply the joints");

	// The English values use no line break although the keys do.
	AddElement("Смещение\nплиток", "Move  tiles");
	
	AddElement("Поворот\nплиток", "Rotate tiles");


	
	AddElement( "Безлимитная версия", "Unlimited version");

	AddElement( "Pro-версия", "Pro version");

	AddElement( "плиток", "tiles");


	// Collection-editor captions, including abbreviated forms such as "Дубл." that are stored as
	// their own keys.
	AddElement( "Добавить плитку", "Add a tile");
	AddElement( "Производитель", "Manufacturer");
	AddElement( "Тип плитки", "Type of tile");
	AddElement( "Единицы измерения", "Units of measurement");
	AddElement( "Дублировать", "Duplicate");
	AddElement( "Дубл.", "Dupl.");
	AddElement( "Применить цену ко всем\nплиткам такого типа", "Apply rates to all such tiles");
	AddElement( "Применить ко всем\nплиткам такого типа", "Apply to all such tiles");
	AddElement( "Применить размер ко всем\nплиткам такого типа", "Apply size to all such tiles");
	AddElement( "*добавить произв-ля", "*add manufacturer");
	AddElement( "*добавить колл-ию", "*add collection");
	
	AddElement( "Имя бренда", "Brand name");
	AddElement( "Задайте имя создаваемому бренду", "Specify name for created brand");
	AddElement( "Имя коллекции", "Collection name");
	AddElement( "Задайте имя создаваемой коллекции", "Specify collection name");
	

	// Rename and delete prompts, one key per prompt.
	AddElement( "Введите новое имя бренда", "Enter a new name for this brand");
	AddElement( "Введите новое имя коллекции", "Enter a new name for this collection");

	AddElement( "Удалить бренд?", "Delete the brand?");
	AddElement( "Подтвердите удаление", "Confirm delete");
	
	AddElement( "Удалить коллекцию?", "Delete collection?");
	
	AddElement( "Удалить плитку?", "Delete tile?");
	
	AddElement( "Изменить размер\nи цену плитки", "Change size and price of tile");

	
	AddElement("Новая коллекция",          "New Collection");
	AddElement("Новый бренд",          "New Brand");

	AddElement("Переименовать",          "Rename");
	
	AddElement("Переместить",          "Move");
	

	
	
	AddElement("Управление счётом","Account management");
	
	// Account-state texts. Each ends with a word so that a value can be placed after the looked-up
	// text.
	AddElement("У вас безлимитная версия. Ваш ID","You have an unlimited version. Your ID");
	
	AddElement("У вас Pro-версия. Ваш ID",   "You have an Pro version. Your ID");
	

	AddElement("Вам доступно для добавления","You can add");
	
	AddElement("плиток. Вы можете увеличить это количество, задав ниже число покупаемых плиток и нажав кнопку \"Купить плитки\".\n\nСчёт привязан к устройству и на любом другом планшете будет нулевым. Все коллекции так же привязаны к устройству и их нельзя перенести на другое устройство. При удалении СанВиза с устройства автоматически удаляются и все созданные им данные, в том числе сохранённые коллекции и плитки — вернуть их будет невозможно.\n\nУдаление плиток не влияет на состояние счёта, засчитывается только добавление плиток. Счёт изменяется после нажатия кнопки \"Сохранить и закрыть\" в \"Редакторе коллекций\". Вы можете купить безлимитную версию СанВиза без каких-либо ограничений на добавление плиток — для этого напишите нам на sales@vendor-site.example, либо позвоните по телефону +7-000-000-00-00.\nВаш ID",
	"tiles. You can increase this number, by indicating below the number of tiles you want to purchase and clicking on \"Buy\".\nPlease note that this account is connected with device you use and it will show zero value with any other touch pad. All collections are also related to the device and cannot be transferred.\nPlease also be aware, PrineVel removal from your device will automatically delete any data created, including saved collections and tiles - it will be impossible to get them back. Removing the tiles will not affect the account state, only tiles addition will be considered. The account is subject to changes only when you click  \"Save and Close\" in the window \"Collections Editor\". You can buy an unlimited PrineVel version  without any restrictions as regards tiles addition – in order to do that, please email us at sales@vendor-site.example, or call +7-000-000-00-00.\nYour ID");
	
	AddElement("Доступно плиток для добавления","Tiles available for adding");
	
	AddElement("плиток (всего было куплено","tiles (Total purchased");
	AddElement("Введите ваш e-mail", "Enter your e-mail");
	AddElement("отключено", "Switched off");

	AddElement("Состояние счёта", "State of tiles account");
	
	AddElement("плиток.\nВы можете увеличить это количество, перейдя в управление счётом.",
	"tiles. You can increase this number, by going in the account management window.");
	
	// Sentence fragments that begin or end with the word for "tiles". A number goes between them,
	// so each fragment is a separate key and the English values are split at different words.
	AddElement("Вы хотите добавить",
	"You want to add");
	AddElement("плиток. Вам доступно для добавления лишь",
	"tiles. You have only");
	AddElement("плиток.\nВы можете продолжить операцию — тогда будут сохранены только первые",
	"tiles for adding. You can continue this operation - then only");
	AddElement("плиток.\nТакже можете увеличить количество добавляемых плиток,\nперейдя в управление вашим счётом.",
	"previously added tiles will be saved. You can also increase the amount of added tiles by going in the account management window");
	
	
	// A second set of fragments for the case where enough tiles remain. The keys differ from the
	// set above only after the shared opening word.
	AddElement("плиток. Вам доступно для добавления",
	"tiles. You can add");
	AddElement("плиток.\nВ результате завершения операции останется доступно для добавления",
	"tiles.\nWhen you end the operation, there will be");
	AddElement("плиток. Продолжить операцию?",
	"tiles available to add.\nDo you want to continue?");
	
	// Warnings around the e-mail requirement and purchase failures.
	AddElement("Отсутствует e-mail",
	"There is no e-mail");
	AddElement("Введите ваш e-mail в окне управления счётом. Это необходимо для последующей технической поддержки, если таковая потребуется.",
	"Enter your e-mail in the account management window. It is necessary for the following technical support, if it will be requested.");
	AddElement("Не удалось получить состояние счёта. Покупка невозможна.",
	"Failed to get the state of account. Purchase impossible.");
	
	
	AddElement("Управление\nсчётом",
	"Account management");
	
	
	// Purchase captions. "Купить" and "Купить плитки" are separate keys, because no prefix
	// matching happens.
	AddElement("Купить плитки",
	"Purchase tiles");
	AddElement("Купить",
	"Purchase");
	AddElement("плиток за",
	"tiles for");
	AddElement("за",
	"for");
	AddElement("рублей",
	"rubles");
	AddElement("Доступно добавление",
	"Available addition of");
	
	// Texture-source options. Some English values contain newlines that their keys lack.
	AddElement("Скачать с сайта автоматически",
	"Download from website\nautomatically");
	
	AddElement("Сфотографировать",
	"Make a photo");
	
	AddElement("Загрузить файл текстуры",
	"Upload texture file");
	
	AddElement("Загрузить\nиз общей базы СанВиза",
	"Upload from\nthe general PrineVel base");
	
	AddElement("Выберите браузер",
	"Select a browser");
	
	AddElement("Какой браузер вы хотите использовать",
	"What browser do you want to use?");
	
	AddElement("Внешний",
	"External");
	
	AddElement("Встроенный",
	"Incorporated");
	
	AddElement("Укажите адрес сайта для скачивания текстур плитки",
	"Specify the website to download textures for tiles");
	
	AddElement("Скопировать ссылку из браузера",
	"Copy link from your browser");
	
	AddElement("откроется браузер",
	"a browser will open");
	
	AddElement("Обработать",
	"Processing images");
	
	// Two instruction texts that share a first line. They are separate keys because their second
	// lines differ.
	AddElement("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите новое изображение для плитки.",
	"Below some images are shown, downloaded from the address you entered.\nSelect a new image for the tile.");
	
	AddElement("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите необходимые. На основе выбранных изображений будут созданы текстуры плитки.",
	"Below some images are shown, downloaded from the address you entered.\nSelect the necessary ones. From the selected images the texture for tiles will be created.");
	
	AddElement("Наведите объектив камеры на плитку\nи сделайте снимок",
	"Direct the camera lens on the tile, and make a photo");
	
	AddElement("Сделать снимок",
	"Make a photo");
	
	AddElement("Обрежьте фото, таким образом, чтобы не осталось\nчастей фона по краям",
	"Cut the photo off, so that there is no background\nleft at the edges");
	AddElement("Обрезать",
	"Cut off");

	// One-line and three-line forms of the folder prompt map to the same English value.
	AddElement("Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки",
	"Select a folder from which you would like to upload an image to create a texture for tiles");

	AddElement(	"Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки",
	"Select a folder from which you would like to upload an image to create a texture for tiles");

	AddElement(	"Выберите папку с сохранениями",
	"Select the folder with saved files");

	AddElement(	"Выберите папку с распечатками",
	"Select the folder with printouts");
	
	// Installation and list captions, with single-line and two-line forms of the refresh command
	// as separate keys.
	AddElement("Коллекции для установки",
	"Collections to install");
	
	AddElement("Интернет",
	"Internet");
	
	AddElement("Локальная\nпапка",
	"Local");
	
	AddElement("Обновить список",
	"Refresh the list");
	AddElement("Обновить\nсписок",
	"Refresh\nthe list");
	AddElement("Установить",
	"Install");
	
	AddElement("Удалить все",
	"Remove all");
	AddElement("Установить все",
	"Install all");
	
	// Activation state messages.
	AddElement("Ваша копия не активирована",
	"Your copy is not activated");
	
	AddElement(	"Неизвестная ошибка, состояние None",
	"Unknown error, condition None");
	
	// Each message is built from constants joined with +. The Russian key keeps a newline where
	// the English value has a space, which does not affect matching.
	AddElement(
	"Работа с коллекциями, смета и отправка дизайн-проекта недоступны.\n"+
	"Отправьте ваш идентификатор устройства разработчикам СанВиза"
	,
	"Work with collections, sending estimates and design project options are not available. "+
	"Send your device ID to PrineVel program developers");
	
	AddElement(
	"Работа с коллекциями, смета и отправка дизайн-проекта недоступны.\n"+
	"При активации произошла ошибка связи. Сообщите\n"+
	"и отправьте ваш идентификатор устройства разработчикам СанВиза"
	,
	"Work with collections, sending estimates and design project options are not available. "+
	"A communication error occurred in course of activation. Please inform and send your device ID to PrineVel program developers");

	
	AddElement("Ваша копия активирована",
	"Your copy is activated");
	
	
	AddElement("Добро пожаловать",
	"Welcome");
	
	
	AddElement("Демонстрационная версия","Demo version");
	
	// A four-line demo notice. A shorter version that ends after the second point is registered
	// further down as a different key.
	AddElement(	"Это демонстрационная версия. Она имеет следующие ограничения:\n"+
				"1. Изменения в коллекциях не будут сохраняться;\n"+
				"2. Вместо реального дизайн-проекта будет сохраняться заранее созданный;\n"+
				"Так же в этой версии контекстные меню вызываются зажатием левой кнопки мыши, а промотка списков — зажатием левой кнопки мыши и перетаскиванием (как пальцем на планшете)",
				"This is a demo version. It foresees following limitations:\n"+
				"1. Changes to the collections will not be saved;\n"+
				"2. The real design project will always be replaced by an early made one;\n"+
				"Also in this version the quick menu appears by clicking on the left mouse button , and for scrolling lists -  you have to hold the left mouse button and dragging it (like a finger on a touch pad)");
	
	// Password captions. The short phrase meaning nothing entered is a separate key from the field
	// label.
	AddElement("Введите пароль приложения", "Enter the application password");
	
	AddElement("Пароль", "Password");
	AddElement("Применить пароль", "Apply password");
	AddElement("не введён", "No password entered");

	AddElement("Сохранить проект?", "Save the project?");
	
	AddElement("Виртуальная клавиатура", "Virtual Keyboard");

	AddElement("загружается", "is loading");
	
	// Lower-case status fragments, stored as their own keys.
	AddElement("получение списка плиток", "Getting list of tiles");
	AddElement("получение изображений", "Getting images");
	
	AddElement("Изменить цвет", "Change color");
	AddElement("Выберите цвет для предмета", "Select item color");
	
	AddElement("Прочее", "Other");

	
	// Stored separately from "фабрика" above, because the case ending differs.
	AddElement("фабрики", "producer");
	AddElement("Не выбрано", "Not selected");
	AddElement("Коллекция", "Collection");
	
	
	
	// Only the language branch chosen here decides which placeholder texts guiManager receives.
	// With a value other than Ru or En, neither branch runs and the previous strings stay.
	if (language == Language.Ru)
	{
		// This is the first dereference of links. If links or links.guiManager is null, the
		// exception is not caught here, the method ends, and every entry registered after this
		// block is missing from the table.
		links.guiManager.customerName_default      = "Фамилия, имя, отчество";
		// The e-mail placeholder is empty in both languages, while the other customer fields get
		// descriptive hints.
		links.guiManager.customerMail_default    = "";
		links.guiManager.customerPhone_default     = "Номер телефона";
		links.guiManager.customerAdress_default    = "Страна, город, улица, дом, квартира";
		links.guiManager.customerComment_default   = "Любые пожелания, уточнения, вопросы";
		
		// The bug-report texts are written straight into their live fields. They have no separate
		// default field, so the copy step below does not touch them.
		links.guiManager.bugreporterName      = "Фамилия, имя, отчество";
		links.guiManager.bugreporterMail    = "example@mail.com";
		links.guiManager.bugreporterPhone     = "Номер телефона";
		links.guiManager.bugreporterComment   = "При каких обстоятельствах возникла ошибка и как выглядела. Возможно, ссылка на скриншот, если вы таковой сделали.";
	}
	else
	if (language == Language.En)
	{
		// English counterparts of the same fields. It mirrors the Russian branch field for field,
		// so switching languages replaces each placeholder.
		links.guiManager.customerName_default      = "Last name, name, patronymic";
		links.guiManager.customerMail_default    = "";
		links.guiManager.customerPhone_default     = "Phone number";
		links.guiManager.customerAdress_default    = "Country, city, street, building, room";
		links.guiManager.customerComment_default   = "Any additions, questions and requests";
		links.guiManager.bugreporterName      = "Last name, name, patronymic";
		links.guiManager.bugreporterMail      = "example@mail.com";
		links.guiManager.bugreporterPhone     = "Phone number";
		links.guiManager.bugreporterComment   = "Describe the how the error appeared and how it looked like. "+
			"You can past here the link on screen shot if you've made one.";
	}

	
		// Runs after either branch on every rebuild, so each language switch resets the five
		// customer fields to the new placeholders. Any text already in those fields is
		// overwritten.
		links.guiManager.customerName 		= links.guiManager.customerName_default;
		links.guiManager.customerMail 		= links.guiManager.customerMail_default;
		links.guiManager.customerPhone 		= links.guiManager.customerPhone_default;
		links.guiManager.customerAdress 	= links.guiManager.customerAdress_default;
		links.guiManager.customerComment 	= links.guiManager.customerComment_default;	
	
		
	// The table entries resume here. Their position after the guiManager block does not change
	// what is stored, as long as that block did not throw.
	AddElement( "Сантехнический\nкороб", "Core\nbox");
	AddElement( "Сантех. короб", "Core box");
	
	// Checkbox captions for the bath and the box. Each preposition variant is its own key.
	AddElement("Разрешить плитки на ванне", "Allow tiles on bath");
	
	AddElement("Разрешить плитки за ванной", "Allow tiles for bath");
	AddElement("Разрешить плитки под ванной", "Allow tiles under bath");
	
	
	AddElement("Разрешить плитки на коробе", "Allow tiles on box");

	AddElement("Разрешить плитки за коробом", "Allow tiles for box");
	AddElement("Разрешить плитки под коробом", "Allow tiles under box");

	
	

	// Two wordings for height relative to the ceiling, kept as separate keys.
	AddElement("До потолка", "To ceiling");
	AddElement("Под потолок", "Under the ceiling");

	
	// Activation captions. The shorter and the possessive forms are stored separately.
	AddElement("Pro-версия не активирована", "Pro version is not activated");
	AddElement("Ваша Pro-версия не активирована", "Your Pro version is not activated");
	AddElement("Активация Pro-версии", "Activation of Pro version");
	AddElement("Вы можете прочитать инструкцию по её активации в управлении счётом", "You can read the instructions in the account management");
	AddElement("Для активации Pro-версии напишите нам на адрес support@vendor-site.example письмо содержащее: ID устройства (он указан ниже), имя для аккаунта Google Play и примерное время покупки. Лучше всего высылать ID в виде снимка экрана. Видеоинструкция по написанию письма доступна по ссылке ниже. Активация будет произведена в течение 48 часов и добавление плиток будет разблокировано.\nВаш ID", "To activate the Pro-version write to us at support@vendor-site.example letter, which contains: ID device (found below), the name for Google Play account and approximate time of purchase. It is best to send the ID as a screenshot. Tutorial on writing letters is available at the link below. Activation will be made \u200B\u200Bwithin 48 hours and the addition of tiles will be unlocked.\nYour ID");
	AddElement("Настройка редактора", "Editor‘s settings");
	AddElement("Введите название коллекции", "Enter the collection name ");
	AddElement("Введите название кол-ии", "Enter the collection name");
	AddElement("Разные настройки", "Different settings");
	
	// Screenshot captions, including a two-line button form.
	AddElement("Режим скриншотов", "Screenshot mode");
	AddElement("Скриншот сохранён", "Screenshot is saved");
	AddElement("Скриншот не был сохранён", "Screenshot wasn’t saved");
	AddElement("Сделать\nскриншот", "Make\na screenshot");
	
	AddElement("Статистика СанВиза", "PrineVel Statistics");
	
	AddElement("Открыть", "Open");
	AddElement("Подробности на vendor-site.example", "See details on vendor-site.example");

	// Quality label that includes its numeric range inside the key, so a lookup must repeat the
	// same numbers.
	AddElement("Качество дизайн-проекта,\nпроценты, от 30 до 10", "Design project quality,\nin percentage terms, from 30 to 10");

	// Dimension prompts ending with a period. The one for the offset has no period, so its key
	// differs from the pattern of the others.
	AddElement("Введите габаритные размеры сантехники.", "Enter the furniture dimensions.");
	AddElement("Введите габаритные размеры окна.", "Enter the window dimensions.");
	AddElement("Введите габаритные размеры двери.", "Enter the door dimensions.");
	AddElement("Введите габаритные размеры выступа", "Enter the offset dimensions");
	AddElement("На уже установленные предметы\nизменения не распостраняются.", "The changes will not apply to\nthe already installed items.");
	AddElement("На уже установленные предметы изменения не распостраняются.", "The changes will not apply to the already installed items.");


	// Questions for placing and removing a border, each stored as its own key.
	AddElement("Как положить этот бордюр?", "How this border has to be placed?");
	AddElement("Как удалить этот бордюр?", "How this border has to be removed?");
	
	// Shorter demo notice, a separate key from the longer one registered earlier.
	AddElement(	"Это демонстрационная версия. Она имеет следующие ограничения:\n"+
	"1. Изменения в коллекциях не будут сохраняться;\n"+
	"2. Вместо реального дизайн-проекта будет сохраняться заранее созданный.",
	"This is a demo version. It has the following limitations.\n"+
	"1.You will not be able to save changes in the collections; \n"+
	"2.The real design project will always be replaced by an early made one.");
	
	// Access and selection captions.
	AddElement( "Ресурс недоступен", "Unable to access resource");
	AddElement( "Выбрать компьютер", "Select computer");
	AddElement( "Выбрать диск", "Select  disk");
	
	AddElement( "Коллекции в общей папке обновлены", "Collections in general folder were updated");
	AddElement( "Вы можете выйти и получить их\nчерез «Синхронизатор коллекций»", "You can exit and get them\nthrough «Collections Synchronizer»");
	
	
	AddElement( "Не нашли нужную коллекцию? Скачайте приложение на Google Play и работайте с любой коллекцией", "Can’t find the needed collection? Download our app with Google Play and work with any collection you want");
	
	// The times are literal characters in the key, not values filled in at run time.
	AddElement( "с 8:00 до 22:00 без выходных", "from 8:00 to 22:00 seven days a week");

	
	// Unit abbreviations stored as whole keys. A number joined to them before lookup would miss.
	AddElement( "л", "l");
	AddElement( "кг", "kg");
	
	
	// Progress messages for saving and loading projects and collections. The keys with a colon
	// name a stage and are separate from one another.
	AddElement( "Идёт поиск картинок на странице", "Searching images on the page");
	AddElement( "Идёт загрузка картинок со страницы", "Loading images from the page");
	AddElement( "Альтернативная печать", "Alternative printing");
	AddElement( "Идёт сохранение проекта", "Project saving in progress");
	AddElement( "Идёт загрузка проекта", "Project loading in progress");
	AddElement( "Идёт установка коллекций", "Installation of collections is in progress");
	AddElement( "Идёт установка коллекции", "Installation of a collection is in progress");
	AddElement( "Идёт удаление коллекций бренда", "Brand collections are being  removed");
	AddElement( "Идёт удаление коллекции", "Collection is being removed");
	AddElement( "Идёт сохранение базы: удаление коллекций", "Database checking in: collections removal");
	AddElement( "Идёт сохранение базы: переименование брендов", "Database checking in: renaming brands");
	AddElement( "Идёт сохранение базы: переименование коллекций", "Database checking in: renaming collections");
	AddElement( "Идёт сохранение базы: сохранение коллекций", "Database checking in: collections saving");
	AddElement( "Идёт сохранение базы: окончание загрузки изображений коллекции", "Database checking in: collection loading in progress");
	AddElement( "Идёт сохранение базы: обработка коллекций", "Database checking in");
	AddElement( "Завершение загрузки коллекции", "Collection loading in progress");


	// Interface and row-shift captions. "Сместить" maps to "Apply" as stored.
	AddElement( "Скрыть интерфейс", "Hide interface");
	AddElement( "Разрешить скриншоты", "Allow screenshot buttons");
	AddElement( "Сместить ряд", "Shift the row");
	AddElement( "Смещение ряда", "Row shifting");
	AddElement( "Сместить", "Apply");
	AddElement( "Укажите величину смещения", "Indicate shifting value");

	// The minus words are plain text in the key; nothing here parses numbers.
	AddElement( "Положительные числа - смещение вправо, отрицательные - влево", "Positive numbers - right shift, negative - lefft shift");
	
	AddElement( "Если проект не напечатался - ВЫКЛЮЧИТЕ И ВКЛЮЧИТЕ ПРИНТЕР или обратитесь к персоналу", "If you have not your project printed than please TURN OFF and than TURN ON THE PRINTER or address to attendants");
	

	// Settings captions. The two-line key for the additional message differs from the single-line
	// one above it.
	AddElement( "Дополнительное сообщение при печати", "Additional message while printing");
	AddElement( "Разрешить дополнительное сообщение\nпри печати", "Allow additional message\nwhile printing");
	AddElement( "Разрешить сброс СанВиза при бездействии", "Allow PrineVel to reset when program idle");
	AddElement( "Собирать статистику", "Gather statistics");
	AddElement( "Полноэкранный режим", "Fullscreen mode");
	
	AddElement( "Печать проекта завершена", "Project was succesfully ptinted");


	// Measurement-system names. Two-line full forms, abbreviated forms, and later single-line full
	// forms are all separate keys.
	AddElement( "Система измерений", "System of measurement");
	AddElement( "Метрическая", "Metric");
	AddElement( "Английская\n(простые дроби)", "Imperial\n(fractions)");
	AddElement( "Английская\n(десятичные дроби)", "Imperial\n(decimal)");
	
	AddElement( "Метр.", "Metric");
	AddElement( "Англ. (пр. дроби)", "Imp. (fractions)");
	AddElement( "Англ. (дес. дроби)", "Imp. (decimal)");
	
	

	// Miscellaneous captions. The short preposition "в" is a key on its own.
	AddElement( "Список изменений", "List of changes");

	
	AddElement( "отсутствует", "none");
	
	AddElement( "в", "in");

	AddElement( "Сохранить и распечатать", "Save and print");
	AddElement( "Отправить заказ", "Send an order");

	AddElement( "Доустановить", "Install");

	AddElement( "Упорядочить плитки\nпо алфавиту", "Sort by\nname");
	AddElement( "Упорядочить плитки\nпо типу", "Sort by\ntype");

	// Order rejection texts. The key ending in "составляет" is meant to be followed by an amount
	// appended after lookup.
	AddElement( "Ваш заказ не принят", "Your order was not accepted");
	AddElement( "Причина", "Reason");
	AddElement( "Минимальная сумма заказа", "Order minimum cost");
	AddElement( "Минимальная сумма заказа составляет", "Order minimum cost is");

	// Sticker sorting captions.
	AddElement( "Отбор стикеров", "Stickers sorting");
	AddElement( "Отобрать", "Sort");
	AddElement( "Идёт отбор стикеров", "Stickers sorting are in process");

	
	AddElement( "Локальные коллекции по умолчанию", "Local collection as default");
	
	

	// Settings section titles. Single-line forms here are separate from the two-line forms
	// registered earlier.
	AddElement("Настройка дизайн-проекта","Design project settings");

	AddElement("Настройки почты","Mail server settings");
	
	AddElement("Настройка синхронизации","Synchronization settings");


	// A single caption for hiding a wall.
	AddElement("Скрыть стену","Hide wall");


	// Activation prompts. The first key repeats the second with an added two-line title, so both
	// need entries.
	AddElement( "Активация СанВиза\nВведите логин и пароль, используемые вами для входа в личный кабинет vendor-site.example\nЕсли у вас их нет, то обратитесь к техподдержке по адресу support@vendor-site.example"
	, "PrineVel activation\nEnter the username and password you use to enter the profile on vendor-site.example\nIf you don't have any, then contact the technical support at support@vendor-site.example");

	AddElement( "Введите логин и пароль, используемые вами для входа в личный кабинет vendor-site.example\nЕсли у вас их нет, то обратитесь к техподдержке по адресу support@vendor-site.example"
	, "Enter the username and password you use to enter the profile on vendor-site.example\nIf you don't have any, then contact the technical support at support@vendor-site.example");

	AddElement( "Инструкция по активации"
	, "Activation Instructions");

	
	// Licence information captions come as a titled two-line form and as a plain form.
	AddElement( "Активация СанВиза\nИнформация о количестве лицензий"
	, "PrineVel activation\nLicenses information");

	AddElement( "Информация о количестве лицензий"
	, "Licenses information");

	
	// Licence counters for the two device kinds. Each label is a separate key, with the kind in
	// parentheses as part of the key.
	AddElement( "Всего лицензий (терминал)"
	, "Total licenses quantity (terminal)");

	AddElement( "Всего лицензий (PC)"
	, "Total licenses quantity (PC)");
	
	
	AddElement( "Активировано лицензий (терминал)"
	, "Used licenses quantity (terminal)");
	
	AddElement( "Активировано лицензий (PC)"
	, "Used licenses quantity (PC)");

	
	AddElement( "Отменено активаций (терминал)"
	, "Cancel licenses (terminal)");
	
	AddElement( "Отменено активаций (PC)"
	, "Canceled licenses quantity  (PC)");

	
	AddElement( "Осталось лицензий (терминал)"
	, "Remain licenses quantiy (terminal)");
	
	AddElement( "Осталось лицензий (PC)"
	, "Remain licenses quantity (PC)");

	
	
	// Activation buttons and title.
	AddElement( "Активировать"
	, "Activate");
	
	AddElement( "Активация СанВиза"
	, "PrineVel Activation");



	// Activation result messages, each a full multi-line key.
	AddElement( "Программа активирована"
	, "The program was successfully activated");
	
	
	
	AddElement( "СанВиз не активирован.\nАктивируйте СанВиз или\nобратитесь к техподдержке СанВиза через support@vendor-site.example"
			,
				"PrineVel was not activated\nPlease activate PrineVel or\ncontact technical support at support@vendor-site.example");
		
	AddElement( "Не удалось активировать СанВиз: пользователь с такими данными не найден.\nИзмените данные или\nобратитесь к техподдержке СанВиза через support@vendor-site.example"
			,
				"Failed to activate PrineVel: the user with such data can not be found.\nChange the data or\ncontact technical support at support@vendor-site.example");
	
	AddElement( "СанВиз не активирован: ошибка чтения списка.\nОбратитесь к техподдержке СанВиза через support@vendor-site.example"
			,
				"PrineVel was not activated: Reading list error.\nPlease contact technical support at support@vendor-site.example");
	
	AddElement( "СанВиз не активирован: сервер недоступен.\nПовторите попытку или\nобратитесь к техподдержке СанВиза через support@vendor-site.example"
			,
				"PrineVel was not activated: the server is unavailable.\nPlease try again or\ncontact technical support at support@vendor-site.example");
	
	AddElement( "СанВиз не активирован: у пользователя нет свободных лицензий.\nОбратитесь к техподдержке СанВиза через support@vendor-site.example"
			,
				"PrineVel was not activated: you do not have free licenses.\nPlease contact technical support at support@vendor-site.example");
	
	
	// Retry options shown after an activation failure.
	AddElement( "Изменить данные"
			, "Change data");
	
	AddElement( "Повторить"
			, "Try again");
	
	
	// Room-type captions with two-line and one-line forms.
	AddElement(	"Кухонный\nфартук",
	"Kitchen\nsplashback");
	
	AddElement(	"Кухонный фартук",
	"Kitchen splashback");
	
	
	AddElement(
	"Ванная",
	"Bathroom");
	
	
	// Two-line workflow button captions, each with its own English line break.
	AddElement(	"Расставить\nсантехнику",
	"Place\nsanitary ware");
	
	
	AddElement(
	"Сохранить\nдизайн-проект",
	"Save\ndesign project");
	
	
	AddElement(
	"Выбрать\nпланировку",
	"Choose\nlayout");
	
	
	AddElement(
	"Распечатать",
	"Print");
	
	AddElement( 
	"Сохранить\nна диск",
	"Save\non disk");
	
	AddElement( 
	"Отправить\nна e-mail",
	"Send\non e-mail");
	
	AddElement( 
	"Изменить\nразмеры комнаты",
	"Change\nlayout size");
	
	AddElement(
	"Далее",
	"Next");
	
	
	// Area editing captions.
	AddElement(
	"Добавить участок",
	"Add area");
	AddElement(
	"Вырезать участок",
	"Cut area");
	AddElement(	"Удалить все участки",
	"Delete all areas");
	AddElement(	"Выберите стену для участка",
	"Select the wall for the area");

	
	
	AddElement(
	"Сделать\nфартук",
	"Make\nsplashback");
	

	// Scope options for shift and apply. The two-line and four-line shift keys are separate
	// entries with English values that follow the same line breaks.
	AddElement(
	"Применить ко всем стенам",
	"Apply to all walls");
	AddElement(
	"Применить к выбранной стене",
	"Apply to seletected wall");
	
	AddElement(
	"Смещение\nпо вертикали\nна всех\nстенах",
	"Vertical\nshift\non all\nwalls");
	AddElement(
	"Смещение\nпо вертикали\nна выбранной\nстене",
	"Vertical\nshift\non selected\nwall");	
	
	AddElement(
	"Смещение по вертикали\nна всех стенах",
	"Vertical shift\non all walls");
	AddElement(
	"Смещение по вертикали\nна выбранной стене",
	"Vertical shift\non selected wall");
	
	
	AddElement(	"Редактирование стены",
	"Edit wall");
	
	
	// Scrap usage captions. Three-line, single-line and noun forms all map to the same English
	// value.
	AddElement(	"Настроить\nиспользование\nобрезков",
	"Set\nscraps\napplying");
	AddElement(	"Настроить использование обрезков",
	"Set scraps applying");
	AddElement(	"Настройка использования обрезков",
	"Set scraps applying");
	
	// Apply-to options, with a two-line and a one-line form for wall and floor tiles.
	AddElement(	"Использовать для настенных\nи напольных плиток",
	"Apply to wall\nand floor tiles");
	AddElement(	"Использовать для настенных и напольных плиток",
	"Apply to wall and floor tiles");
	AddElement(	"Использовать для декоров",
	"Apply to decors");
	AddElement(	"Использовать для бордюров",
	"Apply to borders");

	
	// Reset countdown texts. The seconds abbreviation is a separate key so a number can be placed
	// between it and the sentence.
	AddElement( "Планировка и раскладка будут сброшены через",
	"The layout and tiling will be reseted in");
	
	AddElement( "сек.",
	"sec");

	AddElement( "Коснитесь экрана, чтобы отменить сброс",
	"Tap the screen to cancel the reset");

	
	
	// Clipboard and search placeholder captions.
	AddElement( 	"Копиров.",
	"Copy");
	AddElement(		"Вставить",
	"Paste");
	
	AddElement( 	"часть имени коллекции",
	"name of the collection");
	AddElement( 	"имя сохранения",
	"save name");

	AddElement( 	"имя",
	"name");


	// Lock captions.
	AddElement( "Заблокировать",
	"Lock");
	AddElement( "Разблокировать",
	"Unlock");
	
	AddElement( "Разрешить отправку на email", "Allow to send project on e-mail");

	 
	// Settings captions for graphics options and passwords.
	AddElement( "Графика. Постэффекты", "Graphics. Aftereffect");
	AddElement( "Включить версию Nextlevel Bussines", "Enable Nextlevel Bussines version");
	AddElement( "Редактор коллекций. Пароль", "Password for collections editor");
	AddElement( "Графика. Тени", "Graphics. Shadows");
	AddElement( "Графика. Сглаживание", "Graphics. Antialiasing");
	AddElement( "Графика. Пиксельное освещение", "Graphics. Pixalized lighting");
	AddElement( "Запрашивать пароль для открытия меню", "Request a password to open the menu");
	AddElement( "Запрашивать пароль для печати", "Request a password to print");
	AddElement( "пароль", "password");
	AddElement( "количество", "quantity");
	

	// Drawing-mode prompts for the room and the splashback.
	AddElement(	"Нарисовать\nфартук",
		"Draw\nsplashback");
	AddElement(	"Настройте высоту стен. Добавьте выступы",
		"Adjust walls height. Add offsets");
	AddElement(	"Нарисуйте свою планировку. Расставьте точки с углами комнаты",
		"Draw your room. Arrange the point of room's corners");
	AddElement("Нарисуйте свой фартук. Расставьте точки с углами комнаты. Это вид сверху",
		"Draw your splashback. Arrange the point of room's corners. This is top view");

	// Tiling creation prompts and stock status.
	AddElement("Раскладка плитки будет создана",
		"The layout will be created");

	AddElement("Создать раскладку?",
		"Create tiling?");

	AddElement("Ориентация раскладки",
		"Tiling orientation");

	AddElement("Плиток достаточно",
		"Tile is enough");

	AddElement("Плиток не хватает",
		"Tile is not enough");

	AddElement("Введите имя для поиска",
		"What to search");

	// Single-line forms of two settings titles. The two-line forms were added earlier with
	// different English wording.
	AddElement("Настройка почтового сервера",
		"Mail server settings");

	AddElement("Блокировка спящего режима",
		"Disable a sleep mode");


	// Shop and exit captions.
	AddElement("Добавить в корзину",
		"Add to basket");

	AddElement("Закрыть\nСанВиз",
		"Close\nPrineVel");
	
	AddElement("Плитки данной коллекции сейчас отсутствуют в продаже",
		"Out of stock");
	
	
	AddElement("ВКЗ",
		"VKZ");
	
	// Version labels.
	AddElement("Демо",
		"Demo");
	AddElement("Полная",
		"Full");

	
	// Fixture model names. The last short word "это" is stored as its own key and does not match
	// inside the longer "Это " key with a trailing space.
	AddElement("Раковина с пьедесталом","Pedestal sink");
	AddElement("Ванна на ножках","Freestanding bath");
	AddElement("Ванна угловая круглая с уголком","Corner bath");
	AddElement("Ванна круглая","Round bath");
	AddElement("Душ бокс","Shower Bath");
	AddElement("Душ стеклянное ограждение","Glass backed shower cabin");
	AddElement("Душ стеклянное ограждение 1","Glass backed shower cabin 1");
	AddElement("Душ стеклянное ограждение 2","Glass backed shower cabin 2");
	AddElement("Душ в нише","Shower in a alcove");
	AddElement("Душ поддон","Shower tray");
	AddElement("Душевая стойка","Shower stand");
	AddElement("Раковина отдельно","Separate sink");
	AddElement("Раковина со столешницей","Sink with benchtop");
	AddElement("Раковина с тумбой\nи зеркалом","Sink with bedside\ntable and mirror");
	AddElement("Унитаз со скрытым бачком","Back-to-wall WC bowl");
	AddElement("Унитаз в угол","In-corner WC bowl");
	AddElement("Подвесной унитаз","Wall mounted WC bowl");
	AddElement("Писсуар","Urinal unit");
	AddElement("Полотенцесушитель лесенка","Towel dryer ladder type");
	AddElement("Радиатор","Heater");
	AddElement("Бойлер","Boiler");
	AddElement("Шкаф","Cupboard");
	AddElement("Пенал","Slender cubboard");
	AddElement("Тумба","Bedside table ");
	AddElement("Шкаф навесной","Hinged cupboard");
	AddElement("Зеркало","Mirror");
	AddElement("Угловая душевая кабина","Corner shower");
	AddElement("это","it");
	
	
	// The English value is shorter than the Russian key, which is allowed because values are
	// returned as stored.
	AddElement( "Ваш e-mail (нужен, чтобы отправить дизайн-проект)",
	"Enter your e-mail");
	
	
	// Key and value are the same text. The entry still matters: in English mode a missing key goes
	// through GetString's exception path and logs an error in the Windows editor before falling
	// back.
	AddElement("R (Red), 0-255",
	"R (Red), 0-255");

	AddElement("G (Green), 0-255",
	"G (Green), 0-255");

	AddElement("B (Blue), 0-255",
	"B (Blue), 0-255");
	
	// Joint colour captions.
	AddElement("Произвольный цвет",
	"Selected color");
	AddElement("Задание произвольного цвета межплиточных швов",
	"Select tile-to-tile joints color");
	AddElement("Цвет",
	"Color");	
	// Site search and installation progress messages.
	AddElement("Идёт проверка пользователя",
	"User checking are in progress");
	
	AddElement("Идёт активация СанВиза",
	"PrineVel activation are in progress");

	AddElement("Идёт поиск брендов на сайте",
	"Now we are searching brands on the site");
	
	AddElement("Идёт поиск коллекций на сайте",
	"Now we are searching collections on the site");
	
	AddElement("Идёт загрузка и установка коллекции",
	"Now collection is downloading and installing");
	
	AddElement("Перейти в папку",
	"Go to the folder");
	
	AddElement("Выберите систему измерений",
	"Select the measurement system");
	
	
	// Estimate column headers. Abbreviated forms such as "Кол-ия" and "Ст-ть" are separate keys
	// from the full words.
	AddElement("Бренд",
	"Brand");
	AddElement("Кол-ия",
	"Collection");
	AddElement("Плитка",
	"Tile");
	AddElement("Кол-во без запаса",
	"Q-ty without reserve");
	AddElement("Кол-во запаса",
	"Q-ty reserve");
	AddElement("Кол-во с запасом",
	"Q-ty with reserve");
	
	AddElement("Площадь без запаса",
	"Area without reserve");
	AddElement("Площадь запаса",
	"Area reserve");
	AddElement("Площадь с запасом",
	"Area with reserve");
	
	AddElement("Ст-ть без запаса",
	"Cost without reserve");
	AddElement("Ст-ть запаса",
	"Cost reserve");
	AddElement("Ст-ть с запасом",
	"Cost with reserve");
	
	
	// Access and selection captions. They are separate keys from the similar "Выбрать" captions
	// above.
	AddElement("Возможно, у вас ограничены права доступа",
	"You may have restricted access rights");
	AddElement("Выбор компьютера",
	"Select computer");
	AddElement("Выбор диска",
	"Select drive");
	
	AddElement( "Скрыть все панели", "Hide all panels");
	
	
	// Export progress stages, each a separate key.
	AddElement( "Идёт эскпорт базы коллекций",	"Exporting collections base in progress");
	
	AddElement( "Поиск коллекций",	"Searching collections in progress");
	AddElement( "Обработка коллекции",	"Processing collections in progress");
	AddElement( "Запись таблицы",	"Writing table in progress");
	AddElement( "Запись изображений",	"Writing images in progress");
	AddElement( "Завершение работы",	"Finishing in progress");
	AddElement( "Создание стикеров", "Creating  stickers in progress");
	AddElement( "ЧБ", "Black and White");
	AddElement( "цветные", "Color");
	
	
	// Scrap usage status texts.
	AddElement( "Обрезки используются", "Scraps is used");
	AddElement( "Обрезки не используются", "Scraps is not used");

	
	// Brand search captions.
	AddElement( "Поиск\nпроизводителя",
	"Search\nbrand");
	

	AddElement( "часть имени производителя",
	"name of brand");
	
	
	// Decryption and alternative loading captions.
	AddElement( "Расшифровка коллекций",
	"Decrypting collections");

	AddElement( "Расшифровать",
	"Decrypt");
	
	AddElement( "Альтернативная загрузка коллекций из нашей базы",
	"Alternate loading collections from PrineVel base");

	// Single-line forms of the imperial system names. Two-line and abbreviated forms were
	// registered earlier.
	AddElement( "Английская (десятичные дроби)",
	"Imperial (decimal)");

	AddElement( "Английская (простые дроби)",
	"Imperial (fractions)");
	
	AddElement( "Локальные",
	"Local");

	AddElement( "Обновить",
	"Refresh");

	// A progress message whose English value matches an earlier entry with a different key.
	AddElement( "Идёт определение готовых к установке коллекций",
	"Searching collections in progress");
	
	AddElement( "Если плитки отображаются серыми, то откройте СанВиз в другом браузере: Firefox, Internet Explorer или Opera"
				, "If you see gray tiles, try other browser: Firefox");
	
	// Plain form of the project link sentence, without the surrounding line breaks of the earlier
	// key.
	AddElement( "Вы можете посмотреть ваш дизайн-проект, перейдя по нижеследующей ссылке"
				, "You can see your design project by clicking on the link below");

	AddElement("Создать",
				"Create");
	
	// A two-line field label for the offset from the left wall edge.
	AddElement("Расстояние от левого\nкрая стены",
				"Distance from the left \nwall side");
	
	
	// Offset notices in one-line and two-line forms.
	AddElement("На уже установленные выступы изменения не распостраняются",
			"At current offsets do not cover changes");
	AddElement("На уже установленные выступы\nизменения не распостраняются.",
			"At current offsets\ndo not cover changes");
	
	AddElement("Печать и сохранение дизайн-проекта",
	"Print and save design project");
	
	
	// Numbered material set names. The digits are literal parts of each key.
	AddElement("Альтернативные материалы для мебели 01",
	"Alternate materials for furniture 01");
	
	AddElement("Альтернативные материалы для мебели 02",
	"Alternate materials for furniture 02");
	
	
// An empty English argument makes AddElement store the Russian key as the value. In English mode
// these entries therefore come back in Russian instead of as blank strings.
AddElement(	"Сохранение полного проекта", "");

AddElement(	"Укажите Ваш e-mail, мы направим Вам ссылку на проект:", "");
AddElement(	"Имя проекта:", "");
AddElement(	"Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки.\nВам предоставлена специальная скидка за самостоятельную разработку проекта.\n<b>При оформлении заказа вам будет выслано письмо с дизайн-проектом и расчётом.</b>", "");
AddElement(	"Стоимость заказа: ", "");
AddElement(	"Для сохранения 3D модели воспользуйтесь кнопкой справа", "");
AddElement(	"Для сохранения 3D модели\nвоспользуйтесь кнопкой справа", "");

// Confirmation prompts with empty English values, so they too return the Russian text in both
// languages.
AddElement(	"Перейти к странице заказа?", "");

AddElement(	"Перейти в корзину?", "");
	
AddElement(	"Переход к дизайн-проекту", "");
	
// Here the English text is given, so these entries translate normally.
AddElement(	"Отправить на почту", "Send to e-mail");

AddElement(	"Путь к Prinevel_Content", "Prinevel_Content Path");

AddElement(	"Pro-версия не активирована. Ваш ID", "Pro version is not activated. Your ID");
	
	}


	/// <summary>
	/// Adds one entry whose value depends on language at the time of the call. A table built in one
	/// language keeps those values until the next rebuild.
	/// </summary>
	private static void AddElement(string _ru, string _eng)
	{
		// An empty English text falls back to the Russian key. A null English text is not
		// replaced; Hashtable accepts a null value, and GetString then takes its fallback path for
		// that key.
		if (_eng == string.Empty) _eng = _ru;
		
		// Hashtable.Add throws for a key that is already present, and for a null key. The catch
		// absorbs both, so for a repeated key the first value stays and the later one is ignored.
		try{
		// For example, AddElement("Да", "Yes") stores "Да" as "Да" when language is Ru and as
		// "Yes" when it is En. For any other Language value it stores an empty string.
		table.Add(_ru, language == Language.Ru ? _ru : (language == Language.En ? _eng : string.Empty) );
		}
		catch (System.Exception ex){
			// The failure is reported only in the Windows editor. On other platforms and in builds
			// it is dropped without output.
			if (Application.platform == RuntimePlatform.WindowsEditor) Debug.Log(ex.Message);
		}
	}
	
	
	
	/// <summary>
	/// Returns the text to show for a Russian source string. In Russian mode it returns the input;
	/// otherwise it returns the table value, or the input when no entry matches.
	/// </summary>
	public static string GetString(string _source)
	{
		string ret = string.Empty;
		
		// Russian mode never reads the table. Lookups therefore work before the table is built and
		// for strings that were never registered.
		if (language == Language.Ru)
		{
			ret = _source;
		}
		else
		{	
			try
			{
				// The Hashtable indexer returns null for a missing key, and calling ToString on
				// null throws, which sends misses into the catch. For example, in English mode
				// "Да" returns "Yes", while an unregistered string such as "Привет" returns
				// "Привет".
				ret = table[_source].ToString();
			}
			catch
			{
				// The log includes the source text, which shows in the Windows editor which
				// strings still need an entry.
				if (Application.platform == RuntimePlatform.WindowsEditor) Debug.LogError("GetString catch for _source: " + _source);
				// The fallback returns the source text unchanged, so an unmatched string shows its
				// Russian text rather than nothing.
				ret = _source;
			}
		}
		
		return ret;
	}
	
	

	/// <summary>
	/// Switches the interface language and rebuilds everything that depends on it.
	/// </summary>
	public static void ChangeLanguage(Language _language)
	{
		// Must come before the rebuild, because AddElement reads language to decide each stored
		// value. In the reverse order the table would be filled for the previous language.
		language = _language;
		// Also resets the customer placeholder fields in links.guiManager as part of the rebuild.
		CreateLanguageTable();
		// Called only after the table has been rebuilt, so any GetString lookups it makes read
		// values for the new language.
		GUIManagerOnline.CreateContextMenuForTile ();
	}
	
}

/// <summary>
/// Ru is the first member, so default(Language) is Ru, which matches the initial value of
/// Translator.language. AddElement stores an empty string for any value outside these two.
/// </summary>
public enum Language
{
	Ru, En
}
