/*
 * Forwards the Escape (Android back) and Home key presses, and the app pausing or resuming, to
 * static event fields, calling each only when one is set. OnApplicationPause gets true on leaving
 * and false on return.
 */
using UnityEngine;

/// <summary>
/// 手机按键与切出监听
/// </summary>
public class PhoneListener : MonoBehaviour
{
    public static BackEvent BackEvent;
    public static HomeEvent HomeEvent;
    public static PauseEvent PauseEvent;
    public static ResumeEvent ResumeEvent;

    void Update()
    {
        //返回键
        if (Input.GetKeyDown(KeyCode.Escape) && BackEvent != null)
        {
            BackEvent();
        }
        //Home键
        if (Input.GetKeyDown(KeyCode.Home) && HomeEvent != null)
        {
            HomeEvent();
        }
    }

    //切出与切回
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (PauseEvent != null)
            {
                PauseEvent();
            }
        }
        else if (ResumeEvent != null)
        {
            ResumeEvent();
        }
    }
}
