/*
 * A follow camera that sits behind and above the object tagged Player and swaps the skybox while
 * RoadManager.OpenWarpGate is set. The static Height, Distance and Angle are target values,
 * written by LoadMode and ChangeDistanceMode. The instance height, distance and angle are the
 * values actually used, and they are eased toward the targets only while isScale is true. Start
 * builds Modes, so the static mode calls need Start to have run first.
 */
using System;
using UnityEngine;
using ControlFreak2;
using Object = UnityEngine.Object;

public class CameraControl : MonoBehaviour
{
    public enum DistanceMode
    {
        Near,
        Normal,
        Far
    }

    public class CameraMode
    {
        public float Height;
        public float Angle;
        public int[] Distances;

        public CameraMode(float h, float a, int[] dists)
        {
            Height = h;
            Angle = a;
            Distances = dists;
        }
    }

    public static CameraControl Self;

    /// <summary>
    /// 是否跟随X轴方向运动
    /// </summary>
    public bool Follow_AxisX = true;
    public bool Follow_AxisY = true;
    public bool Follow_AxisZ = true;

    private Transform mTran;
    public Transform target;
    public Material NormalSky;
    public Material UniverseSky;
    private Skybox skybox;

    public float height;
    public float distance;
    public float angle;
    public bool isScale;
    /// <summary>
    /// 延迟速率
    /// </summary>
    public static int delaySpeed = 1;   

    public static float Height;
    public static float Distance;
    public static float Angle;
    public static DistanceMode distanceType;
    public static CameraMode[] Modes;
    public static CameraMode Mode;
    public static int ModeIndex;
    public static CameraMode RockAreaMode;

    void Start()
    { 
        Self = this;
        mTran = transform;
        target = GameObject.FindGameObjectWithTag(Tag.Player).transform;
        skybox = GetComponent<Skybox>();

        Modes = InitModes();
        // Distances are listed in DistanceMode order: Near 12, Normal 16, Far 32.
        RockAreaMode = new CameraMode(8, 18, new[] { 12, 16, 32 });
        LoadMode();
        height = Height;
        distance = Distance;
        angle = Angle;

        var targetPos = target.position + (mTran.rotation * Vector3.back * distance + new Vector3(0, height, 0));
        mTran.position = targetPos;
        mTran.rotation = Quaternion.Euler(angle, 0, 0);
    }
    /// <summary>
    /// 调用Mode分类模式
    /// </summary>
    CameraMode[] InitModes()
    {
        // Sets the static Modes field and returns it. There is one mode: height 5, angle 23,
        // distances 5/8/12.
        Modes = new CameraMode[1];

        //初始化
        Modes[0] = new CameraMode(5, 23, new[] { 5, 8, 12 });

        return Modes;
    }

    void LateUpdate()
    {
        if (isScale)
        {
            scale();
        }
        // The offset uses world axes with no rotation: a target at (0,0,100) with distance 8 and
        // height 5 gives (0,5,92).
        var targetPos = target.position + (Vector3.back * distance + Vector3.up * height);

        float x;
        float y;
        if (Follow_AxisX)
            x = targetPos.x;
        else
            x = mTran.position.x;

        // Only Y is eased; X and Z snap. Lerp clamps its factor at 1, so a frame where deltaTime
        // times delaySpeed is 1 or more jumps straight to the target.
        if (Follow_AxisY)
            y = Mathf.Lerp(mTran.position.y, targetPos.y, Time.deltaTime * delaySpeed);
        else
            y = mTran.position.y;

        mTran.position = new Vector3(x, y, targetPos.z);
        mTran.rotation = Quaternion.Euler(angle, 0, 0);

        // The material is assigned only when it differs, not every frame.
        if (RoadManager.OpenWarpGate)
        {
            if (skybox.material != UniverseSky)
            {
                skybox.material = UniverseSky;
            }
        }
        else
        {
            if (skybox.material != NormalSky)
            {
                skybox.material = NormalSky;
            }
        }
    }

    /// <summary>
    /// Each value closes a fixed fraction of its remaining gap per frame, which slows as the gap
    /// shrinks, and stops once MathD.isEqual reports a match.
    /// </summary>
    void scale()
    {
        if (!MathD.isEqual(distance,Distance))
        {
            distance = Mathf.Lerp(distance, Distance, Time.deltaTime * delaySpeed);
        }
        if (!MathD.isEqual(height, Height))
        {
            height = Mathf.Lerp(height, Height, Time.deltaTime * delaySpeed);
        }
        if (!MathD.isEqual(angle, Angle))
        {
            angle = Mathf.Lerp(angle, Angle, Time.deltaTime * delaySpeed);
        }
    }

    public static void LoadMode()
    {
        // Wraps past the last mode; with one mode, ChangeCameraMode always lands back on mode 0.
        if (ModeIndex >= Modes.Length)
        {
            ModeIndex = 0;
        }

        Mode = Modes[ModeIndex];

        Height = Mode.Height;
        Angle = Mode.Angle;
        // The enum order Near=0, Normal=1, Far=2 indexes Distances.
        Distance = Mode.Distances[(int)distanceType];
    }

    public static void ChangeCameraMode()
    {
        ModeIndex++;
        LoadMode();
    }


    public static void ChangeDistanceMode(DistanceMode type)
    {
        // Picking the current type changes nothing, including delaySpeed.
        if (type != distanceType)
        {
            distanceType = type;
            Distance = Mode.Distances[(int)distanceType];
            delaySpeed = 1;
        }
    }

    /// <summary>
    /// 自定义延迟
    /// </summary>
    /// <param name="type"></param>
    /// <param name="delay"></param>
    public static void ChangeDistanceMode(DistanceMode type,int delay)
    {
        ChangeDistanceMode(type);

        // This is set even when the type is unchanged.
        delaySpeed = delay;
    }
}
