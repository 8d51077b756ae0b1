using System.Collections.Generic;

/// <summary>
/// One end of an opaque run in a pixel row, for the logo extrusion. The flags tell which of the
/// four neighbouring pixels are opaque; the links point at the matched points in the same row and
/// in the rows above and below. The triangle list lets a face be added only once.
/// </summary>
public class Point {

    // Bit flags; ZeroNeib adds nothing.
    public const int ZeroNeib = 0;
    public const int TNeib = 1;
    public const int RNeib = 2;
    public const int DNeib = 4;
    public const int LNeib = 8;

    private int _neighborhood = ZeroNeib;
    private List<Triangle> _triangles = new List<Triangle>();

    /// <summary>
    /// globalPointNum is the pixel index (row * width + column). The running number is not kept:
    /// the mesh numbers points later through RealPointNum.
    /// </summary>
    public Point(int globalPointNum, int runningNum) {
        GlobalPointNum = globalPointNum;
        TopPoints = new List<Point>();
        DownPoints = new List<Point>();
    }

    public int GlobalPointNum { get; private set; }

    // Index of the point's first vertex slot in the mesh.
    public int RealPointNum { get; set; }

    public bool ExistInVertices { get; set; }

    public Point TopPoint { get; set; }
    public Point DownPoint { get; set; }
    public Point LeftPoint { get; set; }
    public Point RightPoint { get; set; }

    public List<Point> TopPoints { get; private set; }
    public List<Point> DownPoints { get; private set; }

    public void AddNeighborhood(int neighborhood) {
        _neighborhood |= neighborhood;
    }

    public bool HasNeighborhood(int neighborhood) {
        return (_neighborhood & neighborhood) != 0;
    }

    /// <summary>
    /// Triangles compare by their three vertices in any order, so either winding is found.
    /// </summary>
    public bool HasTriangle(Triangle triangle) {
        return _triangles.Contains(triangle);
    }

    public void AddTriangle(Triangle triangle) {
        _triangles.Add(triangle);
    }
}
