/*
 * Plays pooled Unity AudioSources for sound ids defined in the audio table. It keeps three stores
 * per id: audioDatas holds table entries, cacheAudios holds idle sources, and playingAudios holds
 * sources handed out for playback. Preload calls first copy an entry into audioDatas. They then
 * asynchronously instantiate one prefab per pooled copy, load its clip and push it into the idle
 * queue through SetAudioClip. PlayAudio moves a source from idle to playing, and Update and the
 * Stop methods move finished or stopped sources back; an id must be preloaded before PlayAudio
 * does anything, and music requested before its clip is ready is remembered and started once a
 * load completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 声音播放管理器。
/// </summary>
public class ZAudioManager : Singleton<ZAudioManager>
{
    private const string kAudioPrefab = "BaseAudio";                    //声音预制体名称
    /// <summary>
    /// Suffix for clips of entries that are not localized, giving paths such as
    /// Sound/&lt;Resource&gt;_en.
    /// </summary>
    private const string kDefaultSuffix = "en";                         //默认音乐后缀名

    /// <summary>
    /// Set by MusicPause; together with isPlayMusic it decides whether music sources are paused and
    /// whether new music starts.
    /// </summary>
    private bool isMusicPaused;                                         //是否音乐暂停
    /// <summary>
    /// Set by MusicSetting; when false, PlayAudio still moves a music source into playingAudios but
    /// does not start it.
    /// </summary>
    private bool isPlayMusic = true;                                    //是否播放音乐
    /// <summary>
    /// Set by SoundSetting; when false, non-music plays return null before any source is touched.
    /// </summary>
    private bool isPlaySound = true;                                    //是否播放音效
    /// <summary>
    /// Written onto live music sources by AddOrSubAudiosVolume and multiplied into the per-call
    /// volume in PlayAudio.
    /// </summary>
    private float musicVolume = 1f;                                     //音乐声音大小
    /// <summary>
    /// Multiplied into the per-call volume of every non-music play; changing it leaves sources
    /// already playing as they are.
    /// </summary>
    private float soundVolume = 1f;                                     //音效声音大小
    /// <summary>
    /// Id of the latest play that reached CheckPlayDelay; -1 matches no id, so the first play is
    /// never delayed.
    /// </summary>
    private int lastPlayAudioId = -1;                                   //上一次播放的音效Id

    // Key：SfxId
    protected Dictionary<int, ZTableAudio.Entry> audioDatas = new Dictionary<int, ZTableAudio.Entry>();
    /// <summary>
    /// Time.time in seconds of the last accepted play, stored only for ids whose MinInterval is
    /// positive.
    /// </summary>
    protected Dictionary<int, float> audioPlayTimestamps = new Dictionary<int, float>();                     //限制时间内相同播放的控制阈值，记录时间戳

    // Key: SfxId 
    // Value: Audio list. 播放前的待播队列
    private Dictionary<int, Queue<AudioSource>> cacheAudios = new Dictionary<int, Queue<AudioSource>>();

    // Key: SfxId 
    // Value: Audio list. 播放中的播放队列
    private Dictionary<int, Queue<AudioSource>> playingAudios = new Dictionary<int, Queue<AudioSource>>();

    /// <summary>
    /// Music id whose play was asked for before any source was cached; SetAudioClip checks it after
    /// each clip load, and -1 means none.
    /// </summary>
    private int loadingMusicId = -1;
    #region create and destory

    /// <summary>
    /// 被管理器创建是的回调。
    /// </summary>
    protected virtual void Init()
    {
    }

    #endregion

    #region sound data API and override

    /// <summary>
    /// 根据Id 获取音乐数据
    /// </summary>
    /// <param name="audioId">音乐id</param>
    /// <returns>音乐数据</returns>
    private ZTableAudio.Entry GetAudioData(int audioId)
    {
        ZTableAudio.Entry data = null;
        // A miss means the id was never preloaded or has been unloaded, so it is logged and null
        // returned; the getters below turn that null into a default.
        if (!audioDatas.TryGetValue(audioId, out data))
        {
            Debug.LogWarning("Can't get audio info name==" + audioId);
            return null;
        }

        return data;
    }

    /// <summary>
    /// 声音是否已经加载过。
    /// </summary>
    /// <param name="audioId">声音配置表id。</param>
    protected virtual bool IsAudioLoad(int audioId)
    {
        // True as soon as the table entry is cached, even while the clip and its sources are still
        // loading.
        if (GetAudioData(audioId) != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取声音数据配置文件名称 
    /// </summary>
    /// <param name="audioId">声音数据Id</param>
    /// <returns>声音配置表名称</returns>
    protected virtual string GetAudioName(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return null;
        }

        return data.Resource;
    }

    /// <summary>
    /// 获取这个音乐是否使用本地语言区分音频资源
    /// </summary>
    /// <param name="audioId"></param>
    /// <returns></returns>
    protected virtual bool GetAudioIsLocalization(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return false;
        }

        // IsLocalization is read as a flag: any positive value selects the current language suffix
        // in GetSuffix.
        return data.IsLocalization > 0;
    }

    /// <summary>
    /// 获取加载对应音乐的数量
    /// </summary>
    /// <param name="audioId"></param>
    /// <returns></returns>
    protected virtual int GetAudioCacheNum(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return 0;
        }

        // How many sources PreloadAudio creates for this id; 0 or less creates none.
        return data.MaxCount;
    }

    /// <summary>
    /// 获取声音类型。
    /// </summary>
    /// <param name="audioId">声音数据Id</param>
    protected virtual AudioType GetAudioType(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return AudioType.None;
        }
        return (AudioType)data.Type;
    }

    /// <summary>
    /// 获取声音是否循环播放。
    /// </summary>
    /// <param name="audioId">声音数据Id</param>
    protected virtual bool IsAudioLoop(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return false;
        }

        // Looping is decided by raw table Type 0, the value the preload filters treat as music,
        // not by the AudioType cast.
        return data.Type == 0;
    }

    /// <summary>
    /// 获取声音延迟
    /// </summary>
    /// <param name="audioId">声音数据Id</param>
    protected virtual float GetAudioDelay(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            return 0;
        }

        // Both branches return 0, so the delayed branch in PlayAudio starts at once and adds
        // nothing to the callback time.
        return 0;
    }

    /// <summary>
    /// 获取声音播放场景
    /// </summary>
    /// <param name="audioId">声音数据Id</param>
    protected virtual WhereAudioPlay GetAudioScenes(int audioId)
    {
        var data = GetAudioData(audioId);
        if (null == data)
        {
            // An entry no longer cached reports Commom, so it only matches a stop by the Commom
            // scene.
            return WhereAudioPlay.Commom;
        }

        return (WhereAudioPlay)data.Scenes;
    }
    #endregion 

    #region preload And Unload API
    /// <summary>
    /// 预加载所有声音。
    /// </summary>
    public void PreloadAudio(WhereAudioPlay type)
    {
        // Walks the whole table; ids already cached or missing are skipped inside
        // PreloadAudio(int).
        List<ZTableAudio.Entry> list = ZTableManager.Instance.GetAudio().entries;

        for (var i = 0; i < list.Count; i++)
        {
            if (list[i].Scenes == (int)WhereAudioPlay.Commom || list[i].Scenes == (int)type) //只加载该场景需要播放的音乐或者通用的
            {
                // Type 0 entries are music and are left to PreloadDefaultMusic or
                // PreloadHomeMusic.
                if (list[i].Type != 0)     //加载所有非音乐的音效
                {
                    PreloadAudio(list[i].Id);        
                }
            }
        }
    }

    /// <summary>
    /// 加载场景背景音乐
    /// </summary>
    public void PreloadDefaultMusic(WhereAudioPlay type)
    {
        List<ZTableAudio.Entry> list = ZTableManager.Instance.GetAudio().entries;

        for (var i = 0; i < list.Count; i++)
        {
            // Only an exact scene match counts here, so Commom music is never picked, and the
            // break keeps it to the first Type 0 entry in table order.
            if (list[i].Scenes == (int)type && list[i].Type == 0)
            {
                PreloadAudio(list[i].Id);
                break;
            }
        }
    }

    /// <summary>
    /// Sound effects and localized clips live under Sound/, for example Sound/click_en;
    /// PreloadHomeMusic builds its own Music/ path instead.
    /// </summary>
    public string GetAudioPath(string audioName)
    {
        return "Sound/" + audioName;
    }

    /// <summary>
    /// Loads a single source for a music id from Music/&lt;Resource&gt; with no language suffix,
    /// invoking callback once the first clip request succeeds.
    /// </summary>
    public void PreloadHomeMusic(int audioId, Action callback)
    {
        // PreloadAudioData returns true both when the id is already cached and when the table
        // lacks it, so in either case callback runs at once and nothing new is loaded.
        if (PreloadAudioData(audioId))
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // The prefab load and the clip load are both asynchronous, so callback runs only after the
        // source has been put into cacheAudios.
        Singleton<ZResourceManager>.Instance.CreateAsync<GameObject>("Prefabs/Audio/BaseAudio", true, delegate (GameObject go)
        {
            if (go == null)
            {
                return;
            }

            AudioSource audioSource = go.GetComponent<AudioSource>();
            string audioName = GetAudioName(audioId);
            string audioPath = "Music/" +audioName;
            Singleton<ZResourceManager>.Instance.CreateAsync<AudioClip>(audioPath, false, delegate (AudioClip audioClip)
            {
                if (audioClip != null)
                {
                    // A clip whose data failed to load is still pooled; only the error is logged.
                    if (audioClip.loadState == AudioDataLoadState.Failed)
                    {
                        Debug.LogError(">>>>> " + audioPath + " Load State is AudioDataLoadState.Failed!");
                    }

                    SetAudioClip(audioId, audioSource, audioClip, audioName);

                    if(callback != null)
                    {
                        callback();
                    }
                }
                else
                {
                    // A null clip triggers one more request for the same path; if that also yields
                    // null the prefab instance is destroyed, so it never enters the pool.
                    Singleton<ZResourceManager>.Instance.CreateAsync<AudioClip>(audioPath, false, delegate (AudioClip audioClip2)
                    {
                        audioClip = audioClip2;
                        if (audioClip != null)
                        {
                            SetAudioClip(audioId, audioSource, audioClip, audioName);
                        }
                        else
                        {
                            GameObject.Destroy(audioSource.gameObject);
                            Debug.LogErrorFormat("can't find audioClip: {0}", audioPath);
                            return;
                        }
                    });

                    // Logged right after the second request is issued, before its result is known.
                    Debug.LogErrorFormat("can't find audioClip: {0} in lang: {1}", audioName, Singleton<ZLocalizationManager>.Instance.CurrentLang);
                }
            });
        });
    }

    /// <summary>
    /// 预加载声音数据及资源。
    /// </summary>
    /// <param name="audioId">声音id。</param>
    public void PreloadAudio(int audioId)
    {
        //加入声音配置表数据。
        if (PreloadAudioData(audioId))
        {
            // Nothing is instantiated when the entry was already cached, which keeps repeated
            // preloads from growing the pool, or when the table lacks the id.
            return;
        }

        //加入声音实例到缓存队列。
        var cacheCount = GetAudioCacheNum(audioId); //获取预加载该音效的数量
        // Each iteration issues its own prefab and clip requests, so sources reach cacheAudios one
        // by one in completion order; with MaxCount 3 up to three sources exist for the id.
        for (int i = 0; i < cacheCount; i++)
        {
            Singleton<ZResourceManager>.Instance.CreateAsync<GameObject>("Prefabs/Audio/BaseAudio", true, delegate (GameObject go)
            {
                if (go == null)
                {
                    return;
                }

                AudioSource audioSource = go.GetComponent<AudioSource>();
                // Suffix and name are computed inside the callback, so the language current when
                // the prefab arrives decides the path.
                string suffix = GetSuffix(audioId);
 
                string audioName = GetAudioName(audioId)+"_" + suffix;
                string audioPath = GetAudioPath(audioName);

                //加载声音资源。
                Singleton<ZResourceManager>.Instance.CreateAsync<AudioClip>(audioPath, false, delegate (AudioClip audioClip)
                {
                    if (audioClip != null)
                    {
                        SetAudioClip(audioId, audioSource, audioClip, audioName);
                    }
                    else
                    {
                        // Same second request as in PreloadHomeMusic: a second null destroys the
                        // prefab instance instead of pooling it.
                        Singleton<ZResourceManager>.Instance.CreateAsync<AudioClip>(audioPath, false, delegate (AudioClip audioClip2)
                        {
                            audioClip = audioClip2;
                            if (audioClip != null)
                            {
                                SetAudioClip(audioId, audioSource, audioClip, audioName);
                            }
                            else
                            {
                                GameObject.Destroy(audioSource.gameObject);
                                Debug.LogErrorFormat("can't find audioClip: {0}", audioPath);
                                return;
                            }
                        });
                        Debug.LogErrorFormat("can't find audioClip: {0} in lang: {1}", audioName, Singleton<ZLocalizationManager>.Instance.CurrentLang);
                        return;
                    }
                });
            });
        }
    }

    /// <summary>
    /// 设置音频资源，存入缓存队列。
    /// </summary>
    /// <param name="audioId">声音id</param>
    /// <param name="audioSource">声音控件</param>
    /// <param name="audioClip">声音数据</param>
    /// <param name="audioName">声音名称</param>
    void SetAudioClip(int audioId, AudioSource audioSource, AudioClip audioClip, String audioName)
    {
        // 存入缓存队列
        Queue<AudioSource> audioCache;
        // The idle queue is created on the first arrival; the source is usable by PlayAudio as
        // soon as it is enqueued.
        if (cacheAudios.TryGetValue(audioId, out audioCache))
        {
            audioCache.Enqueue(audioSource);
        }
        else
        {
            Queue<AudioSource> audioQueue = new Queue<AudioSource>();
            audioQueue.Enqueue(audioSource);
            cacheAudios.Add(audioId, audioQueue);
        }
        
        audioSource.clip = audioClip;
        audioSource.playOnAwake = false;
        audioSource.name = audioName;

        // 父物体设置为AudioManager.
        audioSource.transform.parent = transform;

        // 是否循环.
        audioSource.loop = IsAudioLoop(audioId);

        // Runs last so that music requested while loading can start now that a source is ready.
        checkPlayLoadMusic(audioId);
    }

    /// <summary>
    /// 语言切换时，再加载第二个语言的音频
    /// </summary>
    public void PreloadAudioWhenLanguageChange()
    {
        //通过一级缓存拿到所有要切换语言的文件名字，然后遍历playingAudios，如果有
        //就替换
        foreach(KeyValuePair<int, ZTableAudio.Entry> kvp in audioDatas)
        {
            // Only localized entries depend on language; the others keep the en suffix and are
            // left alone.
            if(GetAudioIsLocalization(kvp.Key))
            {
                Queue<AudioSource> temp;
                var replace = new Queue<AudioSource>();
                if(cacheAudios.TryGetValue(kvp.Key,out temp))
                {
                    // Loads the clip for the current language and, on success, gives it to every
                    // source in the captured idle queue, moving them into a new queue that
                    // replaces the dictionary value; a null clip leaves the old clips.
                    LoadAudio(kvp.Key, (audioClip) =>
                    {
                        if (audioClip != null)
                        {
                            while (temp.Count > 0)
                            {
                                var audio = temp.Dequeue();
                                audio.clip = audioClip;
                                replace.Enqueue(audio);
                            }

                            cacheAudios[kvp.Key] = replace;
                        }
                    });
                }

                Queue<AudioSource> playingTemp;
                var playingReplace = new Queue<AudioSource>();
                // Playing sources are swapped the same way by a separate request, so idle and
                // playing sources can change at different moments.
                if (playingAudios.TryGetValue(kvp.Key, out playingTemp))
                {
                    LoadAudio(kvp.Key, (audioClip) =>
                    {
                        if (audioClip != null)
                        {
                            while (playingTemp.Count > 0)
                            {
                                var audio = playingTemp.Dequeue();
                                audio.clip = audioClip;
                                playingReplace.Enqueue(audio);
                            }

                            playingAudios[kvp.Key] = playingReplace;
                        }
                    });
                }
            }
        }
    }

    private void LoadAudio(int id,Action<AudioClip> callback)
    {
        string audioName = GetAudioName(id);
        string suffix = GetSuffix(id);
        // Same Sound/<Resource>_<suffix> path as PreloadAudio(int); callback gets whatever clip
        // the load returns, null included.
        Singleton<ZResourceManager>.Instance.CreateAsync<AudioClip>(GetAudioPath(audioName + "_" + suffix), false, audioClip =>
        {
            callback(audioClip);
        });
    }

    /// <summary>
    /// 预加载声音数据
    /// </summary>
    /// <param name="audioId">声音id</param>
    protected virtual bool PreloadAudioData(int audioId)
    {
        ZTableAudio.Entry data = null;
        // True means stop: the entry is already cached or the table has no such id. False means
        // the entry was just added and its sources still need creating.
        if (audioDatas.TryGetValue(audioId, out data))
        {
            return true;
        }

        data = ZTableManager.Instance.GetAudioByID(audioId);
        if (data == null)
        {
            Debug.LogWarning("Preload audio error! Sound data not find. id==" + audioId);
            return true;
        }

        audioDatas.Add(audioId, data);

        return false;
    }

    /// <summary>
    /// 消除场景音效与音乐相关数据缓冲和制作出来的实例
    /// </summary>
    public void UnLoadAudio(WhereAudioPlay type)
    {
        // Ids are collected first because the second loop removes them from audioDatas, which
        // would break a live enumeration.
        List<int> temp = new List<int>();
        foreach (KeyValuePair<int, ZTableAudio.Entry> item in audioDatas)
        {
            if (GetAudioScenes(item.Key) == type)
            {
                temp.Add(item.Key);
            }
        }

        for (int i = 0; i < temp.Count; i++)
        {
            int id = temp[i];
            Queue<AudioSource> audios;
            //一级缓冲区销毁
            if (cacheAudios.TryGetValue(id, out audios))
            {
                // Idle and playing sources of the scene are destroyed, but their emptied queues
                // stay in cacheAudios and playingAudios.
                while (audios.Count > 0)
                {
                    AudioSource sr = audios.Dequeue();
                    GameObject.Destroy(sr.gameObject);
                }
            }
            //二级缓冲区销毁
            if (playingAudios.TryGetValue(id, out audios))
            {
                while (audios.Count > 0)
                {
                    AudioSource sr = audios.Dequeue();
                    GameObject.Destroy(sr.gameObject);
                }
            }
            //主缓冲区销毁
            audioDatas.Remove(id);
        }
    }
    #endregion

    /// <summary>
    /// 获取后缀名
    /// </summary>
    /// <param name="id">id</param>
    /// <returns></returns>
    private string GetSuffix(int id)
    {
        // Localized entries use the lower-cased current language; others get en, so a
        // non-localized Resource click maps to Sound/click_en.
        if (GetAudioIsLocalization(id))
        {
            return Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();
        }
        return kDefaultSuffix;
    }

    #region play audio functions
    /// <summary>
    /// 播放声音。
    /// </summary>
    /// <param name="audioId">声音id。</param>
    /// <param name="volume">音量。</param>
    /// <param name="callback">播放完成回调。</param>
    /// <param name="loop">是否循环。</param>
    public AudioSource PlayAudio(int audioId, float volume = 1f, Action callback = null, bool loop = false)
    {
        // Only cached table entries can play; missing sources are reported later by
        // GetReadyPlayAudio as null.
        if (!IsAudioLoad(audioId))
        {
            return null;
        }

        var type = GetAudioType(audioId);
        var enable = true;
        // Music always loops. When music is off or paused a source is still moved into
        // playingAudios without starting, so PauseAndUnPauseAudios(false) can later start it with
        // Play; with no idle queue, loadingMusicId is set instead.
        if (type == AudioType.Music)
        {
            enable = this.isPlayMusic && !this.isMusicPaused;
            loop = true;
            if(!enable)
            {
                GetReadyPlayAudio(audioId, type);
            }
        }

        else
        {
            enable = this.isPlaySound;
        }
        if (!enable)
        {
            return null;
        }

        //是否有播放间隔的限制，以毫秒为单位。
        var interval = 0;
        ZTableAudio.Entry data = null;
        if (audioDatas.TryGetValue(audioId, out data))
        {
            interval = data.MinInterval;
        }

        // MinInterval is in milliseconds and Time.time in seconds, hence the factor 1000. Example:
        // MinInterval 200, last play at 3.00 s, now 3.15 s gives 150 < 200, so the play is
        // dropped.
        if (interval > 0)
        {
            var lastPlayTimestamp = 0f;
            audioPlayTimestamps.TryGetValue(audioId, out lastPlayTimestamp);
            if ((Time.time - lastPlayTimestamp) * 1000 < interval)
            {
                return null;
            }
        }

        // Takes an idle source or, for sounds, maybe the oldest playing one, and records it in
        // playingAudios before it starts.
        var source = GetReadyPlayAudio(audioId, type);
        if (source == null)
        {
            return null;
        }

        // 记录播放时间。
        if (interval > 0)
        {
            // Written only after a source was found, so a play refused for lack of sources does
            // not start the interval.
            audioPlayTimestamps[audioId] = Time.time;
        }
        
            
        // Example: volume 0.5 with soundVolume 0.8 plays at 0.4; music uses the same product until
        // AddOrSubAudiosVolume overwrites it.
        var totalVolume = type != AudioType.Music ? soundVolume : musicVolume;
        volume = volume * totalVolume / 1f;
        source.volume = volume;

        // A repeat of the same id as the previous play takes the delayed branch, whose delay comes
        // from GetAudioDelay.
        var hasDelay = CheckPlayDelay(audioId);
        // The callback wait is clip length plus delay; looping plays get no callback, and music is
        // always looping here.
        var time = source.clip.length;
        if (hasDelay)
        {
            time += GetAudioDelay(audioId);
            source.loop = loop;
            source.PlayDelayed(GetAudioDelay(audioId));
        }
        else
        {
            source.loop = loop;
            source.Play();
        }

        if (!loop && callback != null)
        {
            this.Delay(time, callback);
        }
        return source;
    }

    /// <summary>
    /// 检查是否需要延时
    /// </summary>
    /// <param name="audioId">声音id</param>
    bool CheckPlayDelay(int audioId)
    {
        // Example: plays of ids 5, 5, 7 return false, true, false, and lastPlayAudioId ends at 7.
        if (lastPlayAudioId != audioId)
        {
            lastPlayAudioId = audioId;
            return false;
        }
        return true;
    }

    /// <summary>
    /// 结束某个声音的播放。
    /// </summary>
    /// <param name="audioId">声音id。</param>
    public void StopAudio(int audioId)
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        // Only queue contents change during the enumeration, and recycled sources go into
        // cacheAudios, so playingAudios itself is never modified here.
        foreach (var item in playingAudios)
        {
            var id = item.Key;
            if (id != audioId)
            {
                continue;
            }

            var source = item.Value;
            // Every source of the id is stopped and returned to its idle queue, which is why the
            // Stop methods can be called repeatedly.
            while (source.Count > 0)
            {
                var audio = source.Dequeue();
                audio.Stop();
                Recycle2CacheAudios(id, audio);
            }
        }
    }

    /// <summary>
    /// 停止某个类型的声音。
    /// </summary>
    /// <param name="type">声音类型。</param>
    public void StopAudios(AudioType type)
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            // An id whose entry was unloaded reports AudioType.None and so is stopped only when
            // None is asked for.
            var audioType = GetAudioType(id);

            if (audioType != type)
            {
                continue;
            }

            var source = item.Value;
            while (source.Count > 0)
            {
                var audio = source.Dequeue();
                audio.Stop();
                Recycle2CacheAudios(id, audio);
            }
        }
    }

    /// <summary>
    /// 停止某个场景的声音。
    /// </summary>
    /// <param name="type">声音播放场景。</param>
    public void StopAudios(WhereAudioPlay type)
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            var audioScene = GetAudioScenes(id);

            if (audioScene != type)
            {
                continue;
            }

            var source = item.Value;
            while (source.Count > 0)
            {
                var audio = source.Dequeue();
                audio.Stop();
                Recycle2CacheAudios(id, audio);
            }
        }
    }

    /// <summary>
    /// 停止所有类型的声音。
    /// </summary>
    public void StopAudios()
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        // Also called by RelaseAllAudios before the dictionaries are cleared.
        foreach (var item in playingAudios)
        {
            var id = item.Key;

            var source = item.Value;
            while (source.Count > 0)
            {
                var audio = source.Dequeue();
                audio.Stop();
                Recycle2CacheAudios(id, audio);
            }
        }
    }
    /// <summary>
    /// 暂停所有声音
    /// </summary>
    /// <param name="isPause">是否暂停</param>
    public void PauseAndUnPauseAudios(bool isPause)
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            var audioType = GetAudioType(id);

            // Sounds are skipped, so only music and other non-Sound types are paused or resumed.
            if (audioType == AudioType.Sound)
            {
                continue;
            }

            var source = item.Value;
            foreach (var audio in source)
            {
                if (isPause)
                {
                    audio.Pause();
                }
                else
                {
                    // A source queued but never started, as PlayAudio leaves it while music is
                    // off, is still not playing after UnPause, so Play starts it.
                    audio.UnPause();
                    if (!audio.isPlaying)
                        audio.Play();
                }
            }
        }
    }


    /// <summary>
    /// 统一修改同类型声音的音量
    /// </summary>
    /// <param name="type">声音类型</param>
    /// <param name="volume">音量</param>
    public void AddOrSubAudiosVolume(AudioType type, float volume)
    {
        // Music volume is written straight onto playing music sources, replacing any per-call
        // factor; a new sound volume only affects later plays.
        if (type == AudioType.Music)
        {
            musicVolume = volume;
            SettingMusicAudioVolume(volume);
        }

        if (type == AudioType.Sound)
        {
            soundVolume = volume;
        }

    }

    /// <summary>
    /// 统一设置音乐类型的音量大小
    /// </summary>
    /// <param name="volume">音量</param>
    void SettingMusicAudioVolume(float volume)
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            var audioType = GetAudioType(id);

            if (audioType == AudioType.Sound)
            {
                continue;
            }

            var source = item.Value;
            foreach (var audio in source)
            {
                audio.volume = volume;
            }
        }
    }

    /// <summary>
    /// 缓慢降低音乐的音量
    /// </summary>
    /// <param name="time">缓降时间</param>
    public void FadeOutAudioVolume(float time)
    {
        // Nothing fades while music is switched off or paused.
        if (playingAudios.Count <= 0 || !isPlayMusic || isMusicPaused)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            var source = item.Value;
            var audioType = GetAudioType(id);

            if (audioType == AudioType.Sound || source.Count <= 0)
            {
                continue;
            }

            // Only the head of each non-Sound queue is faded, and only if it is playing.
            var audio = source.Peek();
            if (audio.isPlaying)
            {
                StartCoroutine(FadeOutAudioVolume(audio, time));
            }
        }
    }

    private IEnumerator FadeOutAudioVolume(AudioSource audioSource, float time)
    {
        var StartVolume = audioSource.volume;
        while (audioSource.volume > 0)
        {
            // Each frame removes StartVolume * deltaTime / time, so volume reaches zero after
            // about time seconds; with start 1, time 2 s and 60 fps each step is about 0.0083.
            audioSource.volume -= StartVolume * Time.deltaTime / time;
            yield return null;
        }

        // The source is stopped and its start volume restored for the next play, but it stays in
        // playingAudios.
        audioSource.Stop();
        audioSource.volume = StartVolume;

    }
    #endregion

    #region 外部API
    /// <summary>
    /// 释放所有的分配出来的资源
    /// </summary>
    public void RelaseAllAudios()
    {
        // Stopping first returns every playing source to the idle queues, so all of them are
        // children of this object and are destroyed below.
        StopAudios();  //停止播放 

        //销毁所有控件
        audioDatas.Clear();
        cacheAudios.Clear();
        playingAudios.Clear();
        // Children are destroyed from the last index down to the first.
        int childCount = transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform temp = this.transform.GetChild(i);
            GameObject.DestroyObject(temp.gameObject);
        }
    }
    /// <summary>
    /// 设置音乐音乐是否播放
    /// </summary>
    /// <param name="isPlaying">是否播放设置</param>
    public void MusicSetting(bool isPlaying)
    {
        this.isPlayMusic = isPlaying;
        // Music is paused if it is switched off or paused for backgrounding; it resumes only when
        // both flags allow it.
        PauseAndUnPauseAudios(!isPlaying || isMusicPaused);
    }

    /// <summary>
    /// 设置音效是否播放
    /// </summary>
    /// <param name="isPlaying"></param>
    public void SoundSetting(bool isPlaying)
    {
        // Only later plays are gated; sounds already playing continue.
        this.isPlaySound = isPlaying;
    }

    /// <summary>
    /// 涉及到应用退入后台时，音乐停止播放
    /// </summary>
    /// <param name="isPause">是否暂停</param>
    public void MusicPause(bool isPause)
    {
        this.isMusicPaused = isPause;
        // Same rule as MusicSetting: music resumes only when it is both switched on and not
        // paused.
        PauseAndUnPauseAudios(!isPlayMusic || isPause);
    }
    #endregion

    #region private methods
    /// <summary>
    /// 返回可以播放的声音资源
    /// </summary>
    /// <param name="audioId">声音id</param>
    /// <param name="type">类型</param>
    AudioSource GetReadyPlayAudio(int audioId, AudioType type)
    {
        Queue<AudioSource> queue = null;
        // No idle queue means no clip for this id has finished loading; for music the id is kept
        // in loadingMusicId so checkPlayLoadMusic can start it later.
        if (!cacheAudios.TryGetValue(audioId, out queue))
        {
            Debug.LogWarning("not found cache AudioId:"+ audioId);

            type = GetAudioType(audioId);
            if (type == AudioType.Music)
            {
                loadingMusicId = audioId;
            }
            return null;
        }

        AudioSource audioSource = null;
        if (type == AudioType.Music) //如果是音乐，从缓存队列里读取，如果为空则取不出来
        {
            // Music never takes over a playing source; with the idle queue empty nothing plays.
            if (queue.Count <= 0)
            {
                return null;
            }
            audioSource = queue.Dequeue();  
            Cache2PlayingAudios(audioId, audioSource);
            return audioSource;
        }

        // A sound with every source busy is refused when Overrun is 1; otherwise the oldest
        // playing source is taken over and restarted. With MaxCount 2 and both playing, a third
        // play reuses the first.
        if (queue.Count <= 0)
        {
            ZTableAudio.Entry data = null;
            if(audioDatas.TryGetValue(audioId,out data) && data.Overrun == 1)
            {
                return null;
            }

            audioSource = GetPlayingAudio(audioId);
            if (audioSource == null)
            {
                return null;
            }
        }
        else
        {
            audioSource = queue.Dequeue();
        }

        // A reused source was dequeued from playingAudios and is enqueued again here, which moves
        // it to the back.
        Cache2PlayingAudios(audioId, audioSource);
        return audioSource;
    }

    /// <summary>
    /// 正在播放队列
    /// </summary>
    /// <param name="audioId">声音id</param>
    /// <param name="source">播放器</param>
    void Cache2PlayingAudios(int audioId, AudioSource source)
    {
        Queue<AudioSource> queue = null;
        if (!playingAudios.TryGetValue(audioId, out queue))
        {
            queue = new Queue<AudioSource>();
            playingAudios.Add(audioId, queue);
        }

        queue.Enqueue(source);
    }

    void Recycle2CacheAudios(int audioId, AudioSource source)
    {
        Queue<AudioSource> queue = null;

        // A missing idle queue, as after RelaseAllAudios or for ids never loaded, is logged and
        // the source ends up in neither store.
        if (!cacheAudios.TryGetValue(audioId, out queue))
        {
            Debug.LogError("Recycle to cache audios error! name==" + audioId);
            return;
        }

        queue.Enqueue(source);
    }

    /// <summary>
    /// 获取对应声音播放队列
    /// </summary>
    /// <param name="audioId">声音id</param>
    AudioSource GetPlayingAudio(int audioId)
    {
        Queue<AudioSource> queue = null;
        // Dequeues the head, the source that entered playingAudios longest ago.
        if (!playingAudios.TryGetValue(audioId, out queue) || queue.Count <= 0)
        {
            return null;
        }
        return queue.Dequeue();
    }
    #endregion

    /// <summary>
    /// Checks only the head of each playing queue per frame and recycles it once it is neither
    /// looping nor playing, so sources behind it wait their turn and at most one source per id
    /// returns each frame.
    /// </summary>
    void Update()
    {
        if (playingAudios.Count <= 0)
        {
            return;
        }

        foreach (var item in playingAudios)
        {
            var id = item.Key;
            var source = item.Value;

            if (source.Count <= 0)
            {
                continue;
            }

            var audio = source.Peek();
            // Looping sources never end on their own and leave playingAudios only through the Stop
            // methods.
            if(audio.loop)
            {
                continue;
            }
            if (audio.isPlaying)
            {
                continue;
            }

            source.Dequeue();
            Recycle2CacheAudios(id, audio);
        }
    }

    private void checkPlayLoadMusic(int audioId)
    {
        // Runs after each clip load; the remembered music is played only when no music source is
        // currently playing, so sources pooled later for music already playing change nothing.
        if(loadingMusicId == audioId)
        {
            Debug.Log("Audio checkPlayLoadMusic audioId:"+ audioId);
            bool isPlaying = false;
            foreach (var item in playingAudios)
            {
                var id = item.Key;
                var source = item.Value;
                var audioType = GetAudioType(id);
                if (audioType == AudioType.Music)
                {
                    foreach (var audio in source)
                    {
                        if (audio.isPlaying)
                        {
                            isPlaying = true;
                        }
                    }
                }
            }
            if (!isPlaying)
            {
                Debug.Log("Audio checkPlayLoadMusic play audioId:" + audioId);
                // PlayAudio still applies the music switch and pause flags, so music that is off
                // is only moved into playingAudios.
                PlayAudio(loadingMusicId);
            }
        }
    }
}
