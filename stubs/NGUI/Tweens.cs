// Stand-in for NGUI's tweens (a Unity plug-in that cannot be had here). A play finishes at once:
// playing forward shows the tween's object, playing back hides it.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public Direction playDirection = Direction.Forward;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void Play(bool forward)
    {
        gameObject.SetActive(forward);
        playDirection = forward ? Direction.Forward : Direction.Reverse;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenColor : MonoBehaviour
{
}
