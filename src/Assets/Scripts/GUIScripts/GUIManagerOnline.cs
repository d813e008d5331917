/*
 * Handles touch and mouse-wheel scrolling, the layout of the 3D camera area, and the click
 * handlers for the online main state's windows: the printer picker, collection editing, web-image
 * validation, photo and crop, the mobile file browser and the zips browser. Drags and wheel turns
 * change the scroll value of whichever list is pressed or under the pointer, and the wheel falls
 * back to camera zoom. Most buttons set mode flags on links.collectionEditor (onAddTile,
 * onChangeTilePhoto, onCropPhotoImage, onCropWebImage, onCropFileImage) and then open the next
 * window. Later windows read those flags to decide where a chosen or cropped image goes, and clear
 * them when done.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;

using Ionic.Zip;
using TouchScript;

public partial class GUIManagerOnline : MonoBehaviour
{
#region SCROLL
	//SCROLL
	void Scroll()
	{
		// Drag scrolling runs only for exactly one touch with the left press held and in the
		// MainOnline state. Pinches and multi-touch gestures never reach the lists.
		if (links.inputManager.touches.Count != 1 || !links.inputManager.leftStay || links.general.currentState != SanvizState.MainOnline)
			return;
		
		// While the virtual keyboard is shown, drags do not scroll any list.
		if (links.guiManager.onShowVirtualKeyboard)
			return;
		
		Vector2 touchDelta = links.inputManager.touches[0].touchDeltaPosition;
		float delta = touchDelta.y;
		
		// speed keeps the raw signed delta and direction2 is the opposite sign. Both go to
		// ScrollList, which combines them with the list's scroll height.
		float direction = Mathf.Sign(delta);
		float speed = delta;
		float direction2 = -direction;
		
		// Vertical movement of 3 units or less in a frame does nothing. The else-if chain scrolls
		// only the first pressed region, so its order sets priority.
		if (Mathf.Abs(delta) > 3f)
		{
			if (links.inputManager.leftDown_fileBrowser_directoriesList)
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManager.fileBrowser_directories_scrollValue, speed, direction2, links.guiManager.fileBrowser_directories_scrollHeight);
			}
			else if (links.inputManager.leftDown_fileBrowser_filesList)
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManager.fileBrowser_files_scrollValue, speed, direction2, links.guiManager.fileBrowser_files_scrollHeight);
			}
			else if (links.inputManager.leftDown_editCollection_table)
			{
				links.guiManagerGeneral.ScrollList(ref editCollection_table_scrollValue, speed, direction2, editCollection_table_scrollHeight);
			}
			else if (links.inputManager.leftDown_editCollection_brandsComboboxList && !links.guiManager.onShowActionsForBrandWindow)
			{
				links.guiManagerGeneral.ScrollList(ref editCollections_brands_scrollValue, speed, direction2, links.guiManagerGeneral.editCollections_brands_scrollHeight);
			}
			else if (links.inputManager.leftDown_editCollection_collectionsComboboxList && !links.guiManager.onShowActionsForCollectionWindow)
			{
				links.guiManagerGeneral.ScrollList(ref editCollections_collections_scrollValue, speed, direction2, editCollections_collections_scrollHeight);
			}
			else if (links.inputManager.leftDown_zipsBrowserList)
			{
				links.guiManagerGeneral.ScrollList(ref zipsBrowser_list_scrollValue, speed, direction2, zipsBrowser_list_scrollHeight);
			}
			else if (links.inputManager.leftDown_validateImagesWindow)
			{
				links.guiManagerGeneral.ScrollList(ref validateImages_list_scrollValue, speed, direction2, validateImages_scrollHeight);
			}
		}
	}
#endregion






#region SCROLL BY MOUSE WHEEL
	/// <summary>
	/// Each wheel event moves at most one target. The else-if order is the priority, and camera
	/// zoom is tried only when no list rect holds the pointer.
	/// </summary>
	void ScrollByMouseWheel()
	{
		Vector2 mousePositionInGUI = links.inputManager.mousePositionInGUI;
		float mouseScroll_axis = Input.GetAxis("Mouse ScrollWheel");
		// Mathf.Sign would give 1 for a zero axis, but the guard below returns first in that case.
		float direction = Mathf.Sign(mouseScroll_axis);
		
		// Returns outside MainOnline, or when Tools.Apr_01 reports the axis against 0f as true.
		if (links.general.currentState != SanvizState.MainOnline || Tools.Apr_01(mouseScroll_axis, 0f))
			return;
		
		if (links.guiManager.openedComboboxBrands_palette && brandsCombobox_rect.Contains(mousePositionInGUI))
		{
			// Steps scale with Time.deltaTime. For example, one wheel-up event at 60 fps subtracts
			// 1 × 1/60 ≈ 0.017 here, and 3 × 1/60 = 0.05 in the 3f branches. These two palette
			// combobox values are not clamped in this method.
			palette_changeBrand_list_scrollValue -= 1f * Time.deltaTime * direction;
		}
		
		else if (links.guiManager.openedComboboxCollections_palette && collectionsCombobox_rect.Contains(mousePositionInGUI))
		{
			palette_changeCollection_list_scrollValue -= 1f * Time.deltaTime * direction;
		}
		
		//ELSE
		else if (links.guiManager.onShowEditCollectionWindow && editCollectionRowsArea_rect.Contains(mousePositionInGUI))
		{
			if (links.guiManager.openedComboboxBrands_editCollection)
			{
				// Inside the edit-collection rows area, an open brand or collection combobox takes
				// the wheel before the table does. Each of these three values is clamped to 0..1
				// right after the change.
				editCollections_brands_scrollValue -= 3f * Time.deltaTime * direction;
				editCollections_brands_scrollValue = Mathf.Clamp(editCollections_brands_scrollValue, 0f, 1f);
			}
			else if (links.guiManager.openedComboboxCollections_editCollection)
			{
				editCollections_collections_scrollValue -= 3f * Time.deltaTime * direction;
				editCollections_collections_scrollValue = Mathf.Clamp(editCollections_collections_scrollValue, 0f, 1f);
			}
			else
			{
				editCollection_table_scrollValue -= 3f * Time.deltaTime * direction;
				editCollection_table_scrollValue = Mathf.Clamp(editCollection_table_scrollValue, 0f, 1f);
			}
		}
		
		//ELSE
		else if (links.guiManager.onShowFileBrowser && links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages && fileBrowserImages_rect.Contains(mousePositionInGUI))
		{
			// In image-tiles mode the file browser's image area scrolls the file list. In other
			// modes the items rect below chooses computers, drives or directories, depending on
			// which picker is active.
			links.guiManager.fileBrowser_files_scrollValue -= 3f * Time.deltaTime * direction;
		}
		else if (links.guiManager.onShowFileBrowser && fileBrowserItems_rect.Contains(mousePositionInGUI))
		{
			if (links.fileBrowser.onChangeComputer)
			{
				links.guiManager.fileBrowser_computers_scrollValue -= 3f * Time.deltaTime * direction;
			}
			else if (links.fileBrowser.onChangeDrive)
			{
				links.guiManager.fileBrowser_drives_scrollValue -= 3f * Time.deltaTime * direction;
			}
			else
			{
				links.guiManager.fileBrowser_directories_scrollValue -= 3f * Time.deltaTime * direction;
			}
		}
		
		//ELSE
		else if (links.guiManager.onShowPrintersWindow && printerwWindowPrinters_rect.Contains(mousePositionInGUI))
		{
			links.guiManager.printersBrowser_printers_scrollValue -= 3f * Time.deltaTime * direction;
		}
		
		//ELSE
		else if (palette_rect.Contains(mousePositionInGUI))
		{
			palette_tics_scrollValue -= 3f * Time.deltaTime * direction;
		}
		
		//ELSE
		else if (links.guiManager.onShowBudgetWindow && budgetRowsArea_rect.Contains(mousePositionInGUI))
		{
			budget_table_scrollValue -= 5f * Time.deltaTime * direction;
		}
		else if (links.guiManager.onShowGlueSelectorWindow && glueSelectorArea_rect.Contains(mousePositionInGUI))
		{
			glueSelector_scrollValue -= 5f * Time.deltaTime * direction;
		}
		
		else if (links.settingsManager.isWelrivexVersion && collectionImages_rect.Contains(mousePositionInGUI))
		{
			collectionImages_scrollValue -= 3f * Time.deltaTime * direction;
		}
		
		
		//CAMERA ZOOM, должен быть в конце
		else if (links.guiManager.onShowEditWallLayoutWindow && cameraArea_rect.Contains(mousePositionInGUI))
		{
			// In the wall-layout window the wheel zooms camera_wall with a step of 5 per event.
			// Otherwise camera_in zooms with a step of 2, unless the intervals settings window is
			// open.
			links.cameraManager.ZoomCamera(-5f * direction, links.cameraManager.camera_wall);
		}
		else if (!links.guiManager.onShowIntervalsSettingsWindow && cameraArea_rect.Contains(mousePositionInGUI))
		{
			links.cameraManager.ZoomCamera(-2f * direction, links.cameraManager.camera_in);
		}
	}
#endregion






#region CALCULATE RECT CAMERA
	//RECT CAMERA FOR MAIN STATE
	public void SetRectCameraForMainState()
	{
		// In fullscreen clear mode the camera area covers the whole screen.
		if (Screen.fullScreen && links.guiManager.isFullscreenClearMode)
		{
			cameraArea_rect = new Rect(0f, 0f, Screen.width, Screen.height);
		}
		else
		{
			// y (0 or rightPanel_width) and height (10 or 60) are both subtracted from the width,
			// not the height. The area always starts at x 320, y 140.
			float y = links.settingsManager.isPelroRoOnlineVersion ? 0f : rightPanel_width;
			float height = links.settingsManager.isPelroRoOnlineVersion ? 10f : 60f;
			
			// Example with a 1920×1080 screen, rightPanel_width 300, not PelroRo: width = 1920 −
			// 300 − 320 − 60 = 1240, and height_new = 1080 − 140 − 10 = 930.
			float width = Screen.width - y - 320f - height;
			float height_new = Screen.height - 140f - 10f;
			cameraArea_rect = new Rect(
				320f,
				140f,
				width,
				height_new
			);
		}
		
		// Records when the rect was last recomputed, in unscaled real time.
		lastTimeSetRectCamera = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Lets five end-of-frame points pass before reading Screen.width and Screen.height again.
	/// Start it with StartCoroutine after a screen change.
	/// </summary>
	public IEnumerator SetRectCameraForMainStateWithWaiting()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		SetRectCameraForMainState();
	}
#endregion






#region RESET TEXTFIELDS
	public void ResetTextfields_moveRow()
	{
		// The text-field reset methods only raise needReset flags. Whatever draws or reads the
		// fields acts on them later.
		textfieldvalue_moverow_needReset = true;
	}



	public void ResetTextfields_roomSizes()
	{
		// Assigns a new array with every flag set each time, rather than setting the elements of
		// the old one. Room sizes use three entries, item sizes four and hollow sizes three.
		textfieldvalue_roomsizes_needReset = new bool[]{true, true, true};
	}

	public void ResetTextfields_wallHeights_kitchen()
	{
		// Flags every wall returned in GetWallsMode.Walls mode, so each wall's height field
		// resets.
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
		{
			wall.enteredHeight_needReset = true;
		}
	}



	public void ResetTextfields_itemSizes()
	{
		textfieldvalue_itemsizes_needReset = new bool[]{true, true, true, true};
	}

	public void ResetTextfields_hollowSizes()
	{
		textfieldvalue_hollowsizes_kitchen_needReset = new bool[]{true, true, true};
	}

	public void ResetTextfields_wallSizes()
	{
		foreach (Size size in links.roomCreator.GetSizes())
		{
			size.SetTexfieldvalue_size_needReset(true);
		}
	}
#endregion






#region PRINTERS WINDOW
	void ShowPrintersWindow()
	{
		// While the wait window is up, the fade is skipped so the printer list can open over it.
		bool inSaveLoad = links.guiManager.onShowWaitWindow;
		if (!inSaveLoad)
		{
			links.guiManager.FadeGUI();
		}
		
		float width = 600f;
		float height = 500f;
		// The 600×500 window is centred on the screen.
		Rect windowRect = new Rect(
			Screen.width / 2f - width / 2f,
			Screen.height / 2f - height / 2f,
			width, height);
		GUI.BeginGroup(windowRect, string.Empty, styles.window);
		//RECTS
		Rect topPanelRect = new Rect(0f, 0f, windowRect.width, 50f);
		
		float offset = 5f;
		Rect middlePanelRect = new Rect(
			0f,
			topPanelRect.yMax + offset,
			windowRect.width,
			windowRect.height - topPanelRect.yMax - offset * 2f);
		
		Rect titleRect = new Rect(10f, 5f, 400f, 40f);
		Rect closeButton_rect = new Rect(windowRect.width - 40f, 5f, closeButton_width, closeButton_width);
		
		//TABLE MATRIX
		float buttonHeight = 30f;
		
		// Stored in screen coordinates (the window offset is added) because ScrollByMouseWheel
		// tests it against the mouse position. It is rebuilt on every GUI pass.
		printerwWindowPrinters_rect = new Rect(
			windowRect.xMin + middlePanelRect.xMin,
			windowRect.yMin + middlePanelRect.yMin,
			middlePanelRect.width,
			middlePanelRect.height);
		Rect middlePanel_scrollbarRect = new Rect(middlePanelRect.xMax - standartScrollbar_width - 2f, middlePanelRect.yMin, standartScrollbar_width, middlePanelRect.height);
		
		
		
		// Overflow = n × (30 + 5) − panel height, never negative. Example: the middle panel is 500
		// − 50 − 10 = 440 high. 12 printers need 420, so overflow is 0 and no scrollbar appears.
		// 20 printers need 700, so overflow is 260.
		float middlePanel_listViewHeight = Mathf.Clamp(links.exporter.printers_printersWindow.Length * buttonHeight + links.exporter.printers_printersWindow.Length * offset - middlePanelRect.height, 0f, 1000000f);
		
		
		// The stored scroll fraction times the overflow gives a pixel offset, clamped to the
		// overflow. With 260 overflow, 0.5 gives 130. The scrollbar can reach 1.1, which also
		// stops at 260.
		float middlePanel_scrollValue = middlePanel_listViewHeight * links.guiManager.printersBrowser_printers_scrollValue;
		middlePanel_scrollValue = Mathf.Clamp(middlePanel_scrollValue, 0f, middlePanel_listViewHeight);
		
		
		
		List<Rect> middlePanel_buttonsRects = new List<Rect>();
		for (int i = 0; i < links.exporter.printers_printersWindow.Length; i++)
		{
			// Row i sits at 35·i minus the scroll offset, inside the middle-panel group, so rows
			// scrolled above it are clipped.
			middlePanel_buttonsRects.Add(
				new Rect(
					10f,
					buttonHeight * i + offset * i - middlePanel_scrollValue,
					windowRect.width - 10f - standartScrollbar_width - 2f - 10f,
					buttonHeight
				)
			);
		}
		
		
		
		
		string titleString = Translator.GetString("Выбор принтера. Текущий принтер:\n") + links.exporter.currentPrinter;
		
		//DRAW
		GUI.Box(topPanelRect, string.Empty, styles.background_01);
		
		GUI.Label(titleRect, titleString, styles.label_01);
		
		//ROWS
		GUI.BeginGroup(middlePanelRect);
		// Picking a printer sets it as current and closes the window. The loop breaks so no
		// further buttons are drawn this pass.
		for (int i = 0; i < middlePanel_buttonsRects.Count; i++)
		{
			if (GUI.Button(middlePanel_buttonsRects[i],
				links.exporter.printers_printersWindow[i],
				styles.standartGrayButton_01))
			{
				links.exporter.currentPrinter = links.exporter.printers_printersWindow[i];
				links.guiManager.OpenClosePrintersWindow(false);
				break;
			}
		}
		GUI.EndGroup();
		
		// The scrollbar is drawn only when the rows overflow the panel.
		if (middlePanel_listViewHeight > 0)
		{
			ShowVerticalScrollbar(middlePanel_scrollbarRect, ref links.guiManager.printersBrowser_printers_scrollValue, 0f, 1.1f);
		}
		
		if (GUI.Button(closeButton_rect, string.Empty, styles.closeButton))
		{
			links.guiManager.OpenClosePrintersWindow(false);
		}
		
		GUI.EndGroup();
	}
#endregion






#region EDIT COLLECTION WINDOW

#region ADD TILES
	void EditCollectionWindowSortTilesByNameButton_Click()
	{
		// Sorts the edited collection's tile list in place. Display order follows list order.
		links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByName());
	}

	void EditCollectionWindowSortTilesByTypeButton_Click()
	{
		links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByType());
	}






	void EditCollectionWindow_AddTileButton_Click()
	{
		// Marks add-tile mode before opening the mode chooser. Later windows (photo, crop, file
		// browser, web validation) read the flag to turn their image into a new tile.
		links.collectionEditor.onAddTile = true;
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}



	void EditCollectionWindow_AddCollectionButton_Click()
	{
		// Adding a collection also sets onAddTile and addCollectionToCurrentBrand, so the same add
		// flow creates tiles inside a new collection of the current brand.
		links.collectionEditor.onAddCollection = true;
		links.collectionEditor.onAddTile = true;
		
		links.collectionEditor.addCollectionToCurrentBrand = true;
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}

	void EditCollectionWindow_DoneButton_Click()
	{
		// When activated, the base is applied at once by coroutine. Otherwise the added tiles are
		// counted and compared with the current limit. With limit 10, 10 added opens shop status
		// 02 and 11 opens status 03.
		if (links.general.activationState_mobile == ActivationState.Activated)
		{
			StartCoroutine(links.parser.ApplyBase());
		}
		else
		{
			int addedCount = links.parser.CheckCountAddedTiles();
			links.general.countAdditionTilesForApplyBase = addedCount;
			print("addedCount / limit: " + addedCount + " / " + links.general.additionTilesLimit_current);
			
			if (addedCount <= links.general.additionTilesLimit_current)
			{
				links.guiManager.OpenCloseShopStatus_02(true);
			}
			else
			{
				links.guiManager.OpenCloseShopStatus_03(true);
			}
		}
		
		// The dalrodor version also saves settings after Done, as Cancel does.
		if (links.general.version_dalrodor)
		{
			links.settingsManager.SaveSettings();
		}
	}

	void EditCollectionWindow_CancelButton_Click()
	{
		links.guiManager.OpenCloseEditCollectionWindow(false);
		// Cancel reloads the parser's selected collection through the online change wrapper, then
		// refreshes both palette cell sets and re-sorts tile types.
		StartCoroutine(links.general.ChangeCollectionWrapper_Online(links.parser.selectedCollection, false, true, false));
		links.general.SetTicCellsPalette_selectedCollection();
		links.general.SetTicCellsPalette_searchedExtraCollections();
		links.layouter.SortTileTypes();
		if (links.general.version_dalrodor)
		{
			links.settingsManager.SaveSettings();
		}
	}

	//EDIT COLLECTION TABLE ROW
	void EditCollectionTableRow_DeleteButton_Click(TileInCollection _tic)
	{
		// Only remembers the tile and opens the delete-tiles window. Removal happens from that
		// window.
		links.collectionEditor.ticForDelete_editCollection = _tic;
		links.guiManager.OpenCloseDeleteTilesWindow(true);
	}

	void EditCollectionTableRow_ChangePhotoButton_Click(TileInCollection _tic)
	{
		links.collectionEditor.onChangeTilePhoto = true;
		links.collectionEditor.ticForChangePhoto_editCollection = _tic;
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}

	void EditCollectionTableRow_TicCopyButton_Click(TileInCollection _tic)
	{
		// Copies the source's vertical texture and passes the source's index to AddTile in the
		// edited collection.
		Texture2D copiedTexture = Tools.GetVerticalTexture(_tic.ticTexture_vertical);
		int indexTic = links.collectionEditor.collectionForEditCollectionWindow.tics.IndexOf(_tic);
		TileInCollection copyingTic = links.collectionEditor.AddTile(
			links.collectionEditor.collectionForEditCollectionWindow.tics,
			copiedTexture,
			links.collectionEditor.collectionForEditCollectionWindow,
			true,
			indexTic
		);
		
		//SET SETTINGS TO COPYING
		copyingTic.ticName = copyingTic.ticID = links.parser.GetUniqueTicName(copyingTic, _tic.ticName, links.collectionEditor.collectionForEditCollectionWindow.tics);
		copyingTic.ticType = _tic.ticType;
		copyingTic.ticUnits = _tic.ticUnits;
		copyingTic.ticSize = _tic.ticSize;
		copyingTic.ticType_russianName = _tic.ticType_russianName;
		copyingTic.imageEdited = _tic.imageEdited;
	}

	void EditCollectionTableRow_ApplyPriceToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
	{
		// Every tile in the list with the same ticType, the source included, takes the source's
		// price, units, count in box and area in box.
		foreach (TileInCollection tic in _targetTics)
		{
			if (tic.ticType == _sourceTic.ticType)
			{
				tic.ticPrice = _sourceTic.ticPrice;
				tic.ticUnits = _sourceTic.ticUnits;
				tic.ticCountInBox = _sourceTic.ticCountInBox;
				tic.ticAreaInBox = _sourceTic.ticAreaInBox;
			}
		}
	}

	void EditCollectionTableRow_ApplySizeToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
	{
		foreach (TileInCollection tic in _targetTics)
		{
			if (tic.ticType == _sourceTic.ticType)
			{
				// Raising both size-field reset flags makes each edited row's X and Y text fields
				// show the new size.
				tic.ticSize = _sourceTic.ticSize;
				tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
				tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
			}
		}
	}
#endregion






#region VALIDATE IMAGES FROM WEB WINDOW
	void ValidateImagesFromWebWindow_Image_Click(Texture2D _image)
	{
		// In add-tile mode a click toggles the image in the selection, and Done adds the
		// selection. In change-photo mode the first click applies the image at once and closes the
		// window.
		if (links.collectionEditor.onAddTile)
		{
			if (links.webParser.imagesSelected.Contains(_image))
			{
				links.webParser.imagesSelected.Remove(_image);
			}
			else
			{
				links.webParser.imagesSelected.Add(_image);
			}
		}
		else if (links.collectionEditor.onChangeTilePhoto)
		{
			links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, _image);
			links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
			links.collectionEditor.onChangeTilePhoto = false;
		}
	}



	void ValidateImagesFromWebWindow_DoneButton_Click()
	{
		// ApplyValidatedImages runs before the window closes. Then both mode flags are cleared so
		// later image windows start fresh.
		links.collectionEditor.ApplyValidatedImages();
		
		links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
		links.collectionEditor.onAddTile = false;
		links.collectionEditor.onChangeTilePhoto = false;
	}



	void ValidateImagesFromWebWindow_CancelButton_Click()
	{
		links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
		links.collectionEditor.onAddTile = false;
		links.collectionEditor.onChangeTilePhoto = false;
	}
#endregion






#region PHOTO WINDOW
	void PhotoWindow_DoneButton_Click()
	{
		// The photo is taken before the window closes. onAddTile or onChangeTilePhoto stays set so
		// the crop window knows where the result goes.
		links.general.TakePhoto();
		
		links.guiManager.OpenClosePhotoWindow(false);
		links.collectionEditor.onCropPhotoImage = true;
		links.guiManager.OpenCloseCropImageWindow(true, links.general.photo);
	}



	void PhotoWindow_CancelButton_Click()
	{
		links.guiManager.OpenClosePhotoWindow(false);
		links.collectionEditor.onAddTile = false;
		links.collectionEditor.onChangeTilePhoto = false;
	}
#endregion






#region CROP PHOTO WINDOW
	void CropPhotoWindow_DoneButton_Click()
	{
		// The second and fourth crop limits are flipped with 1 − value. For example, limits (0.1,
		// 0.2, 0.9, 0.8) become (0.1, 0.8, 0.9, 0.2).
		Texture2D newTexture = Tools.CropImage(
			links.collectionEditor.imageForCrop,
			new Vector4(
				links.collectionEditor.cropImage_limits[0],
				1f - links.collectionEditor.cropImage_limits[1],
				links.collectionEditor.cropImage_limits[2],
				1f - links.collectionEditor.cropImage_limits[3]
			)
		);
		
		// The first matching mode wins: a new tile from a photo, a new photo for an existing tile,
		// a web image, then a file image. Each branch clears its own flag.
		if (links.collectionEditor.onAddTile && links.collectionEditor.onCropPhotoImage)
		{
			TileInCollection newTileInCollection = links.collectionEditor.AddTile(
				links.collectionEditor.collectionForEditCollectionWindow.tics,
				newTexture,
				links.collectionEditor.collectionForEditCollectionWindow,
				true,
				0
			);
			// A cropped photo becomes a wall tile of type Face, in square metres, at the editor's
			// default face size. Its name is the translated base name plus " 1", made unique in
			// the collection.
			newTileInCollection.ticName = newTileInCollection.ticID = links.parser.GetUniqueTicName(newTileInCollection, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);
			newTileInCollection.ticType = TicType.Face;
			newTileInCollection.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
			newTileInCollection.ticSize = links.collectionEditor.defaultTicSize_face;
			newTileInCollection.ticType_russianName = links.parser.GetTicTypeRussianName(newTileInCollection.ticType);
			newTileInCollection.imageEdited = true;
			
			links.collectionEditor.onAddTile = false;
		}
		else if (links.collectionEditor.onChangeTilePhoto && links.collectionEditor.onCropPhotoImage)
		{
			links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, newTexture);
			links.collectionEditor.onChangeTilePhoto = false;
		}
		
		else if (links.collectionEditor.onCropWebImage)
		{
			// The replaced web texture is destroyed before its slot gets the cropped one, so the
			// old Texture2D is not kept alive.
			if (links.webParser.images[links.collectionEditor.indexCroppedWebImage] != null)
			{
				Destroy(links.webParser.images[links.collectionEditor.indexCroppedWebImage]);
			}
			links.webParser.images[links.collectionEditor.indexCroppedWebImage] = newTexture;
			links.collectionEditor.onCropWebImage = false;
		}
		
		else if (links.collectionEditor.onCropFileImage)
		{
			string uri = links.fileBrowser.files_fileBrowser_mobile[links.collectionEditor.indexCroppedFileImage];
			// cropedFiles and cropedImages are parallel lists keyed by the file's uri. A second
			// crop of the same file replaces the image in place. A first crop appends one entry to
			// each list.
			int indexExist = links.fileBrowser.cropedFiles_fileBrowser_mobile.IndexOf(uri);
			if (indexExist == -1)
			{
				links.fileBrowser.cropedImages_fileBrowser_mobile.Add(newTexture);
				links.fileBrowser.cropedFiles_fileBrowser_mobile.Add(uri);
			}
			else
			{
				links.fileBrowser.cropedImages_fileBrowser_mobile[indexExist] = newTexture;
			}
			
			// Thumbnails for the current folder are rebuilt after the crop.
			StartCoroutine(links.fileBrowser.GetTexturesThumbnailsForFolder_Mobile(links.fileBrowser.currentDirectory_fileBrowser_mobile));
			links.collectionEditor.onCropFileImage = false;
		}
		
		// The crop window closes in every case, even when no mode flag matched.
		links.guiManager.OpenCloseCropImageWindow(false, null);
	}



	void CropPhotoWindow_CancelButton_Click()
	{
		// Cancel clears only the flag of the first matching mode, in the same order as Done.
		if (links.collectionEditor.onAddTile && links.collectionEditor.onCropPhotoImage)
		{
			links.collectionEditor.onAddTile = false;
		}
		else if (links.collectionEditor.onChangeTilePhoto && links.collectionEditor.onCropPhotoImage)
		{
			links.collectionEditor.onChangeTilePhoto = false;
		}
		else if (links.collectionEditor.onCropWebImage)
		{
			links.collectionEditor.onCropWebImage = false;
		}
		else if (links.collectionEditor.onCropFileImage)
		{
			links.collectionEditor.onCropFileImage = false;
		}
		links.guiManager.OpenCloseCropImageWindow(false, null);
	}
#endregion






#region FILE BROWSER
	void FileBrowser_RootButton_Click()
	{
		try
		{
			// Jumps to the root of the current path. Any exception from the path call or the
			// directory change is only logged.
			links.fileBrowser.ChangeCurrentDirectory_Mobile(Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile));
		}
		catch (System.Exception e)
		{
			print("Ошибка при возврате к корневой папке: " + e.Message);
		}
	}



	void FileBrowser_UpButton_Click()
	{
		try
		{
			// At a root, Directory.GetParent returns null, so FullName throws. The catch logs it
			// and the directory stays the same.
			links.fileBrowser.ChangeCurrentDirectory_Mobile(Directory.GetParent(links.fileBrowser.currentDirectory_fileBrowser_mobile).FullName);
		}
		catch (System.Exception e)
		{
			print("Ошибка при возврате к предыдущей папке: " + e.Message);
		}
	}



	void FileBrowser_ApplyDirectoryButton_Click()
	{
		links.fileBrowser.ApplyCurrentDirectory_Mobile();
	}



	void FileBrowser_ParentItem_Click(int _index, string[] _allDirectories)
	{
		string newCurrentDirectory = string.Empty;
		// Rebuilds a path from segments 0 to _index, each followed by the separator. For example,
		// ["C:", "Data", "Tiles"] with index 1 gives "C:\Data\" on Windows.
		for (int i = 0; i <= _index; i++)
		{
			newCurrentDirectory += _allDirectories[i] + Path.DirectorySeparatorChar;
		}
		
		try
		{
			links.fileBrowser.ChangeCurrentDirectory_Mobile(newCurrentDirectory);
		}
		catch (System.Exception e)
		{
			print("Ошибка при переходе к папке: " + e.Message);
		}
	}



	void FileBrowser_DirectoryItem_Click(int i)
	{
		try
		{
			links.fileBrowser.ChangeCurrentDirectory_Mobile(links.fileBrowser.folders_fileBrowser_mobile[i]);
		}
		catch (System.Exception e)
		{
			print("Ошибка при переходе к папке: " + e.Message);
		}
	}



	void FileBrowser_FileItem_Click(int i)
	{
		string uri = links.fileBrowser.files_fileBrowser_mobile[i];
		
		// Changing a photo allows one file, so each click replaces the selection. In other modes a
		// click toggles the file in or out of the selection.
		if (links.collectionEditor.onChangeTilePhoto)
		{
			links.fileBrowser.selectedFiles_fileBrowser_mobile.Clear();
			links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(uri);
		}
		else if (!links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(uri))
		{
			links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(uri);
		}
		else
		{
			links.fileBrowser.selectedFiles_fileBrowser_mobile.Remove(uri);
		}
		
		// The click time is recorded on the file browser, in unscaled real time.
		links.fileBrowser.lastTimeSelectImage = Time.realtimeSinceStartup;
	}





	void FileBrowser_DoneButton_Click()
	{
		print("FileBrowser_DoneButton_Click");
		if (links.collectionEditor.onAddTile || links.collectionEditor.onChangeTilePhoto)
		{
			// In add mode every selected file becomes a new tile at index 0 with a unique default
			// name. In change-photo mode each selected texture is applied to the same tile in
			// turn.
			for (int i = 0; i < links.fileBrowser.selectedFiles_fileBrowser_mobile.Count; i++)
			{
				Texture2D texture = links.fileBrowser.GetTextureByUri(links.fileBrowser.selectedFiles_fileBrowser_mobile[i]);
				if (links.collectionEditor.onAddTile)
				{
					TileInCollection newTileInCollection = links.collectionEditor.AddTile(
						links.collectionEditor.collectionForEditCollectionWindow.tics,
						texture,
						links.collectionEditor.collectionForEditCollectionWindow,
						true,
						0
					);
					newTileInCollection.ticName = newTileInCollection.ticID = links.parser.GetUniqueTicName(newTileInCollection, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);
				}
				else if (links.collectionEditor.onChangeTilePhoto)
				{
					links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, texture);
				}
			}
			
			links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
			
			links.collectionEditor.onAddTile = false;
			links.collectionEditor.onChangeTilePhoto = false;
		}
		else
		{
			links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
			
			// Outside the tile-image flows, the browser's mode decides how the current directory
			// is used: as the save folder with CheckSaves_offline(0), as the load folder with
			// CheckSaves_offline(1), or as the print folder.
			if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
			{
				links.saver.savesFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
				links.saver.CheckSaves_offline(0);
			}
			else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
			{
				links.saver.savesFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
				links.saver.CheckSaves_offline(1);
			}
			else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
			{
				links.parser.printsFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
			}
		}
	}
#endregion






#region ZIPS BROWSER
	IEnumerator ZipsBrowser_BrandItem_Click(ZipBrand _zipBrand, List<ZipBrand> _zipBrands, float _rowHeight, float _rowsOffset, float _yMin)
	{
		// Waits one frame. In mode 0 it also waits for the brand's collection list to be fetched
		// before toggling.
		yield return null;
		
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			yield return StartCoroutine(links.parser.GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));
		}
		// Toggles the clicked brand and closes every other one, so at most one brand is expanded.
		_zipBrand.opened_zipsBrowser = !_zipBrand.opened_zipsBrowser;
		
		foreach (ZipBrand zipBrand in _zipBrands)
		{
			if (zipBrand.opened_zipsBrowser && zipBrand != _zipBrand)
			{
				zipBrand.opened_zipsBrowser = false;
			}
		}
		
		float yMin_old_local = _yMin;
		
		int countRows_total_current = 0;
		// The total row count is one per brand plus the collections of the opened brand. The rows
		// before the clicked brand are counted the same way.
		foreach (ZipBrand zipBrand in _zipBrands)
		{
			countRows_total_current++;
			
			if (zipBrand.opened_zipsBrowser)
			{
				countRows_total_current += zipBrand.zipCollections.Count;
			}
		}
		float totalHeight_current = _rowHeight * countRows_total_current + _rowsOffset * (countRows_total_current - 1);
		
		float countRows_before_current = 0f;
		foreach (ZipBrand zipBrand in _zipBrands)
		{
			if (zipBrand == _zipBrand)
				break;
			
			countRows_before_current++;
			
			if (zipBrand.opened_zipsBrowser)
			{
				countRows_before_current += zipBrand.zipCollections.Count;
			}
		}
		
		// Example: rowHeight 30, offset 5, five brands, the third clicked and opened with 4
		// collections. Total = 9 rows = 270 + 40 = 310. Before = 2 rows, so y = 70. With _yMin 40,
		// the target is 30 and the scroll value is 30 / 310 ≈ 0.097.
		float yMin_current_world = _rowHeight * countRows_before_current + _rowsOffset * countRows_before_current;
		float yMin_target_world = yMin_current_world - yMin_old_local;
		
		float scrollValue = yMin_target_world / totalHeight_current;
		zipsBrowser_list_scrollValue = scrollValue;
	}






	//BUTTONS - BRAND
	void ZipsBrowser_InstallBrandButton_Click(ZipBrand _zipBrand)
	{
		// The collection counts as new when the edited collection has no tiles yet. Zips browser
		// mode 0 passes true as the second argument and mode 1 passes false. Any other mode does
		// nothing.
		bool _isNewCollection = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;
		
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.InstallZipBrand(_zipBrand, true, _isNewCollection));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.InstallZipBrand(_zipBrand, false, _isNewCollection));
		}
	}



	void ZipsBrowser_DeleteBrandButton_Click(ZipBrand _zipBrand)
	{
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, true, true));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, false, true));
		}
	}






	//BUTTONS - COLLECTION
	void ZipsBrowser_CollectionItem_Click(ZipCollection _zipCollection)
	{
	}



	void ZipsBrowser_InstallCollectionButton_Click(ZipCollection _zipCollection)
	{
		bool _isNewCollection = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;
		
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, _isNewCollection));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, _isNewCollection));
		}
	}



	void ZipsBrowser_DeleteCollectionButton_Click(ZipCollection _zipCollection)
	{
		// After the delete, the edit window moves to the brand's first remaining collection. If
		// the brand has none, the brand is deleted and the window moves to the first remaining
		// brand, or to a newly added brand if none are left.
		links.parser.DeleteZipCollection(_zipCollection);
		
		Brand brand = links.parser.GetBrandByName(_zipCollection.brandName, links.parser.brandsTemp_01);
		if (brand.collections.Count > 0)
		{
			links.collectionEditor.ChangeCollectionForEditCollectionWindow(brand.collections[0]);
		}
		else
		{
			links.parser.DeleteBrand(brand, links.parser.brandsTemp_01);
			
			if (links.parser.brandsTemp_01.Count > 0)
			{
				links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
			}
			else
			{
				links.collectionEditor.AddBrand(false, true, true, links.parser.brandsTemp_01);
			}
		}
	}



	void ZipsBrowser_FinishInstallCollectionButton_Click(ZipCollection _zipCollection)
	{
		// Same install call as the install button, with the same mode mapping and the same
		// new-collection check.
		bool _isNewCollection = links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0;
		
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, _isNewCollection));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, _isNewCollection));
		}
	}






	void ZipsBrowser_DeleteAllButton_Click()
	{
		// Mode 0 passes true as the first argument and mode 1 passes false. Other modes do
		// nothing.
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.DeleteAllZipCollections(true, true));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.DeleteAllZipCollections(false, true));
		}
	}



	void ZipsBrowser_InstallAllButton_Click()
	{
		if (links.collectionEditor.zipsBrowserMode == 0)
		{
			StartCoroutine(links.parser.InstallAllZipCollections(true, true));
		}
		else if (links.collectionEditor.zipsBrowserMode == 1)
		{
			StartCoroutine(links.parser.InstallAllZipCollections(false, true));
		}
	}



	void ZipsBrowser_DoneButton_Click()
	{
		// Clears all three add flags before closing, so later image windows do not act as if an
		// add were still running.
		links.collectionEditor.onAddBrand = false;
		links.collectionEditor.onAddCollection = false;
		links.collectionEditor.onAddTile = false;
		links.guiManager.OpenCloseZipsBrowser(false);
	}
#endregion






#region EDIT COLLECTIONS WINDOW
	void Combobox_BrandsEditCollection_AddItem_Click()
	{
		// Adding a brand raises the brand, collection and tile add flags together, so one flow
		// through the mode chooser creates all three.
		links.collectionEditor.onAddBrand = true;
		
		links.collectionEditor.onAddCollection = true;
		links.collectionEditor.onAddTile = true;
		
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}



	void Combobox_BrandsEditCollection_Item_Click(string _item)
	{
		// Looks the brand up by name in brandsTemp_01 and makes it the edited brand.
		links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.GetBrandByName(_item, links.parser.brandsTemp_01));
	}
#endregion

#endregion
}
