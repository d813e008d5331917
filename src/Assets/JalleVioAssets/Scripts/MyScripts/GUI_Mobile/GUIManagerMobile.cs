/*
 * Turns button and list-item clicks from the mobile GUI into calls on the shared managers reached
 * through links: the GUI manager for opening and closing windows, the collection editor, the
 * parser, the room creator, the layouter, the camera manager, the saver and the settings manager.
 * Most handlers set or clear the collection editor's onAddBrand, onAddCollection, onAddTile and
 * onMoveCollection flags before opening the next window, and later handlers branch on those flags,
 * so the order in which windows are visited decides what a click does. Long-running work such as
 * installing archives, saving, loading and building stickers is started as coroutines on this
 * MonoBehaviour. The two list handlers that expand a brand also recompute a scroll fraction so the
 * clicked row stays in place after rows appear or vanish.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Класс GUIManager отвечает за работу с GUI приложения
/// </summary>
public partial class GUIManagerMobile : MonoBehaviour
{
    /// <summary>
    /// Toggles the clicked brand's expanded state, collapses every other brand so at most one is
    /// open, then sets the list scroll so the clicked row keeps its on-screen offset _yMin. Row
    /// counts use the states after the toggle. Example: rowHeight 40, offset 10, three brands, the
    /// first open with 2 collections, third brand clicked, _yMin 50: total rows 5, height 40*5+10*4
    /// = 240; rows before it 3+1 = 4, so its top is 40*4+10*4 = 200; target 200-50 = 150, and the
    /// scroll value is 150/240 = 0.625.
    /// </summary>
    IEnumerator ChangeCollectionWindow_BrandItem_Click(Brand _brand, List<Brand> _brands, float _rowHeight, float _rowsOffset, float _yMin)
    {
        // The toggle and the scroll update run one frame after the coroutine is started.
        yield return null;

        _brand.opened_changeCollectionWindow = !_brand.opened_changeCollectionWindow;


        foreach (Brand b in _brands)
        {
            if (b.opened_changeCollectionWindow && b != _brand)
                b.opened_changeCollectionWindow = false;
        }


        float yMin_old_local = _yMin;
        
        
        int countRows_total_current = 0;
        // Each brand adds one header row, and an expanded brand also adds one row per collection.
        foreach (Brand b in _brands)
        {
            countRows_total_current++;

            if (b.opened_changeCollectionWindow == true)
                countRows_total_current += b.collections.Count;
        }
        // There are n-1 gaps between n rows, so the last row adds no trailing offset.
        float totalHeight_current = _rowHeight * countRows_total_current + _rowsOffset * (countRows_total_current - 1);
        float countRows_before_current = 0;
        // If _brand is not in the list, this loop counts every row of the list.
        foreach (Brand b in _brands)
        {
            if (b == _brand)
                break;

            countRows_before_current++;

            if (b.opened_changeCollectionWindow == true)
                countRows_before_current += b.collections.Count;
        }
        // Each row above the clicked one adds its height plus one gap, which gives the clicked
        // row's top in list space.
        float yMin_current_world = _rowHeight * countRows_before_current + _rowsOffset * countRows_before_current;
        float yMin_target_world = yMin_current_world - yMin_old_local;
        // The result is a fraction of the whole list height, not a pixel offset.
        float scrollValue = yMin_target_world / totalHeight_current;


        // Перемещаем список в нужную позицию для избежания скачка скролла при пересчёте местоположения строк списка
        links.guiManagerGeneral.changeCollection_list_scrollValue = scrollValue;
    }

    /// <summary>
    /// Makes the clicked collection the one shown by the change-collection window, then closes that
    /// window; the select button below runs the same two calls.
    /// </summary>
    void ChangeCollectionWindow_CollectionItem_Click(Collection _collection)
    {
        links.guiManager.ChangeCollectionForChangeCollectionWindow(_collection, true);
        links.guiManager.OpenCloseChangeCollectionWindow(false);
    }

    void ChangeCollectionWindow_SelectCollectionButton_Click(Collection _collection)
    {
        links.guiManager.ChangeCollectionForChangeCollectionWindow(_collection, true);
        links.guiManager.OpenCloseChangeCollectionWindow(false);
    }

    /// <summary>
    /// Clears every add flag so the edit window opens in plain editing rather than an add flow. The
    /// collection that gets edited is found again by brand name and collection name inside
    /// parser.brandsTemp_01, so the editor works on that list's object and not on the clicked
    /// instance.
    /// </summary>
    void ChangeCollectionWindow_EditCollectionButton_Click(Collection _collection)
    {
        links.collectionEditor.onAddBrand = false;
        links.collectionEditor.onAddCollection = false;
        links.collectionEditor.onAddTile = false;

        links.guiManager.OpenCloseEditCollectionWindow(true);

        Brand _brand = links.parser.GetBrandByName(_collection.brandName, links.parser.brandsTemp_01);
        Collection _collectionEditable = links.parser.GetCollectionByNameAndBrand(_collection.collectionName, _brand.brandName, _brand.collections);
        links.guiManager.OpenCloseChangeCollectionWindow(false);
        links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collectionEditable);
    }

    void ChangeCollectionWindow_SearchCollectionByNameButton_Click()
    {
        // The key "searchCollectionByName" tells the on-screen keyboard which input it is filling;
        // the translated text is passed twice, in two positions.
        links.guiManagerGeneral.OpenTouchScreenKeyboard("searchCollectionByName", string.Empty, Translator.GetString("часть имени коллекции"), 0, false, false, false, false, string.Empty, Translator.GetString("часть имени коллекции"));
    }

    /// <summary>
    /// Asks for the application password only when a password is set, the menu is locked, the GUI
    /// is in Editor mode and _force is false. In that case it sets addCollectionWaitPassword and
    /// stops; passing _force true skips the check.
    /// </summary>
    void ChangeCollectionWindow_AddCollectionButton_Click(bool _force)
    {
        if (links.settingsManager.applicationPassword != string.Empty && links.settingsManager.menuLocked && !_force && links.guiManager.guiMode == GUIMode.Editor)  // добавляем пароль для режима добавления коллекций
        {
            links.guiManager.OpenCloseApplicationPasswordWindow(true);
            links.collectionEditor.addCollectionWaitPassword = true;
        }
        else
        {
            // Starts a new-collection flow that is not tied to the current brand
            // (addCollectionToCurrentBrand false), unlike the edit window's add button further
            // down.
            links.collectionEditor.onAddCollection = true;
            links.collectionEditor.onAddTile = true;
            links.collectionEditor.addCollectionToCurrentBrand = false;
            links.guiManager.OpenCloseChangeCollectionWindow(false);
            links.guiManager.OpenCloseEditCollectionWindow(true);
            // The currently selected collection is looked up among the collections of every brand
            // in brandsTemp_01 and becomes the edit window's starting collection.
            links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(links.parser.selectedCollection.collectionName, links.parser.selectedCollection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
            links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
        }
    }

    /// <summary>
    /// In an add-tile flow the collection picked in this window becomes the edit target and the
    /// add-tiles mode window opens next; otherwise the window just closes.
    /// </summary>
    void ChangeCollectionWindow_DoneButton_Click()
    {
        if (links.collectionEditor.onAddTile == true)
        {
            links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.guiManager.collectionForChangeCollectionWindow);
            links.guiManager.OpenCloseChangeCollectionWindow(false);
            links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
        }
        else
        {
            links.guiManager.OpenCloseChangeCollectionWindow(false);
        }
    }


    /// <summary>
    /// The two checks are independent, so if both onAddCollection and onMoveCollection are set, one
    /// click does both. Adding continues to the rename window for the new collection. Moving moves
    /// the editor's current collection under the clicked brand and clears onMoveCollection.
    /// </summary>
    void ChangeBrandWindow_BrandItem_Click(Brand _brand)
    {
        if (links.collectionEditor.onAddCollection == true)
        {
            links.collectionEditor.ChangeBrandForEditCollectionWindow(_brand);
            links.guiManager.OpenCloseChangeBrandWindow(false);
            links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
        }

        if (links.collectionEditor.onMoveCollection == true)
        {
            links.parser.MoveCollection(links.collectionEditor.collectionForActions_editCollection, _brand);
            links.guiManager.OpenCloseChangeBrandWindow(false);
            links.collectionEditor.onMoveCollection = false;
        }
    }

    /// <summary>
    /// Ends an add flow by clearing onAddCollection and onAddTile; onAddBrand and onMoveCollection
    /// keep their values.
    /// </summary>
    void ChangeBrandWindow_CancelButton_Click()
    {
        links.collectionEditor.onAddCollection = false;
        links.collectionEditor.onAddTile = false;
        links.guiManager.OpenCloseChangeBrandWindow(false);
    }

    /// <summary>
    /// Adding a brand also implies adding a collection and tiles, so all three flags are set before
    /// the rename window for the new brand opens.
    /// </summary>
    void ChangeBrandWindow_AddBrand_Click()
    {
        links.collectionEditor.onAddBrand = true;
        links.collectionEditor.onAddCollection = true;
        links.collectionEditor.onAddTile = true;
        links.guiManager.OpenCloseChangeBrandWindow(false);
        links.guiManager.OpenCloseRenameCreatedBrandWindow(true);
    }


    /// <summary>
    /// Works like the change-collection brand click, but over archive brands and their
    /// zipCollections. In zipsBrowserMode 0 it first runs the parser coroutine that fetches this
    /// brand's collection list and waits for it to finish, so the row counts below include the
    /// fetched collections.
    /// </summary>
    IEnumerator ZipsBrowser_BrandItem_Click(ZipBrand _zipBrand, List<ZipBrand> _zipBrands, float _rowHeight, float _rowsOffset, float _yMin)
    {
        yield return null;

        if (links.collectionEditor.zipsBrowserMode == 0)
            yield return StartCoroutine(links.parser.GetCollectionsListForBrand_fromPrinevelRu(_zipBrand));

        _zipBrand.opened_zipsBrowser = !_zipBrand.opened_zipsBrowser;

        foreach (ZipBrand _zipBrand_local in _zipBrands)
        {
            if (_zipBrand_local.opened_zipsBrowser == true && _zipBrand_local != _zipBrand)
                _zipBrand_local.opened_zipsBrowser = false;
        }


        float yMin_old_local = _yMin;


        int countRows_total_current = 0;
        foreach (ZipBrand _zipBrand_local in _zipBrands)
        {
            countRows_total_current++;

            if (_zipBrand_local.opened_zipsBrowser == true)
                countRows_total_current += _zipBrand_local.zipCollections.Count;
        }
        // Total list height uses n rows and n-1 gaps, the same formula as for the
        // change-collection list.
        float totalHeight_current = _rowHeight * countRows_total_current + _rowsOffset * (countRows_total_current - 1);
        float countRows_before_current = 0;
        foreach (ZipBrand _zipBrand_local in _zipBrands)
        {
            if (_zipBrand_local == _zipBrand)
                break;

            countRows_before_current++;

            if (_zipBrand_local.opened_zipsBrowser == true)
                countRows_before_current += _zipBrand_local.zipCollections.Count;
        }
        float yMin_current_world = _rowHeight * countRows_before_current + _rowsOffset * countRows_before_current;
        float yMin_target_world = yMin_current_world - yMin_old_local;
        // Example: with 2 brands, the first closed, the second clicked and opened with 3
        // collections, rowHeight 30 and offset 0, the total is 5 rows (150); the clicked row
        // starts at 30, so _yMin 10 gives 20/150.
        float scrollValue = yMin_target_world / totalHeight_current;


        // Перемещаем список в нужную позицию для избежания скачка скролла при пересчёте местоположения строк списка
        links.guiManagerGeneral.zipsBrowser_list_scrollValue = scrollValue;
    }

    /// <summary>
    /// If the collection being edited has no tiles yet, the install is told to reset tiles.
    /// zipsBrowserMode 0 passes true and mode 1 passes false as the second argument; any other mode
    /// does nothing.
    /// </summary>
    void ZipsBrowser_InstallBrandButton_Click(ZipBrand _zipBrand)
    {
        bool _reset_tics = (links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0);

        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.InstallZipBrand(_zipBrand,true, _reset_tics));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.InstallZipBrand(_zipBrand,false, _reset_tics));
    }

    /// <summary>
    /// Mode 0 or 1 picks the second argument the same way as install; the third is always true.
    /// </summary>
    void ZipsBrowser_DeleteBrandButton_Click(ZipBrand _zipBrand)
    {
        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, true, true));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.DeleteZipBrand(_zipBrand, false, true));
    }


    void ZipsBrowser_CollectionItem_Click(ZipCollection _zipCollection)
    {
    }

    /// <summary>
    /// Same mode mapping and tile-reset rule as the brand install, applied to a single archive
    /// collection.
    /// </summary>
    void ZipsBrowser_InstallCollectionButton_Click(ZipCollection _zipCollection)
    {
        bool _reset_tics = (links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0);

        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, _reset_tics));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, _reset_tics));
    }

    /// <summary>
    /// After the archive collection is deleted, the edit window is moved to something that still
    /// exists: the brand's first remaining collection, or, if the brand is empty, the brand is
    /// deleted and the first remaining brand is used. If no brands remain, AddBrand is called on
    /// brandsTemp_01.
    /// </summary>
    void ZipsBrowser_DeleteCollectionButton_Click(ZipCollection _zipCollection)
    {
        links.parser.DeleteZipCollection(_zipCollection);

        Brand _brand = links.parser.GetBrandByName(_zipCollection.brandName, links.parser.brandsTemp_01);

        if (_brand.collections.Count > 0)
            links.collectionEditor.ChangeCollectionForEditCollectionWindow(_brand.collections[0]);
        else
        {
            links.parser.DeleteBrand(_brand, links.parser.brandsTemp_01);
            if (links.parser.brandsTemp_01.Count > 0)
                links.collectionEditor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
            else
                links.collectionEditor.AddBrand(false, true, true, links.parser.brandsTemp_01);
        }
    }


    /// <summary>
    /// Runs exactly the same install call as the install-collection button.
    /// </summary>
    void ZipsBrowser_FinishInstallCollectionButton_Click(ZipCollection _zipCollection)
    {
        bool _reset_tics = (links.collectionEditor.collectionForEditCollectionWindow.tics.Count == 0);
        
        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, true, _reset_tics));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.InstallZipCollection(_zipCollection, false, _reset_tics));
    }

    /// <summary>
    /// Deletes every archive collection; the first argument follows the mode, true for 0 and false
    /// for 1.
    /// </summary>
    void ZipsBrowser_DeleteAllButton_Click()
    {
        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.DeleteAllZipCollections(true, true));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.DeleteAllZipCollections(false, true));
    }

    /// <summary>
    /// Installs every archive collection, mapping the mode to the first argument the same way.
    /// </summary>
    void ZipsBrowser_InstallAllButton_Click()
    {
        if (links.collectionEditor.zipsBrowserMode == 0)
            StartCoroutine(links.parser.InstallAllZipCollections(true, true));
        else if (links.collectionEditor.zipsBrowserMode == 1)
            StartCoroutine(links.parser.InstallAllZipCollections(false, true));
    }

    /// <summary>
    /// Leaving the archive browser ends any add flow, so all three add flags are cleared before it
    /// closes.
    /// </summary>
    void ZipsBrowser_DoneButton_Click()
    {
        links.collectionEditor.onAddBrand = false;
        links.collectionEditor.onAddCollection = false;
        links.collectionEditor.onAddTile = false;

        links.guiManager.links.guiManager.OpenCloseZipsBrowser(false);
    }


    /// <summary>
    /// Stores the chosen template index and then rebuilds the room from it.
    /// </summary>
    void RoomsWindow_RoomIcon_Click(int i)
    {
        links.roomCreator.selectedStandartRoom = i;
        links.general.ChangeStandartRoom(false);
    }

    /// <summary>
    /// Clears the current room before drawing starts, so the new outline does not add to old
    /// points.
    /// </summary>
    void RoomsWindow_DrawButton_Click()
    {
        links.roomCreator.ClearRoom();
        links.guiManager.StartDrawRoom();
        links.general.ChangeState(SanvizState.EditRoomSizes);
    }

    /// <summary>
    /// The same start as free drawing, then switches to kitchen mode and its first step, wall
    /// drawing.
    /// </summary>
    void RoomsWindow_CreateKitchen_Click()
    {
        links.roomCreator.ClearRoom();
        links.guiManager.StartDrawRoom();
        links.general.ChangeState(SanvizState.EditRoomSizes);
        links.roomCreator.SetRoomMode(RoomMode.Kitchen);
        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
    }

    void RoomsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseChangeRoomWindow(false);
    }


    /// <summary>
    /// If a window placement is in progress it is cancelled first; a door placement is cancelled
    /// only when no window placement is active.
    /// </summary>
    void RoomSizesWindow_CancelButton_Click()
    {
        if (links.guiManager.onAddWindow == true)
            links.guiManager.CancelAddWindow();
        else if (links.guiManager.onAddDoor == true)
            links.guiManager.CancelAddDoor();
    }

    void RoomSizesWindow_AddWindowButton_Click()
    {
        // Opens the item sizes window for the roomItems entry at index 9; its done button then
        // starts placement according to that item's type.
        links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[9]);
    }

    void RoomSizesWindow_ClearWindowsButton_Click()
    {
        // Sizes are updated after the removal so the displayed values no longer count the cleared
        // windows.
        links.roomCreator.ClearWindows();
        links.general.UpdateSizes();
    }

    void RoomSizesWindow_AddDoorButton_Click()
    {
        // Opens the sizes window for the roomItems entry at index 10.
        links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[10]);
    }

    void RoomSizesWindow_ClearDoorsButton_Click()
    {
        links.roomCreator.ClearDoors();
        links.general.UpdateSizes();
    }

    void RoomSizesWindow_RemoveLastPointButton_Click()
    {
        links.roomCreator.RemoveLastPoint();
    }

    void RoomSizesWindow_AlignPointToPointButton_Click()
    {
        // Toggles point-to-point alignment for the points drawn after this.
        links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
    }

    void RoomSizesWindow_ZoomOutButton_Click()
    {
        // A positive step zooms the inner camera out and a negative step zooms it in.
        links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
    }
    void RoomSizesWindow_ZoomInButton_Click()
    {
        links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
    }

    void RoomSizesWindow_ResetButton_Click()
    {
        links.roomCreator.ResetRoom();
    }

    /// <summary>
    /// A drawn outline is closed only when it has more than 3 points. If the room still does not
    /// exist afterwards, because there were too few points or closing did not create it, drawing
    /// stops, the self-intersection warning is hidden and the standard room at index 9 is built
    /// instead. Example: with 3 points, CloseWall is skipped and the standard room is used.
    /// </summary>
    void RoomSizesWindow_bathroom_DoneButton_Click()
    {
        if (!links.roomCreator.roomCreated)
        {
            if (links.roomCreator.roomPoints.Count > 3)
                links.roomCreator.CloseWall(false);
        }
        
        if (!links.roomCreator.roomCreated)
        {
            links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
			links.guiManager.onDrawRoom = false;
			links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
        }
        
        links.guiManager.OpenCloseRoomSizesWindow(false);
    }

    void RoomSizesLayoutWindow_ZoomLeftButton_Click()
    {
        // Pans the inner camera one step along the given direction; the other three arrows differ
        // only in the vector.
        links.cameraManager.MoveCamera(new Vector2(-1, 0), links.cameraManager.camera_in);
    }
    void RoomSizesLayoutWindow_ZoomRightButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(1, 0), links.cameraManager.camera_in);
    }
    void RoomSizesLayoutWindow_ZoomDownButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, -1), links.cameraManager.camera_in);
    }
    void RoomSizesLayoutWindow_ZoomUpButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, 1), links.cameraManager.camera_in);
    }
    void RoomSizesLayoutWindow_ZoomCenterButton_Click()
    {
        // Centering recomputes all visual sizes with true rather than moving the camera directly.
        links.cameraManager.UpdateAllVisualSizes(true);
    }
    void RoomSizesLayoutWindow_ZoomOutButton_Click()
    {
        links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
    }
    void RoomSizesLayoutWindow_ZoomInButton_Click()
    {
        links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
    }

    /// <summary>
    /// With at least 2 points the kitchen walls are closed as drawn; with fewer, points at (0,0,0)
    /// and (0,0,1) are added first so a wall can still be closed. Unlike the bathroom case there is
    /// no fallback room, and the step always moves on to wall tuning.
    /// </summary>
    void RoomSizesWindow_kitchen_NextButton_Click()
    {
        if (!links.roomCreator.roomCreated)
        {
            if (links.roomCreator.roomPoints.Count > 1)
                links.roomCreator.CloseWall(false);
            else
            {
                links.roomCreator.CreatePoint(new Vector3(0, 0, 0), string.Empty);
                links.roomCreator.CreatePoint(new Vector3(0, 0, 1), string.Empty);

                links.roomCreator.CloseWall(false);
            }
        }
        
        if (!links.roomCreator.roomCreated)
        {
            links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
			links.guiManager.onDrawRoom = false;
        }

        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.TuneWalls);
    }

    /// <summary>
    /// Going back turns drawing on again and returns to the wall-drawing step.
    /// </summary>
    void RoomSizesWindow_kitchen_BackButton_Click()
    {
        links.guiManager.onDrawRoom = true;
        links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
    }

    void RoomSizesWindow_kitchen_DoneButton_Click()
    {
        links.guiManager.OpenCloseRoomSizesWindow(false);
    }



    /// <summary>
    /// The hollow is created on the wall before the sizes window closes.
    /// </summary>
    void HollowSizesWindow_DoneButton_Click(Wall _wall)
    {
        _wall.CreateHollow();
        links.guiManager.OpenCloseHollowSizesWindow(false);
    }



    void RoomItemsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseRoomItemsWindow(false);
    }

    void RoomItemsWindow_ResetButton_Click()
    {
        links.roomCreator.ClearItems();
    }


    void RoomItemBlock_ChangeItemSizeButton_Click(RoomItem _roomItem)
    {
        links.guiManager.OpenCloseItemSizesWindow(true, _roomItem);
    }

    /// <summary>
    /// Uses the item whose sizes were being edited: a window or door starts placement in the room;
    /// any other type only closes the window. The window is closed with roomItems[0] passed as the
    /// item.
    /// </summary>
    void ItemSizesWindow_DoneButton_Click()
    {
        if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window)
        {
            links.guiManager.StartAddWindow();
        }
        else if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Door)
        {
            links.guiManager.StartAddDoor();
        }
        links.guiManager.OpenCloseItemSizesWindow(false, links.roomCreator.roomItems[0]);
    }

    /// <summary>
    /// Sets element 3 of the item's sizes to 0, then enters the wall height times 1000 as text for
    /// size 1 and applies it. Example: wallsHeight 2.7 gives the entry "2700".
    /// </summary>
    void ItemSizesWindow_HeightToCeilButton_Click()
    {
        links.roomCreator.changedRoomItem.roomItemSize[3] = 0;
        links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000).ToString(), 1);
        links.guiManager.ApplyItemSizes(1);
    }

    void ItemSizesWindow_OverHeightToCeilButton_Click()
    {
        // Enters the same scaled wall height for size 3, without zeroing any other size.
        links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000).ToString(), 3);
        links.guiManager.ApplyItemSizes(3);
    }



    void SaveLoadWindow_ChangeFolderButton_Click()
    {
        // The file browser mode follows whichever window is open: save if the save window is
        // showing, otherwise load.
        links.guiManager.OpenCloseFileBrowser(true, links.guiManager.onShowSaveProjectWindow ? FileBrowserMode.SaveProject : FileBrowserMode.LoadProject);
    }

    /// <summary>
    /// _mode 0 saves and _mode 1 loads; the window is closed before the coroutine starts, and other
    /// values do nothing.
    /// </summary>
    void SaveLoadWindow_SaveLoadButton_Click(int _mode)
    {
        if (_mode == 0)
        {
            links.guiManager.OpenCloseSaveProjectWindow(false);
            StartCoroutine(links.saver.Save(true));
        }
        else if (_mode == 1)
        {
            links.guiManager.OpenCloseLoadProjectWindow(false);
            StartCoroutine(links.saver.Load());
        }
    }

    void SaveLoadWindow_DeleteButton_Click()
    {
        // Deletes the save whose name was last chosen through the select-item handler below.
        links.saver.DeleteSave_offline(links.saver.saveName);
    }

    void SaveLoadWindow_CloseButton_Click(int _mode)
    {
        if (_mode == 0)
            links.guiManager.OpenCloseSaveProjectWindow(false);
        else if (_mode == 1)
            links.guiManager.OpenCloseLoadProjectWindow(false);
    }

    void SaveLoadWindow_SelectItemButton_Click(SaveEntry _saveEntry)
    {
        links.saver.saveName = _saveEntry.saveName;
    }


    /// <summary>
    /// Steps to the previous money unit and wraps to the last one. Casting to and from int assumes
    /// MoneyUnits values run 0..N-1; for example, with 3 units, 0 becomes 2.
    /// </summary>
    void ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click()
    {
        int a = (int)links.general.currentUnits_money;
        a--;
        if (a < 0)
            a = Enum.GetNames(typeof(MoneyUnits)).Length - 1;

        links.settingsManager.SetUnitMoney((MoneyUnits)a);
    }

    /// <summary>
    /// Steps to the next money unit and wraps to 0 once past the last name.
    /// </summary>
    void ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click()
    {
        int a = (int)links.general.currentUnits_money;
        a++;
        if (a >= Enum.GetNames(typeof(MoneyUnits)).Length)
            a = 0;

        links.settingsManager.SetUnitMoney((MoneyUnits)a);
    }

    /// <summary>
    /// Cycles Metric, ImperialFractal, ImperialDecimal, then back to Metric; the right arrow cycles
    /// the opposite way.
    /// </summary>
    void ApplicationSettingsWindow_MeasurementSystemLeftArrowButton_Click()
    {
        if (General.measurementSystem == MeasurementSystem.Metric)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
        }
        else if (General.measurementSystem == MeasurementSystem.ImperialFractal)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
        }
        else if (General.measurementSystem == MeasurementSystem.ImperialDecimal)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
        }
    }

    void ApplicationSettingsWindow_MeasurementSystemRightArrowButton_Click()
    {
        if (General.measurementSystem == MeasurementSystem.Metric)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
        }
        else if (General.measurementSystem == MeasurementSystem.ImperialDecimal)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
        }
        else if (General.measurementSystem == MeasurementSystem.ImperialFractal)
        {
            links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
        }
    }

    /// <summary>
    /// Runs CheckSettings before the window closes.
    /// </summary>
    void ApplicationSettingsWindow_CancelButton_Click()
    {
        links.settingsManager.CheckSettings();
        links.guiManager.OpenCloseApplicationSettingWindow(false);
    }

    /// <summary>
    /// Each expense string is kept only if Convert.ToSingle can parse it; any exception puts back
    /// that expense's default. Settings are saved after this check, so no unparsable value is
    /// written.
    /// </summary>
    void ApplicationSettingsWindow_DoneButton_Click()
    {
        try
        {
            Convert.ToSingle(links.settingsManager.primerExpense);
        }
        catch
        {
            links.settingsManager.primerExpense = links.settingsManager.primerExpenseDefault;
        }

        try
        {
            Convert.ToSingle(links.settingsManager.groutExpense);
        }
        catch
        {
            links.settingsManager.groutExpense = links.settingsManager.groutExpenseDefault;
        }

        try
        {
            Convert.ToSingle(links.settingsManager.glueExpense);
        }
        catch
        {
            links.settingsManager.glueExpense = links.settingsManager.glueExpenseDefault;
        }

        links.settingsManager.SaveSettings();
        links.guiManager.OpenCloseApplicationSettingWindow(false);

        // A non-empty default mail that is not already in the list is put at the front. countMails
        // is kept apart from the list's Count. When it passes countMails_max, the last entry is
        // removed. Example: max 5 with 5 mails: the insert makes 6, then the oldest is removed,
        // leaving 5.
        if (links.settingsManager.defaultMailDesignProject != string.Empty && !links.social.mailsToSendDesignProject.Contains(links.settingsManager.defaultMailDesignProject))
        {
            links.social.mailsToSendDesignProject.Insert(0, links.settingsManager.defaultMailDesignProject);
            links.social.countMails++;
            if (links.social.countMails > countMails_max)
            {
                links.social.mailsToSendDesignProject.RemoveAt(links.social.mailsToSendDesignProject.Count - 1);
                links.social.countMails--;
            }
        }
    }

    void ApplicationSettingsWindow_DesignProjectSettingsButton_Click()
    {
        links.guiManager.OpenCloseDesignProjectSettingsWindow(true);
    }

    void ApplicationSettingsWindow_AllowBlockSleepButton_Click()
    {
        links.settingsManager.allowBlockSleep = !links.settingsManager.allowBlockSleep;
    }

    void ApplicationSettingsWindow_MailSendingSettingsButton_Click()
    {
        links.guiManager.OpenCloseMailSendingSettingsWindow(true);
    }

    void ApplicationSettingsWindow_TabletsSyncSettingsButton_Click()
    {
        links.guiManager.OpenCloseTabletsSyncSettingsWindow(true);
    }

    void ApplicationSettingsWindow_CollectionEditorSettingsButton_Click()
    {
        links.guiManager.OpenCloseCollectionEditorSettingsWindow(true);
    }

    void ApplicationSettingsWindow_OtherSettingsButton_Click()
    {
        links.guiManager.OpenCloseOtherSettingsWindow(true);
    }

    void ApplicationSettingsWindow_OpenApplicationStatistics_Click()
    {
        links.guiManager.OpenCloseApplicationsStatisticsWindow(true);
    }

    void ApplicationSettingsWindow_SortStickersButton_Click()
    {
        // Sorting and creating stickers and the table export run as coroutines; false builds black
        // stickers and true builds color ones.
        StartCoroutine(links.parser.SortStickersForInstalledCollections());
    }

    void ApplicationSettingsWindow_CreateBlackStickersButton_Click()
    {
        StartCoroutine(links.parser.CreateStickers(false));
    }

    void ApplicationSettingsWindow_CreateColorStickersButton_Click()
    {
        StartCoroutine(links.parser.CreateStickers(true));
    }

    void ApplicationSettingsWindow_ExportCollectionsAsTableWithImagesButton_Click()
    {
        StartCoroutine(links.parser.ExportCollectionsAsTableWithImages());
    }




    void DesignProjectSettingsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseDesignProjectSettingsWindow(false);
    }

    void MailSendingSettingsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseMailSendingSettingsWindow(false);
    }

    void TabletsSyncSettingsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseTabletsSyncSettingsWindow(false);
    }

    void CollectionEditorSettingsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseCollectionEditorSettingsWindow(false);
    }

    void OtherSettingsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseOtherSettingsWindow(false);
    }



    /// <summary>
    /// Horizontal moves shift tiles only on the selected wall.
    /// </summary>
    void EditWallLayoutWindow_ArrowLeftButton_Click()
    {
        links.layouter.MoveAllTiles(new Vector2(-1, 0), links.layouter.selectedWall, true);
    }

    void EditWallLayoutWindow_ArrowRightButton_Click()
    {
        links.layouter.MoveAllTiles(new Vector2(1, 0), links.layouter.selectedWall, true);
    }

    /// <summary>
    /// On the floor only the floor moves. On a wall, if applyForAllWalls_moveTiles is set, every
    /// wall from GetWalls with WallsPlusMini moves one step down; otherwise only the selected wall
    /// moves.
    /// </summary>
    void EditWallLayoutWindow_ArrowDownButton_Click()
    {
        List<Wall> localWallsForOperation = new List<Wall>();
        if (links.layouter.selectedWall.isFloor == true)
        {
            localWallsForOperation.Add(links.layouter.selectedWall);
        }
        else
        {
            if (links.layouter.applyForAllWalls_moveTiles == true && !links.layouter.selectedWall.isFloor)
                localWallsForOperation.AddRange(links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini));
            else
                localWallsForOperation.Add(links.layouter.selectedWall);
        }

        foreach (Wall _wall_local in localWallsForOperation)
        {
            links.layouter.MoveAllTiles(new Vector2(0, -1), _wall_local, true);
        }
    }

    /// <summary>
    /// The same choice of walls as the down arrow, moving one step up.
    /// </summary>
    void EditWallLayoutWindow_ArrowUpButton_Click()
    {
        List<Wall> localWallsForOperation = new List<Wall>();
        if (links.layouter.selectedWall.isFloor == true)
        {
            localWallsForOperation.Add(links.layouter.selectedWall);
        }
        else
        {
            if (links.layouter.applyForAllWalls_moveTiles == true && !links.layouter.selectedWall.isFloor)
                localWallsForOperation.AddRange(links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini));
            else
                localWallsForOperation.Add(links.layouter.selectedWall);
        }

        foreach (Wall _wall_local in localWallsForOperation)
        {
            links.layouter.MoveAllTiles(new Vector2(0, +1), _wall_local, true);
        }
    }

    /// <summary>
    /// Rotates by 5 unless Tools.Apr_01 holds for currentAngle and -90. Presses are also throttled:
    /// a new one counts only after intervalPressRotateGridButton seconds of real time since the
    /// last accepted press, and both rotate buttons share that timestamp.
    /// </summary>
    void EditWallLayoutWindow_RotateLeftButton_Click(float currentAngle)
    {
        if (!Tools.Apr_01(currentAngle, -90) && Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
        {
            links.layouter.RotateTilesRoot(links.layouter.selectedWall, 5);
            lastTimePressRotateGridButton = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Mirror of the left rotation: the check uses 90, the step is -5, and it shares the same
    /// throttle timestamp.
    /// </summary>
    void EditWallLayoutWindow_RotateRightButton_Click(float currentAngle)
    {
        if (!Tools.Apr_01(currentAngle, 90) && Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
        {
            links.layouter.RotateTilesRoot(links.layouter.selectedWall, -5);
            lastTimePressRotateGridButton = Time.realtimeSinceStartup;
        }
    }

    void EditWallLayoutWindow_CloseButton_Click()
    {
        links.guiManager.OpenCloseEditWallLayoutWindow(false);
    }

    void EditWallLayoutWindow_ZoomLeftButton_Click()
    {
        // These arrows pan the wall camera rather than the inner camera used in the room sizes
        // windows.
        links.cameraManager.MoveCamera(new Vector2(-1, 0), links.cameraManager.camera_wall);
    }

    void EditWallLayoutWindow_ZoomRightButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(1, 0), links.cameraManager.camera_wall);
    }

    void EditWallLayoutWindow_ZoomDownButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, -1), links.cameraManager.camera_wall);
    }

    void EditWallLayoutWindow_ZoomUpButton_Click()
    {
        links.cameraManager.MoveCamera(new Vector2(0, 1), links.cameraManager.camera_wall);
    }

    void EditWallLayoutWindow_ZoomCenterButton_Click()
    {
        // Centering in the layout window runs a coroutine that resets the wall camera's start
        // position.
        StartCoroutine(links.cameraManager.SetCameraStartPositionInLayoutWindow());
    }
    void EditWallLayoutWindow_ZoomOutButton_Click()
    {
        links.cameraManager.ZoomCamera(1, links.cameraManager.camera_wall);
    }
    void EditWallLayoutWindow_ZoomInButton_Click()
    {
        links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_wall);
    }


    void SetIntervalsWindow_ColorIconButton_Click(Color color)
    {
        links.layouter.ChangeTilesIntervalColor(color);
    }
    void SetIntervalsWindow_IntervalsWidthArrowLeftButton_Click()
    {
        // Moves the tile interval size one step down; the right arrow moves it one step up.
        links.layouter.IncreaseInvervalsSize(-1);
    }
    void SetIntervalsWindow_IntervalsWidthArrowRightButton_Click()
    {
        links.layouter.IncreaseInvervalsSize(1);
    }
    void SetIntervalsWindow_DoneButton_Click()
    {
        links.guiManager.OpenCloseIntervalsSettingsWindow(false);
    }




    void EditCollectionWindowSortTilesByNameButton_Click()
    {
        // Sorts the edited collection's tile list in place, by name here and by type below.
        links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByName());
    }

    void EditCollectionWindowSortTilesByTypeButton_Click()
    {
        links.collectionEditor.collectionForEditCollectionWindow.tics.Sort(new TicsComparerByType());
    }

    /// <summary>
    /// Starts adding tiles to the collection being edited.
    /// </summary>
    void EditCollectionWindow_AddTileButton_Click()
    {
        links.collectionEditor.onAddTile = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }

    /// <summary>
    /// Starts a new-collection flow that is tied to the current brand (addCollectionToCurrentBrand
    /// true) and goes straight to the add-tiles mode window.
    /// </summary>
    void EditCollectionWindow_AddCollectionButton_Click()
    {
        links.collectionEditor.onAddCollection = true;
        links.collectionEditor.onAddTile = true;
        links.collectionEditor.addCollectionToCurrentBrand = true;
        links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
    }

    /// <summary>
    /// An activated app applies the collection base at once. Otherwise the number of added tiles is
    /// counted and stored, then compared with the current limit: up to the limit opens shop status
    /// 02, above it opens shop status 03. Example: 3 added with a limit of 5 opens 02.
    /// </summary>
    void EditCollectionWindow_DoneButton_Click()
    {
        if (links.general.activationState_mobile == ActivationState.Activated)
        {
            StartCoroutine(links.parser.ApplyBase());
        }
        else
        {
            int countAddedTiles = links.parser.CheckCountAddedTiles();
            links.general.countAdditionTilesForApplyBase = countAddedTiles;
            print("addedCount / limit: " + countAddedTiles + " / " + links.general.additionTilesLimit_current);
            if (countAddedTiles <= links.general.additionTilesLimit_current)
            {
                links.guiManager.OpenCloseShopStatus_02(true);
            }
            else
            {
                links.guiManager.OpenCloseShopStatus_03(true);
            }
        }
    }
}
