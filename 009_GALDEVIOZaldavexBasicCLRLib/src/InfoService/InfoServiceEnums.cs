namespace GALDEVIO.Zaldavex.BasicCLRLib.InfoService
{
    /// <summary>
    /// Kind of an info service row (column info_service_mode). Values as CAMInterOpLib._EInfoServiceMode.
    /// Rows are saved with SMS_Server/SMTP and looked up with the ISTServer* names, so each pair
    /// shares its value.
    /// </summary>
    public enum EInfoServiceMode
    {
        SMS_Server = 0,
        ISTServerSMSSettings = 0,
        SMTP = 1,
        ISTServerSMTPSettings = 1,
    }

    /// <summary>
    /// Values as CAMInterOpLib._ECommunicationTypeSMTP: CSMTPAccessor turns SSL on for 1.
    /// </summary>
    public enum ECommunicationTypeSMTP
    {
        Normal = 0,
        SSL = 1,
    }
}
