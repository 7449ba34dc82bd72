/*
 * Turns a bike's tuning inputs (UpSpeed, TopSpeed, Oil) into running values and tracks the fuel
 * time and NO2 gauge. SetMotorData fills the inputs from MotorData levels, so it must precede
 * Init, which derives acceleration, speeds and maxTime from them. CostOil and CostNO2 drain the
 * gauges, and Refuel and RestoreNo2 refill them up to their caps. GetOilTime and GetNO2Time report
 * the gauges as fractions of full.
 */
using UnityEngine;

public class Motor : MonoBehaviour
{
    /// <summary>
    /// 提速时间
    /// </summary>
    public float UpSpeed;
    /// <summary>
    /// 最高时速
    /// </summary>
    public float TopSpeed;
    /// <summary>
    /// 续航能力
    /// </summary>
    public float Oil;
    /// <summary>
    /// 喷射能力
    /// </summary>
    public float NO2;

    private GameObject Body;
    private GameObject Wheel_Front;
    private GameObject Wheel_Back;
    private GameObject Man;

    public Material NormalMat;
    public Material EidolonMat;
    public Material NormalMat_Man;
    public Material EidolonMat_Man;

    public bool isLimitOil;
    public bool isLimitNO2;

    public MotorData Data;

    [HideInInspector]
    public float acceleration;//加速度
    [HideInInspector]
    public float speedup;//换道加速度
    [HideInInspector]
    public float dash;//碰撞加速度
    [HideInInspector]
    public float maxSpeed;//最大速度
    [HideInInspector]
    public float limitSpeed;//极限速度
    [HideInInspector]
    public float runTime;//续航时间
    [HideInInspector]
    public float maxTime;//最大续航时间
    [HideInInspector]
    public float startSpeed;//重新启动速度
    [HideInInspector]
    public float SpraySpeed;//喷射速度

    private const float OilRatio = 2.2f;//续航系数
    private const float SpeedUp = 2;//换道加速系数
    private const float Dash = 1.5f;//撞击加速系数
    private const float Limit = 1.1f;//极限速度系数
    private const float Start = 0.2f;//重新启动速度系数
    private const float OilAdd = 0.4f;//补给系数

    private const float SprayTime = 3;//喷射持续时间

    private const int NO2Volume = 100;//喷射量极限值
    private const int NO2Cost = 10;//喷射量消耗值

    public void Init()
    {
        Body = transform.Find("MotorBody/Body").gameObject;
        Wheel_Front = transform.Find("MotorBody/Wheel_Front").gameObject;
        Wheel_Back = transform.Find("MotorBody/Wheel_Back").gameObject;
        // Man here is the rider's Body mesh, used only for material swaps.
        Man = transform.Find("MotorBody/Man/Body").gameObject;

        acceleration = UpSpeed / MathD.Hour;
        // Lane-change and collision boosts scale acceleration by 2 and 1.5. The limit and restart
        // speeds are 1.1 and 0.2 of maxSpeed.
        speedup = acceleration * SpeedUp;
        dash = acceleration * Dash;
        maxSpeed = TopSpeed / MathD.Hour;
        limitSpeed = maxSpeed * Limit;

        // Oil 50 gives maxTime 110, and each Refuel then adds 44, capped at 110.
        maxTime = Oil * OilRatio;
        runTime = maxTime; 
        
        startSpeed = maxSpeed * Start;

        // Every Init refills NO2 to 100 and turns both limits back on.
        NO2 = NO2Volume;

        isLimitOil = true;
        isLimitNO2 = true;
    }

    /// <summary>
    /// 加油
    /// </summary>
    public void Refuel()
    {
        runTime += maxTime * OilAdd;
        if (runTime > maxTime)
            runTime = maxTime;
    }

    /// <summary>
    /// 获取续航百分比
    /// </summary>
    /// <returns></returns>
    public float GetOilTime()
    {
        return runTime / maxTime;
    }

    /// <summary>
    /// 剩余喷射时间
    /// </summary>
    /// <returns></returns>
    public float GetNO2Time()
    {
        return NO2 / NO2Volume;
    }

    /// <summary>
    /// 设置喷射速度
    /// </summary>
    /// <param name="speed">speed float</param>
    public void SetSpray(float speed)
    {
        // This is the rate that reaches limitSpeed in 3 time units: limit 33 at speed 24 gives 3.
        // Speeds above the limit give a negative rate.
        SpraySpeed = (limitSpeed - speed) / SprayTime;
    }

    /// <summary>
    /// 续航计时
    /// </summary>
    /// <param name="time">Time float</param>
    public void CostOil(float time)
    {
        // The last step can take runTime below zero, for example 0.01 minus 0.02 gives -0.01.
        if (isLimitOil && runTime > 0)
        {
            runTime -= time;
        }
    }

	/// <summary>
	/// 恢复喷射量
	/// </summary>
	/// <param name="value"></param>
    public void RestoreNo2(float value)
    {
        NO2 += value;
        if (NO2 > NO2Volume)
            NO2 = NO2Volume;
    }

    /// <summary>
    /// 喷射计量
    /// </summary>
    /// <param name="time">Time float</param>
    public bool CostNO2(float time)
    {
        bool result = false;
        // Costs 10 per time unit, so a full 100 lasts 10 units. When the gauge can't cover the
        // cost, nothing is deducted and false is returned.
        float costValue = time * NO2Cost;

        if (!isLimitNO2)
            result = true;
        else if (NO2 - costValue >= 0)
        {
            NO2 -= costValue;
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Any other MatType value leaves the materials unchanged.
    /// </summary>
    public void SetMaterial(MatType type)
    {
        switch (type)
        {
            case MatType.Normal:
                Body.GetComponent<Renderer>().material = NormalMat;
                Wheel_Front.GetComponent<Renderer>().material = NormalMat;
                Wheel_Back.GetComponent<Renderer>().material = NormalMat;
                Man.GetComponent<Renderer>().material = NormalMat_Man;
                break;
            case MatType.Eidolon:
                Body.GetComponent<Renderer>().material = EidolonMat;
                Wheel_Front.GetComponent<Renderer>().material = EidolonMat;
                Wheel_Back.GetComponent<Renderer>().material = EidolonMat;
                Man.GetComponent<Renderer>().material = EidolonMat_Man;
                break;
        }
    }

    public void SetMotorData(MotorData data)
    {
        Data = data;
        UpSpeed = data.GetAcceleration();
        TopSpeed = data.GetMaxSpeed();
        Oil = data.GetOil();
    }
}
