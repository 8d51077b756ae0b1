/// <summary>
/// Type of LORBETRAGlobal.mainCube, which nothing reads or writes.
/// </summary>
public class LORBETRAMainCube
{
}
