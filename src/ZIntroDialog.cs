/*
 * Drives a tutorial guide dialog that has several visual themes. SetGuideTheme activates one entry
 * of themeUIs and records its index, which every title, message, tap-prompt and arrow method then
 * uses; before it runs, index 0 is used. SetMsg translates text when a ZLocalizationManager exists
 * and reveals it with a typewriter coroutine, and TryFinishMsgAnim jumps straight to the full
 * text. The tap prompt appears only when either of these ends. Hand, guide position and side are
 * set separately, and OnClick reports a click as an IntroClickTarget event carrying BindIntro.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZIntroDialog : ZComponentBase
{
    /// <summary>
    /// Scale that mirrors the guide horizontally for the right side; FlipNormal below restores it.
    /// </summary>
    private static Vector3 FlipX = new Vector3(-1, 1, 1);
    private static Vector3 FlipNormal = new Vector3(1, 1, 1);
    
	[System.Serializable]
	public struct ThemeUI
	{
		public ZIntroBase.GuideTheme theme;
		public GameObject root;
		public Text title;
		public Text msg;
        public GameObject tapContinue;
        public RectTransform arrow;
	}
	public ThemeUI[] themeUIs;
    public GameObject guideNode;
	public GameObject guideContent;
    public GameObject hand;
    public GameObject handRoot;

    public Animation anmAvatar;
    public string BindIntro
    {
        get;
        set;
    }

	int activeThemeIndex;
	/// <summary>
	/// Shows only the roots whose theme matches. If none match, all are hidden and activeThemeIndex
	/// keeps its previous value.
	/// </summary>
	public void SetGuideTheme(ZIntroBase.GuideTheme theme)
	{
		for (int i = 0; i < themeUIs.Length; ++i)
		{
			if(themeUIs[i].theme == theme)
			{
				activeThemeIndex = i;
				themeUIs[i].root.SetActive(true);
			}
			else
			{
				themeUIs[i].root.SetActive(false);
			}
		}
	}

    public void SetTitle(string tid)
    {
        if(Singleton<ZLocalizationManager>.Instance != null)
        {
            ZLocalizeLabel.SetText(themeUIs[activeThemeIndex].title, tid);
        }
        else
        {
            themeUIs[activeThemeIndex].title.text = tid;
        }
    }

	string _msgString;
    IEnumerator _currentAnim;
    bool _tapToContinue;
    /// <summary>
    /// Reuses the tap-to-continue flag from the last two-argument call; the flag starts as false.
    /// </summary>
    public void SetMsg(string tid)
    {
        SetMsg(tid, _tapToContinue);
    }
	public void SetMsg(string tid, bool tapToContinue)
	{
        if(Singleton<ZLocalizationManager>.Instance != null)
        {
            _msgString = Singleton<ZLocalizationManager>.Instance.Translate(tid);
        }
        else
        {
            _msgString = tid;
        }
        
        _tapToContinue = tapToContinue;
        
        // Stopping the old coroutine first keeps two reveals from writing to the same Text.
        if(_currentAnim != null)
        {
            StopCoroutine(_currentAnim);
        }
        
        _currentAnim = ShowMsgAnim(_msgString);
        // The prompt stays hidden while text is being revealed; ShowMsgAnim or TryFinishMsgAnim
        // shows it.
        SetTapToContinueVisibility(false);
        StartCoroutine(_currentAnim);
	}

    /// <summary>
    /// Adds one step every 0.015 s, so a 40-character plain message takes about 0.6 s. An empty
    /// string leaves the text unchanged and shows the prompt at once.
    /// </summary>
    IEnumerator ShowMsgAnim(string txt)
    {
        int i = 0;
        string str = string.Empty;
		WaitForSeconds delay = new WaitForSeconds(0.015f);
		Text msg = themeUIs[activeThemeIndex].msg;
        while(i < txt.Length)
        {
            str += txt[i++];
			string newStr = GameUtils.CheckRichTextComplete(str);
			// Keeps adding characters while the checked string equals what is already shown, so a
			// step never waits without the text changing.
			while(newStr == msg.text && i < txt.Length)
			{
				str += txt[i++];
				newStr = GameUtils.CheckRichTextComplete(str);
			}
            msg.text = newStr;
            yield return delay;
        }
        
        // Clearing the handle makes a later TryFinishMsgAnim return false.
        _currentAnim = null;
        SetTapToContinueVisibility(_tapToContinue);
    }

    /// <summary>
    /// Returns true after stopping a running reveal and showing the whole message, and false if no
    /// reveal was running. A caller can use this to decide whether a tap only finishes the text.
    /// </summary>
    public bool TryFinishMsgAnim()
    {
        if(_currentAnim != null)
        {
            StopCoroutine(_currentAnim);
            _currentAnim = null;
            
			Text msg = themeUIs[activeThemeIndex].msg;
            msg.text = _msgString;
            SetTapToContinueVisibility(_tapToContinue);
            return true;
        }
        
        return false;
    }

    void SetTapToContinueVisibility(bool v)
    {
		var tap = themeUIs[activeThemeIndex].tapContinue;
		if(tap != null)
		{
			tap.gameObject.SetActive(v);
			// flip trigger again to force anim update 
			Vector3 savePos = tap.transform.position;
			tap.transform.position = savePos + new Vector3(0.01f, 0f, 0f);
		}
    }

    public void UpdateArrow(bool show)
    {
        var arrow = themeUIs[activeThemeIndex].arrow;
        if(arrow != null)
        {
            arrow.gameObject.SetActive(show);
        }
    }
    /// <summary>
    /// Changes only the arrow's anchored x and keeps y; a theme without an arrow is ignored.
    /// </summary>
    public void SetArrowOffset(float value)
    {
        var arrow = themeUIs[activeThemeIndex].arrow;
        if(arrow != null)
        {
            Vector2 pos = arrow.anchoredPosition;
            pos.x = value;
            arrow.anchoredPosition = pos;
        }
    }

    public void SetGuideSideAndPovit(ZIntroBase.GuideSide side, Vector2 povit)
    {
        // RIGHT mirrors guideContent, the message and the tap prompt with scale (-1,1,1); any
        // other side restores (1,1,1).
        Vector3 dir = (side == ZIntroBase.GuideSide.RIGHT) ? FlipX : FlipNormal;
        guideContent.transform.localScale = dir;
        var theme = themeUIs[activeThemeIndex];
        theme.msg.transform.localScale = dir;
        var tap = theme.tapContinue;
        if(tap != null)
        {
            tap.transform.localScale = dir;
        }
        
        if(side == ZIntroBase.GuideSide.RIGHT)
        {
            // Mirrors the pivot too, so a pivot x of 0.2 becomes 0.8 on the right side.
            povit.x = 1f - povit.x;
        }
        guideContent.GetComponent<RectTransform>().pivot = povit;
    }

    public void SetGuideOffset(Vector2 pos)
    {
		Canvas parentCanvas = GetComponentInParent<Canvas>();
		RectTransform canvasRT = parentCanvas.GetComponent<RectTransform>();
		RectTransform guideNodeRT = guideNode.GetComponent<RectTransform>();
        // pos is a fraction of the parent canvas size: (0.5, 0.25) on a 1080 by 1920 canvas gives
        // (540, 480).
        guideNodeRT.anchoredPosition = new Vector2(canvasRT.rect.width * pos.x, canvasRT.rect.height * pos.y);
    }

    public void UpdateHand(bool show, float rotation, Vector2 pos, ZIntroBase.HandAnim anim = ZIntroBase.HandAnim.Point)
    {
        // Plays even when the call hides the hand.
        anmAvatar.Play("form_slow_appear");
        handRoot.SetActive(show);
        if(!show)
        {
            return;
        }
        
        var guideMask = GetComponent<ZIntroMask>().GetCanvasRect();
        RectTransform rt = handRoot.GetComponent<RectTransform>();
        rt.eulerAngles = new Vector3(rt.eulerAngles.x, rt.eulerAngles.y, rotation);
        Vector2 offset = new Vector2(pos.x, pos.y);
        // Centers the hand on ZIntroMask's canvas rect, then adds pos. A rect at (100, 200) sized
        // 300 by 100 gives (250, 250) before the offset.
        rt.anchoredPosition = new Vector2(guideMask.x + guideMask.size.x/2, guideMask.y + guideMask.size.y/2) + offset;

        hand.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        
        this.PlayObjectAnimation(hand, "hand_move_default");
        
        // The chosen clip is started through Delay with zero seconds after the default clip. Point
        // and MoveUpDown both play hand_move, and an unlisted value starts nothing further.
        this.Delay(0f, () =>
        {
            switch(anim)
            {
                case ZIntroBase.HandAnim.Point:
                    this.PlayObjectAnimation(hand, "hand_move");
                    break;
                    
                case ZIntroBase.HandAnim.MoveLeft:
                    this.PlayObjectAnimation(hand, "hand_move_L");
                    break;
                    
                case ZIntroBase.HandAnim.MoveRight:
                    this.PlayObjectAnimation(hand, "hand_move_R");
                    break;
                    
                case ZIntroBase.HandAnim.MoveUpDown:
                    this.PlayObjectAnimation(hand, "hand_move");
                    break;

                case ZIntroBase.HandAnim.MoveUp:
                    this.PlayObjectAnimation(hand, "hand_move_up");
                    break;

                case ZIntroBase.HandAnim.MoveDown:
                    this.PlayObjectAnimation(hand, "hand_move_down");
                    break;

                case ZIntroBase.HandAnim.DoubleTap:
                    this.PlayObjectAnimation(hand, "hand_double_tap");
                    break;
            }
        });
    }

    public void SetHandVisibility(bool v)
    {
        handRoot.SetActive(v);  
    }

    public void SetGuideVisibility(bool v)
    {
        guideNode.SetActive(v);
    }
    
    // this should be called from inspector
	public void OnClick()
	{
        // Sends BindIntro as a one-element array with the flag true, whereas ZIntroTargetButton
        // sends false.
        GetEventComp().Send(GameEvents.IntroClickTarget.Create(new[] {BindIntro}, true));
    }
    
    void Start()
    {
        // to make sure the mask will cover the whole screen
        var rt = transform.GetComponent<RectTransform>();
        // One unit past each edge of the parent, so the rect is 2 units wider and 2 taller than
        // the parent.
        rt.offsetMax = new Vector2(1, 1);
        rt.offsetMin = new Vector2(-1, -1);
    }
}
