/*
 * Keeps the player's list of not-yet-consumed mails, loading it from a local JSON cache after
 * login and replacing it from the server on later fetches. Both sources drop any mail whose id the
 * user data already records as consumed. Consuming mails removes them, grants their summed rewards
 * through item events and records the ids as consumed. It then saves the cache, refreshes the mail
 * count property and the unread badge, and reports the ids to the server. Outgoing mails get their
 * sender block filled from the user id and the most recent social user info.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using ZJson;

public class ZMailLogic : ZLogicBase
{
    /// <summary>
    /// Set while a LoadMail request is outstanding so later fetch triggers are ignored; the
    /// callback clears it before checking success, so a failed fetch still allows the next one.
    /// </summary>
    bool _isLoading;
    /// <summary>
    /// A successful fetch assigns a new list rather than refilling this one, so anything that kept
    /// the earlier reference, such as an open inbox dialog, keeps the old contents.
    /// </summary>
    List<Mail> _mails = new List<Mail>();
    string _mailFileName;

    public ZMailLogic()
    {
    }

    protected override void registerEvents()
    {
        FennoDorEventComponent ec = GetEventComp();
        // The mail menu button is made visible as soon as the events are registered, before any
        // mail is loaded.
        ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.MAIL, true);
        ec.Listen<GameEvents.MailFetchFromServer>(evt =>
        {
            FetchMailFromServer();
        });
        ec.Listen<GameEvents.LoginFinished>(evt =>
        {
            // The cache is read before the server request, so the count is already available while
            // the fetch is pending.
            LoadCacheMail();
            FetchMailFromServer();
        });
        ec.Listen<GameEvents.GameToHome>(evt =>
        {
            // Only this trigger checks the offline flag; the other fetch triggers call the server
            // regardless.
            if (!Singleton<FennoDorRuntime>.Instance.isOffline)
            {
                FetchMailFromServer();
            }
        });

        ec.Listen<GameEvents.MailShowDialog>(evt =>
        {
            ZMainInboxDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Inbox_Dialog") as ZMainInboxDialog;
            dialog.Init(_mails);
            FetchMailFromServer();
        });

        ec.Listen<GameEvents.MailRead>(evt =>
        {
            Singleton<FennoDorRuntime>.Instance.userData.userMailData.AddReadIds(evt.ids);
            evt.ids = null;
        });

        // Shared by the send handlers below and replaced by each UserInfo event; while it is still
        // null, sent mails carry only the sender id.
        ZSocial.UserInfo socialInfo = null;
        ec.Listen<SocialProps.UserInfo>(evt =>
        {
            socialInfo = evt.info;
        });

        ec.Listen<GameEvents.MailSend>(evt =>
        {
            string id = Singleton<FennoDorRuntime>.Instance.userData.GetUserId();
            MailContent mailContent = evt.mailContent;
            // The sender block is written into the event's own content object, replacing any value
            // the caller set.
            mailContent.from = new MailFromData();
            mailContent.from.id = id;
            if (socialInfo != null)
            {
                mailContent.from.name = socialInfo.name;
                mailContent.from.img = socialInfo.picture;
            }
            Singleton<FennoDorNetwork>.Instance.SendMail(mailContent, evt.to, 0);
        });

        ec.Listen<GameEvents.MailSendMultiple>(evt =>
        {
            string id = Singleton<FennoDorRuntime>.Instance.userData.GetUserId();
            MailContent mailContent = evt.mailContent;
            mailContent.from = new MailFromData();
            mailContent.from.id = id;
            if (socialInfo != null)
            {
                mailContent.from.name = socialInfo.name;
                mailContent.from.img = socialInfo.picture;
            }
            Singleton<FennoDorNetwork>.Instance.SendMails(mailContent, evt.to, 0);
        });

        ec.Listen<GameEvents.MailSendEnergy>(evt =>
        {
            // The energy gift is a single reward of item 3, count 1, re-sent as a multi-recipient
            // send so that handler fills in the sender fields.
            MailContent mailContent = new MailContent()
            {
                type = "friend_energy",
                data = new MailData()
                {
                    rewards = new List<MailDataReward>()
                    {
                        new MailDataReward(){ itemId = 3, itemCount = 1 }
                    },
                },
            };
            ec.Send(GameEvents.MailSendMultiple.Create(mailContent, evt.to));
        });

        ec.Listen<GameEvents.MailConsumeOne>(evt =>
        {
            List<string> ids = new List<string>();
            ids.Add(evt.id);
            ConsumeMails(ids);
        });

        ec.Listen<GameEvents.MailConsume>(evt =>
        {
            ConsumeMails(evt.ids);
        });

        // The count is read from the list each time the property is queried; NotifyProperty calls
        // elsewhere only tell listeners to query again.
        ec.DefineProperty<GameEvents.MailCount>(() =>
        {
            return GameEvents.MailCount.Create(_mails.Count);
        });

        ec.Listen<GameEvents.NormalDayRefresh>(evt =>
        {
            Singleton<FennoDorRuntime>.Instance.userData.userMailData.UpdateDate();
        });
    }

    string GetCacheFileName()
    {
        if (_mailFileName == null)
        {
            // Built once and reused, with the device UUID appended so each UUID gets its own cache
            // file under the persistent data path.
            _mailFileName = Application.persistentDataPath + "/mail" + ZPlatformUtils.Instance.GetUUID();
        }
        return _mailFileName;
    }

    void SaveCachedMail()
    {
        // Written as an object holding a "mails" array of Mail.WriteJson entries, the same shape
        // LoadCacheMail expects.
        JSONObject jsonObject = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject jsonArray = new JSONObject(JSONObject.Type.ARRAY);
        jsonObject.SetField("mails", jsonArray);
        foreach (Mail mail in _mails)
        {
            jsonArray.Add(mail.WriteJson());
        }
        Debug.LogFormat("mail data save local: {0}", jsonObject.ToString());

        ZFileUtil.WriteString(GetCacheFileName(), jsonObject.ToString(), ENCODE_TYPE.UTF8);
    }

    void MailsChanged()
    {
        // Runs after every change to the list: the cache is saved first, then the count property
        // and the unread badge are refreshed.
        SaveCachedMail();
        GetEventComp().NotifyProperty<GameEvents.MailCount>();
        ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.MAIL, HasUnreadMail());
    }

    void LoadCacheMail()
    {
        // Clearing first means a missing, empty or malformed file, or one without a "mails" array,
        // leaves the list empty.
        _mails.Clear();
        string mailDataJson = ZFileUtil.ReadString(GetCacheFileName(), ENCODE_TYPE.UTF8);
        Debug.LogFormat("mail data load local: {0}", mailDataJson);
        ZUserMailData userMailData = Singleton<FennoDorRuntime>.Instance.userData.userMailData;
        if (!string.IsNullOrEmpty(mailDataJson))
        {
            JSONObject jsonObject = JSONObject.Create(mailDataJson);
            if (jsonObject != null && jsonObject.IsObject)
            {
                JSONObject jsonArray = jsonObject.GetField("mails");
                if (jsonArray != null && jsonArray.IsArray)
                {
                    for (int i = 0; i < jsonArray.Count; ++i)
                    {
                        Mail mail = new Mail();
                        mail.ReadJson(jsonArray[i]);
                        // Ids already recorded as consumed are skipped, so a cache written before
                        // a consume cannot bring rewards back.
                        if (!userMailData.IsConsumedId(mail.id))
                        {
                            _mails.Add(mail);
                        }
                    }
                }
            }
        }
        // Sent even when nothing was loaded, so listeners see a count of zero; the unread badge is
        // not updated here.
        GetEventComp().NotifyProperty<GameEvents.MailCount>();
    }

    void CreateDebugMails()
    {
        // Builds ten mails with ids "0" to "9", a random type and rewards of items 1, 2 and 3; for
        // i = 4 the counts are 104, 204 and 304. The result overwrites the cache.
        for (int i=0;i< 10;++i)
        {
            MailContent mailContent = new MailContent();
            mailContent.title_id = "title {0}";
            JSONObject jsonArray = JSONObject.Create(JSONObject.Type.ARRAY);
            jsonArray.Add(i);
            mailContent.title_params = new JSONObject(JSONObject.Type.OBJECT);
            mailContent.title_params.SetField("p", jsonArray);
            mailContent.type = ZRandom.NextDouble() > 0.5 ? "friend" : "system";
            mailContent.message = "message_" + i;
            mailContent.data = new MailData()
            {
                rewards = new List<MailDataReward>()
                {
                    new MailDataReward(){ itemId = 1, itemCount = 100 + i},
                    new MailDataReward(){ itemId = 2, itemCount = 200 + i},
                    new MailDataReward(){ itemId = 3, itemCount = 300 + i},
                },
            };

            Mail mail = new Mail
            {
                id = i.ToString(),
                content = mailContent,
                createdTime = ZTimeUtils.LocalTimeToTimeStamp(System.DateTime.Now)
            };
            _mails.Add(mail);
        }
        SaveCachedMail();
    }

    void FetchMailFromServer()
    {
        if (_isLoading)
        {
            return;
        }
        _isLoading = true;
        // On success a null list becomes an empty list, and otherwise consumed ids are filtered
        // out; on failure the current list and cache stay as they were and MailsChanged is not
        // called.
        Singleton<FennoDorNetwork>.Instance.LoadMail((succ, mails) =>
        {
            _isLoading = false;
            if (succ)
            {
                if (mails == null)
                {
                    _mails = new List<Mail>();
                }
                else
                {
                    ZUserMailData mailData = Singleton<FennoDorRuntime>.Instance.userData.userMailData;
                    _mails = mails.Where(mail => !mailData.IsConsumedId(mail.id)).ToList();
                }
                MailsChanged();
            }
        });
    }

    /// <summary>
    /// True as soon as one mail id is missing from the read ids; an empty list gives false.
    /// </summary>
    bool HasUnreadMail()
    {
        ZUserMailData mailData = Singleton<FennoDorRuntime>.Instance.userData.userMailData;
        foreach (var mail in _mails)
        {
            if (!mailData.IsReadId(mail.id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Linear scan returning the first mail with a matching id, or null when there is none.
    /// </summary>
    Mail GetMailById(string id)
    {
        for (int i = 0; i < _mails.Count; ++i)
        {
            if (_mails[i].id == id)
            {
                return _mails[i];
            }
        }
        return null;
    }

    void ConsumeMails(List<string> ids)
    {
        List<Mail> mails = new List<Mail>();
        // Ids with no matching mail are skipped; if none match, nothing is granted, recorded or
        // sent to the server.
        for (int i = 0; i < ids.Count; ++i)
        {
            Mail mail = GetMailById(ids[i]);
            if (mail == null)
            {
                continue;
            }
            mails.Add(mail);
        }
        if (mails.Count == 0)
        {
            return;
        }
        // Rewards are summed per item id across all consumed mails; two mails each giving item 1 ×
        // 100 produce one entry, 1 → 200.
        Dictionary<int, int> consumeReward = new Dictionary<int, int>();
        foreach (var mail in mails)
        {
            _mails.Remove(mail);
            // Every consumed mail must have non-null content.data.rewards, or this throws after
            // earlier mails have already been removed from the list.
            List<MailDataReward> rewards = mail.content.data.rewards;
            for (int i = 0; i < rewards.Count; ++i)
            {
                var reward = rewards[i];
                int count;
                if (consumeReward.TryGetValue(reward.itemId, out count))
                {
                    consumeReward[reward.itemId] = count + reward.itemCount;
                }
                else
                {
                    consumeReward[reward.itemId] = reward.itemCount;
                }
            }
        }

        FennoDorEventComponent ec = GetEventComp();
        foreach (var kv in consumeReward)
        {
            bool isFurniture;
            if (FennoDorTableTools.IsItemFurnitureOrGroup(kv.Key, out isFurniture))
            {
                // A furniture item grants the configured coin amount once per distinct item id,
                // ignoring the summed count; three of one furniture item still give a single coin
                // grant.
                if (isFurniture)
                {
                    int homeItemExcChange = ZTableManager.Instance.GetGameConfigByID(1).MailFurnitureExchangeCoin;
                    ec.Send(GameEvents.UserAddItem.Create(ZUserData.ItemType.COIN, homeItemExcChange, "mail"));
                }
                else
                {
                    // Items the table reports as furniture-or-group but not furniture are added
                    // with their summed count and no animation; all other items go through the
                    // animated add below.
                    ec.Send(GameEvents.UserAddItem.Create(kv.Key, kv.Value, "mail"));
                }
            }
            else
            {
                ec.Send(GameEvents.UserAddItemWithAnim.Create(kv.Key, kv.Value, "mail"));
            }
        }

        ZUserMailData userMailData = Singleton<FennoDorRuntime>.Instance.userData.userMailData;
        // The full requested id list is recorded, including ids that matched no mail.
        userMailData.AddConsumeIds(ids);
        MailsChanged();

        // The server is told about the same ids, and its response is ignored.
        Singleton<FennoDorNetwork>.Instance.ReadMail(ids, _ =>
        {
        });
    }
}
