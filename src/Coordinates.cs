/*
 * A serializable integer grid position that can be built empty, from two ints (the constructor
 * Json.NET deserializes through), or by copying a Tile's x and y. Equality and hashing are by
 * value, so it works as a dictionary or set key.
 */
using System;

[Serializable()]
public class Coordinates
{
    public int x;
    public int y;

    public Coordinates()
    {
    }

    [Newtonsoft.Json.JsonConstructor]
    public Coordinates(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Coordinates(Tile t)
    {
        this.x = t.x;
        this.y = t.y;
    }

    public override bool Equals(object obj)
    {
        if (obj is Coordinates)
        {
            Coordinates otherCoord = obj as Coordinates;
            if (otherCoord.x == this.x && otherCoord.y == this.y)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        // For example, (3,5) hashes to 1191^5 = 1186. Unchecked lets x*397 wrap on overflow
        // instead of throwing.
        return unchecked((x * 397) ^ y);
    }

    public override string ToString()
    {
        return string.Format("["+x + "," + y+"]");
    }
}
