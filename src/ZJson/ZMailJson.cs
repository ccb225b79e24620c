/*
 * Mail model with matching ReadJson/WriteJson pairs for JSONObject. Mail wraps a MailContent,
 * which nests a MailFromData sender and a MailData holding rewards and an extra object. Each
 * ReadJson creates its child objects and delegates to the child's ReadJson. Each WriteJson builds
 * a JSONObject and embeds the children's WriteJson output. Missing string fields read as empty
 * strings and missing numbers as 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZJson
{
	[Serializable]
	public class MailFromData
	{
		public string id;
		public string name;
		public string img;

		/// <summary>
		/// Resets all three fields first, so a null or non-object argument yields empty strings
		/// rather than stale values.
		/// </summary>
		public void ReadJson(JSONObject json)
		{
			this.id = string.Empty;
			this.name = string.Empty;
			this.img = string.Empty;

			if (json == null || !json.IsObject)
				return;

			json.GetField(out this.id, "id", string.Empty);
			// name and img are unescaped on read and escaped in WriteJson, so a read/write round
			// trip keeps them intact. id is stored as is.
			json.GetFieldUnescape(ref this.name, "name", string.Empty);
			json.GetFieldUnescape(ref this.img, "img", string.Empty);
		}

		public JSONObject WriteJson()
		{
			var json = new JSONObject(JSONObject.Type.OBJECT);
			json.SetField("id", this.id);
			json.SetFieldEscape("name", this.name);
			json.SetFieldEscape("img", this.img);

			return json;
		}
	}

	[Serializable]
	public class MailContent
	{
		public string type;
		public MailFromData from;
		public string message;
		public string message_id;
		public JSONObject message_params;
		public string title;
		public string title_id;
		public JSONObject title_params;
		public MailData data;

		public void ReadJson(JSONObject json)
		{
			json.GetField(out this.type, "type", string.Empty);

			// from and data are always recreated here, so after ReadJson both are non-null even if
			// the JSON lacked them.
			this.from = new MailFromData();
			this.from.ReadJson(json.GetField("from"));

			json.GetField(out this.message, "message", string.Empty);
			json.GetField(out this.message_id, "message_id", string.Empty);
			// The params objects are kept as the returned JSONObject references and written back
			// unchanged by WriteJson.
			this.message_params = json.GetField("message_params");
			json.GetField(out this.title, "title", string.Empty);
			json.GetField(out this.title_id, "title_id", string.Empty);
			this.title_params = json.GetField("title_params");

			var dataJson = json.GetField("data");
			this.data = new MailData();
			this.data.ReadJson(dataJson);
		}

		public JSONObject WriteJson()
		{
			var json = new JSONObject();
			json.SetField("type", this.type);
			// Sub-objects are emitted only when set. Content built by ReadJson always has them.
			if (this.from != null)
			{
				json.SetField("from", this.from.WriteJson());
			}
			json.SetField("message", this.message);
			json.SetField("message_id", this.message_id);
			json.SetField("message_params", this.message_params);
			json.SetField("title", this.title);
			json.SetField("title_id", this.title_id);
			json.SetField("title_params", this.title_params);
			if (this.data != null)
			{
				json.SetField("data", this.data.WriteJson());
			}

			return json;
		}
	}

	[Serializable]
	public class MailData
	{
		public List<MailDataReward> rewards;
		public JSONObject extra;

		public void ReadJson(JSONObject json)
		{
			// Defaults are set before the type check, so non-object input gives an empty list and
			// an empty extra object.
			this.rewards = new List<MailDataReward>();
			this.extra = JSONObject.Create(JSONObject.Type.OBJECT);

			if (json == null || !json.IsObject)
				return;

			JSONObject rewardsJson = json.GetField("rewards");
			if (rewardsJson != null && rewardsJson.IsArray)
			{
				for (int i = 0; i < rewardsJson.Count; i++)
				{
					var itemJson = rewardsJson[i];
					var reward = new MailDataReward();
					// A reward missing id or count gets 0 for that value.
					itemJson.GetField(out reward.itemId, "id", 0);
					itemJson.GetField(out reward.itemCount, "count", 0);

					this.rewards.Add(reward);
				}
			}

			// Replaces the default extra with whatever GetField returns for "extra".
			this.extra = json.GetField("extra");
		}

		public JSONObject WriteJson()
		{
			var json = new JSONObject(JSONObject.Type.OBJECT);
			// The rewards key is written only for a non-empty list. Reading such JSON back gives
			// an empty list again.
			if (this.rewards != null && rewards.Count > 0)
			{
				var rewardsJson = new JSONObject(JSONObject.Type.ARRAY);
				for (int i = 0; i < this.rewards.Count; i++)
				{
					var reward = this.rewards[i];
					var itemJson = new JSONObject(JSONObject.Type.OBJECT);
					// Ints are widened to long to use the numeric SetField overload.
					// MailDataReward values are ints, so the cast is lossless.
					itemJson.SetField("id", (long)reward.itemId);
					itemJson.SetField("count", (long)reward.itemCount);

					rewardsJson.Add(itemJson);
				}
				json.SetField("rewards", rewardsJson);
			}
			json.SetField("extra", this.extra);

			return json;
		}
	}

	[Serializable]
	public class MailDataReward
	{
		public int itemId;
		public int itemCount;
	}

	[Serializable]
	public class Mail
	{
		public string id;
		public MailContent content;
		public string to;
		public int createdTime;

		public void ReadJson(JSONObject json)
		{
			// The id comes from "_id". WriteJson writes it back under the same key.
			json.GetField(out this.id, "_id", string.Empty);
			var contentJson = json.GetField("content");
			this.content = new MailContent();
			this.content.ReadJson(contentJson);
			json.GetField(out this.to, "to", string.Empty);
			// created_time is read as an int and written as a long. ZMainInboxDialog orders mail
			// by it, newest first.
			json.GetField(out this.createdTime, "created_time", 0);
		}

		public JSONObject WriteJson()
		{
			var json = new JSONObject();
			json.SetField("_id", this.id);
			json.SetField("content", this.content.WriteJson());
			json.SetField("to", this.to);
			json.SetField("created_time", (long)this.createdTime);

			return json;
		}
	}
}
