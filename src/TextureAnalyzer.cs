/*
 * Turns the opaque shape of a texture into a closed mesh. Pixels are read row by row, and each
 * horizontal run of opaque pixels becomes two points, at its first and last pixel. The points are
 * then linked to the nearest points in the rows above and below and to their partner in the same
 * row. Next they are numbered, and triangles are built for a front and a back cap and for the side
 * walls, using six vertex copies of each point. The steps in Start must run in order, because
 * vertex and triangle indexes come from RealPointNum and _pointCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureAnalyzer : MonoBehaviour {

    #region Own fields

    /// <summary>
    /// Source image. Start reads its width and height, and RunAnalize reads its pixels.
    /// </summary>
    public Texture2D Texture;
    /// <summary>
    /// Template cloned once per point by InstantiateGO, to give a named marker at the point's row
    /// and column.
    /// </summary>
    public GameObject PointGO;

    /// <summary>
    /// Holds the point markers. Start scales it by 1 / width and 1 / height, so a texture 64 wide
    /// puts column 64 at 1.
    /// </summary>
    public GameObject Parent;
    /// <summary>
    /// Receives the finished vertex, index, normal and UV arrays at the end of Start.
    /// </summary>
    public MeshBuilder MeshBuilder;

    /// <summary>
    /// Pixel colours in GetPixels order, which is left to right and bottom to top. Index = row *
    /// width + column, so index - width is the pixel below.
    /// </summary>
    private Color[] _pixels;
    /// <summary>
    /// One list per texture row, indexed by row. Each list holds two points per opaque run, in
    /// left-to-right order. A row with no opaque pixels keeps an empty list.
    /// </summary>
    private List<List<Point>> _points = new List<List<Point>>();
    private int _texW;
    private int _texH;

    /// <summary>
    /// Every triangle emitted by AddTriangleIfNotExist. GetTriangles flattens them into the index
    /// array.
    /// </summary>
    private List<Triangle> _triangles = new List<Triangle>();

    /// <summary>
    /// Number of points N. Each of the six vertex copies of a point sits at RealPointNum + k * N,
    /// where k is from 0 to 5.
    /// </summary>
    private int _pointCount = 0;

    /// <summary>
    /// Sized 6 * N. Block 0 is the front cap (z = -1), block 1 is the back cap (z = 1), and blocks
    /// 2 to 5 are side-wall copies, with even blocks at z = -1 and odd blocks at z = 1.
    /// </summary>
    private Vector3[] _vertices;
    private Vector3[] _normales;
    private Vector2[] _uv;

    /// <summary>
    /// Alpha cut-off: a pixel with alpha at or above this value starts or continues a run.
    /// </summary>
    private const float ALPHA_EPSILON = 0.3f;

    #endregion

    #region Unity methods

    /// <summary>
    /// Runs the whole pipeline once, when the component starts.
    /// </summary>
    private void Start() {
        _texW = Texture.width;
        _texH = Texture.height;

        Debug.Log("TextureSize " + _texW + "x" + _texH);

        // The markers are placed at (row, column), so x holds the row but is scaled by 1 / width.
        Parent.transform.localScale = new Vector3(1f / _texW, 1f / _texH, 1f);

        RunAnalize(1);

        Debug.Log("PointListCount " + _points.Count);
        Debug.Log("PointsCount " + GetPointsCount());

        SetPointsLinks();

        // Counted after linking and before numbering. For 4 points each array gets 24 entries.
        _pointCount = GetPointsCount();
        _vertices = new Vector3[_pointCount * 6];
        _normales = new Vector3[_pointCount * 6];
        _uv = new Vector2[_pointCount * 6];

        Debug.Log("PointsCountAfter " + GetPointsCount());

        // Numbers the points 0 to N - 1 in row order, then left to right. CreateTringles relies on
        // these numbers as vertex indexes.
        int k = 0;
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                _points[i][j].RealPointNum = k++;
            }
        }

        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                InstantiateGO(_points[i][j]);
            }
        }

        // Diagnostic pass: logs any link whose target number exceeds the point count. Nothing is
        // changed.
        int sumOfPoints = GetPointsCount();
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                if (_points[i][j].RightPoint != null
                    && _points[i][j].RightPoint.RealPointNum > sumOfPoints) {
                    Debug.Log("Wrong Right Link"
                        + _points[i][j].RealPointNum + "; "
                        + _points[i][j].RightPoint.RealPointNum);
                }
                if (_points[i][j].LeftPoint != null
                    && _points[i][j].LeftPoint.RealPointNum > sumOfPoints) {
                    Debug.Log("Wrong Left Link"
                        + _points[i][j].RealPointNum + "; "
                        + _points[i][j].LeftPoint.RealPointNum);
                }
                if (_points[i][j].TopPoint != null
                    && _points[i][j].TopPoint.RealPointNum > sumOfPoints) {
                    Debug.Log("Wrong Top Link"
                        + _points[i][j].RealPointNum + "; "
                        + _points[i][j].TopPoint.RealPointNum);
                }
                if (_points[i][j].DownPoint != null
                    && _points[i][j].DownPoint.RealPointNum > sumOfPoints) {
                    Debug.Log("Wrong Down Link"
                        + _points[i][j].RealPointNum + "; "
                        + _points[i][j].DownPoint.RealPointNum);
                }
            }
        }

        // Runs after numbering, because each vertex slot is RealPointNum plus a block offset.
        CreateTringles();

        Debug.Log("trianglesCount " + _triangles.Count);
        Debug.Log("Vert " + _vertices.Length);
        Debug.Log("Normales " + _normales.Length);
        Debug.Log("UV " + _uv.Length);

        MeshBuilder.GenerateMesh(
            _vertices,
            GetTriangles(),
            _normales,
            _uv);
    }

    #endregion

    #region Own private methods

    /// <summary>
    /// Flattens the triangles into the three-indices-per-triangle array that MeshBuilder expects,
    /// in list order.
    /// </summary>
    private int[] GetTriangles() {
        int[] tris = new int[_triangles.Count * 3];
        int j = 0;
        for (int i = 0; i < _triangles.Count; i++) {
            tris[j++] = _triangles[i].First;
            tris[j++] = _triangles[i].Second;
            tris[j++] = _triangles[i].Third;
        }
        return tris;
    }

    /// <summary>
    /// Returns one position per point at z = 1, in numbering order.
    /// </summary>
    private Vector3[] GetVertices() {
        int sumOfPoints = GetPointsCount();
        Vector3[] vertices = new Vector3[sumOfPoints];
        int k = 0;
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                vertices[k++] = GetPointPosition(_points[i][j], 1);
            }
        }
        return vertices;
    }

    /// <summary>
    /// Maps a pixel index to (row, column, zAxis). With width 8 and index 13, this gives (1, 5,
    /// zAxis).
    /// </summary>
    private Vector3 GetPointPosition(Point point, float zAxis) {
        int pointRow = GetRow(point.GlobalPointNum);
        int pointColumn = GetColumn(point.GlobalPointNum);

        return new Vector3(pointRow, pointColumn, zAxis);
    }

    /// <summary>
    /// Total points across all rows. Empty rows add zero.
    /// </summary>
    private int GetPointsCount() {
        int sumOfPoints = 0;
        for (int i = 0; i < _points.Count; i++) {
            sumOfPoints += _points[i].Count;
        }

        return sumOfPoints;
    }

    /// <summary>
    /// Walks each point that has both a vertical and a horizontal neighbour flag and builds the
    /// faces between it, its vertical link and its run partner. For a fully opaque 4x2 texture, A
    /// (row 0, column 0) gets vertical C (row 1, column 0) and horizontal B (row 0, column 3). This
    /// adds triangle A, C, B, and AddVerticalTriangles closes the quad with C, D, B.
    /// </summary>
    private void CreateTringles() {
        // The last row is skipped as a start row. Its points still take part as the vertical or
        // side points of the row below.
        for (int i = 0; i < _points.Count - 1; i++) {
            if (_points[i].Count == 0) {
                continue;
            }

            int j = 0;

            Point p = _points[i][j];
            while (p != null) {
                bool pointRight = p.HasNeighborhood(Point.RNeib);
                // Both ends of a single-pixel run have transparent pixels left and right, so they
                // have neither L nor R and are skipped.
                if (p.HasNeighborhood(Point.TNeib) || p.HasNeighborhood(Point.DNeib)) {
                    if (p.HasNeighborhood(Point.LNeib) || pointRight) {
                        bool hasTop = p.HasNeighborhood(Point.TNeib);
                        // Top wins over down. When the point has both, vertical2 gets the down
                        // link and a second fan is built with the opposite winding flag.
                        Point vertical = hasTop ? p.TopPoint : p.DownPoint;
                        Point vertical2 = p.HasNeighborhood(Point.DNeib) && hasTop ? p.DownPoint : null;
                        // With R set, the partner is RightPoint; otherwise it is LeftPoint. For
                        // the left end of a run this is the run's right end, and the other way
                        // round.
                        Point horizontal = pointRight ? p.RightPoint : p.LeftPoint;

                        // Vertices are written before any triangle refers to them.
                        // AddPointsToVertices does nothing for a point written earlier.
                        AddPointsToVertices(p);
                        AddPointsToVertices(vertical);
                        AddPointsToVertices(horizontal);

                        // The winding flag flips on whether the vertical point lies above or
                        // below, so fans going up and fans going down share one orientation rule.
                        AddTriangleIfNotExist(p, vertical, horizontal, !hasTop);
                        if (vertical2 != null) {
                            AddPointsToVertices(vertical2);
                            AddTriangleIfNotExist(p, horizontal, vertical2, hasTop);
                        }

                        AddVerticalTriangles(vertical, horizontal, p, pointRight, hasTop);
                        if (vertical2 != null) {
                            AddVerticalTriangles(vertical2, horizontal, p, pointRight, !hasTop);
                        }
                    }
                }

                // Steps to the next point of the row, and ends the loop after the last one.
                if (++j < _points[i].Count) {
                    p = _points[i][j];
                } else {
                    p = null;
                }
            }
        }
    }

    /// <summary>
    /// Writes all six copies of a point, once per point. ExistInVertices stops later calls from
    /// resetting normals that AddTriangleIfNotExist has already set to axis directions.
    /// </summary>
    private void AddPointsToVertices(Point point) {
        if (!point.ExistInVertices) {
            _vertices[point.RealPointNum] = GetPointPosition(point, -1);
            _vertices[point.RealPointNum + _pointCount] = GetPointPosition(point, 1);
            _vertices[point.RealPointNum + _pointCount * 2] = GetPointPosition(point, -1);
            _vertices[point.RealPointNum + _pointCount * 3] = GetPointPosition(point, 1);
            _vertices[point.RealPointNum + _pointCount * 4] = GetPointPosition(point, -1);
            _vertices[point.RealPointNum + _pointCount * 5] = GetPointPosition(point, 1);
            // Front and back copies get fixed opposite normals, each pointing out of its cap.
            _normales[point.RealPointNum] = Vector3.back;
            _normales[point.RealPointNum + _pointCount] = Vector3.forward;
            // Side copies start with a normal pointing away from the texture centre, which is at
            // (height / 2, width / 2) as x holds the row. AddTriangleIfNotExist replaces these with
            // axis normals whenever a side face uses them.
            _normales[point.RealPointNum + _pointCount * 2] =
                GetPointPosition(point, -1) - new Vector3(_texH / 2f, _texW / 2f, -1);
            _normales[point.RealPointNum + _pointCount * 3] =
                GetPointPosition(point, 1) - new Vector3(_texH / 2f, _texW / 2f, 1);
            _normales[point.RealPointNum + _pointCount * 4] =
                GetPointPosition(point, -1) - new Vector3(_texH / 2f, _texW / 2f, -1);
            _normales[point.RealPointNum + _pointCount * 5] =
                GetPointPosition(point, 1) - new Vector3(_texH / 2f, _texW / 2f, 1);
            // Every copy gets UV (1, 1), so the whole mesh samples one texel.
            _uv[point.RealPointNum] = Vector2.one;
            _uv[point.RealPointNum + _pointCount] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 2] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 3] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 4] = Vector2.one;
            _uv[point.RealPointNum + _pointCount * 5] = Vector2.one;

            point.ExistInVertices = true;
        }
    }

    /// <summary>
    /// Adds the face first, second, third with both winding flags on the front block, and again on
    /// the back block (offset N). It then adds wall quads on the side copies for each edge of the
    /// face that joins two linked points. The first if runs everything, so a face that first
    /// already holds adds nothing.
    /// </summary>
    private void AddTriangleIfNotExist(Point first, Point second, Point third, bool asc) {
        Triangle triangleFirstSecondThird = new Triangle(first.RealPointNum,
            second.RealPointNum, third.RealPointNum, asc);
        if (!first.HasTriangle(triangleFirstSecondThird)) {
            int sumOfPoints = GetPointsCount();
            if (triangleFirstSecondThird.First > sumOfPoints
                || triangleFirstSecondThird.Second > sumOfPoints
                || triangleFirstSecondThird.Third > sumOfPoints) {
            }
            // Both the asc and the !asc version are added, so the face shows from either side.
            // Only the !asc version is recorded on the three points.
            _triangles.Add(triangleFirstSecondThird);
            triangleFirstSecondThird = new Triangle(first.RealPointNum,
            second.RealPointNum, third.RealPointNum, !asc);
            _triangles.Add(triangleFirstSecondThird);

            first.AddTriangle(triangleFirstSecondThird);
            second.AddTriangle(triangleFirstSecondThird);
            third.AddTriangle(triangleFirstSecondThird);

            // The back-cap copy uses block 1 with the same two winding flags, in the opposite
            // order of insertion.
            Triangle backSide = new Triangle(first.RealPointNum + _pointCount,
                second.RealPointNum + _pointCount,
                third.RealPointNum + _pointCount,
                !asc);
            _triangles.Add(backSide);
            backSide = new Triangle(first.RealPointNum + _pointCount,
                second.RealPointNum + _pointCount,
                third.RealPointNum + _pointCount,
                asc);
            _triangles.Add(backSide);

            // The edge first to second is vertical when one is the other's top or down link. The
            // wall quad joins the z = -1 and z = 1 copies (blocks 2 and 3) of both points, as two
            // triangles, and each is added in both windings.
            if ((first.TopPoint != null && first.TopPoint.GlobalPointNum == second.GlobalPointNum)
                || (first.DownPoint != null && first.DownPoint.GlobalPointNum == second.GlobalPointNum)
                    || (second.DownPoint != null && second.DownPoint.GlobalPointNum == first.GlobalPointNum)
                    || (second.TopPoint != null && second.TopPoint.GlobalPointNum == first.GlobalPointNum)) {
                Triangle slSide1 = new Triangle(first.RealPointNum + _pointCount * 2,
                    first.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                Triangle slSide2 = new Triangle(first.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);
                slSide1 = new Triangle(first.RealPointNum + _pointCount * 2,
                    first.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                slSide2 = new Triangle(first.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 3,
                    second.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);

                // Overwrites the radial normals from AddPointsToVertices with an axis normal for
                // these four wall vertices: left when first has no RightPoint, otherwise right.
                Vector3 normN = first.RightPoint == null ? Vector3.left : Vector3.right;
                _normales[first.RealPointNum + _pointCount * 2] = normN;
                _normales[first.RealPointNum + _pointCount * 3] = normN;
                _normales[second.RealPointNum + _pointCount * 2] = normN;
                _normales[second.RealPointNum + _pointCount * 3] = normN;
            }
            // The same vertical-edge test for first to third, using blocks 4 and 5 so these walls
            // do not share vertices with those from blocks 2 and 3.
            if ((first.TopPoint != null && first.TopPoint.GlobalPointNum == third.GlobalPointNum)
                || (first.DownPoint != null && first.DownPoint.GlobalPointNum == third.GlobalPointNum)
                    || (third.DownPoint != null && third.DownPoint.GlobalPointNum == first.GlobalPointNum)
                    || (third.TopPoint != null && third.TopPoint.GlobalPointNum == first.GlobalPointNum)) {
                Triangle slSide1 = new Triangle(first.RealPointNum + _pointCount * 4,
                    first.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 5,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                Triangle slSide2 = new Triangle(first.RealPointNum + _pointCount * 4,
                    third.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 4,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);
                slSide1 = new Triangle(first.RealPointNum + _pointCount * 4,
                    first.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 5,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                slSide2 = new Triangle(first.RealPointNum + _pointCount * 4,
                    third.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 4,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);

                Vector3 normN = first.RightPoint == null ? Vector3.left : Vector3.right;
                _normales[first.RealPointNum + _pointCount * 4] = normN;
                _normales[first.RealPointNum + _pointCount * 5] = normN;
                _normales[third.RealPointNum + _pointCount * 4] = normN;
                _normales[third.RealPointNum + _pointCount * 5] = normN;
            }
            // For second to third, second uses blocks 4 and 5 and third uses blocks 2 and 3, and
            // the normal side comes from third's RightPoint.
            if ((third.TopPoint != null && third.TopPoint.GlobalPointNum == second.GlobalPointNum)
                || (third.DownPoint != null && third.DownPoint.GlobalPointNum == second.GlobalPointNum)
                    || (second.DownPoint != null && second.DownPoint.GlobalPointNum == third.GlobalPointNum)
                    || (second.TopPoint != null && second.TopPoint.GlobalPointNum == third.GlobalPointNum)) {
                Triangle slSide1 = new Triangle(second.RealPointNum + _pointCount * 4,
                    second.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 3,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                Triangle slSide2 = new Triangle(second.RealPointNum + _pointCount * 4,
                    third.RealPointNum + _pointCount * 3,
                    third.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);
                slSide1 = new Triangle(second.RealPointNum + _pointCount * 4,
                    second.RealPointNum + _pointCount * 5,
                    third.RealPointNum + _pointCount * 3,
                    ChangeSecondIfFirst(first.RightPoint == null, !asc));
                slSide2 = new Triangle(second.RealPointNum + _pointCount * 4,
                    third.RealPointNum + _pointCount * 3,
                    third.RealPointNum + _pointCount * 2,
                    ChangeSecondIfFirst(first.RightPoint == null, asc));
                _triangles.Add(slSide1);
                _triangles.Add(slSide2);

                Vector3 normN = third.RightPoint == null ? Vector3.left : Vector3.right;
                _normales[second.RealPointNum + _pointCount * 4] = normN;
                _normales[second.RealPointNum + _pointCount * 5] = normN;
                _normales[third.RealPointNum + _pointCount * 2] = normN;
                _normales[third.RealPointNum + _pointCount * 3] = normN;
            }
            // The edge first to second is horizontal when they are run partners. A wall is added
            // only when one of the two lacks a top or a down link, which means the edge lies on
            // the top or bottom border of the shape.
            if ((first.RightPoint != null && first.RightPoint.GlobalPointNum == second.GlobalPointNum)
                || (first.LeftPoint != null && first.LeftPoint.GlobalPointNum == second.GlobalPointNum)) {
                if (first.TopPoint == null
                    || second.TopPoint == null
                    || first.DownPoint == null
                    || second.DownPoint == null) {
                    Triangle slSide1 = new Triangle(first.RealPointNum + _pointCount * 2,
                        first.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    Triangle slSide2 = new Triangle(first.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);
                    slSide1 = new Triangle(first.RealPointNum + _pointCount * 2,
                        first.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    slSide2 = new Triangle(first.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 3,
                        second.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);

                    // Down when first has no TopPoint, otherwise up. These writes can replace a
                    // left or right normal set above for the same block 2 and 3 copies.
                    Vector3 normN = first.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[first.RealPointNum + _pointCount * 2] = normN;
                    _normales[first.RealPointNum + _pointCount * 3] = normN;
                    _normales[second.RealPointNum + _pointCount * 2] = normN;
                    _normales[second.RealPointNum + _pointCount * 3] = normN;
                }
            }
            // Horizontal border wall for first to third, on blocks 4 and 5.
            if ((first.RightPoint != null && first.RightPoint.GlobalPointNum == third.GlobalPointNum)
                || (first.LeftPoint != null && first.LeftPoint.GlobalPointNum == third.GlobalPointNum)) {
                if (first.TopPoint == null
                    || third.TopPoint == null
                    || first.DownPoint == null
                    || third.DownPoint == null) {
                    Triangle slSide1 = new Triangle(first.RealPointNum + _pointCount * 4,
                        first.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 5,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    Triangle slSide2 = new Triangle(first.RealPointNum + _pointCount * 4,
                        third.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 4,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);
                    slSide1 = new Triangle(first.RealPointNum + _pointCount * 4,
                        first.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 5,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    slSide2 = new Triangle(first.RealPointNum + _pointCount * 4,
                        third.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 4,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);

                    Vector3 normN = first.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[first.RealPointNum + _pointCount * 4] = normN;
                    _normales[first.RealPointNum + _pointCount * 5] = normN;
                    _normales[third.RealPointNum + _pointCount * 4] = normN;
                    _normales[third.RealPointNum + _pointCount * 5] = normN;
                }
            }
            // Horizontal border wall for second to third, with second on blocks 4 and 5 and third
            // on blocks 2 and 3. The winding follows first's TopPoint, and the normal follows
            // second's.
            if ((second.RightPoint != null && second.RightPoint.GlobalPointNum == third.GlobalPointNum)
                || (second.LeftPoint != null && second.LeftPoint.GlobalPointNum == third.GlobalPointNum)) {
                if (second.TopPoint == null
                    || third.TopPoint == null
                    || second.DownPoint == null
                    || third.DownPoint == null) {
                    Triangle slSide1 = new Triangle(second.RealPointNum + _pointCount * 4,
                        second.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 3,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    Triangle slSide2 = new Triangle(second.RealPointNum + _pointCount * 4,
                        third.RealPointNum + _pointCount * 3,
                        third.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);
                    slSide1 = new Triangle(second.RealPointNum + _pointCount * 4,
                        second.RealPointNum + _pointCount * 5,
                        third.RealPointNum + _pointCount * 3,
                        ChangeSecondIfFirst(first.TopPoint == null, !asc));
                    slSide2 = new Triangle(second.RealPointNum + _pointCount * 4,
                        third.RealPointNum + _pointCount * 3,
                        third.RealPointNum + _pointCount * 2,
                        ChangeSecondIfFirst(first.TopPoint == null, asc));
                    _triangles.Add(slSide1);
                    _triangles.Add(slSide2);

                    Vector3 normN = second.TopPoint == null ? Vector3.down : Vector3.up;
                    _normales[second.RealPointNum + _pointCount * 4] = normN;
                    _normales[second.RealPointNum + _pointCount * 5] = normN;
                    _normales[third.RealPointNum + _pointCount * 2] = normN;
                    _normales[third.RealPointNum + _pointCount * 3] = normN;
                }
            }
        }
    }

    /// <summary>
    /// Returns second inverted when first is true, which is an exclusive or. For example (true,
    /// false) gives true and (false, false) gives false.
    /// </summary>
    private bool ChangeSecondIfFirst(bool first, bool second) {
        return first ? !second : second;
    }

    /// <summary>
    /// Adds the faces between point, its vertical link and that link's own run partner (side).
    /// Nothing is added when the vertical point has neither an R nor an L flag.
    /// </summary>
    private void AddVerticalTriangles(Point vertical, Point horizontal,
        Point point, bool pointRight, bool hasTop) {
        bool verticalRight = vertical.HasNeighborhood(Point.RNeib);
        if (verticalRight || vertical.HasNeighborhood(Point.LNeib)) {
            Point side = verticalRight ? vertical.RightPoint : vertical.LeftPoint;
            // side may be no start point's partner (the top row never starts), so its vertices are
            // written here.
            AddPointsToVertices(side);
            // When both point and its vertical neighbour link right, the quad is closed by one
            // triangle vertical, side, horizontal. Otherwise two triangles with opposite vertex order
            // are added.
            if (pointRight && verticalRight) {
                AddTriangleIfNotExist(vertical, side,
                    horizontal, hasTop);
            } else {
                AddTriangleIfNotExist(point, vertical,
                    side, hasTop);
                AddTriangleIfNotExist(point, side,
                    vertical, hasTop);
            }
        }
    }

    /// <summary>
    /// Sets the Top, Down, Right and Left links for every point, in row order. A link already set
    /// from the other end, when the partner was visited, is not looked up again. Down links are
    /// only searched from row 1 up.
    /// </summary>
    private void SetPointsLinks() {
        for (int i = 0; i < _points.Count; i++) {
            for (int j = 0; j < _points[i].Count; j++) {
                // The Down link is also added to DownPoints, and the reverse link is added to the
                // other point's TopPoints. That point's TopPoint is taken only if it was empty, so
                // the first point to claim a neighbour wins.
                if (i > 0 && _points[i][j].DownPoint == null) {
                    Point point = GetDownPoint(_points[i][j], i);
                    if (point != null) {
                        _points[i][j].DownPoint = point;
                        _points[i][j].DownPoints.Add(point);
                        point.TopPoints.Add(_points[i][j]);
                        if (point.TopPoint == null)
                            point.TopPoint = _points[i][j];
                    }
                }
                // GetTopPoint reads row i + 1 only when T is set. SetPointInfo never sets T on the
                // last row, so there is always a row above.
                if (i < _points.Count && _points[i][j].TopPoint == null) {
                    Point point = GetTopPoint(_points[i][j], i);
                    if (point != null) {
                        _points[i][j].TopPoint = point;
                        _points[i][j].TopPoints.Add(point);
                        point.DownPoints.Add(_points[i][j]);
                        if (point.DownPoint == null)
                            point.DownPoint = _points[i][j];
                    }
                }
                if (j > 0 && _points[i][j].LeftPoint == null) {
                }
                // RightPoint is set even when the result is null. The partner gets this point as
                // LeftPoint only if it has none yet.
                if (j < _points[i].Count && _points[i][j].RightPoint == null) {
                    Point point = GetRightPoint(_points[i][j], i, j);
                    _points[i][j].RightPoint = point;
                    if (point != null && point.LeftPoint == null) {
                        point.LeftPoint = _points[i][j];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each component is a 2x2 determinant of a and b. For a = (1, 0, 0) and b = (0, 1, 0), the
    /// result is (0, 0, 1).
    /// </summary>
    private Vector3 VectorProduct(Vector3 a, Vector3 b) {
        return new Vector3(
            a.y * b.z - a.z * b.y,
            a.x * b.z - a.z * b.x,
            a.x * b.y - a.y * b.x
            );
    }

    /// <summary>
    /// Picks the point in the row below whose column is closest, with a strict less-than. Ties keep
    /// the earlier point, and a distance equal to width - 1 is never chosen. With width 8, for
    /// column 3 and candidates at columns 0 and 5 (distances 3 and 2), column 5 is picked. The
    /// result is null when D is not set.
    /// </summary>
    private Point GetDownPoint(Point point, int i) {
        Point nearestPoint = null;

        if (point.HasNeighborhood(Point.DNeib)) {
            float diff = _texW - 1;
            // Both branches apply the same nearest-column test, so the result does not depend on
            // right.
            bool right = point.HasNeighborhood(Point.RNeib);
            for (int j = 0; j < _points[i - 1].Count; j++) {
                if (right) {
                    if (Mathf.Abs(GetColumn(_points[i - 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum)) < diff) {
                        diff = Mathf.Abs(GetColumn(_points[i - 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum));
                        nearestPoint = _points[i - 1][j];
                    }
                } else {
                    if (Mathf.Abs(GetColumn(_points[i - 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum)) < diff) {
                        diff = Mathf.Abs(GetColumn(_points[i - 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum));
                        nearestPoint = _points[i - 1][j];
                    }
                }
            }
        }

        return nearestPoint;
    }

    /// <summary>
    /// Mirror of GetDownPoint for the row above, with the same tie and distance rules.
    /// </summary>
    private Point GetTopPoint(Point point, int i) {
        Point nearestPoint = null;

        if (point.HasNeighborhood(Point.TNeib)) {
            float diff = _texW - 1;
            bool right = point.HasNeighborhood(Point.RNeib);
            for (int j = 0; j < _points[i + 1].Count; j++) {
                if (right) {
                    if (Mathf.Abs(GetColumn(_points[i + 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum)) < diff) {
                        diff = Mathf.Abs(GetColumn(_points[i + 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum));
                        nearestPoint = _points[i + 1][j];
                    }
                } else {
                    if (Mathf.Abs(GetColumn(_points[i + 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum)) < diff) {
                        diff = Mathf.Abs(GetColumn(_points[i + 1][j].GlobalPointNum) - GetColumn(point.GlobalPointNum));
                        nearestPoint = _points[i + 1][j];
                    }
                }
            }
        }

        return nearestPoint;
    }

    /// <summary>
    /// Position of point in row i by reference, or -1 when the point is not in that row.
    /// </summary>
    private int GetPointJ(Point point, int i) {
        for (int j = 0; j < _points[i].Count; j++) {
            if (point == _points[i][j]) {
                return j;
            }
        }
        return -1;
    }

    /// <summary>
    /// Scans right from jPos + 1 for the first point with an L flag. For a run's left end, this is
    /// normally the run's own right end.
    /// </summary>
    private Point GetRightPoint(Point point, int i, int jPos) {
        if (point.HasNeighborhood(Point.RNeib)) {
            for (int j = jPos + 1; j < _points[i].Count; j++) {
                if (_points[i][j].HasNeighborhood(Point.LNeib)) {
                    return _points[i][j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Scans left from jPos - 1 for the first point with an R flag. The result is null when point
    /// has no L flag or no such point exists.
    /// </summary>
    private Point GetLeftPoint(Point point, int i, int jPos) {
        if (point.HasNeighborhood(Point.LNeib)) {
            for (int j = jPos - 1; j >= 0; j--) {
                if (_points[i][j].HasNeighborhood(Point.RNeib)) {
                    return _points[i][j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With L, it scans from the row start and returns the leftmost point with R before jPos, not
    /// the nearest one. If that finds nothing and R is set, it falls back to GetRightPoint. A jPos
    /// of -1, as returned by GetPointJ, gives null.
    /// </summary>
    private Point GetPointLeftOrRight(Point point, int iPos, int jPos) {
        if (jPos != -1) {
            if (point.HasNeighborhood(Point.LNeib)) {
                for (int j = 0; j < jPos; j++) {
                    if (_points[iPos][j].HasNeighborhood(Point.RNeib)) {
                        return _points[iPos][j];
                    }
                }
            }
            if (point.HasNeighborhood(Point.RNeib)) {
                return GetRightPoint(point, iPos, jPos);
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every xStep-th pixel. At each opaque pixel, it records the run's first and last pixel
    /// indexes as two consecutive points and then jumps past the run.
    /// </summary>
    private void RunAnalize(int xStep) {
        //        Using xStep param can improve speed, but decrease quality

        _pixels = Texture.GetPixels(0, 0, Texture.width, Texture.height);
        int i = 0;
        int row = 0;
        int amount = 0;

        for (i = 0; i < _pixels.Length; i += xStep) {
            row = GetRow(i);

            // The first pixel of each new row makes the index throw. The catch appends that row's
            // list and logs the exception, once per row. Rows come in increasing order, so the new
            // list lands at index row.
            try {
                if (_points[row] == null) {
                }
            } catch (System.ArgumentOutOfRangeException ex) {
                _points.Add(new List<Point>());
                Debug.LogException(ex);
            }

            if (_pixels[i].a >= ALPHA_EPSILON) {
                int leftTransparent = FindLeftTransparent(i);
                int rightTransparent = FindRightTransparent(i);

                // A run one pixel wide gives two points on the same pixel.
                Point point = new Point(leftTransparent, amount++);
                SetPointInfo(point);
                _points[row].Add(point);
                point = new Point(rightTransparent, amount++);
                SetPointInfo(point);
                _points[row].Add(point);

                // After i += xStep, the scan resumes just past the run. The next pixel is
                // transparent or starts the next row.
                i = rightTransparent;
            }
        }
    }

    /// <summary>
    /// Sets one flag per side from the alpha of the adjacent pixel. Row and column checks keep the
    /// index inside the pixel array and the pixel's own row for the first and last row and column.
    /// </summary>
    private void SetPointInfo(Point point) {
        int pRow = GetRow(point.GlobalPointNum);
        int pColumn = GetColumn(point.GlobalPointNum);

        // Row 0 is the bottom row of the image in GetPixels order, so index - width is the pixel
        // below and sets D.
        if (pRow > 0) {
            point.AddNeighborhood(_pixels[point.GlobalPointNum - _texW].a > ALPHA_EPSILON
            ? Point.DNeib : Point.ZeroNeib);
        }
        if (pColumn < _texW - 1) {
            point.AddNeighborhood(_pixels[point.GlobalPointNum + 1].a > ALPHA_EPSILON
            ? Point.RNeib : Point.ZeroNeib);
        }
        if (pRow < _texH - 1) {
            point.AddNeighborhood(_pixels[point.GlobalPointNum + _texW].a > ALPHA_EPSILON
            ? Point.TNeib : Point.ZeroNeib);
        }
        if (pColumn > 0) {
            point.AddNeighborhood(_pixels[point.GlobalPointNum - 1].a > ALPHA_EPSILON
            ? Point.LNeib : Point.ZeroNeib);
        }
    }

    /// <summary>
    /// Places a marker at (row, column, 0) under Parent. Its name lists the number, the position,
    /// the neighbour flags and each link's number and position, with empty fields for missing ones.
    /// </summary>
    private void InstantiateGO(Point point) {
        int pRow = GetRow(point.GlobalPointNum);
        int pColumn = GetColumn(point.GlobalPointNum);

        GameObject go = Instantiate(PointGO, new Vector3(pRow, pColumn, 0f), Quaternion.identity);
        go.transform.SetParent(Parent.transform);
        go.name = point.RealPointNum + "; "
            + pRow + " - " + pColumn + " ("
            + (point.HasNeighborhood(Point.TNeib) ? "T" : "") + ", "
            + (point.HasNeighborhood(Point.RNeib) ? "R" : "") + ", "
            + (point.HasNeighborhood(Point.DNeib) ? "D" : "") + ", "
            + (point.HasNeighborhood(Point.LNeib) ? "L" : "") + ") ("
            + (point.TopPoint != null ? point.TopPoint.RealPointNum + ": " + GetRow(point.TopPoint.GlobalPointNum)
                + " - " + GetColumn(point.TopPoint.GlobalPointNum) + "" : "")
                + ", " + (point.RightPoint != null ? point.RightPoint.RealPointNum + ": " + GetRow(point.RightPoint.GlobalPointNum)
                + " - " + GetColumn(point.RightPoint.GlobalPointNum) + "" : "")
                + ", " + (point.DownPoint != null ? point.DownPoint.RealPointNum + ": " + GetRow(point.DownPoint.GlobalPointNum)
                + " - " + GetColumn(point.DownPoint.GlobalPointNum) + "" : "")
                + ", " + (point.LeftPoint != null ? point.LeftPoint.RealPointNum + ": " + GetRow(point.LeftPoint.GlobalPointNum)
                + " - " + GetColumn(point.LeftPoint.GlobalPointNum) + "" : "")
            + ")";
    }

    /// <summary>
    /// With width 8, pixel 13 is in row 1.
    /// </summary>
    private int GetRow(int pos) {
        return pos / Texture.width;
    }

    /// <summary>
    /// With width 8, pixel 13 is in column 5.
    /// </summary>
    private int GetColumn(int pos) {
        return pos % Texture.width;
    }

    /// <summary>
    /// Walks left to the row start. min is the row's first index: with width 8 and pos 13, min is
    /// 8. It returns the index after the first transparent pixel, or min when the run reaches the
    /// row's first pixel.
    /// </summary>
    private int FindLeftTransparent(int pos) {
        int min = pos - pos % Texture.width;

        for (int i = pos; i >= min; i--) {
            if (_pixels[i].a < ALPHA_EPSILON)
                return i + 1;
        }

        return min;
    }

    /// <summary>
    /// max is the row's last index: with width 8 and pos 13, max is 13 + 8 - 5 - 1 = 15. It returns
    /// the index before the first transparent pixel, or max when the run reaches the row's last
    /// pixel.
    /// </summary>
    private int FindRightTransparent(int pos) {
        int max = pos + (Texture.width - pos % Texture.width - 1);

        for (int i = pos; i <= max; i++) {
            if (_pixels[i].a < ALPHA_EPSILON)
                return i - 1;
        }

        return max;
    }

    /// <summary>
    /// Walks left from pos down to min + 1, and returns the index after the first pixel at or above
    /// the alpha cut-off. With width 8 and pos 13, it checks 13 to 9. It returns min + 1 when none
    /// is found. A pixel at pos that is itself opaque gives pos + 1.
    /// </summary>
    private int FindLeftAlpha(int pos) {
        int min = pos - pos % Texture.width;

        for (int i = pos; i > min; i--) {
            if (_pixels[i].a >= ALPHA_EPSILON)
                return i + 1;
        }

        return min + 1;
    }

    /// <summary>
    /// Walks right from pos up to max - 1, and returns the index before the first opaque pixel. It
    /// returns max - 1 when none is found. With width 8 and pos 13, max is 15, so the scan checks
    /// 13 and 14.
    /// </summary>
    private int FindRightAlpha(int pos) {
        int max = pos + (Texture.width - pos % Texture.width - 1);

        for (int i = pos; i < max; i++) {
            if (_pixels[i].a >= ALPHA_EPSILON)
                return i - 1;
        }

        return max - 1;
    }

    #endregion
}
