/*
 * Models one wall of a room and everything laid on it: it keeps the wall's transform between its
 * two Points, the tile layout root, corner-border cubes, merged tile interval lines, a private
 * orthographic camera, a generated outline mesh with hollows, and vertex edits for doors, windows
 * and end strokes. StartWallProcess runs once after the points are known, and WallProcess reruns
 * positioning, neighbor angles, length, tiles root and stroke whenever geometry changes. Resizing
 * goes through SetWallSize, which either moves one point freely in a drawn room or shifts neighbor
 * and opponent walls to absorb the change. All shared room state is reached through the Links
 * object found by name, so links must be set before most methods run. Stroke, door and window
 * edits all write into the one cached wallVertices array and push it back into the mesh.
 */
#pragma warning disable 0660, 0661
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Wall : MonoBehaviour
{
    /// <summary>
    /// Hub to the room creator, layouter, GUI, camera and settings managers; StartWallProcess fills
    /// it by looking up the GameObject named "Links", and nearly every other method dereferences
    /// it.
    /// </summary>
    public Links links;
    /// <summary>
    /// The wall spans from prevPoint to nextPoint: SetWallPosition puts the wall origin at
    /// prevPoint and aims local +z at nextPoint, so local z runs along the wall's length.
    /// </summary>
    public Point prevPoint, nextPoint;
    /// <summary>
    /// Adjacent walls in the room chain, assigned through SetPrevWall and SetNextWall and read by
    /// CheckInnerAngle to pick the inner angle.
    /// </summary>
    public Wall prevWall, nextWall;
    public WallSize wallSize;
    public Transform tilesRoot;
    public Transform tilesRoot_sideBorders;
    /// <summary>
    /// Tiles placed on this wall; scanned for corner borders, interval segments, layer changes and
    /// glue type, and entries may be null where the code checks for it.
    /// </summary>
    public List<Tile> tiles = new List<Tile>();
    /// <summary>
    /// Rebuilt from scratch by GetCornerBorderRects each time; each entry may own a trigger cube
    /// parented under tilesRoot.
    /// </summary>
    public List<CornerBorderRect> cornerBorderRects = new List<CornerBorderRect>();
    public TextMesh letter_tm;
    /// <summary>
    /// SetWallLetter picks the entry at this wall's index in the room's wall list, so only the
    /// first 17 walls get a letter and later ones print a message instead.
    /// </summary>
    string[] letters = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q" };
    public Transform wall_tr;
    /// <summary>
    /// Chooses the world axis that size changes move along: x for Horizontal walls and z for
    /// Vertical ones; it also decides which walls count as neighbors and opponents.
    /// </summary>
    public WallOrientation wallOrientation = WallOrientation.Vertical;
    public ItemArea doorArea = new ItemArea();
    public ItemArea windowArea = new ItemArea();
    public List<ItemArea> bathAreas = new List<ItemArea>();
    public List<ItemArea> boxAreas = new List<ItemArea>();
    public WallOrder wallOrder;
    /// <summary>
    /// Among walls of the same orientation, equal isMirror makes two walls neighbors and different
    /// isMirror makes them opponents; it also decides whether growth moves nextPoint or prevPoint.
    /// </summary>
    public bool isMirror, isInvisible;
    public WallInnerAngle innerAngle;
    /// <summary>
    /// Base length returned by GetWallLength_base; it comes from localScale.z for box walls and
    /// from the distance between the points when the mesh is generated.
    /// </summary>
    public float inSize;
    public bool isFloor, isTopFloor; // размерная точка на полу


    public float tilesRoot_xMin, tilesRoot_yMin, tilesRoot_xMax, tilesRoot_yMax, tilesRoot_width, tilesRoot_height;
    public float tilesRoot_sideBorders_xMin, tilesRoot_sideBorders_yMin, tilesRoot_sideBorders_xMax, tilesRoot_sideBorders_yMax, tilesRoot_sideBorders_width, tilesRoot_sideBorders_height;
    public bool tilesRootRotated;
    /// <summary>
    /// tilesRootStartAngle is captured only when the root rotation is reset, while
    /// tilesRootCurrentAngle is refreshed on every SetTilesRootPosition call.
    /// </summary>
    public float tilesRootCurrentAngle, tilesRootStartAngle;
    public Vector3[] screenPoints;
    public Line[] screenLines;
    public float lastTimeEditSize;


    public MeshFilter meshFilter;
    public Collider extraCollider;
    public Transform intervalLinesRoot;
    public bool allow_01, allowDrawLines;


    /// <summary>
    /// Full length and height recorded at the end of the last SetTilesRootPosition; the next call
    /// without reset shifts all tiles by half the difference.
    /// </summary>
    float oldSize, oldHeight;

    public bool isMiniWall;
    /// <summary>
    /// Mini walls with index 4 or 5 get their tiles root pitched about x instead of turned about y.
    /// </summary>
    public int miniWallIndex;
    public Item miniWall_item;

    /// <summary>
    /// Created on demand by CreateWallCamera and left disabled, so it draws only when
    /// UpdateWallCamera calls Render explicitly; wallRT is discarded by DeleteWallRT.
    /// </summary>
    public Camera wallCamera;
    public RenderTexture wallRT;


    public bool isGeneratedMesh;
    public Mesh generatedMesh;
    /// <summary>
    /// Clamped to 0.1..5 by SetSpecialHeight and used as the wall height in Kitchen mode.
    /// </summary>
    public float specialHeight; // только для кухни
    public BoxCollider wallCollider;
    public Vector2 mousePositionInRT;
    public Rect wallRectInViewport;
    public Vector3[] wallVerts;

    /// <summary>
    /// Set to true by SetSpecialHeight; nothing in this class clears it.
    /// </summary>
    public bool enteredHeight_needReset;

    public bool onMouseOver;
    public Color tilesIntervalColor;
    /// <summary>
    /// Gap between adjacent tiles, used as the offset in corner-border adjacency tests and as
    /// padding on each side of corner cubes.
    /// </summary>
    public float tilesInterval;
    public LayoutOrientation layoutOrientation;


    #region lists (doors, windows, etc)

    /// <summary>
    /// Cached copy of the mesh vertices; the index lists below point into it, and the Set methods
    /// edit it and assign it back to the mesh, so a Get method must have filled it first.
    /// </summary>
    public Vector3[] wallVertices = new Vector3[0];

    public List<Item> doors = new List<Item>();
    public List<Item> windows = new List<Item>();

    /// <summary>
    /// Door edit indices filled by GetVerticesForDoorBoolean: the door-top vertices and the left
    /// and right jamb vertices.
    /// </summary>
    public List<int> verticesForChangeHeight_forDoor = new List<int>();
    public List<int> verticesForChangeWidth_left_forDoor = new List<int>();
    public List<int> verticesForChangeWidth_right_forDoor = new List<int>();

    /// <summary>
    /// Window edit indices filled by GetVerticesForWindowBoolean for the bottom and top sill lines
    /// and the left and right sides.
    /// </summary>
    public List<int> verticesForChangeBottomLevel_forWindow = new List<int>();
    public List<int> verticesForChangeTopLevel_forWindow = new List<int>();
    public List<int> verticesForChangeWidth_left_forWindow = new List<int>();
    public List<int> verticesForChangeWidth_right_forWindow = new List<int>();

    /// <summary>
    /// Stroke indices filled by GetVerticesForStroke: left and right hold back-face corner vertices
    /// at each end, back and front hold every vertex on each face.
    /// </summary>
    public List<int> verticesForStroke_left = new List<int>();
    public List<int> verticesForStroke_right = new List<int>();
    public List<int> verticesForStroke_front = new List<int>();
    public List<int> verticesForStroke_back = new List<int>();

    public List<Panno> pannos = new List<Panno>();
    public List<GameObject> intervalLines = new List<GameObject>();
    public List<BorderRow> borderRows = new List<BorderRow>();
    public List<BorderCross> borderCrosses = new List<BorderCross>();
    public List<SegmentForIntervals> intervalSegments = new List<SegmentForIntervals>();

    public WallThickness wallThickness = WallThickness.Standart;
    /// <summary>
    /// Openings or bumps along the wall outline; GenerateMesh reads them, sorted by side and
    /// position, to build the polygon.
    /// </summary>
    public List<Hollow> hollows = new List<Hollow>();
    public List<Vector3> pointsForCrop = new List<Vector3>();
    /// <summary>
    /// World positions of the four outer rectangle corners, refilled on every GenerateMesh call.
    /// </summary>
    public List<Vector3> wallVerticesInWorld = new List<Vector3>();


    #endregion
    public string enteredHeight_kitchen = string.Empty;


    /// <summary>
    /// Thin bars outlining one selected tile; CreateFrameLinesForTile clears these on every wall
    /// before building new ones, so at most one tile is framed at a time.
    /// </summary>
    List<GameObject> frameLines = new List<GameObject>();


    #region main

    /// <summary>
    /// The letter TextMesh is parented under links.lettersRoot rather than under the wall, so it
    /// would outlive the wall unless destroyed here.
    /// </summary>
    void OnDestroy()
    {
        if (letter_tm)
            Destroy(letter_tm.gameObject);
    }


    /// <summary>
    /// Each frame re-fits the camera size and culling mask without moving it; in the kitchen
    /// wall-tuning step this also triggers a render.
    /// </summary>
    void Update()
    {
        UpdateWallCamera(false);
    }

    #endregion

    #region  public

    /// <summary>
    /// One-time setup. Positioning must come first because CalculateInSize reads localScale.z set
    /// by SetWallPosition, and GetVerticesForStroke caches the vertex indices that later
    /// SetVerticesForStroke calls rely on. Mini walls skip positioning and the letter. The camera
    /// is created last because UpdateWallCamera reads the finished sizes.
    /// </summary>
    public void StartWallProcess()
    {
        this.links = GameObject.Find("Links").GetComponent<Links>();
        if (isMiniWall == false)
        {
            SetWallPosition(true);
            if(isFloor == false)
            {
                CalculateInSize();
                GetVerticesForStroke();
                CreateWallLetter();
            }
        }
        else
        {
            CalculateInSize();
            GetVerticesForStroke();
        }
        CreateWallCamera();
    }


    /// <summary>
    /// Refresh after any geometry change, in a fixed order: place the wall, recompute the inner
    /// angle, update size labels, then for non-floor walls recompute length, move the tiles root
    /// and reapply the stroke. Passing true resets the tiles root roll and skips shifting tiles.
    /// </summary>
    public void WallProcess(bool _needResetTilesRootRotation)
    {
        if (isMiniWall == false)
        {
            SetWallPosition(false);
            GetNeighbors(this);
            CheckInnerAngle();
            wallSize.TuneVisiblitySizes();
            if (isFloor == false)
            {
                CalculateInSize();
                SetTilesRootPosition(_needResetTilesRootRotation);
                SetVerticesForStroke();
            }
        }
        else
        {
            SetTilesRootPosition(_needResetTilesRootRotation);
        }
        UpdateWallCamera(true);
    }

    /// <summary>
    /// Box walls are scaled along z to their length, so localScale.z is the length; a
    /// generated-mesh wall outside Bathroom mode keeps the inSize that SetWallPosition computed
    /// from the point distance.
    /// </summary>
    public void CalculateInSize()
    {
        if (links.roomCreator.roomMode == RoomMode.Bathroom || isGeneratedMesh == false)
            inSize = transform.localScale.z;
    }

    /// <summary>
    /// Does nothing unless both points exist. Height comes from GetWallHeight_base and length from
    /// the distance between the points. A generated-mesh wall keeps unit scale because its mesh
    /// already carries real dimensions.
    /// </summary>
    public void SetWallPosition(bool _firstIteration)
    {
        if (prevPoint && nextPoint)
        {
            float size_y = GetWallHeight_base();
            float size_z = Vector3.Distance(prevPoint.transform.position, nextPoint.transform.position);

            if (isGeneratedMesh)
            {
                transform.localScale = Vector3.one;
                inSize = size_z;
            }
            else
            {
                // Scale holds thickness, height and length; for example points 3 apart with height
                // 2.7 give (wallsWidth, 2.7, 3).
                transform.localScale = new Vector3(links.roomCreator.wallsWidth, size_y, size_z);
            }


            // The first call repeats the place-and-aim step five times, later calls run it once.
            int iterations = 1;
            if (_firstIteration)
                iterations = 5;
            for (int n = 0; n < iterations; n++)
            {
                // y is forced to 0 for both the origin and the aim target, so the wall sits on the
                // floor and LookAt only turns it about the vertical axis.
                transform.position = new Vector3(prevPoint.transform.position.x, 0, prevPoint.transform.position.z);
                transform.LookAt(new Vector3(nextPoint.transform.position.x, 0, nextPoint.transform.position.z));
            }
        }
    }

    /// <summary>
    /// Only runs before the room is drawn and when both adjacent walls exist. If the walls on
    /// either side match in orientation and mirror flag, this wall alternates against prevWall: a
    /// previous End gives this wall Start, anything else gives End; otherwise the angle is None.
    /// </summary>
    public void CheckInnerAngle()
    {
        if (prevWall == null || nextWall == null || links.roomCreator.roomDrawed)
            return;

        if (prevWall.wallOrientation == nextWall.wallOrientation && prevWall.isMirror == nextWall.isMirror)
        {
            if (prevWall.innerAngle != WallInnerAngle.End)
                innerAngle = WallInnerAngle.End;
            else
                innerAngle = WallInnerAngle.Start;
        }
        else
        {
            innerAngle = WallInnerAngle.None;
        }
    }

    /// <summary>
    /// Centers the tiles root on the full wall face: full position plus half the full length along
    /// forward and half the full height along up, with the side-borders root kept at the same pose.
    /// </summary>
    public void SetTilesRootPosition(bool _needResetTilesRootRotation)
    {
        Vector3 targetPos = GetWallPosition_full();
        targetPos += transform.forward * GetWallLength_full() / 2f;
        targetPos += transform.up * GetWallHeight_full() / 2f;

        tilesRoot.position = tilesRoot_sideBorders.position = targetPos;


        // Regular walls turn the root 270 degrees about y from the wall's yaw; mini walls 4 and 5
        // pitch it by +270 or -270 degrees about x instead.
        Vector3 targetRotation = Vector3.zero;

        if (isMiniWall && miniWallIndex == 4)
            targetRotation = transform.eulerAngles + new Vector3(270f, 0, 0);
        else if (isMiniWall && miniWallIndex == 5)
            targetRotation = transform.eulerAngles + new Vector3(-270f, 0, 0);
        else
            targetRotation = transform.eulerAngles + new Vector3(0, 270f, 0);


        // Without a reset the current roll about z is carried over, so a rotated layout keeps its
        // rotation when the wall is moved.
        if (_needResetTilesRootRotation == false)
            targetRotation.z = tilesRoot.eulerAngles.z;

        tilesRoot.eulerAngles = tilesRoot_sideBorders.eulerAngles = targetRotation;

        if (_needResetTilesRootRotation)
            tilesRootStartAngle = tilesRoot.localEulerAngles.z;


        tilesRootCurrentAngle = tilesRoot.localEulerAngles.z;


        if (_needResetTilesRootRotation)
            tilesRootRotated = false;

        // The root center moves by half of any size change, so tiles are shifted back by the same
        // half to stay put relative to the wall start; for example growing from 2 to 3 gives
        // deltaX = (3 - 2) * -0.5 = -0.5. On the reset path oldSize is ignored, so the first call
        // does not depend on it.
        if (_needResetTilesRootRotation == false)
        {
            float deltaX = GetWallLength_full() - oldSize;
            float deltaY = GetWallHeight_full() - oldHeight;
            deltaX *= -0.5f;
            deltaY *= -0.5f;

            links.layouter.MoveAllTiles(new Vector2(deltaX, deltaY), this, false);
        }

        links.layouter.SetTilesRootLimits(this);


        oldSize = GetWallLength_full();
        oldHeight = GetWallHeight_full();
    }

    /// <summary>
    /// Free resize used once the room is drawn: the target is clamped between the door minimum (or
    /// minLengthOfWall when there are no doors) and maxLengthOfSide, and only nextPoint moves,
    /// along the wall's forward direction.
    /// </summary>
    public void SetWallSize_drawed(float _targetSize)
    {
        float targetMax = links.roomCreator.maxLengthOfSide;

        float doorsWidth = doors.Count > 0 ? GetDoorsWidth() : links.roomCreator.minLengthOfWall;
        float minSize_default = links.roomCreator.minLengthOfWall;

        float minTarget = doors.Count > 0 ? doorsWidth : minSize_default;

        _targetSize = Mathf.Clamp(_targetSize, minTarget, targetMax);

        float deltaSize = _targetSize - GetWallLength_base();

        // Example: base length 3.00 and target 3.456 give delta 0.456, so nextPoint moves 0.456
        // along forward and its x and z are then rounded to two decimal places.
        Vector3 targetPos = nextPoint.transform.position + ((transform.forward).normalized * deltaSize);
        targetPos.y = nextPoint.transform.position.y;
        targetPos.x = (float)Math.Round(targetPos.x, 2);
        targetPos.z = (float)Math.Round(targetPos.z, 2);
        nextPoint.transform.position = targetPos;


        // Both walls that share the moved point are re-seated so neither keeps its old length or
        // angle.
        if (nextPoint.prevWall)
            nextPoint.prevWall.SetWallPosition(true);


        if (nextPoint.nextWall)
            nextPoint.nextWall.SetWallPosition(true);


        // While the drawing UI is open the whole room is refreshed in order: wall transforms,
        // size, door and window widgets, point offsets, strokes, then floors. Strokes must follow
        // GetOffsets because SetVerticesForStroke reads the points' offsetNext and offsetPrev.
        if (links.guiManager.onDrawRoom)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
                wall.WallProcess(false);

            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.wallSize.WallSizeProcess();
                foreach (Item item in wall.doors)
                    item.doorSize.DoorSizeProcess();
                foreach (Item item in wall.windows)
                    item.windowSize.WindowSizeProcess(wall);
            }

            foreach (Point point in links.roomCreator.roomPoints)
                point.GetOffsets();

            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
                wall.SetVerticesForStroke();


            if (links.roomCreator.roomCreated)
            {
                if (links.roomCreator.floor)
                    links.roomCreator.UpdateFloors();
                else
                    links.roomCreator.CreateFloors();

                if (links.roomCreator.floor)
                    links.roomCreator.floor.FloorProcess(false);
            }

        }


        links.general.SetNeedResetLayout(true, true);


        // Desktop and Mobile modes pass false to UpdateAllVisualSizes; every other mode passes
        // true.
        if (links.guiManager.guiMode == GUIMode.Desktop ||
            links.guiManager.guiMode == GUIMode.Mobile)
            links.cameraManager.UpdateAllVisualSizes(false);
        else
            links.cameraManager.UpdateAllVisualSizes(true);
    }

    /// <summary>
    /// Resize for a room that is not drawn freely: parallel walls are moved so the outline stays
    /// closed. Walls with isFinished set are treated as fixed and the others absorb the change;
    /// this wall is marked finished at the end.
    /// </summary>
    public void SetWallSize(float _targetSize)
    {
        if (links.roomCreator.roomDrawed)
        {
            SetWallSize_drawed(_targetSize);
            return;
        }


        // Despite its name, this flag stays true only when every opponent is already finished and
        // turns false as soon as one opponent is unfinished.
        bool wallSizeIsNotFinished_opponents = true;
        // определяем, у каких наших противоположных стен размер не выставлен(противоположные - )
        foreach (Wall w in GetOpponents(this))
        {
            if (w.wallSize.isFinished == false)
                wallSizeIsNotFinished_opponents = false;
        }


        // Likewise true only when every neighbor is finished.
        bool wallSizeIsNotFinished_neighbors = true;
        foreach (Wall w in GetNeighbors(this))
        {
            if (w.wallSize.isFinished == false)
                wallSizeIsNotFinished_neighbors = false;
        }

        // When every parallel wall is already fixed, the opponent with the smallest
        // lastTimeEditSize is unlocked so there is a wall to absorb the change, and the opponent
        // flag is cleared to match.
        if (wallSizeIsNotFinished_opponents && wallSizeIsNotFinished_neighbors)
        {
            Wall wallToResetFinish = null;
            float minLastTime = Mathf.Infinity;
            foreach (Wall w in GetOpponents(this))
            {
                if (w.lastTimeEditSize < minLastTime)
                {
                    wallToResetFinish = w;
                    minLastTime = w.lastTimeEditSize;
                }
            }

            if (wallToResetFinish)
            {
                wallToResetFinish.wallSize.isFinished = false;
                wallSizeIsNotFinished_opponents = false;
            }
        }



        // определить крайние величины________________________________ 
        float neibShrtstCombined_sumA = 0, neibShrtstCombined_sumB = 0, neibShrtstCombined_sumC = 0;  // суммарное укорочение смежных стен
        // Only when all neighbors are fixed and some opponent is free: sumA totals the opponents'
        // minimum lengths (door minimum or minLengthOfWall), sumB their current lengths, and sumC
        // the total they can still shrink. Otherwise sumC stays 0.
        if (wallSizeIsNotFinished_neighbors && wallSizeIsNotFinished_opponents == false)
        {
            foreach (Wall w in GetOpponents(this))
            {
                neibShrtstCombined_sumA += w.doors.Count > 0 ? w.GetDoorsWidth() : links.roomCreator.minLengthOfWall;
                neibShrtstCombined_sumB += w.GetWallLength_base();
            }
        }
        neibShrtstCombined_sumC = neibShrtstCombined_sumB - neibShrtstCombined_sumA;


        float minSize_doors = doors.Count > 0 ? GetDoorsWidth() : links.roomCreator.minLengthOfWall;
        // With opponent slack, this wall may not shrink by more than that slack. Example: length
        // 4, opponents total 4 with minimums 1.5, so sumC = 2.5 and minForThis = max(door minimum,
        // 1.5). With sumC = 0 only the door minimum applies.
        float minForThis = Mathf.Max(minSize_doors, neibShrtstCombined_sumC == 0 ? 0 : GetWallLength_base() - neibShrtstCombined_sumC);


        float neibLong1 = Mathf.Infinity;
        float neibLong2 = Mathf.Infinity;
        float summary_3 = 0;
        foreach (Wall w in GetNeighbors(this))
        {
            if (w != this)
                summary_3 += w.GetWallLength_base();
        }
        // Upper bound from the room size: maxLengthOfSide minus the neighbors' lengths; for
        // example max 10 with neighbors of 3 and 2 gives 5.
        neibLong1 = links.roomCreator.maxLengthOfSide - summary_3;


        // When all opponents are fixed, unfinished neighbors are counted at their minimum length,
        // because they are the ones that will shrink.
        if (wallSizeIsNotFinished_opponents)
        {
            float summary_4 = 0;
            foreach (Wall w in GetNeighbors(this))
                summary_4 += w.wallSize.isFinished ? w.GetWallLength_base() : (w.doors.Count > 0 ? w.GetDoorsWidth() : links.roomCreator.minLengthOfWall);
            neibLong2 = (links.roomCreator.maxLengthOfSide - summary_4);
        }

        float targetMax = Mathf.Min(neibLong1, neibLong2);
        _targetSize = Mathf.Clamp(_targetSize, minForThis, targetMax);


        // Only the magnitude of the change goes into the vector, placed on x for Horizontal walls
        // and on z for Vertical ones; each branch picks the sign with += or -=.
        Vector3 delta = wallOrientation == WallOrientation.Horizontal ? new Vector3(Mathf.Abs(_targetSize - GetWallLength_base()), 0, 0) : new Vector3(0, 0, Mathf.Abs(_targetSize - GetWallLength_base()));
        // Shrinking. If some neighbor is still free, one neighbor grows by the same amount;
        // otherwise the walls beyond this one slide back and opponents shrink.
        if (_targetSize < GetWallLength_base()) // уменьшилась длина основной 
        {
            if (wallSizeIsNotFinished_neighbors == false)
            {
                // Mode 0 considers only unfinished neighbors and skips the length check, first
                // requiring one that touches this wall's ends and then accepting any. Because this
                // branch needs an unfinished neighbor, the second call always finds one.
                Wall wallForScaleByDecrease = GetNeighborForScaleByDecreaseOrIncrease(this, 0, false); // не смежно


                if (wallForScaleByDecrease == null)
                    wallForScaleByDecrease = GetNeighborForScaleByDecreaseOrIncrease(this, 0, true); // смежно


                // A parallel wall lying between the two is translated whole, so it keeps its
                // length while the gap around it changes.
                Wall wallBetweenTwoWalls = GetNeighborBetweenWalls(this, wallForScaleByDecrease);

                // The four branches differ only by axis, mirror flag and which side the chosen
                // neighbor lies on; in each, the shared side of this wall and of the neighbor
                // moves by delta, so one shrinks as much as the other grows.
                if (wallOrientation == WallOrientation.Horizontal)
                {
                    if (isMirror == false)
                    {
                        if (wallForScaleByDecrease.wall_tr.position.x > wall_tr.position.x)
                        {
                            wallForScaleByDecrease.prevPoint.transform.position -= delta;
                            nextPoint.transform.position -= delta;


                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= delta;
                                wallBetweenTwoWalls.nextPoint.transform.position -= delta;
                            }
                        }
                        else
                        {
                            wallForScaleByDecrease.nextPoint.transform.position += delta;
                            prevPoint.transform.position += delta;


                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += delta;
                                wallBetweenTwoWalls.nextPoint.transform.position += delta;
                            }
                        }
                    }
                    else
                    {
                        if (wallForScaleByDecrease.wall_tr.position.x > wall_tr.position.x)
                        {
                            wallForScaleByDecrease.nextPoint.transform.position -= delta;
                            prevPoint.transform.position -= delta;


                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += delta;
                                wallBetweenTwoWalls.nextPoint.transform.position += delta;
                            }
                        }
                        else
                        {
                            wallForScaleByDecrease.prevPoint.transform.position += delta;
                            nextPoint.transform.position += delta;


                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += delta;
                                wallBetweenTwoWalls.nextPoint.transform.position += delta;
                            }
                        }
                    }
                }
                else
                {
                    if (isMirror == false)
                    {
                        if (wallForScaleByDecrease.wall_tr.position.z > wall_tr.position.z)
                        {
                            wallForScaleByDecrease.prevPoint.transform.position -= delta;
                            nextPoint.transform.position -= delta;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= delta;
                                wallBetweenTwoWalls.nextPoint.transform.position -= delta;
                            }
                        }
                        else
                        {
                            wallForScaleByDecrease.nextPoint.transform.position += delta;
                            prevPoint.transform.position += delta;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += delta;
                                wallBetweenTwoWalls.nextPoint.transform.position += delta;
                            }
                        }
                    }
                    else
                    {
                        if (wallForScaleByDecrease.wall_tr.position.z > wall_tr.position.z)
                        {
                            wallForScaleByDecrease.nextPoint.transform.position -= delta;
                            prevPoint.transform.position -= delta;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= delta;
                                wallBetweenTwoWalls.nextPoint.transform.position -= delta;
                            }
                        }
                        else
                        {
                            wallForScaleByDecrease.prevPoint.transform.position += delta;
                            nextPoint.transform.position += delta;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += delta;
                                wallBetweenTwoWalls.nextPoint.transform.position += delta;
                            }
                        }
                    }
                }
            }
            else
            {
                // All neighbors are fixed: walls further along the axis slide back by delta, and
                // this wall's far end follows (nextPoint, or prevPoint when mirrored).
                List<Wall> neighborsForMove = GetNeighborsForMoveByDecrease(this);
                foreach (Wall w in neighborsForMove)
                {
                    w.prevPoint.transform.position -= delta;
                    w.nextPoint.transform.position -= delta;
                }

                if (isMirror == false)
                    nextPoint.transform.position -= delta;
                else
                    prevPoint.transform.position -= delta;


                // The shrink is spread over opponents: each gives at most its length minus
                // minLengthOfWall. Example: delta 1.0 with opponents of 1.4 and 2.0 and minimum
                // 0.5: the first gives 0.9, the second 0.1.
                float deltaN = wallOrientation == WallOrientation.Horizontal ? delta.x : delta.z;
                while (GetOpponentForScaleByDecrease(this) != null && deltaN > 0)
                {
                    Wall opponent = GetOpponentForScaleByDecrease(this);
                    float curDelta = Mathf.Min(deltaN, opponent.GetWallLength_base() - links.roomCreator.minLengthOfWall);
                    deltaN -= curDelta;
                    Vector3 deltaOp = wallOrientation == WallOrientation.Horizontal ? new Vector3(curDelta, 0, 0) : new Vector3(0, 0, curDelta);
                    if (opponent.isMirror == false)
                        opponent.nextPoint.transform.position -= deltaOp;
                    else
                        opponent.prevPoint.transform.position -= deltaOp;


                    List<Wall> neighborsForMove_op = GetNeighborsForMoveByDecrease(opponent);
                    foreach (Wall w in neighborsForMove_op)
                    {
                        w.prevPoint.transform.position -= deltaOp;
                        w.nextPoint.transform.position -= deltaOp;
                        w.WallProcess(false);
                    }

                    // WallProcess refreshes the opponent's inSize; without it GetWallLength_base
                    // would report the old length and the same opponent would be chosen again.
                    opponent.WallProcess(false);
                }
            }

        }
        else if (wallSizeIsNotFinished_opponents == false) // увеличилась длина основной
        {
            List<Wall> nfmbi = GetNeighborsForMoveByIncrease(this);
            foreach (Wall w in nfmbi)
            {
                w.prevPoint.transform.position += delta;
                w.nextPoint.transform.position += delta;
            }

            if (isMirror == false)
            {
                nextPoint.transform.position += delta;
            }
            else
            {
                prevPoint.transform.position += delta;
            }

            // Picks the free opponent with the largest coordinate; an unfinished opponent exists
            // in this branch, so the result is non-null.
            Wall opponent = GetOpponentForScaleByIncrease(this);


            List<Wall> nfmbi_3 = GetNeighborsForMoveByIncrease(opponent);
            foreach (Wall w in nfmbi_3)
            {
                w.prevPoint.transform.position += delta;
                w.nextPoint.transform.position += delta;
            }


            if (opponent.isMirror == false)
            {
                opponent.nextPoint.transform.position += delta;
            }
            else
            {
                opponent.prevPoint.transform.position += delta;
            }
        }
        else
        {
            float deltaN = wallOrientation == WallOrientation.Horizontal ? delta.x : delta.z;
            while (GetNeighborForScaleByDecreaseOrIncrease(this, 1, true) != null && deltaN > 0)
            {
                Wall neighborsForScale = GetNeighborForScaleByDecreaseOrIncrease(this, 1, true);
                float curDelta = Mathf.Min(deltaN, neighborsForScale.GetWallLength_base() - links.roomCreator.minLengthOfWall);
                deltaN -= curDelta;
                Vector3 deltaOp = wallOrientation == WallOrientation.Horizontal ? new Vector3(curDelta, 0, 0) : new Vector3(0, 0, curDelta);

                Wall wallBetweenTwoWalls = GetNeighborBetweenWalls(this, neighborsForScale);

                if (wallOrientation == WallOrientation.Horizontal)
                {
                    if (neighborsForScale.isMirror == false)
                    {
                        if (neighborsForScale.wall_tr.position.x > wall_tr.position.x)
                        {
                            neighborsForScale.prevPoint.transform.position += deltaOp;
                            nextPoint.transform.position += deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position += deltaOp;
                            }
                        }
                        else
                        {
                            neighborsForScale.nextPoint.transform.position -= deltaOp;
                            prevPoint.transform.position -= deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position -= deltaOp;
                            }
                        }
                    }
                    else
                    {
                        if (neighborsForScale.wall_tr.position.x > wall_tr.position.x)
                        {
                            neighborsForScale.nextPoint.transform.position += deltaOp;
                            prevPoint.transform.position += deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position += deltaOp;
                            }
                        }
                        else
                        {
                            neighborsForScale.prevPoint.transform.position -= deltaOp;
                            nextPoint.transform.position -= deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position -= deltaOp;
                            }
                        }
                    }
                }
                else
                {
                    if (neighborsForScale.isMirror == false)
                    {
                        if (neighborsForScale.wall_tr.position.z > wall_tr.position.z)
                        {
                            neighborsForScale.prevPoint.transform.position += deltaOp;
                            nextPoint.transform.position += deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position += deltaOp;
                            }
                        }
                        else
                        {
                            neighborsForScale.nextPoint.transform.position -= deltaOp;
                            prevPoint.transform.position -= deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position -= deltaOp;
                            }
                        }
                    }
                    else
                    {
                        if (neighborsForScale.wall_tr.position.z > wall_tr.position.z)
                        {
                            neighborsForScale.nextPoint.transform.position += deltaOp;
                            prevPoint.transform.position += deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position += deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position += deltaOp;
                            }
                        }
                        else
                        {
                            neighborsForScale.prevPoint.transform.position -= deltaOp;
                            nextPoint.transform.position -= deltaOp;

                            if (wallBetweenTwoWalls != null)
                            {
                                wallBetweenTwoWalls.prevPoint.transform.position -= deltaOp;
                                wallBetweenTwoWalls.nextPoint.transform.position -= deltaOp;
                            }
                        }
                    }
                }


                // Refreshing the shrunk neighbor updates its inSize so the next loop pass sees its
                // new length.
                neighborsForScale.WallProcess(false);
            }
        }



        // From now on other walls' resizes treat this wall as fixed.
        wallSize.isFinished = true;
    }

    /// <summary>
    /// Example: 7 is stored as 5 and 0.05 as 0.1.
    /// </summary>
    public void SetSpecialHeight(float _value)
    {
        specialHeight = Mathf.Clamp(_value, 0.1f, 5);
        enteredHeight_needReset = true;
    }

    #endregion


    #region wall letter

    /// <summary>
    /// The label starts hidden and lives under links.lettersRoot, named after this wall so it can
    /// be traced back to it.
    /// </summary>
    void CreateWallLetter()
    {
        letter_tm = Instantiate(links.letter_tm_pr).GetComponent<TextMesh>();
        letter_tm.gameObject.SetActive(false);
        letter_tm.transform.parent = links.lettersRoot;
        letter_tm.name = "letter_" + gameObject.name;
    }


    /// <summary>
    /// Needs the prefab's background child; without one it returns. The letter is this wall's
    /// position in the room's wall list, for example the third wall gets "c".
    /// </summary>
    public void SetWallLetter(bool _isFloor)
    {
        if (letter_tm.transform.childCount == 0)
            return;

        int indexOfThisWall = links.roomCreator.GetWalls(GetWallsMode.Walls).IndexOf(this);

        if (letters.Length < indexOfThisWall + 1)
        {
            print("letters.Length too small");
            return;
        }
        letter_tm.text = letters[indexOfThisWall];
        Transform letter_tr = letter_tm.transform;


        Transform letter_bg_tr = letter_tm.transform.GetChild(0);

        // On the wall the label sits at the wall's midpoint slightly below floor level, background
        // hidden, turned like the tiles root.
        if (_isFloor == false)
        {
            letter_bg_tr.GetComponent<Renderer>().enabled = false;
            letter_tm.fontSize = 64;
            letter_tr.position = transform.position;
            letter_tr.position += transform.forward * transform.localScale.z / 2;
            letter_tr.position += new Vector3(0, -0.06f, 0);
            letter_tr.eulerAngles = transform.eulerAngles + new Vector3(0, 270, 0);
        }
        // On the floor plan the label takes the floor's layer so the floor camera sees it, shows
        // its background, and lies flat at height 1, rotated to face straight up.
        if (_isFloor)
        {
            letter_tm.gameObject.layer = links.roomCreator.floor.gameObject.layer;
            letter_bg_tr.gameObject.layer = links.roomCreator.floor.gameObject.layer;

            letter_bg_tr.GetComponent<Renderer>().enabled = true;
            letter_bg_tr.localScale = new Vector3(0.21f, 0.21f, 0.01f);
            letter_bg_tr.localPosition = new Vector3(0, -0.135f, 0.05f);
            letter_tm.fontSize = 32;
            letter_tm.anchor = TextAnchor.UpperCenter;

            letter_tr.position = transform.position;
            letter_tr.position += transform.forward * (transform.localScale.z / 2);
            // Vertical walls get two forward nudges that add up to 0.082 plus a sideways 0.15;
            // horizontal walls get 0.095 sideways, or 0.255 when mirrored.
            if (wallOrientation == WallOrientation.Vertical)
                letter_tr.position += Vector3.forward * 0.017f;

            if (wallOrientation == WallOrientation.Vertical)
                letter_tr.position += Vector3.forward * 0.065f;
            float delta = 0;
            if (wallOrientation == WallOrientation.Vertical)
                delta = 0.15f;

            if (wallOrientation == WallOrientation.Horizontal)
            {
                if (isMirror == false)
                    delta = 0.095f;
                else
                    delta = 0.255f;
            }

            letter_tr.position += transform.right * delta;




            Vector3 pos = letter_tr.position;
            pos.y = 1;
            letter_tr.position = pos;



            letter_tr.eulerAngles = new Vector3(90, 0, 0);
        }
    }

    #endregion


    #region tile frames

    /// <summary>
    /// Returns the first tile whose rectangle strictly contains the point, or null; a point exactly
    /// on an edge matches no tile. A zero originalPosition is read as unset and the transform's
    /// local position is used instead.
    /// </summary>
    Tile GetTileByCoordinates(float _x, float _y, List<Tile> _tiles)
    {
        foreach (Tile tile in _tiles)
        {
            Vector3 localPos = tile.originalPosition == Vector3.zero ? tile.transform.localPosition : tile.originalPosition;
            float xMin = localPos.x;
            float xMax = xMin + tile.tic.ticSize.x;
            float yMin = localPos.y;
            float yMax = yMin + tile.tic.ticSize.y;

            if (_x > xMin && _x < xMax && _y > yMin && _y < yMax)
                return tile;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the little squares where a vertical single-border tile meets a horizontal one. Old
    /// cubes and every tile back-reference are removed first so no stale rect survives. Each tile
    /// pair is then classified, duplicates removed, links restored and one trigger cube built per
    /// rect.
    /// </summary>
    public void GetCornerBorderRects()
    {
        // отключаем старые коробки углов
        foreach (CornerBorderRect cbr in cornerBorderRects)
            if (cbr.cornerBorderCube != null)
                Destroy(cbr.cornerBorderCube);

        // и очищаем с них ссылки
        foreach (CornerBorderRect cbr in cornerBorderRects)
            if (cbr.parentTile != null)
                cbr.parentTile.cornerBorderRects.Clear();


        // очищаем список углов
        cornerBorderRects.Clear();

        // очищаем ссылки плиток на углы
        foreach (Tile t in tiles) // очистить с плиток ссылки на них
            t.cornerBorderRects.Clear();


        // Tile A must be a one-border, non-corner tile whose orientation is not Horizontal; tile B
        // must be a one-border, non-corner tile whose orientation is not Vertical.
        for (int i = 0; i < tiles.Count; i++)
        {
            Tile tileA = tiles[i];

            if (tileA.isOneBorder == false || tileA == null || tileA.isOneCornerBorder || tileA.tic.ticOrientation == LayoutOrientation.Horizontal)
                continue;

            for (int ii = 0; ii < tiles.Count; ii++)
            {
                Tile tileB = tiles[ii];

                if (tileB == tileA || tileB == null || tileB.isOneBorder == false || tileB.isOneCornerBorder || tileB.tic.ticOrientation == LayoutOrientation.Vertical)
                    continue;

                Vector3 localPos_tileA = tileA.originalPosition == Vector3.zero ? tileA.transform.localPosition : tileA.originalPosition;
                Vector3 localPos_tileB = tileB.originalPosition == Vector3.zero ? tileB.transform.localPosition : tileB.originalPosition;

                Vector3 sizeA = tileA.tic.ticSize;
                Vector3 sizeB = tileB.tic.ticSize;


                float A_xMin = localPos_tileA.x;
                float A_xMax = A_xMin + sizeA.x;
                float A_yMin = localPos_tileA.y;
                float A_yMax = A_yMin + sizeA.y;

                float B_xMin = localPos_tileB.x;
                float B_xMax = B_xMin + sizeB.x;
                float B_yMin = localPos_tileB.y;
                float B_yMax = B_yMin + sizeB.y;

                // Sixteen tests compare A's and B's edges, with or without the tile gap, using
                // Tools.Apr_01. They run in order and later matches overwrite earlier ones, so the
                // highest matching index wins. Example for 0: A spans x 0..0.1 and y 0..0.3 with
                // gap 0.002, B starts at x 0.102 and y 0.302, so B sits past A's top-right corner.
                int relationIndex = -1;

                if (Tools.Apr_01(A_xMax + tilesInterval, B_xMin) &&
                    Tools.Apr_01(A_yMax + tilesInterval, B_yMin))
                    relationIndex = 0;

                if (Tools.Apr_01(A_xMin, B_xMin) &&
                    Tools.Apr_01(A_yMax + tilesInterval, B_yMin))
                    relationIndex = 1;

                if (Tools.Apr_01(A_xMax + tilesInterval, B_xMin) &&
                    Tools.Apr_01(A_yMax, B_yMax))
                    relationIndex = 2;

                if (Tools.Apr_01(A_xMin + tileA.tic.ticSize.x, B_xMax) &&
                    Tools.Apr_01(A_yMax, B_yMax))
                    relationIndex = 3;

                if (Tools.Apr_01(A_xMin - tilesInterval, B_xMax) &&
                    Tools.Apr_01(A_yMax + tilesInterval, B_yMin))
                    relationIndex = 4;

                if (Tools.Apr_01(A_xMin + tileA.tic.ticSize.x, B_xMax) &&
                    Tools.Apr_01(A_yMax + tilesInterval, B_yMin))
                    relationIndex = 5;

                if (Tools.Apr_01(A_xMin - tilesInterval, B_xMax) &&
                    Tools.Apr_01(A_yMax, B_yMax))
                    relationIndex = 6;

                if (Tools.Apr_01(A_xMin, B_xMin) &&
                    Tools.Apr_01(A_yMax, B_yMax))
                    relationIndex = 7;

                if (Tools.Apr_01(A_xMax + tilesInterval, B_xMin)
                   && Tools.Apr_01(A_yMin - tilesInterval, B_yMax))
                    relationIndex = 8;

                if (Tools.Apr_01(A_xMin, B_xMin) &&
                    Tools.Apr_01(A_yMin - tilesInterval, B_yMax))
                    relationIndex = 9;

                if (Tools.Apr_01(A_xMax + tilesInterval, B_xMin) &&
                    Tools.Apr_01(A_yMin, B_yMin))
                    relationIndex = 10;

                if (Tools.Apr_01(A_xMin + tileA.tic.ticSize.x, B_xMax) &&
                    Tools.Apr_01(A_yMin, B_yMin))
                    relationIndex = 11;

                if (Tools.Apr_01(A_xMin - tilesInterval, B_xMax) &&
                    Tools.Apr_01(A_yMin - tilesInterval, B_yMax))
                    relationIndex = 12;

                if (Tools.Apr_01(A_xMin + tileA.tic.ticSize.x, B_xMax) &&
                    Tools.Apr_01(A_yMin - tilesInterval, B_yMax))
                    relationIndex = 13;

                if (Tools.Apr_01(A_xMin - tilesInterval, B_xMax) &&
                    Tools.Apr_01(A_yMin, B_yMin))
                    relationIndex = 14;

                if (Tools.Apr_01(A_xMin, B_xMin) &&
                    Tools.Apr_01(A_yMin, B_yMin))
                    relationIndex = 15;


                if (relationIndex == -1)
                    continue;



                // The rect always spans A's x range and B's y range; only the owning tile and the
                // corner index depend on the relation.
                float xMin = 0, xMax = 0;
                float yMin = 0, yMax = 0;

                int cornerIndex = 0;

                Tile parentTile = tileA;

                xMin = A_xMin;
                xMax = A_xMax;
                yMin = B_yMin;
                yMax = B_yMax;

                // For the diagonal relations the owner is the tile whose interior holds the rect
                // center, falling back to A when none does.
                if (relationIndex == 0 || relationIndex == 8 ||
                   relationIndex == 4 || relationIndex == 12)
                {
                    float x = xMin + ((xMax - xMin) / 2);
                    float y = yMin + ((yMax - yMin) / 2);

                    parentTile = GetTileByCoordinates(x, y, tiles);
                    if (parentTile == null)
                        parentTile = tileA;
                }
                else if (relationIndex == 1 || relationIndex == 5 || relationIndex == 9 || relationIndex == 13)
                {
                    if (tileB.parentBorder)
                        parentTile = tileB.parentBorder;
                }
                else if (relationIndex == 2 || relationIndex == 6 || relationIndex == 10 || relationIndex == 14 ||
                         relationIndex == 3 || relationIndex == 7 || relationIndex == 11 || relationIndex == 15)
                {
                    if (tileA.parentBorder)
                        parentTile = tileA.parentBorder;
                }


                // The relations are grouped into four corner indexes, 0 to 3, stored on the rect.
                if(relationIndex == 15 || relationIndex == 1 || relationIndex == 4 || relationIndex == 14)
                {
                    cornerIndex = 0;
                }
                if (relationIndex == 7 || relationIndex == 6 || relationIndex == 12 || relationIndex == 9)
                {
                    cornerIndex = 1;
                }
                if (relationIndex == 3 || relationIndex == 2 || relationIndex == 8 || relationIndex == 13)
                {
                    cornerIndex = 2;
                }
                if (relationIndex == 11 || relationIndex == 10 || relationIndex == 0 || relationIndex == 5)
                {
                    cornerIndex = 3;
                }

                

                CornerBorderRect cbr = new CornerBorderRect(xMin, xMax, yMin, yMax, parentTile);
                cbr.cornerIndex = cornerIndex;
                cornerBorderRects.Add(cbr);

                // The id ends one above the largest id on any wall, mini walls included, so ids
                // stay distinct across the room; the new rect is already in this wall's list and
                // takes part in the scan.
                int maxIndex = -1;
                foreach (Wall w in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
                {
                    foreach (CornerBorderRect cbr2 in w.cornerBorderRects)
                    {
                        if (cbr2.id >= maxIndex)
                            maxIndex = cbr2.id + 1;
                    }
                }
                cbr.id = maxIndex;
            }
        }


        // Rects with the same owning tile and matching bounds are duplicates; the later copy is
        // removed and ii steps back so the shifted next entry is still checked.
        for (int i = 0; i < cornerBorderRects.Count; i++)
        {
            CornerBorderRect cbrA = cornerBorderRects[i];
            for (int ii = 0; ii < cornerBorderRects.Count; ii++)
            {
                CornerBorderRect cbrB = cornerBorderRects[ii];


                if (i != ii && cbrA.parentTile != null && cbrB.parentTile != null && cbrA.parentTile == cbrB.parentTile &&
                    Tools.Apr_01(cbrA.xMin, cbrB.xMin) && Tools.Apr_01(cbrA.xMax, cbrB.xMax) &&
                    Tools.Apr_01(cbrA.yMin, cbrB.yMin) && Tools.Apr_01(cbrA.yMax, cbrB.yMax))
                {
                    cornerBorderRects.RemoveAt(ii);
                    ii--;



                }
            }
        }


        // заполняем ссылки
        foreach (CornerBorderRect cbr in cornerBorderRects)
            if (cbr.parentTile != null)
                cbr.parentTile.cornerBorderRects.Add(cbr);



        foreach(CornerBorderRect cbr in cornerBorderRects)
        {
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.name = "CornetBorderCube_" + gameObject.name;
            // Each cube covers the rect plus the tile gap on every side, is eight tile depths
            // thick, and sits at the rect center at the layouter's tile offset in tilesRoot's
            // local space.
            cube.transform.localScale = new Vector3(cbr.width + tilesInterval * 2, cbr.height + tilesInterval * 2, links.layouter.tileDepth * 8);
            cube.transform.parent = tilesRoot;
            Vector3 centerPoint = new Vector3(cbr.xMin + cbr.width / 2, cbr.yMin + cbr.height / 2, links.layouter.tilesOffset);
            cube.transform.localPosition = centerPoint;
            cube.transform.localEulerAngles = Vector3.zero;
            if (cbr.parentTile != null)
                cube.layer = cbr.parentTile.gameObject.layer;


            cube.GetComponent<Renderer>().material = links.layouter.cornerBorderCubeMaterial;
            cube.GetComponent<Renderer>().material.color = tilesIntervalColor;
            // Made a trigger so the cube stays clickable by raycast without physically colliding.
            cube.GetComponent<BoxCollider>().isTrigger = true;


            cbr.cornerBorderCube = cube;
        }
    }


    /// <summary>
    /// After rebuilding the rects, deletes each corner tile whose local position matches no rect's
    /// minimum corner within 0.001. The index steps back after a deletion so the same slot is
    /// checked again.
    /// </summary>
    public void DeleteMissedCornerBorders()
    {
        GetCornerBorderRects();

        for (int i = 0; i < tiles.Count; i++)
        {
            Tile t = tiles[i];

            if (t.isOneCornerBorder == false)
                continue;

            bool banExists = false;
            foreach (CornerBorderRect cbr in cornerBorderRects)
                if (Tools.Apr(cbr.xMin, t.transform.localPosition.x, 0.001f) && Tools.Apr(cbr.yMin, t.transform.localPosition.y, 0.001f))
                    banExists = true;

            if (banExists == false)
            {
                links.layouter.DeleteTile(t);
                i--;
            }
        }

        // удаляем несуществующие парные углы у плиток
        for (int i = 0; i < tiles.Count; i++)
        {
            Tile t = tiles[i];

            bool existCornerTile = false;
            for (int n = 0; n < t.oneBorderTiles.Count; n++)
                if (t.oneBorderTiles[n] != null)
                    existCornerTile = true;

            if (existCornerTile)
                links.layouter.SetPositionOneBorders(t);
        }

    }

    #endregion


    #region: Neighbors, Opponents

    /// <summary>
    /// Neighbors are the other walls with the same orientation and the same mirror flag.
    /// </summary>
    List<Wall> GetNeighbors(Wall _sourceWall)
    {
        List<Wall> neighbors = new List<Wall>();
        foreach (Wall w in links.roomCreator.GetWalls(GetWallsMode.Walls))
            if (w != _sourceWall && w.isMirror == _sourceWall.isMirror && w.wallOrientation == _sourceWall.wallOrientation)
                neighbors.Add(w);
        return neighbors;
    }


    /// <summary>
    /// Opponents are the other walls with the same orientation but the opposite mirror flag.
    /// </summary>
    List<Wall> GetOpponents(Wall _sourceWall)
    {
        List<Wall> opponents = new List<Wall>();
        foreach (Wall w in links.roomCreator.GetWalls(GetWallsMode.Walls))
            if (w != _sourceWall && w.wallOrientation == _sourceWall.wallOrientation && w.isMirror != _sourceWall.isMirror)
                opponents.Add(w);
        return opponents;
    }

    /// <summary>
    /// Among qualifying neighbors returns the one with the largest x for Horizontal walls or z for
    /// Vertical ones. With mode 1 a finished neighbor may still be the first candidate, but once
    /// one is picked finished ones are passed over; any mode other than 0 also requires the
    /// neighbor to be longer than minLengthOfWall.
    /// </summary>
    Wall GetNeighborForScaleByDecreaseOrIncrease(Wall _sourceWall, int _mode, bool _anyPosition)
    {
        Wall wall = null;
        foreach (Wall neighborsWalls in _sourceWall.GetNeighbors(_sourceWall))
        {
            if ((_mode == 1 && wall == null) == false && neighborsWalls.wallSize.isFinished)
                continue;
            if (_mode != 0 && Tools.More_01(neighborsWalls.GetWallLength_base(), links.roomCreator.minLengthOfWall) == false)
                continue;

            // With _anyPosition false the neighbor must touch this wall: its nextPoint must line
            // up with this wall's prevPoint, or its prevPoint with this wall's nextPoint, on the
            // moving axis.
            if (_anyPosition == false)
            {
                if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
                {
                    bool nextPosX = Tools.Apr_01(neighborsWalls.nextPoint.transform.position.x, _sourceWall.prevPoint.transform.position.x);
                    bool prevPosX = Tools.Apr_01(neighborsWalls.prevPoint.transform.position.x, _sourceWall.nextPoint.transform.position.x);

                    if(nextPosX == false && prevPosX == false)
                        continue;
                }
                else
                {
                    bool nextPosZ = Tools.Apr_01(neighborsWalls.nextPoint.transform.position.z, _sourceWall.prevPoint.transform.position.z);
                    bool prevPosZ = Tools.Apr_01(neighborsWalls.prevPoint.transform.position.z, _sourceWall.nextPoint.transform.position.z);

                    if (nextPosZ == false && prevPosZ == false)
                        continue;
                }  
            }
                


            if (wall != null)
            {
                if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
                {
                    if (neighborsWalls.wall_tr.position.x <= wall.wall_tr.position.x)
                        continue;
                }
                else
                {
                    if (neighborsWalls.wall_tr.position.z <= wall.wall_tr.position.z)
                        continue;
                }
            }


            wall = neighborsWalls;
        }

        return wall;
    }

    /// <summary>
    /// Neighbors lying strictly further along the moving axis than the source wall; these slide
    /// with the source's far end.
    /// </summary>
    List<Wall> GetNeighborsForMoveByDecrease(Wall _sourceWall)
    {
        List<Wall> walls = new List<Wall>();
        foreach (Wall neighborsWalls in _sourceWall.GetNeighbors(_sourceWall))
        {
            if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
            {
                if (neighborsWalls.wall_tr.position.x <= _sourceWall.wall_tr.position.x)
                    continue;
            }
            else
            {
                if (neighborsWalls.wall_tr.position.z <= _sourceWall.wall_tr.position.z)
                    continue;
            }


            walls.Add(neighborsWalls);
        }
        return walls;
    }

    /// <summary>
    /// Same selection as for decrease: neighbors strictly further along the axis than the source.
    /// </summary>
    List<Wall> GetNeighborsForMoveByIncrease(Wall _sourceWall)
    {
        List<Wall> walls = new List<Wall>();
        foreach (Wall neighborsWalls in _sourceWall.GetNeighbors(_sourceWall))
        {
            if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
            {
                if (neighborsWalls.wall_tr.position.x <= _sourceWall.wall_tr.position.x)
                    continue;
            }
            else
            {
                if (neighborsWalls.wall_tr.position.z <= _sourceWall.wall_tr.position.z)
                    continue;
            }


            walls.Add(neighborsWalls);
        }
        return walls;
    }

    /// <summary>
    /// Opponents longer than minLengthOfWall, largest coordinate winning; the first candidate may
    /// be finished, later finished ones are skipped. Returns null once none can shrink, which ends
    /// the caller's loop.
    /// </summary>
    Wall GetOpponentForScaleByDecrease(Wall _sourceWall)
    {
        Wall wall = null;
        foreach (Wall opponentWalls in GetOpponents(_sourceWall))
        {
            if (wall != null && opponentWalls.wallSize.isFinished)
                continue;
            if (Tools.More_01(opponentWalls.GetWallLength_base(), links.roomCreator.minLengthOfWall) == false)
                continue;


            if (wall != null)
            {
                if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
                {
                    if (opponentWalls.wall_tr.position.x <= wall.wall_tr.position.x)
                        continue;
                }
                else
                {
                    if (opponentWalls.wall_tr.position.z <= wall.wall_tr.position.z)
                        continue;
                }
            }

            wall = opponentWalls;
        }
        return wall;
    }


    /// <summary>
    /// Only unfinished opponents qualify, and the one with the largest coordinate on the moving
    /// axis is returned; null if all are finished.
    /// </summary>
    Wall GetOpponentForScaleByIncrease(Wall _sourceWall)
    {
        Wall wall = null;
        foreach (Wall opponentWalls in GetOpponents(_sourceWall))
        {
            if (opponentWalls.wallSize.isFinished)
                continue;


            if (wall != null)
            {
                if (_sourceWall.wallOrientation == WallOrientation.Horizontal)
                {
                    if (opponentWalls.wall_tr.position.x <= wall.wall_tr.position.x)
                        continue;
                }
                else
                {
                    if (opponentWalls.wall_tr.position.z <= wall.wall_tr.position.z)
                        continue;
                }
            }

            wall = opponentWalls;
        }
        return wall;
    }

    /// <summary>
    /// Returns a neighbor of A lying strictly between A and B on the moving axis, in either
    /// direction; if several do, the last one found wins, and with none it returns null.
    /// </summary>
    Wall GetNeighborBetweenWalls(Wall _wallA, Wall _wallB)
    {
        Wall wallBetweenWalls = null;

        foreach(Wall w in GetNeighbors(_wallA))
        {
            if (w == _wallA || w == _wallB)
                continue;

            if (_wallA.wallOrientation == WallOrientation.Horizontal)
            {
                if (w.transform.position.x > _wallA.transform.position.x &&
                    w.transform.position.x < _wallB.transform.position.x)
                {
                    wallBetweenWalls = w;
                    continue;
                }
                else if (w.transform.position.x < _wallA.transform.position.x &&
                    w.transform.position.x > _wallB.transform.position.x)
                {
                    wallBetweenWalls = w;
                    continue;
                }
            }
            else
            {
                if (w.transform.position.z > _wallA.transform.position.z &&
                   w.transform.position.z < _wallB.transform.position.z)
                {
                    wallBetweenWalls = w;
                    continue;
                }
                else if (w.transform.position.z < _wallA.transform.position.z &&
                   w.transform.position.z > _wallB.transform.position.z)
                {
                    wallBetweenWalls = w;
                    continue;
                }
            }
        }

        return wallBetweenWalls;
    }

    #endregion


    #region extraCollider

    public void SetExtraColliderEnabled(bool _value)
    {
        extraCollider.enabled = _value;
    }

    #endregion


    #region inverval lines

    /// <summary>
    /// Every tile first builds its own segments; only when intervals are drawn as a texture are
    /// they merged into wall-wide segments. Hidden tiles are always left out, and cropped tiles
    /// unless _allowForCroppedTiles is true.
    /// </summary>
    public void CalcIntervalPoints(bool _allowForCroppedTiles)
    {
        // подсчет на плитках
        foreach (Tile t in tiles)
            t.CalcIntervalPoints_Tile();


        if (links.graphicsSettingsManager.intervalsAsTexture == false)
            return;


        // складывание из плиток в стену
        List<SegmentForIntervals> allSegmentsForMerge = new List<SegmentForIntervals>();
        foreach (Tile t in tiles)
        {
            if (t.isTileHidden)
                continue;

            if (_allowForCroppedTiles == false && t.isTileCropped)
                continue;

            allSegmentsForMerge.AddRange(t.intervalSegments);
        }


        intervalSegments.Clear();
        intervalSegments = MergeSegments(allSegmentsForMerge, intervalLinesRoot);
    } // оболочка над подсчетом интервалов


    /// <summary>
    /// Works in the root's local space so lines along the wall share exact x or y values. The
    /// caller's segment objects are edited in place, including their start and end order.
    /// </summary>
    List<SegmentForIntervals> MergeSegments(List<SegmentForIntervals> _segments, Transform _rootTransform)
    {
        // многомодульный метод складывания отрезков в большие отрезки вдоль стены
        // разбиваем сплошной список на отрезки с одинаковым x, y.
        // после на каждом из этих списков выполняется метод merge, который выстраивает в один отрезок всю линию.

        List<SegmentForIntervals> mergedSegments = new List<SegmentForIntervals>();
        List<SegmentForIntervals> allSegments = new List<SegmentForIntervals>(_segments);


        // локальные координаты точек   
        foreach (SegmentForIntervals s in allSegments)
        {
            if (_rootTransform != null)
            {
                s.localStart = _rootTransform.InverseTransformPoint(s.start);
                s.localEnd = _rootTransform.InverseTransformPoint(s.end);
            }
            else
            {
                s.localStart = s.start;
                s.localEnd = s.end;
            }
        }

        // A segment with both x values matching goes in the vertical list and one with both y
        // values matching in the horizontal list; a zero-length segment lands in both.
        List<SegmentForIntervals> segments_1 = new List<SegmentForIntervals>();
        for (int i = 0; i < allSegments.Count; i++)
            if (Tools.Apr_01(allSegments[i].localStart.x, allSegments[i].localEnd.x))
                segments_1.Add(allSegments[i]);


        List<SegmentForIntervals> segments_2 = new List<SegmentForIntervals>();
        for (int i = 0; i < allSegments.Count; i++)
            if (Tools.Apr_01(allSegments[i].localStart.y, allSegments[i].localEnd.y))
                segments_2.Add(allSegments[i]);


        // упорядочиваем числа в пространстве, так чтобы  по возрастанию Y/X шла точка start, по убыванию - end.
        foreach (SegmentForIntervals s in segments_1)
        {
            if (s.localStart.y > s.localEnd.y)
            {
                Vector3 start = s.start;
                Vector3 end = s.end;
                Vector3 ls = s.localStart;
                Vector3 le = s.localEnd;

                s.start = end;
                s.end = start;

                s.localStart = le;
                s.localEnd = ls;
            }
        }
        foreach (SegmentForIntervals s in segments_2)
        {
            if (s.localStart.x > s.localEnd.x)
            {
                Vector3 start = s.start;
                Vector3 end = s.end;
                Vector3 ls = s.localStart;
                Vector3 le = s.localEnd;

                s.start = end;
                s.end = start;

                s.localStart = le;
                s.localEnd = ls;
            }
        }


        // Sorting by line coordinate first groups segments of the same line next to each other
        // before they are collected.
        segments_1.Sort(new SegmentsComparerByBeginX());
        segments_2.Sort(new SegmentsComparerByBeginY());

        // все вертикальные в одном списке
        List<List<SegmentForIntervals>> lines_1 = new List<List<SegmentForIntervals>>();
        // все горизонтальные в другом
        List<List<SegmentForIntervals>> lines_2 = new List<List<SegmentForIntervals>>();

        // складываем вертикальные в линии;
        for (int i = 0; i < segments_1.Count; i--, i++)
        {
            float somevalue = segments_1[i].localStart.x;
            List<SegmentForIntervals> line = new List<SegmentForIntervals>();
            line.Add(segments_1[i]);
            segments_1.RemoveAt(i);

            for (int n = i; n < segments_1.Count; n++)
            {
                if (Tools.Apr_01(segments_1[n].localStart.x, somevalue) && Tools.Apr_01(segments_1[n].localEnd.x, somevalue))
                {
                    line.Add(segments_1[n]);
                    segments_1.RemoveAt(n);
                    n--;
                }
            }
            lines_1.Add(line);
        }

        for (int i = 0; i < segments_2.Count; i--, i++)
        {
            float somevalue = segments_2[i].localStart.y;
            List<SegmentForIntervals> line = new List<SegmentForIntervals>();
            line.Add(segments_2[i]);
            segments_2.RemoveAt(i);

            for (int n = i; n < segments_2.Count; n++)
            {
                if (Tools.Apr_01(segments_2[n].localStart.y, somevalue) && Tools.Apr_01(segments_2[n].localEnd.y, somevalue))
                {
                    line.Add(segments_2[n]);
                    segments_2.RemoveAt(n);
                    n--;
                }
            }
            lines_2.Add(line);
        }


        // начинаем мердж для линий
        for (int i = 0; i < lines_1.Count; i++)
        {
            // Inside a line, segments are sorted by start along the line so MergeSegmentsInLine
            // can sweep them once.
            lines_1[i].Sort(new SegmentsComparerByBeginY());
            List<SegmentForIntervals> mergeResult = MergeSegmentsInLine(lines_1[i], 1, i, _rootTransform);
            mergedSegments.AddRange(mergeResult);
        }
        for (int i = 0; i < lines_2.Count; i++)
        {
            lines_2[i].Sort(new SegmentsComparerByBeginX());
            List<SegmentForIntervals> mergeResult = MergeSegmentsInLine(lines_2[i], 0, i, _rootTransform);
            mergedSegments.AddRange(mergeResult);
        }


        // убираем дубликаты
        for (int i = 0; i < mergedSegments.Count; i++)
        {
            for (int ii = 0; ii < mergedSegments.Count; ii++)
            {
                if (i == ii)
                    continue;

                bool doubleExists = false;
                SegmentForIntervals A = mergedSegments[i];
                SegmentForIntervals B = mergedSegments[ii];
                float accuracy = 0.02f;
                if (Tools.Apr_Vectors(A.localStart, B.localStart, accuracy)  &&
                    Tools.Apr_Vectors(A.localEnd, B.localEnd, accuracy))
                    doubleExists = true;

                if (Tools.Apr_Vectors(A.localEnd, B.localStart, accuracy) &&
                    Tools.Apr_Vectors(A.localStart, B.localEnd, accuracy))
                    doubleExists = true;


                if (doubleExists)
                {
                    mergedSegments.RemoveAt(ii);
                    ii--;
                }
            }
        }


        // обновляем глобальные координаты
        foreach (SegmentForIntervals s in mergedSegments)
        {
            if(_rootTransform != null)
            {
                s.start = _rootTransform.TransformPoint(s.localStart);
                s.end = _rootTransform.TransformPoint(s.localEnd);
            }
            else
            {
                s.start = s.localStart;
                s.end = s.localEnd;
            }
        }


        return mergedSegments;
    } // метод складывания сегментов(весь слой 

    /// <summary>
    /// Single sweep over segments sorted by start on the given component: the current run absorbs
    /// each next segment that IsIntersect accepts and is emitted when one does not. Example: [0,1],
    /// [0.9,2], [3,4] give [0,2] and [3,4] when the first two are reported as intersecting. Null
    /// and empty input are returned unchanged.
    /// </summary>
    List<SegmentForIntervals> MergeSegmentsInLine(List<SegmentForIntervals> _segments, int _componentIndex_merged, int _i, Transform _rootTransform)
    {
        // слияние сегментов

        if (_segments == null)
            return _segments;

        if (_segments.Count == 0)
            return _segments;


        List<SegmentForIntervals> result = new List<SegmentForIntervals>();

        int current = 0;
        SegmentForIntervals s1 = _segments[0];
        SegmentForIntervals s2 = _segments[0];
        current++;

        while (current < _segments.Count)
        {
            s2 = _segments[current++];

            if (SegmentForIntervals.IsIntersect(s1, s2, _componentIndex_merged))
            {
                s1 = SegmentForIntervals.Merge(s1, s2, _componentIndex_merged, _rootTransform);
            }
            else
            {
                result.Add(s1);
                s1 = s2;
            }
        }

        result.Add(s1);

        return result;
    } // слияние сегментов внутри линии


    // сам линии
    public void CreateIntervalLinesForWall(Material _lineMat, float _targetInterval)
    {
        DeleteIntervalLines();

        CreateIntervalLinesForSegments(intervalSegments, _lineMat, _targetInterval);
    }

    /// <summary>
    /// Each segment becomes a colliderless cube: 0.005 thick, _targetWidth tall (at least 0.01) and
    /// as long as the segment, centered on its midpoint with local z aimed at its end.
    /// </summary>
    void CreateIntervalLinesForSegments(List<SegmentForIntervals> _intervalSegments, Material _lineMat, float _targetWidth)
    {
        foreach (SegmentForIntervals segment in _intervalSegments)
        {
            GameObject _intervalLine = GameObject.CreatePrimitive(PrimitiveType.Cube);
            _intervalLine.name = "IntevalLine " + _intervalLine.GetInstanceID();
            _intervalLine.transform.parent = intervalLinesRoot;
            Destroy(_intervalLine.GetComponent<Collider>());
            _intervalLine.GetComponent<Renderer>().sharedMaterial = _lineMat;
            _intervalLine.gameObject.layer = gameObject.layer;

            _targetWidth = Mathf.Clamp(_targetWidth, 0.01f, Mathf.Infinity);
            _intervalLine.transform.localScale = new Vector3(0.005f, _targetWidth, Vector3.Distance(segment.start, segment.end));
            _intervalLine.transform.position = segment.start + ((segment.end - segment.start) / 2);
            _intervalLine.transform.LookAt(segment.end);


            // If the bar's flat side lies along the wall's right axis it is rolled 90 degrees so
            // its face turns toward the viewer.
            if (_intervalLine.transform.up == transform.right || _intervalLine.transform.up == transform.right * -1)
                _intervalLine.transform.Rotate(Vector3.forward, 90, Space.Self);

            // With allow_01 the bar is rolled in 90-degree steps until its right axis matches the
            // wall's right axis, giving up after 10 steps with a printed message.
            if (allow_01)
            {
                int n1 = 0;
                while (_intervalLine.transform.right != wall_tr.right && n1 < 10)
                {
                    n1++;
                    _intervalLine.transform.Rotate(Vector3.forward, 90, Space.Self);
                }

                if (n1 >= 10)
                    print("n1 >= 10");
            }

            intervalLines.Add(_intervalLine);
        }
    }

    /// <summary>
    /// Clears frame bars on every wall first, then outlines the given tile with 0.02-square bars
    /// along its segments; passing null only clears.
    /// </summary>
    public void CreateFrameLinesForTile(Tile _tile, Material _lineMat)
    {
        // очистка от старых линий
        foreach (Wall w in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
            w.DeleteFrameLinesToTile();


        if (_tile != null)
        {
            foreach (SegmentForIntervals segment in _tile.intervalSegments)
            {
                GameObject _intervalLine = GameObject.CreatePrimitive(PrimitiveType.Cube);
                _intervalLine.name = "IntevalLine " + _intervalLine.GetInstanceID();
                _intervalLine.transform.parent = intervalLinesRoot;
                Destroy(_intervalLine.GetComponent<Collider>());
                _intervalLine.GetComponent<Renderer>().sharedMaterial = _lineMat;
                _intervalLine.gameObject.layer = gameObject.layer;

                _intervalLine.transform.localScale = new Vector3(0.02f, 0.02f, Vector3.Distance(segment.start, segment.end));
                _intervalLine.transform.position = segment.start + ((segment.end - segment.start) / 2);
                _intervalLine.transform.LookAt(segment.end);

                frameLines.Add(_intervalLine);
            }
        }
    }


    public void DeleteIntervalLines()
    {
        foreach (GameObject go in intervalLines)
            Destroy(go);
        intervalLines.Clear();
    }

    public void DeleteFrameLinesToTile()
    {
        foreach (GameObject go in frameLines)
            Destroy(go);
        frameLines.Clear();
    }

    /// <summary>
    /// Debug output: prints each segment's start and end on one component as "[start,end]" pairs.
    /// </summary>
    void PrintSegmentsV3(List<SegmentForIntervals> _segments, int _componentIndex)
    {
        string[] strings = new string[_segments.Count];
        for (int i = 0; i < _segments.Count; i++)
        {
            strings[i] = string.Format("[{0},{1}]", _segments[i].localStart[_componentIndex], _segments[i].localEnd[_componentIndex]);
        }
        print(string.Join(", ", strings));
    }

    #endregion


    #region tiles interval

    public void SetTilesIntervalWidth(float _value)
    {
        tilesInterval = _value;
    }


    #endregion


    #region wall color, layer, renderer


    public void SetWallRendererEnabled(bool _value)
    {
        wall_tr.GetComponent<Renderer>().enabled = _value;
    }

    /// <summary>
    /// Assigning through material gives the renderer its own material instance, so the color change
    /// affects only this wall.
    /// </summary>
    public void SetWallColor(Color _color)
    {
        wall_tr.GetComponent<Renderer>().material.color = _color;
    }


    public void SetWallLayer(string _layerName)
    {
        int layer = LayerMask.NameToLayer(_layerName);
        SetWallLayer(layer);
    }
    void SetWallLayer(int _layer)
    {
        gameObject.layer = _layer;
        if (wall_tr != null)
            wall_tr.gameObject.layer = _layer;
        else
            print("wall_tr == null");
    }


    public void SetWallLayer_doors(string _layerName)
    {
        int layer = LayerMask.NameToLayer(_layerName);
        SetWallLayer_doors(layer);
    }
    void SetWallLayer_doors(int _layer)
    {
        foreach (Item d in doors)
        {
            MeshRenderer[] rens = d.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer ren in rens)
                ren.gameObject.layer = _layer;
        }
    }


    public void SetWallLayer_windows(string _layerName)
    {
        int layer = LayerMask.NameToLayer(_layerName);
        SetWallLayer_windows(layer);
    }
    void SetWallLayer_windows(int _layer)
    {
        foreach (Item d in windows)
        {
            MeshRenderer[] rens = d.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer ren in rens)
                ren.gameObject.layer = _layer;
        }
    }


    public void SetWallLayer_tiles(string _layerName)
    {
        int layer = LayerMask.NameToLayer(_layerName);
        SetWallLayer_tiles(layer);
    }
    /// <summary>
    /// The previous layer is read from the first non-null tile (0 if there is none), and tiles are
    /// recombined only when the layer actually changes, so repeated calls with the same layer skip
    /// CombineTiles.
    /// </summary>
    void SetWallLayer_tiles(int _layer)
    {
        int layerBefore = 0;
        foreach (Tile t in tiles)
        {
            if(t != null)
            {
                layerBefore = t.gameObject.layer;
                break;
            }
        }

        bool layerIsChanged = false;
        if (_layer != layerBefore)
            layerIsChanged = true;


        foreach (Tile t in tiles)
        {
            if (t != null)
            {
                t.gameObject.layer = _layer;               
            }
        }

        // Frame bars follow the layer only when the selected tile is on this wall, since they
        // outline that tile.
        if(links.layouter.selectedTile != null && links.layouter.selectedTile.tileWall == this) 
        {
            foreach (GameObject t in frameLines)
            {
                t.layer = _layer;
            }
        }


        if (links && layerIsChanged)
            links.layouter.CombineTiles(true);
    }


    public void SetWallLayer_intervalLines(string _layerName)
    {
        int layer = LayerMask.NameToLayer(_layerName);
        SetWallLayer_intervalLines(layer);
    }
    void SetWallLayer_intervalLines(int _layer)
    {
        foreach (GameObject d in intervalLines)
        {
            d.layer = _layer;
        }
    }

    #endregion


    #region wall camera

    /// <summary>
    /// Builds the camera only once. It is parented to the wall mesh so it moves with it, kept
    /// disabled so it renders only on demand, and clears to red with zero alpha.
    /// </summary>
    public void CreateWallCamera()
    {      
        if (wallCamera == null)
        {
            GameObject cameraObj = new GameObject();
            wallCamera = cameraObj.AddComponent<Camera>();
            wallCamera.orthographic = true;
            wallCamera.orthographicSize = 10f;
            wallCamera.nearClipPlane = 0.05f;
            wallCamera.transform.gameObject.name = "WallCamera_" + name;
            wallCamera.transform.parent = wall_tr;
            wallCamera.enabled = false;
            wallCamera.clearFlags = CameraClearFlags.SolidColor;
            wallCamera.backgroundColor = new Color(1, 0, 0, 0);

            UpdateWallCamera(true);
        }
    } // создает камеру, если её нет; вызывается в конце создания комнаты

    /// <summary>
    /// Placed 0.1 along the wall's right axis from the center of the full face and aimed back at
    /// it; the culling mask keeps only the wall's own layer.
    /// </summary>
    public void UpdateWallCamera(bool _updatePosition)
    {
        if (wallCamera == null)
            CreateWallCamera();

        if (_updatePosition)
        {
            Vector3 targetPos = GetWallPosition_full();

            targetPos += wall_tr.forward * (GetWallLength_full() / 2);
            targetPos += wall_tr.up * (GetWallHeight_full() / 2);


            Vector3 refPoint = targetPos;
            targetPos += (wall_tr.right * 0.1f);
            wallCamera.transform.position = targetPos;
            wallCamera.transform.LookAt(refPoint);
        }

        wallCamera.cullingMask = 1 << gameObject.layer;


        // The view is fitted to the full face: the orthographic size starts at half the height and
        // is scaled by the larger overflow. Example: height 2.5, length 6, aspect 16:9: view 2.5
        // by 4.44, width overflows by 1.56, so correction = 6 / 4.44 = 1.35 and the size becomes
        // about 1.69, a view 6 wide.
        Vector3 origin = new Vector3(1, GetWallHeight_full(), GetWallLength_full());


        float maxVerticalValue = origin.y;
        wallCamera.orthographicSize = (maxVerticalValue) / 2;



        float correction = 1;


        float orthographicSize = wallCamera.orthographicSize * 2;
        float size_horizontal = orthographicSize * (wallCamera.pixelRect.width / wallCamera.pixelRect.height);


        float deltaW = origin.z - size_horizontal;
        float deltaH = origin.y - orthographicSize;



        if (deltaW > 0 || deltaH > 0)
        {
            // The last check overrides the first: the height ratio is used only when the height
            // overflows more, otherwise the width ratio applies.
            if (deltaW > deltaH)
                correction = origin.z / size_horizontal;
            if (deltaH > deltaW)
                correction = origin.y / orthographicSize;
            else
                correction = origin.z / size_horizontal;
        }


        wallCamera.orthographicSize *= correction;





        // Renders only when a render texture exists, the app is editing room sizes, and the
        // kitchen is at its wall-tuning step.
        if (wallRT && links.general.currentState == SanvizState.EditRoomSizes)
            if (links.roomCreator.roomMode == RoomMode.Kitchen && links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
                wallCamera.Render();
    } // обновляет позицию камеры и её размер; вызывается в конце создания комнаты


    #endregion


    #region length, height, position


    /// <summary>
    /// Height from settings rather than the mesh: floor walls use the collider's z size, bathroom
    /// mini walls the mesh's y scale, kitchen walls specialHeight and other rooms wallsHeight; 0
    /// when links or the room creator is missing.
    /// </summary>
    public float GetWallHeight_base()
    {
        float value = 0;

        if (isFloor)      
        {
            return wallCollider.size.z;
        }
        else if (links && links.roomCreator)
        {
            if (links.roomCreator.roomMode == RoomMode.Bathroom)
            {
                if (isMiniWall)
                    value = wall_tr.localScale.y;
                else
                    value = links.roomCreator.wallsHeight;
            }
            else if (links.roomCreator.roomMode == RoomMode.Kitchen)
            {
                value = specialHeight;
            }
            else
            {
                value = links.roomCreator.wallsHeight;
            }
        }

        return value;
    }

    /// <summary>
    /// Like the base height, except a kitchen wall with a generated mesh uses the collider's y
    /// size; since UpdateCollider adds a fresh BoxCollider, that size follows the mesh bounds and
    /// so includes any upward hollow.
    /// </summary>
    public float GetWallHeight_full()
    {
        float value = 0;

        if (isFloor)
        {
            return wallCollider.size.z;
        }
        else if (links && links.roomCreator)
        {
            if (links.roomCreator.roomMode == RoomMode.Bathroom)
            {
                if (isMiniWall)
                    value = wall_tr.localScale.y;
                else
                    value = links.roomCreator.wallsHeight;
            }
            else if (links.roomCreator.roomMode == RoomMode.Kitchen)
            {
                if (isGeneratedMesh)
                    value = wallCollider.size.y;
                else                
                    value = specialHeight;             
            }
            else
            {
                value = links.roomCreator.wallsHeight;
            }
        }

        return value;
    }

    public float GetWallLength_base()
    {
        return inSize;
    }

    /// <summary>
    /// Floor walls use the collider's x size, generated-mesh walls its z size, and box walls the
    /// mesh's z scale.
    /// </summary>
    public float GetWallLength_full()
    {
        if (isFloor)
        {
            return wallCollider.size.x;
        }
        else if (isGeneratedMesh)
        {
            return wallCollider.size.z;
        }
        else
        {
            return wall_tr.localScale.z;
        }
    }


    public Vector3 GetWallPosition_base()
    {
        return transform.position;
    }

    /// <summary>
    /// For a generated mesh this is the lower-left corner of the outline in world space: smallest z
    /// and y among vertices, with x from the last vertex since all generated vertices have x 0.
    /// Left or down hollows that stick out make the corner lie outside the base rectangle.
    /// </summary>
    public Vector3 GetWallPosition_full()
    {
        Vector3 position = Vector3.zero;


        if (isGeneratedMesh)
        {
            // Both minima start at 1, so the result is the true corner only when some vertex is at
            // or below 1; the generated outline's (0,0) corner always is.
            float minZ = 1;
            float minY = 1;
            float x = 0;

            foreach (Vector3 v in meshFilter.mesh.vertices)
            {
                if (v.z < minZ)
                    minZ = v.z;

                if (v.y < minY)
                    minY = v.y;

                x = v.x;
            }

            Vector3 vt = new Vector3(x, minY, minZ);
            position = meshFilter.transform.TransformPoint(vt);
        }
        else
        {
            position = transform.position;
        }


        return position;
    }


    #endregion


    #region mesh for wall

    /// <summary>
    /// Only kitchens switch meshes. Standart restores the stock mesh and box scaling, with the flag
    /// cleared first so SetWallPosition scales the box; Gypsung sets unit scale, builds the outline
    /// mesh once and reuses it, then refits the collider and camera.
    /// </summary>
    public void SetWallThickness(WallThickness _wallThickness)
    {
        wallThickness = _wallThickness;


        if (links.roomCreator.roomMode == RoomMode.Kitchen)
        {
            if (_wallThickness == WallThickness.Standart)
            {
                meshFilter.mesh = links.roomCreator.meshNormalWall;
                isGeneratedMesh = false;
                SetWallPosition(true);
            }
            else if (_wallThickness == WallThickness.Gypsung)
            {
                wall_tr.localScale = Vector3.one;
                if (generatedMesh == null)
                    GenerateMesh();
                meshFilter.mesh = generatedMesh;
                isGeneratedMesh = true;
                UpdateCollider();
                UpdateWallCamera(true);
            }
        }


        if (isGeneratedMesh == false)
            SetVerticesForStroke();
    }


    // метод генерации новой вершинной сетки
    public void GenerateMesh()
    {
        if (isFloor)
            return;

        wallVerticesInWorld.Clear();

        List<Vector2> _verts = new List<Vector2>();

        // строим по вершинам слева направо
        hollows.Sort(new HollowsComparerBySideByPosition());

        // подсчет вершин у проемов слева
        // подсчет должен быть снизу вверх
        float _scale = 1;
        foreach (Hollow hl in hollows)
        {
            if (hl.side == Side.Left)
            {
                hl.verticesInWorld.Clear();
                List<Vector2> vts = new List<Vector2>();
                vts.Add(new Vector2(0, hl.hollowPosition / _scale));                            // левая нижняя
                vts.Add(new Vector2(0 - hl.height / _scale, hl.hollowPosition / _scale));           // левая верхняя
                vts.Add(new Vector2(0 - hl.height / _scale, (hl.hollowPosition / _scale) + (hl.width / _scale)));         // правая верхняя
                vts.Add(new Vector2(0, (hl.hollowPosition / _scale) + (hl.width / _scale)));         // правая нижняя

                _verts.AddRange(vts);

                foreach (Vector2 v in vts)
                {
                    Vector3 vt = meshFilter.transform.TransformPoint(new Vector3(0, v.y, v.x));
                    hl.verticesInWorld.Add(vt);
                }
            }
        }


        // подсчет вершин по стене
        // начинаем с угла слева внизу
        Vector3 v_local = new Vector2(0, GetWallHeight_base());
        _verts.Add(v_local);
        wallVerticesInWorld.Add(meshFilter.transform.TransformPoint(new Vector3(0, v_local.y, v_local.x)));


        // подсчет вершин у проемов сверху
        // подсчет должен быть слева направо
        foreach (Hollow hl in hollows)
        {
            if (hl.side == Side.Up)
            {
                hl.verticesInWorld.Clear();
                List<Vector2> vts = new List<Vector2>();
                vts.Add(new Vector2(hl.hollowPosition / _scale, GetWallHeight_base()));     // левая нижняя
                vts.Add(new Vector2(hl.hollowPosition / _scale, GetWallHeight_base() + (hl.height / _scale)));      // левая верхняя
                vts.Add(new Vector2(hl.hollowPosition / _scale + hl.width / _scale, GetWallHeight_base() + (hl.height / _scale)));   // правая верхняя
                vts.Add(new Vector2(hl.hollowPosition / _scale + (hl.width / _scale), GetWallHeight_base()));       // правая нижняя

                _verts.AddRange(vts);

                foreach (Vector2 v in vts)
                {
                    Vector3 vt = meshFilter.transform.TransformPoint(new Vector3(0, v.y, v.x));
                    hl.verticesInWorld.Add(vt);
                }
            }
        }


        // вернулись в верхний левый угол
        // начинаем спускаться вниз по углу
        v_local = new Vector2(GetWallLength_base(), GetWallHeight_base());
        _verts.Add(v_local);
        wallVerticesInWorld.Add(meshFilter.transform.TransformPoint(new Vector3(0, v_local.y, v_local.x)));


        // подсчет вершин у проемов справа
        // подсчет должен быть сверху вниз
        foreach (Hollow hl in hollows)
        {
            if (hl.side == Side.Right)
            {
                hl.verticesInWorld.Clear();
                List<Vector2> vts = new List<Vector2>();
                vts.Add(new Vector2(GetWallLength_base(), GetWallHeight_base() - hl.hollowPosition / _scale));      // левая верхняя
                vts.Add(new Vector2(GetWallLength_base() + hl.height / _scale, GetWallHeight_base() - hl.hollowPosition / _scale));     // правая верхняя
                vts.Add(new Vector2(GetWallLength_base() + hl.height / _scale, GetWallHeight_base() - ((hl.hollowPosition / _scale) + (hl.width / _scale))));   // правая нижняя
                vts.Add(new Vector2(GetWallLength_base(), GetWallHeight_base() - ((hl.hollowPosition / _scale) + (hl.width / _scale))));  // левая нижняя

                _verts.AddRange(vts);

                foreach (Vector2 v in vts)
                {
                    Vector3 vt = meshFilter.transform.TransformPoint(new Vector3(0, v.y, v.x));
                    hl.verticesInWorld.Add(vt);
                }
            }
        }


        // опять вернулись в верхний правый угол
        // начинаем повторять траекторию пути, но теперь двигаем в обратную сторону(справа на лево)

        v_local = new Vector2(GetWallLength_base(), 0);
        _verts.Add(v_local);
        wallVerticesInWorld.Add(meshFilter.transform.TransformPoint(new Vector3(0, v_local.y, v_local.x)));


        // подсчет вершин у проемов снизу
        // подсчет должен быть справа налево
        foreach (Hollow hl in hollows)
        {
            if (hl.side == Side.Down)
            {
                hl.verticesInWorld.Clear();
                List<Vector2> vts = new List<Vector2>();
                vts.Add(new Vector2(GetWallLength_base() - hl.hollowPosition / _scale, 0));   // правая нижняя
                vts.Add(new Vector2(GetWallLength_base() - hl.hollowPosition / _scale, 0 - hl.height / _scale));   // правая верхняя
                vts.Add(new Vector2(GetWallLength_base() - (hl.hollowPosition / _scale + hl.width / _scale), 0 - hl.height / _scale));  // левая верхняя
                vts.Add(new Vector2(GetWallLength_base() - (hl.hollowPosition / _scale + hl.width / _scale), 0));   // левая нижняя


                _verts.AddRange(vts);

                foreach (Vector2 v in vts)
                {
                    Vector3 vt = meshFilter.transform.TransformPoint(new Vector3(0, v.y, v.x));
                    hl.verticesInWorld.Add(vt);
                }
            }
        }


        // вернулись в левый нижний угол
        // теперь он должен попасть в начальную точку


        v_local = new Vector2(0, 0);
        _verts.Add(v_local);
        wallVerticesInWorld.Add(meshFilter.transform.TransformPoint(new Vector3(0, v_local.y, v_local.x)));


        // удаляем одинаковые вершины, это можно ускорить если удалять не по элементному сравнению, а просто
        // идти по индексам        
        for (int i = 0; i < _verts.Count; i++)
        {
            for (int ii = 0; ii < _verts.Count; ii++)
            {
                if (_verts[i] == _verts[ii] && i != ii) // == здесь перегружен в векторе, и имеет погрешность
                {
                    _verts.RemoveAt(ii);
                    ii--;
                }
            }
        }


        // делаем поппытку отправить выпуклости от центра меша
        Vector3 center = Vector3.zero;

        Vector3[] verts_3 = new Vector3[_verts.Count];
        Vector2[] uv = new Vector2[verts_3.Length];
        for (int i = 0; i < verts_3.Length; i++)
        {
            // Polygon x becomes mesh z and polygon y stays y, with mesh x 0, matching how the
            // hollow and corner world positions were computed above.
            verts_3[i] = new Vector3(0, _verts[i].y, _verts[i].x);
            uv[0] = new Vector2(0, 0);
        }

        for (int i = 0; i < verts_3.Length; i++)
        {
            verts_3[i].y -= center.y;
            verts_3[i].z -= center.z;
        }


        int[] tris = Tools.Triangulate(_verts.ToArray(), true);

        // оторвать вершины от оригинала, это неочень важно(выше указанное),  
        // но бывают случаи когда меняется локал позиция мещей типа парента, 
        // и большая часть вершин "телепортируется" не в тот мир )).

        Mesh mesh = new Mesh();
        mesh.name = "GeneratedMesh";
        mesh.vertices = verts_3;
        wallVerts = verts_3;
        mesh.triangles = tris;
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        TileCropTools.Solve(mesh);

        generatedMesh = mesh;

        // The new mesh replaces the filter's mesh only in generated mode; otherwise it is kept in
        // generatedMesh for SetWallThickness to use later.
        if (isGeneratedMesh)
        {
            meshFilter.mesh = generatedMesh;
            UpdateCollider();
        }


        // Any outline change invalidates the tile layout and the camera fit, and the existing
        // render texture is discarded.
        links.general.SetNeedResetLayout(true, true);
        UpdateWallCamera(true);
        DeleteWallRT();
    }

    public void DeleteWallRT()
    {
        if(wallRT)
        {
            Destroy(wallRT);
            wallRT = null;
        }
    }

    /// <summary>
    /// Swapping the BoxCollider for a new one makes its size refit the current mesh; the new
    /// collider is a trigger.
    /// </summary>
    void UpdateCollider()
    {
        if (wallCollider == null)
            wallCollider = GetComponent<BoxCollider>();

        if (wallCollider)
            Destroy(wallCollider);

        wallCollider = gameObject.AddComponent<BoxCollider>();
        wallCollider.isTrigger = true;
    }

    #endregion


    #region Boolean

    /// <summary>
    /// Works on the stock box mesh, whose local x runs from -1 (back) to 0 (front) and y and z from
    /// 0 to 1. Vertices on either face at z 0.33 or 0.66 and y 0.5 become the door top; face
    /// vertices at z 0.33 form the left jamb and at 0.66 the right. Vertices are found only if the
    /// mesh has points at these coordinates.
    /// </summary>
    public void GetVerticesForDoorBoolean()
    {
        if (meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();


        wallVertices = meshFilter.mesh.vertices;
        verticesForChangeHeight_forDoor.Clear();
        verticesForChangeWidth_left_forDoor.Clear();
        verticesForChangeWidth_right_forDoor.Clear();


        for (int i = 0; i < wallVertices.Length; i++)
        {
            Vector3 v = wallVertices[i];
            if (Tools.Apr(v.z, 0.33f) || Tools.Apr(v.z, 0.66f))
            {
                if (Tools.Apr(v.y, 0.5f))
                {
                    if (Tools.Apr(v.x, -1) || Tools.Apr(v.x, 0))
                        verticesForChangeHeight_forDoor.Add(i);
                }
            }
        }


        for (int i = 0; i < wallVertices.Length; i++)
        {
            Vector3 v = wallVertices[i];
            if (Tools.Apr(v.x, -1) || Tools.Apr(v.x, 0))
            {
                if (Tools.Apr(v.z, 0.33f))
                    verticesForChangeWidth_left_forDoor.Add(i);
                else if (Tools.Apr(v.z, 0.66f))
                    verticesForChangeWidth_right_forDoor.Add(i);
            }
        }



    } // найти и сохранить вершины стены, координаты которых хотим сместить при создании\изменении двери 

    /// <summary>
    /// Uses the first door only and converts its sizes into the unit mesh by dividing by the wall's
    /// scale. Example: door height 2.0 on a 2.5 wall gives y 0.8; position 0.5 and width 0.9 on a 3
    /// wall give z 0.167 and 0.467. Requires at least one door and a prior
    /// GetVerticesForDoorBoolean call.
    /// </summary>
    public void SetVerticesPositionForDoorBoolean()
    {
        float heightToSet = doors[0].doorHeight;
        float widthLeftToSet = doors[0].doorPosition;
        float widthRightToSet = widthLeftToSet + doors[0].doorWidth;

        heightToSet /= transform.localScale.y;
        widthLeftToSet /= transform.localScale.z;
        widthRightToSet /= transform.localScale.z;




        for (int i = 0; i < verticesForChangeHeight_forDoor.Count; i++)
        {
            int index = verticesForChangeHeight_forDoor[i];
            wallVertices[index].y = heightToSet;

        }

        for (int i = 0; i < verticesForChangeWidth_left_forDoor.Count; i++)
        {
            int index = verticesForChangeWidth_left_forDoor[i];
            wallVertices[index].z = widthLeftToSet;

        }

        for (int i = 0; i < verticesForChangeWidth_right_forDoor.Count; i++)
        {
            int index = verticesForChangeWidth_right_forDoor[i];
            wallVertices[index].z = widthRightToSet;
        }


        Mesh mesh = meshFilter.mesh;
        mesh.vertices = wallVertices;
        meshFilter.mesh = mesh;
        meshFilter.mesh.RecalculateBounds();
        meshFilter.mesh.RecalculateNormals();
        // The stroke is reapplied on the same vertex array, so end and back offsets survive the
        // door edit.
        SetVerticesForStroke();
    } // установить вершины стены, координаты которых смещаются при создании\изменении двери

    /// <summary>
    /// Face vertices away from the wall ends are split at the middle: below 0.5 high into the sill
    /// line, above into the top line, and below or above 0.5 along z into the left or right side.
    /// </summary>
    public void GetVerticesForWindowBoolean()
    {
        if (meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();


        wallVertices = meshFilter.mesh.vertices;
        verticesForChangeBottomLevel_forWindow.Clear();
        verticesForChangeTopLevel_forWindow.Clear();
        verticesForChangeWidth_left_forWindow.Clear();
        verticesForChangeWidth_right_forWindow.Clear();



        for (int i = 0; i < wallVertices.Length; i++)
        {
            Vector3 v = wallVertices[i];
            if (Tools.Apr(v.x, -1) || Tools.Apr(v.x, 0))
            {
                if (Tools.Apr(v.z, 0) == false && Tools.Apr(v.z, 1) == false)
                {
                    if (Tools.Less(v.y, 0.5f))
                        verticesForChangeBottomLevel_forWindow.Add(i);
                    if (Tools.More(v.y, 0.5f))
                        verticesForChangeTopLevel_forWindow.Add(i);
                }
                if (Tools.Apr(v.z, 0) == false && Tools.Less(v.z, 0.5f))
                    verticesForChangeWidth_left_forWindow.Add(i);
                else if (Tools.Apr(v.z, 1) == false && Tools.More(v.z, 0.5f))
                    verticesForChangeWidth_right_forWindow.Add(i);
            }
        }


    } // найти и сохранить вершины стены, координаты которых хотим сместить при создании\изменении окна

    /// <summary>
    /// Uses the first window only. Example: bottom 0.9 and height 1.2 on a 2.5 wall give y 0.36 and
    /// 0.84. Requires at least one window and a prior GetVerticesForWindowBoolean call.
    /// </summary>
    public void SetVerticesPositionForWindowBoolean()
    {
        float bottomLevelToSet = windows[0].windowBottomLevel;
        float topLevelToSet = bottomLevelToSet + windows[0].windowHeight;
        float widthLeftToSet = windows[0].windowPosition;
        float widthRightToSet = widthLeftToSet + windows[0].windowWidth;

        bottomLevelToSet /= transform.localScale.y;
        topLevelToSet /= transform.localScale.y;
        widthLeftToSet /= transform.localScale.z;
        widthRightToSet /= transform.localScale.z;



        for (int i = 0; i < verticesForChangeBottomLevel_forWindow.Count; i++)
        {
            int index = verticesForChangeBottomLevel_forWindow[i];
            wallVertices[index].y = bottomLevelToSet;
        }

        for (int i = 0; i < verticesForChangeTopLevel_forWindow.Count; i++)
        {
            int index = verticesForChangeTopLevel_forWindow[i];
            wallVertices[index].y = topLevelToSet;
        }

        for (int i = 0; i < verticesForChangeWidth_left_forWindow.Count; i++)
        {
            int index = verticesForChangeWidth_left_forWindow[i];
            wallVertices[index].z = widthLeftToSet;
        }

        for (int i = 0; i < verticesForChangeWidth_right_forWindow.Count; i++)
        {
            int index = verticesForChangeWidth_right_forWindow[i];
            wallVertices[index].z = widthRightToSet;
        }


        Mesh mesh = meshFilter.mesh;
        mesh.vertices = wallVertices;
        meshFilter.mesh = mesh;
        meshFilter.mesh.RecalculateBounds();
        meshFilter.mesh.RecalculateNormals();
        SetVerticesForStroke();
    } // установить вершины стены, координаты которых смещаются при создании\изменении окна

    /// <summary>
    /// Door widths plus minDoorSpace before, between and after them: doors of 0.8 and 0.9 with
    /// spacing 0.1 need 1.7 + 0.1 * 3 = 2.0. With no doors it returns minDoorSpace alone, so
    /// callers use minLengthOfWall in that case.
    /// </summary>
    public float GetDoorsWidth()
    {
        float width = 0;

        foreach (Item d in doors)
            width += d.doorWidth;

        width += links.roomCreator.minDoorSpace * (doors.Count + 1);

        return width;
    } // получить суммарную ширину всех проемов дверей


    #endregion


    #region wall stroke

    /// <summary>
    /// Back-face corner vertices at z 0 go to the left list and those at z 1 to the right list;
    /// every back-face vertex goes to back and every front-face vertex to front. Also refreshes
    /// wallVertices from the mesh.
    /// </summary>
    public void GetVerticesForStroke()
    {
        if(meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();


        wallVertices = meshFilter.mesh.vertices;
        verticesForStroke_left.Clear();
        verticesForStroke_right.Clear();
        verticesForStroke_front.Clear();
        verticesForStroke_back.Clear();


        for (int i = 0; i < wallVertices.Length; i++)
        {
            Vector3 v = wallVertices[i];

            if (Tools.Apr(v.x, -1))
            {
                if (Tools.Apr(v.y, 0) || Tools.Apr(v.y, 1))
                {
                    if (Tools.Apr(v.z, 0))
                        verticesForStroke_left.Add(i);
                    if (Tools.Apr(v.z, 1))
                        verticesForStroke_right.Add(i);
                }
            }

            if (Tools.Apr(v.x, -1))
            {
                verticesForStroke_back.Add(i);
            }

            if (Tools.Apr(v.x, 0))
            {
                verticesForStroke_front.Add(i);
            }
        }


        
    } // получить координаты вершин стен для симметрии

    /// <summary>
    /// Standard thickness stretches the back corners along z by the points' offsets, taken as a
    /// fraction of the full length; for example offsetNext 0.1 on a 4 wall moves the left corners
    /// to z 0.025. The back face sits at x -1 for standard thickness and -0.1 otherwise.
    /// </summary>
    public void SetVerticesForStroke()
    {
        if (isGeneratedMesh || isFloor)
            return;

        float offsetValue_left = 0;
        float offsetValue_right = 0;
        float backIndent = 0;

        if (wallThickness == WallThickness.Standart)
        {
            // линии левая правая_______________
            if (prevPoint)
            {
                // The first point's left offset and the last point's right offset are applied only
                // in Bathroom mode; in other modes those chain ends keep their square edge.
                int index_A = links.roomCreator.roomPoints.IndexOf(prevPoint);
                bool lastElement = index_A == 0;
                if (lastElement == false || links.roomCreator.roomMode == RoomMode.Bathroom)
                    offsetValue_left = prevPoint.offsetNext / GetWallLength_full();
            }

            if (nextPoint)
            {
                int index_B = links.roomCreator.roomPoints.IndexOf(nextPoint);
                bool lastElement =  index_B == links.roomCreator.roomPoints.Count - 1;
                if (lastElement == false || links.roomCreator.roomMode == RoomMode.Bathroom)
                    offsetValue_right = nextPoint.offsetPrev / GetWallLength_full();
            }

            // линия задняя______________________
            backIndent = 1;
        }
        else
        {
            backIndent = 0.1f;
        }



        for (int i = 0; i < verticesForStroke_left.Count; i++)
        {
            wallVertices[verticesForStroke_left[i]].z = 0 + offsetValue_left;
        }

        for (int i = 0; i < verticesForStroke_right.Count; i++)
        {
            wallVertices[verticesForStroke_right[i]].z = 1 + offsetValue_right;
        }
        
        for (int i = 0; i < verticesForStroke_back.Count; i++)
        {
            wallVertices[verticesForStroke_back[i]].x = 0 - backIndent;
        }


        Mesh mesh = meshFilter.mesh;
        mesh.vertices = wallVertices;
        meshFilter.mesh = mesh;
        meshFilter.mesh.RecalculateBounds();
        meshFilter.mesh.RecalculateNormals();
    } // выполнить стороны    

    #endregion


    #region hollow

    /// <summary>
    /// The index never advances and DeleteHollow removes the head each pass, so the loop empties
    /// the list before the mesh is rebuilt.
    /// </summary>
    public void DeleteAllHollows()
    {
        for (int i = 0; i < hollows.Count; i--, i++)
            DeleteHollow(hollows[i]);

        GenerateMesh();
    }

    public void DeleteHollow(Hollow _hollow)
    {
        hollows.Remove(_hollow);
    }

    /// <summary>
    /// Reads width, height and position from hollowSize entries 0, 1 and 2, each parsed and passed
    /// through UnitsManager.GetLength_from_mm and divided by 100. Height is negated unless the mode
    /// is Cut, which flips the bump to the other side of the outline. The mesh is rebuilt at once.
    /// </summary>
    public void CreateHollow()
    {
        Hollow ht = new Hollow();

        ht.width = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[0]), Units.inch) / 100f;

        if (links.roomCreator.hollowMode == HollowMode.Cut)
            ht.height = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[1]), Units.inch) / 100f;
        else
            ht.height = UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[1]), Units.inch) * -1 / 100f;

        ht.side = links.roomCreator.hollowSide;


        ht.wall = this;
        ht.SetHollowPosition(UnitsManager.GetLength_from_mm(Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[2]), Units.inch) / 100f);
        hollows.Add(ht);


        GenerateMesh();
    }


    #endregion


    public void SetPrevWall(Wall _wall)
    {
        prevWall = _wall;
    }

    public void SetNextWall(Wall _wall)
    {
        nextWall = _wall;
    }

    /// <summary>
    /// Counts Face tiles as ceramic and Floor tiles as granite; other tile types are ignored.
    /// Ceramic wins only with a strict majority, so a tie, including a wall with no tiles, gives
    /// Granite; for example 3 Face and 3 Floor tiles return Granite.
    /// </summary>
    public TicTypeForGlue GetTicTypeForGlue()
    {
        int ceramicCount = 0;
        int graniteCount = 0;

        foreach (Tile t in tiles)
        {
            if (t.tic.ticType == TicType.Face || t.tic.ticType == TicType.Floor)
            {
                if (t.tic.ticType == TicType.Face)
                    ceramicCount++;
                else if(t.tic.ticType == TicType.Floor)
                    graniteCount++;
            }
            else
                continue;
        }

        if (ceramicCount > graniteCount)
            return TicTypeForGlue.Ceramic;
        else
            return TicTypeForGlue.Granite;
    }
}
