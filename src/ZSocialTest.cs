/*
 * Test screen for the Facebook social manager. Start finds the buttons and text by child path and
 * wires the clicks. The init and login path runs Init, then onInit, then either FetchUserInfo when
 * already logged in or LogIn followed by FetchUserInfo, then OnFetchUserInfo, which may start a
 * coroutine that loads the avatar. Update recomputes which buttons show from the manager's state
 * every frame, and print echoes each message to the log and to an on-screen text area.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZSocialTest : MonoBehaviour
{
	Text _txtInfo;
	Text _txtUserID;
	GameObject btnInit;
	GameObject btnLogIn;
	GameObject btnLogOut;
	GameObject nodeHead;

	// Use this for initialization
	void Start ()
	{
		// These child paths must exist under this object; Find returns null otherwise and the
		// following GetComponent or gameObject access throws.
		_txtUserID = transform.Find ("btnList/Text").GetComponent<Text> ();
		_txtUserID.text = string.Empty;

		// setup button
		btnInit = transform.Find ("btnList/btnInit").gameObject;
		btnInit.GetComponent<Button> ().onClick.AddListener (OnClickInit);
		btnLogIn = transform.Find ("btnList/btnLogin").gameObject;
		btnLogIn.GetComponent<Button> ().onClick.AddListener (OnClickLogIn);
		btnLogOut = transform.Find ("btnList/btnLogout").gameObject;
		btnLogOut.GetComponent<Button> ().onClick.AddListener (OnClickLogOut);
		nodeHead = transform.Find("btnList/Image").gameObject;

		_txtInfo = transform.Find ("DataView/Viewport/Content/Text").GetComponent<Text> ();
		_txtInfo.text = string.Empty;
	}

	void OnClickInit ()
	{
		ZSocialManagerFB.Instance.Init (onInit);
	}

	void OnClickLogIn ()
	{
		if (ZSocialManagerFB.Instance.IsInitialized)
		{
			// Login reuses onInit, which either fetches user info for an existing session or
			// starts LogIn.
			onInit (true);
		}

	}

	void OnClickLogOut ()
	{
		if (ZSocialManagerFB.Instance.IsLoggedIn())
		{
			ZSocialManagerFB.Instance.LogOut ();
			print ("LogOut");
		}
	}

	/// <summary>
	/// Runs after Init completes and on the login button; the success flag is only printed, and the
	/// branch is chosen by the manager's logged-in state.
	/// </summary>
	void onInit (bool success)
	{
		print ("onInit:" + success);

		if (ZSocialManagerFB.Instance.IsLoggedIn ())
		{
			print ("already logged in");
			Debug.Log(string.Format("Already loggedin, uid [{0}]", 
				Facebook.Unity.AccessToken.CurrentAccessToken.UserId));
			// already logged in
			ZSocialManagerFB.Instance.FetchUserInfo(OnFetchUserInfo);
		}
		else
		{
			ZSocialManagerFB.Instance.LogIn (onLogIn);
		}
	}

	void onLogIn (ZSocial.ActionResult r, Facebook.Unity.ILoginResult result)
	{
		print ("onLogIn:" + r.ToString () + "," + result.RawResult);
		print ("access token can be used to validate user login on server, access token will refresh by Facebook automatically");
		print ("token expires: " + Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime);
		if (r == ZSocial.ActionResult.Success)
		{
			// you can use info
			ZSocialManagerFB.Instance.FetchUserInfo(OnFetchUserInfo);
		}
	}

	void OnFetchUserInfo(ZSocial.ActionResult r, ZSocial.UserInfo info)
	{
		print ("OnFetchUserInfo:" + r.ToString ());
		if (r == ZSocial.ActionResult.Success)
		{
			print(string.Format("id = {0}, name = {1}, link = {2}, gender = {3}, locale = {4}, email = {5}, picture = {6}",
				info.id, info.name, info.link, info.gender, info.locale, info.email, info.picture));
			// The avatar download starts only when the returned picture URL is non-empty.
			if (!string.IsNullOrEmpty(info.picture))
			{
				StartCoroutine(loadHead(info.picture));
			}
		}
	}

	/// <summary>
	/// Hides MonoBehaviour.print so that messages are appended, one per line, to the scroll view's
	/// text as well as logged.
	/// </summary>
	void print (string msg)
	{
		Debug.Log (msg);
		_txtInfo.text += msg + "\n";
	}

	IEnumerator loadHead(string url)
	{
		// Yielding the WWW suspends the coroutine until the download finishes; the texture then
		// becomes a sprite covering the whole image with a centred pivot.
		WWW www = new WWW(url);
		yield return www;

		Texture2D tex = www.texture;
		nodeHead.GetComponent<Image> ().sprite = Sprite.Create (tex,
			new Rect (0, 0, tex.width, tex.height),
			new Vector2 (0.5f, 0.5f));
		www.Dispose ();
	}


	void Update ()
	{
		// Init shows only before initialization; LogIn only after it while logged out; LogOut and
		// the avatar only while logged in.
		btnInit.SetActive (!ZSocialManagerFB.Instance.IsInitialized);
		btnLogIn.SetActive (ZSocialManagerFB.Instance.IsInitialized && !ZSocialManagerFB.Instance.IsLoggedIn ());
		btnLogOut.SetActive (ZSocialManagerFB.Instance.IsLoggedIn ());
		nodeHead.SetActive (ZSocialManagerFB.Instance.IsLoggedIn ());

		if (ZSocialManagerFB.Instance.IsLoggedIn ())
		{
			_txtUserID.text = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		}
		else
		{
			_txtUserID.text = string.Empty;
		}
	}
}
