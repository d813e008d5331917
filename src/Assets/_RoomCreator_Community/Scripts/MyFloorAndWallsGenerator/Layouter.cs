using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
    //install border one   CornerBorders
    public void InstallCornerBorderOneForHitTile(Tile _hitTile, RaycastHit _hit, int _mode)
    {
        Wall wall = _hitTile.tileWall;
        // The tic comes from the movedTic field, not from a parameter, so movedTic must already
        // hold the tic to install before this is called.
        TileInCollection tic = movedTic;
        
       
        // Mode 0 gathers the rects owned by the hit tile itself; mode 1 gathers those owned by its
        // parentBorder, for when the hit tile is itself a one-border tile. Any other mode leaves
        // the list empty, so nothing is installed.
        List<CornerBorderRect> cornerBorderRects = new List<CornerBorderRect>();
        //collect all cornerBorderRects of needed tile
        if (_mode == 0)
        {
            foreach (var item in wall.cornerBorderRects)
            {
                if (item.parentTile == _hitTile)
                {
                    cornerBorderRects.Add(item);
                }
            }
        }
        else if (_mode == 1)
        {
            foreach (var item in wall.cornerBorderRects)
            {
                if (item.parentTile == _hitTile.parentBorder)
                {
                    cornerBorderRects.Add(item);
                }
            }
        }

        //Sort rects by corner index
        cornerBorderRects.Sort(new CornerBorderRectsComparerByIndex());

        // Each flag becomes 1 when the local hit lies past half the tile size on that axis; for a
        // tile 0.3 high, a local hit y of 0.2 is above 0.15, so y = 1.
        int x = 0;
        int y = 0;

        // The hit is moved into the tile's local space so that it can be compared with the tile's
        // own vertex-based size, whatever the tile's rotation.
        float localHitX = _hitTile.transform.InverseTransformPoint(_hit.point).x;
        float localHitY = _hitTile.transform.InverseTransformPoint(_hit.point).y;

        //y=0 | 1
        if (localHitY > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).y / 2)
        {
            y = 1;
        }
        else
        {
            y = 0;
        }

        //x=0 | 1
        if (localHitX > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).x / 2)
        {
            x = 1;
        }
        else
        {
            x = 0;
        }

        // Mode 0 maps quadrants to corners as (x0,y0)->0, (x0,y1)->1, (x1,y1)->2, (x1,y0)->3; an x
        // = 1, y = 0 hit gives corner 3.
        int cornerIndex = 0;
        if (_mode == 0)
        {
            if (x == 0 && y == 0)
            {
                cornerIndex = 0;
            }

            if (x == 0 && y == 1)
            {
                cornerIndex = 1;
            }

            if (x == 1 && y == 1)
            {
                cornerIndex = 2;
            }

            if (x == 1 && y == 0)
            {
                cornerIndex = 3;
            }
        }
        else if (_mode == 1)
        {
            // In mode 1 the hit tile is a strip along one side of its parent, so the slot it sits
            // in decides which axis chooses between that strip's two corners; a hit on slot 1 with
            // x = 1 gives corner 2. If the hit tile is in none of the four slots, cornerIndex
            // stays 0.
            if (_hitTile == _hitTile.parentBorder.oneBorderTiles[0]) //top border
            {
                if (y == 0)
                {
                    cornerIndex = 0;
                }

                if (y == 1)
                {
                    cornerIndex = 1;
                }
            }

            if (_hitTile == _hitTile.parentBorder.oneBorderTiles[1]) //right border
            {
                if (x == 0)
                {
                    cornerIndex = 1;
                }

                if (x == 1)
                {
                    cornerIndex = 2;
                }
            }

            if (_hitTile == _hitTile.parentBorder.oneBorderTiles[2]) //bottom border
            {
                if (y == 0)
                {
                    cornerIndex = 3;
                }

                if (y == 1)
                {
                    cornerIndex = 2;
                }
            }

            if (_hitTile == _hitTile.parentBorder.oneBorderTiles[3]) //left border
            {
                if (x == 0)
                {
                    cornerIndex = 0;
                }

                if (x == 1)
                {
                    cornerIndex = 3;
                }
            }
        }

        // The corner is installed only when that slot on the owning tile (parentBorder in mode 1,
        // the hit tile in mode 0) is still empty, so a second hit on a filled corner does nothing.
        if ((_mode == 1 ? _hitTile.parentBorder : _hitTile).oneCornerBorderTiles[cornerIndex] == null)
        {
            foreach (var item in cornerBorderRects)
            {
                if (item.cornerIndex == cornerIndex)
                {
                    InstallCornerBorderOneForHit(item, wall, tic);
                }
            }
        }
    }


    public void InstallCornerBorderOneForHit(CornerBorderRect _rect, Wall _wall, TileInCollection _tic)
    {
        // The corner tile must match the rect in both width and height as judged by Tools.Apr_01;
        // otherwise the bad-size window opens and no tile is made.
        if (!Tools.Apr_01(_tic.ticSize.x, _rect.width) || !Tools.Apr_01(_tic.ticSize.y, _rect.height))/*if size of border is not equal of size of tic --> cancel installing*/
        {
            links.guiManager.OpenCloseBadSizeOneBorderWindow(true);

            return;
        }

        // The tile starts at the origin; its real position comes from the rect's xMin/yMin when
        // SetPositionOneBorders runs below.
        Tile replacedTile = CreateTile(_wall, _tic, Vector3.zero, TileType.None, false, false, false);
        replacedTile.isOneBorder = true;

        replacedTile.isOneCornerBorder = true;

        replacedTile.parentBorder = _rect.parentTile;

        // Registering the tile in the owner's corner slot is what lets SetPositionOneBorders find,
        // place and crop it.
        replacedTile.parentBorder.oneCornerBorderTiles[_rect.cornerIndex] = replacedTile;

        // While the edit-wall-layout window is shown, the new tile takes the wall's layer.
        if (links.guiManager.onShowEditWallLayoutWindow)
        {
            replacedTile.gameObject.layer = _wall.gameObject.layer;
        }

        SetPositionOneBorders(_rect.parentTile);

        // Selection happens last, after the tile has been positioned and cropped.
        SelectTile(replacedTile);
    }


    public void InstallOneBorderForHit(Tile _hitTile, TileInCollection _tic,
        Vector3 _hitPoint)
    {
        Wall floor = _hitTile.tileWall;
        

        // A horizontal border must match the hit tile's tic width and a vertical one its height,
        // both by Tools.Apr_00; on a mismatch the bad-size window opens and nothing is created.
        if ((_tic.ticOrientation==LayoutOrientation.Horizontal && !Tools.Apr_00(_tic.ticSize.x,_hitTile.tic.ticSize.x))
            || (_tic.ticOrientation == LayoutOrientation.Vertical && !Tools.Apr_00(_tic.ticSize.y, _hitTile.tic.ticSize.y)))/*if size of border is not equal of size of tic --> cancel installing*/
        {
            links.guiManager.OpenCloseBadSizeOneBorderWindow(true);

            return;
        }

        // Horizontal borders go to slot 3 for a lower-half hit and slot 1 for an upper-half hit;
        // vertical borders go to slot 0 for the left half and slot 2 for the right. The install is
        // refused when the same-index cropped side is set or the slot is already taken.
        int side = 0; //left or right for vertical tiles    bot or top for horizontal tiles
        if (_tic.ticOrientation == LayoutOrientation.Horizontal)
        {
            float localHitY = _hitTile.transform.InverseTransformPoint(_hitPoint).y;

            if (localHitY > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).y / 2)
            {
                side = 1;
            }
            else
            {
                side = 0;
            }

            if (side == 0)
            {
                if (_hitTile.croppedSides[3] || _hitTile.oneBorderTiles[3] != null)
                {
                    return;
                }
            }

            if (side == 1)
            {
                if (_hitTile.croppedSides[1] || _hitTile.oneBorderTiles[1] != null)
                {
                    return;
                }
            }
        }

        else if (_tic.ticOrientation == LayoutOrientation.Vertical)
        {
            float localHitX = _hitTile.transform.InverseTransformPoint(_hitPoint).x;

            if (localHitX > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).x / 2)
            {
                side = 1;
            }
            else
            {
                side = 0;
            }

            if (side == 0)
            {
                if (_hitTile.croppedSides[0] || _hitTile.oneBorderTiles[0] != null)
                {
                    return;
                }
            }

            if (side == 1)
            {
                if (_hitTile.croppedSides[2] || _hitTile.oneBorderTiles[2] != null)
                {
                    return;
                }
            }
        }


        // Created at the origin; material, slot and position are set in the steps below.
        Tile replacedTile = CreateTile(floor, _tic, Vector3.zero, TileType.None, false, false, false);
        replacedTile.isOneBorder = true;

        // The hit tile becomes the parent so that SetPositionOneBorders can later place this tile
        // relative to it.
        replacedTile.parentBorder = _hitTile;

        if (_tic.ticOrientation == LayoutOrientation.Horizontal)
        {
            if (side == 0)
            {
                _hitTile.oneBorderTiles[3] = replacedTile;
            }

            if (side == 1)
            {
                _hitTile.oneBorderTiles[1] = replacedTile;
            }

            replacedTile.SetSharedMaterial(_tic, _tic.ticOrientation);
        }
        else if (_tic.ticOrientation == LayoutOrientation.Vertical)
        {
            if (side == 0)
            {
                _hitTile.oneBorderTiles[0] = replacedTile;
            }

            if (side == 1)
            {
                _hitTile.oneBorderTiles[2] = replacedTile;
            }

            replacedTile.SetSharedMaterial(_tic, _tic.ticOrientation);
        }
        if (links.guiManager.onShowEditWallLayoutWindow)
        {
            replacedTile.gameObject.layer = floor.gameObject.layer;
        }

        // Positions, crops and recalculation flags for the whole parent are refreshed together,
        // not only for the new tile.
        SetPositionOneBorders(_hitTile);

        SelectTile(replacedTile);
    }


    //set position one border tiles relative parent tile
    public void SetPositionOneBorders(Tile _parentTile)
    {
        // A null parent only prints a message and returns, so nothing is placed or cropped.
        if (_parentTile == null)
        {
            print("_parentTile == null");
            return;
        }

        //for oneBorderTiles = Top,Right,Bottom,Left
        for (int i = 0; i < _parentTile.oneBorderTiles.Count; i++)
        {
            Tile tile = _parentTile.oneBorderTiles[i];
            if (tile == null)
            {
                continue;
            }

            // The base is the stored originalPosition when the parent is flagged
            // croppedByOneBorders, otherwise its current local position.
            Vector3 parentTilePos = Vector3.zero;
            //if cropped by side
            if (_parentTile.croppedByOneBorders)
            {
                parentTilePos = _parentTile.originalPosition;
            }
            else
            {
                parentTilePos = _parentTile.transform.localPosition;
            }
            
            Vector3 newPos = parentTilePos;

            // Slots 0 and 3 keep the parent's base position (slot 0 reassigns x to itself). Slot 1
            // sets y = parent y + parent tic height - border tic height, so the border's far edge
            // meets the parent's; for example 1.0 + 0.6 - 0.1 = 1.5. Slot 2 does the same along x
            // with widths.
            if (i == 0) //Top
            {
                newPos.x = parentTilePos.x;
            }

            if (i == 1) //Right
            {
                newPos.y = parentTilePos.y + _parentTile.tic.ticSize.y - tile.tic.ticSize.y;
            }

            if (i == 2) //Bottom
            {
                newPos.x = parentTilePos.x + _parentTile.tic.ticSize.x - tile.tic.ticSize.x;
            }

            if (i == 3) //Left
            {
                newPos.y = parentTilePos.y;
            }

            //parent border offset on Z axis
            newPos.z = tilesOffset;

            tile.SetLocalPosition(newPos);
            // Storing the new position as the original too gives later crops the same base.
            tile.SetOriginalPosition(newPos);
        }

        //update corner cornerBorderRects
        _parentTile.tileWall.GetCornerBorderRects();

        for (int i = 0; i < _parentTile.oneCornerBorderTiles.Count; i++)
        {
            Tile cornerTile = _parentTile.oneCornerBorderTiles[i];
            if (cornerTile == null)
            {
                continue;
            }

            //select corner rects of parent tile
            List<CornerBorderRect> cornerBorderRects = new List<CornerBorderRect>();
            // Only rects owned by this parent are kept. The one whose cornerIndex equals slot i is
            // used, and if several match, the last one after sorting wins.
            foreach (var item in _parentTile.tileWall.cornerBorderRects)
            {
                if (item.parentTile == _parentTile)
                {
                    cornerBorderRects.Add(item);
                }
            }

            cornerBorderRects.Sort(new CornerBorderRectsComparerByIndex());

            Vector3 newPos = Vector3.zero;
            CornerBorderRect curCorner = null;
            foreach (var item in cornerBorderRects)
            {
                if (item.cornerIndex == i)
                {
                    curCorner = item;
                }
            }

            // A corner tile sits at its rect's minimum corner, and its z is cornerBorderOffset
            // less than tilesOffset; with 0.01 and 0.002 that gives 0.008.
            newPos = new Vector3(curCorner.xMin, curCorner.yMin, tilesOffset);

            //corner border is further by cornerBorderOffset
            newPos.z -= cornerBorderOffset;


            cornerTile.SetLocalPosition(newPos);
            cornerTile.SetOriginalPosition(newPos);
        }


        // Cropping runs on the border tiles first, then the corner tiles, and the parent last,
        // once all its children are in place.
        foreach (var _tile in _parentTile.oneBorderTiles)
        {
            if (_tile != null)
            {
                TileCropTools.LaunchCropTile(_tile);
            }
        }

        foreach (var cornerTile in _parentTile.oneCornerBorderTiles)
        {
            if (cornerTile != null)
            {
                TileCropTools.LaunchCropTile(cornerTile);
            }
        }


        TileCropTools.LaunchCropTile(_parentTile);

        // Budget and tile intervals are only flagged here for recalculation, not computed.
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
    }


    //--------OneBorders---------
    //Only same in size
    public bool CheckAllowOneBorder(TileInCollection _movedTic, TileInCollection _hitTic, Tile _hitTile)
    {
        // A horizontal moved tic (field movedTic) is allowed when its width passes Tools.Apr_00
        // against the hit tic and the hit tile's height passes Tools.More against its height with
        // threshold trh_00. The vertical case swaps the axes; anything else returns false.
        if ((movedTic.ticOrientation == LayoutOrientation.Horizontal
             && (Tools.Apr_00(movedTic.ticSize.x, _hitTic.ticSize.x))
             && Tools.More(_hitTile.tileSize.y, movedTic.ticSize.y, Tools.trh_00)))
        {
            return true;
        }

        if ((movedTic.ticOrientation == LayoutOrientation.Vertical
             && (Tools.Apr_00(movedTic.ticSize.y, _hitTic.ticSize.y))
             && Tools.More(_hitTile.tileSize.x, movedTic.ticSize.x, Tools.trh_00)))
        {
            return true;
        }

        return false;
    }
    //--------END OneBorders---------


    //Vertical target tile, replacment vertical border
    //Horizontal target tile, replacment horizontal border
    public void ReplaceBorderRow_HitTile(Tile _replacedTile, TileInCollection _exampleTic)
    {
        Wall curWall = _replacedTile.tileWall;

        // On walls, not floors, a middle horizontal row is not replaced when any wall reports
        // tilesRootRotated; a single rotated wall is enough.
        if (!_replacedTile.tileWall.isFloor)
        {
            bool floorRotated = false;
            foreach (var item in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if (item.tilesRootRotated)
                {
                    floorRotated = true;
                }
            }

            if (_replacedTile.borderAlign == BorderAlign.MiddleHorizontalBorder && floorRotated)
            {
                return;
            }
        }


        // Only a vertical tic replaces a vertical border row and only a horizontal tic a
        // horizontal one; a mismatch falls through both branches and changes nothing.
        if (_replacedTile.tileType == TileType.VerticalBorder && _exampleTic.ticOrientation == LayoutOrientation.Vertical)
        {
            // Position and alignment are read before RemoveBorderRow takes out the row this tile
            // belongs to.
            float xPos = _replacedTile.transform.localPosition.x;

            BorderAlign initBorderAlign = _replacedTile.borderAlign;

            RemoveBorderRow(curWall, _replacedTile.borderRow);

            // Among the remaining tiles left of xPos (Tools.Less_01) that are not
            // horizontal-border aligned, the one with the greatest x (Tools.More_01) is kept; its
            // right edge, x + scale.x, is where a middle row is reinserted.
            Tile prevVerticalTile = null;
            foreach (var tile in curWall.tiles)
            {
                if (Tools.Less_01(tile.transform.localPosition.x, xPos))
                {
                    if (tile.borderAlign != BorderAlign.BottomBorder &&
                        tile.borderAlign != BorderAlign.MiddleHorizontalBorder &&
                        tile.borderAlign != BorderAlign.TopBorder)
                    {
                        if (prevVerticalTile)
                        {
                            if (Tools.More_01(tile.transform.localPosition.x, prevVerticalTile.transform.localPosition.x))
                            {
                                prevVerticalTile = tile;
                            }
                        }
                        else
                        {
                            prevVerticalTile = tile;
                        }
                    }
                }
            }

            // Left and right rows are reinserted with position -1. A middle row is reinserted only
            // when a previous tile was found; otherwise the row stays removed.
            if (initBorderAlign == BorderAlign.LeftBorder)
            {
                InsertBorderRow(curWall, BorderAlign.LeftBorder, _exampleTic, -1, TileType.VerticalBorder, 0);
            }
            else if (initBorderAlign == BorderAlign.RightBorder)
            {
                InsertBorderRow(curWall, BorderAlign.RightBorder, _exampleTic, -1, TileType.VerticalBorder, 0);
            }
            else if (initBorderAlign == BorderAlign.MiddleVerticalBorder && prevVerticalTile)
            {
                InsertBorderRow(curWall, BorderAlign.MiddleVerticalBorder, _exampleTic,
                    prevVerticalTile.transform.localPosition.x + prevVerticalTile.transform.localScale.x, TileType.VerticalBorder,
                    0);
            }

            return;
        }


        if (_replacedTile.tileType == TileType.HorizontalBorder && _exampleTic.ticOrientation == LayoutOrientation.Horizontal)
        {
            float yPos = _replacedTile.transform.localPosition.y;
            BorderAlign initBorderAlign = _replacedTile.borderAlign;

            RemoveBorderRow(curWall, _replacedTile.borderRow);

            // The same search along y, skipping vertical-border aligned tiles, finds the tile
            // below the removed row.
            Tile prevHorTile = null;
            foreach (var tile in curWall.tiles)
            {
                if (Tools.Less_01(tile.transform.localPosition.y, yPos))
                {
                    if (tile.borderAlign != BorderAlign.LeftBorder && tile.borderAlign != BorderAlign.MiddleVerticalBorder &&
                        tile.borderAlign != BorderAlign.RightBorder)
                    {
                        if (prevHorTile)
                        {
                            if (Tools.More_01(tile.transform.localPosition.y, prevHorTile.transform.localPosition.y))
                            {
                                prevHorTile = tile;
                            }
                        }
                        else
                        {
                            prevHorTile = tile;
                        }
                    }
                }
            }

            if (initBorderAlign == BorderAlign.BottomBorder)
            {
                // Edge rows take _replacedTile only as a source for its wall, since
                // InsertHorizontalBorderRow computes no position for them.
                InsertHorizontalBorderRow(BorderAlign.BottomBorder, _exampleTic, _replacedTile, null, -1);
            }
            else if (initBorderAlign == BorderAlign.TopBorder)
            {
                InsertHorizontalBorderRow(BorderAlign.TopBorder, _exampleTic, _replacedTile, null, -1);
            }
            else if (initBorderAlign == BorderAlign.MiddleHorizontalBorder && prevHorTile)
            {
                // Side 1 starts the new middle row at the top of the tile below: its y plus its
                // tic height.
                InsertHorizontalBorderRow(BorderAlign.MiddleHorizontalBorder, _exampleTic, prevHorTile, null, 1);
            }

            return;
        }
    }


    public void ReplaceBorderRow_HitTile_AllWalls(Tile _replacedTile, TileInCollection _exampleTic)
    {
        Wall initWall = _replacedTile.tileWall;

        //stop replacement
        if (!_replacedTile.tileWall.isFloor)
        {
            bool floorRotated = false;
            foreach (var item in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if (item.tilesRootRotated)
                {
                    floorRotated = true;
                }
            }

            if (_replacedTile.borderAlign == BorderAlign.MiddleHorizontalBorder && floorRotated)
            {
                return;
            }
        }


        //replacement of vertical border row
        if (_replacedTile.tileType == TileType.VerticalBorder && _exampleTic.ticOrientation == LayoutOrientation.Vertical)
        {
            // The vertical branch works on initWall alone, exactly as in the single-wall
            // replacement.
            float xPos = _replacedTile.transform.localPosition.x;

            BorderAlign initBorderAlign = _replacedTile.borderAlign;

            RemoveBorderRow(initWall, _replacedTile.borderRow);

            Tile prevVerticalTile = null;
            foreach (var tile in initWall.tiles)
            {
                if (Tools.Less_01(tile.transform.localPosition.x, xPos))
                {
                    if (tile.borderAlign != BorderAlign.BottomBorder &&
                        tile.borderAlign != BorderAlign.MiddleHorizontalBorder &&
                        tile.borderAlign != BorderAlign.TopBorder)
                    {
                        if (prevVerticalTile)
                        {
                            if (Tools.More_01(tile.transform.localPosition.x, prevVerticalTile.transform.localPosition.x))
                            {
                                prevVerticalTile = tile;
                            }
                        }
                        else
                        {
                            prevVerticalTile = tile;
                        }
                    }
                }
            }

            if (initBorderAlign == BorderAlign.LeftBorder)
            {
                InsertBorderRow(initWall, BorderAlign.LeftBorder, _exampleTic, -1, TileType.VerticalBorder, 0);
            }
            else if (initBorderAlign == BorderAlign.RightBorder)
            {
                InsertBorderRow(initWall, BorderAlign.RightBorder, _exampleTic, -1, TileType.VerticalBorder, 0);
            }
            else if (initBorderAlign == BorderAlign.MiddleVerticalBorder && prevVerticalTile)
            {
                InsertBorderRow(initWall, BorderAlign.MiddleVerticalBorder, _exampleTic,
                    prevVerticalTile.transform.localPosition.x + prevVerticalTile.transform.localScale.x,
                    TileType.VerticalBorder,
                    0);
            }

            return;
        }


        //replacement of horizontal border row
        if (_replacedTile.tileType == TileType.HorizontalBorder && _exampleTic.ticOrientation == LayoutOrientation.Horizontal)
        {
            // With this flag set, the all-walls insert below adds rows on non-floor walls only
            // when they appear in wallsWithRemovedBorder.
            insertBorderToWallsWithRemovedBorder = true;

            float yPos = _replacedTile.transform.localPosition.y;
            BorderAlign initBorderAlign = _replacedTile.borderAlign;

            // The horizontal row is removed from every wall of the same kind (floor or walls),
            // matched by alignment.
            RemoveHorizontalBorderRow_AllWalls(_replacedTile.borderAlign, _replacedTile, _replacedTile.tileWall.isFloor);

            Tile prevHorTile = null;
            // The tile below is looked up on initWall only, and its position is used for every
            // wall.
            foreach (var tile in initWall.tiles)
            {
                if (Tools.Less_01(tile.transform.localPosition.y, yPos))
                {
                    if (tile.borderAlign != BorderAlign.LeftBorder && tile.borderAlign != BorderAlign.MiddleVerticalBorder &&
                        tile.borderAlign != BorderAlign.RightBorder)
                    {
                        if (prevHorTile)
                        {
                            if (Tools.More_01(tile.transform.localPosition.y, prevHorTile.transform.localPosition.y))
                            {
                                prevHorTile = tile;
                            }
                        }
                        else
                        {
                            prevHorTile = tile;
                        }
                    }
                }
            }

            if (initBorderAlign == BorderAlign.BottomBorder)
            {
                // Passing a null wall list makes the insert fetch the walls itself by floor flag.
                InsertHorizontalBorderRow_AllWalls(BorderAlign.BottomBorder, _exampleTic, null, -1,
                    initWall.isFloor, null);
            }
            else if (initBorderAlign == BorderAlign.TopBorder)
            {
                InsertHorizontalBorderRow_AllWalls(BorderAlign.TopBorder, _exampleTic, null, -1, initWall.isFloor,
                    null);
            }
            else if (initBorderAlign == BorderAlign.MiddleHorizontalBorder && prevHorTile)
            {
                InsertHorizontalBorderRow_AllWalls(BorderAlign.MiddleHorizontalBorder, _exampleTic, prevHorTile,
                    1, initWall.isFloor, null);
            }

            //clear walls with removed border
            wallsWithRemovedBorder.Clear();
            // The list is cleared and the flag reset so that later all-walls inserts reach every
            // wall again.
            insertBorderToWallsWithRemovedBorder = false;

            return;
        }
    }


    //horizontal border
    public void InstallHorizontalBorderRow_HitTile(Tile _hitTile, Vector3 _hitPoint, TileInCollection _tic)
    {
        Wall curWall = _hitTile.tileWall;


        // Side 0 places a middle row at the bottom edge of the hit tile and side 1 at its top
        // edge.
        int side = 0; //0 bottom or #1 top for border Middle
        float localHitY = _hitTile.transform.InverseTransformPoint(_hitPoint).y;
        if (localHitY > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).y / 2)
        {
            side = 1;
        }
        else
        {
            side = 0;
        }


        // Middle rows are allowed between 0.15 and the base height minus 0.1, narrowed by existing
        // edge rows; a 2.5 wall with a 0.1 top row and a 0.2 bottom row gives 0.35 to 2.3.
        float yMax = curWall.GetWallHeight_base() - 0.1f;
        float yMin = 0.15f;

        foreach (var rowItem in curWall.borderRows)
        {
            if (rowItem.borderAlign == BorderAlign.TopBorder)
            {
                yMax -= rowItem.borderRow_height;
            }

            if (rowItem.borderAlign == BorderAlign.BottomBorder)
            {
                yMin += rowItem.borderRow_height;
            }
        }

        float hitY = 0;
        // On a non-generated mesh the local y is multiplied by the base height to compare with the
        // band; generated meshes use the local y as it is.
        if (!curWall.isGeneratedMesh)
        {
            hitY = curWall.transform.InverseTransformPoint(_hitPoint).y * curWall.GetWallHeight_base();
        }
        else
        {
            //for floor
            hitY = curWall.transform.InverseTransformPoint(_hitPoint).y;
        }

        // Walls, and the floor before the room is drawn, turn hits above or below the band into
        // top or bottom rows, but only in Bathroom mode; in other modes such hits are ignored. A
        // drawn floor ignores any hit outside the band.
        if (!_hitTile.tileWall.isFloor || !links.roomCreator.roomDrawed)
        {
            //TopBorder
            if (hitY > yMax)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertHorizontalBorderRow(BorderAlign.TopBorder, _tic, _hitTile, null, -1);
                }

                return;
            }

            //BottomBorder
            if (hitY < yMin)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertHorizontalBorderRow(BorderAlign.BottomBorder, _tic, _hitTile, null, -1);
                }

                return;
            }
        }

        //for generated floor
        else
        {
            if (hitY > yMax || hitY < yMin)
            {
                return;
            }
        }

        // A hit inside the band always gives a middle row at the chosen side of the hit tile.
        InsertHorizontalBorderRow(BorderAlign.MiddleHorizontalBorder, _tic, _hitTile, null, side);
    }


    //vertical border
    public void InstallVerticalBorderRow_HitTile(Tile _hitTile, Vector3 _hitPoint, TileInCollection _tic)
    {
        Wall curWall = _hitTile.tileWall;


        int side = 0; //left or right for  always MiddleBorder in width
        float localHitX = _hitTile.transform.InverseTransformPoint(_hitPoint).x;
        if (localHitX > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).x / 2)
        {
            side = 1;
        }
        else
        {
            side = 0;
        }


        // Same band logic along the wall length: 0.15 to full length minus 0.1, narrowed by the
        // widths of left and right rows.
        float xMax = curWall.GetWallLength_full() - 0.1f;
        float xMin = 0.15f;

        foreach (var rowItem in curWall.borderRows)
        {
            if (rowItem.borderAlign == BorderAlign.RightBorder)
            {
                xMax -= rowItem.borderRow_width;
            }

            if (rowItem.borderAlign == BorderAlign.LeftBorder)
            {
                xMin += rowItem.borderRow_width;
            }
        }

        float hitX = 0;
        // The length axis here is the wall's local z, scaled by the full length unless the mesh is
        // generated.
        if (!curWall.isGeneratedMesh)
        {
            hitX = curWall.transform.InverseTransformPoint(_hitPoint).z * curWall.GetWallLength_full();
        }
        else
        {
            //for floor
            hitX = curWall.transform.InverseTransformPoint(_hitPoint).z;
        }

        // Edge rows beyond the band are installed only in Bathroom mode; a drawn floor ignores
        // hits outside the band.
        if (!_hitTile.tileWall.isFloor || !links.roomCreator.roomDrawed)
        {
            //RightBorder
            if (hitX > xMax)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertBorderRow(curWall, BorderAlign.RightBorder, _tic, -1, TileType.VerticalBorder, 0);
                }

                return;
            }

            //LeftBorder
            if (hitX < xMin)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertBorderRow(curWall, BorderAlign.LeftBorder, _tic, -1, TileType.VerticalBorder, 0);
                }

                return;
            }
        }
        else
        {
            if (hitX > xMax || hitX < xMin)
            {
                return;
            }
        }

        // Side 0 inserts at the tile's x minus tilesInterval; side 1 inserts at its right edge, so
        // a tile at x 1.2 with scale 0.3 gives 1.5.
        if (side == 0)
        {
            InsertBorderRow(curWall, BorderAlign.MiddleVerticalBorder, _tic,
                _hitTile.transform.localPosition.x - curWall.tilesInterval, TileType.VerticalBorder, 0);
        }

        if (side == 1)
        {
            InsertBorderRow(curWall, BorderAlign.MiddleVerticalBorder, _tic,
                _hitTile.transform.localPosition.x + _hitTile.transform.localScale.x, TileType.VerticalBorder, 0);
        }
    }


    //horizontal border
    public void InstallHorizontalBorderRow_HitTile_AllWalls(Tile _hitTile, Vector3 _hitPoint, TileInCollection _tic)
    {
        // The band and hit height come from the hit wall alone; the chosen row is then applied to
        // all walls of the same kind.
        Wall initWall = _hitTile.tileWall;
        bool isFloor = initWall.isFloor;

        int side = 0;
        float localHitY = _hitTile.transform.InverseTransformPoint(_hitPoint).y;
        if (localHitY > TileCropTools.GetLocalSizeOfTileByVertices(_hitTile).y / 2)
        {
            side = 1;
        }
        else
        {
            side = 0;
        }

        float yMax = initWall.GetWallHeight_base() - 0.1f;
        float yMin = 0.15f;

        foreach (var rowItem in initWall.borderRows)
        {
            if (rowItem.borderAlign == BorderAlign.TopBorder)
            {
                yMax -= rowItem.borderRow_height;
            }

            if (rowItem.borderAlign == BorderAlign.BottomBorder)
            {
                yMin += rowItem.borderRow_height;
            }
        }


        float hitY = 0;
        if (!initWall.isGeneratedMesh)
        {
            hitY = initWall.transform.InverseTransformPoint(_hitPoint).y * initWall.GetWallHeight_base();
        }
        else
        {
            //for floor
            hitY = initWall.transform.InverseTransformPoint(_hitPoint).y;
        }

        if (!_hitTile.tileWall.isFloor || !links.roomCreator.roomDrawed)
        {
            //TopBorder
            if (hitY > yMax)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertHorizontalBorderRow_AllWalls(BorderAlign.TopBorder, _tic, null, -1, isFloor, null);
                }

                return;
            }

            //BottomBorder
            if (hitY < yMin)
            {
                if (links.roomCreator.roomMode == RoomMode.Bathroom)
                {
                    InsertHorizontalBorderRow_AllWalls(BorderAlign.BottomBorder, _tic, null, -1, isFloor, null);
                }

                return;
            }
        }

        else
        {
            if (hitY > yMax || hitY < yMin)
            {
                return;
            }
        }

        // For a middle row the hit tile and side set one height that every wall uses.
        InsertHorizontalBorderRow_AllWalls(BorderAlign.MiddleHorizontalBorder, _tic, _hitTile, side, isFloor, null);
    }

    //rows can be with different prefabs, but with same tics
    //offset - position between prev and new tiles (use if _targetTile == null)
    //side: 0 - left, 1 - right for MiddleVerticalBorder
    //side: 0 - bottom, 1 - top for MiddleHorizontalBorder
    public void InsertHorizontalBorderRow_AllWalls(BorderAlign _borderAlign, TileInCollection _tic, Tile _targetTile, int _side,
        bool _isFloor, List<Wall> _walls)
    {
        // An explicit wall list wins; otherwise the floor or all walls are fetched according to
        // _isFloor.
        List<Wall> walls = new List<Wall>();
        if (_walls == null)
        {
            if (_isFloor)
            {
                walls = links.roomCreator.GetWalls(GetWallsMode.Floor);
            }
            else
            {
                walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
            }
        }
        else
        {
            walls = _walls;
        }


        // On walls, a middle row is refused when any wall in the list has tilesRootRotated.
        if (!_isFloor)
        {
            bool floorRotated = false;
            foreach (var item in walls)
            {
                if (item.tilesRootRotated)
                {
                    floorRotated = true;
                }
            }

            if (_borderAlign == BorderAlign.MiddleHorizontalBorder && floorRotated)
            {
                return;
            }
        }


        // With a target tile, the height is its bottom (side 0) or top (side 1); any other side
        // leaves 0.
        float targetTilePos = 0;
        if (_targetTile)
        {
            if (_side == 0)
            {
                targetTilePos = _targetTile.transform.localPosition.y;
            }

            else if (_side == 1)
            {
                targetTilePos = _targetTile.transform.localPosition.y + _targetTile.tic.ticSize.y;
            }
        }
        else
        {
            // Without a target the height is the first wall's tilesRoot_yMin plus
            // defaultMiddleBorderHeight, and it is used for all walls. A middle row is dropped
            // when no tile on that first wall lies above it.
            targetTilePos = walls[0].tilesRoot_yMin + defaultMiddleBorderHeight;

            if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
            {
                bool isAboveTarget = false;

                foreach (var item in walls[0].tiles)
                {
                    if (Tools.More_01(item.transform.localPosition.y, targetTilePos))
                    {
                        isAboveTarget = true;
                    }
                }

                if (!isAboveTarget)
                {
                    return;
                }
            }
        }

        // The height floor is one above the highest borderRowHeightFloor of any horizontal row on
        // any wall, or 0 if there is none; floors 0 and 2 give 3. Computing it across all walls
        // gives the new row the same number everywhere.
        int border_heightFLoor = 0;
        foreach (var wall in walls)
        {
            foreach (var item in wall.borderRows)
            {
                if (item.tileType == TileType.HorizontalBorder &&
                    item.borderRowHeightFloor >= border_heightFLoor)
                {
                    border_heightFLoor = item.borderRowHeightFloor + 1;
                }
            }
        }

        foreach (var wall in walls)
        {
            // Non-floor walls are filtered by wallsWithRemovedBorder only while the replacement
            // flag is set; floors and normal inserts reach every wall.
            if (!_isFloor && insertBorderToWallsWithRemovedBorder)
            {
                if (wallsWithRemovedBorder.Contains(wall))
                {
                    InsertBorderRow(wall, _borderAlign, _tic, targetTilePos, TileType.HorizontalBorder, border_heightFLoor);
                }
            }
            else
            {
                InsertBorderRow(wall, _borderAlign, _tic, targetTilePos, TileType.HorizontalBorder, border_heightFLoor);
            }
        }
    }


    //side: 0 - left, 1 - right for MiddleVerticalBorder
    //side: 0 - bottom, 1 - top for MiddleHorizontalBorder
    public void InsertHorizontalBorderRow(BorderAlign _borderAlign, TileInCollection _tic, Tile _targetTile,
        Wall _targetWall, int _side)
    {
        // Edge rows need a target tile, since it is the only way to find their wall when no wall
        // is given. Middle rows may instead rely on _targetWall.
        if (_targetTile == null && _borderAlign != BorderAlign.MiddleHorizontalBorder)
        {
            return;
        }
        
        if (_targetWall == null)
        {
            _targetWall = _targetTile.tileWall;
        }


        float targetTilePos = 0;
        // Only middle rows get a computed height; top and bottom rows pass 0 to InsertBorderRow.
        if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
        {
            if (_targetTile)
            {
                if (_side == 0)
                {
                    targetTilePos = _targetTile.transform.localPosition.y;
                }

                //Top
                else if (_side == 1)
                {
                    targetTilePos = _targetTile.transform.localPosition.y + _targetTile.tic.ticSize.y;
                }
            }

            //border to clothing
            else
            {
                // With no target tile, the row goes at the default height above tilesRoot_yMin and
                // is abandoned when no tile on the wall lies above that height.
                targetTilePos = _targetWall.tilesRoot_yMin + defaultMiddleBorderHeight;

                if (_borderAlign == BorderAlign.MiddleHorizontalBorder)
                {
                    bool isAboveTarget = false;

                    foreach (var item in _targetWall.tiles)
                    {
                        if (Tools.More_01(item.transform.localPosition.y, targetTilePos))
                        {
                            isAboveTarget = true;
                        }
                    }

                    if (!isAboveTarget)
                    {
                        return;
                    }
                }
            }
        }


        // Here the height floor is counted on this wall alone: one above its highest horizontal
        // row, or 0 if there is none.
        int border_heightFLoor = 0;
        foreach (var item in _targetWall.borderRows)
        {
            if (item.tileType == TileType.HorizontalBorder && item.borderRowHeightFloor >= border_heightFLoor)
            {
                border_heightFLoor = item.borderRowHeightFloor + 1;
            }
        }

        InsertBorderRow(_targetWall, _borderAlign, _tic, targetTilePos, TileType.HorizontalBorder, border_heightFLoor);
    }
}
