/*
 * Builds and removes border rows of tiles on a wall, and rebuilds the tiles where horizontal and
 * vertical rows cross. InsertBorderRow works out a new row's rectangle from the wall's root limits
 * and the rows already on the same side. It lays tiles along that rectangle, pushes the other
 * tiles aside by one tile plus the interval, and gives the row an ID one above any on any wall.
 * RemoveBorderRow undoes that shift and deletes the row's tiles. Both then recompute root limits
 * and call ProcessBorderCrossesForWall, which pairs rows into crosses, clears their tiles, places
 * dummies and refills the gaps through FillBorderArea. GetNextTileForHit is a separate lookup of
 * the nearest visible neighbour of a tile along one axis.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
    #region Layout borders
    /// <summary>
    /// Adds one border row of _tileType to _wall at _borderAlign. Side aligns stack inward from the
    /// side-border limits, past rows already on that side; middle aligns start at the first tile at
    /// or beyond _targetXY. The row is added to _wall.borderRows before its position is worked out,
    /// so the stacking loops below see it and skip it by reference. _borderRowHeightFloor is only
    /// stored on the row; RemoveHorizontalBorderRow_AllWalls later matches rows across walls by it.
    /// </summary>
    public void InsertBorderRow(Wall _wall, BorderAlign _borderAlign, TileInCollection _tic, float _targetXY,
                                TileType _tileType, int _borderRowHeightFloor)
    {
        // Clearing the selection first keeps the edit window from holding a tile that may be moved
        // or deleted below.
        if (links.guiManager.onShowEditWallLayoutWindow)
        {
            SelectTile(null);
        }

        //Uncrop all borders
        foreach (Tile tile in _wall.tiles)
        {
            // Crop data of every tile is reset before any tile moves; ProcessBorderCrossesForWall
            // ends by recomputing cropping for all four sides.
            TileCropTools.ResetCropData(tile);
        }

        // A default collection tile is looked up only for a middle horizontal border; for every
        // other align the caller must pass _tic, because its ticSize is read below.
        if (_tic == null)
        {
            if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
            {
                _tic = GetDefatultTic(TicType.Border, LayoutOrientation.Horizontal, TicLightness.None, links.parser.selectedCollection);
            }
        }

        var newBorderRow = new BorderRow();
        newBorderRow.borderRowHeightFloor = _borderRowHeightFloor;
        newBorderRow.tic = _tic;
        newBorderRow.borderAlign = _borderAlign;
        // Every align other than the two middle ones counts as a side border. That choice selects
        // the sideBorders limits below and decides which rows may be paired into crosses.
        if (_borderAlign != BorderAlign.MiddleHorizontalBorder && _borderAlign != BorderAlign.MiddleVerticalBorder)
        {
            newBorderRow.isSideBorder = true;
        }
        newBorderRow.tileType = _tileType;
        _wall.borderRows.Add(newBorderRow);

        // z is copied from the first existing tile so the new row sits in the same depth plane;
        // the wall must already hold at least one tile.
        Vector3 originalPosition = Vector3.zero;
        originalPosition.z = _wall.tiles[0].transform.localPosition.z;

        // This first pass sets the coordinate along the row's length: a vertical row starts one
        // interval above the bottom limit, a horizontal row one interval right of the left limit.
        // The align blocks below set the other coordinate, and may overwrite this one when align
        // and tile type share an axis.
        if (newBorderRow.isSideBorder)
        {
            if (_tileType == TileType.VerticalBorder)
            {
                originalPosition.y = _wall.tilesRoot_sideBorders_yMin + _wall.tilesInterval;
            }
            if (_tileType == TileType.HorizontalBorder)
            {
                originalPosition.x = _wall.tilesRoot_sideBorders_xMin + _wall.tilesInterval;
            }
        }
        else
        {
            if (_tileType == TileType.VerticalBorder)
            {
                originalPosition.y = _wall.tilesRoot_yMin + _wall.tilesInterval;
            }
            if (_tileType == TileType.HorizontalBorder)
            {
                originalPosition.x = _wall.tilesRoot_xMin + _wall.tilesInterval;
            }
        }

        // Left rows stack inward: start one interval inside the left side limit and add each
        // earlier left row's width plus an interval. Example: limit 0, interval 0.01 and one
        // earlier left row 0.1 wide give x = 0.01 + 0.1 + 0.01 = 0.12.
        if (_borderAlign == BorderAlign.LeftBorder)
        {
            originalPosition.x = _wall.tilesRoot_sideBorders_xMin + _wall.tilesInterval;

            foreach (BorderRow oldBorderRow in _wall.borderRows)
            {
                if (oldBorderRow.borderAlign == BorderAlign.LeftBorder)
                {
                    // The new row is already in the list; comparing references keeps it from
                    // offsetting itself.
                    if (oldBorderRow != newBorderRow)
                    {
                        originalPosition.x += oldBorderRow.borderRow_width + _wall.tilesInterval;
                    }
                }
            }
        }

        // A middle vertical row takes the x of the nearest tile at or right of _targetXY, ignoring
        // horizontal-border tiles. Starting from positive infinity lets the first qualifying tile
        // always pass the Less_01 test.
        if (_borderAlign == BorderAlign.MiddleVerticalBorder)
        {
            originalPosition.x = float.PositiveInfinity;
            foreach (Tile tile in _wall.tiles)
            {
                if (Tools.MoreEqual_01(tile.transform.localPosition.x, _targetXY))
                {
                    if (Tools.Less_01(tile.transform.localPosition.x, originalPosition.x)
                        && tile.tileType != TileType.HorizontalBorder)
                    {
                        originalPosition.x = tile.transform.localPosition.x;
                    }
                }
            }
        }

        // Right rows stack inward from the right side limit: the row's left edge is one tile width
        // and one interval inside it, minus each earlier right row's width plus interval. Example:
        // limit 3, tic width 0.1 and interval 0.01 give 2.89; with one earlier right row 0.1 wide
        // it becomes 2.78.
        if (_borderAlign == BorderAlign.RightBorder)
        {
            originalPosition.x = _wall.tilesRoot_sideBorders_xMax - _tic.ticSize.x - _wall.tilesInterval;

            foreach (BorderRow oldBorderRow in _wall.borderRows)
            {
                if (oldBorderRow.borderAlign == BorderAlign.RightBorder)
                {
                    if (oldBorderRow != newBorderRow)
                    {
                        originalPosition.x -= oldBorderRow.borderRow_width + _wall.tilesInterval;
                    }
                }
            }
        }

        // Bottom rows stack upward from the bottom side limit, the same way left rows stack
        // rightward.
        if (_borderAlign == BorderAlign.BottomBorder)
        {
            originalPosition.y = _wall.tilesRoot_sideBorders_yMin + _wall.tilesInterval;

            foreach (BorderRow oldBorderRow in _wall.borderRows)
            {
                if (oldBorderRow.borderAlign == BorderAlign.BottomBorder)
                {
                    if (oldBorderRow != newBorderRow)
                    {
                        originalPosition.y += oldBorderRow.borderRow_height + _wall.tilesInterval;
                    }
                }
            }
        }

        // Mirror of the middle vertical case on y: the lowest tile at or above _targetXY that is
        // not a vertical-border tile gives the row's bottom.
        if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
        {
            originalPosition.y = float.PositiveInfinity;
            foreach (Tile tile in _wall.tiles)
            {
                if (Tools.MoreEqual_01(tile.transform.localPosition.y, _targetXY))
                {
                    if (Tools.Less_01(tile.transform.localPosition.y, originalPosition.y)
                        && tile.tileType != TileType.VerticalBorder)
                    {
                        originalPosition.y = tile.transform.localPosition.y;
                    }
                }
            }
        }

        // Top rows stack downward from the top side limit, mirroring right rows: one tile height
        // and one interval inside it, minus each earlier top row's height plus interval.
        if (_borderAlign == BorderAlign.TopBorder)
        {
            originalPosition.y = _wall.tilesRoot_sideBorders_yMax - _tic.ticSize.y - _wall.tilesInterval;

            foreach (BorderRow oldBorderRow in _wall.borderRows)
            {
                if (oldBorderRow.borderAlign == BorderAlign.TopBorder)
                {
                    if (oldBorderRow != newBorderRow)
                    {
                        originalPosition.y -= oldBorderRow.borderRow_height + _wall.tilesInterval;
                    }
                }
            }
        }

        // A vertical row is one tile wide and reaches from its start to one interval below the top
        // limit, the side limit or the root limit depending on isSideBorder.
        if (_tileType == TileType.VerticalBorder)
        {
            newBorderRow.borderRow_xMin = originalPosition.x;
            newBorderRow.borderRow_xMax = newBorderRow.borderRow_xMin + _tic.ticSize.x;

            if (newBorderRow.isSideBorder)
            {
                newBorderRow.borderRow_yMin = originalPosition.y;
                newBorderRow.borderRow_yMax = _wall.tilesRoot_sideBorders_yMax - _wall.tilesInterval;
            }
            else
            {
                newBorderRow.borderRow_yMin = originalPosition.y;
                newBorderRow.borderRow_yMax = _wall.tilesRoot_yMax - _wall.tilesInterval;
            }
        }
        // A horizontal row is one tile tall and reaches from its start to one interval left of the
        // right limit, chosen the same way.
        if (_tileType == TileType.HorizontalBorder)
        {
            if (newBorderRow.isSideBorder)
            {
                newBorderRow.borderRow_xMin = originalPosition.x;
                newBorderRow.borderRow_xMax = _wall.tilesRoot_sideBorders_xMax - _wall.tilesInterval;
            }
            else
            {
                newBorderRow.borderRow_xMin = originalPosition.x;
                newBorderRow.borderRow_xMax = _wall.tilesRoot_xMax - _wall.tilesInterval;
            }

            newBorderRow.borderRow_yMin = originalPosition.y;
            newBorderRow.borderRow_yMax = newBorderRow.borderRow_yMin + _tic.ticSize.y;
        }

        // Width and height are stored because stacking of later inserts, removal shifts and cross
        // areas all read them.
        newBorderRow.borderRow_width = newBorderRow.borderRow_xMax - newBorderRow.borderRow_xMin;
        newBorderRow.borderRow_height = newBorderRow.borderRow_yMax - newBorderRow.borderRow_yMin;

        // The tile count covers the row length in whole tiles and ignores the interval. Example:
        // height 2.0 and tic height 0.3 give ceil(6.67) = 7 tiles.
        int cylinderItemsCount = 0;
        if (_tileType == TileType.VerticalBorder)
        {
            cylinderItemsCount = Mathf.CeilToInt(newBorderRow.borderRow_height / _tic.ticSize.y);
        }
        if (_tileType == TileType.HorizontalBorder)
        {
            cylinderItemsCount = Mathf.CeilToInt(newBorderRow.borderRow_width / _tic.ticSize.x);
        }

        for (int i = 0; i < cylinderItemsCount; i++)
        {
            // Tiles are created with TileType.None; the row's type, align and row link are
            // assigned after the material is set.
            Tile tile = CreateTile(_wall, _tic, originalPosition, TileType.None, newBorderRow.isSideBorder, false, false);
            if (_tileType == TileType.VerticalBorder)
            {
                // The next tile starts after this tile's actual scale plus the interval, so
                // whatever size CreateTile gave the tile is respected.
                originalPosition.y += tile.transform.localScale.y + _wall.tilesInterval;
                if (!tile.isBorderDummy)
                {
                    tile.SetSharedMaterial(_tic, LayoutOrientation.Vertical);
                }
            }
            if (_tileType == TileType.HorizontalBorder)
            {
                originalPosition.x += tile.transform.localScale.x + _wall.tilesInterval;
                if (!tile.isBorderDummy)
                {
                    tile.SetSharedMaterial(_tic, LayoutOrientation.Horizontal);
                }
            }
            tile.tileType = _tileType;
            tile.borderAlign = _borderAlign;
            tile.borderRow = newBorderRow;
            newBorderRow.tiles.Add(tile);
            // While the edit window is open, new tiles take the wall's object layer.
            if (links.guiManager.onShowEditWallLayoutWindow)
            {
                tile.gameObject.layer = _wall.gameObject.layer;
            }
        }

        // Tiles on the far side of the new row are collected for a shift of one tile plus
        // interval. A left insert moves every tile except left and right side rows and
        // horizontal-border tiles. A middle vertical insert moves only tiles at or right of
        // _targetXY that are neither right-border nor horizontal-border tiles. Tiles of the new
        // row are excluded through IndexOf, a linear search for each tile.
        List<Tile> tilesToMove = new List<Tile>();
        if (_borderAlign == BorderAlign.LeftBorder)
        {
            foreach (Tile tile in _wall.tiles)
            {
                if (tile.borderAlign != BorderAlign.RightBorder
                    && tile.borderAlign != BorderAlign.LeftBorder
                    && tile.tileType != TileType.HorizontalBorder
                    && newBorderRow.tiles.IndexOf(tile) == -1)
                {
                    tilesToMove.Add(tile);
                }
            }
        }
        if (_borderAlign == BorderAlign.MiddleVerticalBorder)
        {
            foreach (Tile tile in _wall.tiles)
            {
                if (Tools.MoreEqual_01(tile.transform.localPosition.x, _targetXY)
                    && tile.borderAlign != BorderAlign.RightBorder
                    && tile.tileType != TileType.HorizontalBorder
                    && newBorderRow.tiles.IndexOf(tile) == -1)
                {
                    tilesToMove.Add(tile);
                }
            }
        }

        // Bottom and middle horizontal inserts mirror the left and middle vertical cases on y,
        // sparing top rows and vertical-border tiles.
        if (_borderAlign == BorderAlign.BottomBorder)
        {
            foreach (Tile tile in _wall.tiles)
            {
                if (tile.borderAlign != BorderAlign.TopBorder
                    && tile.borderAlign != BorderAlign.BottomBorder
                    && tile.tileType != TileType.VerticalBorder
                    && newBorderRow.tiles.IndexOf(tile) == -1)
                {
                    tilesToMove.Add(tile);
                }
            }
        }
        if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
        {
            foreach (Tile tile in _wall.tiles)
            {
                if (Tools.MoreEqual_01(tile.transform.localPosition.y, _targetXY)
                    && tile.borderAlign != BorderAlign.TopBorder
                    && tile.tileType != TileType.VerticalBorder
                    && newBorderRow.tiles.IndexOf(tile) == -1)
                {
                    tilesToMove.Add(tile);
                }
            }
        }

        // Both the current and the original position move by tic size plus interval.
        // RemoveBorderRow subtracts the row's width or height plus interval, which for a one-tile
        // row is the same amount, so an insert followed by a removal returns the tiles to where
        // they were. For right and top inserts nothing was collected, so nothing shifts.
        foreach (Tile tileToMove in tilesToMove)
        {
            if (_tileType == TileType.VerticalBorder)
            {
                Vector3 offsetX = new Vector3(_tic.ticSize.x + _wall.tilesInterval, 0f, 0f);
                tileToMove.SetLocalPosition(tileToMove.transform.localPosition + offsetX);
                tileToMove.SetOriginalPosition(tileToMove.originalPosition + offsetX);
            }
            if (_tileType == TileType.HorizontalBorder)
            {
                Vector3 offsetY = new Vector3(0f, _tic.ticSize.y + _wall.tilesInterval, 0f);
                tileToMove.SetLocalPosition(tileToMove.transform.localPosition + offsetY);
                tileToMove.SetOriginalPosition(tileToMove.originalPosition + offsetY);
            }
        }

        // The ID is one more than the highest border row ID on any wall, mini walls included; with
        // no rows anywhere it would be 0. The new row is part of this scan with the ID it was
        // constructed with.
        int bestBorderRowID = 0;
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
        {
            foreach (BorderRow borderRow in wall.borderRows)
            {
                if (borderRow.borderRowID >= bestBorderRowID)
                {
                    bestBorderRowID = borderRow.borderRowID + 1;
                }
            }
        }
        newBorderRow.borderRowID = bestBorderRowID;

        // Root limits are recomputed after the tiles have moved and before the crosses are
        // rebuilt.
        SetTilesRootLimits(_wall);

        // With the "insert" reason the rebuild that ProcessBorderCrossesForWall runs after a
        // removal that leaves no crosses is skipped.
        ProcessBorderCrossesForWall(_wall, "insert");

        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);

        // After the layout change, the first visible tile of the selected wall is selected again;
        // that wall need not be _wall.
        if (links.guiManager.onShowEditWallLayoutWindow && selectedWall.tiles.Count > 0)
        {
            foreach (Tile tile in selectedWall.tiles)
            {
                if (!tile.isTileHidden)
                {
                    SelectTile(tile);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes rows from every wall returned by GetWalls(All), for whichever align is asked for.
    /// With _targetTile given, it removes rows whose align and borderRowHeightFloor match the
    /// target tile's own row. Otherwise every row with _borderAlign goes.
    /// </summary>
    public void RemoveHorizontalBorderRow_AllWalls(BorderAlign _borderAlign, Tile _targetTile, bool _isFloor)
    {
        // wallsWithRemovedBorder is rebuilt on every call and filled only when
        // insertBorderToWallsWithRemovedBorder is set. A wall is added once per removed row, so it
        // can appear more than once.
        wallsWithRemovedBorder.Clear();
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.All))
        {
            if (_targetTile)
            {
                for (int i = 0; i < wall.borderRows.Count; i++)
                {
                    if (wall.borderRows[i].borderAlign == _targetTile.borderAlign
                        && wall.borderRows[i].borderRowHeightFloor == _targetTile.borderRow.borderRowHeightFloor)
                    {
                        if (insertBorderToWallsWithRemovedBorder)
                        {
                            wallsWithRemovedBorder.Add(wall);
                        }
                        // RemoveBorderRow takes the row out of wall.borderRows, so the index steps
                        // back to test the row that slid into slot i.
                        RemoveBorderRow(wall, wall.borderRows[i]);
                        i--;
                    }
                }
            }
            else
            {
                for (int i = 0; i < wall.borderRows.Count; i++)
                {
                    if (wall.borderRows[i].borderAlign == _borderAlign)
                    {
                        if (insertBorderToWallsWithRemovedBorder)
                        {
                            wallsWithRemovedBorder.Add(wall);
                        }
                        RemoveBorderRow(wall, wall.borderRows[i]);
                        i--;
                    }
                }
            }
        }
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
    }

    /// <summary>
    /// Removes one row from _wall. It takes the row out of the list, shifts the tiles beyond it
    /// back by its width or height plus the interval, and deletes its tiles. It then recomputes
    /// limits and rebuilds crosses with the reason "remove".
    /// </summary>
    public void RemoveBorderRow(Wall _wall, BorderRow _borderRow)
    {
        // Tiles are decombined before any position changes.
        DecombineTiles();
        if (links.guiManager.onShowEditWallLayoutWindow)
        {
            SelectTile(null);
        }
        // The row's tiles are copied so the deletion at the end works on a snapshot taken before
        // any other change.
        List<Tile> tilesOfRow = new List<Tile>(_borderRow.tiles);
        // The row leaves the wall first, so the right and top loops below see only the remaining
        // rows.
        _wall.borderRows.Remove(_borderRow);

        //Shift current tiles
        if (_borderRow.tileType == TileType.VerticalBorder)
        {
            // A tile is shifted left when it sits at or right of the row's xMax. When a left row
            // is removed, every non-left tile moves whatever its x, and only left tiles need the
            // position test. Right-border tiles never move here, and nothing moves here when the
            // removed row is a right row. Example: removing a left row 0.1 wide with interval 0.01
            // moves tiles 0.11 left.
            List<Tile> tilesToMove = new List<Tile>();
            foreach (Tile tile in _wall.tiles)
            {
                if (_borderRow.borderAlign != BorderAlign.LeftBorder || tile.borderAlign == BorderAlign.LeftBorder)
                {
                    if (!Tools.MoreEqual_01(tile.transform.localPosition.x, _borderRow.borderRow_xMax)) { continue; }
                }

                if (_borderRow.borderAlign != BorderAlign.RightBorder && tile.borderAlign != BorderAlign.RightBorder)
                {
                    tilesToMove.Add(tile);
                }
            }

            foreach (Tile tileToMove in tilesToMove)
            {
                Vector3 offsetX = new Vector3(_borderRow.borderRow_width + _wall.tilesInterval, 0f, 0f);
                tileToMove.SetLocalPosition(tileToMove.transform.localPosition - offsetX);
                tileToMove.SetOriginalPosition(tileToMove.originalPosition - offsetX);
            }

            // Removing a right row leaves the inner tiles alone. Instead, remaining right rows
            // whose first non-dummy tile lies left of the removed row's xMin move outward by its
            // width plus interval, closing the gap at the wall side. Only their current local
            // position changes.
            if (_borderRow.borderAlign == BorderAlign.RightBorder)
            {
                tilesToMove.Clear();

                foreach (BorderRow anotherBorderRow in _wall.borderRows)
                {
                    if (anotherBorderRow.borderAlign == BorderAlign.RightBorder)
                    {
                        Tile firstTileOfAnotherRow = GetTileNotBorderDummy(anotherBorderRow.tiles);
                        if (firstTileOfAnotherRow != null)
                        {
                            if (Tools.Less_01(firstTileOfAnotherRow.transform.localPosition.x, _borderRow.borderRow_xMin))
                            {
                                tilesToMove.AddRange(anotherBorderRow.tiles);
                            }
                        }
                    }
                }

                foreach (Tile tile in tilesToMove)
                {
                    tile.SetLocalPosition(tile.transform.localPosition + new Vector3(_borderRow.borderRow_width + _wall.tilesInterval, 0f, 0f));
                }
            }
        }
        // The horizontal case mirrors the vertical one on y, with bottom in place of left and top
        // in place of right.
        if (_borderRow.tileType == TileType.HorizontalBorder)
        {
            List<Tile> tilesToMove = new List<Tile>();
            foreach (Tile tile in _wall.tiles)
            {
                if (_borderRow.borderAlign != BorderAlign.BottomBorder || tile.borderAlign == BorderAlign.BottomBorder)
                {
                    if (!Tools.MoreEqual_01(tile.transform.localPosition.y, _borderRow.borderRow_yMax)) { continue; }
                }

                if (_borderRow.borderAlign != BorderAlign.TopBorder && tile.borderAlign != BorderAlign.TopBorder)
                {
                    tilesToMove.Add(tile);
                }
            }

            foreach (Tile tileToMove in tilesToMove)
            {
                Vector3 offsetY = new Vector3(0f, _borderRow.borderRow_height + _wall.tilesInterval, 0f);
                tileToMove.SetLocalPosition(tileToMove.transform.localPosition - offsetY);
                tileToMove.SetOriginalPosition(tileToMove.originalPosition - offsetY);
            }

            // Remaining top rows that lay below the removed one move up by its height plus
            // interval.
            if (_borderRow.borderAlign == BorderAlign.TopBorder)
            {
                tilesToMove.Clear();

                foreach (BorderRow anotherBorderRow in _wall.borderRows)
                {
                    if (anotherBorderRow.borderAlign == BorderAlign.TopBorder)
                    {
                        Tile firstTileOfAnotherRow = GetTileNotBorderDummy(anotherBorderRow.tiles);
                        if (firstTileOfAnotherRow != null)
                        {
                            if (Tools.Less_01(firstTileOfAnotherRow.transform.localPosition.y, _borderRow.borderRow_yMin))
                            {
                                tilesToMove.AddRange(anotherBorderRow.tiles);
                            }
                        }
                    }
                }

                foreach (Tile tile in tilesToMove)
                {
                    tile.SetLocalPosition(tile.transform.localPosition + new Vector3(0f, _borderRow.borderRow_height + _wall.tilesInterval, 0f));
                }
            }
        }

        // Iterating the snapshot keeps the count fixed even if DeleteTile changes the row's own
        // list.
        for (int i = 0; i < tilesOfRow.Count; i++)
        {
            DeleteTile(tilesOfRow[i]);
        }
        tilesOfRow.Clear();

        // The "remove" reason lets ProcessBorderCrossesForWall re-lay the remaining rows when the
        // last cross of this wall has gone.
        SetTilesRootLimits(_wall);
        ProcessBorderCrossesForWall(_wall, "remove");
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);

        if (links.guiManager.onShowEditWallLayoutWindow && selectedWall.tiles.Count > 0)
        {
            foreach (Tile tile in selectedWall.tiles)
            {
                if (!tile.isTileHidden)
                {
                    SelectTile(tile);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finds the nearest visible tile on _hitTile's wall beside it. Horizontal orientation searches
    /// along y and Vertical along x; _side 0 looks toward smaller coordinates and 1 toward larger
    /// ones, and any other side yields null. Tiles of the crossing border type are ignored. On side
    /// 0 a candidate must start below the hit tile's start; on side 1 it must start beyond the hit
    /// tile's far edge, its start plus scale.
    /// </summary>
    public Tile GetNextTileForHit(Tile _hitTile, LayoutOrientation _orientation, int _side)
    {
        if (_orientation == LayoutOrientation.Horizontal)
        {
            float posMin = _hitTile.transform.localPosition.y;
            float posMax = posMin + _hitTile.transform.localScale.y;

            Tile chosenTile = null;
            if (_side == 0)
            {
                foreach (Tile anotherTile in _hitTile.tileWall.tiles)
                {
                    if (Tools.Less_01(anotherTile.transform.localPosition.y, posMin)
                        && anotherTile.tileType != TileType.VerticalBorder
                        && !anotherTile.isTileHidden)
                    {
                        // The candidate closest to the hit tile wins. When two start at about the
                        // same coordinate by Apr_01, the one larger along the search axis is kept.
                        // Example: below a tile at y 1.0, candidates at 0.5 and 0.8 give the one
                        // at 0.8.
                        if (chosenTile)
                        {
                            print("" + anotherTile.transform.localPosition.y + " / " + chosenTile.transform.localPosition.y);
                            if (Tools.Apr_01(anotherTile.transform.localPosition.y, chosenTile.transform.localPosition.y))
                            {
                                if (Tools.More_01(anotherTile.transform.localScale.y, chosenTile.transform.localScale.y))
                                {
                                    chosenTile = anotherTile;
                                }
                            }
                            if (Tools.More_01(anotherTile.transform.localPosition.y, chosenTile.transform.localPosition.y))
                            {
                                chosenTile = anotherTile;
                            }
                        }
                        else
                        {
                            chosenTile = anotherTile;
                        }
                    }
                }
            }

            // Side 1 mirrors side 0: the smallest start beyond posMax wins, and ties again go to
            // the larger tile.
            if (_side == 1)
            {
                foreach (Tile anotherTile in _hitTile.tileWall.tiles)
                {
                    if (Tools.More_01(anotherTile.transform.localPosition.y, posMax)
                        && anotherTile.tileType != TileType.VerticalBorder
                        && !anotherTile.isTileHidden)
                    {
                        if (chosenTile)
                        {
                            if (Tools.Apr_01(anotherTile.transform.localPosition.y, chosenTile.transform.localPosition.y))
                            {
                                if (Tools.More_01(anotherTile.transform.localScale.y, chosenTile.transform.localScale.y))
                                {
                                    chosenTile = anotherTile;
                                }
                            }
                            if (Tools.Less_01(anotherTile.transform.localPosition.y, chosenTile.transform.localPosition.y))
                            {
                                chosenTile = anotherTile;
                            }
                        }
                        else
                        {
                            chosenTile = anotherTile;
                        }
                    }
                }
            }
            return chosenTile;
        }
        else if (_orientation == LayoutOrientation.Vertical)
        {
            // The vertical case repeats the same search on x, ignoring horizontal-border tiles
            // instead.
            float posMin = _hitTile.transform.localPosition.x;
            float posMax = posMin + _hitTile.transform.localScale.x;

            Tile chosenTile = null;
            if (_side == 0)
            {
                foreach (Tile anotherTile in _hitTile.tileWall.tiles)
                {
                    if (Tools.Less_01(anotherTile.transform.localPosition.x, posMin)
                        && anotherTile.tileType != TileType.HorizontalBorder
                        && !anotherTile.isTileHidden)
                    {
                        if (chosenTile)
                        {
                            if (Tools.Apr_01(anotherTile.transform.localPosition.x, chosenTile.transform.localPosition.x))
                            {
                                if (Tools.More_01(anotherTile.transform.localScale.x, chosenTile.transform.localScale.x))
                                {
                                    chosenTile = anotherTile;
                                }
                            }
                            if (Tools.More_01(anotherTile.transform.localPosition.x, chosenTile.transform.localPosition.x))
                            {
                                chosenTile = anotherTile;
                            }
                        }
                        else
                        {
                            chosenTile = anotherTile;
                        }
                    }
                }
            }

            if (_side == 1)
            {
                foreach (Tile anotherTile in _hitTile.tileWall.tiles)
                {
                    if (Tools.More_01(anotherTile.transform.localPosition.x, posMax)
                        && anotherTile.tileType != TileType.HorizontalBorder
                        && !anotherTile.isTileHidden)
                    {
                        if (chosenTile)
                        {
                            if (Tools.Apr_01(anotherTile.transform.localPosition.x, chosenTile.transform.localPosition.x))
                            {
                                if (Tools.More_01(anotherTile.transform.localScale.x, chosenTile.transform.localScale.x))
                                {
                                    chosenTile = anotherTile;
                                }
                            }
                            if (Tools.Less_01(anotherTile.transform.localPosition.x, chosenTile.transform.localPosition.x))
                            {
                                chosenTile = anotherTile;
                            }
                        }
                        else
                        {
                            chosenTile = anotherTile;
                        }
                    }
                }
            }
            return chosenTile;
        }
        // Reached only for an orientation other than Horizontal or Vertical.
        return null;
    }

    /// <summary>
    /// Rebuilds every cross of _wall from scratch. It pairs rows, assigns IDs, links neighbours and
    /// computes the gap areas around each cross. It then clears the paired rows' tiles, places a
    /// dummy at each cross and refills the gaps. _reason only changes the final branch.
    /// </summary>
    public void ProcessBorderCrossesForWall(Wall _wall, string _reason)
    {
        // Crosses and each row's cross ID list are cleared first, so repeated calls do not pile up
        // entries.
        _wall.borderCrosses.Clear();
        List<BorderRow> borderRowsHorizontal = new List<BorderRow>();
        List<BorderRow> borderRowsVertical = new List<BorderRow>();

        // The layer is read before any tile is deleted below, falling back to the wall's own layer
        // when the wall has no tiles.
        int borderLayer = _wall.tiles.Count > 0 ? _wall.tiles[0].gameObject.layer : _wall.gameObject.layer;

        //Calculate area of each BorderRow
        foreach (BorderRow borderRow in _wall.borderRows)
        {
            // CheckRectangleOfBorderRow runs on every row before pairing, because innerArea is
            // built from the row limits it leaves.
            CheckRectangleOfBorderRow(borderRow, _wall);
            if (borderRow.tileType == TileType.HorizontalBorder)
            {
                borderRowsHorizontal.Add(borderRow);
            }
            if (borderRow.tileType == TileType.VerticalBorder)
            {
                borderRowsVertical.Add(borderRow);
            }
            borderRow.borderCrossesID.Clear();
        }

        //Seek for intersections
        foreach (BorderRow borderRowHorizontal in borderRowsHorizontal)
        {
            // Every horizontal row is paired with every vertical row of the same kind, side with
            // side and middle with middle, and no overlap test is made. Two horizontal and three
            // vertical side rows therefore give six crosses. Each paired row needs a non-dummy
            // tile, because its tic is read from one.
            foreach (BorderRow borderRowVertical in borderRowsVertical)
            {
                if (borderRowHorizontal.isSideBorder && !borderRowVertical.isSideBorder) { continue; }
                if (!borderRowHorizontal.isSideBorder && borderRowVertical.isSideBorder) { continue; }


                var newBorderCross = new BorderCross();
                _wall.borderCrosses.Add(newBorderCross);

                newBorderCross.borderRow_horizontal = borderRowHorizontal;
                newBorderCross.borderRow_vertical = borderRowVertical;

                newBorderCross.tic_horizontal = GetTileNotBorderDummy(borderRowHorizontal.tiles).tic;
                newBorderCross.tic_vertical = GetTileNotBorderDummy(borderRowVertical.tiles).tic;

                // innerArea is the crossing square as (xMin, yMin, xMax, yMax), with x taken from
                // the vertical row and y from the horizontal row; the area code below indexes it 0
                // to 3 in that order.
                newBorderCross.innerArea = new Vector4(borderRowVertical.borderRow_xMin, borderRowHorizontal.borderRow_yMin,
                                                      borderRowVertical.borderRow_xMax, borderRowHorizontal.borderRow_yMax);

                // The ID is one more than the highest cross ID on any wall, mini walls included;
                // this wall's list holds only crosses made in this call.
                int bestBorderCrossID = 0;
                foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
                {
                    foreach (BorderCross borderCross in wall.borderCrosses)
                    {
                        if (borderCross.borderCrossID >= bestBorderCrossID)
                        {
                            bestBorderCrossID = borderCross.borderCrossID + 1;
                        }
                    }
                }
                newBorderCross.borderCrossID = bestBorderCrossID;
            }
        }

        //Sort BorderCross
        _wall.borderCrosses.Sort(new BorderCrossedComparer());

        //Find neighbours of each BorderCross
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Neighbours are looked up after sorting, with direction codes 0 left, 1 top, 2 right
            // and 3 bottom, the same codes GetStartEndCrossBorderArea takes below.
            borderCross.leftBorderCrossID = GetBorderCross(borderCross, _wall, 0);
            borderCross.rightBorderCrossID = GetBorderCross(borderCross, _wall, 2);
            borderCross.bottomBorderCrossID = GetBorderCross(borderCross, _wall, 3);
            borderCross.topBorderCrossID = GetBorderCross(borderCross, _wall, 1);
        }

        //Set border cross for border rows
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Each row lists every cross it takes part in.
            borderCross.borderRow_horizontal.borderCrossesID.Add(borderCross.borderCrossID);
            borderCross.borderRow_vertical.borderCrossesID.Add(borderCross.borderCrossID);
        }

        //Calculate empty areas between BorderCross
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Each cross gets four gap areas reaching from it outward to the end given by
            // GetStartEndCrossBorderArea, inset by one interval at both ends. Left and right areas
            // keep the horizontal row's y span; top and bottom areas keep the vertical row's x
            // span. Prev and next IDs run left to right and bottom to top. Example: inner x from
            // 1.0 to 1.1, left end 0 and interval 0.01 give a left area from 0.01 to 0.99.
            AreaOfBorderCross areaOfBorderCross_Left = new AreaOfBorderCross();
            areaOfBorderCross_Left.xMin = GetStartEndCrossBorderArea(borderCross, _wall, 0, borderCross.borderRow_horizontal.isSideBorder) + _wall.tilesInterval;
            areaOfBorderCross_Left.yMin = borderCross.innerArea[1];
            areaOfBorderCross_Left.xMax = borderCross.innerArea[0] - _wall.tilesInterval;
            areaOfBorderCross_Left.yMax = borderCross.innerArea[3];
            areaOfBorderCross_Left.prevBorderCrossID = borderCross.leftBorderCrossID;
            areaOfBorderCross_Left.nextBorderCrossID = borderCross.borderCrossID;

            borderCross.leftCrossArea = areaOfBorderCross_Left;

            AreaOfBorderCross areaOfBorderCross_Top = new AreaOfBorderCross();
            areaOfBorderCross_Top.xMin = borderCross.innerArea[0];
            areaOfBorderCross_Top.yMin = borderCross.innerArea[3] + _wall.tilesInterval;
            areaOfBorderCross_Top.xMax = borderCross.innerArea[2];
            areaOfBorderCross_Top.yMax = GetStartEndCrossBorderArea(borderCross, _wall, 1, borderCross.borderRow_vertical.isSideBorder) - _wall.tilesInterval;
            areaOfBorderCross_Top.prevBorderCrossID = borderCross.borderCrossID;
            areaOfBorderCross_Top.nextBorderCrossID = borderCross.topBorderCrossID;

            borderCross.topCrossArea = areaOfBorderCross_Top;

            AreaOfBorderCross areaOfBorderCross_Right = new AreaOfBorderCross();
            areaOfBorderCross_Right.xMin = borderCross.innerArea[2] + _wall.tilesInterval;
            areaOfBorderCross_Right.yMin = borderCross.innerArea[1];
            areaOfBorderCross_Right.xMax = GetStartEndCrossBorderArea(borderCross, _wall, 2, borderCross.borderRow_horizontal.isSideBorder) - _wall.tilesInterval;
            areaOfBorderCross_Right.yMax = borderCross.innerArea[3];
            areaOfBorderCross_Right.prevBorderCrossID = borderCross.borderCrossID;
            areaOfBorderCross_Right.nextBorderCrossID = borderCross.rightBorderCrossID;

            borderCross.rightCrossArea = areaOfBorderCross_Right;

            AreaOfBorderCross areaOfBorderCross_Bottom = new AreaOfBorderCross();
            areaOfBorderCross_Bottom.xMin = borderCross.innerArea[0];
            areaOfBorderCross_Bottom.yMin = GetStartEndCrossBorderArea(borderCross, _wall, 3, borderCross.borderRow_vertical.isSideBorder) + _wall.tilesInterval;
            areaOfBorderCross_Bottom.xMax = borderCross.innerArea[2];
            areaOfBorderCross_Bottom.yMax = borderCross.innerArea[1] - _wall.tilesInterval;
            areaOfBorderCross_Bottom.prevBorderCrossID = borderCross.bottomBorderCrossID;
            areaOfBorderCross_Bottom.nextBorderCrossID = borderCross.borderCrossID;

            borderCross.bottomCrossArea = areaOfBorderCross_Bottom;
        }

        //Clear conflicted tiles
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Both rows lose all their tiles. The loop always reads index 0 and relies on
            // DeleteTile removing the tile from the row's list. A row shared by several crosses is
            // emptied at its first one.
            for (int i = 0; i < borderCross.borderRow_horizontal.tiles.Count; i++)
            {
                DeleteTile(borderCross.borderRow_horizontal.tiles[i]);
                i--;
            }
            for (int i = 0; i < borderCross.borderRow_vertical.tiles.Count; i++)
            {
                DeleteTile(borderCross.borderRow_vertical.tiles[i]);
                i--;
            }
        }

        //Create dummies for border crosses
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Dummies go in after the clearing, on the layer read before any deletion.
            CreateBorderDummy(borderCross, _wall, borderLayer);
        }

        //Fill empty areas with tiles
        foreach (BorderCross borderCross in _wall.borderCrosses)
        {
            // Areas are handled in the order left, top, right, bottom, and the index a decides
            // which row supplies the fill.
            AreaOfBorderCross[] areasToFill = new AreaOfBorderCross[]
            {
                borderCross.leftCrossArea,
                borderCross.topCrossArea,
                borderCross.rightCrossArea,
                borderCross.bottomCrossArea
            };
            for (int a = 0; a < areasToFill.Length; a++)
            {
                AreaOfBorderCross areaOfBorderCross = areasToFill[a];

                // An area is skipped when another cross has already filled an area with exactly
                // the same xMin and yMin. This is how a gap between two neighbouring crosses, the
                // right area of one and the left area of the other, is tiled once. The comparison
                // is exact float equality.
                foreach (BorderCross anotherCross in _wall.borderCrosses)
                {
                    if (anotherCross == borderCross)
                    {
                        continue;
                    }

                    if (anotherCross.leftCrossArea.xMin == areaOfBorderCross.xMin && anotherCross.leftCrossArea.yMin == areaOfBorderCross.yMin && anotherCross.leftCrossArea.filled)
                    {
                        areaOfBorderCross.filled = true;
                    }
                    if (anotherCross.topCrossArea.xMin == areaOfBorderCross.xMin && anotherCross.topCrossArea.yMin == areaOfBorderCross.yMin && anotherCross.topCrossArea.filled)
                    {
                        areaOfBorderCross.filled = true;
                    }
                    if (anotherCross.rightCrossArea.xMin == areaOfBorderCross.xMin && anotherCross.rightCrossArea.yMin == areaOfBorderCross.yMin && anotherCross.rightCrossArea.filled)
                    {
                        areaOfBorderCross.filled = true;
                    }
                    if (anotherCross.bottomCrossArea.xMin == areaOfBorderCross.xMin && anotherCross.bottomCrossArea.yMin == areaOfBorderCross.yMin && anotherCross.bottomCrossArea.filled)
                    {
                        areaOfBorderCross.filled = true;
                    }
                }

                if (!areaOfBorderCross.filled)
                {
                    // Left and right areas, a 0 and 2, are filled along the horizontal row with
                    // its tic; top and bottom, a 1 and 3, along the vertical row.
                    TileInCollection ticToProcess = borderCross.tic_horizontal;
                    BorderRow borderRowToProcess = borderCross.borderRow_horizontal;
                    LayoutOrientation orientationToProcess = LayoutOrientation.Horizontal;

                    if (a == 0 || a == 2)
                    {
                        ticToProcess = borderCross.tic_horizontal;
                        borderRowToProcess = borderCross.borderRow_horizontal;
                        orientationToProcess = LayoutOrientation.Horizontal;
                    }
                    if (a == 1 || a == 3)
                    {
                        ticToProcess = borderCross.tic_vertical;
                        borderRowToProcess = borderCross.borderRow_vertical;
                        orientationToProcess = LayoutOrientation.Vertical;
                    }

                    // Left and bottom areas always end at their own cross, so their last tile is
                    // always trimmed to fit. Top and right areas are trimmed only when a
                    // neighbouring cross ID is set; when it is -1, the last tile keeps its full
                    // size.
                    bool allowScale = false;
                    if (areaOfBorderCross.nextBorderCrossID != -1)
                    {
                        allowScale = true;
                    }
                    FillBorderArea(areaOfBorderCross.xMin, areaOfBorderCross.xMax, areaOfBorderCross.yMin, areaOfBorderCross.yMax,
                                    areaOfBorderCross.xMax - areaOfBorderCross.xMin, areaOfBorderCross.yMax - areaOfBorderCross.yMin,
                                    _wall, ticToProcess, borderRowToProcess, orientationToProcess, allowScale);

                    areaOfBorderCross.filled = true;
                }
            }
        }

        //Especial case # if the border cross has come to nothing
        if (_reason == "remove" && _wall.borderCrosses.Count == 0)
        {
            // Only after a removal that leaves this wall with no crosses, each remaining row is
            // cleared and re-laid along its own rectangle without trimming; an insert never gets
            // here. A row whose type is neither border type keeps orientation None, and
            // FillBorderArea then creates no tiles for it.
            foreach (BorderRow borderRow in _wall.borderRows)
            {
                LayoutOrientation orientation = LayoutOrientation.None;
                if (borderRow.tileType == TileType.VerticalBorder)
                {
                    orientation = LayoutOrientation.Vertical;
                }
                else if (borderRow.tileType == TileType.HorizontalBorder)
                {
                    orientation = LayoutOrientation.Horizontal;
                }

                //Delete old tiles
                CheckRectangleOfBorderRow(borderRow, _wall);
                for (int i = 0; i < borderRow.tiles.Count; i++)
                {
                    DeleteTile(borderRow.tiles[i]);
                    i--;
                }

                FillBorderArea(borderRow.borderRow_xMin, borderRow.borderRow_xMax, borderRow.borderRow_yMin, borderRow.borderRow_yMax,
                               borderRow.borderRow_width, borderRow.borderRow_height,
                               _wall, borderRow.tic, borderRow, orientation, false);
            }
        }

        // Cropping is recomputed for all four sides after every layout change made here.
        UpdateCroppingOfTilesForWall(_wall, true, new int[] { 0, 1, 2, 3 });
    }

    /// <summary>
    /// Lays tiles of _tic in a line from (_xMin, _yMin) across a rectangle and attaches them to
    /// _borderRow. The count is the length divided by one tile plus interval, rounded up. Example:
    /// width 1.0, tic width 0.3 and interval 0.02 give ceil(3.125) = 4 tiles. If each tile is 0.3
    /// wide they start at 0, 0.32, 0.64 and 0.96, and with _allowScale the last one is cut to 1.0 −
    /// 0.96 = 0.04. Without _allowScale it runs past _xMax.
    /// </summary>
    private void FillBorderArea(float _xMin, float _xMax, float _yMin, float _yMax, float _width, float _height,
                                 Wall _wall, TileInCollection _tic, BorderRow _borderRow, LayoutOrientation _orientation, bool _allowScale)
    {
        // z starts at 0 here instead of being copied from an existing tile.
        Vector3 originalPosition = new Vector3(_xMin, _yMin, 0f);
        int thresholdTiles = 0;

        // A length of zero or below gives no tiles, and so does any orientation other than these
        // two.
        if (_orientation == LayoutOrientation.Vertical) { thresholdTiles = Mathf.CeilToInt(_height / (_tic.ticSize.y + _wall.tilesInterval)); }
        if (_orientation == LayoutOrientation.Horizontal) { thresholdTiles = Mathf.CeilToInt(_width / (_tic.ticSize.x + _wall.tilesInterval)); }

        for (int i = 0; i < thresholdTiles; i++)
        {
            Tile tile = CreateTile(_wall, _tic, originalPosition, TileType.None, _borderRow.isSideBorder, false, false);
            _borderRow.tiles.Add(tile);
            tile.borderRow = _borderRow;
            tile.borderAlign = _borderRow.borderAlign;

            if (links.guiManager.onShowEditWallLayoutWindow)
            {
                tile.gameObject.layer = _wall.gameObject.layer;
            }

            if (_orientation == LayoutOrientation.Vertical)
            {
                // Only a tile longer than the room left before _yMax is shrunk; shorter tiles keep
                // their size.
                if (_allowScale)
                {
                    float newHeight = _yMax - originalPosition.y;
                    if (tile.transform.localScale.y > newHeight)
                    {
                        tile.SetScale(new Vector3(tile.transform.localScale.x, newHeight, tile.transform.localScale.z));
                    }
                }

                tile.tileType = TileType.VerticalBorder;
                tile.SetSharedMaterial(_tic, _orientation);
                // Advancing by the tile's current scale, after any trim, puts the next start one
                // interval past this tile's end.
                originalPosition += new Vector3(0f, tile.transform.localScale.y + _wall.tilesInterval, 0f);
            }
            if (_orientation == LayoutOrientation.Horizontal)
            {
                if (_allowScale)
                {
                    float newWidth = _xMax - originalPosition.x;
                    if (tile.transform.localScale.x > newWidth)
                    {
                        tile.SetScale(new Vector3(newWidth, tile.transform.localScale.y, tile.transform.localScale.z));
                    }
                }

                tile.tileType = TileType.HorizontalBorder;
                tile.SetSharedMaterial(_tic, _orientation);
                originalPosition += new Vector3(tile.transform.localScale.x + _wall.tilesInterval, 0f, 0f);
            }

            // Material offset and scale are tuned only when trimming was allowed, and only after
            // the shared material has been set.
            if (_allowScale)
            {
                tile.TuneMaterialOffsetScale();
            }
        }
    }
    #endregion
}
