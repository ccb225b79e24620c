namespace SDKManagerEvents {
    /// <summary>
    /// Which native callback an SDKManagerCB answers.
    /// </summary>
    public enum CBType {
        ElsaDex_RequestIosNotificationAuthorization,
        ElsaDex_GetNotificationSettings,
        ElsaDex_NativeShareDone,
    }
}
