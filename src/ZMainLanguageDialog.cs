using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the languages that the string table marks available (TID_LANGUAGE_AVAILABLE), each named
/// in its own column of TID_LANGUAGE_NAME; a tap makes it the game's language and closes the list.
/// </summary>
public class ZMainLanguageDialog : FennoDorDialogBase
{
	public Button itemTemplate;

	private void Start()
	{
		ZTableString.Entry names = ZTableManager.Instance.GetStringByID("TID_LANGUAGE_NAME");
		foreach (string lang in ZPlatformUtils.LangMap.Values)
		{
			if (!Singleton<ZLocalizationManager>.Instance.IsLanguageSupported(lang))
			{
				continue;
			}
			Button item = Instantiate<Button>(this.itemTemplate, this.itemTemplate.transform.parent, false);
			item.name = lang;
			item.gameObject.SetActive(true);
			item.GetComponentInChildren<Text>().text = names.GetValue(lang.ToLower());
			item.onClick.AddListener(() => this.OnLanguage(lang));
		}
	}

	public void OnLanguage(string lang)
	{
		Singleton<FennoDorSettings>.Instance.currentLanguage = lang;
		this.OnClose();
	}
}
