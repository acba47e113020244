/*
 * A serializable set of four public floats, X, Y, Z and W, that start at zero unless given, with a
 * Zero factory and a ToString that prints them as (x: …, y: …, z: …, w: …).
 */
using System;

[Serializable]
public class Bounds
{
    public float X;
    public float Y;
    public float Z;
    public float W;

    public Bounds()
    {
        X = 0.0f;
        Y = 0.0f;
        Z = 0.0f;
        W = 0.0f;
    }

    public Bounds(float x, float y, float z, float w)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
        this.W = w;
    }

    /// <summary>
    /// Returns a fresh instance on each call, so a caller may change it freely.
    /// </summary>
    public static Bounds Zero()
    {
        return new Bounds(0.0f, 0.0f, 0.0f, 0.0f);
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("(x: ");
        sb.Append(this.X);
        sb.Append(", y: ");
        sb.Append(this.Y);
        sb.Append(", z: ");
        sb.Append(this.Z);
        sb.Append(", w: ");
        sb.Append(this.W);
        sb.Append(")");

        return sb.ToString();
    }
}
