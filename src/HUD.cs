/*
 * Shows floating text over world objects. Display takes a label from this object's children and
 * records it in Texts. LateUpdate animates each entry for During seconds, then deactivates it so
 * GetLabel can hand it out again. The same LateUpdate also moves every registered Follower, a
 * static list shared by all HUD instances. Both paths place UI through WorldToUI, which needs
 * Camera.main, and set positions local to this object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飘字：在世界物体上方显示文字，按类型做约一秒的动画后隐藏。
/// 文字是本物体的子物体UILabel，名字即样式，空闲的可重复使用。
/// </summary>
public class HUD : MonoBehaviour
{
    #region Member

    private const float During = 1f; //动画时长
    private const float RiseHeight = 100f; //上升高度
    private const float JumpHeight = 60f; //弹跳高度

    //一个飘字
    private class FloatText
    {
        public Transform UI;
        public UILabel Label;
        public Transform Target;
        public HUDType Type;
        public bool Follow;
        /// <summary>
        /// UI-space anchor that animations add their offsets to each frame; it is refreshed from
        /// the target only when Follow is true.
        /// </summary>
        public Vector3 Position;
        public float Elapsed;
    }

    //UI跟随世界物体
    private class Follower
    {
        public Transform UI;
        public Transform Target;
    }

    private List<FloatText> Texts = new List<FloatText>();
    /// <summary>
    /// Static, so Follow works without an HUD instance, but entries only move when some HUD's
    /// LateUpdate runs UpdateFollowers.
    /// </summary>
    private static List<Follower> Followers = new List<Follower>();

    #endregion

    #region 显示

    public void Display(Transform target, HUDType type, string style, string text)
    {
        Display(target, type, style, text, false);
    }

    public void Display(Transform target, HUDType type, string style, string text, bool follow)
    {
        FloatText hud = new FloatText();
        hud.UI = GetLabel(style);
        hud.Label = hud.UI.GetComponent<UILabel>();
        hud.Target = target;
        hud.Type = type;
        hud.Follow = follow;
        // The anchor comes from the target's current position; without follow the text stays here
        // even if the target moves on.
        hud.Position = WorldToUI(target.position);
        hud.Elapsed = 0;

        hud.Label.text = text;
        // A reused label may still carry the faded alpha or enlarged scale of its last animation,
        // so both are reset before it is shown.
        hud.Label.alpha = 1;
        hud.UI.localPosition = hud.Position;
        hud.UI.localScale = new Vector3(1, 1, 1);
        hud.UI.gameObject.SetActive(true);
        Texts.Add(hud);
    }

    //取一个空闲的同样式文字，没有则新建
    private Transform GetLabel(string style)
    {
        Transform mTran = transform;
        Transform same = null;
        // Returns the first inactive child named style; otherwise remembers the last active match
        // so its look can be copied.
        for (int i = 0, imax = mTran.childCount; i < imax; i++)
        {
            Transform child = mTran.GetChild(i);
            if (child.name == style)
            {
                if (!child.gameObject.activeSelf)
                {
                    return child;
                }
                same = child;
            }
        }

        GameObject go;
        if (same != null)
        {
            //复制同样式的文字
            go = Object.Instantiate(same.gameObject);
            // Instantiate appends "(Clone)" to the name, which would stop later lookups by style
            // from finding this label.
            go.name = style;
        }
        else
        {
            go = new GameObject(style);
            go.AddComponent<UILabel>();
        }
        go.transform.parent = mTran;
        return go.transform;
    }

    #endregion

    #region 动画

    void LateUpdate()
    {
        // Walks backwards so RemoveAt does not shift an unvisited entry into the current index.
        for (int i = Texts.Count - 1; i >= 0; i--)
        {
            FloatText hud = Texts[i];
            hud.Elapsed += Time.deltaTime;
            if (hud.Elapsed >= During)
            {
                hud.UI.gameObject.SetActive(false);
                Texts.RemoveAt(i);
                continue;
            }
            if (hud.Follow)
            {
                hud.Position = WorldToUI(hud.Target.position);
            }
            float t = hud.Elapsed / During;
            Vector3 pos = hud.Position;
            switch (hud.Type)
            {
                case HUDType.Rise:
                    pos.y += RiseHeight * t;
                    break;
                case HUDType.Jump:
                    //越跳越低
                    pos.y += JumpHeight * Mathf.Abs(Mathf.Sin(t * Mathf.PI * 3)) * (1 - t);
                    break;
                case HUDType.Erasure:
                    hud.Label.alpha = 1 - t;
                    break;
                case HUDType.Scale:
                    float scale = 1 + t;
                    hud.UI.localScale = new Vector3(scale, scale, scale);
                    break;
            }
            hud.UI.localPosition = pos;
        }

        UpdateFollowers();
    }

    #endregion

    #region 跟随

    /// <summary>
    /// 让UI物体每帧保持在世界物体上方
    /// </summary>
    public static void Follow(Transform ui, Transform target)
    {
        Follower follower = new Follower();
        follower.UI = ui;
        follower.Target = target;
        Followers.Add(follower);
    }

    private static void UpdateFollowers()
    {
        //移除随场景销毁的
        Followers.RemoveAll(f => f.UI == null || f.Target == null);
        for (int i = 0, imax = Followers.Count; i < imax; i++)
        {
            Followers[i].UI.localPosition = WorldToUI(Followers[i].Target.position);
        }
    }

    #endregion

    #region 坐标

    //世界坐标转UI坐标
    public static Vector3 WorldToUI(Vector3 world)
    {
        return ScreenToUI(Camera.main.WorldToScreenPoint(world));
    }

    //屏幕坐标转UI坐标：原点在屏幕中心，按720高缩放
    public static Vector3 ScreenToUI(Vector3 screen)
    {
        // The screen height always spans 720 UI units, with the origin at the center. On a
        // 1920×1080 screen the scale is 0.667, so the top-right corner (1920, 1080) maps to (640,
        // 360). Z is dropped to 0.
        float scale = 720f / Screen.height;
        return new Vector3((screen.x - Screen.width * 0.5f) * scale, (screen.y - Screen.height * 0.5f) * scale, 0);
    }

    #endregion
}
