/*
 * Shows prompt text, timed tips, flying resource icons and full-screen fades in response to events
 * received on its event component, mostly timed with DOTween sequences and Unity animations. A
 * resource flight looks up the item's table entry, picks a visible UI target node, clones a hidden
 * template icon, tweens the clone along a curve or a straight line, and destroys it afterwards. A
 * screen fade instantiates a configured dialog, plays its fade-in, then waits for the caller to
 * run a continuation before it fades out. While a fade runs, _hasScreenFade is true, and it is
 * published as the ScreenFadeState property. Awake caches the tip, hides the templates and
 * registers the listeners, so it has to run before any of these events arrive.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ZCommonPromptLayer : ZComponentBase
{
	public enum ScreenFadeType
	{
		WHITE_FADE = 0,
		CURTAIN_FADE = 1,

		COUNT		//TO AVOID Modify Prefab
	}

	/// <summary>
	/// Pairs a text with a callback; ShowText invokes the callback with the same text once its
	/// sequence finishes.
	/// </summary>
	public class PromptUnit
	{
		public string text;
		public delegate void Callback(string text);
		public Callback callback;
	}

	[Serializable]
	public struct ScreenFadeConfig
	{
		public ScreenFadeType type;
		public GameObject dialog;
		public string fadeInAnim;
		public string fadeOutAnim;
		public string sound;
	}

	/// <summary>
	/// GetScreenFadeCfg searches this array by type and falls back to entry 0, so it needs at least
	/// one entry.
	/// </summary>
	public ScreenFadeConfig[] screenFadeCfgs;

	public Text promptLabel;
	public Transform tip;
	public Text promptTipLabel;

	public GameObject fade;
	public Image fadeImage;
	public Animation fadeAnimation;

	private ZAnimationEvent animationEvent;
	private bool loadingFadeDisplaying;
	private bool screenFadeDisplaying;

	GameObject tipGo;
	/// <summary>
	/// Local y of the tip, captured in Awake; ShowTip resets the tip to it, so each showing starts
	/// from the same spot however the last one ended.
	/// </summary>
	float tipHeight;
	private Tweener lastFadeTween;

	void Awake()
	{
		// The tip and the five fly templates stay inactive; FlyResource activates only its clones,
		// never the templates themselves.
		tipGo = tip.gameObject;
		tipGo.SetActive(false);
        coinFlyPrefab.gameObject.SetActive(false);
        gemFlyPrefab.gameObject.SetActive(false);
        itemFlyPrefab.gameObject.SetActive(false);
        beatyFlyPrefab.gameObject.SetActive(false);
        ticketFlyPrefab.gameObject.SetActive(false);

		var evtComp = GetEventComp();
		evtComp.Listen<GameEvents.PromptShowTip>(evt => {
			// Completing rather than just killing the previous "ShowTip" sequence means at most
			// one tip sequence runs, and the earlier tip's IntroResume is not lost.
			DOTween.Kill("ShowTip", true);
			ShowTip(evt.text);
		});
		evtComp.Listen<GameEvents.CloseTip>(evt =>
		{
			// Completing the running tip runs its remaining callbacks, including the IntroResume
			// step.
			DOTween.Kill("ShowTip", true);
			tipGo.SetActive(false);
		});
		evtComp.Listen<GameEvents.FlyUserResourceAnim>(evt =>
		{
			FlyResource(evt.itemId, evt.count, evt.curveType, evt.fromPos, evt.onFinish, evt.isReverse);
		});
		evtComp.Listen<GameEvents.ScreenFade>(evt =>
		{
			ScreenFade(evt.fadeType, evt.onFadeInFinish, evt.onFadeOutFinish);
		});
		// The getter reads _hasScreenFade each time it is called; ScreenFade calls NotifyProperty
		// after every change to it.
		evtComp.DefineProperty<GameEvents.ScreenFadeState>(() =>
		{
			return GameEvents.ScreenFadeState.Create(_hasScreenFade);
		});

		tipHeight = tip.localPosition.y;
	}

	/// <summary>
	/// The label pops from 0.5 to 1.2 scale in 0.3s, settles to 1 in 0.1s and holds for 1.6s, so it
	/// hides and fires the callback 2.0s after the call.
	/// </summary>
	void ShowText(PromptUnit promptUnit)
	{
		ZLocalizeLabel.SetText(promptLabel, promptUnit.text);
		promptLabel.gameObject.SetActive(true);
		promptLabel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		promptLabel.transform.localRotation = Quaternion.identity;
		Sequence seq = DOTween.Sequence();
		seq.Append(promptLabel.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f));
		seq.Append(promptLabel.transform.DOScale(Vector3.one, 0.1f));
		seq.AppendInterval(1.6f);
		seq.OnComplete(() =>
		{
			promptLabel.gameObject.SetActive(false);
			if (promptUnit.callback != null)
				promptUnit.callback(promptUnit.text);
		});

	}

	void ShowTip(string text)
	{
		Debug.LogFormat("ShowTip({0})", text);
		// Returning here also skips IntroPause, so a suppressed tip never sends the matching
		// IntroResume either.
		if (ZIntroManager.Instance.IsIntroRunning) return;
		GetEventComp().Send(GameEvents.PlaySound.Create("ui_tips", 1, null));
		GetEventComp().Send(GameEvents.IntroPause.Create(false));

		promptTipLabel.text = text;
		tip.localRotation = Quaternion.identity;
		tip.localScale = Vector3.one;
		tip.localPosition = new Vector3(0, tipHeight, 0);
		tipGo.SetActive(true);

		// Timeline: the open animation plays at 0s, the close animation and IntroResume at 1.5s,
		// and the tip is deactivated at 2.5s.
		Sequence seq = DOTween.Sequence();
		seq.SetId("ShowTip");
		seq.AppendCallback(() =>
		{
			// play anim
			this.PlayObjectAnimation(this.gameObject, "form_tips_open");
		});
		seq.AppendInterval(1.5f);
		seq.AppendCallback(() =>
		{
			this.PlayObjectAnimation(this.gameObject, "form_tips_close");
		});
		seq.AppendCallback(() =>
		{
			GetEventComp().Send(GameEvents.IntroResume.Create());
		});
		seq.AppendInterval(1f);
		seq.OnComplete(() =>
		{
			tipGo.SetActive(false);
		});
	}

	void OnLanguageChange(string lang)
	{
		// Only "KR" gets the GodoB font and every other language gets Arial; if loading fails, the
		// label keeps its current font.
		if (lang == "KR")
		{
			Font font = Resources.Load<Font>("Fonts/GodoB");
			if (font != null)
			{
				promptLabel.font = font;
			}
		}
		else
		{
			Font font = Resources.Load<Font>("Fonts/Arial");
			if (font != null)
			{
				promptLabel.font = font;
			}
		}
	}

    public ZFlyResIcon coinFlyPrefab;
    public ZFlyResIcon gemFlyPrefab;
    public ZFlyResIcon itemFlyPrefab;
    public ZFlyResIcon beatyFlyPrefab;
    public ZFlyResIcon ticketFlyPrefab;

    /// <summary>
    /// When the item id or its target is missing, onFinish is still called right away, so callers
    /// that wait for it go on without an animation.
    /// </summary>
    void FlyResource(int itemId, int count, FlyCurveType curveType, Vector3 fromPos, Action onFinish, bool isReverse)
    {
        ZTableItem.Entry data = ZTableManager.Instance.GetItemByID(itemId);
        if (data == null)
        {
            if (onFinish != null)
                onFinish();
            return;
        }

        ZUserData.ItemType subType = ZUserDataUtils.GetSubType(data);
        ZUserData.ItemType flyTargetType = subType;
        // Only the target changes here: subType stays BOOSTER, so the visuals below still come
        // from the final item branch while the icon flies to the energy node.
        if (subType == ZUserData.ItemType.BOOSTER && data.TypeParam == "fill_energy")
        {
            flyTargetType = ZUserData.ItemType.ENERGY;
        }

        ZUserResourceTarget resTarget = GetTargetByFlyType(flyTargetType);
        if (resTarget == null)
        {
            if (onFinish != null)
                onFinish();
            return;
        }
        Transform target = resTarget.GetFlyTarget().transform;
        GameObject prefab;
        float prefabFinalScale = 1;
        bool selfDisappearAnim = false;
        string Sound = "ui_coin";
        string SoundFly = "ui_coin_fly";
        bool earlyHide = false;
        // FURNITURE, CHALLENGE_STEP and any other type not matched here reach the item branch
        // below and use the item template at half scale.
        if (subType == ZUserData.ItemType.COIN)//coin
        {
            prefab = coinFlyPrefab.gameObject;
            prefabFinalScale = 1;
            selfDisappearAnim = false;
            Sound = "ui_coin";
            SoundFly = "ui_coin_fly";
        }
        else if(subType == ZUserData.ItemType.GEM)
        {
            prefab = gemFlyPrefab.gameObject;
            prefabFinalScale = 1;
            selfDisappearAnim = false;
            Sound = "ui_gem";
            SoundFly = "ui_gem_fly";
        }
        else if (subType == ZUserData.ItemType.TICKET)
        {
            prefab = ticketFlyPrefab.gameObject;
            prefabFinalScale = 1;
            selfDisappearAnim = false;
            Sound = "ui_ticket";
            SoundFly = "ui_ticket_fly";
        }
        else if(subType == ZUserData.ItemType.BEAUTY)//beauty
        {
            prefab = beatyFlyPrefab.gameObject;
            prefabFinalScale = 1;
            selfDisappearAnim = true;
            Sound = "ui_beauty";
            SoundFly = "ui_beauty_fly";
        }
        else if(subType == ZUserData.ItemType.ENERGY || subType == ZUserData.ItemType.UNLIMITED_ENERGY)
        {
            prefab = itemFlyPrefab.gameObject;
            prefabFinalScale = 0.5f;
            selfDisappearAnim = false;
            Sound = "ui_energy";
            SoundFly = "ui_item_fly";
            // earlyHide hides the icon when onFinish fires, 0.5s before the clone is destroyed.
            earlyHide = true;
        }
        else // item
        {
            prefab = itemFlyPrefab.gameObject;
            prefabFinalScale = 0.5f;
            selfDisappearAnim = false;
            Sound = "ui_booster";
            SoundFly = "ui_item_fly";
            earlyHide = true;
        }

        // The clone goes under the template's parent with worldPositionStays false, so it keeps
        // the template's local layout.
        GameObject flyObj = (GameObject)GameObject.Instantiate(prefab, prefab.transform.parent, false);
        flyObj.SetActive(true);
        ZFlyResIcon flyIcon = flyObj.GetComponent<ZFlyResIcon>();
        Transform tr = flyObj.transform;
        flyIcon.Init(data, count);


        float t = 0.7f;
        Vector3 source;
        Vector3 targetPos;
        // Reverse swaps the endpoints: the icon starts at the target node and flies out to
        // fromPos.
        if (isReverse)
        {
            source = target.position;
            targetPos = fromPos;
        }
        else
        {
            source = fromPos;
            targetPos = target.position;
        }
        tr.position = source;

        FennoDorEventComponent ec = GetEventComp();
        // Timeline for Bezier or Line: appear sound and animation at 0s, fly sound at 0.5s,
        // movement from 0.5s to 1.2s, arrival effect at 1.2s, onFinish at 1.3s, destroy at 1.8s.
        // With any other curveType nothing moves, and the arrival effect plays at 0.5s at the
        // start position.
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            ec.Send(GameEvents.PlaySound.Create(Sound));
            flyIcon.PlayAnimation("fx_add_coin_appear");

        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            ec.Send(GameEvents.PlaySound.Create(SoundFly));
        });
        if (curveType == FlyCurveType.Bezier)
        {
            // Eleven samples at 0, 0.1, … 1.0 include both endpoints, with c as the middle control
            // point.
            Vector3[] path = new Vector3[11];
            Vector3 dir = targetPos - source;
            Vector3 dir2 = new Vector3(-dir.y, dir.x, 0);//标准方向
            // Example: source (0,0), target (2,1): the product 2 is positive, so side is -1, dir2
            // is (-1,2), and c = (1,0.5) + (-1,2)·-0.2 = (1.2,0.1). In reverse, dir, dir2 and side
            // all flip, so the offset is the same and the icon comes back along the same arc.
            float side = (dir.x * dir.y > 0) ? -1 : 1;

            if (isReverse)
                side = -side;

            Vector3 c = source + dir * 0.5f + dir2 * side * 0.2f;//中点位置为中心，以某个方向偏移
            float step = 0.1f;
            for (int i = 0; i < 11; ++i)
            {
                path[i] = GameUtils.CalculateCubicBezierPoint(i * step, source, c, targetPos);
            }
            // Linear joins the samples with straight segments; InSine spans the whole path, so the
            // icon speeds up toward its end while the joined scale tween runs at the same time.
            Tweener tweener = tr.DOPath(path, t, PathType.Linear, PathMode.Full3D).SetEase(Ease.InSine);
            seq.Append(tweener);

            Tweener tweener2 = tr.DOScale(prefabFinalScale, t);
            seq.Join(tweener2);
        }
        else if (curveType == FlyCurveType.Line)
        {
            Tweener tweener = tr.DOMove(targetPos, t).SetEase(Ease.InSine);
            seq.Append(tweener);
            Tweener tweener2 = tr.DOScale(prefabFinalScale, t);
            seq.Join(tweener2);
        }

        seq.AppendCallback(() =>
        {
            ec.Send(GameEvents.PlaySound.Create(Sound));
            // Beauty icons play their own disappear animation; every other type asks the target
            // node to play its add effect at the landing point.
            if (selfDisappearAnim)
            {
                flyIcon.PlayAnimation("Fx_meili_disappear");
            }
            else
            {
                if (resTarget != null)
                {
                    resTarget.PlayAddEffect(targetPos);
                }
            }
        });
        seq.AppendInterval(0.1f);

        seq.AppendCallback(() =>
        {
            if (earlyHide)
            {
                flyIcon.gameObject.SetActive(false);
            }
            if (onFinish != null)
                onFinish();
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            GameObject.Destroy(flyIcon.gameObject);
        });
    }

    /// <summary>
    /// Scans every T under the UI manager, skipping disabled, inactive or non-target nodes. The
    /// first one left starts as the pick, and a later node replaces it when CompareHierarchy of the
    /// current pick against it is negative. Returns null when no node qualifies.
    /// </summary>
    T GetTargetByFlyType<T>() where T:ZUserResourceTarget
    {
        T[] infoNodes = ZUIManager.Instance.gameObject.GetComponentsInChildren<T>();
        T infoNode = null;
        for (int i = 0; i < infoNodes.Length; ++i)
        {
            T item = infoNodes[i];
            if (!item.enabled || !item.gameObject.activeInHierarchy || !item.isTarget)
                continue;
            if (infoNode == null)
                infoNode = item;
            if (GameUtils.CompareHierarchy(infoNode.transform, item.transform) < 0)//Node not on top.
                infoNode = item;

        }
        return infoNode;
    }

    /// <summary>
    /// Types not mapped here, and types whose mapped component has no eligible node, log an error
    /// and give null.
    /// </summary>
    ZUserResourceTarget GetTargetByFlyType(ZUserData.ItemType type)
    {
        ZUserResourceTarget infoNode = null;
        if (type == ZUserData.ItemType.COIN)//coin
        {
            infoNode = GetTargetByFlyType<ZUserCoinLabel>();
        }
        else if(type == ZUserData.ItemType.GEM )//gem
        {
            infoNode = GetTargetByFlyType<ZUserGemLabel>();
        }
        else if(type == ZUserData.ItemType.ENERGY)//life
        {
            infoNode = GetTargetByFlyType<ZUserEnergyComp>();
        }
        else if (type == ZUserData.ItemType.UNLIMITED_ENERGY)//life
        {
            infoNode = GetTargetByFlyType<ZUserEnergyComp>();
        }else if(type == ZUserData.ItemType.BEAUTY)//beauty
        {
            infoNode = GetTargetByFlyType<ZBeautyValueComp>();
        }
        else if(type == ZUserData.ItemType.BOOSTER)
        {
            infoNode = GetTargetByFlyType<ZBoosterTarget>();
        }
        else if (type == ZUserData.ItemType.FURNITURE || type == ZUserData.ItemType.FURNITURE_GROUP)
        {
            infoNode = GetTargetByFlyType<ZFurnitureTarget>();
        }
        else if (type == ZUserData.ItemType.TICKET)
        {
            infoNode = GetTargetByFlyType<ZUserTicketLabel>();
        }
        else if (type == ZUserData.ItemType.CHALLENGE_STEP)
        {
            infoNode = GetTargetByFlyType<ZChallengeStepLabel>();
        }
        if (infoNode == null)
        {
            Debug.LogError("can 't find flyToGameObject flyType is " + type);
            return null;
        }
        return infoNode;
    }

	/// <summary>
	/// Returns the first entry whose type matches and falls back to entry 0 when none matches.
	/// </summary>
	ScreenFadeConfig GetScreenFadeCfg(ScreenFadeType type)
	{
		for(int i=0; i<screenFadeCfgs.Length; i++)
		{
			if(type == screenFadeCfgs[i].type)
			{
				return screenFadeCfgs[i];
			}
		}
		return screenFadeCfgs[0];
	}

	private bool _hasScreenFade = false;
	/// <summary>
	/// onFadeInFinish receives a continuation; the dialog stays up and _hasScreenFade stays true
	/// until the caller invokes it, and then the fade-out starts 0.5s later.
	/// </summary>
	void ScreenFade(ScreenFadeType type, Action<Action> onFadeInFinish, Action onFadeOutFinish)
	{
		var cfg = GetScreenFadeCfg(type);

		GameObject win = GameObject.Instantiate(cfg.dialog, this.transform);
		win.name = type.ToString();
		// PlayAnimation needs a ZComponentBase on the dialog root, so one is added when the prefab
		// lacks it.
		ZComponentBase fadeScreen = GameUtils.GetOrAddComponent<ZComponentBase>(win);

		if(!string.IsNullOrEmpty(cfg.sound))
		{
			GetEventComp().Send(GameEvents.PlaySound.Create(cfg.sound));
		}
		// Set before the fade-in starts, so the property reports the fade for its whole length.
		_hasScreenFade = true;
		GetEventComp().NotifyProperty<GameEvents.ScreenFadeState>();

		fadeScreen.PlayAnimation(cfg.fadeInAnim, () =>
		{
			onFadeInFinish(() =>
			{
				this.Delay(0.5f, () => {
					if(!string.IsNullOrEmpty(cfg.sound))
					{
						GetEventComp().Send(GameEvents.PlaySound.Create(cfg.sound));
					}
					fadeScreen.PlayAnimation(cfg.fadeOutAnim, () =>
					{
						GameObject.Destroy(fadeScreen.gameObject);

						if (onFadeOutFinish != null)
							onFadeOutFinish();

						// Cleared only after the dialog is destroyed and onFadeOutFinish has run.
						_hasScreenFade = false;
						GetEventComp().NotifyProperty<GameEvents.ScreenFadeState>();
					});
				});
			});
		});
	}
}
