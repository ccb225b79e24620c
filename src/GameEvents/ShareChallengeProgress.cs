/*
 * Event that carries an upload name, a texture, a title and a message; Create gets an instance
 * from the generic base's Create and fills all four public fields from its arguments.
 */
using UnityEngine;
using GameEvents;

namespace GameEvents
{
    public class ShareChallengeProgress : FennoDorEventBase<ShareChallengeProgress>
    {
        public string uploadName;
        public Texture2D texture;
        public string title;
        public string message;

        public static ShareChallengeProgress Create(string uploadName, Texture2D texture, string title, string message) {
            var eventData = FennoDorEventBase<ShareChallengeProgress>.Create();
            eventData.uploadName = uploadName;
            eventData.texture = texture;
            eventData.title = title;
            eventData.message = message;
            return eventData;
        }
    }
}
