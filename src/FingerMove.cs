/*
 * Each frame while the left mouse button is held, passes the pointer position, converted by
 * HUD.ScreenToUI, to OnFingerMove; on the first frame after release it fires OnFingerLeave once,
 * even if no move handler was set.
 */
using UnityEngine;

/// <summary>
/// 手指滑动监听（鼠标左键），坐标为UI坐标
/// </summary>
public class FingerMove : MonoBehaviour
{
    public static OnFingerMove OnFingerMove;
    public static OnFingerLeave OnFingerLeave;

    private bool isTouch = false;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            isTouch = true;
            if (OnFingerMove != null)
            {
                Vector3 pos = HUD.ScreenToUI(Input.mousePosition);
                OnFingerMove(pos.x, pos.y);
            }
        }
        else if (isTouch)
        {
            //手指离开
            isTouch = false;
            if (OnFingerLeave != null)
            {
                OnFingerLeave();
            }
        }
    }
}
