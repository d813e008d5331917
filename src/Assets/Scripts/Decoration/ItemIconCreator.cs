/*
 * Renders item icons to PNG files. K renders each prefab in items, and L renders the camera view
 * with no item under the name "0". For each icon, an instance is placed at the origin with its top
 * icon hidden. After three frames, camera_01 renders into a 2048 texture and the pixels are read
 * back, encoded as PNG and written to a fixed folder under the item's name. The texture, instance
 * and render target are then destroyed, unused assets unloaded, and three more frames pass before
 * the next icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemIconCreator : MonoBehaviour
{
	public Camera camera_01;
	public GameObject currentItem;
	public List<GameObject> items;
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.K))
		{
			StartCoroutine(CreateIcons(items));
		}
		
		if(Input.GetKeyDown(KeyCode.L))
		{
			StartCoroutine(CreateIcons(null));
		}
	}

	IEnumerator CreateIcons(List<GameObject> _items)
	{
		if(_items == null)
		{
			yield return StartCoroutine(CreateIcon(null, "0"));
		}
		else
		{
			for(int i = 0; i < _items.Count; i++)
			{
				yield return StartCoroutine(CreateIcon(_items[i], _items[i].name));
			}
		}
	}
	
	IEnumerator CreateIcon(GameObject _item, string _itemName)
	{
		GameObject instItem = null;
		if(_item)
		{
			instItem = (GameObject)Instantiate(_item);
			instItem.transform.position = Vector3.zero;
			instItem.transform.eulerAngles = Vector3.zero;
			
			Item cItem = instItem.GetComponent<Item>();
			cItem.topIcon.GetComponent<Renderer>().enabled = false;
		}
		
		for(int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		RenderTexture rt = new RenderTexture(2048, 2048, 24);
		rt.antiAliasing = 8;
		rt.anisoLevel = 16;
		rt.filterMode = FilterMode.Trilinear;
		camera_01.targetTexture = rt;
		camera_01.Render();
		
		Texture2D thumbnail = new Texture2D(camera_01.targetTexture.width, camera_01.targetTexture.height);
		RenderTexture.active = camera_01.targetTexture;
		thumbnail.ReadPixels(new Rect(0, 0, camera_01.targetTexture.width, camera_01.targetTexture.height), 0, 0);
		thumbnail.Apply();
		
		byte[] bytes = thumbnail.EncodeToPNG();
		Tools.WriteAllBytes("C:/ItemIcons/" + _itemName + ".png", bytes);
		bytes = new byte[0];

		if(thumbnail)
		{
			Destroy(thumbnail);
		}
		if(instItem)
		{
			Destroy(instItem);
		}
		if(rt)
		{
			Destroy(rt);
		}
		Resources.UnloadUnusedAssets();
		
		for(int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
	}
}
