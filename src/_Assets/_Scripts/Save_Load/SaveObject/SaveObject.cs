/*
 * Captures the room-design scene as a serializable snapshot. SaveObject holds room-wide settings
 * and arrays, and each nested Save* class copies one live scene object into plain fields through
 * its constructor, while the parameterless constructors leave defaults for a serializer to fill.
 * Links between scene objects are flattened into names (walls, tiles, parent borders) or integer
 * IDs (border rows, neighbouring crosses), so reading a save back means matching those names and
 * IDs. Enum values such as tile type, border align and orientation are stored as their ToString
 * text. Tiles, border rows, crosses and panels each build their own SaveTileInCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class SaveObject
{
	public string sanvizVersion = string.Empty;
	public string saveName = string.Empty;
	public string saveTime = string.Empty;
	public string userName = string.Empty;
	public string layoutOrientation = string.Empty;
	public RoomMode roomMode;
	public KitchenCreateStep kitchenCreateStep;
	public string[] roomSizes = new string[0];
	public Vector3[] pointsPosition = new Vector3[0];
	public string selectedBrand = string.Empty;
	public string selectedCollection = string.Empty;
	public float tilesInterval = 0;
	public int tilesIntervalColor = 0;
	public Vector4[] itemsSize = new Vector4[0];
	public bool[] item_allowLayoutForItem = new bool[0];
	public bool[] item_allowLayoutBehindItem = new bool[0];
	public bool[] item_allowLayoutUnderItem = new bool[0];
	public SaveTileInCollection actualFace_01;
	public SaveTileInCollection actualFace_02;
	public SaveTileInCollection actualMiddleBorder;
	public SaveTileInCollection actualFloor;
	public SaveTileInCollection[] pinnedTics = new SaveTileInCollection[0];
	public int standartRoom = 0;
	public bool roomDrawed = false;
	public float wallsHeight = 0;
	public Vector3 cameraPosition = new Vector3();
	public Vector3 cameraAngle = new Vector3();
	public float cameraSizeForDrawRoom;
	public Vector3[] tilesRoots_position = new Vector3[0];
	public Vector3[] tilesRoots_angle = new Vector3[0];
	public Vector3[] tilesRoots_sideBorders_position = new Vector3[0];
	public Vector3[] tilesRoots_sideBorders_angle = new Vector3[0];
	// walls
	public float[] walls_specialHeight;
	public WallThickness[] walls_wallThickness;
	public SaveHollow[] walls_hollows;
	public float[] walls_tilesInterval;
	public Color[] walls_tilesIntervalColor;
	public string[] walls_layoutOrientation;
	public SaveMiniWall[] miniWalls = new SaveMiniWall[0];
	public SaveItem[] items = new SaveItem[0];
	/// <summary>
	/// Entries in these lists refer to one another only by name or ID, never by object reference.
	/// </summary>
	public List<SaveTile> tiles = new List<SaveTile>();
	public List<SaveBorderRow> borderRows = new List<SaveBorderRow>();
	public List<SaveBorderCross> borderCrosses = new List<SaveBorderCross>();
	public List<SaveCornerBorderRect> cornerBorderRects = new List<SaveCornerBorderRect>();
	public List<SavePanno> pannos = new List<SavePanno>();

	/// <summary>
	/// A flattened wall opening. The wall becomes its name, and the side, position and size are
	/// copied unchanged.
	/// </summary>
	[Serializable]
	public class SaveHollow
	{
		public string wall;
		public Side side;
		public float hollowPosition;
		public float width;
		public float height;

		public SaveHollow() { }

		public SaveHollow(Hollow _hollow)
		{
			// The hollow's wall is read without a null check, so a hollow with no wall cannot be
			// saved.
			wall = _hollow.wall.name;
			side = _hollow.side;
			hollowPosition = _hollow.hollowPosition;
			width = _hollow.width;
			height = _hollow.height;
		}
	}

	[Serializable]
	public class SaveMiniWall
	{
		public string name;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public bool isMiniWall;
		public int miniWallIndex;
		public LayoutOrientation layoutOrientation;
		public string miniWall_item;
		public string prevWall;
		public string nextWall;
	}

	/// <summary>
	/// Flattened room item such as a window, door, bath or box, with its transform, opening sizes,
	/// align walls and layout flags.
	/// </summary>
	[Serializable]
	public class SaveItem
	{
		public string name;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public string alignWall_01;
		public string alignWall_02;
		public float windowWidth;
		public float windowHeight;
		public float windowBottomLevel;
		public float windowPosition;
		public float doorWidth;
		public float doorHeight;
		public float doorPosition;
		public ItemType itemType;
		public ItemAlighMode itemAlignMode;
		public bool isWindow;
		public bool isDoor;
		public bool isHorizontalBox;
		public bool isBath;
		public Vector3 item_center;
		public Vector3 itemSize;
		public Vector3 itemSize_half;
		public List<string> miniWalls = new List<string>();
		public List<Vector3> itemPoints_world = new List<Vector3>();
		public List<int> miniWalls_withoutTiles = new List<int>();
		public bool allowLayoutForItem;
		/// <summary>
		/// A parameterless instance has layout behind and under enabled, and layout for the item
		/// disabled.
		/// </summary>
		public bool allowLayoutBehindItem = true;
		public bool allowLayoutUnderItem = true;

		public SaveItem() { }

		/// <summary>
		/// Type and align mode are read from roomItem_01, which must be non-null. The transform is
		/// stored in world position and Euler angles but with local scale.
		/// </summary>
		public SaveItem(Item _item)
		{
			name = _item.name;
			position = _item.transform.position;
			angle = _item.transform.eulerAngles;
			scale = _item.transform.localScale;
			// An unset align wall is stored as an empty string rather than null, and the same
			// applies to the second wall.
			alignWall_01 = _item.alignWall_01 ? _item.alignWall_01.name : string.Empty;
			alignWall_02 = _item.alignWall_02 ? _item.alignWall_02.name : string.Empty;
			windowWidth = _item.windowWidth;
			windowHeight = _item.windowHeight;
			windowBottomLevel = _item.windowBottomLevel;
			windowPosition = _item.windowPosition;
			doorWidth = _item.doorWidth;
			doorHeight = _item.doorHeight;
			doorPosition = _item.doorPosition;
			itemType = _item.roomItem_01.roomItemType;
			itemAlignMode = _item.roomItem_01.roomItemAlignMode;
			// Mini walls are kept only by name, in the same order as the item's list.
			foreach (Wall _wall in _item.miniWalls)
			{
				miniWalls.Add(_wall.name);
			}
			itemPoints_world = _item.itemPoints_world;
			item_center = _item.item_center;
			itemSize = _item.itemSize;
			itemSize_half = _item.itemSize_half;
			miniWalls_withoutTiles = _item.miniWalls_withoutTiles;
			allowLayoutForItem = _item.allowLayoutForItem;
			allowLayoutBehindItem = _item.allowLayoutBehindItem;
			allowLayoutUnderItem = _item.allowLayoutUnderItem;
		}
	}

	[Serializable]
	public class SaveTile
	{
		public string name;
		public SaveTileInCollection tic;
		public string wall;
		public Vector3 position;
		public Vector3 angle;
		public Vector3 scale;
		public string tileType;
		public string borderAlign;
		public bool isBorderDummy;
		public string isSideBorderDummy;
		public bool isOneBorder;
		public bool isOneCornerBorder;
		/// <summary>
		/// The constructor never fills this array, so it stays empty unless it is set elsewhere.
		/// </summary>
		public SaveCornerBorderRect[] cornerBorderRects = new SaveCornerBorderRect[0];
		public string parentBorder;
		public string[] oneBorderTiles = new string[0];
		public string[] oneCornerBorderTiles = new string[0];
		public string[] estrellaTiles = new string[0];
		public float textureAngle;
		public bool isDummy;
		public Vector3 originalPosition = new Vector3();
		public bool croppedByOneBorders = false;
		public bool isOverDecor = false;
		public bool isEstrella = false;
		public string childOverDecor;
		public int pannoIndex;
		public bool isDeletedTile = false;

		public SaveTile() { }

		/// <summary>
		/// Reads tileWall, tic and the transform without null checks, so a tile with no wall or
		/// collection entry cannot be saved. Related tiles are stored by name.
		/// </summary>
		public SaveTile(Tile _tile)
		{
			name = _tile.name;
			wall = _tile.tileWall.name;
			position = _tile.transform.position;
			angle = _tile.transform.eulerAngles;
			scale = _tile.transform.localScale;
			tileType = _tile.tileType.ToString();
			borderAlign = _tile.borderAlign.ToString();
			isBorderDummy = _tile.isBorderDummy;
			// Stored as its ToString text, not as a bool.
			isSideBorderDummy = _tile.isSideBorderDummy.ToString();
			isOneBorder = _tile.isOneBorder;
			isOneCornerBorder = _tile.isOneCornerBorder;
			// With no parent border, an empty string is stored.
			parentBorder = _tile.parentBorder ? _tile.parentBorder.name : string.Empty;
			// Each neighbour list becomes a fixed four-slot array, and missing or null entries
			// become empty strings. For example, a list [A, null] gives ["A", "", "", ""]. A list
			// with more than four entries would index past the array.
			oneBorderTiles = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
			for (int i = 0; i < _tile.oneBorderTiles.Count; i++)
			{
				oneBorderTiles[i] = _tile.oneBorderTiles[i] != null ? _tile.oneBorderTiles[i].name : string.Empty;
			}
			oneCornerBorderTiles = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
			for (int i = 0; i < _tile.oneCornerBorderTiles.Count; i++)
			{
				oneCornerBorderTiles[i] = _tile.oneCornerBorderTiles[i] != null ? _tile.oneCornerBorderTiles[i].name : string.Empty;
			}
			estrellaTiles = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
			for (int i = 0; i < _tile.estrellaTiles.Count; i++)
			{
				estrellaTiles[i] = _tile.estrellaTiles[i] != null ? _tile.estrellaTiles[i].name : string.Empty;
			}
			textureAngle = _tile.textureAngle;
			// The dummy flag comes from the tile's collection entry, not from the tile itself.
			isDummy = _tile.tic.ticIsDummy;
			originalPosition = _tile.originalPosition;
			croppedByOneBorders = _tile.croppedByOneBorders;
			isOverDecor = _tile.isOverDecor;
			isEstrella = _tile.isEstrella;
			childOverDecor = _tile.childOverDecor != null ? _tile.childOverDecor.name : string.Empty;
			pannoIndex = _tile.pannoIndex;
			isDeletedTile = _tile.isDeletedTile;
			// A new SaveTileInCollection is built for each tile, so tiles that share one
			// collection entry each save their own copy.
			tic = new SaveTileInCollection(_tile.tic);
		}
	}
	/// <summary>
	/// A panel grid of pannoCountX by pannoCountY tiles on one wall. Its tiles are saved by name.
	/// </summary>
	[Serializable]
	public class SavePanno
	{
		public string pannoWall;
		public SaveTileInCollection pannoTic;
		public int pannoCountX;
		public int pannoCountY;
		public Vector2 pannoTileSize;
		public string[] pannoTiles = new string[0];
		public string pannoOrientation = string.Empty;

		public SavePanno() { }

		/// <summary>
		/// The wall name, counts, orientation, tile size and collection entry come from the caller,
		/// not from _panno, so the panel itself may be null.
		/// </summary>
		public SavePanno(Panno _panno, string _wall, TileInCollection _tic, int _countX, int _countY, string _orientation, Vector2 _pannoTileSize)
		{
			pannoWall = _wall;
			pannoTic = new SaveTileInCollection(_tic);
			pannoCountX = _countX;
			pannoCountY = _countY;
			pannoOrientation = _orientation;
			pannoTileSize = _pannoTileSize;
			// A null panel or null tile list gives an empty name array. Otherwise the names keep
			// list order, so three tiles give names at indices 0 to 2. Each listed tile must be
			// non-null.
			if (_panno != null && _panno.pannoTiles != null)
			{
				pannoTiles = new string[_panno.pannoTiles.Count];
				for (int i = 0; i < _panno.pannoTiles.Count; i++)
				{
					pannoTiles[i] = _panno.pannoTiles[i].name;
				}
			}
			else
			{
				pannoTiles = new string[0];
			}
		}
	}

	[Serializable]
	public class SaveCornerBorderRect
	{
		public int id;
		public string wall;
		public float xMin;
		public float xMax;
		public float yMin;
		public float yMax;
		public float width;
		public float height;
		public string parentTile;
		public int cornerIndex;

		public SaveCornerBorderRect() { }

		/// <summary>
		/// Both the wall name and the parent tile name come from parentTile, which must be
		/// non-null. The bounds, size, id and corner index are copied as they are.
		/// </summary>
		public SaveCornerBorderRect(CornerBorderRect _rect)
		{
			id = _rect.id;
			wall = _rect.parentTile.tileWall.name;
			xMin = _rect.xMin;
			xMax = _rect.xMax;
			yMin = _rect.yMin;
			yMax = _rect.yMax;
			width = _rect.width;
			height = _rect.height;
			parentTile = _rect.parentTile.name;
			cornerIndex = _rect.cornerIndex;
		}
	}

	/// <summary>
	/// A plain copy of one catalogue tile entry. ticType, ticOrientation and
	/// ticImageStartOrientation are turned into strings.
	/// </summary>
	[Serializable]
	public class SaveTileInCollection
	{
		public string ticName = string.Empty;
		public string ticType = string.Empty;
		public string ticType_russianName = string.Empty;
		public Vector2 ticSize = new Vector2();
		/// <summary>
		/// new float() is simply 0.
		/// </summary>
		public float ticPrice = new float();
		public string ticUnits = string.Empty;
		public int ticCountInBox = 0;
		public float ticLightness = 0;
		public string ticImageUri = string.Empty;
		public string ticImageUri_02 = string.Empty;
		public string ticArticle = string.Empty;
		public string ticID = string.Empty;
		public string ticCollectionIndex = string.Empty;
		public string ticBrandName = string.Empty;
		public string ticCollectionName = string.Empty;
		public bool ticIsDummyTexture = false;
		public string ticOrientation = string.Empty;
		public string ticImageStartOrientation = string.Empty;
		public bool ticIsCreatedByUser = false;
		public bool ticIsClonedBorderOrDecor = false;
		public Vector2 pannoSize = new Vector2();
		public int reserve = 0;

		public SaveTileInCollection() { }

		public SaveTileInCollection(TileInCollection _tic)
		{
			ticName = _tic.ticName;
			ticType = _tic.ticType.ToString();
			ticType_russianName = _tic.ticType_russianName;
			ticSize = _tic.ticSize;
			ticPrice = _tic.ticPrice;
			ticUnits = _tic.ticUnits;
			ticCountInBox = _tic.ticCountInBox;
			ticLightness = _tic.ticLightness;
			// ticImageUri receives the source's ticImageWebUri, while ticImageUri_02 receives the
			// source's ticImageUri, so the field names do not line up across the two classes.
			ticImageUri = _tic.ticImageWebUri;
			ticImageUri_02 = _tic.ticImageUri;
			ticArticle = _tic.ticArticle;
			ticID = _tic.ticID;
			ticCollectionIndex = _tic.ticCollectionIndex;
			ticBrandName = _tic.ticBrandName;
			ticCollectionName = _tic.ticCollectionName;
			ticIsDummyTexture = _tic.ticIsDummyTexture;
			ticOrientation = _tic.ticOrientation.ToString();
			ticIsCreatedByUser = _tic.ticIsCreatedByUser;
			ticIsClonedBorderOrDecor = _tic.ticIsClonedBorderOrDecor;
			pannoSize = _tic.pannoSize;
			// reserve holds the source's ticReserveCountTiles.
			reserve = _tic.ticReserveCountTiles;
			ticImageStartOrientation = _tic.ticImageStartOrientation.ToString();
		}
	}

	/// <summary>
	/// A flattened border row. The row is identified by borderRowID, and its tiles are listed by
	/// name.
	/// </summary>
	[Serializable]
	public class SaveBorderRow
	{
		public string wall;
		public string borderAlign;
		public string tileType;
		public SaveTileInCollection tic;
		public bool isSideBorder;
		public int borderRowID;
		public int borderRowHeightFloor;
		public float borderRow_xMin;
		public float borderRow_xMax;
		public float borderRow_yMin;
		public float borderRow_yMax;
		public float borderRow_width;
		public float borderRow_height;
		public string[] tiles = new string[0];
		public int[] borderCrossesID;

		public SaveBorderRow() { }

		/// <summary>
		/// The wall is read from the first tile, so a row with no tiles throws here. Every tile is
		/// then stored by name in row order.
		/// </summary>
		public SaveBorderRow(BorderRow _borderRow)
		{
			wall = _borderRow.tiles[0].tileWall.name;
			tiles = new string[_borderRow.tiles.Count];
			for (int i = 0; i < _borderRow.tiles.Count; i++)
			{
				tiles[i] = _borderRow.tiles[i].name;
			}
			borderAlign = _borderRow.borderAlign.ToString();
			tileType = _borderRow.tileType.ToString();
			isSideBorder = _borderRow.isSideBorder;
			tic = new SaveTileInCollection(_borderRow.tic);
			borderRowID = _borderRow.borderRowID;
			borderRowHeightFloor = _borderRow.borderRowHeightFloor;
			borderRow_xMin = _borderRow.borderRow_xMin;
			borderRow_xMax = _borderRow.borderRow_xMax;
			borderRow_yMin = _borderRow.borderRow_yMin;
			borderRow_yMax = _borderRow.borderRow_yMax;
			borderRow_width = _borderRow.borderRow_width;
			borderRow_height = _borderRow.borderRow_height;
			// ToArray copies the cross IDs into a new array, so later changes to the row's
			// collection do not reach the saved entry.
			borderCrossesID = _borderRow.borderCrossesID.ToArray();
		}
	}

	/// <summary>
	/// A flattened border cross. Its neighbours and its two rows are stored as integer IDs, and its
	/// dummy tile is stored by name.
	/// </summary>
	[Serializable]
	public class SaveBorderCross
	{
		public string wall;
		public int borderCrossID;
		public Vector4 innerArea;
		public SaveAreaOfBorderCross leftCrossArea;
		public SaveAreaOfBorderCross rightCrossArea;
		public SaveAreaOfBorderCross bottomCrossArea;
		public SaveAreaOfBorderCross topCrossArea;
		public int leftBorderCrossID;
		public int rightBorderCrossID;
		public int bottomBorderCrossID;
		public int topBorderCrossID;
		public int borderRowID_horizontal;
		public int borderRowID_vertical;
		public SaveTileInCollection tic_horizontal;
		public SaveTileInCollection tic_vertical;
		public string dummyTile;

		public SaveBorderCross() { }

		/// <summary>
		/// The wall name and the dummyTile name both come from dummyTile. Both rows are reduced to
		/// their borderRowID. The four side areas, both rows, both collection entries and dummyTile
		/// must all be non-null, because each is read without a check.
		/// </summary>
		public SaveBorderCross(BorderCross _borderCross)
		{
			wall = _borderCross.dummyTile.tileWall.name;
			borderCrossID = _borderCross.borderCrossID;
			innerArea = _borderCross.innerArea;
			leftCrossArea = new SaveAreaOfBorderCross(_borderCross.leftCrossArea);
			rightCrossArea = new SaveAreaOfBorderCross(_borderCross.rightCrossArea);
			bottomCrossArea = new SaveAreaOfBorderCross(_borderCross.bottomCrossArea);
			topCrossArea = new SaveAreaOfBorderCross(_borderCross.topCrossArea);
			leftBorderCrossID = _borderCross.leftBorderCrossID;
			rightBorderCrossID = _borderCross.rightBorderCrossID;
			bottomBorderCrossID = _borderCross.bottomBorderCrossID;
			topBorderCrossID = _borderCross.topBorderCrossID;
			borderRowID_horizontal = _borderCross.borderRow_horizontal.borderRowID;
			borderRowID_vertical = _borderCross.borderRow_vertical.borderRowID;
			tic_horizontal = new SaveTileInCollection(_borderCross.tic_horizontal);
			tic_vertical = new SaveTileInCollection(_borderCross.tic_vertical);
			dummyTile = _borderCross.dummyTile.name;
		}
	}

	/// <summary>
	/// Bounds of one side area of a cross, together with the IDs of the previous and next crosses
	/// and whether the area is filled.
	/// </summary>
	[Serializable]
	public class SaveAreaOfBorderCross
	{
		public float xMin;
		public float xMax;
		public float yMin;
		public float yMax;
		public int prevBorderCrossID;
		public int nextBorderCrossID;
		public bool filled;

		public SaveAreaOfBorderCross() { }

		public SaveAreaOfBorderCross(AreaOfBorderCross _area)
		{
			xMin = _area.xMin;
			xMax = _area.xMax;
			yMin = _area.yMin;
			yMax = _area.yMax;
			prevBorderCrossID = _area.prevBorderCrossID;
			nextBorderCrossID = _area.nextBorderCrossID;
			filled = _area.filled;
		}
	}
}
