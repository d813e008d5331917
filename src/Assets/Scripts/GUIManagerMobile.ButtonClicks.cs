/*
 * Handles the clicks of the mobile GUI and routes each one to other components reached through
 * `links`: the collection editor, web parser, file browser, layouter, budgeter, room creator,
 * saver and window manager. The image flows for adding a tile and for changing a tile's photo
 * share mode flags on the collection editor (onAddTile, onChangeTilePhoto, onCropPhotoImage,
 * onCropWebImage, onCropFileImage). One handler sets these flags when a flow starts. Later
 * handlers (web image validation, photo, crop, file browser) pick their branch by them, and most
 * of them clear the flags when they finish or cancel. Handlers that edit a tile's fields open the
 * touch keyboard with a key string made of a field prefix and the tile's editorID. Some buttons
 * are throttled by comparing Time.realtimeSinceStartup with a stored timestamp.
 */
using UnityEngine;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.IO;
using System;
using System.Text;
using System.Linq;

public partial class GUIManagerMobile : MonoBehaviour
{
    #region EDIT COLLECTION WINDOW

    private void EditCollectionWindow_CancelButton_Click()
    {
        // The steps run in a fixed order: close the window, start ChangeCollectionWrapper_Online
        // as a coroutine for the selected collection, refresh the palette cells for the selected
        // and the searched extra collections, then sort the tile types.
        links.guiManager.OpenCloseEditCollectionWindow(false);
        StartCoroutine(links.general.ChangeCollectionWrapper_Online(links.parser.selectedCollection, false, true, false));
        links.general.SetTicCellsPalette_selectedCollection();
        links.general.SetTicCellsPalette_searchedExtraCollections();
        links.layouter.SortTileTypes();
    }

