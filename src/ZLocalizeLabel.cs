/*
 * Keeps a UI Text showing the translation of a stored key with at most one kind of format
 * argument, and re-renders it when the localization manager raises its language change event.
 * Awake trims the key, finds the Text on the same object, subscribes and renders once, and
 * OnDestroy unsubscribes. The static SetText overloads attach the component if needed, record the
 * key and argument, and render at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 本地化文本处理
/// </summary>
public class ZLocalizeLabel : MonoBehaviour
{
	/// <summary>
	/// 参数类型
	/// </summary>
	public enum ParamType
	{
		NONE,
		INT,
		FLOAT,
		STRING,
		OBJECTS,
	}

	public string orgText;

	[HideInInspector]
	private ParamType _paramType = ParamType.NONE;
	private Text _label = null;

	private int _intParam = 0;
	private float _floatParam = 0;
	private string _stringParam = null;
	private object[] _objectsParam = null;

	private void Awake()
	{
		// The key is trimmed only here, so stray inspector whitespace is not passed to Translate.
		if (orgText != null) 
		{
			orgText = orgText.Trim();
		}
					
		_label = GetComponent<Text> ();
		Singleton<ZLocalizationManager>.Instance.LanguangeChangeEvent += OnLanguageChange;
		UpdateText ();
	}

	private void OnDestroy()
	{
		// Unsubscribes only while the manager instance still exists.
		if (Singleton<ZLocalizationManager>.Instance != null) 
		{
			Singleton<ZLocalizationManager> .Instance.LanguangeChangeEvent -= OnLanguageChange;
		}
	}

	private void OnLanguageChange(string lang)
	{
		UpdateText ();
	}

	private void UpdateText()
	{
		if (_label == null) 
		{
			return;
		}

		if (orgText == null)
		{
			return;
		}

        var font = Singleton<ZLocalizationManager>.Instance.CurrentFont;
        // The font changes only when the manager supplies a different one, and the style is reset
        // to Normal along with it.
        if (font != null && _label.font != font)
        {
            _label.font = font;
            _label.fontStyle = FontStyle.Normal;
        }

        string s = orgText;
		// _paramType picks the Translate overload and the matching field holds the argument; after
		// SetText(c, key, 3) the INT branch passes 3.
		switch (_paramType) 
			{
			case ParamType.INT:
			{
				s = Singleton<ZLocalizationManager>.Instance.Translate<int> (orgText, _intParam);
				break;
			}
			case ParamType.FLOAT:
			{
				s = Singleton<ZLocalizationManager>.Instance.Translate<float> (orgText, _floatParam);
				break;
			}
			case ParamType.STRING:
			{
				s = Singleton<ZLocalizationManager>.Instance.Translate<string> (orgText, _stringParam);
				break;
			}
			case ParamType.OBJECTS:
			{
				s = Singleton<ZLocalizationManager>.Instance.Translate (orgText, _objectsParam);
				break;
			}
			default:
			{
				s = Singleton<ZLocalizationManager>.Instance.Translate (orgText);
				break;
			}
		}
		_label.text = s;
	}

    static ZLocalizeLabel GetOrCreate(Component comp,string text)
    {
        var lc = comp.GetComponent<ZLocalizeLabel>();
        if (lc == null)
        {
            // On an active object Unity runs Awake inside AddComponent, before orgText is assigned
            // below, so that first update returns early and the caller's UpdateText produces the
            // text.
            lc = comp.gameObject.AddComponent<ZLocalizeLabel>();
        }
        lc.orgText = text;
        return lc;
    }

    public static ZLocalizeLabel SetText(Component comp, string text)
    {
        var lc = GetOrCreate(comp,text);
        lc._paramType = ParamType.NONE;
        lc.UpdateText();
        return lc;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, int param)
    {
        var lc = GetOrCreate(comp, text);

        lc._paramType = ParamType.INT;
        lc._intParam = param;
        lc.UpdateText();
        return lc;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, float param)
    {
        var lc = GetOrCreate(comp, text);
        lc._paramType = ParamType.FLOAT;
        lc._floatParam = param;
        lc.UpdateText();
        return lc;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, string param)
    {
        var lc = GetOrCreate(comp, text);
        lc._paramType = ParamType.STRING;
        lc._stringParam = param;
        lc.UpdateText();
        return lc;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, params object[] param)
    {
        var lc = GetOrCreate(comp, text);
        lc._paramType = ParamType.OBJECTS;
        lc._objectsParam = param;
        lc.UpdateText();
        return lc;
    }
}
