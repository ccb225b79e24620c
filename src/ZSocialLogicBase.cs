using System;

/// <summary>
/// Social sign-in shared by the social logics: logs in through ZSocialManagerFB, fetches the
/// player's profile, and publishes SocialProps.IsLoggedIn and SocialProps.UserInfo (an empty
/// profile until one is known).
/// </summary>
public abstract class ZSocialLogicBase : ZLogicBase
{
    /// <summary>
    /// The profile of the last successful login, waiting for the game to bind it.
    /// </summary>
    protected ZSocial.UserInfo _socialInfoToConfirm;

    private ZSocial.UserInfo _userInfo;

    /// <summary>
    /// A name longer than maxLen is cut to maxLen characters ending in "...", e.g.
    /// ("Christopher Robinson", 15) gives "Christopher ...". Null gives an empty string.
    /// </summary>
    public static string GetNameDescription(string name, int maxLen)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        if (name.Length <= maxLen)
        {
            return name;
        }
        if (maxLen <= 3)
        {
            return name.Substring(0, Math.Max(maxLen, 0));
        }
        return name.Substring(0, maxLen - 3) + "...";
    }

    public bool IsInitialized()
    {
        return Singleton<ZSocialManagerFB>.Instance.IsInitialized;
    }

    public bool IsLoggedIn()
    {
        return Singleton<ZSocialManagerFB>.Instance.IsLoggedIn();
    }

    /// <summary>
    /// An old user has bound a social account to this profile before.
    /// </summary>
    public bool IsOldUser()
    {
        ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
        return userData != null && (userData.HasBoundFb || !string.IsNullOrEmpty(userData.FacebookId));
    }

    protected override void registerEvents()
    {
        FennoDorEventComponent eventComp = GetEventComp();

        eventComp.DefineProperty<SocialProps.IsLoggedIn>(() => {
            return SocialProps.IsLoggedIn.Create(IsLoggedIn());
        });
        eventComp.DefineProperty<SocialProps.UserInfo>(() => {
            return SocialProps.UserInfo.Create(_userInfo ?? new ZSocial.UserInfo());
        });

        eventComp.Listen<GameEvents.SocialLogout>((GameEvents.SocialLogout e) => {
            Singleton<ZSocialManagerFB>.Instance.LogOut();
            _userInfo = null;
            _socialInfoToConfirm = null;
            GetEventComp().NotifyProperty<SocialProps.IsLoggedIn>();
        });
    }

    protected virtual void OnBeginFBOperation()
    {
    }

    protected virtual void OnEndFBOperation()
    {
    }

    /// <summary>
    /// Logs in, then fetches the profile. callback gets (true, social user id) only when both
    /// succeed; a cancelled login or a failed fetch gives (false, null).
    /// </summary>
    protected virtual void StartLogin(Action<bool, string> callback, bool manually = false)
    {
        OnBeginFBOperation();
        Singleton<ZSocialManagerFB>.Instance.LogIn((ZSocial.ActionResult result, Facebook.Unity.ILoginResult loginResult) => {
            if (result != ZSocial.ActionResult.Success)
            {
                OnEndFBOperation();
                callback.Invoke(false, null);
                return;
            }

            Singleton<ZSocialManagerFB>.Instance.FetchUserInfo((ZSocial.ActionResult fetchResult, ZSocial.UserInfo info) => {
                OnEndFBOperation();
                if (fetchResult != ZSocial.ActionResult.Success)
                {
                    callback.Invoke(false, null);
                    return;
                }

                _userInfo = info;
                _socialInfoToConfirm = info;
                GetEventComp().NotifyProperty<SocialProps.UserInfo>();
                GetEventComp().NotifyProperty<SocialProps.IsLoggedIn>();
                callback.Invoke(true, info.id);
            });
        });
    }
}
