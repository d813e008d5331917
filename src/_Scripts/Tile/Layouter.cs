/*
 * Lays tiles out over a room's walls and handles dropping a dragged tile onto a wall or tile.
 * CreateLayoutForRoom_someWalls picks the walls for a LayoutReason and calls FillWall on each.
 * FillWall chooses a tile type and builds rows with FillRow; in bathroom mode it then swaps upper
 * tiles for a second tile and inserts a middle border. FillRow and FillWall share the
 * onOverLimit_x and onOverLimit_y fields to know when a row or the wall is full. Update and
 * ProcessLateUpdate run every frame: they flag a budget recalculation when tile roots rotate,
 * combine tiles, and rebuild interval lines after a layout. onCreateAutoLayout blocks a second
 * layout from starting while one is running.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
    #region automated
    [HideInInspector]
    public List<TileInCollection> decors = new List<TileInCollection>();
    [HideInInspector]
    public List<TileInCollection> faces = new List<TileInCollection>();
    [HideInInspector]
    public List<TileInCollection> borders = new List<TileInCollection>();
    [HideInInspector]
    public List<TileInCollection> floors = new List<TileInCollection>();
    [HideInInspector]
    public List<TileInCollection> hBorders = new List<TileInCollection>();
    [HideInInspector]
    public List<TileInCollection> vBorders = new List<TileInCollection>();
    public List<UsedTic> usedTics = new List<UsedTic>();

    public List<Color> tilesIntervalColors = new List<Color>();
    private float cornerBorderOffset = 0.004f;
    /// <summary>
    /// Height above the first wall's tilesRoot_yMin. In bathroom layouts, face tiles at or above it
    /// are replaced with the second tile.
    /// </summary>
    private float defaultMiddleBorderHeight = 0.6f;



    // Эти два поля сделаны для работы функции ApplyMovedTic, котороая заменяет объект и её очень тяжело переделать под другой формат - однако если
    // потребуется перелопатить всю логику под движение массива плиток, то можно будет заменить эти переменные на список массивов. Кроме придтся переделать
    // всю функцию ApplyMovedTic.
    [HideInInspector]
    public Tile movedTile;
    /// <summary>
    /// After each drop, ApplyMovedTic resets this to a new empty TileInCollection rather than to
    /// null.
    /// </summary>
    public TileInCollection movedTic = new TileInCollection();

    List<Wall> wallsWithRemovedBorder = new List<Wall>();

    public List<Texture2D> tileColorIcons = new List<Texture2D>();

    public List<GameObject> combinedTiles_source = new List<GameObject>();
    public List<GameObject> combinedTiles_result = new List<GameObject>();
    /// <summary>
    /// Seconds that must pass after decombineActionLastTime before Update starts combining tiles
    /// again.
    /// </summary>
    float combineInterval = 0.5f;
    #endregion

    public Links links;
    public float minTileWidthHeight;
    public float tileDepth;
    public float tilesOffset;
    public float generalTilesInterval;
    public Mesh fullTile_mesh;
    public bool isFirstAutoLayout;
    /// <summary>
    /// Set for the whole of CreateLayoutForRoom_someWalls. A call made while it is true returns
    /// early, after only resetting the reserve counts.
    /// </summary>
    public bool onCreateAutoLayout;
    /// <summary>
    /// Set by FillRow when the last tile in a row reaches tilesRoot_xMax. It ends that row's loop.
    /// </summary>
    bool onOverLimit_x;
    /// <summary>
    /// Set by FillRow when any tile in the row reaches tilesRoot_yMax. FillWall reads it to stop
    /// adding rows, then clears it.
    /// </summary>
    bool onOverLimit_y;
    [HideInInspector]
    public float lastChangeTilesInvervalTime = 0;
    
    public bool allowAutoCrop = false;
	// Если значение равно true, тогда работа методов GetWallsForCalcBudget (для изменения значений reserveCountTics) и UpdateCroppingOfTilesForWall
    // (для оптимизированного кропа) будут улучшены - на случай если потребуется кропать плитки.
	List<Tile> createdTiles_restore = new List<Tile>();

    public GameObject localGO_crop;
    public bool firstLayoutDone;



    #region legacy    
    public Material tileMaterial_mat;
    public Material tileMaterial_gloss;
    public Material tileMaterial_mat_floor;
    public Material tileMaterial_gloss_floor;

    public Material tileMaterial_oldGraphic_01;
    public Material tileMaterial_oldGraphic_02;
    public Material tileMaterial_newGraphic_mat;
    public Material tileMaterial_newGraphic_gloss;
    public Material tileMaterial_newGraphic_mat_floor;
    public Material tileMaterial_newGraphic_glass_floor;

    public Material cornerBorderCubeMaterial;
    #endregion
    public bool resetLayoutFull;
    bool insertBorderToWallsWithRemovedBorder;

    public Tile selectedTile;
    public Wall selectedWall;

    public Material movedMaterial;
    public Texture2D movedTexture;

    [HideInInspector]
    public bool need_updateTilesIntervals;
    /// <summary>
    /// ProcessLateUpdate rebuilds interval lines only once more than 2 frames have passed since
    /// this frame. For example, stored at frame 100, the rebuild happens at frame 103.
    /// </summary>
    [HideInInspector]
    public int need_updateTilesIntervals_frame;
    
    public bool applyForAllWalls_resetLayout;
    public bool applyForAllWalls_replaceTilesByOtherSize;
    public bool applyForAllWalls_turnLayoutOrientation;
    public bool applyForAllWalls_setTilesIntervals;
    public bool applyForAllWalls_moveTiles;

    /// <summary>
    /// Update compares this with the current rotation state and flags a budget recalculation only
    /// when the two differ.
    /// </summary>
    public bool layoutRotated;
    bool tilesCombined;
    float decombineActionLastTime;
    public bool decombineActionButtonUsed;
    #region LayoutAlgorithms
    #region Update
    void Update()
    {
        bool isRotated = false;
        // Checks every wall, mini walls included. The loop stops at the first wall whose
        // tilesRootCurrentAngle fails the Tools.Apr check against 0.
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
        {
            if (!Tools.Apr(wall.tilesRootCurrentAngle, 0, 1)) // 1 is a magic angle appeared during the wall movement
            {
                isRotated = true;
                break;
            }
        }
        // The recalculation is requested only on a change of state, so a layout that stays rotated
        // does not flag the budget every frame.
        if (layoutRotated != isRotated)
        {
            layoutRotated = isRotated;
            links.budgeter.TurnNeedCalculateBudget(true);
        }

        // The flag is cleared only once both the left and right mouse buttons are released.
        if(!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
        {
            decombineActionButtonUsed = false;
        }

        // Combining resumes combineInterval seconds after the last decombine action, and only if
        // graphics settings allow it. For example, if the last action was at 10.0 s,
        // CombineTiles(false) is called every frame once real time passes 10.5 s.
        if (Time.realtimeSinceStartup - decombineActionLastTime > combineInterval && links.graphicsSettingsManager.allowCombineTiles)
        {
            CombineTiles(false);
        }
    }
    #endregion
    #region ProcessLateUpdate
    public void ProcessLateUpdate()
    {
        // While the edit window is open and an update is pending, the old interval lines and tile
        // frame are deleted each frame until the rebuild below. This step reads selectedWall, so
        // it must be set.
        if (need_updateTilesIntervals && links.guiManager.onShowEditWallLayoutWindow)
        {
            if (selectedWall.intervalLines.Count > 0)
            {
                selectedWall.DeleteIntervalLines();
            }
            if (selectedTile)
            {
                selectedTile.tileWall.DeleteFrameLinesToTile();
            }
        }
        if (need_updateTilesIntervals && Time.frameCount - need_updateTilesIntervals_frame > 2)
        {
            // Interval points are recomputed for every wall before any lines are drawn from them.
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
            {
                wall.CalcIntervalPoints(true);
            }
            // With the edit window open, lines are drawn only for the selected wall and the
            // selected tile's frame. Otherwise they are drawn for mini walls only.
            if (links.guiManager.onShowEditWallLayoutWindow)
            {
                if (links.graphicsSettingsManager.intervalsAsTexture)
                {
                    selectedWall.CreateIntervalLinesForWall(links.exporter.intervalLineMat, selectedWall.tilesInterval);
                    if (selectedTile)
                    {
                        selectedTile.tileWall.CreateFrameLinesForTile(selectedTile, links.exporter.frameLineMat);
                    }
                }
            }
            else
            {
                if (links.graphicsSettingsManager.intervalsAsTexture)
                {
                    foreach (Wall miniWall in links.roomCreator.GetWalls(GetWallsMode.Mini))
                    {
                        miniWall.CreateIntervalLinesForWall(links.exporter.intervalLineMat, miniWall.tilesInterval);
                    }
                    // The frame goes on the selected tile only when that tile lies on a mini wall.
                    // Otherwise walls[0] is asked to draw with a null tile.
                    if (selectedTile && selectedTile.tileWall.isMiniWall)
                    {
                        selectedTile.tileWall.CreateFrameLinesForTile(selectedTile, links.exporter.frameLineMat);
                    }
                    else if (links.roomCreator.walls.Count > 0)
                    {
                        links.roomCreator.walls[0].CreateFrameLinesForTile(null, links.exporter.frameLineMat);
                    }
                }
            }
            // Clearing the flag makes the rebuild happen once per request.
            TurnNeedCalculateTilesIntervals(false);
        }
    }
    #endregion
    #region CreateLayoutForRoom
    /// <summary>
    /// Passing null makes CreateLayoutForRoom_someWalls choose the walls from the reason.
    /// </summary>
    public void CreateLayoutForRoom_room(LayoutReason _reason)
    {
        CreateLayoutForRoom_someWalls(_reason, null);
    }

    public void CreateLayoutForRoom_oneWall(LayoutReason _reason, Wall _wall)
    {
        List<Wall> chosenWalls = new List<Wall>();
        chosenWalls.Add(_wall);
        CreateLayoutForRoom_someWalls(_reason, chosenWalls);
    }

    public void CreateLayoutForRoom_someWalls(LayoutReason _reason, List<Wall> _walls)
    {
        // This runs before the guard, so the reserve counts are reset even when a layout is
        // already running.
        links.budgeter.ResetReserveCounts();
        if (onCreateAutoLayout)
        {
            return;
        }
        // When a global other-size tile exists, FillWall receives it for every wall, and it
        // overrides the usual tile choice.
        TileInCollection tic_otherSize = null;
        if (TileInCollection.Exists(links.guiManager.tic_otherSize_global))
        {
            tic_otherSize = links.guiManager.tic_otherSize_global;
        }

        List<Wall> wallsForLayout = new List<Wall>();
        // An explicit list is used as-is, and the reason is ignored when choosing walls.
        if (_walls != null)
        {
            wallsForLayout = _walls;
        }
        else
        {
            // A reason not handled here leaves the list empty. The wait window, layers, selection
            // and flags below are still processed.
            if (_reason == LayoutReason.ChangeTic)
            {
                // For ChangeTic, selectedTile must be set, because its wall decides between the
                // floor and the walls.
                if (selectedTile.tileWall.isFloor)
                {
                    wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.Floor);
                }
                else
                {
                    wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini);
                }
            }
            if (_reason == LayoutReason.OpenCardPlateContextItem)
            {
                wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);
            }
            if (_reason == LayoutReason.ResetLayoutToNull)
            {
                wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);
            }
            if (_reason == LayoutReason.ResetLayoutToStandart)
            {
                wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);
            }
            if (_reason == LayoutReason.TurnOrientation)
            {
                wallsForLayout = links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini);
            }
        }

        onCreateAutoLayout = true;
		// Outside the edit window, camera_in is turned off while tiles are rebuilt. It is turned
		// back on after the layout finishes.
		if (!links.guiManager.onShowEditWallLayoutWindow)
		{
			if (links.cameraManager.camera_in.enabled)
			{
				links.cameraManager.SetCameraInEnabled(false);
			}
		}

        links.guiManager.OpenWaitWindow(Translator.GetString("Идёт укладка плитки"));
        // On first open and on both resets, the floor and ceiling get their interval colours back.
        if (_reason == LayoutReason.OpenCardPlateContextItem || 
			_reason == LayoutReason.ResetLayoutToStandart || 
			_reason == LayoutReason.ResetLayoutToNull)
        {
            if (links.roomCreator.floor)
            {
                links.roomCreator.floor.SetWallColor(links.roomCreator.floor.tilesIntervalColor);
            }
            if (links.roomCreator.ceil)
            {
                links.roomCreator.ceil.SetWallColor(links.roomCreator.ceil.tilesIntervalColor);
            }
            // Orientation is set before FillWall runs, because FillWall reads layoutOrientation
            // when it picks the tile. Bathroom walls go vertical, other rooms horizontal.
            if (_reason == LayoutReason.OpenCardPlateContextItem)
            {
                foreach (Wall wall in wallsForLayout)
                {
                    if (links.roomCreator.roomMode == RoomMode.Bathroom)
                    {
                        wall.layoutOrientation = LayoutOrientation.Vertical;
                    }
                    else
                    {
                        wall.layoutOrientation = LayoutOrientation.Horizontal;
                    }
                }
            }
        }

        CheckItemsAreas(); // проёмы известны до раскладки: их плитку режет обрезка
        foreach (Wall wall in wallsForLayout)
        {
            // Mini walls whose index the owning item lists in miniWalls_withoutTiles are left
            // without tiles.
            if (wall.isMiniWall && wall.miniWall_item.miniWalls_withoutTiles.Contains(wall.miniWallIndex))
            {
                continue;
            }
            FillWall(wall, tic_otherSize, _reason);
        }

        // Null entries are cleared from the walls' tiles and from usedTics once every wall has
        // been filled.
        ClearNullsTilesInWalls();
        ClearNullsInUsedTics();

        if (links.guiManager.onShowEditWallLayoutWindow)
        {
            foreach (Wall wall in wallsForLayout)
            {
                if (wall.isFloor)
                {
                    links.general.SetLayerForWall(wall, "Floor", true);
                }
                else
                {
                    links.general.SetLayerForWall(wall, "Wall", true);
                }
            }
            // The selected wall is moved to its own "CurrentWall" layer after the other walls get
            // theirs.
            links.general.SetLayerForWall(selectedWall, "CurrentWall", false);
            SelectDefaultTile();
        }
        else
        {
            SelectDefaultTile();
        }
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);

        links.general.SetNeedResetLayout(false);
        onCreateAutoLayout = false;
		// During a load, the wait window stays open here.
		if (!links.saver.onLoad)
		{
			links.guiManager.CloseWaitWindow();
		}
		if (!links.guiManager.onShowEditWallLayoutWindow)
		{
			if (!links.cameraManager.camera_in.enabled)
			{
				links.cameraManager.SetCameraInEnabled(true);
			}
		}

		// Only the first-open reason ends the first auto layout. In the MainOnline state it also
		// marks the first layout as finished.
		if (_reason == LayoutReason.OpenCardPlateContextItem)
		{
			isFirstAutoLayout = false;
			if (links.general.currentState == SanvizState.MainOnline)
			{
				links.general.firstLayoutFinished = true;
			}
		}
        firstLayoutDone = true;
    }

    #endregion
    #region FillWall
    /// <summary>
    /// The tile comes from the first case that applies. An explicit _tic is used first. Otherwise a
    /// full reset, or a first open in PC or Online mode, uses the parser defaults. For
    /// TurnOrientation, PC and Online keep the wall's current face tile, while other modes take the
    /// dark default of the wall's collection. Any other reason takes the dark default of
    /// parser.selectedCollection.
    /// </summary>
    public void FillWall(Wall _wall, TileInCollection _tic, LayoutReason _reason)
    {
        Collection actualCollectionForWall = null;
        Collection addHorizColl = null;
        TileInCollection actualTic = null;
        TileInCollection bathTile_tic = null;

        if (_tic == null)
        {
            if (resetLayoutFull || 
				(_reason == LayoutReason.OpenCardPlateContextItem && 
				(links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)))
            {
                if (_wall.isFloor)
                {
                    actualTic = links.parser.defaultFloorTic;
                }
                else
                {
                    actualTic = links.parser.defaultFaceTic;
                }
            }
            else
            {
                if (_reason == LayoutReason.TurnOrientation)
                {
                    if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
                    {
                        actualTic = GetActualFaceTicForWall(_wall);
                    }
                    else
                    {
                        actualCollectionForWall = GetActualCollectionForWall(_wall);
                        actualTic = GetDefatultTic(
                            _wall.isFloor ? TicType.Floor : TicType.Face, 
                            _wall.layoutOrientation, 
                            TicLightness.Dark, 
                            actualCollectionForWall);
                    }
                }
                else
                {
                    actualCollectionForWall = links.parser.selectedCollection;
                    actualTic = GetDefatultTic(
                        _wall.isFloor ? TicType.Floor : TicType.Face, 
                        _wall.layoutOrientation, 
                        TicLightness.Dark, 
                        actualCollectionForWall);
                }
            }
        }
        else
        {
            actualTic = _tic;
        }
        // If nothing was found, the floor or face default from the parser is used.
        if (actualTic == null)
        {
            if (_wall.isFloor)
            {
                actualTic = links.parser.defaultFloorTic;
            }
            else
            {
                actualTic = links.parser.defaultFaceTic;
            }
        }
        actualTic = links.parser.GetHorizontalVerticalTic(actualTic, _wall.layoutOrientation, actualTic.ticType);
        // A near-zero tile size makes the method return before ClearLayoutForWall, so the old
        // tiles stay. For example, a size of (0.05, 0.04) sums to 0.09, which is below 0.1.
        if (actualTic.ticSize.x + actualTic.ticSize.y < 0.1f)
        {
            return;
        }

        ClearLayoutForWall(_wall, true);
        onOverLimit_y = false;
        // The first tile is inset by one interval from the bottom-left corner. For example, xMin 0
        // with interval 0.002 starts it at x 0.002.
        Vector3 newLocalPos = new Vector3(
            _wall.tilesRoot_xMin + _wall.tilesInterval,
            _wall.tilesRoot_yMin + _wall.tilesInterval,
            0);
        // Rows are added until FillRow reports that the top was reached. The row that reaches the
        // top is kept, and the flag is cleared for the next wall.
        while (!onOverLimit_y)
        {
            newLocalPos = FillRow(_wall, newLocalPos, actualTic);
            if (onOverLimit_y)
            {
                onOverLimit_y = false;
                break;
            }
        }

        if (links.roomCreator.roomMode == RoomMode.Bathroom)
        {
            if (_reason == LayoutReason.OpenCardPlateContextItem || 
				_reason == LayoutReason.ResetLayoutToStandart ||
				(_reason == LayoutReason.TurnOrientation && 
                (links.guiManager.guiMode == GUIMode.VR ||
				links.guiManager.guiMode == GUIMode.Mobile)))
            {
                // Dummy tiles and floors get no second tile and no border.
                if (!actualTic.ticIsDummy && !_wall.isFloor)
                {
                    // The second tile is searched for in the collection of the chosen tile, found
                    // by name and brand. If no such collection is found, the selected collection
                    // is used.
                    addHorizColl = links.parser.GetCollectionByNameAndBrand(
                        actualTic.ticCollectionName,
                        actualTic.ticBrandName,
                        Parser.GetAllCollectionsForBrands(links.parser.brands));
                    if (addHorizColl == null)
                    {
                        addHorizColl = links.parser.selectedCollection;
                    }

                    // Candidates are face or floor tiles of exactly the same size, other than the
                    // chosen one.
                    List<TileInCollection> ticsInOneCollectionWithAddWall = new List<TileInCollection>();
                    foreach (TileInCollection tic in addHorizColl.tics)
                    {
                        if (tic != actualTic)
                        {
                            if (tic.ticSize == actualTic.ticSize)
                            {
                                if (tic.ticType == TicType.Face ||
                                    tic.ticType == TicType.Floor)
                                {
                                    ticsInOneCollectionWithAddWall.Add(tic);
                                }
                            }
                        }
                    }
                    // The candidate with the highest ticLightness wins. On a tie, the earlier one
                    // is kept.
                    foreach (TileInCollection finalTic in ticsInOneCollectionWithAddWall)
                    {
                        if (bathTile_tic == null)
                        {
                            bathTile_tic = finalTic;
                        }
                        else
                        {
                            if (finalTic.ticLightness > bathTile_tic.ticLightness)
                            {
                                bathTile_tic = finalTic;
                            }
                        }
                    }
                    if (bathTile_tic != null)
                    {
                        foreach (Tile tile in _wall.tiles)
                        {
                            if (tile.tileType == TileType.Face_01)
                            {
                                // The height is measured from the first entry of the Walls list,
                                // so every wall shares one boundary. At least one wall must exist.
                                // For example, with yMin 0, Face_01 tiles whose local y is 0.6 or
                                // more become Face_02.
                                if (Tools.MoreEqual_01(tile.transform.localPosition.y, links.roomCreator.GetWalls(GetWallsMode.Walls)[0].tilesRoot_yMin + defaultMiddleBorderHeight))
                                {
                                    ReplaceTileTIC(tile, null, bathTile_tic, null, TileType.Face_02, false);
                                }
                            }
                        }
                    }
                    
                    // Only full walls get the border. The collection passed here stays null when
                    // the tile came from _tic or from the parser defaults.
                    if (!_wall.isMiniWall && !_wall.isFloor)
                    {
                        TileInCollection borderTic_hor = GetDefatultTic(TicType.Border, LayoutOrientation.Horizontal, TicLightness.None, actualCollectionForWall);
                        if (borderTic_hor != null)
                        {
                            InsertHorizontalBorderRow(
                                BorderAlign.MiddleHorizontalBorder,
                                borderTic_hor,
                                null, _wall, -1);
                        }
                    }
                }
            }
        }

		// Cropping runs last, so it sees the tiles after the bathroom replacements and the border.
		if (allowAutoCrop)
		{
			UpdateCroppingOfTilesForWall(_wall, false, new int[] { 0, 1, 2, 3 });
		}
    }

    /// <summary>
    /// Creates tiles left to right at a fixed step of ticSize.x plus the interval, and returns the
    /// start position of the next row. For example, a width of 0.3 with an interval of 0.002 places
    /// tiles at x 0.002, 0.304, 0.606 and so on.
    /// </summary>
    Vector3 FillRow(Wall _wall, Vector3 _startPos, TileInCollection _tic)
    {
        onOverLimit_x = false;
        List<Tile> createdTilesForRow = new List<Tile>();
        while (!onOverLimit_x)
        {
            Tile tile = CreateTile(_wall, _tic, _startPos, TileType.None);
            createdTilesForRow.Add(tile);
            float tile_x_max = tile.transform.localPosition.x + tile.transform.localScale.x;
            float tile_y_max = tile.transform.localPosition.y + tile.transform.localScale.y;
            float wall_x_max = _wall.tilesRoot_xMax;
            float wall_y_max = _wall.tilesRoot_yMax;
            // The edge check uses the tile's localScale, while the step uses ticSize. The tile
            // that crosses xMax is still created and overhangs before the row ends.
            if (Tools.MoreEqual_01(tile_x_max, wall_x_max))
            {
                onOverLimit_x = true;
            }
            // The top check runs on every tile, so any tile in the row reaching yMax marks this
            // row as the last one.
            if (Tools.MoreEqual_01(tile_y_max, wall_y_max))
            {
                onOverLimit_y = true;
            }
            _startPos = new Vector3(
                _startPos.x + _tic.ticSize.x + _wall.tilesInterval,
                _startPos.y,
                0);
        }
        if (onOverLimit_x)
        {
            // The next row starts back at the left inset, one tile height plus one interval
            // higher.
            _startPos = new Vector3(
                _wall.tilesRoot_xMin + _wall.tilesInterval,
                _startPos.y + _tic.ticSize.y + _wall.tilesInterval,
                0);
            onOverLimit_x = false;
        }
        return _startPos;
    }
    #endregion
#endregion

    #region ApplyMovedTic

    /// <summary>
    /// The incoming _hitMouse value is replaced by the out argument of the raycast. The layer mask
    /// is the selected wall's layer while the edit window is open, and the Tile, BoxTile and Floor
    /// layers otherwise.
    /// </summary>
    public void ApplyMovedTic(Ray _rayMouse, RaycastHit _hitMouse, bool _isMouseInViewport)
    {
        bool clickOnCornetCube = false;
        Tile hitTile = null;
        Wall hitWall = null;
        if (Physics.Raycast(_rayMouse, out _hitMouse, Mathf.Infinity, links.guiManager.onShowEditWallLayoutWindow ? (1 << selectedWall.gameObject.layer) : ((1 << LayerMask.NameToLayer("Tile")) | (1 << LayerMask.NameToLayer("BoxTile")) | (1 << LayerMask.NameToLayer("Floor")))))
        {
            hitTile = _hitMouse.transform.GetComponent<Tile>();
            hitWall = _hitMouse.transform.GetComponent<Wall>();

            // Corner border cubes are named with a "CornetBorderCube_" prefix followed by the wall
            // name. The wall is found by that name, and the hit counts as a wall hit, not a tile
            // hit.
            if (_hitMouse.transform.name.Contains("CornetBorderCube"))
            {
                string wallName = _hitMouse.transform.name.Replace("CornetBorderCube_", string.Empty);
                foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
                {
                    if (wall.name == wallName)
                    {
                        clickOnCornetCube = true;
                        hitTile = null;
                        hitWall = wall;
                        break;
                    }
                }
            }
        }
        // Hidden tiles are treated as no hit, so nothing is applied to them or selected.
        if (hitTile && hitTile.isTileHidden)
        {
            hitTile = null;
        }
        if (!links.inputManager.isMouseOverPalette)
        {
            if (_isMouseInViewport)
            {
                if (hitTile || hitWall)
                {
                    // Dropping a tile moves the tutorial from the FirstMoveTile tip to ChangeRoom,
                    // and from the MoveTile tip to ContextMenu.
                    if (links.guiManager.currentLearntip == Learntip.FirstMoveTile)
                    {
                        links.guiManager.ChangeCurrentLearntip(Learntip.ChangeRoom);
                    }
                    if (links.guiManager.currentLearntip == Learntip.MoveTile)
                    {
                        links.guiManager.ChangeCurrentLearntip(Learntip.ContextMenu);
                    }
                    ApplyMovedTicToTileOrWall(hitWall, hitTile, _hitMouse, clickOnCornetCube);
                }
            }
            // Selection happens whenever a visible tile was hit off the palette, even if the mouse
            // is outside the viewport.
            if (hitTile != null)
            {
                SelectTile(hitTile);
            }
        }
        // The drag state is cleared on every call, hit or not.
        movedTile = null;
        movedTic = new TileInCollection();
    }
    #endregion
}
