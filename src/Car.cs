/*
 * Drives a traffic car's lane changes and explosion, with Vehicle's fixed-step loop calling Left,
 * Right, Explode and FlashLight according to MainAction and ViceAction. InitComponent must run
 * first, because the other methods use the transform, rigidbody, collider, shadow and two light
 * children it caches. LeftAction and RightAction only move the target lane in WayNext and release
 * the X lock. Left and Right then push the car each step until it reaches that lane's x, set Way,
 * relock X and start RecoverAngle to straighten the body. ExplodeAction switches to the explosion
 * state, adds score and raises the static ExplodeEvent.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
    /// <summary>
    /// Shared by every car; ExplodeAction invokes it with the car's transform and the awarded score
    /// as text, and skips it when nothing is subscribed.
    /// </summary>
    public static ExplodeEvent ExplodeEvent;            // 爆炸事件

    public Transform mTran;                             // 磁头物体

    protected Rigidbody rigid;                          // 刚体                    
    protected GameObject obj;                           // 实体
    public BoxCollider coll;                          // 碰撞框
    protected Animator anim;                            // 动画

    protected Player player;
    protected MotorControl control;
    protected Motor motor;

    protected Transform playTran;                       // 玩家物体
    protected Transform cameraTran;                     // 摄像机物体

    protected GameObject Shadow;
    protected GameObject[] Lights;

    public Action MainAction;                           // 主行为
    public Action ViceAction;                           // 副行为
    /// <summary>
    /// Changes only when Left or Right reaches WayNext, so during a swap it still names the lane
    /// being left.
    /// </summary>
    public int Way;                                   // 所在车道
    public int WayNext;                               // 下一车道

    public int Mass;                                  // 质量

    public float Height;
    public float Length;
    public float Width;

    protected float FixedTime;                          // 固定更新间隔
    /// <summary>
    /// Signed x overshoot past the lane centre, recorded on arrival, which RecoverAngle works back
    /// toward zero.
    /// </summary>
    protected float Offset;                              // 偏移量
    protected float HitTime;

    public bool isInit;

    protected float SwapSpeed = 3f;                     // 换道速度
    private const float Rorate = 90f;                   // 车体调正旋转速度

    /// <summary>
    /// Yaw limits for tilting: Left keeps turning while yaw is below 20 or above 350, and Right
    /// while yaw is below 10 or above 340, so each side tilts about 10 degrees off straight.
    /// </summary>
    private const int LeftAngle = 350;
    private const int RightAngle = 10;
    private const int RotationOffset = 10;

    private int BackDir;                                   // 后退方向
    private const int BackSpeed = -1;                    // 后退速
    private const int RiseSpeed = 10;                   // 上升速度
    private const int DirSpeed = 16;                   // 横向速度
    private const int RotateSpeed = 540;                 // 后退旋转速度

    private const int ExplodeScore = 100;                   // 爆炸所得的分数

    public bool frontPass = true;
    /// <summary>
    /// leftPass and rightPass gate LeftAction and RightAction; when false, requests for that side
    /// are ignored.
    /// </summary>
    public bool leftPass = true;
    public bool rightPass = true;

    private float FlashTime;
    private const float FlashDuring = 0.3f;

    protected void InitComponent()
    {
        mTran = transform;
        rigid = GetComponent<Rigidbody>();
        obj = gameObject;
        coll = GetComponent<BoxCollider>();
        anim = null;

        control = MotorControl.Self;

        player = control.player;
        motor = control.motor;

        playTran = player.transform;
        cameraTran = Camera.main.transform;

        Shadow = mTran.Find("Shadow").gameObject;

        FixedTime = Time.fixedDeltaTime;

        Height = mTran.localScale.y * coll.size.y;
        Length = mTran.localScale.z * coll.size.z;
        Width = mTran.localScale.x * coll.size.x;

        Lights = new GameObject[2];
        Lights[0] = mTran.Find("Vehicle/Light_Left").gameObject;
        Lights[1] = mTran.Find("Vehicle/Light_Right").gameObject;

        isInit = true;
    }

    /* 向左换道 */
    protected void LeftAction()
    {
        // Lane 0 is the lowest index, so there is no left move from it. WayNext drops at once, so
        // Left already has its target.
        if (WayNext > 0 && leftPass)
        {
            ViceAction = Action.Left;

            WayNext--;
            Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
        }
    }

    /* 向右换道 */
    protected void RightAction()
    {
        // WayNext may reach 4 here, but Right turns any target above 2 into a left move; e.g. from
        // 2 a right move gives 3, and the next Right step calls LeftAction, bringing it back to 2.
        if (WayNext < 4 && rightPass)
        {
            ViceAction = Action.Right;
            WayNext++;

            Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
        }
    }

    /* 引爆 */
    public void ExplodeAction()
    {        
        int PWay = GetPlayerWay();  /* 玩家所处车道 */

        coll.enabled = false;                                            /* 失去和其他物体的碰撞检测 */
        Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);/* 爆炸时可以上下起伏 */

        MainAction = Action.Explode;    /* 改变行为状态 */

        ParticleManager.Explode(obj, true);
        
        ParticleManager.Burn(obj, true);

        Shadow.SetActive(false);
        
        /* 方向的设置 */
        if (PWay == Way)    /* 和主角一个车道 */
        {
            // On the player's lane, lane 2 gets BackDir 1 and lanes 0 and 1 get -1. On another
            // lane the sign points away from the player's lane, so BackDir always ends as 1 or -1;
            // 1 drifts toward +x, the way Right drives.
            if (Way > 1)        /* 中间偏右 */
            {
                BackDir = 1;    /* 向左偏移 */
            }
            else
            {
                BackDir = -1;  /* 向右偏移 */
            }
        }
        else if (PWay > Way)    /* 左二车道 */
        {
            BackDir = -1;
        }
        else if (PWay < Way)    /* 右一车道 */
        {
            BackDir = 1;
        }

        /* 引爆有四个方向的夹角 +30 度 再随机乘上 倍数 */        
        float a = Random.Range(1, 2.5f) * (-30) * BackDir;
        // The float bound makes the factor any value from 1 to 2.5, so yaw becomes -75 to -30
        // degrees for BackDir 1, or 30 to 75 for -1.
        mTran.rotation = Quaternion.Euler(0, a, 0);

        /* 增加分数 */
        int score = ExplodeScore * RoadManager.Level;
        
        // e.g. RoadManager.Level 3 adds 300.
        player.score += score;                                    /* 直接相加player类的属性，让其他类来计算fever */         
        if (ExplodeEvent != null)
        {
            ExplodeEvent( mTran , score.ToString());
        }        

        AudioManager.Play(ResourceManager.SO_Explode);              /* 爆炸音效 */
    }

    /* 向左换道动画 */
    protected void Left()
    {
        if(mTran == null)
        {
            ViceAction = Action.Null;
            return;
        }

        if(WayNext < 0)
        {
            RightAction();
            return;
        }

        int WayPix = RoadManager.Ways[WayNext];
        float CarX = mTran.position.x;
        float OffSet = CarX -  WayPix;

        // Moving left, x shrinks, so an offset at or below zero means the lane centre is reached
        // or passed; e.g. target -4 and car at -4.05 leave -0.05 in Offset.
        if (OffSet <= 0)
        {
            ViceAction = Action.Null;

            Way = WayNext;
            Offset = OffSet;

            rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);          /* 停止换道速度 */
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            StartCoroutine(RecoverAngle());                 /* 调正 */
        }
        else
        {
            // Set on every step because Vehicle's Run zeroes x velocity just before this runs.
            rigid.velocity = new Vector3(-SwapSpeed, rigid.velocity.y, rigid.velocity.z);
        }

        // Tilting also runs on the arrival step; with a 0.02 s fixed step each call turns the body
        // 1.8 degrees.
        float angle = mTran.rotation.eulerAngles.y;

        if (angle < RightAngle + RotationOffset || angle > LeftAngle)
            mTran.Rotate(0, -Rorate * FixedTime, 0, Space.Self);
    }

    /* 向右换道动画 */
    protected void Right()
    {
        if (mTran == null)
        {
            ViceAction = Action.Null;
            return;
        }

        if (WayNext > 2)
        {
            LeftAction();
            return;
        }  

        int WayPix = RoadManager.Ways[WayNext];
        float CarX = mTran.position.x;
        float OffSet = CarX - WayPix;
        
        if (OffSet >= 0)
        {
            ViceAction = Action.Null;

            Way = WayNext;          
            Offset = OffSet;

            rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);          /* 停止换道速度 */
            Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
            StartCoroutine(RecoverAngle());                 /* 调正 */
        }
        else
        {
            rigid.velocity = new Vector3(SwapSpeed, rigid.velocity.y, rigid.velocity.z);
        }

        float angle = mTran.rotation.eulerAngles.y;

        if (angle < RightAngle || angle > LeftAngle - RotationOffset)
            mTran.Rotate(0, Rorate * FixedTime, 0, Space.Self);
    }

    /* 调正角度 */
    IEnumerator RecoverAngle()
    {
        float DeltaTime = Time.deltaTime;   /* 时间间隔 */
        float rorate = Rorate * 2/3;          /* 旋转速度 */
        float euler = mTran.rotation.eulerAngles.y;

        // Loops until yaw is within 1 degree of straight; the Offset correction stops then too,
        // even if some offset remains.
        while (euler > 1 && euler < 359)
        {            
            if (!MathD.isEqual(Offset, 0))
            {
                // A tenth of the swap speed, e.g. 3 × 0.02 × 0.1 = 0.006 units per pass along the
                // car's own x axis, until Offset is within MathD's 0.02 tolerance.
                float off = SwapSpeed * DeltaTime * 0.1f;
                if (Offset > 0)
                {
                    mTran.Translate(-off, 0, 0);
                    Offset -= off;
                }
                else
                {
                    mTran.Translate(off, 0, 0);
                    Offset += off;
                }
            }

            // Only yaw within 20 degrees of straight is turned back, at 60 degrees per second
            // using the DeltaTime captured at the start.
            if (euler < 20)
                mTran.Rotate(0, -rorate * DeltaTime, 0, Space.Self);
            else if (euler > 340)
                mTran.Rotate(0, rorate * DeltaTime, 0, Space.Self);

            yield return new WaitForEndOfFrame();
            euler = mTran.rotation.eulerAngles.y;
        }
    }

    /* 爆炸动效 */
    protected void Explode()
    {
        mTran.Rotate(0, 0, RotateSpeed * BackDir * FixedTime, Space.Self);             /* 旋转 */

        // Per second this is 16 units toward BackDir, 10 up and 1 back; with a 0.02 s step that is
        // 0.32, 0.2 and 0.02 units.
        Vector3 v = new Vector3(BackDir * DirSpeed * FixedTime, RiseSpeed * FixedTime, BackSpeed * FixedTime);
        mTran.Translate(v, Space.World);
    }

    /* 失能 */
    private void OnDisable()
    {
        if (obj != null)
        {
            ParticleManager.Explode(obj, false);
            ParticleManager.Burn(obj, false);
        }
    }

    /* 获取玩家车辆位置 */
    private int GetPlayerWay()
    {
        int way = 1;                               /* 中间车道 */

        // Judged from x alone, e.g. x 1.9 gives lane 1 and x 2 gives lane 2.
        if (playTran.position.x >= 2f)
            way = 2;                             /* 右侧车道 */
        else if (playTran.position.x <= -2f)       /* 左侧车道 */
            way = 0;

        return way;
    }

    /* 车灯闪烁 */
    protected void FlashLight()
    {
        if (ViceAction == Action.Left || ViceAction == Action.Right)
        {
            FlashTime -= FixedTime;

            if(FlashTime <= 0)
            {
                // Toggling every 0.3 s gives a 0.6 s on-off cycle; FlashTime starts at zero, so
                // the first swap toggles on its first step.
                FlashTime = FlashDuring;
                int LightIndex = ViceAction == Action.Left ? 0:1;
                Lights[LightIndex].SetActive(!Lights[LightIndex].activeSelf);
            }            
        }
        else
        {
            if(Lights[0].activeSelf || Lights[1].activeSelf )
            {
                Lights[0].SetActive(false);
                Lights[1].SetActive(false);
            }
        }
    }
}
