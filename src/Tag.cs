/*
 * Unity tag names as static strings; CameraControl.Start finds its target by the Player tag.
 */
using System;

public class Tag {
    public static String Player = "Player";
    public static String Vehicle = "Vehicle";
    public static String Ground = "Ground";
    public static String RoadBlock = "RoadBlock";
    public static String Gold = "Gold";
    public static String Train = "Train";
    public static String Fence = "Fence";
}
