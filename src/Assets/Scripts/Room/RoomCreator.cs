/*
 * Builds and edits a room from an ordered list of corner points: each new point makes a wall to
 * the previous one, and closing the outline either adds a final wall (bathroom) or links the first
 * and last walls (kitchen). Walls, points, doors, windows and items are cross-linked, so geometry
 * changes are followed by refresh passes in a fixed order: wall geometry, then size labels, then
 * point offsets, then strokes, then floors. The floor and ceiling are triangulated meshes built
 * from the same outline. Items can get mini walls around them for tiling, and ValidateItems
 * deletes items that no longer fit their walls. Deletion always runs through DeleteWall and
 * DeleteItem, which keep `walls`, `items` and the per-wall door and window lists in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomCreator : MonoBehaviour {

	/// <summary>
	/// Shared references to prefabs, scene roots and the other managers; every creation method here
	/// takes its prefabs and parent transforms from it.
	/// </summary>
	public Links links;
	public Floor floor;
	[HideInInspector]
	public Floor ceil;

	/// <summary>
	/// Every placed item, including doors and windows. DeleteItem removes entries from it, so any
	/// loop that deletes while walking the list has to step its index back.
	/// </summary>
	public List<Item> items = new List<Item>();
	public Item selectedItem;

	public float wallsWidth;
	public float wallsHeight;
	public float wallsHeightMin;
	public float wallsHeightMax;
	public float doorTopFloorSpaceMin;
	public float minDoorSpace;
	public float minWindowSpace;

	public WallSize selectedWallSize;
	public DoorSize selectedDoorSize;
	public WindowSize selectedWindowSize;

	public float maxLengthOfSide;
	public float minLengthOfWall;
	public float maxSizeOfItem;


	[HideInInspector]
	public List<Point> roomPoints = new List<Point>();
	/// <summary>
	/// Outline walls only; mini walls live on their items, and the floor is held in `floor`.
	/// GetWalls combines them on request.
	/// </summary>
	public List<Wall> walls = new List<Wall>();
	[HideInInspector]
	public Vector3 floorStartPoint = Vector3.zero;
	/// <summary>
	/// Set when the outline is closed. CreateFloors refuses to run until it is true, and ClearRoom
	/// resets it.
	/// </summary>
	public bool roomCreated = false;
	/// <summary>
	/// Set when a wall is created in drawing mode. CheckWallsProps then marks every wall Horizontal
	/// and skips the mirror and order checks.
	/// </summary>
	public bool roomDrawed = false;
	[HideInInspector]
	public Vector3[] floorVertices;
	[HideInInspector]
	public int[] floorTriangles;
	[HideInInspector]
	public int[] floorTrianglesBottom;
	[HideInInspector]
	public int[] floorTrianglesTop;

	public List<StandartRoom> standartRooms = new List<StandartRoom>();
	public int selectedStandartRoom = 0;

	public Mesh meshNormalWall;
	public Mesh meshDoorWall;
	public Mesh meshWindowWall;



	public Vector3 roomCenter = Vector3.zero;
	[HideInInspector]
	public List<GameObject> outLines = new List<GameObject>();


	public Vector3 sizePoint;

	[HideInInspector]
	public float offsetBetweenItemAndWall;

	[HideInInspector]
	public Point movedPoint;
	[HideInInspector]
	public bool allowAlignPointToPoint;


	public GameObject itemDeleteButton_prefab;
	public Material floorMat;


	public List<Color> roomItemsColors = new List<Color>();
	[HideInInspector]
	public List<Texture2D> roomItemsColorIcons = new List<Texture2D>();

	public List<RoomItem> roomItems = new List<RoomItem>();

	public RoomMode roomMode;
	public KitchenCreateStep kitchenCreateStep;

	public Wall wallForHollow;
	public HollowMode hollowMode;
	public Side hollowSide;
	public Hollow hollowForMove;
	public string[] hollowSize = new string[3];
	public bool onSelectWallForHollow;


	public RoomItem changedRoomItem;
	public GameObject previewedItem;




	/// <summary>
	/// Rebuilds the room from a preset outline. Order matters: points and walls first, closing,
	/// offsets, floors (bathroom only, because CloseWall builds floors only in drawing mode), wall
	/// properties, processing, and then the door. InsertDoor is told this is a preset, so the
	/// layout reset and room update are done once here at the end instead.
	/// </summary>
	public void CreateStandartRoom(StandartRoom _standartRoom) {
		// A value of -1 means no preset index is stored yet, so the preset's position in
		// `standartRooms` is recorded for ResetRoom.
		if(selectedStandartRoom == -1) {
			selectedStandartRoom = standartRooms.IndexOf(_standartRoom);
		}
		ClearRoom();
		wallsHeight = 2.5f;
		for(int a = 0; a < _standartRoom.points.Count; a++) {
			CreatePoint(_standartRoom.points[a], string.Empty);
		}
		// false lets the self-intersect check run if this path is in drawing mode; for a preset
		// outline it normally passes.
		CloseWall(false);
		foreach(Point p in roomPoints) {
			p.GetOffsets();
		}
		if(roomMode == RoomMode.Bathroom) {
			CreateFloors();
		}
		CheckWallsProps();
		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			w.WallProcess(true);
		}
		if(floor) {
			floor.FloorProcess(true);
		}
		// doorWallIndex counts along GetWalls(Walls), which follows point order; -1 means the
		// preset has no door. A negative position and zero size make InsertDoor centre a door of
		// the default size.
		if(_standartRoom.doorWallIndex != -1) {
			InsertDoor(GetWalls(GetWallsMode.Walls)[_standartRoom.doorWallIndex], -1, Vector2.zero, true);
		}

		links.general.OnUpdateRoom();

		links.guiManager.SetDefaultRoomSizes();

		// The last wall is the closing wall, so it is selected for layout.
		links.layouter.SelectWallForLayout(GetWalls(GetWallsMode.Walls)[GetWalls(GetWallsMode.Walls).Count-1]);

		links.general.SetNeedResetLayout(true, false);
	}


	/// <summary>
	/// In drawing mode the room is simply emptied. Otherwise the selected preset is rebuilt, its
	/// points are hidden, and the first wall's size label is selected so it can be edited at once.
	/// </summary>
	public void ResetRoom() {
		if(links.guiManager.onDrawRoom) {
			// Passing null runs DeselectSizes, which commits any size being typed before the room
			// is cleared.
			SelectWallSize(null);
			ClearRoom();
		} else {
			SelectWallSize(null);
			CreateStandartRoom(standartRooms[selectedStandartRoom]);
			foreach(Point p in roomPoints) {
				p.GetComponent<Renderer>().enabled = false;
			}
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.SetWallColor(links.general.wallColor_roomTop);
			}
			Wall wall = GetWalls(GetWallsMode.Walls)[0];
			SelectWallSize(wall.wallSize);
		}
	}


	/// <summary>
	/// Adds a corner at wallsHeight, rounded to centimetres (x 1.2345 becomes 1.23), and appends it
	/// to roomPoints. Each point after the first gets a wall from its predecessor. An empty name
	/// gives "point_" plus the current count, so the third point is "point_2", and CreateWall turns
	/// that into "wall_2".
	/// </summary>
	public Point CreatePoint(Vector3 _instPos, string _instName) {
		_instPos.y = wallsHeight;

		_instPos.x = Convert.ToSingle(Math.Round(_instPos.x, 2));
		_instPos.z = Convert.ToSingle(Math.Round(_instPos.z, 2));

		GameObject instPoint = Instantiate(links.point_pr, _instPos, Quaternion.identity) as GameObject;
		Point point = instPoint.GetComponent<Point>();
		point.links = links;
		if(_instName == string.Empty) {
			instPoint.name = "point_" + roomPoints.Count;
		} else {
			instPoint.name = _instName;
		}
		instPoint.transform.parent = links.pointsRoot;

		// The link has to be made before Add, while the previous point is still the last entry.
		if(roomPoints.Count > 0) {
			point.prevPoint = roomPoints[roomPoints.Count - 1];
			roomPoints[roomPoints.Count - 1].nextPoint = point;
		}
		roomPoints.Add(point);

		if(point.prevPoint) {
			CreateWall(point.prevPoint, point);
			// While drawing, the previous point's offsets change now that it has a second wall, so
			// the strokes of both its walls are rebuilt.
			if(links.guiManager.onDrawRoom) {
				point.prevPoint.GetOffsets();
				if(point.prevPoint.prevWall) {
					point.prevPoint.prevWall.SetVerticesForStroke();
				}
				if(point.prevPoint.nextWall) {
					point.prevPoint.nextWall.SetVerticesForStroke();
				}
			}
		}
		if(links.guiManager.onDrawRoom) {
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.wallSize.WallSizeProcess();
			}
			links.cameraManager.UpdateAllVisualSizes(false);
		}

		return point;
	}

	/// <summary>
	/// Scales the previous selection back to standard size and enlarges the new one. On desktop the
	/// sizes are 0.2 and 0.4; mobile doubles both to 0.4 and 0.8. Passing null only shrinks the old
	/// point.
	/// </summary>
	public void SelectPoint(Point _point) {
		float scaleForStandart = 0.2f;
		if(links.guiManager.guiMode == GUIMode.Mobile) {
			scaleForStandart *= 2;
		}
		float scaleForSelected = scaleForStandart * 2f;
		if(movedPoint) {
			movedPoint.transform.localScale = Vector3.one*scaleForStandart;
		}
		if(_point) {
			_point.transform.localScale = Vector3.one*scaleForSelected;
		}
		movedPoint = _point;
	}

	/// <summary>
	/// Moves a corner and propagates the change. Snapping runs against the previous point and then
	/// the next one, so the next point's snap can override the first. The result is then rounded to
	/// centimetres, so snapped positions also land on a 0.01 grid.
	/// </summary>
	public void MovePoint(Point _point, Vector3 _targetPosition, bool _forceDisableAlign) {
		// Points stay at their creation height; only x and z follow the pointer.
		_targetPosition.y = _point.transform.position.y;
		if(allowAlignPointToPoint && !_forceDisableAlign) {
			if(_point.prevPoint) {
				_targetPosition = AlignPointToPoint_Offset(_point.prevPoint, _point, _targetPosition);
			}
			if(_point.nextPoint) {
				_targetPosition = AlignPointToPoint_Offset(_point.nextPoint, _point, _targetPosition);
			}
		}
		_targetPosition.x = Convert.ToSingle(Math.Round(_targetPosition.x, 2));
		_targetPosition.z = Convert.ToSingle(Math.Round(_targetPosition.z, 2));

		_point.transform.position = _targetPosition;

		// Both walls sharing this corner are repositioned before any of the room-wide passes below
		// read their geometry.
		if(_point.prevWall) {
			_point.prevWall.SetWallPosition(true);
		}
		if(_point.nextWall) {
			_point.nextWall.SetWallPosition(true);
		}
		if(links.guiManager.onDrawRoom) {
			// Door and window processing depends on the wall's new geometry, so this pass must
			// finish before the size labels that measure them are updated.
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.WallProcess(false);
				foreach(Item item in w.doors) {
					item.DoorProcess();
				}
				foreach(Item item in w.windows) {
					item.WindowProcess();
				}
			}

			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.wallSize.WallSizeProcess();
				foreach(Item item in w.doors) {
					item.doorSize.DoorSizeProcess();
				}
				foreach(Item item in w.windows) {
					item.windowSize.WindowSizeProcess(w);
				}
			}

			// Offsets depend on both adjacent walls, so they are recomputed only after every wall
			// has moved, and strokes are rebuilt from them afterwards.
			foreach(Point p in roomPoints) {
				p.GetOffsets();
			}

			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.SetVerticesForStroke();
			}

			// The floor is rebuilt only once the outline is closed; a missing floor is created
			// fresh rather than updated.
			if(roomMode == RoomMode.Bathroom && roomCreated) {
				if(floor) {
					UpdateFloors();
				} else {
					CreateFloors();
				}
				if(floor) {
					floor.FloorProcess(false);
				}
			}
		}

		links.general.SetNeedResetLayout(true, true);

		// Offline and mobile modes pass false to UpdateAllVisualSizes; every other mode passes
		// true.
		if(links.guiManager.guiMode == GUIMode.Offline || links.guiManager.guiMode == GUIMode.Mobile) {
			links.cameraManager.UpdateAllVisualSizes(false);
		} else {
			links.cameraManager.UpdateAllVisualSizes(true);
		}
	}

	/// <summary>
	/// Snaps to the base point's left, forward, right or back axis when the drag direction is
	/// within 5 degrees of it, keeping the drag distance. Angle is measured from world forward, so
	/// left and right both read about 90 degrees and are told apart by comparing x.
	/// </summary>
	private Vector3 AlignPointToPoint(Point _basePoint, Point _movedPoint, Vector3 _targetPosition) {
		Point basePoint = _basePoint;
		Vector3 basePos = basePoint.transform.position;
		Vector3 vectForwardAtBasePoint = Vector3.forward;
		Vector3 dir = _targetPosition - basePos;
		float angle = Vector3.Angle(vectForwardAtBasePoint, dir);
		float distance = Vector3.Distance(basePos, _targetPosition);
		float alignTreshold = 5;

		int sideIndex = -1;
		if(Mathf.Abs(angle - 90) < alignTreshold && _targetPosition.x < basePos.x) {
			//left
			sideIndex = 0;
		} else if(Mathf.Abs(angle) < alignTreshold && _targetPosition.z > basePos.z) {
			//forward
			sideIndex = 1;
		} else if(Mathf.Abs(angle - 90) < alignTreshold && _targetPosition.x > basePos.x) {
			//right
			sideIndex = 2;
		} else if(Mathf.Abs(angle - 180) < alignTreshold && _targetPosition.z < basePos.z) {
			//back
			sideIndex = 3;
		}

		if(sideIndex == 0) {
			//left
			_targetPosition  = basePos - basePoint.transform.right * distance;
		} else if(sideIndex == 1) {
			//forward
			_targetPosition = basePos + basePoint.transform.forward * distance;
		} else if(sideIndex == 2) {
			//right
			_targetPosition = basePos + basePoint.transform.right * distance;
		} else if(sideIndex == 3) {
			//back
			_targetPosition = basePos - basePoint.transform.forward * distance;
		}
		return _targetPosition;
	}

	/// <summary>
	/// Snaps when the target is within 0.1 of the base point on one axis. With a base at the origin
	/// and identity rotation, a target of (2, y, 0.05) has distance about 2.0006 and becomes
	/// (2.0006, y, 0). The z check runs first and the x check second, so a target near the base on
	/// both axes ends up on the forward axis.
	/// </summary>
	private Vector3 AlignPointToPoint_Offset(Point _basePoint, Point _movedPoint, Vector3 _targetPosition) {
		Point basePoint = _basePoint;
		Vector3 basePos = basePoint.transform.position;
		float distance = Vector3.Distance(basePos, _targetPosition);
		float alignTreshold = 0.1f;

		float diffZ = Mathf.Abs(_targetPosition.z - basePos.z);
		float diffX = Mathf.Abs(_targetPosition.x - basePos.x);

		if(diffZ < alignTreshold) {
			if(_targetPosition.x > basePos.x) {
				_targetPosition = basePos + basePoint.transform.right * distance;
			} else {
				_targetPosition = basePos - basePoint.transform.right * distance;
			}
		}
		if(diffX < alignTreshold) {
			if(_targetPosition.z > basePos.z) {
				_targetPosition = basePos + basePoint.transform.forward * distance;
			} else {
				_targetPosition = basePos - basePoint.transform.forward * distance;
			}
		}
		return _targetPosition;
	}

	/// <summary>
	/// Creates the wall from A to B, registers it, and links both points to it; the wall's z scale
	/// (its length) is left to the wall's own processing. The tile root and size label must exist
	/// before StartWallProcess, which works on the linked wall.
	/// </summary>
	public void CreateWall(Point _pointA, Point _pointB) {
		if(links.guiManager.onDrawRoom) {
			roomDrawed = true;
		}
		GameObject wall_go = (GameObject)Instantiate(links.wall_pr, Vector3.zero, Quaternion.identity);
		Wall wall = wall_go.GetComponent<Wall>();
		// Takes the number from the point name, so "point_4" gives "wall_4".
		wall_go.transform.name = "wall_" + _pointA.name.Replace("point_", string.Empty);
		wall.links = links;
		wall_go.transform.localScale = new Vector3(wallsWidth, wallsHeight, 1);
		wall_go.transform.parent = links.wallsRoot;

		wall.tilesIntervalColor = links.layouter.tilesIntervalColors[14];
		wall.SetTilesIntervalWidth(links.layouter.generalTilesInterval);

		walls.Add(wall);
		wall.prevPoint = _pointA;
		wall.nextPoint = _pointB;
		_pointB.prevWall = wall;
		_pointA.nextWall = wall;
		// Records the current y scale, which is wallsHeight from the line above, as the wall's
		// special height.
		wall.SetSpecialHeight(wall.transform.localScale.y);

		CreateTilesRoot(wall);
		CreateSizesElementsForWall(wall);
		wall.StartWallProcess();

		// Walls are created thick only while editing room sizes; in every other state they are
		// slim.
		if(links.general.currentState == SanvizState.EditRoomSizes) {
			wall.SetWallThickness(WallThickness.Standart);
		} else {
			wall.SetWallThickness(WallThickness.Slim);
		}
	}

	/// <summary>
	/// Finishes the outline. A bathroom gets a closing wall from the last point to the first; a
	/// kitchen gets no new wall, and its first and last walls are linked as neighbours, leaving an
	/// open run. `_inverted` is true only when InvertRoom calls back in, so a reversed outline is
	/// checked once and never inverted again.
	/// </summary>
	public void CloseWall(bool _inverted) {
		if(roomMode == RoomMode.Bathroom) {
			// Needs at least one point; with a single point both ends are the same point.
			Point firstPoint = roomPoints[roomPoints.Count - 1];
			Point secondPoint = roomPoints[0];
			firstPoint.nextPoint = secondPoint;
			secondPoint.prevPoint = firstPoint;
			CreateWall(firstPoint, secondPoint);
			roomCreated = true;
			if(links.guiManager.onDrawRoom) {
				foreach(Point p in roomPoints) {
					p.GetOffsets();
				}

				CheckWallsProps();
				// Saved rooms skip both checks so they load exactly as stored.
				if(!links.saver.onLoad) {
					if(!_inverted && CheckRoomSelfIntersect()) {
						print("selfIntersect");
						ClearRoom();
						links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(true);
						return;
					}
					// A mirrored outline is drawn in the other winding. It is rebuilt once in
					// reverse order; if the reversed outline also reads as mirrored, the room is
					// cleared. Either way this call returns, and the recursive call finishes the
					// setup.
					if(CheckRoomMirror()) {
						print("mirror");
						if(!_inverted) {
							InvertRoom();
						}
						else {
							ClearRoom();
						}
						return;
					}
				}

				CreateFloors();
				foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
					w.WallProcess(true);
				}
				if(floor) {
					floor.FloorProcess(true);
				}
				links.general.OnUpdateRoom();
				links.layouter.SelectWallForLayout(GetWalls(GetWallsMode.Walls)[GetWalls(GetWallsMode.Walls).Count-1]);
				links.general.SetNeedResetLayout(true, false);
			}
		} else if(roomMode == RoomMode.Kitchen) {
			Point firstPoint = roomPoints[roomPoints.Count - 1];
			Point secondPoint = roomPoints[0];
			firstPoint.nextPoint = secondPoint;
			secondPoint.prevPoint = firstPoint;

			// This local list shadows the `walls` field; it is a fresh copy from GetWalls, so
			// changes to it do not affect the field.
			List<Wall> walls = GetWalls(GetWallsMode.Walls);
			Wall secondWall = walls[0];
			Wall firstWall = walls[walls.Count - 1];
			secondWall.SetPrevWall(firstWall);
			firstWall.SetNextWall(secondWall);
			secondPoint.prevWall = firstWall;
			firstPoint.nextWall = secondWall;

			roomCreated = true;
			foreach(Point p in roomPoints) {
				p.GetOffsets();
			}

			CheckWallsProps();
			// The kitchen branch runs these checks even outside drawing mode but has no mirror
			// check and builds no floor.
			if(!links.saver.onLoad && !_inverted && CheckRoomSelfIntersect()) {
				print("selfIntersect");
				ClearRoom();
				links.guiManager.OpenCloseRoomSelfIntersectWarningWindow(true);
				return;
			}

			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.WallProcess(true);
			}
			links.general.OnUpdateRoom();
			links.layouter.SelectWallForLayout(GetWalls(GetWallsMode.Walls)[GetWalls(GetWallsMode.Walls).Count-1]);
			links.general.SetNeedResetLayout(true, false);
		}
	}

	/// <summary>
	/// Builds one of the six tileable faces around a box-like item from its world corner points.
	/// Indices 0–3 are the sides, taken between corners 3→2, 2→1, 1→0 and 0→3 (startIndex 0 is
	/// special-cased to end at 3). Index 4 runs from corner 3 to 0 and index 5 from 6 to 5, and
	/// both are rotated about their length to lie flat. Calls must come in order 0 to 5, because
	/// each face links to miniWalls[_index - 1] and face 5 closes the ring back to face 0.
	/// </summary>
	public void CreateMiniWallForItem(Item _item, int _index, bool _allowLayout) {
		Vector3 _itemSize = _item.bCollider.size;
		// The collider size is in local units, so it is scaled by lossyScale to get world metres.
		_itemSize = new Vector3(_itemSize.x * _item.transform.lossyScale.x, _itemSize.y * _item.transform.lossyScale.y, _itemSize.z * _item.transform.lossyScale.z);
		if(_item.itemPoints_world.Count == 0) {
			_item.CalcItemPoints();
		}

		int startIndex = 0;
		int endIndex = 0;
		if(_index == 4) {
			startIndex = 3;
			endIndex = 0;
		} else if(_index == 5) {
			startIndex = 6;
			endIndex = 5;
		} else {
			startIndex = 3 - _index;
			endIndex = 3 - _index - 1;
			if(startIndex == 0) {
				endIndex = 3;
			}
		}
		Vector3 startPoint = _item.itemPoints_world[startIndex];
		Vector3 endPoint = _item.itemPoints_world[endIndex];
		// Face 5 sits at the item's top height and all others start at floor level. Items allowed
		// above floor height are lifted by their bottom level.
		float heightLevel = _index == 5 ? _itemSize.y : 0;
		if(_item.roomItem_01.allowOverHeight) {
			heightLevel += _item.windowBottomLevel;
		}
		// The flat faces 4 and 5 take the item's depth as their height before rotation; the side
		// faces use its height.
		float heightSize = _index == 4 || _index == 5 ? _itemSize.z : _itemSize.y;
		GameObject wall_go = (GameObject)Instantiate(links.wall_pr, Vector3.zero, Quaternion.identity);
		Wall wall = wall_go.GetComponent<Wall>();
		wall_go.transform.name = "miniWall_" + _item.miniWalls.Count + "_" + _item.name;
		wall.links = links;
		wall.isMiniWall = true;
		wall.miniWall_item = _item;
		wall.layoutOrientation = _item.alignWall_01.layoutOrientation;
		wall_go.transform.localScale = new Vector3(wallsWidth, heightSize, 1);
		wall_go.transform.parent = links.wallsRoot;

		wall.tilesIntervalColor = links.layouter.tilesIntervalColors[14];
		wall.SetTilesIntervalWidth(links.layouter.generalTilesInterval);

		wall.miniWallIndex = _index;

		wall.SetWallLayer("BoxWall");

		_item.miniWalls.Add(wall);

		// The z scale becomes the distance between the two corners, giving the wall its length.
		float wallLength = Vector3.Distance(startPoint, endPoint);
		wall_go.transform.localScale = new Vector3(wallsWidth, heightSize, wallLength);
		for(int a = 0; a < 5; a++) {
			wall_go.transform.position = new Vector3(startPoint.x, heightLevel, startPoint.z);
			wall_go.transform.LookAt(new Vector3(endPoint.x, heightLevel, endPoint.z));
		}
		if(_index == 4) {
			wall_go.transform.Rotate(Vector3.forward, -90, Space.Self);
		}
		if(_index == 5) {
			wall_go.transform.Rotate(Vector3.forward, 90, Space.Self);
		}

		if(_index > 0) {
			wall.SetPrevWall(_item.miniWalls[_index - 1]);
		}
		if(_index > 0) {
			_item.miniWalls[_index - 1].SetNextWall(wall);
		}
		if(_index == 5) {
			_item.miniWalls[0].SetPrevWall(wall);
			wall.SetNextWall(_item.miniWalls[0]);
		}

		CreateTilesRoot(wall);

		wall.StartWallProcess();
		wall.WallProcess(true);
		wall.SetTilesRootPosition(true);
		// For a bath, faces 3, 4 and 5 are still created and linked but not rendered.
		if(_item.roomItem_01.roomItemType == ItemType.Bath) {
			if(_index == 3 || _index == 4 || _index == 5) {
				wall.SetWallRendererEnabled(false);
			}
		}

		wall.SetWallThickness(WallThickness.Slim);
		wall.SetWallColor(wall.tilesIntervalColor);


		// FillWall is given the tile from the first outline wall that already has tiles, so the
		// new face matches the room; if no wall has tiles, it receives null.
		if(_allowLayout) {
			TileInCollection someExistTiles = null;
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				if(w.tiles.Count > 0) {
					someExistTiles = w.tiles[0].tic;
					break;
				}
			}
			links.layouter.FillWall(wall, someExistTiles, LayoutReason.CreateFirstLayout);
		}
	}

	/// <summary>
	/// Creates a standalone mini wall from an explicit transform. Unlike CreateMiniWallForItem, it
	/// is not added to any item's miniWalls and gets no neighbour links, so the caller owns the
	/// returned wall and its cleanup.
	/// </summary>
	public Wall CreateMiniWall(string _name, Vector3 _position, Vector3 _angle, Vector3 _scale, int _wallIndex, LayoutOrientation _layoutOrientation) {
		GameObject wall_go = (GameObject)Instantiate(links.wall_pr, Vector3.zero, Quaternion.identity);
		Wall wall = wall_go.GetComponent<Wall>();
		wall.links = links;
		wall.isMiniWall = true;
		wall_go.transform.parent = links.wallsRoot;

		wall.layoutOrientation = _layoutOrientation;

		wall.tilesIntervalColor = links.layouter.tilesIntervalColors[14];
		wall.SetTilesIntervalWidth(links.layouter.generalTilesInterval);

		wall.SetWallLayer("BoxWall");

		wall.transform.name = _name;
		wall.transform.position = _position;
		wall.transform.eulerAngles = _angle;
		wall.transform.localScale = _scale;
		wall.miniWallIndex = _wallIndex;

		CreateTilesRoot(wall);
		wall.StartWallProcess();
		wall.SetWallThickness(WallThickness.Slim);
		wall.SetWallColor(wall.tilesIntervalColor);
		return wall;
	}


	/// <summary>
	/// Places the single door a wall may hold, using the door entry at roomItems index 10. The
	/// checks refuse a wall that already has a window, one too short for the door plus minDoorSpace
	/// on each side (0.8 wide with 0.1 spacing needs 1.0), or one that already has a door; each
	/// shows a warning and returns null.
	/// </summary>
	public Item InsertDoor(Wall _wall, float _position, Vector2 _size, bool _isStandartRoom) {
		RoomItem doorRoomItem = roomItems[10];
		// A zero size means the current size of the door entry.
		if(_size == Vector2.zero) {
			_size = new Vector2(doorRoomItem.roomItemSize.x, doorRoomItem.roomItemSize.y);
		}
		float length = _wall.GetWallLength_base();
		if(_wall.windows.Count > 0) {
			links.guiManager.OpenCloseExistsOneWindowWarningWindow_door(true);
			return null;
		}
		if(length < _size.x + minDoorSpace * 2) {
			links.guiManager.OpenCloseBadSizeDoorWarningWindow_door(true);
			return null;
		}
		if(_wall.doors.Count > 0) {
			links.guiManager.OpenCloseExistsOneDoorWarningWindow_door(true);
			return null;
		}

		GameObject inst = Instantiate(doorRoomItem.model) as GameObject;
		Item item = inst.GetComponent<Item>();
		item.roomItem_01 = doorRoomItem;
		_wall.doors.Add(item);
		item.links = links;
		item.roomItem_01 = doorRoomItem;
		item.alignWall_01 = _wall;
		item.startAlignWall_01 = _wall;
		item.name = doorRoomItem.assetBundleName + "_" + item.GetInstanceID();
		items.Add(item);

		CreateSizesElementsForDoor(item);

		item.doorWidth = _size.x;
		item.doorHeight = _size.y;
		// The size is also written into the shared RoomItem, so later doors with a zero size
		// inherit it.
		item.roomItem_01.roomItemSize.x = _size.x;
		item.roomItem_01.roomItemSize.y = _size.y;
		// The GUI fields hold whole centimetres as text: a height of 2.0 becomes "200".
		links.guiManager.roomSizes[1] = (item.doorHeight * 100).ToString("f0");
		links.guiManager.roomSizes[2] = (item.doorWidth * 100).ToString("f0");

		// A negative position centres the door: on a 3 m wall with a 0.8 m door, 1.5 − 0.4 gives
		// 1.1.
		if(_position < 0) {
			item.doorPosition = Convert.ToSingle(Math.Round((length/2)-(item.doorWidth/2), 2));
		} else {
			item.doorPosition = _position;
		}

		ChangeMeshDoorWall(_wall);
		item.SetVisibility_item(false);
		item.SetTopIconPosition();
		item.DoorProcess();
		// A preset room performs these updates once after building, so they are skipped here.
		if(!_isStandartRoom) {
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
			if(links.general.currentState == SanvizState.EditRoomSizes) {
				SelectDoorSize(item.doorSize);
			}
		}
		item.CalcItemPoints();
		return item;
	}

	/// <summary>
	/// Places the single window a wall may hold, using the window entry at roomItems index 9, with
	/// the same one-opening-per-wall rules as InsertDoor. The length check uses the entry's current
	/// width, not `_size`.
	/// </summary>
	public Item InsertWindow(Wall _wall, float _position, float _bottomLevel, Vector2 _size) {
		RoomItem windowRoomItem = roomItems[9];
		float length = _wall.GetWallLength_base();
		if(_wall.windows.Count > 0) {
			links.guiManager.OpenCloseExistsOneWindowWarningWindow_window(true);
			return null;
		}
		if(length < windowRoomItem.roomItemSize.x + minWindowSpace * 2) {
			links.guiManager.OpenCloseBadSizeWindowWarningWindow_window(true);
			return null;
		}
		if(_wall.doors.Count > 0) {
			links.guiManager.OpenCloseExistsOneDoorWarningWindow_window(true);
			return null;
		}

		GameObject inst =
			(GameObject)Instantiate(windowRoomItem.model, Vector3.zero, Quaternion.identity);
		Item item = inst.GetComponent<Item>();
		item.roomItem_01 = windowRoomItem;
		_wall.windows.Add(item);
		item.links = links;
		item.roomItem_01 = windowRoomItem;
		item.alignWall_01 = _wall;
		item.startAlignWall_01 = _wall;
		item.name = windowRoomItem.assetBundleName + item.GetInstanceID(); 
		items.Add(item);

		CreateSizesElementsForWindow(item);

		// A zero size keeps the entry's size; an explicit size is also written back into the
		// shared entry.
		if(_size == Vector2.zero) {
			item.windowWidth = windowRoomItem.roomItemSize.x;
			item.windowHeight = windowRoomItem.roomItemSize.y;
		} else {
			item.windowWidth = _size.x;
			item.windowHeight = _size.y;
			item.roomItem_01.roomItemSize.x = _size.x;
			item.roomItem_01.roomItemSize.y = _size.y;
		}
		if(_position < 0) {
			item.windowPosition = Convert.ToSingle(Math.Round((length/2)-(item.windowWidth/2), 2));
		} else {
			item.windowPosition = _position;
		}
		// A negative bottom level uses the entry's fourth size component, which SetDefaultItemSize
		// sets to 0.4 for windows.
		if(_bottomLevel < 0) {
			item.windowBottomLevel = windowRoomItem.roomItemSize[3];
		} else {
			item.windowBottomLevel = _bottomLevel;
		}

		ChangeMeshWindowWall(_wall, true);
		item.SetVisibility_item(false);
		item.SetTopIconPosition();
		item.WindowProcess();
		links.general.SetNeedResetLayout(true, true);
		links.general.OnUpdateRoom();
		if(links.general.currentState == SanvizState.EditRoomSizes) {
			SelectWindowSize(item.windowSize);
		}
		item.CalcItemPoints();
		return item;
	}




	/// <summary>
	/// Reshapes the existing floor in place, keeping the Floor component and its tiles, and
	/// recreates the ceiling from scratch.
	/// </summary>
	public void UpdateFloors() {
		UpdateFloor(0);
		DeleteFloor(1, false);
		CreateFloor(1);
	}

	/// <summary>
	/// Rebuilds the floor mesh from the current outline. The mesh child is detached and its scales
	/// reset so that positions and scale can be set cleanly, then it is re-parented under the floor
	/// scaled by the outline's bounding size. The old collider is destroyed immediately so that the
	/// new BoxCollider fits the new mesh.
	/// </summary>
	private void UpdateFloor(int _mode) {
		floor.transform.localScale = Vector3.one;
		floor.wall_tr.parent = null;
		floor.wall_tr.localScale = Vector3.one;
		// floorStartPoint becomes the minimum x and z over all points; for points (1,2), (4,2),
		// (4,5) it is (1,5)→(1, y, 2).
		floorStartPoint = roomPoints[0].transform.position;
		foreach(Point p in roomPoints) {
			if(p.transform.position.x < floorStartPoint.x) {
				floorStartPoint.x = p.transform.position.x;
			}
			if(p.transform.position.z < floorStartPoint.z) {
				floorStartPoint.z = p.transform.position.z;
			}
		}
		if(_mode == 0) {
			floorStartPoint.y = 0;
		} else if(_mode == 1) {
			floorStartPoint.y = wallsHeight;
		}
		Transform room = floor.wall_tr;
		floor.transform.position = room.position = floorStartPoint;


		Vector2[] vertices2D = new Vector2[roomPoints.Count];
		for(int i = 0; i < vertices2D.Length; i++) {
			vertices2D[i] = new Vector2(roomPoints[i].transform.position.x, roomPoints[i].transform.position.z);
		}

		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minZ = float.PositiveInfinity;
		float maxZ = float.NegativeInfinity;
		foreach(Vector2 v in vertices2D) {
			if(v.x < minX) {
				minX = v.x;
			}
			if(v.x > maxX) {
				maxX = v.x;
			}
			if(v.y < minZ) {
				minZ = v.y;
			}
			if(v.y > maxZ) {
				maxZ = v.y;
			}
		}
		float wsizeWorldX = maxX - minX;
		float wsizeWorldZ = maxZ - minZ;

		floorVertices = new Vector3[vertices2D.Length];
		Vector2[] UVs = new Vector2[floorVertices.Length];
		for(int i = 0; i < floorVertices.Length; i++) {
			floorVertices[i] = new Vector3(vertices2D[i].x, 0, vertices2D[i].y);
			UVs[0] = new Vector2(0, 0);
		}
		for(int i = 0; i < floorVertices.Length; i++) {
			floorVertices[i].x -= floorStartPoint.x;
			floorVertices[i].z -= floorStartPoint.z;
		}
		// The flag passed to Tools.Triangulate differs between floor and ceiling, so their
		// triangles are built differently from the same outline.
		if(_mode == 0) {
			floorTriangles = Tools.Triangulate(vertices2D, true);
		} else if(_mode == 1) {
			floorTriangles = Tools.Triangulate(vertices2D, false);
		}
		floorTrianglesBottom = floorTriangles;

		Mesh msh = new Mesh();
		msh.vertices = floorVertices;
		msh.triangles = floorTriangles;
		msh.uv = UVs;
		msh.RecalculateNormals();
		msh.RecalculateBounds();

		TileCropTools.Solve(msh);

		floor.wall_tr.GetComponent<MeshFilter>().mesh = msh;

		// Bounding sizes go to y and z; with the parent's (0, 90, 90) rotation, set in
		// CreateFloor, these local axes line up with the world z and x extents.
		floor.transform.localScale = new Vector3(1, wsizeWorldZ, wsizeWorldX);
		floor.wall_tr.parent = floor.transform;


		DestroyImmediate(floor.wallCollider, false);
		floor.wallCollider = floor.wall_tr.gameObject.AddComponent<BoxCollider>(); 
	}

	/// <summary>
	/// Builds the floor and ceiling from scratch, destroying the old ones and their tiles first.
	/// Does nothing and prints a message until the outline is closed.
	/// </summary>
	public void CreateFloors() {
		if(roomCreated == false) {
			print("roomCreated == false");
			return;
		}
		DeleteFloors(true);
		CreateFloor(0);
		CreateFloor(1);
	}

	/// <summary>
	/// Mode 0 builds the floor at height 0 and mode 1 the ceiling at wallsHeight. Each gets a new
	/// GameObject with a triangulated outline mesh, wrapped in a parent that carries the Floor
	/// component. Shadows are off on both. Only the floor gets a tile root, layer "Floor" and
	/// StartWallProcess; the ceiling is hidden and stays on the Default layer.
	/// </summary>
	private void CreateFloor(int _mode) {
		GameObject floor_go = null;
		floor_go = new GameObject(string.Empty, typeof(MeshFilter), typeof(MeshRenderer));
		floor_go.transform.position = Vector3.zero;
		floor_go.GetComponent<Renderer>().material = floorMat;


		floorStartPoint = roomPoints[0].transform.position;
		foreach(Point p in roomPoints) {
			if(p.transform.position.x < floorStartPoint.x) {
				floorStartPoint.x = p.transform.position.x;
			}
			if(p.transform.position.z < floorStartPoint.z) {
				floorStartPoint.z = p.transform.position.z;
			}
		}
		if(_mode == 0) {
			floorStartPoint.y = 0;
		} else if(_mode == 1) {
			floorStartPoint.y = wallsHeight;
		}
		floor_go.transform.position = floorStartPoint;

		Vector2[] vertices2D = new Vector2[roomPoints.Count];
		for(int i = 0; i < vertices2D.Length; i++) {
			vertices2D[i] = new Vector2(roomPoints[i].transform.position.x, roomPoints[i].transform.position.z);
		}

		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minZ = float.PositiveInfinity;
		float maxZ = float.NegativeInfinity;
		foreach(Vector2 v in vertices2D) {
			if(v.x < minX) {
				minX = v.x;
			}
			if(v.x > maxX) {
				maxX = v.x;
			}
			if(v.y < minZ) {
				minZ = v.y;
			}
			if(v.y > maxZ) {
				maxZ = v.y;
			}
		}
		float wsizeWorldX = maxX - minX;
		float wsizeWorldZ = maxZ - minZ;

		floorVertices = new Vector3[vertices2D.Length];
		Vector2[] UVs = new Vector2[floorVertices.Length];
		for(int i = 0; i < floorVertices.Length; i++) {
			floorVertices[i] = new Vector3(vertices2D[i].x, 0, vertices2D[i].y);
			UVs[0] = new Vector2(0, 0);
		}
		for(int i = 0; i < floorVertices.Length; i++) {
			floorVertices[i].x -= floorStartPoint.x;
			floorVertices[i].z -= floorStartPoint.z;
		}
		if(_mode == 0) {
			floorTriangles = Tools.Triangulate(vertices2D, true);
		} else if(_mode == 1) {
			floorTriangles = Tools.Triangulate(vertices2D, false);
		}
		floorTrianglesBottom = floorTriangles;

		Mesh msh = new Mesh();
		msh.vertices = floorVertices;
		msh.triangles = floorTriangles;
		msh.uv = UVs;
		msh.RecalculateNormals();
		msh.RecalculateBounds();

		TileCropTools.Solve(msh);

		floor_go.GetComponent<MeshFilter>().mesh = msh;

		floor_go.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		floor_go.GetComponent<Renderer>().receiveShadows = false;

		if(_mode == 0) {
			GameObject wallParent = new GameObject();
			wallParent.name = "FloorBottom";
			wallParent.transform.eulerAngles = new Vector3(0, 90, 90);
			wallParent.transform.position = floor_go.transform.position;
			wallParent.transform.localScale = new Vector3(1, wsizeWorldZ, wsizeWorldX);
			wallParent.transform.parent = links.wallsRoot;

			floor_go.transform.parent = wallParent.transform;
			floor_go.transform.name = "FloorBottomMesh";
			floor_go.AddComponent<BoxCollider>();
			// A trigger collider still receives raycasts but does not physically block anything.
			floor_go.GetComponent<Collider>().isTrigger = true;

			floor = wallParent.AddComponent<Floor>();
			floor.floorRenderer = floor_go.GetComponent<MeshRenderer>();
			floor.wallCollider = floor_go.GetComponent<BoxCollider>();
			floor.wall_tr = floor_go.transform;
			floor.isFloor = true;

			floor.SetWallLayer("Floor");

			CreateTilesRoot(floor);
			floor.StartWallProcess();
			floor.SetTilesIntervalWidth(links.layouter.generalTilesInterval);
			floor.tilesIntervalColor = links.layouter.tilesIntervalColors[14];
			floor.SetWallColor(links.general.floorColor_roomTop);

		} else if(_mode == 1) {
			GameObject wallParent = new GameObject();
			wallParent.name = "Ceil";
			wallParent.transform.eulerAngles = new Vector3(0, 90, 90);
			wallParent.transform.position = floor_go.transform.position;
			wallParent.transform.localScale = new Vector3(1, wsizeWorldZ, wsizeWorldX);
			wallParent.transform.parent = links.wallsRoot;

			floor_go.transform.parent = wallParent.transform;
			floor_go.transform.name = "CeilMesh";
			floor_go.AddComponent<BoxCollider>();
			floor_go.GetComponent<Collider>().isTrigger = true;
			floor_go.GetComponent<Renderer>().enabled = false;

			ceil = wallParent.AddComponent<Floor>();
			ceil.floorRenderer = floor_go.GetComponent<MeshRenderer>();
			ceil.wallCollider = floor_go.GetComponent<BoxCollider>();
			ceil.wall_tr = floor_go.transform;
			ceil.isFloor = true;
			ceil.isTopFloor = true;
			ceil.SetWallLayer("Default");
			ceil.tilesIntervalColor = links.layouter.tilesIntervalColors[14];
			ceil.SetWallColor(links.general.floorColor_roomTop);
		}
	}

	private void DeleteFloors(bool _deleteTiles) {
		DeleteFloor(0, _deleteTiles);
		DeleteFloor(1, _deleteTiles);
	}

	/// <summary>
	/// Mode 0 removes the floor, and its tile roots when asked; mode 1 removes the ceiling, which
	/// has no tile roots. DestroyImmediate lets a replacement be created in the same frame without
	/// the old object lingering.
	/// </summary>
	private void DeleteFloor(int _mode, bool _deleteTiles) {
		if(_mode == 0) {
			if(floor) {
				if(_deleteTiles) {
					Destroy(floor.tilesRoot.gameObject);
					Destroy(floor.tilesRoot_sideBorders.gameObject);
				}
				DestroyImmediate(floor.gameObject, false);
			}
		} else if(_mode == 1) {
			if(ceil) {
				DestroyImmediate(ceil.gameObject, false);
			}
		}
	}


	/// <summary>
	/// Creates three transforms for a wall's tiles: a main root and a side-border root, both under
	/// the shared tiles root at the wall's position, and an interval-lines root nested in the main
	/// one with identity local transform, so it follows the main root.
	/// </summary>
	public void CreateTilesRoot(Wall _wall) {
		GameObject tilesRoot = new GameObject();
		tilesRoot.name = "tilesRoot_" + _wall.gameObject.name;
		tilesRoot.transform.parent = links.tilesRoot;
		_wall.tilesRoot = tilesRoot.transform;
		tilesRoot.transform.position = _wall.transform.position;

		GameObject tilesRoot_sideBorders = new GameObject();
		tilesRoot_sideBorders.name = "tilesRoot_sideBorders_" + _wall.gameObject.name;
		tilesRoot_sideBorders.transform.parent = links.tilesRoot;
		_wall.tilesRoot_sideBorders = tilesRoot_sideBorders.transform;
		tilesRoot_sideBorders.transform.position = _wall.transform.position;


		GameObject intervalTilesRoot = new GameObject("intervalTilesRoot");
		intervalTilesRoot.transform.parent = tilesRoot.transform;
		intervalTilesRoot.transform.localPosition = Vector3.zero;
		intervalTilesRoot.transform.localEulerAngles = Vector3.zero;
		intervalTilesRoot.transform.localScale = Vector3.one;
		_wall.intervalLinesRoot = intervalTilesRoot.transform;
	}

	/// <summary>
	/// Creates the wall's dimension label under the sizes root and links it to the wall in both
	/// directions before tuning which parts of it are visible.
	/// </summary>
	public void CreateSizesElementsForWall(Wall _wall) {
		GameObject sizeElement = (GameObject)Instantiate(links.wallSize_pr);
		sizeElement.name = "wallSize_" + _wall.gameObject.name;
		sizeElement.transform.parent = links.sizesRoot;
		sizeElement.transform.position = _wall.transform.position;
		WallSize wallSize = sizeElement.GetComponent<WallSize>();
		wallSize.wallParent = _wall;
		wallSize.links = links;
		_wall.wallSize = wallSize;
		wallSize.TuneVisiblitySizes();
	}

	public void CreateSizesElementsForDoor(Item _door) {
		GameObject sizeElement = (GameObject)Instantiate(links.doorSize_pr);
		sizeElement.name = "doorSize";
		sizeElement.transform.parent = links.sizesRoot;
		sizeElement.transform.position = _door.transform.position;
		DoorSize doorSize = sizeElement.GetComponent<DoorSize>();
		doorSize.door = _door;
		doorSize.links = links;
		_door.doorSize = doorSize;
	}

	public void CreateSizesElementsForWindow(Item _window) {
		GameObject sizeElement = (GameObject)Instantiate(links.windowSize_pr);
		sizeElement.name = "windowSize_" + _window.alignWall_01.name;
		sizeElement.transform.parent = links.sizesRoot;
		WindowSize wSize = sizeElement.GetComponent<WindowSize>();
		wSize.window = _window;
		wSize.links = links;
		_window.windowSize = wSize;
	}


	/// <summary>
	/// Casts from each wall's midpoint, slightly raised, along its right axis. In a correctly wound
	/// outline that direction points inward and reaches another wall; the first miss marks the
	/// outline as mirrored. Only colliders on the "Wall" layer count.
	/// </summary>
	private bool CheckRoomMirror() {
		bool mirror = false;
		foreach(Wall wall in GetWalls(GetWallsMode.Walls)) {
			Ray ray = new Ray(wall.wall_tr.position + (wall.wall_tr.forward * wall.GetWallLength_full() / 2) + wall.wall_tr.up * 0.1f, wall.wall_tr.right);
			RaycastHit hit = new RaycastHit();
			if(!Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall"))) {
				mirror = true;
				break;
			}
		}
		return mirror;
	}

	/// <summary>
	/// Recreates the room with the same corners in reverse order, which flips the winding.
	/// Positions are copied before ClearRoom destroys the points, then CloseWall(true) closes the
	/// outline without inverting again.
	/// </summary>
	private void InvertRoom() {
		List<Vector3> positions = new List<Vector3>();
		List<Vector3> invertedPositions = new List<Vector3>();
		foreach(Point p in roomPoints) {
			positions.Add(p.transform.position);
		}
		for(int a = 0; a < positions.Count; a++) {
			invertedPositions.Add(positions[positions.Count - a - 1]);
		}

		ClearRoom();
		for(int a = 0; a < invertedPositions.Count; a++) {
			CreatePoint(invertedPositions[a], string.Empty);
		}
		CloseWall(true);
	}

	/// <summary>
	/// Casts along each wall, starting 0.05 in from its start and stopping 0.05 short of its end,
	/// so the walls meeting at its corners are not hit at the joints. A hit on any wall other than
	/// itself or its neighbours means the outline crosses itself.
	/// </summary>
	private bool CheckRoomSelfIntersect() {
		float offset = 0.05f;
		foreach(Wall wall in GetWalls(GetWallsMode.Walls)) {
			Ray ray = new Ray(wall.wall_tr.position + (wall.wall_tr.up * 0.1f) + (wall.wall_tr.forward * offset), wall.wall_tr.forward);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, wall.GetWallLength_base() - offset * 2, 1 << LayerMask.NameToLayer("Wall"))) {
				Wall hitWall = hit.transform.GetComponent<Wall>();
				if(hitWall && hitWall != wall && hitWall != wall.prevWall && hitWall != wall.nextWall) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Removes a wall and everything hanging off it: tile roots, size label, its doors and windows
	/// with their labels, and its hollows. Unity's Destroy runs at the end of the frame, so the
	/// references stay readable for the rest of this one.
	/// </summary>
	public void DeleteWall(Wall _wall) {
		walls.Remove(_wall);

		Destroy(_wall.tilesRoot.gameObject);
		Destroy(_wall.tilesRoot_sideBorders.gameObject);
		Destroy(_wall.wallSize.gameObject);
		foreach(Item item in _wall.doors) {
			Destroy(item.doorSize.gameObject);
			Destroy(item.gameObject);
		}
		foreach(Item item in _wall.windows) {
			Destroy(item.windowSize.gameObject);
			Destroy(item.gameObject);
		}
		_wall.DeleteAllHollows();

		Destroy(_wall.gameObject);
	}

	/// <summary>
	/// Removes an item and undoes its effects on the room. The type checks run after Destroy, which
	/// is deferred, so the item's fields are still readable here. Doors and windows leave their
	/// wall's list and the wall goes back to the plain mesh. Layout items lose their mini walls,
	/// and every wall that had box or bath areas before CheckItemsAreas recalculates them is
	/// re-cropped, so tiles under the removed item are restored.
	/// </summary>
	public void DeleteItem(Item _item) {
		items.Remove(_item);
		if(_item.windowSize) {
			Destroy(_item.windowSize.gameObject);
		}
		if(_item.doorSize) {
			Destroy(_item.doorSize.gameObject);
		}
		if(_item && _item.gameObject) {
			Destroy(_item.gameObject);
		}

		SelectItem(null);

		// The roomPoints check skips wall updates during ClearRoom, which empties the points
		// before deleting items.
		if(_item.roomItem_01.roomItemType == ItemType.Window && roomPoints.Count > 0) {
			_item.alignWall_01.windows.Remove(_item);
			ChangeMeshWindowWall(_item.alignWall_01, false);
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
		}
		if(_item.roomItem_01.roomItemType == ItemType.Door && roomPoints.Count > 0) {
			_item.alignWall_01.doors.Remove(_item);
			ChangeMeshWindowWall(_item.alignWall_01, false);
			links.general.SetNeedResetLayout(true, true);
			links.general.OnUpdateRoom();
		}
		if(_item.roomItem_01.allowLayoutOptions && _item.alignWall_01) {
			_item.DeleteMiniWalls();
			_item.itemPoints_world.Clear();
			List<Wall> checkedWalls = new List<Wall>();
			foreach(Wall w in GetWalls(GetWallsMode.All)) {
				if(w.boxAreas.Count > 0 || w.bathAreas.Count > 0) {
					checkedWalls.Add(w);
				}
			}
			links.layouter.CheckItemsAreas();
			foreach(Wall w in checkedWalls) {
				links.layouter.UpdateCroppingOfTilesForWall(w, true, new int[4] { 0, 1, 2, 3 });
			}
		}
	}

	/// <summary>
	/// Empties the room. Layout is cleared first, while walls, mini walls and items still exist.
	/// </summary>
	public void ClearRoom() {
		links.layouter.ClearLayoutForWalls(true, links.roomCreator.GetWalls(GetWallsMode.AllPlusMini));
		for(int a = 0; a < roomPoints.Count; a++) {
			Destroy(roomPoints[a].gameObject);
		}
		roomPoints.Clear();
		// The a--, a++ step leaves a at 0, so each pass deletes the current first wall until
		// DeleteWall has emptied the list; the items loop below works the same way through
		// DeleteItem.
		for(int a = 0; a < GetWalls(GetWallsMode.Walls).Count; a--, a++) {
			DeleteWall(GetWalls(GetWallsMode.Walls)[a]);
		}
		for(int a = 0; a < items.Count; a--, a++) {
			DeleteItem(items[a]);
		}
		for(int a = 0; a < outLines.Count; a++) {
			Destroy(outLines[a]);
		}
		outLines.Clear();
		walls.Clear();

		ClearItems();
		ClearWindows();
		ClearDoors();

		// Floors exist only once a bathroom outline has been closed, so this is skipped for
		// kitchens and unfinished drawings.
		if(floor || ceil) {
			DeleteFloors(true);
		}
		roomCreated = false;
		roomDrawed = false;
	}

	/// <summary>
	/// Deletes everything except windows and doors, stepping back after each deletion because
	/// DeleteItem shrinks `items`.
	/// </summary>
	public void ClearItems() {
		for(int a = 0; a < items.Count; a++) {
			if(items[a].roomItem_01.roomItemType == ItemType.Window || items[a].roomItem_01.roomItemType == ItemType.Door) {
				continue;
			}
			DeleteItem(items[a]);
			a--;
		}
	}

	public void ClearWindows() {
		for(int a = 0; a < items.Count; a++) {
			if(items[a].roomItem_01.roomItemType != ItemType.Window) {
				continue;
			}
			DeleteItem(items[a]);
			a--;
		}
	}

	public void ClearDoors() {
		for(int a = 0; a < items.Count; a++) {
			if(items[a].roomItem_01.roomItemType != ItemType.Door) {
				continue;
			}
			DeleteItem(items[a]);
			a--;
		}
	}


	/// <summary>
	/// Re-fits placed items after walls change and deletes any that no longer fit. Corner items are
	/// re-aligned to their corner. Auto items are pushed back inside their walls' ends and
	/// re-snapped onto wall one's line. An item is then deleted if a wall is shorter than it, if it
	/// still overhangs a wall start, or if its bounds intersect another item's, except for the
	/// towel-combination pairs. The index steps back after each deletion.
	/// </summary>
	public void ValidateItems() {
		for(int a = 0; a < items.Count; a++) {
			Item item = items[a];
			Wall wall_01 = item.alignWall_01;
			Wall wall_02 = item.alignWall_02;
			Vector3 itemSize = new Vector3(item.bCollider.size.x * item.transform.lossyScale.x, item.bCollider.size.y * item.transform.lossyScale.y, item.bCollider.size.z * item.transform.lossyScale.z);

			bool itemInApropriateZone = false;
			if(item.roomItem_01.roomItemType == ItemType.Window || item.roomItem_01.roomItemType == ItemType.Door) {
				continue;
			}

			if(item.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner && item.alignPoint != null) {
				item.AlignToCorner(item.alignPoint);
			} else if(item.roomItem_01.roomItemAlignMode == ItemAlighMode.Auto || (item.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner && item.alignPoint == null)) {
				float diff_w1 = GetDiff(1, 0, wall_01, item, itemSize);
				float diff_w2 = wall_02 ? GetDiff(1, 1, wall_02, item, itemSize) : 0;
				// A negative side-1 gap means the item overhangs that end by that much. It is
				// moved back by the overhang plus offsetBetweenItemAndWall along the wall axis,
				// toward the start unless the wall is mirrored.
				if(Tools.Less(diff_w1, 0, 0.01f)) {
					float absDiff = Mathf.Abs(diff_w1);
					absDiff += offsetBetweenItemAndWall;
					if(!wall_01.isMirror) {
						absDiff *= -1;
					}
					item.transform.position += wall_01.wall_tr.forward * absDiff;
				}
				if(Tools.Less(diff_w2, 0, 0.01f)) {
					float absDiff = Mathf.Abs(diff_w2);
					absDiff += offsetBetweenItemAndWall;
					if(!wall_02.isMirror) {
						absDiff *= -1;
					}
					item.transform.position += wall_02.wall_tr.forward * absDiff;
				}
				// The wall's local z is a fraction of its length, so multiplying by the full
				// length gives metres from the wall start. The item is rebuilt on the wall line at
				// that distance, keeps its height, and is shifted half its depth along its own
				// forward direction.
				float pointBetween = wall_01.wall_tr.InverseTransformPoint(item.transform.position).z * wall_01.GetWallLength_full();

				Vector3 newPosition = wall_01.wall_tr.position + wall_01.wall_tr.forward*(pointBetween) + Vector3.up * item.transform.position.y  + item.transform.forward*(itemSize.z / 2);
				item.transform.position = newPosition;
			}
			if(wall_01.GetWallLength_base() < itemSize.x) {
				itemInApropriateZone = true;
			}
			if(wall_02 && wall_02.GetWallLength_base() < itemSize.z) {
				itemInApropriateZone = true;
			}
			float diff1 = GetDiff(0, 0, wall_01, item, itemSize);
			float diff2 = wall_02 ? GetDiff(0, 1, wall_02, item, itemSize) : 0;
			// Tools.Less with 0.01 decides how far below zero a gap must be before the item counts
			// as out of bounds.
			if(Tools.Less(diff1, 0, 0.01f) || Tools.Less(diff2, 0, 0.01f)) {
				itemInApropriateZone = true;
			}
			for(int b = 0; b < items.Count; b++) {
				Item itemCompare = items[b];
				if(item == items[b]) {
					continue;
				}
				if(itemCompare.roomItem_01.roomItemType == ItemType.Window || itemCompare.roomItem_01.roomItemType == ItemType.Door) {
					continue;
				}
				if(item.roomItem_01.allowComboAsTowel && itemCompare.roomItem_01.allowComboWithTowel) {
					continue;
				}
				if(itemCompare.roomItem_01.allowComboAsTowel && item.roomItem_01.allowComboWithTowel) {
					continue;
				}
				if(item.bCollider.bounds.Intersects(itemCompare.bCollider.bounds)) {
					itemInApropriateZone = true;
					break;
				}
			}
			if(itemInApropriateZone) {
				DeleteItem(items[a]);
				--a;
			}
		}
	}

	/// <summary>
	/// Returns the free distance between an item's edge and one end of a wall. Side 0 measures
	/// toward the start of the wall's direction and side 1 toward its end, with the ends swapped
	/// for mirrored walls. Example: item centre at local z 0.5 on a 3 m wall gives 1.5 m; with
	/// width 0.8, side 0 on a non-mirrored wall gives 1.1, and side 1 gives base length − 1.9.
	/// Negative means overhang.
	/// </summary>
	private float GetDiff(int _side, int _wallIndex, Wall _wall, Item _item, Vector3 _itemSize) {
		float pointBetween = 0f;
		float diff = 0f;

		// Windows and doors are measured with minWindowSpace added on both sides of their width.
		if(_item.roomItem_01.roomItemType == ItemType.Window || _item.roomItem_01.roomItemType == ItemType.Door) {
			_itemSize = new Vector3(_itemSize.x + minWindowSpace * 2, _itemSize.y, _itemSize.z);
		}


		if(_side == 0) {
			if(_wallIndex == 0) {
				if(_wall.isMirror) {
					pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() + _itemSize.x / 2;
					diff = _wall.GetWallLength_base() - pointBetween;
				} else {
					pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() - _itemSize.x / 2;
					diff = pointBetween;
				}
			}
			// For the second wall the item's depth is measured, and only for the orientation and
			// mirror combinations not excluded here; otherwise the result stays 0, which never
			// counts as overhang.
			if(_wallIndex == 1 && !((_wall.wallOrientation == WallOrientation.Horizontal && !_wall.isMirror) || (_wall.wallOrientation == WallOrientation.Vertical && _wall.isMirror))) {
				pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() - _itemSize.z / 2;
				diff = pointBetween;
			}
		}
		if(_side == 1) {
			if(_wallIndex == 0 ) {
				if(_wall.isMirror) {
					pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() - _itemSize.x / 2;
					diff = pointBetween;
				} else {
					pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() + _itemSize.x / 2;
					diff = _wall.GetWallLength_base() - pointBetween;
				}
			}
			if(_wallIndex == 1 && !((_wall.wallOrientation == WallOrientation.Horizontal && !_wall.isMirror) || (_wall.wallOrientation == WallOrientation.Vertical && _wall.isMirror))) {
				pointBetween = _wall.wall_tr.InverseTransformPoint(_item.bCollider.bounds.center).z * _wall.GetWallLength_full() + _itemSize.z / 2;
				diff = _wall.GetWallLength_base() - pointBetween;
			}
		}

		return diff;
	}

	/// <summary>
	/// Undoes the last drawn point and its incoming wall. The first point is never removed, because
	/// it has no incoming wall.
	/// </summary>
	public void RemoveLastPoint() {
		if(roomPoints.Count > 1) {
			Point p = roomPoints[roomPoints.Count - 1];
			DeleteWall(p.prevWall);
			Destroy(p.gameObject);
			roomPoints.RemoveAt(roomPoints.Count - 1);
		}
	}

	/// <summary>
	/// Fills in each wall's orientation, mirror flag, neighbours and order. Orientation is
	/// Horizontal when the yaw is within 1 degree of 90 or 270, or always in a drawn room.
	/// Neighbours come through the points, so every point must already have both walls. The order
	/// passes follow prevWall and nextWall twice, so they need a closed chain; drawn rooms skip
	/// them.
	/// </summary>
	private void CheckWallsProps() {
		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			if(Tools.Apr(w.transform.eulerAngles.y, 90, 1f) || Tools.Apr(w.transform.eulerAngles.y, 270, 1f) || roomDrawed) {
				w.wallOrientation = WallOrientation.Horizontal;
			} else {
				w.wallOrientation = WallOrientation.Vertical;
			}

			if(!roomDrawed) {
				CheckWallMirror(w);
			}

			w.SetPrevWall(w.prevPoint.prevWall);
			w.SetNextWall(w.nextPoint.nextWall);
		}

		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			if(roomDrawed) {
				continue;
			}
			Wall prevW = w.prevWall.prevWall;
			Wall nextW = w.nextWall.nextWall;
			// Start when the wall two steps ahead runs the same way with the same mirror flag; End
			// when the wall two steps back does. End is checked second, so a wall matching both
			// becomes End.
			if(w.wallOrientation == nextW.wallOrientation && w.isMirror == nextW.isMirror) {
				w.wallOrder = WallOrder.Start;
			}
			if(w.wallOrientation == prevW.wallOrientation && w.isMirror == prevW.isMirror) {
				w.wallOrder = WallOrder.End;
			}
		}

		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			if(roomDrawed) {
				continue;
			}
			Wall prevW = w.prevWall.prevWall;
			// When a wall and the one two steps back are both End, the earlier one is moved to
			// Middle.
			if(w.wallOrder == WallOrder.End && prevW.wallOrder == WallOrder.End) {
				prevW.wallOrder = WallOrder.Middle;
			}
		}
	}

	/// <summary>
	/// A wall is mirrored when its yaw is within 1 degree of 270 or 180; every other yaw, including
	/// 0 and 90, is not mirrored.
	/// </summary>
	public void CheckWallMirror(Wall wall) {
		if(Tools.Apr(wall.transform.eulerAngles.y, 270, 1f)) {
			wall.isMirror = true;
		} else if(Tools.Apr(wall.transform.eulerAngles.y, 180, 1f)) {
			wall.isMirror = true;
		} else {
			wall.isMirror = false;
		}
	}

	/// <summary>
	/// True when both walls have exactly equal z scales and, in wallA's local space, A's start
	/// lines up with B's end and A's end with B's start, compared through Tools.Apr_01.
	/// </summary>
	private bool CheckParallels(Wall wallA, Wall wallB) {
		if(wallA.transform.localScale.z == wallB.transform.localScale.z) {
			if(Tools.Apr_01(wallA.transform.InverseTransformPoint(wallA.prevPoint.transform.position).z, wallA.transform.InverseTransformPoint(wallB.nextPoint.transform.position).z)) {
				if(Tools.Apr_01(wallA.transform.InverseTransformPoint(wallA.nextPoint.transform.position).z, wallA.transform.InverseTransformPoint(wallB.prevPoint.transform.position).z)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sets roomCenter to the middle of the points' bounding box on the ground: x from 0 to 4 and z
	/// from 0 to 3 give (2, 0, 1.5). With no points, the infinities cancel into NaN.
	/// </summary>
	public void FindRoomCenter() {
		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minZ = float.PositiveInfinity;
		float maxZ = float.NegativeInfinity;
		foreach(Point p in roomPoints) {
			Vector3 point = p.transform.position;
			if(point.x < minX) {
				minX = point.x;
			}
			if(point.x > maxX) {
				maxX = point.x;
			}
			if(point.z < minZ) {
				minZ = point.z;
			}
			if(point.z > maxZ) {
				maxZ = point.z;
			}
		}
		roomCenter = new Vector3(minX + (maxX - minX) / 2, 0, minZ + (maxZ - minZ) / 2);
	}


	/// <summary>
	/// Selecting hides every mesh renderer of the item and shows its top icon instead; deselecting
	/// only clears the field and restores nothing.
	/// </summary>
	public void SelectItem(Item item) {
		if(item) {
			selectedItem = item;

			MeshRenderer[] mrs = item.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer mr in mrs) {
				mr.enabled = false;
			}

			item.SetVisibilityTopIcon_item(true);
		} else {
			selectedItem = null;
		}
	}
	/// <summary>
	/// Each selection first deselects all sizes, which commits any value still being typed. The
	/// wall label is then marked for editing, drawn first, and highlighted together with its wall.
	/// </summary>
	public void SelectWallSize(WallSize _wallSize = null) {
		DeselectSizes();
		if(_wallSize) {
			_wallSize.showOrder = 1;
			_wallSize.SetNowEdit(true);
			selectedWallSize = _wallSize;
			HighlightSize(_wallSize, true, _wallSize.wallParent, null, null);
		}
	}
	public void SelectDoorSize(DoorSize _doorSize) {
		DeselectSizes();
		if(_doorSize) {
			_doorSize.SetNowEdit(true);
			selectedDoorSize = _doorSize;
			HighlightSize(_doorSize, true, null, null, _doorSize.door);
		}
	}
	public void SelectWindowSize(WindowSize _windowSize) {
		DeselectSizes();
		if(_windowSize) {
			_windowSize.SetNowEdit(true);
			selectedWindowSize = _windowSize;
			HighlightSize(_windowSize, true, null, _windowSize.window, null);
		}
	}
	/// <summary>
	/// Commits each pending edit: the typed text is converted through UnitsManager, formatted,
	/// written back as the label text, and then parsed again and divided by 100 before being
	/// applied. The label is re-checked after applying, because the apply call may destroy it.
	/// </summary>
	public void DeselectSizes() {
		if(selectedWallSize) {
			string finalSizeValue = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(selectedWallSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
			selectedWallSize.SetSizeText(finalSizeValue);
			selectedWallSize.showOrder = 0;
			selectedWallSize.ApplyEnteredSize_Wall(Tools.TrimStringToFloat_float(selectedWallSize.sizeText) / 100);
			if(selectedWallSize) {
				HighlightSize(selectedWallSize, false, selectedWallSize.wallParent, null, null);
			}
			selectedWallSize = null;
		}
		if(selectedDoorSize) {
			string finalSizeValue = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(selectedDoorSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
			selectedDoorSize.SetSizeText(finalSizeValue);
			selectedDoorSize.showOrder = 0;
			selectedDoorSize.ApplyEnteredSize_Door(Tools.TrimStringToFloat_float(selectedDoorSize.sizeText) / 100);
			if(selectedDoorSize) {
				HighlightSize(selectedDoorSize, false, null, null, selectedDoorSize.door);
			}
			selectedDoorSize = null;
		}
		if(selectedWindowSize) {
			string finalSizeValue = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(selectedWindowSize.textfieldvalue_size), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
			selectedWindowSize.SetSizeText(finalSizeValue);
			selectedWindowSize.showOrder = 0;
			selectedWindowSize.ApplyEnteredSize_Window(Tools.TrimStringToFloat_float(selectedWindowSize.sizeText) / 100);
			if(selectedWindowSize) {
				HighlightSize(selectedWindowSize, false, null, selectedWindowSize.window, null);
			}
			selectedWindowSize = null;
		}
	}


	/// <summary>
	/// Recolours every line of a dimension label and its owner, and lifts the label 0.01 above the
	/// ground while selected so that it draws over unselected ones.
	/// </summary>
	public void HighlightSize(Size _size, bool _value, Wall _wall, Item _window, Item _door) {
		Color color = _value ? links.general.selectedSizeColor_online_roomTop : links.general.normalSizeColor_roomTop;
		Color wallColor = _value ? links.general.selectedSizeColor_online_roomTop : links.general.wallColor_roomTop;
		Color windowColor = _value ? links.general.selectedSizeColor_online_roomTop : links.general.normalWindowColor_roomTop;

		_size.extensionLineLeft.GetComponent<Renderer>().material.color = color;
		_size.extensionLineRight.GetComponent<Renderer>().material.color = color;
		_size.sizeLineArrowLeft.GetComponent<Renderer>().material.color = color;
		_size.sizeLineArrowRight.GetComponent<Renderer>().material.color = color;
		_size.sizeLineMiddle.GetComponent<Renderer>().material.color = color;
		_size.outSizeLine.GetComponent<Renderer>().material.color = color;
		_size.sizeField.GetComponent<Renderer>().material.color = color;
		_size.transform.position = new Vector3(_size.transform.position.x, _value ? 0.01f : 0, _size.transform.position.z);

		if(_wall) {
			_wall.SetWallColor(wallColor);
		}
		if(_window) {
			_window.topIcon.GetComponent<Renderer>().material.color = windowColor;
		}
		if(_door) {
			_door.topIcon.GetComponent<Renderer>().material.color = windowColor;
		}
	}


	/// <summary>
	/// Spawns an item and scales its model so that collider size times scale equals the entry's
	/// size: a 0.5 collider width with a 1.0 size gives scale 2. It starts parked at (999, 999, 0),
	/// out of the room, and becomes the selected item.
	/// </summary>
	public Item CreateItem(RoomItem _roomItem) {
		Item item = Instantiate(_roomItem.model).GetComponent<Item>();
		item.gameObject.name = _roomItem.assetBundleName + "_" + item.GetInstanceID();
		item.links = links;
		item.roomItem_01 = _roomItem;
		item.allowLayoutForItem = _roomItem.allowLayoutForItem;
		item.allowLayoutBehindItem = _roomItem.allowLayoutBehindItem;
		item.allowLayoutUnderItem = _roomItem.allowLayoutUnderItem;

		BoxCollider bCollider = item.GetComponent<BoxCollider>();
		item.transform.localScale = new Vector3(_roomItem.roomItemSize.x / bCollider.size.x, _roomItem.roomItemSize.y / bCollider.size.y, _roomItem.roomItemSize.z / bCollider.size.z);

		item.transform.position = new Vector3(999, 999, 0);
		if(_roomItem.allowOverHeight) {
			item.windowBottomLevel = _roomItem.roomItemSize[3];
		}
		item.transform.parent = links.itemsRoot;
		items.Add(item);
		CreateItemDeleteButton(item);
		SelectItem(item);

		if(links.settingsManager.alternativeMaterialsForFurniture_01 || links.settingsManager.alternativeMaterialsForFurniture_02) {
			ChangeFurnitureMaterials(item);
		}
		return item;
	}

	/// <summary>
	/// Swaps materials whose names contain one of five type tags to a plain Diffuse shader with no
	/// texture and 80% white; the top icon is left as it is.
	/// </summary>
	public void SetOldMaterialsForItem(Item _item) {
		MeshRenderer[] mrs = _item.gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in mrs) {
			if(mr.gameObject == _item.topIcon) {
				continue;
			}
			if(mr.material.name.Contains("_mdf")) {
				mr.material.shader = Shader.Find("Diffuse");
				mr.material.mainTexture = null;
				mr.material.color = Color.white * 0.8f;
			} else if(mr.material.name.Contains("_ceramic")) {
				mr.material.shader = Shader.Find("Diffuse");
				mr.material.mainTexture = null;
				mr.material.color = Color.white * 0.8f;
			} else if(mr.material.name.Contains("_alluminium")) {
				mr.material.shader = Shader.Find("Diffuse");
				mr.material.mainTexture = null;
				mr.material.color = Color.white * 0.8f;
			} else if(mr.material.name.Contains("_plastic")) {
				mr.material.shader = Shader.Find("Diffuse");
				mr.material.mainTexture = null;
				mr.material.color = Color.white * 0.8f;
			} else if(mr.material.name.Contains("_mirror")) {
				mr.material.shader = Shader.Find("Diffuse");
				mr.material.mainTexture = null;
				mr.material.color = Color.white * 0.8f;
			}
		}
	}

	/// <summary>
	/// The button is placed in the item's local space, so it follows the item's scale, and it
	/// starts visible only when the top icon is.
	/// </summary>
	private void CreateItemDeleteButton(Item _item) {
		GameObject _button = (GameObject)Instantiate(itemDeleteButton_prefab);
		_button.transform.parent = _item.transform;
		_button.transform.localScale = new Vector3(0.2f, 0.01f, 0.2f);
		_button.transform.localPosition = new Vector3(-0.22f, 4, 0.2f);
		_button.name = "ItemDeleteButton";
		_item.deleteButton = _button;
		_button.GetComponent<Renderer>().enabled = _item.topIcon.GetComponent<Renderer>().enabled;
	}

	public void ChangeItemsSizesToDefault() {
		for(int a = 0; a < roomItems.Count; a++) {
			RoomItem roomItem = roomItems[a];
			roomItem.roomItemSize = roomItem.roomItemDefaultSize;
		}
	}

	public void SetDefaultItemSize_AllItems() {
		foreach(RoomItem roomItem in roomItems) {
			SetDefaultItemSize(roomItem);
		}
	}

	/// <summary>
	/// Derives an entry's default size from its model's scale times its collider size, and then
	/// makes that the current size. Disabled entries, web-disabled entries in Online mode, entries
	/// disabled in WebGL builds without full furniture, and entries without a model are skipped.
	/// Width and depth are capped at 1.75, so 2.0 becomes 1.75; height is not capped.
	/// </summary>
	public void SetDefaultItemSize(RoomItem _roomItem) {
		if(_roomItem.roomItemDisabled) {
			return;
		}
		if(links.guiManager.guiMode == GUIMode.Online && _roomItem.roomItemDisabledInWeb) {
			return;
		}
		if(!links.settingsManager.AllowFullFurniture && links.general.isWebGL && _roomItem.roomItemDisabledInWebGL) {
			return;
		}

		if(_roomItem.model == null) {
			return;
		}
		BoxCollider bCollider = _roomItem.model.GetComponent<BoxCollider>();
		_roomItem.roomItemDefaultSize.x = _roomItem.model.transform.localScale.x * bCollider.size.x;
		_roomItem.roomItemDefaultSize.y = _roomItem.model.transform.localScale.y * bCollider.size.y;
		_roomItem.roomItemDefaultSize.z = _roomItem.model.transform.localScale.z * bCollider.size.z;

		if(_roomItem.roomItemType == ItemType.Window) {
			_roomItem.roomItemDefaultSize.w = 0.4f;
		}

		if(_roomItem.roomItemDefaultSize.x >= 1.75f) {
			_roomItem.roomItemDefaultSize.x = 1.75f;
		}
		if(_roomItem.roomItemDefaultSize.z >= 1.75f) {
			_roomItem.roomItemDefaultSize.z = 1.75f;
		}

		_roomItem.roomItemSize = _roomItem.roomItemDefaultSize;
	}

	/// <summary>
	/// Switches the wall to the door mesh, then recalculates the door cut-out vertices and the
	/// stroke vertices from the new mesh, which is why those two calls come last.
	/// </summary>
	public void ChangeMeshDoorWall(Wall _wall) {
		MeshFilter mF = _wall.GetComponent<MeshFilter>();
		mF.mesh = meshDoorWall;
		mF.mesh.RecalculateBounds();
		mF.mesh.RecalculateNormals();
		_wall.GetVerticesForDoorBoolean();
		_wall.GetVerticesForStroke();
	}

	/// <summary>
	/// true sets the window mesh and false restores the plain mesh; DeleteItem uses false for both
	/// doors and windows. The cut-out and stroke vertices are recalculated afterwards.
	/// </summary>
	public void ChangeMeshWindowWall(Wall _wall, bool _value) {
		MeshFilter mF = _wall.GetComponent<MeshFilter>();
		if(_value) {
			mF.mesh = meshWindowWall;
		} else {
			mF.mesh = meshNormalWall;
		}
		mF.mesh.RecalculateBounds();
		mF.mesh.RecalculateNormals();
		_wall.GetVerticesForWindowBoolean();
		_wall.GetVerticesForStroke();
	}

	/// <summary>
	/// Spawns a preview of changedRoomItem, with no top icon, parked at (999, 999, 0), and then
	/// lets the GUI apply its sizes to it. The preview is not added to `items`.
	/// </summary>
	public void CreateItemPreview() {
		GameObject inst = Instantiate(changedRoomItem.model);
		Item item = inst.GetComponent<Item>() as Item;
		item.SetVisibilityTopIcon_item(false);
		inst.transform.position = new Vector3(999, 999, 0);
		previewedItem = inst;
		links.guiManager.ApplyItemSizes(-1);
	}

	public void DeleteItemPreview() {
		if(previewedItem) {
			Destroy(previewedItem);
		}
	}

	/// <summary>
	/// Builds a new list for each call, so callers can change it freely. Walls come first, then the
	/// floor if present, then mini walls of items that allow layout options. The ceiling is never
	/// included, and Mini alone returns only mini walls.
	/// </summary>
	public List<Wall> GetWalls(GetWallsMode _mode) {
		List<Wall> list = new List<Wall>();
		if(_mode == GetWallsMode.All || _mode == GetWallsMode.Walls || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.WallsPlusMini) {
			list.AddRange(walls);
		}
		if(_mode == GetWallsMode.All || _mode == GetWallsMode.Floor || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.FloorPlusMini) {
			if(floor) {
				list.Add(floor);
			}
		}
		if(_mode == GetWallsMode.Mini || _mode == GetWallsMode.AllPlusMini || _mode == GetWallsMode.FloorPlusMini || _mode == GetWallsMode.WallsPlusMini) {
			list.AddRange(GetMiniWalls());
		}
		return list;
	}

	private List<Wall> GetMiniWalls() {
		List<Wall> list = new List<Wall>();
		foreach(Item item in items) {
			if(item.roomItem_01.allowLayoutOptions) {
				list.AddRange(item.miniWalls);
			}
		}
		return list;
	}

	/// <summary>
	/// Gathers the areas whose tiles must be cropped on this wall. Door and window areas count only
	/// with a positive width, and any area whose cropTiles flag is off is dropped, with the index
	/// stepping back after each removal.
	/// </summary>
	public List<ItemArea> GetItemAreasForWall(Wall _wall) {
		List<ItemArea> iAreas = new List<ItemArea>();

		if(_wall.doorArea.width > 0) {
			iAreas.Add(_wall.doorArea);
		}
		if(_wall.windowArea.width > 0) {
			iAreas.Add(_wall.windowArea);
		}
		if(_wall.boxAreas.Count > 0) {
			iAreas.AddRange(_wall.boxAreas);
		}
		if(_wall.bathAreas.Count > 0) {
			iAreas.AddRange(_wall.bathAreas);
		}

		for(int a = 0; a < iAreas.Count; a++) {
			if(!iAreas[a].cropTiles) {
				iAreas.RemoveAt(a);
				a--;
			}
		}

		return iAreas;
	}

	/// <summary>
	/// Returns all wall labels first, then door and window labels wall by wall.
	/// </summary>
	public List<Size> GetSizes() {
		List<Size> sizes = new List<Size>();

		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			sizes.Add(w.wallSize);
		}

		foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
			foreach(Item item in w.doors) {
				sizes.Add(item.doorSize);
			}
			foreach(Item item in w.windows) {
				sizes.Add(item.windowSize);
			}
		}

		return sizes;
	}

	/// <summary>
	/// Kitchen walls are low, at 0.6, and bathroom walls full height, at 2.5. Only points and walls
	/// created afterwards use the new height.
	/// </summary>
	public void SetRoomMode(RoomMode _roomMode) {
		roomMode = _roomMode;
		if(_roomMode == RoomMode.Kitchen) {
			wallsHeight = 0.6f;
		} else if(_roomMode == RoomMode.Bathroom) {
			wallsHeight = 2.5f;
		}
	}

	/// <summary>
	/// Tuning shows kitchen walls slim and coloured by their tile interval colour and resets the
	/// kitchen wall list scroll and zoom; drawing shows them thick in the normal wall colour.
	/// </summary>
	public void SetKitchenCreateStep(KitchenCreateStep _kitchenCreateStep) {
		kitchenCreateStep = _kitchenCreateStep;
		if(_kitchenCreateStep == KitchenCreateStep.TuneWalls) {
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.SetWallColor(w.tilesIntervalColor);
				w.SetWallThickness(WallThickness.Slim);
			}
			if(links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC) {
				links.guiManagerOnline.ResetTextfields_wallHeights_kitchen();
			}
			links.guiManager.kitchenWalls_list_scrollValue = 0f;
			links.guiManager.kitchenWallsZoom_needReset = true;
		} else if(_kitchenCreateStep == KitchenCreateStep.DrawWalls) {
			foreach(Wall w in GetWalls(GetWallsMode.Walls)) {
				w.SetWallColor(links.general.wallColor_roomTop);
				w.SetWallThickness(WallThickness.Standart);
			}
		}
	}

	public void ChangeFurnitureMaterialsForAllItems() {
		foreach(Item item in items) {
			ChangeFurnitureMaterials(item);
		}
	}

	/// <summary>
	/// Option 02 wins when both options are set, selecting Standard; option 01 alone selects
	/// Diffuse. Only materials already on one of the three listed shaders are switched, and they
	/// also lose their texture and turn white.
	/// </summary>
	public void ChangeFurnitureMaterials(Item item) {
		int index = 0;
		if(links.settingsManager.alternativeMaterialsForFurniture_01) {
			index = 0;
		}
		if(links.settingsManager.alternativeMaterialsForFurniture_02) {
			index = 1;
		}
		Shader shaderForChange = null;
		if(index == 0) {
			shaderForChange = Shader.Find("Diffuse");
		} else if(index == 1) {
			shaderForChange = Shader.Find("Standard");
		}

		GameObject _item = item.gameObject;
		MeshRenderer[] mrs = _item.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in mrs) {
			Material[] mats = mr.materials;
			foreach(Material m in mats) {
				if(m.shader.name == "Sanviz/Items" || m.shader.name == "Standard" || m.shader.name == "Legacy Shaders/Reflective/Diffuse") {
					m.shader = shaderForChange;
					m.mainTexture = null;
					m.color = Color.white;
				}
			}
		}
	}
}
