/*
 * Builds Unity colors from 0–255 channel values by dividing each by 255, and keeps a few named
 * colors built that way.
 */
using UnityEngine;

public class ColorTool
{
    private const float Max = 255;

    public static Color Black = Convert(0, 0, 0);
	public static Color White = Convert(255, 255, 255);
    public static Color Gray = Convert(122, 122, 122);
    public static Color Blue = Convert(0, 60, 75);
    public static Color Green = Convert(0, 255, 0);
    public static Color Red = Convert(255, 0, 0);
    public static Color Orange = Convert(255, 111, 0);


    public static Color Convert(int r, int g, int b)
    {
        // For example, 122 gives about 0.478.
        return new Color(r / Max, g / Max, b / Max);
    }
}
