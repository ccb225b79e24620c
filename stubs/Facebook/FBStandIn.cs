// Test-facing control of the Facebook stand-in (Facebook.Unity), written for this project; not part of Facebook's API.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// The Facebook account on the simulated device. Without a signed-in user every login answers
	/// cancelled. After SignIn the next FB.LogInWithReadPermissions succeeds as that user, and the
	/// Graph API answers from the user and the friends added with AddFriend. The signed-in user is
	/// kept in PlayerPrefs, as the SDK keeps its access token, so it is still there on a later start;
	/// the game's logged-in session (the access token) ends with the program.
	/// </summary>
	public static class FBStandIn
	{
		const string KEY_USER = "fb.standin.user";

		[System.Serializable]
		internal class User
		{
			public string id;
			public string name;
		}

		internal static User user
		{
			get
			{
				string saved = PlayerPrefs.GetString(KEY_USER, "");
				return saved.Length == 0 ? null : JsonUtility.FromJson<User>(saved);
			}
		}

		internal static readonly List<User> friends = new List<User>();

		/// <summary>Puts a Facebook user on the device; it has no friends until AddFriend.</summary>
		public static void SignIn(string userId, string name)
		{
			PlayerPrefs.SetString(KEY_USER, JsonUtility.ToJson(new User { id = userId, name = name }));
			friends.Clear();
			FB.LogOut();
		}

		public static void AddFriend(string id, string name)
		{
			friends.Add(new User { id = id, name = name });
		}

		/// <summary>Removes the user: the game is logged out and later logins answer cancelled.</summary>
		public static void SignOut()
		{
			PlayerPrefs.DeleteKey(KEY_USER);
			friends.Clear();
			FB.LogOut();
		}
	}
}
