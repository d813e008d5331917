/*
 * Adjusts the gap between wall tiles and merges tile meshes for rendering. IncreaseInvervalsSize
 * picks the walls and the target gap, then ChangeTilesIntervalWidth shifts each tile by the gap
 * difference and rebuilds border rows and crosses. CombineTiles hides each visible tile renderer
 * and bakes every wall's tiles into one child mesh per material, and DecombineTiles undoes that.
 * ChangeTilesIntervalWidth decombines first so that moved tiles are drawn by their own renderers.
 * Between calls, tilesCombined and the two combinedTiles lists hold the state, and
 * decombineActionLastTime is stamped on each combine or decombine attempt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
	public static string tileMaterial_mainTexture_name = "_BaseA";

	public static string tileMaterial_normalMap_name = "_Normalmap";

	public void TurnNeedCalculateTilesIntervals(bool _value)
	{
		// Records the frame in which the flag was last set, whether to true or false.
		need_updateTilesIntervals = _value;
		need_updateTilesIntervals_frame = Time.frameCount;
	}

	public void IncreaseInvervalsSize(float _value)
	{
		// Calls closer than 0.15 s of real time are dropped. The timestamp is refreshed only after
		// a change goes through, so a held control steps the gap about six times a second.
		if (Time.realtimeSinceStartup - lastChangeTilesInvervalTime < 0.15f)
		{
			return;
		}

		List<Wall> walls = new List<Wall>();
		float interval = 0f;
		// With this flag set, every wall including mini walls uses the shared
		// generalTilesInterval; otherwise only the selected wall is changed, using its own
		// interval.
		if (links.layouter.applyForAllWalls_setTilesIntervals)
		{
			walls.AddRange(links.roomCreator.GetWalls(GetWallsMode.AllPlusMini));
			interval = links.layouter.generalTilesInterval;
		}
		else
		{
			walls.Add(links.layouter.selectedWall);
			interval = links.layouter.selectedWall.tilesInterval;
		}

		// First pass brings each wall to the starting interval, shifting tiles only where the
		// stored interval differed, so the second pass starts from a uniform base.
		foreach (Wall wall in walls)
		{
			float diff = interval - wall.tilesInterval;
			wall.SetTilesIntervalWidth(interval);
			if (diff != 0f)
			{
				ChangeTilesIntervalWidth(diff, wall);
			}
		}

		// _value is scaled by 0.0005, so a _value of 2 widens the gap by 0.001. The clamp keeps it
		// at zero or above: from a gap of 0.0005, a _value of -4 gives 0.
		float newInterval = interval + _value * 0.5f * 0.001f;
		newInterval = Mathf.Clamp(newInterval, 0f, float.PositiveInfinity);
		if (links.layouter.applyForAllWalls_setTilesIntervals)
		{
			links.layouter.generalTilesInterval = newInterval;
		}

		foreach (Wall wall in walls)
		{
			// newDiff is zero when the clamp held the gap at 0, and the tiles are then not moved.
			float newDiff = newInterval - wall.tilesInterval;
			wall.SetTilesIntervalWidth(newInterval);
			if (newDiff != 0f)
			{
				ChangeTilesIntervalWidth(newDiff, wall);
			}
		}

		lastChangeTilesInvervalTime = Time.realtimeSinceStartup;
	}

	public void ChangeTilesIntervalWidth(float _diff, Wall _wall)
	{
		List<Wall> walls = new List<Wall>();
		walls.Add(_wall);
		ChangeTilesIntervalWidth(_diff, walls);
	}

	public void ChangeTilesIntervalWidth(float _diff, List<Wall> _walls)
	{
		// Decombine first so the tile renderers are active again before the tiles move, and clear
		// the selection.
		DecombineTiles();
		SelectTile(null);
		List<Tile> tiles = new List<Tile>();
		foreach (Wall wall in _walls)
		{
			foreach (Tile tile in wall.tiles)
			{
				// Tiles flagged isOneBorder are left in place; only the other tiles shift.
				if (!tile.isOneBorder)
				{
					tiles.Add(tile);
				}
			}
		}

		foreach (Tile tile in tiles)
		{
			// Tiles cropped by one borders get back their full tic size and original position
			// before moving, and are cropped again once placed.
			if (tile.croppedByOneBorders)
			{
				tile.SetScale(new Vector3(tile.tic.ticSize.x, tile.tic.ticSize.y, tile.transform.localScale.z));
				tile.SetLocalPosition(tile.originalPosition);
			}
			else
			{
				tile.SetOriginalPosition(transform.localPosition);
			}
		}

		// All offsets are computed before any tile moves, so each GetFloorForTile result reflects
		// the layout as it was before this change.
		List<Vector3> offsets = new List<Vector3>();
		foreach (Tile tile in tiles)
		{
			float floorForTile_Y = GetFloorForTile_Y(tile);
			float floorForTile_X = GetFloorForTile_X(tile);
			Vector3 offset = Vector3.zero;
			// Border-aligned tiles move one full _diff on the axis facing their border and a
			// scaled amount on the other; other tiles scale both axes. Example: _diff 0.001 on a
			// bottom-aligned tile whose X factor is 3 gives (0.003, 0.001, 0).
			if (tile.borderAlign == BorderAlign.BottomBorder)
			{
				offset = new Vector3(_diff * floorForTile_X, _diff, 0f);
			}
			else if (tile.borderAlign == BorderAlign.TopBorder)
			{
				offset = new Vector3(_diff * floorForTile_X, _diff * -1f, 0f);
			}
			else if (tile.borderAlign == BorderAlign.LeftBorder)
			{
				offset = new Vector3(_diff, _diff * floorForTile_Y, 0f);
			}
			else if (tile.borderAlign == BorderAlign.RightBorder)
			{
				offset = new Vector3(_diff * -1f, _diff * floorForTile_Y, 0f);
			}
			else
			{
				offset = new Vector3(_diff * floorForTile_X, _diff * floorForTile_Y, 0f);
			}

			offsets.Add(offset);
		}

		for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].SetLocalPosition(tiles[i].transform.localPosition + offsets[i]);
			// The moved position becomes the new original, which the next cropped-tile restore
			// relies on.
			tiles[i].SetOriginalPosition(tiles[i].transform.localPosition);
			if (tiles[i].croppedByOneBorders)
			{
				SetPositionOneBorders(tiles[i]);
			}
		}

		// Border rows and crosses are rebuilt only after every tile has moved. Budget and interval
		// recalculation are then requested.
		foreach (Wall wall in _walls)
		{
			foreach (BorderRow borderRow in wall.borderRows)
			{
				CheckRectangleOfBorderRow(borderRow, wall);
			}
		}

		foreach (Wall wall in _walls)
		{
			ProcessBorderCrossesForWall(wall, string.Empty);
		}

		links.budgeter.TurnNeedCalculateBudget(true);
		TurnNeedCalculateTilesIntervals(true);
		SelectDefaultTile();
	}

	public void CombineTiles(bool _force)
	{
		// Each refusal still stamps decombineActionLastTime. Combining needs the setting on, no
		// existing combine unless forced, a finished first layout outside auto layout, no
		// decombine-button use, and an empty budgetTics list.
		if (!links.graphicsSettingsManager.allowCombineTiles)
		{
			decombineActionLastTime = Time.realtimeSinceStartup;
			return;
		}

		if (tilesCombined && !_force)
		{
			decombineActionLastTime = Time.realtimeSinceStartup;
			return;
		}

		if (!links.general.firstLayoutFinished || onCreateAutoLayout)
		{
			decombineActionLastTime = Time.realtimeSinceStartup;
			return;
		}

		if (decombineActionButtonUsed)
		{
			decombineActionLastTime = Time.realtimeSinceStartup;
			return;
		}

		if (links.budgeter.budgetTics.Count != 0)
		{
			decombineActionLastTime = Time.realtimeSinceStartup;
			return;
		}

		DecombineTiles();
		tilesCombined = true;
		combinedTiles_source.Clear();
		combinedTiles_result.Clear();
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			Transform tilesRoot = wall.tilesRoot;
			int layer = LayerMask.NameToLayer("Default");
			// Works on a copy so hidden tiles are removed without touching wall.tiles; i-- keeps
			// the index on the element that shifted into place.
			List<Tile> visibleTiles = new List<Tile>(wall.tiles);
			for (int i = 0; i < visibleTiles.Count; i++)
			{
				if (visibleTiles[i].isTileHidden)
				{
					visibleTiles.RemoveAt(i);
					i--;
				}
			}

			// Tile matrices are taken relative to tilesRoot, and the combined object sits at
			// identity under it, so the merged mesh lands where the tiles were.
			Matrix4x4 worldToLocalMatrix = tilesRoot.worldToLocalMatrix;
			Dictionary<Material, List<CombineInstance>> combineInstances = new Dictionary<Material, List<CombineInstance>>();
			foreach (Tile tile in visibleTiles)
			{
				// The combined objects take the layer of the last visible tile, or Default when
				// the wall has none.
				layer = tile.GetComponent<Renderer>().gameObject.layer;
				MeshRenderer tileRenderer = tile.GetComponent<MeshRenderer>();
				Material[] sharedMaterials = tileRenderer.sharedMaterials;
				foreach (Material material in sharedMaterials)
				{
					if (material && !combineInstances.ContainsKey(material))
					{
						combineInstances.Add(material, new List<CombineInstance>());
					}
				}
			}

			foreach (Tile tile in visibleTiles)
			{
				MeshFilter tileMeshFilter = tile.GetComponent<MeshFilter>();
				if (tileMeshFilter.sharedMesh != null)
				{
					CombineInstance combineInstance = new CombineInstance();
					combineInstance.mesh = tileMeshFilter.sharedMesh;
					combineInstance.transform = worldToLocalMatrix * tileMeshFilter.transform.localToWorldMatrix;
					// Instances are grouped by the renderer's first material only. The source
					// renderer is disabled and remembered so DecombineTiles can re-enable it.
					combineInstances[tileMeshFilter.GetComponent<Renderer>().sharedMaterial].Add(combineInstance);
					tileMeshFilter.GetComponent<Renderer>().enabled = false;
					combinedTiles_source.Add(tileMeshFilter.gameObject);
				}
			}

			int meshIndex = 0;
			foreach (Material key in combineInstances.Keys)
			{
				// One child per material key. meshIndex restarts for each wall, so names repeat
				// across walls.
				GameObject combinedObject = new GameObject("Combined mesh_" + meshIndex);
				combinedObject.transform.parent = tilesRoot;
				combinedObject.transform.localPosition = Vector3.zero;
				combinedObject.transform.localRotation = Quaternion.identity;
				combinedObject.transform.localScale = Vector3.one;
				MeshFilter meshFilter = combinedObject.AddComponent<MeshFilter>();
				meshFilter.mesh.CombineMeshes(combineInstances[key].ToArray(), true, true);
				MeshRenderer meshRenderer = combinedObject.AddComponent<MeshRenderer>();
				meshRenderer.material = key;
				combinedObject.layer = layer;
				combinedTiles_result.Add(combinedObject);
				meshIndex++;
			}
		}
	}

	public void DecombineTiles()
	{
		// The time is stamped even when nothing is combined.
		decombineActionLastTime = Time.realtimeSinceStartup;
		if (!links.graphicsSettingsManager.allowCombineTiles)
		{
			return;
		}

		if (!tilesCombined || combinedTiles_result.Count == 0)
		{
			return;
		}

		// The two lists stay filled until the next CombineTiles clears them. The null checks cover
		// tiles or results that were already destroyed.
		tilesCombined = false;
		foreach (GameObject item in combinedTiles_source)
		{
			if (item)
			{
				item.GetComponent<Renderer>().enabled = true;
			}
		}

		for (int i = 0; i < combinedTiles_result.Count; i++)
		{
			if (combinedTiles_result[i] != null)
			{
				MeshFilter combinedFilter = combinedTiles_result[i].GetComponent<MeshFilter>();
				if (combinedFilter && combinedFilter.sharedMesh)
				{
					// The mesh created through meshFilter.mesh is not freed along with its
					// GameObject, so it is destroyed explicitly first.
					UnityEngine.Object.Destroy(combinedFilter.sharedMesh);
				}

				UnityEngine.Object.Destroy(combinedTiles_result[i]);
			}
		}
	}
}
