/*
 * Part of the Layouter MonoBehaviour that places collection entries (TileInCollection) on walls
 * and tiles, and creates, replaces, deletes, hides and shows the tiles it lays out.
 * ApplyMovedTicToTileOrWall takes a mouse hit and the dragged movedTic and runs an ordered chain
 * of checks, where the first branch that matches acts and returns. Many branches do not change
 * tiles at once. They store the hit tile, hit point and tic in links.inputManager and
 * links.guiManager global fields and open a window, so a later handler works from those stored
 * values. The branches that act directly call ReplaceTileTIC, CreatePanno, the border-row
 * installers or the corner-border installers. Most of the methods that change tiles call
 * DecombineTiles first and then raise the budget and tile-interval recalculation flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using HtmlAgilityPack;

public partial class Layouter : MonoBehaviour
{
    /// <summary>
    /// Turns one drop of movedTic onto a hit wall or tile into an action. The branch order matters:
    /// selecting the same tile, type guards, warnings, decor estrella, over-decor and panno cases,
    /// the size-mismatch window, direct replacement, border handling and finally corner borders.
    /// Moving a branch changes which case wins for the same drop.
    /// </summary>
    private void ApplyMovedTicToTileOrWall(Wall _hitWall, Tile _hitTile, RaycastHit _hitMouse, bool _isCornerBorder)
    {
        // Every later path reads either the hit tile or the hit wall, so a hit on neither is
        // logged and ignored.
        if (_hitTile == null && _hitWall == null)
        {
            print("_hitTile && _hitWall == null");
            return;
        }

        // hitTic is null when only a wall was hit; the branches below test _hitTile before they
        // read hitTic.
        TileInCollection hitTic = _hitTile ? _hitTile.tic : null;
        // Keeps the tic as it was dropped, before any orientation swap. The panno branch takes its
        // size from this copy and restores it into movedTic.
        TileInCollection exampleTic = movedTic;
        // Only non-square, non-border textures have a distinct variant per orientation. They are
        // swapped to match the target wall's layoutOrientation, while square textures keep the
        // dropped tic.
        if (movedTic.ticType != TicType.Border && !_isCornerBorder && movedTic.ticTexture_vertical.width != movedTic.ticTexture_vertical.height)
        {
            // Uses the hit wall when there is one; otherwise uses the wall that owns the hit tile.
            Wall targetWall = _hitWall != null ? _hitWall : _hitTile.tileWall;
            movedTic = links.parser.GetHorizontalVerticalTic(movedTic, targetWall.layoutOrientation, movedTic.ticType);
        }

        Vector2 _neededSize = Vector2.zero;
        Vector2 _hitSize = Vector2.zero;
        // Published before any branch runs, so every window opened below can read the current drop
        // from inputManager.
        links.inputManager.movedTic_global = movedTic;
        links.inputManager.hitTile_global = _hitTile;
        links.inputManager.hitTic_global = hitTic;
        if (movedTic != null)
        {
            _neededSize = movedTic.ticSize;
        }
        if (hitTic != null)
        {
            // A tile that belongs to a panno reports the size of its piece (pannoTileSize), not
            // the full size of its tic. Later comparisons therefore measure against the visible
            // piece.
            if (_hitTile != null && _hitTile.panno != null && _hitTile.panno.pannoTileSize != Vector2.zero)
            {
                _hitSize = _hitTile.panno.pannoTileSize;
            }
            else
            {
                _hitSize = hitTic.ticSize;
            }
        }

        #region WORKED
        // Dropping a tile back onto itself only selects it.
        if (_hitTile && _hitTile == movedTile)
        {
            SelectTile(_hitTile);
            return;
        }

        // Face, floor and other non-decor, non-border tics are ignored when dropped onto a border
        // tile.
        if (movedTic.ticType != TicType.Border && movedTic.ticType != TicType.Decor)
        {
            if (_hitTile != null && hitTic.ticType == TicType.Border)
            {
                return;
            }
        }

        // Online-version warnings open a window but do not return, so the drop keeps going through
        // the checks below.
        if (links.settingsManager.isPelroRoOnlineVersion && movedTic != null && _hitTile != null)
        {
            if (movedTic.ticType == TicType.Decor && hitTic.ticIsDummy)
            {
                links.guiManager.OpenCloseDecorOnEmptyWallWarningWindow(true);
            }
            // Decor whose size fails Tools.Apr_TicSizes against the hit size triggers the same
            // warning, except on a tile that is a one-corner border.
            if (movedTic.ticType == TicType.Decor && !_hitTile.isOneCornerBorder && !Tools.Apr_TicSizes(_neededSize, _hitSize))
            {
                links.guiManager.OpenCloseDecorOnEmptyWallWarningWindow(true);
            }

            if (movedTic.ticType == TicType.Floor && !_hitTile.tileWall.isFloor)
            {
                links.guiManager.OpenCloseFloorTileOnWallWarningWindow(true);
            }
            if (movedTic.ticType == TicType.Face && _hitTile.tileWall.isFloor)
            {
                links.guiManager.OpenCloseWallTileOnFloorWarningWindow(true);
            }
        }

        if (_hitTile)
        {
            if (movedTic.ticType == TicType.Face || movedTic.ticType == TicType.Floor || movedTic.ticType == TicType.Decor)
            {
                // A real tile dropped on a dummy tile opens the new-layout warning and stops here,
                // before any size logic runs.
                if (hitTic.ticIsDummy && !movedTic.ticIsDummy)
                {
                    links.guiManager.OpenCloseWarningCreateNewLayout(true);
                    return;
                }
            }
        }

        // On a floor, decor for which Tools.Less_01 holds on both axes against the hit tile opens
        // the estrella window. This branch comes before the over-decor one, so floors never reach
        // over-decor under the same condition.
        if (_hitTile && movedTic.ticType == TicType.Decor)
        {
            if (hitTic.ticType == TicType.Face || hitTic.ticType == TicType.Floor || hitTic.ticType == TicType.Decor)
            {
                if (_hitTile.tileWall.isFloor && Tools.Less_01(_neededSize.x, _hitSize.x) && Tools.Less_01(_neededSize.y, _hitSize.y))
                {
                    links.inputManager.hitPoint_global = _hitMouse.point;
                    // The window needs the base tile type to offer: Floor on floor walls, Face
                    // otherwise.
                    var _targetTicType = _hitTile.tileWall.isFloor ? TicType.Floor : TicType.Face;
                    links.guiManager.tic_otherSize_global = movedTic;
                    links.guiManager.tic_otherSize_ticType_global = _targetTicType;
                    links.guiManager.OpenCloseEstrellaWindow(true);
                    return;
                }
            }
        }

        if (_hitTile && movedTic.ticType == TicType.Decor)
        {
            if (hitTic.ticType == TicType.Face || hitTic.ticType == TicType.Floor || hitTic.ticType == TicType.Decor)
            {
                if (Tools.Less_01(_neededSize.x, _hitSize.x) && Tools.Less_01(_neededSize.y, _hitSize.y))
                {
                    // Only one over-decor per tile is allowed. The method returns even when
                    // childOverDecor is already set, so a second drop does nothing.
                    if (_hitTile.childOverDecor == null)
                    {
                        links.inputManager.hitTile_global = _hitTile;
                        links.inputManager.hitPoint_global = _hitMouse.point;
                        links.inputManager.movedTic_global = movedTic;
                        var _targetTicType = _hitTile.tileWall.isFloor ? TicType.Floor : TicType.Face;
                        links.guiManager.tic_otherSize_global = movedTic;
                        links.guiManager.tic_otherSize_ticType_global = _targetTicType;
                        links.guiManager.OpenCloseOverDecorWindow(true);
                    }
                    return;
                }
            }
        }

        // Decor larger than the hit tile on either axis is tried as a panno split over several
        // tiles. Border and dummy-border targets are excluded.
        if (_hitTile && movedTic.ticType == TicType.Decor && hitTic.ticType != TicType.Border && hitTic.ticType != TicType.DummyBorder)
        {
            if (_neededSize.x > _hitSize.x || _neededSize.y > _hitSize.y)
            {
                // Sizes are scaled by 1000 and floored to whole units, so the remainders below are
                // integer-like. Example: 0.3 becomes 300.
                var _hitSizeMm = _hitSize * 1000;
                var _neededSizeMm = exampleTic.ticSize * 1000;
                _hitSizeMm = new Vector2(Mathf.FloorToInt(_hitSizeMm.x), Mathf.FloorToInt(_hitSizeMm.y));
                _neededSizeMm = new Vector2(Mathf.FloorToInt(_neededSizeMm.x), Mathf.FloorToInt(_neededSizeMm.y));

                // A remainder below 1 unit, or within 1 unit of the divisor, counts as an exact
                // fit, which absorbs float rounding on both sides.
                float _epsilon = 1f;
                string _orientation = string.Empty;
                int _modeOfTextureSplitting = 0;
                float _r1 = _neededSizeMm.x % _hitSizeMm.x;
                float _r2 = _neededSizeMm.y % _hitSizeMm.y;
                float _r3 = _neededSizeMm.x % _hitSizeMm.y;
                float _r4 = _neededSizeMm.y % _hitSizeMm.x;
                // Mode 1 means a straight fit: needed x divides by hit x and needed y by hit y.
                // Example: hit 300×600 and needed 600×1200 give r1=0 and r2=0, so mode 1 applies
                // with 2 columns and 2 rows.
                if ((_r1 < _epsilon || _hitSizeMm.x - _r1 < _epsilon) && (_r2 < _epsilon || _hitSizeMm.y - _r2 < _epsilon))
                {
                    _modeOfTextureSplitting = 1;
                }
                else if (_r3 < _epsilon || _hitSizeMm.y - _r3 < _epsilon)
                {
                    if (_r4 < _epsilon || _hitSizeMm.x - _r4 < _epsilon)
                    {
                        _modeOfTextureSplitting = 2;
                    }
                }

                // For the rotated fit, the needed axes are swapped so the counts line up with the
                // hit tile. Example: 1200×900 becomes 900×1200, giving 3 columns and 2 rows.
                if (_modeOfTextureSplitting == 2)
                {
                    _neededSizeMm = new Vector2(_neededSizeMm.y, _neededSizeMm.x);
                }

                if (_modeOfTextureSplitting == 1 || _modeOfTextureSplitting == 2)
                {
                    // Restores the tic as dropped, undoing the orientation swap done at the top.
                    movedTic = exampleTic;
                    int _splitColumns = Mathf.RoundToInt(_neededSizeMm.x / _hitSizeMm.x);
                    int _splitRows = Mathf.RoundToInt(_neededSizeMm.y / _hitSizeMm.y);
                    Texture2D _currentTexture = movedTic.ticTexture_vertical;
                    // Square textures, and non-square ones in mode 1, keep the tic's own
                    // orientation. Non-square mode 2 uses the opposite texture and orientation,
                    // because the panno runs crosswise to the tic.
                    if (movedTic.ticTexture_vertical.width == movedTic.ticTexture_vertical.height)
                    {
                        if (movedTic.ticOrientation == LayoutOrientation.Vertical)
                        {
                            _orientation = "vertical";
                            _currentTexture = movedTic.ticTexture_vertical;
                        }
                        else if (movedTic.ticOrientation == LayoutOrientation.Horizontal)
                        {
                            _orientation = "horizontal";
                            _currentTexture = movedTic.ticTexture_horizontal;
                        }
                    }
                    else
                    {
                        if (_modeOfTextureSplitting == 1)
                        {
                            if (movedTic.ticOrientation == LayoutOrientation.Vertical)
                            {
                                _orientation = "vertical";
                                _currentTexture = movedTic.ticTexture_vertical;
                            }
                            else if (movedTic.ticOrientation == LayoutOrientation.Horizontal)
                            {
                                _orientation = "horizontal";
                                _currentTexture = movedTic.ticTexture_horizontal;
                            }
                        }
                        else if (_modeOfTextureSplitting == 2)
                        {
                            if (movedTic.ticOrientation == LayoutOrientation.Vertical)
                            {
                                _orientation = "horizontal";
                                _currentTexture = movedTic.ticTexture_horizontal;
                            }
                            else if (movedTic.ticOrientation == LayoutOrientation.Horizontal)
                            {
                                _orientation = "vertical";
                                _currentTexture = movedTic.ticTexture_vertical;
                            }
                        }
                    }

                    // When movedTexture is set, it replaces whichever texture was chosen above.
                    if (movedTexture != null)
                    {
                        _currentTexture = movedTexture;
                    }
                    // The texture is cut into columns×rows pieces stored on the tic before
                    // CreatePanno lays them out, so CreatePanno reads them from
                    // movedTic.pannoTextures.
                    movedTic.pannoTextures = Tools.SplitPannoTexture(_currentTexture, _splitColumns, _splitRows);
                    CreatePanno(_hitTile, movedTic, _splitColumns, _splitRows, _orientation);
                    return;
                }
            }
        }
        #endregion

        if (_hitTile)
        {
            if (movedTic.ticType == TicType.Face || movedTic.ticType == TicType.Floor || movedTic.ticType == TicType.Decor)
            {
                // Any face, floor or decor drop that reaches here with a size that fails
                // Tools.Apr_TicSizes opens the bad-size window, unless the hit tile is a
                // one-corner border. This includes decor that fit no panno mode.
                if (!_hitTile.isOneCornerBorder && !Tools.Apr_TicSizes(_neededSize, _hitSize))
                {
                    var _targetTicType = _hitTile.tileWall.isFloor ? TicType.Floor : TicType.Face;
                    links.guiManager.tic_otherSize_global = movedTic;
                    links.guiManager.tic_otherSize_ticType_global = _targetTicType;
                    links.guiManager.OpenCloseBadSizeTileReplaceWarningWindow(true);
                    return;
                }
            }
        }

        #region WORKED 2
        if (_hitTile)
        {
            if (movedTic.ticType == TicType.Face || movedTic.ticType == TicType.Floor || movedTic.ticType == TicType.Decor)
            {
                if (hitTic.ticType == TicType.Face || hitTic.ticType == TicType.Floor || hitTic.ticType == TicType.Decor)
                {
                    // Sizes match, so the tile is replaced in place. Passing TileType.None when
                    // there is no movedTile lets ReplaceTileTIC derive the type from the tic, and
                    // the dragged tile's texture angle is carried over.
                    if (Tools.Apr_TicSizes(_neededSize, _hitSize))
                    {
                        ReplaceTileTIC(_hitTile, movedTile, movedTic, null, (movedTile) ? movedTile.tileType : TileType.None, false, true, (movedTile) ? movedTile.textureAngle : 0);
                        return;
                    }
                }
            }
        }

        // Decor on a border tile keeps the border tile's own tileType instead of taking one from
        // the dragged tile.
        if (_hitTile && movedTic.ticType == TicType.Decor && hitTic.ticType == TicType.Border)
        {
            if (Tools.Apr_TicSizes(_neededSize, _hitSize))
            {
                ReplaceTileTIC(_hitTile, movedTile, movedTic, null, _hitTile.tileType, false, true, (movedTile) ? movedTile.textureAngle : 0);
                return;
            }
        }

        // A matching border dropped on a single one-border tile is swapped directly, without
        // opening any mode window.
        if (_hitTile && movedTic.ticType == TicType.Border && hitTic.ticType == TicType.Border && Tools.Apr_TicSizes(_neededSize, _hitSize) && _hitTile.isOneBorder)
        {
            ReplaceTileTIC(_hitTile, movedTile, movedTic, null, (movedTile) ? movedTile.tileType : TileType.None, false, true, (movedTile) ? movedTile.textureAngle : 0);
            return;
        }

        // Skipped only for a border tic whose width and height pass Tools.Apr_01 when it is
        // dropped on a floor wall or floor tile. Such drops go straight to the corner-border
        // handling below.
        if (movedTic.ticType != TicType.Border || !Tools.Apr_01(_neededSize.x, _neededSize.y) || !((_hitWall != null && _hitWall.isFloor) || (_hitTile != null && _hitTile.tileWall.isFloor)))
        {
            if (_hitTile && movedTic.ticType == TicType.Border)
            {
                if (hitTic.ticType == TicType.Face || hitTic.ticType == TicType.Floor || hitTic.ticType == TicType.Decor)
                {
                    // Entered on walls, or on floors where CheckAllowOneBorder rejects the tile.
                    // Floor tiles that allow a one-border drop fall to the next block instead.
                    if (!_hitTile.tileWall.isFloor || _hitTile.tileWall.isFloor && !CheckAllowOneBorder(movedTic, hitTic, _hitTile))
                    {
                        if (movedTic.ticOrientation == LayoutOrientation.Vertical)
                        {
                            // When a single border is possible and the tile is not already one,
                            // the user picks the layout mode. Otherwise a whole vertical border
                            // row is installed from the hit point.
                            if (CheckAllowOneBorder(movedTic, hitTic, _hitTile) && !_hitTile.isOneBorder)
                            {
                                links.inputManager.hitTile_global = _hitTile;
                                links.inputManager.hitPoint_global = _hitMouse.point;
                                links.inputManager.movedTic_global = movedTic;
                                links.guiManager.OpenCloseChangeBorderLayoutModeWindow(true);
                            }
                            else
                            {
                                links.layouter.InstallVerticalBorderRow_HitTile(_hitTile, _hitMouse.point, movedTic);
                            }
                            return;
                        }
                        else
                        {
                            // On floors a horizontal row is installed at once. On walls the user
                            // chooses either the layout mode or how many walls the row spans.
                            if (_hitTile.tileWall.isFloor)
                            {
                                InstallHorizontalBorderRow_HitTile(_hitTile, _hitMouse.point, movedTic);
                                return;
                            }
                            links.inputManager.hitTile_global = _hitTile;
                            links.inputManager.hitPoint_global = _hitMouse.point;
                            links.inputManager.movedTic_global = movedTic;
                            if (CheckAllowOneBorder( movedTic, hitTic, _hitTile) && !_hitTile.isOneBorder)
                            {
                                links.guiManager.OpenCloseChangeBorderLayoutModeWindow(true);
                            }
                            else
                            {
                                links.guiManager.OpenCloseChangeBorderWallsCountWindow(true);
                            }
                            return;
                        }
                    }
                }
            }

            if (_hitTile && movedTic.ticType == TicType.Border)
            {
                if (hitTic.ticType == TicType.Face || hitTic.ticType == TicType.Floor || hitTic.ticType == TicType.Decor)
                {
                    // Reached for floor tiles that allow a one-border drop: the choice of border
                    // layout mode is left to the window.
                    if (CheckAllowOneBorder(movedTic, hitTic, _hitTile) && !_hitTile.isOneBorder)
                    {
                        links.inputManager.hitTile_global = _hitTile;
                        links.inputManager.hitPoint_global = _hitMouse.point;
                        links.inputManager.movedTic_global = movedTic;
                        links.guiManager.OpenCloseChangeBorderLayoutModeWindow(true);
                        return;
                    }
                }
            }

            if (_hitTile && movedTic.ticType == TicType.Border && hitTic.ticType == TicType.Border)
            {
                // A border of a different size is dropped onto an existing, non-empty border row.
                // Vertical rows are replaced at once, and horizontal rows ask how many walls to
                // cover. The method returns for any tile type.
                if (!Tools.Apr_01_Vectors(_neededSize, _hitSize) && _hitTile.borderRow.tiles.Count > 0)
                {
                    if (_hitTile.tileType == TileType.VerticalBorder)
                    {
                        ReplaceBorderRow_HitTile(_hitTile, movedTic);
                    }
                    else if (_hitTile.tileType == TileType.HorizontalBorder)
                    {
                        links.inputManager.hitTile_global = _hitTile;
                        links.inputManager.hitPoint_global = _hitMouse.point;
                        links.inputManager.movedTic_global = movedTic;
                        links.guiManager.OpenCloseChangeReplaceBorderWallsCountWindow(true);
                    }
                    return;
                }
            }

            if (_hitTile && movedTic.ticType == TicType.Border && hitTic.ticType == TicType.Border)
            {
                // A border of the same size on a non-empty row opens the replace-mode window
                // instead.
                if (Tools.Apr_01_Vectors(_neededSize, _hitSize) && _hitTile.borderRow.tiles.Count > 0)
                {
                    links.inputManager.hitTile_global = _hitTile;
                    links.inputManager.hitPoint_global = _hitMouse.point;
                    links.inputManager.movedTic_global = movedTic;
                    links.guiManager.OpenCloseChangeBorderReplaceModeWindow(true);
                    return;
                }
            }
        }

        if ((movedTic.ticType == TicType.Border || movedTic.ticType == TicType.Decor))
        {
            if (_hitWall == null && _hitTile != null)
            {
                // oneBorderTiles can hold null slots, because DeleteTile nulls entries instead of
                // removing them, so only a non-null entry counts.
                bool hasOneBorders = false;
                foreach (Tile _borderTile in _hitTile.oneBorderTiles)
                {
                    if (_borderTile != null)
                    {
                        hasOneBorders = true;
                        break;
                    }
                }

                // Mode 0 installs a corner border for a tile that already has one-border children.
                // Mode 1 installs one for a tile that is itself a one border. There is no return
                // here, but _hitWall is null on this path, so the wall lookup below does nothing.
                if (hasOneBorders || _hitTile.isOneBorder)
                {
                    if (hasOneBorders)
                    {
                        InstallCornerBorderOneForHitTile(_hitTile, _hitMouse, 0);
                    }
                    else if (_hitTile.isOneBorder)
                    {
                        InstallCornerBorderOneForHitTile(_hitTile, _hitMouse, 1);
                    }
                }
            }
        }
        #endregion


        CornerBorderRect _hitCornerBorderRect = null;
        if (_hitWall)
        {
            // The hit point is converted to tilesRoot local space because the cornerBorderRects
            // bounds are compared in that space. The first rect containing the point, edges
            // included, is taken.
            Vector3 _localPoint = _hitWall.tilesRoot.transform.InverseTransformPoint(_hitMouse.point);
            foreach (CornerBorderRect currCornerBorderRect in _hitWall.cornerBorderRects)
            {
                if (_localPoint.x >= currCornerBorderRect.xMin && _localPoint.x <= currCornerBorderRect.xMax)
                {
                    if (_localPoint.y >= currCornerBorderRect.yMin && _localPoint.y <= currCornerBorderRect.yMax)
                    {
                        _hitCornerBorderRect = currCornerBorderRect;
                        break;
                    }
                }
            }
        }

        if ((movedTic.ticType == TicType.Border || movedTic.ticType == TicType.Decor))
        {
            // Only wall hits that land inside a corner-border rect install a one border there.
            if (_hitWall != null && _hitCornerBorderRect != null)
            {
                InstallCornerBorderOneForHit(_hitCornerBorderRect, _hitWall, movedTic);
                return;
            }
        }
    }

    /// <summary>
    /// Instantiates a tile prefab on _wall at _localPos, sizes it from the tic, derives its type
    /// and material, sets its layer and registers it with the wall and with the used-tics tracking.
    /// It returns the new tile.
    /// </summary>
    public Tile CreateTile(Wall _wall, TileInCollection _tic, Vector3 _localPos,
                           TileType _tileType, bool _isSideBorder = false, bool _isOverDecor = false, bool _isEstrella = false)
    {
        // Clears any pending other-size tic, so a window left open cannot act on this tile.
        links.guiManager.tic_otherSize_global = null;
        DecombineTiles();
        // The caller's z is ignored: every tile sits at tilesOffset, and over-decor and estrella
        // tiles are moved two tile depths further in negative z so they do not share depth with
        // the tile under them.
        _localPos.z = tilesOffset;
        if (_isOverDecor || _isEstrella)
        {
            _localPos.z = _localPos.z - tileDepth * 2;
        }
        GameObject _tileGO = Instantiate(links.tile_pr) as GameObject;
        Tile _tile = _tileGO.GetComponent<Tile>();
        // The instance ID makes each tile name unique within the session.
        _tile.name = "Tile_" + _tile.gameObject.GetInstanceID();
        // Side borders go under a separate root, so they are kept apart from the wall's main
        // tiles.
        if (_isSideBorder)
        {
            _tile.transform.parent = _wall.tilesRoot_sideBorders;
        }
        else
        {
            _tile.transform.parent = _wall.tilesRoot;
        }
        _tile.SetLocalPosition(_localPos);
        // Width and height come from the tic size and depth from tileDepth; tileSize stores the
        // same 2D size for later comparisons.
        _tile.SetScale(new Vector3(_tic.ticSize.x, _tic.ticSize.y, tileDepth));
        _tile.transform.localEulerAngles = Vector3.zero;
        _tile.tileSize = new Vector2(_tic.ticSize.x, _tic.ticSize.y);

        _tile.isOverDecor = _isOverDecor;
        _tile.isEstrella = _isEstrella;

        _tile.panno = new Panno();
        _tile.tileWall = _wall;
        _tile.tic = _tic;
        // With TileType.None the type is derived from the tic. Decor and Other become Decor, Face
        // becomes Face_01, and Floor becomes Floor only on floor walls and Face_01 elsewhere. A
        // Border tic keeps the prefab's tileType.
        if (_tileType == TileType.None)
        {
            if (_tic.ticType == TicType.Decor)
            {
                _tile.tileType = TileType.Decor;
            }
            if (_tic.ticType == TicType.Face)
            {
                _tile.tileType = TileType.Face_01;
            }
            if (_tic.ticType == TicType.Floor)
            {
                if (_wall.isFloor)
                {
                    _tile.tileType = TileType.Floor;
                }
                else
                {
                    _tile.tileType = TileType.Face_01;
                }
            }
            if (_tic.ticType == TicType.Other)
            {
                _tile.tileType = TileType.Decor;
            }
        }
        else
        {
            _tile.tileType = _tileType;
        }
        // Decor, border and other tiles keep the tic's own orientation, while face and floor tiles
        // follow the wall's layout orientation.
        if (_tile.tic.ticType == TicType.Decor || _tile.tic.ticType == TicType.Border || _tile.tic.ticType == TicType.Other)
        {
            _tile.SetSharedMaterial(_tic, _tile.tic.ticOrientation);
        }
        else
        {
            _tile.SetSharedMaterial(_tic, _wall.layoutOrientation);
        }

        // The layer checks run in order and later ones win: the edit-window check overrides the
        // invisible-wall and mini-wall layers.
        if (_wall.isMiniWall)
        {
            _tile.gameObject.layer = LayerMask.NameToLayer("BoxTile");
        }

        if (LayerMask.LayerToName(_wall.wall_tr.gameObject.layer) == "InvisibleWall")
        {
            _tile.gameObject.layer = LayerMask.NameToLayer("InvisibleTile");
        }

        if(links.guiManager.onShowEditWallLayoutWindow)
        {
            _tile.gameObject.layer = _wall.gameObject.layer;
        }

        _wall.tiles.Add(_tile);
        // DeleteTile reads borderRow.tiles and borderCross without null checks, so every created
        // tile gets empty instances here.
        if (_tile.borderRow == null)
        {
            _tile.borderRow = new BorderRow();
        }
        if (_tile.borderCross == null)
        {
            _tile.borderCross = new BorderCross();
        }
        // Counts the tile under its tic and marks the budget and tile intervals for recalculation.
        AddTileToUsedTics(_tile);
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
        return _tile;
    }

    /// <summary>
    /// Swaps the tic and material of an existing tile instead of creating a new one. It either
    /// takes the material from _targetMaterial, an example tile or movedMaterial, or derives it
    /// from the tic and orientation. Without _forced, it refuses a mismatched size by opening a
    /// warning.
    /// </summary>
    public void ReplaceTileTIC(Tile _replacedTile, Tile _exampleTile, TileInCollection _exampleTic, Material _targetMaterial, TileType _newTileType, bool _forced, bool _needSelectTile = false, float _targetRotate = 0)
    {
        links.guiManager.tic_otherSize_global = null;
        DecombineTiles();
        Wall _tileWall = _replacedTile.tileWall;
        // Oriented decor is turned to fit the target. It matches the wall's layout when the
        // replaced tic has no orientation, and otherwise the replaced tic's own orientation.
        if (_exampleTic.ticType == TicType.Decor && _exampleTic.ticOrientation != LayoutOrientation.None)
        {
            if (_replacedTile.tic.ticOrientation == LayoutOrientation.None && _tileWall.layoutOrientation != _exampleTic.ticOrientation)
            {
                _exampleTic = links.parser.GetHorizontalVerticalTic(_exampleTic, _tileWall.layoutOrientation, _exampleTic.ticType);
            }
            else if (_replacedTile.tic.ticOrientation != LayoutOrientation.None && _replacedTile.tic.ticOrientation != _exampleTic.ticOrientation)
            {
                _exampleTic = links.parser.GetHorizontalVerticalTic(_exampleTic, _replacedTile.tic.ticOrientation, _exampleTic.ticType);
            }
        }

        // With no material given, face, floor and other tics use the wall's orientation, and
        // borders use the tic's orientation. Decor uses the wall's orientation only when the
        // replaced tic has none. Floor walls take the _floor material variants.
        if (_targetMaterial == null)
        {
            if (_exampleTic.ticType == TicType.Face || _exampleTic.ticType == TicType.Floor || _exampleTic.ticType == TicType.Other)
            {
                if (_tileWall.layoutOrientation == LayoutOrientation.Horizontal)
                {
                    _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_horizontal_floor : _exampleTic.ticMaterial_horizontal;
                }
                else
                {
                    _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_vertical_floor : _exampleTic.ticMaterial_vertical;
                }
            }
            else if (_exampleTic.ticType == TicType.Border)
            {
                if (_exampleTic.ticOrientation == LayoutOrientation.Horizontal)
                {
                    _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_horizontal_floor : _exampleTic.ticMaterial_horizontal;
                }
                else
                {
                    _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_vertical_floor : _exampleTic.ticMaterial_vertical;
                }
            }
            else if (_exampleTic.ticType == TicType.Decor)
            {
                if (_replacedTile.tic.ticOrientation == LayoutOrientation.None)
                {
                    if (_tileWall.layoutOrientation == LayoutOrientation.Horizontal)
                    {
                        _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_horizontal_floor : _exampleTic.ticMaterial_horizontal;
                    }
                    else
                    {
                        _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_vertical_floor : _exampleTic.ticMaterial_vertical;
                    }
                }
                else
                {
                    if (_exampleTic.ticOrientation == LayoutOrientation.Horizontal)
                    {
                        _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_horizontal_floor : _exampleTic.ticMaterial_horizontal;
                    }
                    else
                    {
                        _targetMaterial = _replacedTile.tileWall.isFloor ? _exampleTic.ticMaterial_vertical_floor : _exampleTic.ticMaterial_vertical;
                    }
                }
            }
        }

        // A non-decor example tile on a wall with the same layout orientation supplies its
        // renderer's actual shared material.
        if (_exampleTile && _exampleTile.tileWall.layoutOrientation == _replacedTile.tileWall.layoutOrientation && _exampleTic.ticType != TicType.Decor)
        {
            _targetMaterial = _exampleTile.GetComponent<Renderer>().sharedMaterial;
        }

        // movedMaterial overrides every choice made above.
        if (movedMaterial)
        {
            _targetMaterial = movedMaterial;
        }

        Vector2 _neededSize = Vector2.zero;
        Vector2 _hitSize = Vector2.zero;
        if (_exampleTic != null)
        {
            _neededSize = _exampleTic.ticSize;
        }
        if (_exampleTile != null)
        {
            // An example tile's tic size overrides the example tic's size; the hit size prefers
            // the panno piece size, as in ApplyMovedTicToTileOrWall.
            _neededSize = _exampleTile.tic.ticSize;
        }
        if (_replacedTile != null)
        {
            if (_replacedTile.panno != null && _replacedTile.panno.pannoTileSize != Vector2.zero)
            {
                _hitSize = _replacedTile.panno.pannoTileSize;
            }
            else
            {
                _hitSize = _replacedTile.tic.ticSize;
            }
        }

        if (_replacedTile == null || _targetMaterial == null)
        {
            return;
        }

        // Dummy tiles are never replaced in place. A real tic dropped on one goes to
        // SelectOthersizeTic, using the dummy's type and the wall's orientation.
        if (_replacedTile.tic.ticIsDummy)
        {
            if (!_exampleTic.ticIsDummy)
            {
                SelectOthersizeTic(_exampleTic, _replacedTile.tic.ticType, _replacedTile.tileWall.layoutOrientation);
            }
            return;
        }

        // Without _forced, a size mismatch stops the replacement. Border tiles are never covered
        // by non-border tics this way, and only the Online and PC GUI modes show the bad-size
        // window.
        if (!Tools.Apr_TicSizes(_hitSize, _neededSize) && !_forced)
        {
            if (_exampleTic.ticType != TicType.Border && _replacedTile.tic.ticType == TicType.Border)
            {
                return;
            }

            if (links.guiManager.guiMode == GUIMode.Online || links.guiManager.guiMode == GUIMode.PC)
            {
                var _targetTicType = TicType.Other;
                if (_replacedTile.tileWall.isFloor)
                {
                    _targetTicType = TicType.Floor;
                }
                else
                {
                    _targetTicType = TicType.Face;
                }
                links.guiManager.tic_otherSize_global = _exampleTic;
                links.guiManager.tic_otherSize_ticType_global = _targetTicType;
                links.guiManager.OpenCloseBadSizeTileReplaceWarningWindow(true);
            }
            return;
        }

        // Removed from the used tics before tic changes and added back under the new tic, so usage
        // counts follow the replacement.
        RemoveTileFromeUsedTics(_replacedTile);

        _replacedTile.SetSharedMaterial(_targetMaterial);
        // Border tiles keep their tileType. Other tiles take _newTileType or derive one from the
        // example tic, using the same mapping as CreateTile, except that Floor always maps to
        // Floor here.
        if (_replacedTile.tic.ticType != TicType.Border)
        {
            if (_newTileType != TileType.None)
            {
                _replacedTile.tileType = _newTileType;
            }
            else
            {
                if (_exampleTic.ticType == TicType.Decor)
                {
                    _replacedTile.tileType = TileType.Decor;
                }
                if (_exampleTic.ticType == TicType.Face)
                {
                    _replacedTile.tileType = TileType.Face_01;
                }
                if (_exampleTic.ticType == TicType.Floor)
                {
                    _replacedTile.tileType = TileType.Floor;
                }
                if (_exampleTic.ticType == TicType.Other)
                {
                    _replacedTile.tileType = TileType.Decor;
                }
            }
        }

        _replacedTile.tic = _exampleTic;
        // A replaced tile stops being a panno piece, and its rotation resets before an example
        // tile may set it again.
        _replacedTile.pannoIndex = -1;
        _replacedTile.panno = null;
        _replacedTile.textureAngle = 0;
        if (_exampleTile)
        {
            _replacedTile.isDeletedTile = _exampleTile.isDeletedTile;
        }
        else
        {
            _replacedTile.isDeletedTile = false;
        }

        // A rotated example tile passes on both its material and its angle, overriding the
        // material chosen earlier.
        if (_exampleTile && _exampleTile.textureAngle != 0)
        {
            _replacedTile.SetSharedMaterial(_exampleTile.GetComponent<Renderer>().sharedMaterial);
            _replacedTile.textureAngle = _exampleTile.textureAngle;
        }

        // Recomputes texture offset and scale for the tile's new material and angle.
        _replacedTile.TuneMaterialOffsetScale();
        AddTileToUsedTics(_replacedTile);

        if (_needSelectTile && links.guiManager.onShowEditWallLayoutWindow)
        {
            SelectTile(_replacedTile);
        }

        // Drops destroyed tiles from the used tics and wall lists, then marks the budget for
        // recalculation.
        ClearNullsInUsedTics();
        ClearNullsTilesInWalls();
        links.budgeter.TurnNeedCalculateBudget(true);
    }

    /// <summary>
    /// Unregisters a tile from its row, its wall and any parent one-border or border-cross
    /// bookkeeping, then destroys its GameObject.
    /// </summary>
    public void DeleteTile(Tile _tile)
    {

        // Unity defers Destroy, so waitDelete stops a second call in the same frame from running
        // the bookkeeping twice.
        if (_tile == null || _tile.waitDelete)
        {
            return;
        }

        DecombineTiles();
        _tile.borderRow.tiles.Remove(_tile);
        _tile.tileWall.tiles.Remove(_tile);
        ClearNullsInUsedTics();
        ClearNullsTilesInWalls();
        // Slots in the parent's oneBorderTiles and oneCornerBorderTiles are nulled instead of
        // removed, which keeps the other entries at their indices. The parent is then re-cropped
        // and orphaned corner borders are removed.
        if (_tile.isOneBorder)
        {
            int _id = _tile.parentBorder.oneBorderTiles.IndexOf(_tile);
            if (_id != -1)
            {
                _tile.parentBorder.oneBorderTiles[_id] = null;
            }

            int _idCorn = _tile.parentBorder.oneCornerBorderTiles.IndexOf(_tile);
            if (_idCorn != -1)
            {
                _tile.parentBorder.oneCornerBorderTiles[_idCorn] = null;
            }

            TileCropTools.ResetCropData(_tile.parentBorder);
            TileCropTools.LaunchCropTile(_tile.parentBorder);
            _tile.tileWall.DeleteMissedCornerBorders();
        }

        // Clears the selection only while the edit-wall window is open, matching when
        // ReplaceTileTIC selects tiles.
        if (selectedTile == _tile && links.guiManager.onShowEditWallLayoutWindow)
        {
            SelectTile(null);
        }

        _tile.waitDelete = true;
        Destroy(_tile.gameObject);

        // A border dummy owns a border cross, which is removed from both the horizontal and
        // vertical rows' ID lists and from the wall.
        if(_tile.isBorderDummy)
        {
            var _cross = _tile.borderCross;
            _cross.borderRow_horizontal.borderCrossesID.Remove(_cross.borderCrossID);
            _cross.borderRow_vertical.borderCrossesID.Remove(_cross.borderCrossID);
            _tile.tileWall.borderCrosses.Remove(_cross);
        }

        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
    }

    /// <summary>
    /// Does not destroy the tile. It paints the tile with the default face or floor material for
    /// the wall's orientation and marks it isDeletedTile. The tile is removed from used tics, but
    /// its tic field is left unchanged.
    /// </summary>
    public void DeleteFaceTile_ContextMenu(Tile _tile)
    {
        DecombineTiles();
        RemoveTileFromeUsedTics(_tile);
        var _defaultTic = _tile.tileWall.isFloor ? links.parser.defaultFloorTic : links.parser.defaultFaceTic;
        _defaultTic = links.parser.GetHorizontalVerticalTic(_defaultTic, _tile.tileWall.layoutOrientation, _defaultTic.ticType);
        Material _targetMaterial = null;
        if (_tile.tileWall.layoutOrientation == LayoutOrientation.Horizontal)
        {
            _targetMaterial = _tile.tileWall.isFloor ? _defaultTic.ticMaterial_horizontal_floor : _defaultTic.ticMaterial_horizontal;
        }
        else
        {
            _targetMaterial = _tile.tileWall.isFloor ? _defaultTic.ticMaterial_vertical_floor : _defaultTic.ticMaterial_vertical;
        }

        _tile.SetSharedMaterial(_targetMaterial);
        _tile.isDeletedTile = true;
        links.budgeter.TurnNeedCalculateBudget(true);
    }

    public void ShowTile(Tile _tile)
    {
        // Shows the renderer and whichever box or mesh collider exists, so the tile can be seen
        // and hit by raycasts again; HideTile below does the reverse.
        _tile.GetComponent<Renderer>().enabled = true;
        _tile.isTileHidden = false;
        BoxCollider _tileCollider_box = _tile.GetComponent<BoxCollider>();
        MeshCollider _tileCollider_mesh = _tile.GetComponent<MeshCollider>();
        if (_tileCollider_box)
        {
            _tileCollider_box.enabled = true;
        }
        if (_tileCollider_mesh)
        {
            _tileCollider_mesh.enabled = true;
        }
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
    }

    public void HideTile(Tile _tile)
    {
        // Disabling the colliders, not just the renderer, stops hidden tiles from catching mouse
        // raycasts.
        _tile.GetComponent<Renderer>().enabled = false;
        _tile.isTileHidden = true;
        BoxCollider _tileCollider_box = _tile.GetComponent<BoxCollider>();
        MeshCollider _tileCollider_mesh = _tile.GetComponent<MeshCollider>();
        if (_tileCollider_box)
        {
            _tileCollider_box.enabled = false;
        }
        if (_tileCollider_mesh)
        {
            _tileCollider_mesh.enabled = false;
        }
        links.budgeter.TurnNeedCalculateBudget(true);
        TurnNeedCalculateTilesIntervals(true);
    }

    public void CreateOverDecor(TileInCollection _tic, Tile _hitTile)
    {
        DecombineTiles();
        // Each axis is offset by half the difference between the hit tile's size and the decor's
        // size. Example: a 0.6×0.6 hit tile with 0.2×0.2 decor gives +0.2 in x and y.
        Vector3 _localOverDecorPos = _hitTile.transform.localPosition +
                                     new Vector3(_hitTile.tic.ticSize.x / 2 - _tic.ticSize.x / 2,
                                                 _hitTile.tic.ticSize.y / 2 - _tic.ticSize.y / 2,
                                                 0);
        Tile _tileOverDecor = CreateTile(_hitTile.tileWall, _tic,
                                         _localOverDecorPos, TileType.Decor, false, true, false);
        // Setting childOverDecor is what makes ApplyMovedTicToTileOrWall ignore a second
        // over-decor drop on this tile.
        _hitTile.childOverDecor = _tileOverDecor;
        // The new decor is cropped first, and it is hidden when cropping finds it outside the
        // room, inside an area or too small.
        TileCropTools.LaunchCropTile(_tileOverDecor);
        if (_tileOverDecor.isTileOutRoom || _tileOverDecor.isTileInArea || _tileOverDecor.isTileSmall)
        {
            HideTile(_tileOverDecor);
        }
    }
}
