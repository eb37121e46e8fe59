// Stand-in for Control Freak's on-screen touch controls: the host pushes the sticks and taps the
// zones, and the game reads them through TouchController.
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks;
    public TouchZone[] zones;

    public TouchStick GetStick(int id) { return sticks[id]; }
    public TouchZone GetZone(int id) { return zones[id]; }
}

[Serializable]
public class TouchStick
{
    bool pressed;
    Vector2 vector;

    public bool Pressed() { return pressed; }
    public Vector2 GetVec() { return vector; }
    /// <summary>Degrees clockwise from up, -180 to 180.</summary>
    public float GetAngle() { return Mathf.Atan2(vector.x, vector.y) * Mathf.Rad2Deg; }

    /// <summary>The host's: pushes the stick that way, or lets it go.</summary>
    public void Push(Vector2 vector, bool pressed)
    {
        this.vector = pressed ? vector : Vector2.zero;
        this.pressed = pressed;
    }
}

[Serializable]
public class TouchZone
{
    int touchedFrame = -1;

    /// <summary>True in the frame it was touched.</summary>
    public bool JustUniPressed() { return touchedFrame == Time.frameCount; }

    /// <summary>The host's: touches the zone in the next frame.</summary>
    public void Touch() { touchedFrame = Time.frameCount + 1; }
}
