/*
 * Draws three immediate-mode GUI windows for the mobile collection editor, and all three rebuild
 * their layout from the screen size and the shared ratio scale on every GUI pass. The crop window
 * fits the image to be cropped into a centred area and draws the crop frame from the editor's
 * fractional crop limits, with edge arrows around it. It also publishes the image's screen
 * rectangle on guiManager. The zips browser lists brands and, for expanded brands, their
 * collections in a scrollable, searchable area, and stores each row's screen rectangle on the row
 * object. The last window edits a web address through the touch keyboard and hands it to the web
 * parser.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour {

	/// <summary>
	/// Lays out and draws the crop window, then hands Cancel and Done clicks to the matching
	/// handlers.
	/// </summary>
	private void ShowCropImageWindow () {
		// May be null: the image is then not drawn, and the fit below falls back to the area's own
		// shape.
		Texture2D tex = links.collectionEditor.imageForCrop;

		float indent = 40f * links.guiManager.ratio;
		// Window size scales with ratio but is clamped between 1 and the shared maximum, so large
		// screens stop growing the window.
		float w = Mathf.Clamp (1265f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float h = Mathf.Clamp (1170f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
		Rect windowRect = new Rect (Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);

		Rect titleRect = new Rect (indent, 0f, windowRect.width - indent * 2f, 175f * links.guiManager.ratio);
		Rect doneButtonRect = new Rect (w - links.guiManagerGeneral.standartButton_width_01 - indent, h - links.guiManagerGeneral.standartButton_height_01 - indent, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		// Cancel mirrors Done on the left, on the same row and with the same size.
		Rect cancelButtonRect = new Rect (indent, doneButtonRect.yMin, doneButtonRect.width, doneButtonRect.height);
		// The image area fills the space between the title and the button row, with one indent
		// above the buttons.
		Rect imageRect = new Rect (indent, titleRect.yMax, w - indent * 2f, doneButtonRect.yMin - titleRect.yMax - indent);

		// With a null texture the two proportions are equal, so only the final else branch runs
		// and tex.width is never read.
		float texProportion = tex != null ? (float)tex.width / tex.height : imageRect.width / imageRect.height;
		float imageRectProportion = imageRect.width / imageRect.height;
		float image_width;
		float image_height;
		// Fits the texture inside imageRect while keeping its aspect, like ScaleToFit. Example:
		// area 1000x800 (1.25), texture 2000x1000 (2.0): wider, so height = 1000 / (2000 / 1000) =
		// 500 and width = 1000.
		if (texProportion > imageRectProportion) {
			// Both branches give the same result, tex.height * imageRect.width / tex.width,
			// whether the texture is scaled down or up.
			if (tex.width > imageRect.width) {
				image_height = tex.height / (tex.width / imageRect.width);
			} else {
				image_height = tex.height * (imageRect.width / tex.width);
			}
			image_width = imageRect.width;
		} else if (texProportion < imageRectProportion) {
			if (tex.height > imageRect.height) {
				image_width = tex.width / (tex.height / imageRect.height);
			} else {
				image_width = tex.width * (imageRect.height / tex.height);
			}
			image_height = imageRect.height;
		} else {
			image_width = imageRect.width;
			image_height = imageRect.height;
		}

		// Centres the fitted size in imageRect. In the 1000x800 example the image gets a (800 -
		// 500) / 2 = 150 margin above and below, which matches where ScaleToFit draws the texture.
		Rect texRect = new Rect (imageRect.xMin + imageRect.width / 2f - image_width / 2f, imageRect.yMin + imageRect.height / 2f - image_height / 2f, image_width, image_height);

		// Same rectangle in screen coordinates, made by adding the window origin, because texRect
		// is relative to the window group.
		links.guiManager.cropPhoto_image_rect_world = new Rect (
			windowRect.xMin + texRect.xMin,
			windowRect.yMin + texRect.yMin,
			texRect.width,
			texRect.height
		);

		// cropImage_limits are fractions of the fitted image in the order xMin, yMin, xMax, yMax.
		// Example: limits 0.1, 0.2, 0.9, 0.8 on a 1000x500 image give a frame 100 from the left,
		// 100 from the top, 800 wide and 300 tall.
		Rect cropImageRect = new Rect (
			texRect.xMin + texRect.width * links.collectionEditor.cropImage_limits[0],
			texRect.yMin + texRect.height * links.collectionEditor.cropImage_limits[1],
			texRect.width * (links.collectionEditor.cropImage_limits[2] - links.collectionEditor.cropImage_limits[0]),
			texRect.height * (links.collectionEditor.cropImage_limits[3] - links.collectionEditor.cropImage_limits[1])
		);

		float arrowWidth = 31f * links.guiManager.ratio;
		float arrowHeight = 63f * links.guiManager.ratio;
		float offset = 20f * links.guiManager.ratio;
		// Each crop edge gets a pair of arrows that point away from each other, one outside and
		// one inside the frame, both centred on that edge.
		Rect cropArrow_left = new Rect (cropImageRect.xMin - arrowWidth - offset, cropImageRect.yMin + cropImageRect.height / 2f - arrowHeight / 2f, arrowWidth, arrowHeight);
		Rect cropArrow_right = new Rect (cropImageRect.xMin + offset, cropImageRect.yMin + cropImageRect.height / 2f - arrowHeight / 2f, arrowWidth, arrowHeight);
		Rect cropArrow_left2 = new Rect (cropImageRect.xMax - arrowWidth - offset, cropImageRect.yMin + cropImageRect.height / 2f - arrowHeight / 2f, arrowWidth, arrowHeight);
		Rect cropArrow_right2 = new Rect (cropImageRect.xMax + offset, cropImageRect.yMin + cropImageRect.height / 2f - arrowHeight / 2f, arrowWidth, arrowHeight);
		// Vertical arrows swap width and height, so the same sizes give horizontal-lying shapes
		// for the up and down textures.
		Rect cropArrow_up = new Rect (cropImageRect.xMin + cropImageRect.width / 2f - arrowHeight / 2f, cropImageRect.yMin - arrowWidth - offset, arrowHeight, arrowWidth);
		Rect cropArrow_down = new Rect (cropImageRect.xMin + cropImageRect.width / 2f - arrowHeight / 2f, cropImageRect.yMin + offset, arrowHeight, arrowWidth);
		Rect cropArrow_up2 = new Rect (cropImageRect.xMin + cropImageRect.width / 2f - arrowHeight / 2f, cropImageRect.yMax - arrowWidth - offset, arrowHeight, arrowWidth);
		Rect cropArrow_down2 = new Rect (cropImageRect.xMin + cropImageRect.width / 2f - arrowHeight / 2f, cropImageRect.yMax + offset, arrowHeight, arrowWidth);

		// Fade and shadow are drawn before BeginGroup so they sit behind the window in screen
		// coordinates; the rectangles inside the group are relative to windowRect.
		links.guiManagerGeneral.DrawFadeBackground ();
		links.guiManagerGeneral.DrawShadowForWindow (windowRect);
		GUI.BeginGroup (windowRect, string.Empty, styles.window);

			links.guiManagerGeneral.ShowLabel (titleRect, Translator.GetString ("Обрежьте фото, таким образом, чтобы не осталось\nчастей фона по краям"), "434343", 48, TextAnchor.MiddleLeft);
			if (tex != null) {
				// Draws into imageRect with ScaleToFit, which gives the same placement as the
				// texRect computed above, so the frame lines up with the picture.
				GUI.DrawTexture (imageRect, tex, ScaleMode.ScaleToFit);
			}
			// The outline is drawn after the image so the frame stays visible on top of it.
			links.guiManager.DrawOutline (cropImageRect, 4f, guitextures.underline_orange, "lrtb");

			GUI.DrawTexture (cropArrow_left, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_right, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_left2, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_right2, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_up, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_down, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_up2, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
			GUI.DrawTexture (cropArrow_down2, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);

			if (links.guiManagerGeneral.ShowButton (cancelButtonRect, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
				CropPhotoWindow_CancelButton_Click ();
			}

			if (links.guiManagerGeneral.ShowButton (doneButtonRect, Translator.GetString ("Обрезать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
				CropPhotoWindow_DoneButton_Click ();
			}
		GUI.EndGroup ();
	}

	// Просмотр коллекций для установки
	private void ShowZipsBrowser () {
		float indent = 45f * links.guiManager.ratio;
		float w = Mathf.Clamp (1400f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		// Height tracks the screen with a fixed margin and is not clamped, unlike the width.
		float h = Screen.height - 200f * links.guiManager.ratio;

		float itemHeight = 85f * links.guiManager.ratio;
		// Stored in a field because the rows' screen rectangles below are built from it.
		zipsBrowser_rect = new Rect (Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);
		Rect titleRect = new Rect (indent, 30f * links.guiManager.ratio, 700f * links.guiManager.ratio, 55f * links.guiManager.ratio);
		Rect localFolderButton_rect = new Rect (titleRect.xMin, titleRect.yMax + links.guiManagerGeneral.standartOffset_02, 230f * links.guiManager.ratio, 90f * links.guiManager.ratio);
		Rect internetButton_rect = new Rect (localFolderButton_rect.xMax + links.guiManagerGeneral.standartOffset_03, localFolderButton_rect.yMin, localFolderButton_rect.width, localFolderButton_rect.height);
		Rect refreshListButton_rect = new Rect (internetButton_rect.xMax + links.guiManagerGeneral.standartOffset_03, localFolderButton_rect.yMin, localFolderButton_rect.width, localFolderButton_rect.height);
		Rect searchCollectionButton_rect = new Rect (refreshListButton_rect.xMax + links.guiManagerGeneral.standartOffset_03, localFolderButton_rect.yMin, localFolderButton_rect.width, localFolderButton_rect.height);

		Rect doneButtonRect = new Rect (w - links.guiManagerGeneral.standartButton_width_01 - indent, h - links.guiManagerGeneral.standartButton_height_01 - indent, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// A 2-pixel separator line just above the Done button row.
		Rect scrollBarRect = new Rect (indent, doneButtonRect.yMin - 35f * links.guiManager.ratio - 2f, w - indent * 2f, 2f);
		// The scroll-up button sits under the top button row and the scroll-down button above the
		// separator; the list area takes the space between them.
		Rect scrollBarUpButton_rect = new Rect (titleRect.xMin, localFolderButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, w - indent * 2f, itemHeight);
		Rect scrollBarDownButton_rect = new Rect (scrollBarUpButton_rect.xMin, scrollBarRect.yMin - itemHeight - links.guiManagerGeneral.standartOffset_02, scrollBarUpButton_rect.width, scrollBarUpButton_rect.height);

		float listAreaRect_yMin = scrollBarUpButton_rect.yMax + links.guiManagerGeneral.standartOffset_02;
		Rect listAreaRect = new Rect (
			indent,
			listAreaRect_yMin,
			w - indent * 2f,
			scrollBarDownButton_rect.yMin - listAreaRect_yMin - links.guiManagerGeneral.standartOffset_02
		);

		// Screen-space copy of the list area, made by adding the window origin, kept in a field
		// for use outside this method.
		zipsBrowserList_rect = new Rect (
			zipsBrowser_rect.xMin + listAreaRect.xMin, 
			zipsBrowser_rect.yMin + listAreaRect.yMin, 
			listAreaRect.width, 
			listAreaRect.height
		);

		float listAreaIndent = 63f * links.guiManager.ratio;
		float buttonWidth = 180f * links.guiManager.ratio;
		float deleteButtonWidth = 210f * links.guiManager.ratio;
		// Rows are square-high: row height equals the 63-unit indent.
		float listItemHeight = listAreaIndent;
		float listItemIndent = 63f * links.guiManager.ratio;
		int listRectCount = 0;
		// Counts the rows that will be drawn: one per brand that passes the name filter, plus all
		// of its collections when it is expanded.
		foreach (ZipBrand zipBrand in links.parser.zipBrands) {
			if (searchCollectionString != string.Empty && !zipBrand.brandName.ToLower ().Contains (searchCollectionString.ToLower ())) continue;

			listRectCount++;
			if (zipBrand.opened_zipsBrowser) {
				listRectCount += zipBrand.zipCollections.Count;
			}
		}
		// Total content height is the rows plus the gaps between them. Example: 5 rows of 63 with
		// gaps of 10 give 315 + 40 = 355. With a 300-high area the scrollable overflow is 55.
		float listAreaScrollHeight = listItemHeight * listRectCount + links.guiManagerGeneral.standartOffset_03 * (listRectCount - 1);
		float listHeigthScrollDifference = listAreaScrollHeight - listAreaRect.height;
		links.guiManagerGeneral.zipsBrowser_list_scrollHeight = listHeigthScrollDifference;
		// The scroll value times the full height is clamped to 0..overflow; with no overflow
		// (including zero rows, where the gap term goes negative) the content stays at the top.
		float listAreaContentYMin = listHeigthScrollDifference > 0f ? Mathf.Clamp (listAreaScrollHeight * links.guiManagerGeneral.zipsBrowser_list_scrollValue, 0f, listHeigthScrollDifference) : 0f;
		float installAllButtonWidth = listItemHeight + links.guiManagerGeneral.standartOffset_03 + buttonWidth;
		// Both bulk buttons align with the row buttons' right edge: delete-all ends at the bottom
		// of the top button row and install-all stacks above it.
		Rect deleteAllButton_rect = new Rect (listAreaRect.xMax - installAllButtonWidth, internetButton_rect.yMax - listItemHeight, installAllButtonWidth, listItemHeight);
		Rect installAllButton_rect = new Rect (deleteAllButton_rect.xMin, deleteAllButton_rect.yMin - links.guiManagerGeneral.standartOffset_03 - deleteAllButton_rect.height, deleteAllButton_rect.width, deleteAllButton_rect.height);

		// Disables input while a change-collection dialog is open; the returned state must be
		// handed back to EnableGUI after the window is drawn.
		GUIState state = links.guiManager.DisableGUI (anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
		links.guiManagerGeneral.DrawFadeBackground ();
		links.guiManagerGeneral.DrawShadowForWindow (zipsBrowser_rect);
		GUI.BeginGroup (zipsBrowser_rect, string.Empty, styles.window);

			if (links.guiManagerGeneral.ShowButton (scrollBarDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect (scrollBarDownButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollBarDownButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect (), true)) {
				// Holding a scroll button changes the shared scroll value at a speed scaled by
				// frame time, with opposite signs for the down and up buttons, and passes in the
				// overflow height stored above.
				links.guiManagerGeneral.ScrollList (ref links.guiManagerGeneral.zipsBrowser_list_scrollValue,  links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.zipsBrowser_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton (scrollBarUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect (scrollBarUpButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollBarUpButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect (), true)) {
				links.guiManagerGeneral.ScrollList (ref links.guiManagerGeneral.zipsBrowser_list_scrollValue,  links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.zipsBrowser_list_scrollHeight);
			}

			links.guiManagerGeneral.ShowLabel (titleRect, Translator.GetString ("Коллекции для установки") + ":", "434343", 48, TextAnchor.UpperLeft);

			// The first mode button selects mode 0 and the second mode 1; the selected one gets
			// the highlighted style.
			if (links.guiManagerGeneral.ShowButton (localFolderButton_rect, Translator.GetString ("Интернет"), links.collectionEditor.zipsBrowserMode == 0 ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.collectionEditor.ChangeZipsBrowserMode (0);
			}

			if (links.guiManagerGeneral.ShowButton (internetButton_rect, Translator.GetString ("Локальная\nпапка"), links.collectionEditor.zipsBrowserMode == 1 ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.collectionEditor.ChangeZipsBrowserMode (1);
			}

			if (links.guiManagerGeneral.ShowButton (refreshListButton_rect, Translator.GetString ("Обновить\nсписок"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				// Refresh depends on the mode: mode 0 launches a brand-list fetch, and mode 1
				// starts the LoadZipsCollections coroutine.
				if (links.collectionEditor.zipsBrowserMode == 0) {
					links.parser.LaunchGetBrandsList_fromPrinevelRu ();
				} else if (links.collectionEditor.zipsBrowserMode == 1) {
					StartCoroutine (links.parser.LoadZipsCollections ());
				}
			}

			if (links.guiManagerGeneral.ShowButton (searchCollectionButton_rect, Translator.GetString ("Поиск\nпроизводителя"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.guiManagerGeneral.OpenTouchScreenKeyboard (
					"searchCollectionByName_editCollection", 
					string.Empty, 
					Translator.GetString ("часть имени производителя"),
					0,
					false,
					false,
					false,
					false,
					string.Empty,
					Translator.GetString ("часть имени коллекции")
				);
				// Records when the search keyboard was opened.
				lastTimeSearchCollection = Time.realtimeSinceStartup;
			}
			// Reads the search keyboard's result into searchCollectionString, using the id given
			// when the keyboard was opened.
			bool changed = links.guiManagerGeneral.CheckTouchScreenKeyboard (
				"searchCollectionByName_editCollection",
				ref searchCollectionString,
				false
				);
			// Trimmed every frame, so a string of only spaces counts as no filter.
			searchCollectionString = searchCollectionString.Trim ();

			// сбросим скролл при поиске
			if (changed) {
				links.guiManagerGeneral.zipsBrowser_list_scrollValue = 0f;
			}

			// Picks a collection whose name matches the search, ignoring case: an exact name wins,
			// otherwise the first partial match in brand order. It stays null when the search is
			// empty or nothing matches.
			ZipCollection resultZip = null;
			if (searchCollectionString != string.Empty) {
				List<ZipCollection> zips = new List<ZipCollection> ();
				foreach (ZipBrand zipBrand in links.parser.zipBrands) {
					foreach (ZipCollection zipCollection in zipBrand.zipCollections) {
						if (zipCollection.collectionName.ToLower ().Contains (searchCollectionString.ToLower ())) {
							zips.Add (zipCollection);
						}
					}
				}

				if (zips.Count > 0) {
					foreach (ZipCollection zip in zips) {
						if (zip.collectionName.ToLower () == searchCollectionString.ToLower ()) {
							resultZip = zip;
							break;
						}
					}

					if (resultZip == null) {
						resultZip = zips [0];
					}
				}
			}

			// разделитель
			GUI.DrawTexture (scrollBarRect, guitextures.separator, ScaleMode.StretchToFill);

			// Row rectangles inside this group are relative to listAreaRect, and the group clips
			// rows that fall outside it.
			GUI.BeginGroup (listAreaRect);
				// Starts above the area's top by the scroll offset, so scrolling moves all rows
				// up.
				float nextItemYMin = 0f - listAreaContentYMin;
				bool changeFon = false;
				for (int i = 0; i < links.parser.zipBrands.Count; i++) {
					ZipBrand zipBrand = links.parser.zipBrands [i];
					// поиск
					if (searchCollectionString != string.Empty && !zipBrand.brandName.ToLower ().Contains (searchCollectionString.ToLower ())) continue;
					// Toggled for every brand and every expanded collection row, hidden or not, so
					// the striped backgrounds stay stable while scrolling.
					changeFon = !changeFon;
					bool deleteButtonActive = zipBrand.isInstalled;

					// A gap is added before every brand except the one at list index 0.
					Rect brandRect = new Rect (0f, i == 0 ? nextItemYMin : nextItemYMin + links.guiManagerGeneral.standartOffset_03, listAreaRect.width, listItemHeight);
					// Every brand row gets its screen rectangle, even when it is culled below.
					zipBrand.rect_zipsBrowser = GetWorldRect (new Rect[] {zipsBrowser_rect, listAreaRect}, brandRect);
					Rect brandButtonRect = new Rect (brandRect.xMax - buttonWidth, brandRect.yMin, buttonWidth, listItemHeight);
					Rect brandOpenCloseButtonRect = new Rect (brandButtonRect.xMin - listItemHeight - links.guiManagerGeneral.standartOffset_03, brandRect.yMin, listItemHeight, listItemHeight);

					nextItemYMin = brandRect.yMax;

					// если кнопки видны в пределах скролл-области, то рисуем кнопки установки
					if (brandRect.yMax > 0f && brandRect.yMin < listAreaRect.height) {
						if (changeFon) {
							GUI.DrawTexture (brandRect, guitextures.window_title_background, ScaleMode.StretchToFill);
						}

						if (links.guiManagerGeneral.ShowButton (
							new Rect (brandRect.xMin, brandRect.yMin, brandButtonRect.xMin - brandRect.xMin, brandRect.height),
							null, 
							zipBrand.brandName,
							null,
							"646464",
							48,
							TextAnchor.MiddleLeft,
							new Rect (),
							new Rect (30f * links.guiManager.ratio, 0f, brandOpenCloseButtonRect.xMin - brandRect.xMin - 30f * links.guiManager.ratio, brandRect.height),
							false
						)) {
							// onScroll suppresses clicks, so a drag to scroll does not also press
							// a row.
							if (!links.guiManagerGeneral.onScroll) {
								// The click handler runs as a coroutine and receives the full
								// brand list, row height, gap and this row's top.
								StartCoroutine (ZipsBrowser_BrandItem_Click (zipBrand, links.parser.zipBrands, listItemHeight, links.guiManagerGeneral.standartOffset_03, brandRect.yMin));
							}
						}

						GUI.DrawTexture (brandOpenCloseButtonRect, styles.standartButton_05.normal.background, ScaleMode.StretchToFill);
						GUI.DrawTexture (brandOpenCloseButtonRect, zipBrand.opened_zipsBrowser ? guitextures.minusIcon : guitextures.plusIcon, ScaleMode.StretchToFill);

						// An installed brand shows a delete button; otherwise it shows an install
						// button in the same place.
						if (deleteButtonActive) {
							if (links.guiManagerGeneral.ShowButton (brandButtonRect, Translator.GetString ("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter)) {
								if (!links.guiManagerGeneral.onScroll) {
									ZipsBrowser_DeleteBrandButton_Click (zipBrand);
								}
							}
						} else {
							if (links.guiManagerGeneral.ShowButton (brandButtonRect, Translator.GetString ("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
								if (!links.guiManagerGeneral.onScroll) {
									ZipsBrowser_InstallBrandButton_Click (zipBrand);
								}
							}
						}
					}

					if (zipBrand.opened_zipsBrowser) {
						for (int z = 0; z < zipBrand.zipCollections.Count; z++) {
							ZipCollection zipCollection = zipBrand.zipCollections [z];

							changeFon = !changeFon;
							bool deleteButtonActive2 = zipCollection.isInstalled;

							// Collections stack under their brand, indented by listItemIndent; the
							// z-th one starts at brand bottom + gap + z * (row height + gap).
							Rect collectionRect = new Rect (brandRect.xMin + listItemIndent, brandRect.yMax + links.guiManagerGeneral.standartOffset_03 + listItemHeight * z + links.guiManagerGeneral.standartOffset_03 * z, listAreaRect.width - listItemIndent, listItemHeight);
							zipCollection.rect_zipsBrowser = GetWorldRect (new Rect[] {zipsBrowser_rect, listAreaRect}, collectionRect);
							Rect collectionButtonRect = new Rect (collectionRect.xMax - buttonWidth, collectionRect.yMin, buttonWidth, listItemHeight);
							Rect finishInstallButtonRect = new Rect (collectionButtonRect.xMin - deleteButtonWidth - links.guiManagerGeneral.standartOffset_03, collectionButtonRect.yMin, deleteButtonWidth, listItemHeight);

							// After the loop this points at the last collection's bottom, so the
							// next brand follows the expanded block.
							nextItemYMin = collectionRect.yMax;

							// если кнопки видны в пределах скролл-области, то рисуем кнопки установки
							if (collectionRect.yMax > 0f && collectionRect.yMin < listAreaRect.height) {
								if (changeFon) {
									GUI.DrawTexture (collectionRect, guitextures.window_title_background, ScaleMode.StretchToFill);
								}

								// The name button's width stops at the leftmost action button: the
								// finish-install button when the collection is installed,
								// otherwise the install button.
								float rectButtonTextureWidth = deleteButtonActive2 ? (finishInstallButtonRect.xMin - collectionRect.xMin) : (collectionButtonRect.xMin - collectionRect.xMin);
								if (links.guiManagerGeneral.ShowButton (
									new Rect (collectionRect.xMin, collectionRect.yMin, rectButtonTextureWidth, collectionRect.height), 
									null, 
									zipCollection.collectionName,
									null,
									"646464",
									48,
									TextAnchor.MiddleLeft,
									new Rect (),
									new Rect (30f * links.guiManager.ratio, 0f, brandRect.width - 30f * links.guiManager.ratio, brandRect.height),
									false
								)) {
									if (!links.guiManagerGeneral.onScroll) {
										ZipsBrowser_CollectionItem_Click (zipCollection);
									}
								}

								if (deleteButtonActive2) {
									if (links.guiManagerGeneral.ShowButton (collectionButtonRect, Translator.GetString ("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter)) {
										if (!links.guiManagerGeneral.onScroll) {
											ZipsBrowser_DeleteCollectionButton_Click (zipCollection);
										}
									}
									// Installed collections get a second button, left of the
									// delete button, that calls the finish-install handler.
									if (links.guiManagerGeneral.ShowButton (finishInstallButtonRect, Translator.GetString ("Доустановить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
										if (!links.guiManagerGeneral.onScroll) {
											ZipsBrowser_FinishInstallCollectionButton_Click (zipCollection);
										}
									}
								} else {
									if (links.guiManagerGeneral.ShowButton (collectionButtonRect, Translator.GetString ("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
										if (!links.guiManagerGeneral.onScroll) {
											ZipsBrowser_InstallCollectionButton_Click (zipCollection);
										}
									}
								}
							}
						}
					} else {
						// Collapsed brands clear their collections' stored rectangles to empty, so
						// they have zero size.
						for (int z = 0; z < zipBrand.zipCollections.Count; z++) {
							zipBrand.zipCollections [z].rect_zipsBrowser = new Rect ();
						}
					}
				}
			GUI.EndGroup ();

			// Delete-all is shown in both modes.
			if (links.guiManagerGeneral.ShowButton (deleteAllButton_rect, Translator.GetString ("Удалить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				ZipsBrowser_DeleteAllButton_Click ();
			}

			// в режиме браузера с сайта, обновление происходит напрямую, без промежуточной установки
			if (links.collectionEditor.zipsBrowserMode == 1) {
				// Install-all is shown only in mode 1.
				if (links.guiManagerGeneral.ShowButton (installAllButton_rect, Translator.GetString ("Установить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
					ZipsBrowser_InstallAllButton_Click ();
				}
			}

			if (links.guiManagerGeneral.ShowButton (doneButtonRect, Translator.GetString ("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
				ZipsBrowser_DoneButton_Click ();
			}
		GUI.EndGroup ();
		// Restores the GUI state captured by DisableGUI at the start of the window.
		links.guiManager.EnableGUI (state);
	}

	/// <summary>
	/// Dialog for entering a web address for tile textures; it edits the address on guiManager
	/// through the touch keyboard.
	/// </summary>
	public void ShowDialogWindow_AddTilesFromExternalBrowser () {
		float indent = 45f * links.guiManager.ratio;
		float w = Mathf.Clamp (1260f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
		float h = Mathf.Clamp (710f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxHeight);
		Rect windowRect = new Rect (Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);

		// The title width is the full window width from the indent, so it runs one indent past the
		// right edge.
		Rect titleRect = new Rect (indent, indent, w, 50f * links.guiManager.ratio);
		Rect textFieldRect = new Rect (indent, titleRect.yMax + 30f * links.guiManager.ratio, w - indent * 2f, 155f * links.guiManager.ratio);
		Rect descriptionForExternalBrowserRect = new Rect (indent, textFieldRect.yMax + indent, textFieldRect.width, links.guiManagerGeneral.standartButton_height_01);
		Rect cancelButtonRect = new Rect (indent, descriptionForExternalBrowserRect.yMax + indent, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect doneButtonRect = new Rect (w - links.guiManagerGeneral.standartButton_width_01 - indent, cancelButtonRect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		links.guiManagerGeneral.DrawFadeBackground ();
		links.guiManagerGeneral.DrawShadowForWindow (windowRect);
		GUI.BeginGroup (windowRect, string.Empty, styles.window);
			links.guiManagerGeneral.ShowLabel (titleRect, Translator.GetString ("Укажите адрес сайта для скачивания текстур плитки") + ":", "434343", 48, TextAnchor.UpperLeft);

			// The keyboard result is read into a local and then written back, so the field is set
			// on every pass.
			string changed = links.guiManager.webUriFieldValue_editCollection;
			if (links.guiManagerGeneral.ShowButton (textFieldRect, null, links.guiManager.webUriFieldValue_editCollection == string.Empty ? "http://" : links.guiManager.webUriFieldValue_editCollection, styles.textField_01, "646464", 50, TextAnchor.MiddleLeft, new Rect (), new Rect (indent, 0f, textFieldRect.width - 65f * links.guiManager.ratio, textFieldRect.height), false)) {
				// Opens the keyboard with the id checked just below and the current address as the
				// starting text.
				links.guiManagerGeneral.OpenTouchScreenKeyboard (
					"webUriFieldValue_editCollection",
					links.guiManager.webUriFieldValue_editCollection,
					"адрес сайта",
					2,
					false,
					false,
					false,
					false,
					string.Empty,
					"адрес"
				);
			}
			links.guiManagerGeneral.CheckTouchScreenKeyboard (
				"webUriFieldValue_editCollection",
				ref changed,
				false
			);
			links.guiManager.webUriFieldValue_editCollection = changed;

			// Font size for the smaller trailing part of the label, scaled by ratio and rounded,
			// placed in a rich-text size tag.
			int fs = Mathf.RoundToInt (30f * links.guiManager.ratio);
			if (links.guiManagerGeneral.ShowButton (descriptionForExternalBrowserRect, Translator.GetString ("Скопировать ссылку из браузера") + " " + "<size=" + fs + ">(" + Translator.GetString ("откроется браузер") + ")</size>", styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
				// Opens a fixed address in the device browser.
				Application.OpenURL ("http://tile-catalog.example");
			}
			if (links.guiManagerGeneral.ShowButton (doneButtonRect, Translator.GetString ("Обработать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
				// Order matters: parsing starts with the current address, then this window closes
				// and the validate-images window opens.
				links.webParser.ParseLaunch(links.guiManager.webUriFieldValue_editCollection);
				links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow (false);
				links.guiManager.OpenCloseValidateImagesFromWebWindow (true);
			}

			if (links.guiManagerGeneral.ShowButton (cancelButtonRect, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
				// Cancel closes the window and clears the editor's add-tile and change-photo
				// flags.
				links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow (false);
				links.collectionEditor.onAddTile = false;
				links.collectionEditor.onChangeTilePhoto = false;
			}
		GUI.EndGroup ();
	}
}
