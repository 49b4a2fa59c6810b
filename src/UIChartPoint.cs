/*
 * Stores a chart point of two or three double coordinates; the two-argument constructor sets z to
 * zero.
 */
using UnityEngine;

internal class UIChartPoint
{
    private double _x;
    private double _y;
    private double _z;

    public UIChartPoint(double x, double y)
    {
        this._x = x;
        this._y = y;
        this._z = 0.0f;
    }

    public UIChartPoint(double x, double y, double z)
    {
        this._x = x;
        this._y = y;
        this._z = z;
    }

    /// <summary>
    /// No setters: coordinates stay fixed after construction.
    /// </summary>
    public double x { get { return this._x; } }
    public double y { get { return this._y; } }
    public double z { get { return this._z; } }
}
