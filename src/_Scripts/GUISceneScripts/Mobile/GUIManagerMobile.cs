/*
 * Draws three immediate-mode Unity GUI views: the mobile file browser window, a drive or computer
 * picker drawn over it, and the dialog for sending the design project by mail. Every call rebuilds
 * all rects from links.guiManager.ratio and shared size constants in links.guiManagerGeneral, so
 * nothing about layout is cached between frames. Scroll positions are kept as fractions in
 * links.guiManager, and each frame turns them into pixel offsets against the current content
 * height. Clicks are handed to the FileBrowser_*_Click handlers and to links.fileBrowser methods.
 * The browser disables its own controls while an overlay flag is set, restores them, and then
 * draws that overlay in the same pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public partial class GUIManagerMobile : MonoBehaviour {

	/// <summary>
	/// Rebuilds the browser window on every GUI pass. It picks the title from the mode and
	/// orientation and computes the layout and scroll offsets. It then draws the path breadcrumbs,
	/// the folder list, the thumbnail grid (LoadFile mode only) and the done button, and finally
	/// any overlay whose flag is set.
	/// </summary>
	void ShowFileBrowserWindow()
	{
		// Only LoadFile shows a file grid; the other modes choose a directory, so the folder
		// column then takes the whole inner width.
		bool allowFileSelection = false;
		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadFile)
			allowFileSelection = true;
		else
			allowFileSelection = false;

		// Modes not matched below keep an empty title.
		string windowTitle = string.Empty;
		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadFile)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
				windowTitle = Translator.GetString("Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
			else
				windowTitle = Translator.GetString("Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
		}
		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
				windowTitle = Translator.GetString("Выберите папку с сохранениями");
			else
				windowTitle = Translator.GetString("Выберите папку с сохранениями");
		}
		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
				windowTitle = Translator.GetString("Выберите папку с сохранениями");
			else
				windowTitle = Translator.GetString("Выберите папку с сохранениями");
		}

		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
				windowTitle = Translator.GetString("Выберите папку с распечатками");
			else
				windowTitle = Translator.GetString("Выберите папку с распечатками");
		}

		// The window takes the general maximum size and is centered. Every rect below is local to
		// it, because drawing happens inside GUI.BeginGroup(windowRect).
		float windowWidth = links.guiManagerGeneral.windows_maxWidth;
		float windowHeight = links.guiManagerGeneral.windows_maxHeight;
		Rect windowRect = new Rect((Screen.width / 2) - (windowWidth / 2), (Screen.height / 2) - (windowHeight / 2), windowWidth, windowHeight);

		// Sizes are design pixels scaled by ratio. With ratio 0.5 a thumbnail is 106 px, its label
		// adds 25 px, and the gap between cells is 22.5 px, so one cell step is 153.5 px.
		float fileTextureSize = 60 * links.guiManager.ratio;
		float fileItemSize = 212 * links.guiManager.ratio;
		float fileTextureLabelHeightSize = 50 * links.guiManager.ratio;
		float fileItemSizeWithLabel = fileItemSize + fileTextureLabelHeightSize;
		float paddingBetweenFileItems = 45 * links.guiManager.ratio;
		float paddingBetweenFileTextures = 60 * links.guiManager.ratio;
		float paddingFileSelectionArea = 85 * links.guiManager.ratio;
		float pathOffset = 12 * links.guiManager.ratio;

		// The title strip is 240 design px in the vertical orientation and 160 in the horizontal
		// one; the vertical LoadFile title also has one more line break.
		Rect fileBrowser_title_rect = new Rect(0, 0, windowWidth, links.guiManager.orientation == Orientation.Horizontal ? 160 * links.guiManager.ratio : 240 * links.guiManager.ratio);
		// The breadcrumb strip sits 40 scaled px below the title and is inset by
		// paddingBetweenFileTextures on both sides.
		Rect fileBrowser_editArea_rect = new Rect(paddingBetweenFileTextures, fileBrowser_title_rect.yMax + 40 * links.guiManager.ratio, windowWidth - paddingBetweenFileTextures * 2, 60 * links.guiManager.ratio);
		// The done button is anchored to the bottom-right corner, inset by the same padding from
		// both edges.
		Rect fileBrowser_doneButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - paddingBetweenFileTextures, windowHeight - links.guiManagerGeneral.standartButton_height_01 - paddingBetweenFileTextures, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		float directoriesArea_width = 0;
		if (allowFileSelection)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
				directoriesArea_width = 710 * links.guiManager.ratio;
			else
				directoriesArea_width = 400 * links.guiManager.ratio;
		}
		else
			directoriesArea_width = windowWidth - paddingBetweenFileTextures * 2;

		// These top rects of each column become the scroll-up buttons. The *_scrollArrow_down
		// rects sit just above the done button, and the lists fill the space between the two
		// arrows.
		Rect directories_area_rect = new Rect(paddingBetweenFileTextures, fileBrowser_editArea_rect.yMax + 20 * links.guiManager.ratio, directoriesArea_width, paddingFileSelectionArea);
		Rect directories_area_scrollArrow_down_rect = new Rect(directories_area_rect.xMin, fileBrowser_doneButton_rect.yMin - paddingFileSelectionArea - links.guiManagerGeneral.standartOffset_02, directories_area_rect.width, paddingFileSelectionArea);
		Rect files_area_rect = new Rect(directories_area_rect.xMax + paddingBetweenFileTextures, fileBrowser_editArea_rect.yMax + 20 * links.guiManager.ratio, windowWidth - directories_area_rect.xMax - paddingBetweenFileTextures * 2, paddingFileSelectionArea);
		Rect files_area_scrollArrow_down_rect = new Rect(files_area_rect.xMin, fileBrowser_doneButton_rect.yMin - paddingFileSelectionArea - links.guiManagerGeneral.standartOffset_02, files_area_rect.width, paddingFileSelectionArea);

		// The drive button is the same size as the directories' down arrow and sits one
		// standartOffset_02 below it.
		Rect directories_selectDrive_button_rect = new Rect(directories_area_scrollArrow_down_rect.xMin, directories_area_scrollArrow_down_rect.yMax + links.guiManagerGeneral.standartOffset_02, directories_area_scrollArrow_down_rect.width, directories_area_scrollArrow_down_rect.height);

		// filesArea_yMax is the top edge of both list areas, just under the up arrows. The height
		// runs to the down arrows, with a standartOffset_02 gap at each end.
		float filesArea_yMax = files_area_rect.yMax + links.guiManagerGeneral.standartOffset_02;
		float filesArea_height = files_area_scrollArrow_down_rect.yMin - filesArea_yMax - links.guiManagerGeneral.standartOffset_02;
		float directories_area_width = directories_area_rect.width;
		float filesArea_width = files_area_scrollArrow_down_rect.width;
		// Counts the grid columns and visible rows, then the rows needed as ceil(files / columns).
		// For example, width 1000 with a 307 px cell step gives 3 columns, and 10 files then need
		// 4 rows.
		int filesCountByWidth = Mathf.FloorToInt(filesArea_width / (fileItemSizeWithLabel + paddingBetweenFileItems));
		int filesCountByHeight = Mathf.FloorToInt(filesArea_height / (fileItemSizeWithLabel + paddingBetweenFileItems));
		int filesCountByWidthAndFilesCount = Mathf.CeilToInt(links.fileBrowser.files_fileBrowser_mobile.Length / (float)filesCountByWidth);
		bool needFilesScrollArea = filesCountByWidthAndFilesCount > filesCountByHeight;
		float files_fileBrowser_mobile_scrollValue = 0;
		if (needFilesScrollArea)
		{
			// The scroll range is the content height minus the visible height, stored so the arrow
			// buttons can turn speed into a fraction. For example, 4 rows of 262 plus 3 gaps of 45
			// is 1183, and minus an 800 px area that leaves 383.
			float files_fileBrowser_mobile_scrollHeight = fileItemSizeWithLabel * filesCountByWidthAndFilesCount + paddingBetweenFileItems * (filesCountByWidthAndFilesCount - 1) - filesArea_height;
			links.guiManager.fileBrowser_files_scrollHeight = files_fileBrowser_mobile_scrollHeight;
			// The stored fraction is multiplied into pixels and clamped to [0, range], so a stored
			// value outside 0..1 still yields a valid offset.
			files_fileBrowser_mobile_scrollValue = Mathf.Clamp(files_fileBrowser_mobile_scrollHeight * links.guiManager.fileBrowser_files_scrollValue, 0, files_fileBrowser_mobile_scrollHeight);
		}

		int folders_fileBrowser_mobile_count = links.fileBrowser.folders_fileBrowser_mobile.Length;
		// Folder rows are fileTextureSize tall with standartOffset_03 gaps. The list scrolls only
		// when there are more rows than fit; otherwise the offset stays 0 and the stored range
		// keeps its last value.
		int folderBrowser_mobile_countByHeight = Mathf.FloorToInt(filesArea_height / (fileTextureSize + links.guiManagerGeneral.standartOffset_03));
		bool needFoldersScrollArea = folders_fileBrowser_mobile_count > folderBrowser_mobile_countByHeight;
		float folders_fileBrowser_mobile_scrollValue = 0;
		if (needFoldersScrollArea)
		{
			float files_fileBrowser_mobile_scrollHeight = fileTextureSize * folders_fileBrowser_mobile_count + links.guiManagerGeneral.standartOffset_03 * (folders_fileBrowser_mobile_count - 1) - filesArea_height;
			links.guiManager.fileBrowser_directories_scrollHeight = files_fileBrowser_mobile_scrollHeight;
			folders_fileBrowser_mobile_scrollValue = Mathf.Clamp(files_fileBrowser_mobile_scrollHeight * links.guiManager.fileBrowser_directories_scrollValue, 0, files_fileBrowser_mobile_scrollHeight);
		}

		// Inner list rects in window coordinates. The *_world fields below add the window origin
		// to give screen-space copies of the same areas.
		Rect directories_area_in_rect = new Rect(paddingBetweenFileTextures, filesArea_yMax, directories_area_width, filesArea_height);
		Rect files_area_in_rect = new Rect(directories_area_in_rect.xMax + paddingBetweenFileTextures, filesArea_yMax, filesArea_width, filesArea_height);

		fileBrowser_directoriesArea_rect_world = new Rect(windowRect.xMin + directories_area_in_rect.xMin, windowRect.yMin + directories_area_in_rect.yMin, directories_area_in_rect.width, directories_area_in_rect.height);
		fileBrowser_filesArea_rect_world = new Rect(windowRect.xMin + files_area_in_rect.xMin, windowRect.yMin + files_area_in_rect.yMin, files_area_in_rect.width, files_area_in_rect.height);

		List<Rect> folders_fileBrowser_mobile_rectList = new List<Rect>();
		for (int i = 0; i < folders_fileBrowser_mobile_count; i++)
		{
			// Row i sits at i * (row height + gap) minus the scroll offset, local to the
			// directories group, so rows scrolled above 0 are clipped by the group.
			folders_fileBrowser_mobile_rectList.Add(new Rect(0, fileTextureSize * i + links.guiManagerGeneral.standartOffset_03 * i - folders_fileBrowser_mobile_scrollValue, directories_area_in_rect.width, fileTextureSize));
		}

		List<Rect> files_fileBrowser_mobile_rectList = new List<Rect>();
		List<Rect> files_fileBrowser_mobile_labelRectList = new List<Rect>();
		for (int i = 0; i < links.fileBrowser.files_fileBrowser_mobile.Length; i++)
		{
			// Each thumbnail is placed relative to the previous one; the first starts inset by
			// pathOffset and is shifted up by the scroll offset.
			Rect files_fileBrowser_mobile_rect = files_fileBrowser_mobile_rectList.Count == 0 ? new Rect() : files_fileBrowser_mobile_rectList[files_fileBrowser_mobile_rectList.Count - 1];
			Rect files_fileBrowser_mobile_newRect = new Rect();

			if (i == 0)
			{
				files_fileBrowser_mobile_newRect = new Rect(pathOffset, pathOffset - files_fileBrowser_mobile_scrollValue, fileItemSize, fileItemSize);
			}
			else if (i % ((float)filesCountByWidth + 1) != 0)
			{
				// Continuing a row: the next cell goes one gap to the right of the previous cell,
				// on the same top edge.
				files_fileBrowser_mobile_newRect = new Rect(files_fileBrowser_mobile_rect.xMax + paddingBetweenFileItems, files_fileBrowser_mobile_rect.yMin, fileItemSize, fileItemSize);
			}
			else
			{
				// Starting a new row: the cell returns to the left inset and goes below the
				// previous cell's label plus one gap.
				files_fileBrowser_mobile_newRect = new Rect(pathOffset, files_fileBrowser_mobile_rect.yMax + fileTextureLabelHeightSize + paddingBetweenFileItems, fileItemSize, fileItemSize);
			}

			files_fileBrowser_mobile_rectList.Add(files_fileBrowser_mobile_newRect);
			// Each label rect spans the thumbnail's width directly beneath it, so both lists stay
			// index-aligned with files_fileBrowser_mobile.
			files_fileBrowser_mobile_labelRectList.Add(new Rect(files_fileBrowser_mobile_newRect.xMin, files_fileBrowser_mobile_newRect.yMax, files_fileBrowser_mobile_newRect.width, fileTextureLabelHeightSize));
		}

		// Controls are disabled while the resource-unavailable dialog, the crop window, or the
		// computer or drive picker is open. The returned state must be passed back to EnableGUI
		// before the overlays are drawn.
		GUIState cachedGUIState = links.guiManager.DisableGUI(links.guiManager.onShowResourceUnavailableWindow || links.guiManager.onShowCropImageWindow || links.fileBrowser.onChangeComputer || links.fileBrowser.onChangeDrive, links.guiManager.fadeColor_02);
		links.guiManagerGeneral.DrawFadeBackground();

		links.guiManagerGeneral.DrawShadowForWindow(windowRect);
		// All drawing up to the matching EndGroup uses window-local coordinates.
		GUI.BeginGroup(windowRect, string.Empty, styles.window);

		// A held arrow changes the fraction by scrollSpeed / range per second, so the pixel speed
		// stays the same whatever the content length. For example, speed 600 with a 1200 px range
		// moves 0.5 per second. The inner rect centers a 400x48 scaled arrow icon.
		if (links.guiManagerGeneral.ShowButton(directories_area_scrollArrow_down_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(directories_area_scrollArrow_down_rect.width / 2 - 400 * links.guiManager.ratio / 2, directories_area_scrollArrow_down_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
			links.guiManager.fileBrowser_directories_scrollValue += ((links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) * Time.deltaTime);

		if (links.guiManagerGeneral.ShowButton(directories_area_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(directories_area_rect.width / 2 - 400 * links.guiManager.ratio / 2, directories_area_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
			links.guiManager.fileBrowser_directories_scrollValue -= ((links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) * Time.deltaTime);

		// The file-column arrows exist only when the file grid is shown.
		if (allowFileSelection)
		{
			if (links.guiManagerGeneral.ShowButton(files_area_scrollArrow_down_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(files_area_scrollArrow_down_rect.width / 2 - 400 * links.guiManager.ratio / 2, files_area_scrollArrow_down_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
				links.guiManager.fileBrowser_files_scrollValue += ((links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) * Time.deltaTime);

			if (links.guiManagerGeneral.ShowButton(files_area_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(files_area_rect.width / 2 - 400 * links.guiManager.ratio / 2, files_area_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
				links.guiManager.fileBrowser_files_scrollValue -= ((links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) * Time.deltaTime);
		}

		GUI.DrawTexture(fileBrowser_title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(fileBrowser_title_rect, windowTitle, "434343", 50, TextAnchor.MiddleCenter);



		GUI.BeginGroup(fileBrowser_editArea_rect);
		// The current path is split on both separator characters with empty parts dropped, then
		// laid out right to left from the last segment. The deepest folder is therefore
		// right-aligned, and long paths run off the group's left edge, where they are clipped.
		string[] currentDirectoryString = links.fileBrowser.currentDirectory_fileBrowser_mobile.Split(new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
		List<Rect> fileEdit_labelRectList = new List<Rect>();
		// The separator width is measured in the label style plus 3 px; each label is placed that
		// far left of the one after it.
		float pathSplitterSize = styles.label_ul_48.CalcSize(new GUIContent(" > ")).x + 3;
		for (int i = currentDirectoryString.Length - 1; i >= 0; i--)
		{
			float label_width = styles.label_ul_48.CalcSize(new GUIContent(currentDirectoryString[i])).x;
			Rect label_rect = i == currentDirectoryString.Length - 1 ? new Rect(fileBrowser_editArea_rect.width - label_width - pathSplitterSize, 0, label_width, fileBrowser_editArea_rect.height) : new Rect(fileEdit_labelRectList[fileEdit_labelRectList.Count - 1].xMin - label_width - pathSplitterSize, 0, label_width, fileBrowser_editArea_rect.height);

			fileEdit_labelRectList.Add(label_rect);

			// The current folder is grey and its ancestors blue. Any segment click sends its index
			// and the full segment array to FileBrowser_ParentItem_Click.
			if (GUI.Button(label_rect, "<color=#" + (i == currentDirectoryString.Length - 1 ? "919191" : "2a80b9") + ">" + currentDirectoryString[i] + "</color>", styles.label_ul_48))
			{
				FileBrowser_ParentItem_Click(i, currentDirectoryString);
			}
			// " > " is drawn in the gap to the right of every segment except the last one.
			if (i < currentDirectoryString.Length - 1)
				GUI.Label(new Rect(label_rect.xMax, label_rect.yMin, pathSplitterSize, label_rect.height), "<color=#2a80b9> > </color>", styles.label_ul_48);
		}
		GUI.EndGroup();

		// Sets the drive flag and loads the current computer's drives. The picker then opens at
		// the end of this same pass, and controls are disabled from the next pass.
		if (links.guiManagerGeneral.ShowButton(directories_selectDrive_button_rect, Translator.GetString("Выбрать диск"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
		{
			links.fileBrowser.onChangeDrive = true;
			links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
		}

		GUI.BeginGroup(directories_area_in_rect);
		// While onChangeDirectory_fileBrowser is set, both lists are skipped for this pass. The
		// flag is cleared after them, so the lists are hidden for exactly one pass.
		if (!links.fileBrowser.onChangeDirectory_fileBrowser)
		{
			for (int i = 0; i < folders_fileBrowser_mobile_rectList.Count; i++)
			{
				// Even rows get the title background as alternating stripes.
				bool needBackground = i % 2 == 0f ? true : false;
				if (needBackground)
					GUI.DrawTexture(folders_fileBrowser_mobile_rectList[i], guitextures.window_title_background, ScaleMode.StretchToFill);

				// Each row shows only the last path component (DirectoryInfo.Name), inset 30
				// scaled px.
				if (links.guiManagerGeneral.ShowButton(folders_fileBrowser_mobile_rectList[i], null, new DirectoryInfo(links.fileBrowser.folders_fileBrowser_mobile[i]).Name, null, "434343", 48, TextAnchor.MiddleLeft, new Rect(), new Rect(30 * links.guiManager.ratio, 0, folders_fileBrowser_mobile_rectList[i].width - 30 * links.guiManager.ratio, folders_fileBrowser_mobile_rectList[i].height), false))
				{
					FileBrowser_DirectoryItem_Click(i);
					// Drawing of the remaining rows stops once a folder click has been handled.
					break;
				}
			}
		}
		GUI.EndGroup();

		if (allowFileSelection)
		{
			GUI.BeginGroup(files_area_in_rect);
			if (!links.fileBrowser.onChangeDirectory_fileBrowser)
			{
				for (int i = 0; i < files_fileBrowser_mobile_rectList.Count; i++)
				{
					string selectedFile = links.fileBrowser.files_fileBrowser_mobile[i];
					// fileTextures_imageBrowser is indexed in step with the file list; a missing
					// thumbnail falls back to the parser's default tile texture.
					Texture2D fileTexture = links.fileBrowser.fileTextures_imageBrowser[i];
					// The edit button is a 45 scaled px square in the thumbnail's top-right
					// corner.
					Rect editFileButton_rect = new Rect((files_fileBrowser_mobile_rectList[i].xMax - 45 * links.guiManager.ratio), files_fileBrowser_mobile_rectList[i].yMin, 45 * links.guiManager.ratio, 45 * links.guiManager.ratio);

					GUI.DrawTexture(files_fileBrowser_mobile_rectList[i], fileTexture != null ? fileTexture : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);
					if (links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(selectedFile))
					{
						// A selected file gets an orange outline on all four sides ("lrtb"),
						// pathOffset thick.
						links.guiManager.DrawOutline(files_fileBrowser_mobile_rectList[i], pathOffset, guitextures.underline_orange, "lrtb");
					}
					if (links.guiManagerGeneral.ShowButton(editFileButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
					{
						// Opens the crop window with the full image loaded from the file's URI and
						// records the file's index in collectionEditor. The crop flag then
						// disables this window on later passes.
						links.guiManager.OpenCloseCropImageWindow(true, links.fileBrowser.GetTextureByUri(links.fileBrowser.files_fileBrowser_mobile[i]));
						links.collectionEditor.onCropFileImage = true;
						links.collectionEditor.indexCroppedFileImage = i;
					}
					// A tap counts only if more than 0.1 s has passed since lastTimeSelectImage,
					// so repeat selections within that window are ignored.
					if (links.guiManagerGeneral.ShowButton(files_fileBrowser_mobile_rectList[i]) && Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage > 0.1f)
					{
						FileBrowser_FileItem_Click(i);
						break;
					}
				}
				// File names are drawn in a separate loop, so every label still appears even after
				// the thumbnail loop breaks on a click.
				for (int i = 0; i < files_fileBrowser_mobile_labelRectList.Count; i++)
				{
					links.guiManagerGeneral.ShowLabel(files_fileBrowser_mobile_labelRectList[i], Path.GetFileName(links.fileBrowser.files_fileBrowser_mobile[i]), "434343", 30, TextAnchor.MiddleCenter);
				}
			}
			GUI.EndGroup();
		}
		if (links.fileBrowser.onChangeDirectory_fileBrowser) links.fileBrowser.onChangeDirectory_fileBrowser = false;

		if (links.guiManagerGeneral.ShowButton(fileBrowser_doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			FileBrowser_DoneButton_Click();
		}

		GUI.EndGroup();



		// GUI state is restored before the overlays, so the dialog or picker drawn next stays
		// interactive while the browser underneath was drawn disabled.
		links.guiManager.EnableGUI(cachedGUIState);
		if (links.guiManager.onShowResourceUnavailableWindow)
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);

		// The drive and computer flags are checked separately, so the picker is drawn twice if
		// both are set.
		if (links.fileBrowser.onChangeDrive)
			ShowFileBrowserWindow_ChandeDriveOrComputer();
		if (links.fileBrowser.onChangeComputer)
			ShowFileBrowserWindow_ChandeDriveOrComputer();
	}

	/// <summary>
	/// Draws the computer or drive picker with fixed pixel sizes not scaled by ratio: 900 px wide
	/// in LoadFile mode, 600 otherwise, and screen height minus 100 tall.
	/// </summary>
	void ShowFileBrowserWindow_ChandeDriveOrComputer()
	{
		bool allowFileSelection = false;
		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadFile)
			allowFileSelection = true;
		else
			allowFileSelection = false;

		// When a wait or resource dialog is open the picker is disabled; otherwise FadeGUI is
		// applied instead.
		bool blockGUI = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;

		GUIState cachedGUIState = links.guiManager.DisableGUI(blockGUI);
		if (!blockGUI)
			links.guiManager.FadeGUI();

		float windowWidth = allowFileSelection ? 900 : 600;
		float windowHeight = Screen.height - 100;
		Rect windowRect = new Rect((Screen.width / 2) - (windowWidth / 2), (Screen.height / 2) - (windowHeight / 2), windowWidth, windowHeight);

		GUI.BeginGroup(windowRect, string.Empty, styles.window);

		Rect window_title_rect = new Rect(0, 0, windowRect.width, 50);
		Rect window_title_label_rect = new Rect(10, 5, window_title_rect.width, 40);

		float textBoxHeight = 30;
		float offset = 5;

		// The first row holds the back button. The second row holds the computer-name field with a
		// 30 px arrow button to its right, which is why the field is 36 px narrower.
		Rect search_comp_button_rect = new Rect(5, window_title_rect.yMax + links.guiManagerGeneral.standartOffset_02, windowRect.width - 10, textBoxHeight);
		Rect window_textField_rect = new Rect(search_comp_button_rect.xMin, search_comp_button_rect.yMax + offset, search_comp_button_rect.width, textBoxHeight);
		Rect window_search_button_rect = new Rect(search_comp_button_rect.xMin, search_comp_button_rect.yMax + offset, search_comp_button_rect.width - 32 - 4, textBoxHeight);
		Rect enterChange_button_rect = new Rect(window_search_button_rect.xMax + 2, window_search_button_rect.yMin, 30, 30);

		// Two text-box rows are reserved at the bottom. Nothing is drawn there, but the scroll
		// view ends above them.
		Rect window_textArea_rect = new Rect(search_comp_button_rect.xMin, windowRect.height - textBoxHeight * 2 - 5, search_comp_button_rect.width, textBoxHeight * 2);
		Rect scrollView_rect = new Rect(0, window_textField_rect.yMax + offset, windowRect.width, window_textArea_rect.yMin - window_textField_rect.yMax - offset * 2);

		// Lists computers or drives depending on the flag; with neither set it counts
		// folders_fileBrowser.
		int drives_size = 0;
		if (links.fileBrowser.onChangeComputer)
			drives_size = links.fileBrowser.computers_fileBrowser.Count;
		else if (links.fileBrowser.onChangeDrive)
			drives_size = links.fileBrowser.drives_fileBrowser.Count;
		else drives_size = links.fileBrowser.folders_fileBrowser.Count;

		// The scroll range is item height plus gap per item, minus the view height, floored at 0.
		// For example, 20 items * 35 = 700 minus a 500 px view gives 200.
		float maxScrollSize = Mathf.Clamp(drives_size * textBoxHeight + drives_size * offset - scrollView_rect.height, 0, 1000000);
		float scrollWindowYPos = 0;

		if (links.fileBrowser.onChangeComputer)
			scrollWindowYPos = links.guiManager.fileBrowser_computers_scrollValue;
		else if (links.fileBrowser.onChangeDrive)
			scrollWindowYPos = links.guiManager.fileBrowser_drives_scrollValue;
		else
			scrollWindowYPos = links.guiManager.fileBrowser_directories_scrollValue;

		// Each list keeps its own scroll fraction in guiManager; it is turned into a clamped pixel
		// offset here.
		float yScrollOffset = Mathf.Clamp(maxScrollSize * scrollWindowYPos, 0, maxScrollSize);

		List<Rect> drives_rect_list = new List<Rect>();
		float width = scrollView_rect.width - search_comp_button_rect.xMin * 2;
		for (int i = 0; i < drives_size; i++)
		{
			// Rows are spaced 35 px apart inside the scroll group, inset 5 px on each side and
			// shifted up by the offset.
			drives_rect_list.Add(new Rect(search_comp_button_rect.xMin, textBoxHeight * i + offset * i - yScrollOffset, width, textBoxHeight));
		}

		string windowLabelMessage = string.Empty;
		if (links.fileBrowser.onChangeComputer)
			windowLabelMessage = Translator.GetString("Выбор компьютера");
		else if (links.fileBrowser.onChangeDrive)
			windowLabelMessage = Translator.GetString("Выбор диска");

		GUI.DrawTexture(window_title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(window_title_label_rect, windowLabelMessage, "434343", 50, TextAnchor.MiddleCenter);

		if (links.fileBrowser.onChangeComputer)
		{
			if (links.guiManagerGeneral.ShowButton(search_comp_button_rect, Translator.GetString("назад"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
			{
				// Back only clears the computer flag; the browser underneath becomes active again
				// on the next pass.
				links.fileBrowser.onChangeComputer = false;
			}

			links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(window_search_button_rect, links.fileBrowser.enteredComputer_fileBrowser, styles.textField_01);

			if (links.guiManagerGeneral.ShowButton(enterChange_button_rect, "→", styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
			{
				// Applies whatever name was typed in the field, using the same call as picking a
				// listed computer.
				links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
			}

			GUI.BeginGroup(scrollView_rect);
			if (!links.fileBrowser.onChangeDirectory_fileBrowser)
			{
				for (int i = 0; i < drives_rect_list.Count; i++)
				{
					if (links.guiManagerGeneral.ShowButton(drives_rect_list[i], links.fileBrowser.computers_fileBrowser[i], styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
					{
						links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
						// Drawing of the remaining rows stops after a selection.
						break;
					}
				}
			}
			// The directory-change flag is cleared after the list whether or not the list was
			// drawn.
			links.fileBrowser.onChangeDirectory_fileBrowser = false;
			GUI.EndGroup();
		}
		else if (links.fileBrowser.onChangeDrive)
		{
			if (links.guiManagerGeneral.ShowButton(search_comp_button_rect, Translator.GetString("назад"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
			{
				// Back only clears the drive flag.
				links.fileBrowser.onChangeDrive = false;
			}

			GUI.BeginGroup(scrollView_rect);
			if (!links.fileBrowser.onChangeDirectory_fileBrowser)
			{
				for (int i = 0; i < drives_rect_list.Count; i++)
				{
					// Each button shows the drive entry's path, and that same path is passed to
					// ChangeCurrentDrive.
					if (links.guiManagerGeneral.ShowButton(drives_rect_list[i], links.fileBrowser.drives_fileBrowser[i].path, styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
					{
						links.fileBrowser.ChangeCurrentDrive(links.fileBrowser.drives_fileBrowser[i].path);
						break;
					}
				}
			}
			links.fileBrowser.onChangeDirectory_fileBrowser = false;
			GUI.EndGroup();
		}

		GUI.EndGroup();

		links.guiManager.EnableGUI(cachedGUIState);
	}

	/// <summary>
	/// Lays out and draws the mail dialog: one row per address, then cancel, save on tablet, send
	/// and an optional screenshot button. The address list in links.social is edited in place.
	/// </summary>
	public void ShowDialogWindow_SendDesignProject_Mobile()
	{
		// With a default address set and a single entry, an empty second entry is added so there
		// is an editable field next to the locked default.
		if (links.social.countMails == 1 && links.settingsManager.defaultMailDesignProject != string.Empty)
		{
			links.social.countMails += 1;
			links.social.mailsToSendDesignProject.Add(string.Empty);
		}

		// blockHeight is the spacing unit. The row holds 4 buttons when screenshots are allowed in
		// the horizontal orientation, otherwise 3. The width is buttons plus count + 1 gaps,
		// clamped to the maximum; at ratio 1 with 3 buttons that is 900 + 280 = 1180.
		float blockHeight = 70 * links.guiManager.ratio;
		float winWidth = 300 * links.guiManager.ratio;
		float count = links.settingsManager.allowScreenshots && links.guiManager.orientation == Orientation.Horizontal ? 4 : 3;
		float windowWidth = Mathf.Clamp(winWidth * count + blockHeight * (count + 1), 1, links.guiManagerGeneral.windows_maxWidth);
		// windowRect is only the title strip (125 scaled px tall); the real window height is
		// computed after the address rows.
		float windowHeight = 125 * links.guiManager.ratio;

		Rect windowRect = new Rect(0, 0, windowWidth, windowHeight);

		List<Rect> mailsToSendDesignProject_rect = new List<Rect>();
		for (int i = 0; i < links.social.countMails; i++)
		{
			// In mobile mode each field is narrowed to leave room for the minus and plus squares
			// (128 scaled px each) and two standartOffset_03 gaps.
			float width = links.guiManager.guiMode == GUIMode.Mobile ? windowWidth - (blockHeight * 2) - (128 * links.guiManager.ratio * 2) - links.guiManagerGeneral.standartOffset_03 * 2 : windowWidth - (blockHeight * 2);
			float height = 128 * links.guiManager.ratio;
			// The first field starts 95 scaled px below the title; each later one goes under the
			// previous with a standartOffset_02 gap.
			Rect mailToSendDesignProject_rect = i == 0 ? new Rect(blockHeight, windowRect.yMax + 95 * links.guiManager.ratio, width, height) : new Rect(mailsToSendDesignProject_rect[mailsToSendDesignProject_rect.Count - 1].xMin, mailsToSendDesignProject_rect[mailsToSendDesignProject_rect.Count - 1].yMax + links.guiManagerGeneral.standartOffset_02, width, height);
			mailsToSendDesignProject_rect.Add(mailToSendDesignProject_rect);
		}

		// Height is the last field's bottom plus a gap, a button row and a gap, clamped to the
		// maximum. Reading the last rect requires at least one address.
		float newWindowHeight = Mathf.Clamp(mailsToSendDesignProject_rect[mailsToSendDesignProject_rect.Count - 1].yMax + blockHeight + links.guiManagerGeneral.standartButton_height_01 + blockHeight, 1, links.guiManagerGeneral.windows_maxHeight);
		// In the vertical orientation with screenshots allowed, the screenshot button moves to a
		// third row. The window grows by one gap and one button, and the main row is moved up by
		// the same amount so it stays in place.
		bool needThirdRow = links.guiManager.orientation != Orientation.Horizontal && links.settingsManager.allowScreenshots;
		if (needThirdRow)
		{
			newWindowHeight += blockHeight + links.guiManagerGeneral.standartButton_height_01;
		}

		float buttonsYPosMin = newWindowHeight - links.guiManagerGeneral.standartButton_height_01 - blockHeight;
		if (needThirdRow)
		{
			buttonsYPosMin -= blockHeight + links.guiManagerGeneral.standartButton_height_01;
		}

		// The main row runs left to right: cancel, save on tablet, send, each separated by
		// blockHeight.
		Rect cancelSendDesignProject_button_rect = new Rect(blockHeight, buttonsYPosMin, winWidth, links.guiManagerGeneral.standartButton_height_01);
		Rect saveOnTablet_button_rect = new Rect(cancelSendDesignProject_button_rect.xMax + blockHeight, buttonsYPosMin, winWidth, links.guiManagerGeneral.standartButton_height_01);
		Rect sendDesignProject_button_rect = new Rect(saveOnTablet_button_rect.xMax + blockHeight, buttonsYPosMin, winWidth, links.guiManagerGeneral.standartButton_height_01);

		Rect screenshot_rect;
		if (needThirdRow)
		{
			screenshot_rect = new Rect(cancelSendDesignProject_button_rect.xMin, cancelSendDesignProject_button_rect.yMax + blockHeight, winWidth, links.guiManagerGeneral.standartButton_height_01);
		}
		else
		{
			screenshot_rect = new Rect(sendDesignProject_button_rect.xMax + blockHeight, buttonsYPosMin, winWidth, links.guiManagerGeneral.standartButton_height_01);
		}

		// The full window is centered using the final computed height.
		Rect newWindowRect = new Rect((Screen.width / 2) - (windowWidth / 2), (Screen.height / 2) - (newWindowHeight / 2), windowWidth, newWindowHeight);

		links.guiManagerGeneral.DrawFadeBackground();

		links.guiManagerGeneral.DrawShadowForWindow(newWindowRect);
		GUI.BeginGroup(newWindowRect, string.Empty, styles.window);

		GUI.DrawTexture(windowRect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(windowRect, Translator.GetString("Отправка проекта на вашу почту"), "434343", 50, TextAnchor.MiddleCenter);

		for (int i = 0; i < links.social.countMails; i++)
		{
			// Plus or minus clicks change countMails during this loop while the rect list stays
			// fixed, so the loop stops when there is no rect left. The new count is laid out on
			// the next pass.
			if (mailsToSendDesignProject_rect.Count <= i)
				break;

			bool disableField = false;
			// The first field is locked when a default address exists: tapping it opens no
			// keyboard, and minus will not remove it.
			if (i == 0 && links.settingsManager.defaultMailDesignProject != string.Empty)
				disableField = true;

			string fileName = links.social.mailsToSendDesignProject[i];
			if (links.guiManagerGeneral.ShowButton(mailsToSendDesignProject_rect[i], null, links.social.mailsToSendDesignProject[i], styles.textField_01, "646464", 50, TextAnchor.MiddleLeft, new Rect(), new Rect(45 * links.guiManager.ratio, 0, mailsToSendDesignProject_rect[i].width - 55 * links.guiManager.ratio, mailsToSendDesignProject_rect[i].height), false) && !disableField)
			{
				// Each field has its own keyboard id, "mailToSendDesignProject" + i.
				// CheckTouchScreenKeyboard writes typed text back through fileName, which is then
				// stored in the list.
				links.guiManagerGeneral.OpenTouchScreenKeyboard("mailToSendDesignProject" + i, links.social.mailsToSendDesignProject[i], "e-mail", 3, false, false, false, false, string.Empty, "e-mail");
			}
			links.guiManagerGeneral.CheckTouchScreenKeyboard("mailToSendDesignProject" + i, ref fileName, false);
			links.social.mailsToSendDesignProject[i] = fileName;

			// Entries longer than maxStringLength_01 are shortened.
			if (links.social.mailsToSendDesignProject[i].Length > maxStringLength_01)
			{
				links.social.mailsToSendDesignProject[i] = links.social.mailsToSendDesignProject[i].Remove(maxStringLength_01 - 1, links.social.mailsToSendDesignProject[i].Length - maxStringLength_01);
			}

			if (links.guiManager.guiMode == GUIMode.Mobile)
			{
				Rect removeMail_button_rect = new Rect(mailsToSendDesignProject_rect[i].xMax + links.guiManagerGeneral.standartOffset_03, mailsToSendDesignProject_rect[i].yMin, mailsToSendDesignProject_rect[i].height, mailsToSendDesignProject_rect[i].height);
				if (links.guiManagerGeneral.ShowButton(removeMail_button_rect, guitextures.minusIcon, styles.standartButton_01, false))
				{
					// Removal is allowed only above countMails_min. The list entry is removed
					// together with the count so the two stay in step.
					if (links.social.countMails > countMails_min)
					{
						if (!(i == 0 && links.settingsManager.defaultMailDesignProject != string.Empty))
						{
							links.social.countMails--;
							links.social.mailsToSendDesignProject.RemoveAt(i);
						}
					}
				}

				Rect addMail_button_rect = new Rect(removeMail_button_rect.xMax + links.guiManagerGeneral.standartOffset_03, removeMail_button_rect.yMin, removeMail_button_rect.width, removeMail_button_rect.height);
				if (links.guiManagerGeneral.ShowButton(addMail_button_rect, guitextures.plusIcon, styles.standartButton_01, false))
				{
					// Adding is allowed only below countMails_max and appends an empty entry.
					if (links.social.countMails < countMails_max)
					{
						links.social.countMails += 1;
						links.social.mailsToSendDesignProject.Add(string.Empty);
					}
				}
			}
		}

		if (links.guiManagerGeneral.ShowButton(cancelSendDesignProject_button_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			links.guiManager.OpenCloseSendDesignProjectWindow(false);
		}

		if (links.guiManager.guiMode == GUIMode.Mobile && links.guiManagerGeneral.ShowButton(saveOnTablet_button_rect, Translator.GetString("Сохранить\nна планшете"), styles.standartButton_02, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			// Saving on the tablet (mobile mode only) starts the export coroutine, targeting a
			// file with the configured print pages, and closes the dialog.
			StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint, true));
			links.guiManager.OpenCloseSendDesignProjectWindow(false);
		}

		if (links.guiManagerGeneral.ShowButton(sendDesignProject_button_rect, Translator.GetString("Отправить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			// In mobile mode the exporter is marked for terminal mail. The whole address list,
			// with sender, subject and body from settings, goes to the send coroutine, and the
			// dialog closes.
			if (links.guiManager.guiMode == GUIMode.Mobile) links.exporter.isTerminalMailSend = true;
			StartCoroutine(links.social.SendDesignProjectToMail(links.settingsManager.senderMailDesignProject, links.social.mailsToSendDesignProject, links.settingsManager.subjectMailDesignProject, links.settingsManager.bodyMailDesignProject));
			links.guiManager.OpenCloseSendDesignProjectWindow(false);
		}

		if (links.settingsManager.allowScreenshots && links.guiManagerGeneral.ShowButton(screenshot_rect, Translator.GetString("Сделать\nскриншот"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			// The dialog is closed before the screenshot coroutine is started.
			links.guiManager.OpenCloseSendDesignProjectWindow(false);
			StartCoroutine(links.general.CreateScreenshot());
		}

		GUI.EndGroup();
	}
}
