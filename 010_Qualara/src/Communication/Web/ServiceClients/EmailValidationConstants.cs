namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Provides constant values that are used to validate email-related data within the application.
/// </summary>
public static class EmailValidationConstants
{
    /// <summary>
    /// The maximum number of characters allowed in an email's body.
    /// <para>
    /// This limit also applies to the plain text alternative body of the email.
    /// </para>
    /// <para>
    /// The value here must match the database column length set in the
    /// <code>EmailProperty.Body</code> data property mapping.
    /// </para>
    /// </summary>
    public const int MaxEmailBodyLength = 20000;
}
