/*
 * Links a menu button to a manager by its id: it registers on Awake and unregisters on destroy,
 * and a click tells the manager to clear the button's new-feature state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainDialogNotifyButton : ZComponentBase
{
	public GameObject goRedmark;

	public ZMenuButtonManager.MenuButtonId id;

	private GameObject _newFeatureObj;

	private void Awake()
	{
		ZMenuButtonManager.Instance.RegisterButton(id, this);
		Button component = base.GetComponent<Button>();
		if (component != null)
		{
			component.onClick.AddListener(OnButtonClick);
		}
	}

	private void OnDestroy()
	{
		ZMenuButtonManager.Instance.UnregisterButton(id, this);
	}

	private void OnButtonClick()
	{
		ZMenuButtonManager.Instance.SetNewFeature(id, v: false);
	}

	public void SetNotify(bool val)
	{
		if (goRedmark != null)
		{
			goRedmark.SetActive(val);
		}
	}

	public void SetVisible(bool val)
	{
		base.gameObject.SetActive(val);
	}

	public void SetNewFeature(bool val, GameObject temp)
	{
		if (val)
		{
			// A copy of the template is made only once; repeated true calls keep the existing
			// marker.
			if (_newFeatureObj == null && temp != null)
			{
				_newFeatureObj = UnityEngine.Object.Instantiate(temp, base.transform, worldPositionStays: false);
				_newFeatureObj.SetActive(true);
			}
		}
		else if (_newFeatureObj != null)
		{
			UnityEngine.Object.Destroy(_newFeatureObj);
			// Clearing the reference lets a later true call create a fresh copy.
			_newFeatureObj = null;
		}
	}
}
