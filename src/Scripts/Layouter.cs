/*
 * Drives the tile layout editor, covering how tiles are chosen, restyled, moved and cleared on the
 * room's walls and floor, and how the editor keeps a selected wall and tile. The fill methods
 * share one pattern: read the example tile's position, preferring originalPosition when it is
 * non-zero, collect the matching tiles with Tools' tolerance comparisons, and only then pass each
 * one to ReplaceTileTIC, CreateEstrella or CreateOverDecor. Any method that changes geometry or
 * textures calls DecombineTiles first and then raises the budget and interval recalculation flags.
 * selectedWall and selectedTile are shared state. SelectTile, SelectWallForLayout and
 * HighlightWall keep the wall highlight and frame lines in step with them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class Layouter : MonoBehaviour 
{
	//--------------------------------------------------------------------------------------------------------------
	
	int GetFloorForTile_X(Tile _tile)
	{
		// Returns the 1-based column index of _tile inside its wall, counting distinct tile
		// x-positions to its left whose vertical span overlaps its own.
		Wall wall = _tile.tileWall;
		float X0 = _tile.transform.localPosition.x;
		float Y0_1 = _tile.transform.localPosition.y;
		float Y0_2 = _tile.transform.localPosition.y + _tile.transform.localScale.y;

		List<Tile> targetTiles = new List<Tile>();
		List<Tile> checkedTiles = new List<Tile>();

		// Only tiles that are not one-border, over-decor or estrella are counted. A side-border
		// tile is compared only with side-border tiles, and a normal tile only with normal tiles.
		foreach (Tile currT in wall.tiles)
		{
			if(currT.isOneBorder == false && currT.isOverDecor == false && currT.isEstrella == false)
			{
				if(_tile.CheckIsSideBorderTile() == true || currT.CheckIsSideBorderTile() == true)
				{
					if(_tile.CheckIsSideBorderTile() == true && currT.CheckIsSideBorderTile() == true)
					{
						checkedTiles.Add(currT);
					}
				}
				else
				{
					checkedTiles.Add(currT);
				}
			}
		}

		foreach (Tile currT in checkedTiles)
		{
			float currX = currT.transform.localPosition.x;
			
			float currY_1 = currT.transform.localPosition.y; 
			float currY_2 = currT.transform.localPosition.y + currT.transform.localScale.y; 
			
			// The strict "less" test leaves out _tile itself and any tile in the same column.
			if(Tools.Less_01(currX, X0) == true)
			{
				// The spans overlap when the other tile's bottom edge or top edge lies strictly
				// inside _tile's span, or when the other tile covers the whole span.
				if(Tools.More_01(currY_1, Y0_1) == true && Tools.Less_01(currY_1, Y0_2) == true ||
					Tools.More_01(currY_2, Y0_1) == true && Tools.Less_01(currY_2, Y0_2) == true ||				
					Tools.LessEqual_01(currY_1, Y0_1) == true && Tools.MoreEqual_01(currY_2, Y0_2) == true)
				{
					targetTiles.Add(currT);
				}
			}
		}
		
		//удалить Tile-ы на одной линии X
		for(int i = 0; i < targetTiles.Count; i++)
		{
			// Keeps a single tile for each x-position, so tiles stacked in one column count once.
			// Example: overlapping tiles at x 0, 0, 0.3 and 0.6 reduce to three entries.
			for(int ii = 0; ii < targetTiles.Count; ii++)
			{
				if(targetTiles[i] != targetTiles[ii])
				{
					if(Tools.Apr_01(targetTiles[i].transform.localPosition.x, targetTiles[ii].transform.localPosition.x) == true)
					{
						targetTiles.RemoveAt(ii);
						ii--;
					}
				}
			}
		}
		
		// Following that example, a tile at x 0.9 gets 3 + 1 = 4. The leftmost tile gets 1.
		return targetTiles.Count + 1;
	}

	//--------------------------------------------------------------------------------------------------------------





	//всё
	//--------------------------------------------------------------------------------------------------------------

	public void ChangeTilesIntervalColor(Color _color)
	{
		List<Wall> walls = new List<Wall>();

		// When the shared flag is set, the color goes to every wall, floor and mini wall.
		// Otherwise it goes only to the currently selected wall.
		if(applyForAllWalls_setTilesIntervals == true)
		{
			walls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);
		}
		else
		{
			walls.Add(selectedWall);
		}

		foreach (Wall currWall in walls)
		{
			// The color is stored so that HighlightWall can restore it after a wall loses its
			// highlight.
			currWall.tilesIntervalColor = _color;
			currWall.SetWallColor(_color);
		}

		// The exporter's interval line material always takes the new color, whichever walls were
		// updated.
		links.exporter.intervalLineMat.color = _color;
	}



	//Row, Column
	//--------------------------------------------------------------------------------------------------------------
	
	public void FillRowByExample(Tile _originalTile)
	{
		// originalPosition, when non-zero, holds a tile's position from before cropping, so rows
		// are matched on uncropped coordinates.
		float Y_orig = _originalTile.transform.localPosition.y;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			Y_orig = _originalTile.originalPosition.y;
		}

		List<Tile> checkedTiles = new List<Tile>();

		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			float curr_Y = currT.transform.localPosition.y;
			if(currT.originalPosition != Vector3.zero)
			{
				curr_Y = currT.originalPosition.y;
			}

			// A tile joins the row only if it has the same y and a matching tile size, is not the
			// example itself, and is not a horizontal, vertical or one-border tile.
			if(Tools.Apr_01(curr_Y, Y_orig) == true && //если по Y в одной строке
			   Tools.Apr_TicSizes(currT.tic.ticSize, _originalTile.tic.ticSize) == true && //и у Tile-s одинаковый размер (они одной строки)
			   currT != _originalTile && //и текущий Tile не изначальный
			   currT.tileType != TileType.HorizontalBorder && //и Tile не горизонтальный бордюр
			   currT.tileType != TileType.VerticalBorder && //и Tile не вертикальный бордюр
			   currT.isOneBorder == false) //и Tile не однобортная
			{
					checkedTiles.Add(currT);
			}
		}

		// All matches are collected before any replacement, so the match test only sees tiles in
		// their unchanged state.
		foreach (Tile currT in checkedTiles) 
		{
			ReplaceTileTIC(
				currT, 
				_originalTile, 
				_originalTile.tic, 
				null, 
				_originalTile.tileType, 
				false, 
				false, 
				_originalTile.textureAngle);
		}
		
		// The example tile is reselected afterwards, which also refreshes the wall highlight and
		// frame lines.
		SelectTile(_originalTile);
	}



	public void FillRowByExampleForAllWalls(Tile _originalTile)
	{
		// Unlike the single-wall version, this uses the raw local y on every wall and has no size
		// or one-border check, so tiles of other sizes on that line are replaced too.
		float Y_orig = _originalTile.transform.localPosition.y;
		
		List <Wall> checkedWalls = links.roomCreator.GetWalls(GetWallsMode.Walls);
		
		foreach (Wall currWall in checkedWalls) 
		{
			List<Tile> checkedTiles = new List<Tile>();
			
			foreach (Tile currT in currWall.tiles)
			{
				float curr_Y = currT.transform.localPosition.y;
				
				if(Tools.Apr_01(curr_Y, Y_orig) == true && //если по Y в одной строке
				   currT != _originalTile && //и текущий Tile не изначальный
				   currT.tileType != TileType.HorizontalBorder && //и Tile не горизонтальный бордюр
				   currT.tileType != TileType.VerticalBorder) //и Tile не вертикальный бордюр
				{
					checkedTiles.Add(currT);
				}
			}
			
			foreach (Tile currT in checkedTiles) 
			{
				ReplaceTileTIC(
					currT, 
					_originalTile, 
					_originalTile.tic, 
					null,
					_originalTile.tileType, 
					false, 
					false, 
					_originalTile.textureAngle);
			}
		}
		
		SelectTile(_originalTile);
	}





	public void FillColumnByExample(Tile _originalTile)
	{
		// Column matching mirrors FillRowByExample but works on x, and it has no size check.
		float X_orig = _originalTile.transform.localPosition.x;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			X_orig = _originalTile.originalPosition.x;
		}

		List<Tile> checkedTiles = new List<Tile>();
		
		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			float curr_X = currT.transform.localPosition.x;
			if(currT.originalPosition != Vector3.zero)
			{
				curr_X = currT.originalPosition.x;
			}
			
			if(Tools.Apr_01(curr_X, X_orig) == true && //если по X в одной строке
			   currT != _originalTile && //и текущий Tile не изначальный
			   currT.tileType != TileType.HorizontalBorder && //и Tile не горизонтальный бордюр
			   currT.tileType != TileType.VerticalBorder && //и Tile не вертикальный бордюр
			   currT.isOneBorder == false) //и Tile не однобортная
			{
				checkedTiles.Add(currT);
			}
		}
		
		foreach (Tile currT in checkedTiles) 
		{
			ReplaceTileTIC(
				currT, 
				_originalTile, 
				_originalTile.tic, 
				null,
				_originalTile.tileType, 
				false, 
				false, 
				_originalTile.textureAngle);
		}
		
		SelectTile(_originalTile);
	}

	//--------------------------------------------------------------------------------------------------------------



	public void FillAllWallsByExample(Tile _originalTile)
	{
		List <Wall> checkedWalls = new List<Wall>();
		// A floor example fills only floor surfaces, and a wall example fills only walls, never
		// both.
		if(_originalTile.tileWall.isFloor == true)
		{
			checkedWalls = links.roomCreator.GetWalls(GetWallsMode.Floor);
		}
		else
		{
			checkedWalls = links.roomCreator.GetWalls(GetWallsMode.Walls);
		}
		
		foreach (Wall currW in checkedWalls) 
		{
			// Selection is suppressed for each wall and done once at the end.
			FillWallByExample(_originalTile, currW, false);
		}
		
		SelectTile(_originalTile);
	}

	
	public void FillWallByExample(Tile _originalTile, Wall _wall, bool _needSelectTile)
	{
		List<Tile> checkedTiles = new List<Tile>();

		foreach (Tile currT in _wall.tiles)
		{
			// Here the size test is direct equality of ticSize rather than Tools.Apr_TicSizes.
			if(currT != _originalTile && //если текущий Tile не изначальный
				currT.tic.ticSize == _originalTile.tic.ticSize && //если Tile-s одного размера
				currT.tileType != TileType.HorizontalBorder && //и Tile не горизонтальный бордюр
				currT.tileType != TileType.VerticalBorder) //и Tile не вертикальный бордюр
			{
				checkedTiles.Add(currT);
			}
		}

		foreach (Tile currT in checkedTiles) 
		{
			ReplaceTileTIC(
				currT, 
				_originalTile, 
				_originalTile.tic,
				null,
				_originalTile.tileType, 
				false, 
				false, 
				_originalTile.textureAngle);
		}

		if(_needSelectTile == true)
		{
			SelectTile(_originalTile);
		}
	}






	//Estrella
	//--------------------------------------------------------------------------------------------------------------

	public void FillRowByExample_Estrella(Tile _originalTile)
	{
		Wall wall = _originalTile.tileWall;

		float Y_orig = _originalTile.transform.localPosition.y;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			Y_orig = _originalTile.originalPosition.y;
		}

		List<Tile> posUp = new List<Tile>();
		List<Tile> posDown = new List<Tile>();

		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			// Only floor and decor tiles that are visible and not already overlaid can receive
			// estrellas.
			if(currT.tic.ticType != TicType.Floor && currT.tic.ticType != TicType.Decor)
			{
				continue;
			}

			if(currT.isOverDecor == true || 
				currT.isEstrella == true || 
				currT.isTileHidden == true)
			{
				continue;
			}

			//---

			Vector3 currTPos = currT.transform.localPosition;
			
			// These are the tile's bottom-left and top-left corners, each moved outward by half
			// the joint interval so they sit on the joint line between tiles.
			Vector3 currCenterPos = currTPos + new Vector3(wall.tilesInterval / 2 * -1, wall.tilesInterval / 2 * -1, 0);
			Vector3 currUpPos = currTPos + new Vector3(wall.tilesInterval / 2 * -1, currT.tileSize.y + wall.tilesInterval / 2, 0);
			
			// If the example's y is on a tile's top joint, the row passes along that tile's upper
			// edge. If it is on the bottom joint, the row passes along its lower edge. One tile
			// can match both.
			if(Tools.Apr_01(Y_orig, currUpPos.y) == true)
			{
				posUp.Add(currT);
			}
			
			if(Tools.Apr_01(Y_orig, currCenterPos.y) == true)
			{
				posDown.Add(currT);
			}
		}

		// Corner indices are paired consistently in both estrella methods: 1 and 2 along a top
		// edge, 0 and 3 along a bottom edge, 2 and 3 along a right edge, 0 and 1 along a left
		// edge.
		foreach (Tile currT in posUp) 
		{
			CreateEstrella(_originalTile.tic, currT, 1);
			CreateEstrella(_originalTile.tic, currT, 2);
		}

		foreach (Tile currT in posDown) 
		{
			CreateEstrella(_originalTile.tic, currT, 0);
			CreateEstrella(_originalTile.tic, currT, 3);
		}
	}


	public void FillColumnByExample_Estrella(Tile _originalTile)
	{
		Wall wall = _originalTile.tileWall;
		
		float X_orig = _originalTile.transform.localPosition.x;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			X_orig = _originalTile.originalPosition.x;
		}
		// Adds half of ticSize.x × √2, the half-diagonal of a square with that side. Example: a
		// 0.1 tic shifts X_orig by about 0.0707.
		X_orig += _originalTile.tic.ticSize.x * 1.4142135f / 2;

		List<Tile> posRight = new List<Tile>();
		List<Tile> posLeft = new List<Tile>();
		
		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			if(currT.tic.ticType != TicType.Floor && currT.tic.ticType != TicType.Decor)
			{
				continue;
			}
			
			if(currT.isOverDecor == true || 
				currT.isEstrella == true || 
				currT.isTileHidden == true)
			{
				continue;
			}
			
			//---
			
			Vector3 currTPos = currT.transform.localPosition;
			
			Vector3 currCenterPos = currTPos + new Vector3(wall.tilesInterval / 2 * -1, wall.tilesInterval / 2 * -1, 0);
			// The right joint is the tile's right edge plus half an interval. The left joint comes
			// from currCenterPos.x, which is the left edge minus half an interval.
			Vector3 currRightPos = currTPos + new Vector3(currT.tileSize.x + wall.tilesInterval / 2, wall.tilesInterval / 2 * -1, 0);
			
			if(Tools.Apr_01(X_orig, currRightPos.x) == true)
			{
				posRight.Add(currT);
			}
			
			if(Tools.Apr_01(X_orig, currCenterPos.x) == true)
			{
				posLeft.Add(currT);
			}
		}
		
		foreach (Tile currT in posRight) 
		{
			CreateEstrella(_originalTile.tic, currT, 2);
			CreateEstrella(_originalTile.tic, currT, 3);
		}
		
		foreach (Tile currT in posLeft) 
		{
			CreateEstrella(_originalTile.tic, currT, 0);
			CreateEstrella(_originalTile.tic, currT, 1);
		}
	}

	//--------------------------------------------------------------------------------------------------------------



	//OverDecor
	//--------------------------------------------------------------------------------------------------------------

	public void FillRowByExample_OverDecor(Tile _originalTile)
	{
		// An over-decor goes on every tile whose vertical span strictly contains the example's
		// span.
		float Y_orig = _originalTile.transform.localPosition.y;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			Y_orig = _originalTile.originalPosition.y;
		}

		// Example: an example at y 0.3 with height 0.1 spans 0.3–0.4. A tile spanning 0.2–0.5
		// qualifies, while one spanning 0.3–0.6 does not, because its bottom is not below 0.3.
		float Y_orig_up = Y_orig + _originalTile.tic.ticSize.y;
		
		List<Tile> checkedTiles = new List<Tile>();
		
		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			// Border-row tiles can carry over-decor, unlike in the estrella fills.
			if(currT.tic.ticType != TicType.Floor && 
				currT.tic.ticType != TicType.BorderRow && 
				currT.tic.ticType != TicType.Decor)
			{
				continue;
			}

			if(currT.isOverDecor == true || 
				currT.isEstrella == true || 
				currT.isTileHidden == true)
			{
				continue;
			}
			
			float curr_Y = currT.transform.localPosition.y;
			if(currT.originalPosition != Vector3.zero)
			{
				curr_Y = currT.originalPosition.y;
			}
			
			float curr_Y_up = curr_Y + currT.tic.ticSize.y;

			if(Tools.Less_01(curr_Y, Y_orig) == true && 
				Tools.More_01(curr_Y_up, Y_orig_up) == true)
			{
				checkedTiles.Add(currT);
			}
		}
		
		foreach (Tile currT in checkedTiles) 
		{
			CreateOverDecor(_originalTile.tic, currT);
		}
	}

	public void FillColumnByExample_OverDecor(Tile _originalTile)
	{
		float X_orig = _originalTile.transform.localPosition.x;
		if(_originalTile.originalPosition != Vector3.zero)
		{
			X_orig = _originalTile.originalPosition.x;
		}

		// Same containment rule as the row version, applied horizontally. A tile must start left
		// of the example and end right of it.
		float X_orig_right = X_orig + _originalTile.tic.ticSize.x;
		
		List<Tile> checkedTiles = new List<Tile>();
		
		foreach (Tile currT in _originalTile.tileWall.tiles)
		{
			if(currT.tic.ticType != TicType.Floor && 
				currT.tic.ticType != TicType.BorderRow && 
				currT.tic.ticType != TicType.Decor)
			{
				continue;
			}

			if(currT.isOverDecor == true || 
				currT.isEstrella == true || 
				currT.isTileHidden == true)
			{
				continue;
			}
			
			float curr_X = currT.transform.localPosition.x;
			if(currT.originalPosition != Vector3.zero)
			{
				curr_X = currT.originalPosition.x;
			}

			float curr_X_right = curr_X + currT.tic.ticSize.x;
			
			if(Tools.Less_01(curr_X, X_orig) == true && 
				Tools.More_01(curr_X_right, X_orig_right) == true)
			{
				checkedTiles.Add(currT);
			}
		}
		
		foreach (Tile currT in checkedTiles) 
		{
			CreateOverDecor(_originalTile.tic, currT);
		}
	}
	//--------------------------------------------------------------------------------------------------------------




	public void SelectWallForLayout(Wall _wall)
	{
		// Unity's implicit bool is false for a null or destroyed object. A false value clears the
		// selection and removes the old highlight.
		if(_wall)
		{
			if(selectedWall)	
			{
				HighlightWall(selectedWall, false);
			}
			selectedWall = _wall;
			if(selectedWall)	
			{
				HighlightWall(selectedWall, true);
			}
		}
		else
		{
			if(selectedWall)	
			{
				HighlightWall(selectedWall, false);
			}
			selectedWall = null;
		}
	}
	
	public void SelectTile(Tile _tile)
	{
		// The previous tile's frame lines are removed only in the two situations that create them:
		// the edit-layout window is open, or the selected wall is a mini wall.
		if(selectedTile != null)	
		{
			if(links.guiManager.onShowEditWallLayoutWindow == true || 
				(selectedWall && selectedWall.isMiniWall == true))
			{
				selectedTile.tileWall.DeleteFrameLinesToTile();
			}
		}

		if(_tile)
		{
			selectedTile = _tile;

			SelectWallForLayout(_tile.tileWall);

			// Frame lines are drawn only when intervals are rendered as a texture.
			if(links.graphicsSettingsManager.intervalsAsTexture == true)
			{
				if(links.guiManager.onShowEditWallLayoutWindow == true || 
					_tile.tileWall.isMiniWall == true)
				{
					_tile.tileWall.CreateFrameLinesForTile(_tile, links.exporter.frameLineMat);
				}
			}
		}
		else
		{
			// Deselecting clears frame lines on every wall, so none are left behind from any
			// earlier selection.
			selectedTile = null;

			List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);

			foreach (Wall currW in walls) 
			{
				currW.DeleteFrameLinesToTile();
			}
		}
	}



	public void HighlightWall(Wall _wall, bool _value)
	{
		// In these four GUI modes walls are never recolored, so selection does not change how they
		// look.
		if(links.guiManager.guiMode == GUIMode.Non || 
			links.guiManager.guiMode == GUIMode.Online || 
			links.guiManager.guiMode == GUIMode.PC || 
			links.guiManager.guiMode == GUIMode.Mobile)
		{
			return;
		}

		if(_wall == null)
		{
			return;
		}

		// For a floor, the color is set through its Floor component and restored from that
		// component's own interval color.
		if(_wall.isFloor == true)
		{
			Floor floor = _wall.GetComponent<Floor>();

			if(_value == true)
			{
				floor.SetWallColor(links.general.wallColor_selected);
			}
			else
			{
				floor.SetWallColor(floor.tilesIntervalColor);
			}
		}
		else
		{
			if(_value == true)
			{
				_wall.SetWallColor(links.general.wallColor_selected);
			}
			else
			{
				_wall.SetWallColor(_wall.tilesIntervalColor);
			}
		}
	}



	public void SelectDefaultTile()
	{
		// Picks the first visible tile in the selected wall that is larger than 0.1 on both axes.
		// If none qualifies, the selection stays unchanged.
		if(selectedWall)
		{
			foreach (Tile currT in selectedWall.tiles) 
			{
				if(currT.isTileHidden == false && 
					currT.transform.localScale.x > 0.1f && 
					currT.transform.localScale.y > 0.1f)
				{
					SelectTile(currT);
					return;
				}
			}
		}
		else
		{
			SelectTile(null);
			
			// With no wall selected, the first tile of the first wall is chosen. SelectTile then
			// makes that tile's wall the selected wall.
			if(links.roomCreator.walls.Count > 0 && links.roomCreator.walls[0].tiles.Count > 0)
			{
				SelectTile(links.roomCreator.walls[0].tiles[0]);
			}
		}
	}






	//rotation tics
	//--------------------------------------------------------------------------------------------------------------

	public void RotateTile(Tile _tile, float _angle)
	{
		// DecombineTiles runs before the null check, so it happens even when no rotation follows.
		DecombineTiles();

		if(_tile != null && _angle != 0)
		{
			float angle = 0;

			// 360 is treated as a request for the next step: 90° for a square tic, 180° for a
			// rectangle, so the texture never ends up stretched across swapped sides.
			if(_angle == 360)
			{
				//90 градусов можно крутить только если размер Tile 
				//является квадратным (0.3х0.3; 0.4х0.4 и т.п.):
				if(_tile.tic.ticSize.x == _tile.tic.ticSize.y)
				{
					angle = 90;
				}
				else
				{
					angle = 180;
				}
			}
			else
			{
				angle = _angle;
			}

			// Accessing Renderer.material gives each tile its own material instance, so rotating
			// one tile's texture does not affect the others. Without a texture, textureAngle is
			// left unchanged too.
			if(_tile.GetComponent<Renderer>().material.GetTexture(tileMaterial_mainTexture_name) != null)
			{
				Texture2D texture = Tools.RotateTexture (_tile.GetComponent<Renderer>().material.GetTexture(tileMaterial_mainTexture_name) as Texture2D, angle);
				_tile.GetComponent<Renderer>().material.SetTexture(tileMaterial_mainTexture_name, texture);

				// Wraps the angle once. Example: 270 + 90 = 360 becomes 0. Rounding removes float
				// drift.
				_tile.textureAngle += angle;
				if(_tile.textureAngle >= 360)
				{
					_tile.textureAngle -= 360;
				}

				_tile.textureAngle = Mathf.Round(_tile.textureAngle);
			}
		}
	}
	//--------------------------------------------------------------------------------------------------------------





	//Rows
	//--------------------------------------------------------------------------------------------------------------

	public void SetTilesRootLimits(Wall _wall)
	{
		// These are the wall's four corners in world space: base, top, top-far and far end.
		Vector3[] extremeP = new Vector3[4];
		extremeP[0] = _wall.GetWallPosition_full();
		extremeP[1] = _wall.GetWallPosition_full() + _wall.transform.up * _wall.GetWallHeight_full();
		extremeP[2] = _wall.GetWallPosition_full() + _wall.transform.up * _wall.GetWallHeight_full() + _wall.transform.forward * _wall.GetWallLength_full();
		extremeP[3] = _wall.GetWallPosition_full() + _wall.transform.forward * _wall.GetWallLength_full();
		
		float xMin = Mathf.Infinity;
		float yMin = Mathf.Infinity;
		float xMax = -Mathf.Infinity;
		float yMax = -Mathf.Infinity;
		
		foreach (Vector3 currExtrP in extremeP) 
		{
			// Each corner is expressed in tilesRoot's local space, and the axis-aligned bounds of
			// the four become the tiling area.
			Vector3 localP = _wall.tilesRoot.InverseTransformPoint(currExtrP);
			if(localP.x < xMin)
			{
				xMin = localP.x;
			}
			if(localP.y < yMin)
			{
				yMin = localP.y;
			}
			if(localP.x > xMax)
			{
				xMax = localP.x;
			}
			if(localP.y > yMax)
			{
				yMax = localP.y;
			}
		}

		// Border rows shrink the area only when tilesRoot is not rotated. Example: bounds 0–3 on x
		// with a 0.1 left border give xMin 0.1 and width 2.9.
		if(_wall.tilesRootRotated == false)
		{
			foreach (BorderRow currBR in _wall.borderRows) 
			{
				if(currBR.borderAlign == BorderAlign.LeftBorder)
				{
					xMin += currBR.borderRow_width;
				}
				
				if(currBR.borderAlign == BorderAlign.RightBorder)
				{
					xMax -= currBR.borderRow_width;
				}
				
				if(currBR.borderAlign == BorderAlign.BottomBorder)
				{
					yMin += currBR.borderRow_height;
				}
				
				if(currBR.borderAlign == BorderAlign.TopBorder)
				{
					yMax -= currBR.borderRow_height;
				}
			}
		}

		_wall.tilesRoot_xMin = xMin;
		_wall.tilesRoot_yMin = yMin;
		_wall.tilesRoot_xMax = xMax;
		_wall.tilesRoot_yMax = yMax;

		_wall.tilesRoot_width = xMax - xMin;
		_wall.tilesRoot_height = yMax - yMin;



		// The bounds are reset and computed again for the side-border root, without any border-row
		// shrinking.
		xMin = Mathf.Infinity;
		yMin = Mathf.Infinity;
		xMax = -Mathf.Infinity;
		yMax = -Mathf.Infinity;
		
		foreach (Vector3 currExtrP in extremeP) 
		{
			Vector3 localP = _wall.tilesRoot_sideBorders.InverseTransformPoint(currExtrP);
			if(localP.x < xMin)
			{
				xMin = localP.x;
			}
			if(localP.y < yMin)
			{
				yMin = localP.y;
			}
			if(localP.x > xMax)
			{
				xMax = localP.x;
			}
			if(localP.y > yMax)
			{
				yMax = localP.y;
			}
		}

		_wall.tilesRoot_sideBorders_xMin = xMin;
		_wall.tilesRoot_sideBorders_yMin = yMin;
		_wall.tilesRoot_sideBorders_xMax = xMax;
		_wall.tilesRoot_sideBorders_yMax = yMax;

		_wall.tilesRoot_sideBorders_width = xMax - xMin;
		_wall.tilesRoot_sideBorders_height = yMax - yMin;
	}



	public void MoveRow(Tile _tile, float _value) //работает на всех стенах
	{
		DecombineTiles();

		//список Tile, который затрагивает перенос строки:
		List<Tile> selectedTilesList = new List<Tile>();
		
		// The row is every tile at the same local y except left and right side borders, which stay
		// in place.
		foreach (Tile currT in _tile.tileWall.tiles) 
		{
			if(Tools.Apr_01(currT.transform.localPosition.y, _tile.transform.localPosition.y) == true &&
				currT.borderAlign != BorderAlign.LeftBorder && currT.borderAlign != BorderAlign.RightBorder)
			{
				selectedTilesList.Add(currT);
			}
		}
		
		//move
		Vector2 vector = new Vector2(_value, 0);
		//--
		foreach (Tile currT in selectedTilesList) 
		{
			// Cropped tiles are first restored to full tic size at their stored uncropped
			// position, so the shift starts from unclipped geometry.
			if(currT.croppedByOneBorders == true)
			{
				currT.SetScale(new Vector3(currT.tic.ticSize.x, currT.tic.ticSize.y, currT.transform.localScale.z));
				currT.SetLocalPosition(currT.originalPosition);
			}
			else
			{
				currT.SetOriginalPosition(transform.localPosition);
			}
		}
		//--
		foreach (Tile currT in selectedTilesList) 
		{
			// After the shift, the new position is also stored as originalPosition, so later row
			// and column matches use it.
			currT.SetLocalPosition(currT.transform.localPosition + (Vector3)vector);
			currT.SetOriginalPosition(currT.transform.localPosition);;
		}

		// Border rows and cropping are re-evaluated after the move. The tiles are re-cropped
		// against the wall limits.
		foreach(BorderRow currBR in _tile.tileWall.borderRows) 
		{
			CheckRectangleOfBorderRow(currBR, _tile.tileWall);
		}
		
		UpdateCroppingOfTiles(_tile.tileWall, selectedTilesList, true, new int[]{0, 2});

		links.budgeter.TurnNeedCalculateBudget(true);
		TurnNeedCalculateTilesIntervals(true);


		//line deleted
		if(selectedTile && selectedTile.isTileHidden == true)
		{
			// A move can hide the selected tile. The fallbacks that follow try, in order, restored
			// created tiles, then the moved row, then any visible tile of the selected wall.
			SelectTile(null);
		}


		//row created
		if(selectedTile == null && createdTiles_restore.Count > 0)
		{
			foreach(Tile currT in createdTiles_restore)
			{
				if(currT.isTileHidden == false)
				{
					SelectTile(currT);
					break;
				}
			}
		}


		//row moved
		if(selectedTile == null && selectedTilesList.Count > 0)
		{
			foreach(Tile currT in selectedTilesList)
			{
				if(currT.isTileHidden == false)
				{
					SelectTile(currT);
					break;
				}
			}
		}


		//anybody in wall
		if(selectedTile == null && selectedWall.tiles.Count > 0)
		{
			foreach(Tile currT in selectedWall.tiles)
			{
				if(currT.isTileHidden == false)
				{
					SelectTile(currT);
					break;
				}
			}
		}
	}

	//--------------------------------------------------------------------------------------------------------------





	//clear the wall
	//--------------------------------------------------------------------------------------------------------------

	public void ClearLayoutForWalls(bool _needResetTilesRoot, List<Wall> _walls)
	{
		foreach(Wall currW in _walls) 
		{
			ClearLayoutForWall(currW, _needResetTilesRoot);
		}
	}

	public void ClearLayoutForWall(Wall _wall, bool _needResetTilesRoot)
	{
		//удалить все плитки
		List<Tile> tilesBuffer = new List<Tile>();
		// The loop runs over a snapshot, so nothing DeleteTile does to _wall.tiles disturbs it.
		// The wall's lists are emptied afterwards anyway.
		tilesBuffer.AddRange(_wall.tiles);
		foreach(Tile currT in tilesBuffer)
		{
			DeleteTile(currT);
		}

		_wall.borderRows.Clear();
		_wall.tiles.Clear();
		
		// Deleted tiles leave null entries in usedTics, and these are removed here.
		ClearNullsInUsedTics();
		
		links.budgeter.TurnNeedCalculateBudget(true);
		TurnNeedCalculateTilesIntervals(true);


		// Resetting returns tilesRoot to its default placement, using the floor-specific routine
		// for floors.
		if(_needResetTilesRoot == true)
		{
			//sets TilesRoot position 'by default':
			if(_wall.isFloor == true)
			{
				_wall.GetComponent<Floor>().SetTilesRootPosition_floor(true);
			}
			else
			{
				_wall.SetTilesRootPosition(true);
			}
		}
	}



	public void ClearNullsInUsedTics()
	{
		// Each RemoveAt is followed by a decrement so the element that shifts into the slot is
		// still checked.
		for(int i = 0; i < usedTics.Count; i++)
		{
			if(usedTics[i] == null)
			{
				usedTics.RemoveAt(i); i--;
				continue;
			}

			// Tiles are Unity components, so destroyed ones compare equal to null here and are
			// dropped.
			for(int ii = 0; ii < usedTics[i].tiles.Count; ii++)
			{
				if(usedTics[i].tiles[ii] == null)
				{
					usedTics[i].tiles.RemoveAt(ii); ii--;
					continue;
				}
			}

			// A tic with no tiles left is removed from usedTics.
			if(usedTics[i].tiles.Count == 0)
			{
				usedTics.RemoveAt(i); i--;
				continue;
			}
		}
	}

	public void ClearNullsTilesInWalls()
	{
		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.AllPlusMini);

		foreach(Wall currW in walls) 
		{
			for(int i = 0; i < currW.tiles.Count; i++)
			{
				if(currW.tiles[i] == null)
				{
					currW.tiles.RemoveAt(i);
					i--;
				}
			}

			for(int i = 0; i < currW.pannos.Count; i++)
			{
				for(int ii = 0; ii < currW.pannos[i].pannoTiles.Count; ii++)
				{
					// A panno tile is dropped if it is destroyed or its pannoIndex is -1.
					// Surviving tiles have their panno back-reference restored.
					if(currW.pannos[i].pannoTiles[ii] == null || currW.pannos[i].pannoTiles[ii].pannoIndex == -1)
					{
						currW.pannos[i].pannoTiles.RemoveAt(ii);
						ii--;
					}
					else
					{
						currW.pannos[i].pannoTiles[ii].panno = currW.pannos[i];
					}
				}

				// A panno left with no tiles is removed from the wall.
				if(currW.pannos[i].pannoTiles.Count == 0)
				{
					currW.pannos.RemoveAt(i);
					i--;
				}
			}
		}
	}

	//--------------------------------------------------------------------------------------------------------------



	//отрисовка панно
	//--------------------------------------------------------------------------------------------------------------
	
	public void CreatePanno(Tile _startTile, TileInCollection _tic, int _countX, int _countY, string _orientation)
	{
		// A new panno uses the start tile's size. When the start tile already belongs to a
		// non-empty panno, it reuses that panno's stored tile size instead.
		Vector2 pannoTileSize = Vector2.zero;
		if(_startTile.panno == null || _startTile.panno.pannoTiles.Count == 0)
		{
			pannoTileSize = _startTile.tic.ticSize;
		}
		else
		{
			pannoTileSize = _startTile.panno.pannoTileSize;
		}

		
		// GetLeftRightDownUpTiles returns side 0 = left, 1 = up, 2 = right, 3 = down. So leftTiles
		// holds tiles above, and upTiles holds tiles to the left.
		List<Tile> leftTiles = GetLeftRightDownUpTiles(_startTile, 1);
		List<Tile> rightTiles = GetLeftRightDownUpTiles(_startTile, 2);
		List<Tile> downTiles = GetLeftRightDownUpTiles(_startTile, 3);
		List<Tile> upTiles = GetLeftRightDownUpTiles(_startTile, 0);



		// The panno grows right from the start tile and upward from each of those tiles, so it
		// needs _countX - 1 tiles to the right and _countY - 1 above.
		if(rightTiles.Count < _countX - 1 || leftTiles.Count < _countY - 1)
		{
			//не хватало плиток по горизонтали, пробуем создтаь в другом месте:
			if(rightTiles.Count < _countX - 1)
			{
				// Too few tiles to the right: retry from the delta-th tile to the left, shifting
				// the origin just far enough. Example: countX 4 with one tile to the right gives
				// delta 2, so the retry starts from upTiles[1].
				int delta = _countX - 1 - rightTiles.Count;
				if(upTiles.Count > delta)
				{
					CreatePanno(upTiles[delta - 1], _tic, _countX, _countY, _orientation);
				}
				else
				{
					links.guiManager.OpenClosePannoTilesDeficitWindow(true);
				}
				return;
			}
			//не хватало плиток по вертикали, пробуем создтаь в другом месте:
			else if(leftTiles.Count < _countY - 1)
			{
				// Too few tiles above: retry from the delta-th tile below. If there are not enough
				// tiles there either, the deficit window opens and nothing changes.
				int delta = _countY - 1 - leftTiles.Count;
				if(downTiles.Count > delta)
				{
					CreatePanno(downTiles[delta - 1], _tic, _countX, _countY, _orientation);
				}
				else
				{
					links.guiManager.OpenClosePannoTilesDeficitWindow(true);
				}
				return;
			}
		}
		
		
		
		// The bottom row of the panno is the start tile followed by the nearest _countX - 1 tiles
		// to its right.
		List<Tile> newTiles1 = new List<Tile>();
		
		newTiles1.Add(_startTile);
		for(int i = 0; i < _countX - 1; i++)
		{
			newTiles1.Add(rightTiles[i]);
		}




		
		// Each bottom-row tile contributes its _countY - 1 tiles above it. Example: 3 × 2 gives 3
		// + 3 = 6 tiles.
		List<Tile> newTiles2 = new List<Tile>();
		
		for(int i = 0; i < newTiles1.Count; i++)
		{
			List<Tile> newLeft = GetLeftRightDownUpTiles(newTiles1[i], 1);
			// If any column is short, the method stops before any tile is replaced.
			if(newLeft.Count < _countY - 1)
			{
				links.guiManager.OpenClosePannoTilesDeficitWindow(true);
				return;
			}
			for(int ii = 0; ii < _countY - 1; ii++)
			{
				newTiles2.Add(newLeft[ii]);
			}
		}





		List<Tile> newTiles = new List<Tile>();
		newTiles.AddRange(newTiles1);
		newTiles.AddRange(newTiles2);

		// The sort fixes the order, and each tile's position in it becomes its index into the
		// example tic's pannoTextures.
		newTiles.Sort(new PannoTilesComparer());
		


		for(int i = 0; i < newTiles.Count; i++)
		{
			ReplaceTileForPanno(
				newTiles[i],
				_tic,
				i);
		}

		

		



		//создаём об. панно:
		Panno newPanno = new Panno();

		// The Panno object holds its own copy of the tile list, and every member tile links back
		// to it.
		newPanno.pannoCountX = _countX;
		newPanno.pannoCountY = _countY;
		newPanno.pannoOrientation = _orientation;
		newPanno.pannoTileSize = pannoTileSize;
		newPanno.pannoTiles = new List<Tile>(newTiles);
		
		for(int i = 0; i < newTiles.Count; i++)
		{
			newTiles[i].panno = newPanno;
		}
		
		_startTile.tileWall.pannos.Add(newPanno);
	}



	private List<Tile> GetLeftRightDownUpTiles(Tile _startTile, int _side)
	{
		List<Tile> left = new List<Tile>();
		List<Tile> right = new List<Tile>();
		List<Tile> down = new List<Tile>();
		List<Tile> up = new List<Tile>();
		
		// A non-zero originalPosition is used in place of the live position, so cropped tiles are
		// matched by their uncropped coordinates.
		Vector3 curr = _startTile.originalPosition == Vector3.zero ? _startTile.transform.localPosition : _startTile.originalPosition;
		
		foreach (Tile currT in _startTile.tileWall.tiles)
		{
			if(currT != _startTile) // ищем tile-s только те, которые отличаются от первого
			{
				if(currT.isTileHidden == false) // которые не спрятаны
				{
					// Neighbours must be visible and have the same tic size as the start tile,
					// within tolerance.
					if(Tools.Apr_01_Vectors((Vector3)currT.tic.ticSize, (Vector3)_startTile.tic.ticSize) == true)
					{
						Vector3 new_ = currT.originalPosition == Vector3.zero ? currT.transform.localPosition : currT.originalPosition;
						
						// "Right" means a greater x on the same row, and "up" means a greater y in
						// the same column. Left and down are the mirror cases.
						if(Tools.More_01(new_.x, curr.x) == true && Tools.Apr_01(new_.y, curr.y) == true)
						{
							right.Add(currT);
						}
						
						if(Tools.More_01(new_.y, curr.y) == true && Tools.Apr_01(new_.x, curr.x) == true)
						{
							up.Add(currT);
						}
						
						if(Tools.Less_01(new_.x, curr.x) == true && Tools.Apr_01(new_.y, curr.y) == true)
						{
							left.Add(currT);
						}
						
						if(Tools.Less_01(new_.y, curr.y) == true && Tools.Apr_01(new_.x, curr.x) == true)
						{
							down.Add(currT);
						}
					}
				}
			}
		}
		
		right.Sort(new RightTilesComparer());
		up.Sort(new UpTilesComparer());
		left.Sort(new LeftTilesComparer());
		down.Sort(new DownTilesComparer());
		
		// Any side value other than 0–3 yields an empty list.
		if(_side == 0)
		{
			return left;
		}
		else if(_side == 1)
		{
			return up;
		}
		else if(_side == 2)
		{
			return right;
		}
		else if(_side == 3)
		{
			return down;
		}
		else
		{
			return new List<Tile>();
		}
	}



	private void ReplaceTileForPanno(Tile _replacedTile, TileInCollection _exampleTic, int _pannoIndex)
	{
		DecombineTiles();



		Wall wall = _replacedTile.tileWall;
		
		//ориентация плитки:
		Material mat = _exampleTic.ticMaterial_horizontal;
		// If the replaced tile's tic follows the wall's orientation, the material follows the
		// wall's layoutOrientation. Otherwise it follows the example tic's own orientation.
		if(_replacedTile.tic.ticOrientation == LayoutOrientation.Wall)
		{
			mat = wall.layoutOrientation == LayoutOrientation.Horizontal ? _exampleTic.ticMaterial_horizontal : _exampleTic.ticMaterial_vertical;
		}
		else
		{
			mat = _exampleTic.ticOrientation == LayoutOrientation.Horizontal ? _exampleTic.ticMaterial_horizontal : _exampleTic.ticMaterial_vertical;
		}
		
		// A set movedMaterial overrides both orientation choices.
		if(movedMaterial) 
		{
			mat = movedMaterial;
		}
		
		_replacedTile.SetSharedMaterial(mat);
		// The shared material is assigned first, and the per-tile instance then receives the panno
		// piece texture for this index.
		_replacedTile.GetComponent<Renderer>().material.SetTexture(tileMaterial_mainTexture_name, _exampleTic.pannoTextures[_pannoIndex]);
		
		// The tile is removed from usedTics under its old tic and registered again under the panno
		// tic, followed by null cleanup in both usedTics and the walls.
		RemoveTileFromeUsedTics(_replacedTile);

		_replacedTile.tileType = TileType.Decor;
		_replacedTile.tic = _exampleTic;

		_replacedTile.pannoIndex = _pannoIndex;
		
		AddTileToUsedTics(_replacedTile);

		ClearNullsInUsedTics();
		ClearNullsTilesInWalls();
		
		links.budgeter.TurnNeedCalculateBudget(true);
	}


	//--------------------------------------------------------------------------------------------------------------
}
