/*
 * Routes game events to the audio manager: registerEvents first runs Init, which builds the
 * name-to-id map from the audio table and preloads audio, then subscribes handlers for settings,
 * home and match music, named sounds, pausing and bundle downloads. Every play or stop resolves
 * its name through audioNameToId in PlayOrStopSound, so the map must be filled before any handler
 * fires. Music pausing is shared state: each WhereSwitchMusic source records whether it allows
 * music, and music plays only when none disallows it.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ZAudioLogic: ZLogicBase
{
  /// <summary>
  /// Maps each audio table Resource name to its Id; when a name repeats, the first Id is kept.
  /// </summary>
  private Dictionary<string,int> audioNameToId = new Dictionary<string, int>();
  public enum WhereSwitchMusic
  {
    game,
    ad
  }
  
  /// <summary>
  /// Per-source music permission (true means allowed); a source with no entry never blocks music.
  /// </summary>
  private Dictionary<WhereSwitchMusic, bool> whereSwitchMusic = new Dictionary<WhereSwitchMusic, bool>();
  
  protected override void registerEvents()
  {
    Init();
    
    FennoDorEventComponent eventComp = this.GetEventComp();
    
    eventComp.Listen<ZSettingEvents.SoundEnabled>((ZSettingEvents.SoundEnabled evt) =>
    {
      Singleton<ZAudioManager>.Instance.SoundSetting( evt.enabled );
    });
    
    eventComp.Listen<ZSettingEvents.MusicEnabled>((ZSettingEvents.MusicEnabled evt) =>
    {
      Singleton<ZAudioManager>.Instance.MusicSetting( evt.enabled );
    });
    eventComp.Listen<GameEvents.GameStart>((evt) =>
    {
      PlayHomeMusic();
    });
    eventComp.Listen<GameEvents.ExitGame>((evt) =>
    {
      PlayHomeMusic();
    });
    eventComp.Listen<GameEvents.GameToHome>((evt) =>
    {
      PlayHomeMusic();
    });
    eventComp.Listen<GameEvents.EraseStartGame>((evt) =>
    {
      PlayMatchMusic();
    });
    eventComp.Listen<GameEvents.EraseStartChallenge>((evt) =>
    {
      PlayMatchMusic();
    });
    eventComp.Listen<GameEvents.PlaySound>((evt) =>
    {
      // An audioName missing from the audio table only logs a warning, and nothing plays.
      PlayOrStopSound(evt.audioName, true, evt.volum, evt.callback, evt.loop);
    });

    eventComp.Listen<GameEvents.StopSound>((evt) =>
    {
      // Stopping ignores volume, callback and loop, so fixed placeholder values are passed.
      PlayOrStopSound(evt.audioName, false, 1.0f, null, false);
    });

    eventComp.Listen<GameEvents.PauseMusic>((evt) =>
    {
      PauseOrResumeMusic(evt.pause, evt.where);
    });
    
    eventComp.Listen<GameEvents.ResourceBundleDownloadDone>((e) =>
    {
      if (e.bundleName == "sound")
      {
        var cb = new ZLoadAssetCallbacks(
          delegate(string assetName, object asset, float duration, object userData)
          {
            this.PreloadAllAudio();
          },
          delegate(string assetName, ZLoadResourceStatus status, string errorMessage, object userData)
          {
          },
          delegate(string assetName, float progress, object userData)
          {
          });
        SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(new ZAssetBundleName("sound"), cb);
      }
      
      if (e.bundleName == "music")
      {
        // The music bundle is loaded without callbacks, so no audio is preloaded here.
        SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(new ZAssetBundleName("music"));
      }
    });
  }
  
  #region Audio
  
  private void Init()
  {
    ZTableAudio table = ZTableManager.Instance.GetAudio();
    int size = table.entries.Count;
    for (int i = 0; i < size; i++)
    {
      ZTableAudio.Entry entry = table.entries[i];
      // Duplicate Resource names are skipped instead of making Add throw.
      if (!audioNameToId.ContainsKey(entry.Resource))
      {
        audioNameToId.Add(entry.Resource, entry.Id);
      }
    }
    
    this.PreloadAllAudio();
    
    Singleton<ZLocalizationManager>.Instance.LanguangeChangeEvent += OnLanguageChange;
  }
  
  private void PreloadAllAudio()
  {
    Singleton<ZAudioManager>.Instance.PreloadAudio( WhereAudioPlay.Commom );
    Singleton<ZAudioManager>.Instance.PreloadAudio( WhereAudioPlay.Lobby );
    Singleton<ZAudioManager>.Instance.PreloadAudio( WhereAudioPlay.Game );
  }

  private void PlayHomeMusic()
  {
    // houseId stays -1 and status stays None when no owned-house or current-house data exists.
    int houseId = -1;
    var status = ZResourceStatus.None;
    {
      ZOwnedHousesData ownedHouses = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses;
      if (ownedHouses != null)
      {
        ZHouseData currentHouse = ownedHouses.currentHouse;
        if (currentHouse != null)
        {
          houseId = currentHouse.id;
          status = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState("Music/music_house_bg_" + houseId);
        }
      }
    }
    // None takes the house path too: with no current house the key becomes music_house_bg_-1,
    // which plays only if the table has that name; otherwise nothing plays, since StopAudios
    // already ran.
    if (status == ZResourceStatus.BundleReady ||
      status == ZResourceStatus.BundleUnuse ||
      status == ZResourceStatus.None)
    {
      ZAudioManager.Instance.StopAudios();
      int id = 0;
      if (audioNameToId.TryGetValue("music_house_bg_" + houseId, out id))
      {
        // Playback starts from the preload callback, so it waits until the house track is loaded.
        ZAudioManager.Instance.PreloadHomeMusic(id, () =>
        {
          this.PlayOrStopSound("music_house_bg_" + houseId, true, 1.0f, null, false);
        } );
      }
    }
    else
    {
      // Any other bundle state falls back to the lobby defaults and music_main.
      ZAudioManager.Instance.StopAudios();
      ZAudioManager.Instance.PreloadDefaultMusic(WhereAudioPlay.Lobby);
      PlayOrStopSound("music_main", true, 1.0f, null, false);
    }
  }

  private void PlayMatchMusic()
  {
    ZAudioManager.Instance.StopAudios();
    ZAudioManager.Instance.PreloadDefaultMusic(WhereAudioPlay.Game);
    PlayOrStopSound("music_match", true, 1.0f, null, false);
  }

  private void PlayOrStopSound(string name, bool isPlay = true, float volume = 1.0f, System.Action callback = null, bool loop = false)
  {
    Debug.Log("Audio PlayOrStopSound audioName:"+ name+" isPlay"+ isPlay +" volume:"+ volume);
    int id = 0;
    if (audioNameToId.TryGetValue(name, out id))
    {
      if (isPlay)
      {
        ZAudioManager.Instance.PlayAudio(id, volume, callback, loop);
      }
      else
      {
        ZAudioManager.Instance.StopAudio(id);
      }
    }
    else
    {
      Debug.LogWarning("Audio named " + name + " is not in audio table");
    }
  }

  /// <summary>
  /// Example: ad pauses (ad=false), then game resumes (game=true); CanPlayMusic still returns
  /// false, so music stays paused until ad resumes too.
  /// </summary>
  private void PauseOrResumeMusic(bool pause, WhereSwitchMusic where)
  {
    whereSwitchMusic[where] = !pause;
    // The incoming flag is replaced by the combined result, so one source resuming cannot override
    // another that paused.
    pause = !CanPlayMusic();
    ZAudioManager.Instance.MusicPause(pause);
  }
  
  private void OnLanguageChange(string lang)
  {
    ZAudioManager.Instance.PreloadAudioWhenLanguageChange();
  }
  
  #endregion
  
  private bool CanPlayMusic()
  {
    bool ret = true;
    // Walks every enum value rather than the dictionary and stops at the first source set to
    // false.
    foreach (WhereSwitchMusic where in Enum.GetValues(typeof(WhereSwitchMusic)))
    {
      if (whereSwitchMusic.ContainsKey(where) && !whereSwitchMusic[where])
      {
        ret = false;
        break;
      }
    }
    return ret;
  }
}
