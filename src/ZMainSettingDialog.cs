/*
 * Drives a settings dialog whose music, sound and notification toggles flip flags on a settings
 * singleton, while the on/off visuals change only in event listeners registered in Start, never in
 * the click handlers. Start also listens for login state, user info and name events to switch
 * between the Facebook login and logout panels and to style the rename button. Init fills in the
 * first-login gem reward text and shows the quit button only on Android. The other public handlers
 * open dialogs, send game events, or build a support email.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZMainSettingDialog : FennoDorDialogBase
{
	/// <summary>
	/// Pairs a toggle root's "on" and "off" children; SetEnabled shows exactly one of the two.
	/// </summary>
	private class SwitchButton
	{
		public Transform on;

		public Transform off;

		public void SetEnabled(bool isEnable)
		{
			this.on.gameObject.SetActive(isEnable);
			this.off.gameObject.SetActive(!isEnable);
		}
	}

	public Transform musicSwitchRoot;

	public Transform soundSwitchRoot;

	public Transform notificationSwitchRoot;

	public Transform rootLogIn;

	public Transform rootLogOut;

	public Text txtFirstLoginReward;

	public Text txtFacebookID;

	public GameObject goFacebookNotFirst;

	public GameObject goFbCoinReward;

	public Image changeNameButtonImg;

	public GameObject changeNameButtonTextEnable;

	public GameObject changeNameButtonTextDisable;

	public GameObject quitButton;

	public Text txtName;

	private void Start()
	{
		// Each switch is captured by its listener, so the event carries the new state and the
		// click handler only has to flip the stored flag.
		ZMainSettingDialog.SwitchButton music = this.LoadAsSwitchButton(this.musicSwitchRoot, new UnityAction(this.OnMusic));
		this.GetEventComp().Listen<ZSettingEvents.MusicEnabled>(delegate(ZSettingEvents.MusicEnabled evt)
		{
			music.SetEnabled(evt.enabled);
		});
		ZMainSettingDialog.SwitchButton sound = this.LoadAsSwitchButton(this.soundSwitchRoot, new UnityAction(this.OnSound));
		this.GetEventComp().Listen<ZSettingEvents.SoundEnabled>(delegate(ZSettingEvents.SoundEnabled evt)
		{
			sound.SetEnabled(evt.enabled);
		});
		ZMainSettingDialog.SwitchButton notification = this.LoadAsSwitchButton(this.notificationSwitchRoot, new UnityAction(this.OnNotification));
		this.GetEventComp().Listen<ZSettingEvents.NotificationEnabled>(delegate(ZSettingEvents.NotificationEnabled evt)
		{
			notification.SetEnabled(evt.enabled);
		});
		this.GetEventComp().Listen<SocialProps.IsLoggedIn>(delegate(SocialProps.IsLoggedIn evt)
		{
			// Once an account is bound, the reward panel is hidden here as well; this listener
			// never shows it again, even when the event reports a logout.
			if (Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb)
			{
				this.goFacebookNotFirst.SetActive(true);
				this.goFbCoinReward.SetActive(false);
			}
			this.rootLogIn.gameObject.SetActive(!evt.isLoggedIn);
			this.rootLogOut.gameObject.SetActive(evt.isLoggedIn);
		});
		this.GetEventComp().Listen<SocialProps.UserInfo>(delegate(SocialProps.UserInfo evt)
		{
			this.txtFacebookID.text = evt.info.GetLimitedLengthName(30);
		});
		// A copy of the material is made so that setting _grayScale below changes only this button
		// and not every image that shares the material.
		this.changeNameButtonImg.material = UnityEngine.Object.Instantiate<Material>(this.changeNameButtonImg.material);
		this.GetEventComp().Listen<UserDataProps.Name>(delegate(UserDataProps.Name evt)
		{
			this.txtName.text = evt.name;
			// flag is true until the first rename; for example, nameChangedTimes 0 gives the
			// enabled text and grayscale 0, while 1 gives the disabled text and grayscale 1.
			bool flag = Singleton<FennoDorRuntime>.Instance.userData.nameChangedTimes < 1;
			this.changeNameButtonTextEnable.SetActive(flag);
			this.changeNameButtonTextDisable.SetActive(!flag);
			this.changeNameButtonImg.material.SetFloat("_grayScale", (!flag) ? 1f : 0f);
		});
	}

	public void Init()
	{
		// The reward amount is read before the branch but is only used when no account is bound
		// yet.
		int fbGemReward = ZTableManager.Instance.GetGameConfigByID(1).FbGemReward;
		if (Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb)
		{
			this.goFacebookNotFirst.SetActive(true);
			this.goFbCoinReward.SetActive(false);
		}
		else
		{
			this.goFacebookNotFirst.SetActive(false);
			this.goFbCoinReward.SetActive(true);
			ZLocalizeLabel.SetText(this.txtFirstLoginReward, "TID_CODE_LOGIN_TO_GET_GEM", new object[]
			{
				fbGemReward
			});
		}
		RuntimePlatform platform = Application.platform;
		this.quitButton.SetActive(platform == RuntimePlatform.Android);
	}

	/// <summary>
	/// Children are found by the literal names "on" and "off". The click listener is added only
	/// when the root has a Button and action is non-null; otherwise the switch only displays state.
	/// </summary>
	private ZMainSettingDialog.SwitchButton LoadAsSwitchButton(Transform root, UnityAction action)
	{
		ZMainSettingDialog.SwitchButton switchButton = new ZMainSettingDialog.SwitchButton
		{
			on = root.Find("on"),
			off = root.Find("off")
		};
		Button button = root.GetComponent<Button>();
		if (button != null && action != null)
		{
			button.onClick.AddListener(action);
		}
		return switchButton;
	}

	private void OnMusic()
	{
		Singleton<FennoDorSettings>.Instance.musicEnabled = !Singleton<FennoDorSettings>.Instance.musicEnabled;
	}

	private void OnSound()
	{
		Singleton<FennoDorSettings>.Instance.soundEnabled = !Singleton<FennoDorSettings>.Instance.soundEnabled;
		// The button sound is sent after the flag flip.
		this.GetEventComp().Send(GameEvents.PlaySound.Create(ButtonSound.Button, 1f, null, false));
	}

	private void OnNotification()
	{
		Singleton<FennoDorSettings>.Instance.notificationEnabled = !Singleton<FennoDorSettings>.Instance.notificationEnabled;
	}

	public void OnLanguage()
	{
		Singleton<ZUIManager>.Instance.PushDialog("Main_Language_Dialog", null);
	}

	public void OnFaceBook()
	{
		// The logout panel's active state stands in for the login state; it is set by the
		// IsLoggedIn listener in Start.
		if (this.rootLogOut.gameObject.activeSelf)
		{
			ZCommonMessageDialog zcommonMessageDialog = ZCommonMessageDialog.Show(true, delegate(int obj)
			{
				// Logout is sent only when the callback receives 0; any other result keeps the
				// session.
				if (obj == 0)
				{
					this.GetEventComp().Send(GameEvents.SocialLogout.Create());
				}
			});
			zcommonMessageDialog.titleBar.SetActive(false);
			ZLocalizeLabel.SetText(zcommonMessageDialog.messageLabel, "TID_CODE_ARE_YOU_SURE_TO_LOGOUT");
			ZLocalizeLabel.SetText(zcommonMessageDialog.buttonLeftLabel, "TID_UI_YES");
			ZLocalizeLabel.SetText(zcommonMessageDialog.buttonRightLabel, "TID_UI_NO");
		}
		else
		{
			this.GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.setting));
		}
	}

	public void OnContactUs()
	{
		string bundleVersion = Application.version;
		ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
		string userId = userData.GetUserId();
		string uuid = ZPlatformUtils.Instance.GetUUID();
		string facebookId = userData.FacebookId;
		string platform = ZPlatformUtils.Instance.GetPlatform();
		string platformVersion = ZPlatformUtils.Instance.GetPlatformVersion();
		string deviceName = ZPlatformUtils.Instance.GetDeviceName();
		string timeZone = ZPlatformUtils.Instance.GetTimeZone();
		int width = Screen.width;
		int height = Screen.height;
		string systemLanguage = ZPlatformUtils.Instance.GetSystemLanguage();
		string title = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_EMAIL_TITLE", new object[]
		{
			bundleVersion
		});
		string body = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_EMAIL_BODY");
		// The argument order must match the placeholders in TID_CODE_EMAIL_BODY1; reordering the
		// array shifts every field in the email.
		string bodyDetails = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_EMAIL_BODY1", new object[]
		{
			bundleVersion,
			11,
			userId,
			uuid,
			facebookId,
			platform + " " + platformVersion,
			deviceName,
			timeZone,
			width,
			height,
			systemLanguage
		});
		ZPlatformUtils.Instance.SendEmail(title, body + "\n" + bodyDetails, FennoDorConfig.SupportEmail);
		// Records contact-us as the reason for leaving the app once the email is handed off.
		ZAdLogic.SetLeavingApplicationReason(ZAdLogic.LEAVING_APPLICATION_REASON.PAUSE_FOR_CONTACTUS);
	}

	public void OnPrivacy()
	{
		Singleton<ZUIManager>.Instance.PushDialog("Main_Privacy_Dialog", null);
	}

	public void OnQuit()
	{
		this.GetEventComp().Send(GameEvents.GameAskForQuit.Create());
	}

	public void OnChangeName()
	{
		// Uses the same rule as the name listener in Start: any earlier rename blocks another one,
		// and a tip is shown instead of the dialog.
		if (Singleton<FennoDorRuntime>.Instance.userData.nameChangedTimes > 0)
		{
			this.GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_CAN_NOT_CHANGE_NAME_AGAIN")));
		}
		else
		{
			Singleton<ZUIManager>.Instance.PushDialog("Main_Name_Change_Dialog", null);
		}
	}

	public void OnShare()
	{
		// The "settings" string tags where this share was started.
		this.GetEventComp().Send(GameEvents.ShareNormal.Create("settings"));
	}

	public void OnCommuity()
	{
		Singleton<ZUIManager>.Instance.PushDialog("Main_Community_Dialog", null);
	}

	public void OnFAQ()
	{
		// The FAQ dialog is opened only when some network reachability is reported; otherwise a
		// localized network error tip is shown.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Faqs_Dialog");
		}
		else
		{
			string text = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NETWORK_ERROR");
			this.GetEventComp().Send(GameEvents.PromptShowTip.Create(text));
		}
	}
}
