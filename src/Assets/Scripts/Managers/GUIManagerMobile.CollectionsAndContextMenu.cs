/*
 * Draws three modal windows of the mobile interface with Unity's immediate-mode GUI: the
 * design-project export dialog, a collection picker with search and expandable brands, and a brand
 * picker. It also builds the tile context menu and carries out the entry the user picks. Each Show
 * method is meant to run on every GUI pass. On each pass it recomputes its layout from
 * links.guiManager.ratio, draws inside nested GUI groups, and handles a button press on the same
 * pass that ShowButton reports it. The two list windows scroll the same way: they count rows to
 * get the content height, store the overflow in a guiManagerGeneral scroll-height field, and turn
 * a stored scroll value into a pixel offset. Each list row's screen rect is written back onto its
 * Brand or Collection object on every pass.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Collections.Generic;
using HtmlAgilityPack;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Linq;

public partial class GUIManagerMobile : MonoBehaviour
{
    /// <summary>
    /// Draws the export dialog with cancel, save-to-disk, print and send-to-mail buttons in one row
    /// along the bottom. Save and print start an export coroutine and close the dialog. Mail only
    /// raises terminalSendDesignProjectToMailWindow.
    /// </summary>
    public void ShowDialogWindow_SendDesignProject_Terminal()
    {
        // Adds an empty mail slot when exactly one slot exists and a default address is
        // configured. The count becomes 2 at the same time, so later passes skip this block until
        // the count falls back to 1.
        if (links.social.countMails == 1)
        {
            if (links.settingsManager.defaultMailDesignProject != string.Empty)
            {
                links.social.countMails++;
                links.social.mailsToSendDesignProject.Add(string.Empty);
            }
        }

        // Sizes scale with ratio. At ratio 1, four buttons need 300*4 + 70*5 = 1550 and three need
        // 300*3 + 70*4 = 1180. The result is clamped to windows_maxWidth.
        float offset_between_buttons = 70 * links.guiManager.ratio;
        float button_width = 300 * links.guiManager.ratio;
        float windowWidth = Mathf.Clamp(
            links.settingsManager.allowSendDesignProjectToMail ? (button_width * 4 + offset_between_buttons * 5) : (button_width * 3 + offset_between_buttons * 4),
            1, 
            links.guiManagerGeneral.windows_maxWidth);

        // The title band is as wide as the window and 125*ratio tall, drawn at the group's
        // top-left.
        Rect title_rect = new Rect(0, 0, windowWidth, 125 * links.guiManager.ratio);

        float windowHeight = 400 * links.guiManager.ratio;
        // Centres the window on the screen. Screen.width / 2 is integer division, so an odd screen
        // width loses half a pixel.
        Rect windowRect = new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight);

        // The buttons sit in one row, each starting one offset to the right of the previous
        // button's xMax. The row's bottom edge is one offset above the window's bottom. The print
        // slot is kept even when print is hidden, so the mail button's position does not depend on
        // printOnlyToFile.
        Rect btn_ok_rect = new Rect(offset_between_buttons, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset_between_buttons, button_width, links.guiManagerGeneral.standartButton_height_01);
        Rect btn_save_rect = new Rect(btn_ok_rect.xMax + offset_between_buttons, btn_ok_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);
        Rect btn_print_rect = new Rect(btn_save_rect.xMax + offset_between_buttons, btn_ok_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);
        Rect btn_mail_rect = new Rect(btn_print_rect.xMax + offset_between_buttons, btn_ok_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);

        // The fade and shadow are drawn before BeginGroup, in screen coordinates, so they lie
        // behind the window body.
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(windowRect);

        // Inside this group, every rect above is relative to windowRect's top-left. EndGroup at
        // the end of the method must close it.
        GUI.BeginGroup(windowRect, string.Empty, styles.window);
        GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Печать и сохранение дизайн-проекта"), "434343", 50, TextAnchor.MiddleCenter);

        // ShowButton returns true on the pass where the click happens, so the handler runs inside
        // the GUI call.
        if (links.guiManagerGeneral.ShowButton(btn_ok_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseSendDesignProjectWindow(false);
        }

        if (links.guiManagerGeneral.ShowButton(btn_save_rect, Translator.GetString("Сохранить\nна диск"), styles.standartButton_02, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // The export runs as a coroutine on this MonoBehaviour, so it keeps going after the
            // dialog is closed on the next line.
            StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint, true));
            links.guiManager.OpenCloseSendDesignProjectWindow(false);
        }

        // Because of short-circuiting, ShowButton is never called when printOnlyToFile is set, so
        // the print button is neither drawn nor clickable.
        if (!links.settingsManager.printOnlyToFile && links.guiManagerGeneral.ShowButton(btn_print_rect, Translator.GetString("Распечатать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            StartCoroutine(links.exporter.LaunchExport(PrintTarget.Print, links.settingsManager.pagesForPrint, true));
            links.guiManager.OpenCloseSendDesignProjectWindow(false);
        }

        // Mail works the same way behind allowSendDesignProjectToMail. Pressing it leaves this
        // dialog open and only sets the flag for the mail window.
        if (links.settingsManager.allowSendDesignProjectToMail && links.guiManagerGeneral.ShowButton(btn_mail_rect, Translator.GetString("Отправить\nна e-mail"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            terminalSendDesignProjectToMailWindow = true;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the collection picker. From top to bottom it has the current collection with an edit
    /// icon, a search field, a scrollable list of brands with their collections when expanded, and
    /// an add-collection button. It takes the brand list from parser.brandsTemp_01 while the
    /// edit-collection window is shown, and from parser.brands otherwise.
    /// </summary>
    void ShowChangeCollectionWindow()
    {
        // The empty list is replaced at once by a reference to one of the parser's lists. Changes
        // made through brand objects, such as opened flags or row rects, therefore land on the
        // parser's own data.
        List<Brand> brands = new List<Brand>();
        if (links.guiManager.onShowEditCollectionWindow)
            brands = links.parser.brandsTemp_01;
        else
            brands = links.parser.brands;

        // All sizes are base values times ratio. The window is 1200 wide, clamped to
        // windows_maxWidth, and 100 shorter than the screen. additionalSpace is the height of each
        // scroll strip.
        float offset = 45 * links.guiManager.ratio;
        float windowWidth = Mathf.Clamp(1200 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Screen.height - 100 * links.guiManager.ratio;
        float additionalSpace = 85 * links.guiManager.ratio;

        // Kept in a field and recomputed on every pass. It is also used below to convert list rows
        // to screen coordinates.
        changeCollectionWindow_rect = new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight);

        Rect description_current_rect = new Rect(offset, offset, 500 * links.guiManager.ratio, 55 * links.guiManager.ratio);
        // The current-collection label is as wide as the window, minus both margins, the 90*ratio
        // edit square and one gap, so the square fits beside it on the same row.
        Rect btn_go_edit_collection_rect = new Rect(
            description_current_rect.xMin,
            description_current_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            windowWidth - offset * 2 - 90 * links.guiManager.ratio - links.guiManagerGeneral.standartOffset_01,
            description_current_rect.height);
        // The edit square is centred vertically on the label row: its top is the row's middle
        // minus half of 90*ratio.
        Rect btn_edit_collection_rect = new Rect(
            btn_go_edit_collection_rect.xMax + links.guiManagerGeneral.standartOffset_01,
            btn_go_edit_collection_rect.yMin + btn_go_edit_collection_rect.height / 2 - 90 * links.guiManager.ratio / 2,
            90 * links.guiManager.ratio,
            90 * links.guiManager.ratio);
        // A 2-pixel separator below the current-collection block. Its width spans the window
        // between the margins.
        Rect separator_current_collection_rect = new Rect(
            offset,
            btn_edit_collection_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            windowWidth - offset * 2,
            2);

        // The search prompt label sits 10*ratio below the separator. The search field fills the
        // space from the label's right edge to the right margin.
        Rect description_search_rect = new Rect(offset, separator_current_collection_rect.yMax + 10 * links.guiManager.ratio, 730 * links.guiManager.ratio, 55 * links.guiManager.ratio);
        Rect btn_search_rect = new Rect(
            description_search_rect.xMax + links.guiManagerGeneral.standartOffset_02,
            description_search_rect.yMin + 5 * links.guiManager.ratio,
            windowWidth - description_search_rect.xMax - links.guiManagerGeneral.standartOffset_02 - offset,
            description_search_rect.height);
        // The search icon is a square as tall as the field, placed at the field's right end and
        // inset 2 pixels at top and bottom.
        Rect btn_icon_search_rect = new Rect(
            btn_search_rect.xMax - btn_search_rect.height,
            btn_search_rect.yMin + 2,
            btn_search_rect.height,
            btn_search_rect.height - 4);

        // The bottom part is laid out from the bottom upward. The add button sits one offset above
        // the window bottom, and the lower separator sits 35*ratio + 2 above that.
        Rect btn_addCollection_rect = new Rect(
            offset,
            changeCollectionWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - offset,
            links.guiManagerGeneral.standartButton_width_01,
            links.guiManagerGeneral.standartButton_height_01);
        Rect separator_list_rect = new Rect(
            offset,
            btn_addCollection_rect.yMin - 35 * links.guiManager.ratio - 2,
            separator_current_collection_rect.width,
            separator_current_collection_rect.height);
        // scrollArrow_down_rect is the strip just below the search prompt. scrollArrow_up_rect is
        // the strip just above the lower separator. The list fills the space between the two
        // strips.
        Rect scrollArrow_down_rect = new Rect(
            description_current_rect.xMin,
            description_search_rect.yMax + 20 * links.guiManager.ratio,
            windowWidth - offset * 2,
            additionalSpace);
        Rect scrollArrow_up_rect = new Rect(
            scrollArrow_down_rect.xMin,
            separator_list_rect.yMin - additionalSpace - links.guiManagerGeneral.standartOffset_02,
            scrollArrow_down_rect.width,
            scrollArrow_down_rect.height);
        
        // y1 is the list's top edge. The list height is the gap between the two strips, minus one
        // standartOffset_02 at each end.
        float y1 = scrollArrow_down_rect.yMax + links.guiManagerGeneral.standartOffset_02;

        Rect list_rect = new Rect(
            offset,
            y1,
            windowWidth - offset * 2,
            scrollArrow_up_rect.yMin - y1 - links.guiManagerGeneral.standartOffset_02          
            );

        // Converts the list rect to screen coordinates by adding the window's origin. The result
        // is stored in a field.
        changeCollectionWindowCollectionsList_rect =  new Rect(changeCollectionWindow_rect.xMin + list_rect.xMin, changeCollectionWindow_rect.yMin+ list_rect.yMin, list_rect.width, list_rect.height);

        // BRANDS
        float brandHeight = 63 * links.guiManager.ratio;
        // Select buttons are 160*ratio wide and as tall as a row. Collection rows are indented by
        // collectionOffset.
        float button_selectCollectionWidth = 160 * links.guiManager.ratio;
        float button_selectCollectionHeight = brandHeight;
        float collectionOffset = 63 * links.guiManager.ratio;

        // This first pass only counts the rows the drawing loop will produce, so the content
        // height is known before anything is drawn. A brand counts when the search is empty or any
        // of its collections matches. An opened brand also adds one row per matching collection.
        // Example: an opened brand with 2 matching collections plus a closed matching brand gives
        // 1+2+1 = 4 rows.
        int btnCount = 0;
        foreach (Brand brand_f in brands)
        {
            if (searchCollectionString != string.Empty)
            {
                bool brandIsNesessary = false;

                foreach (Collection col_f in brand_f.collections)
                {
                    // Names are compared case-insensitively through ToLower. collectionIndex uses
                    // plain Contains, so that match is case-sensitive.
                    if (col_f.collectionName.ToLower().Contains(searchCollectionString.ToLower()) || col_f.collectionIndex.Contains(searchCollectionString))
                    {
                        brandIsNesessary = true;
                        break;
                    }
                }

                if (!brandIsNesessary)
                    continue;
            }

            btnCount++;

            if (brand_f.opened_changeCollectionWindow)
            {
                foreach (Collection collection_f in brand_f.collections)
                {
                    // Applies the same filter as the drawing loop. The count and the drawn rows
                    // must agree, or the scroll range will be wrong.
                    if (searchCollectionString != string.Empty && !collection_f.collectionName.ToLower().Contains(searchCollectionString.ToLower()) && !collection_f.collectionIndex.Contains(searchCollectionString))
                        continue;

                    btnCount++;
                }
            }
        }


        // Content height is rows times row height, plus one standartOffset_03 between rows. y is
        // the overflow past the visible list height. It is stored as the bound that ScrollList
        // works against.
        float brandsListHeight = brandHeight * btnCount + links.guiManagerGeneral.standartOffset_03 * (btnCount - 1);
        float y = brandsListHeight - list_rect.height;
        links.guiManagerGeneral.changeCollection_list_scrollHeight = y;
        // Converts the stored scroll value to pixels as a fraction of the total height, clamped to
        // [0, y]. Example: total 1000 and list 600 give y = 400. A value of 0.3 gives 300, and 0.5
        // gives 500, clamped to 400. With no overflow, including an empty list where y is
        // negative, the offset is 0.
        float list_offset = y > 0 ? Mathf.Clamp(brandsListHeight * links.guiManagerGeneral.changeCollection_list_scrollValue, 0, y) : 0;

        // Disables the GUI while another change-collection dialog is open. The returned state must
        // be restored by EnableGUI after the final EndGroup.
        GUIState prevState = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(changeCollectionWindow_rect);

        GUI.BeginGroup(changeCollectionWindow_rect, string.Empty, styles.window);

        // The strips are hold-to-scroll buttons. The inner rect centres a 400x48 arrow image in
        // the strip. The bottom strip scrolls with direction -1 and the top strip with direction
        // 1. The step is scrollSpeed * Time.deltaTime, so scroll speed does not depend on frame
        // rate.
        if (links.guiManagerGeneral.ShowButton_InputMouse(scrollArrow_up_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,

            new Rect(scrollArrow_up_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrow_up_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true, new Rect[] { changeCollectionWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManagerGeneral.changeCollection_list_scrollHeight);
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(scrollArrow_down_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,

            new Rect(scrollArrow_down_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrow_down_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true, new Rect[] { changeCollectionWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManagerGeneral.changeCollection_list_scrollHeight);
        }
        

        // The static labels: a heading, the current collection shown as "brand > collection", and
        // the search prompt.
        links.guiManagerGeneral.ShowLabel(description_current_rect, Translator.GetString("Текущая коллекция") + ":", "434343", 48, TextAnchor.UpperLeft);

        links.guiManagerGeneral.ShowLabel(btn_go_edit_collection_rect, links.guiManager.collectionForChangeCollectionWindow.brandName + " > " + links.guiManager.collectionForChangeCollectionWindow.collectionName, "919191", 48, TextAnchor.UpperLeft);
        links.guiManagerGeneral.ShowLabel(description_search_rect, Translator.GetString("Выберите коллекцию из списка") + ":", "434343", 48, TextAnchor.UpperLeft);

        // The edit icon next to the current collection opens editing for
        // collectionForChangeCollectionWindow, the same handler used for each row's edit button.
        if (links.guiManagerGeneral.ShowButton(btn_edit_collection_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
        {
            ChangeCollectionWindow_EditCollectionButton_Click(links.guiManager.collectionForChangeCollectionWindow);
        }

        
        // The search field is drawn as a button. Its caption is the search text, or a translated
        // placeholder when the text is empty. The caption rect leaves room for the icon at the
        // right end.
        if (links.guiManagerGeneral.ShowButton(btn_search_rect, null, 
            searchCollectionString == string.Empty ? (Translator.GetString("Введите название кол-ии") + "...") : searchCollectionString, 
         styles.textField_02, "919191", 22, TextAnchor.MiddleLeft,
         false
        , new Rect(0,0,btn_search_rect.width, btn_search_rect.height),
        new Rect(20 * links.guiManager.ratio, 0, btn_search_rect.width - 30 * links.guiManager.ratio - btn_icon_search_rect.width, btn_search_rect.height)
        ,false, false
         ))
        {
            ChangeCollectionWindow_SearchCollectionByNameButton_Click();
        }

        // CheckTouchScreenKeyboard, keyed by "searchCollectionByName", writes typed text into
        // searchCollectionString through ref. When it returns true, the list scrolls back to the
        // top so filtered results start from the first row.
        bool showMobileKeyboard = links.guiManagerGeneral.CheckTouchScreenKeyboard("searchCollectionByName", ref searchCollectionString, false);

        // Trimmed on every pass, so input made only of spaces becomes empty and turns the filter
        // off.
        searchCollectionString = searchCollectionString.Trim();

        if (showMobileKeyboard)
        {
            links.guiManagerGeneral.changeCollection_list_scrollValue = 0;
        }

        // The icon is drawn with ShowButton, but its result is ignored, so pressing it does
        // nothing here.
        links.guiManagerGeneral.ShowButton(btn_icon_search_rect, guitextures.searchCollectionIcon, styles.standartButton_01);

        GUI.DrawTexture(separator_current_collection_rect, guitextures.separator, ScaleMode.StretchToFill);
        GUI.DrawTexture(separator_list_rect, guitextures.separator, ScaleMode.StretchToFill);

        // Inside the list group, row rects are relative to list_rect, and rows outside it are
        // clipped.
        GUI.BeginGroup(list_rect);

        // Rows start at minus the scroll offset. Each row is placed standartOffset_03 below the
        // bottom of the previous row.
        float brandsPosY = 0 - list_offset;
        // isLinePair flips for every row that is laid out, brand or collection, so rows alternate
        // and the first one gets the striped background.
        bool isLinePair = false;

        for (int i = 0; i < brands.Count; i++)
        {
            Brand brand = brands[i];

            // The same brand filter as the counting pass. A skipped brand neither takes a row nor
            // flips the stripe.
            if (searchCollectionString != string.Empty)
            {
                bool brandIsNesessary = false;

                foreach (Collection col_f in brand.collections)
                {
                    if (col_f.collectionName.ToLower().Contains(searchCollectionString.ToLower()) || col_f.collectionIndex.Contains(searchCollectionString))
                    {
                        brandIsNesessary = true;
                        break;
                    }
                }

                if (!brandIsNesessary)
                    continue;
            }

            bool isPaired = !isLinePair;
            isLinePair = isPaired;

            // The row's screen rect is stored on the brand through GetWorldRect with both parent
            // group rects. This happens even when the row is scrolled out of view.
            Rect btn_brand_rect = new Rect(0, brandsPosY + links.guiManagerGeneral.standartOffset_03, list_rect.width, brandHeight);
            brand.rect_changeCollectionWindow = GetWorldRect(new Rect[] { changeCollectionWindow_rect, list_rect }, btn_brand_rect);

            // The expand icon is a square as tall as the row, placed at the row's right end.
            Rect btn_icon_expand_rect = new Rect(btn_brand_rect.xMax - brandHeight, btn_brand_rect.yMin, brandHeight, brandHeight);

            // brandsPosY now points at this brand's bottom. An opened brand's collections move it
            // further down before the next brand.
            brandsPosY = btn_brand_rect.yMax;

            // если элемент находится в видимых границах отрисовываем его
            if (brandsPosY > 0 && (btn_brand_rect.yMin < list_rect.height))
            {
                // Only every other row gets the title-background texture, which gives the list its
                // stripes.
                if (isPaired)
                    GUI.DrawTexture(btn_brand_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

                // The brand button covers the full row width, including the expand icon, so a
                // click on the icon also reaches this button. Clicks are ignored while onScroll is
                // set. The coroutine receives the brand list, the row height, the spacing and this
                // row's top.
                if (links.guiManagerGeneral.ShowButton(btn_brand_rect, null, brand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, btn_icon_expand_rect.xMin - btn_brand_rect.xMin - 30 * links.guiManager.ratio, btn_brand_rect.height), false) && !links.guiManagerGeneral.onScroll)
                {
                    StartCoroutine(ChangeCollectionWindow_BrandItem_Click(brand, brands, brandHeight, links.guiManagerGeneral.standartOffset_03, btn_brand_rect.yMin));
                }

                // The expand icon is only a texture drawn over the brand button, not a separate
                // button.
                GUI.DrawTexture(btn_icon_expand_rect, styles.standartButton_05.normal.background, ScaleMode.StretchToFill);
                // Minus when the brand is opened, plus when it is closed.
                GUI.DrawTexture(btn_icon_expand_rect, brand.opened_changeCollectionWindow ? guitextures.minusIcon : guitextures.plusIcon, ScaleMode.StretchToFill);
            }

            // если бренд раскрыт, его коллекции тоже нужно нарисовать
            if (brand.opened_changeCollectionWindow)
            {
                // The collection rows begin one spacing below the brand row.
                float collectionsPosY = btn_brand_rect.yMax + links.guiManagerGeneral.standartOffset_03;

                for (int j = 0; j < brand.collections.Count; j++)
                {
                    Collection collection = brand.collections[j];

                    // The same collection filter as the counting pass. A collection that does not
                    // match takes no row and does not flip the stripe.
                    if (searchCollectionString != string.Empty && !collection.collectionName.ToLower().Contains(searchCollectionString.ToLower()) && !collection.collectionIndex.Contains(searchCollectionString))
                        continue;

                    bool isPaired_c = !isLinePair;
                    isLinePair = isPaired_c;

                    // Collection rows are indented by collectionOffset and shortened by the same
                    // amount, so their right edges line up with the brand rows.
                    Rect btn_collection_rect = new Rect(btn_brand_rect.xMin + collectionOffset, collectionsPosY + links.guiManagerGeneral.standartOffset_03, list_rect.width - collectionOffset, brandHeight);
                    collectionsPosY = btn_collection_rect.yMax;
                    // The collection's screen rect is updated on every pass, like the brand's.
                    collection.rect_changeCollectionWindow = GetWorldRect(new Rect[] { changeCollectionWindow_rect, list_rect }, btn_collection_rect);

                    // The select button sits at the row's right end. The edit square sits one
                    // spacing to the left of it.
                    Rect btn_selectCollection_rect = new Rect(btn_collection_rect.xMax - button_selectCollectionWidth, btn_collection_rect.yMin, button_selectCollectionWidth, button_selectCollectionHeight);
                    Rect btn_editCollection_rect = new Rect(btn_selectCollection_rect.xMin - brandHeight - links.guiManagerGeneral.standartOffset_03, btn_selectCollection_rect.yMin, brandHeight, brandHeight);

                    // Moves brandsPosY to the last collection's bottom so the next brand is laid
                    // out after the expanded block.
                    brandsPosY = btn_collection_rect.yMax;

                    // если элемент находится в видимых границах отрисовываем его
                    if (btn_collection_rect.yMax > 0 && (btn_collection_rect.yMin < list_rect.height))
                    {
                        // A collection row is drawn only when some part of it overlaps the list's
                        // visible height.
                        if (isPaired_c)
                            GUI.DrawTexture(btn_collection_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

                        // The name button runs from the row start to the edit icon, so it does not
                        // overlap the icon or the select button. Like the other row buttons, it is
                        // ignored while scrolling.
                        if (links.guiManagerGeneral.ShowButton(new Rect(btn_collection_rect.xMin, btn_collection_rect.yMin, btn_editCollection_rect.xMin - btn_collection_rect.xMin, btn_collection_rect.height), null, collection.collectionName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, btn_brand_rect.width - 30 * links.guiManager.ratio, btn_brand_rect.height), false) && !links.guiManagerGeneral.onScroll)
                        {
                            ChangeCollectionWindow_CollectionItem_Click(collection);
                        }

                        // Opens editing for this row's collection through the same handler as the
                        // icon at the top of the window.
                        if (links.guiManagerGeneral.ShowButton(btn_editCollection_rect, guitextures.editCollection_editIcon, styles.standartButton_01) && !links.guiManagerGeneral.onScroll)
                        {
                            ChangeCollectionWindow_EditCollectionButton_Click(collection);
                        }

                        // Selects this collection through its own handler, separate from the
                        // name-click handler above.
                        if (links.guiManagerGeneral.ShowButton(btn_selectCollection_rect, Translator.GetString("Выбрать"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                        {
                            ChangeCollectionWindow_SelectCollectionButton_Click(collection);
                        }
                    }
                }
            }

            // иначе задаем ректам коллекций нулевые координаты
            else
            {
                // For a closed brand, each collection's rect is reset to an empty Rect so it no
                // longer holds a position from an earlier expanded pass.
                for (int j = 0; j < brand.collections.Count; j++)
                {
                    brand.collections[j].rect_changeCollectionWindow = new Rect();

                }
            }
        }
        // Closes the list group. From here on, rects are relative to the window again.
        GUI.EndGroup();

        // Opens the add-collection flow with false as its argument.
        if (links.guiManagerGeneral.ShowButton(btn_addCollection_rect, Translator.GetString("Добавить коллекцию"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            ChangeCollectionWindow_AddCollectionButton_Click(false);
        }

        // Closes the window group. Restoring the GUI state must come after this, since it was
        // disabled before the window was drawn.
        GUI.EndGroup();
        links.guiManager.EnableGUI(prevState);
    }

    /// <summary>
    /// Draws the brand picker. It shares the collection picker's layout and scrolling scheme, but
    /// lists brands only, with no search or expansion. A click on a brand goes to
    /// ChangeBrandWindow_BrandItem_Click. Cancel sits at the bottom-left and add-brand at the
    /// bottom-right.
    /// </summary>
    void ShowChangeBrandWindow()
    {
        List<Brand> brands = new List<Brand>();
        if (links.guiManager.onShowEditCollectionWindow)
            brands = links.parser.brandsTemp_01;
        else
            brands = links.parser.brands;

        // Uses the same base sizes as the collection picker, so both windows get the same size and
        // position.
        float offset = 45 * links.guiManager.ratio;
        float windowWidth = Mathf.Clamp(1200 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Screen.height - 100 * links.guiManager.ratio;
        float additionalSpace = 85 * links.guiManager.ratio;

        changeBrandWindow_rect = new Rect(Screen.width / 2 - windowWidth / 2, Screen.height / 2 - windowHeight / 2, windowWidth, windowHeight);

        // The header is 115*ratio tall to fit the two-line prompt.
        Rect description_current_rect = new Rect(offset, offset, windowWidth - offset * 2, 115 * links.guiManager.ratio);
        Rect btn_ok_rect = new Rect(offset, changeBrandWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect btn_addBrand_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - offset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // The lower separator sits 35*ratio + 2 above the bottom buttons. The list lies between
        // the strip below the header and the strip above this separator.
        Rect separator_list_rect = new Rect(
            offset,
            btn_addBrand_rect.yMin - 35 * links.guiManager.ratio - 2,
            windowWidth - offset * 2,
            2);
        Rect scrollArrow_down_rect = new Rect(
            description_current_rect.xMin,
            description_current_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            windowWidth - offset * 2,
            additionalSpace);
        Rect scrollArrow_up_rect = new Rect(
            scrollArrow_down_rect.xMin,
            separator_list_rect.yMin - additionalSpace - links.guiManagerGeneral.standartOffset_02,
            scrollArrow_down_rect.width,
            scrollArrow_down_rect.height);
        float y1 = scrollArrow_down_rect.yMax + links.guiManagerGeneral.standartOffset_02;

        Rect list_rect = new Rect(
            offset,
            y1,
            windowWidth - offset * 2,
            scrollArrow_up_rect.yMin - y1 - links.guiManagerGeneral.standartOffset_02
            );

        // The list rect in screen coordinates, stored in a field.
        changeBrandWindowBrandsList_rect = new Rect(changeBrandWindow_rect.xMin + list_rect.xMin, changeBrandWindow_rect.yMin + list_rect.yMin, list_rect.width, list_rect.height);

        // BRANDS
        float brandHeight = 63 * links.guiManager.ratio;

        // Counts each brand, plus the collection count of every brand whose
        // opened_changeCollectionWindow flag is set. That flag is the one the collection picker
        // toggles. Example: three brands, one of them opened with 4 collections, gives 7.
        int brandsCount = 0;
        foreach (Brand brand_f in brands)
        {
            brandsCount++;

            if (brand_f.opened_changeCollectionWindow)
            {
                brandsCount += brand_f.collections.Count;
            }
        }
        
        // Uses the same height, overflow and offset formula as the collection picker, but with the
        // changeBrand scroll fields.
        float brandsListHeight = brandHeight * brandsCount + links.guiManagerGeneral.standartOffset_03 * (brandsCount - 1);
        float y = brandsListHeight - list_rect.height;
        links.guiManagerGeneral.changeBrand_list_scrollHeight = y;
        float list_offset = y > 0 ? Mathf.Clamp(brandsListHeight * links.guiManagerGeneral.changeBrand_list_scrollValue, 0, y) : 0;

        // Disabled under the same anyChangeCollectionDialogOpened condition and restored by
        // EnableGUI at the end.
        GUIState prevState = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(changeBrandWindow_rect);

        GUI.BeginGroup(changeBrandWindow_rect, string.Empty, styles.window);

        // Hold-to-scroll strips, same as in the collection picker: the bottom strip uses direction
        // -1 and the top strip direction 1.
        if (links.guiManagerGeneral.ShowButton_InputMouse(scrollArrow_up_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,

            new Rect(scrollArrow_up_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrow_up_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true, new Rect[] { changeBrandWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, links.guiManagerGeneral.changeBrand_list_scrollHeight);
        }
        if (links.guiManagerGeneral.ShowButton_InputMouse(scrollArrow_down_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,

            new Rect(scrollArrow_down_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollArrow_down_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true, new Rect[] { changeBrandWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, links.guiManagerGeneral.changeBrand_list_scrollHeight);
        }

        links.guiManagerGeneral.ShowLabel(description_current_rect, Translator.GetString("Выберите фабрику, в которую хотите\nдобавить коллекцию"), "434343", 48, TextAnchor.UpperLeft);

        GUI.DrawTexture(separator_list_rect, guitextures.separator, ScaleMode.StretchToFill);

        GUI.BeginGroup(list_rect);

        // Rows start at minus the scroll offset. Every row flips isLinePair, so the stripes
        // alternate.
        float brandsPosY = 0 - list_offset;
        bool isLinePair = false;

        // Every brand gets a row. No filter is applied.
        for (int i = 0; i < brands.Count; i++)
        {
            Brand brand = brands[i];

            bool isPaired = !isLinePair;
            isLinePair = isPaired;

            Rect btn_brand_rect = new Rect(0, brandsPosY + links.guiManagerGeneral.standartOffset_03, list_rect.width, brandHeight);
            // Writes the same rect_changeCollectionWindow field the collection picker uses, now
            // measured against this window's rects.
            brand.rect_changeCollectionWindow = GetWorldRect(new Rect[] { changeBrandWindow_rect, list_rect }, btn_brand_rect);

            brandsPosY = btn_brand_rect.yMax;

            // если элемент находится в видимых границах отрисовываем его
            if (brandsPosY > 0 && (btn_brand_rect.yMin < list_rect.height))
            {
                if (isPaired)
                    GUI.DrawTexture(btn_brand_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

                // A brand click is ignored while onScroll is set, so a drag to scroll does not
                // pick a brand.
                if (links.guiManagerGeneral.ShowButton(btn_brand_rect, null, brand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, btn_brand_rect.width - 30 * links.guiManager.ratio, btn_brand_rect.height), false) && !links.guiManagerGeneral.onScroll)
                {
                    ChangeBrandWindow_BrandItem_Click(brand);
                }
            }
        }
        GUI.EndGroup();

        // Cancel in the bottom-left corner, add-brand in the bottom-right.
        if (links.guiManagerGeneral.ShowButton(btn_ok_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            ChangeBrandWindow_CancelButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(btn_addBrand_rect, Translator.GetString("Добавить фабрику"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            ChangeBrandWindow_AddBrand_Click();
        }

        GUI.EndGroup();
        links.guiManager.EnableGUI(prevState);
    }

    // TILE
    public static void CreateContextMenuForTile()
    {
        // Assigns a new 13-row menu to the static GUIManager.contextMenuTile. Each row pairs a
        // translated label with a ContextMenuEntry. SelectItemInContextMenuForTile dispatches on
        // that entry, not on the row's position, so the rows can be reordered without changing
        // behaviour.
        GUIManager.contextMenuTile = new ContextMenu(
            new ContextMenuRow(Translator.GetString("Повернуть плитку"), ContextMenuEntry.RotateTile),
            new ContextMenuRow(Translator.GetString("Удалить плитку"), ContextMenuEntry.DeleteTile),
            new ContextMenuRow(Translator.GetString("Редактировать стену"), ContextMenuEntry.EditWallLayout),
            new ContextMenuRow(Translator.GetString("Замостить ряд"), ContextMenuEntry.FillRow),
            new ContextMenuRow(Translator.GetString("Замостить ряд на всех стенах"), ContextMenuEntry.FillRowAllWalls),
            new ContextMenuRow(Translator.GetString("Замостить столбец"), ContextMenuEntry.FillColumn),
            new ContextMenuRow(Translator.GetString("Замостить всю стену этой плиткой"), ContextMenuEntry.FillWall),
            new ContextMenuRow(Translator.GetString("Сбросить раскладку на стандартную"), ContextMenuEntry.ResetLayoutToStandart),
            new ContextMenuRow(Translator.GetString("Сбросить раскладку полностью"), ContextMenuEntry.ResetLayoutToClear),
            new ContextMenuRow(Translator.GetString("Изменить ориентацию раскладки"), ContextMenuEntry.TurnLayoutOrientation),
            new ContextMenuRow(Translator.GetString("Настройка швов"), ContextMenuEntry.SetIntervals),
            new ContextMenuRow(Translator.GetString("Сместить ряд"), ContextMenuEntry.MoveRow),
            new ContextMenuRow(Translator.GetString("Скрыть стену"), ContextMenuEntry.HideWall)
            );
    }

    /// <summary>
    /// Carries out a chosen menu row through a chain of independent if checks on its single entry.
    /// Each action uses layouter.selectedTile, except HideWall, which uses layouter.selectedWall.
    /// The menu is closed at the end for every entry, including one that matches no branch.
    /// </summary>
    private void SelectItemInContextMenuForTile(ContextMenuRow _row)
    {
        if (_row.entry == ContextMenuEntry.RotateTile)
        {
            links.layouter.RotateTile(links.layouter.selectedTile, 360);
        }

        if (_row.entry == ContextMenuEntry.DeleteTile)
        {
            // Deletion depends on the tile kind. A vertical border tile removes its whole border
            // row on its wall. A horizontal border tile opens a window instead of deleting.
            if (links.layouter.selectedTile.tileType == TileType.VerticalBorder)
            {
                links.layouter.RemoveBorderRow(links.layouter.selectedTile.tileWall, links.layouter.selectedTile.borderRow);
            }

            else if (links.layouter.selectedTile.tileType == TileType.HorizontalBorder)
            {
                // The tile is stored in hitTile_global before the window opens.
                links.inputManager.hitTile_global = links.layouter.selectedTile;
                links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(true);
            }

            else if (links.layouter.selectedTile.borderAlign == BorderAlign.None && links.layouter.selectedTile.isOneBorder == false && links.layouter.selectedTile.isOverDecor == false && links.layouter.selectedTile.isEstrella == false)
            {
                links.layouter.DeleteFaceTile_ContextMenu(links.layouter.selectedTile);
            }

            else
            {
                links.layouter.DeleteTile(links.layouter.selectedTile);
            }
        }

        if (_row.entry == ContextMenuEntry.EditWallLayout)
        {
            links.guiManager.OpenCloseEditWallLayoutWindow(true);
        }

        if (_row.entry == ContextMenuEntry.MoveRow)
        {
            links.guiManager.OpenCloseMoveRowWindow(true);
        }

        if (_row.entry == ContextMenuEntry.FillRow)
        {
            // Estrella is checked before over-decor, so a tile flagged as both takes the estrella
            // route. FillColumn below uses the same order.
            if (links.layouter.selectedTile.isEstrella)
            {
                links.layouter.FillRowByExample_Estrella(links.layouter.selectedTile);
            }

            else if (links.layouter.selectedTile.isOverDecor)
            {
                links.layouter.FillRowByExample_OverDecor(links.layouter.selectedTile);
            }

            else
            {
                links.layouter.FillRowByExample(links.layouter.selectedTile);
            }
        }

        if (_row.entry == ContextMenuEntry.FillRowAllWalls)
        {
            // For estrella or over-decor tiles this entry does nothing, although the menu still
            // closes.
            if (!links.layouter.selectedTile.isEstrella && !links.layouter.selectedTile.isOverDecor)
            {
                links.layouter.FillRowByExampleForAllWalls(links.layouter.selectedTile);
            }
        }

        if (_row.entry == ContextMenuEntry.FillColumn)
        {
            if (links.layouter.selectedTile.isEstrella)
            {
                links.layouter.FillColumnByExample_Estrella(links.layouter.selectedTile);
            }

            else if (links.layouter.selectedTile.isOverDecor)
            {
                links.layouter.FillColumnByExample_OverDecor(links.layouter.selectedTile);
            }

            else
            {
                links.layouter.FillColumnByExample(links.layouter.selectedTile);
            }
        }

        if (_row.entry == ContextMenuEntry.FillWall)
        {
            // Fills the selected tile's own wall. The extra argument is true.
            links.layouter.FillWallByExample(links.layouter.selectedTile, links.layouter.selectedTile.tileWall, true);
        }

        if (_row.entry == ContextMenuEntry.ResetLayoutToStandart)
        {
            // Both reset entries open the same warning. resetLayoutFull is set first: false for
            // the standard layout, true for a full clear.
            links.layouter.resetLayoutFull = false;
            links.guiManager.OpenCloseWarningResetLayout(true);
        }

        if (_row.entry == ContextMenuEntry.ResetLayoutToClear)
        {
            links.layouter.resetLayoutFull = true;
            links.guiManager.OpenCloseWarningResetLayout(true);
        }

        if (_row.entry == ContextMenuEntry.TurnLayoutOrientation)
        {
            // Orientation change also clears resetLayoutFull before opening its own warning
            // window.
            links.layouter.resetLayoutFull = false;
            links.guiManager.OpenCloseWarningTurnOrientationWindow(true);
        }

        if (_row.entry == ContextMenuEntry.SetIntervals)
        {
            links.guiManager.OpenCloseIntervalsSettingsWindow(true);
        }

        if (_row.entry == ContextMenuEntry.HideWall)
        {
            // Hides layouter.selectedWall through the camera manager, not the wall stored on the
            // selected tile.
            links.cameraManager.SetVisibilityWall(links.layouter.selectedWall, false);
        }

        // Runs after any branch, so every selection closes the menu.
        links.guiManager.OpenCloseContextMenu(false);
    }

}
