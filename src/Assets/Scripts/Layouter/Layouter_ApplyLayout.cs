/*
 * Builds and maintains the tile layout on room walls: border geometry, tile catalogue preparation,
 * bookkeeping of used tiles, item areas that tiles must avoid, and moving or rotating a wall's
 * whole tile set. Border crosses are rectangles in tilesRoot-local space, with innerArea read as
 * xMin, yMin, xMax, yMax. Neighbouring crosses and the wall's tilesRoot limits give the extent of
 * each border row, and each cross gets one dummy tile registered in its horizontal border row.
 * Every edit of tiles or usedTics raises the budgeter's recalculation flag. Moves and rotations
 * decombine tiles, reposition them, then recompute border rectangles or root limits before
 * re-cropping on all four sides.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
    /// <summary>
    /// Fills a border cross's inner rectangle with one dummy tile and links the dummy both ways:
    /// the cross's dummyTile points to the tile, and the tile sits in the cross's horizontal border
    /// row. For innerArea (10, 20, 12, 23) the tile sits at (10, 20, 0) with scale (2, 3,
    /// tileDepth).
    /// </summary>
    void CreateBorderDummy(BorderCross _borderCross, Wall _wall, int _layer)
    {
        bool isSideBorderDummy = false;

        // The dummy counts as a side-border dummy when either of the two rows crossing here runs
        // along a wall side.
        if (_borderCross.borderRow_vertical.isSideBorder
            || _borderCross.borderRow_horizontal.isSideBorder)
        {
            isSideBorderDummy = true;
        }

        Vector3 dummyPosition = new Vector3(
            _borderCross.innerArea[0],
            _borderCross.innerArea[1],
            0f);

        // The tile is created as TileType.None and only then retyped, so the horizontal type and
        // material are set here rather than taken from creation.
        Tile tile = CreateTile(_wall, _borderCross.tic_horizontal, dummyPosition, TileType.None, isSideBorderDummy, false, false);
        tile.tileType = TileType.HorizontalBorder;
        tile.SetSharedMaterial(tile.tic, LayoutOrientation.Horizontal);
        tile.gameObject.layer = _layer;
        tile.isBorderDummy = true;
        tile.SetScale(new Vector3(
            _borderCross.innerArea[2] - _borderCross.innerArea[0],
            _borderCross.innerArea[3] - _borderCross.innerArea[1],
            tileDepth));
        tile.borderAlign = _borderCross.borderRow_horizontal.borderAlign;

        _borderCross.borderRow_horizontal.tiles.Add(tile);
        tile.borderRow = _borderCross.borderRow_horizontal;

        // Both checks can pass; then the LeftRight result overwrites BottomTop. MoveAllTiles later
        // reads this value to keep the dummy fixed on the matching move axis.
        if (isSideBorderDummy)
        {
            if (_borderCross.borderRow_horizontal.borderAlign == BorderAlign.BottomBorder
                || _borderCross.borderRow_horizontal.borderAlign == BorderAlign.TopBorder)
            {
                tile.isSideBorderDummy = SideBorderDummy.BottomTop;
            }

            if (_borderCross.borderRow_vertical.borderAlign == BorderAlign.LeftBorder
                || _borderCross.borderRow_vertical.borderAlign == BorderAlign.RightBorder)
            {
                tile.isSideBorderDummy = SideBorderDummy.LeftRight;
            }
        }

        tile.borderCross = _borderCross;
        _borderCross.dummyTile = tile;

        // Runs last because the material offset and scale depend on the scale and material set
        // above.
        tile.TuneMaterialOffsetScale();
    }

    /// <summary>
    /// Among non-dummy tiles, picks the one with the greatest local x for a vertical row or the
    /// greatest local y for a horizontal row. Ties keep the earlier tile. The starting candidate
    /// comes from GetTileNotBorderDummy, so dummies never win.
    /// </summary>
    Tile GetMoreWidthTileInListNotBorderDummy(List<Tile> _tiles, LayoutOrientation _orientation)
    {
        Tile tileMore = GetTileNotBorderDummy(_tiles);

        if (_orientation == LayoutOrientation.Vertical)
        {
            foreach (Tile curTile in _tiles)
            {
                if (!curTile.isBorderDummy)
                {
                    if (curTile.transform.localPosition.x > tileMore.transform.localPosition.x)
                    {
                        tileMore = curTile;
                    }
                }
            }
        }
        else
        {
            foreach (Tile curTile in _tiles)
            {
                if (!curTile.isBorderDummy)
                {
                    if (curTile.transform.localPosition.y > tileMore.transform.localPosition.y)
                    {
                        tileMore = curTile;
                    }
                }
            }
        }

        return tileMore;
    }
    /// <summary>
    /// Returns the ID of another cross on the given side (0 left, 1 above, 2 right, 3 below), or -1
    /// if there is none. A match must share the exact innerArea y (sides 0 and 2) or x (sides 1 and
    /// 3) and lie beyond this cross. The first match in borderCrosses order wins, not the nearest
    /// one.
    /// </summary>
    int GetBorderCross(BorderCross _borderCross, Wall _wall, int _side)
    {
        int bCrossID = -1;

        foreach (BorderCross curBorderCross in _wall.borderCrosses)
        {
            if (curBorderCross != _borderCross)
            {
                if (_side == 0)
                {
                    if (curBorderCross.innerArea[1] == _borderCross.innerArea[1]
                        && curBorderCross.innerArea[0] < _borderCross.innerArea[0])
                    {
                        bCrossID = curBorderCross.borderCrossID;

                        break;
                    }
                }

                if (_side == 1)
                {
                    if (curBorderCross.innerArea[0] == _borderCross.innerArea[0]
                        && curBorderCross.innerArea[1] > _borderCross.innerArea[1])
                    {
                        bCrossID = curBorderCross.borderCrossID;

                        break;
                    }
                }

                if (_side == 2)
                {
                    if (curBorderCross.innerArea[1] == _borderCross.innerArea[1]
                        && curBorderCross.innerArea[0] > _borderCross.innerArea[0])
                    {
                        bCrossID = curBorderCross.borderCrossID;

                        break;
                    }
                }

                if (_side == 3)
                {
                    if (curBorderCross.innerArea[0] == _borderCross.innerArea[0]
                        && curBorderCross.innerArea[1] < _borderCross.innerArea[1])
                    {
                        bCrossID = curBorderCross.borderCrossID;

                        break;
                    }
                }
            }
        }


        return bCrossID;
    }
    /// <summary>
    /// Returns the coordinate where a border segment leaving this cross on the given side (0 left,
    /// 1 top, 2 right, 3 bottom) stops. It starts from the wall's tilesRoot limit, using the
    /// side-border limits when _isSideArea is set. It is replaced by the facing edge of the first
    /// matching neighbour cross.
    /// </summary>
    float GetStartEndCrossBorderArea(BorderCross _borderCross, Wall _wall, int _side, bool _isSideArea)
    {
        float d = 0f;

        if (_isSideArea)
        {
            if (_side == 0)
            {
                d = _wall.tilesRoot_sideBorders_xMin;
            }

            if (_side == 1)
            {
                d = _wall.tilesRoot_sideBorders_yMax;
            }

            if (_side == 2)
            {
                d = _wall.tilesRoot_sideBorders_xMax;
            }

            if (_side == 3)
            {
                d = _wall.tilesRoot_sideBorders_yMin;
            }
        }
        else
        {
            if (_side == 0)
            {
                d = _wall.tilesRoot_xMin;
            }

            if (_side == 1)
            {
                d = _wall.tilesRoot_yMax;
            }

            if (_side == 2)
            {
                d = _wall.tilesRoot_xMax;
            }

            if (_side == 3)
            {
                d = _wall.tilesRoot_yMin;
            }
        }

        // Uses the same matching as GetBorderCross, but takes the neighbour's near edge. Example:
        // this cross has innerArea (10, 20, 12, 22) and another has (30, 20, 32, 22); side 2
        // returns 30 and side 0 finds nothing, so it stays at tilesRoot_xMin.
        foreach (BorderCross curBorderCross in _wall.borderCrosses)
        {
            if (curBorderCross != _borderCross)
            {
                if (_side == 0)
                {
                    if (curBorderCross.innerArea[1] == _borderCross.innerArea[1]
                        && curBorderCross.innerArea[0] < _borderCross.innerArea[0])
                    {
                        d = curBorderCross.innerArea[2];

                        break;
                    }
                }

                if (_side == 1)
                {
                    if (curBorderCross.innerArea[0] == _borderCross.innerArea[0]
                        && curBorderCross.innerArea[1] > _borderCross.innerArea[1])
                    {
                        d = curBorderCross.innerArea[1];

                        break;
                    }
                }

                if (_side == 2)
                {
                    if (curBorderCross.innerArea[1] == _borderCross.innerArea[1]
                        && curBorderCross.innerArea[0] > _borderCross.innerArea[0])
                    {
                        d = curBorderCross.innerArea[0];

                        break;
                    }
                }

                if (_side == 3)
                {
                    if (curBorderCross.innerArea[0] == _borderCross.innerArea[0]
                        && curBorderCross.innerArea[1] < _borderCross.innerArea[1])
                    {
                        d = curBorderCross.innerArea[3];

                        break;
                    }
                }
            }
        }

        return d;
    }
    /// <summary>
    /// Recomputes a border row's rectangle. The row's thickness comes from its furthest non-dummy
    /// tile. Its length spans the wall's tilesRoot limits, inset by tilesInterval at both ends.
    /// Example: vertical row, tile at x = 50 with scale x = 2, wall yMin 0, yMax 300, interval 0.2:
    /// the rectangle is x 50 to 52, y 0.2 to 299.8.
    /// </summary>
    void CheckRectangleOfBorderRow(BorderRow _borderRow, Wall _wall)
    {
        LayoutOrientation orientation = LayoutOrientation.None;
        // A tileType other than the two border types leaves the orientation None. Then neither
        // branch below runs, and width and height are recomputed from the row's existing limits.
        if (_borderRow.tileType == TileType.HorizontalBorder) orientation = LayoutOrientation.Horizontal;
        if (_borderRow.tileType == TileType.VerticalBorder) orientation = LayoutOrientation.Vertical;

        Tile tileMore = GetMoreWidthTileInListNotBorderDummy(_borderRow.tiles, orientation);
        float curTileX = tileMore.transform.localPosition.x;
        float curTileY = tileMore.transform.localPosition.y;
        float xEnd = curTileX + tileMore.transform.localScale.x;
        float yEnd = curTileY + tileMore.transform.localScale.y;

        if (orientation == LayoutOrientation.Vertical)
        {
            _borderRow.borderRow_xMin = curTileX;
            _borderRow.borderRow_xMax = xEnd;

            if (_borderRow.isSideBorder)
            {
                _borderRow.borderRow_yMin = _wall.tilesRoot_sideBorders_yMin + _wall.tilesInterval;
                _borderRow.borderRow_yMax = _wall.tilesRoot_sideBorders_yMax - _wall.tilesInterval;
            }
            else
            {
                _borderRow.borderRow_yMin = _wall.tilesRoot_yMin + _wall.tilesInterval;
                _borderRow.borderRow_yMax = _wall.tilesRoot_yMax - _wall.tilesInterval;
            }
        }

        if (orientation == LayoutOrientation.Horizontal)
        {
            _borderRow.borderRow_yMin = curTileY;
            _borderRow.borderRow_yMax = yEnd;

            if (_borderRow.isSideBorder)
            {
                _borderRow.borderRow_xMin = _wall.tilesRoot_sideBorders_xMin + _wall.tilesInterval;
                _borderRow.borderRow_xMax = _wall.tilesRoot_sideBorders_xMax - _wall.tilesInterval;
            }
            else
            {
                _borderRow.borderRow_xMin = _wall.tilesRoot_xMin + _wall.tilesInterval;
                _borderRow.borderRow_xMax = _wall.tilesRoot_xMax - _wall.tilesInterval;
            }
        }

        // Width and height are always derived from the limits, so they stay consistent with them
        // after any change above.
        _borderRow.borderRow_width = _borderRow.borderRow_xMax - _borderRow.borderRow_xMin;
        _borderRow.borderRow_height = _borderRow.borderRow_yMax - _borderRow.borderRow_yMin;
    }
    /// <summary>
    /// Sets the layout orientation of the selected wall, or of every wall and mini wall when the
    /// all-walls option is on. Floors never take part in the all-walls case. Passing None flips
    /// each wall separately: Vertical becomes Horizontal, and anything else becomes Vertical. Only
    /// the affected walls are then laid out again.
    /// </summary>
    public void TurnLayoutOrientation(LayoutReason _reason, LayoutOrientation _orientation)
    {
        List<Wall> walls = new List<Wall>();

        if (applyForAllWalls_turnLayoutOrientation && !selectedWall.isFloor)//apply for all waals - allowed walls
        {
            walls = links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini);
        }
        else//not apply for all walls - only for selected wall
        {
            walls.Add(selectedWall);
        }

        foreach (Wall curWall in walls)
        {
            LayoutOrientation nextOrientation;

            if (_orientation == LayoutOrientation.None)//change orientation - set inverted orientation
            {
                if (curWall.layoutOrientation == LayoutOrientation.Vertical) nextOrientation = LayoutOrientation.Horizontal;
                else nextOrientation = LayoutOrientation.Vertical;
            }
            else//not change orientation - set orientation defined by caller
            {
                nextOrientation = _orientation;
            }

            curWall.layoutOrientation = nextOrientation;
        }

        CreateLayoutForRoom_someWalls(_reason, walls);
    }
    /// <summary>
    /// Splits the selected collection's tics into decor, face, floor and horizontal or vertical
    /// border lists. A tic lands in at most one list, chosen by its type. An empty collection
    /// leaves all lists empty.
    /// </summary>
    public void SortTileTypes()
    {
        decors.Clear();
        faces.Clear();
        borders.Clear();
        floors.Clear();
        hBorders.Clear();
        vBorders.Clear();

        for (int i = 0; i < links.parser.selectedCollection.tics.Count; i++)
        {
            TileInCollection curTic = links.parser.selectedCollection.tics[i];

            if (curTic.ticType == TicType.Decor) decors.Add(curTic);
            if (curTic.ticType == TicType.Face) faces.Add(curTic);
            if (curTic.ticType == TicType.Border
                && !Tools.Apr(curTic.ticSize.x, curTic.ticSize.y)) //if tic is not square to exclude tics square - they can be only border corner
            {
                if (curTic.ticOrientation == LayoutOrientation.Horizontal) hBorders.Add(curTic);
                if (curTic.ticOrientation == LayoutOrientation.Vertical) vBorders.Add(curTic);
            }
            if (curTic.ticType == TicType.Floor) floors.Add(curTic);

            // Rebuilt on every pass, so after the loop borders holds all horizontal border tics
            // followed by all vertical ones.
            borders = new List<TileInCollection>();
            borders.AddRange(hBorders);
            borders.AddRange(vBorders);
        }
    }
    /// <summary>
    /// Returns 2n shallow copies of the n input tics: first a vertical copy of each (height at
    /// least width), then a horizontal copy of each (width at least height). Example: a 30x60 tic
    /// gives a 30x60 vertical and a 60x30 horizontal copy.
    /// </summary>
    public List<TileInCollection> GetTicsInAllOrientations(List<TileInCollection> _tics)
    {
        List<TileInCollection> allTics = new List<TileInCollection>();
        List<TileInCollection> hTic = new List<TileInCollection>();
        List<TileInCollection> vTic = new List<TileInCollection>();

        for (int i = 0; i < _tics.Count; i++)//create vertical clones of original tics
        {
            TileInCollection tic = _tics[i].ShallowCopy();

            if (tic.ticSize.x > tic.ticSize.y)// swap width and height
            {
                tic.ticSize = new Vector2(tic.ticSize.y, tic.ticSize.x);
            }

            tic.ticOrientation = LayoutOrientation.Vertical;
            vTic.Add(tic);
        }


        for (int i = 0; i < _tics.Count; i++)//create horizontal clones of original tics
        {
            TileInCollection tic = _tics[i].ShallowCopy();

            // Only the horizontal copies get this flag. Vertical copies keep whatever value the
            // source tic had.
            tic.ticIsClonedBorderOrDecor = true;

            if (tic.ticSize.x < tic.ticSize.y)// swap width and height
            {
                tic.ticSize = new Vector2(tic.ticSize.y, tic.ticSize.x);
            }

            tic.ticOrientation = LayoutOrientation.Horizontal;
            hTic.Add(tic);
        }

        allTics = new List<TileInCollection>();
        allTics.AddRange(vTic);
        allTics.AddRange(hTic);

        return allTics;
    }

    /// <summary>
    /// Makes one shallow copy of a tic for the target orientation, swapping its size so the longer
    /// side follows that orientation. With None the size is left unchanged, but the copy is still
    /// flagged as cloned and gets orientation None.
    /// </summary>
    public TileInCollection CreateCloneForTic(TileInCollection _originalTic, LayoutOrientation _targetOrientation)
    {
        TileInCollection clonedTile = null;
        clonedTile = _originalTic.ShallowCopy();
        clonedTile.ticOrientation = _targetOrientation;
        clonedTile.ticIsClonedBorderOrDecor = true;

        if (_targetOrientation == LayoutOrientation.Vertical)
        {
            if (clonedTile.ticSize.x > clonedTile.ticSize.y)// swap width and height
            {
                clonedTile.ticSize = new Vector2(clonedTile.ticSize.y, clonedTile.ticSize.x);
            }
        }
        else if (_targetOrientation == LayoutOrientation.Horizontal)
        {
            if (clonedTile.ticSize.x < clonedTile.ticSize.y)// swap width and height
            {
                clonedTile.ticSize = new Vector2(clonedTile.ticSize.y, clonedTile.ticSize.x);
            }
        }

        return clonedTile;
    }
    /// <summary>
    /// Groups placed tiles by tic reference for budgeting. A deleted tile is routed to removal
    /// instead. A new tic gets its own UsedTic entry; otherwise the tile joins that tic's existing
    /// entry.
    /// </summary>
    public void AddTileToUsedTics(Tile _tile)
    {
        if (_tile.isDeletedTile)
        {
            RemoveTileFromeUsedTics(_tile);
            return;
        }

        int targetIndex = -1;

        for (int i = 0; i < usedTics.Count; i++)
        {
            // No break, so if several entries share the tic, the tile goes to the last of them.
            if (usedTics[i].tic == _tile.tic) targetIndex = i;
        }

        if (targetIndex == -1)//not exist in usedTics
        {
            UsedTic usedTic = new UsedTic();
            usedTic.tic = _tile.tic;
            usedTic.tiles.Add(_tile);
            usedTics.Add(usedTic);
        }
        else//used tic already exist inside usedTics
        {
            usedTics[targetIndex].tiles.Add(_tile);
        }


        links.budgeter.TurnNeedCalculateBudget(true);
    }

    /// <summary>
    /// Removes the tile from each UsedTic that lists it, and drops an entry once its tile list is
    /// empty. The budget is flagged for recalculation even if the tile was not found.
    /// </summary>
    public void RemoveTileFromeUsedTics(Tile _tile)
    {
        for (int i = 0; i < usedTics.Count; i++)//cycle all used tics
        {
            UsedTic curUsedTic = usedTics[i];
            int ticIndexInTiles = curUsedTic.tiles.IndexOf(_tile);

            if (ticIndexInTiles != -1)//_tilt founded in tiles list
            {
                curUsedTic.tiles.RemoveAt(ticIndexInTiles);

                if (curUsedTic.tiles.Count == 0)//if all tiles has been removed - remove used tic
                {
                    usedTics.RemoveAt(i);
                }
            }
        }


        links.budgeter.TurnNeedCalculateBudget(true);
    }

    /// <summary>
    /// Picks a default tic of the given type from a collection. Orientation None accepts every
    /// orientation. First takes the first match in collection order; Dark and Light choose among
    /// the matches through Tools.GetMoreDarkTIC with 0 or 1. A null collection, no matching tic, or
    /// another lightness value returns null.
    /// </summary>
    public TileInCollection GetDefatultTic(TicType _ticType, LayoutOrientation _layoutOrientation, TicLightness _ticLightness, Collection _sourceCollection)
    {
        TileInCollection defaultTic = null;
        List<TileInCollection> allOrientedTics = new List<TileInCollection>();

        if (_sourceCollection != null)
        {
            foreach (TileInCollection curTic in _sourceCollection.tics)
            {
                if (curTic.ticType == _ticType)
                {
                    if (curTic.ticOrientation == _layoutOrientation || _layoutOrientation == LayoutOrientation.None)
                    {
                        allOrientedTics.Add(curTic);
                    }
                }
            }
        }

        if (allOrientedTics.Count > 0)
        {
            if (_ticLightness == TicLightness.First)
            {
                defaultTic = allOrientedTics[0];
            }
            else if (_ticLightness == TicLightness.Dark)
            {
                defaultTic = Tools.GetMoreDarkTIC(allOrientedTics, 0);
            }
            else if (_ticLightness == TicLightness.Light)
            {
                defaultTic = Tools.GetMoreDarkTIC(allOrientedTics, 1);
            }
        }

        return defaultTic;
    }

    /// <summary>
    /// Finds the collection of the wall's most common face or floor tic. It looks the collection up
    /// by that tic's collection and brand names among the collections of all parsed brands. It logs
    /// and returns null when the wall is null or has no face or floor tiles.
    /// </summary>
    public Collection GetActualCollectionForWall(Wall _wall)
    {
        Collection collection = null;

        if (_wall == null)
        {
            print("_wall == null");
            return collection;
        }

        TileInCollection actualFaceTicForWall = GetActualFaceTicForWall(_wall);

        if (actualFaceTicForWall == null)
        {
            print("actualFaceTicForWall == null");
            return collection;
        }


        Collection actualCollectionForWall = links.parser.GetCollectionByNameAndBrand(
            actualFaceTicForWall.ticCollectionName,
            actualFaceTicForWall.ticBrandName,
            Parser.GetAllCollectionsForBrands(links.parser.brands));

        collection = actualCollectionForWall;

        return collection;
    }
    /// <summary>
    /// Counts tiles per tic reference, ignoring every type other than Face and Floor, and returns
    /// the tic with the highest count. The strict comparison makes a tie go to the tic met first.
    /// Example: tiles A, B, A, B give A. A wall with no such tiles returns null.
    /// </summary>
    TileInCollection GetActualFaceTicForWall(Wall _wall)
    {
        TileInCollection ticResult = null;
        TileInCollection tic = null;
        int ticAmount = 0;

        List<TileInCollection> allTics = new List<TileInCollection>();
        List<int> allTicAmounts = new List<int>();

        foreach (Tile curTile in _wall.tiles)
        {
            TileInCollection curTic = curTile.tic;

            if (curTic.ticType == TicType.Face || curTic.ticType == TicType.Floor)
            {
                int targetTicIndex = allTics.IndexOf(curTic);

                if (targetTicIndex != -1)
                {
                    allTicAmounts[targetTicIndex]++;
                }
                else
                {
                    allTics.Add(curTic);
                    allTicAmounts.Add(1);
                }
            }
        }

        for (int i = 0; i < allTics.Count; i++)
        {
            if (allTicAmounts[i] > ticAmount)
            {
                tic = allTics[i];
                ticAmount = allTicAmounts[i];
            }
        }


        ticResult = tic;

        return ticResult;
    }

    /// <summary>
    /// Rebuilds every item area from scratch. First each wall, floor and mini wall gets empty door,
    /// window, box and bath areas, so the checks that follow start with no areas left from an
    /// earlier pass. Then doors and windows are checked on regular walls, and each item's list of
    /// mini walls without tiles is rebuilt. Finally, for items that allow layout options, box and
    /// free-floor bath areas are checked against every wall.
    /// </summary>
    public void CheckItemsAreas()
    {
        // reset all item areas in walls
        foreach (Wall curWall in links.roomCreator.GetWalls(GetWallsMode.All))
        {
            curWall.doorArea = new ItemArea();
            curWall.windowArea = new ItemArea();
            curWall.boxAreas = new List<ItemArea>();
            curWall.bathAreas = new List<ItemArea>();
        }

        foreach (Wall curWall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            // check door and windows on this wall
            foreach (Item curDoor in curWall.doors)
            {
                curDoor.CheckDoorArea();
            }
            foreach (Item curWindow in curWall.windows)
            {
                curWindow.CheckWindowArea(curWall);
            }
        }

        #region link items points
        // set minniwalls_WithoutTiles
        foreach (Item curItem in links.roomCreator.items)
        {
            // Cleared first, because the steps below and SetItemAreaForWall_01 only ever add
            // indices.
            curItem.miniWalls_withoutTiles.Clear();

            if (curItem.roomItem_01.roomItemType == ItemType.Bath &&
                curItem.roomItem_01.roomItemAlignMode == ItemAlighMode.FreeFloor)
            {
                curItem.miniWalls_withoutTiles.Add(5);
            }

            if (curItem.roomItem_01.roomItemType == ItemType.HorizontalBox)
            {
                // True when the box's top reaches wallsHeight within 0.001. Example: wallsHeight
                // 2.7 and itemSize.y 0.5 match a box at y = 2.2.
                if (Tools.Apr(curItem.transform.position.y,
                    links.roomCreator.wallsHeight - curItem.itemSize.y,
                    0.001f))
                {
                    curItem.miniWalls_withoutTiles.Add(5);
                }
            }


            if (Tools.Apr(curItem.transform.position.y, 0f, 0.001f))//if item is on floor
            {
                curItem.miniWalls_withoutTiles.Add(4);
            }


            // check item area
            foreach (Wall curWall in links.roomCreator.GetWalls(GetWallsMode.All))
            {
                if (curItem.roomItem_01.allowLayoutOptions)
                {
                    if (curItem.roomItem_01.roomItemType == ItemType.HorizontalBox)
                    {
                        curItem.CheckBoxArea(curWall);
                    }



                    if (curItem.roomItem_01.roomItemType == ItemType.Bath
                        && curItem.roomItem_01.roomItemAlignMode == ItemAlighMode.FreeFloor)
                    {
                        curItem.CheckBathArea(curWall);
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Records the rectangle that an item occupies on a wall or floor, and marks which item sides
    /// face that wall. The item's projection is computed with GetItemRectOnWall after making sure
    /// its world points exist. The item is skipped when it does not touch the wall plane, or when
    /// its projection goes past the wall's edges. The string type chooses where the area is stored.
    /// A type other than door, window, bath or box builds the area but stores it nowhere.
    /// </summary>
    public void SetItemAreaForWall_01(Item _item, Wall _wall, string _itemType)
    {
        Wall borderMiniWall = null;
        Transform curWallTransform = _wall.isFloor ? _wall.transform : _wall.wall_tr;

        if (_item.itemPoints_world.Count == 0) _item.CalcItemPoints();

        var projection = _item.GetItemRectOnWall(_wall);

        float error = 0.01f;
        // если бокс расположен сзади/спереди, то пропускаем его расчёт.
        if (!Tools.Apr(projection.backward, 0f, error) && !Tools.Apr(projection.forward, 0f, error))
            return;

        float xMaxOnItemInLocal = 0, xMinOnItemInLocal = 0, yMaxOnItemInLocal = 0, yMinOnItemInLocal = 0;

        // The wall length here is the wall transform's localScale.z and the height its
        // localScale.y. Any projection sticking past 0 or these bounds by more than 0.001 leaves
        // the wall without an area for this item.
        if (Tools.Less(projection.left, 0.0f, 0.001f) ||
            Tools.More(projection.right, _wall.transform.localScale.z, 0.001f) ||
            Tools.Less(projection.bottom, 0.0f, 0.001f) ||
            Tools.More(projection.top, _wall.transform.localScale.y, 0.001f)) return;

        if (_item.roomItem_01.allowLayoutOptions)
        {
            // define mini walls without tiles list.
            Vector3 pointOnWallLocal = new Vector3(
             projection.left + (projection.right - projection.left) / 2f,
             projection.bottom + (projection.top - projection.bottom) / 2f,
             0f);
            // Moves the centre of the projected rectangle into world space along the wall's
            // forward and up axes. The result is then expressed in the item's local frame and
            // scaled back to units, so it can be compared with the item's half sizes.
            Vector3 pointOnWallVector = curWallTransform.position + curWallTransform.forward * pointOnWallLocal.x + curWallTransform.up * pointOnWallLocal.y;
            Vector3 point = _item.transform.InverseTransformPoint(pointOnWallVector);
            point = new Vector3(
                point.x * _item.transform.localScale.x,
                point.y * _item.transform.localScale.y,
                point.z * _item.transform.localScale.z);

            error = 0.001f;

            // for boxes
            if (Tools.MoreEqual(point.x, _item.itemSize_half.x, error)) _item.miniWalls_withoutTiles.Add(0);
            if (Tools.LessEqual(point.x, _item.itemSize_half.x * -1f, error)) _item.miniWalls_withoutTiles.Add(2);
            if (Tools.MoreEqual(point.z, _item.itemSize_half.z, error)) _item.miniWalls_withoutTiles.Add(1);
            if (Tools.LessEqual(point.z, _item.itemSize_half.z * -1f, error)) _item.miniWalls_withoutTiles.Add(3);
        }

        // Areas crop tiles unless layout options are allowed and the item permits tiling under it
        // (on a floor) or behind it (on a wall).
        bool affectLayout = true;
        if (_item.roomItem_01.allowLayoutOptions)
        {
            if (_wall.isFloor && _item.allowLayoutUnderItem) affectLayout = false;
            if (!_wall.isFloor && _item.allowLayoutBehindItem) affectLayout = false;
        }


        ItemArea itemArea = new ItemArea(
            projection.left, projection.bottom, projection.right - projection.left, projection.top - projection.bottom, string.Empty,
            _wall,
            _item, borderMiniWall,
            _cropTiles: affectLayout);

        itemArea.itemAreaType = _itemType;
        // Door and window areas replace the wall's single slot, while bath and box areas are added
        // to that wall's list.
        if (_itemType == "door") _wall.doorArea = itemArea;
        if (_itemType == "window") _wall.windowArea = itemArea;
        if (_itemType == "bath") _wall.bathAreas.Add(itemArea);
        if (_itemType == "box") _wall.boxAreas.Add(itemArea);
    }
    /// <summary>
    /// Builds an item area from a ray at the item's centre instead of from a projection. The ray
    /// origin is taken into wall-local space and flattened onto the wall plane by zeroing x. Local
    /// y and z are then multiplied by the wall's base height and full length.
    /// </summary>
    public void SetItemAreaForWall(Ray _centerRay, Vector3 _itemSize, Wall _wall, string _itemType, Transform _itemTransform, Item _item)
    {
        Transform wallTransform = _wall.wall_tr;
        Vector3 itemCenterRayOrigin_localWall = wallTransform.InverseTransformPoint(_centerRay.origin);
        itemCenterRayOrigin_localWall.x = 0f;
        itemCenterRayOrigin_localWall.y *= _wall.GetWallHeight_base();
        itemCenterRayOrigin_localWall.z *= _wall.GetWallLength_full();

        Vector3[] points = new Vector3[4];
        // An exact vector comparison. Only a ray pointing exactly opposite the item's forward uses
        // the item's x size as the width; every other direction uses its z size.
        if (_centerRay.direction == _itemTransform.forward * -1f)
        {
            points[0] = itemCenterRayOrigin_localWall + Vector3.forward * _itemSize.x * 0.5f + Vector3.up * _itemSize.y * 0.5f;
            points[1] = itemCenterRayOrigin_localWall + Vector3.forward * _itemSize.x * 0.5f - Vector3.up * _itemSize.y * 0.5f;
            points[2] = itemCenterRayOrigin_localWall - Vector3.forward * _itemSize.x * 0.5f + Vector3.up * _itemSize.y * 0.5f;
            points[3] = itemCenterRayOrigin_localWall - Vector3.forward * _itemSize.x * 0.5f - Vector3.up * _itemSize.y * 0.5f;
        }
        else
        {
            points[0] = itemCenterRayOrigin_localWall + Vector3.forward * _itemSize.z * 0.5f + Vector3.up * _itemSize.y * 0.5f;
            points[1] = itemCenterRayOrigin_localWall + Vector3.forward * _itemSize.z * 0.5f - Vector3.up * _itemSize.y * 0.5f;
            points[2] = itemCenterRayOrigin_localWall - Vector3.forward * _itemSize.z * 0.5f + Vector3.up * _itemSize.y * 0.5f;
            points[3] = itemCenterRayOrigin_localWall - Vector3.forward * _itemSize.z * 0.5f - Vector3.up * _itemSize.y * 0.5f;
        }



        bool affectLayout = true;

        if (_item.roomItem_01.allowLayoutOptions)
        {
            if (_wall.isFloor && _item.allowLayoutUnderItem) affectLayout = false;
            if (!_wall.isFloor && _item.allowLayoutBehindItem) affectLayout = false;
        }

        // points[3] is the corner at the lowest y and z, so it gives the area's start. Its width
        // is the distance from points[1] to points[3], which equals the full size chosen above.
        // Example: width 0.8 gives points[3].z = centre - 0.4 and width 0.8. The height is always
        // _itemSize.y.
        ItemArea itemArea = new ItemArea(
            points[3].z, points[3].y, Vector3.Distance(points[1], points[3]), _itemSize.y, string.Empty,
            _wall,
            _item, null, affectLayout);


        if (_itemType == "door")
        {
            itemArea.itemAreaType = _itemType;
            _wall.doorArea = itemArea;
        }

        if (_itemType == "window")
        {
            itemArea.itemAreaType = _itemType;
            _wall.windowArea = itemArea;
        }

        if (_itemType == "bath")
        {
            itemArea.itemAreaType = _itemType;
            _wall.bathAreas.Add(itemArea);
        }

        if (_itemType == "box")
        {
            itemArea.itemAreaType = _itemType;
            _wall.boxAreas.Add(itemArea);
        }
    }
    /// <summary>
    /// Searches every wall, including floors and mini walls, and returns the first cross whose ID
    /// matches, or null.
    /// </summary>
    public BorderCross GetBorderCrossAtID(int _id)
    {
        foreach (Wall curWall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
        {
            foreach (BorderCross curBorderCross in curWall.borderCrosses)
            {
                if (curBorderCross.borderCrossID == _id) return curBorderCross;
            }
        }

        return null;
    }
    /// <summary>
    /// Same search as GetBorderCrossAtID, for border rows; returns null when no row has the ID.
    /// </summary>
    public BorderRow GetBorderRowAtID(int _id)
    {
        foreach (Wall curWall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
        {
            foreach (BorderRow curBorderRow in curWall.borderRows)
            {
                if (curBorderRow.borderRowID == _id) return curBorderRow;
            }
        }

        return null;
    }

    /// <summary>
    /// Shifts a wall's tiles along the wall's forward (x) and up (y) axes. Tiles fixed to the side
    /// borders on the move axis stay put. Border rows, cropping, the budget and tile intervals are
    /// then recalculated, and the selection is repaired.
    /// </summary>
    public void MoveAllTiles(Vector2 _direction, Wall _wall, bool _applyDeltaTime)
    {
        DecombineTiles();
        decombineActionButtonUsed = true;

        // When driven every frame, the direction is scaled by deltaTime * 0.1; otherwise it is
        // used as a single full step.
        float applyTime = _applyDeltaTime ? Time.deltaTime * 0.1f : 1f;

        Vector2 movementPosition = _direction * applyTime;
        // Later checks overwrite earlier ones, so for a diagonal step the y component picks the
        // side while both components are still applied. Example: direction (1, 1) gives side 1,
        // and only tiles not fixed to bottom or top move, by both x and y. A zero direction gives
        // -1 and moves nothing, but still re-crops.
        int changeSide = -1;
        if (movementPosition.x < 0f) changeSide = 0;
        if (movementPosition.x > 0f) changeSide = 2;
        if (movementPosition.y > 0f) changeSide = 1;
        if (movementPosition.y < 0f) changeSide = 3;

        List<Tile> movedTiles = new List<Tile>();

        if (changeSide == 0 || changeSide == 2)
        {
            foreach (Tile curTile in _wall.tiles)
            {
                // Tiles aligned to the left or right border, and dummies marked LeftRight, keep
                // their place on a horizontal move.
                if (curTile.borderAlign != BorderAlign.LeftBorder
                    && curTile.borderAlign != BorderAlign.RightBorder
                    && curTile.isSideBorderDummy != SideBorderDummy.LeftRight)
                {
                    movedTiles.Add(curTile);
                }
            }
        }

        if (changeSide == 1 || changeSide == 3)
        {
            foreach (Tile curTile in _wall.tiles)
            {
                if (curTile.borderAlign != BorderAlign.BottomBorder
                    && curTile.borderAlign != BorderAlign.TopBorder
                    && curTile.isSideBorderDummy != SideBorderDummy.BottomTop)
                {
                    movedTiles.Add(curTile);
                }
            }
        }

        foreach (Tile curTile in movedTiles)//set normal scale and position for tiles before movement
        {
            // Tiles cropped by a border are restored to full tic size and their stored original
            // position before the move. Cropping is then recomputed from the whole tile rather
            // than its cut piece.
            if (curTile.croppedByOneBorders)
            {
                curTile.SetScale(new Vector3(
                        curTile.tic.ticSize.x,
                        curTile.tic.ticSize.y,
                        curTile.transform.localScale.z));
                curTile.SetLocalPosition(curTile.originalPosition);
            }
            else
            {
                curTile.SetOriginalPosition(transform.localPosition);
            }
        }
        foreach (Tile curTile in movedTiles)//move tiles
        {
            Vector3 position = _wall.transform.forward * movementPosition.x + _wall.transform.up * movementPosition.y;
            curTile.SetPosition(curTile.transform.position + position);
            // The moved position becomes the new original position, so the next restore starts
            // from here.
            curTile.SetOriginalPosition(curTile.transform.localPosition);
        }

        // Border row rectangles depend on tile positions through CheckRectangleOfBorderRow, so
        // they must be refreshed before the cropping update uses them.
        foreach (BorderRow curBorderRow in _wall.borderRows)
        {
            CheckRectangleOfBorderRow(curBorderRow, _wall);
        }


        UpdateCroppingOfTilesForWall(_wall, true, new int[] { 0, 1, 2, 3 });
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);



        // Cropping may hide the selected tile. While the layout edit window is open, the first
        // visible tile of the selected wall is then selected.
        if (selectedTile && selectedTile.isTileHidden) SelectTile(null);

        if (links.guiManager.onShowEditWallLayoutWindow
            && selectedWall.tiles.Count > 0
            && selectedTile == null)
        {
            foreach (Tile curTile in selectedWall.tiles)
            {
                if (!curTile.isTileHidden)
                {
                    SelectTile(curTile);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Rotates a wall's tilesRoot by _diffAngle around the wall's centre, about the root's own
    /// forward axis. It updates the stored angle and rotated flag, and recomputes root limits
    /// before re-cropping. Any selection is cleared first and restored only if the edit window is
    /// open.
    /// </summary>
    public void RotateTilesRoot(Wall _wall, float _diffAngle)//used when items editing on wall
    {
        DecombineTiles();
        decombineActionButtonUsed = true;
        SelectTile(null);

        // The centre lies half the base length along the wall's forward axis and half its
        // localScale.y up from the wall origin.
        Vector3 wallCenter = _wall.transform.position
            + _wall.transform.forward * _wall.GetWallLength_base() / 2f
            + _wall.transform.up * _wall.transform.localScale.y / 2f;
        _wall.tilesRoot.RotateAround(wallCenter, _wall.tilesRoot.forward, _diffAngle);
        // Floors read the resulting angle from local y and walls from local z. The root counts as
        // rotated whenever that angle differs from tilesRootStartAngle.
        _wall.tilesRootCurrentAngle = _wall.isFloor ? _wall.tilesRoot.localEulerAngles.y : _wall.tilesRoot.localEulerAngles.z;
        if (Tools.Apr(_wall.tilesRootCurrentAngle, _wall.tilesRootStartAngle))
        {
            _wall.tilesRootRotated = false;
        }
        else
        {
            _wall.tilesRootRotated = true;
        }
        // Root limits must be recomputed before cropping, since cropping and border rows use the
        // tilesRoot bounds.
        SetTilesRootLimits(_wall);

        UpdateCroppingOfTilesForWall(_wall, true, new int[] { 0, 1, 2, 3 });
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);

        if (selectedTile && selectedTile.isTileHidden) SelectTile(null);

        if (links.guiManager.onShowEditWallLayoutWindow
            && selectedWall.tiles.Count > 0
            && selectedTile == null)
        {
            foreach (Tile curTile in selectedWall.tiles)
            {
                if (!curTile.isTileHidden)
                {
                    SelectTile(curTile);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Returns the tile's story number counted from 1. It counts distinct heights of tiles below
    /// this tile that overlap its x span. One-border, over-decor and estrella tiles are ignored,
    /// and only tiles with the same side-border status as this tile are compared.
    /// </summary>
    int GetFloorForTile_Y(Tile _tile)
    {
        Wall wall = _tile.tileWall;

        float xMin = _tile.transform.localPosition.x;
        float xMax = _tile.transform.localPosition.x + _tile.transform.localScale.x;
        float yEnd = _tile.transform.localPosition.y;

        List<Tile> storyTiles = new List<Tile>();
        List<Tile> allTilesExceptCornerSide = new List<Tile>();
        foreach (Tile curTile in wall.tiles)
        {
            if (!curTile.isOneBorder
                && !curTile.isOverDecor
                && !curTile.isEstrella)
            {
                if (!_tile.CheckIsSideBorderTile() && !curTile.CheckIsSideBorderTile()
                    || _tile.CheckIsSideBorderTile() && curTile.CheckIsSideBorderTile())
                    allTilesExceptCornerSide.Add(curTile);
            }
        }

        foreach (Tile curTile in allTilesExceptCornerSide)
        {
            float xMinSide = curTile.transform.localPosition.x;
            float xMaxSide = curTile.transform.localPosition.x + curTile.transform.localScale.x;
            float yEndSide = curTile.transform.localPosition.y;

            if (Tools.Less(yEndSide, yEnd))
            {
                // Overlap means the other tile's left or right edge falls strictly inside this
                // tile's span, or the other tile covers the whole span. Tiles that only touch at
                // an edge do not count.
                if (Tools.More(xMinSide, xMin) && Tools.Less(xMinSide, xMax)
                    || Tools.More(xMaxSide, xMin) && Tools.Less(xMaxSide, xMax)
                    || Tools.LessEqual(xMinSide, xMin) && Tools.MoreEqual(xMaxSide, xMax))
                {
                    storyTiles.Add(curTile);
                }
            }
        }

        // Removes tiles whose y matches a tile kept earlier, so each row below counts once.
        // Example: overlapping tiles at y 0, 0 and 30 under a tile at y 60 leave two rows, giving
        // story 3.
        for (int i = 0; i < storyTiles.Count; i++)
        {
            for (int j = 0; j < storyTiles.Count; j++)
            {
                if (storyTiles[i] != storyTiles[j])
                {
                    if (Tools.Apr(storyTiles[i].transform.localPosition.y,
                        storyTiles[j].transform.localPosition.y))
                    {
                        storyTiles.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        return storyTiles.Count + 1;
    }
}
