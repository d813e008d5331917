/*
 * Places a room item against a wall or into a room corner, keeps it inside the wall and clear of
 * other items, and flags overlaps by recolouring its top icon. The placement methods take the
 * item's size from the box collider times its scale, turn the item from the wall's rotation, then
 * write the position. SetPositionAlongWall also resolves overlaps by stepping the item past
 * whatever blocks it. CalcItemPoints caches the box's eight world corners, and GetItemRectOnWall
 * projects them into a wall's local space, so the cache must be refreshed after a move. Shared
 * settings come from links.roomCreator (item list, wall offset) and links.general (icon colours).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Ionic.Zip;

/// <summary>
/// AlignToWall sets alignWall_02 to null, while the corner methods set both walls and alignPoint,
/// so alignPoint keeps its last corner after a wall alignment.
/// </summary>
public class Item : MonoBehaviour
{
	public Links links;

	public Vector3 startPosition = Vector3.zero;
	public Vector3 startAngle = Vector3.zero;
	public RoomItem roomItem_01;
	public GameObject topIcon;
	public GameObject deleteButton;
	public GameObject mirrorRoot;
	public Wall alignWall_01;
	public Wall alignWall_02;
	/// <summary>
	/// Written only through SetIntersected, which also recolours the top icon.
	/// </summary>
	public bool intersected;

	public Wall startAlignWall_01;
	public Wall startAlignWall_02;

	public BoxCollider bCollider;
	public Point alignPoint;

	public WindowSize windowSize;
	public float windowWidth;
	public float windowHeight;
	public float windowBottomLevel;
	public float windowPosition;

	public DoorSize doorSize;
	public int startDoorLayer;
	public float doorWidth;
	public float doorHeight;
	public float doorPosition;

	public List<Wall> miniWalls = new List<Wall>();

	/// <summary>
	/// Holds eight corners from CalcItemPoints: indices 0–3 are the bottom face and 4–7 the top
	/// face. SetPositionAlongWall clears it when it removes mini walls.
	/// </summary>
	public List<Vector3> itemPoints_world = new List<Vector3>();
	public Vector3 item_center;
	/// <summary>
	/// Written by SetPositionAlongWall; the other methods use a local variable of the same name
	/// instead.
	/// </summary>
	public Vector3 itemSize;
	public Vector3 itemSize_half;
	public bool allowLayoutForItem;
	public bool allowLayoutBehindItem;
	public bool allowLayoutUnderItem;
	public List<int> miniWalls_withoutTiles = new List<int>();

	public List<MeshRenderer> renderersForChangeColor = new List<MeshRenderer>();









	/// <summary>
	/// When Tools.Less_01 finds the wall shorter than the item's scaled width, the call returns and
	/// leaves position and alignment unchanged. Otherwise the item turns 90° from the wall and is
	/// pushed out by half the wall thickness (its z scale) plus half the item depth, so its back
	/// touches the wall face.
	/// </summary>
	public void AlignToWall(Wall _wall)
	{
		if(Tools.Less_01(_wall.GetWallLength_base(), bCollider.size.x * transform.localScale.x))
		{
			return;
		}

		alignWall_01 = _wall;
		alignWall_02 = null;

		Transform wallTrans = alignWall_01.transform;
		Vector3 itemSize = bCollider.size;
		itemSize = new Vector3(itemSize.x * transform.localScale.x, itemSize.y * transform.localScale.y, itemSize.z * transform.localScale.z);

		transform.eulerAngles = wallTrans.eulerAngles + new Vector3(0, 90, 0);
		Vector3 endPos = wallTrans.position + wallTrans.forward * wallTrans.lossyScale.z * 0.5f + transform.forward * itemSize.z * 0.5f;

		// Items stand on the floor unless allowOverHeight lifts them to windowBottomLevel.
		endPos.y = 0;
		if(roomItem_01.allowOverHeight)
		{
			endPos.y = windowBottomLevel;
		}
		transform.position = endPos;
	}

	/// <summary>
	/// Both walls meeting at the corner must fit the item's width, or nothing moves.
	/// </summary>
	public void AlignToCorner(Point _point)
	{
		if(roomItem_01.isCornerToilet)
		{
			AlignToCorner_CornerToilet(_point);
			return;
		}

		Vector3 itemSize = bCollider.size;
		itemSize = new Vector3(itemSize.x * transform.localScale.x, itemSize.y * transform.localScale.y, itemSize.z * transform.localScale.z);

		if(Tools.Less_01(_point.prevWall.GetWallLength_base(), itemSize.x) || Tools.Less_01(_point.nextWall.GetWallLength_base(), itemSize.x))
		{
			return;
		}

		

		// The previous wall's orientation and mirror flag pick one of four yaws: 90, 180, 270 or
		// 0.
		Vector3 endRotation = Vector3.zero;
		if(!_point.prevWall.isMirror && _point.prevWall.wallOrientation == WallOrientation.Vertical)
		{
			endRotation = new Vector3(0, 90, 0);
		}
		if(!_point.prevWall.isMirror && _point.prevWall.wallOrientation == WallOrientation.Horizontal)
		{
			endRotation = new Vector3(0, 180, 0);
		}
		if(_point.prevWall.isMirror && _point.prevWall.wallOrientation == WallOrientation.Vertical)
		{
			endRotation = new Vector3(0, 270, 0);
		}
		if(_point.prevWall.isMirror && _point.prevWall.wallOrientation == WallOrientation.Horizontal)
		{
			endRotation = new Vector3(0, 0, 0);
		}
		transform.eulerAngles = endRotation;

		// From the corner, the item moves half its depth forward and half its width right, then
		// the wall offset away from each of the two walls.
		Vector3 endPos = _point.transform.position;
		endPos += transform.forward * itemSize.z * 0.5f + transform.right * itemSize.x * 0.5f;
		endPos += _point.prevWall.transform.right * links.roomCreator.offsetBetweenItemAndWall + _point.nextWall.transform.right * links.roomCreator.offsetBetweenItemAndWall;
		endPos.y = 0;
		if(roomItem_01.allowOverHeight)
		{
			endPos.y = windowBottomLevel;
		}
		transform.position = endPos;

		alignWall_01 = _point.prevWall;
		alignWall_02 = _point.nextWall;
		alignPoint = _point;

		// Only whether some item overlaps matters, not which one. Items of type Other or Door are
		// ignored, and world collider bounds are compared as axis-aligned boxes.
		Item intersectedItem = null;
		List<Item> otherItems = new List<Item>();
		foreach(Item item in links.roomCreator.items)
		{
			if(item == this)
			{
				continue;
			}
			if(item.roomItem_01.roomItemType == ItemType.Other || item.roomItem_01.roomItemType == ItemType.Door)
			{
				continue;
			}
			otherItems.Add(item);
		}
		foreach(Item otherItem in otherItems)
		{
			if(otherItem.GetComponent<Collider>().bounds.Intersects(GetComponent<Collider>().bounds))
			{
				intersectedItem = otherItem;
			}
		}
		if(intersectedItem)
		{
			SetIntersected(true);
		}
		else
		{
			SetIntersected(false);
		}
	}

	/// <summary>
	/// The yaw is the next wall's yaw plus half the angle between the two walls. For perpendicular
	/// walls that gives 90/2 = 45°, facing diagonally out of the corner. There is no length or
	/// overlap check, and intersected is cleared.
	/// </summary>
	public void AlignToCorner_CornerToilet(Point _point)
	{
		Vector3 itemSize = bCollider.size;
		itemSize = new Vector3(itemSize.x * transform.localScale.x, itemSize.y * transform.localScale.y, itemSize.z * transform.localScale.z);

		float angle = Vector3.Angle(_point.prevWall.transform.forward, _point.nextWall.transform.forward) / 2f;

		Vector3 endRotation = _point.nextWall.transform.eulerAngles + new Vector3(0, angle, 0);
		transform.eulerAngles = endRotation;


		Vector3 endPos = _point.transform.position;
		endPos += transform.forward * itemSize.z / 2f;
		endPos.y = 0;
		if(roomItem_01.allowOverHeight)
		{
			endPos.y = windowBottomLevel;
		}
		transform.position = endPos;

		alignWall_01 = _point.prevWall;
		alignWall_02 = _point.nextWall;
		alignPoint = _point;

		SetIntersected(false);
	}

	/// <summary>
	/// _targetPosition is a distance along alignWall_01 from its origin.
	/// </summary>
	public void SetPositionAlongWall(float _targetPosition)
	{
		Transform wallTrans = alignWall_01.transform;
		itemSize = bCollider.size;
		itemSize = new Vector3(itemSize.x * transform.localScale.x, itemSize.y * transform.localScale.y, itemSize.z * transform.localScale.z);
		transform.eulerAngles = wallTrans.eulerAngles + new Vector3(0, 90, 0);
		SetIntersected(false);

		// Keeps the whole item plus the wall offset on the wall. For example, a 3 m wall, a 0.6 m
		// item and a 0.05 offset give a range of 0.35 to 2.65.
		float limitMin = itemSize.x / 2f + links.roomCreator.offsetBetweenItemAndWall;
		float limitLength = alignWall_01.GetWallLength_base() - itemSize.x / 2f - links.roomCreator.offsetBetweenItemAndWall;

		_targetPosition = Mathf.Clamp(_targetPosition, limitMin, limitLength);

		//Проверяем, не заходит ли предмет на другие предметы
		Item intersectedItem = CheckOtherItemsIntersect(_targetPosition, itemSize);
		// The side is worked out once and kept, so later steps keep moving the same way. A new
		// spot may hit another item, so the test repeats. A negative result means there is no
		// room, and more than 10 tries forces -1.
		if(intersectedItem)
		{
			int intersectSide = GetIntersectSide(_targetPosition, intersectedItem);
			
			int loopCount = 0;
			while(intersectedItem)
			{
				_targetPosition = FindAllowPosition(intersectedItem, intersectSide, itemSize);

				if(_targetPosition < 0)
				{
					intersectedItem = null;
					break;
				}

				intersectedItem = CheckOtherItemsIntersect(_targetPosition, itemSize);
				loopCount++;
				if(loopCount > 10)
				{
					print("n1");
					_targetPosition = -1;
					break;
				}
			}
		}

		// With a negative target the transform stays where it was and the item is marked
		// intersected.
		if(_targetPosition >= 0)
		{
			Vector3 endPos = wallTrans.position + wallTrans.forward *  _targetPosition + transform.forward * itemSize.z / 2f + transform.forward * links.roomCreator.offsetBetweenItemAndWall;
			endPos.y = 0;
			if(roomItem_01.allowOverHeight)
			{
				endPos.y = windowBottomLevel;
			}
			transform.position = endPos;
		}
		else
		{
			SetIntersected(true);
		}

		CalcItemPoints();

		// Only walls the item touches (backward or forward extent within 0.05 of zero) are
		// checked. There, the item's rectangle in the wall plane is tested against each door and
		// window on that wall.
		if(roomItem_01.allowLayoutOptions)
		{
			foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
			{
				ItemRectOnWall itemRectOnWall = GetItemRectOnWall(wall);

				if(!Tools.Apr(itemRectOnWall.backward, 0, 0.05f) && !Tools.Apr(itemRectOnWall.forward, 0, 0.05f))
				{
					continue;
				}

				List<Item> items = new List<Item>();
				items.AddRange(wall.doors);
				items.AddRange(wall.windows);

				foreach(Item otherItem in items)
				{
					ItemRectOnWall rectOnWall_other = otherItem.GetItemRectOnWall(wall);

					Rect rect_item = new Rect(itemRectOnWall.left, itemRectOnWall.bottom, itemRectOnWall.right - itemRectOnWall.left, itemRectOnWall.top - itemRectOnWall.bottom);
					Rect rect_other = new Rect(rectOnWall_other.left, rectOnWall_other.bottom, rectOnWall_other.right - rectOnWall_other.left, rectOnWall_other.top - rectOnWall_other.bottom);
					if(rect_item.Overlaps(rect_other, true))
					{
						SetIntersected(true);
						break;
					}
				}

				if(intersected)
				{
					break;
				}
			}
		}
		
		SetTopIconPosition();

		if(roomItem_01.allowLayoutOptions)
		{
			if(miniWalls.Count > 0)
			{
				DeleteMiniWalls();
				itemPoints_world.Clear();
			}
		}
	}
	/// <summary>
	/// Tests a prospective position without moving the item. Self, Other and Door items are
	/// skipped, as are towel-combo pairs in either direction. Returns the first overlapping item,
	/// or null.
	/// </summary>
	public Item CheckOtherItemsIntersect(float _targetPosition, Vector3 _itemSize)
	{
		Transform wallTrans = alignWall_01.transform;
		List<Item> otherItems = new List<Item>();
		foreach(Item item in links.roomCreator.items)
		{
			if(item == this)
			{
				continue;
			}
			if(item.roomItem_01.roomItemType == ItemType.Other || item.roomItem_01.roomItemType == ItemType.Door)
			{
				continue;
			}

			if(roomItem_01.allowComboAsTowel && item.roomItem_01.allowComboWithTowel)
			{
				continue;
			}
			if(item.roomItem_01.allowComboAsTowel && roomItem_01.allowComboWithTowel)
			{
				continue;
			}

			otherItems.Add(item);
		}

		Vector3 itemPos = wallTrans.position;
		itemPos += wallTrans.forward * _targetPosition;
		itemPos += transform.forward * _itemSize.z / 2f;
		itemPos.y = (roomItem_01.allowOverHeight) ? windowBottomLevel : 0;
		itemPos.y += _itemSize.y / 2f;
		Bounds bounds = new Bounds(itemPos, _itemSize);

		// Bounds are axis-aligned, so at about 90° or 270° yaw the x and z extents are swapped to
		// match the footprint.
		bool turned90degrees = (Tools.Apr_01(transform.localEulerAngles.y, 90) || Tools.Apr_01(transform.localEulerAngles.y, 270));
		if(turned90degrees)
		{
			bounds.size = new Vector3(bounds.size.z, bounds.size.y, bounds.size.x);
		}

		foreach(Item otherItem in otherItems)
		{
			if(otherItem.GetComponent<Collider>().bounds.Intersects(bounds))
			{
				return otherItem;
			}
		}

		return null;
	}
	/// <summary>
	/// The blocker's local z times the full wall length gives its distance along the wall. The
	/// result is 1 when the target lies past that point, otherwise 0.
	/// </summary>
	private int GetIntersectSide(float _targetPosition, Item _intersectedItem)//Получаем сторону наезда объекта на другой объект
	{
		Transform wallTrans = alignWall_01.transform;
		float otherItem_pos = wallTrans.InverseTransformPoint(_intersectedItem.transform.position).z * alignWall_01.GetWallLength_full();
		int returnValue = -1;

		if(_targetPosition > otherItem_pos)
		{
			returnValue = 1;
		}
		else if(_targetPosition < otherItem_pos)
		{
			returnValue = 0;
		}
		else if(_targetPosition == otherItem_pos)
		{
			returnValue = 0;
		}
		else
		{
			returnValue = 0;
		}

		return returnValue;
	}
	/// <summary>
	/// Returns a position just past the blocker on the given side, or -1 when that side is too
	/// short for the item.
	/// </summary>
	private float FindAllowPosition(Item _intersectedItem, int _intersectedSide, Vector3 itemSize)
	{
		Wall wall = alignWall_01;
		
		Vector3 intersectedItem_size = _intersectedItem.bCollider.size;
		intersectedItem_size = new Vector3(intersectedItem_size.x * _intersectedItem.transform.localScale.x, intersectedItem_size.y * _intersectedItem.transform.localScale.y, intersectedItem_size.z * _intersectedItem.transform.localScale.z);


		float pos01 = wall.transform.InverseTransformPoint(_intersectedItem.transform.position).z * wall.GetWallLength_full();

		float intersectedItem_pos_left = 0;
		float intersectedItem_pos_right = 0;

		// A blocker on a wall of the other orientation is turned, so its z size spans this wall.
		// For example, centre 1.5 and width 0.8 give edges at 1.1 and 1.9.
		if(_intersectedItem.alignWall_01.wallOrientation == wall.wallOrientation)
		{
			intersectedItem_pos_left = pos01 - intersectedItem_size.x / 2f;
			intersectedItem_pos_right = pos01 + intersectedItem_size.x / 2f;
		}
		else
		{
			intersectedItem_pos_left = pos01 - intersectedItem_size.z / 2f;
			intersectedItem_pos_right = pos01 + intersectedItem_size.z / 2f;
		}

		float pos02 = -1f;
		float space_left = intersectedItem_pos_left;
		float space_right = wall.GetWallLength_base() - intersectedItem_pos_right;
		// With a 0.6 m item the offset is 0.31, so on side 0 with 1.1 m of space the result is 1.1
		// - 0.31 = 0.79.
		float offset = itemSize.x / 2f + 0.01f;
		if(_intersectedSide == 0)
		{
			if(space_left > itemSize.x)
			{
				pos02 = intersectedItem_pos_left - offset;
			}
		}
		else if(_intersectedSide == 1)
		{
			if(space_right > itemSize.x)
			{
				pos02 = intersectedItem_pos_right + offset;
			}
		}



		
		return pos02;
	}








	/// <summary>
	/// Only swaps between the normal and entered colours; any other icon colour is left as is.
	/// </summary>
	public void SetIntersected(bool _value)
	{
		intersected = _value;
		if(_value)
		{
			if(topIcon.GetComponent<Renderer>().material.color == links.general.normalTopIconColor)
			{
				topIcon.GetComponent<Renderer>().material.color = links.general.enteredTopIconColor;
			}
		}
		
		if(!_value)
		{
			if(topIcon.GetComponent<Renderer>().material.color == links.general.enteredTopIconColor)
			{
				topIcon.GetComponent<Renderer>().material.color = links.general.normalTopIconColor;
			}
		}
	}
	/// <summary>
	/// Applies to every child mesh except the top icon and the delete button, as do the next three
	/// methods.
	/// </summary>
	public void SetVisibility_item(bool _value)
	{
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in meshes)
		{
			if(m != topIcon.GetComponent<Renderer>() && m.gameObject != deleteButton)
			{
				m.enabled = _value;
			}
		}
	}
	public void SetItemLayer(int _layer)
	{
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in meshes)
		{
			if(m != topIcon.GetComponent<Renderer>() && m.gameObject != deleteButton)
			{
				m.gameObject.layer = _layer;
			}
		}
	}
	/// <summary>
	/// Exactly 1 gives an opaque, self-lit grey. Any other value gives transparent white with alpha
	/// = round(255 × opacity), for example 0.4 → 102. The texture is removed in both cases.
	/// </summary>
	public void SetOpacity(float _opacity)
	{
		print("SetOpacity: " + name);
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in meshes)
		{
			if(m != topIcon.GetComponent<Renderer>() && m.gameObject != deleteButton)
			{
				Color newColor = m.material.color;
				Shader newShader = m.material.shader;
				Texture newTexture = m.material.mainTexture;

				if(_opacity == 1)
				{
					newShader = Shader.Find("Self-Illumin/Diffuse");
					newColor = new Color32(160, 160, 160, 255);
					newTexture = null;
				}
				else
				{
					newShader = Shader.Find("Transparent/Diffuse");
					newColor = new Color32(255, 255, 255, (byte)Mathf.RoundToInt(255 * _opacity));
					newTexture = null;
				}

				m.material.shader = newShader;
				m.material.color = newColor;
				m.material.mainTexture = newTexture;
			}
		}
	}
	/// <summary>
	/// True as soon as any model renderer is enabled.
	/// </summary>
	public bool GetVisibility_item()
	{
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer m in meshes)
		{
			if(m != topIcon.GetComponent<Renderer>() && m.gameObject != deleteButton)
			{
				if(m.enabled)
				{
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Reads the root's own layer, while SetItemLayer only writes objects that carry a
	/// MeshRenderer.
	/// </summary>
	public int GetItemLayer()
	{
		return gameObject.layer;
	}
	public void SetVisibilityTopIcon_item(bool _value)
	{
		topIcon.GetComponent<Renderer>().enabled = _value;
		SetVisibilityDeleteButton_item(_value);
	}
	public void SetVisibilityDeleteButton_item(bool _value)
	{
		if(deleteButton != null)
		{
			deleteButton.GetComponent<Renderer>().enabled = _value;
		}
	}


	/// <summary>
	/// The icon sits at a world height of 3.5, or 4 for over-height and towel-combo items. Its
	/// local z is then set per type, with doors and Other items offset.
	/// </summary>
	public void SetTopIconPosition()
	{
		float height = 3.5f;
		if(roomItem_01.allowOverHeight || roomItem_01.allowComboAsTowel)
		{
			height = 4f;
		}
		float zOffset = 0;
		if(roomItem_01.roomItemType == ItemType.Door)
		{
			zOffset = -0.345f;
		}
		if(roomItem_01.roomItemType == ItemType.Other)
		{
			zOffset = 0.09f;
		}
		topIcon.transform.position = new Vector3(transform.position.x, height, transform.position.z);
		topIcon.transform.localPosition = new Vector3(topIcon.transform.localPosition.x, topIcon.transform.localPosition.y, zOffset);
	}


	/// <summary>
	/// Casts from mid-height, 0.3 in front of the item, back toward the wall, with the size from
	/// lossyScale.
	/// </summary>
	public void CheckWindowArea(Wall _wall)
	{
		Vector3 itemSize = GetComponent<BoxCollider>().size;
		itemSize = new Vector3(itemSize.x * transform.lossyScale.x, itemSize.y * transform.lossyScale.y, itemSize.z * transform.lossyScale.z);

		Vector3 pos = transform.position + transform.up * itemSize.y * 0.5f + transform.forward * 0.3f;
		Vector3 ray = transform.forward * -1;
		Ray ourRay = new Ray(pos, ray);

		links.layouter.SetItemAreaForWall(ourRay, itemSize, _wall, "window", transform, this);
	}

	public void CheckBathArea(Wall _wall)
	{
		links.layouter.SetItemAreaForWall_01(this, _wall, "bath");
	}
	public void CheckBoxArea(Wall _wall)
	{
		links.layouter.SetItemAreaForWall_01(this, _wall, "box");
	}

	/// <summary>
	/// Scales the item so its collider matches the window size. It is parented to the wall briefly
	/// so the local position can be set as wall fractions, then returned to itemsRoot.
	/// </summary>
	public void WindowProcess()
	{
		transform.eulerAngles = alignWall_01.wall_tr.eulerAngles + new Vector3(0, 90, 0);
		transform.localScale = new Vector3(windowWidth / bCollider.size.x, windowHeight / bCollider.size.y, transform.localScale.z);
		transform.parent = alignWall_01.wall_tr;

		float wallLength = alignWall_01.GetWallLength_base();
		// Pulls the window back so it ends at the wall end: on a 4 m wall a 1.2 m window at 3.5
		// moves to 2.8.
		if(wallLength - windowPosition < windowWidth)
		{
			windowPosition = wallLength - windowWidth;
		}

		// A wall with no room for the window plus minWindowSpace on both sides deletes the item
		// and stops here.
		if(wallLength < windowWidth + links.roomCreator.minWindowSpace * 2)
		{
			links.roomCreator.DeleteItem(this);
			return;
		}

		float endPos = windowPosition + windowWidth / 2f;
		// Local z is normalised by the full wall length, and local y by the wall height.
		endPos = endPos / alignWall_01.GetWallLength_full();
		transform.localPosition = new Vector3(-1.41f, windowBottomLevel / alignWall_01.GetWallHeight_base(), endPos);

		transform.parent = links.itemsRoot;
		windowSize.transform.position = alignWall_01.transform.position;
		windowSize.transform.eulerAngles = new Vector3(windowSize.transform.transform.eulerAngles.x, alignWall_01.transform.eulerAngles.y, windowSize.transform.transform.eulerAngles.z);

		topIcon.transform.localScale = new Vector3(topIcon.transform.localScale.x, topIcon.transform.localScale.y, links.roomCreator.wallsWidth);
		SetTopIconPosition();

		windowSize.TuneVisiblitySizes();

		CalcItemPoints();
	}
	/// <summary>
	/// Works like WindowProcess without the minimum-space deletion, and keeps the door at local
	/// height 0.
	/// </summary>
	public void DoorProcess()
	{
		transform.eulerAngles = alignWall_01.wall_tr.eulerAngles + new Vector3(0, 90, 0);
		transform.localScale = new Vector3(doorWidth / bCollider.size.x, doorHeight / bCollider.size.y, transform.localScale.z);
		transform.parent = alignWall_01.wall_tr;

		float wallLength = alignWall_01.GetWallLength_base();
		if(wallLength - doorPosition < doorWidth)
		{
			doorPosition = wallLength - doorWidth;
		}


		float endPos = doorPosition + doorWidth / 2f;
		endPos = endPos / alignWall_01.GetWallLength_full();
		transform.localPosition = new Vector3(-0.15f, 0, endPos);

		transform.parent = links.itemsRoot;
		doorSize.transform.position = alignWall_01.transform.position;
		doorSize.transform.eulerAngles = new Vector3(doorSize.transform.transform.eulerAngles.x, alignWall_01.transform.eulerAngles.y, doorSize.transform.transform.eulerAngles.z);

		SetTopIconPosition();

		doorSize.TuneVisiblitySizes();

		CalcItemPoints();
	}


	/// <summary>
	/// Depth comes from the collider, but width and height come from doorWidth and doorHeight.
	/// </summary>
	public void CheckDoorArea()
	{
		Vector3 itemSize = GetComponent<BoxCollider>().size;
		itemSize.y = doorHeight;
		itemSize.x = doorWidth;

		Vector3 pos = transform.position + transform.up * itemSize.y * 0.5f + transform.forward * 0.3f;
		Vector3 ray = transform.forward * -1;
		Ray ourRay = new Ray(pos, ray);

		links.layouter.SetItemAreaForWall(ourRay, itemSize, alignWall_01, "door", transform, this);
	}

	public void DeleteMiniWalls()
	{
		// The index returns to 0 on each pass, so each pass handles the first remaining entry and
		// RemoveAt shrinks the list until it is empty.
		for(int i = 0; i < miniWalls.Count; i--, i++)
		{
			Wall miniWall = miniWalls[i];
			if(miniWall.tilesRoot != null)
			{
				Destroy(miniWall.tilesRoot.gameObject);
			}
			if(miniWall.tilesRoot_sideBorders != null)
			{
				Destroy(miniWall.tilesRoot_sideBorders.gameObject);
			}
			Destroy(miniWall.gameObject);
			miniWalls.RemoveAt(i);
		}
		miniWalls.Clear();
	}

	public void CalcItemPoints()
	{
		itemSize_half = bCollider.size;
		itemSize_half = new Vector3(itemSize_half.x * transform.lossyScale.x, itemSize_half.y * transform.lossyScale.y, itemSize_half.z * transform.lossyScale.z);
		itemSize_half = itemSize_half * 0.5f;

		// The pivot is at the bottom, so the centre is raised by half the height.
		item_center = transform.position + transform.up * itemSize_half.y;
		Vector3[] newPoints = new Vector3[8];
		newPoints[0] = item_center - transform.up * itemSize_half.y - transform.forward * itemSize_half.z - transform.right * itemSize_half.x;
		newPoints[1] = item_center - transform.up * itemSize_half.y + transform.forward * itemSize_half.z - transform.right * itemSize_half.x;
		newPoints[2] = item_center - transform.up * itemSize_half.y + transform.forward * itemSize_half.z + transform.right * itemSize_half.x;
		newPoints[3] = item_center - transform.up * itemSize_half.y - transform.forward * itemSize_half.z + transform.right * itemSize_half.x;
		
		newPoints[4] = item_center + transform.up * itemSize_half.y - transform.forward * itemSize_half.z - transform.right * itemSize_half.x;
		newPoints[5] = item_center + transform.up * itemSize_half.y + transform.forward * itemSize_half.z - transform.right * itemSize_half.x;
		newPoints[6] = item_center + transform.up * itemSize_half.y + transform.forward * itemSize_half.z + transform.right * itemSize_half.x;
		newPoints[7] = item_center + transform.up * itemSize_half.y - transform.forward * itemSize_half.z + transform.right * itemSize_half.x;
		itemPoints_world = new List<Vector3>(newPoints);
	}
	
	/// <summary>
	/// Floor walls use their own transform and other walls use wall_tr. Each corner is taken into
	/// local space and scaled: x by localScale.x, y by the wall height, z by the full length. The
	/// minima and maxima are collected, so an empty point list leaves the infinities in place.
	/// </summary>
	public ItemRectOnWall GetItemRectOnWall(Wall _wall)
	{
		Transform rectTrans = (_wall.isFloor) ? _wall.transform : _wall.wall_tr;

		float rect_backward = Mathf.Infinity;
		float rect_forward = Mathf.NegativeInfinity;
		float rect_bottom = Mathf.Infinity;
		float rect_top = Mathf.NegativeInfinity;
		float rect_left = Mathf.Infinity;
		float rect_right = Mathf.NegativeInfinity;


		//X - low - left
		//X - big - right
		//Y - low - bottom
		//Y - big - top
		//Z - low - backward
		//Z - big - forward
		foreach(Vector3 point in itemPoints_world)
		{
			float pos_x = rectTrans.InverseTransformPoint(point).x * rectTrans.localScale.x;
			float pos_y = rectTrans.InverseTransformPoint(point).y * _wall.GetWallHeight_base();
			float pos_z = rectTrans.InverseTransformPoint(point).z * _wall.GetWallLength_full();


			if(pos_z < rect_backward)
			{
				rect_backward = pos_z;
			}
			if(pos_z > rect_forward)
			{
				rect_forward = pos_z;
			}

			if(pos_y < rect_bottom)
			{
				rect_bottom = pos_y;
			}
			if(pos_y > rect_top)
			{
				rect_top = pos_y;
			}

			if(pos_x < rect_left)
			{
				rect_left = pos_x;
			}
			if(pos_x > rect_right)
			{
				rect_right = pos_x;
			}
		}

		



		ItemRectOnWall returnItem = new ItemRectOnWall(rect_backward, rect_forward, rect_bottom, rect_top, rect_left, rect_right);
		return returnItem;
	}
}

/// <summary>
/// Six extents of an item measured in a wall's local units.
/// </summary>
public class ItemRectOnWall
{
	public float left;
	public float right;
	public float bottom;
	public float top;
	public float backward;
	public float forward;
	public ItemRectOnWall()
	{

	}
	public ItemRectOnWall(float _left, float _right, float _bottom, float _top, float _backward, float _forward)
	{
		this.left = _left;
		this.right = _right;
		this.bottom = _bottom;
		this.top = _top;
		this.backward = _backward;
		this.forward = _forward;
	}
}
