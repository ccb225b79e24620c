/*
 * Keeps a stack of dialogs under contentTrans, where the last list entry is the top dialog, and
 * mirrors that order into the sibling order of the hierarchy. On Awake it picks a resolution
 * variant by screen aspect ratio, and LoadPrefab uses that choice to load suffixed prefabs from
 * Resources. Push, pop, insert and clear update the list, call the dialogs' top-change hooks, send
 * UI events and then call ResetOrder. ResetOrder puts the dim maskLayer just below the topmost
 * dialog that does not ignore the mask. While a pop animates, transMaskLayer is kept above
 * everything.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;

public class ZUIManager : Singleton<ZUIManager>
{
    [Serializable]
    public class UIResolution
    {
        public string name;
        public UIResolutionType type;
        /// <summary>
        /// Inclusive range for width divided by height; in Awake the first array entry whose range
        /// holds the screen ratio wins.
        /// </summary>
        [Range(0.5f, 2f)] public float minAspectRatio;
        [Range(0.5f, 2f)] public float maxAspectRatio;
        /// <summary>
        /// Appended to a prefab path to load the variant for this resolution.
        /// </summary>
        public string suffix;
    }

    /// <summary>
    /// ROOT parents a loaded prefab under the manager's own transform, and CONTENT parents it under
    /// contentTrans.
    /// </summary>
    private enum DialogParentType : int
    {
        ROOT = 0,   
        CONTENT = 1,
    }

    public enum UIResolutionType : int
    {
        DEFAULT = 0,
        SQUARE = 1,
    }
    public Transform contentTrans;
    public GameObject maskLayer;
    public GameObject transMaskLayer;
    private GameObject introMaskLayer;
    /// <summary>
    /// Holds the safe area in contentTrans rect units, not in pixels; it is set by AdjustSafeArea.
    /// </summary>
    private Rect _safeArea;
    public Rect safeArea
    {
        get { return _safeArea; }
    }
   /// <summary>
   /// Ordered from bottom to top; the last entry is the top dialog.
   /// </summary>
   private List<FennoDorDialogBase> _dialogs = new List<FennoDorDialogBase>();

   public ZUIManager.UIResolution[] _uiResoutions;
   /// <summary>
   /// Stays null when _uiResoutions is null or no range matches, and LoadPrefab then uses the
   /// unsuffixed prefabs.
   /// </summary>
   private UIResolution _currentUIResolution;

   private void Awake()
    {
        if (maskLayer == null)
        {
            maskLayer = new GameObject("maskLayer", typeof(RectTransform));
            maskLayer.transform.SetParent(transform);
        }
        if (transMaskLayer == null)
        {
            transMaskLayer = new GameObject("transMaskLayer", typeof(RectTransform));
            transMaskLayer.transform.SetParent(transform);
        }
        
        if (contentTrans == null)
        {
            // If the masks were created above, this makes contentTrans the manager's own
            // transform.
            contentTrans = maskLayer.transform.parent;
        }
        maskLayer.SetActive(false);
        transMaskLayer.SetActive(false);
        // Walks backwards so destroying children does not shift the indices still to visit; every
        // child except the two masks is removed, so the hierarchy starts with no dialogs.
        for (int i = contentTrans.childCount - 1; i >= 0; i--)
        {
            Transform t = contentTrans.GetChild(i);
            if (t.gameObject != maskLayer && t.gameObject != transMaskLayer)
            {
                Destroy(t.gameObject);
            }
        }
        if (_uiResoutions != null)
        {
            // For example, 1920x1080 gives a ratio of about 1.78.
            var ratio = (float) Screen.width / (float) Screen.height;
            for (int i = 0; i < _uiResoutions.Length; i++)
            {
                var _uiResolution = _uiResoutions[i];
                if (_uiResolution.minAspectRatio <= ratio && ratio <= _uiResolution.maxAspectRatio)
                {
                    _currentUIResolution = _uiResolution;
                    Debug.Log("[UIManager] use resolution " + _currentUIResolution.type.ToString());
                    break;
                }
            }
            // Only a log message; the field stays null and the default prefabs are used.
            if (_currentUIResolution == null)
            {
                Debug.Log("[UIManager] use resolution " + UIResolutionType.DEFAULT.ToString());
            }
        }
    }

    void Start()
    {
        AdjustSafeArea();
    }

    public void AdjustSafeArea()
    {
        var safeAreaRect = ZPlatformUtils.Instance.GetSafeArea();
        var canvas = contentTrans;
        RectTransform contentRectTranform = canvas.GetComponent<RectTransform>();
        // The size is read before the insets below shrink the rect, so the scale is based on the
        // unadjusted size.
        Rect rect2 = contentRectTranform.rect;
        var rectSize = rect2.size;
        // Converts pixels to canvas units per axis: a 1125x2436 screen with a 750x1624 rect gives
        // a scale of about 0.667, so a 102 px bottom inset becomes 68 units.
        var scale = new Vector2(rectSize.x / Screen.width,  rectSize.y / Screen.height);
        _safeArea = new Rect(Vector2.Scale(safeAreaRect.min, scale), Vector2.Scale(safeAreaRect.size, scale));
        contentRectTranform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, _safeArea.min.x, _safeArea.width);
        contentRectTranform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, _safeArea.min.y, _safeArea.height);
        var rectTransform = maskLayer.GetComponent<RectTransform>();
        // Offsets the mask by minus the safe-area inset, with one extra unit on each side, so it
        // still covers the full rect outside the shrunken safe area.
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -_safeArea.min.x - 1, rectSize.x + 2);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, -_safeArea.min.y - 1, rectSize.y + 2);
        var transRect = transMaskLayer.GetComponent<RectTransform>();
        transRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -_safeArea.min.x - 1, rectSize.x + 2);
        transRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, -_safeArea.min.y - 1, rectSize.y + 2);
    }
    
    /// <summary>
    /// Maps list order to sibling order, with the mask placed below the topmost dialog that does
    /// not ignore it. For [A, B, C] where only C ignores the mask, topIndex is 1, giving A=0,
    /// mask=1, B=2, C=3 and transMask=4. With fewer than two dialogs, or when the only candidate is
    /// the bottom one, the mask is hidden.
    /// </summary>
    public void ResetOrder()
    {
        if (_dialogs.Count <= 1)
        {
            maskLayer.SetActive(false);
            return;
        }
        int topIndex = _dialogs.Count - 1;
        while (topIndex >= 0 && _dialogs[topIndex].isIgnoreMask)
        {
            --topIndex;
        }
        if (topIndex < 0)
        {
            topIndex = 0;
        }
        for (int i = 0; i < topIndex; ++i)
        {
            _dialogs[i].transform.SetSiblingIndex(i);
        }
        maskLayer.SetActive(topIndex > 0);
        maskLayer.transform.SetSiblingIndex(topIndex);
        for (int i = topIndex; i < _dialogs.Count; ++i)
        {
            _dialogs[i].transform.SetSiblingIndex(i + 1);
        }
        transMaskLayer.transform.SetSiblingIndex(_dialogs.Count + 1);
    }

    /// <summary>
    /// Logs dialogs bottom to top with their real sibling index, which is one higher than the list
    /// index at or above the mask.
    /// </summary>
    public void Dump()
    {
        for (int i = 0; i < _dialogs.Count; i++)
        {
            var name = _dialogs[i].dialogName;
            int index = _dialogs[i].transform.GetSiblingIndex();
            Debug.Log("dialog name : " + name + ", siblingIndex : " + index);
        }
    }

    public int FindDialogIndex(FennoDorDialogBase dialog)
    {
        return _dialogs.IndexOf(dialog);
    }

    public bool IsDialogShow(FennoDorDialogBase dialog)
    {
        return FindDialogIndex(dialog) >= 0;
    }

    public FennoDorDialogBase GetTop()
    {
        if (_dialogs.Count <= 0)
        {
            return null;
        }
        return _dialogs[_dialogs.Count - 1];
    }

    public FennoDorDialogBase FindDialogByName(String dialogName)
    {
        for (int i = 0, size = _dialogs.Count; i < size; ++i)
        {
            if (_dialogs[i].dialogName == dialogName)
            {
                return _dialogs[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Pops only the first dialog with a matching name.
    /// </summary>
    public Boolean PopDialog(String dialogName, Action callback = null)
    {
        FennoDorDialogBase dialog = FindDialogByName(dialogName);
        if (dialog != null)
        {
            PopDialog(dialog, callback);
            return true;
        }
        return false;
    }
    
    public Boolean PopDialog(FennoDorDialogBase dialog, Action callback = null)
    {
        // The callback still runs at once on every failure path, so callers can rely on it being
        // invoked.
        if (dialog == null || dialog.isClosing)
        {
            if (callback != null)
            {
                callback();
            }
            return false;
        }
        int index = FindDialogIndex(dialog);
        if (index < 0)
        {
            if (callback != null)
            {
                callback();
            }
            return false;
        }

        if (dialog == GetTop())
        {
            dialog.OnLoseTop();
        }
        // The dialog is removed before OnPop, so GetTop inside the completion callback already
        // returns the dialog underneath.
        _dialogs.RemoveAt(index);
        // Stays on as the last sibling until the pop completion callback hides it and restores the
        // order.
        transMaskLayer.SetActive(true);
        transMaskLayer.transform.SetAsLastSibling();
        this.GetEventComp().Send(ZUIEvents.DialogPop.Create(dialog.dialogName));
        this.GetEventComp().Send(DebugEvents.DebugUIInfo.Create(DebugEvents.UIINFO_MODE.popDlg, dialog.dialogName));
        float delay = dialog.OnPop(() =>
        {
            if (_dialogs.Count > 0)
            {
                FennoDorDialogBase prevDialog = GetTop();
                prevDialog.OnBecomeTop();
            }
            transMaskLayer.SetActive(false);
            ResetOrder();
            if (callback != null)
            {
                callback();
            }
            this.GetEventComp().Send(ZUIEvents.DialogPopFinish.Create(dialog.dialogName));
        });
        // Fades the mask out over the pop animation, then resets its alpha to 100/255 so the next
        // push starts from the usual dim level.
        if (delay > 0f)
        {
            var maskLayerImage = maskLayer.GetComponent<Image>();
            maskLayerImage.DOFade(0, delay);
            this.Delay(delay, () =>
            {
                maskLayerImage.color = new Color(maskLayerImage.color.r, maskLayerImage.color.g,
                    maskLayerImage.color.b, 100f / 255f);
            });
        }
        return true;
    }

    /// <summary>
    /// Tries the resolution-suffixed prefab first and falls back to the plain name. rtype tells
    /// which one was used, and null is returned if neither exists.
    /// </summary>
    private T LoadPrefab<T>(String prefabName, DialogParentType ptype, out UIResolutionType rtype) where T : UnityEngine.Object
    {
        T prefab = default(T);
        rtype = UIResolutionType.DEFAULT;

        if (_currentUIResolution != null)
        {
            prefab = Resources.Load<T>(prefabName + _currentUIResolution.suffix);
        }

        if (prefab == null)
        {
            prefab = Resources.Load<T>(prefabName);
            if (prefab != null)
            {
                Debug.Log("[UIManager] load prefab " + prefabName + " done!");
            }
            else
            {
                return (T) (object) null;
            }
        }
        else
        {
            rtype = _currentUIResolution.type;
            Debug.Log("[UIManager] load prefab " + prefabName + _currentUIResolution.suffix + " done!");
        }

        Transform parentTrans = contentTrans;
        if (ptype == DialogParentType.ROOT)
        {
            parentTrans = transform;
        }

        T obj = UnityEngine.Object.Instantiate(prefab, parentTrans);
        return obj;
    }
    
    public GameObject LoadPrefabToFront(String prefabName)
    {
        UIResolutionType uiResolutionType;
        // Parented under the manager's own transform, so the object is outside the dialog list and
        // ResetOrder.
        var prefab = LoadPrefab<GameObject>(prefabName, DialogParentType.ROOT, out uiResolutionType);
        if (prefab == null)
        {
            Debug.LogWarning("Dialog load " + prefabName + " failed");
            return null;
        }
        return prefab;
    }

    private FennoDorDialogBase LoadDialog(String prefabName)
    {
        UIResolutionType uiResolutionType;
        FennoDorDialogBase dialog = LoadPrefab<FennoDorDialogBase>("Dialogs/" + prefabName, DialogParentType.CONTENT, out uiResolutionType);
        if (dialog == null)
        {
            Debug.LogWarning("Dialog load " + prefabName + " failed");
            return null;
        }
        dialog.dialogManager = this;
        // The name set here is the bare prefab name without the "Dialogs/" prefix, and name
        // lookups and events use it.
        dialog.dialogName = prefabName;
        dialog.resolutionType = uiResolutionType;
        return dialog;
    }

    /// <summary>
    /// Returns null both when the name is already in the stack and when loading fails.
    /// </summary>
    public FennoDorDialogBase PushDialogIfNotExist(String prefabName)
    {
        var dialog = FindDialogByName(prefabName);
        if (dialog != null)
        {
            Debug.LogWarning(string.Format("The dialog: {0} has existed!", prefabName));
            return null;
        }
        return PushDialog(prefabName);
    }

    public String lastTimePushDialogName = String.Empty;
    public FennoDorDialogBase PushDialog(String prefabName, Action callback = null)
    {
        // Set before loading, so a failed push still updates it.
        lastTimePushDialogName = prefabName;
        Debug.Log($"Push: {prefabName}");
        FennoDorDialogBase dialog = LoadDialog(prefabName);
        if (dialog == null)
        {
            return null;
        }
        FennoDorDialogBase prevDialog = GetTop();
        if (prevDialog != null)
        {
            prevDialog.OnLoseTop();
        }
        _dialogs.Add(dialog);
        // Now the new dialog, which gets OnBecomeTop before its OnPush animation starts.
        prevDialog = GetTop();
        prevDialog.OnBecomeTop();
        
        this.GetEventComp().Send(ZUIEvents.DialogPush.Create(prefabName));
        float delay = dialog.OnPush(() =>
        {
            this.GetEventComp().Send(ZUIEvents.DialogPushFinish.Create(prefabName));
            if (callback != null)
            {
                callback();
            }
        });
        // The fade-in runs only when this push makes the stack two deep, which is when the mask
        // first becomes visible.
        if (_dialogs.Count == 2 && delay > 0f)
        {
            Image img = maskLayer.GetComponent<Image>();
            img.color = 
                new Color(img.color.r, img.color.g, img.color.b, 0);
            img.DOFade(100.0f / 255.0f, delay);
        }
        ResetOrder();
        this.GetEventComp().Send(DebugEvents.DebugUIInfo.Create(DebugEvents.UIINFO_MODE.pushDlg, prefabName));
        return dialog;
    }

    public FennoDorDialogBase InsertDialogBelow(FennoDorDialogBase below, String prefabName)
    {
        Debug.Log($"Insert: {prefabName}");
        FennoDorDialogBase dialog = LoadDialog(prefabName);
        if (dialog == null)
        {
            return null;
        }
        //移除below此时的index
        _dialogs.RemoveAt(FindDialogIndex(below));
        // The dialog that loses top is whatever sits on top after below was removed, not below
        // itself.
        FennoDorDialogBase prevDialog = GetTop();
        if (prevDialog != null)
        {
            prevDialog.OnLoseTop();
        }
        _dialogs.Add(dialog);
        //新Dialog push在下方
        _dialogs.Add(below);
        prevDialog = GetTop();
        prevDialog.OnBecomeTop();

        this.GetEventComp().Send(ZUIEvents.DialogPush.Create(prefabName));
        // The returned delay is not used, and no callback can be passed in.
        dialog.OnPush(() =>
        {
            this.GetEventComp().Send(ZUIEvents.DialogPushFinish.Create(prefabName));
        });
        //没有必要做翻转变淡动画
        
        ResetOrder();

        return dialog;
    }

    /// <summary>
    /// Removes dialogs from the top until the count equals level, without calling OnLoseTop.
    /// Dialogs already closing are dropped without a second OnPop. If level is at or above the
    /// count, only OnBecomeTop and ResetOrder run.
    /// </summary>
    public void ClearDialogsTillLevel(int level)
    {
        while (_dialogs.Count > level)
        {
            FennoDorDialogBase dialog = _dialogs[_dialogs.Count - 1];
            _dialogs.RemoveAt(_dialogs.Count - 1);
            if (!dialog.isClosing)
            {
                dialog.OnPop(null);
            }
        }
        if (_dialogs.Count > 0)
        {
            FennoDorDialogBase dialog = GetTop();
            dialog.OnBecomeTop();
        }
        ResetOrder();
    }
    
    public void ClearDialogs()
    {
        ClearDialogsTillLevel(0);
    }

    public int GetDialogDepth()
    {
        return _dialogs.Count;
    }

    /// <summary>
    /// Forwards the key from the top down through dialogs that ignore the mask, and stops after the
    /// first dialog that does not.
    /// </summary>
    public void OnBackKey()
    {
        for (int i = _dialogs.Count - 1; i >= 0; --i)
        {
            FennoDorDialogBase dialog = _dialogs[i];
            dialog.OnBackKey();
            if (!dialog.isIgnoreMask)
            {
                break;
            }
        }
    }

    public GameObject CreateIntroMaskLayer()
    {
        // Created once and cached; later calls only reparent it under the manager.
        if (introMaskLayer == null)
        {
            introMaskLayer = LoadPrefabToFront("Prefabs/Intro/IntroMaskLayer");
        }
        introMaskLayer.transform.SetParent(transform);
        return introMaskLayer;
    }

    /// <summary>
    /// Lists names top first, one per line.
    /// </summary>
    public String DumpUIStack()
    {
        System.Text.StringBuilder _stringBuilder = new System.Text.StringBuilder();
        int size = _dialogs.Count;
        for (int i = size - 1; i >= 0; --i)
        {
            _stringBuilder.Append(_dialogs[i].dialogName + "\n");
        }
        return _stringBuilder.ToString();
    }
    
    /// <summary>
    /// Moves the first dialog with a matching name to the top and reorders siblings, without
    /// calling the OnLoseTop or OnBecomeTop hooks.
    /// </summary>
    public void ForceDialogTop(String dialogName)
    {
        int index = -1;
        FennoDorDialogBase dialog = null;
        for (int i = 0; i < _dialogs.Count; i++)
        {
            if (_dialogs[i].dialogName == dialogName)
            {
                index = i;
                dialog = _dialogs[i];
                break;
            }
        }

        if (dialog != null)
        {
            _dialogs.RemoveAt(index);
            _dialogs.Add(dialog);
            ResetOrder();
        }
        
    }
}
