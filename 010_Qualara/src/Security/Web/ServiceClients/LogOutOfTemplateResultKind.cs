namespace Qualara.Security.Web.ServiceClients
{
    /// <summary> 
    /// Result of logging a user out of a template login.
    /// </summary>
    public enum LogOutOfTemplateResultKind
    {
        /// <summary>
        /// The user has been logged-out.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The user wasn't logged-in as a template.
        /// </summary>
        TemplateLoginRecordNotFound = 2,

        /// <summary>
        /// It couldn't found the user to log-back.
        /// </summary>
        OriginalUserNotFound = 3,

        /// <summary>
        /// The call wasn't performed in the context of a template.
        /// </summary>
        NotTemplateContextCall = 4
    }
}
