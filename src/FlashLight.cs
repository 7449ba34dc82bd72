/*
 * Dims front and back light children by the parent's yaw.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlashLight : MonoBehaviour
{
    public float IntensityFront = 0.5f;
    public float IntensityBack = 0.5f;

    private Transform mTran;
    private Transform RacerTran;

    private Light[] Lights_Front;
    private Light[] Lights_Back;

    private const int Angle = 90;
    private const int AngleBack = 270;

    void Start()
    {
        mTran = transform;
        RacerTran = transform.parent;

        List<Light> LightList_Front = new List<Light>();
        List<Light> LightList_Back = new List<Light>();

        // Every child has its mesh hidden and its light range set to 0; only children named Front
        // or Back go into the two lists.
        for (int i = 0, count = mTran.childCount; i < count; i++)
        {
            Transform Child = mTran.GetChild(i);
            if(Child.name == "Front")
            {
                LightList_Front.Add(Child.GetComponent<Light>());
            }
            else if(Child.name == "Back")
            {
                LightList_Back.Add(Child.GetComponent<Light>());
            }

            Child.GetComponent<MeshRenderer>().enabled = false;
            Child.GetComponent<Light>().range = 0;
        }

        Lights_Front = LightList_Front.ToArray();
        Lights_Back = LightList_Back.ToArray();
    }

    void LateUpdate()
    {
        float angle = RacerTran.rotation.eulerAngles.y;

        /* 计算强度公式 */
        float intensity = (1 - Mathf.Abs(Angle - angle) / 90f) * IntensityFront;
        SetLight(Lights_Front, intensity);
        
        intensity = (1 - Mathf.Abs(AngleBack - angle) / 90f) * IntensityBack;
        SetLight(Lights_Back, intensity);
    }

    private void SetLight(Light[] lights, float intensity)
    {
        for (int i = 0, count = lights.Length; i < count; i++)
        {
            lights[i].intensity = intensity;
        }
    }
}
