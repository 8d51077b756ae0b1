/// <summary>
/// Three vertex indices of a mesh face. asc keeps the given order; otherwise the last two are
/// swapped, which turns the face the other way. Two triangles are equal when they use the same
/// three vertices, whatever the order or winding.
/// </summary>
public class Triangle {

    public Triangle(int first, int second, int third, bool asc) {
        First = first;
        Second = asc ? second : third;
        Third = asc ? third : second;
    }

    public int First { get; private set; }
    public int Second { get; private set; }
    public int Third { get; private set; }

    public override bool Equals(object obj) {
        Triangle other = obj as Triangle;
        return other != null
            && Min() == other.Min()
            && Max() == other.Max()
            && First + Second + Third == other.First + other.Second + other.Third;
    }

    public override int GetHashCode() {
        return (Min() * 31 + Max()) * 31 + First + Second + Third;
    }

    private int Min() {
        return System.Math.Min(First, System.Math.Min(Second, Third));
    }

    private int Max() {
        return System.Math.Max(First, System.Math.Max(Second, Third));
    }
}
