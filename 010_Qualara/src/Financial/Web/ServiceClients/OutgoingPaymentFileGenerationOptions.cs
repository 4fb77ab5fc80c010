namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// How to handle generation of output file depending on the context in which the call was made
/// </summary>
public enum OutgoingPaymentFileGenerationOptions
{
    /// <summary>
    /// Always generate output file
    /// </summary>
    Default = 1,

    /// <summary>
    /// Do not generate output file
    /// </summary>
    DoNotGenerateFile = 2,
}