    private void EditCollectionTableRow_TicName_Click(TileInCollection _tic)
    {
        // The key "editCollection_ticName_" plus editorID tells which tile and field the keyboard
        // is for, and the tile's current name is the starting text.
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticName_" + _tic.editorID, _tic.ticName, "имя плитки", (int)TouchScreenKeyboardType.Default, false, false, false, false, string.Empty, "имя плитки");
    }
    private void EditCollectionTableRow_TicPrice_Click(TileInCollection _tic)
    {
        // The price is shown with two decimals through "f2", so 12.5 starts as "12.50"; the label
        // is the money units string for the current units and language, and the keyboard is
        // ASCIICapable.
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticPrice_" + _tic.editorID, _tic.ticPrice.ToString("f2"), UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), (int)TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty, "цену");
    }
    private void EditCollectionTableRow_TicCountInBox_Click(TileInCollection _tic)
    {
        // The count is converted with a plain ToString(), so it has no fixed number of decimals;
        // the label is the unit string for pieces.
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticCountInBox_" + _tic.editorID, _tic.ticCountInBox.ToString(), UnitsManager.GetUnitStringByEnum(Units.pcs), (int)TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty, "кол-во");
    }
    private void EditCollectionTableRow_TicAreaInBox_Click(TileInCollection _tic)
    {
        // The area is formatted with two decimals like the price, and its label comes from
        // ChangeUnitsBetween(sqm, sqft).
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticAreaInBox_" + _tic.editorID, _tic.ticAreaInBox.ToString("f2"), UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), (int)TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty, "площадь");
    }
    private void EditCollectionTableRow_TicHeight_Click(TileInCollection _tic, string _startText)
    {
        // The starting text comes from the caller and is not read from the tile; height uses the
        // key prefix "ticSizeY" while width below uses "ticSizeX".
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticSizeY_" + _tic.editorID, _startText, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), (int)TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty, "высоту");
    }
    private void EditCollectionTableRow_TicWidth_Click(TileInCollection _tic, string _startText)
    {
        links.guiManagerGeneral.OpenTouchScreenKeyboard("editCollection_ticSizeX_" + _tic.editorID, _startText, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), (int)TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty, "ширину");
    }

    private void EditCollectionTableRow_DeleteButton_Click(TileInCollection _tic)
    {
        // Nothing is removed here. The tile is only recorded in ticForDelete_editCollection before
        // the delete window opens.
        links.collectionEditor.ticForDelete_editCollection = _tic;
        links.guiManager.OpenCloseDeleteTilesWindow(true);
    }
    private void EditCollectionTableRow_ChangePhotoButton_Click(TileInCollection _tic)
    {
        // The flag and the target tile are set before the mode window opens, so that a later image
        // click, crop Done or file browser Done routes the chosen image to SetPhotoToTile for this
        // tile.
        links.collectionEditor.onChangeTilePhoto = true;
        links.collectionEditor.ticForChangePhoto_editCollection = _tic;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }
    private void EditCollectionTableRow_TicCopyButton_Click(TileInCollection _tic)
    {
        // The copy gets its image from the source's vertical texture through
        // Tools.GetVerticalTexture.
        Texture2D _image = Tools.GetVerticalTexture(_tic.ticTexture_vertical);

        // The source's position in the collection is passed to AddTile as the start index; if the
        // tile is not in the list, IndexOf gives -1 and that value is passed on unchanged.
        int _startIndex = links.collectionEditor.collectionForEditCollectionWindow.tics.IndexOf(_tic);

        TileInCollection _newTic = links.collectionEditor.AddTile(
            links.collectionEditor.collectionForEditCollectionWindow.tics,
            _image,
            links.collectionEditor.collectionForEditCollectionWindow,
            true,
            _startIndex);
        // Name and ID get the same value, derived from the source name and made unique against the
        // tiles of the collection being edited.
        _newTic.ticName = _newTic.ticID = links.parser.GetUniqueTicName(_newTic, _tic.ticName, links.collectionEditor.collectionForEditCollectionWindow.tics);
        // Only type, units, size, Russian type name and imageEdited are copied here; price, count
        // in box and area are left as AddTile set them.
        _newTic.ticType = _tic.ticType;
        _newTic.ticUnits = _tic.ticUnits;
        _newTic.ticSize = _tic.ticSize;
        _newTic.ticType_russianName = _tic.ticType_russianName;
        _newTic.imageEdited = _tic.imageEdited;
    }

    private void EditCollectionTableRow_ApplyPriceToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
    {
        // Every target with the same ticType gets the source's price, units, count in box and
        // area. For example, a Face source priced 20 sets all Face tiles to 20 and leaves the
        // other types untouched. A source that is in the list just gets its own values again.
        foreach (TileInCollection _tic in _targetTics)
        {
            if (_tic.ticType == _sourceTic.ticType)
            {
                _tic.ticPrice = _sourceTic.ticPrice;
                _tic.ticUnits = _sourceTic.ticUnits;
                _tic.ticCountInBox = _sourceTic.ticCountInBox;
                _tic.ticAreaInBox = _sourceTic.ticAreaInBox;
            }
        }
    }
    private void EditCollectionTableRow_ApplySizeToTypeButton_Click(TileInCollection _sourceTic, List<TileInCollection> _targetTics)
    {
        foreach (TileInCollection _tic in _targetTics)
        {
            // Only ticSize is copied here; price and box data stay as they are.
            if (_tic.ticType == _sourceTic.ticType)
            {
                _tic.ticSize = _sourceTic.ticSize;
            }
        }
    }


    #endregion

    #region VALIDATE IMAGES FROM WEB WINDOW

    private void ValidateImagesFromWebWindow_Image_Click(Texture2D _image)
    {
        // The add flag is checked first, so if both flags are set, the add branch wins. If neither
        // is set, the click does nothing.
        if (links.collectionEditor.onAddTile)
        {
            // In add mode a click toggles the image in imagesSelected, so clicking the same image
            // twice deselects it.
            if (links.webParser.imagesSelected.Contains(_image))
            {
                links.webParser.imagesSelected.Remove(_image);
            }
            else
            {
                links.webParser.imagesSelected.Add(_image);
            }
        }
        else if(links.collectionEditor.onChangeTilePhoto)
        {
            // In change-photo mode the first clicked image is applied at once and the window
            // closes, so only one image is ever used.
            links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, _image);
            links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
            links.collectionEditor.onChangeTilePhoto = false;
        }
    }
    private void ValidateImagesFromWebWindow_DoneButton_Click()
    {
        // The validated images are applied before both mode flags are cleared.
        links.collectionEditor.ApplyValidatedImages();
        links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }
    private void ValidateImagesFromWebWindow_CancelButton_Click()
    {
        links.guiManager.OpenCloseValidateImagesFromWebWindow(false);
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }

    #endregion

    #region PHOTO WINDOW

    private void PhotoWindow_DoneButton_Click()
    {
        // TakePhoto runs before links.general.photo is handed to the crop window. onCropPhotoImage
        // is set because the crop Done and Cancel handlers only take their add and change branches
        // when it is true.
        links.general.TakePhoto();
        links.guiManager.OpenClosePhotoWindow(false);
        links.collectionEditor.onCropPhotoImage = true;
        links.guiManager.OpenCloseCropImageWindow(true, links.general.photo);
    }

    private void PhotoWindow_CancelButton_Click()
    {
        links.guiManager.OpenClosePhotoWindow(false);
        // Cancelling clears the add and change flags, so no later image handler acts on this flow.
        links.collectionEditor.onAddTile = false;
        links.collectionEditor.onChangeTilePhoto = false;
    }

    #endregion

    #region CROP PHOTO WINDOW

    private void CropPhotoWindow_DoneButton_Click()
    {
        // Limits 0 and 2 are passed as they are, while limits 1 and 3 are mirrored as 1 minus the
        // value. For example, limits (0.1, 0.2, 0.9, 0.8) become Vector4(0.1, 0.8, 0.9, 0.2). The
        // image is cropped before any branch is chosen.
        Texture2D _image = Tools.CropImage(links.collectionEditor.imageForCrop,
            new Vector4(
                links.collectionEditor.cropImage_limits[0],
                1 - links.collectionEditor.cropImage_limits[1],
                links.collectionEditor.cropImage_limits[2],
                1 - links.collectionEditor.cropImage_limits[3]
                ));
        // The branches are tried in this order: add from photo, change from photo, web image, file
        // image. Only the first match runs, and the crop window closes afterwards in every case.
        if (links.collectionEditor.onAddTile && links.collectionEditor.onCropPhotoImage)
        {
            // The new tile is added at index 0 with face-tile defaults: the type, square-metre
            // units, the editor's default face size, and imageEdited set to true.
            TileInCollection _newTic = links.collectionEditor.AddTile(
            links.collectionEditor.collectionForEditCollectionWindow.tics,
            _image,
            links.collectionEditor.collectionForEditCollectionWindow,
            true,
            0);
            // The name starts from the translated default wall-tile name plus " 1" and is made
            // unique against the collection's tiles; the ID gets the same value.
            _newTic.ticName = _newTic.ticID = links.parser.GetUniqueTicName(_newTic, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);
            _newTic.ticType = TicType.Face;
            _newTic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
            _newTic.ticSize = links.collectionEditor.defaultTicSize_face;
            _newTic.ticType_russianName = links.parser.GetTicTypeRussianName(_newTic.ticType);
            _newTic.imageEdited = true;
            links.collectionEditor.onAddTile = false;
        }
        else if (links.collectionEditor.onChangeTilePhoto && links.collectionEditor.onCropPhotoImage)
        {
            links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, _image);
            links.collectionEditor.onChangeTilePhoto = false;
        }
        else if (links.collectionEditor.onCropWebImage)
        {
            // Any texture already in that slot is destroyed before the slot is overwritten, so the
            // old Unity texture object is freed.
            if (links.webParser.images[links.collectionEditor.indexCroppedWebImage] != null)
            {
                Destroy(links.webParser.images[links.collectionEditor.indexCroppedWebImage]);
            }
            links.webParser.images[links.collectionEditor.indexCroppedWebImage] = _image;
            links.collectionEditor.onCropWebImage = false;
        }
        else if (links.collectionEditor.onCropFileImage)
        {
            // Cropped file images are cached in two parallel lists keyed by file path. A path seen
            // before has its image replaced at the same index; a new path is added to both lists
            // together, which keeps them the same length and in the same order.
            string _uri = links.fileBrowser.files_fileBrowser_mobile[links.collectionEditor.indexCroppedFileImage];
            int _indexInCropedMemory = links.fileBrowser.cropedFiles_fileBrowser_mobile.IndexOf(_uri);
            if (_indexInCropedMemory == -1)
            {
                links.fileBrowser.cropedImages_fileBrowser_mobile.Add(_image);
                links.fileBrowser.cropedFiles_fileBrowser_mobile.Add(_uri);
            }
            else
            {
                links.fileBrowser.cropedImages_fileBrowser_mobile[_indexInCropedMemory] = _image;
            }
            // The thumbnails of the current directory are rebuilt as a coroutine so they show the
            // cropped image.
            StartCoroutine(links.fileBrowser.GetTexturesThumbnailsForFolder_Mobile(links.fileBrowser.currentDirectory_fileBrowser_mobile));
            links.collectionEditor.onCropFileImage = false;
        }

        links.guiManager.OpenCloseCropImageWindow(false, null);
    }

    private void CropPhotoWindow_CancelButton_Click()
    {
        // The same branch order as Done is used here, so only the flag of the flow Done would have
        // taken is cleared.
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

    private void FileBrowser_RootButton_Click()
    {
        try
        {
            // Path.GetPathRoot gives the root of the current path, for example "/" for "/a/b". Any
            // exception is only printed, and the directory stays as it was.
            links.fileBrowser.ChangeCurrentDirectory_Mobile(Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile));
        }
        catch (System.Exception _e)
        {
            print("Ошибка при возврате к корневой папке: " + _e.Message);
        }
    }
    private void FileBrowser_UpButton_Click()
    {
        try
        {
            // At the root Directory.GetParent returns null, so reading FullName throws; the catch
            // prints the error and the directory does not change.
            links.fileBrowser.ChangeCurrentDirectory_Mobile(Directory.GetParent(links.fileBrowser.currentDirectory_fileBrowser_mobile).FullName);
        }
        catch (System.Exception _e)
        {
            print("Ошибка при возврате к предыдущей папке: " + _e.Message);
        }
    }
    private void FileBrowser_ApplyDirectoryButton_Click()
    {
        links.fileBrowser.ApplyCurrentDirectory_Mobile();
    }
    private void FileBrowser_ParentItem_Click(int _index, string[] _allDirectories)
    {

        // The path is rebuilt from the breadcrumb segments 0 through _index, each one followed by
        // the separator. For example, segments ["", "storage", "emulated"] with index 1 and
        // separator '/' give "/storage/".
        string _uri = string.Empty;
        for (int i = 0; i <= _index; i++)
        {
            _uri += _allDirectories[i] + Path.DirectorySeparatorChar;
        }
        try
        {
            links.fileBrowser.ChangeCurrentDirectory_Mobile(_uri);
        }
        catch (System.Exception _e)
        {
            print("Ошибка при переходе к папке: " + _e.Message);
        }
    }
    private void FileBrowser_DirectoryItem_Click(int i)
    {
        try
        {
            // The index refers to folders_fileBrowser_mobile; a bad index throws and is caught and
            // printed.
            links.fileBrowser.ChangeCurrentDirectory_Mobile(links.fileBrowser.folders_fileBrowser_mobile[i]);
        }
        catch (System.Exception _e)
        {
            print("Ошибка при переходе к папке: " + _e.Message);
        }
    }
    private void FileBrowser_FileItem_Click(int i)
    {
        string _uri = links.fileBrowser.files_fileBrowser_mobile[i];
        // In change-photo mode the selection holds at most one file, because it is cleared before
        // the new file is added. In other modes a click toggles the file in or out of the
        // selection.
        if (links.collectionEditor.onChangeTilePhoto)
        {
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Clear();
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(_uri);
        }
        else if (!links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(_uri))
        {
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Add(_uri);
        }
        else
        {
            links.fileBrowser.selectedFiles_fileBrowser_mobile.Remove(_uri);
        }
        // The click time is stored in lastTimeSelectImage for other code to read.
        links.fileBrowser.lastTimeSelectImage = Time.realtimeSinceStartup;

    }
    private void FileBrowser_DoneButton_Click()
    {
        // In tile-image mode each selected file is loaded through GetTextureByUri and then added
        // as a tile or applied as a photo, depending on which flag is set.
        if (links.collectionEditor.onAddTile || links.collectionEditor.onChangeTilePhoto)
        {
            for (int i = 0; i < links.fileBrowser.selectedFiles_fileBrowser_mobile.Count; i++)
            {
                Texture2D _image = links.fileBrowser.GetTextureByUri(links.fileBrowser.selectedFiles_fileBrowser_mobile[i]);
                if (links.collectionEditor.onAddTile)
                {
                    TileInCollection _newTic = links.collectionEditor.AddTile(
                    links.collectionEditor.collectionForEditCollectionWindow.tics,
                    _image,
                    links.collectionEditor.collectionForEditCollectionWindow,
                    true,
                    0);
                    // Only the name and ID are set here, unlike the crop flow, which also sets
                    // type, units, size and imageEdited.
                    _newTic.ticName = _newTic.ticID = links.parser.GetUniqueTicName(_newTic, Translator.GetString("Настенная плитка") + " 1", links.collectionEditor.collectionForEditCollectionWindow.tics);
                }
                else if (links.collectionEditor.onChangeTilePhoto)
                {
                    links.collectionEditor.SetPhotoToTile(links.collectionEditor.ticForChangePhoto_editCollection, _image);
                }
            }
            links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
            links.collectionEditor.onAddTile = false;
            links.collectionEditor.onChangeTilePhoto = false;
        }
        else
        {
            // In the other modes the browser is closed first, and then the current directory is
            // stored according to fileBrowserMode.
            links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);

            if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
            {
                links.saver.savesFolderUri = links.fileBrowser.currentDirectory_fileBrowser_mobile;
                // The save and load directories both set savesFolderUri; they differ only in the
                // argument to CheckSaves_offline, 0 for save and 1 for load. The print directory
                // only sets printsFolderUri.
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

    #region BUDGET WINDOW

    private void BudgetRow_ArrowLeftButton_Click(UsedTic _budgetTic)
    {
        // Both arrows share one timestamp, so a press counts only if more than
        // intervalPressChangeReserveButton seconds have passed since the last accepted press on
        // either arrow. With an interval of 0.2, presses at 10.0, 10.1 and 10.25 are accepted,
        // ignored and accepted.
        if (Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton)
        {
            links.budgeter.ChangeReserveCount(-1, _budgetTic);
            lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
        }
    }
    private void BudgetRow_ArrowRightButton_Click(UsedTic _budgetTic)
    {
        if (Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton)
        {
            // The change is +1 here and -1 on the left arrow; the timestamp is updated only when
            // the change is applied.
            links.budgeter.ChangeReserveCount(1, _budgetTic);
            lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
        }
    }

    #endregion
    #region CAMERA PANEL
    private void CameraPanel_TurnOrientationButton_Click()
    {
        // This and the reset button only open a warning window; neither changes the orientation or
        // the layout itself.
        links.guiManager.OpenCloseWarningTurnOrientationWindow(true);
    }
    private void CameraPanel_ResetLayoutButton_Click()
    {
        links.guiManager.OpenCloseWarningResetLayout(true);
    }
    private void CameraPanel_IntervalsSettingsButton_Click()
    {
        links.guiManager.OpenCloseIntervalsSettingsWindow(true);
    }
    private void CameraPanel_EditWallLayoutButton_Click()
    {
        links.guiManager.OpenCloseEditWallLayoutWindow(true);
    }
    #endregion

    #region PALETTE
    private void Palette_SearchCollectionByNameField_Click()
    {
        // The search keyboard starts with empty text, and the time is stored in
        // lastTimeSearchCollection.
        links.guiManagerGeneral.OpenTouchScreenKeyboard("searchCollectionByName_palette", string.Empty, Translator.GetString("часть имени коллекции"), (int)TouchScreenKeyboardType.Default, false, false, false, false, string.Empty, Translator.GetString("часть имени коллекции"));
        lastTimeSearchCollection = Time.realtimeSinceStartup;
    }
    private void Palette_ChangeCollectionButton_Click()
    {
        links.guiManager.OpenCloseChangeCollectionWindow(true);
    }
    #endregion

    #region RIGHT PANEL
    private void RightPanel_ChangeRoomButton_Click()
    {
        // In bathroom mode this opens the change-room window. Any other mode opens the room sizes
        // window and sets the kitchen step to DrawWalls.
        if (links.roomCreator.roomMode == RoomMode.Bathroom)
        {
            links.guiManager.OpenCloseChangeRoomWindow(true);
        }
        else
        {
            links.guiManager.OpenCloseRoomSizesWindow(true);
            links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
        }
    }
    private void RightPanel_EditRoomSizesButton_Click()
    {
        // Both modes open the room sizes window; only the kitchen path also sets the step to
        // TuneWalls.
        if (links.roomCreator.roomMode == RoomMode.Bathroom)
        {
            links.guiManager.OpenCloseRoomSizesWindow(true);
        }
        else
        {
            links.guiManager.OpenCloseRoomSizesWindow(true);
            links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.TuneWalls);
        }

    }
    private void RightPanel_PlaceRoomItemsButton_Click()
    {
        links.guiManager.OpenCloseRoomItemsWindow(true);
    }
    private void RightPanel_FillRowButton_Click()
    {
        // This needs a selected tile, because reading the flags of a null selectedTile throws.
        // Estrella is checked before OverDecor, so a tile with both flags uses the Estrella fill.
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
    private void RightPanel_FillColumnButton_Click()
    {
        if (links.layouter.selectedTile.isEstrella)
        {
            // The column fill uses the same dispatch order as the row fill.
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
    private void RightPanel_FillRowAllWallsButton_Click()
    {
        // The all-walls fill runs only for plain tiles; for Estrella or OverDecor tiles the click
        // does nothing.
        if (!links.layouter.selectedTile.isEstrella && !links.layouter.selectedTile.isOverDecor)
        {
            links.layouter.FillRowByExampleForAllWalls(links.layouter.selectedTile);
        }
    }
    private void RightPanel_FullBudgetButton_Click()
    {
        links.guiManager.OpenCloseBudgetWindow(true);
    }
    private void RightPanel_SendDesignProjectButton_Click()
    {
        // The send window opens first, and the password window opens on top of it only when a
        // password is set, printing is locked and the GUI is in Manager mode.
        links.guiManager.OpenCloseSendDesignProjectWindow(true);
        if (links.settingsManager.applicationPassword != string.Empty && links.settingsManager.printLocked && links.guiManager.guiMode == GUIMode.Manager)
        {
            links.guiManager.OpenCloseApplicationPasswordWindow(true);
        }
    }
    private void RightPanel_ChangeRoomModeButton_Click(RoomMode _roomMode)
    {
        // Kitchen clears the room and starts drawing before switching the state, the mode and the
        // DrawWalls step. Bathroom only switches the state and the mode, without clearing the
        // room. Any other value does nothing.
        if (_roomMode == RoomMode.Kitchen)
        {
            links.roomCreator.ClearRoom();
            links.guiManager.StartDrawRoom();
            links.general.ChangeState(SanvizState.EditRoomSizes);
            links.roomCreator.SetRoomMode(RoomMode.Kitchen);
            links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
        }
        else if (_roomMode == RoomMode.Bathroom)
        {
            links.general.ChangeState(SanvizState.ChangeRoom);
            links.roomCreator.SetRoomMode(RoomMode.Bathroom);
        }
    }
    #endregion

    #region MENU PANEL

    private void MenuPanel_LearntipsButton_Click()
    {

        // When enabled, this turns tips off through TurnLearntips(false). When disabled, it
        // restarts them at FirstMoveTile and stores "true" in PlayerPrefs so the setting persists.
        if (links.settingsManager.allowLearntips)
        {
            links.general.TurnLearntips(false);
        }
        else
        {
            links.guiManager.ChangeCurrentLearntip(Learntip.FirstMoveTile);
            PlayerPrefs.SetString("settings_allowLearntips", "true");
            links.settingsManager.allowLearntips = true;
        }
    }
    private void MenuPanel_SaveProjectButton_Click()
    {
        // Each menu button opens its target window before closing the application menu.
        links.guiManager.OpenCloseSaveProjectWindow(true);
        links.guiManager.OpenCloseApplicationMenuWindow(false);
    }
    private void MenuPanel_LoadProjectButton_Click()
    {
        links.guiManager.OpenCloseLoadProjectWindow(true);
        links.guiManager.OpenCloseApplicationMenuWindow(false);
    }
    private void MenuPanel_EditCollectionsButton_Click()
    {
        links.guiManager.OpenCloseEditCollectionWindow(true);
        // The collection to edit is looked up by the selected collection's name and brand among
        // all collections of brandsTemp_01, and is not taken as the selected object itself.
        links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(links.parser.selectedCollection.collectionName, links.parser.selectedCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
        links.guiManager.OpenCloseApplicationMenuWindow(false);
    }
    private void MenuPanel_HelpButton_Click()
    {
        links.general.OpenReadme();
    }
    private void MenuPanel_ApplicationSettingsButton_Click()
    {
        links.guiManager.OpenCloseApplicationSettingWindow(true);
        links.guiManager.OpenCloseApplicationMenuWindow(false);
    }
    private void MenuPanel_QuitButton_Click()
    {
        links.guiManager.OpenCloseSaveForExitWindow(true);
        links.guiManager.OpenCloseApplicationMenuWindow(false);
    }
    #endregion

    #region CONTEXT MENU TILE
    private void ContextMenuTile_ItemButton_Click(ContextMenuRow _row)
    {
        SelectItemInContextMenuForTile(_row);
    }
    #endregion

    #region SHOP WINDOW
    private void ShopWindow_TargetCountMinusButton_Click()
    {
        // Minus steps back through countAdditionTilesLimitForBuy_variants and wraps from the first
        // to the last entry. For example, with three variants it goes from index 0 to index 2. A
        // value not found in the array resets to index 0.
        int _index = System.Array.IndexOf(countAdditionTilesLimitForBuy_variants, countAdditionTilesLimitForBuy);
        int _changedIndex = 0;
        if (_index == -1) _changedIndex = 0;
        else if (_index == 0) _changedIndex = countAdditionTilesLimitForBuy_variants.Length - 1;
        else _changedIndex = _index - 1;
        countAdditionTilesLimitForBuy = countAdditionTilesLimitForBuy_variants[_changedIndex];
    }
    private void ShopWindow_TargetCountPlusButton_Click()
    {
        // Plus wraps from the last entry back to index 0. A value not found in the array also
        // resets to index 0.
        int _index = System.Array.IndexOf(countAdditionTilesLimitForBuy_variants, countAdditionTilesLimitForBuy);
        int _changedIndex = 0;
        if (_index == -1) _changedIndex = 0;
        else if (_index == countAdditionTilesLimitForBuy_variants.Length - 1) _changedIndex = 0;
        else _changedIndex = _index + 1;
        countAdditionTilesLimitForBuy = countAdditionTilesLimitForBuy_variants[_changedIndex];
    }
    private void ShopWindow_BuyProButton_Click()
    {
        links.guiManager.OpenCloseBuyProWindow(true);
    }

    private void ShopWindow_BuyTilesButton_Click()
    {
        // With an empty mailToShop only the mail warning opens, and no purchase is started.
        if (mailToShop == string.Empty)
        {
            links.guiManager.OpenCloseShopMailWarning(true);
        }
        else
        {
            links.general.BuyAdditionTilesLimit(countAdditionTilesLimitForBuy);
        }
    }
    private void ShopWindow_CancelButton_Click()
    {
        links.guiManager.OpenCloseShopWindow(false);
    }
    #endregion

    #region BUY PRO WINDOW
    private void BuyProWindow_BuyProButton_Click()
    {
        links.guiManager.OpenCloseBuyProWindow(true);
    }
    #endregion

    #region APPLICATION PASSWORD WINDOW
    public void ApplicationPasswordWindow_ApplyPasswordButton_Click()
    {
        //try to unlock
        if (links.guiManager.enteredPassword == links.settingsManager.applicationPassword || links.guiManager.enteredPassword == links.general.applicationPassword_default)
        {
            // When accepted, each window flagged to show is reopened.
            if (links.guiManager.onShowSendDesignProjectWindow)
            {
                links.guiManager.OpenCloseSendDesignProjectWindow(true);
            }
            if (links.guiManager.onShowApplicationMenuWindow)
            {
                links.guiManager.OpenCloseApplicationMenuWindow(true);
            }
            if (links.collectionEditor.addCollectionWaitPassword)
            {
                // The wait flag is cleared before the add-collection handler is called with true,
                // so a pending wait is used only once.
                links.collectionEditor.addCollectionWaitPassword = false;
                ChangeCollectionWindow_AddCollectionButton_Click(true);
            }

        }
        //set locked state
        else
        {
            // When rejected, the flagged windows are closed and a pending add-collection wait is
            // dropped. The password window closes in both cases.
            if (links.guiManager.onShowSendDesignProjectWindow)
            {
                links.guiManager.OpenCloseSendDesignProjectWindow(false);
            }
            if (links.guiManager.onShowApplicationMenuWindow)
            {
                links.guiManager.OpenCloseApplicationMenuWindow(false);
            }
            if (links.collectionEditor.addCollectionWaitPassword)
            {
                links.collectionEditor.addCollectionWaitPassword = false;
            }
        }
        //close window
        links.guiManager.OpenCloseApplicationPasswordWindow(false);
    }
    #endregion
}
