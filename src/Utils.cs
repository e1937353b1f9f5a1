using System.Globalization;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// "FFD23C" or "#FFD23C" to an opaque colour.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// The point under a screen position at depth z. The game's cameras are orthographic, so it
    /// lies straight behind the screen position.
    /// </summary>
    public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPosition);
        world.z = z;
        return world;
    }

    /// <summary>
    /// Maps a value from one range onto another; 2 in 0..8 becomes 0.25 in 0..1.
    /// </summary>
    public static float convertRange(float originalStart, float originalEnd, float newStart, float newEnd, float value)
    {
        return newStart + (value - originalStart) * (newEnd - newStart) / (originalEnd - originalStart);
    }
}
