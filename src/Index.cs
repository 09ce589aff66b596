/// <summary>
/// A cell's position in the level's grid.
/// </summary>
public class Index
{
    public int x;
    public int y;

    public Index(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
