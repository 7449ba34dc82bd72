/*
 * Sets the target frame rate, keeps the screen awake and publishes a periodic average frame rate
 * in Rate.
 */
using UnityEngine;

public class FrameNumber : MonoBehaviour
{
    /* 统计帧率  */
    public int FrameRate;
    public float UpdateInteval = 0.5f;      //多久计算一次帧率 每隔0.5秒计算一次帧率
        
    private float UpdateTime = 0;           // 距上次更新时间
    //记录持续时间.在0.5s时间内,一共更新了多少帧,一共经历了多少秒 
    private int TotalFrame = 0;
    private float TotalTime = 0;

    public static float Rate;

    void Start()
    {
        Application.targetFrameRate = FrameRate;
        Screen.sleepTimeout = -1;
    }

    void Update()
    {
        if (Time.deltaTime == 0) return;
        TotalFrame++;
        UpdateTime -= Time.deltaTime;       //每隔多少时间
        // deltaTime is scaled, so timeScale/deltaTime is frames per real second; e.g. 0.02 s
        // frames add 50 each.
        TotalTime += Time.timeScale / Time.deltaTime;

        if (UpdateTime <= 0)
        {
            UpdateTime = UpdateInteval;
            // Averages the per-frame values over roughly UpdateInteval seconds of scaled time.
            Rate = TotalTime / TotalFrame;
            TotalTime = TotalFrame = 0;
        }
    }
}
