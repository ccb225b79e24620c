/*
 * Drives one furniture slot in a room: the art prefab shown for the group, the icon and outline
 * buttons, a downloading button and badge, and a red point. Awake resolves child nodes, Init
 * supplies the room view, and SetData stores the group data and calls UpdateUI. UpdateUI decides
 * visibility and calls SetFurnitureByName, which loads the prefab synchronously or asynchronously.
 * When the asset bundle is not ready, it shows the default furniture or nothing, plus a
 * downloading button, until OnResourceDownloadDone sees the awaited bundle. Clicks reach
 * OnClickButton, which either sends download-priority and tip events or hands the view to
 * ZRoomView.SelectFurniture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GameEvents;

// 家具组视图。
public class ZFurnitureGroupView : ZComponentBase
{
    // 建造了的家具预设。
    private Transform _furnitureTrans;

    // 家具图标按钮。
    private Transform _iconButtonTrans;
    // 家具轮廓按钮。
    private Transform _outlineButtonTrans;
    // 下载状态的图标。
    private Transform _downloadingButtonTrans;

    // 当前的家具预设名字。
    private string _curFurnitureName;

    // 家具主图片。
    private Image _furnitureImage;
    // 家具主图片周围的轮廓。
    private Transform _furnitureOutlineTrans;

    // 房间视图，点击按钮时选择家具。
    private ZRoomView _roomView;

    // 这个家具位置的名字，和表里的家具一一对应。
    private string _groupName;

    // 这个家具组视图对应的数据。
    private ZFurnitureGroupData _data;

    // 这个家具组的视图是不是选中状态。
    private bool _isSelected;

    // 是否暂时禁止刷新自己。
    private bool _pauseUpdateUI;

    /// <summary>
    /// Passed to PlayAppearFx through SetFurnitureByName, which skips the effect entirely for NONE;
    /// PlayAppearFx itself only checks for NO_SOUND, to suppress the sound.
    /// </summary>
    public enum EffectType
    {
        NONE,     // 不播放特效
        NO_SOUND, // 播放特效但是无声
        FULL,     // 播放特效并有声音
    }

    /// <summary>
    /// Instantiated by UpdateRedPoint under the icon button from the room view's iconRedPoint
    /// template the first time it is needed, and only toggled after that.
    /// </summary>
    private GameObject redPoint;

    /// <summary>
    /// Full bundle name of the asset that was not ready, set by ShowNotReadyFurniture and compared
    /// in OnResourceDownloadDone; every SetFurnitureByName call clears it first.
    /// </summary>
    private string _downloadingBundleName;

    // 下载状态图标的的图片。
    private Transform _iconDownloadTrans;

    /// <summary>
    /// True when no prefab path is current, i.e. after SetFurnitureByName was given a null or empty
    /// path.
    /// </summary>
    public bool isEmtpty
    {
        get
        {
            return string.IsNullOrEmpty(_curFurnitureName);
        }
    }

    // 获取家具组名。
    public string groupName
    {
        get
        {
            return _groupName;
        }
    }

    /// <summary>
    /// While true, UpdateUI returns at once; OnResourceDownloadDone clears it when the awaited
    /// bundle arrives.
    /// </summary>
    public bool pauseUpdateUI
    {
        get
        {
            return _pauseUpdateUI;
        }
        set
        {
            _pauseUpdateUI = value;
        }
    }

    public ZRoomView GetRoomView()
    {
        return _roomView;
    }

    /// <summary>
    /// Must run before clicks, the icon animation, red points or UpdateRoomView, since those paths
    /// read _roomView.
    /// </summary>
    public void Init(ZRoomView roomView)
    {
        _roomView = roomView;
    }

    /// <summary>
    /// Null when no data has been set; otherwise the group's table entry from the data.
    /// </summary>
    public ZTableFurnitureGroup.Entry groupEntry
    {
        get
        {
            if (_data == null)
            {
                return null;
            }

            return _data.entry;
        }
    }

    // 设置家具图标和轮廓线是否激活。
    private void SetIconVisible(bool iconVisible, bool outlineVisible, bool downloadVisible)
    {
        // The previous active states are captured before any change, so the method can tell which
        // elements have just turned on.
        bool oldStateOfIcon = _iconButtonTrans.gameObject.activeSelf;
        bool oldStateOfOutline = _outlineButtonTrans.gameObject.activeSelf;
        _iconButtonTrans.gameObject.SetActive(iconVisible);
        _outlineButtonTrans.gameObject.SetActive(outlineVisible);

        // 如果是首次显示，就更新状态图标。
        if (!oldStateOfIcon)
        {
            if (iconVisible)
            {
                // This runs only on the icon's off-to-on transition, so repeated UpdateUI calls
                // with the icon already shown don't query asset states again.
                UpdateRedPoint();
                SetIconDownloadState(GetFurnitureGroupStatus());
            }
        }

        // Without a downloading button, its old state is taken to equal the requested one, so it
        // can never trigger the animation below.
        bool downloadingState = downloadVisible;
        if (_downloadingButtonTrans != null)
        {
            downloadingState = _downloadingButtonTrans.gameObject.activeSelf;
            _downloadingButtonTrans.gameObject.SetActive(downloadVisible);
        }

        // 如果图标或者轮廓有进一步的开启，则播放动画。
        if ((!oldStateOfIcon && iconVisible) ||
            !oldStateOfOutline && outlineVisible ||
            !downloadingState && downloadVisible)
        {
            // For example, icon going from off to on with the outline unchanged plays the
            // animation once; a call where all three already match plays nothing.
            PlayIconAnim();
        }
    }

    // 按名字设置家具。
    private void SetFurnitureByName(string resPath, bool notReadyFallback, EffectType playEffect = EffectType.NONE)
    {
        // ShowNotReadyFurniture sets this again after its own nested call here returns.
        _downloadingBundleName = null;

        // Same path as already shown: nothing is reloaded, but a requested effect is still
        // replayed.
        if (_curFurnitureName == resPath)
        {
            if (playEffect != EffectType.NONE)
            {
                PlayAppearFx(playEffect);
            }

            return;
        }

        // Stays None for a null or empty path; isEmtpty then routes to the clearing branch, so no
        // load happens.
        ZResourceStatus status = ZResourceStatus.None;

        if (!string.IsNullOrEmpty(resPath))
        {
            status = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(resPath);
            // With the fallback on, a Downloading or BundleUnprepared asset is not loaded and
            // _curFurnitureName stays unchanged; the default furniture or an empty slot is shown
            // with a downloading button instead.
            if (notReadyFallback)
            {
                if (status == ZResourceStatus.Downloading ||
                    status == ZResourceStatus.BundleUnprepared)
                {
                    ShowNotReadyFurniture(resPath);
                    return;
                }
            }
        }

        // Set before loading so that an async callback can tell whether a later call has replaced
        // it.
        _curFurnitureName = resPath;

        // Shared by the async and sync branches. It returns if the component has been destroyed or
        // if _curFurnitureName has moved on: for example, path A loads asynchronously, then path B
        // is set, so A's callback sees B as current and does nothing.
        Action<GameObject> createAction = delegate (GameObject go)
        {
            if (this == null)
            {
                return;
            }

            if (resPath != _curFurnitureName)
            {
                return;
            }

            _furnitureTrans.gameObject.SetActive(true);
            // Old children and cached image and outline references are dropped before the new
            // prefab is parented, so nothing points into the removed prefab.
            GameUtils.RemoveAllChildren(_furnitureTrans);
            _furnitureImage = null;
            _furnitureOutlineTrans = null;

            ChangePrefab(go);

            if (playEffect != EffectType.NONE)
            {
                PlayAppearFx(playEffect);
            }
        };

        // isEmtpty here reflects the path just assigned above.
        if (isEmtpty)
        {
            GameUtils.RemoveAllChildren(_furnitureTrans);
            _furnitureImage = null;
            _furnitureOutlineTrans = null;
            _furnitureTrans.gameObject.SetActive(false);
        }
        else if (status == ZResourceStatus.BundleUnuse)
        {
            // BundleUnuse loads asynchronously; any other status, including a not-ready one when
            // notReadyFallback is false, goes through the synchronous branch below.
            Singleton<ZResourceManager>.Instance.CreateAsync<GameObject>(resPath, true, createAction);
        }
        else
        {
            GameObject go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(resPath, true);
            createAction(go);
        }
    }

    /// <summary>
    /// Does nothing without a table entry. An IsUseDefault value of 1 shows the group's default
    /// furniture; any other value clears the slot.
    /// </summary>
    private void ShowNotReadyFurniture(string assetName)
    {
        ZTableFurnitureGroup.Entry entry = groupEntry;
        if (entry == null)
        {
            return;
        }

        if (entry.IsUseDefault == 1)
        {
            SetToDefaultFurniture();
        }
        else
        {
            SetFurnitureByName(null, false, EffectType.NONE);
        }

        // Creates the downloading button only once; later calls keep the existing one.
        AddDownloadingIconButton();

        // The bundle name is recorded after the nested SetFurnitureByName call, because that call
        // clears _downloadingBundleName at its start.
        ZAssetBundleInfo info = SingletonNew<ZResourceManagerEx>.Instance.GetResourceInfoForAssetName(assetName);
        if (info != null)
        {
            _downloadingBundleName = info.AssetBundleName.FullName;
        }
    }

    // 显示家具轮廓。
    public void ShowFurnitureOutline(bool show)
    {
        if (_furnitureOutlineTrans != null)
        {
            _furnitureOutlineTrans.gameObject.SetActive(show);
        }
    }

    // 替换家具预设。
    private void ChangePrefab(GameObject obj)
    {
        if (gameObject == null)
        {
            return;
        }

        if (obj != null)
        {
            obj.transform.SetParent(_furnitureTrans, false);

            // The prefab needs a child named image with an Image component; the outline, fx and
            // click children are optional.
            _furnitureImage = obj.transform.Find("image").gameObject.GetComponent<Image>();
            _furnitureOutlineTrans = obj.transform.Find("outline");
            if (_furnitureOutlineTrans != null)
            {
                Image furnitureOutlineImage = _furnitureOutlineTrans.gameObject.GetComponent<Image>();
                if (furnitureOutlineImage != null)
                {
                    // The outline is excluded from raycasts, so it does not intercept clicks meant
                    // for the image beneath it.
                    furnitureOutlineImage.raycastTarget = false;
                }

                // The outline follows the stored selection flag, so a prefab swapped in while the
                // view is selected keeps its highlight.
                _furnitureOutlineTrans.gameObject.SetActive(_isSelected);
            }

            Transform fxTrans = obj.transform.Find("fx");
            if (fxTrans != null)
            {
                // fx starts hidden; PlayAppearFx finds it again as a sibling of the outline and
                // pulses it.
                fxTrans.gameObject.SetActive(false);
            }

            // 为可点击的两个节点添加点击响应。
            Transform imageTrans = _furnitureImage.transform;
            // The main image always gets pixel-accurate clicks; the click node gets them only if
            // its ZFurnitureTag asks.
            AddButton(_furnitureImage.transform, true);

            Transform clickTrans = obj.transform.Find("click");
            if (clickTrans != null)
            {
                AddButton(clickTrans, false);
            }
        }
    }

    private void Awake()
    {
        // Children are found by fixed names. A missing furniture node is created, while
        // icon_button and outline_button must exist for SetIconVisible below.
        _furnitureTrans = transform.Find("furniture");
        _iconButtonTrans = transform.Find("icon_button");
        _outlineButtonTrans = transform.Find("outline_button");
        _groupName = gameObject.name;

        if (_furnitureTrans == null)
        {
            GameObject tmpGo = new GameObject("furniture");
            _furnitureTrans = tmpGo.transform;
            _furnitureTrans.SetParent(transform, false);
        }
        else
        {
            _furnitureOutlineTrans = _furnitureTrans.Find("outline");
        }

        // All three are false, so neither the red point update nor the animation runs; this
        // matters because _roomView and _data are not set yet.
        SetIconVisible(false, false, false);
    }

    private void Start()
    {
        // Each uses a standard Button unless a ZFurnitureTag on it asks for pixel clicks.
        AddButton(_iconButtonTrans, false);
        AddButton(_outlineButtonTrans, false);
    }

    // 获取家具组数据。
    public ZFurnitureGroupData GetData()
    {
        return _data;
    }

    // 为一个按钮添加点击事件响应函数。
    private void AddButton(Transform root, bool pixelClick)
    {
        // Nodes without a Graphic get no click handler.
        Graphic graphic = root.gameObject.GetComponent<Graphic>();
        if (graphic == null)
        {
            return;
        }

        // 如果按像素点击没有启动，就看一下是不是有其它的配置。
        if (!pixelClick)
        {
            ZFurnitureTag tag = root.gameObject.GetComponent<ZFurnitureTag>();
            if (tag != null)
            {
                pixelClick = tag.pixelClick;
            }
        }

        // 按像素点击需要一些自定义实现。
        if (pixelClick)
        {
            // Pixel clicks use ZSelectableUnit in place of any Button, so hits are tested against
            // the sprite's alpha.
            ZSelectableUnit button = graphic.gameObject.GetOrAddComponent<ZSelectableUnit>();
            Button oldButton = graphic.gameObject.GetComponent<Button>();
            if (oldButton != null)
            {
                UnityEngine.Object.Destroy(oldButton);
            }

            // The Graphic is treated as an Image with a sprite from here on.
            Image image = graphic as Image;

            // 复制一个副本，因为图像百分比会修改 sprite 对象。
            Sprite oldSprite = image.sprite;
            Sprite newSprite = Sprite.Create(oldSprite.texture, oldSprite.rect, oldSprite.pivot, oldSprite.pixelsPerUnit);
            image.sprite = newSprite;

            // Pixels with alpha below 0.1 ignore raycasts, so transparent parts of the sprite
            // don't catch clicks.
            image.alphaHitTestMinimumThreshold = 0.1f;

            // This branch assigns the handler, replacing any earlier one, while the Button branch
            // adds a listener.
            button.onClick = OnClickButton;
        }
        else
        {
            Button button = graphic.gameObject.GetOrAddComponent<Button>();
            button.onClick.AddListener(OnClickButton);
        }
    }

    // 设置家具数据。
    public void SetData(ZFurnitureGroupData data)
    {
        // UpdateUI runs before SetIcon, which reads _data.entry directly, so data passed here
        // needs an entry.
        _data = data;
        UpdateUI();

        SetIcon();
    }

    // 点击按钮的响应函数。
    private void OnClickButton()
    {
        // Clicks are ignored without data or when the group is locked.
        if (_data == null || _data.locked)
        {
            return;
        }

        // A downloading button means the shown furniture was not ready: the click moves this
        // group's bundles to the front and shows the downloading tip instead of selecting.
        if (_downloadingButtonTrans != null)
        {
            GetEventComp().Send(ResourceSetFurnitureGroupBundlesToTop.Create(_data.id));
            string tips = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FURNITURE_RESOURCE_DOWNLOADING");
            GetEventComp().Send(PromptShowTip.Create(tips));
            return;
        }

        // For unlocked groups, any not-ready asset among the group's furniture blocks selection
        // and shows the badge; otherwise the badge is hidden and selection goes ahead.
        if (_data.unlocked)
        {
            ZResourceStatus status = GetFurnitureGroupStatus();
            if (status == ZResourceStatus.Downloading || status == ZResourceStatus.BundleUnprepared)
            {
                GetEventComp().Send(ResourceSetFurnitureGroupBundlesToTop.Create(_data.id));
                SetIconDownloadState(ZResourceStatus.Downloading);
                string tips = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_FURNITURE_RESOURCE_DOWNLOADING");
                GetEventComp().Send(PromptShowTip.Create(tips));
                return;
            }
            else
            {
                SetIconDownloadState(ZResourceStatus.BundleReady);
            }
        }

        // Groups that are neither locked nor unlocked skip the resource check and go straight to
        // selection.
        if (_roomView != null)
        {
            _roomView.SelectFurniture(this);
        }
    }

    // 为找到的家具节点设置图标。
    private void SetIcon()
    {
        // The icon comes from the furniture type's UnshowedIcon through overrideSprite, leaving
        // the Image's own sprite untouched; an unknown type id leaves the icon unchanged.
        int typeId = _data.entry.Type;
        ZTableFurnitureType.Entry entry = ZTableManager.Instance.GetFurnitureTypeByID(typeId);
        if (entry == null)
        {
            return;
        }

        string icon = entry.UnshowedIcon;
        Image image = _iconButtonTrans.gameObject.GetComponent<Image>();
        Sprite sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(icon, false);
        image.overrideSprite = sprite;
    }

    // 设置家具组视图的选中状态。
    public void SetSelected(bool selected)
    {
        // The flag is stored even without an outline, so ChangePrefab and UpdateUI can apply it
        // once an outline exists.
        _isSelected = selected;

        // 刷新选中 UI。
        if (_furnitureOutlineTrans)
        {
            _furnitureOutlineTrans.gameObject.SetActive(selected);
        }
    }

    // 更新 UI。
    public void UpdateUI()
    {
        if (_pauseUpdateUI)
        {
            return;
        }

        // Missing data or entry hides the whole GameObject, as does data that is not visible;
        // nothing else is refreshed in either case.
        if (_data == null || _data.entry == null)
        {
            Debug.LogFormat("can NOT find the furniture group data of furniture view (GameObject name: {0})",
                gameObject.name);
            gameObject.SetActive(false);
            return;
        }

        if (!_data.visible)      // 如果不可见
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // Passing null makes SetFurniture resolve the entry through GetFurnitureEntry.
        SetFurniture(null, EffectType.NONE);

        bool isInMySweetHome = false;
        // The flag is read right after Send returns, so only a callback invoked during Send
        // affects it; otherwise it stays false and the home branch is skipped.
        Singleton<ZEventManager>.Instance.Send(IsInMySweetHome.Create(delegate (bool isInMyHome, ZOwnedHousesData data) {
            isInMySweetHome = isInMyHome;
        }));

        if (isInMySweetHome)     // 仅在自己的家里
        {
            // 是否可以解锁，完成了前置家具组。
            bool decorated = false;

            // 获取家具表项。
            ZTableFurniture.Entry furnitureEntry = GetFurnitureEntry();

            // 获取所属房间Id。
            ZTableRoom.Entry roomEntry = FennoDorTableTools.FindRoomForFurnitureGroup(_data.entry.Id);

            // 获取房间数据。
            ZRoomData roomData = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.getUnlockedRoom(roomEntry);

            // 获取当前家具组数据。
            ZFurnitureGroupData currentFurGroupData = roomData.getFurnitureGroup(_data.entry.Id);

            // No data for the prerequisite group in this room counts as met; otherwise it must be
            // decorated with a valid selection. For example, a decorated prerequisite whose
            // selectShowIdInvalid is true leaves decorated false, so the icon and outline stay
            // hidden.
            int preFurId = _data.entry.PreFurGroup;
            ZFurnitureGroupData preFurnitureGroupData = roomData.getFurnitureGroup(preFurId);

            // 开启条件：没有前置家具组，或者前置家具组已经装饰并且选择有效。
            decorated = preFurnitureGroupData == null || (preFurnitureGroupData.decorated
                && preFurnitureGroupData.selectShowIdInvalid == false);

            // 如果应该显示图标了，就激活它。
            bool iconState = _data.iconShowing ? decorated : false;


            // 确定轮廓图标状态。
            bool outlineState = !_data.locked && furnitureEntry == null ? decorated : false;

            // 如果正在下载并且家具图片还没有显示，就显示轮廓。
            if (_downloadingButtonTrans != null && _furnitureImage == null)
            {
                outlineState = true;
            }

            // Outline state is (!locked && furnitureEntry == null) ? decorated : false, so it
            // shows for an unlocked slot with nothing to display once the prerequisite is met.
            // Passing true for the downloading button only matters when one exists.
            SetIconVisible(iconState, outlineState, true);
        }
        else
        {
            // Outside the player's own home, the icon and outline are hidden but an existing
            // downloading button stays active.
            SetIconVisible(false, false, true);
        }

        // 刷新选中 UI。
        if (_furnitureOutlineTrans != null)
        {
            // The selection highlight is reapplied after the prefab may have changed.
            _furnitureOutlineTrans.gameObject.SetActive(_isSelected);
        }
    }

    // 显示家具实体。
    private void SetFurniture(ZTableFurniture.Entry furnitureEntry, EffectType playEffect)
    {
        if (furnitureEntry == null)
        {
            furnitureEntry = GetFurnitureEntry();
        }

        if (furnitureEntry == null)
        {
            SetFurnitureByName(null, false, EffectType.NONE);
        }
        else
        {
            SetFurnitureByName(furnitureEntry.ArtRes, true, playEffect);
        }
    }

    // 获取选择的家具表项。
    private ZTableFurniture.Entry GetFurnitureEntry()
    {
        // Priority order: decoratedFurnitureEntry first; in the player's own home the table
        // default; elsewhere getDecoratedFurnitureEntry(1) when decorated, else the default. _data
        // and its entry must be set.
        ZTableFurnitureGroup.Entry furGroupEntry = _data.entry;
        ZTableFurniture.Entry furnitureEntry = _data.decoratedFurnitureEntry;
        if (furnitureEntry == null)
        {
            bool isInMySweetHome = false;
            Singleton<ZEventManager>.Instance.Send(IsInMySweetHome.Create(delegate (bool isInMyHome, ZOwnedHousesData data) {
                isInMySweetHome = isInMyHome;
            }));
            if (isInMySweetHome)
            {
                furnitureEntry = ZTableManager.Instance.GetFurnitureByID(furGroupEntry.DefaultShow);
            }
            else if (_data.decorated)
            {
                furnitureEntry = _data.getDecoratedFurnitureEntry(1);
            }
            else
            {
                furnitureEntry = ZTableManager.Instance.GetFurnitureByID(furGroupEntry.DefaultShow);
            }
        }

        return furnitureEntry;
    }

    // 设置为默认家具。
    public void SetToDefaultFurniture()
    {
        // Loads with notReadyFallback false, so it never re-enters ShowNotReadyFurniture, even
        // when the default asset is itself not ready.
        if (_data == null)
        {
            return;
        }

        ZTableFurniture.Entry defaultFurnitureEntry = ZTableManager.Instance.GetFurnitureByID(_data.entry.DefaultShow);
        if (defaultFurnitureEntry != null)
        {
            SetFurnitureByName(defaultFurnitureEntry.ArtRes, false, EffectType.NONE);
        }
        else
        {
            SetFurnitureByName(null, false, EffectType.NONE);
        }
    }

    // 更新已经装饰好的家具效果。
    public void UpdateDecoratedFurniture(ZTableFurniture.Entry entry = null, EffectType playEffect = EffectType.NONE)
    {
        // A null entry falls back to GetFurnitureEntry, and the effect is forwarded and plays even
        // when the path is unchanged.
        if (_data == null)
        {
            return;
        }

        SetFurniture(entry, playEffect);
    }

    public void UpdateRoomView()
    {
        // Requires Init to have been called first.
        _roomView.UpdateFurnitureGroups(this);
    }

    // 返回图标在世界坐标中的位置。
    public Vector3 GetIconWorldPos()
    {
        // Returns Vector3.zero when the icon node is missing.
        if (_iconButtonTrans != null)
        {
            return _iconButtonTrans.position;
        }

        return Vector3.zero;
    }

    // 获取家具组的边框矩形。
    public Rect GetBoundRect(Transform parentTrans)
    {
        // Prefers the active icon, then the outline button while no furniture image is loaded,
        // then the furniture image; each is cast to RectTransform.
        RectTransform rectTrans;
        if (_iconButtonTrans != null && _iconButtonTrans.gameObject.activeSelf)
        {
            rectTrans = _iconButtonTrans as RectTransform;
        }
        else if (_furnitureImage == null)
        {
            rectTrans = _outlineButtonTrans as RectTransform;
        }
        else
        {
            rectTrans = _furnitureImage.transform as RectTransform;
        }

        return GameUtils.GetRelativeBoundRect(parentTrans, rectTrans);
    }

    // 隐藏所有的 UI。
    public void HideAllUIs()
    {
        // With all three false, no animation or red point update runs. The highlight is hidden but
        // _isSelected is kept, so the next UpdateUI or ChangePrefab restores it.
        SetIconVisible(false, false, false);

        if (_furnitureOutlineTrans != null)
        {
            _furnitureOutlineTrans.gameObject.SetActive(false);
        }
    }

    // 播放家具出现特效。
    public void PlayAppearFx(EffectType playEffect)
    {
        // 特效节点和轮廓节点同级，没有轮廓节点就不执行这个函数。
        if (_furnitureOutlineTrans == null)
        {
            return;
        }

        // fx is looked up under the outline's parent rather than being cached.
        Transform fxTrans = _furnitureOutlineTrans.parent.Find("fx");
        GameObject fx = fxTrans != null ? fxTrans.gameObject : null;

        if (fx != null)
        {
            // Switching it off and on restarts the effect even if it is already playing; it is
            // hidden again after one second if it still exists.
            fx.SetActive(false);
            fx.SetActive(true);
            this.Delay(1.0f, () => {
                if (fx != null)
                {
                    fx.gameObject.SetActive(false);
                }
            });
        }

        if (playEffect != EffectType.NO_SOUND)
        {
            // Only NO_SOUND is excluded here, so FULL and a direct call with NONE both play the
            // sound.
            this.GetEventComp().Send(PlaySound.Create("ui_furniture_buy", 1f, null, false));
        }
    }

    private void PlayIconAnim()
    {
        if (_roomView == null)
        {
            return;
        }

        AnimationClip animationClip = _roomView.iconShowAnim;

        // 动画片段不存在。
        if (animationClip == null)
        {
            return;
        }

        // A clip is added only while the Animation holds none, so the first clip added stays; Play
        // then looks it up by the room view clip's name.
        Animation animation = gameObject.GetOrAddComponent<Animation>();
        if (animation.GetClipCount() == 0)
        {
            animation.AddClip(animationClip, animationClip.name);
        }

        animation.Play(animationClip.name);
    }

    private void AddDownloadingIconButton()
    {
        // 已经添加了之后就不再添加。
        if (_downloadingButtonTrans != null)
        {
            return;
        }

        // The button becomes a sibling of the icon button at the same local position and is wired
        // to OnClickButton, where its presence blocks selection.
        var obj = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Prefabs/icon/Fur_Missing_Icon", true);

        // 如果预制资源名不对就返回。
        if (obj == null)
        {
            return;
        }

        obj.SetActive(true);
        _downloadingButtonTrans = obj.transform;
        _downloadingButtonTrans.SetParent(_iconButtonTrans.parent, false);
        _downloadingButtonTrans.localPosition = _iconButtonTrans.localPosition;
        _downloadingButtonTrans.localScale = Vector3.one;

        AddButton(_downloadingButtonTrans, false);
    }

    public void OnResourceDownloadDone(string bundleName)
    {
        // On the awaited bundle, the downloading button is removed, updates are resumed and
        // UpdateUI reloads the furniture now that the asset is ready.
        if (bundleName == _downloadingBundleName)
        {
            if (_downloadingButtonTrans != null)
            {

                UnityEngine.Object.Destroy(_downloadingButtonTrans.gameObject);
                _downloadingButtonTrans = null;
            }

            _pauseUpdateUI = false;

            UpdateUI();
        }

        // 更新家具组图标状态。
        if (_iconButtonTrans.gameObject.activeSelf && _iconDownloadTrans != null && _iconDownloadTrans.gameObject.activeSelf)
        {
            // A visible badge is re-evaluated for every finished bundle, because a group's
            // furniture can span several bundles.
            ZResourceStatus status = GetFurnitureGroupStatus();
            SetIconDownloadState(status);
        }
    }

    // 获取家具组的下载状态。
    private ZResourceStatus GetFurnitureGroupStatus()
    {
        if (_data == null || _data.entry == null)
        {
            return ZResourceStatus.None;
        }

        // Starts as BundleReady; Downloading returns at once, BundleUnprepared is remembered and
        // other states are ignored. For example, [Ready, Unprepared, Downloading] yields
        // Downloading and [Ready, Unprepared] yields BundleUnprepared; unknown furniture ids are
        // skipped.
        ZResourceStatus status = ZResourceStatus.BundleReady;

        ZTableFurnitureGroup.Entry furnitureGroup = _data.entry;

        for (int i = 0; i < furnitureGroup._SelectShowCount; ++i)
        {
            int furnitureId = furnitureGroup.GetSelectShowByIndex(i);
            ZTableFurniture.Entry furnitureEntry = ZTableManager.Instance.GetFurnitureByID(furnitureId);
            if (furnitureEntry == null)
            {
                continue;
            }

            ZResourceStatus tmpStatus = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(furnitureEntry.ArtRes);
            if (tmpStatus == ZResourceStatus.Downloading)
            {
                return tmpStatus;
            }
            else if (tmpStatus == ZResourceStatus.BundleUnprepared)
            {
                status = tmpStatus;
            }
        }

        return status;
    }

    private void SetIconDownloadState(ZResourceStatus status)
    {
        // Not-ready states show the badge, which is created once under the icon button and needs
        // both named children; any other status hides it.
        if (status == ZResourceStatus.Downloading || status == ZResourceStatus.BundleUnprepared)
        {
            // 如果图标不存在，添加一个图标。
            if (_iconDownloadTrans == null)
            {
                GameObject obj = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Prefabs/icon/FurGroup_Icon", true);

                // 如果预制资源名不对就返回。
                if (obj == null)
                {
                    return;
                }

                _iconDownloadTrans = obj.transform;
                _iconDownloadTrans.SetParent(_iconButtonTrans, false);
                _iconDownloadTrans.localPosition = Vector3.zero;
                _iconDownloadTrans.localScale = Vector3.one;
            }

            _iconDownloadTrans.gameObject.SetActive(true);

            GameObject downloadingIcon = _iconDownloadTrans.Find("FurGroup_Downloading_Icon").gameObject;
            GameObject waitingIcon = _iconDownloadTrans.Find("FurGroup_Waiting_Icon").gameObject;

            if (status == ZResourceStatus.Downloading)
            {
                downloadingIcon.SetActive(false);
                waitingIcon.SetActive(true);
            }
            else
            {
                downloadingIcon.SetActive(false);
                waitingIcon.SetActive(true);
            }
        }
        else
        {
            if (_iconDownloadTrans != null)
            {
                _iconDownloadTrans.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateRedPoint()
    {
        if (_roomView.iconRedPoint == null)
        {
            return;
        }

        // Marks a decorated group whose selection is invalid; it is only called on the icon's
        // first show and needs _roomView and _data to be set.
        if (_data.decorated && _data.selectShowIdInvalid)
        {
            if (redPoint == null)
            {
                redPoint = GameObject.Instantiate(_roomView.iconRedPoint, _iconButtonTrans, false);
            }

            redPoint.SetActive(true);
        }
        else
        {
            if (redPoint != null)
            {
                redPoint.SetActive(false);
            }
        }
    }
}
