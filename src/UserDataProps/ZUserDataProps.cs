/*
 * User-property events, one per property. Id, name, avatar URL, gem count and ticket count each
 * carry one value that the static factory sets on an instance from the base's parameterless
 * Create. Counts are long, so balances beyond int range fit.
 */
namespace UserDataProps
{
    public class Id : FennoDorEventBase<Id>
    {
        public string id;

        public static Id Create(string id)
        {
            Id evt = Id.Create();
            evt.id = id;
            return evt;
        }
    }

    public class Name : FennoDorEventBase<Name>
    {
        public string name;

        public static Name Create(string name)
        {
            Name evt = Name.Create();
            evt.name = name;
            return evt;
        }
    }

    public class AvatarUrl : FennoDorEventBase<AvatarUrl>
    {
        public string url;

        public static AvatarUrl Create(string url)
        {
            AvatarUrl evt = AvatarUrl.Create();
            evt.url = url;
            return evt;
        }
    }

    public class Gem : FennoDorEventBase<Gem>
    {
        public long count;

        public static Gem Create(long count)
        {
            Gem evt = Gem.Create();
            evt.count = count;
            return evt;
        }
    }

    public class Ticket : FennoDorEventBase<Ticket>
    {
        public long count;

        public static Ticket Create(long count)
        {
            Ticket evt = Ticket.Create();
            evt.count = count;
            return evt;
        }
    }

    /// <summary>
    /// Has no fields, so the message is its type alone.
    /// </summary>
    public class Energy : FennoDorEventBase<Energy>
    {
    }
}
