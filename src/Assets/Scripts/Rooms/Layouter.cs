/*
 * Builds and repairs the tile layout of a wall: it places a diagonal corner tile at a clicked tile
 * corner, switches the other-size tile and rebuilds the layout, and re-crops wall tiles after the
 * layout area changes. The crop update works in order. It resets tiles cropped by one-borders to
 * their tic size and stored position, fills gaps along chosen edges and along each border row,
 * crops every wall tile, and then hides or shows each one by its out-of-room, in-area and small
 * flags. Sides are numbered 0 left, 1 top, 2 right, 3 bottom, and the restore methods measure
 * their gap on the opposite side from GetInvertSide. Tiles are positioned by their lower-left
 * local corner, their extent comes from scale or tic size, and tilesInterval is the gap between
 * neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour {

	/// <summary>
	/// Maps a world-space click on a tile to one of its four corners and hands off to the private
	/// overload, which does the actual placement.
	/// </summary>
	public void CreateEstrella (TileInCollection _tic, Tile _hitTile, Vector3 _hitPoint) {

		Vector3 localHitPoint = _hitTile.transform.InverseTransformPoint (_hitPoint);

		// Quadrants are judged in the tile's local space at the 0.5 threshold: 0 lower-left, 1
		// upper-left, 2 upper-right, 3 lower-right. For example, local (0.2, 0.8) gives side 1. A
		// point exactly on 0.5 along either axis matches no test and keeps the default 0.
		int side = 0;
		if (localHitPoint.x < 0.5f && localHitPoint.y < 0.5f) {
			side = 0;
		}
		if (localHitPoint.x < 0.5f && localHitPoint.y > 0.5f) {
			side = 1;
		}
		if (localHitPoint.x > 0.5f && localHitPoint.y > 0.5f) {
			side = 2;
		}
		if (localHitPoint.x > 0.5f && localHitPoint.y < 0.5f) {
			side = 3;
		}

		CreateEstrella (_tic, _hitTile, side);
	}

	/// <summary>
	/// We create a new turn in the wall layout by clicking at the points of the corners of the tiles of the layout
	/// </summary>
	/// <param name="_tic"></param>
	/// <param name="_hitTile"></param>
	/// <param name="_side"></param>
	void CreateEstrella (TileInCollection _tic, Tile _hitTile, int _side) {

		// Every tile touching a corner stores the corner tile in the slot matching that corner, so
		// a second click at the same point from any of those tiles stops here instead of stacking
		// duplicates.
		if (_hitTile.estrellaTiles [_side] != null) {
			return;
		}

		Wall wall = _hitTile.tileWall;
		Vector3 startLocPos = _hitTile.transform.localPosition;
		// Moves from the tile's lower-left position to the centre of the grout gap at the chosen
		// corner, half a tile interval beyond the tile's edge on both axes. For example, with
		// position (1, 1), ticSize (0.3, 0.6), interval 0.002 and side 2, the point is (1.301,
		// 1.601).
		if (_side == 0) {
			startLocPos += new Vector3 (wall.tilesInterval / 2 * -1f, wall.tilesInterval / 2 * -1f, 0f);
		}
		if (_side == 1) {
			startLocPos += new Vector3 (wall.tilesInterval / 2 * -1f, _hitTile.tic.ticSize.y + wall.tilesInterval / 2, 0f);
		}
		if (_side == 2) {
			startLocPos += new Vector3 (_hitTile.tic.ticSize.x + wall.tilesInterval / 2, _hitTile.tic.ticSize.y + wall.tilesInterval / 2, 0f);
		}
		if (_side == 3) {
			startLocPos += new Vector3 (_hitTile.tic.ticSize.x + wall.tilesInterval / 2, wall.tilesInterval / 2 * -1f, 0f);
		}

		// turn neightbours
		Tile[] firstNeighbours = new Tile[4];
		// Finds every wall tile with a corner on that gap point. Slot k receives a tile whose
		// corner k (same numbering as side) lies there, so up to four tiles around the point are
		// found.
		foreach (Tile checkTile in _hitTile.tileWall.tiles) {
			Vector3 tileLocPos = checkTile.transform.localPosition;
			// The z is copied so that only x and y take part in the comparison below.
			tileLocPos.z = startLocPos.z;
			// The four corners are built with each tile's current tileSize, while the start point
			// used the hit tile's tic size, so a hit tile whose size differs from its tic may not
			// land in its own slot.
			Vector3 point1 = tileLocPos + new Vector3 (wall.tilesInterval / 2 * -1f, wall.tilesInterval / 2 * -1f, 0f);
			Vector3 point2 = tileLocPos + new Vector3 (wall.tilesInterval / 2 * -1f, checkTile.tileSize.y + wall.tilesInterval / 2, 0f);
			Vector3 point3 = tileLocPos + new Vector3 (checkTile.tileSize.x + wall.tilesInterval / 2, checkTile.tileSize.y + wall.tilesInterval / 2, 0f);
			Vector3 point4 = tileLocPos + new Vector3 (checkTile.tileSize.x + wall.tilesInterval / 2, wall.tilesInterval / 2 * -1f, 0f);
			// corner 1
			if (Tools.Apr_Vectors (startLocPos, point1, 0.01f)) {
				firstNeighbours [0] = checkTile;
			}
			if (Tools.Apr_Vectors (startLocPos, point2, 0.01f)) {
				firstNeighbours [1] = checkTile;
			}
			if (Tools.Apr_Vectors (startLocPos, point3, 0.01f)) {
				firstNeighbours [2] = checkTile;
			}
			if (Tools.Apr_Vectors (startLocPos, point4, 0.01f)) {
				firstNeighbours [3] = checkTile;
			}
		}

		// create the estrella tile itself
		startLocPos += new Vector3 (-_tic.ticSize.x / 2f, -_tic.ticSize.y / 2f, 0f);
		// The half-size shift above places the new tile so its centre sits on the gap point, given
		// the lower-left positioning. It is created as a Decor tile on the hit tile's wall.
		Tile decorTile = CreateTile (_hitTile.tileWall, _tic, startLocPos, TileType.Decor, false, false, true);

		// post-proccessing	
		for (int i = 0; i < firstNeighbours.Length; i++) {
			if (firstNeighbours [i] != null) {
				// This bookkeeping is what the early return at the top relies on to block repeated
				// placement from any neighbour at this corner.
				firstNeighbours [i].estrellaTiles [i] = decorTile;
			}
		}

		// rotate turn
		Vector3 rotateAroundPos = decorTile.transform.position + decorTile.transform.right * decorTile.transform.localScale.x * 0.5f + decorTile.transform.up * decorTile.transform.localScale.y * 0.5f;
		// The pivot is the tile's centre, found as position plus half of the scaled right and up
		// axes. Turning 45 degrees about the reversed forward axis makes the square tile a diamond
		// that spans the joint.
		decorTile.transform.RotateAround (rotateAroundPos, decorTile.transform.forward * -1f, 45f);
	
		// crop turn
		TileCropTools.LaunchCropTile (decorTile);

		// hide
		if (decorTile.isTileOutRoom || decorTile.isTileInArea || decorTile.isTileSmall) {
			// The rotated tile is cropped like any other and hidden under the same three flags the
			// wall-wide update uses.
			HideTile (decorTile);
		}

	}

	// OTHERSIZE Tile
	public void SelectOthersizeTic (TileInCollection _tic, TicType _ticType, LayoutOrientation _layoutOrientation) {

		// Decor tics are swapped for their variant matching the layout orientation before being
		// stored, so the rebuilt layout uses the oriented one.
		if (_tic.ticType == TicType.Decor) {
			_tic = links.parser.GetHorizontalVerticalTic (_tic, _layoutOrientation, _tic.ticType);
		}

		// The global other-size tic is set before the rebuild, so the layout calls below can read
		// it.
		links.guiManager.tic_otherSize_global = _tic;


		LayoutReason reason = LayoutReason.ChangeTic;
		// The whole room is rebuilt only when apply-to-all-walls is on and the selected wall is
		// not a floor. A floor is always rebuilt on its own.
		if (applyForAllWalls_replaceTilesByOtherSize && ! selectedWall.isFloor) {

			CreateLayoutForRoom_room (reason);

		} else {

			CreateLayoutForRoom_oneWall (reason, selectedWall);
		}

	}


	/// <summary>
	/// Update cropping of tiles for storing in data
	/// </summary>
	/// <param name="_wall"></param>
	/// <param name="_allowRestore">Search for empty space by side</param>
	public void UpdateCroppingOfTilesForWall (Wall _wall, bool _allowRestore, int[] _sidesForRestore) {

        // Does nothing outside the MainOnline state, which leaves tiles uncropped and visibility
        // unchanged in every other state.
        if (links.general.currentState != SanvizState.MainOnline) { return; }

        //restore tile original sizes
        _wall.GetCornerBorderRects();

		// Without restore, the existing tiles are only re-cropped and re-hidden, and no gaps are
		// filled.
		if (_allowRestore) {

			// (1) crop each tile of the wall
			foreach (Tile wallTile in _wall.tiles) {
				// restore tile size
				if (wallTile.croppedByOneBorders) {
					// A tile cropped by a one-border is put back to its full tic size and its
					// saved position, so the restore and crop steps start from the uncropped
					// layout.
					wallTile.SetScale (new Vector3 (wallTile.tic.ticSize.x, wallTile.tic.ticSize.y, wallTile.transform.localScale.z));
					wallTile.SetLocalPosition (wallTile.originalPosition);
				} else {

					// Any other tile saves its current position as its original, to be used by a
					// later reset.
					wallTile.SetOriginalPosition (wallTile.transform.localPosition);
				}

			}

			// Gap filling runs once per requested side, in array order. Each call resets
			// createdTiles_restore, so afterwards it holds only the tiles made for the last side.
			foreach (int _side in _sidesForRestore) {

				RestoreTilesByWall (_side, _wall, _wall.tiles);
			}


			foreach (BorderRow _borderRow in _wall.borderRows) {

				// Horizontal rows are extended along x (sides 0 and 2) and vertical rows along y
				// (sides 1 and 3). A row matching neither type is skipped.
				if (_borderRow.tileType == TileType.HorizontalBorder) {

					RestoreTilesInBorderRowByWall (0, _wall, _borderRow);
					RestoreTilesInBorderRowByWall (2, _wall, _borderRow);
				}

				if (_borderRow.tileType == TileType.VerticalBorder) {

					RestoreTilesInBorderRowByWall (1, _wall, _borderRow);
					RestoreTilesInBorderRowByWall (3, _wall, _borderRow);
				}

			}

		}

		// crop
		foreach (Tile wallTile in _wall.tiles) {
			// Cropping runs after all restoring, so tiles created above are cropped in the same
			// pass, provided they appear in the wall's tile list.
			TileCropTools.LaunchCropTile (wallTile);
		}

		// hide tiles outside room or inside the window or door area	
		foreach (Tile wallTile in _wall.tiles) {
			if (wallTile.isTileOutRoom || wallTile.isTileInArea || wallTile.isTileSmall) {
				HideTile (wallTile);
			} else {
				// Tiles hidden by an earlier update are shown again once none of the three flags
				// applies.
				if (wallTile.isTileHidden) {
					ShowTile (wallTile);
				}
			}
		}

	}

	/// <summary>
	/// Update cropping of tiles for storing in data
	/// </summary>
	/// <param name="_wall"></param>
	/// <param name="_allowRestore">Search for empty space by side</param>
	public void UpdateCroppingOfTiles (Wall _wall, List<Tile> _tiles, bool _allowRestore, int[] _sidesForRestore) {

		//restore tile original sizes
		_wall.GetCornerBorderRects();

		// Same sequence as UpdateCroppingOfTilesForWall but with no state check, and the reset and
		// gap filling cover only the given tiles. Cropping and visibility below still walk the
		// whole wall.
		if (_allowRestore) {

			// (1) crop each tile of the wall
			foreach (Tile wallTile in _tiles) {
				// restore tile size
				if (wallTile.croppedByOneBorders) {
					// Full tic size and saved position for one-border-cropped tiles, as in the
					// wall-wide version.
					wallTile.SetScale (new Vector3 (wallTile.tic.ticSize.x, wallTile.tic.ticSize.y, wallTile.transform.localScale.z));
					wallTile.SetLocalPosition (wallTile.originalPosition);
				} else {

					wallTile.SetOriginalPosition (wallTile.transform.localPosition);
				}

			}

			foreach (int _side in _sidesForRestore) {

				// Only tiles from the given list can be chosen as edge tiles to grow from, but the
				// neighbour test inside still compares against every wall tile.
				RestoreTilesByWall (_side, _wall, _tiles);
			}


			foreach (BorderRow _borderRow in _wall.borderRows) {

				if (_borderRow.tileType == TileType.HorizontalBorder) {

					RestoreTilesInBorderRowByWall (0, _wall, _borderRow);
					RestoreTilesInBorderRowByWall (2, _wall, _borderRow);
				}

				if (_borderRow.tileType == TileType.VerticalBorder) {

					RestoreTilesInBorderRowByWall (1, _wall, _borderRow);
					RestoreTilesInBorderRowByWall (3, _wall, _borderRow);
				}

			}

		}

		// crop
		foreach (Tile wallTile in _wall.tiles) {
			// Note this loop uses _wall.tiles, not _tiles.
			TileCropTools.LaunchCropTile (wallTile);
		}

		// hide tiles outside room or inside the window or door area	
		foreach (Tile wallTile in _wall.tiles) {
			if (wallTile.isTileOutRoom || wallTile.isTileInArea || wallTile.isTileSmall) {
				HideTile (wallTile);
			} else {
				if (wallTile.isTileHidden) {
					ShowTile (wallTile);
				}
			}
		}

	}


	#region RESTORE TILES IN CORNERS

	/// <summary>
	/// Restore size of every tile at the side of wall area
	/// </summary>
	/// <param name="_side"></param>
	/// <param name="_wall"></param>
	public void RestoreTilesByWall (int _side, Wall _wall, List<Tile> _tiles) {

		// The shared list is recreated on each call, so tiles recorded by a previous call are
		// dropped.
		createdTiles_restore = new List<Tile> ();
		List<Tile> sideTiles = new List<Tile> ();

		// Step 1: Get tiles, which can be resized
		// Tile is side tile, if the tile does not have more tiles on its side

		foreach (Tile side_tile in _tiles) {
			// Borders, one-borders, side-border dummies, corner (estrella) tiles and over-decor
			// tiles never take part, neither as edge tiles nor as blockers below.
			if (side_tile.tileType == TileType.HorizontalBorder || side_tile.tileType == TileType.VerticalBorder ||
			    side_tile.isOneBorder || side_tile.isSideBorderDummy != 0 || side_tile.isEstrella || side_tile.isOverDecor) {
				continue;
			}
			// The gap is measured on the opposite side. For _side 0 this is the space to the right
			// of the tile up to the area edge, and new tiles are later added rightward.
			float _diff_ = GetDiffForRestoreTiles (side_tile, GetInvertSide (_side), false);
			if (Tools.More_01 (_diff_, 0)) {

				bool hasMoreTiles = true;

				// For sides 0 and 2 a tile qualifies only if no regular tile lies further along
				// its own row, matched by y within tolerance. For example, with _side 0 a tile at
				// x 2.4 is rejected if another in its row sits at x 2.7.
				if (_side == 0) {

					foreach (Tile t in _wall.tiles) {
						if (Tools.Apr_01 (t.transform.localPosition.y, side_tile.transform.localPosition.y)) {
							if (t.transform.localPosition.x > side_tile.transform.localPosition.x && t.tileType != TileType.HorizontalBorder && t.tileType != TileType.VerticalBorder && ! t.isOneBorder && t.isSideBorderDummy == 0 && ! t.isEstrella && ! t.isOverDecor) {
								hasMoreTiles = false;
								break;
							}
						}
					}

				}

				if (_side == 2) {

					foreach (Tile t in _wall.tiles) {
						if (Tools.Apr_01 (t.transform.localPosition.y, side_tile.transform.localPosition.y)) {
							if (t.transform.localPosition.x < side_tile.transform.localPosition.x && t.tileType != TileType.HorizontalBorder && t.tileType != TileType.VerticalBorder && ! t.isOneBorder && t.isSideBorderDummy == 0 && ! t.isEstrella && ! t.isOverDecor) {
								hasMoreTiles = false;
								break;
							}
						}
					}
				}

				// For sides 3 and 1 any regular tile higher (or lower) anywhere on the wall
				// disqualifies, not only one in the same column, so only tiles in the extreme row
				// qualify.
				if (_side == 3) {

					foreach (Tile t in _wall.tiles) {
						if (t.transform.localPosition.y > side_tile.transform.localPosition.y && t.tileType != TileType.HorizontalBorder && t.tileType != TileType.VerticalBorder && ! t.isOneBorder && t.isSideBorderDummy == 0 && ! t.isEstrella && ! t.isOverDecor) {
							hasMoreTiles = false;
							break;
						}
					}
				}

				if (_side == 1) {

					foreach (Tile t in _wall.tiles) {
						if (t.transform.localPosition.y < side_tile.transform.localPosition.y && t.tileType != TileType.HorizontalBorder && t.tileType != TileType.VerticalBorder && ! t.isOneBorder && t.isSideBorderDummy == 0 && ! t.isEstrella && ! t.isOverDecor) {
							hasMoreTiles = false;
							break;
						}
					}
				}




				if (hasMoreTiles) {
					sideTiles.Add (side_tile);
				}
			}

		}

		// Step 2: Add new tiles after resizing the side_tiles

		foreach (Tile _sideTile in sideTiles) {

			// Panno tiles use the panno tile size as their full size rather than the tic size.
			Vector2 otherSize = _sideTile.tic.ticSize;
			if (_sideTile.pannoIndex != -1 && _sideTile.panno != null) {
				otherSize = _sideTile.panno.pannoTileSize;
			}

			float diff = GetDiffForRestoreTiles (_sideTile, GetInvertSide (_side), false);
			float restDiff = diff;
			if (restDiff > 0) {

				TileCropTools.ResetCropData (_sideTile);
	
				bool canRestorePrevTileSize = false;
				if (_side == 0 || _side == 2) {
					// The tile can regain its full size only when the part it lost is smaller than
					// the gap. For example, with otherSize.x 0.3, tileSize.x 0.1 and diff 0.8, the
					// loss is 0.2, which is less than 0.8, so 0.6 is left for new tiles.
					canRestorePrevTileSize = (otherSize.x - _sideTile.tileSize.x) < diff;
				}
				if (_side == 1 || _side == 3) {
					canRestorePrevTileSize = (otherSize.y - _sideTile.tileSize.y) < diff;
				}

				if (canRestorePrevTileSize) {

					float prevSize = 0f;
					if (_side == 0 || _side == 2) {
						prevSize = otherSize.x - _sideTile.tileSize.x;
					}

					if (_side == 1 || _side == 3) {
						prevSize = otherSize.y - _sideTile.tileSize.y;
					}

					restDiff = diff - prevSize;

				} else {

					// When regaining full size would overrun the gap, nothing extra is created for
					// this tile.
					restDiff = 0f;
				}
			}

			// ... (create new tile to fill the space)
			float minWidthHeightPlusTilesInterval = 0f;
			if (_side == 0 || _side == 2) {
				// Both axes use the same threshold: the minimum tile size plus two intervals. Gaps
				// at or below it get no new tile.
				minWidthHeightPlusTilesInterval = minTileWidthHeight + _wall.tilesInterval * 2f;
			}
			if (_side == 1 || _side == 3) {
				minWidthHeightPlusTilesInterval = minTileWidthHeight + _wall.tilesInterval * 2f;
			}

			Tile localTile = _sideTile;
			TileInCollection ticForRestore = localTile.tic;
			// Panno and Decor tiles are not copied. New tiles use the wall's current face tic when
			// one exists, and otherwise the edge tile's own tic.
			if (localTile.pannoIndex != -1 && localTile.panno != null || localTile.tileType == TileType.Decor) {
				if (GetActualFaceTicForWall (_wall) != null) {
					ticForRestore = GetActualFaceTicForWall (_wall);
				}
			}

			Vector3 localTileLocPos = localTile.transform.localPosition;
			Vector2 localTicOtherSize = ticForRestore.ticSize;
			if (localTile.pannoIndex != -1 && localTile.panno != null) {
				localTicOtherSize = localTile.panno.pannoTileSize;
			}

			// Each new tile is placed against the last one and the gap shrinks by one tile size.
			// For example, with restDiff 0.5, width 0.3 and threshold 0.054, two tiles are made
			// and restDiff ends at -0.1, so the last tile reaches past the edge.
			while (restDiff > minWidthHeightPlusTilesInterval) {
				Tile cloneTile = null;
				Vector3 cloneTileLocPos = Vector3.zero; 

				if (_side == 0) {
					// Rightward and upward steps use the previous tile's current scale. Leftward
					// and downward steps use the new tile's size, so the new tile ends one
					// interval before the previous one.
					cloneTileLocPos = new Vector3 (localTileLocPos.x, localTileLocPos.y, localTileLocPos.z) + new Vector3 (localTile.transform.localScale.x + _wall.tilesInterval, 0f, 0f);
				}
				if (_side == 2) {
					cloneTileLocPos = new Vector3 (localTileLocPos.x, localTileLocPos.y, localTileLocPos.z) - new Vector3 (_wall.tilesInterval + localTicOtherSize.x, 0f, 0f);
				}
				if (_side == 3) {
					cloneTileLocPos = new Vector3 (localTileLocPos.x, localTileLocPos.y, localTileLocPos.z) + new Vector3 (0f, localTile.transform.localScale.y + _wall.tilesInterval, 0f);
				}
				if (_side == 1) {
					cloneTileLocPos = new Vector3 (localTileLocPos.x, localTileLocPos.y, localTileLocPos.z) - new Vector3 (0f, _wall.tilesInterval + localTicOtherSize.y, 0f);
				}

				Tile new_tile = CreateTile (_wall, ticForRestore, cloneTileLocPos, TileType.None);
				// The type set by CreateTile is overwritten: Floor on floors, None elsewhere.
				new_tile.tileType = _wall.isFloor ? TileType.Floor : TileType.None;
				if (links.guiManager.onShowEditWallLayoutWindow) {
					// While the wall-layout edit window is open, new tiles go on the wall's layer,
					// like the wall's existing objects.
					new_tile.gameObject.layer = _wall.gameObject.layer;
				}

				cloneTile = new_tile;

				if (_side == 0 || _side == 2) {
					restDiff -= localTicOtherSize.x;
				}
				if (_side == 1 || _side == 3) {
					restDiff -= localTicOtherSize.y; 
				}

				localTile = cloneTile;
				localTileLocPos = localTile.transform.localPosition;

				createdTiles_restore.Add (cloneTile);
			}
		}
	}

	// border row


	/// <summary>
	/// Restore size of every tile at the side of wall area
	/// </summary>
	/// <param name="_side"></param>
	/// <param name="_wall"></param>
	void RestoreTilesInBorderRowByWall (int _side, Wall _wall, BorderRow _borderRow) {

		// The list is copied, so that adding cross dummies, and the clones appended to the row
		// later, do not change the list being searched.
		List<Tile> allTiles = new List<Tile> (_borderRow.tiles);
		if (_borderRow.tileType == TileType.VerticalBorder && _borderRow.borderCrossesID.Count > 0) {
			foreach (int _vBorderCrossID in _borderRow.borderCrossesID) {
				BorderCross vBorderCross = GetBorderCrossAtID (_vBorderCrossID);
				allTiles.Add (vBorderCross.dummyTile);
			}
		}

		// Finds the row tile furthest toward the gap side. Dummies are allowed here despite the
		// variable name.
		Tile notDummySideTile = GetSideTileForBorderRow (allTiles, GetInvertSide (_side), true);

		// Side-border rows measure their gap against the side-border bounds less the other border
		// rows' thickness.
		float diff = GetDiffForRestoreTiles (notDummySideTile, GetInvertSide (_side), notDummySideTile.borderRow.isSideBorder);
		float restDiff = diff;
		if (restDiff > 0) {

			// Unlike RestoreTilesByWall, the row tile's scale is set directly here, growing only
			// if it is below its tic size and clamped between the minimum size and the tic size.
			TileCropTools.ResetCropData (notDummySideTile);

			bool canRestorePrevTileSize = false;
			if (_side == 0 || _side == 2) {
				canRestorePrevTileSize = (notDummySideTile.tic.ticSize.x - notDummySideTile.tileSize.x) < diff;
			}
			if (_side == 1 || _side == 3) {
				canRestorePrevTileSize = (notDummySideTile.tic.ticSize.y - notDummySideTile.tileSize.y) < diff;
			}

			if (canRestorePrevTileSize) {

				float prevSize = 0f;
				if (_side == 0 || _side == 2) {
					prevSize = notDummySideTile.tic.ticSize.x - notDummySideTile.tileSize.x;
				}

				if (_side == 1 || _side == 3) {
					prevSize = notDummySideTile.tic.ticSize.y - notDummySideTile.tileSize.y;
				}

				if (_side == 0 || _side == 2) {
					if (notDummySideTile.transform.localScale.x < notDummySideTile.tic.ticSize.x) {
						// For example, with scale 0.1, tic 0.3 and gap 0.5, the tile grows by the
						// missing 0.2 to 0.3, and 0.3 remains for clones.
						float setXSize = Mathf.Clamp (notDummySideTile.transform.localScale.x + prevSize, minTileWidthHeight, notDummySideTile.tic.ticSize.x);
						notDummySideTile.transform.localScale = new Vector3 (setXSize, notDummySideTile.transform.localScale.y, notDummySideTile.transform.localScale.z);
					}
				}
				if (_side == 1 || _side == 3) {
					if (notDummySideTile.transform.localScale.y < notDummySideTile.tic.ticSize.y) {
						float setYSize = Mathf.Clamp (notDummySideTile.transform.localScale.y + prevSize, minTileWidthHeight, notDummySideTile.tic.ticSize.y);
						notDummySideTile.transform.localScale = new Vector3 (notDummySideTile.transform.localScale.x, setYSize, notDummySideTile.transform.localScale.z);
					}
				}

				restDiff = diff - prevSize;

			} else {

				if (_side == 0 || _side == 2) {
					if (notDummySideTile.transform.localScale.x < notDummySideTile.tic.ticSize.x) {
						// When the lost part does not fit, the tile grows by the whole gap,
						// clamped, and no clones follow.
						float setXSize = Mathf.Clamp (notDummySideTile.transform.localScale.x + restDiff, minTileWidthHeight, notDummySideTile.tic.ticSize.x);
						notDummySideTile.transform.localScale = new Vector3 (setXSize, notDummySideTile.transform.localScale.y, notDummySideTile.transform.localScale.z);
					}
				}

				if (_side == 1 || _side == 3) {
					if (notDummySideTile.transform.localScale.y < notDummySideTile.tic.ticSize.y) {
						float setYSize = Mathf.Clamp (notDummySideTile.transform.localScale.y + restDiff, minTileWidthHeight, notDummySideTile.tic.ticSize.y);
						notDummySideTile.transform.localScale = new Vector3 (notDummySideTile.transform.localScale.x, setYSize, notDummySideTile.transform.localScale.z);
					}
				}

				restDiff = 0f;
			}
		}

		// ... (create new tiles)
		float minWidthHeightPlusTilesInterval = 0f;
		if (_side == 0 || _side == 2) {
			minWidthHeightPlusTilesInterval = minTileWidthHeight + _wall.tilesInterval * 2f;
		}
		if (_side == 1 || _side == 3) {
			minWidthHeightPlusTilesInterval = minTileWidthHeight + _wall.tilesInterval * 2f;
		}

		Tile newTileCloneContainer = notDummySideTile;
		Vector3 newTileCloneContLocPos = newTileCloneContainer.transform.localPosition;

		// Clone positions take their position along the row from the last placed tile and their
		// cross-axis position from this non-dummy edge tile, keeping clones aligned with the row.
		Tile sideTile = GetSideTileForBorderRow (allTiles, GetInvertSide (_side), false);

		while (restDiff > minWidthHeightPlusTilesInterval) {
			Tile cloneTile = null;
			Vector3 cloneTileLocPos = Vector3.zero; 
			Vector3 clonepos = sideTile.transform.localPosition;

			if (_side == 0) {
				cloneTileLocPos = new Vector3 (newTileCloneContLocPos.x, clonepos.y, clonepos.z) + new Vector3 (newTileCloneContainer.transform.localScale.x + _wall.tilesInterval, 0f, 0f);
			}
			if (_side == 2) {
				cloneTileLocPos = new Vector3 (newTileCloneContLocPos.x, clonepos.y, clonepos.z) - new Vector3 (_wall.tilesInterval + sideTile.tic.ticSize.x, 0f, 0f);
			}
			if (_side == 3) {
				cloneTileLocPos = new Vector3 (clonepos.x, newTileCloneContLocPos.y, clonepos.z) + new Vector3 (0f, newTileCloneContainer.transform.localScale.y + _wall.tilesInterval, 0f);
			}
			if (_side == 1) {
				cloneTileLocPos = new Vector3 (clonepos.x, newTileCloneContLocPos.y, clonepos.z) - new Vector3 (0f, _wall.tilesInterval + sideTile.tic.ticSize.y, 0f);
			}

			// Each clone copies the edge tile's tic, type, border alignment, shared material and,
			// while editing, the wall layer, and is appended to the row's own list.
			cloneTile = CreateTile (_wall, sideTile.tic, cloneTileLocPos, TileType.None, _borderRow.isSideBorder);
			cloneTile.tileType = sideTile.tileType;
			cloneTile.borderAlign = sideTile.borderAlign;
			cloneTile.SetSharedMaterial (sideTile.GetComponent<Renderer> ().sharedMaterial);
			if (links.guiManager.onShowEditWallLayoutWindow) {
				cloneTile.gameObject.layer = _wall.gameObject.layer;
			}

			cloneTile.borderRow = _borderRow;
			cloneTile.borderRow.tiles.Add (cloneTile);

			if (_side == 0 || _side == 2) {
				// The gap shrinks by the full tic size per clone, so the last clone may reach past
				// the area edge, as in RestoreTilesByWall.
				restDiff -= (float)(sideTile.tic.ticSize.x);
			}
			if (_side == 1 || _side == 3) {
				restDiff -= (float)(sideTile.tic.ticSize.y);
			}

			newTileCloneContainer = cloneTile;
			newTileCloneContLocPos = newTileCloneContainer.transform.localPosition;
		}
	}


	// END OF - restore tiles in corners
	#endregion

	public List<Tile> GetSideTiles (List<Tile> _tiles, int _side, bool _notBorders) {

		// Two passes per side: first find the extreme coordinate among qualifying tiles using the
		// tolerant comparisons, then collect every qualifying tile within tolerance of it, since a
		// row or column can hold several tiles at that coordinate.
		if (_side == 0) {
			float minX = Mathf.Infinity;

			foreach (Tile t in _tiles) {
				if (Tools.Less_01 (t.transform.localPosition.x, minX)) {
					if (t.borderAlign != BorderAlign.LeftBorder) {
						// Together with the next check, this rejects every HorizontalBorder tile
						// and every side-border dummy. _notBorders also drops vertical borders.
						if (t.tileType != TileType.HorizontalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.VerticalBorder) {
									if (! t.isOneBorder) { 
										minX = t.transform.localPosition.x; 
									} 
								}
							} 
						}
					}
				}
			}

			// check number of tiles our minX (there are, for example, borders)

			List<Tile> minTiles = new List<Tile> ();
			foreach (Tile t in _tiles) {
				if (Tools.Apr_01 (t.transform.localPosition.x, minX)) {
					if (t.borderAlign != BorderAlign.LeftBorder) {
						if (t.tileType != TileType.HorizontalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.VerticalBorder) {
									if (! t.isOneBorder) {
										minTiles.Add (t); 
									} 
								}
							}
						} 
					}
				}
			}
			return minTiles;
		}

		// Top side: the largest y, skipping top-aligned and vertical-border tiles, and horizontal
		// borders when _notBorders is set.
		if (_side == 1) {
			float maxY = -Mathf.Infinity;
			foreach (Tile t in _tiles) {
				if (Tools.More_01 (t.transform.localPosition.y, maxY)) {
					if (t.borderAlign != BorderAlign.TopBorder) {
						if (t.tileType != TileType.VerticalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.HorizontalBorder) {
									if (! t.isOneBorder) { 
										maxY = t.transform.localPosition.y; 
									} 
								}
							}  
						}
					}
				}
			}

			// check number of tiles our maxY (there are, for example, borders)

			List<Tile> maxTiles = new List<Tile> ();
			foreach (Tile t in _tiles) {
				if (Tools.Apr_01 (t.transform.localPosition.y, maxY)) {
					if (t.borderAlign != BorderAlign.TopBorder) {
						if (t.tileType != TileType.VerticalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.HorizontalBorder) {
									if (! t.isOneBorder) { 
										maxTiles.Add (t); 
									} 
								}
							}  
						}
					}
				}
			}

			return maxTiles;
		}

		// Right side: the largest x, with the same filters as the left side but excluding
		// right-aligned tiles.
		if (_side == 2) {
			float maxX = -Mathf.Infinity;
			foreach (Tile t in _tiles) {
				if (Tools.More_01 (t.transform.localPosition.x, maxX)) {
					if (t.borderAlign != BorderAlign.RightBorder) {
						if (t.tileType != TileType.HorizontalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.VerticalBorder) {
									if (! t.isOneBorder) { 
										maxX = t.transform.localPosition.x; 
									} 
								}
							} 
						} 
					}
				}
			}

			// check number of tiles our maxX (there are, for example, borders)

			List<Tile> maxTiles = new List<Tile> ();
			foreach (Tile t in _tiles) {
				if (Tools.Apr_01 (t.transform.localPosition.x, maxX)) {
					if (t.borderAlign != BorderAlign.RightBorder) {
						if (t.tileType != TileType.HorizontalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.VerticalBorder) {
									if (! t.isOneBorder) { 
										maxTiles.Add (t); 
									} 
								}
							} 
						} 
					}
				}
			}

			return maxTiles;
		}

		// Bottom side: the smallest y, excluding bottom-aligned tiles.
		if (_side == 3) {
			float minY = Mathf.Infinity;
			foreach (Tile t in _tiles) {
				if (Tools.Less_01 (t.transform.localPosition.y, minY)) {
					if (t.borderAlign != BorderAlign.BottomBorder) {
						if (t.tileType != TileType.VerticalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.HorizontalBorder) {
									if (! t.isOneBorder) { 
										minY = t.transform.localPosition.y; 
									} 
								}
							}
						} 
					}

				}
			}

			// check number of tiles our minY (there are, for example, borders)

			List<Tile> minTiles = new List<Tile> ();
			foreach (Tile t in _tiles) {
				if (Tools.Apr_01 (t.transform.localPosition.y, minY)) {
					if (t.borderAlign != BorderAlign.BottomBorder) {
						if (t.tileType != TileType.VerticalBorder || t.isSideBorderDummy != 0) {
							if (t.isSideBorderDummy == 0) {
								if (! _notBorders || t.tileType != TileType.HorizontalBorder) {
									if (! t.isOneBorder) { 
										minTiles.Add (t); 
									} 
								}
							}
						} 
					}
				}
			}

			return minTiles;
		}
		// Any side outside 0 to 3 gives an empty list.
		return new List<Tile> ();

	}

	/// <summary>
	/// Returns the tile furthest toward _side, starting from the first non-dummy tile and replacing
	/// it only on a strictly further position, so ties keep the earlier tile. Tiles aligned to the
	/// side edges of that axis and matching side-border dummies are never picked. The list must not
	/// be empty, because an empty list leaves no start tile.
	/// </summary>
	Tile GetSideTileForBorderRow (List<Tile> _tiles, int _side, bool _allowDummy) {

		Tile res = GetTileNotBorderDummy (_tiles);

		// search for the most left tile (not horizontal or vertical border)
		if (_side == 0) {

			foreach (Tile t in _tiles) {
				if (t.transform.localPosition.x < res.transform.localPosition.x && t.borderAlign != BorderAlign.LeftBorder && t.borderAlign != BorderAlign.RightBorder && t.isSideBorderDummy != SideBorderDummy.LeftRight) {
					if (_allowDummy || ! t.isBorderDummy) {
						res = t;
					}
				}
			}
		}

		if (_side == 1) {
			foreach (Tile t in _tiles) {
				if (t.transform.localPosition.y > res.transform.localPosition.y && t.borderAlign != BorderAlign.BottomBorder && t.borderAlign != BorderAlign.TopBorder && t.isSideBorderDummy != SideBorderDummy.BottomTop) {
					if (_allowDummy || ! t.isBorderDummy) {
						res = t;
					}
				}
			}
		}

		if (_side == 2) {
			foreach (Tile t in _tiles) {
				if (t.transform.localPosition.x > res.transform.localPosition.x && t.borderAlign != BorderAlign.LeftBorder && t.borderAlign != BorderAlign.RightBorder && t.isSideBorderDummy != SideBorderDummy.LeftRight) {
					if (_allowDummy || ! t.isBorderDummy) {
						res = t;
					}
				}
			}
		}
		if (_side == 3) {
			foreach (Tile t in _tiles) {
				if (t.transform.localPosition.y < res.transform.localPosition.y && t.borderAlign != BorderAlign.BottomBorder && t.borderAlign != BorderAlign.TopBorder && t.isSideBorderDummy != SideBorderDummy.BottomTop) {
					if (_allowDummy || ! t.isBorderDummy) {
						res = t;
					}
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Returns the free distance between the tile's edge on _side and the area bound, less one
	/// interval. For example, with maxX 3.0, interval 0.002, tile x 2.4 and width 0.3, side 2 gives
	/// 2.998 - 2.7 = 0.298. The value is negative when the tile overruns the bound, and 0 for an
	/// unknown side.
	/// </summary>
	float GetDiffForRestoreTiles (Tile _tile, int _side, bool _isSideBorder) {

		Wall wall = _tile.tileWall;
		float diff = 0;
		float tilesRootMinX = 0, tilesRootMaxX = 0, tilesRootMinY = 0, tilesRootMaxY = 0;
		if (_isSideBorder) {
			tilesRootMinX = (float)(wall.tilesRoot_sideBorders_xMin);
			tilesRootMaxX = (float)(wall.tilesRoot_sideBorders_xMax);
			tilesRootMinY = (float)(wall.tilesRoot_sideBorders_yMin);
			tilesRootMaxY = (float)(wall.tilesRoot_sideBorders_yMax);

			// Each border row aligned to an edge moves that bound inward by its width or height,
			// so side-border tiles measure against the space left between rows.
			foreach (BorderRow _borderRow in wall.borderRows) {
				if (_borderRow.borderAlign == BorderAlign.LeftBorder) {
					tilesRootMinX += _borderRow.borderRow_width;
				}
				if (_borderRow.borderAlign == BorderAlign.RightBorder) {
					tilesRootMaxX -= _borderRow.borderRow_width;
				}
				if (_borderRow.borderAlign == BorderAlign.BottomBorder) {
					tilesRootMinY += _borderRow.borderRow_height;
				}
				if (_borderRow.borderAlign == BorderAlign.TopBorder) {
					tilesRootMaxY -= _borderRow.borderRow_height;
				}
			}
		} else {
			tilesRootMinX = (float)(wall.tilesRoot_xMin);
			tilesRootMaxX = (float)(wall.tilesRoot_xMax);
			tilesRootMinY = (float)(wall.tilesRoot_yMin);
			tilesRootMaxY = (float)(wall.tilesRoot_yMax);
		}

		Vector2 ticSize = _tile.tic.ticSize;
		if (_tile.pannoIndex != -1 && _tile.panno != null) {
			ticSize = _tile.panno.pannoTileSize;
		}

		float ticSize_x = ticSize.x;
		float ticSize_y = ticSize.y;
		// A tile already smaller than its full size by more than the trh_02 tolerance uses its
		// current scale for that axis, so the gap is measured from its cropped edge.
		if (Tools.Less (_tile.transform.localScale.x, ticSize.x, Tools.trh_02)) {
			ticSize_x = _tile.transform.localScale.x;
		}

		if (Tools.Less (_tile.transform.localScale.y, ticSize.y, Tools.trh_02)) {
			ticSize_y = _tile.transform.localScale.y;
		}

		if (_side == 0) {
			float tile_x = (float)(_tile.transform.localPosition.x);
			float tilesMinX = tilesRootMinX + wall.tilesInterval;
			diff = tile_x - tilesMinX;
		}

		if (_side == 1) {
			float tile_y = (float)(_tile.transform.localPosition.y) + ticSize_y;
			float tilesMaxY = tilesRootMaxY - wall.tilesInterval;

			diff = tilesMaxY - tile_y;
		}

		if (_side == 2) {

			float tile_x = (float)(_tile.transform.localPosition.x) + ticSize_x;
			float tilesMaxX = tilesRootMaxX - wall.tilesInterval;

			diff = (float)(tilesMaxX - tile_x);
		}

		if (_side == 3) {
			float tile_y = (float)(_tile.transform.localPosition.y);
			float tilesMinY = (float)(tilesRootMinY + wall.tilesInterval);
			diff = tile_y - tilesMinY;
		}
		return diff;
	}

	/// <summary>
	/// Prefers the first non-dummy tile, falls back to the first tile when all are dummies, and
	/// returns null only for an empty list.
	/// </summary>
	Tile GetTileNotBorderDummy (List<Tile> _tiles) {
		foreach (Tile t in _tiles) {
			if (! t.isBorderDummy) {
				return t;
			}
		}
		return _tiles.Count > 0 ? _tiles [0] : null;
	}

	#region usefull methods

	/// <summary>
	/// Maps 0 and 2 to each other and 1 and 3 to each other. Any other value gives 0.
	/// </summary>
	int GetInvertSide (int _side) {
		int invertSide = 0;
		if (_side == 0) {
			invertSide = 2;
		}
		if (_side == 1) {
			invertSide = 3;
		}
		if (_side == 2) {
			invertSide = 0;
		}
		if (_side == 3) {
			invertSide = 1;
		}
		return invertSide;
	}

	#endregion
}
