/*
 * Page dots arranged by a HorizontalLayoutGroup. Setting count shows, hides or clones copies of
 * the template icon. Setting index swaps sprites on the previous and new current icon. The
 * template _icon is the first list entry and starts with the disabled sprite. Awake must therefore
 * run before count or index is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class ZPageIndicator : ZComponentBase
{
    public Image _icon;
    public Sprite _enableSprite;
    public Sprite _disableSprite;

    private int _count = 0;
    /// <summary>
    /// -1 means no page is marked yet, so the first index assignment has no earlier icon to reset.
    /// </summary>
    private int _index = -1;

    private List<Image> _iconList = null;
    private HorizontalLayoutGroup _layout = null;

    void Awake()
    {
        _layout = GetComponent<HorizontalLayoutGroup>();
        _layout.childAlignment = TextAnchor.MiddleCenter;

        _iconList = new List<Image>();

        _icon.sprite = _disableSprite;
        _iconList.Add(_icon);
    }

    public int count
    {
        get { return _count; }
        set
        {
            _count = value;
            UpdateIcons();
        }
    }

    public int index
    {
        get { return _index; }
        set
        {
            // This only guards the initial -1. The new index is not checked: it must lie between 0
            // and the list size minus one or the indexer throws. Indices of hidden icons are
            // accepted.
            if (_index >= 0 && _index < _iconList.Count)
            {
                _iconList[_index].sprite = _disableSprite;
            }
            _index = value;
            _iconList[_index].sprite = _enableSprite;
        }
    }

    void UpdateIcons()
    {
        if (_iconList.Count == _count)
        {
            return;
        }

        // The list never shrinks. Surplus icons are only deactivated and get reactivated when
        // count grows again.
        if (_iconList.Count > _count) //close(!active)
        {
            for (int i = 0; i < _iconList.Count; i++)
            {
                _iconList[i].gameObject.SetActive(i < _count);
            }
        }
        else //open and clone new
        {
            for (int i = 0; i < _count; i++)
            {
                if (i < _iconList.Count)
                {
                    _iconList[i].gameObject.SetActive(true);
                }
                else
                {
                    // A clone copies the template's current sprite. If page 0 is marked, new icons
                    // therefore start with the enabled sprite.
                    Image icon = GameObject.Instantiate<GameObject>(_icon.gameObject, transform).GetComponent<Image>();
                    _iconList.Add(icon);
                }
            }
        }
    }
}
