/*
 * Turns a texture's alpha mask into an extruded mesh: opaque pixels become a slab between z = -1
 * and z = 1, with wall quads along linked edges. Create3Dim copies the pixels on the calling
 * thread, clears a one-pixel transparent frame and starts a worker that runs RunAnalize,
 * SetPointsLinks and CreateTringles over the shared fields. RunAnalize stores the two end pixels
 * of each opaque horizontal run as Points per row. SetPointsLinks joins them to the nearest points
 * in the neighbouring rows and to their run partner. CreateTringles walks those links to fill the
 * vertex, normal and triangle arrays, and Update polls the worker and builds the Mesh once it has
 * exited.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

public class ZDimCreator : MonoBehaviour {

    Texture2D Texture;

    /// <summary>
    /// Working copy of the texture in GetPixels order, row by row from the bottom, where index =
    /// row * _texW + column. Only this copy gets the transparent frame, because nothing writes back
    /// to Texture.
    /// </summary>
    Color[] _pixels;

    int _texW, _texH;

    /// <summary>
    /// One list per pixel row. Each opaque run adds its begin and end Point in left-to-right order,
    /// so a row holds pairs.
    /// </summary>
    List<List<Point>> _points;

    List<Triangle> _triangles;

    /// <summary>
    /// Number of Points over all rows. It is the stride between the six vertex slot groups.
    /// </summary>
    int _pointCount = 0;

    /// <summary>
    /// Six slots per point, at RealPointNum + k * _pointCount. Slots k 0 and 1 are the z = -1 and z
    /// = 1 caps. Slots 2 to 5 are copies used by wall quads, with normals of their own.
    /// </summary>
    Vector3[] _vertices;
    Vector3[] _normales;
    Vector2[] _uv;

    /// <summary>
    /// Worker that fills the arrays below; Update reads them only after it has exited.
    /// </summary>
    Thread _generation3DModel;

    /// <summary>
    /// Set only after the worker starts, so Update returns early, and never touches the null
    /// thread, before the first Create3Dim.
    /// </summary>
    bool _checkGenerationEnd = false;

    /// <summary>
    /// Alpha threshold set by Create3Dim. In the run scan, a pixel whose alpha is at or above it
    /// counts as opaque.
    /// </summary>
    float ALPHA_EPSILON = 0.3f;

    /// <summary>
    /// Scales grid coordinates in GetPointPosition and the centre used for the initial normals. It
    /// is reset to 1 unless the caller passes clearMultiplier = false.
    /// </summary>
    int _scaleMultiplier = 1;

    /// <summary>
    /// Every field the worker reads is set here before Start, including the GetPixels copy, which
    /// is a Unity call and so stays on the calling thread. A new call has to wait until Update has
    /// taken the previous result, because these fields are shared with the worker.
    /// </summary>
    public void Create3Dim (Texture2D texture, float alpha, bool clearMultiplier = true) {
        // A null texture only logs and returns. No worker starts, so Update stays idle.
        if (texture == null) {
            Debug.Log ("Texture == null");
            return;
        }
        if (clearMultiplier) {
            _scaleMultiplier = 1;
        }
        Texture = texture;
        ALPHA_EPSILON = alpha;
        _texW = Texture.width;
        _texH = Texture.height;
        // Fresh lists, so points and triangles from an earlier run do not mix into this one.
        _points = new List<List<Point>> ();
        _triangles = new List<Triangle> ();
        _pixels = Texture.GetPixels (0, 0, Texture.width, Texture.height);
        // The frame must be cleared before the worker scans. Run searches and neighbour reads
        // count on transparent pixels at every edge.
        SetPixelsAlphaFrame ();
        _generation3DModel = new Thread (Generate3dModel);
        _generation3DModel.Start ();
        _checkGenerationEnd = true;
    }

    /// <summary>
    /// Runs on the worker thread, and its steps depend on their order. Links need every row of
    /// points, the array sizes need the final count, and CreateTringles indexes by RealPointNum.
    /// Example: with 10 points, point 3 owns vertex slots 3, 13, 23, 33, 43 and 53.
    /// </summary>
    void Generate3dModel () {
        RunAnalize (1);
        SetPointsLinks ();
        _pointCount = GetPointsCount ();
        _vertices = new Vector3[_pointCount * 6];
        _normales = new Vector3[_pointCount * 6];
        _uv = new Vector2[_pointCount * 6];
        int n = 0;
        // Numbers the points row by row from the bottom, left to right within a row, from 0 to
        // _pointCount - 1.
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                _points[i][j].RealPointNum = n++;
            }
        }
        CreateTringles ();
    }

    // The finished extrusion becomes the mesh of this object's MeshFilter.
    void Update () {
        // Does nothing until a worker has started and exited. The Mesh and MeshFilter are touched
        // only here, on the main thread, and the object needs a MeshFilter component.
        if (!_checkGenerationEnd || _generation3DModel.IsAlive) {
            return;
        }
        _checkGenerationEnd = false;
        Mesh mesh = new Mesh ();
        mesh.vertices = _vertices;
        mesh.normals = _normales;
        mesh.uv = _uv;
        mesh.triangles = GetTriangles ();
        GetComponent<MeshFilter> ().mesh = mesh;
    }

    /// <summary>
    /// Clears the bottom row, the top row, column 0 and the last column of the copy. Example: a 4 x
    /// 3 texture clears indices 0-3, 8-11, then 0, 4, 8 and 3, 7, 11, leaving only 5 and 6 as they
    /// were.
    /// </summary>
    void SetPixelsAlphaFrame () {
        //Start Down
        for (int i = 0; i < _texW; i++) {
            _pixels[i] = new Color (0, 0, 0, 0);
        }
        //end up
        for (int i = _pixels.Length - 1; i >= _pixels.Length - _texW; i--) {
            _pixels[i] = new Color (0, 0, 0, 0);
        }
        //start L
        for (int i = 0; i < _pixels.Length; i += _texW) {
            _pixels[i] = new Color (0, 0, 0, 0);
        }
        //end R
        for (int i = _texW - 1; i < _pixels.Length; i += _texW) {
            _pixels[i] = new Color (0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Flattens _triangles into Unity's index list, three indices per Triangle in First, Second,
    /// Third order.
    /// </summary>
    int[] GetTriangles () {
        int[] tris = new int[_triangles.Count * 3];
        int n = 0;
        for (int i = 0; i < _triangles.Count; i++) {
            tris[n++] = _triangles[i].First;
            tris[n++] = _triangles[i].Second;
            tris[n++] = _triangles[i].Third;
        }
        return tris;
    }

    Vector3[] GetVertices () {
        int pointsCount = GetPointsCount ();
        Vector3[] vertices = new Vector3[pointsCount];
        int n = 0;
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                vertices[n++] = GetPointPosition (_points[i][j], 1);
            }
        }
        return vertices;
    }

    /// <summary>
    /// Row becomes x and column becomes y, each scaled by _scaleMultiplier. Example: for width 100,
    /// pixel 250 is row 2, column 50, giving (2, 50, zAxis) with a multiplier of 1.
    /// </summary>
    Vector3 GetPointPosition (Point point, float zAxis) {
        int row = GetRow (point.GlobalPointNum), column = GetColumn (point.GlobalPointNum);
        return new Vector3 (row * _scaleMultiplier, column * _scaleMultiplier, zAxis);
    }

    int GetPointsCount () {
        int n = 0;
        for (int i = 0; i < _points.Count; i++) {
            n += _points[i].Count;
        }
        return n;
    }

    /// <summary>
    /// For each point that has both a vertical and a horizontal opaque neighbour, this adds a cap
    /// triangle to its linked vertical point and its run partner. When the pixels above and below
    /// are both opaque, it adds a second triangle to the point below. AddVerticalTriangles then
    /// closes the strip towards the linked row.
    /// </summary>
    void CreateTringles () {
        // The last row is skipped; it is the cleared top frame row and holds no points.
        for (int i = 0; i < _points.Count - 1; i++) {
            // Rows without any opaque run have empty lists and are passed over.
            if (_points[i].Count == 0) continue;
            int j = 0;
            Point point = _points[i][j];
            while (point != null) {
                bool pointRight = point.HasNeighborhood (Point.RNeib);

                if ((point.HasNeighborhood (Point.TNeib) || point.HasNeighborhood (Point.DNeib)) && (point.HasNeighborhood (Point.LNeib) || pointRight)) {
                    bool hasTop = point.HasNeighborhood (Point.TNeib);
                    // The top link is preferred. The down link becomes an extra triangle only when
                    // the pixels both above and below are opaque.
                    Point vertical = (hasTop ? point.TopPoint : point.DownPoint);
                    Point down = (point.HasNeighborhood (Point.DNeib) && hasTop ? point.DownPoint : null);
                    // side is the run partner: the right one when the pixel to the right is
                    // opaque, otherwise the left one.
                    Point side = (pointRight ? point.RightPoint : point.LeftPoint);

                    // Vertices are written before any triangle. Otherwise a first-time write here
                    // would replace the wall normals that AddTriangleIfNotExist has just set.
                    AddPointsToVertices (point);
                    AddPointsToVertices (vertical);
                    AddPointsToVertices (side);

                    // The flag is !hasTop here and hasTop for the down triangle, so the triangles
                    // above and below the point get opposite flags.
                    AddTriangleIfNotExist (point, vertical, side, !hasTop);

                    if (down != null) {
                        AddPointsToVertices (down);
                        AddTriangleIfNotExist (point, side, down, hasTop);
                    }

                    AddVerticalTriangles (vertical, side, point, pointRight, hasTop);

                    // The down triangle gets its own strip pass with the flag inverted.
                    if (down != null)
                        AddVerticalTriangles (down, side, point, pointRight, !hasTop);

                }

                if (++j < _points[i].Count) {
                    point = _points[i][j];
                } else {
                    point = null;
                }
            }
        }
    }

    /// <summary>
    /// Writes a point's six slots once. ExistInVertices stops later calls from resetting normals
    /// that AddTriangleIfNotExist has already replaced.
    /// </summary>
    void AddPointsToVertices (Point point) {
        //vertices
        if (!point.ExistInVertices) {
            // Even slots sit at z = -1 and odd slots at z = 1. They match the front and back caps
            // and the near and far edges of each wall quad.
            _vertices[point.RealPointNum] = GetPointPosition (point, -1);
            _vertices[point.RealPointNum + _pointCount] = GetPointPosition (point, 1);
            _vertices[point.RealPointNum + _pointCount * 2] = GetPointPosition (point, -1);
            _vertices[point.RealPointNum + _pointCount * 3] = GetPointPosition (point, 1);
            _vertices[point.RealPointNum + _pointCount * 4] = GetPointPosition (point, -1);
            _vertices[point.RealPointNum + _pointCount * 5] = GetPointPosition (point, 1);

            //normales: each cap's normal points out of the solid
            _normales[point.RealPointNum] = -Vector3.forward;
            _normales[point.RealPointNum + _pointCount] = Vector3.forward;
            // Side-slot normals start as a vector from the texture centre outward at the matching
            // depth; the centre is placed as GetPointPosition places a pixel, row on x and scaled.
            // AddTriangleIfNotExist replaces them with left/right or up/down when the point lies on
            // a vertical or horizontal border edge.
            _normales[point.RealPointNum + _pointCount * 2] = GetPointPosition (point, -1) - new Vector3 (_texH * _scaleMultiplier / 2f, _texW * _scaleMultiplier / 2f, -1);
            _normales[point.RealPointNum + _pointCount * 3] = GetPointPosition (point, 1) - new Vector3 (_texH * _scaleMultiplier / 2f, _texW * _scaleMultiplier / 2f, 1);
            _normales[point.RealPointNum + _pointCount * 4] = GetPointPosition (point, -1) - new Vector3 (_texH * _scaleMultiplier / 2f, _texW * _scaleMultiplier / 2f, -1);
            _normales[point.RealPointNum + _pointCount * 5] = GetPointPosition (point, 1) - new Vector3 (_texH * _scaleMultiplier / 2f, _texW * _scaleMultiplier / 2f, 1);

            //uv
            _uv[point.RealPointNum] = Vector2.one;
            // Every slot gets uv (1, 1), so a texture maps one single coordinate onto the whole
            // mesh.
            _uv[point.RealPointNum + _pointCount] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 2] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 3] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 4] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 5] = Vector2.one;

            // Once set, later calls for this point return at once.
            point.ExistInVertices = true;
        }
    }

    /// <summary>
    /// Dedup is checked on the first point's triangle list. Each point lists every triangle it is
    /// part of and triangles on the same three points are equal in any order, so a face is added once.
    /// </summary>
    void AddTriangleIfNotExist (Point first, Point second, Point third, bool asc) {
        Triangle tr = new Triangle (first.RealPointNum, second.RealPointNum, third.RealPointNum, asc);
        // HasTriangle on first decides whether anything is added. The z = -1 cap is added with asc
        // and !asc, then the z = 1 cap with both flags again.
        if (!first.HasTriangle (tr)) {
            //left
            _triangles.Add (tr);

            //right
            tr = new Triangle (first.RealPointNum, second.RealPointNum, third.RealPointNum, !asc);
            _triangles.Add (tr);

            //Add neighborhood
            first.AddTriangle (tr);
            // Only this second, !asc copy is recorded on the three points.
            second.AddTriangle (tr);
            third.AddTriangle (tr);
            
            //Create 3d

            //add back triangles left
            tr = new Triangle (
                first.RealPointNum + _pointCount,
                second.RealPointNum + _pointCount,
                third.RealPointNum + _pointCount,
                !asc
                );
            // Back cap: the same three points, shifted by _pointCount to their z = 1 slots.
            _triangles.Add (tr);
            //add back triangles right
            tr = new Triangle (
                first.RealPointNum + _pointCount,
                second.RealPointNum + _pointCount,
                third.RealPointNum + _pointCount,
                asc
                );
            // Each pair of the triangle's points that is vertically linked, in either direction,
            // gets a wall quad between its z = -1 and z = 1 slot copies. Both directions are
            // tested because TopPoint and DownPoint keep only the first claimant. First-second
            // uses slots 2 and 3, first-third uses 4 and 5, and second-third uses second's 4/5
            // with third's 2/3.
            _triangles.Add (tr);
            //check on exist 
            if ((first.TopPoint != null && first.TopPoint.GlobalPointNum == second.GlobalPointNum) ||
               (first.DownPoint != null && first.DownPoint.GlobalPointNum == second.GlobalPointNum) ||
               (second.DownPoint != null && second.DownPoint.GlobalPointNum == first.GlobalPointNum) ||
               (second.TopPoint != null && second.TopPoint.GlobalPointNum == first.GlobalPointNum)) {
                //add front triangles left

                Triangle tr2 = new Triangle (
                   first.RealPointNum + _pointCount * 2,
                   first.RealPointNum + _pointCount * 3,
                   second.RealPointNum + _pointCount * 2,
                   ChangeSecondIfFirst (first.RightPoint == null, asc)
                   );
                // tr2 and tr3 split the quad along a diagonal. Example: with _pointCount 10, first
                // 3 and second 5 give (23, 33, 25) and (33, 35, 25).
                Triangle tr3 = new Triangle (
                  first.RealPointNum + _pointCount * 3,
                  second.RealPointNum + _pointCount * 3,
                  second.RealPointNum + _pointCount * 2,
                  ChangeSecondIfFirst (first.RightPoint == null, !asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);
                //add front triangles right
                tr2 = new Triangle (
                   first.RealPointNum + _pointCount * 2,
                   first.RealPointNum + _pointCount * 3,
                   second.RealPointNum + _pointCount * 2,
                   ChangeSecondIfFirst (first.RightPoint == null, !asc)
                   );
                tr3 = new Triangle (
                  first.RealPointNum + _pointCount * 3,
                  second.RealPointNum + _pointCount * 3,
                  second.RealPointNum + _pointCount * 2,
                  ChangeSecondIfFirst (first.RightPoint == null, asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);

                // A point without RightPoint gets Vector3.left and any other gets Vector3.right.
                // Whichever wall block runs last for a slot decides its normal.
                Vector3 normMod = first.RightPoint == null ? Vector3.left : Vector3.right;

                //up normals
                _normales[first.RealPointNum + _pointCount * 2] = normMod;
                _normales[first.RealPointNum + _pointCount * 3] = normMod;
                _normales[second.RealPointNum + _pointCount * 2] = normMod;
                _normales[second.RealPointNum + _pointCount * 3] = normMod;
            }

            //check on exist 
            if ((first.TopPoint != null && first.TopPoint.GlobalPointNum == third.GlobalPointNum) ||
               (first.DownPoint != null && first.DownPoint.GlobalPointNum == third.GlobalPointNum) ||
               (third.DownPoint != null && third.DownPoint.GlobalPointNum == first.GlobalPointNum) ||
               (third.TopPoint != null && third.TopPoint.GlobalPointNum == first.GlobalPointNum)) {
                //add back triangles left
                Triangle tr2 = new Triangle (
                   first.RealPointNum + _pointCount * 4,
                   first.RealPointNum + _pointCount * 5,
                   third.RealPointNum + _pointCount * 5,
                   ChangeSecondIfFirst (first.RightPoint == null, asc)
                   );
                Triangle tr3 = new Triangle (
                  first.RealPointNum + _pointCount * 4,
                  third.RealPointNum + _pointCount * 5,
                  third.RealPointNum + _pointCount * 4,
                  ChangeSecondIfFirst (first.RightPoint == null, !asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);
                //add back triangles right
                tr2 = new Triangle (
                   first.RealPointNum + _pointCount * 4,
                   first.RealPointNum + _pointCount * 5,
                   third.RealPointNum + _pointCount * 5,
                   ChangeSecondIfFirst (first.RightPoint == null, !asc)
                   );
                tr3 = new Triangle (
                  first.RealPointNum + _pointCount * 4,
                  third.RealPointNum + _pointCount * 5,
                  third.RealPointNum + _pointCount * 4,
                  ChangeSecondIfFirst (first.RightPoint == null, asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);

                Vector3 normMod = first.RightPoint == null ? Vector3.left : Vector3.right;
                _normales[first.RealPointNum + _pointCount * 4] = normMod;
                _normales[first.RealPointNum + _pointCount * 5] = normMod;
                _normales[third.RealPointNum + _pointCount * 4] = normMod;
                _normales[third.RealPointNum + _pointCount * 5] = normMod;
            }

            //check on exist 
            if ((third.TopPoint != null && third.TopPoint.GlobalPointNum == second.GlobalPointNum) ||
               (third.DownPoint != null && third.DownPoint.GlobalPointNum == second.GlobalPointNum) ||
               (second.DownPoint != null && second.DownPoint.GlobalPointNum == third.GlobalPointNum) ||
               (second.TopPoint != null && second.TopPoint.GlobalPointNum == third.GlobalPointNum)) {
                //add back triangles left
                Triangle tr2 = new Triangle (
                   second.RealPointNum + _pointCount * 4,
                   second.RealPointNum + _pointCount * 5,
                   third.RealPointNum + _pointCount * 3,
                   ChangeSecondIfFirst (first.RightPoint == null, asc)
                   );
                Triangle tr3 = new Triangle (
                  second.RealPointNum + _pointCount * 4,
                  third.RealPointNum + _pointCount * 3,
                  third.RealPointNum + _pointCount * 2,
                  ChangeSecondIfFirst (first.RightPoint == null, !asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);
                //add back triangles right
                tr2 = new Triangle (
                   second.RealPointNum + _pointCount * 4,
                   second.RealPointNum + _pointCount * 5,
                   third.RealPointNum + _pointCount * 3,
                   ChangeSecondIfFirst (first.RightPoint == null, !asc)
                   );
                tr3 = new Triangle (
                  second.RealPointNum + _pointCount * 4,
                  third.RealPointNum + _pointCount * 3,
                  third.RealPointNum + _pointCount * 2,
                  ChangeSecondIfFirst (first.RightPoint == null, asc)
                  );
                _triangles.Add (tr2);
                _triangles.Add (tr3);

                // In this block the normal follows third's RightPoint, while the flags still
                // follow first's.
                Vector3 normMod = third.RightPoint == null ? Vector3.left : Vector3.right;
                _normales[second.RealPointNum + _pointCount * 4] = normMod;
                _normales[second.RealPointNum + _pointCount * 5] = normMod;
                _normales[third.RealPointNum + _pointCount * 2] = normMod;
                _normales[third.RealPointNum + _pointCount * 3] = normMod;
            }

            //check on exist 
            if ((first.RightPoint != null && first.RightPoint.GlobalPointNum == second.GlobalPointNum) ||
                (first.LeftPoint != null && first.LeftPoint.GlobalPointNum == second.GlobalPointNum)) {
                // A horizontal pair gets a wall only when one of the two lacks a top or down link;
                // pairs where both have both vertical links get none. The flag and the normal turn
                // on whether first has a TopPoint: down without one, up otherwise.
                if (first.TopPoint == null || second.TopPoint == null || first.DownPoint == null || second.DownPoint == null) {
                    //add back triangles left
                    Triangle tr2 = new Triangle (
                       first.RealPointNum + _pointCount * 2,
                       first.RealPointNum + _pointCount * 3,
                       second.RealPointNum + _pointCount * 2,
                       ChangeSecondIfFirst (first.TopPoint == null, asc)
                       );
                    Triangle tr3 = new Triangle (
                      first.RealPointNum + _pointCount * 3,
                      second.RealPointNum + _pointCount * 3,
                      second.RealPointNum + _pointCount * 2,
                      ChangeSecondIfFirst (first.TopPoint == null, !asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);
                    //add back triangles right
                    tr2 = new Triangle (
                       first.RealPointNum + _pointCount * 2,
                       first.RealPointNum + _pointCount * 3,
                       second.RealPointNum + _pointCount * 2,
                       ChangeSecondIfFirst (first.TopPoint == null, !asc)
                       );
                    tr3 = new Triangle (
                      first.RealPointNum + _pointCount * 3,
                      second.RealPointNum + _pointCount * 3,
                      second.RealPointNum + _pointCount * 2,
                      ChangeSecondIfFirst (first.TopPoint == null, asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);

                    Vector3 normMod = first.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[first.RealPointNum + _pointCount * 2] = normMod;
                    _normales[first.RealPointNum + _pointCount * 3] = normMod;
                    _normales[second.RealPointNum + _pointCount * 2] = normMod;
                    _normales[second.RealPointNum + _pointCount * 3] = normMod;
                }
            }

            if ((first.RightPoint != null && first.RightPoint.GlobalPointNum == third.GlobalPointNum) ||
                 (first.LeftPoint != null && first.LeftPoint.GlobalPointNum == third.GlobalPointNum)) {
                // Same rule for the first-third pair, using first's and third's slots 4 and 5.
                if (first.TopPoint == null || third.TopPoint == null || first.DownPoint == null || third.DownPoint == null) {
                    //add back triangles left
                    Triangle tr2 = new Triangle (
                       first.RealPointNum + _pointCount * 4,
                       first.RealPointNum + _pointCount * 5,
                       third.RealPointNum + _pointCount * 5,
                       ChangeSecondIfFirst (first.TopPoint == null, asc)
                       );
                    Triangle tr3 = new Triangle (
                      first.RealPointNum + _pointCount * 4,
                      third.RealPointNum + _pointCount * 5,
                      third.RealPointNum + _pointCount * 4,
                      ChangeSecondIfFirst (first.TopPoint == null, !asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);
                    //add back triangles right
                    tr2 = new Triangle (
                       first.RealPointNum + _pointCount * 4,
                       first.RealPointNum + _pointCount * 5,
                       third.RealPointNum + _pointCount * 5,
                       ChangeSecondIfFirst (first.TopPoint == null, !asc)
                       );
                    tr3 = new Triangle (
                      first.RealPointNum + _pointCount * 4,
                      third.RealPointNum + _pointCount * 5,
                      third.RealPointNum + _pointCount * 4,
                      ChangeSecondIfFirst (first.TopPoint == null, asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);

                    Vector3 normMod = first.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[first.RealPointNum + _pointCount * 4] = normMod;
                    _normales[first.RealPointNum + _pointCount * 5] = normMod;
                    _normales[third.RealPointNum + _pointCount * 4] = normMod;
                    _normales[third.RealPointNum + _pointCount * 5] = normMod;
                }
            }

            if ((second.RightPoint != null && second.RightPoint.GlobalPointNum == third.GlobalPointNum) ||
                            (second.LeftPoint != null && second.LeftPoint.GlobalPointNum == third.GlobalPointNum)) {
                // Same rule for second-third; the normal follows second's TopPoint and the flags
                // follow first's.
                if (second.TopPoint == null || third.TopPoint == null || second.DownPoint == null || third.DownPoint == null) {
                    //add back triangles left
                    Triangle tr2 = new Triangle (
                       second.RealPointNum + _pointCount * 4,
                       second.RealPointNum + _pointCount * 5,
                       third.RealPointNum + _pointCount * 3,
                       ChangeSecondIfFirst (first.TopPoint == null, asc)
                       );
                    Triangle tr3 = new Triangle (
                      second.RealPointNum + _pointCount * 4,
                      third.RealPointNum + _pointCount * 3,
                      third.RealPointNum + _pointCount * 2,
                      ChangeSecondIfFirst (first.TopPoint == null, !asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);
                    //add back triangles right
                    tr2 = new Triangle (
                       second.RealPointNum + _pointCount * 4,
                       second.RealPointNum + _pointCount * 5,
                       third.RealPointNum + _pointCount * 3,
                       ChangeSecondIfFirst (first.TopPoint == null, !asc)
                       );
                    tr3 = new Triangle (
                      second.RealPointNum + _pointCount * 4,
                      third.RealPointNum + _pointCount * 3,
                      third.RealPointNum + _pointCount * 2,
                      ChangeSecondIfFirst (first.TopPoint == null, asc)
                      );
                    _triangles.Add (tr2);
                    _triangles.Add (tr3);

                    Vector3 normMod = second.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[second.RealPointNum + _pointCount * 4] = normMod;
                    _normales[second.RealPointNum + _pointCount * 5] = normMod;
                    _normales[third.RealPointNum + _pointCount * 2] = normMod;
                    _normales[third.RealPointNum + _pointCount * 3] = normMod;
                }
            }
        }
    }

    /// <summary>
    /// Returns second inverted when first is true, an exclusive or: (true, true) gives false and
    /// (false, true) gives true. The wall blocks use it to flip the flag by the side the point is
    /// on.
    /// </summary>
    bool ChangeSecondIfFirst (bool first, bool second) {
        if (first) {
            return !second;
        } else {
            return second;
        }
    }

    /// <summary>
    /// When the linked vertical point has its own run partner, adds triangles between the vertical
    /// point, that partner, and the point or the point's partner. This closes the strip between the
    /// two rows.
    /// </summary>
    void AddVerticalTriangles (Point vertical, Point horizontal, Point point, bool pointRight, bool hasTop) {
        bool verticalRight = vertical.HasNeighborhood (Point.RNeib);
        if (verticalRight || vertical.HasNeighborhood (Point.LNeib)) {
            Point side = verticalRight ? vertical.RightPoint : vertical.LeftPoint;
            // side may be no start point's partner, so its vertices are written here.
            AddPointsToVertices (side);
            // When both points have partners to the right, one triangle vertical-side-horizontal
            // completes a quad with the point-vertical-horizontal triangle added earlier.
            // Otherwise the point, vertical and side are added in both orders.
            if (pointRight && verticalRight) {
                AddTriangleIfNotExist (vertical, side, horizontal, hasTop);
            } else {
                AddTriangleIfNotExist (point, vertical, side, hasTop);
                AddTriangleIfNotExist (point, side, vertical, hasTop);
            }
        }
    }

    /// <summary>
    /// Links each point to points in the rows below and above and to its run partner. One point may
    /// be chosen as TopPoint or DownPoint by several points; the lists collect all of them, while
    /// the single field keeps the first.
    /// </summary>
    void SetPointsLinks () {
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                //set down point
                if (i > 0 && _points[i][j].DownPoint == null) {
                    // Skips the search if an earlier point in the row below has already set this
                    // DownPoint through its top link.
                    Point dp = GetDownPoint (_points[i][j], i);
                    if (dp != null) {
                        _points[i][j].DownPoint = dp;
                        _points[i][j].DownPoints.Add (dp);
                        dp.TopPoints.Add (_points[i][j]);
                        if (dp.TopPoint == null) {
                            dp.TopPoint = _points[i][j];
                        }
                    }
                }
                //set top point
                if (i < _points.Count && _points[i][j].TopPoint == null) {
                    // GetTopPoint reads row i + 1 only when the pixel above is opaque. RunAnalize
                    // keeps a list for every pixel row and the top row is transparent, so that row
                    // then exists.
                    Point tp = GetTopPoint (_points[i][j], i);
                    if (tp != null) {
                        _points[i][j].TopPoint = tp;
                        _points[i][j].TopPoints.Add (tp);
                        tp.DownPoints.Add (_points[i][j]);
                        if (tp.DownPoint == null) {
                            tp.DownPoint = _points[i][j];
                        }
                    }
                }
                //set right point
                if (j < _points[i].Count && _points[i][j].RightPoint == null) {
                    // RightPoint is written even when it is null. The reverse LeftPoint link is
                    // set only if the partner has none yet.
                    Point rp = GetRightPoint (_points[i][j], i, j);
                    _points[i][j].RightPoint = rp;
                    if (rp != null && rp.LeftPoint == null) {
                        rp.LeftPoint = _points[i][j];
                    }
                }
            }
        }
    }

    Vector3 VectorProduct (Vector3 a, Vector3 b) {
        return new Vector3 (
            a.y * b.z - a.z * b.y,
            a.x * b.z - a.z * b.x,
            a.x * b.y - a.y * b.x
            );
    }

    #region local

    /// <summary>
    /// Finds the nearest point in the row below by column distance, searching only when the pixel
    /// below is opaque. Because of the strict &lt;, the leftmost of equally near points wins.
    /// Example: column 10 checked against columns 4, 12 and 15 gives distances 6, 2 and 5, and
    /// column 12 is picked.
    /// </summary>
    Point GetDownPoint (Point point, int i) {
        Point nearestPoint = null;
        if (point.HasNeighborhood (Point.DNeib)) {
            // Start bound of _texW - 1; the frame keeps every real distance below it.
            float rDif = _texW - 1;
            bool pointRight = point.HasNeighborhood (Point.RNeib);
            for (int j = 0; j < _points[i - 1].Count; j++) {
                if (pointRight) {
                    if (Mathf.Abs (GetColumn (_points[i - 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum)) < rDif) {
                        rDif = Mathf.Abs (GetColumn (_points[i - 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum));
                        nearestPoint = _points[i - 1][j];
                    }
                } else {
                    if (Mathf.Abs (GetColumn (_points[i - 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum)) < rDif) {
                        rDif = Mathf.Abs (GetColumn (_points[i - 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum));
                        nearestPoint = _points[i - 1][j];
                    }
                }
            }
        }
        return nearestPoint;
    }

    /// <summary>
    /// Same search as GetDownPoint, in the row above, when the pixel above is opaque.
    /// </summary>
    Point GetTopPoint (Point point, int i) {
        Point nearestPoint = null;
        if (point.HasNeighborhood (Point.TNeib)) {
            float rDif = _texW - 1;
            bool pointRight = point.HasNeighborhood (Point.RNeib);
            for (int j = 0; j < _points[i + 1].Count; j++) {
                if (pointRight) {
                    if (Mathf.Abs (GetColumn (_points[i + 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum)) < rDif) {
                        rDif = Mathf.Abs (GetColumn (_points[i + 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum));
                        nearestPoint = _points[i + 1][j];
                    }
                } else {
                    if (Mathf.Abs (GetColumn (_points[i + 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum)) < rDif) {
                        rDif = Mathf.Abs (GetColumn (_points[i + 1][j].GlobalPointNum) - GetColumn (point.GlobalPointNum));
                        nearestPoint = _points[i + 1][j];
                    }
                }
            }
        }
        return nearestPoint;
    }

    int GetPointJ (Point point, int i) {
        for (int j = 0; j < _points[i].Count; j++) {
            if (point == _points[i][j])
                return j;
        }
        return -1;
    }

    /// <summary>
    /// Returns the first later point in the row whose left pixel is opaque, which for a run's begin
    /// point is its end point. Example: a run over columns 3 to 7 links 3 to 7. The end point at 7
    /// has a transparent right pixel and gets null.
    /// </summary>
    Point GetRightPoint (Point point, int i, int jPos) {
        if (point.HasNeighborhood (Point.RNeib)) {
            for (int j = jPos + 1; j < _points[i].Count; j++) {
                if (_points[i][j].HasNeighborhood (Point.LNeib)) {
                    return _points[i][j];
                }
            }
        }
        return null;
    }

    Point GetLeftPoint (Point point, int i, int jPos) {
        if (point.HasNeighborhood (Point.LNeib)) {
            for (int j = jPos - 1; j >= 0; j--) {
                if (_points[i][j].HasNeighborhood (Point.RNeib)) {
                    return _points[i][j];
                }
            }
        }
        return null;
    }

    Point GetPointLeftOrRight (Point point, int iPos, int jPos) {
        if (jPos != -1) {
            if (point.HasNeighborhood (Point.LNeib)) {
                for (int j = 0; j < jPos; j++) {
                    if (_points[iPos][j].HasNeighborhood (Point.RNeib)) {
                        return _points[iPos][j];
                    }
                }
            }
            if (point.HasNeighborhood (Point.RNeib)) {
                return GetRightPoint (point, iPos, jPos);
            }
        }
        return null;
    }

    #endregion

    #region analize

    /// <summary>
    /// Scans pixels left to right, bottom row first, adding an empty list for each newly reached
    /// row, so _points has one list per pixel row even where nothing is opaque. Each opaque run
    /// adds two Points, holding its first and last pixel index.
    /// </summary>
    void RunAnalize (int xStep) {
        int row = 0;
        int pointNum = 0;
        for (int i = 0; i < _pixels.Length; i += xStep) {
            row = GetRow (i);
            if (row > _points.Count - 1) {
                int missingRows = row - (_points.Count - 1);
                for (int q = 0; q < missingRows; q++) {
                    _points.Add (new List<Point> ());
                }
            }
            // pointNum counts points but is passed as the second Point argument; the first argument, a
            // pixel index, is what GetRow and GetColumn read as GlobalPointNum.
            if (_pixels[i].a >= ALPHA_EPSILON) {
                // Earlier pixels of this run were already passed, so begin is normally i itself,
                // and the scan resumes after end. Example: width 8 with row 2 alpha 0 0 1 1 1 0 0
                // 0 finds i = 18, begin 18 and end 20, then continues at 21.
                int begin = FindLeftTransparent (i);
                int end = FindRightTransparent (i);

                Point p = new Point (begin, pointNum++);
                SetPointInfo (p);
                _points[row].Add (p);

                p = new Point (end, pointNum++);
                SetPointInfo (p);
                _points[row].Add (p);

                i = end;
            }
        }
    }

    /// <summary>
    /// Adds a flag for each of the four neighbouring pixels, or ZeroNeib where the pixel is not
    /// above the threshold. Down is index - _texW (the row below in GetPixels order), top is index
    /// + _texW, and left and right are ±1. These flags drive the link searches and CreateTringles.
    /// </summary>
    void SetPointInfo (Point point) {
        int row = GetRow (point.GlobalPointNum), column = GetColumn (point.GlobalPointNum);
        if (row > 0) {
            point.AddNeighborhood (_pixels[point.GlobalPointNum - _texW].a > ALPHA_EPSILON ? Point.DNeib : Point.ZeroNeib);
        }
        // column < _texW always holds. Reading +1 or +_texW relies on the transparent border keeping
        // points away from the last column and row.
        if (column < _texW) {
            point.AddNeighborhood (_pixels[point.GlobalPointNum + 1].a > ALPHA_EPSILON ? Point.RNeib : Point.ZeroNeib);
        }
        if (row < _texH) {
            point.AddNeighborhood (_pixels[point.GlobalPointNum + _texW].a > ALPHA_EPSILON ? Point.TNeib : Point.ZeroNeib);
        }
        if (column > 0) {
            point.AddNeighborhood (_pixels[point.GlobalPointNum - 1].a > ALPHA_EPSILON ? Point.LNeib : Point.ZeroNeib);
        }
    }

    int GetRow (int pos) {
        return (pos / _texW);
    }

    int GetColumn (int pos) {
        return pos % _texW;
    }

    /// <summary>
    /// Walks left from pos within its row and returns the index after the first transparent pixel.
    /// Column 0 is never tested; when every tested pixel is opaque, the result is column 1, the
    /// first column the cleared frame leaves opaque.
    /// </summary>
    int FindLeftTransparent (int pos) {
        int left = pos - pos % _texW;
        for (int i = pos; i > left; i--) {
            if (_pixels[i].a < ALPHA_EPSILON) {
                return i + 1;
            }
        }
        return left + 1;
    }

    /// <summary>
    /// Mirror of FindLeftTransparent: returns the pixel before the first transparent one to the
    /// right. When nothing up to column _texW - 2 is transparent, it returns that column.
    /// </summary>
    int FindRightTransparent (int pos) {
        // right is the last column of pos's row. Example: width 8 and pos 18 give 18 + (8 - 2 - 1)
        // = 23.
        int right = pos + (_texW - pos % _texW - 1);
        for (int i = pos; i < right; i++) {
            if (_pixels[i].a < ALPHA_EPSILON) {
                return i - 1;
            }
        }
        return right - 1;
    }

    int FindLeftAlpha (int pos) {
        int left = pos - pos % _texW;
        for (int i = pos; i > left; i--) {
            if (_pixels[i].a >= ALPHA_EPSILON) {
                return i + 1;
            }
        }
        return left + 1;
    }

    int FindRightAlpha (int pos) {
        int right = pos + (_texW - pos % _texW - 1);
        for (int i = pos; i > right; i++) {
            if (_pixels[i].a >= ALPHA_EPSILON) {
                return i - 1;
            }
        }
        return right - 1;
    }
    #endregion
}
