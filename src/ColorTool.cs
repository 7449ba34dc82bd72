/*
 * Holds named colours built from 0–255 channel values.
 */
using UnityEngine;

public class ColorTool {
    /// <summary>
    /// Being a float, Max makes r/Max a float division; with an int divisor, 122/255 would be 0.
    /// </summary>
    private const float Max = 255;

	/* 颜色转换 （通过 injspector 面板调整颜色） */
	public static Color Black   = Convert(0, 0, 0);
	public static Color White   = Convert(255, 255, 255);
	public static Color Red     = Convert(255, 0, 0);
	public static Color Green   = Convert(0, 255, 0);
	public static Color Blue    = Convert(0, 0, 255);
	public static Color Gray    = Convert(122, 122, 122);
    public static Color Orange  = Convert(255, 111, 0);
	
	/// <summary>
	/// Maps 0–255 to 0–1, e.g. 122 gives about 0.478.
	/// </summary>
	public static Color Convert(int r, int g, int b){		
		return new Color(r/Max, g/Max, b/Max);
	}
}
