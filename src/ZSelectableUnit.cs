/*
 * Handles pointer clicks by invoking onClick and then clickCallback, skipping whichever is unset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class ZSelectableUnit : MonoBehaviour, IPointerClickHandler
{
    public UnityAction onClick;
    /// <summary>
    /// Single-delegate slot that ZIntroTargetButton overwrites.
    /// </summary>
    public Action clickCallback;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if(onClick != null)
        {
            onClick.Invoke();
        }
        if(clickCallback != null)
        {
            clickCallback();
        }
    }
}
