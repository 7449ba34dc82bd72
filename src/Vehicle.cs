/*
 * Runs one traffic car on top of Car. Init places it in a lane at a distance and resets its state,
 * so the object can be reused, with component lookup only on first use. Each fixed step,
 * MainAction chooses forward motion or the explosion, ViceAction chooses a lane-change step, and
 * the indicators update. Vehicle collisions and SwapRoad start lane changes through LeftAction and
 * RightAction.
 */
using UnityEngine;

public class Vehicle : Car
{
    public float speed;                         /* 速度 */
    private float acceleration;                 /* 加速度 */
    private float hitSpeed;                     /* 碰撞速度 */

    private const int Change = 15;            /* 变更次数 */
    [HideInInspector]
    public int    swapChange;

    public void Init(int way, int distance , int sc)
    {
        Init(way, distance);

        // Overrides the default of 15 that the two-argument Init sets.
        swapChange = sc;
    }
    public void Init(int way, int distance)
    {                
        if(!isInit)
        {
            InitComponent();

            // speed is read as km/h and turned into m/s, e.g. 72 gives 20, which Run uses as the
            // forward velocity.
            acceleration = speed / MathD.Hour;
            hitSpeed = acceleration * 3;
        }       

        mTran.position = new Vector3(RoadManager.Ways[way], 0.1f, distance);
        mTran.rotation = Quaternion.Euler(0, 0, 0);

        coll.enabled = true;
        
        WayNext = Way = way;
        swapChange = Change;

        MainAction = Action.Run;
        ViceAction = Action.Null;

        Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionY);

        Shadow.SetActive(true);

        obj.SetActive(true);
    }

    void FixedUpdate()
    {
        switch (MainAction)
        {
            case Action.Run:
                Run();
                break;
            case Action.Explode:
                Explode();
                break;
        }

        // Must follow MainAction: Run rewrites the whole velocity with x at zero, and Left or
        // Right then set x again.
        switch (ViceAction)
        {
            case Action.Left:
                Left();
                break;
            case Action.Right:
                Right();
                break;
        }

        FlashLight();
    }
        
    /* 奔跑动画 */
    private void Run()
    {       
        rigid.velocity = new Vector3(0, rigid.velocity.y, acceleration);                    /* 直线加速 */
    }

    /* 车辆间碰撞 */
    private void OnCollisionEnter(UnityEngine.Collision collision)
    {
        string tagName = collision.gameObject.tag;

        if (tagName == Tag.Vehicle)
        {
            // Reacts only while swapChange is positive.
            if (swapChange > 0)
            {
                Vehicle vehicle = collision.gameObject.GetComponent<Vehicle>();

                Action other = vehicle.ViceAction;
                switch (ViceAction)
                {
                    // A straight car copies a neighbour's swap if a lane exists on that side. A
                    // swapping car turns back when the other car sits in the end lane it is
                    // heading for or moves toward it; e.g. Way 1 heading left with WayNext 0 goes
                    // back to WayNext 1.
                    case Action.Null:

                        if (other == Action.Left && Way > 0)
                        {
                            LeftAction();
                        }
                        else if (other == Action.Right && Way < 2)
                        {
                            RightAction();
                        }

                        break;
                    case Action.Left:

                        if (vehicle.Way == 0 || other == Action.Right)
                        {                            
                            RightAction();                            
                        }

                        break;
                    case Action.Right:

                        if (vehicle.Way == 2 || other == Action.Left)
                        {
                            LeftAction();
                        }

                        break;
                }
            }
        }
    }

    /* 车辆间换道 */
    public void SwapRoad()
    {
        // roll is 0 or 1, since the int upper bound is exclusive. Lane 2 always tries left, lane 0
        // always right, and lane 1 either way with even odds, still subject to leftPass and
        // rightPass.
        int roll = Random.Range(0, 2);

        if ((Way == 2) || (roll == 0 && Way > 0))
        {
            LeftAction();
        }
        else
        {
            RightAction();
        }
    }
}
