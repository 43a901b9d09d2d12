/// <summary>
/// A board square's coordinates: x along world x, y along world z. Equal by value, as it is a
/// dictionary key.
/// </summary>
public class Punto
{
    public int x;
    public int y;

    public Punto(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override bool Equals(object obj)
    {
        Punto otro = obj as Punto;
        return otro != null && otro.x == x && otro.y == y;
    }

    public override int GetHashCode()
    {
        return x * 31 + y;
    }
}
