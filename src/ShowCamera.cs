/*
 * Drives a showcase camera and the model it shows. Dragging on a UI display widget spins the
 * static Target around the world Y axis, and releasing it adds an eased inertia spin. Once left
 * idle, the target turns on its own at 10 degrees per second. ChangeCamera eases the camera to one
 * of the children of an "Angles" object, reusing one iTween argument table. Target must be
 * assigned elsewhere before any drag.
 */
using UnityEngine;
using System.Collections;

public class ShowCamera : MonoBehaviour
{
    private Transform[] Angles;
    public static Transform Target;
    private Hashtable args;
    /// <summary>
    /// Starts at 0, so a ChangeCamera(0) call before any other switch returns without moving.
    /// </summary>
    private byte index;

    private GameObject DisplayUI;
    private bool isAuto;
    private float AutoTime;
    private const float ChangeTime = 0.65f;

    private float Inertia;//物理惯性
    private const int InertiaCoeff = 5;//物理惯性系数
    private const float RotateSpeed = 10.0f;//自动旋转速度

    void Start()
    {
        initArgs();
        DisplayUI = GameObject.Find("MainUI/Main/MotorWin/Button/Display");
        UIEventListener.Get(DisplayUI).onDrag = Drag;
        UIEventListener.Get(DisplayUI).onDragEnd = InertiaMotion;
        UIEventListener.Get(DisplayUI).onClick = GotoMotor;
        isAuto = true;
    }

    void initArgs()
    {//init args        
        Transform anglePool = GameObject.Find("Angles").transform;
        Angles = new Transform[anglePool.childCount];
        for (int i = 0; i < Angles.Length; i++)
        {
            Angles[i] = anglePool.GetChild(i);
            Angles[i].gameObject.SetActive(false);
        }
        // camera move hash
        args = new Hashtable();
        args.Add("easeType", iTween.EaseType.spring);
        args.Add("time", ChangeTime);
    }

    public void ChangeCamera(byte cameraIndex)
    {
        if (cameraIndex == index) return;
        index = cameraIndex;
        Transform angle = Angles[index];
        // The keys are removed first because Hashtable.Add throws on a key that already exists.
        args.Remove("x"); args.Remove("y"); args.Remove("z");
        args.Add("x", angle.position.x);
        args.Add("y", angle.position.y);
        args.Add("z", angle.position.z);
        iTween.MoveTo(gameObject, args);
        iTween.RotateTo(gameObject, angle.rotation.eulerAngles, ChangeTime);
    }

    void Drag(GameObject go, Vector2 delta)
    {
        Inertia = delta.x;
        Target.Rotate(new Vector3(0, -Inertia, 0), Space.World);
        // Each drag event pushes back the automatic spin, which resumes once LateUpdate has
        // counted AutoTime below zero, about 0.5 s after the last drag event.
        isAuto = false; AutoTime = .5f;
    }

    void InertiaMotion(GameObject go)
    {
        // Example: a last drag delta of 10 gives a 50 degree spin, eased to an absolute Y angle;
        // spins of 180 degrees or more are added relative to the current rotation instead.
        float angle = Inertia * InertiaCoeff;
        float y = Target.rotation.eulerAngles.y - angle;
        if (Mathf.Abs(angle) < 180f)
        {
            iTween.RotateTo(Target.gameObject, new Vector3(0, y, 0), ChangeTime);
        }
        else
        {
            iTween.RotateAdd(Target.gameObject, new Vector3(0, -angle, 0), ChangeTime);
        }
        isAuto = true;
    }

    void LateUpdate()
    {
        AutoTime -= Time.deltaTime;
        if (isAuto && AutoTime < 0f && Target)
        {
            Target.Rotate(new Vector3(0f, RotateSpeed * Time.deltaTime, 0f), Space.World);
        }
    }

    void GotoMotor(GameObject sender)
    {
        UIControl UIC = UIControl.UIC;
        if (UIC.Layout == UIControl.UILayout.Shop)
        {
            UIC.SetLayout(UIControl.UILayout.MotorAtt);
        }
    }
}
