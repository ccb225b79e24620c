/*
 * Defines the mail events, each a FennoDorEventBase subclass. The payload-free ones (show dialog,
 * fetch from server) are raised for their type alone. The others have a static Create that gets an
 * instance from the base factory, fills its fields and returns it. List arguments are stored as
 * the caller's own list, not a copy, so any later change to that list is seen by whoever handles
 * the event.
 */
using System.Collections.Generic;
using ZJson;

namespace GameEvents
{
	/// <summary>
	/// No fields: raising this type is the whole message, and the same holds for
	/// MailFetchFromServer.
	/// </summary>
	public class MailShowDialog : FennoDorEventBase<MailShowDialog>
	{
	}

	public class MailFetchFromServer : FennoDorEventBase<MailFetchFromServer>
	{
	}

	public class MailSend : FennoDorEventBase<MailSend>
	{
		public MailContent mailContent;
		public string to;

		/// <summary>
		/// Single-recipient form: to is one string. MailSendMultiple below takes a list of
		/// recipients instead.
		/// </summary>
		public static MailSend Create(MailContent mailContent, string to)
		{
			var ev = FennoDorEventBase<MailSend>.Create();
			ev.mailContent = mailContent;
			ev.to = to;

			return ev;
		}
	}

	public class MailSendMultiple : FennoDorEventBase<MailSendMultiple>
	{
		public MailContent mailContent;
		public List<string> to;

		public static MailSendMultiple Create(MailContent mailContent, List<string> to)
		{
			var ev = FennoDorEventBase<MailSendMultiple>.Create();
			ev.mailContent = mailContent;
			ev.to = to;

			return ev;
		}
	}

	/// <summary>
	/// Carries only recipients. The amount sent is not part of the event.
	/// </summary>
	public class MailSendEnergy : FennoDorEventBase<MailSendEnergy>
	{
		public List<string> to;

		public static MailSendEnergy Create(List<string> to)
		{
			var ev = FennoDorEventBase<MailSendEnergy>.Create();
			ev.to = to;

			return ev;
		}
	}

	public class MailRead : FennoDorEventBase<MailRead>
	{
		public List<string> ids;

		public static MailRead Create(List<string> ids)
		{
			var ev = FennoDorEventBase<MailRead>.Create();
			ev.ids = ids;

			return ev;
		}
	}

	public class MailCount : FennoDorEventBase<MailCount>
	{
		public int count;

		public static MailCount Create(int count)
		{
			var ev = FennoDorEventBase<MailCount>.Create();
			ev.count = count;

			return ev;
		}
	}

	/// <summary>
	/// Singular form with one id. MailConsume below carries a list of ids for batch consumption.
	/// </summary>
	public class MailConsumeOne : FennoDorEventBase<MailConsumeOne>
	{
		public string id;

		public static MailConsumeOne Create(string id)
		{
			var ev = FennoDorEventBase<MailConsumeOne>.Create();
			ev.id = id;

			return ev;
		}
	}

	public class MailConsume : FennoDorEventBase<MailConsume>
	{
		public List<string> ids;

		public static MailConsume Create(List<string> ids)
		{
			var ev = FennoDorEventBase<MailConsume>.Create();
			ev.ids = ids;

			return ev;
		}
	}
}
