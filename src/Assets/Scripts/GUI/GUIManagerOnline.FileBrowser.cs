/*
 * Draws the file-browser window with Unity's immediate-mode GUI and turns clicks into calls on
 * links.fileBrowser, links.guiManager and the FileBrowser_* handlers. ShowFileBrowserWindow lays
 * everything out from base sizes multiplied by links.guiManager.ratio: a breadcrumb of the current
 * path, a folder column and, in TilesImages mode only, a grid of image thumbnails with scroll
 * arrows. Scroll positions are kept as factors on links.guiManager and turned into pixel offsets
 * on every pass. The scroll heights are written back to links.guiManager so the arrow buttons can
 * step the factor at a fixed pixel rate. ShowFileBrowserWindow_Old builds a fixed-pixel layout
 * that switches its list between computers, drives and folders and uses ShowVerticalScrollbar.
 * Both methods bracket their drawing with DisableGUI/EnableGUI, and both clear
 * onChangeDirectory_fileBrowser, which hides the lists for the pass on which it is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

    /// <summary>
    /// Builds every rect from scratch each time it runs, then draws and handles input in one pass.
    /// All positions inside the BeginGroup calls are local to the enclosing group, not the screen.
    /// </summary>
    private void ShowFileBrowserWindow() {
        // Only TilesImages mode shows the image grid and its arrows. Every other mode gets a
        // single, wider folder column.
        bool tilesFileBrowser = false;
        if(links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages) {
            tilesFileBrowser = true;
        }
        else {
            tilesFileBrowser = false;
        }

        // Stays empty for any mode not listed below. In TilesImages mode the vertical orientation
        // asks for the same text with one more line break so it fits a narrower window.
        string title = string.Empty;
        if(links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages) {
            if(links.guiManager.orientation == Orientation.Horizontal) {
                title = Translator.GetString("Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }
            else {
                title = Translator.GetString("Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }
        }
        else if(links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory) {
            if(links.guiManager.orientation == Orientation.Horizontal) {
                title = Translator.GetString("Выберите папку с сохранениями");
            }
            else {
                title = Translator.GetString("Выберите папку с сохранениями");
            }
        }
        else if(links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory) {
            if(links.guiManager.orientation == Orientation.Horizontal) {
                title = Translator.GetString("Выберите папку с сохранениями");
            }
            else {
                title = Translator.GetString("Выберите папку с сохранениями");
            }
        }
        else if(links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory) {
            if(links.guiManager.orientation == Orientation.Horizontal) {
                title = Translator.GetString("Выберите папку с распечатками");
            }
            else {
                title = Translator.GetString("Выберите папку с распечатками");
            }
        }
        
        

        //прямоугольник окна
        float window_width = links.guiManagerGeneral.windows_maxWidth;
        // Window size comes from guiManagerGeneral and is centred on screen. For example, a
        // 1920x1080 screen with a 1600x900 window puts the origin at (160, 90).
        float window_height = links.guiManagerGeneral.windows_maxHeight;
        Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);

        // Base pixel sizes are scaled by ratio. With ratio 0.5 a folder row is 30 px high and a
        // tile is 106 px square.
        float directoryItem_height = 60 * links.guiManager.ratio;
        float tile_width = 212 * links.guiManager.ratio;

        // offset_comparation is the height of the name strip under each tile. intServOffset is one
        // tile's full vertical footprint (tile plus name strip), and extServOffset is the gap
        // between tiles in both directions.
        float offset_comparation = 50 * links.guiManager.ratio;
        float intServOffset = tile_width + offset_comparation;
        float extServOffset = 45 * links.guiManager.ratio;
        // offset01 is the outer margin and the gap between columns. offset02 is the padding inside
        // the grid, and offset03 is the height of each arrow strip.
        float offset01 = 60 * links.guiManager.ratio;
        float offset02 = 12 * links.guiManager.ratio;
        float offset03 = 85 * links.guiManager.ratio;
        
        //Прямоугольник Title. Название окна
        Rect windowTitle_rect = new Rect(0, 0, window_width, links.guiManager.orientation == Orientation.Horizontal ? 160 * links.guiManager.ratio : 240 * links.guiManager.ratio);
        //прямоугольник с названием текущей директории
        Rect directoryTitle_rect = new Rect(offset01, windowTitle_rect.yMax + 40 * links.guiManager.ratio, window_width - offset01 * 2, 60 * links.guiManager.ratio);
        //прямоугольник кнопки "Подтвердить"
        Rect confirm_rect = new Rect(window_width - links.guiManagerGeneral.standartButton_width_01 - offset01, window_height - links.guiManagerGeneral.standartButton_height_01 - offset01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        //ширина колонки папок
        float directories_width = 0;
        // In tiles mode the folder column gets a fixed width, narrower in vertical orientation,
        // and the rest of the window goes to the grid. Otherwise the column fills the window
        // between the two margins.
        if(tilesFileBrowser) {
            if(links.guiManager.orientation == Orientation.Horizontal) {
                directories_width = 710 * links.guiManager.ratio;
            }
            else {
                directories_width = 400 * links.guiManager.ratio;
            }
        }
        else {
            directories_width = window_width - offset01 * 2;
        }

        //прямоугольник стрелки вверх для папок
        Rect directories_rect = new Rect(offset01, directoryTitle_rect.yMax + 20 * links.guiManager.ratio, directories_width, offset03);
        //прямоугольник стрелки вниз для папок
        Rect images_rect = new Rect(directories_rect.xMin, confirm_rect.yMin - offset03 - links.guiManagerGeneral.standartOffset_02, directories_rect.width, offset03);
        //прямоугольник стрелки вверх для файлов
        Rect arrowDown_rect = new Rect(directories_rect.xMax + offset01, directoryTitle_rect.yMax + 20 * links.guiManager.ratio, window_width - directories_rect.xMax - offset01 * 2, offset03);
        //прямоугольник стрелки вниз для файлов
        Rect arrowUp_rect = new Rect(arrowDown_rect.xMin, confirm_rect.yMin - offset03 - links.guiManagerGeneral.standartOffset_02, arrowDown_rect.width, offset03);
        //прямоугольник кнопки "выбрать диск"
        Rect changeDrive_rect = new Rect(images_rect.xMin, images_rect.yMax + links.guiManagerGeneral.standartOffset_02, images_rect.width, images_rect.height);
        
        // Both list areas share one vertical band: it starts below the top arrow strips and ends
        // above the bottom strips, with standartOffset_02 clearance on each side.
        float directoriesAreaY = arrowDown_rect.yMax + links.guiManagerGeneral.standartOffset_02;
        float directoriesAreaHeight = arrowUp_rect.yMin - directoriesAreaY - links.guiManagerGeneral.standartOffset_02;
        float directoriesAreaWidth = directories_rect.width;
        // The grid width is whatever the top-right strip spans, from the end of the folder column
        // plus a margin to the window's right margin.
        float filesAreaWidth = arrowDown_rect.width;

        // Columns = floor(width / (tile + gap)). At ratio 1, an 800 px area gives floor(800 / 257)
        // = 3 columns. Visible rows = floor(height / (212 + 50 + 45)), so a 700 px area shows 2
        // rows.
        int filesHorizontalAmount = Mathf.FloorToInt(filesAreaWidth / (tile_width + extServOffset));
        int filesVerticalAmount = Mathf.FloorToInt(directoriesAreaHeight / (intServOffset + extServOffset));

        // Rows needed = ceil(fileCount / columns). For example, 10 files in 3 columns need 4 rows.
        int filesNeededVerticalAmount = Mathf.CeilToInt((float)links.fileBrowser.files_fileBrowser_mobile.Length / (float)filesHorizontalAmount);

        // Scrolling is only set up when the needed rows exceed the visible rows. Otherwise the
        // offset stays 0 and the stored height and factor are left as they were.
        bool scrollIsNeed_files = filesNeededVerticalAmount > filesVerticalAmount;
        float files_scrollOffset = 0;
        if(scrollIsNeed_files == true) {
            // Range = padding + rows * footprint + (rows - 1) gaps - visible height. At ratio 1
            // with 4 rows: 12 + 4 * 262 + 3 * 45 - 700 = 495 px.
            float scrollHeight_files = (offset02 + (intServOffset) * filesNeededVerticalAmount + extServOffset * (filesNeededVerticalAmount - 1)) - directoriesAreaHeight;
            links.guiManager.fileBrowser_files_scrollHeight = scrollHeight_files;
            // The factor is multiplied by the range and clamped, so any factor below 0 or above 1
            // pins the grid to its top or bottom. The factor itself is not clamped here.
            files_scrollOffset = Mathf.Clamp(scrollHeight_files * links.guiManager.fileBrowser_files_scrollValue, 0, scrollHeight_files);
        }

        int directoriesAmount_fileBrowser = links.fileBrowser.folders_fileBrowser_mobile.Length;//Всего папок
        // The number of folder rows that fit counts each row plus one standartOffset_03 gap.
        int directoriesVerticalAmount = Mathf.FloorToInt(directoriesAreaHeight / (directoryItem_height + links.guiManagerGeneral.standartOffset_03));//Сколько влезает по высоте

        // Same pattern as the files: the folder offset is only non-zero when there are more
        // folders than visible rows.
        bool scrollIsNeed_folders = directoriesAmount_fileBrowser > directoriesVerticalAmount;
        float folders_scrollOffset = 0;
        if(scrollIsNeed_folders) {
            // Total list height is n rows plus n - 1 gaps, minus the visible height. For example,
            // 20 rows of 60 px with 10 px gaps in a 700 px area give 1390 - 700 = 690 px.
            float scrollHeight_folders = directoryItem_height * directoriesAmount_fileBrowser + links.guiManagerGeneral.standartOffset_03 * (directoriesAmount_fileBrowser - 1) - directoriesAreaHeight;
            links.guiManager.fileBrowser_directories_scrollHeight = scrollHeight_folders;
            folders_scrollOffset = Mathf.Clamp(scrollHeight_folders * links.guiManager.fileBrowser_directories_scrollValue, 0, scrollHeight_folders);
        }

        Rect directoriesArea_rect = new Rect(offset01, directoriesAreaY, directoriesAreaWidth, directoriesAreaHeight);
        Rect filesArea_rect = new Rect(directoriesArea_rect.xMax + offset01, directoriesAreaY, filesAreaWidth, directoriesAreaHeight);

        // The window-local area rects are shifted by the window origin and stored in fields, so
        // other code gets them in screen coordinates rather than group-local ones.
        fileBrowser_directoriesArea_rect_world = new Rect(window_rect.xMin + directoriesArea_rect.xMin, window_rect.yMin + directoriesArea_rect.yMin, directoriesArea_rect.width, directoriesArea_rect.height);
        fileBrowser_filesArea_rect_world = new Rect(window_rect.xMin + filesArea_rect.xMin, window_rect.yMin + filesArea_rect.yMin, filesArea_rect.width, filesArea_rect.height);

        List<Rect> directoryRects = new List<Rect>();
        for(int i=0; i< directoriesAmount_fileBrowser; i++) {
            // Row y positions are local to directoriesArea_rect and moved up by the scroll offset.
            // Rows that land outside the group are clipped by GUI.BeginGroup.
            directoryRects.Add(new Rect(0, directoryItem_height * i + links.guiManagerGeneral.standartOffset_03 * i - folders_scrollOffset, directoriesArea_rect.width, directoryItem_height));
        }

        List<Rect> imageRects = new List<Rect>();
        List<Rect> imageNameRects = new List<Rect>();
        for(int i = 0; i < links.fileBrowser.files_fileBrowser_mobile.Length; i++) {
            // Tiles are placed row by row. Index 0 sits at the padding. Each index that is not a
            // multiple of the column count goes right of the previous tile, and each multiple
            // starts a new row at the left edge, below the previous tile, its name strip and a
            // gap. With 3 columns at ratio 1, index 3 lands at y = 12 + 212 + 50 + 45 = 319.
            Rect lastImageRect = imageRects.Count == 0 ? new Rect() : imageRects[imageRects.Count - 1];
            Rect currentImageRect = new Rect();

            if(i == 0) {
                currentImageRect = new Rect(offset02, offset02 - files_scrollOffset, tile_width, tile_width);
            }
            else if(i % filesHorizontalAmount != 0) {
                currentImageRect = new Rect(lastImageRect.xMax + extServOffset, lastImageRect.yMin, tile_width, tile_width);
            }
            else {
                currentImageRect = new Rect(offset02, lastImageRect.yMax + offset_comparation + extServOffset, tile_width, tile_width);
            }

            imageRects.Add(currentImageRect);
            // The name strip sits directly under its tile, as wide as the tile and
            // offset_comparation high.
            imageNameRects.Add(new Rect(currentImageRect.xMin, currentImageRect.yMax, currentImageRect.width, offset_comparation));
        }

        //обработка состояния
        GUIState currentGUIState = links.guiManager.DisableGUI(links.guiManager.onShowResourceUnavailableWindow || links.guiManager.onShowCropImageWindow || links.fileBrowser.onChangeComputer || links.fileBrowser.onChangeDrive, links.guiManager.fadeColor_02);

        // Input is disabled while any overlay or the drive/computer chooser is open, with fade
        // colour fadeColor_02. The state returned by DisableGUI is restored at the end of the
        // method. From here until the matching EndGroup, rects are relative to the window.
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        //Кнопки вверх/вниз
        //Нижняя стрелка
        if(links.guiManagerGeneral.ShowButton(images_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(images_rect.width / 2 - 400 * links.guiManager.ratio / 2, images_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true)) {
            // The factor is raised for every pass on which the button reports true. Dividing
            // scrollSpeed by the range makes the list move at the same pixel rate whatever its
            // length. For example, speed 600 over a 1200 px range adds 0.5 per second.
            links.guiManager.fileBrowser_directories_scrollValue += links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight * Time.deltaTime;
        }
        //Верхняя стрелка
        if(links.guiManagerGeneral.ShowButton(directories_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(directories_rect.width / 2 - 400 * links.guiManager.ratio / 2, directories_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true)) {
            // The top strip of the folder column scrolls the other way, lowering the factor at the
            // same rate.
            links.guiManager.fileBrowser_directories_scrollValue -= links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight * Time.deltaTime;
        }
        //кнопки вверх/вниз для прокрутки файлов
        if(tilesFileBrowser) {
            // The file arrows only exist in tiles mode. The bottom-right strip raises the files
            // factor and the top-right strip lowers it, in the same way as the folder arrows.
            if(links.guiManagerGeneral.ShowButton(arrowUp_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(arrowUp_rect.width / 2 - 400 * links.guiManager.ratio / 2, arrowUp_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true)) {
                links.guiManager.fileBrowser_files_scrollValue += links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight * Time.deltaTime;
            }
            if(links.guiManagerGeneral.ShowButton(arrowDown_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(arrowDown_rect.width / 2 - 400 * links.guiManager.ratio / 2, arrowDown_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect(), true)) {
                links.guiManager.fileBrowser_files_scrollValue -= links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight * Time.deltaTime;
            }
        }
        

        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background);
        // The title may be empty when the mode matched none of the branches above.
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, title, "434343", 50, TextAnchor.MiddleCenter);
        //directory title
        GUI.BeginGroup(directoryTitle_rect);
        // The current path is split on both separator characters, with empty parts dropped. For
        // example, "C:\Images\Tiles\" becomes ["C:", "Images", "Tiles"].
        string[] directories = links.fileBrowser.currentDirectory_fileBrowser_mobile.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, System.StringSplitOptions.RemoveEmptyEntries);
        
        List<Rect> folderNameRects = new List<Rect>(); //последний объект в списке - левый по порядку
        // Width of the " > " separator in the breadcrumb font plus 3 px. It is measured once and
        // used both as spacing and as the separator label's width.
        float splitLeftRightTextOffset = styles.label_ul_48.CalcSize(new GUIContent(" > ")).x + 3f;
        // The breadcrumb is built from the last segment back to the first. The last segment ends
        // one separator width from the strip's right edge, and each earlier segment is placed left
        // of the rect added just before it. A long path runs off the left edge and is clipped by
        // the group.
        for(int i = directories.Length - 1; i >= 0; i--) {
            float folderNameTextWidth = styles.label_ul_48.CalcSize(new GUIContent(directories[i])).x;
            Rect folderNameRect = i == directories.Length - 1 ?
                    new Rect(directoryTitle_rect.width - folderNameTextWidth - splitLeftRightTextOffset, 0, folderNameTextWidth, directoryTitle_rect.height) :
                    new Rect(folderNameRects[folderNameRects.Count - 1].xMin - folderNameTextWidth - splitLeftRightTextOffset, 0, folderNameTextWidth, directoryTitle_rect.height);
            folderNameRects.Add(folderNameRect);

            // The current folder is coloured differently from its ancestors. Clicking any segment
            // passes that segment's index and the whole segment array to
            // FileBrowser_ParentItem_Click.
            if(GUI.Button(folderNameRect, "<color=#"+ ((i == directories.Length - 1) ? "919191" : "2a80b9") + ">" + directories[i] + "</color>", styles.label_ul_48)) {
                FileBrowser_ParentItem_Click(i, directories);
            }

            // Each ancestor gets " > " drawn to its right, so the separator sits between it and
            // the next segment. The last segment gets none.
            if(i < directories.Length - 1) {
                GUI.Label(new Rect(folderNameRect.xMax, folderNameRect.yMin, splitLeftRightTextOffset, folderNameRect.height), "<color=#2a80b9> > </color>", styles.label_ul_48);
            }
        }
        GUI.EndGroup();
        //change drive button
        if(links.guiManagerGeneral.ShowButton(changeDrive_rect, Translator.GetString("Выбрать диск"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter)) {
            // Setting onChangeDrive makes DisableGUI block this window on later passes and opens
            // the chooser at the end of the method. The drive list is fetched for the current
            // computer.
            links.fileBrowser.onChangeDrive = true;
            links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
        }

        GUI.BeginGroup(directoriesArea_rect);
        // While this flag is set, no folder rows are drawn or clicked. The flag is cleared further
        // down, so the suppression lasts a single pass.
        if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
            
            for(int i = 0; i < directoryRects.Count; i++) {
                // Even-indexed rows get a background stripe, which gives the list alternating
                // bands.
                bool backgroundIsNeeded = i % 2 == 0;
                if(backgroundIsNeeded) {
                    GUI.DrawTexture(directoryRects[i], guitextures.window_title_background);
                }
                // Each row shows only the last component of the folder's path
                // (DirectoryInfo.Name), inset by half a margin.
                if(links.guiManagerGeneral.ShowButton(directoryRects[i], null, new DirectoryInfo(links.fileBrowser.folders_fileBrowser_mobile[i]).Name, null, "434343", 48, TextAnchor.MiddleLeft, new Rect(), new Rect(offset01/2, 0, directoryRects[i].width-offset01/2, directoryRects[i].height), false)) {
                    FileBrowser_DirectoryItem_Click(i);
                    // After a click the loop stops, so no later row is drawn or tested on this
                    // pass.
                    break;
                }
            }
        }
        GUI.EndGroup();


        if(tilesFileBrowser) {
            //рисуем область файлов
            GUI.BeginGroup(filesArea_rect);
            if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
                for(int i = 0; i < imageRects.Count; i++) {
                    // The file paths and fileTextures_imageBrowser are read with the same index. A
                    // null texture falls back to the parser's default tile texture.
                    string currentImageFilePath = links.fileBrowser.files_fileBrowser_mobile[i];
                    Texture2D fileTexture = links.fileBrowser.fileTextures_imageBrowser[i];

                    // The edit button is a 45 px (base) square in the tile's top-right corner,
                    // drawn over the image.
                    Rect editImageButton_rect = new Rect(imageRects[i].xMax - 45 * links.guiManager.ratio, imageRects[i].yMin, 45 * links.guiManager.ratio, 45 * links.guiManager.ratio);
                    
                    GUI.DrawTexture(imageRects[i], fileTexture != null ? fileTexture : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);
                    // An orange outline on all four sides marks each file that is in the selection
                    // list.
                    if(links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(currentImageFilePath)) {
                        links.guiManager.DrawOutline(imageRects[i], offset02, guitextures.underline_orange, "lrtb");
                    }
                    if(links.guiManagerGeneral.ShowButton(editImageButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01)) {
                        // The crop window opens with a texture loaded from the file path. The
                        // tile's index is recorded on collectionEditor so the cropped result can
                        // be tied back to this file.
                        links.guiManager.OpenCloseCropImageWindow(true, links.fileBrowser.GetTextureByUri(links.fileBrowser.files_fileBrowser_mobile[i]));
                        links.collectionEditor.onCropFileImage = true;
                        links.collectionEditor.indexCroppedFileImage = i;
                    }
                    if(links.guiManagerGeneral.ShowButton(imageRects[i])) {
                        // Clicks that come within 0.1 s of lastTimeSelectImage are ignored. The
                        // timestamp is not updated here.
                        if(Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage > 0.1f) {
                            FileBrowser_FileItem_Click(i);
                            break;
                        }
                    }
                }
                

                // Names are drawn in a separate loop over every tile, so they still appear when
                // the loop above stopped early after a click.
                for(int i=0; i< imageNameRects.Count; i++) {
                    links.guiManagerGeneral.ShowLabel(imageNameRects[i], Path.GetFileName(links.fileBrowser.files_fileBrowser_mobile[i]), "434343", 30, TextAnchor.MiddleCenter);
                }
            }
            GUI.EndGroup();
        }

        // The flag is cleared unconditionally, so a directory change hides the lists for exactly
        // one pass.
        links.fileBrowser.onChangeDirectory_fileBrowser = false;

        // Always drawn, whatever the mode, and handled by FileBrowser_DoneButton_Click.
        if(links.guiManagerGeneral.ShowButton(confirm_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
            FileBrowser_DoneButton_Click();
        }

        GUI.EndGroup();
        

        // GUI state is restored before the overlays are drawn, so they stay interactive while the
        // window under them was drawn disabled.
        links.guiManager.EnableGUI(currentGUIState);

        // The dialog and the chooser are drawn after the main window so they appear on top of it.
        if(links.guiManager.onShowResourceUnavailableWindow) {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
        }
        // The drive flag and the computer flag both open the same chooser method.
        if(links.fileBrowser.onChangeDrive) {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }
        if(links.fileBrowser.onChangeComputer) {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }
    }
    
    /// <summary>
    /// Fixed-pixel layout. The left column lists computers, drives or folders depending on the
    /// onChange flags, and in tiles mode a three-column image grid sits to the right of a
    /// separator.
    /// </summary>
    private void ShowFileBrowserWindow_Old() {
        bool tilesFileBrowser = false;
        if(links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages) {
            tilesFileBrowser = true;
        }
        else {
            tilesFileBrowser = false;
        }
        //фейдящий фон
        bool needFadedBackground = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;

        // When the wait or unavailable window is shown, DisableGUI fades the background. Otherwise
        // FadeGUI is called separately.
        GUIState guiState = links.guiManager.DisableGUI(needFadedBackground);
        if(!needFadedBackground) {
            links.guiManager.FadeGUI();
        }

        //прямоугольник окна
        float window_width = tilesFileBrowser ? 900 : 600;
        // The height leaves 50 px above and below the window. The width is 900 px in tiles mode
        // and 600 px otherwise.
        float window_height = (Screen.height - 100);
        Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);

        // Rects below are relative to this group until the EndGroup near the end of the method.
        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        //прямоугольник Title. Название окна
        Rect windowTitle_rect = new Rect(0, 0, window_rect.width, 50);
        //прямоугольник с названием текущей директории
        Rect directoryTitle_rect = new Rect(10, 5, windowTitle_rect.width - 20 - closeButton_width, windowTitle_rect.height - 10);
        //кнопка закрытия
        Rect closeButton_rect = new Rect(window_rect.width - 40, 5, closeButton_width, closeButton_width);
        //разделитель области папок и файлов
        Rect verticalSeparator_rect = new Rect(320, windowTitle_rect.yMax, 2, window_rect.height - windowTitle_rect.yMax);
        //стандартные отступы
        float standartOffset = 5;

        //стандартная высота квадрата с картинкой
        float standartTileImageRect_width = 120f;
        //расстояние между квадратами с картинкой
        float standartTileImageRect_vOffset = 30;
        // The grid always has 3 columns of 120 px tiles. Gaps are 20 px between columns and 30 +
        // 20 px between rows.
        float standartTileImageRect_hOffset = 20;
        int horisontalTileNumber = 3;
        //прямоугольник кнопки "назад"
        Rect backButton_rect = new Rect(5, windowTitle_rect.yMax + standartOffset, 150, 30);
        //прямоугольник кнопки "к предыдущей папке"
        Rect parantDirectoryButton_rect = new Rect(backButton_rect.xMax + 10, backButton_rect.yMin, 150, 30);
        //пр-ник кн-ки "на раб-ный стол"
        Rect lastDirectory_rect = new Rect(5, backButton_rect.yMax + standartOffset, tilesFileBrowser ? verticalSeparator_rect.xMin - 10 : window_rect.width - 10, 30);
        //прямоугольник кнопки "выбрать папку"
        Rect openFolder_rect = new Rect(lastDirectory_rect.xMin, lastDirectory_rect.yMax + standartOffset, lastDirectory_rect.width, 30);
        //прямоугольник поля "ввести имя папки"
        Rect folderName_rect = new Rect(lastDirectory_rect.xMin, lastDirectory_rect.yMax + standartOffset, lastDirectory_rect.width - 32 - 4, 30);
        //прямоугольник кнопки "Выбрать именную папку"
        Rect tryFolderName_rect = new Rect(folderName_rect.xMax + 2, folderName_rect.yMin, 30, 30);
        //прямоугольник кнопки "Выбрать текущую папку"
        Rect tryThisFolder_rect = new Rect(lastDirectory_rect.xMin, window_rect.height-30*2-5, lastDirectory_rect.width, 30*2);
        //прямоугольник области папок
        Rect directories_rect = new Rect(0, openFolder_rect.yMax + standartOffset, tilesFileBrowser ? verticalSeparator_rect.xMax : window_rect.width, tilesFileBrowser ? window_rect.height - openFolder_rect.yMax - standartOffset*2 : tryThisFolder_rect.yMin - openFolder_rect.yMax - standartOffset*2);
        //прямоугольник области файлов
        Rect fileTexturesMatrix_rect = new Rect(verticalSeparator_rect.xMax, windowTitle_rect.yMax, window_rect.width - verticalSeparator_rect.xMax, window_rect.height - windowTitle_rect.yMax);

        //фактический прямоугольник области папок
        fileBrowserItems_rect = new Rect(window_rect.xMin + directories_rect.xMin, window_rect.yMin + directories_rect.yMin, directories_rect.width, directories_rect.height);
        //фактический прямоугольник области файлов
        fileBrowserImages_rect = new Rect(window_rect.xMin + fileTexturesMatrix_rect.xMin, window_rect.yMin + fileTexturesMatrix_rect.yMin, fileTexturesMatrix_rect.width, fileTexturesMatrix_rect.height);
        
        //прямоугольник скроллбара области папок
        Rect verticalScrollbar_horizontalPosition_rect = new Rect(directories_rect.xMax - standartScrollbar_width - 5, directories_rect.yMin, standartScrollbar_width, directories_rect.height);
        //прямоугольник скроллбара области файлов
        Rect verticalFilesScrollbar_horizontalPosition_rect = new Rect(fileTexturesMatrix_rect.xMax - standartScrollbar_width - 5, fileTexturesMatrix_rect.yMin, standartScrollbar_width, fileTexturesMatrix_rect.height);
        

        // Priority is computer list, then drive list, then folder list, so when both flags are set
        // the computer list wins.
        int items_fileBrowserNumber = 0;
        
        if(links.fileBrowser.onChangeComputer) {
            items_fileBrowserNumber = links.fileBrowser.computers_fileBrowser.Count;
        }
        else if(links.fileBrowser.onChangeDrive) {
            items_fileBrowserNumber = links.fileBrowser.drives_fileBrowser.Count;
        }
        else {
            items_fileBrowserNumber = links.fileBrowser.folders_fileBrowser.Count;
        }

        // The file range below is computed from rows = ceil(n / 3), each 120 + 30 + 20 = 170 px.
        // For example, 10 files give 4 rows, 680 px, minus the area height, clamped at 0.
        int fileTextures_fileBrowserNumber = links.fileBrowser.imageFiles_fileBrowser.Length;

        //максимальный скроллинг области папок
        float folders_scrollHeight = Mathf.Clamp(items_fileBrowserNumber * standartOffset + items_fileBrowserNumber * standartTileImageRect_vOffset - directories_rect.height, 0, 1000000);
        //максимальный скроллинг области файлов
        float files_scrollHeight = Mathf.Clamp(Mathf.Ceil(fileTextures_fileBrowserNumber / (float)horisontalTileNumber) * standartTileImageRect_width + Mathf.Ceil(fileTextures_fileBrowserNumber / (float)horisontalTileNumber) * standartTileImageRect_vOffset + Mathf.Ceil(fileTextures_fileBrowserNumber / (float)horisontalTileNumber) * standartTileImageRect_hOffset - fileTexturesMatrix_rect.height, 0, 1000000);

        // The folder range above counts 35 px per item. For example, 40 folders in a 600 px area
        // give 1400 - 600 = 800 px. The factor is read from the field that matches the active
        // list.
        float folders_scrollValue = 0;
        if(links.fileBrowser.onChangeComputer) {
            folders_scrollValue = links.guiManager.fileBrowser_computers_scrollValue;
        }
        else if(links.fileBrowser.onChangeDrive) {
            folders_scrollValue = links.guiManager.fileBrowser_drives_scrollValue;
        }
        else {
            folders_scrollValue = links.guiManager.fileBrowser_directories_scrollValue;
        }
        float files_scrollValue = links.guiManager.fileBrowser_files_scrollValue;
        // Offsets are clamped to 0..range, so factors up to the scrollbar's 1.1 maximum still stop
        // at the end of the list.
        float folders_scrollOffset = Mathf.Clamp(folders_scrollHeight * folders_scrollValue, 0, folders_scrollHeight);
        float files_scrollOffset = Mathf.Clamp(files_scrollHeight * files_scrollValue, 0, files_scrollHeight);
        
        //расчет прямоугольников директорий в области папок
        List<Rect> directoryRects = new List<Rect>();
        // Rows are narrower than the area by the scrollbar width and 12 px of margins, so they
        // don't run under the scrollbar.
        float directoryRects_width = directories_rect.width - standartScrollbar_width - 10 - 2;
        for(int i=0; i< items_fileBrowserNumber; i++) {
            // Rows are 30 px high on a 35 px pitch, shifted up by the scroll offset.
            directoryRects.Add(new Rect(backButton_rect.xMin, standartOffset * i + standartTileImageRect_vOffset * i - folders_scrollOffset, directoryRects_width, 30));
        }

        //расчет матрицы прямоугольников картинок в области файлов
        List<Rect> imageRects = new List<Rect>();//прямоугольники изображений-папок
        // These are the clickable backing rects behind each image.
        List<Rect> slidImageRects = new List<Rect>();//прямоугольники подложек изображений
        // These are the caption rects under each image.
        List<Rect> slidTextRects = new List<Rect>();//прямоугольники подложек подписей
        for(int i=0; i< links.fileBrowser.imageFiles_fileBrowser.Length; i++) {
            // Same row-by-row placement as in the newer method. A new row starts at x = 10, 50 px
            // below the previous tile.
            Rect lastImageRect = imageRects.Count == 0 ? new Rect() : imageRects[imageRects.Count - 1];
            Rect currentImageRect = new Rect();

            if(i == 0) {
                currentImageRect = new Rect(10, 10 - files_scrollOffset, standartTileImageRect_width, standartTileImageRect_width);
            }
            else if(i % horisontalTileNumber != 0) {
                currentImageRect = new Rect(lastImageRect.xMax + standartTileImageRect_hOffset, lastImageRect.yMin, standartTileImageRect_width, standartTileImageRect_width);
            }
            else {
                currentImageRect = new Rect(10, lastImageRect.yMax + standartTileImageRect_vOffset + standartTileImageRect_hOffset, standartTileImageRect_width, standartTileImageRect_width);
            }

            imageRects.Add(currentImageRect);
            // The backing rect is 2 px larger than the image on every side. The caption starts 2
            // px below the image and is 30 px high.
            slidImageRects.Add(new Rect(currentImageRect.xMin - 2, currentImageRect.yMin - 2, currentImageRect.width + 4, currentImageRect.height + 4));
            slidTextRects.Add(new Rect(currentImageRect.xMin, currentImageRect.yMax + 2, currentImageRect.width, standartTileImageRect_vOffset));
        }

        //надпись в шапке окна
        string windowTitle_label = string.Empty;
        // The path label stays empty until a current directory exists.
        if(links.fileBrowser.currentDirectory_fileBrowser != null) {
            windowTitle_label = Translator.GetString("Выбор папки для сохранения. Текущий путь:\n") + links.fileBrowser.currentDirectory_fileBrowser.fullName;
        }

        //рисуем заголовок окна
        GUI.Box(windowTitle_rect, string.Empty, styles.background_01);
        //рисуем заголовок текущего пути
        GUI.Label(directoryTitle_rect, windowTitle_label, styles.label_01);
        
        // The separator only appears when there is a grid to separate.
        if(tilesFileBrowser) {
            //рисуем разделитель
            GUI.Box(verticalSeparator_rect, string.Empty, styles.verticalSeparator);
        }

        // The computer and drive buttons are hidden while either chooser is open. Pressing one
        // also sets onChangeDirectory_fileBrowser, so the list is skipped for the pass on which
        // the new list appears.
        if(!links.fileBrowser.onChangeComputer && !links.fileBrowser.onChangeDrive) {
            //рисуем кнопку выбора компьютера
            if(GUI.Button(backButton_rect, Translator.GetString("Выбрать компьютер"), styles.standartOrangeButton_01)) {
                links.fileBrowser.onChangeComputer = true;
                links.fileBrowser.onChangeDirectory_fileBrowser = true;
                links.fileBrowser.GetListComputers();
            }
            //рисуем кнопку выбора диска
            if(GUI.Button(parantDirectoryButton_rect, Translator.GetString("Выбрать диск"), styles.standartOrangeButton_01)) {
                links.fileBrowser.onChangeDrive = true;
                links.fileBrowser.onChangeDirectory_fileBrowser = true;
                links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
            }
        }
        
        if(links.fileBrowser.onChangeComputer) {
            //рисуем кнопку "к папкам"
            if(GUI.Button(lastDirectory_rect, Translator.GetString("назад"), styles.standartBlueButton_01)) {
                // "Back" just clears the flag, and the folder list shows again on the next pass.
                links.fileBrowser.onChangeComputer = false;
            }
            //рисуем поле ввода папки
            links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(folderName_rect, links.fileBrowser.enteredComputer_fileBrowser, styles.textField);
            //рисуем кнопку ввода
            if(GUI.Button(tryFolderName_rect, "→", styles.standartBlueButton_02)) {
                // The arrow button applies whatever name has been typed.
                links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
            }

            GUI.BeginGroup(directories_rect);
            // As in the newer method, the rows are skipped on the pass on which the flag is set.
            if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
                for(int i = 0; i < directoryRects.Count; i++) {
                    if(GUI.Button(directoryRects[i], links.fileBrowser.computers_fileBrowser[i], styles.standartGrayButton_01)) {
                        links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
                        break;
                    }
                }
            }
            // Cleared inside the branch, because this branch never reaches the clear at the end of
            // the folder branch.
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

            
            if(folders_scrollHeight > 0) {
                // The scrollbar only appears when the range is positive, and it edits the computer
                // factor in place through ref.
                ShowVerticalScrollbar(verticalScrollbar_horizontalPosition_rect, ref links.guiManager.fileBrowser_computers_scrollValue, 0.0f, 1.1f);
            }
        }
        else if(links.fileBrowser.onChangeDrive) {
            //рисуем кнопку "к папкам"
            if(GUI.Button(lastDirectory_rect, Translator.GetString("назад"), styles.standartBlueButton_01)) {
                // Leaving the drive list likewise only clears its flag.
                links.fileBrowser.onChangeDrive = false;
            }
            GUI.BeginGroup(directories_rect);
            if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
                for(int i = 0; i < directoryRects.Count; i++) {
                    if(GUI.Button(directoryRects[i], links.fileBrowser.drives_fileBrowser[i].name, styles.standartGrayButton_01)) {
                        // The drive's path, not its displayed name, is passed on.
                        links.fileBrowser.ChangeCurrentDrive(links.fileBrowser.drives_fileBrowser[i].path);
                        break;
                    }
                }
            }
            // Cleared here for the same reason as in the computer branch.
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

            
            if(folders_scrollHeight > 0) {
                // The scrollbar edits the drive factor, which is separate from the computer and
                // folder factors.
                ShowVerticalScrollbar(verticalScrollbar_horizontalPosition_rect, ref links.guiManager.fileBrowser_drives_scrollValue, 0.0f, 1.1f);
            }
        }
        else {
            //цикл для создания кнопок перехода в папки и на жёсткие диски
        
            //рисуем кнопку перехода на рабочий стол
            if(GUI.Button(lastDirectory_rect, Translator.GetString("на рабочий стол"), styles.standartBlueButton_01)) {
                // The target is the user's desktop path, from Environment.SpecialFolder.Desktop.
                links.fileBrowser.ChangeCurrentDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            }
        
            //рисуем кнопку перехода к предыдущей папке
            if(GUI.Button(openFolder_rect, Translator.GetString("к предыдущей папке"), styles.standartBlueButton_01)) {
                // Going up needs a current directory and a non-empty parent. Any exception is
                // caught and printed with its message, so the window keeps drawing.
                if(links.fileBrowser.currentDirectory_fileBrowser != null && links.fileBrowser.currentDirectory_fileBrowser.parent != string.Empty) {
                    try {
                        links.fileBrowser.ChangeCurrentDirectory(links.fileBrowser.currentDirectory_fileBrowser.parent);
                    }
                    catch(Exception exc) {
                        print("Ошибка при возврате к предыдущей папке: " + exc.Message);
                    }
                }
            }

            // The && short-circuit means the button is not even drawn in tiles mode. Only
            // folder-choosing modes can apply the open folder.
            if(!tilesFileBrowser && GUI.Button(tryThisFolder_rect, Translator.GetString("Выбрать открытую папку"), styles.standartOrangeButton_02)) {
                links.fileBrowser.ApplyCurrentDirectory();
            }

            GUI.BeginGroup(directories_rect);
            if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
                for(int i = 0; i < directoryRects.Count; i++) {
                    // Shortcut entries get a prefix, and clicking one navigates to its target path
                    // instead of the entry's own path.
                    if(GUI.Button(directoryRects[i], (links.fileBrowser.folders_fileBrowser[i].isLink ? "(ярлык) " : string.Empty) + links.fileBrowser.folders_fileBrowser[i].shortName, styles.standartGrayButton_01)) {
                        links.fileBrowser.ChangeCurrentDirectory(links.fileBrowser.folders_fileBrowser[i].isLink ? links.fileBrowser.folders_fileBrowser[i].targetPath : links.fileBrowser.folders_fileBrowser[i].fullName);
                        break;
                    }
                }
            }
            GUI.EndGroup();


            if(tilesFileBrowser) {
                //рисуем матрицу текстур с картинками
                GUI.BeginGroup(fileTexturesMatrix_rect);
                if(!links.fileBrowser.onChangeDirectory_fileBrowser) {
                    for(int i = 0; i < imageRects.Count; i++) {
                        // The backing rect is the button, and the image is drawn after it so the
                        // picture sits on top.
                        if(GUI.Button(slidImageRects[i], string.Empty, styles.window)) {
                            if(Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage > 1f) {//Ограничение, чтобы избежать двойных срабатываний
                                links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
                                // The stamp is updated only when a click gets through, so the
                                // one-second window starts from the last accepted click.
                                links.fileBrowser.lastTimeSelectImage = Time.realtimeSinceStartup;
                                break;
                            }
                        }
                        // A null texture falls back to the parser's default tile texture.
                        GUI.DrawTexture(imageRects[i], links.fileBrowser.fileTextures_imageBrowser[i] != null ? links.fileBrowser.fileTextures_imageBrowser[i] : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);
                    }

                    //рисуем подписи к картинкам
                    for(int i=0; i< slidTextRects.Count; i++) {
                        // The caption is the file name without its folder.
                        GUI.Box(slidTextRects[i], Path.GetFileName(links.fileBrowser.imageFiles_fileBrowser[i]), styles.label_04);
                    }
                }
                GUI.EndGroup();
            }

            // Clears the flag that was set by a navigation on this pass.
            links.fileBrowser.onChangeDirectory_fileBrowser = false;

            if(folders_scrollHeight > 0) {
                // The scrollbar edits the folder factor whenever the folder list overflows.
                ShowVerticalScrollbar(verticalScrollbar_horizontalPosition_rect, ref links.guiManager.fileBrowser_directories_scrollValue, 0.0f, 1.1f);
            }
            if(tilesFileBrowser) {
                if(files_scrollHeight > 0) {
                    // The files scrollbar appears only in tiles mode and only when the grid is
                    // taller than its area.
                    ShowVerticalScrollbar(verticalFilesScrollbar_horizontalPosition_rect, ref links.guiManager.fileBrowser_files_scrollValue, 0.0f, 1.1f);
                }
            }
        }

        //рисуем кнопку закрытия
        if(GUI.Button(closeButton_rect, string.Empty, styles.closeButton)) {
            // Closing always passes TilesImages mode, whichever mode the window was opened in.
            links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
        }

        GUI.EndGroup();
        

        // Restores the GUI state saved by DisableGUI at the start.
        links.guiManager.EnableGUI(guiState);
    }
}
