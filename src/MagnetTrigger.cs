/*
 * Pulls gold coins toward this object. A coin entering the sphere trigger takes the first free
 * slot in a fixed pool of 32 GoldMagnet entries, and coins arriving when every slot is busy are
 * not tracked. Each LateUpdate moves every tracked coin toward this transform at a speed that
 * grows over time. A slot is freed once its coin is out of range or inactive. OnDisable releases
 * every slot.
 */
using UnityEngine;

/// <summary>
/// 金币吸取条件类
/// <description>
/// 使用队列实现对金币的吸取
/// </description>
/// </summary>
public class MagnetTrigger : MonoBehaviour
{
    Transform mTran;

    /// <summary>
    /// Base speed in units per second, scaled by each coin's Velocity.
    /// </summary>
    float speed = 30;
    float range;
    GoldMagnet[] golds;
    const int count = 32;

    #region Interface

    /// <summary>
    /// 金币磁铁类
    /// </summary>
    public class GoldMagnet
    {
        public Transform Tran;
        public float Velocity;

        /// <summary>
        /// 替换一个没正在吸取的金币
        /// </summary>
        public bool Replace(Transform tr)
        {
            bool isReplace = false;
            // A slot is free when Tran is null; Velocity restarts at 1 for each new coin.
            if (Tran == null)
            {
                Tran = tr;
                Velocity = 1;
                // Expects each coin to carry a FollowCamera component.
                tr.GetComponent<FollowCamera>().Active();
                isReplace = true;
            }
            return isReplace;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        mTran = transform;
        // Adds 1 to the radius so a coin at the trigger's edge still counts as in range.
        range = GetComponent<SphereCollider>().radius + 1;

        golds = new GoldMagnet[count];
        for (int i = 0; i < count; i++)
        {
            golds[i] = new GoldMagnet();
        }
    }

    private void LateUpdate()
    {
        float deltaTime = Time.deltaTime;
        for (int i = 0; i < count; i++)
        {
            GoldMagnet gold = golds[i];
            Transform tr = gold.Tran;
            if (tr != null)
            {
                float distance = Vector3.Distance(tr.position, mTran.position);
                if (distance <= range && tr.gameObject.activeSelf)
                {
                    // Velocity grows by 2 per second, so after 0.5 s it is 2.
                    gold.Velocity += deltaTime * 2;
                    // The move runs twice per frame. At 60 fps with Velocity 1, each call moves up
                    // to 0.5 units, so the coin covers up to 1 unit.
                    tr.position = Vector3.MoveTowards(tr.position, mTran.position, Time.deltaTime * speed * gold.Velocity);
                    tr.position = Vector3.MoveTowards(tr.position, mTran.position, Time.deltaTime * speed * gold.Velocity);
                }
                else
                {
                    // Calls DeActive on the coin and frees its slot.
                    gold.Tran.GetComponent<FollowCamera>().DeActive();
                    gold.Tran = null;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tag.Gold)
        {
            Transform coin = other.transform;
            for (int i = 0; i < count; i++)
            {
                // Replace returns false for occupied slots, so the loop stops at the first free
                // one.
                if (golds[i].Replace(coin))
                {
                    break;
                }
            }
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < count; i++)
        {
            // Unity's bool conversion of Transform is false for null or destroyed objects.
            if (golds[i].Tran)
            {
                golds[i].Tran.GetComponent<FollowCamera>().DeActive();
                golds[i].Tran = null;
            }
        }
    }

    #endregion
}
