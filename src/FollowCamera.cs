/*
 * Shows an effect object that rides along with the main camera for six seconds, then hides itself.
 */
using UnityEngine;

/* 跟随and表演摄像机 */
public class FollowCamera : MonoBehaviour {
    private Transform MainCamera;
    private Transform mTran;
    private GameObject mObj;

    private bool isInit;
    private float Life;
    private float DeltaTime;

    private const int LifeTime = 6;

    /// <summary>
    /// Lazy setup, so any of the public methods may be called first.
    /// </summary>
    void Init()
    {
        if(!isInit)
        {
            mTran = transform;
            mObj = gameObject;

            MainCamera = Camera.main.transform;
            DeltaTime = Time.fixedDeltaTime;

            isInit = true;
        }
    }
	
    public void Active(Transform target)
    {
        Init();

        Life = LifeTime;
        mTran.position = target.position;
        // Setting parent keeps the world position just set, so the object starts at the target and
        // then moves with the camera.
        mTran.parent = MainCamera;

        enabled = true;
        mObj.SetActive(true);
    }

    public void Active()
    {
        Init();

        Life = LifeTime;
        mTran.parent = MainCamera;

        enabled = true;
        mObj.SetActive(true);
    }

    public void DeActive()
    {
        Init();

        mTran.parent = null;

        enabled = false;
        mObj.SetActive(false);
    }

    /// <summary>
    /// Unlike DeActive, this leaves the object active; with the component disabled, the timer no
    /// longer runs.
    /// </summary>
    public void DisActive()
    {
        Init();

        mTran.parent = null;

        enabled = false;
    }

    void FixedUpdate()
    {
        // Counts down by the fixed step, so 6 seconds of fixed updates end in DeActive.
        Life -= DeltaTime;
        if(Life <= 0)
        {            
            mTran.parent = null;
            DeActive();
        }
    }
}
