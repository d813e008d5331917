/*
 * Holds one tile's state for placement on a wall or floor: references to its collection entry,
 * wall, panel and neighbours, the flags and point lists used when the tile is cropped, and helpers
 * that set its transform and material. TuneMaterialOffsetScale maps the texture onto the tile's
 * scaled size and shifts it when certain neighbour slots are filled. CalcIntervalPoints_Tile
 * builds a closed outline, either from the cropped points or from the unit square grown by half
 * the wall's tile interval. These methods read tic, panno or tileWall, so those must be assigned
 * before they are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
	public Links links;

	public TileInCollection tic;

	public Vector2 tileSize = Vector2.zero;

	public TileType tileType;

	public BorderAlign borderAlign;

	public Wall tileWall;

	public bool waitDelete;

	public List<CornerBorderRect> cornerBorderRects = new List<CornerBorderRect>();

	public bool isBorderDummy;

	public SideBorderDummy isSideBorderDummy;

	public BorderRow borderRow;

	public BorderCross borderCross;

	public float textureAngle;

	public bool isOneBorder;

	public bool isOneCornerBorder;

	/// <summary>
	/// Four slots, all null at first. TuneMaterialOffsetScale checks slot 0 to shift the texture on
	/// X and slot 3 to shift it on Y.
	/// </summary>
	public List<Tile> oneBorderTiles = new List<Tile>(new Tile[4]);

	public List<Tile> oneCornerBorderTiles = new List<Tile>(new Tile[4]);

	public Tile parentBorder;

	public bool isTileHidden;

	public bool isTileSmall;

	public bool isOverDecor;

	public bool isEstrella;

	/// <summary>
	/// Four slots, null until they are filled.
	/// </summary>
	public List<Tile> estrellaTiles = new List<Tile>(new Tile[4]);


	public Tile childOverDecor;

	public Panno panno;

	public bool isDeletedTile;

	public Plane tileWallPlane;

	public MeshFilter meshFilter;


	//Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц

	//Pannos
	public int pannoIndex = -1;

	//Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц




	//Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц
	//Crop
	public bool isTileCropped;
	public List<Wall> intersectWalls_crop = new List<Wall>();
	public List<Plane> areaPlanes_crop = new List<Plane>();
	public List<Plane> wallPlanes_crop = new List<Plane>();
	public bool isTileOutRoom;
	public bool isTileInArea;
	public bool isTileInWall;
	public bool isTileAborted;
	public bool isTileSeparated;
	public bool isTileWithMeshCollider;
	public bool isSpecialCrop;
	public bool needToCrop;
	public List<Line> wallContur = new List<Line>();

	public List<TilePoint> intersectPoints_bottom_crop = new List<TilePoint>();
	public List<TilePoint> innerPoints_bottom_crop = new List<TilePoint>();
	public List<TilePoint> prefinalPoints_bottom_crop = new List<TilePoint>();
	public List<TilePoint> finalPoints_bottom_crop = new List<TilePoint>();

	public List<TilePoint> finalPoints_bottom_separated_01 = new List<TilePoint>();
	public List<TilePoint> finalPoints_bottom_separated_02 = new List<TilePoint>();


	//Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц-Ц



	public List<Vector3> intervalPoints = new List<Vector3>();
	public List<SegmentForIntervals> intervalSegments = new List<SegmentForIntervals>();


	public List<TilePoint> tilePoints_vertices = new List<TilePoint>();
	public List<TilePoint> tilePoints_edges = new List<TilePoint>();
	public List<TilePoint> tilePoints_inner = new List<TilePoint>();
	public List<TilePoint> tilePoint_resultNew = new List<TilePoint>();

	public List<Vector3> originalVertices_withoutClones_crop = new List<Vector3>();

	public List<TilePoint> originalPoints_bottom_crop = new List<TilePoint>();

	public List<Line> originalEdges_bottom_crop = new List<Line>();



	public bool croppedByOneBorders;

	public BorderAlign borderAlign_crop;

	/// <summary>
	/// Allocated in Awake with four entries, all false.
	/// </summary>
	public bool[] croppedSides;

	public bool allowScrap = true;



	public Mesh originalMesh_crop;

	public Vector3 originalPosition;



	public Hull hull_crop;



	/// <summary>
	/// Needs an active scene object named Links that has a Links component. GameObject.Find returns
	/// null otherwise, and the GetComponent call then throws.
	/// </summary>
	void Awake()
	{
		croppedSides = new bool[4];

		pannoIndex = -1;

		links = GameObject.Find("Links").GetComponent<Links>();

		meshFilter = GetComponent<MeshFilter>();
	}

	/// <summary>
	/// Sets the texture tiling to the ratio of the tile's local scale to its unscaled size, so a
	/// tile scaled to half its nominal width shows half the texture across. It then writes the full
	/// local scale to the shader's _Scale vector, with w set to 0.
	/// </summary>
	public void TuneMaterialOffsetScale()
	{
		float _tileWidth = 1.0f;
		float _tileHeight = 1.0f;
		float _offsetX_01 = 0.0f;
		float _offsetY_01 = 0.0f;
		Vector2 _scale = Vector2.zero;
		Vector2 _offset = Vector2.zero;

		// The panel's tile size is used only when a panno is set and its size is non-zero.
		// Otherwise the collection entry's size is used, so tic must be assigned in that case.
		Vector2 _originalTileSize = panno != null && panno.pannoTileSize != Vector2.zero ? panno.pannoTileSize : tic.ticSize;
		
		// Example: a local scale of 0.3 against a nominal width of 0.6 gives a texture scale of
		// 0.5.
		_tileWidth = transform.localScale.x / _originalTileSize.x;
		_tileHeight = transform.localScale.y / _originalTileSize.y;

		_scale = new Vector2( _tileWidth, _tileHeight );

		for( int i = 0; i < oneBorderTiles.Count; i++ )
		{	
			if( oneBorderTiles[i] != null )
			{
				// With a neighbour in slot 0, the offset becomes minus the scale, for example −0.5
				// in the case above, so the texture shifts by one tile width. Slot 3 does the same
				// on Y, and slots 1 and 2 do not affect the offset.
				if( i == 0 )
				{
					_offsetX_01 = _tileWidth * -1.0f;
				}

				if( i == 3 )
				{
					_offsetY_01 = _tileHeight * -1.0f;
				}
			}
		}

		_offset = new Vector2( _offsetX_01, _offsetY_01 );

		// Unity's bool conversion is false when no shared material is assigned. Writes go through
		// .material, which gives the renderer its own material instance, so each write is made
		// only when the value actually differs.
		if( (bool)GetComponent<Renderer>().sharedMaterial )
		{
			if( GetComponent<Renderer>().sharedMaterial.mainTextureScale != _scale )
			{
				GetComponent<Renderer>().material.mainTextureScale = _scale;
			}

			if( GetComponent<Renderer>().sharedMaterial.mainTextureOffset != _offset )
			{
				GetComponent<Renderer>().material.mainTextureOffset = _offset;
			}
		}	


		(GetComponent<MeshRenderer>()).material.SetVector("_Scale", new Vector4(transform.localScale.x, transform.localScale.y, transform.localScale.z, 0));
	}

	public void SetScale( Vector3 _scale )
	{
		transform.localScale = _scale;
	}

	public void SetPosition( Vector3 _position )
	{
		transform.position = _position;
	}

	public void SetLocalPosition( Vector3 _localPosition )
	{
		transform.localPosition = _localPosition;
	}

	public void SetSharedMaterial( Material _material )
	{
		GetComponent<Renderer>().sharedMaterial = _material;
	}

	/// <summary>
	/// Any orientation other than Horizontal takes the vertical materials. The floor variants are
	/// chosen by tileWall.isFloor, so tileWall must be set.
	/// </summary>
	public void SetSharedMaterial( TileInCollection _tic, LayoutOrientation _orientation )
	{
		if( _orientation == LayoutOrientation.Horizontal )
		{
			if( tileWall.isFloor )
			{
				GetComponent<Renderer>().sharedMaterial = _tic.ticMaterial_horizontal_floor;
			}

			else
			{
				GetComponent<Renderer>().sharedMaterial = _tic.ticMaterial_horizontal;
			}
		}

		else
		{
			if( tileWall.isFloor )
			{
				GetComponent<Renderer>().sharedMaterial = _tic.ticMaterial_vertical_floor;
			}

			else
			{
				GetComponent<Renderer>().sharedMaterial = _tic.ticMaterial_vertical;
			}
		}
	}

	/// <summary>
	/// True only for the four side alignments; every other BorderAlign value returns false.
	/// </summary>
	public bool CheckIsSideBorderTile()
	{
		if( borderAlign == BorderAlign.LeftBorder || borderAlign == BorderAlign.RightBorder || borderAlign == BorderAlign.BottomBorder || borderAlign == BorderAlign.TopBorder )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Rebuilds intervalPoints and intervalSegments from scratch. A cropped tile reuses its final
	/// crop points as they are, while an uncropped tile uses its local unit square.
	/// </summary>
	public void CalcIntervalPoints_Tile()
	{
		intervalPoints.Clear();
		intervalSegments.Clear();

		if( isTileCropped )
		{
			foreach( TilePoint _point in finalPoints_bottom_crop )
			{
				Vector3 _pointPosition = _point.position;

				intervalPoints.Add( _pointPosition );
			}
		}

		else
		{
			// Dividing by the local scale makes the outward offset equal half the interval after
			// TransformPoint. For example, an interval of 0.002 with a scale of 0.2 gives 0.005
			// locally, which scales back to 0.001 when the parents add no scale.
			float _xOffset = tileWall.tilesInterval / 2.0f / transform.localScale.x;
			float _yOffset = tileWall.tilesInterval / 2.0f / transform.localScale.y;

			// The points run counter-clockwise from the lower left, all at local Z −1.
			intervalPoints.Add( new Vector3( -_xOffset, -_yOffset, -1.0f ) );	//PointPosition.LeftBottom
			intervalPoints.Add( new Vector3( 1.0f + _xOffset, -_yOffset, -1.0f ) );	//PointPosition.RightBottom
			intervalPoints.Add( new Vector3( 1.0f + _xOffset, 1.0f + _yOffset, -1.0f ) );	//PointPosition.RightTop
			intervalPoints.Add( new Vector3( -_xOffset, 1.0f + _yOffset, -1.0f ) );	//PointPosition.LeftTop

			for( int j = 0; j < intervalPoints.Count; j++ )
			{
				intervalPoints[j] = transform.TransformPoint( intervalPoints[j] );
			}
		}

		// Each point is joined to the next, and the last back to the first, so four points give
		// four segments. An empty cropped list gives no segments, and a single point gives one
		// segment from that point to itself.
		for( int k = 0; k < intervalPoints.Count; k++ )
		{
			Vector3 _intervalPointVector = intervalPoints[k];
			Vector3 _nextIntervalPointVector = intervalPoints[0];
			
			if( k < intervalPoints.Count - 1 )
			{
				_nextIntervalPointVector = intervalPoints[k+1];
			}

			SegmentForIntervals _intervalSegment = new SegmentForIntervals( _intervalPointVector, _nextIntervalPointVector, this );

			intervalSegments.Add( _intervalSegment );
		}
	}

	public void SetOriginalPosition( Vector3 _value )
	{
		originalPosition = _value;
	}
}
