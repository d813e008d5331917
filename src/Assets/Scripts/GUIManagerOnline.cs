/*
 * Draws four immediate-mode windows for the collection editor, all laid out from sizes multiplied
 * by links.guiManager.ratio: a live camera view for photographing a tile, a crop view for a picked
 * image, a scrollable browser of zip brands and their collections, and a dialog that takes a web
 * address to import tiles from. Each Show method is meant to be called on every GUI pass. Each one
 * rebuilds its rectangles from scratch, draws inside GUI.BeginGroup/EndGroup, and hands button
 * presses to click handlers or to links.collectionEditor, links.parser and links.webParser. Some
 * screen-space rectangles, such as cropPhoto_image_rect_world, zipsBrowserList_rect and
 * rect_zipsBrowser on each item, are written back into shared state here, so other code can
 * hit-test against them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

public partial class GUIManagerOnline : MonoBehaviour {
	
	/// <summary>
	/// Draws a centred window holding a hint, the camera preview (or a placeholder with an arrow
	/// when there is no webcam texture) and two buttons. The left button cancels and the right
	/// button takes the photo.
	/// </summary>
	void ShowPhotoWindow() {
		float offset = 40 * links.guiManager.ratio;
		// The design size is scaled by ratio and then clamped to the shared maximum window size.
		// The lower bound of 1 keeps the size from reaching zero.
		float windowWidth = Mathf.Clamp(1265 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float windowHeight = Mathf.Clamp(1170 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		Rect photoWindow_rect = new Rect(Screen.width/2 - windowWidth/2, Screen.height/2 - windowHeight/2, windowWidth, windowHeight);
		Rect info_rect = new Rect(offset, 0, photoWindow_rect.width - offset * 2, 175 * links.guiManager.ratio);
		// Button rects are in group-local coordinates, because everything inside BeginGroup is
		// offset by photoWindow_rect. The right-hand button sits one offset in from the
		// bottom-right corner, and the left one reuses its y and size.
		Rect cancelButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - offset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect doneButton_rect = new Rect(offset, cancelButton_rect.yMin, cancelButton_rect.width, cancelButton_rect.height);
		// The photo area fills the space between the bottom of the hint and one offset above the
		// buttons.
		Rect photo_rect = new Rect(offset, info_rect.yMax, windowWidth - offset * 2, cancelButton_rect.yMin - info_rect.yMax - offset);
		// The 157x204 arrow image, scaled by ratio, is centred in the photo area.
		Rect arrow_rect = new Rect(photo_rect.xMin + photo_rect.width/2 - 157 * links.guiManager.ratio/2, photo_rect.yMin + photo_rect.height/2 - 204 * links.guiManager.ratio/2, 157 * links.guiManager.ratio, 204 * links.guiManager.ratio);
		GUI.BeginGroup(photoWindow_rect, string.Empty, styles.window);
		links.guiManagerGeneral.ShowLabel(info_rect, Translator.GetString ("Наведите объектив камеры на плитку\nи сделайте снимок"), "434343" , 48, TextAnchor.MiddleLeft);	
		if (links.general.webcamtexture != null) {
			float videoRotationAngle = links.general.webcamtexture.videoRotationAngle;
			Rect cameraRenderRect = new Rect(photo_rect);
			// For a quarter-turn rotation the frame is drawn into a rect with width and height
			// swapped and the same centre, so it fits photo_rect once rotated. Example: with a
			// 1000x800 photo_rect the render rect is 800x1000, shifted 100 right and 100 up.
			if (videoRotationAngle == 90 || videoRotationAngle == 270 || videoRotationAngle == -90) {
				cameraRenderRect = new Rect(photo_rect.xMin - (photo_rect.height - photo_rect.width)/2, photo_rect.yMin + (photo_rect.height - photo_rect.width)/2, photo_rect.height, photo_rect.width);
			}
			// The GUI matrix is rotated around the photo centre only for this one draw. The
			// opposite rotation right after puts the matrix back, so the buttons drawn later are
			// not turned.
			GUIUtility.RotateAroundPivot(videoRotationAngle, new Vector2(photo_rect.xMin + photo_rect.width/2, photo_rect.yMin + photo_rect.height/2));
			GUI.DrawTexture(cameraRenderRect, links.general.webcamtexture, ScaleMode.ScaleToFit);
			GUIUtility.RotateAroundPivot(-videoRotationAngle, new Vector2(photo_rect.xMin + photo_rect.width/2, photo_rect.yMin + photo_rect.height/2));
		} else {
			GUI.DrawTexture(photo_rect, links.parser.tileTextureDefault, ScaleMode.StretchToFill);
			GUI.DrawTexture(arrow_rect, guitextures.photo_Arrow, ScaleMode.ScaleToFit);
		}
		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			PhotoWindow_CancelButton_Click();
		}
		if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString ("Сделать снимок"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
			PhotoWindow_DoneButton_Click();
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the crop window. The image is fitted into the photo area, and the crop frame is drawn
	/// from links.collectionEditor.cropImage_limits with a pair of arrows on each edge. The
	/// on-screen rect of the fitted image is published for whatever handles dragging of the crop
	/// edges.
	/// </summary>
	void ShowCropImageWindow() {
		Texture2D cropImageTexture = links.collectionEditor.imageForCrop;
		float offset = 40 * links.guiManager.ratio;
		float windowWidth = Mathf.Clamp(1265 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float windowHeight = Mathf.Clamp(1170 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		Rect cropPhotoWindow_rect = new Rect(Screen.width/2 - windowWidth/2, Screen.height/2 - windowHeight/2, windowWidth, windowHeight);
		Rect info_rect = new Rect(offset, 0, cropPhotoWindow_rect.width - offset * 2, 175 * links.guiManager.ratio);
		Rect cancelButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - offset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect doneButton_rect = new Rect(offset, cancelButton_rect.yMin, cancelButton_rect.width, cancelButton_rect.height);
		Rect photo_rect = new Rect(offset, info_rect.yMax, windowWidth - offset * 2, cancelButton_rect.yMin - info_rect.yMax - offset);
		// The branches below compute the size of the image when fitted into photo_rect while
		// keeping its aspect ratio. This is meant to match what DrawTexture with ScaleToFit shows,
		// so the crop frame lines up with the visible pixels.
		float photoWidth;
		float photoHeight;
		float photoTexture_aspectWH = (float)cropImageTexture.width/(float)cropImageTexture.height;
		float photo_rect_aspectWH = (float)photo_rect.width/(float)photo_rect.height;
		// The image is wider than the area, so the width is pinned to the area. In both inner
		// branches the height works out to texture height times area width over texture width.
		// Example: a 2000x1000 image in a 1000x800 area becomes 1000x500.
		if (photoTexture_aspectWH > photo_rect_aspectWH) {
			if (cropImageTexture.width > photo_rect.width) {
				photoHeight = cropImageTexture.height / ((float) cropImageTexture.width / photo_rect.width);
			} else {
				photoHeight = cropImageTexture.height * (photo_rect.width / (float) cropImageTexture.width);
			}
			photoWidth = photo_rect.width;
		} else if (photoTexture_aspectWH < photo_rect_aspectWH) {
			if (cropImageTexture.height > photo_rect.height) {
				photoWidth = cropImageTexture.width / ((float) cropImageTexture.height / photo_rect.height);
			} else {
				photoWidth = cropImageTexture.width * (photo_rect.height / (float) cropImageTexture.height);
			}
			photoHeight = photo_rect.height;
		} else {
			photoWidth = photo_rect.width;
			photoHeight = photo_rect.height;
		}
		// The fitted image is centred in the photo area. Continuing the example, a 1000x500 image
		// in a 1000x800 area starts 150 below the area's top.
		Rect reducedPhoto_rect = new Rect(photo_rect.xMin + photo_rect.width/2 - photoWidth/2, photo_rect.yMin + photo_rect.height/2 - photoHeight/2, photoWidth, photoHeight);//картинка которую маштабируем. в глобальной рамке окна картинки
		// Group origin plus local position gives the same rect in screen coordinates. That is the
		// space pointer input arrives in.
		links.guiManager.cropPhoto_image_rect_world = new Rect(cropPhotoWindow_rect.xMin + reducedPhoto_rect.xMin, cropPhotoWindow_rect.yMin + reducedPhoto_rect.yMin, reducedPhoto_rect.width, reducedPhoto_rect.height);//картинка которую маштабируем, в глобальной рамке всего игрового окна
		// cropImage_limits holds fractions of the fitted image as left, top, right, bottom.
		// Example: limits {0.1, 0.2, 0.9, 0.8} on a 1000x500 image give a frame 100 in and 100
		// down from the image origin, 800 wide and 300 tall.
		Rect reducedPhotoAreaToCut_rect = new Rect(reducedPhoto_rect.xMin + reducedPhoto_rect.width * links.collectionEditor.cropImage_limits[0], reducedPhoto_rect.yMin + reducedPhoto_rect.height * links.collectionEditor.cropImage_limits[1], reducedPhoto_rect.width * (links.collectionEditor.cropImage_limits[2]-links.collectionEditor.cropImage_limits[0]), reducedPhoto_rect.height * (links.collectionEditor.cropImage_limits[3]-links.collectionEditor.cropImage_limits[1]));// зона которую обрезаем, в глобальной рамке окна картинки
		float cropArrowWidth = 31 * links.guiManager.ratio;//Ширина стрелки для обрезания картинки
		float cropArrowHeight = 63 * links.guiManager.ratio;//Высота стрелки для обрезания картинки
		float arrowOffset = 20 * links.guiManager.ratio;
		// Each frame edge gets two arrows centred on that edge, one just outside and one just
		// inside, each arrowOffset away from the line. On the left edge the left arrow is outside
		// and the right arrow is inside.
		Rect cropArrowLeft_rect = new Rect(reducedPhotoAreaToCut_rect.xMin - cropArrowWidth - arrowOffset, reducedPhotoAreaToCut_rect.yMin + reducedPhotoAreaToCut_rect.height/2 - cropArrowHeight/2, cropArrowWidth, cropArrowHeight);
		Rect cropArrowRight_rect = new Rect(reducedPhotoAreaToCut_rect.xMin + arrowOffset, reducedPhotoAreaToCut_rect.yMin + reducedPhotoAreaToCut_rect.height/2 - cropArrowHeight/2, cropArrowWidth, cropArrowHeight);
		// On the right edge the inside arrow sits left of xMax and the outside one sits past it.
		Rect cropArrowLeft2_rect = new Rect(reducedPhotoAreaToCut_rect.xMax - cropArrowWidth - arrowOffset, reducedPhotoAreaToCut_rect.yMin + reducedPhotoAreaToCut_rect.height/2 - cropArrowHeight/2, cropArrowWidth, cropArrowHeight);
		Rect cropArrowRight2_rect = new Rect(reducedPhotoAreaToCut_rect.xMax + arrowOffset, reducedPhotoAreaToCut_rect.yMin + reducedPhotoAreaToCut_rect.height/2 - cropArrowHeight/2, cropArrowWidth, cropArrowHeight);
		// Vertical arrows swap width and height, giving 63x31 before scaling. The up arrows sit
		// above the top edge and just inside the bottom edge, and the down arrows sit just inside
		// the top edge and below the bottom edge.
		Rect cropArrowUp_rect = new Rect(reducedPhotoAreaToCut_rect.xMin + reducedPhotoAreaToCut_rect.width/2 - cropArrowHeight/2, reducedPhotoAreaToCut_rect.yMin - cropArrowWidth - arrowOffset, cropArrowHeight, cropArrowWidth);
		Rect cropArrowDown_rect = new Rect(reducedPhotoAreaToCut_rect.xMin + reducedPhotoAreaToCut_rect.width/2 - cropArrowHeight/2, reducedPhotoAreaToCut_rect.yMin + arrowOffset, cropArrowHeight, cropArrowWidth);
		Rect cropArrowUp2_rect = new Rect(reducedPhotoAreaToCut_rect.xMin + reducedPhotoAreaToCut_rect.width/2 - cropArrowHeight/2, reducedPhotoAreaToCut_rect.yMax - cropArrowWidth - arrowOffset, cropArrowHeight, cropArrowWidth);
		Rect cropArrowDown2_rect = new Rect(reducedPhotoAreaToCut_rect.xMin + reducedPhotoAreaToCut_rect.width/2 - cropArrowHeight/2, reducedPhotoAreaToCut_rect.yMax + arrowOffset, cropArrowHeight, cropArrowWidth);
		GUI.BeginGroup(cropPhotoWindow_rect, string.Empty, styles.window);
			links.guiManagerGeneral.ShowLabel(info_rect, Translator.GetString ("Обрежьте фото, таким образом, чтобы не осталось\nчастей фона по краям"), "434343" , 48, TextAnchor.MiddleLeft);
		
		if (cropImageTexture != null) {	
				GUI.DrawTexture(photo_rect, cropImageTexture, ScaleMode.ScaleToFit);
		}
			
			// The orange outline is drawn after the image so it stays on top. The "lrtb" argument
			// is passed as is to DrawOutline.
			links.guiManager.DrawOutline(reducedPhotoAreaToCut_rect, 4, guitextures.underline_orange, "lrtb");
			GUI.DrawTexture(cropArrowLeft_rect, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowRight_rect, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowLeft2_rect, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowRight2_rect, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowUp_rect, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowDown_rect, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowUp2_rect, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
			GUI.DrawTexture(cropArrowDown2_rect, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);
			// As in the photo window, the left button cancels the crop and the right button
			// applies it.
			if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
				CropPhotoWindow_CancelButton_Click();
			}
			if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString ("Обрезать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
				CropPhotoWindow_DoneButton_Click();
			}
			GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the zip browser as a modal window. It has tabs for the online source (mode 0) and
	/// local files (mode 1), a search field, a list of brands with optional nested collections that
	/// scrolls with the arrow buttons, and bulk and save buttons. The list is laid out by hand:
	/// only rows that fall inside the visible area are drawn, but every row's screen rect is still
	/// recorded.
	/// </summary>
	void ShowZipsBrowser() {		
		float offset = 45 * links.guiManager.ratio;
		float dialogWindow_width = Mathf.Clamp(1400 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		// Unlike the other windows, the height is not clamped. It is the screen height minus a
		// scaled margin.
		float dialogWindow_height = Screen.height - 200 * links.guiManager.ratio;
		float scrollArrowButton_height = 85 * links.guiManager.ratio;
		zipsBrowser_rect = new Rect(Screen.width/2 - dialogWindow_width/2, Screen.height/2 - dialogWindow_height/2, dialogWindow_width, dialogWindow_height);
		Rect title_rect = new Rect(offset, 30 * links.guiManager.ratio, 700 * links.guiManager.ratio, 55 * links.guiManager.ratio);
		Rect internalButtonRect = new Rect(title_rect.xMin, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, 230 * links.guiManager.ratio, 50 * links.guiManager.ratio);
		Rect localButtonRect = new Rect(internalButtonRect.xMax + links.guiManagerGeneral.standartOffset_03, internalButtonRect.yMin, internalButtonRect.width, internalButtonRect.height);
		Rect updateButtonRect = new Rect(localButtonRect.xMax + links.guiManagerGeneral.standartOffset_03, internalButtonRect.yMin, internalButtonRect.width, internalButtonRect.height);
		Rect saveButton_rect = new Rect(dialogWindow_width - links.guiManagerGeneral.standartButton_width_01 - offset, dialogWindow_height - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect separator_rect = new Rect(offset, saveButton_rect.yMin - 35 * links.guiManager.ratio - 2, dialogWindow_width - offset*2, 2);
		Rect scrollArrow_up_rect = new Rect(title_rect.xMin, internalButtonRect.yMax + links.guiManagerGeneral.standartOffset_02, dialogWindow_width - offset*2, scrollArrowButton_height);
		Rect scrollArrow_down_rect = new Rect(scrollArrow_up_rect.xMin, separator_rect.yMin - scrollArrowButton_height - links.guiManagerGeneral.standartOffset_02, scrollArrow_up_rect.width, scrollArrow_up_rect.height);
		float scroll_area_startY = scrollArrow_up_rect.yMax + links.guiManagerGeneral.standartOffset_02;
		Rect scroll_area_rect = new Rect(offset, scroll_area_startY, dialogWindow_width - offset * 2, scrollArrow_down_rect.yMin - scroll_area_startY - links.guiManagerGeneral.standartOffset_02);
		// Screen-space copy of the list area, kept in a field so code outside this method can tell
		// whether a touch falls on the list.
		zipsBrowserList_rect = new Rect(zipsBrowser_rect.xMin + scroll_area_rect.xMin, zipsBrowser_rect.yMin + scroll_area_rect.yMin, scroll_area_rect.width, scroll_area_rect.height);
		float scroll_item_height = 63 * links.guiManager.ratio;
		float scroll_control_buttons_width = 180 * links.guiManager.ratio;
		float scroll_control_buttons2_width = 210 * links.guiManager.ratio;
		float scroll_control_buttons_height = scroll_item_height;
		float scroll_item_offset = 63 * links.guiManager.ratio;
		// Counts the rows the list will show: each brand whose name matches the search, plus all
		// collections of matching brands that are expanded. An empty search matches every brand.
		int itemsCountForScroll = 0;
		foreach (ZipBrand zipBrand in links.parser.zipBrands) {
			if (searchCollectionString != string.Empty) {
				if (!zipBrand.brandName.ToLower().Contains(searchCollectionString.ToLower())) {
					continue;
				}
			}
			itemsCountForScroll ++;
			if (zipBrand.opened_zipsBrowser == true) {
				itemsCountForScroll += zipBrand.zipCollections.Count;
			}
		}
		// Total content height is rows times row height, plus one spacing between each pair of
		// rows. Example: 10 rows of 63 with spacing 10 give 720. With a 500-high area the
		// scrollable height is 220. A count of zero gives a negative value, which disables
		// scrolling.
		float zipsBrowser_list_scroll_height = scroll_item_height*itemsCountForScroll + links.guiManagerGeneral.standartOffset_03*(itemsCountForScroll-1);
		float zipsBrowser_list_scrollable_height = zipsBrowser_list_scroll_height - scroll_area_rect.height;
		zipsBrowser_list_scrollHeight = zipsBrowser_list_scrollable_height;
		// The scroll value is multiplied by the full content height and clamped to the scrollable
		// part. In the example, a value of 0.1 gives 72 and 0.5 is clamped to 220. With no
		// overflow the offset is 0.
		float scroll_offset = zipsBrowser_list_scrollHeight > 0 ? Mathf.Clamp(zipsBrowser_list_scroll_height*zipsBrowser_list_scrollValue, 0, zipsBrowser_list_scrollable_height) : 0;
		float controlButtonsWidth = scroll_item_height + links.guiManagerGeneral.standartOffset_03 + scroll_control_buttons_width;
		// The bulk buttons are as wide as the expand arrow, one spacing and a row button together,
		// so they line up with those columns. They are stacked upward above the top scroll arrow,
		// with Delete all lower and Install all above it.
		Rect deleteAllButton_rect = new Rect(scroll_area_rect.xMax - controlButtonsWidth, scrollArrow_up_rect.yMin - scroll_control_buttons_height - links.guiManagerGeneral.standartOffset_02, controlButtonsWidth, scroll_control_buttons_height);
		Rect installAllButton_rect = new Rect(deleteAllButton_rect.xMin, deleteAllButton_rect.yMin - links.guiManagerGeneral.standartOffset_03 - deleteAllButton_rect.height, deleteAllButton_rect.width, deleteAllButton_rect.height);
		
		// DisableGUI returns the previous GUI state. The EnableGUI call at the very end must
		// receive it, so nothing between them should return early.
		GUIState oldState = links.guiManager.DisableGUI(false, links.guiManager.fadeColor_02);
		GUI.BeginGroup(zipsBrowser_rect, string.Empty, styles.window);
		if (links.guiManagerGeneral.ShowButton(scrollArrow_down_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollArrow_down_rect.width/2 - 400 * links.guiManager.ratio/2, scrollArrow_down_rect.height/2 - 48 * links.guiManager.ratio/2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true)) {
			// Each arrow button scrolls by scrollSpeed times frame time, which makes the speed
			// independent of frame rate. The down arrow passes -1 and the up arrow passes 1, with
			// the scrollable height as the bound.
			links.guiManagerGeneral.ScrollList(ref zipsBrowser_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, zipsBrowser_list_scrollHeight);
		}
		if (links.guiManagerGeneral.ShowButton(scrollArrow_up_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollArrow_up_rect.width/2 - 400 * links.guiManager.ratio/2, scrollArrow_up_rect.height/2 - 48 * links.guiManager.ratio/2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true)) {
			links.guiManagerGeneral.ScrollList(ref zipsBrowser_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, zipsBrowser_list_scrollHeight);
		}
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString ("Коллекции для установки") + ":", "434343", 48, TextAnchor.UpperLeft);
		// The active mode's tab is drawn with the highlighted style. Clicks go through
		// ChangeZipsBrowserMode rather than setting the mode directly.
		if (links.guiManagerGeneral.ShowButton(internalButtonRect, Translator.GetString ("Интернет"), links.collectionEditor.zipsBrowserMode == 0 ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
			links.collectionEditor.ChangeZipsBrowserMode(0);
		}
		if (links.guiManagerGeneral.ShowButton(localButtonRect, Translator.GetString ("Локальные"), links.collectionEditor.zipsBrowserMode == 1 ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
			links.collectionEditor.ChangeZipsBrowserMode(1);
		}
		// Refresh does a different thing per mode: mode 0 requests the brand list from the web,
		// and mode 1 starts the coroutine that reloads local zip collections.
		if (links.guiManagerGeneral.ShowButton(updateButtonRect, Translator.GetString ("Обновить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
			if (links.collectionEditor.zipsBrowserMode == 0) {
				links.parser.LaunchGetBrandsList_fromPrinevelRu();
			} else if (links.collectionEditor.zipsBrowserMode == 1){
				StartCoroutine(links.parser.LoadZipsCollections());
			}
		}
		bool searchFieldChanged = links.guiManagerGeneral.CheckTouchScreenKeyboard("searchCollectionByName_editCollection", ref searchCollectionString);
		// The search text is trimmed every frame, so a query of only spaces counts as empty and
		// shows every brand.
		searchCollectionString = searchCollectionString.Trim();
		if (searchFieldChanged) {
			// When the query changes, the list scroll value held in guiManagerGeneral is reset to
			// 0, so the filtered list starts from its top.
			links.guiManagerGeneral.zipsBrowser_list_scrollValue = 0;
		}
		// Among the collections whose names contain the query (ignoring case), a case-insensitive
		// exact name match is chosen first. Otherwise the first partial match in
		// brand-then-collection order is used. An empty query or no match leaves the result null.
		ZipCollection selectedCollectionFromSearchResults = null;
		if (searchCollectionString != string.Empty) {
			List<ZipCollection> suitableZipcollections = new List<ZipCollection>();
			foreach (ZipBrand zipBrand in links.parser.zipBrands) {
				foreach (ZipCollection zipCollection in zipBrand.zipCollections) {
					if (zipCollection.collectionName.ToLower().Contains(searchCollectionString.ToLower())) {
						suitableZipcollections.Add(zipCollection);
					}
				}
			}
			if (suitableZipcollections.Count > 0) {
				foreach (ZipCollection zipCollection in suitableZipcollections) {
					if (zipCollection.collectionName.ToLower() == searchCollectionString.ToLower()) {
						selectedCollectionFromSearchResults = zipCollection;
						break;
					}
				}
				if (selectedCollectionFromSearchResults == null) {
					selectedCollectionFromSearchResults = suitableZipcollections[0];
				}
			}
		}
		
		GUI.DrawTexture(separator_rect, guitextures.separator);
		// This inner group clips the list to scroll_area_rect. Row coordinates start at minus the
		// scroll offset, so rows above the area get negative y.
		GUI.BeginGroup(scroll_area_rect);
		float localY = 0 - scroll_offset;
		bool even = false;
		for (int i=0; i < links.parser.zipBrands.Count; i++) {
			ZipBrand zipBrand = links.parser.zipBrands[i];
			// This is the same brand-name filter as the row count above. Keep the two in step, or
			// the scroll range will not match the rows actually drawn.
			if (searchCollectionString != string.Empty) {
				if (!zipBrand.brandName.ToLower().Contains(searchCollectionString.ToLower())) {
					continue;
				}
			}
			// even flips for every brand and every expanded collection row, so stripes alternate
			// across the flattened list rather than restarting inside each brand.
			even = !even;
			bool zipBrand_backTextureAdded = even;
			bool groupIsInstalled = zipBrand.isInstalled;

			Rect zipBrandButton_rect = new Rect(0, localY + links.guiManagerGeneral.standartOffset_03, scroll_area_rect.width, scroll_item_height);
			// The row rect is stored in screen coordinates, with the outer window and the list
			// group passed as its enclosing rects. This happens even when the row is culled below.
			zipBrand.rect_zipsBrowser = GetWorldRect(new Rect[] {zipsBrowser_rect, scroll_area_rect}, zipBrandButton_rect);
			Rect zipBrandDeleteOrInstallButton_rect = new Rect(zipBrandButton_rect.xMax - scroll_control_buttons_width, zipBrandButton_rect.yMin, scroll_control_buttons_width, scroll_control_buttons_height);
			Rect arrowExpandButton_rect = new Rect(zipBrandDeleteOrInstallButton_rect.xMin - scroll_item_height - links.guiManagerGeneral.standartOffset_03, zipBrandButton_rect.yMin, scroll_item_height, scroll_item_height);
			localY = zipBrandButton_rect.yMax;
			// Rows are drawn only if they overlap the visible area, but their positions are still
			// advanced, so the rows below stay placed correctly.
			if (zipBrandButton_rect.yMax > 0 && zipBrandButton_rect.yMin < scroll_area_rect.height) {
				if (zipBrand_backTextureAdded) {
					GUI.DrawTexture(zipBrandButton_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
				}
				// The brand name button covers the row up to the install or delete button, with
				// its label inset 30 and ending at the expand arrow. Clicks are ignored while
				// onScroll is set, so a drag to scroll does not open an item.
				if (links.guiManagerGeneral.ShowButton(new Rect(zipBrandButton_rect.xMin, zipBrandButton_rect.yMin, zipBrandDeleteOrInstallButton_rect.xMin - zipBrandButton_rect.xMin, zipBrandButton_rect.height), null, zipBrand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, arrowExpandButton_rect.xMin - zipBrandButton_rect.xMin - 30 * links.guiManager.ratio, zipBrandButton_rect.height))
					&& !links.guiManagerGeneral.onScroll) {
					// The coroutine receives the brand, the whole list, the row height, the
					// spacing and the row's local y, all of which it can use to place the expanded
					// list.
					StartCoroutine(ZipsBrowser_BrandItem_Click(zipBrand, links.parser.zipBrands, scroll_item_height, links.guiManagerGeneral.standartOffset_03, zipBrandButton_rect.yMin));
				}
				// The expand icon is not a separate control. It is drawn over the button
				// background texture, and a click anywhere on the name row reaches the brand click
				// handler.
				GUI.DrawTexture(arrowExpandButton_rect, styles.standartButton_05.normal.background);
				GUI.DrawTexture(arrowExpandButton_rect, zipBrand.opened_zipsBrowser ? guitextures.minusIcon : guitextures.plusIcon);
				// An installed brand offers Delete and an uninstalled one offers Install. The
				// installed flag is read once per row, before the buttons are handled.
				if (groupIsInstalled) {
					if (links.guiManagerGeneral.ShowButton(zipBrandDeleteOrInstallButton_rect, Translator.GetString ("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll) {
						ZipsBrowser_DeleteBrandButton_Click(zipBrand);
					}
				} else {
					if (links.guiManagerGeneral.ShowButton(zipBrandDeleteOrInstallButton_rect, Translator.GetString ("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll) {
						ZipsBrowser_InstallBrandButton_Click(zipBrand);
					}
				}
			}
			if (zipBrand.opened_zipsBrowser) {
				for (int j=0; j < zipBrand.zipCollections.Count; j++) {
					ZipCollection zipCollection = zipBrand.zipCollections[j];
					even = !even;
					bool zipCollection_backTextureAdded = even;
					bool zipIsInstalled = zipCollection.isInstalled;

					
					// Collection rows are indented by scroll_item_offset and placed from the brand
					// row's bottom. Row j sits at one spacing below the brand row plus j times the
					// row height plus spacing. With row 63 and spacing 10, row 0 starts 10 below
					// the brand row and row 1 starts 83 below it.
					Rect zipButton_rect = new Rect(zipBrandButton_rect.xMin + scroll_item_offset, zipBrandButton_rect.yMax + links.guiManagerGeneral.standartOffset_03 + scroll_item_height*j + links.guiManagerGeneral.standartOffset_03*j, scroll_area_rect.width - scroll_item_offset, scroll_item_height);
					zipCollection.rect_zipsBrowser = GetWorldRect(new Rect[] {zipsBrowser_rect, scroll_area_rect}, zipButton_rect);
					Rect zipButtonDeleteOrFinishInstallButton_rect = new Rect(zipButton_rect.xMax - scroll_control_buttons_width, zipButton_rect.yMin, scroll_control_buttons_width, scroll_control_buttons_height);
					Rect zipButtoleteAndFinishInstallButton2_rect = new Rect(zipButtonDeleteOrFinishInstallButton_rect.xMin - scroll_control_buttons2_width - links.guiManagerGeneral.standartOffset_03, zipButtonDeleteOrFinishInstallButton_rect.yMin, scroll_control_buttons2_width, scroll_control_buttons_height);
					localY = zipButton_rect.yMax;
					// Installed collections show two buttons, so their name label ends at the
					// second button. Otherwise it ends at the single install button.
					float zipCollectionLabel_width = zipIsInstalled ? zipButtoleteAndFinishInstallButton2_rect.xMin - zipButton_rect.xMin : zipButtonDeleteOrFinishInstallButton_rect.xMin - zipButton_rect.xMin;
					if (zipButton_rect.yMax > 0 && zipButton_rect.yMin < scroll_area_rect.height) {
						if (zipCollection_backTextureAdded) {
							GUI.DrawTexture(zipButton_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
						}
						if (links.guiManagerGeneral.ShowButton(new Rect(zipButton_rect.xMin, zipButton_rect.yMin, zipCollectionLabel_width, zipButton_rect.height), null, zipCollection.collectionName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, zipBrandButton_rect.width - 30 * links.guiManager.ratio, zipBrandButton_rect.height))
							&& !links.guiManagerGeneral.onScroll) {
								ZipsBrowser_CollectionItem_Click(zipCollection);
						}
						// An installed collection gets Delete plus "Доустановить", which calls the
						// finish-install handler. A collection that is not installed gets only
						// Install.
						if (zipIsInstalled) {
							if (links.guiManagerGeneral.ShowButton(zipButtonDeleteOrFinishInstallButton_rect, Translator.GetString ("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll) {
								ZipsBrowser_DeleteCollectionButton_Click(zipCollection);
							}
							if (links.guiManagerGeneral.ShowButton(zipButtoleteAndFinishInstallButton2_rect, Translator.GetString ("Доустановить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll) {
								ZipsBrowser_FinishInstallCollectionButton_Click(zipCollection);
							}
						} else {
							if (links.guiManagerGeneral.ShowButton(zipButtonDeleteOrFinishInstallButton_rect, Translator.GetString ("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll) {
								ZipsBrowser_InstallCollectionButton_Click(zipCollection);
							}
						}
					}
				}
			} else {
				// Collections of a collapsed brand get an empty rect, so none of them keeps a
				// screen position from an earlier frame.
				for (int j=0; j < zipBrand.zipCollections.Count; j++) {
					ZipCollection zipCollection = zipBrand.zipCollections[j];
					zipCollection.rect_zipsBrowser = default(Rect);
				}
			}
		}
		// This closes the list group. The buttons below are back in the window's own coordinates.
		GUI.EndGroup();
		if (links.guiManagerGeneral.ShowButton(deleteAllButton_rect, Translator.GetString ("Удалить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
			ZipsBrowser_DeleteAllButton_Click();
		}
		// Install all appears only in mode 1. The mode test comes first, so in mode 0 the button
		// is never drawn at all.
		if (links.collectionEditor.zipsBrowserMode == 1 && links.guiManagerGeneral.ShowButton(installAllButton_rect, Translator.GetString ("Установить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
			ZipsBrowser_InstallAllButton_Click();
		}
		if (links.guiManagerGeneral.ShowButton(saveButton_rect, Translator.GetString ("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
			ZipsBrowser_DoneButton_Click();
		}
		GUI.EndGroup();
		links.guiManager.EnableGUI(oldState);
	}

	/// <summary>
	/// Dialog for importing tiles from a web page. The user pastes an address into a text field,
	/// can open an external browser to copy a link, then either starts parsing or cancels.
	/// </summary>
	public void ShowDialogWindow_AddTilesFromExternalBrowser () {	
		float offset = 45 * links.guiManager.ratio;
		float dialogWindow_width = Mathf.Clamp(1260 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float dialogWindow_height = Mathf.Clamp(710 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		Rect dialogWindowRect = new Rect(Screen.width/2 - dialogWindow_width/2, Screen.height/2 - dialogWindow_height/2, dialogWindow_width, dialogWindow_height);
		Rect title_rect = new Rect(offset, offset, dialogWindow_width, 60 * links.guiManager.ratio);
		Rect uriField_rect = new Rect(offset, title_rect.yMax + 30 * links.guiManager.ratio, dialogWindow_width-offset*2, 155 * links.guiManager.ratio);
		Rect browserButton_rect = new Rect(offset, uriField_rect.yMax + offset, uriField_rect.width, links.guiManagerGeneral.standartButton_height_01);
		Rect cancelButton_rect = new Rect(offset, browserButton_rect.yMax + offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect doneButton_rect = new Rect(dialogWindow_width - links.guiManagerGeneral.standartButton_width_01 - offset, cancelButton_rect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		GUI.BeginGroup(dialogWindowRect, string.Empty, styles.window);
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString ("Укажите адрес сайта для скачивания текстур плитки") + ":", "434343", 48, TextAnchor.UpperLeft);
		
		// The field is bound to a value stored on guiManager, so the text survives between frames
		// and can be read by the Process button below.
		links.guiManager.webUriFieldValue_editCollection = GUI.TextField(uriField_rect, links.guiManager.webUriFieldValue_editCollection, styles.textField);
		
		// The hint about the browser opening is drawn at 30 scaled pixels through a rich-text size
		// tag inside the button caption.
		int info_sizePixels = Mathf.RoundToInt(30 * links.guiManager.ratio);
		if (links.guiManagerGeneral.ShowButton(browserButton_rect, Translator.GetString ("Скопировать ссылку из браузера") + " <size=" + info_sizePixels + ">(" + Translator.GetString ("откроется браузер") + ")</size>", styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			Application.OpenURL ("http://tile-catalog.example");
		}
		
		// Processing starts the web parser on the entered address, then swaps this dialog for the
		// image validation window. The parse is launched before the windows change.
		if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString ("Обработать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
			links.webParser.ParseLaunch(links.guiManager.webUriFieldValue_editCollection);
			links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(false);
			links.guiManager.OpenCloseValidateImagesFromWebWindow(true);
		}
		// Cancel closes the dialog and clears both the add-tile and change-photo flags on the
		// collection editor, leaving neither flow active.
		if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(false);
			links.collectionEditor.onAddTile = false;
			links.collectionEditor.onChangeTilePhoto = false;
		}
		GUI.EndGroup();
	}
}
