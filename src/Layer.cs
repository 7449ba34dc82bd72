using System;

/// <summary>
/// Layer names passed to LayerMask.NameToLayer; they must match the layers set in the Unity project
/// exactly.
/// </summary>
public class Layer {
    public static String Player = "Player";
    public static String Vehicle = "Vehicle";
    public static String Ground = "Ground";
    public static String RoadBlock = "RoadBlock";
    public static String SpringBoard = "SpringBoard";
}
