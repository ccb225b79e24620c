/*
 * Shows only the child whose name matches the current language and hides its siblings, and applies
 * this again on every language change event. Start subscribes and applies it once right away,
 * using the saved or system language if the manager is not yet initialized.
 */
using System;
using UnityEngine;


public class ZLocalizationImageRoot : ZComponentBase {
	void Start() {
		Singleton<ZLocalizationManager>.Instance.LanguangeChangeEvent += OnLanguageChange;
		if (ZLocalizationManager.IsInited == true) {
			OnLanguageChange(Singleton<ZLocalizationManager>.Instance.CurrentLang);
		} else {
			OnLanguageChange(FennoDorSettings.GetSavedLanguage());
		}
	}

	void OnDestroy() {
		if (Singleton<ZLocalizationManager>.Instance != null) {
			Singleton<ZLocalizationManager>.Instance.LanguangeChangeEvent -= OnLanguageChange;
		}
	}
		
	private void OnLanguageChange(string lang) {

		Transform cp = this.transform;
		GameObject matchedGO = null;
		for (int i = 0;i < cp.childCount;i++) {
			var child = cp.GetChild(i);
			var childGO = child.gameObject;

			string childName = childGO.name;
			string capName = childName.ToUpper();
			// Names are uppercased but lang is not, so only an uppercase code matches; for example
			// EN matches a child named en_flag.
			if (capName.StartsWith(lang)) {
				if (lang == "CH" && capName.StartsWith("CHS")) {
					// 短名稱會match CHS , 要排除這個情況
					continue;
				}
				matchedGO = childGO;
				break;
			}
		}

		// With no match, every child keeps its current active state.
		if (!matchedGO) {
			return;
		}

		for (int i = 0;i < cp.childCount;i++) {
			var child = cp.GetChild(i);
			var childGO = child.gameObject;
			childGO.SetActive(childGO == matchedGO);
		}
	}
}
