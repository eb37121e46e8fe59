using UnityEngine;

public static class Angle
{
    /// <summary>
    /// Degrees, counterclockwise from +X, of the line from one point to the other, from -180 to
    /// 180: a point straight above gives 90.
    /// </summary>
    public static float GetAngle(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }
}
