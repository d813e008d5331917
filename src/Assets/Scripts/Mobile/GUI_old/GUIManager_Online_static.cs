/*
 * Handles clicks from the older GUI's windows and comboboxes as one part of the partial
 * GUIManagerOnline class, and turns each click into calls on the shared objects reached through
 * links (collectionEditor, roomCreator, guiManager, general, cameraManager, parser, budgeter).
 * Most handlers only set flags or call one or two methods, so the state they change lives in those
 * objects, not here. The room-drawing handlers keep a fixed order: clear or close the room
 * outline, start or stop drawing, then set the application state, room mode and kitchen step. The
 * last two methods start external programs through Process.Start, using paths chosen per Windows
 * platform.
 */
using UnityEngine;
using System.Diagnostics;
using System;
using System.IO;

public partial class GUIManagerOnline : MonoBehaviour
	{
		/// <summary>
		/// Raises the add-collection, add-tile and add-to-current-brand flags before the add-tiles
		/// window opens; ChangeBrandWindow_CancelButton_Click later clears the first two but not
		/// the third.
		/// </summary>
		void Combobox_CollectionsEditCollection_AddItem_Click ()
			{
				links.collectionEditor.onAddCollection = true;
				links.collectionEditor.onAddTile = true;
                links.collectionEditor.addCollectionToCurrentBrand = true;
                links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
			}

		void Combobox_CollectionsEditCollection_Item_Click (string _item)
			{
				// Looks up the clicked collection by its name and by the brand shown in the edit
				// window, searching the collections of every brand in brandsTemp_01, and passes
				// the result to the edit window.
				links.collectionEditor.ChangeCollectionForEditCollectionWindow (links.parser.GetCollectionByNameAndBrand (_item, links.collectionEditor.brandForEditCollectionWindow.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
			}

		void Combobox_UnitsEditCollection_Item_Click (string _item, TileInCollection _tic)
			{
				// Stores the chosen unit text on the tile as it is; unlike
				// Combobox_UnitsBudget_Item_Click it does not ask for a budget recalculation.
				_tic.ticUnits = _item;
			}

		void Combobox_TypeEditCollection_Item_Click (string _item, TileInCollection _tic)
			{
				TicType ticType = links.parser.GetTicTypeNativeName (_item);
				// A result of TicType.Other counts as no change, so the tile keeps its current
				// type.
				if (ticType == TicType.Other)
					ticType = _tic.ticType;

				_tic.ticType = ticType;
				// The Russian display name is always recomputed from the final type, and the
				// orientation is reset to Vertical even when the type did not change.
				_tic.ticType_russianName = links.parser.GetTicTypeRussianName (_tic.ticType);
				_tic.ticOrientation = LayoutOrientation.Vertical;
            }

        void Combobox_UnitsBudget_Item_Click(string _item, TileInCollection _tic)
        {
            _tic.ticUnits = _item;
            // Marks the budget for recalculation after the tile's units change.
            links.budgeter.TurnNeedCalculateBudget(true);
        }




        // ItemSizesWindow

        void ItemSizesWindow_HeightToCeilButton_Click()
        {
            // Clears size slot 3, then writes the wall height into slot 1, scaled by 1000 before
            // it becomes text: a wallsHeight of 2.7 gives "2700". ApplyItemSizes(1) applies that
            // slot, and the text fields are reset last.
            links.roomCreator.changedRoomItem.roomItemSize[3] = 0f;
            links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000f).ToString(), 1);

            links.guiManager.ApplyItemSizes(1);

            ResetTextfields_itemSizes();
        }

        void ItemSizesWindow_OverHeightToCeilButton_Click()
        {
            // Writes the same scaled wall height into slot 3 only and leaves slot 1 untouched,
            // then applies slot 3.
            links.roomCreator.changedRoomItem.ChangeEnteredSize((links.roomCreator.wallsHeight * 1000f).ToString(), 3);

            links.guiManager.ApplyItemSizes(3);

            ResetTextfields_itemSizes();
        }




		//RoomsWindow

		void RoomsWindow_CreateKitchen_Click ()
			{
				// Clears the existing room before drawing starts, then sets the state to
				// EditRoomSizes, the mode to Kitchen and the kitchen step to DrawWalls; the
				// kitchen branch of RightPanel_ChangeRoomModeButton_Click repeats this exact
				// sequence.
				links.roomCreator.ClearRoom();

				links.guiManager.StartDrawRoom ();
				links.general.ChangeState (SanvizState.EditRoomSizes);
                links.roomCreator.SetRoomMode (RoomMode.Kitchen);
                links.roomCreator.SetKitchenCreateStep (KitchenCreateStep.DrawWalls);
            }




        //RightPanel

        void RightPanel_ChangeRoomModeButton_Click (RoomMode _roomMode)
            {
                // Only Kitchen and Bathroom are handled, and any other RoomMode value does
                // nothing. The bathroom branch keeps the current room and only switches the state
                // to ChangeRoom and the mode to Bathroom.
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




		// RoomSizesWindow

		void RoomSizesWindow_CancelButton_Click ()
			{
				// Each click cancels at most one pending action, and a pending window wins over a
				// pending door; with neither pending, the click does nothing.
				if (links.guiManager.onAddWindow)
					links.guiManager.CancelAddWindow();
                else if (links.guiManager.onAddDoor)
                    links.guiManager.CancelAddDoor();
			}

		void RoomSizesWindow_AddWindowButton_Click ()
			{
                // Opens the item sizes window for entry 9 of roomItems; the door button below uses
                // entry 10.
                links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[9]);
			}

		void RoomSizesWindow_ClearWindowsButton_Click ()
			{
				links.roomCreator.ClearWindows();
                // UpdateSizes runs right after the clear, just as it does after ClearDoors.
                links.general.UpdateSizes();
            }

		void RoomSizesWindow_AddDoorButton_Click ()
			{
                links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[10]);
            }

		void RoomSizesWindow_ClearDoorsButton_Click ()
			{
                links.roomCreator.ClearDoors();
                links.general.UpdateSizes();
            }

		void RoomSizesWindow_RemoveLastPointButton_Click ()
			{
				links.roomCreator.RemoveLastPoint();
			}

		void RoomSizesWindow_AlignPointToPointButton_Click ()
			{
				// Flips the flag on each click, so two clicks bring back the first setting.
				links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
			}

		void RoomSizesWindow_ZoomOutButton_Click ()
			{
				// A positive step zooms out and a negative step zooms in, both on camera_in; the
				// RoomSizesLayoutWindow zoom buttons use the same values.
				links.cameraManager.ZoomCamera (1f, links.cameraManager.camera_in);
			}

		void RoomSizesWindow_ZoomInButton_Click ()
			{
				links.cameraManager.ZoomCamera (-1f, links.cameraManager.camera_in);
			}

		void RoomSizesWindow_ResetButton_Click ()
			{
				links.roomCreator.ResetRoom ();
                ResetTextfields_wallHeights_kitchen();
			}

        void RoomSizesWindow_bathroom_DoneButton_Click ()
            {
                // With more than three points the outline is closed first. roomCreated is then
                // read again, so a room still not created after CloseWall, or one with three
                // points or fewer, falls back to entry 9 of standartRooms. For example, three
                // points skip CloseWall and go straight to the standard room.
                if (!links.roomCreator.roomCreated && links.roomCreator.roomPoints.Count > 3)
                    links.roomCreator.CloseWall(false);

                if (!links.roomCreator.roomCreated)
                    {
                        links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
                        links.guiManager.onDrawRoom = false;
                        links.roomCreator.CreateStandartRoom (links.roomCreator.standartRooms[9]);
                    }

                // The sizes window closes in every case, whether the drawn room was kept or
                // replaced.
                links.guiManager.OpenCloseRoomSizesWindow(false);
            }




        //RoomSizesLayoutWindow

        void RoomSizesLayoutWindow_ZoomLeftButton_Click()
            {
                // Each arrow button moves camera_in by one unit along x or y; the centre button
                // instead calls UpdateAllVisualSizes(true).
                links.cameraManager.MoveCamera(new Vector2(-1f, 0f), links.cameraManager.camera_in);
            }

        void RoomSizesLayoutWindow_ZoomRightButton_Click()
            {
                links.cameraManager.MoveCamera(new Vector2(1f, 0f), links.cameraManager.camera_in);
            }

        void RoomSizesLayoutWindow_ZoomDownButton_Click()
            {
                links.cameraManager.MoveCamera(new Vector2(0f, -1f), links.cameraManager.camera_in);
            }

        void RoomSizesLayoutWindow_ZoomUpButton_Click()
            {
                links.cameraManager.MoveCamera(new Vector2(0f, 1f), links.cameraManager.camera_in);
            }

        void RoomSizesLayoutWindow_ZoomCenterButton_Click()
            {
                links.cameraManager.UpdateAllVisualSizes(true);
            }

        void RoomSizesLayoutWindow_ZoomOutButton_Click()
            {
                links.cameraManager.ZoomCamera(1f, links.cameraManager.camera_in);
            }

        void RoomSizesLayoutWindow_ZoomInButton_Click()
            {
                links.cameraManager.ZoomCamera(-1f, links.cameraManager.camera_in);
            }



		// RoomSizesKitchenWindow

		void RoomSizesWindow_kitchen_NextButton_Click ()
			{
                if (!links.roomCreator.roomCreated)
                    {

                        // With two or more points the outline is closed as drawn; with zero or one
                        // point, two fixed points at (0,0,0) and (0,0,1) are added before
                        // CloseWall.
                        if (links.roomCreator.roomPoints.Count > 1)
                            links.roomCreator.CloseWall(false);
                        else
                            {
                                links.roomCreator.CreatePoint(new Vector3(0f, 0f, 0f), string.Empty);
                                links.roomCreator.CreatePoint(new Vector3(0f, 0f, 1f), string.Empty);
                                links.roomCreator.CloseWall(false);
                            }
                    }

                // If the room is still not created, the self-intersect warning is hidden and
                // drawing stops; the step moves on to TuneWalls either way.
                if (!links.roomCreator.roomCreated)
                    {
                        links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(false);
                        links.guiManager.onDrawRoom = false;
                    }

                links.roomCreator.SetKitchenCreateStep (KitchenCreateStep.TuneWalls);
			}

		void RoomSizesWindow_kitchen_BackButton_Click ()
			{
				// Drawing is turned back on before returning to the DrawWalls step.
				links.guiManager.onDrawRoom = true;
				links.roomCreator.SetKitchenCreateStep (KitchenCreateStep.DrawWalls);
			}

		void RoomSizesWindow_kitchen_DoneButton_Click ()
			{
				links.guiManager.OpenCloseRoomSizesWindow (false);
			}

		// HollowSizesWindow

		void HollowSizesWindow_DoneButton_Click (Wall _wall)
			{
				// The hollow is created on the wall before the window closes.
				_wall.CreateHollow();
				links.guiManager.OpenCloseHollowSizesWindow (false);
			}

		//ChangeBrandWindow

		void ChangeBrandWindow_BrandItem_Click (Brand _brand)
			{
				// The two checks are independent, so when onAddCollection and onMoveCollection are
				// both set, one click runs both branches. onAddCollection stays set here, and only
				// the move flag is cleared after the move.
				if (links.collectionEditor.onAddCollection)
					{
						links.collectionEditor.ChangeBrandForEditCollectionWindow (_brand);
						links.guiManager.OpenCloseChangeBrandWindow (false);	
						links.guiManager.OpenCloseRenameCreatedCollectionWindow(true);
					}

				if (links.collectionEditor.onMoveCollection)
					{
						links.parser.MoveCollection (links.collectionEditor.collectionForActions_editCollection, _brand);
						links.guiManager.OpenCloseChangeBrandWindow (false);	
						links.collectionEditor.onMoveCollection = false;
					}
			}

		void ChangeBrandWindow_CancelButton_Click ()
			{
				// Clears the add-collection and add-tile flags but leaves onAddBrand,
				// onMoveCollection and addCollectionToCurrentBrand as they were.
				links.collectionEditor.onAddCollection = false;
				links.collectionEditor.onAddTile = false;
				links.guiManager.OpenCloseChangeBrandWindow (false);	
			}

		void ChangeBrandWindow_AddBrand_Click ()
			{
				// Adding a brand raises the add-collection and add-tile flags together with
				// onAddBrand before the brand rename window opens.
				links.collectionEditor.onAddBrand = true;
                links.collectionEditor.onAddCollection = true;
                links.collectionEditor.onAddTile = true;
                links.guiManager.OpenCloseChangeBrandWindow (false);	
				links.guiManager.OpenCloseRenameCreatedBrandWindow (true);
			}






		// Other

		void OpenReadme ()
			{
				string arg = string.Empty;
				string processName = string.Empty;

				// In a Windows player both paths are fixed absolute paths whose '/' separators are
				// swapped for General.directorySeparator; in the Windows editor they are built
				// three directory levels above Application.dataPath. On any other platform both
				// strings stay empty.
				if (Application.platform == RuntimePlatform.WindowsPlayer)
					{
						// The document path is wrapped in double quotes so it reaches the process
						// as one argument even though it contains spaces.
						arg = ("\"D:/Work/Builds/Sanviz_Final/Sanviz_PC_full_ru/Руководство пользователя.pdf\"").Replace ("/", General.directorySeparator);
						processName = ("D:/Work/Builds/Sanviz_Final/Sanviz_PC_full_ru/Утилиты/Драйвер защиты/SumatraPDF/SumatraPDF.exe").Replace ("/", General.directorySeparator);
					}
				else if (Application.platform == RuntimePlatform.WindowsEditor)
					{
						DirectoryInfo dataDir = new DirectoryInfo (Application.dataPath);
						arg = '\"' + dataDir.Parent.Parent.Parent.FullName + General.directorySeparator + "Руководство пользователя.pdf" + '\"';
						processName = dataDir.Parent.Parent.Parent.FullName + General.directorySeparator + "Утилиты" + General.directorySeparator + "Драйвер защиты" + General.directorySeparator + "SumatraPDF"  + General.directorySeparator + "SumatraPDF.exe";
					}

				// A failure to start the process is only printed with a translated message, and
				// nothing is rethrown.
				try 
					{
						Process.Start(processName, arg);
					} 
				catch (Exception e)
					{
						print (Translator.GetString ("Не удаётся открыть помощь\n") + e.ToString());
					}
			}

		void OpenEditCollectionWindow ()
			{
				string processName = string.Empty;
				
				if (Application.platform == RuntimePlatform.WindowsPlayer)
					{
						// Builds the editor path from a fixed drive root in a player build and
						// from three levels above Application.dataPath in the editor; other
						// platforms leave it empty.
						processName = "C:" + General.directorySeparator + "Sanviz" + General.directorySeparator + "Утилиты" + General.directorySeparator + "Редактор коллекций" + General.directorySeparator + "Sanviz_BaseEditor.exe";
					}
				else if (Application.platform == RuntimePlatform.WindowsEditor)
					{
						DirectoryInfo dataDir = new DirectoryInfo (Application.dataPath);
						processName = dataDir.Parent.Parent.Parent.FullName + General.directorySeparator + "Утилиты" + General.directorySeparator + "Редактор коллекций" + General.directorySeparator + "Sanviz_BaseEditor.exe";
					}

				// editCollectionsDone is set only when Process.Start throws, so the application
				// quits only after a launch that returned without an exception.
				bool editCollectionsDone = false;
				try
					{
						Process.Start(processName);
					}
				catch (Exception e)
					{
						print (Translator.GetString ("Не удалось открыть редактор коллекций\n") + e.ToString());
						editCollectionsDone = true;
					}

				if (!editCollectionsDone)
					Application.Quit();
			}
	}
