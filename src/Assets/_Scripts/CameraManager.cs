/*
 * Drives the main room camera and its companion cameras through the app's states. UpdateCameraView
 * gives a top-down orthographic view in the editing states or a perspective orbit view in
 * MainOnline, then copies camera_in onto camera_items. Input handlers rotate, zoom and pan in
 * Time.deltaTime-scaled steps, and the perspective rotate and zoom paths end by calling
 * UpdateCameraView again. In the perspective view, FindInvisibleWalls projects walls to screen
 * space, hides the ones behind the camera or covering others, and moves their items to invisible
 * layers. UpdateAllVisualSizes fits the orthographic size to the room and lays out every dimension
 * line, label and leader from pixel margins. A separate orthographic camera is framed on one
 * selected wall for the layout window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{	
	public Links links;

	/// <summary>
	/// Main room camera. Every fit, orbit, zoom and visibility test below reads or moves this
	/// camera.
	/// </summary>
	public Camera camera_in;
	/// <summary>
	/// Orthographic camera that SetCameraStartPositionInLayoutWindow frames on the selected wall.
	/// </summary>
	public Camera camera_wall;
	public Camera camera_gui;
	public Camera camera_previewItem;
	/// <summary>
	/// Kept as an exact copy of camera_in by UpdateCameraItems, so both render from the same
	/// viewpoint.
	/// </summary>
	public Camera camera_items;

	/// <summary>
	/// Start pose for the perspective view. It is built lazily by CreateOverviewTargetPoint.
	/// </summary>
	public Transform overviewTargetPoint;

	public LayerMask layerMask_forCamera_editRoomSizes;
	public LayerMask layerMask_forCamera_placeRoomItems;
	public LayerMask layerMask_forCamera_panoram;
	public LayerMask layerMask_forCamera_export;

	public UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion postEffect_ssao;
	public UnityStandardAssets.ImageEffects.MotionBlur postEffect_motionBlur;
	
	/// <summary>
	/// Holds the yaw (eulerAngles.y), while cameraAngleY holds the pitch (eulerAngles.x). Both are
	/// read back from the transform before each change.
	/// </summary>
	float cameraAngleX { get; set; }
	float cameraAngleY { get; set; }
	public float cameraSizeForDrawRoom { get; set; }
	
	/// <summary>
	/// Set by UpdateAllVisualSizes when a size label is being edited by mouse, because that label's
	/// GUI rectangle is left untouched in that pass.
	/// </summary>
	public bool needDelayedUpdateVisualSizes { get; set; }
	public Vector2 cameraRotateDirection { get; set; }

	/// <summary>
	/// Starts at -1 so the first FindInvisibleWalls call always passes the 0.1 s throttle.
	/// </summary>
	float lastTimeCheckVisibility = -1f;
	float intervalCheckVisibility = 0.1f;

	/// <summary>
	/// Walls hidden through SetVisibilityWall. Only hiding adds to this list, and no shown code
	/// removes entries.
	/// </summary>
	List<Wall> invisibleWalls = new List<Wall>();
	/// <summary>
	/// Working list for the current visibility pass. FindInvisibleWalls clears it and then fills it
	/// with the walls to hide.
	/// </summary>
	public List<Wall> walls_for_invisible = new List<Wall>();
	public List<Light> lightsWithShadows = new List<Light>();

	public void UpdateCameraView(bool _resetPosition)
	{
		// The rect is set first, so the aspect ratio used by the overview fit below matches the
		// new viewport.
		SetCameraRect();
		
		// Both editing states show the room straight from above in orthographic projection,
		// centred with no extra margins.
		if(links.general.currentState == SanvizState.EditRoomSizes || links.general.currentState == SanvizState.PlaceRoomItems)
		{
			camera_in.orthographic = true;
			FitRoomToCameraInTopView(false, 0, 0);
		}

		if(links.general.currentState == SanvizState.MainOnline)
		{
			camera_in.orthographic = false;
		
			// A reset puts the camera at the overview pose with a 60° field of view, aims it at
			// the room target, and then moves it along the view line until the room fits.
			if(_resetPosition)
			{
				camera_in.fieldOfView = 60f;
				camera_in.transform.position = overviewTargetPoint.position;
				camera_in.transform.eulerAngles = overviewTargetPoint.eulerAngles;
				camera_in.transform.LookAt(GetTargetPoint());
				FitRoomToCameraInOverview();
			}

			// Any other state only gets its rect updated and camera_items synced.
			SetCullingMaskForCamera(camera_in, layerMask_forCamera_panoram);
			
			FindInvisibleWalls();
		}

		UpdateCameraItems();
	}

	public void UpdateCameraItems()
	{
		// Every projection, pose, viewport and clip setting is copied, so anything drawn by
		// camera_items lines up pixel for pixel with camera_in. It must run again after any later
		// change to camera_in.
		camera_items.orthographic = camera_in.orthographic;
		camera_items.orthographicSize = camera_in.orthographicSize;
		camera_items.fieldOfView = camera_in.fieldOfView;
		camera_items.transform.position = camera_in.transform.position;
		camera_items.transform.eulerAngles = camera_in.transform.eulerAngles;
		camera_items.pixelRect = camera_in.pixelRect;

		camera_items.nearClipPlane = camera_in.nearClipPlane;
		camera_items.farClipPlane = camera_in.farClipPlane;
	}

	public void SetCameraRect()
	{
		// The GUI rectangle is treated as measured from the top of the screen, while pixelRect
		// counts from the bottom. For example, on a 1080-pixel screen a rect with y 100 and height
		// 600 has yMax 700, so the viewport y becomes 380.
		Rect rect = links.guiManager.GetCameraRect();
		if(links.general.currentState == SanvizState.MainOnline)
		{
			camera_in.pixelRect = new Rect(rect.xMin, Screen.height - rect.yMax, rect.width, rect.height);
		}
		else
		{
			// Outside MainOnline the camera covers the whole screen.
			camera_in.pixelRect = new Rect(0, 0, Screen.width, Screen.height);
		}
	}

	public void CreateOverviewTargetPoint()
	{
		// The target transform is created once, parented under miscRoot, and reused on later
		// calls.
		if(overviewTargetPoint == null)
		{
			Transform target_tr = new GameObject().transform;
			target_tr.name = "OverviewTargetPoint";

			overviewTargetPoint = target_tr;
			overviewTargetPoint.parent = links.miscRoot;
		}

		if(links.roomCreator.roomMode == RoomMode.Bathroom)
		{
			// In bathroom mode the pose sits 2 units toward -x and 5 toward +z from the room
			// centre, at half wall height. It is then nudged 0.2 units along its own current
			// forward axis, and its rotation is not changed here.
			overviewTargetPoint.position = links.roomCreator.roomCenter + new Vector3(-2f, 0, 5f);
			overviewTargetPoint.position = new Vector3(overviewTargetPoint.position.x, links.roomCreator.wallsHeight / 2f, overviewTargetPoint.position.z);
			overviewTargetPoint.Translate(new Vector3(0, 0, 0.2f), Space.Self);
		}
		else
		{
			List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
			
			// With no walls the point is left where it was, or at the origin if it was just
			// created.
			if(walls.Count == 0){ return; }

			Wall wall = null;

			// The second wall is used when there are two or more, otherwise the only wall.
			// GetTargetPoint makes the same choice.
			if(walls.Count == 1){ wall = walls[0]; }else{ wall = walls[1]; }

			// Middle of the wall face: half the full length along forward and half the full height
			// along up from the wall origin.
			Vector3 targetPoint = wall.wall_tr.position + wall.wall_tr.forward * wall.GetWallLength_full() * 0.5f + wall.wall_tr.up * wall.GetWallHeight_full() * 0.5f;
			Vector3 lookPos = targetPoint;

			// Backs off 5 units along the wall's right axis, then turns to face the wall's middle.
			targetPoint = targetPoint + wall.wall_tr.right * 5f;

			overviewTargetPoint.position = targetPoint;
			overviewTargetPoint.LookAt(lookPos);
		}
	}

	void FitRoomToCameraInOverview()
	{
		// Converts the vertical field of view to a horizontal one through the aspect ratio. With
		// 60° and 16:9, tan 30° = 0.577 times 1.778 gives 1.026, whose arctangent is 45.7°, so the
		// full horizontal FOV is 91.4° and _sin = sin 45.7° ≈ 0.716.
		float vFOV = camera_in.fieldOfView * Mathf.Deg2Rad;           
        float h = Mathf.Tan(vFOV * 0.5f);
        float hFOV = Mathf.Atan(h * camera_in.aspect) * 2f;
        float hRad = hFOV * Mathf.Rad2Deg;
        float ang = hRad / 2f;
        
        float _sin = Mathf.Sin(ang * Mathf.PI / 180f);

		
		// Widest span between two room points on the XZ plane. This is negative infinity when
		// there are no points.
		float dist = GetMaxDistanceBetweenPoints();
		
		// Distance r at which a chord of length dist matches the horizontal view (r·2·sin = dist).
		// A 6-unit room span with _sin 0.716 gives r ≈ 4.19.
		float r = dist / (2 * _sin);

		Vector3 targetPoint = links.roomCreator.roomCenter;
		// The target takes the camera's own height, so the move below stays horizontal.
		targetPoint.y = camera_in.transform.position.y;

		Vector3 cameraPoint = camera_in.transform.position;

        Vector3 o_to_c = targetPoint - cameraPoint;
		float _dist = Vector3.Distance(targetPoint, cameraPoint);
		
		// A positive value moves the camera toward the room centre and a negative one moves it
		// away. Gaps within 0.1 are ignored to avoid jitter.
		float moveValue = _dist - r;

		if(Mathf.Abs(moveValue) > 0.1f)
		{
			camera_in.transform.Translate(o_to_c.normalized * moveValue, Space.World);
		}
		
		camera_in.transform.LookAt(GetTargetPoint());

		// Stores the new yaw and pitch so rotation continues from the fitted pose.
		cameraAngleX = camera_in.transform.eulerAngles.y;
		cameraAngleY = camera_in.transform.eulerAngles.x;
	}

	public void FitRoomToCameraInTopView(bool _var01, float _addValueForBottomWalls_world, float _addValueForTopWalls_world)
	{
		// Extra depth that a door's top icon sticks out beyond the wall thickness. It is taken
		// from the first wall in list order that has a door and is 0 when no wall has a door.
		float wallDoorVerticalScaleZ_world = 0;
		List<Wall> walls_list = links.roomCreator.GetWalls(GetWallsMode.Walls);
		foreach(Wall wall in walls_list)
		{
			if(wall.doors.Count > 0)
			{
				wallDoorVerticalScaleZ_world = wall.doors[0].topIcon.transform.localScale.z - links.roomCreator.wallsWidth;
				break;
			}
		}

		// Looks straight down the -y axis.
		camera_in.transform.eulerAngles = new Vector3(90, 0, 0);

		// Shifts the centre toward -z by half the door overhang, so the overhanging icon stays in
		// frame.
		Vector3 target_point = links.roomCreator.roomCenter - new Vector3(0, 0, wallDoorVerticalScaleZ_world != 0 ? wallDoorVerticalScaleZ_world / 2f : 0f);
			
		// Margins given in world units move the centre by half their difference. With door
		// overhang 0.4, bottom 1.0 and top 0.6, the centre moves -0.2 first, then -(1.0-0.4)/2 =
		// -0.3, then +0.3, for a net -0.2.
		if(_var01)
		{
			target_point = target_point - new Vector3(0, 0, (_addValueForBottomWalls_world - wallDoorVerticalScaleZ_world) / 2f);
			target_point = target_point + new Vector3(0, 0, _addValueForTopWalls_world / 2f);
		}
				
		// A fixed height of 50 above the room. The orthographic size, not the height, sets the
		// zoom.
		camera_in.transform.position = new Vector3(target_point.x, 50, target_point.z);
	}

	void SetNearClipPlane()
	{
		float near = 0;

		// Slides a plane perpendicular to the view forward from 0.05 in 0.02 steps, stopping once
		// it cuts any wall edge or reaches 10.
		float tempNear = 0.05f;
		bool V = false;

		List<Wall> startPoints = links.roomCreator.GetWalls(GetWallsMode.All);

		while(V == false && tempNear < 10)
		{
			Transform cTransform = camera_in.transform;
			Plane cameraPlane = new Plane(
				cTransform.position + cTransform.forward * tempNear,
				cTransform.position + cTransform.forward * tempNear + cTransform.right * 1f,
				cTransform.position + cTransform.forward * tempNear + cTransform.up * 1f,
				"camera", null);

			foreach(Wall wall in startPoints)
			{
				Transform tr = wall.wall_tr;

				
				// Each wall is treated as a rectangle of its base height by its full length, built
				// from its four edges.
				Vector3[] rectanglePoints = new Vector3[4];
				Line[] lines = new Line[4];
				rectanglePoints[0] = tr.position;
				rectanglePoints[1] = tr.position + tr.up * wall.GetWallHeight_base();
				rectanglePoints[2] = tr.position + tr.up * wall.GetWallHeight_base() + tr.forward * wall.GetWallLength_full();
				rectanglePoints[3] = tr.position + tr.forward * wall.GetWallLength_full();
				lines[0] = new Line(rectanglePoints[0], rectanglePoints[1]);
				lines[1] = new Line(rectanglePoints[1], rectanglePoints[2]);
				lines[2] = new Line(rectanglePoints[2], rectanglePoints[3]);
				lines[3] = new Line(rectanglePoints[3], rectanglePoints[0]);

				foreach(Line line in lines)
				{
					Vector3 intersectPoint = Vector3.zero;
					bool intersect = TileCropTools.FindIntersectPlaneAndSegment(cameraPlane, line, out intersectPoint);
					if(intersect)
					{
						V = true;
						break;
					}
				}

				if(V == true){ break; }
			}

			if(V == false)
			{
				tempNear = tempNear + 0.02f;
			}
		}


		// Distance to the nearest room point. The 1000 sentinel survives only when there are no
		// points, and the < 900 check below then skips the cap.
		float pointMinDist = 1000;
		foreach(Point p in links.roomCreator.roomPoints)
		{
			float dist = Vector3.Distance(camera_in.transform.position, p.transform.position);
			if(dist < pointMinDist)
			{
				pointMinDist = dist;
			}
		}

		// Backs off 0.2 from the first cut, or falls back to 1 when nothing was cut. A cut at 0.45
		// gives 0.25, while a cut at 0.05 gives -0.15, which the clamp raises to 0.05.
		if(V){ near = tempNear - 0.2f; }else{ near = 1f; }

		near = Mathf.Clamp(near, 0.05f, 100);

		// The near plane is also kept no farther than the nearest room point.
		if(pointMinDist < 900){ near = Mathf.Clamp(near, 0, pointMinDist); }

		camera_in.nearClipPlane = near;
	}

	public void SetCameraSizeForDrawRoom(float _size)
	{
		// The drawing zoom is stored and applied, then labels are laid out again without
		// refitting, because their world sizes depend on orthographicSize.
		cameraSizeForDrawRoom = _size;

		camera_in.orthographicSize = _size;
		UpdateAllVisualSizes(false);
	}

	public void RotateCamera(Vector2 _diff)
	{
		// Input is kept in cameraRotateDirection and turned into degrees scaled by frame time. An
		// input of 1 at deltaTime 0.02 gives 1.3, which RotateCameraAnAngle turns into 1.3° of yaw
		// and 0.52° of pitch.
		cameraRotateDirection = _diff;
		
		RotateCameraAnAngle(_diff.x * Time.deltaTime * 65, _diff.y * Time.deltaTime * 65);
	}
	void RotateCameraAnAngle(float _angleX, float _angleY)
	{
		// No rotation happens while an auto layout is being built or the right mouse button is
		// held.
		if(links.layouter.onCreateAutoLayout || Input.GetMouseButton(1)){ return; }
		
		cameraAngleX = camera_in.transform.eulerAngles.y;
		cameraAngleY = camera_in.transform.eulerAngles.x;
        cameraAngleX += _angleX * 50 * 0.02f;
        cameraAngleY += _angleY * 20 * 0.02f;

		// eulerAngles.x lies in [0, 360), so pitch past 80 means looking far down and near 340
		// means looking up.
		if(cameraAngleY < -360){ cameraAngleY += 360; }
        if(cameraAngleY > 360){ cameraAngleY -= 360; }

		// Pitch that lands in 330–340 is snapped to 340.1 and pitch in 80–90 to 79.9. With small
		// steps per call, this limits the camera to about 20° upward and just under 80° downward.
		if(cameraAngleY > 330 && cameraAngleY < 340){ cameraAngleY = 340.1f; }
		if(cameraAngleY > 80 && cameraAngleY < 90){ cameraAngleY = 79.9f; }
		
		// Orbits at a constant distance: the point (0, 0, -dist) is rotated and added to the
		// target, so the camera sits behind the target along its new forward.
		float dist = Vector3.Distance(camera_in.transform.position, GetTargetPoint());
		Quaternion newRotation = Quaternion.Euler(cameraAngleY, cameraAngleX, 0);
        Vector3 position = newRotation * new Vector3(0, 0, -dist) + GetTargetPoint();
		camera_in.transform.rotation = newRotation;
        camera_in.transform.position = position;

		UpdateCameraView(false);
	}

	public void RotateCameraAnAngle_Old(float _angleX)
	{
		if(links.layouter.onCreateAutoLayout || Input.GetMouseButton(1)){ return; }

		// Older form that only spins around the world up axis through the room centre.
		camera_in.transform.RotateAround(links.roomCreator.roomCenter, Vector3.up, _angleX);

		UpdateCameraView(false);
	}

	public void ZoomCamera(float _value, Camera _camera)
	{
		if(_camera.orthographic)
		{
			// The orthographic zoom changes the size by _value per second and is clamped to
			// 0.55–10.
			float speedZoom = 1;
			float valueZoom = Mathf.Clamp(_camera.orthographicSize + speedZoom * Time.deltaTime * _value, 0.55f, 10);

			// While drawing, the size goes through SetCameraSizeForDrawRoom so the stored size and
			// the labels update with it.
			if(links.guiManager.onDrawRoom)
			{
				SetCameraSizeForDrawRoom(valueZoom);
			}
			else
			{
				_camera.orthographicSize = valueZoom;
			}
		}
		else
		{
			float speedZoom = 6;
			// The perspective zoom always moves camera_in, whichever camera is passed in.
			float dist = Vector3.Distance(camera_in.transform.position, GetTargetPoint());

			// The wanted distance is clamped to 1–8, but only a deltaTime fraction of the gap is
			// moved each call. At distance 5 with _value 1, 11 clamps to 8, and at deltaTime 0.02
			// the camera moves 3 × 0.02 = 0.06 outward.
			float newDist = Mathf.Clamp(dist + _value * speedZoom, 1f, 8f);
			float moveValue = newDist - dist;

			// Points from the target toward the camera, so a positive moveValue zooms out.
			Vector3 o_to_c = (camera_in.transform.position - GetTargetPoint()).normalized;
			camera_in.transform.Translate(o_to_c * moveValue * Time.deltaTime, Space.World);
		
			UpdateCameraView(false);
		}
	}

	public void MoveCamera(Vector2 _value, Camera _camera)
	{
		// Perspective cameras do not pan.
		if(_camera.orthographic)
		{
			if(links.guiManager.onDrawRoom)
			{
				// While drawing, screen x maps to world x and screen y to world z at 10 units per
				// second for each unit of input. The labels are laid out again because their GUI
				// rectangles come from the camera.
				_camera.transform.Translate(new Vector3(_value.x, 0, _value.y) * 10 * Time.deltaTime, Space.World);
				UpdateAllVisualSizes(false);
			}
			else if(links.guiManager.onShowEditWallLayoutWindow)
			{
				// In the wall layout window the camera pans in its own x/y plane at 2 units per
				// second.
				_camera.transform.Translate(new Vector3(_value.x, _value.y, 0) * 2 * Time.deltaTime, Space.Self);
			}
		}
	}

	public void FindInvisibleWalls()
	{
		// Runs at most once per 0.1 s of real time. Calls in between keep the previous result.
		if(Time.realtimeSinceStartup - lastTimeCheckVisibility < intervalCheckVisibility)
		{
			return;
		}
		
		// GetWallsMode.All is used for the tests and for setting visibility, while
		// GetWallsMode.Walls is used for the neighbour rule.
		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.All);
		List<Wall> walls_all = links.roomCreator.GetWalls(GetWallsMode.Walls);

		walls_for_invisible.Clear();
		invisibleWalls.Clear();

		// turn on visibility of all walls
		foreach(Wall wall in walls){ SetVisibilityWall(wall, true); }

		// get screen points and screen lines for every wall
		GetScreenPointsForWalls(walls);
		
		// find invisible walls through camera (fast method)
		foreach(Wall startWall in walls)
		{
			// WorldToScreenPoint gives z ≤ 0 for points behind the camera. A wall with no
			// projected corner in front of the camera is listed at once.
			bool hidden = true;
			foreach(Vector3 point in startWall.screenPoints)
			{
				if(point.z > 0){ hidden = false; break; }
			}

			if(hidden){ walls_for_invisible.Add(startWall); }
		}


		// find invisible walls through raycast and if it is in other walls (slow method)
		foreach(Wall startWall in walls){ CheckVisibilityWall(startWall, walls); }
		
		// find invisible walls if its previous and next walls are invisible
		foreach(Wall wall in walls_all)
		{
			// Adds a wall whose previous and next walls have isInvisible set, as long as the wall
			// count minus the listed count is at least 2.
			if(!walls_for_invisible.Contains(wall) &&
				wall.prevWall.isInvisible && wall.nextWall.isInvisible &&
				walls_all.Count - walls_for_invisible.Count > 1.5f
			)
			{
				walls_for_invisible.Add(wall);
			}
		}

		// turn off invisible walls
		foreach(Wall wall in walls)
		{
			// Layers and isInvisible are applied only here, after every test has finished.
			if(walls_for_invisible.Contains(wall)){ SetVisibilityWall(wall, false); }else{ SetVisibilityWall(wall, true); }
		}

		// items visibility
		foreach(Item item in links.roomCreator.items)
		{
			// Furniture and doors follow their first aligned wall's visibility.
			if
			(
				item.roomItem_01.roomItemType == ItemType.Furniture
				||
				item.roomItem_01.roomItemType == ItemType.Door
			)
			{
				item.SetItemLayer(item.alignWall_01.isInvisible ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));
			}
			else if(item.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner && item.alignWall_01 && item.alignWall_02)
			{
				// A corner item is hidden only when both of its walls are hidden. Its mini walls
				// follow the item's state.
				bool value = item.alignWall_01.isInvisible && item.alignWall_02.isInvisible;

				item.SetItemLayer(value ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));
				
				foreach(Wall wall in item.miniWalls)
				{
					SetVisibilityWall(wall, !value);
				}
			}
			else if(item.roomItem_01.roomItemAlignMode == ItemAlighMode.Wall && item.alignWall_01)
			{
				bool value = item.alignWall_01.isInvisible;

				item.SetItemLayer(value ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));
				
				foreach(Wall wall in item.miniWalls)
				{
					SetVisibilityWall(wall, !value);
				}
			}
		}
		
		lastTimeCheckVisibility = Time.realtimeSinceStartup;
	}
	
	void CheckVisibilityWall(Wall _wallA, List<Wall> _walls)
	{
		// Walls already listed, and the floor as the tested wall, are skipped. The floor can still
		// take part as wallB.
		if(walls_for_invisible.Contains(_wallA) || _wallA.isFloor){ return; }

		Transform wall_tr = _wallA.wall_tr;

		// find invisible walls through raycast
		Vector3 wallCenterB = wall_tr.position + wall_tr.forward * _wallA.GetWallLength_full() / 2f + wall_tr.up * _wallA.GetWallHeight_base() / 2f;
		Ray rayToWallB = new Ray(camera_in.transform.position, wallCenterB - camera_in.transform.position);
		RaycastHit hit = new RaycastHit();
		// Casts from the camera toward the wall's centre against the Wall and Tile layers. If
		// nothing is hit, the screen-overlap test below still runs.
		if(Physics.Raycast(rayToWallB, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Tile")))
		{
			// If the first hit lies more than 0.1 local units on the negative side of this wall's
			// local x axis, the wall is listed.
			float dist = wall_tr.InverseTransformPoint(hit.point).x;
			if(dist < -0.1f)
			{
				walls_for_invisible.Add(_wallA);
				return;
			}
		}

		// find invisible walls if it is in other walls
		foreach(Wall wallB in _walls)
		{
			// Pairs that are skipped: the wall with itself, walls already listed, an angled wall
			// against the floor in either order, and the floor whenever the camera is below height
			// 0.1.
			if(
				_wallA == wallB
				||
				walls_for_invisible.Contains(wallB)
				||
				(_wallA.innerAngle != WallInnerAngle.None && wallB.isFloor)
				||
				(wallB.innerAngle != WallInnerAngle.None && _wallA.isFloor)
				||
				(camera_in.transform.position.y < 0.1f && wallB.isFloor)
			)
			{
				continue;
			}

			foreach(Line lineWall_A in _wallA.screenLines)
			{
				foreach(Line lineWall_B in wallB.screenLines)
				{
					// Edges with an endpoint behind the camera are skipped, because their
					// projected screen positions would be flipped.
					if
					(
						lineWall_A.pointA.z <= 0
						||
						lineWall_A.pointB.z <= 0
						||
						lineWall_B.pointA.z <= 0
						||
						lineWall_B.pointB.z <= 0
					)
					{
						continue;
					}

					bool cross = CrossLines(lineWall_A, lineWall_B);
					if(cross)
					{
						Vector3 wallCenterA = _wallA.wall_tr.position + _wallA.wall_tr.forward * _wallA.GetWallLength_full() / 2f + _wallA.wall_tr.up * _wallA.GetWallHeight_base() / 2f;
						wallCenterB = wallB.wall_tr.position + wallB.wall_tr.forward * wallB.GetWallLength_full() / 2f + wallB.wall_tr.up * wallB.GetWallHeight_base() / 2f;

						float distCamToCenterWallA = Vector3.Distance(camera_in.transform.position, wallCenterA);
						float distCamToCenterWallB = Vector3.Distance(camera_in.transform.position, wallCenterB);

						Wall farWall = null;
						// The wall chosen here is _wallA whenever its centre is nearer the camera
						// than wallB's, or whenever wallB is the floor, and wallB otherwise. For
						// example, a wall A at 3 m over a wall B at 6 m picks A.
						if(distCamToCenterWallA < distCamToCenterWallB || wallB.isFloor)
						{
							farWall = _wallA;
						}
						else
						{
							farWall = wallB;
						}

						// The chosen wall is hidden only if its base length exceeds 1.5, and only
						// once.
						if(!walls_for_invisible.Contains(farWall) && farWall.GetWallLength_base() > 1.5f)
						{
							walls_for_invisible.Add(farWall);
						}
					}
				}
			}
		}
	}

	void GetScreenPointsForWalls(List<Wall> _walls)
	{
		foreach(Wall wall in _walls)
		{
			Transform tr = wall.wall_tr;
			// Corners are pulled 0.05 inward along forward and up. Otherwise walls that share an
			// edge would touch on screen, and CrossLines counts touching segments as crossing.
			float offset = 0.05f;

			Vector3[] points;
			if(!wall.isFloor)
			{
				// Corner order: bottom at the start, top at the start, top at the end, bottom at
				// the end, so consecutive points form the rectangle's edges.
				points = new Vector3[]
				{
					tr.position + tr.forward * offset + tr.up * offset,
					tr.position + tr.forward * offset + tr.up * wall.GetWallHeight_base() - tr.up * offset,
					tr.position + tr.forward * wall.GetWallLength_full() - tr.forward * offset + tr.up * wall.GetWallHeight_base() - tr.up * offset,
					tr.position + tr.forward * wall.GetWallLength_full() - tr.forward * offset + tr.up * offset
				};
			}
			else
			{
				// The floor's outline is the room's point loop, placed at the floor's own height.
				points = new Vector3[links.roomCreator.roomPoints.Count];
				for(int i = 0; i < links.roomCreator.roomPoints.Count; i++)
				{
					points[i] = links.roomCreator.roomPoints[i].transform.position;
					points[i].y = wall.wall_tr.position.y;
				}
			}

			wall.screenPoints = new Vector3[points.Length];
			for(int i = 0; i < points.Length; i++)
			{
				wall.screenPoints[i] = camera_in.WorldToScreenPoint(points[i]);
			}

			wall.screenLines = new Line[points.Length];
			// Closes the loop: the last segment joins the last point back to point 0.
			for(int i = 0; i < points.Length; i++)
			{
				if(i < points.Length - 1){ wall.screenLines[i] = new Line(wall.screenPoints[i], wall.screenPoints[i + 1]); }
				else{ wall.screenLines[i] = new Line(wall.screenPoints[i], wall.screenPoints[0]); }
			}
		}
	}

	public void SetVisibilityWall(Wall _wall, bool _value)
	{
		if(_wall == null){ return; }

		// Hiding records the wall in both lists without duplicates. Showing changes neither list.
		if(!walls_for_invisible.Contains(_wall) && !_value){ walls_for_invisible.Add(_wall); }
		if(invisibleWalls.IndexOf(_wall) == -1 && !_value){ invisibleWalls.Add(_wall); }

		_wall.isInvisible = !_value;
		
		// Layers are looked up by name. Floors use "Floor" and other walls "Wall" when shown, and
		// each part switches to its Invisible counterpart when hidden.
		string wallLayer = _value ? (_wall.isFloor ? "Floor" : "Wall") : "InvisibleWall";
		string tileLayer = _value ? "Tile" : "InvisibleTile";
		string doorLayer = _value ? "Door" : "InvisibleDoor";
		string itemLayer = _value ? "Item" : "InvisibleItem";
		
		_wall.SetWallLayer(wallLayer);
		_wall.SetWallLayer_tiles(tileLayer);
		_wall.SetWallLayer_doors(doorLayer);
		_wall.SetWallLayer_windows(itemLayer);
		_wall.SetWallLayer_intervalLines(wallLayer);

		// Door top icons are switched off on every call, whether the wall is shown or hidden.
		foreach(Item door in _wall.doors)
		{
			door.SetVisibilityTopIcon_item(false);
		}
	}

	public void UpdateAllVisualSizes(bool _allowFitRoomToCamera)
	{
		float wallWidth = links.roomCreator.wallsWidth;
		// Affects the pixel margins for PC/Online and the label height used near the end of the
		// method.
		bool hasWall = links.roomCreator.GetWalls(GetWallsMode.Walls).Count > 0 && links.roomCreator.roomDrawed;

		// get door vertical scale z
		float wallDoorVerticalScaleZ_world = 0;
		// The door overhang and hasWindowWall are measured only while roomDrawed is false, and
		// otherwise stay 0 and false.
		if(!links.roomCreator.roomDrawed)
		{
			List<Wall> walls_list = links.roomCreator.GetWalls(GetWallsMode.Walls);
			foreach(Wall wall in walls_list)
			{
				if(wall.doors.Count > 0)
				{
					wallDoorVerticalScaleZ_world = wall.doors[0].topIcon.transform.localScale.z - wallWidth;
					break;
				}
			}
		}

		// calc building top bounds
		float top_X = Mathf.Infinity, bottom_X = Mathf.NegativeInfinity, top_Z = Mathf.Infinity, bottom_Z = Mathf.NegativeInfinity;
		if(links.roomCreator.roomCreated)
		{
			List<Wall> walls_list = links.roomCreator.GetWalls(GetWallsMode.Walls);
			foreach(Wall wall in walls_list)
			{
				Bounds wall_boundsXYZ = wall.wall_tr.GetComponent<Renderer>().bounds;

				float tempTop_X = wall_boundsXYZ.center.x - wall_boundsXYZ.extents.x;
				float tempBottom_X = wall_boundsXYZ.center.x + wall_boundsXYZ.extents.x;
				float tempTop_Z = wall_boundsXYZ.center.z - wall_boundsXYZ.extents.z;
				float tempBottom_Z = wall_boundsXYZ.center.z + wall_boundsXYZ.extents.z;
				if(tempTop_X < top_X){ top_X = tempTop_X; }
				if(tempBottom_X > bottom_X){ bottom_X = tempBottom_X; }
				if(tempTop_Z < top_Z){ top_Z = tempTop_Z; }
				if(tempBottom_Z > bottom_Z){ bottom_Z = tempBottom_Z; }
			}
		}

		// get offset params
		float widthOffsetLeft_pix = 0, widthOffsetRight_pix = 0;

		if(links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile)
		{
			if(hasWall)
			{
				widthOffsetLeft_pix = 180f * links.guiManager.ratio;
				widthOffsetRight_pix = 60f * links.guiManager.ratio;
			}
			else
			{
				widthOffsetLeft_pix = 180f * links.guiManager.ratio;
				widthOffsetRight_pix = 60f * links.guiManager.ratio;
			}
		}
		else if(links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
		{
			if(hasWall)
			{
				widthOffsetLeft_pix = General.measurementSystem == MeasurementSystem.Metric ? 68f : 100f;
				widthOffsetRight_pix = 20;
			}
			else
			{
				widthOffsetLeft_pix = General.measurementSystem == MeasurementSystem.Metric ? 85f : 115f;
				widthOffsetRight_pix = 25;
			}

			if(links.settingsManager.isQuavirixTerminalVersion)
			{
				widthOffsetLeft_pix *= 1f;
				widthOffsetRight_pix *= 1f;
			}
		}

		float heightOffsetUp_min_pix = (links.guiManager.guiMode == GUIMode.Tablet || links.guiManager.guiMode == GUIMode.Mobile) ? 5 * links.guiManager.ratio : 11;

		// The other margins are derived from the label height. With PC metric walls, right = 20,
		// which gives down = 10, icon field = 4, and icon row = 20 + 5 + 10 + 10 = 45.
		float heightOffsetUp_min_pix_beforeInnerWinSize = widthOffsetRight_pix;
		float heightOffsetUp_min_pix_afterInnerWinSize = widthOffsetRight_pix;

		float heightOffsetDown_min_pix = widthOffsetRight_pix / 2f;
		float innerIconFieldWinHeight_pix = widthOffsetRight_pix / 5f;

		bool hasWindowWall = false;
		if(!links.roomCreator.roomDrawed)
		{
			List<Wall> walls_list = links.roomCreator.GetWalls(GetWallsMode.Walls);
			foreach(Wall wall in walls_list)
			{
				if(wall.windows.Count > 0 && !wall.isMirror && wall.wallOrientation == WallOrientation.Horizontal)
				{
					hasWindowWall = true;
				}
			}
		}
		
		float innerIconWinPos_offsetHeight_pix_base = widthOffsetRight_pix;
		float innerIconWinPos_offsetHeight_pix = innerIconWinPos_offsetHeight_pix_base + heightOffsetDown_min_pix / 2f + innerIconWinPos_offsetHeight_pix_base / 2f + innerIconWinPos_offsetHeight_pix_base / 2f;

		float innerX_iconPos_offsetHeight_pix_base = widthOffsetRight_pix;
		// The window icon row (innerX) counts only when some horizontal, non-mirrored wall has
		// windows. Otherwise it is 0.
		float innerX_iconPos_offsetHeight_pix = hasWindowWall ? innerX_iconPos_offsetHeight_pix_base + heightOffsetDown_min_pix / 2f + innerX_iconPos_offsetHeight_pix_base / 2f + innerX_iconPos_offsetHeight_pix_base / 2f : 0;
			
		Rect rectCameraGUI = links.guiManager.GetCameraRect();
		// The camera rect is shifted by the room sizes window's origin, so the GUI rectangles
		// computed at the end land in screen space.
		rectCameraGUI = new Rect(
			links.guiManager.rectRoomSizesWindow.xMin + rectCameraGUI.xMin,
			links.guiManager.rectRoomSizesWindow.yMin + rectCameraGUI.yMin,
			rectCameraGUI.width,
			rectCameraGUI.height
		);

		Rect area;
		// Usable pixel area for the room after margins. Placing items or adding a window or door
		// leaves only the thin icon field, drawing removes the outer label margins, and the
		// default case also reserves the icon rows.
		if(links.general.currentState == SanvizState.PlaceRoomItems || links.guiManager.onAddWindow || links.guiManager.onAddDoor)
		{
			area = new Rect(0, 0, rectCameraGUI.width - innerIconFieldWinHeight_pix * 2, rectCameraGUI.height - innerIconFieldWinHeight_pix * 2);
		}
		else if(links.guiManager.onDrawRoom)
		{
			area = new Rect(
				0,
				0,
				rectCameraGUI.width - heightOffsetUp_min_pix_afterInnerWinSize * 2 - widthOffsetLeft_pix * 2 - heightOffsetUp_min_pix * 2,
				rectCameraGUI.height - heightOffsetUp_min_pix_afterInnerWinSize * 2 - widthOffsetRight_pix * 2
			);
		}
		else
		{
			area = new Rect(
				0,
				0,
				rectCameraGUI.width - heightOffsetUp_min_pix_beforeInnerWinSize * 2 - heightOffsetUp_min_pix_afterInnerWinSize * 2 - widthOffsetLeft_pix * 2 - heightOffsetUp_min_pix * 2,
				rectCameraGUI.height - heightOffsetUp_min_pix_beforeInnerWinSize * 2 - heightOffsetUp_min_pix_afterInnerWinSize * 2 - widthOffsetRight_pix * 2 - innerIconWinPos_offsetHeight_pix - innerX_iconPos_offsetHeight_pix
			);
		}
		
		float orthographicSize = camera_in.orthographicSize;
		if(!links.guiManager.onDrawRoom)
		{
			float horDist = bottom_X - top_X;
			float vertDist = bottom_Z - top_Z;
			vertDist = vertDist + wallDoorVerticalScaleZ_world;

			CameraFitMode fitMode = CameraFitMode.Horizontal;
			// Compares world units per usable pixel on each axis, and the larger ratio sets the
			// fit. A 6×4 room in an 800×450 area gives 0.0075 horizontally and 0.0089 vertically,
			// so the vertical fit wins.
			if(horDist / area.width < vertDist / area.height)
			{
				fitMode = CameraFitMode.Vertical;
			}
			else
			{
				fitMode = CameraFitMode.Horizontal;
			}

			if(fitMode == CameraFitMode.Vertical)
			{
				// With a 600-pixel-high rect, the size is 4/2 × 600/450 = 2.667. A horizontal fit
				// would give only 3 × 600/800 = 2.25 and would crop the depth.
				orthographicSize = vertDist / 2 * (rectCameraGUI.height / area.height);
			}
			if(fitMode == CameraFitMode.Horizontal)
			{
				// The factors reduce to horDist/2 × rect height / area width.
				orthographicSize = horDist / 2 * (rectCameraGUI.height / rectCameraGUI.width) * (rectCameraGUI.width / area.width);
			}

			// While drawing, the orthographic size is left to the user's zoom.
			camera_in.orthographicSize = orthographicSize;
		}

		// get sizes of ortographic 
		float screenCameraHeight_world = orthographicSize * 2f;
		// World extent of the view. One pixel is 2·size/height world units on both axes, so
		// dividing by width or by height converts alike. With size 2.667 and height 600 that is
		// 0.00889, so a 68-pixel label is 0.604 wide.
		float screenCameraWidth_world = orthographicSize * 2f * (rectCameraGUI.width / rectCameraGUI.height);

		float widthOffsetLeft_world = screenCameraWidth_world * (widthOffsetLeft_pix / rectCameraGUI.width);
		float widthOffsetRight_world = screenCameraHeight_world * (widthOffsetRight_pix / rectCameraGUI.height);

		float heightOffsetUp_world = screenCameraWidth_world * (heightOffsetUp_min_pix / rectCameraGUI.width);
		float lineWidth_world = widthOffsetRight_world / 10f;

		float innerWinPosOffsetHeight_world_beforeInnerWinSize = screenCameraWidth_world * (heightOffsetUp_min_pix_beforeInnerWinSize / rectCameraGUI.width);
		float innerWinPosOffsetHeight_world_afterInnerWinSize = screenCameraWidth_world * (heightOffsetUp_min_pix_afterInnerWinSize / rectCameraGUI.width);

		float heightOffsetDown_world = screenCameraWidth_world * (heightOffsetDown_min_pix / rectCameraGUI.width);

		float innerIconWinPos_offsetHeight_world = screenCameraWidth_world * (innerIconWinPos_offsetHeight_pix / rectCameraGUI.width);
		float innerX_iconPos_offsetHeight_world = screenCameraWidth_world * (innerX_iconPos_offsetHeight_pix / rectCameraGUI.width);
		
		// fit to screen room
		if(_allowFitRoomToCamera)
		{
			// Adds the icon-row margins only in EditRoomSizes when no window, door or drawing mode
			// is active. Otherwise the view is centred plainly.
			FitRoomToCameraInTopView(true,
				links.general.currentState == SanvizState.EditRoomSizes && !links.guiManager.onAddWindow && !links.guiManager.onAddDoor && !links.guiManager.onDrawRoom ? innerIconWinPos_offsetHeight_world : 0,
				links.general.currentState == SanvizState.EditRoomSizes && !links.guiManager.onAddWindow && !links.guiManager.onAddDoor && !links.guiManager.onDrawRoom ? innerX_iconPos_offsetHeight_world : 0
			);
		}

		List<Size> sizes = links.roomCreator.GetSizes();
		
		foreach(Size size in sizes)
		{
			WallSize wallSize = size.GetComponent<WallSize>();
			WindowSize windowSize = size.GetComponent<WindowSize>();
			DoorSize doorSize = size.GetComponent<DoorSize>();

			// Resolves the owner of each dimension: a door or window uses its aligned wall and its
			// position value, and a wall size uses its parent wall and base length.
			Item window = size.isWindowSize ? windowSize.window : null;
			Item door = size.isDoorSize ? doorSize.door : null;
			Wall wall = size.isDoorSize ? door.alignWall_01 : size.isWindowSize ? window.alignWall_01 : wallSize.wallParent;

			float ownerSize = size.isDoorSize ? door.doorPosition : size.isWindowSize ? window.windowPosition : wall.GetWallLength_base();
			
			// The dimension counts as short when its length is no more than a label's width, as
			// judged by Tools.LessEqual_01.
			bool outSmallSize = Tools.LessEqual_01(ownerSize, widthOffsetLeft_world);
			
			float top_Z_offset = 0;
			// Distance from the size object out to the room bounds on its side: the z edge for
			// horizontal walls and the x edge for vertical walls, with the side picked by
			// isMirror. This lines up the dimension lines on each side.
			if(!links.guiManager.onDrawRoom)
			{
				if(wall.wallOrientation == WallOrientation.Horizontal)
				{
					if(wall.isMirror)
					{
						top_Z_offset = top_Z - size.transform.position.z;
					}
					else
					{
						top_Z_offset = bottom_Z - size.transform.position.z;
					}
				}
				if(wall.wallOrientation == WallOrientation.Vertical)
				{
					if(wall.isMirror)
					{
						top_Z_offset = bottom_X - size.transform.position.x;
					}
					else
					{
						top_Z_offset = top_X - size.transform.position.x;
					}
				}

				top_Z_offset = Mathf.Abs(top_Z_offset);
			}

			if(!links.guiManager.onDrawRoom && !size.isDoorSize && !size.isWindowSize)
			{
				bool hasWall_Door = false;
				bool hasWall_Window = false;

				// door is always null here because door sizes are excluded, so only the wall's own
				// doors count.
				if(wall.doors.Count > 0 || (door && door.alignWall_01.isMirror == wall.isMirror && door.alignWall_01.wallOrientation == wall.wallOrientation))
				{
					hasWall_Door = true;
				}

				List<Wall> walls_list = links.roomCreator.GetWalls(GetWallsMode.Walls);
				foreach(Wall wallItem in walls_list)
				{
					// Any wall on the same side (same mirror flag and orientation) that has
					// windows counts.
					if(wallItem.windows.Count > 0 && wallItem.isMirror == wall.isMirror && wallItem.wallOrientation == wall.wallOrientation)
					{
						hasWall_Window = true;
					}
				}

				// Wall dimensions on a side with door or window icons are pushed past that icon
				// row: the full row for horizontal walls and a third of it for vertical walls.
				if(hasWall_Window || hasWall_Door)
				{
					if(wall.wallOrientation == WallOrientation.Horizontal)
					{
						top_Z_offset += innerIconWinPos_offsetHeight_world;
					}
					else
					{
						top_Z_offset += innerIconWinPos_offsetHeight_world / 3f;
					}
				}
			}


			// update extensions
			
			if(size.isDoorSize)
			{
				// Extension lines start on the outer wall face (local x = -wallWidth/2), one at
				// each end of the measured span. Wall sizes take the far end from the wall's lossy
				// z scale.
				size.extensionLineLeft.localPosition = new Vector3(wallWidth/2f*-1f, 0, 0);
				size.extensionLineRight.localPosition = new Vector3(wallWidth/2f*-1f, 0, doorSize.door.doorPosition);
			}
			else if(size.isWindowSize)
			{
				size.extensionLineLeft.localPosition = new Vector3(wallWidth/2f*-1f, 0, 0);
				size.extensionLineRight.localPosition = new Vector3(wallWidth/2f*-1f, 0, windowSize.window.windowPosition);
			}
			else
			{
				size.extensionLineLeft.localPosition = new Vector3(wallWidth/2f*-1f, 0, 0);
				size.extensionLineRight.localPosition = new Vector3(wallWidth/2f*-1f, 0, wall.transform.lossyScale.z);
			}

			// Their length reaches the outer bounds plus a base margin, and their thickness is one
			// line width.
			size.extensionLineLeft.localScale = size.extensionLineRight.localScale = new Vector3(innerWinPosOffsetHeight_world_beforeInnerWinSize + top_Z_offset, size.extensionLineLeft.localScale.y, lineWidth_world);

			// The dimension line sits just past the extension lines, centred on the span.
			size.sizeLineMiddle.localPosition = new Vector3(
				size.extensionLineLeft.localScale.x * -1 - wallWidth/2f + heightOffsetDown_world / 2f,
				size.sizeLineMiddle.localPosition.y,
				size.extensionLineLeft.localPosition.z + ownerSize * 0.5f
			);

			// update scale line middle
			if(outSmallSize)
			{
				size.sizeLineMiddle.localScale = new Vector3(ownerSize - lineWidth_world, size.sizeLineMiddle.localScale.y, lineWidth_world);
			}
			else
			{
				size.sizeLineMiddle.localScale = new Vector3(ownerSize - lineWidth_world - heightOffsetDown_world * 2, size.sizeLineMiddle.localScale.y, lineWidth_world);
			}

			// update local pos line arrows
			if(outSmallSize)
			{
				size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowLeft.localPosition.y, size.extensionLineRight.localPosition.z + lineWidth_world * 0.5f + heightOffsetDown_world * 0.5f);
				size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowRight.localPosition.y, size.extensionLineLeft.localPosition.z - lineWidth_world * 0.5f - heightOffsetDown_world * 0.5f);
			}
			else
			{
				size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowLeft.localPosition.y, size.extensionLineLeft.localPosition.z + lineWidth_world * 0.5f + heightOffsetDown_world * 0.5f);
				size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowRight.localPosition.y, size.extensionLineRight.localPosition.z - lineWidth_world * 0.5f - heightOffsetDown_world * 0.5f);
			}

			// update scale line arrows
			size.sizeLineArrowRight.localScale = size.sizeLineArrowLeft.localScale = new Vector3(heightOffsetDown_world, size.sizeLineArrowLeft.localScale.y, heightOffsetDown_world);

			// update scale size field
			size.sizeField.localScale = new Vector3(widthOffsetRight_world, size.sizeField.localScale.y, widthOffsetLeft_world);
			size.sizeField.eulerAngles = new Vector3(0, 90, 0);
			
			
			
			// update outside of wall pos
			bool isOutSizeLine = false;
			// While drawing, door and window labels always sit outside. A wall's label goes
			// outside when the x and z spans between its points both fit within a label.
			if(links.guiManager.onDrawRoom)
			{
				if(size.isWindowSize || size.isDoorSize)
				{
					isOutSizeLine = true;
				}
				else
				{
					float wallLength = Mathf.Abs(wall.nextPoint.transform.position.x - wall.prevPoint.transform.position.x);
					float wallWidth_temp = Mathf.Abs(wall.nextPoint.transform.position.z - wall.prevPoint.transform.position.z);
					if(Tools.LessEqual_01(wallLength, widthOffsetLeft_world) && Tools.LessEqual_01(wallWidth_temp, widthOffsetRight_world))
					{
						isOutSizeLine = true;
					}
				}
			}
			else
			{
				// Otherwise a label goes outside when its line is shorter than a label plus 10%:
				// label height for vertical walls, label width plus the top margin for horizontal
				// walls.
				if(wall.wallOrientation == WallOrientation.Vertical)
				{
					if(Tools.LessEqual_01(size.sizeLineMiddle.localScale.x, widthOffsetRight_world + widthOffsetRight_world * 0.1f))
					{
						isOutSizeLine = true;
					}
				}
				if(wall.wallOrientation == WallOrientation.Horizontal)
				{
					if(Tools.LessEqual_01(size.sizeLineMiddle.localScale.x, widthOffsetLeft_world + heightOffsetUp_world + widthOffsetLeft_world * 0.1f))
					{
						isOutSizeLine = true;
					}
				}
			}

			size.isOutSize = isOutSizeLine;
			
			// The label starts centred on the dimension line, and the cases below move it outside
			// or, for walls being drawn, onto the wall face.
			Vector3 sizeField_localPos_base = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + ownerSize/2f);
			if(links.guiManager.onDrawRoom)
			{
				if(size.isDoorSize)
				{
					sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f;
					sizeField_localPos_base.z -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
				}
				else if(size.isWindowSize)
				{
					sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f;
					sizeField_localPos_base.z -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
				}
				else if(isOutSizeLine)
				{
					sizeField_localPos_base = new Vector3(size.sizeLineMiddle.localPosition.x - widthOffsetLeft_world/2f, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + ownerSize/2f);
				}
				else
				{
					sizeField_localPos_base = new Vector3(-wallWidth/2f, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + ownerSize/2f);
				}
			}
			else
			{
				if(isOutSizeLine)
				{
					if(size.isDoorSize)
					{
						sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f;
						sizeField_localPos_base.z -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
					}
					else if(size.isWindowSize)
					{
						sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f;
						sizeField_localPos_base.z -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
					}
					else
					{
						if(wall.wallOrientation == WallOrientation.Vertical)
						{
							if(wall.isMirror)
							{
								// Start walls move the label toward -z and End walls toward +z.
								// Middle walls get no vertical-wall offset.
								if(wall.wallOrder == WallOrder.Start)
								{
									sizeField_localPos_base.x -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z -= widthOffsetRight_world + lineWidth_world;
								}

								if(wall.wallOrder == WallOrder.End)
								{
									sizeField_localPos_base.x -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z += widthOffsetRight_world + lineWidth_world;
								}
							}
							else
							{
								if(wall.wallOrder == WallOrder.Start)
								{
									sizeField_localPos_base.x -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z -= widthOffsetRight_world + lineWidth_world;
								}

								if(wall.wallOrder == WallOrder.End)
								{
									sizeField_localPos_base.x -= widthOffsetLeft_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z += widthOffsetRight_world + lineWidth_world;
								}
							}
						}

						if(wall.wallOrientation == WallOrientation.Horizontal)
						{
							if(wall.isMirror)
							{
								// Horizontal Start and End labels move past the end of the line by
								// half the line plus half a label. Middle labels only move
								// outward.
								if(wall.wallOrder == WallOrder.Start)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z -= widthOffsetLeft_world/2f + size.sizeLineMiddle.localScale.x/2f + lineWidth_world;
								}

								if(wall.wallOrder == WallOrder.Middle)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
								}

								if(wall.wallOrder == WallOrder.End)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z += widthOffsetLeft_world/2f + size.sizeLineMiddle.localScale.x/2f + lineWidth_world;
								}
							}
							else
							{
								if(wall.wallOrder == WallOrder.Start)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z -= widthOffsetLeft_world/2f + size.sizeLineMiddle.localScale.x/2f + lineWidth_world;
								}

								if(wall.wallOrder == WallOrder.Middle)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
								}

								if(wall.wallOrder == WallOrder.End)
								{
									sizeField_localPos_base.x -= widthOffsetRight_world/2f + heightOffsetDown_world/2f + innerWinPosOffsetHeight_world_afterInnerWinSize;
									sizeField_localPos_base.z += widthOffsetLeft_world/2f + size.sizeLineMiddle.localScale.x/2f + lineWidth_world;
								}
							}
						}
					}
				}
			}
			
			size.sizeField.localPosition = sizeField_localPos_base;
			


			// update outsize line
			if(isOutSizeLine && !size.sizeEditedInCurrentFrameByMouse)
			{
				if(!links.guiManager.onAddWindow && links.guiManager.onShowItemSizesWindow)
				{
					size.outSizeLine.GetComponent<Renderer>().enabled = true;
				}
				size.outSizeLine.localPosition = size.sizeLineMiddle.localPosition;

				if(links.guiManager.onDrawRoom && !size.isDoorSize && !size.isWindowSize)
				{
					size.outSizeLine.localPosition = new Vector3(0, size.outSizeLine.localPosition.y, size.outSizeLine.localPosition.z);
				}

				// The leader is stretched along local z to the label's distance and turned to face
				// the label.
				float scale = Vector3.Distance(size.outSizeLine.position, size.sizeField.position);
				size.outSizeLine.localScale = new Vector3(lineWidth_world, size.outSizeLine.localScale.y, scale);
				size.outSizeLine.LookAt(size.sizeField.position);
			}
			else
			{
				size.outSizeLine.GetComponent<Renderer>().enabled = false;
			}


			// hide outSizeLine
			if(links.general.currentState != SanvizState.EditRoomSizes)
			{
				size.outSizeLine.GetComponent<Renderer>().enabled = false;
			}


			// prepare
			float heightOffset_BuildingRoom = -1;
			if(hasWall){ heightOffset_BuildingRoom = 0.1f; }
				
			size.extensionLineLeft.localPosition = new Vector3(size.extensionLineLeft.localPosition.x, heightOffset_BuildingRoom, size.extensionLineLeft.localPosition.z);
			size.extensionLineRight.localPosition = new Vector3(size.extensionLineRight.localPosition.x, heightOffset_BuildingRoom, size.extensionLineRight.localPosition.z);
			size.sizeLineMiddle.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, heightOffset_BuildingRoom, size.sizeLineMiddle.localPosition.z);
			size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineArrowLeft.localPosition.x, heightOffset_BuildingRoom, size.sizeLineArrowLeft.localPosition.z);
			size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineArrowRight.localPosition.x, heightOffset_BuildingRoom, size.sizeLineArrowRight.localPosition.z);
			size.outSizeLine.localPosition = new Vector3(size.outSizeLine.localPosition.x, heightOffset_BuildingRoom, size.outSizeLine.localPosition.z);
			size.sizeField.localPosition = new Vector3(size.sizeField.localPosition.x, heightOffset_BuildingRoom, size.sizeField.localPosition.z);


			// update guiSizeField
			Transform guiSizeField_tr = size.sizeField.transform;

			// One corner of the label box, half its depth back and half its width left, converted
			// to viewport space and flipped to top-left origin.
			Vector3 pos = guiSizeField_tr.position - guiSizeField_tr.forward * guiSizeField_tr.localScale.z/2 - guiSizeField_tr.right * guiSizeField_tr.localScale.x/2;
			Vector2 newPos = camera_in.WorldToViewportPoint(pos);
			newPos.y = 1 - newPos.y;

			// Maps the viewport position into the shifted camera rect. The GUI rectangle keeps the
			// label's pixel size.
			newPos.x = rectCameraGUI.xMin + newPos.x * rectCameraGUI.width;
			newPos.y = rectCameraGUI.yMin + newPos.y * rectCameraGUI.height;
			
			if(!size.sizeEditedInCurrentFrameByMouse)
			{
				size.guiSizeRect = new Rect(newPos.x, newPos.y, widthOffsetLeft_pix, widthOffsetRight_pix);
			}

			if(size.sizeEditedInCurrentFrameByMouse)
			{
				needDelayedUpdateVisualSizes = true;
			}
		}

		// Runs after every size has been placed, so each size's visibility pass sees the final
		// layout.
		foreach(Size size in links.roomCreator.GetSizes())
		{
			size.TuneVisiblitySizes();
		}

		if(_allowFitRoomToCamera)
		{
			// Renders at once after a refit, so the new framing is drawn right away.
			camera_in.Render();
		}
	}

	public IEnumerator SetCameraStartPositionInLayoutWindow()
	{
		yield return new WaitForEndOfFrame();

		if(links.layouter.selectedWall != null)
		{
			Transform wall_tr = links.layouter.selectedWall.transform;

			// Camera sits 1 unit out on the wall's right side, facing back at the centre of the
			// wall face. The scrollbars are set to that centre so SetCameraPositionInLayoutWindow
			// gives the same pose.
			camera_wall.transform.position = wall_tr.position + wall_tr.forward * links.layouter.selectedWall.GetWallLength_full() / 2f + wall_tr.up * links.layouter.selectedWall.GetWallHeight_full() / 2f + wall_tr.right * 1;
			
			links.guiManager.cameraHorizontalScrollbarValue = links.layouter.selectedWall.GetWallLength_full() / 2f;
			links.guiManager.cameraVerticalScrollbarValue = links.layouter.selectedWall.GetWallHeight_full() / 2f;
			
			Vector3 lookPoint = camera_wall.transform.position - wall_tr.right;
			camera_wall.transform.LookAt(lookPoint);

			// Rolls the view ±90° around world z for mini walls with index 5 or 4.
			if(links.layouter.selectedWall.miniWallIndex == 5)
			{
				camera_wall.transform.Rotate(Vector3.forward, 90, Space.World);
			}
			else if(links.layouter.selectedWall.miniWallIndex == 4)
			{
				camera_wall.transform.Rotate(Vector3.forward, -90, Space.World);
			}

			float diff = 1f;
			Vector3 wallSize = links.layouter.selectedWall.isFloor ? links.roomCreator.floor.wallCollider.size : new Vector3(1, links.layouter.selectedWall.GetWallHeight_full(), links.layouter.selectedWall.GetWallLength_full());
			
			if(links.layouter.selectedWall.isFloor)
			{
				// Starts with the view height matching the surface height, then scales it up if
				// the surface overflows either axis.
				camera_wall.orthographicSize = wallSize.z / 2;

				float screenCameraHeight_world = camera_wall.orthographicSize * 2f;
				float screenCameraWidth_world = screenCameraHeight_world * (camera_wall.pixelRect.width/camera_wall.pixelRect.height);

				float dist_horiz = wallSize.x - screenCameraWidth_world;
				float dist_vert = wallSize.z - screenCameraHeight_world;

				// The vertical ratio is used when the vertical overflow is larger, and the
				// horizontal ratio otherwise. For a 6 by 2.5 wall in an 800×600 rect, the view is
				// 3.33 by 2.5, so 6/3.33 = 1.8 and the size 1.25 becomes 2.25.
				if(dist_horiz > 0 || dist_vert > 0)
				{
					if(dist_horiz > dist_vert)
					{
						diff = wallSize.x / screenCameraWidth_world;
					}
					if(dist_vert > dist_horiz)
					{
						diff = wallSize.z / screenCameraHeight_world;
					}
					else
					{
						diff = wallSize.x / screenCameraWidth_world;
					}
				}
			}
			else
			{
				camera_wall.orthographicSize = wallSize.y / 2;
				
				float screenCameraHeight_world = camera_wall.orthographicSize * 2f;
				float screenCameraWidth_world = screenCameraHeight_world * (camera_wall.pixelRect.width/camera_wall.pixelRect.height);

				float dist_horiz = wallSize.z - screenCameraWidth_world;
				float dist_vert = wallSize.y - screenCameraHeight_world;

				if(dist_horiz > 0 || dist_vert > 0)
				{
					if(dist_horiz > dist_vert)
					{
						diff = wallSize.z / screenCameraWidth_world;
					}
					if(dist_vert > dist_horiz)
					{
						diff = wallSize.y / screenCameraHeight_world;
					}
					else
					{
						diff = wallSize.z / screenCameraWidth_world;
					}
				}
			}
			
			camera_wall.orthographicSize *= diff;

			// Limits this camera to the selected wall's own layer.
			SetCullingMaskForCamera(camera_wall, 1 << links.layouter.selectedWall.gameObject.layer);
		}
	}

	public void SetCameraPositionInLayoutWindow()
	{
		if(links.layouter.selectedWall == null)
		{
			return;
		}

		// Only PC and Online follow the scrollbars. The offsets run along the wall's length and
		// height, 1 unit out on its right side.
		if(links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
		{
			Transform wall_tr = links.layouter.selectedWall.transform;

			camera_wall.transform.position = wall_tr.position + wall_tr.forward * links.guiManager.cameraHorizontalScrollbarValue + wall_tr.up * links.guiManager.cameraVerticalScrollbarValue + wall_tr.right * 1;
		}
	}

	Vector3 GetTargetPoint()
	{
		Vector3 target = Vector3.zero;

		// Aim point at half height above the room centre. Outside bathroom mode the height comes
		// from the same wall CreateOverviewTargetPoint uses, and otherwise from wallsHeight.
		if(links.roomCreator.roomMode == RoomMode.Bathroom)
		{
			target = links.roomCreator.roomCenter + new Vector3(0, links.roomCreator.wallsHeight / 2f, 0);
		}
		else
		{
			Wall wall = null;
			List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
			if(walls.Count == 1){ wall = walls[0]; }
			else if(walls.Count > 1){ wall = walls[1]; }

			if(wall != null)
			{
				target = links.roomCreator.roomCenter + new Vector3(0, wall.GetWallHeight_full() / 2f);
			}
			else
			{
				target = links.roomCreator.roomCenter + new Vector3(0, links.roomCreator.wallsHeight / 2f, 0);
			}
		}

		return target;
	}

	float GetMaxDistanceBetweenPoints()
	{
		// Checks every ordered pair on the XZ plane, so n points take n² checks. One point gives
		// 0.
		float maxDist = Mathf.NegativeInfinity;
		foreach(Point pointA in links.roomCreator.roomPoints)
		{
			Vector3 posA = pointA.transform.position;
			posA.y = 0;

			foreach(Point pointB in links.roomCreator.roomPoints)
			{
				Vector3 posB = pointB.transform.position;
				posB.y = 0;

				if(Vector3.Distance(posA, posB) > maxDist)
				{
					maxDist = Vector3.Distance(posA, posB);
				}
			}
		}

		return maxDist;
	}

	public void SetCameraInEnabled(bool _value)
	{
		camera_in.enabled = _value;
	}

	bool CrossLines(Line _lineA, Line _lineB)
	{
		return CrossLines(_lineA.pointA.x, _lineA.pointA.y, _lineA.pointB.x, _lineA.pointB.y, _lineB.pointA.x, _lineB.pointA.y, _lineB.pointB.x, _lineB.pointB.y);
	}

	bool CrossLines(float X1, float Y1, float X2, float Y2, float X3, float Y3, float X4, float Y4)
	{
		// Orientation test with cross products: each segment's endpoints must lie on opposite
		// sides of the other's line or on it. Zero products count, so touching and collinear
		// segments pass. For example, (0,0)-(2,2) against (0,2)-(2,0) gives -16 for both products,
		// so the segments cross.
		bool V = ((X3-X1)*(Y2-Y1) - (Y3-Y1)*(X2-X1)) * ((X4-X1)*(Y2-Y1) - (Y4-Y1)*(X2-X1)) <= 0 && ((X1-X3)*(Y4-Y3) - (Y1-Y3)*(X4-X3)) * ((X2-X3)*(Y4-Y3) - (Y2-Y3)*(X4-X3)) <= 0;
		return V;
	}

	public void SetCullingMaskForCamera(Camera _camera, LayerMask _mask)
	{
		_camera.cullingMask = _mask;
	}

	public void TurnPostEffects(bool _value)
	{
		// Switches the ambient occlusion and motion blur effects together.
		postEffect_ssao.enabled = _value;
		postEffect_motionBlur.enabled = _value;
	}
}
