// Stand-in for the iTween plug-in (which cannot be had here): MoveTo, RotateTo and RotateAdd move
// or turn an object evenly over the given time, then send the oncomplete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { spring }

    Vector3 from;
    Vector3 to;
    bool rotate;
    float time;
    float elapsed;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 pos = target.transform.position;
        Vector3 to = new Vector3(Get(args, "x", pos.x), Get(args, "y", pos.y), Get(args, "z", pos.z));
        // Only x, y, z, time and the oncomplete keys are read. This stub ignores the plug-in's
        // other keys, such as easetype and delay, and always moves linearly, where the plug-in
        // eases with easeOutExpo by default.
        iTween tween = Launch(target, false, pos, to, Get(args, "time", 1f));
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        tween.oncompleteparams = args["oncompleteparams"];
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Vector3 from = target.transform.eulerAngles;
        // Each axis turns the short way round.
        Vector3 to = new Vector3(from.x + Mathf.DeltaAngle(from.x, rotation.x), from.y + Mathf.DeltaAngle(from.y, rotation.y),
                                 from.z + Mathf.DeltaAngle(from.z, rotation.z));
        Launch(target, true, from, to, time);
    }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Vector3 from = target.transform.eulerAngles;
        Launch(target, true, from, from + amount, time);
    }

    static float Get(Hashtable args, string key, float value)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : value;
    }

    static iTween Launch(GameObject target, bool rotate, Vector3 from, Vector3 to, float time)
    {
        // A new tween of the same kind replaces the one running on the object.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.rotate != rotate) continue;
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.from = from;
        tween.to = to;
        tween.time = time;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        Vector3 value = Vector3.Lerp(from, to, t);
        if (rotate) transform.eulerAngles = value;
        else transform.position = value;
        if (t < 1f) return;
        Destroy(this);
        if (oncomplete == null) return;
        if (oncompleteparams != null) oncompletetarget.SendMessage(oncomplete, oncompleteparams);
        else oncompletetarget.SendMessage(oncomplete);
    }
}
