/*
 * Plays sound effects through AudioSources on a holder object it creates itself. One source
 * handles overlapping one-shots, and each clip gets its own source for sounds that must not
 * overlap or that loop. Every public call goes through GetHolder. When the old holder is gone,
 * GetHolder rebuilds it, empties the per-clip table and reapplies the mute setting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理：音效放在自建的物体上，切换场景时随场景销毁，下次调用时重建
/// </summary>
public class AudioManager
{
    private static GameObject Holder;
    private static AudioSource OneShot; //一次性音效
    /// <summary>
    /// The table is keyed by clip, so a clip reuses its source and a second PlayOnce waits for the
    /// first to finish.
    /// </summary>
    private static Dictionary<AudioClip, AudioSource> Sources = new Dictionary<AudioClip, AudioSource>(); //每个音效单独的声源

    #region 播放

    //播放一次
    public static void Play(AudioClip clip)
    {
        GetHolder();
        OneShot.PlayOneShot(clip);
    }

    //该音效未播完时不重新播放
    public static void PlayOnce(AudioClip clip)
    {
        AudioSource source = GetSource(clip);
        if (!source.isPlaying)
        {
            source.loop = false;
            source.Play();
        }
    }

    //循环播放，返回该音效的声源
    public static AudioSource Keep(AudioClip clip)
    {
        AudioSource source = GetSource(clip);
        source.loop = true;
        if (!source.isPlaying)
        {
            source.Play();
        }
        return source;
    }

    public static void Stop(AudioClip clip)
    {
        GetHolder();
        AudioSource source;
        // A clip that was never played has no source, so there is nothing to stop.
        if (Sources.TryGetValue(clip, out source))
        {
            source.Stop();
        }
    }

    #endregion

    #region 设置

    /// <summary>
    /// 音效开关作用于这里的声源，背景音乐开关作用于主摄像机上的声源
    /// </summary>
    public static void LoadOption()
    {
        GetHolder();
        bool mute = !Data.UsersInfo.Sound;
        OneShot.mute = mute;
        foreach (AudioSource source in Sources.Values)
        {
            source.mute = mute;
        }
        // Requires a main camera with an AudioSource in the current scene.
        Camera.main.GetComponent<AudioSource>().mute = !Data.UsersInfo.BGM;
    }

    #endregion

    #region 声源

    //场景切换后物体已销毁，重新创建并读取设置
    private static void GetHolder()
    {
        if (Holder == null)
        {
            Holder = new GameObject("AudioManager");
            OneShot = Holder.AddComponent<AudioSource>();
            // Sources from the destroyed holder are dropped, so GetSource makes new ones.
            Sources.Clear();
            LoadOption();
        }
    }

    private static AudioSource GetSource(AudioClip clip)
    {
        GetHolder();
        AudioSource source;
        if (!Sources.TryGetValue(clip, out source))
        {
            source = Holder.AddComponent<AudioSource>();
            source.clip = clip;
            // A new source copies OneShot's current mute state.
            source.mute = OneShot.mute;
            Sources.Add(clip, source);
        }
        return source;
    }

    #endregion
}
