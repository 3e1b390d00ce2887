/*
 * Adds music and effect on/off switches, mirrored from the game context's settings, to the generic
 * sound base, along with a pool of named audio source clones. Awake clones the configured prefabs
 * under this object, warms up each sound in DuplicateSound, copies the two settings and registers
 * listeners so later changes go through OnToggle. GetAudioSource finds a clone by name. PlayEffect
 * sends the listed sounds through a recycled source that is retained while it plays and released
 * once the clip's length has passed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;

/// <summary>
/// 声音管理器 
/// </summary>
public class SoundManager : AbsSoundManager<SoundManager>
{
    public delegate void videoReward(string name);

    public const string MenuMusic = "main_menu";
    /// <summary>
    /// Split on ',' here and in PlayEffect with no trimming, so a name like " enemy_RPG" with a
    /// space would never match.
    /// </summary>
    public const string DuplicateSound = "enemy_launchRPG,enemy_RPG,fx_enemyAssault_1,fx_enemyAssault_2";

    public List<GameObject> audioSourceObjects = new List<GameObject>();
    private List<GameObject> audioSourceInstances = new List<GameObject>();
    public bool playEffect;
    public bool playMusic;
    public static SoundManager _Instance;

    public override void Awake()
    {
        base.Awake();
        _Instance = this;
        //自动生成音频对象，如果有现成的声音 就自动挂载
        GenAudioObjects();
        //预热音头文件
        string[] duplicateSounds = DuplicateSound.Split(',');
        for (int i = 0; i < duplicateSounds.Length; i++)
        {
            WarmUp(duplicateSounds[i]);
        }
        // 音乐与音效开关
        playEffect = Singleton<GameContext>.Instance.setting_sound;
        playMusic = Singleton<GameContext>.Instance.setting_music;
        Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_music", OnToggle);
        Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_sound", OnToggle);
        Debug.Log("sound111 11111");
    }

    //生成音源对象
    public void GenAudioObjects()
    {
        for (int i = 0; i < audioSourceObjects.Count; i++)
        {
            try
            {
                var clone = Instantiate(audioSourceObjects[i], transform.position, Quaternion.identity) as GameObject;
                clone.transform.parent = transform;
                // Stripping "(Clone)" makes the instance name equal the prefab name, which
                // GetAudioSource compares with the requested name.
                clone.name = clone.name.Replace("(Clone)", string.Empty);
                audioSourceInstances.Add(clone);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    //通过名称来获得音频源
    public override AudioSource GetAudioSource(string name)
    {
        for (int i = 0; i < audioSourceInstances.Count; i++)
        {
            try
            {
                // Any exception for one entry is swallowed and the search moves on; null is
                // returned when no name matches.
                AudioSource audioSource = audioSourceInstances[i].GetComponent<AudioSource>();

                if (audioSource.name.Equals(name))
                {
                    return audioSource;
                }
            }
            catch (Exception)
            {}
        }

        return null;
    }   
    #region 公共方法提供调用
    public override void PlayMusic(string name)
    {
        if (playMusic)
        {
            base.PlayMusic(name);
        }
    }

    public override void PlayEffect(string name, bool restart = false)
    {
        if (! playEffect)
            return;

        if (Array.IndexOf(DuplicateSound.Split(','), name) >= 0)
        {
            // Stop then Play restarts the clip from its start even if it is already sounding. The
            // release is scheduled after clip.length seconds, so the source stays retained for one
            // full play.
            var audioAccess = GetOrNewAudioSourceRecycle(name).Retain();
            if (audioAccess != null)
            {
                audioAccess.audio.Stop();
                audioAccess.audio.Play();

                SingletonScript<Handler>.Instance.HandleDelay(message => {
                        audioAccess.Release();
                    }, audioAccess.audio.clip.length, true);
            }
            else
            {
                // With no access returned, the sound plays through the base path instead.
                base.PlayEffect(name, restart);
            }
        }
        else
        {
            base.PlayEffect(name, restart);
        }
    }
        
    public override void PlayEffect(string name, Vector3 position)
    {
        // MusicIsOn always returns true, so this overload ignores both playEffect and playMusic.
        if (MusicIsOn())//如果全局的音乐是开启的才播放音频
        {
            base.PlayEffect(name, position);
        }
    }

    private bool MusicIsOn()
    {
        return true;
    }
        
    #endregion 公共方法提供调用

    private void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
    {
        switch (key)
        {
            case "setting_sound":
                playEffect = newValue;
                break;
            case "setting_music":
                playMusic = newValue;
                // Turning music on starts MenuMusic whatever was playing before; turning it off
                // stops only MenuMusic.
                if (playMusic)
                {
                    PlayMusic(MenuMusic);
                }
                else
                {
                    StopMusic(MenuMusic);
                }
                break;
        }
    }

    public videoReward videoCallBack;

    /// <summary>
    /// Passes this object's name to the callback, only when one is assigned.
    /// </summary>
    public void watchVideoCallBack()
    {
        if (videoCallBack != null)
        {
            Debug.Log("haha--SoundManager--Name：" + gameObject.name);
            videoCallBack(gameObject.name);
        }
    }
}
