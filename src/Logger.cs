using UnityEngine;

/// <summary>
/// 日志输出
/// </summary>
public class Logger {
    public static void INFO(string text) {
        Debug.Log(text);
    }
}
