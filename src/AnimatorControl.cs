/*
 * Poses and animates a motorcycle's rider. Init finds the MotorBody, Man and Bip002 transforms and
 * the Animator on Man. Attend seats the rider on the body, and Detach frees it, after which Update
 * keeps its z in line with the bike.
 */
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
    private Animator Anim;
    private Transform mTran;
    private Transform Man;
    private Transform Bip;
    private Transform MotorBody;

    MotorData motorData;

    public void Init(MotorData data)
    {
        mTran = transform;
        motorData = data;

        MotorBody = mTran.Find("MotorBody");
        Man = MotorBody.Find("Man");
        Bip = Man.Find("Bip002");
        Anim = Man.GetComponent<Animator>();
    }

    void Update()
    {
        if (Man.parent == null)
        {
            Man.position = new Vector3(Man.position.x, Man.position.y, mTran.position.z);
        }
    }

    /// <summary>
    /// 开局播放动作
    /// </summary>
    public void Idle()
    {
        Attend();
        // Integer division pairs IDs: IDs 1 and 2 play Take_1, and IDs 3 and 4 play Take_2.
        Anim.Play("Take_" + ((motorData.ID + 1) / 2));
    }

    public void Detach()
    {
        Man.parent = null;
    }
    
    public void Attend()
    {
        Man.parent = MotorBody;
        Man.localPosition = Vector3.zero;
        Man.localRotation = Quaternion.Euler(0, 180, 0);
        Bip.localPosition = Vector3.zero;
    }
}
