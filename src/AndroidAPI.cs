/*
 * Calls a parameterless Java method by name on the current Android activity, then disposes both
 * JNI references.
 */
using UnityEngine;

/// <summary>
/// 调用安卓端方法（广告、更多游戏）
/// </summary>
public class AndroidAPI
{
    public static void Invoke(string method)
    {
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call(method);
        }
    }
}
