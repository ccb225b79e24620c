namespace ZSettingEvents
{
    /// <summary>
    /// Carries the language now in use, as the code ZLocalizationManager takes.
    /// </summary>
    public class CurrentLanguage : FennoDorEventBase<CurrentLanguage>
    {
        public string lang;

        public static CurrentLanguage Create(string lang)
        {
            var evt = CurrentLanguage.Create();
            evt.lang = lang;
            return evt;
        }
    }
}
