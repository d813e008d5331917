using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Layouter : MonoBehaviour
{
	public static string tileMaterial_mainTexture_name = "_BaseA";

	public static string tileMaterial_normalMap_name = "_Normalmap";

	public void TurnNeedCalculateTilesIntervals(bool _value)
	{
		need_updateTilesIntervals = _value;
		need_updateTilesIntervals_frame = Time.frameCount;
	}

	public void IncreaseInvervalsSize(float _value)
	{
		if (Time.realtimeSinceStartup - lastChangeTilesInvervalTime < 0.15f)
		{
			return;
		}

		List<Wall> list = new List<Wall>();
		float num = 0f;
		if (links.layouter.applyForAllWalls_setTilesIntervals)
		{
			list.AddRange(links.roomCreator.GetWalls(GetWallsMode.AllPlusMini));
			num = links.layouter.generalTilesInterval;
		}
		else
		{
			list.Add(links.layouter.selectedWall);
			num = links.layouter.selectedWall.tilesInterval;
		}

		foreach (Wall item in list)
		{
			float num2 = num - item.tilesInterval;
			item.SetTilesIntervalWidth(num);
			if (num2 != 0f)
			{
				ChangeTilesIntervalWidth(num2, item);
			}
		}

		float num3 = num + _value * 0.5f * 0.001f;
		num3 = Mathf.Clamp(num3, 0f, float.PositiveInfinity);
		if (links.layouter.applyForAllWalls_setTilesIntervals)
		{
			links.layouter.generalTilesInterval = num3;
		}

		foreach (Wall item2 in list)
		{
			float num4 = num3 - item2.tilesInterval;
			item2.SetTilesIntervalWidth(num3);
			if (num4 != 0f)
			{
				ChangeTilesIntervalWidth(num4, item2);
			}
		}

		lastChangeTilesInvervalTime = Time.realtimeSinceStartup;
	}

	public void ChangeTilesIntervalWidth(float _diff, Wall _wall)
	{
		List<Wall> list = new List<Wall>();
		list.Add(_wall);
		ChangeTilesIntervalWidth(_diff, list);
	}

	public void ChangeTilesIntervalWidth(float _diff, List<Wall> _walls)
	{
		DecombineTiles();
		SelectTile(null);
		List<Tile> list = new List<Tile>();
		foreach (Wall _wall in _walls)
		{
			foreach (Tile tile in _wall.tiles)
			{
				if (!tile.isOneBorder)
				{
					list.Add(tile);
				}
			}
		}

		foreach (Tile tile in list)
		{
			if (tile.croppedByOneBorders)
			{
				tile.SetScale(new Vector3(tile.tic.ticSize.x, tile.tic.ticSize.y, tile.transform.localScale.z));
				tile.SetLocalPosition(tile.originalPosition);
			}
			else
			{
				tile.SetOriginalPosition(base.transform.localPosition);
			}
		}

		List<Vector3> list2 = new List<Vector3>();
		foreach (Tile tile2 in list)
		{
			float floorForTile_Y = GetFloorForTile_Y(tile2);
			float floorForTile_X = GetFloorForTile_X(tile2);
			Vector3 item = Vector3.zero;
			if (tile2.borderAlign == BorderAlign.BottomBorder)
			{
				item = new Vector3(_diff * floorForTile_X, _diff, 0f);
			}
			else if (tile2.borderAlign == BorderAlign.TopBorder)
			{
				item = new Vector3(_diff * floorForTile_X, _diff * -1f, 0f);
			}
			else if (tile2.borderAlign == BorderAlign.LeftBorder)
			{
				item = new Vector3(_diff, _diff * floorForTile_Y, 0f);
			}
			else if (tile2.borderAlign == BorderAlign.RightBorder)
			{
				item = new Vector3(_diff * -1f, _diff * floorForTile_Y, 0f);
			}
			else
			{
				item = new Vector3(_diff * floorForTile_X, _diff * floorForTile_Y, 0f);
			}

			list2.Add(item);
		}

		for (int i = 0; i < list.Count; i++)
		{
			list[i].SetLocalPosition(list[i].transform.localPosition + list2[i]);
			list[i].SetOriginalPosition(list[i].transform.localPosition);
			if (list[i].croppedByOneBorders)
			{
				SetPositionOneBorders(list[i]);
			}
		}

		foreach (Wall _wall2 in _walls)
		{
			foreach (BorderRow borderRow in _wall2.borderRows)
			{
				this.CheckRectangleOfBorderRow(borderRow, _wall2);
			}
		}

		foreach (Wall _wall3 in _walls)
		{
			ProcessBorderCrossesForWall(_wall3, string.Empty);
		}

		links.budgeter.TurnNeedCalculateBudget(true);
		TurnNeedCalculateTilesIntervals(true);
		SelectDefaultTile();
	}

	public void CombineTiles(bool _force)
	{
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
		foreach (Wall wall in this.links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			Transform tilesRoot = wall.tilesRoot;
			int layer = LayerMask.NameToLayer("Default");
			List<Tile> list = new List<Tile>(wall.tiles);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].isTileHidden)
				{
					list.RemoveAt(i);
					i--;
				}
			}

			Matrix4x4 worldToLocalMatrix = tilesRoot.worldToLocalMatrix;
			Dictionary<Material, List<CombineInstance>> dictionary = new Dictionary<Material, List<CombineInstance>>();
			foreach (Tile tile in list)
			{
				layer = tile.GetComponent<Renderer>().gameObject.layer;
				MeshRenderer component = tile.GetComponent<MeshRenderer>();
				Material[] sharedMaterials = component.sharedMaterials;
				foreach (Material material in sharedMaterials)
				{
					if ((bool)material && !dictionary.ContainsKey(material))
					{
						dictionary.Add(material, new List<CombineInstance>());
					}
				}
			}

			List<Tile> list2 = list;
			foreach (Tile tile2 in list2)
			{
				MeshFilter component2 = tile2.GetComponent<MeshFilter>();
				if (!(component2.sharedMesh == null))
				{
					CombineInstance item;
					item = new CombineInstance();
					item.mesh = component2.sharedMesh;
					item.transform = worldToLocalMatrix * component2.transform.localToWorldMatrix;
					dictionary[component2.GetComponent<Renderer>().sharedMaterial].Add(item);
					component2.GetComponent<Renderer>().enabled = false;
					combinedTiles_source.Add(component2.gameObject);
				}
			}

			int num = 0;
			foreach (Material key in dictionary.Keys)
			{
				GameObject gameObject = new GameObject("Combined mesh_" + num);
				gameObject.transform.parent = tilesRoot;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				gameObject.transform.localScale = Vector3.one;
				MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
				meshFilter.mesh.CombineMeshes(dictionary[key].ToArray(), true, true);
				MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
				meshRenderer.material = key;
				gameObject.layer = layer;
				combinedTiles_result.Add(gameObject);
				num++;
			}
		}
	}

	public void DecombineTiles()
	{
		decombineActionLastTime = Time.realtimeSinceStartup;
		if (!links.graphicsSettingsManager.allowCombineTiles)
		{
			return;
		}

		if (!tilesCombined || combinedTiles_result.Count == 0)
		{
			return;
		}

		tilesCombined = false;
		foreach (GameObject item in combinedTiles_source)
		{
			if ((bool)item)
			{
				item.GetComponent<Renderer>().enabled = true;
			}
		}

		for (int i = 0; i < combinedTiles_result.Count; i++)
		{
			if (!(combinedTiles_result[i] == null))
			{
				MeshFilter combinedFilter = combinedTiles_result[i].GetComponent<MeshFilter>();
				if ((bool)combinedFilter && (bool)combinedFilter.sharedMesh)
				{
					UnityEngine.Object.Destroy(combinedFilter.sharedMesh);
				}

				UnityEngine.Object.Destroy(combinedTiles_result[i]);
			}
		}
	}
}
