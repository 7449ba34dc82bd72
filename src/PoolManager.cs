/*
 * Keeps one list of instantiated GameObjects per resource key. GetObject returns an inactive one,
 * or instantiates ResourceManager's resource for the key and adds it. Every lookup goes through
 * GetPool, which first drops destroyed entries and deactivates active ones lying more than
 * BehindDistance behind the main camera, so queries also recycle. TimingDestory deactivates an
 * object later through a coroutine on a lazily made host.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按资源关键字保存实例，未激活的实例可再次取出。
/// 实例随场景销毁，销毁的实例在取用时从池中移除；落在摄像机后方的实例在取用时回收。
/// </summary>
public class PoolManager : MonoBehaviour
{
    private static Dictionary<string, List<GameObject>> Pools = new Dictionary<string, List<GameObject>>();
    private static PoolManager Self; //定时回收用的计时物体
    private const int BehindDistance = 60; //路段长50，整段落在摄像机后方才回收

    #region 取对象

    /// <summary>
    /// 取出一个未激活的实例，没有则新建；由调用者设置位置并激活
    /// </summary>
    public static GameObject GetObject(string key)
    {
        List<GameObject> pool = GetPool(key);
        for (int i = 0, imax = pool.Count; i < imax; i++)
        {
            if (!pool[i].activeSelf)
            {
                // Returned still inactive; until the caller activates it, later calls hand out
                // this same object.
                return pool[i];
            }
        }
        GameObject obj = Object.Instantiate(ResourceManager.GetResource(key));
        pool.Add(obj);
        return obj;
    }

    //所有激活的车辆
    public static List<GameObject> GetAllVehicle()
    {
        List<GameObject> vehicles = new List<GameObject>();
        foreach (string key in Pools.Keys)
        {
            // Matches any key that contains the vehicle sign as a substring.
            if (key.Contains(ResourceManager.Sign_Vehicle.ToString()))
            {
                vehicles.AddRange(GetActiveObjects(key));
            }
        }
        return vehicles;
    }

    public static List<GameObject> GetActiveObjects(string key)
    {
        List<GameObject> pool = GetPool(key);
        List<GameObject> actives = new List<GameObject>();
        for (int i = 0, imax = pool.Count; i < imax; i++)
        {
            if (pool[i].activeSelf)
            {
                actives.Add(pool[i]);
            }
        }
        return actives;
    }

    private static List<GameObject> GetPool(string key)
    {
        List<GameObject> pool;
        if (!Pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            Pools.Add(key, pool);
        }
        //移除随场景销毁的实例
        pool.RemoveAll(obj => obj == null);
        //落在摄像机后方的实例已经走过，回收
        Camera camera = Camera.main;
        if (camera != null)
        {
            // With the camera at z = 200 the line is 140, so an active instance at z = 130 is
            // switched off.
            float line = camera.transform.position.z - BehindDistance;
            for (int i = 0, imax = pool.Count; i < imax; i++)
            {
                if (pool[i].activeSelf && pool[i].transform.position.z < line)
                {
                    pool[i].SetActive(false);
                }
            }
        }
        return pool;
    }

    #endregion

    #region 定时回收

    /// <summary>
    /// 经过seconds秒游戏时间后回收（关闭）对象
    /// </summary>
    public static void TimingDestory(float seconds, GameObject obj)
    {
        if (Self == null)
        {
            // Self compares equal to null again once its object is destroyed, for example by
            // loading a scene, so a new host is made then.
            Self = new GameObject("PoolManager").AddComponent<PoolManager>();
        }
        Self.StartCoroutine(Recycle(seconds, obj));
    }

    private static IEnumerator Recycle(float seconds, GameObject obj)
    {
        // WaitForSeconds counts scaled game time, so with timeScale at 0 the recycle waits.
        yield return new WaitForSeconds(seconds);
        obj.SetActive(false);
    }

    #endregion
}
