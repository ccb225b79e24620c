/*
 * Runs the game's sharing flow: it listens for share events, builds a share image, and hands it to
 * the platform's native share with a link. Most events set _message and _shareKey (or clear them
 * to null) before calling ShowShareDialog. ShowShareDialog looks up the share table entry, checks
 * the unlock level and composes background, logo and foreground art into _finalRt through
 * GenFinalResult. It then shares at once, opens the weekly challenge dialog, or opens a dialog
 * whose confirm action shares. Room captures go through CaptureImage, which moves the room root
 * under a private offscreen canvas and camera, renders it, and then either saves a JPG or keeps
 * the texture and uploads it. _curShareId holds the last shared id so that the native share-done
 * callback can report it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分享系统逻辑
/// </summary>
public class ZShareLogic : ZLogicBase
{
    /// <summary>
    /// Offscreen root holding the capture camera and canvas. It is built on the first capture at
    /// that capture's size and stays inactive except during a render.
    /// </summary>
    private GameObject _captureRoot;
    private Canvas _canvas;
    private Camera _camera;
    /// <summary>
    /// Failed attempts taken from the last ShareTryM3Win event, compared with the Param of the
    /// m3_win_challenge_times entry.
    /// </summary>
    private int _failCount;
    private string _roomPhotoShareId = "room_photo_share";
    private string _weeklyChallenge = "weekly_challenge";
    /// <summary>
    /// Id of the last share passed to native share, sent back in ShareCompleted when the SDK
    /// reports completion.
    /// </summary>
    private string _curShareId = string.Empty;
    /// <summary>
    /// When non-null, GetUrl appends this as a key query parameter with spaces turned into
    /// underscores. When null, the URL carries no key.
    /// </summary>
    private string _shareKey = string.Empty;

    /// <summary>
    /// Pixel size of the composed share card and of the uploaded room capture. GenFinalResult draws
    /// in this coordinate space.
    /// </summary>
    private const int IMAGE_WIDTH = 1200;
    private const int IMAGE_HEIGHT = 630;

    /// <summary>
    /// Share body text. When it is null, ShowShareDialog falls back to the entry's translated Desc,
    /// so callers reset it to null to avoid reusing an older message.
    /// </summary>
    private string _message;
    private RenderTexture _finalRt;
    /// <summary>
    /// Texture kept from the latest upload capture (ToJpg with destroy false). SharePhoto does
    /// nothing until this is set.
    /// </summary>
    private Texture2D _shareTex;
    /// <summary>
    /// Upload name of the last picture. GetUrl adds it as the image parameter for the room photo
    /// share.
    /// </summary>
    private string _shareTexName;

    protected override void registerEvents()
    {
        var ec = GetEventComp();
        // Runs two captures. The first uses the requested file and size and reports the saved path
        // to onSaveDone. The second renders at 1200x630 for upload and does not call onSaveDone,
        // because isShare is true.
        ec.Listen<GameEvents.ShareCaptureImage>((evt) =>
        {
            CaptureImage(evt.fileName, evt.onSaveDone, evt.needAdjustRoomUis, evt.width, evt.height, false);

            //上传卧室图片
            var currentRoom = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom;
            // The upload name comes from the hash of the room's JSON, so an unchanged room gives
            // the same name and UploadToServer skips the upload. For example, version 3 and hash
            // 12345 give "3sharepic12345.jpg".
            int hashcode = currentRoom.ToJson().ToString().GetHashCode();
            int version = ZTableManager.Instance.GetGameConfigByID(1).ShareResourceVersion;
            string uploadName = version.ToString()+"sharepic"+hashcode.ToString()+".jpg";
            CaptureImage("shareEditor.jpg", evt.onSaveDone, evt.needAdjustRoomUis, ZShareLogic.IMAGE_WIDTH, ZShareLogic.IMAGE_HEIGHT, true, uploadName);

        });
        ec.Listen<GameEvents.ShareChallengeProgress>(evt =>
        {
            byte[] data = evt.texture.EncodeToJPG();
            // The share starts when the upload finishes or after one second, whichever comes
            // first. The shared flag keeps the second trigger from sharing again.
            var shared = false;
            const float timeOut = 1.0f;
            // Writes the challenge image to share.jpg, sends the analytics event, records
            // _curShareId and opens native share with the weekly challenge URL.
            Action doShare = () =>
            {
                shared = true;
                var shareName = "share.jpg";
                string path = Application.persistentDataPath + "/" + shareName;
                ZFileUtil.SaveFile(path, data);
                GetEventComp().Send(GameEvents.ZGB_SendShareSendBi.Create(_weeklyChallenge));
                _curShareId = _weeklyChallenge;
                ZPlatformUtils.Instance.NativeShare(evt.title, evt.message, GetUrl(_weeklyChallenge), Application.persistentDataPath + "/" + shareName);
            };
            UploadToServer(data, evt.uploadName, () =>
            {
                if (!shared) {
                    doShare();
                }
            });
            this.Delay(timeOut, () =>
            {
                if (!shared)
                {
                    doShare();
                }
            });
        });
        ec.Listen<GameEvents.ShowChallengeShare>(evt =>
        {
            // Clearing both fields makes ShowShareDialog use the entry's own Desc and keeps any
            // key out of the URL.
            _message = null;
            _shareKey = null;
            ShowShareDialog(_weeklyChallenge);
        });
        ec.Listen<GameEvents.ShareNormal>((evt) =>
        {
            ShareNormal(evt.id);
        });
        ec.Listen<GameEvents.ShareM3WinConstant>((evt) =>
        {
            // Unlike TryTriggerM3WinConstant, this path checks neither the win count nor the
            // cooldown. GetWinContantMessage also sets _shareKey to the win count.
            const string id = "m3_win_constant";
            var entry = ZTableManager.Instance.GetShareByID(id);
            _message = GetWinContantMessage(entry);
            ShowShareDialog(id);
        });
        ec.Listen<GameEvents.ShareTryM3Win>((evt) =>
        {
            // Stored before triggering because TryTriggerM3WinChallengeTimes reads the field, not
            // the event.
            _failCount = evt.failedTimes;
            TryTriggerM3Share(evt.runtimeData);
        });
        ec.Listen<GameEvents.ObtainFurniture>((evt) =>
        {
            ZTableFurniture.Entry entry = ZTableManager.Instance.GetFurnitureByID(evt.furnitureId);
            if (entry != null)
            {
                this.Delay(1.5f, () => //延迟一会，等界面切回来再弹出来
                {
                    ShareFurniture(entry);
                });
            }
        });
        ec.Listen<GameEvents.ObtainFurnitureGroup>((evt) =>
        {
            ZTableFurnitureGroup.Entry entry = ZTableManager.Instance.GetFurnitureGroupByID(evt.furnitureGroupId);
            if (entry != null)
            {
                ShareFurnitureGroup(entry);
            }
        });
        ec.Listen<GameEvents.SharePhoto>((evt) =>
        {
            // Needs a texture kept by an earlier upload capture. That texture replaces the table's
            // background image.
            if (_shareTex != null)
            {
                _message = null;
                _shareKey = null;
                ShowShareDialog(evt.id, _shareTex);
            }
        });
        ec.Listen<SDKManagerEvents.SDKManagerCB> (evt => {
            // Other SDK callbacks are ignored here.
            if (evt.cbType != SDKManagerEvents.CBType.ElsaDex_NativeShareDone)
                return;
			bool ok;
			string info;
			if (string.IsNullOrEmpty (evt.cbStr)) {
				ok = false;
				info = string.Empty;
			} else {
				// A leading '0' means success, and info is the text from the third character on.
				// For example, "0:done" gives ok true and info "done". An empty string reports
				// failure with no info.
				ok = evt.cbStr [0] == '0';
				info = evt.cbStr.Substring (2);
			}
            ec.Send(GameEvents.ShareCompleted.Create(_curShareId, ok, info));
        });
	}

    /// <summary>
    /// Builds the offscreen rig. The orthographic size of half the height makes one world unit
    /// match one pixel vertically. The camera culls to the CaptureImage layer only, and the canvas
    /// is drawn by that camera and scaled against a 1364x768 reference.
    /// </summary>
    void CreateCaptureRoot(int width, int height)
    {
        int layer = LayerMask.NameToLayer("CaptureImage");

        //请一定要保证输出图片正确，不能去修改RoomCaptureCamera的状态以及显示状态，
        //输出的图涉及的相关UI合成要保证为控制范围内
        GameObject root = new GameObject("CaptureRoot");
        GameObject captureCameraObj = new GameObject("CaptureCamera");
        captureCameraObj.transform.SetParent(root.transform, false);
        captureCameraObj.layer = layer;
        Camera camera = captureCameraObj.AddComponent<Camera>();
        // Mask with only the CaptureImage layer bit set, so the camera sees nothing else in the
        // scene.
        camera.cullingMask = 1 << layer;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.orthographic = true;
        camera.orthographicSize = height * 0.5f;

        GameObject uiObj = new GameObject("CaptureCanvas");
        uiObj.transform.SetParent(root.transform, false);
        uiObj.layer = layer;
        Canvas canvas = uiObj.AddComponent<Canvas>();
        RectTransform uiRt = uiObj.GetComponent<RectTransform>();
        uiRt.sizeDelta = new Vector2(width, height);
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = camera;

        _camera = camera;
        _captureRoot = root;
        _canvas = canvas;

        CanvasScaler scaler = uiObj.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1364,768);
        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        // Kept inactive so the rig doesn't draw every frame. CaptureImage turns it on only around
        // its manual Render call.
        _captureRoot.SetActive(false);
    }

    /// <summary>
    /// Encodes the texture through ToJpg, which destroys its temporary texture. A null name becomes
    /// capture.jpg. Returns the full path under persistent data.
    /// </summary>
    string SaveToImage(string fileName, RenderTexture rt)
    {
        byte[] data = ToJpg(rt);

        if (fileName == null)
        {
            fileName = "capture.jpg";
        }
        string path = Application.persistentDataPath + "/" + fileName;
        ZFileUtil.SaveFile(path, data);
        return path;
    }

    /// <summary>
    /// ReadPixels reads from the active render texture, so rt is made active for the read and reset
    /// afterwards. With destroy false, the texture is kept in _shareTex instead of being destroyed.
    /// </summary>
    byte[] ToJpg(RenderTexture rt, bool destroy = true)
    {
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);

        RenderTexture.active = rt;

        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        RenderTexture.active = null;
        tex.Apply();

        byte[] data = tex.EncodeToJPG();
        if (destroy)
        {
            GameObject.Destroy(tex);
        } else
        {
            _shareTex = tex;
        }
        return data;
    }

    void CaptureImage(string fileName, Action<string> onSaveDone, bool needAdjustRoomUis, int width, int height, bool isShare, string uploadName = null)
    {
        // Temporary texture, released once the image has been saved or uploaded.
        RenderTexture rt = RenderTexture.GetTemporary(width, height);
        Transform roomParent = null;
        Transform prevParent = null;
        ZRoomView roomView = null;

        // roomParent stays null unless a listener calls back before Send returns. In that case the
        // capture renders without the room.
        GetEventComp().Send(GameEvents.QueryRoomRootNode.Create((Transform parent) =>
        {
            roomParent = parent;
        }));

        if (_captureRoot == null)
        {
            CreateCaptureRoot(width, height);
        }

        //需要的话，动态将Room的UIScreen对象的GameObject引用加入到_captureRoot中进行输出，否则输出不显示
        if (roomParent != null)
        {
            roomView = GameUtils.FindChildTypeRecursive<ZRoomView>(roomParent);
            if (roomView != null)
            {
                if (needAdjustRoomUis)
                {
                    roomView.HideAllUIs();
                }
            }
            prevParent = roomParent.parent;
            // Moving the room under the capture canvas puts it in front of the capture camera.
            // Passing false keeps its local transform.
            roomParent.SetParent(_canvas.transform, false);

            // Enlarges the room when the screen is narrower than 1364:768 and the capture is at
            // share width. For example, on a 1200x900 screen, 900*1.776 is about 1598, so the
            // scale is about 1.33.
            float width2height = 1364.0f / 768.0f;
            if (Screen.width < Screen.height * width2height && width == ZShareLogic.IMAGE_WIDTH)
            {
                float scale = (Screen.height * width2height / Screen.width);
                roomParent.transform.localScale = new Vector3(scale, scale, 1);
            }
        }

        // Active only for this one Render, then hidden again.
        _captureRoot.SetActive(true);

        _camera.targetTexture = rt;
        _camera.Render();
        _camera.targetTexture = null;
        _captureRoot.SetActive(false);

        // Restores the room: it refreshes the UIs, moves it back under its old parent as the first
        // child, and resets the scale to 1 whether or not it was scaled.
        if (roomParent != null)
        {
            if (roomView != null)
            {
                if (needAdjustRoomUis)
                {
                    roomView.UpdateAllUIs();
                }
            }
            roomParent.SetParent(prevParent, false);
            roomParent.SetAsFirstSibling();
            roomParent.transform.localScale = new Vector3(1, 1, 1);
        }

        // An upload capture keeps the texture and uploads the bytes. A file capture saves the JPG
        // and reports its path.
        if (isShare){
            byte[] data = ToJpg(rt, false);
            UploadToServer(data, uploadName);
        }
        else{
            string path = SaveToImage(fileName, rt);

            if (onSaveDone != null)
            {
                onSaveDone(path);
            }
        }


        RenderTexture.ReleaseTemporary(rt);
    }

    /// <summary>
    /// Records the name first so that GetUrl can use it. The picture is uploaded only if the server
    /// reports it missing. The callback goes to UploadPicture, or runs directly when the picture
    /// already exists.
    /// </summary>
    void UploadToServer(byte[] data, string uploadName, Action callback = null)
    {
        _shareTexName = uploadName;
        Singleton<FennoDorNetwork>.Instance.IsPictureExist(_shareTexName, (isExist) =>{
            if(!isExist){
                Singleton<FennoDorNetwork>.Instance.UploadPicture(data, _shareTexName, callback);
            }else if(callback != null){
                callback();
            }
        });
    }

    void ShareNormal(string id)
    {
        _message = null;
        _shareKey = null;
        ShowShareDialog(id);
    }

    /// <summary>
    /// Finds the first unlocked entry whose id starts with get_group_furniture and whose Param
    /// equals the group id. The message takes the translated group title. If nothing matches,
    /// nothing is shown.
    /// </summary>
    void ShareFurnitureGroup(ZTableFurnitureGroup.Entry groupEntry)
    {
        List<ZTableShare.Entry> entries = ZTableManager.Instance.GetShare().entries;
        foreach (ZTableShare.Entry entry in entries)
        {
            if (!IsShareUnlocked(entry))
            {
                continue;
            }
            string prefix = "get_group_furniture";
            if (entry.Id.StartsWith(prefix))
            {
                if (entry.Param == groupEntry.Id)
                {
                    string title = Singleton<ZLocalizationManager>.Instance.Translate(groupEntry.Title);
                    _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, title);
                    ShowShareDialog(entry.Id);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Same search with the get_furniture prefix, which ids starting with get_group_furniture do
    /// not match. Here the translated title also becomes the URL key.
    /// </summary>
    void ShareFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        List<ZTableShare.Entry> entries = ZTableManager.Instance.GetShare().entries;
        foreach (ZTableShare.Entry entry in entries)
        {
            if (!IsShareUnlocked(entry))
            {
                continue;
            }
            string prefix = "get_furniture";
            if (entry.Id.StartsWith(prefix))
            {
                if (entry.Param == furnitureEntry.Id)
                {
                    string title = Singleton<ZLocalizationManager>.Instance.Translate(furnitureEntry.Title);
                    _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, title);
                    _shareKey = title;
                    ShowShareDialog(entry.Id);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Builds base/game/id/lang, then adds query parameters, with "?" before the first and "&amp;"
    /// before the rest. For example, id m3_win_few_steps with key "3" ends in
    /// "/m3_win_few_steps/en?key=3".
    /// </summary>
    string GetUrl(string id)
    {
        string lang = Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();
        string uri = string.Format("{0}/{1}/{2}/{3}", "https://share.example", FennoDorConfig.GameName, id, lang);

        bool firstParamAdded = false;

        if (id == _roomPhotoShareId)
        {
            uri += firstParamAdded ? "&" : "?";
            uri += "image=" + _shareTexName;
            firstParamAdded = true;
        }

        if (_shareKey != null)
        {
            uri += firstParamAdded ? "&" : "?";
            uri += "key=" + _shareKey.Replace(' ', '_');
            firstParamAdded = true;
        }

        Debug.LogFormat("share url {0}", uri);

        return uri;
    }

    /// <summary>
    /// Does nothing if the id is not in the table or the player's level is below the entry's
    /// UnlockLevel.
    /// </summary>
    void ShowShareDialog(string id, Texture2D texture = null)
    {
        ZTableShare.Entry entry = ZTableManager.Instance.GetShareByID(id);
        if (entry == null)
        {
            return;
        }
        if (!IsShareUnlocked(entry))
        {
            return;
        }

        string title = Singleton<ZLocalizationManager>.Instance.Translate(entry.Title);
        
        if (_message == null)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc);
        }

        // The image is composed before branching, so each dialog and doShare get the current
        // _finalRt.
        GenFinalResult(texture, entry);

        Action doShare = () =>
        {
            const string shareName = "share.jpg";
            SaveToImage(shareName, _finalRt);
            GetEventComp().Send(GameEvents.ZGB_SendShareSendBi.Create(id));

            _curShareId = id;
            ZPlatformUtils.Instance.NativeShare(title, _message, GetUrl(id), Application.persistentDataPath + "/" + shareName);
        };

        // The room photo shares at once. The weekly challenge dialog gets only the image, not
        // doShare. Every other id gets a share dialog with doShare as its confirm action.
        if (id == _roomPhotoShareId)
        {
            doShare();
           
        } else if (id == _weeklyChallenge)
        {
            var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Weekly_Challenge_Progress_Dialog") as ZMainWeeklyChallengeProgressDialog;
            dlg.Init(_finalRt);
        } else
        {
            var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Share_Dialog") as ZMainShareDialog;
            dlg.Init(_message, _finalRt, doShare);
        }
    }

    /// <summary>
    /// Orders entries by ascending Order, using the difference cast to int.
    /// </summary>
    static Comparison<ZTableShare.Entry> cwc = new Comparison<ZTableShare.Entry>(
            (ZTableShare.Entry x, ZTableShare.Entry y) =>
            {
                return (int)(x.Order - y.Order);
            });
    bool TryTriggerM3Share(TaldaVel.ZEraseRuntimeData runtimeData)
    {
        List<ZTableShare.Entry> entries = ZTableManager.Instance.GetShare().entries;
        // Sorts the returned list in place so that triggers are tried in Order.
        entries.Sort(cwc);

        // The first entry whose trigger passes is shown, so one match shows at most one dialog.
        foreach (ZTableShare.Entry entry in entries)
        {
            if (TryTriggerM3ShareByEntry(entry, runtimeData))
            {
                ShowShareDialog(entry.Id);
                return true;
            }
        }
        return false;
    }

    bool TryTriggerM3ShareByEntry(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // _shareKey is reset before each trigger so a trigger sets only its own key. Ids not
        // listed return false.
        if (!IsShareUnlocked(entry))
        {
            return false;
        }
        _shareKey = null;
        switch(entry.Id)
        {
        case "m3_win_constant":
            return TryTriggerM3WinConstant(entry, runtimeData);
        case "m3_win_challenge_times":
            return TryTriggerM3WinChallengeTimes(entry, runtimeData);
        case "m3_win_few_steps":
            return TryTriggerM3WinFewSteps(entry, runtimeData);
        case "m3_win_cost_gems":
            return TryTriggerM3CostGems(entry, runtimeData);
        default:
            break;
        }

        return false;
    }

    /// <summary>
    /// Besides returning the text, this sets _shareKey to the current win count.
    /// </summary>
    string GetWinContantMessage(ZTableShare.Entry entry)
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        int times = userData.m3UserData.GetWinCount();
        _shareKey = times.ToString();
        return Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, times);
    }

    /// <summary>
    /// Triggers only when the win count equals Param exactly and the cooldown has passed. Once the
    /// count is above Param, it sends the event for the win-constant button instead. For example,
    /// with Param 10, a cooldown of 86400, the last share at 950000 and now 1000000, the share is
    /// refused until 1036400.
    /// </summary>
    bool TryTriggerM3WinConstant(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;

        int times = userData.m3UserData.GetWinCount();
        if (times > entry.Param)
        {
            GetEventComp().Send(GameEvents.ShareShowM3WinConstantButton.Create());
            return false;
        }
        if (times == entry.Param)
        {
            int now = ZTimeUtils.UtcDateTimeToTimeStamp(DateTime.Now);
            int sharecd = ZTableManager.Instance.GetGameConfigByID (1).ShareWinConstantCd;
            if (now < userData.shareData.lastWinShareTime + sharecd)
                return false;
            // The cooldown start is stored only when the share actually triggers.
            userData.shareData.lastWinShareTime = now;

            _message = GetWinContantMessage(entry);
            return true;
        }

        return false;
    }

    bool TryTriggerM3WinChallengeTimes(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // Triggers once the stored fail count reaches Param. The count becomes both the message
        // argument and the key.
        if (_failCount >= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, _failCount);
            _shareKey = _failCount.ToString();
            return true;
        }
        return false;
    }

    bool TryTriggerM3WinFewSteps(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // Coin-goal levels never trigger. For example, with Param 3 and 2 moves left, the message
        // uses 2 and the key is "2".
        if ((!runtimeData.goal.IsCoinGoal) && runtimeData.successMoveLeft <= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, runtimeData.successMoveLeft);
            _shareKey = runtimeData.successMoveLeft.ToString();
            return true;
        }
        return false;
    }

    bool TryTriggerM3CostGems(ZTableShare.Entry entry, TaldaVel.ZEraseRuntimeData runtimeData)
    {
        // Triggers when gems spent in the level reach Param.
        if (runtimeData.gemCost >= entry.Param)
        {
            _message = Singleton<ZLocalizationManager>.Instance.Translate(entry.Desc, runtimeData.gemCost);
            _shareKey = runtimeData.gemCost.ToString();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drops the text after the last dot and prefixes "Share/". For example, "room.png" becomes
    /// "Share/room". A name without a dot is only prefixed.
    /// </summary>
    string GetImagePath(string file)
    {
        int dot = file.LastIndexOf('.');
        if (dot >= 0)
        {
            file = file.Substring(0, dot);
        }
        return "Share/"+file;
    }

    /// <summary>
    /// Draws tex centred on (x, y) at the given scale. For example, a 600x300 texture at scale 0.5
    /// centred on (600, 315) fills the rect (450, 240, 300, 150).
    /// </summary>
    void DrawTexture(Texture2D tex, float x, float y, float scale)
    {
        float width = tex.width * scale;
        float height = tex.height * scale;
        Graphics.DrawTexture(new Rect(x - width / 2, y - height / 2, width, height), tex);
    }

    /// <summary>
    /// A null background falls back to the entry's table image. Foreground art takes a language
    /// suffix except for furniture entries. A missing logo for the current language falls back to
    /// logo_en.
    /// </summary>
    void GenFinalResult(Texture2D bgTexture, ZTableShare.Entry entry)
    {
        if (bgTexture == null)
        {
            bgTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("bg/" + entry.Image), false);
        }
        string lang = Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();
        string file;
        if (entry.Id.Contains("furniture"))
        {
            file = GetImagePath("fg/" + entry.FrRes);
        } else
        {
            file = GetImagePath("fg/" + entry.FrRes + "_" + lang);
        }
        Texture2D fgTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(file, false);

        Texture2D logoTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("fg/logo_" + lang), false);
        if (logoTexture == null)
        {
            logoTexture = Singleton<ZResourceManager>.Instance.CreateSync<Texture2D>(GetImagePath("fg/logo_en"), false);
        }

        // Created once and reused for later shares, so each call redraws it fully.
        if (_finalRt == null)
        {
            _finalRt = new RenderTexture(ZShareLogic.IMAGE_WIDTH, ZShareLogic.IMAGE_HEIGHT, 0);
        }
        RenderTexture.active = _finalRt;

        GL.PushMatrix();

        // Sets a pixel space with its origin at the top left and y pointing down, matching the
        // entry's logo and foreground positions.
        GL.LoadPixelMatrix(0, ZShareLogic.IMAGE_WIDTH, ZShareLogic.IMAGE_HEIGHT, 0);
        GL.Clear(true, true, Color.red);

        const float imgWidth = ZShareLogic.IMAGE_WIDTH;
        const float imgHeight = ZShareLogic.IMAGE_HEIGHT;

        if (bgTexture != null)
        {
            // Scales the background to the card width. For example, a 2400-pixel-wide background
            // is drawn at 0.5.
            DrawTexture(bgTexture, imgWidth * 0.5f, imgHeight * 0.5f, ZShareLogic.IMAGE_WIDTH / (float)bgTexture.width);
        }

        // Drawn after the background and before the foreground, so the foreground sits on top.
        if (logoTexture != null)
        {
            DrawTexture(logoTexture, entry.LogoX, entry.LogoY, entry.LogoSizeRatio);
        }

        if (fgTexture != null)
        {
            DrawTexture(fgTexture, entry.FrResX, entry.FrResY, entry.FrResSizeRatio);
        }
        GL.PopMatrix();
        RenderTexture.active = null;
    }

    /// <summary>
    /// Unlocked when the player's level is at least the entry's UnlockLevel.
    /// </summary>
    bool IsShareUnlocked(ZTableShare.Entry entry)
    {
        int level = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
        return level >= entry.UnlockLevel;
    }
}
