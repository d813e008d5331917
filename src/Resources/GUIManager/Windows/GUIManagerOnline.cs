/*
 * Draws several immediate-mode GUI windows for the online GUI manager: a bug-report form, an image
 * viewer for a collection's renders, a scrollable brand picker, a project-code window with save
 * and load controls, and a tile context menu. Each Show method is meant to run inside a GUI pass;
 * it rebuilds its layout from screen size and shared state on every call, then draws inside a GUI
 * group. Form text, scroll positions, selections and window flags live on objects reached through
 * links (guiManager, parser, layouter, social, saver), so values persist between frames and across
 * window openings. Buttons either change that shared state directly or start coroutines. The
 * context menu is built once by a static method, then filtered and positioned for the clicked tile
 * on each draw.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

    #region Функции окна ввода данных для отправки отчёта об ошибке

    /// <summary>
    /// Draws the bug-report form centred on screen, edits the four reporter fields stored on
    /// guiManager, and on Send mails them to the support address.
    /// </summary>
    private void ShowBugReportFormWindow() {
        // The fade is skipped while the wait window is shown.
        if ( !links.guiManager.onShowWaitWindow ) {
            links.guiManager.FadeGUI();
        }
        float windowWidth = 400f;
        float windowHeight = 550f;
        // Centres a fixed 400x550 window; on a 1920x1080 screen its origin is (760, 265).
        Rect window_rect = new Rect( Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight );
        GUI.BeginGroup( window_rect, string.Empty, styles.window );

        Rect title_rect = new Rect( 0f, 5f, windowWidth, 50f );
        float offset_LeftSide_01 = 20f;
        float offset_Vertical_small = 7f;
        float offset_Vertical_small_01 = 3f;
        float label_height = 18f;
        float textField_height = 25f;
        float fieldsWidth_Temp = 350f;
        // Each label sits 7 below the previous field and each field 3 below its label. With the
        // title ending at 55: name label 62-80, field 83-108, mail label 115-133, field 136-161,
        // phone label 168-186, field 189-214, comment label 221-239, and the 175-high comment area
        // 242-417.
        Rect nameLabel_rect = new Rect( offset_LeftSide_01, title_rect.yMax + offset_Vertical_small, fieldsWidth_Temp, label_height );
        Rect nameTextField_rect = new Rect( offset_LeftSide_01, nameLabel_rect.yMax + offset_Vertical_small_01, fieldsWidth_Temp, textField_height );
        Rect mailLabel_rect = new Rect( offset_LeftSide_01, nameTextField_rect.yMax + offset_Vertical_small, fieldsWidth_Temp, label_height );
        Rect mailTextField_rect = new Rect( offset_LeftSide_01, mailLabel_rect.yMax + offset_Vertical_small_01, fieldsWidth_Temp, textField_height );
        Rect phoneLabel_rect = new Rect( offset_LeftSide_01, mailTextField_rect.yMax + offset_Vertical_small, fieldsWidth_Temp, label_height );
        Rect phoneTextField_rect = new Rect( offset_LeftSide_01, phoneLabel_rect.yMax + offset_Vertical_small_01, fieldsWidth_Temp, textField_height );
        Rect commentLabel_rect = new Rect( offset_LeftSide_01, phoneTextField_rect.yMax + offset_Vertical_small, fieldsWidth_Temp, label_height );
        Rect commentTextField_rect = new Rect( offset_LeftSide_01, commentLabel_rect.yMax + offset_Vertical_small_01, fieldsWidth_Temp, textField_height * 7f );
        // Send is anchored 5 from the bottom-right corner of the window, and Cancel sits 5 to its
        // left with the same width and height.
        Rect send_rect = new Rect( window_rect.width - 120f - 5f, window_rect.height - mainButton_height - 5f, 120f, mainButton_height );
        Rect cancel_rect = new Rect( send_rect.xMin - 120f - 5f, send_rect.yMin, 120f, mainButton_height );

        GUI.Label( title_rect, Translator.GetString( "Сообщение об ошибке" ), styles.label_06 );
        GUI.Label( nameLabel_rect, Translator.GetString( "Представьтесь, пожалуйста:" ), styles.label_01 );
        // Field values are written back to guiManager every pass, so text survives closing and
        // reopening the form.
        links.guiManager.bugreporterName = GUI.TextField( nameTextField_rect, links.guiManager.bugreporterName, styles.textField_02 );
        GUI.Label( mailLabel_rect, Translator.GetString( "Куда отправить ответ:" ), styles.label_01 );
        links.guiManager.bugreporterMail = GUI.TextField( mailTextField_rect, links.guiManager.bugreporterMail, styles.textField_02 );
        GUI.Label( phoneLabel_rect, Translator.GetString( "Ваш номер телефона:" ), styles.label_01 );
        links.guiManager.bugreporterPhone = GUI.TextField( phoneTextField_rect, links.guiManager.bugreporterPhone, styles.textField_02 );
        GUI.Label( commentLabel_rect, Translator.GetString( "Опишите ошибку:" ), styles.label_01 );
        links.guiManager.bugreporterComment = GUI.TextArea( commentTextField_rect, links.guiManager.bugreporterComment, styles.textField_02 );

        // Очистка полей при нажатии на них.
        Vector2 mousePosition = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
        // Input.mousePosition has its origin at the bottom-left, so the line above flips Y to
        // match GUI coordinates before hit-testing against the fields.
        if ( Input.GetMouseButtonDown( 0 ) ) {
            // Each field is cleared only on the first click into it; the flag stops later clicks
            // from wiping text the user has typed.
            if ( !bugreporterMail_reseted ) {
                // Field rects are local to the group, so the window origin is added to compare
                // them with the screen-space mouse position.
                if ( new Rect( window_rect.xMin + mailTextField_rect.xMin, window_rect.yMin + mailTextField_rect.yMin, mailTextField_rect.width, mailTextField_rect.height ).Contains( mousePosition ) ) {
                    links.guiManager.bugreporterMail = string.Empty;
                    bugreporterMail_reseted = true;
                }
            }
            if ( !bugreporterName_reseted ) {
                if ( new Rect( window_rect.xMin + nameTextField_rect.xMin, window_rect.yMin + nameTextField_rect.yMin, nameTextField_rect.width, nameTextField_rect.height ).Contains( mousePosition ) ) {
                    links.guiManager.bugreporterName = string.Empty;
                    bugreporterName_reseted = true;
                }
            }
            if ( !bugreporterPhone_reseted ) {
                if ( new Rect( window_rect.xMin + phoneTextField_rect.xMin, window_rect.yMin + phoneTextField_rect.yMin, phoneTextField_rect.width, phoneTextField_rect.height ).Contains( mousePosition ) ) {
                    links.guiManager.bugreporterPhone = string.Empty;
                    bugreporterPhone_reseted = true;
                }
            }
            if ( !bugreporterComment_reseted ) {
                if ( new Rect( window_rect.xMin + commentTextField_rect.xMin, window_rect.yMin + commentTextField_rect.yMin, commentTextField_rect.width, commentTextField_rect.height ).Contains( mousePosition ) ) {
                    links.guiManager.bugreporterComment = string.Empty;
                    bugreporterComment_reseted = true;
                }
            }
        }

        // Ограничение длины вводимых символов в полях.
        if ( links.guiManager.bugreporterMail.Length > maxStringLength_01 ) {
            // Cuts over-long text back to exactly maxStringLength_01 characters but keeps the last
            // one typed: with a limit of 50 and a 52-character string, Remove(49, 2) drops indices
            // 49 and 50, leaving 50 characters.
            links.guiManager.bugreporterMail = links.guiManager.bugreporterMail.Remove( maxStringLength_01 - 1, ( links.guiManager.bugreporterMail.Length - maxStringLength_01 ) );
        }
        if ( links.guiManager.bugreporterName.Length > maxStringLength_01 ) {
            links.guiManager.bugreporterName = links.guiManager.bugreporterName.Remove( maxStringLength_01 - 1, ( links.guiManager.bugreporterName.Length - maxStringLength_01 ) );
        }
        if ( links.guiManager.bugreporterPhone.Length > maxStringLength_01 ) {
            links.guiManager.bugreporterPhone = links.guiManager.bugreporterPhone.Remove( maxStringLength_01 - 1, ( links.guiManager.bugreporterPhone.Length - maxStringLength_01 ) );
        }
        // The comment area has its own, separate limit, maxStringLength_02.
        if ( links.guiManager.bugreporterComment.Length > maxStringLength_02 ) {
            links.guiManager.bugreporterComment = links.guiManager.bugreporterComment.Remove( maxStringLength_02 - 1, ( links.guiManager.bugreporterComment.Length - maxStringLength_02 ) );
        }

        if ( GUI.Button( send_rect, Translator.GetString( "Отправить" ), styles.standartOrangeButton_02 ) ) {
            // The body is the translated header, then name, e-mail and phone lines, then the free
            // comment with no trailing newline.
            string mailBody = Translator.GetString( "Сообщение об ошибке №0\n" );
            mailBody += Translator.GetString( "Имя: " ) + links.guiManager.bugreporterName + "\n";
            mailBody += Translator.GetString( "E-mail: " ) + links.guiManager.bugreporterMail + "\n";
            mailBody += Translator.GetString( "Телефон: " ) + links.guiManager.bugreporterPhone + "\n";
            mailBody += links.guiManager.bugreporterComment;
            // Uses the translated title as the subject and settingsManager.supportMail as the
            // recipient.
            links.requester.SendMailAsRequest( links.settingsManager.supportMail, Translator.GetString( "Сообщение об ошибке" ), mailBody );
            // The form is closed before the post-info window opens; the typed fields stay on
            // guiManager and are not cleared here.
            links.guiManager.OpenCloseBugReportFormWindow( false );
            links.guiManager.OpenCloseBugReportPostInfoWindow( true );
        }

        // Cancel only closes the form and keeps any entered text for the next opening.
        if ( GUI.Button( cancel_rect, Translator.GetString( "Отмена" ), styles.standartBlueButton_02 ) ) {
            links.guiManager.OpenCloseBugReportFormWindow( false );
        }

        // Closes the group opened above; every Begin must be matched, or later GUI drawing is
        // offset.
        GUI.EndGroup();
    }

    #endregion

    #region Функции окна рендера

    /// <summary>
    /// Shows the selected collection's current render, scaled to fit the screen, with a close
    /// button and, when there are several images, prev/next zones that load neighbouring images.
    /// </summary>
    private void ShowRenderWindow() {
        if ( !links.guiManager.onShowWaitWindow ) {
            links.guiManager.FadeGUI();
        }
        // The image is looked up by currentImageUri; it may be null while still unloaded, which
        // the branch below handles.
        Texture2D image = links.parser.selectedCollection.collectionImages[ links.parser.selectedCollection.currentImageUri ];
        float imageWidth = 0f;
        float imageHeight = 0f;
        // When there is no image, a 500x300 placeholder size and the window background texture are
        // used instead.
        if ( image != null ) {
            imageWidth = image.width;
            imageHeight = image.height;
        } else {
            imageWidth = 500f;
            imageHeight = 300f;
            image = styles.background_01.normal.background;
        }

        // The image may take up to the screen minus 100 horizontally and minus 60 vertically.
        float minWidth = Screen.width - 100f;
        float minHeight = Screen.height - 60f;
        float fitX = imageWidth - minWidth;
        float fitY = imageHeight - minHeight;

        // Scaling happens only when the image is too big in some direction, and the axis that
        // overflows most is fitted. On 1920x1080 the area is 1820x1020; a 2000x1000 image gives
        // ratios 1.099 and 0.980, so width becomes 1820 and height 1000*1820/2000 = 910. Small
        // images are never enlarged.
        if ( fitX > 0 || fitY > 0 ) {
            if ( imageWidth / minWidth >= imageHeight / minHeight ) {
                imageWidth = minWidth;
                imageHeight = imageHeight * ( imageWidth / image.width );
            } else {
                imageHeight = minHeight;
                imageWidth = imageWidth * ( imageHeight / image.height );
            }
        }

        // Adds 50 on each side for the arrow zones and 20 above and below the image.
        float windowWidth = imageWidth + 100f;
        float windowHeight = imageHeight + 40f;
        Rect window_rect = new Rect( Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight );
        GUI.BeginGroup( window_rect, string.Empty, styles.window );

        float offset_bothSides = 50f;
        float arrowButton_width = 40f;
        Rect imageRect = new Rect( offset_bothSides, 20f, imageWidth, imageHeight );
        // The left click zone is 40 wide and spans the full window height; its arrow graphic is
        // 126 high (40*3.15) and centred vertically.
        Rect imageButton_horizontal_lenght = new Rect( 0f, 0f, arrowButton_width, window_rect.height ); //Prev image button.
        float imageButton_vertical_lenght = arrowButton_width * 3.15f;
        Rect imageButtonArrow_left_rect = new Rect( imageButton_horizontal_lenght.xMin + 5f, imageButton_horizontal_lenght.yMin + imageButton_horizontal_lenght.height / 2f - imageButton_vertical_lenght / 2f, imageButton_horizontal_lenght.width, imageButton_vertical_lenght );
        // The right zone starts at the image's right edge and mirrors the left one.
        Rect imageButton_right_rect = new Rect( imageRect.xMax, imageButton_horizontal_lenght.yMin, imageButton_horizontal_lenght.width, imageButton_horizontal_lenght.height ); //Next image button.
        Rect imageButtonArrow_right_rect = new Rect( imageButton_right_rect.xMin + 5f, imageButtonArrow_left_rect.yMin, imageButtonArrow_left_rect.width, imageButtonArrow_left_rect.height );

        GUI.DrawTexture( imageRect, image );
        // The close button sits inside the image's top-right corner, inset by 15.
        Rect closeButton_rect = new Rect( imageRect.xMax - closeButton_width - 15f, imageRect.yMin + 15f, closeButton_width, closeButton_height );

        if ( GUI.Button( closeButton_rect, string.Empty, styles.closeButton ) ) {
            // Closing goes through a coroutine on guiManager, so the window may stay visible for
            // some frames after the click.
            StartCoroutine( links.guiManager.OpenCloseRenderWindow( false ) );
        }

        // With a single image the arrows are neither drawn nor clickable.
        if ( links.parser.selectedCollection.collectionImageUris.Count > 1 ) {
            // -1 means neither zone is hovered; hovering switches that arrow's texture.
            int selectedArrowButton = -1;
            Vector2 mousePosition = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
            if ( new Rect( window_rect.xMin + imageButton_horizontal_lenght.xMin, window_rect.yMin + imageButton_horizontal_lenght.yMin, imageButton_horizontal_lenght.width, imageButton_horizontal_lenght.height ).Contains( mousePosition ) ) {
                selectedArrowButton = 0;
            }
            if ( new Rect( window_rect.xMin + imageButton_right_rect.xMin, window_rect.yMin + imageButton_right_rect.yMin, imageButton_right_rect.width, imageButton_right_rect.height ).Contains( mousePosition ) ) {
                selectedArrowButton = 1;
            }

            int prevImageUri = links.parser.selectedCollection.currentImageUri - 1;
            int nextImageUri = links.parser.selectedCollection.currentImageUri + 1;
            // Indices wrap around. With 4 images and current 0, prev is 3 and next 1; with current
            // 3, next becomes 0.
            if ( prevImageUri < 0 ) {
                prevImageUri = links.parser.selectedCollection.collectionImageUris.Count - 1;
            }
            if ( nextImageUri >= links.parser.selectedCollection.collectionImageUris.Count ) {
                nextImageUri = 0;
            }

            // The zones are invisible buttons (GUIStyle.none) and the arrow textures are drawn on
            // top of them.
            if ( GUI.Button( imageButton_horizontal_lenght, string.Empty, GUIStyle.none ) ) {
                StartCoroutine( links.parser.LoadRenderImage( links.parser.selectedCollection, false, prevImageUri, false, true ) );
            }
            // Left arrow uses texture 1 when hovered, else 0; the right arrow uses 3 or 2.
            GUI.DrawTexture( imageButtonArrow_left_rect, guitextures.rendersArrows[ selectedArrowButton == 0 ? 1 : 0 ], ScaleMode.ScaleToFit );

            if ( GUI.Button( imageButton_right_rect, string.Empty, GUIStyle.none ) ) {
                StartCoroutine( links.parser.LoadRenderImage( links.parser.selectedCollection, false, nextImageUri, false, true ) );
            }
            GUI.DrawTexture( imageButtonArrow_right_rect, guitextures.rendersArrows[ selectedArrowButton == 1 ? 3 : 2 ], ScaleMode.ScaleToFit );
        }
        GUI.EndGroup();
    }

    #endregion

    #region Функции окна выбора фабрики

    /// <summary>
    /// Draws the brand picker: a title, up and down scroll buttons, a clipped and scrolled list of
    /// brands, and Cancel and Add brand buttons, with clicks routed to the ChangeBrandWindow_*
    /// handlers.
    /// </summary>
    private void ShowChangeBrandWindow() {
        List<Brand> brands_temp = new List<Brand>();
        // While the edit-collection window is open the temporary brand list is shown instead of
        // the main one.
        if ( links.guiManager.onShowEditCollectionWindow ) {
            brands_temp = links.parser.brandsTemp_01;
        } else {
            brands_temp = links.parser.brands;
        }

        // Работа позиций элементов окна по размеру экрана.
        float offset_01 = 45f * links.guiManager.ratio;
        // Sizes scale with guiManager.ratio; the width is clamped between 1 and the shared window
        // maximum.
        float windowWidth = Mathf.Clamp( 1200f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth );
        float windowHeight = Screen.height - 100f * links.guiManager.ratio;
        float searchBrandButton_height = 85f * links.guiManager.ratio;
        // The window rect is kept in a field, so other code can read the window's screen position.
        changeBrandWindow_rect = new Rect( Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight );
        Rect title_rect = new Rect( offset_01, offset_01, windowWidth - offset_01 * 2f, 115f * links.guiManager.ratio );
        Rect cancelButton_rect = new Rect( offset_01, changeBrandWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - offset_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01 );
        Rect addBrandButton_rect = new Rect( windowWidth - links.guiManagerGeneral.standartButton_width_01 - offset_01, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01 );
        Rect separator_rect = new Rect( offset_01, addBrandButton_rect.yMin - ( 35f * links.guiManager.ratio ) - 2f, windowWidth - offset_01 * 2f, 2f );
        Rect searchButton_rect = new Rect( title_rect.xMin, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, ( windowWidth - offset_01 * 2f ), searchBrandButton_height );
        Rect downScrollButton_rect = new Rect( searchButton_rect.xMin, separator_rect.yMin - searchBrandButton_height - links.guiManagerGeneral.standartOffset_02, searchButton_rect.width, searchButton_rect.height );
        float brandsListRect_global_y = searchButton_rect.yMax + links.guiManagerGeneral.standartOffset_02;
        // The list fills the space between the top scroll button and the bottom one, with
        // standartOffset_02 gaps.
        Rect brandsList_rect = new Rect( offset_01, brandsListRect_global_y, ( windowWidth - offset_01 * 2f ), downScrollButton_rect.yMin - brandsListRect_global_y - links.guiManagerGeneral.standartOffset_02 );
        // A screen-space copy of the list area is kept in a field, built from the window origin
        // plus the local list rect.
        changeBrandWindowBrandsList_rect = new Rect( changeBrandWindow_rect.xMin + brandsList_rect.xMin, changeBrandWindow_rect.yMin + brandsList_rect.yMin, brandsList_rect.width, brandsList_rect.height );

        // Работа окна по прокрутке списка коллекций.
        float brandItem_height = 63f * links.guiManager.ratio;
        float listAll_height = 0f;
        int itemsCount = 0;
        // Each brand counts as one row, plus one row per collection when it is expanded. Three
        // brands with one expanded holding 4 collections give 7 rows.
        foreach ( Brand br in brands_temp ) {
            itemsCount += 1;
            if ( br.opened_changeCollectionWindow ) {
                itemsCount += br.collections.Count;
            }
        }
        // Height of all rows plus gaps between them. At ratio 1 with a gap of 5, 7 rows give 7*63
        // + 6*5 = 471.
        listAll_height = ( brandItem_height * itemsCount ) + ( links.guiManagerGeneral.standartOffset_03 * ( itemsCount - 1f ) );
        float max_scrollAreaValue = listAll_height - brandsList_rect.height;
        // The scrollable overflow is stored for ScrollList; it is zero or negative when everything
        // fits.
        changeBrand_list_scrollHeight = max_scrollAreaValue;
        // changeBrand_list_scrollValue acts as a fraction of the total list height, turned into a
        // pixel offset clamped to the overflow. With 471 total, a 300-high list and a value of
        // 0.5, the offset is min(235.5, 171) = 171.
        float scrollAreaValue = ( max_scrollAreaValue > 0 ? Mathf.Clamp( listAll_height * changeBrand_list_scrollValue, 0, max_scrollAreaValue ) : 0 );
        // Input is disabled while a change-collection dialog is open; the returned state must be
        // passed to EnableGUI at the end of this method.
        GUIState guiState = links.guiManager.DisableGUI( anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02 );
        GUI.BeginGroup( changeBrandWindow_rect, string.Empty, styles.window );

        // Кнопки прокрутки списка в окне.
        if ( links.guiManagerGeneral.ShowButton_InputMouse( downScrollButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect( downScrollButton_rect.width / 2f - ( 400f * links.guiManager.ratio ) / 2f, ( downScrollButton_rect.height / 2f - ( 48 * links.guiManager.ratio ) / 2f ), 400f * links.guiManager.ratio, 48f * links.guiManager.ratio ), new Rect(), true, changeBrandWindow_rect ) ) {
            // The bottom button scrolls with direction -1 and the top one with +1; speed times
            // deltaTime keeps scrolling independent of frame rate while the button is held.
            links.guiManagerGeneral.ScrollList( ref changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, changeBrand_list_scrollHeight );
        }
        if ( links.guiManagerGeneral.ShowButton_InputMouse( searchButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect( searchButton_rect.width / 2f - ( 400f * links.guiManager.ratio ) / 2f, ( searchButton_rect.height / 2f - ( 48 * links.guiManager.ratio ) / 2f ), 400f * links.guiManager.ratio, 48f * links.guiManager.ratio ), new Rect(), true, changeBrandWindow_rect ) ) {
            links.guiManagerGeneral.ScrollList( ref changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, changeBrand_list_scrollHeight );
        }

        // Инфо-надпись в окне.
        links.guiManagerGeneral.ShowLabel( title_rect, Translator.GetString( "Выберите фабрику, в которую хотите\nдобавить коллекцию" ), "434343", 48, TextAnchor.UpperLeft );

        // Разделитель.
        GUI.DrawTexture( separator_rect, guitextures.separator );

        // Отображение списка коллекций.
        #region Отображение списка коллекций
        GUI.BeginGroup( brandsList_rect );
        // Rows are laid out from the scroll offset upward, so scrolled-away rows get negative Y.
        float prev_y = 0f - scrollAreaValue;
        bool fon = false;
        for ( int i = 0; i < brands_temp.Count; i++ ) {
            Brand bData = brands_temp[ i ];
            // Shading alternates starting with the first row, which gets the title background, the
            // second none, and so on.
            bool fon_temp = !fon;
            fon = fon_temp;

            Rect brandItem_rect = new Rect( 0f, prev_y + links.guiManagerGeneral.standartOffset_03, brandsList_rect.width, brandItem_height );
            // Each brand's screen rect is updated even when the row is off-screen, so code reading
            // rect_changeCollectionWindow sees current positions.
            bData.rect_changeCollectionWindow = GetWorldRect( new Rect[] { changeBrandWindow_rect, brandsList_rect }, brandItem_rect );
            prev_y = brandItem_rect.yMax;

            // Only rows overlapping the visible list area are drawn and clickable.
            if ( brandItem_rect.yMax > 0 && brandItem_rect.yMin < brandsList_rect.height ) {
                if ( fon_temp ) {
                    GUI.DrawTexture( brandItem_rect, guitextures.window_title_background );
                }
                // Clicks are ignored while the list is being scrolled, so releasing a scroll
                // gesture does not pick a brand.
                if ( links.guiManagerGeneral.ShowButton( brandItem_rect, null, bData.brandName, null, "646464", 48, TextAnchor.MiddleLeft, new Rect(), new Rect( 30f * links.guiManager.ratio, 0f, brandItem_rect.width - 30f * links.guiManager.ratio, brandItem_rect.height ) ) && !links.guiManagerGeneral.onScroll ) {
                    ChangeBrandWindow_BrandItem_Click( bData );
                }
            }
        }
        GUI.EndGroup();
        #endregion

        // Нижние кнопки в окне.
        if ( links.guiManagerGeneral.ShowButton( cancelButton_rect, Translator.GetString( "Отменить" ), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter ) ) {
            ChangeBrandWindow_CancelButton_Click();
        }
        if ( links.guiManagerGeneral.ShowButton( addBrandButton_rect, Translator.GetString( "Добавить фабрику" ), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter ) ) {
            ChangeBrandWindow_AddBrand_Click();
        }

        GUI.EndGroup();
        // Restores the GUI state saved by DisableGUI, after the window group is closed.
        links.guiManager.EnableGUI( guiState );
    }

    #endregion

    #region Функции окна показа кода проекта Mirator Syravia Project Code Window
    /// <summary>
    /// Shows the project code and link for copying, downloading or mailing, and controls to save a
    /// work project and to load one by typed index.
    /// </summary>
    private void ShowSyraviaProjectCodeWindow() {
        float windowWidth = 600f;
        float windowHeight = 450f;
        float offset_oneSide = 20f;
        float offset_between = 5f;

        Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);

        Rect projectCodeLabelRect = new Rect(offset_oneSide, 20f, windowRect.width - offset_oneSide * 2f, 30f);

        // Fields stack downward from the code label with 5-pixel gaps; the e-mail label below gets
        // a doubled gap.
        Rect projectLinkFieldLabelRect = new Rect(projectCodeLabelRect.xMin, projectCodeLabelRect.yMax + offset_between, projectCodeLabelRect.width, 25f);
        Rect projectLinkFieldRect = new Rect(projectLinkFieldLabelRect.xMin, projectLinkFieldLabelRect.yMax, projectLinkFieldLabelRect.width, 25f);

        Rect projectUserMailFieldLabelRect = new Rect(projectLinkFieldRect.xMin, projectLinkFieldRect.yMax + offset_between + offset_between, projectLinkFieldRect.width, projectLinkFieldRect.height);
        Rect projectUserMailFieldRect = new Rect(projectUserMailFieldLabelRect.xMin, projectUserMailFieldLabelRect.yMax, projectLinkFieldLabelRect.width, 35f);

        float offset_btwtns_y = projectUserMailFieldRect.yMax + offset_between;
        float btn_height = 40f;
        float offset_icon = 34f;
        float btn_icon_btwtns_offset = 5f;
        // Copy, download and mail buttons sit in one row, separated by 5 and sized 170, 200 and
        // 180 wide.
        Rect copyButtonRect = new Rect(projectLinkFieldLabelRect.xMin, offset_btwtns_y, 170f, btn_height);
        Rect downloadButtonRect = new Rect(copyButtonRect.xMax + btn_icon_btwtns_offset, offset_btwtns_y, 200f, btn_height);
        Rect mailButtonRect = new Rect(downloadButtonRect.xMax + btn_icon_btwtns_offset, offset_btwtns_y, 180f, btn_height);

        // Icons are drawn over each button's left edge inset by 3, at a height of 34; the mail
        // icon uses two-thirds of that height and is moved 5 lower.
        Rect copyButtonIconRect = new Rect(copyButtonRect.xMin + 3f, copyButtonRect.yMin + 3f, 73f * (offset_icon / 91f), offset_icon);
        Rect downloadButtonIconRect = new Rect(downloadButtonRect.xMin + 3f, downloadButtonRect.yMin + 3f, 107f * (offset_icon / 103f), offset_icon);
        Rect mailButtonIconRect = new Rect(mailButtonRect.xMin + 3f, mailButtonRect.yMin + 3f + 5f, 88f * ((offset_icon / 1.5f) / 52f), offset_icon / 1.5f);

        Rect instructingLabelRect = new Rect(projectLinkFieldLabelRect.xMin, copyButtonRect.yMax + offset_between * 5f, projectLinkFieldLabelRect.width, 70f);

        Rect saveWorkButtonRect = new Rect(projectLinkFieldLabelRect.xMin, instructingLabelRect.yMax, 200f, btn_height);
        Rect loadWorkButtonRect = new Rect(saveWorkButtonRect.xMin, saveWorkButtonRect.yMax + 6f, saveWorkButtonRect.width, btn_height);

        Rect saveWorkIndexRect = new Rect(saveWorkButtonRect.xMax + 3f, saveWorkButtonRect.yMin, 200f, saveWorkButtonRect.height);
        Rect loadWorkIndexRect = new Rect(loadWorkButtonRect.xMax + 3f, loadWorkButtonRect.yMin, saveWorkIndexRect.width, loadWorkButtonRect.height);

        Rect closeButtonRect = new Rect(windowWidth - 34f, 2f, 32f, 32f);

        // The window is disabled while the mail post-info window is shown, and restored by
        // EnableGUI at the end.
        GUIState guiState = links.guiManager.DisableGUI(links.guiManager.onShowSyvadexDesignProjectMailPostInfoWindow);

        #region Отображение окна
        GUI.BeginGroup(windowRect, string.Empty, styles.window);

        GUI.Label(projectCodeLabelRect, Translator.GetString("Код вашего проекта:") + " " + links.social.syvadexDesignProjectIndex, styles.label_01);
        GUI.Label(projectLinkFieldLabelRect, Translator.GetString("Ссылка на ваш проект:"), styles.label_01);
        // The TextField's return value is dropped, so edits are undone next pass: the link can be
        // selected but not changed.
        GUI.TextField(projectLinkFieldRect, links.social.syvadexDesignProjectUri, styles.label_01);
        GUI.Label(projectUserMailFieldLabelRect, Translator.GetString("Введите ваш e-mail:"), styles.label_01);
        // The typed e-mail is stored on social, where the mail coroutine can read it.
        links.social.syvadexDesignProjectUserMail = GUI.TextField(projectUserMailFieldRect, links.social.syvadexDesignProjectUserMail, styles.textField);

        // Кнопка "Скопировать"
        if (GUI.Button(copyButtonRect, Translator.GetString("Скопировать в буфер"), styles.syraviaButtonForIcon_green_01)) {
            // Puts the project link, not the code, into the clipboard.
            links.general.CopyToBuffer(links.social.syvadexDesignProjectUri);
        }
        GUI.DrawTexture(copyButtonIconRect, guitextures.SyraviaButtonIcon_Copy, ScaleMode.ScaleToFit);

        // Кнопка "Скачать"
        if (GUI.Button(downloadButtonRect, Translator.GetString("Скачать версию для печати"), styles.syraviaButtonForIcon_green_01)) {
            // Download and mail run as coroutines and do not block the GUI.
            StartCoroutine(links.social.DownloadDesignProjectToDrive_Syvadex());
        }
        GUI.DrawTexture(downloadButtonIconRect, guitextures.SyraviaButtonIcon_Download, ScaleMode.ScaleToFit);

        // Кнопка "Отправить"
        if (GUI.Button(mailButtonRect, Translator.GetString("Отправить на e-mail"), styles.syraviaButtonForIcon_green_01)) {
            StartCoroutine(links.social.SendDesignProjectToMail_Syvadex());
        }
        GUI.DrawTexture(mailButtonIconRect, guitextures.SyraviaButtonIcon_Mail, ScaleMode.ScaleToFit);

        // Надпись с инфо
        GUI.Label(instructingLabelRect, Translator.GetString("Запишите ID Вашего проекта или отправьте письмо и приезжайте в любой \"Mirator Rentavan\" вашего города и наши консультанты помогут вам оформить заказ!"), styles.label_01);

        // Управление рабочим проектом

        // Сохранить
        if (GUI.Button(saveWorkButtonRect, "Сохранить рабочий проект", styles.syraviaButtonForIcon_green_01)) {
            // Starts saving with true; the resulting index shown on the next row comes from
            // saver.savedWorkProjectIndex_Syravia.
            StartCoroutine(links.saver.Save(true));
        }
        // Загрузить
        if (GUI.Button(loadWorkButtonRect, "Загрузить рабочий проект", styles.syraviaButtonForIcon_green_01)) {
            StartCoroutine(links.saver.Load());
        }
        // Отображение созданного индекса и возможность ввести индекс для загрузки
        GUI.Label(saveWorkIndexRect, links.saver.savedWorkProjectIndex_Syravia, styles.textField);
        // The index to load is typed here and kept on saver across frames.
        links.saver.workProjectIndexForLoad_Syravia = GUI.TextField(loadWorkIndexRect, links.saver.workProjectIndexForLoad_Syravia, styles.textField);

        // Close button
        if (GUI.Button(closeButtonRect, string.Empty, styles.closeButton)) {
            // The close button only changes guiManager's window flag.
            links.guiManager.OpenCloseSyraviaProjectCodeWindow(false);
        }

        GUI.EndGroup();
        #endregion

        links.guiManager.EnableGUI(guiState);
    }
    #endregion

    /// <summary>
    /// Builds the shared tile context menu once; the row order defines the indices 0-7 that
    /// SelectItemInContextMenuForTile and the icon array rely on.
    /// </summary>
    public static void CreateContextMenuForTile() {
        
        GUIManager.contextMenuTile = new ContextMenu(
            new ContextMenuRow( Translator.GetString("Замостить ряд"), ContextMenuEntry.FillRow ),
            new ContextMenuRow( Translator.GetString("Замостить ряд на всех стенах"), ContextMenuEntry.FillRowAllWalls ),
            new ContextMenuRow( Translator.GetString("Замостить столбец"), ContextMenuEntry.FillColumn ),
            new ContextMenuRow( Translator.GetString("Повернуть плитку"), ContextMenuEntry.RotateTile ),
            new ContextMenuRow( Translator.GetString("Удалить"), ContextMenuEntry.DeleteTile ),
            new ContextMenuRow( Translator.GetString("Редактировать стену"), ContextMenuEntry.EditWallLayout ),
            new ContextMenuRow( Translator.GetString("Сместить ряд"), ContextMenuEntry.MoveRow ),
            new ContextMenuRow( Translator.GetString("Скрыть стену"), ContextMenuEntry.HideWall )
        );
    }

    /// <summary>
    /// Runs the action for a chosen menu row on layouter.selectedTile and always closes the menu
    /// afterwards.
    /// </summary>
    void SelectItemInContextMenuForTile(int _index) {
        if(_index == 0) {
            // Fill row dispatches on tile kind: estrella, over-decor, or an ordinary tile.
            if (links.layouter.selectedTile.isEstrella) {
                links.layouter.FillRowByExample_Estrella(links.layouter.selectedTile);
            } else if (links.layouter.selectedTile.isOverDecor) {
                links.layouter.FillRowByExample_OverDecor(links.layouter.selectedTile);
            } else {
                links.layouter.FillRowByExample(links.layouter.selectedTile);
            }
        }
        // Filling a row on all walls applies only to ordinary tiles; for estrella or over-decor
        // tiles this choice just closes the menu.
        if (_index == 1 && !links.layouter.selectedTile.isEstrella && !links.layouter.selectedTile.isOverDecor) {
            links.layouter.FillRowByExampleForAllWalls(links.layouter.selectedTile);
        }
        if (_index == 2) {
            if(links.layouter.selectedTile.isEstrella) {
                links.layouter.FillColumnByExample_Estrella(links.layouter.selectedTile);
            } else if (links.layouter.selectedTile.isOverDecor) {
                links.layouter.FillColumnByExample_OverDecor(links.layouter.selectedTile);
            } else {
                links.layouter.FillColumnByExample(links.layouter.selectedTile);
            }
        }
        if (_index == 3) {
            links.layouter.RotateTile(links.layouter.selectedTile, 360f);
        }
        if (_index == 4) {
            // Deleting a vertical border removes its whole border row on that wall.
            if(links.layouter.selectedTile.tileType == TileType.VerticalBorder) {
                links.layouter.RemoveBorderRow(links.layouter.selectedTile.tileWall, links.layouter.selectedTile.borderRow);
            } else if(links.layouter.selectedTile.tileType == TileType.HorizontalBorder) {
                // For a horizontal border, the tile is stored in hitTile_global and a window opens
                // to choose how many walls to remove it from.
                links.inputManager.hitTile_global = links.layouter.selectedTile;
                links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(true);
            } else if(links.layouter.selectedTile.borderAlign != BorderAlign.None || links.layouter.selectedTile.isOneBorder || links.layouter.selectedTile.isOverDecor || links.layouter.selectedTile.isEstrella) {
                links.layouter.DeleteTile(links.layouter.selectedTile);
            } else {
                links.layouter.DeleteFaceTile_ContextMenu(links.layouter.selectedTile);
            }
        }
        if (_index == 5) {
            links.guiManager.OpenCloseEditWallLayoutWindow(true);
        }
        if (_index == 6) {
            links.guiManager.OpenCloseMoveRowWindow(true);
        }
        if (_index == 7) {
            // Hiding acts on layouter.selectedWall, not on the selected tile's wall.
            links.cameraManager.SetVisibilityWall(links.layouter.selectedWall, false);
        }
        links.guiManager.OpenCloseContextMenu(false);
    }

    /// <summary>
    /// Draws the tile context menu at contextMenuGuiPoint, hiding rows that do not apply to the
    /// clicked tile, and records each row's screen rect in contextMenuRects.
    /// </summary>
    void ShowContextMenuForTile() {
        Tile hittedTile = links.guiManager.tileContextMenu;

        List<int> indexesEntriesToRemove = new List<int>();

        for (int i = 0; i < GUIManager.contextMenuTile.rows.Length; i++) {
            // With no tile under the click only rows 5-7 stay: edit wall, move row and hide wall.
            if(links.guiManager.tileContextMenu == null) {
                if(i >= 0 && i < 5) {
                    indexesEntriesToRemove.Add(i);
                }
            } else {
                int rowIndex = i;

                // Fill and rotate rows (0-3) are hidden for dummy tiles and for tiles belonging to
                // a non-empty panno.
                if (rowIndex == 0 || rowIndex == 1 || rowIndex == 2 || rowIndex == 3) {
                    if (hittedTile.tic.ticIsDummy) {
                        indexesEntriesToRemove.Add(rowIndex);
                        continue;
                    }
                }

                if (rowIndex == 0 || rowIndex == 1 || rowIndex == 2 || rowIndex == 3) {
                    if (hittedTile.panno != null && hittedTile.panno.pannoTiles.Count > 0) {
                        indexesEntriesToRemove.Add(rowIndex);
                        continue;
                    }
                }
                if(rowIndex == 0 || rowIndex == 1 || rowIndex == 2) {
                    // Fill rows 0-2 are hidden for border tiles.
                    if(hittedTile.tileType == TileType.HorizontalBorder || hittedTile.tileType == TileType.VerticalBorder || hittedTile.isOneBorder) {
                        indexesEntriesToRemove.Add(rowIndex);
                        continue;
                    }
                }
                if(rowIndex == 1) {
                    // Filling a row on all walls is hidden on the floor.
                    if (hittedTile.tileWall.isFloor) {
                        indexesEntriesToRemove.Add(rowIndex);
                    }
                } else if (rowIndex == 5) {
                    // Edit wall is hidden while the edit-wall-layout window is already open.
                    if (links.guiManager.onShowEditWallLayoutWindow) {
                        indexesEntriesToRemove.Add(rowIndex);
                    }
                }
            }
        }
        // Every check ends in continue or is exclusive, so each index is added at most once and
        // the subtraction gives the exact number of visible rows.
        int allRowsCount = GUIManager.contextMenuTile.rows.Length;
        int removingRowsCount = indexesEntriesToRemove.Count;
        int showingRowsCount = allRowsCount - removingRowsCount;

        // Cleared and refilled on every pass, so the list always matches the current draw.
        links.guiManager.contextMenuRects.Clear();

        float showingListHeight = showingRowsCount * 42f;
        float localBoundaryY = links.guiManager.contextMenuGuiPoint.y;

        // If the menu would run off the bottom it opens upward, and if that overflows the top it
        // is centred on the click. On an 800-high screen, a click at y 700 with 5 rows (210 high)
        // moves the top to 490.
        if (Screen.height - localBoundaryY < showingListHeight) {
            localBoundaryY = links.guiManager.contextMenuGuiPoint.y - showingListHeight;
            if (localBoundaryY < 0) {
                localBoundaryY = links.guiManager.contextMenuGuiPoint.y - showingListHeight / 2f;
            }
        }

        Rect guiRect = new Rect(links.guiManager.contextMenuGuiPoint.x, localBoundaryY, 285f, showingListHeight);

        GUI.BeginGroup(guiRect, string.Empty);

        Rect entryRect = new Rect(0f, 0f, guiRect.width, 0f);

        for (int i = 0; i < GUIManager.contextMenuTile.rows.Length; i++) {

            bool isRow = false;
            int sourceIndex = i;

            // isRow is false here, so every entry is 42 high and uses the normal row style.
            entryRect = new Rect(entryRect.xMin, entryRect.yMin, entryRect.width, isRow ? 26f : 42f);

            // A rect is recorded for every row, hidden ones included; hidden rows do not advance
            // the position, so their rect matches the next visible row's.
            links.guiManager.contextMenuRects.Add(new Rect(guiRect.xMin + entryRect.xMin, guiRect.yMin + entryRect.yMin, entryRect.width, entryRect.height));
            ContextMenuRow entry = GUIManager.contextMenuTile.rows[i];
            // Hidden rows are skipped but keep their original index i, so the action and icon stay
            // tied to the right entry.
            if (indexesEntriesToRemove.IndexOf(i) == -1) { //Если текущий индекс не входит в список скрываемых элементов...
                if (GUI.Button(entryRect, entry.text, isRow ? styles.contextMenuTitleRow : styles.contextMenuNormalRow)) {
                    SelectItemInContextMenuForTile(i);
                }
                if (!isRow) {
                    // An icon is drawn only when the icon array has an entry at that row's index.
                    if (guitextures.contextMenuIcons.Length > sourceIndex) {
                        Rect iconRect = new Rect(entryRect.xMin, entryRect.yMin, 47f, 42f);
                        GUI.DrawTexture(iconRect, guitextures.contextMenuIcons[sourceIndex], ScaleMode.ScaleToFit);
                    }
                }
                // Only visible rows move the next entry down by one row height.
                entryRect = new Rect(entryRect.xMin, entryRect.yMax, entryRect.width, entryRect.height);
            }
        }

        GUI.EndGroup();
    }
}
