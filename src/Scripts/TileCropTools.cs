/*
 * Cuts a tile's mesh to the part that lies on its wall and outside the wall's openings, then
 * updates the tile's collider, size and flags to match. LaunchCropTile first restores the saved
 * uncropped mesh and clears all crop lists and flags. PreProcess then builds tile.wallContur from
 * the wall outline, inset by other border rows, plus one closed rectangle per item area.
 * CropTileByWallsAndAreas gathers crossing points and surviving tile corners, filters and
 * classifies them, and orders them into a simple polygon by testing index permutations. It then
 * triangulates that polygon and replaces the mesh. All intermediate data lives in Tile fields, and
 * the static links field must be set by LaunchCropTile before any helper that reads roomCreator
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but keeps no per-instance state: every working method is static and
/// receives the tile it acts on.
/// </summary>
public class TileCropTools : MonoBehaviour
{
    /// <summary>
    /// Set from the tile at the start of each LaunchCropTile call; PreProcess, CheckTileCropState
    /// and CheckPointInWall read roomCreator through it, so they rely on a prior LaunchCropTile
    /// having assigned it.
    /// </summary>
    public static Links links;

    public TileCropTools()
    {
    }

    /// <summary>
    /// Обрезаем плитку полностью - как по полигонам полов и стен, так и по стенам
    /// </summary>
    /// <param name="_tile"></param>
    public static void LaunchCropTile(Tile _tile)
    {
        // Assigned before the border-dummy check, so even skipped tiles leave their links in the
        // static field.
        links = _tile.links;
        // Any SideBorderDummy value other than None skips the whole crop: no reset, no collider
        // swap and no size update.
        if (_tile.isSideBorderDummy != SideBorderDummy.None)
            return;

        // Restoring the original mesh first makes every crop start from the full tile;
        // SaveOriginalCropData reads meshFilter.mesh again, so without this reset a previously
        // cropped shape would be saved as the original.
        TileCropTools.ResetCropData(_tile);

        // Must run before the crop, because every intersection and containment test below reads
        // the wallContur lines that PreProcess builds.
        TileCropTools.PreProcess(_tile);
        TileCropTools.CropTileByWallsAndAreas(_tile);

        // isTileWithMeshCollider records which collider is attached, so a swap happens only when
        // the crop state has changed since the last call.
        if (_tile.isTileCropped
            && !_tile.isTileWithMeshCollider)
        {
            //меняем BoxCollider на MeshCollider
            DestroyImmediate(_tile.gameObject.GetComponent<BoxCollider>(), false);
            // A cropped tile needs a collider that follows the cut outline, which a box cannot do.
            _tile.gameObject.AddComponent<MeshCollider>();
            // Keeps the flag in step with the component just added, so the next call takes the
            // correct branch.
            _tile.isTileWithMeshCollider = true;
        }
        else if (!_tile.isTileCropped
            && _tile.isTileWithMeshCollider)
        {
            //создаем BoxCollider, удаляем MeshCollider
            DestroyImmediate(_tile.gameObject.GetComponent<MeshCollider>(), false);
            _tile.gameObject.AddComponent<BoxCollider>();
            //по умолчанию кроме полов и стен плитка должна замечать сфера мыши (чтобы обрезать попиксельно),
            //поэтому этот коллайдер делаем тригером, чтобы плитка при делании курсором коллайдера с плоскостями
            //не совершала типа реального и не ругалась на это
            _tile.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            // Cleared so the next crop that cuts the tile swaps back to a MeshCollider.
            _tile.isTileWithMeshCollider = false;
        }
        if (_tile.isTileWithMeshCollider
            && _tile.isTileCropped)
        {
            //апдейтим, чтобы псоле дублирования или перемещения плитка не запутывалась в коллизии
            _tile.GetComponent<MeshCollider>().sharedMesh = null;
            // Clearing sharedMesh before assigning makes this a real change of reference, even
            // when the same Mesh object was already assigned.
            _tile.GetComponent<MeshCollider>().sharedMesh = _tile.meshFilter.mesh;
        }



        //обновляем данные
        //(обновляем их, чтобы линия pointsLine показывала правильный контур плитки)
        if (links.layouter.selectedTile == _tile)
        {
            // Re-selecting reruns the layouter's selection with the new mesh.
            links.layouter.SelectTile(_tile);
        }

        // Called a second time, now with the cropped mesh; the call inside ResetCropData measured
        // the restored full mesh.
        SetColliderForCroppedSize(_tile);

        // Reapplies the material offset and scale after the mesh and tileSize have changed.
        _tile.TuneMaterialOffsetScale();



        // Threshold compared against tileSize, which SetColliderForCroppedSize has just recomputed
        // from the cropped mesh.
        float minSize = links.layouter.minTileWidthHeight;

        if (_tile.isTileCropped)
        {
            // Either side below the minimum is enough: with minSize 0.05, a size of (0.3, 0.02)
            // marks the tile small.
            if (_tile.tileSize.x < minSize || _tile.tileSize.y < minSize)
            {
                _tile.isTileSmall = true;
            }
            else
            {
                _tile.isTileSmall = false;
            }
        }
        else
        {
            // An uncropped tile is never flagged small, whatever its size.
            _tile.isTileSmall = false;
        }
    }

    /// <summary>
    /// Returns the tile to its uncropped state; LaunchCropTile calls it before every crop.
    /// wallContur is not cleared here, because PreProcess replaces it.
    /// </summary>
    public static void ResetCropData(Tile _tile)
    {
        // On the first crop originalMesh_crop is still null, so the current mesh is kept as it is.
        if (_tile.meshFilter != null
            && _tile.originalMesh_crop != null)
            _tile.meshFilter.mesh = _tile.originalMesh_crop;

        // Drops the previous hull; CropTileByWallsAndAreas builds a new one only when the tile
        // gets cropped.
        _tile.hull_crop = null;

        _tile.originalVertices_withoutClones_crop.Clear();
        _tile.originalPoints_bottom_crop.Clear();
        _tile.originalEdges_bottom_crop.Clear();

        _tile.intersectPoints_bottom_crop.Clear();
        _tile.innerPoints_bottom_crop.Clear();
        // finalPoints_bottom_crop must be empty here, because SetColliderForCroppedSize below
        // scans it to decide which sides are cropped.
        _tile.finalPoints_bottom_crop.Clear();
        _tile.finalPoints_bottom_separated_01.Clear();
        _tile.finalPoints_bottom_separated_02.Clear();

        // Clearing every state flag matters: CropTileByWallsAndAreas returns early as soon as any
        // of them is set.
        _tile.isTileCropped = false;
        _tile.isTileOutRoom = false;
        _tile.isTileAborted = false;
        _tile.isTileInArea = false;
        _tile.isTileSeparated = false;
        _tile.isTileInWall = false;

        // Sizes the box collider and tileSize from the restored full mesh; with isTileCropped
        // false, croppedSides all become false.
        SetColliderForCroppedSize(_tile);

        _tile.TuneMaterialOffsetScale();
    }

    /// <summary>
    /// вызовется после создания плитки
    /// сохраняем исходный меш и точки
    /// - в эти данные не должен в процессе жизни плитки вносится никакие коррективы, иначе система заклинит
    /// </summary>
    /// <param name="_tile"></param>
    public static void SaveOriginalCropData(Tile _tile)
    {
        // Keeps whatever meshFilter.mesh returns at this moment; ResetCropData puts it back before
        // the next crop.
        _tile.originalMesh_crop = _tile.meshFilter.mesh;

        // заполняем список исходных вершин, исключая из него клоны плоскости(из-за UV-маппинга)
        _tile.originalVertices_withoutClones_crop = new List<Vector3>(_tile.meshFilter.mesh.vertices);
        // Zeroing z makes vertices that differ only in depth compare equal: (1,0,-1) and (1,0,0)
        // both become (1,0,0), and one of them is removed below.
        for (int i = 0; i < _tile.originalVertices_withoutClones_crop.Count; i++)
        {
            Vector3 oldVec = _tile.originalVertices_withoutClones_crop[i];
            _tile.originalVertices_withoutClones_crop[i] = new Vector3(oldVec.x, oldVec.y, 0);
        }
        RemoveClonesFromVectorsList(_tile.originalVertices_withoutClones_crop);

        //создаем новые TilePoint-ы из вершин меша, исключая клоны
        List<TilePoint> newPoints = new List<TilePoint>();
        foreach (var vertex in _tile.originalVertices_withoutClones_crop)
        {
            // The null second argument leaves the point without any owning line.
            TilePoint newPoint = new TilePoint(vertex, null, _tile);
            newPoints.Add(newPoint);
        }

        _tile.originalPoints_bottom_crop = new List<TilePoint>();
        for (int i = 0; i < newPoints.Count; i++)
        {
            _tile.originalPoints_bottom_crop.Add(newPoints[i]);
        }

        //получаем глобальные позиции точек
        for (int i = 0; i < _tile.originalPoints_bottom_crop.Count; i++)
        {
            // Stores the tile-local vertex before position is overwritten with its world position,
            // because later tile-space tests read positionLocal_tile.
            _tile.originalPoints_bottom_crop[i].positionLocal_tile = _tile.originalPoints_bottom_crop[i].position;
            Vector3 globalPos = _tile.transform.TransformPoint(_tile.originalPoints_bottom_crop[i].position);
            _tile.originalPoints_bottom_crop[i].position = globalPos;
        }
        //сортируем точки
        _tile.originalPoints_bottom_crop.Sort(new TilePointsComparerByLocalPosition());

        //получаем стороны плитки
        _tile.originalEdges_bottom_crop = GetEdgesOfTile(_tile);
    }

    /// <summary>
    /// получаем стороны плитки в локальных размерахв локальных размерах относительно оригинальных точек originalPoints_bottom_crop
    /// - такие точки хорошо подходят для расчетов с обрезкой
    /// </summary>
    /// <param name="_tile"></param>
    private static List<Line> GetEdgesOfTile(Tile _tile)
    {
        // Links consecutive original points into a closed loop of edges; each point gets nextEdge
        // and prevEdge references.
        List<Line> lines = new List<Line>();
        for (int i = 0; i < _tile.originalPoints_bottom_crop.Count; i++)
        {
            // The last point wraps to index 0, so four corners yield edges 0-1, 1-2, 2-3 and 3-0.
            int indNext = i == _tile.originalPoints_bottom_crop.Count - 1 ? indNext = 0 : indNext = i + 1;

            Line line = new Line(_tile.originalPoints_bottom_crop[i].position, _tile.originalPoints_bottom_crop[indNext].position, lines.Count);
            _tile.originalPoints_bottom_crop[i].nextEdge = line;
            _tile.originalPoints_bottom_crop[indNext].prevEdge = line;
            // Named Edge_0, Edge_1 and so on; ExistLineInList matches lines by name, so names must
            // be unique within a list.
            line.lineName = "Edge_" + lines.Count;
            lines.Add(line);
        }
        return lines;
    }

    /// <summary>
    /// Fills tile.wallContur with world-space lines in the plane of the tile bottom: the wall
    /// outline first, then one rectangle per item area.
    /// </summary>
    private static void PreProcess(Tile _tile)
    {
        Wall wall = _tile.tileWall;
        Transform wallTr = wall.transform; // у пола wall_tr - сетка без поворота, плоскость пола задаёт сам Floor
        // x holds the wall length, laid along wallTr.forward; y holds the height, laid along
        // wallTr.up.
        Vector2 wallHeightWidth = new Vector2(wall.GetWallLength_full(), wall.GetWallHeight_full());

        // The tile's own border-row side is remembered, so that row does not shrink the area the
        // tile may occupy.
        _tile.borderAlign_crop = BorderAlign.None;
        if (_tile.borderRow != null)
            _tile.borderAlign_crop = _tile.borderRow.borderAlign;


        //-----
        float wallBorder_Left_Add = 0;
        float wallBorder_Top_Add = 0;
        float wallBorder_Right_Add = 0;
        float wallBorder_Bottom_Add = 0;
        // Each border row on another side moves that side of the outline inward by its size plus
        // two intervals. One LeftBorder row of width 0.1 with interval 0.002 gives a left inset of
        // 0.104; a tile in a left border row keeps a left inset of 0.
        foreach (var row in _tile.tileWall.borderRows)
        {
            if (row.borderAlign == BorderAlign.LeftBorder && _tile.borderAlign_crop != BorderAlign.LeftBorder)
                wallBorder_Left_Add += row.borderRow_width + _tile.tileWall.tilesInterval * 2;

            if (row.borderAlign == BorderAlign.TopBorder && _tile.borderAlign_crop != BorderAlign.TopBorder)
                wallBorder_Top_Add += row.borderRow_height + _tile.tileWall.tilesInterval * 2;

            if (row.borderAlign == BorderAlign.RightBorder && _tile.borderAlign_crop != BorderAlign.RightBorder)
                wallBorder_Right_Add += row.borderRow_width + _tile.tileWall.tilesInterval * 2;

            if (row.borderAlign == BorderAlign.BottomBorder && _tile.borderAlign_crop != BorderAlign.BottomBorder)
                wallBorder_Bottom_Add += row.borderRow_height + _tile.tileWall.tilesInterval * 2;
        }
        //-----



        //создаем 4 линии плоскости стены
        _tile.wallContur = new List<Line>();
        List<Vector3> wallPoints = new List<Vector3>();


        // A generated wall uses its mesh vertices in stored order as the outline, so that order
        // must trace the perimeter. The border-row insets are not applied on this path.
        if (wall.isGeneratedMesh)
        {
            for (int i = 0; i < wall.generatedMesh.vertices.Length; i++)
            {
                Vector3 p = wall.generatedMesh.vertices[i];
                Vector3 v = wallTr.TransformPoint(p);
                wallPoints.Add(v);
            }
        }
        else
        {
            // The four corners run bottom-left, top-left, top-right, bottom-right, with forward
            // measuring length and up measuring height.
            Vector3 p = wallTr.position + wallTr.up * wallBorder_Bottom_Add + wallTr.forward * wallBorder_Left_Add;
            wallPoints.Add(p);
            p = wallTr.position + wallTr.up * (wallHeightWidth.y - wallBorder_Top_Add) + wallTr.forward * wallBorder_Left_Add;
            wallPoints.Add(p);
            p = wallTr.position + wallTr.up * (wallHeightWidth.y - wallBorder_Top_Add) + wallTr.forward * (wallHeightWidth.x - wallBorder_Right_Add);
            wallPoints.Add(p);
            p = wallTr.position + wallTr.up * wallBorder_Bottom_Add + wallTr.forward * (wallHeightWidth.x - wallBorder_Right_Add);
            wallPoints.Add(p);
        }


        //сдвиг
        for (int i = 0; i < wallPoints.Count; i++)
        {
            // Moves each outline point along wallTr.right by the tile's offset from the wall, so
            // the contour and the tile edges lie in one plane and can intersect.
            wallPoints[i] += wallTr.right * Vector3.Dot(_tile.transform.position - wallTr.position, wallTr.right); // в плоскость низа плитки (декор поверх плитки лежит выше)
        }

        /*
         !!!
         Чтобы получить нужные элементы для вычисления обрезки необходимо делать расчет линий обрезки не по замкнутому 
         обводу, а каждую линию по отдельности (т.е. отдельно линия от начала до конца, а затем отдельно от конца до начала)
         - таким образом если линия пола или стены сама по себе как-то пересекает линию плитки, то в пересечении будет нужная точка
         зато, плитка будет делиться на столько частей, сколько линий, которыми она пересекается
         (если бы мы отбросили не нужные пересечения на внутренних линиях стены, то было бы эффективней) 
         */

        for (int j = 0; j < wallPoints.Count; j++)
        {
            Vector3 pointOne;
            Vector3 pointTwo;

            if (j == wallPoints.Count - 1)
            {
                pointOne = wallPoints[j];
                pointTwo = wallPoints[0];
            }
            else
            {
                pointOne = wallPoints[j];
                pointTwo = wallPoints[j + 1];
            }

            Line line = new Line(pointOne, pointTwo);
            line.lineName = "wallContur_" + _tile.wallContur.Count;
            _tile.wallContur.Add(line);
        }

        //проёмы стены (дверь, окно, короба, ванна) - такие же замкнутые контуры внутри неё: плитку режут и их линии
        foreach (ItemArea area in links.roomCreator.GetItemAreasForWall(wall))
        {
            // Same projection onto the tile plane as the outline shift above, applied to the wall
            // origin.
            Vector3 areaStart = wallTr.position + wallTr.right * Vector3.Dot(_tile.transform.position - wallTr.position, wallTr.right);
            Vector3[] areaPoints = new Vector3[] {
                areaStart + wallTr.up * area.yMin + wallTr.forward * area.xMin,
                areaStart + wallTr.up * area.yMax + wallTr.forward * area.xMin,
                areaStart + wallTr.up * area.yMax + wallTr.forward * area.xMax,
                areaStart + wallTr.up * area.yMin + wallTr.forward * area.xMax };

            for (int j = 0; j < areaPoints.Length; j++)
            {
                // The modulo closes each rectangle back to its first corner.
                Line line = new Line(areaPoints[j], areaPoints[(j + 1) % areaPoints.Length]);
                // The name numbering continues after the outline lines, so every contour line
                // keeps a unique name for ExistLineInList.
                line.lineName = "wallContur_" + _tile.wallContur.Count;
                _tile.wallContur.Add(line);
            }
        }
    }

    // ====================================================================================================================================================================
    // ====================================================================================================================================================================
    // ====================================================================================================================================================================
    private static void CropTileByWallsAndAreas(Tile _tile)
    {
        //вызывать обрезку не надо ни по каким событиям (mouseup или по курсору), потому что обрезка будет вызываться после того как плитка тряхнулась в какую-нибудь сторону
        //обрезаем плитку
        //если в плитке после расчетов будет найден хотя бы один треугольник, то она обрезана

        SaveOriginalCropData(_tile);


        //1 - точки пересечения сторон плитки со стенами
        //2 - точки пересечения линий контура стены между собой
        GetIntersectedPoints_01(_tile, _tile.originalEdges_bottom_crop, _tile.wallContur, _tile.intersectPoints_bottom_crop);
        // Contour lines are tested against each other with endpoints allowed. Shared corners of
        // the outline and of openings therefore become points with two doubleLines. Each pair is
        // visited in both orders, so each crossing appears twice until MergeNearTilePoints joins
        // the copies.
        GetIntersectedPoints_02(_tile, _tile.originalEdges_bottom_crop, _tile.wallContur, _tile.intersectPoints_bottom_crop);

        //3 - копии вершин плитки
        GetInnerPoints(_tile);

        //вычисляем локальные позиции полученных точек
        for (int i = 0; i < _tile.intersectPoints_bottom_crop.Count; i++)
        {
            // Both local positions are needed: tile-space tests read positionLocal_tile, and
            // CheckPointInWall's 0..1 box test reads positionLocal_wall.
            _tile.intersectPoints_bottom_crop[i].positionLocal_tile = _tile.transform.InverseTransformPoint(_tile.intersectPoints_bottom_crop[i].position);
            _tile.intersectPoints_bottom_crop[i].positionLocal_wall = _tile.tileWall.transform.InverseTransformPoint(_tile.intersectPoints_bottom_crop[i].position);
            if (_tile.tileWall.isGeneratedMesh)
            {
                // For generated walls, wall-local y and z are divided by the wall height and
                // length, so a point on the wall falls within 0..1 on both axes.
                _tile.intersectPoints_bottom_crop[i].positionLocal_wall.y /= _tile.tileWall.GetWallHeight_full();
                _tile.intersectPoints_bottom_crop[i].positionLocal_wall.z /= _tile.tileWall.GetWallLength_full();
            }
        }

        for (int i = 0; i < _tile.innerPoints_bottom_crop.Count; i++)
        {
            _tile.innerPoints_bottom_crop[i].positionLocal_tile = _tile.transform.InverseTransformPoint(_tile.innerPoints_bottom_crop[i].position);
            _tile.innerPoints_bottom_crop[i].positionLocal_wall = _tile.tileWall.transform.InverseTransformPoint(_tile.innerPoints_bottom_crop[i].position);
            if (_tile.tileWall.isGeneratedMesh)
            {
                _tile.innerPoints_bottom_crop[i].positionLocal_wall.y /= _tile.tileWall.GetWallHeight_full();
                _tile.innerPoints_bottom_crop[i].positionLocal_wall.z /= _tile.tileWall.GetWallLength_full();
            }
        }

        //оставляем только точки пересечения, лежащие на стене
        for (int i = 0; i < _tile.intersectPoints_bottom_crop.Count; i++)
        {
            bool success = false;
            success = CheckPointInWall(_tile, _tile.intersectPoints_bottom_crop[i], true);

            if (!success)
            {
                // Stepping i back after RemoveAt keeps the element that slid into slot i from
                // being skipped; the same pattern is used in the two filters below.
                _tile.intersectPoints_bottom_crop.RemoveAt(i);
                i--;
            }
        }

        //выводим только те точки, которые попадают в область точек плитки
        for (int i = 0; i < _tile.intersectPoints_bottom_crop.Count; i++)
        {
            bool success = false;
            // Tile corners are excluded here because they already enter the point set through
            // innerPoints_bottom_crop.
            success = CheckPointInTile(_tile, _tile.intersectPoints_bottom_crop[i]) && !CheckPointIsTileCorner(_tile, _tile.intersectPoints_bottom_crop[i]);

            if (!success)
            {
                _tile.intersectPoints_bottom_crop.RemoveAt(i);
                i--;
            }
        }

        //отфутболим все точки _tile.innerPoints_bottom_crop, что лежат за пределами плоскости стены
        for (int i = 0; i < _tile.innerPoints_bottom_crop.Count; i++)
        {
            bool success = false;
            success = CheckPointInWall(_tile, _tile.innerPoints_bottom_crop[i], true);

            if (!success)
            {
                // A corner of the tile that falls off the wall or inside an opening is dropped,
                // and the crossing points take its place.
                _tile.innerPoints_bottom_crop.RemoveAt(i);
                i--;
            }
        }

        // Sets the outcome flags from how many corners and crossings remain; more than one flag
        // can end up set.
        CheckTileCropState(_tile);

        // Any of these flags ends the crop with isTileCropped still false, so the restored full
        // mesh stays and LaunchCropTile switches back to the box collider.
        if (_tile.isTileOutRoom || _tile.isTileAborted
            || _tile.isTileInArea || _tile.isTileInWall)
            return;

        // все точки - собираем в список finalPoints_bottom_crop и упорядочиваем
        CalcFinalAllPoints(_tile);


        // After merging, zero points mark the tile out of the room and one or two mark it aborted.
        // If sorting already aborted and returned an empty list, isTileAborted is kept and
        // isTileOutRoom is not set.
        if (!_tile.isTileSeparated && _tile.finalPoints_bottom_crop.Count < 3 && !_tile.isTileInWall && !_tile.isTileAborted)
        {
            if (_tile.finalPoints_bottom_crop.Count == 0)
            {
                _tile.isTileOutRoom = true;
            }
            else
            {
                _tile.isTileAborted = true;
            }
        }

        if (_tile.isTileOutRoom || _tile.isTileAborted
            || _tile.isTileInArea || _tile.isTileInWall)
            return;

        // вычисляем точки меша
        _tile.hull_crop = CreateHull(_tile);

        // A null hull is treated the same as an aborted crop.
        if (_tile.hull_crop == null)
        {
            _tile.isTileAborted = true;
        }

        if (_tile.isTileOutRoom || _tile.isTileAborted
            || _tile.isTileInArea || _tile.isTileInWall)
            return;

        //обновляем меш
        ApplyHullToMesh(_tile);

        _tile.isTileCropped = true;
    }

    /// <summary>
    /// Joins crossing points and remaining corners into finalPoints_bottom_crop, merges near
    /// duplicates and then puts them in outline order.
    /// </summary>
    private static void CalcFinalAllPoints(Tile _tile)
    {
        //объединяем общий список точек, беря графы только нижних точек плитки
        _tile.finalPoints_bottom_crop = new List<TilePoint>();
        _tile.finalPoints_bottom_crop.AddRange(_tile.intersectPoints_bottom_crop);
        _tile.finalPoints_bottom_crop.AddRange(_tile.innerPoints_bottom_crop);

        //соединяем рядом лежащие точки
        MergeNearTilePoints(_tile.finalPoints_bottom_crop, Tools.trh_02);

        //если точек для дальнейшей работы не достаточно, то прерываем их сортировку
        if (_tile.finalPoints_bottom_crop.Count < 3)
        {
            return;
        }

        // Keeps the merged but unordered set in prefinalPoints_bottom_crop before sorting replaces
        // the list.
        _tile.prefinalPoints_bottom_crop = new List<TilePoint>(_tile.finalPoints_bottom_crop);

        List<TilePoint> finalPoints_bottom_crop_new = GetSortedPoints(_tile, _tile.finalPoints_bottom_crop);

        _tile.finalPoints_bottom_crop = finalPoints_bottom_crop_new;
    }

    /// <summary>
    /// Returns a sorted copy and leaves the input list in its original order.
    /// </summary>
    private static List<TilePoint> GetSortedPoints_01(Tile _tile, List<TilePoint> _pointsForSort)
    {
        List<TilePoint> resultList = new List<TilePoint>(_pointsForSort);
        resultList.Sort(new TilePointComparerByPositionForOrder());
        return resultList;
    }

    /// <summary>
    /// Tries orderings of the points and returns the first one that forms a simple polygon
    /// following the contour, wound so GetPolygonOrientation gives -1. It returns an empty list
    /// when nothing passes or a limit is hit.
    /// </summary>
    private static List<TilePoint> GetSortedPoints(Tile _tile, List<TilePoint> _pointsForSort)
    {
        List<TilePoint> resultList = new List<TilePoint>();

        int iStart = 0;
        for (int i = 0; i < _pointsForSort.Count; i++)
        {
            if (_tile.transform.InverseTransformPoint(_pointsForSort[i].position).y > _tile.transform.InverseTransformPoint(_pointsForSort[iStart].position).y)
            {
                iStart = i;
            }
        }

        // Indices are written as single digit characters and read back with one char each, so at
        // most ten points could be encoded at all; eight is the limit applied.
        if (_pointsForSort.Count > 8)
        {
            _tile.isTileAborted = true;
            return new List<TilePoint>();
        }




        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _pointsForSort.Count; i++)
        {
            sb.Append(i.ToString());
        }

        CombinationsRecursion objCom = new CombinationsRecursion();
        objCom.InputSet = objCom.MakeCharArray(sb.ToString());
        objCom.CalcPermutation(0);

        // Caps the number of orderings tested; past it the tile is aborted rather than searched.
        if (objCom.variants.Count > 800)
        {
            _tile.isTileAborted = true;
            return new List<TilePoint>();
        }

        foreach (var variant in objCom.variants)
        {
            List<TilePoint> variantList = new List<TilePoint>();
            foreach (var ch in variant)
            {
                // Each character of a variant is a digit naming one point by its index in
                // _pointsForSort.
                variantList.Add(_pointsForSort[System.Convert.ToInt32(ch.ToString())]);
            }

            if (variantList.Count > 8)
            {
                continue;
            }



            List<Line> verifyLines = new List<Line>();
            for (int i = 0; i < variantList.Count; i++)
            {
                // The last point connects back to the first, closing the candidate polygon.
                verifyLines.Add(new Line(variantList[i].position, (i == variantList.Count - 1 ? variantList[0].position : variantList[i + 1].position)));
            }

            bool success = true;

            //проверяем, что ни одна линия не пересекается
            for (int i = 0; i < verifyLines.Count; i++)
            {
                for (int j = 0; j < verifyLines.Count; j++)
                {
                    if (i != j)
                    {
                        // Endpoints are not allowed to count, so neighbouring edges that share a
                        // vertex are not rejected; only a real crossing rejects the ordering.
                        if (CheckIntersectionOfTwoSegments(_tile, verifyLines[i], verifyLines[j], false))
                        {
                            success = false;
                            break;
                        }
                    }
                }
                if (!success)
                {
                    break;
                }
            }

            if (!success)
            {
                continue;
            }


            //проверяем, что ни одна линия не содержит точек другой линии
            foreach (var lineA in verifyLines)
            {
                foreach (var lineB in verifyLines)
                {
                    if (lineA != lineB)
                    {
                        // Rejects orderings where a vertex lies strictly inside another edge, such
                        // as a spike folding back along itself. Shared endpoints are excluded by
                        // the 0.001 tolerance.
                        if (CheckSegmentContainsPointOfOtherSegment(_tile, lineA, lineB, false))
                        {
                            success = false;
                            break;
                        }
                    }
                }
                if (!success)
                {
                    break;
                }
            }

            if (!success)
            {
                continue;
            }


            //проверяем, что каждая точка, что на линии - состоит в обеих линиях, пересекающихся в ней
            for (int i = 0; i < variantList.Count; i++)
            {
                TilePoint tilePointCurrent = variantList[i];
                TilePoint tilePointBefore = (i == 0 ? variantList[variantList.Count - 1] : variantList[i - 1]);
                TilePoint tilePointAfter = (i == variantList.Count - 1 ? variantList[0] : variantList[i + 1]);

                // A contour corner strictly inside the tile must be entered and left along its own
                // contour lines: the previous and next points must each share one of its
                // doubleLines. That keeps the outline bending around wall and opening corners
                // instead of cutting across them.
                if (tilePointCurrent.doubleLines.Count > 0
                    && CheckPointInsideTile(_tile, tilePointCurrent)) //на краю плитки контур дальше идёт по её стороне
                {
                    bool lines_before = false;
                    bool lines_after = false;

                    foreach (var line in tilePointBefore.lines)
                    {
                        if (ExistLineInList(tilePointCurrent.doubleLines, line))
                            lines_before = true;
                    }

                    foreach (var line in tilePointAfter.lines)
                    {
                        if (ExistLineInList(tilePointCurrent.doubleLines, line))
                            lines_after = true;
                    }

                    // If a point's own lines include one of its doubleLines, both neighbours count
                    // as satisfied.
                    foreach (var line in tilePointCurrent.lines)
                    {
                        if (ExistLineInList(tilePointCurrent.doubleLines, line))
                        {
                            lines_before = true;
                            lines_after = true;
                        }
                    }

                    foreach (var line in tilePointBefore.doubleLines)
                    {
                        if (ExistLineInList(tilePointCurrent.doubleLines, line))
                            lines_before = true;
                    }

                    foreach (var line in tilePointAfter.doubleLines)
                    {
                        if (ExistLineInList(tilePointCurrent.doubleLines, line))
                            lines_after = true;
                    }

                    if (!lines_before || !lines_after)
                    {
                        success = false;
                        break;
                    }
                }
            }

            if (!success)
            {
                continue;
            }




            if (success)
            {
                resultList = variantList;

                // A clockwise result gives 1 and is reversed, so every returned polygon has the
                // same winding in tile-local x,y.
                int ppp = GetPolygonOrientation(_tile, resultList);
                if (ppp == 1)
                {
                    resultList = InvertTilePointsList(resultList);
                }

                break;
            }
        }

        return resultList;
    }

    /// <summary>
    /// Sets the box collider and tileSize from the extent of the current mesh, then marks which of
    /// the four sides of the unit tile square stayed whole.
    /// </summary>
    private static void SetColliderForCroppedSize(Tile _tile)
    {
        BoxCollider tileCollider = _tile.GetComponent<BoxCollider>();
        // The mesh's local x and y extents: 1 by 1 for a full tile, smaller after a crop.
        Vector2 localSize = GetLocalSizeOfTileByVertices(_tile);

        if (tileCollider != null)
        {
            if (_tile.isTileSeparated)
            {
                tileCollider.size = new Vector3(1f, 1f, 1f);
                tileCollider.center = new Vector3(0.5f, 0.5f, -0.5f);
            }
            else
            {
                // The box is placed as if the mesh starts at the local origin. A mesh spanning x
                // 0..0.6 and y 0..1 gives size (0.6, 1, 1) and center (0.3, 0.5, -0.5).
                tileCollider.size = new Vector3(localSize.x, localSize.y, 1f);
                tileCollider.center = new Vector3(localSize.x * 0.5f, localSize.y * 0.5f, 0 - 0.5f);
            }
        }

        if (_tile.isTileSeparated)
        {
            _tile.tileSize = new Vector2(_tile.tic.ticSize.x, _tile.tic.ticSize.y);
        }
        else
        {
            // Real size is the nominal size scaled by the local extent: ticSize (0.3, 0.2) with
            // extent (0.5, 1) gives (0.15, 0.2).
            _tile.tileSize = new Vector2(_tile.tic.ticSize.x * localSize.x, _tile.tic.ticSize.y * localSize.y);

        }

        //если на плитку был применен таймер, у которе меняется scale, то итоговы size плитки меняется - получаем итоговы size
        if (Tools.Less(_tile.transform.localScale.x, _tile.tic.ticSize.x, Tools.trh_02))
        {
            _tile.tileSize.x *= _tile.transform.localScale.x / _tile.tic.ticSize.x;
        }

        if (Tools.Less(_tile.transform.localScale.y, _tile.tic.ticSize.y, Tools.trh_02))
        {
            _tile.tileSize.y *= _tile.transform.localScale.y / _tile.tic.ticSize.y;
        }

        // Every side starts as cropped when the tile is cropped and as uncropped otherwise; the
        // loop below can only clear sides back to uncropped.
        for (int i = 0; i < _tile.croppedSides.Length; i++)
        {
            if (_tile.isTileCropped)
            {
                _tile.croppedSides[i] = true;
            }
            else
            {
                _tile.croppedSides[i] = false;
            }
        }

        //смотрим, какие стороны плитки остались целыми после обрезки
        for (int i = 0; i < _tile.finalPoints_bottom_crop.Count; i++)
        {
            Vector3 iPos = _tile.transform.InverseTransformPoint(_tile.finalPoints_bottom_crop[i].position);

            for (int j = 0; j < _tile.finalPoints_bottom_crop.Count; j++)
            {
                if (i == j)
                    continue;



                Vector3 jPos = _tile.transform.InverseTransformPoint(_tile.finalPoints_bottom_crop[j].position);

                if (Tools.Apr_01(iPos.x, jPos.x) && Tools.Apr_01(iPos.x, 0))
                {
                    _tile.croppedSides[0] = false;
                }

                if (Tools.Apr_01(iPos.x, jPos.x) && Tools.Apr_01(iPos.x, 1))
                {
                    _tile.croppedSides[2] = false;
                }

                if (Tools.Apr_01(iPos.y, jPos.y) && Tools.Apr_01(iPos.y, 0))
                {
                    _tile.croppedSides[3] = false;
                }

                if (Tools.Apr_01(iPos.y, jPos.y) && Tools.Apr_01(iPos.y, 1))
                {
                    _tile.croppedSides[1] = false;
                }
            }
        }

    }


    /// <summary>
    /// Sets the outcome flags from counts of surviving corners (checkInner) and crossing points
    /// (checkAll); the rules are checked independently, so more than one flag can be set.
    /// </summary>
    private static void CheckTileCropState(Tile _tile)
    {
        List<TilePoint> checkAll = new List<TilePoint>();
        List<TilePoint> checkInner = new List<TilePoint>();
        List<TilePoint> checkTestTemp = new List<TilePoint>();

        checkAll.AddRange(_tile.intersectPoints_bottom_crop);
        checkInner.AddRange(_tile.innerPoints_bottom_crop);
        checkTestTemp.AddRange(checkAll);
        checkTestTemp.AddRange(checkInner);

        _tile.isTileInArea = false;
        foreach (ItemArea area in links.roomCreator.GetItemAreasForWall(_tile.tileWall))
        {
            // Uses the untouched original corners with a negative threshold, so a tile whose four
            // corners all lie within an opening, edges included, is marked as in the area.
            if (_tile.originalPoints_bottom_crop.TrueForAll(p => CheckPointInArea(_tile, p.position, area, -Tools.trh_02)))
                _tile.isTileInArea = true;
        }

        // Nothing survived at all, so the tile is off the wall.
        if (checkInner.Count == 0
            && checkAll.Count == 0
            && !_tile.isTileInArea)
        {
            _tile.isTileOutRoom = true;
        }

        // All four corners are on the wall and no crossing lies strictly inside the tile. With no
        // crossings TrueForAll on the empty list is true, so an uncut tile ends here and stays
        // whole.
        if (checkInner.Count == 4
            && checkAll.TrueForAll(p => !CheckPointInsideTile(_tile, p))
            && !_tile.isTileInArea)
        {
            _tile.isTileInWall = true;
        }


        // Some corners were lost but no edge crosses the contour, so the tile is treated as off
        // the wall.
        if (checkInner.Count < 4
            && checkAll.Count == 0
            && !_tile.isTileInArea)
        {
            _tile.isTileOutRoom = true;
        }

        // Two corners with at most one crossing cannot bound a usable piece, so the crop is
        // abandoned.
        if (checkInner.Count <= 2
            && checkAll.Count <= 1
            && !_tile.isTileInArea)
        {
            _tile.isTileAborted = true;
        }

        // Crossings exist, but fewer than three points in total cannot form a polygon.
        if (checkAll.Count > 0
            && checkTestTemp.Count < 3)
        {
            _tile.isTileAborted = true;
        }

        // Exactly three corners with no crossing cannot come from a clean cut, so the crop is
        // abandoned.
        if (checkInner.Count > 2
            && checkInner.Count < 4
            && checkAll.Count == 0)
        {
            _tile.isTileAborted = true;
        }
    }

    /// <summary>
    /// получаем ориентацию полигона (по часовой и против часовой стрелки)
    /// </summary>
    /// <param name="_tile"></param>
    /// <param name="_points"></param>
    /// <returns></returns>
    private static int GetPolygonOrientation(Tile _tile, System.Collections.Generic.List<TilePoint> _points)
    {
        System.Collections.Generic.List<Vector2> vectors = new System.Collections.Generic.List<Vector2>();
        for (int i = 0; i < _points.Count; i++)
        {
            Vector3 v = _tile.transform.InverseTransformPoint(_points[i].position);
            vectors.Add(new Vector2(v.x, v.y));
        }

        System.Collections.Generic.List<OrderPoint> orderPoints = new List<OrderPoint>();
        for (int i = 0; i < vectors.Count; i++)
        {
            OrderPoint newPoint = new OrderPoint();

            newPoint.x = vectors[i].x;
            newPoint.y = vectors[i].y;

            if (i != 0)
            {
                orderPoints[i - 1].next = newPoint;
            }

            if (i == vectors.Count - 1)
            {
                // With a single point, orderPoints is still empty here and the indexer throws; the
                // exception is logged together with the tile's name.
                try
                {
                    newPoint.next = orderPoints[0];
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("Ошибка определения ориентации полигона\n" + ex.ToString());
                    print("Плитка: " + _tile.transform.name);
                }
            }

            orderPoints.Add(newPoint);
        }




        OrderPoint first = orderPoints[0];
        float result;

        OrderPoint current = first;
        OrderPoint pointBefore = first;
        OrderPoint pointLeftMost = first;
        OrderPoint pointBeforeLeftMost = first;

        // Walks the circular list once, stopping when the node just visited links back to first. A
        // strict less-than keeps the earliest of several equally leftmost points.
        while (pointBefore.next != first)
        {
            if (current.x < pointLeftMost.x)
            {
                pointLeftMost = current;
                pointBeforeLeftMost = pointBefore;
            }
            pointBefore = current;
            current = current.next;
        }

        // The walk never records a predecessor for first, so when first is the leftmost point the
        // ring is walked again to find the node whose next is first.
        if (pointLeftMost == first)
        {
            while (pointBeforeLeftMost.next != pointLeftMost)
            {
                pointBeforeLeftMost = pointBeforeLeftMost.next;
            }
        }

        // Cross product of the edges to the previous and next points. For (0,0),(0,1),(1,1),(1,0)
        // the leftmost is (0,0) with previous (1,0) and next (0,1), giving 1*1 - 0*0 = 1, so the
        // result is 1.
        result = (pointBeforeLeftMost.x - pointLeftMost.x) * (pointLeftMost.next.y - pointLeftMost.y) - (pointBeforeLeftMost.y - pointLeftMost.y) * (pointLeftMost.next.x - pointLeftMost.x);

        if (result > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// UVs are the tile-local x,y of each hull vertex clamped to 0..1, so the texture keeps its
    /// position on the tile after cropping.
    /// </summary>
    private static Vector2[] CalcUVForHull(Hull _hull)
    {
        Vector2[] uvs = new Vector2[_hull.vertices.Length];

        for (int i = 0; i < uvs.Length; i++)
        {
            Vector3 vertex = _hull.vertices[i];
            if (Tools.Apr_01(vertex.z, -1))
            {
                uvs[i] = new Vector2(vertex.x, vertex.y);
            }
            else
            {
                uvs[i] = new Vector2(vertex.x, vertex.y);
            }

            uvs[i] = new Vector2(Mathf.Clamp(uvs[i].x, 0, 1), Mathf.Clamp(uvs[i].y, 0, 1));
        }

        return uvs;
    }

    /// <summary>
    /// Builds a single flat face from the ordered final points; the triangle indices refer to the
    /// same order as the vertices.
    /// </summary>
    private static Hull CreateHull(Tile _tile)
    {
        Hull resultHull = new Hull();

        List<Vector2> pointsXY = new List<Vector2>();
        foreach (var point in _tile.finalPoints_bottom_crop)
        {
            Vector3 v = _tile.transform.InverseTransformPoint(point.position);
            // Triangulation uses coordinates multiplied by the transform scale, so it works in the
            // tile's real proportions rather than the unit square.
            pointsXY.Add(new Vector2(v.x * _tile.transform.localScale.x, v.y * _tile.transform.localScale.y));
        }

        int[] trianglesBottom = Tools.Triangulate(pointsXY.ToArray(), true);

        List<Vector3> pointsAll = new List<Vector3>();
        foreach (var point in _tile.finalPoints_bottom_crop)
        {
            pointsAll.Add(_tile.transform.InverseTransformPoint(point.position));
        }

        for (int i = 0; i < pointsAll.Count; i++)
        {
            // Every vertex is placed at z = -1, so the cropped mesh is a single plane with no side
            // faces.
            pointsAll[i] = new Vector3(pointsAll[i].x, pointsAll[i].y, -1);
        }

        resultHull.triangles = trianglesBottom;
        resultHull.vertices = pointsAll.ToArray();

        // UVs come from the unscaled local positions, in the 0..1 square of the tile.
        resultHull.uv = CalcUVForHull(resultHull);

        return resultHull;
    }

    /// <summary>
    /// Turns hull_crop into a new Mesh and assigns it to the tile's MeshFilter.
    /// </summary>
    private static void ApplyHullToMesh(Tile _tile)
    {
        Mesh meshNew = new UnityEngine.Mesh();
        Vector3[] vertices;
        int[] triangles;
        Vector2[] uvs;



        vertices = _tile.hull_crop.vertices;
        triangles = new int[_tile.hull_crop.triangles.Length];
        Array.Copy(_tile.hull_crop.triangles, triangles, _tile.hull_crop.triangles.Length);
        uvs = _tile.hull_crop.uv;


        // Vertices are assigned before triangles, so the indices refer to vertices that already
        // exist.
        meshNew.vertices = vertices;
        meshNew.uv = uvs;
        meshNew.triangles = triangles;

        // Normals and UVs must be in place before Solve, which reads both.
        meshNew.RecalculateNormals();
        meshNew.RecalculateBounds();

        // Adds tangents computed from the normals and UVs.
        Solve(meshNew);

        _tile.meshFilter.mesh = meshNew;
    }

    /// <summary>
    /// Computes a tangent per vertex from UV gradients. Per triangle, sdir is the direction in
    /// which u grows and tdir the one in which v grows. Both are summed at the triangle's vertices,
    /// made orthogonal to the normal, and w stores the handedness sign.
    /// </summary>
    public static void Solve(Mesh _mesh)
    {
        // Right handed coordinate system. eg. Unity does not like reflective uvs.
        int vertexCount = _mesh.vertexCount;
        Vector3[] vertices = _mesh.vertices;
        Vector3[] normals = _mesh.normals;
        Vector2[] texCoord = _mesh.uv;
        int[] triangles = _mesh.triangles;
        int triangleCount = triangles.Length / 3;
        int i1;
        int i2;
        int i3;
        Vector3 v1;
        Vector3 v2;
        Vector3 v3;
        Vector2 w1;
        Vector2 w2;
        Vector2 w3;
        float x1;
        float x2;
        float y1;
        float y2;
        float z1;
        float z2;
        float s1;
        float s2;
        float t1;
        float t2;
        float r;
        Vector3 sdir;
        Vector3 tdir;

        Vector4[] tangents = new Vector4[vertexCount];
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        int a = 0;
        for (int i = 0; i < triangleCount; i++)
        {
            i1 = triangles[a];
            i2 = triangles[a + 1];
            i3 = triangles[a + 2];

            v1 = vertices[i1];
            v2 = vertices[i2];
            v3 = vertices[i3];

            w1 = texCoord[i1];
            w2 = texCoord[i2];
            w3 = texCoord[i3];

            x1 = v2.x - v1.x;
            x2 = v3.x - v1.x;
            y1 = v2.y - v1.y;
            y2 = v3.y - v1.y;
            z1 = v2.z - v1.z;
            z2 = v3.z - v1.z;

            s1 = w2.x - w1.x;
            s2 = w3.x - w1.x;
            t1 = w2.y - w1.y;
            t2 = w3.y - w1.y;

            // Inverse of the UV area determinant; a triangle whose UVs are collinear gives 0 here
            // and r becomes infinite in float arithmetic.
            r = 1.0f / (s1 * t2 - s2 * t1);

            sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;

            a += 3;
        }

        for (int i = 0; i < vertexCount; ++i)
        {
            Vector3 n = normals[i];
            Vector3 t = tan1[i];
            // Removes the normal's component from the summed u direction and normalizes both.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[i].x = t.x;
            tangents[i].y = t.y;
            tangents[i].z = t.z;

            // w is -1 when the accumulated v direction points against normal × tangent, marking
            // mirrored UVs.
            tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;
        }

        _mesh.tangents = tangents;
    }

    /// <summary>
    /// Matches by lineName, not by reference, and returns false for a null line; line names must
    /// therefore be unique within the lists compared.
    /// </summary>
    private static bool ExistLineInList(List<Line> _linesList, Line _line)
    {
        if (_line == null)
        {
            return false;
        }

        foreach (var line in _linesList)
        {
            if (line.lineName == _line.lineName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes vectors equal to an earlier one in place, keeping the first occurrence; Unity's
    /// Vector3 == treats nearly equal vectors as equal.
    /// </summary>
    private static void RemoveClonesFromVectorsList(System.Collections.Generic.List<Vector3> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            for (int j = 0; j < _list.Count; j++)
            {
                if (_list[i] == _list[j]
                    && i != j)
                {
                    _list.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    /// <summary>
    /// Collapses points closer than _trh into the one met first. The survivor takes over the
    /// removed point's lines and doubleLines without duplicates, so the two copies of each contour
    /// crossing become one point with both lines.
    /// </summary>
    private static void MergeNearTilePoints(System.Collections.Generic.List<TilePoint> _tilePoints, float _trh)
    {
        for (int i = 0; i < _tilePoints.Count; i++)
        {
            for (int j = 0; j < _tilePoints.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }

                bool check = Tools.Apr_Vectors(_tilePoints[i].position, _tilePoints[j].position, _trh);
                if (check)
                {
                    foreach (var line in _tilePoints[j].lines)
                    {
                        if (!ExistLineInList(_tilePoints[i].lines, line))
                        {
                            _tilePoints[i].lines.Add(line);
                        }
                    }

                    foreach (var line in _tilePoints[j].doubleLines)
                    {
                        if (!ExistLineInList(_tilePoints[i].doubleLines, line))
                        {
                            _tilePoints[i].doubleLines.Add(line);
                        }
                    }


                    _tilePoints.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    /// <summary>
    /// получаем размер плитки (в ее локальных размерах) чтобы потом эти размеры применить к коллайдеру плитки
    /// размер плитки может меняться если обрезать плитку
    /// </summary>
    /// <param name="_tile"></param>
    /// <returns></returns>
    public static Vector2 GetLocalSizeOfTileByVertices(Tile _tile)
    {
        //vert - вертикаль, горизонъ
        //hor - горизонталь, вертикаль
        float vertMin = float.PositiveInfinity;
        float vertMax = float.NegativeInfinity;
        float horMin = float.PositiveInfinity;
        float horMax = float.NegativeInfinity;

        Vector3[] vertexes = _tile.meshFilter.mesh.vertices;

        foreach (var vertex in vertexes)
        {
            if (vertex.y > vertMax)
                vertMax = vertex.y;
            if (vertex.y < vertMin)
                vertMin = vertex.y;
            if (vertex.x > horMax)
                horMax = vertex.x;
            if (vertex.x < horMin)
                horMin = vertex.x;
        }
        return new Vector2(horMax - horMin, vertMax - vertMin);
    }

    /// <summary>
    /// Returns a new list in reverse order; the input list is not changed.
    /// </summary>
    private static List<TilePoint> InvertTilePointsList(List<TilePoint> _list)
    {
        List<TilePoint> newList = new List<TilePoint>();

        for (int i = _list.Count - 1; i >= 0; i--)
        {
            newList.Add(_list[i]);
        }

        return newList;
    }

    /// <summary>
    /// Reports whether any endpoint of either segment lies on the other segment, tested in
    /// tile-local space. A point P is on AB when |PA| + |PB| matches |AB|: for A (0,0)-(1,0) and B
    /// starting at (0.5,0), 0.5 + 0.5 = 1, so it is true.
    /// </summary>
    private static bool CheckSegmentContainsPointOfOtherSegment(Tile _tile, Line _segmentA, Line _segmentB, bool _allowStartOrEnd)
    {
        Vector3 segmentAPointALocalTile = _tile.transform.InverseTransformPoint(_segmentA.pointA);
        Vector3 segmentAPointBLocalTile = _tile.transform.InverseTransformPoint(_segmentA.pointB);

        Vector3 segmentBPointALocalTile = _tile.transform.InverseTransformPoint(_segmentB.pointA);
        Vector3 segmentBPointBLocalTile = _tile.transform.InverseTransformPoint(_segmentB.pointB);

        bool lineContainsPoint = false;
        float tolerance = 0.001f;

        //проверям,лежит ли точка segmentBPointA на линии segmentA
        if (Tools.Apr_00(Vector3.Distance(segmentBPointALocalTile, segmentAPointALocalTile) + Vector3.Distance(segmentBPointALocalTile, segmentAPointBLocalTile), Vector3.Distance(segmentAPointALocalTile, segmentAPointBLocalTile))) //с каким то trh
        {
            // With _allowStartOrEnd false, a point within 0.001 of either end is ignored, so
            // segments that only share a vertex do not count.
            if (_allowStartOrEnd
                || (!_allowStartOrEnd && Vector3.Distance(segmentBPointALocalTile, segmentAPointALocalTile) > tolerance
                && Vector3.Distance(segmentBPointALocalTile, segmentAPointBLocalTile) > tolerance))
            {
                lineContainsPoint = true;
            }
        }
        //проверям,лежит ли точка segmentBPointB на линии segmentA
        if (Tools.Apr_00(Vector3.Distance(segmentBPointBLocalTile, segmentAPointALocalTile) + Vector3.Distance(segmentBPointBLocalTile, segmentAPointBLocalTile), Vector3.Distance(segmentAPointALocalTile, segmentAPointBLocalTile))) //с каким то trh
        {
            if (_allowStartOrEnd
                || (!_allowStartOrEnd && Vector3.Distance(segmentBPointBLocalTile, segmentAPointALocalTile) > tolerance
                && Vector3.Distance(segmentBPointBLocalTile, segmentAPointBLocalTile) > tolerance))
            {
                lineContainsPoint = true;
            }
        }




        //проверям,лежит ли точка segmentAPointA на линии segmentB
        if (Tools.Apr_00(Vector3.Distance(segmentAPointALocalTile, segmentBPointALocalTile) + Vector3.Distance(segmentAPointALocalTile, segmentBPointBLocalTile), Vector3.Distance(segmentBPointALocalTile, segmentBPointBLocalTile))) //с каким то trh
        {
            if (_allowStartOrEnd
                || (!_allowStartOrEnd && Vector3.Distance(segmentAPointALocalTile, segmentBPointALocalTile) > tolerance
                && Vector3.Distance(segmentAPointALocalTile, segmentBPointBLocalTile) > tolerance))
            {
                lineContainsPoint = true;
            }
        }
        //проверям,лежит ли точка segmentAPointB на линии segmentB
        if (Tools.Apr_00(Vector3.Distance(segmentAPointBLocalTile, segmentBPointALocalTile) + Vector3.Distance(segmentAPointBLocalTile, segmentBPointBLocalTile), Vector3.Distance(segmentBPointALocalTile, segmentBPointBLocalTile))) //с каким то trh
        {
            if (_allowStartOrEnd
                || (!_allowStartOrEnd && Vector3.Distance(segmentAPointBLocalTile, segmentBPointALocalTile) > tolerance
                && Vector3.Distance(segmentAPointBLocalTile, segmentBPointBLocalTile) > tolerance))
            {
                lineContainsPoint = true;
            }
        }

        return lineContainsPoint;
    }

    /// <summary>
    /// Same distance-sum test as above for one point and one segment, flattened to the tile plane
    /// and using the looser tolerance Tools.trh_00 * 5.
    /// </summary>
    private static bool CheckSegmentContainsPoint(Tile _tile, Line _segment, Vector3 _point, bool _allowStartOrEnd)
    {
        _point = _tile.transform.InverseTransformPoint(_point);
        Vector3 segmentPointALocalTile = _tile.transform.InverseTransformPoint(_segment.pointA);
        Vector3 segmentPointBLocalTile = _tile.transform.InverseTransformPoint(_segment.pointB);
        _point.z = segmentPointALocalTile.z = segmentPointBLocalTile.z = 0; //в плоскости плитки: по толщине её масштаб мал и раздувает погрешность float
        bool lineContainsPoint = false;
        float tolerance = 0.001f;

        //проверям,лежит ли точка _point на линии _segment
        if (Tools.Apr(Vector3.Distance(_point, segmentPointALocalTile) + Vector3.Distance(_point, segmentPointBLocalTile), Vector3.Distance(segmentPointALocalTile, segmentPointBLocalTile), Tools.trh_00 * 5)) //с каким то trh
        {
            if (_allowStartOrEnd
                || !_allowStartOrEnd && Vector3.Distance(_point, segmentPointALocalTile) > tolerance
                && Vector3.Distance(_point, segmentPointBLocalTile) > tolerance)
            {
                lineContainsPoint = true;
            }
        }

        return lineContainsPoint;
    }

    /// <summary>
    /// Overload for callers that only need the yes/no answer; the crossing point is discarded.
    /// </summary>
    public static bool CheckIntersectionOfTwoSegments(Tile _tile, Line _segmentA, Line _segmentB, bool _allowStartOrEnd)
    {
        Vector3 interPoint = Vector3.zero;
        bool lines_Intersection = CheckIntersectionOfTwoSegments(_tile, _segmentA, _segmentB, out interPoint, _allowStartOrEnd);
        return lines_Intersection;
    }

    /// <summary>
    /// Finds where the two lines cross and accepts the point only if it lies on both segments. Four
    /// tests must agree: the distance sums, the direction from each start point, and
    /// CheckSegmentContainsPoint.
    /// </summary>
    private static bool CheckIntersectionOfTwoSegments(Tile _tile, Line _segmentA, Line _segmentB, out Vector3 _intersectPoint, bool _allowStartOrEnd)
    {
        bool Interaction = FindPointIntersectionOfTwoLines(_tile, out _intersectPoint, _segmentA.pointA, (_segmentA.pointB - _segmentA.pointA), _segmentB.pointA, (_segmentB.pointB - _segmentB.pointA));
        //если LinesIntersection метод находит пересечение (но не правильное, т к рассматриваются бесконечно продолжающиеся линии), то значит есть смысл отсеивать неправильнei
        if (Interaction)
        {
            bool check = false;

            Vector3 v_segmentA = (_segmentA.pointB - _segmentA.pointA).normalized;
            Vector3 v_segmentB = (_segmentB.pointB - _segmentB.pointA).normalized;
            Vector3 v_intersectA = (_intersectPoint - _segmentA.pointA).normalized;
            Vector3 v_intersectB = (_intersectPoint - _segmentB.pointA).normalized;

            bool sumDistances_A = Tools.Apr(Vector3.Distance(_segmentA.pointA, _intersectPoint) + Vector3.Distance(_segmentA.pointB, _intersectPoint), Vector3.Distance(_segmentA.pointA, _segmentA.pointB), Tools.trh_02);
            bool sumDistances_B = Tools.Apr(Vector3.Distance(_segmentB.pointA, _intersectPoint) + Vector3.Distance(_segmentB.pointB, _intersectPoint), Vector3.Distance(_segmentB.pointA, _segmentB.pointB), Tools.trh_02);
            // A crossing exactly at pointA normalizes to the zero vector and fails the direction
            // match, so with _allowStartOrEnd false the start point of each segment is excluded;
            // with it true the zero vector is accepted.
            bool vectorsDir_A = Tools.Apr_Vectors(v_segmentA, v_intersectA, Tools.trh_04) || (_allowStartOrEnd && Tools.Apr_Vectors(v_intersectA, Vector3.zero, Tools.trh_00));
            bool vectorsDir_B = Tools.Apr_Vectors(v_segmentB, v_intersectB, Tools.trh_04) || (_allowStartOrEnd && Tools.Apr_Vectors(v_intersectB, Vector3.zero, Tools.trh_00));
            bool pointInSegment_A = CheckSegmentContainsPoint(_tile, _segmentA, (_intersectPoint), true);
            bool pointInSegment_B = CheckSegmentContainsPoint(_tile, _segmentB, (_intersectPoint), true);

            if (sumDistances_A && sumDistances_B && vectorsDir_A && vectorsDir_B && pointInSegment_A && pointInSegment_B)
            {
                check = true;
            }
            else
            {
                check = false;
            }

            return check;
        }

        return false;
    }

    /// <summary>
    /// Each line is moved back by its own vector and the vector doubled, so the span tested runs
    /// from one segment length before pointA up to pointB. For A (0,0)-(1,0) this span is (-1,0) to
    /// (1,0), and a crossing at x = 0.5 gives s = 0.75.
    /// </summary>
    public static bool FindPointIntersectionOfTwoLines(Tile _tile, out Vector3 _intersection, Vector3 _linePointA, Vector3 _lineVectorA, Vector3 _linePointB, Vector3 _lineVectorB)
    {
        bool check = false;
        _intersection = Vector3.zero;

        _linePointA -= _lineVectorA * 1f;
        _linePointB -= _lineVectorB * 1f;
        _lineVectorA *= 2f;
        _lineVectorB *= 2f;

        Vector3 lineVec3 = _linePointB - _linePointA;
        Vector3 crossVec1and2 = Vector3.Cross(_lineVectorA, _lineVectorB);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, _lineVectorB);

        // planarFactor near zero means the lines are coplanar; s is the fraction along line A
        // where line B meets it.
        float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);
        float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;

        if (Tools.More(s, 0, Tools.trh_00)
            && Tools.Less(s, 1, Tools.trh_00)
            && Tools.Apr(planarFactor, 0, Tools.trh_01)
            && !Tools.Apr(Vector3.Cross(_lineVectorA.normalized, _lineVectorB.normalized).magnitude, 0, Tools.trh_01)) //параллельные линии не пересекаются
        {


            // Only the position on line A is checked here; the caller checks that the point also
            // lies on segment B.
            _intersection = _linePointA + _lineVectorA * s;
            check = true;
        }
        else
        {
            check = false;
        }

        return check;
    }

    /// <summary>
    /// Variant without the extension step: s must fall on segment A itself, with or without its
    /// ends. Parallel lines are not tested for separately.
    /// </summary>
    public static bool FindPointIntersectionOfTwoLines(out Vector3 _intersection, Vector3 _linePointA, Vector3 _lineVectorA, Vector3 _linePointB, Vector3 _lineVectorB, bool _allowStartOrEnd)
    {
        bool check = false;
        _intersection = Vector3.zero;

        Vector3 lineVec3 = _linePointB - _linePointA;
        Vector3 crossVec1and2 = Vector3.Cross(_lineVectorA, _lineVectorB);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, _lineVectorB);

        float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);
        float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;

        //точка пересечения должна лежать на отрезке A (с концами отрезка или без них)
        bool sInSegment = _allowStartOrEnd
            ? Tools.MoreEqual(s, 0, Tools.trh_00) && Tools.LessEqual(s, 1, Tools.trh_00)
            : Tools.More(s, 0, Tools.trh_00) && Tools.Less(s, 1, Tools.trh_00);

        if (sInSegment
            && Tools.Apr(planarFactor, 0, Tools.trh_01))
        {
            _intersection = _linePointA + _lineVectorA * s;
            check = true;
        }

        return check;
    }

    //пересечение отрезка с плоскостью (плоскость бесконечна)
    public static bool FindIntersectPlaneAndSegment(Plane _plane, Line _segment, out Vector3 _intersection)
    {
        _intersection = Vector3.zero;

        Vector3 segmentVector = _segment.pointB - _segment.pointA;
        float denominator = Vector3.Dot(_plane.normal, segmentVector);

        //отрезок параллелен плоскости
        if (Tools.Apr(denominator, 0, Tools.trh_00))
            return false;

        float t = Vector3.Dot(_plane.normal, _plane.pointA - _segment.pointA) / denominator;

        if (t < 0 || t > 1)
            return false;

        _intersection = _segment.pointA + segmentVector * t;
        return true;
    }

    /// <summary>
    /// Even-odd test: casts a segment from the point along wall.forward, twice the wall length, and
    /// counts contour lines it meets. Because opening rectangles are in the contour, a point inside
    /// an opening crosses the opening's side and the outer side, an even count, so it counts as
    /// outside.
    /// </summary>
    public static bool CheckPointInContur(Tile _tile, Vector3 _point, List<Line> _contur)
    {
        bool check = false;
        Wall wall = _tile.tileWall;
        Transform wallTr = wall.transform;

        //провести линию из точки направо, посчитать кол-во пересечений со "скелетом стены", если четное кол-во или 0  - точка лежит вне области, если нечетное - лежит внутри
        Line line = new Line(_point, _point + wallTr.forward * wall.GetWallLength_full() * 2);

        int interCount = 0;
        bool isPointInLineAccount = false;

        foreach (var wallLine in _contur)
        {
            bool lines_Intersection = CheckIntersectionOfTwoSegments(_tile, line, wallLine, true);
            // A point lying on a contour line also increments the count and, below, forces the
            // result to inside, so points on the wall edge or an opening edge are kept.
            bool pointInLineAccount = CheckSegmentContainsPoint(_tile, wallLine, _point, true);

            if (lines_Intersection || pointInLineAccount)
            {
                interCount++;
            }

            if (pointInLineAccount)
            {
                isPointInLineAccount = true;
            }
        }

        if (interCount % 2 == 0 || interCount == 0)
            check = false;
        else
            check = true;

        if (isPointInLineAccount)
            check = true;

        return check;
    }





    /// <summary>
    /// True when the tile-local position lies in the unit square, edges included within
    /// Tools.trh_00.
    /// </summary>
    public static bool CheckPointInTile(Tile _tile, TilePoint _tilePoint)
    {
        bool crop = false;

        Vector3 pointPosLocalTile = _tilePoint.positionLocal_tile;

        if (Tools.MoreEqual(pointPosLocalTile.x, 0, Tools.trh_00)
            && Tools.LessEqual(pointPosLocalTile.x, 1, Tools.trh_00)
            && Tools.MoreEqual(pointPosLocalTile.y, 0, Tools.trh_00)
            && Tools.LessEqual(pointPosLocalTile.y, 1, Tools.trh_00))
        {
            crop = true;
        }



        return crop;
    }

    /// <summary>
    /// A point is on the wall only if the contour ray test and the 0..1 box test in wall-local
    /// coordinates both agree, and it lies in no item area. _allowEqual chooses an inclusive box
    /// test with the small tolerance or a strict one with the larger tolerance.
    /// </summary>
    public static bool CheckPointInWall(Tile _tile, TilePoint _tilePoint, bool _allowEqual)
    {

        bool crop_source = false;

        crop_source = CheckPointInContur(_tile, _tilePoint.position, _tile.wallContur);

        bool crop_new = false;

        Vector3 pointPosLocalWall = _tilePoint.positionLocal_wall;

        if (_allowEqual)
        {
            if (Tools.MoreEqual(pointPosLocalWall.z, 0, Tools.trh_00)
                && Tools.LessEqual(pointPosLocalWall.z, 1, Tools.trh_00)
                && Tools.MoreEqual(pointPosLocalWall.y, 0, Tools.trh_00)
                && Tools.LessEqual(pointPosLocalWall.y, 1, Tools.trh_00))
            {
                crop_new = true;
            }

        }
        else
        {
            if (Tools.More(pointPosLocalWall.z, 0, Tools.trh_02)
               && Tools.Less(pointPosLocalWall.z, 1, Tools.trh_02)
               && Tools.More(pointPosLocalWall.y, 0, Tools.trh_02)
               && Tools.Less(pointPosLocalWall.y, 1, Tools.trh_02))
            {
                crop_new = true;
            }
        }

        //угол плитки проверяем чуть внутри неё: угол плитки, что лишь касается проёма снаружи, остаётся
        Vector3 pointForAreas = _tilePoint.position;
        // A corner is nudged 1% toward the tile centre: local (1,0) becomes about (0.995, 0.005),
        // so only corners truly inside an opening are rejected.
        if (CheckPointIsTileCorner(_tile, _tilePoint))
            pointForAreas = _tile.transform.TransformPoint(Vector3.Lerp(_tilePoint.positionLocal_tile, new Vector3(0.5f, 0.5f, _tilePoint.positionLocal_tile.z), 0.01f));

        foreach (ItemArea area in links.roomCreator.GetItemAreasForWall(_tile.tileWall))
        {
            // The area check returns false before the wall result is combined, so an opening
            // always wins over the wall outline.
            if (CheckPointInArea(_tile, pointForAreas, area, Tools.trh_00))
                return false;
        }

        if (crop_source && crop_new)
            return true;
        return false;
    }

    /// <summary>
    /// точка внутри проёма (в координатах стены, как ItemArea); _trh больше нуля - строго внутри, меньше - вместе с краями
    /// стороны проёма на краю стены уходят за край (под дверью стены нет)
    /// </summary>
    public static bool CheckPointInArea(Tile _tile, Vector3 _point, ItemArea _area, float _trh)
    {
        Wall wall = _tile.tileWall;
        Vector3 pointLocalWall = wall.transform.InverseTransformPoint(_point);
        // Wall-local z times the wall length gives the distance along the wall, and y times the
        // base height gives the height, in the units used by ItemArea.
        float x = pointLocalWall.z * wall.GetWallLength_full();
        float y = pointLocalWall.y * wall.GetWallHeight_base();

        // A bound at or beyond the wall edge is treated as open on that side. For an area with
        // yMin 0, a point at y = -0.05 still counts as inside, provided x is within xMin and xMax.
        return (Tools.More(x, _area.xMin, _trh) || Tools.LessEqual(_area.xMin, 0, Tools.trh_02))
            && (Tools.Less(x, _area.xMax, _trh) || Tools.MoreEqual(_area.xMax, wall.GetWallLength_full(), Tools.trh_02))
            && (Tools.More(y, _area.yMin, _trh) || Tools.LessEqual(_area.yMin, 0, Tools.trh_02))
            && (Tools.Less(y, _area.yMax, _trh) || Tools.MoreEqual(_area.yMax, wall.GetWallHeight_base(), Tools.trh_02));
    }

    //точка - угол самой плитки
    public static bool CheckPointIsTileCorner(Tile _tile, TilePoint _tilePoint)
    {
        Vector3 pointPosLocalTile = _tilePoint.positionLocal_tile;

        // Both coordinates must be near 0 or 1; a point in the middle of an edge is not a corner.
        return (Tools.Apr_01(pointPosLocalTile.x, 0) || Tools.Apr_01(pointPosLocalTile.x, 1))
            && (Tools.Apr_01(pointPosLocalTile.y, 0) || Tools.Apr_01(pointPosLocalTile.y, 1));
    }

    //точка внутри плитки, не на её краю
    public static bool CheckPointInsideTile(Tile _tile, TilePoint _tilePoint)
    {
        Vector3 pointPosLocalTile = _tilePoint.positionLocal_tile;

        // Strict test with Tools' _01 tolerance: points on the tile border are excluded, unlike
        // CheckPointInTile.
        return Tools.More_01(pointPosLocalTile.x, 0) && Tools.Less_01(pointPosLocalTile.x, 1)
            && Tools.More_01(pointPosLocalTile.y, 0) && Tools.Less_01(pointPosLocalTile.y, 1);
    }

    /// <summary>
    /// Adds a point wherever a tile edge crosses a contour line, endpoints excluded, and records
    /// that contour line in the point's lines.
    /// </summary>
    public static void GetIntersectedPoints_01(Tile _tile, List<Line> _lines_tile, List<Line> _lines_contur, List<TilePoint> _result)
    {
        foreach (var line_Tile in _lines_tile)
        {
            foreach (var line_Contur in _lines_contur)
            {
                Vector3 intersectPoint = Vector3.zero;
                bool lines_Intersection = CheckIntersectionOfTwoSegments(_tile, line_Tile, line_Contur, out intersectPoint, false);
                if (lines_Intersection)
                {
                    TilePoint tilePoint = new TilePoint(intersectPoint, null, _tile);
                    tilePoint.lines.Add(line_Contur);
                    _result.Add(tilePoint);
                }
            }
        }
    }

    /// <summary>
    /// Adds a point wherever two different contour lines meet, endpoints allowed, recording both
    /// lines in doubleLines. Each pair is visited in both orders, so every meeting point is added
    /// twice.
    /// </summary>
    public static void GetIntersectedPoints_02(Tile _tile, List<Line> _lines_tile, List<Line> _lines_contur, List<TilePoint> _result)
    {
        foreach (var line_Contur_first in _lines_contur)
        {
            foreach (var line_Contur_second in _lines_contur)
            {
                if (line_Contur_first != line_Contur_second)
                {
                    Vector3 intersectPoint = Vector3.zero;
                    bool lines_Intersection = CheckIntersectionOfTwoSegments(_tile, line_Contur_first, line_Contur_second, out intersectPoint, true);
                    if (lines_Intersection)
                    {
                        TilePoint tilePoint = new TilePoint(intersectPoint, null, _tile);
                        tilePoint.doubleLines.Add(line_Contur_first);
                        tilePoint.doubleLines.Add(line_Contur_second);
                        _result.Add(tilePoint);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends a copy of each original tile corner; the copies, not the originals, are later
    /// filtered and given local positions.
    /// </summary>
    public static void GetInnerPoints(Tile _tile)
    {
        foreach (var tilePoint in _tile.originalPoints_bottom_crop)
        {
            _tile.innerPoints_bottom_crop.Add(new TilePoint(tilePoint));
        }
    }

}
