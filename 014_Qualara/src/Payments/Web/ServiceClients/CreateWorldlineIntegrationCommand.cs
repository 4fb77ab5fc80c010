using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a Worldline Mpay24 integration with the given API key
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateWorldlineIntegrationCommandHandler"/>. 
/// To create a full fledged WorldlineIntegration entry, success authentication processing should return 200
/// in <see cref="IMpay24IntegrationClient.ProcessSuccessfulAuthenticationAsync"/>, which requires submission
/// in Worldline portal. To create a temporary entry, <see cref="SecretKey"/> should be specified, then the entry
/// will be upgraded to full once valid authentication is processed by 
/// <see cref="SuccessfulAuthenticationHandler"/>. Please note that full entries will be rejected once a temporary
/// entry for the integration key is created. In this case, <see cref="Web.Commands.InconsistentIntegrationKeyUseException"/>
/// is thrown.
/// </remarks>
public class CreateWorldlineIntegrationCommand : ICommand
{
    /// <summary>
    /// The string that's used by users to reference the entry in QUALARA
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// Identifier provided by Worldline
    /// </summary>
    public required string IntegrationKey { get; set; }

    /// <summary>
    /// An optional argument. When specified, then <see cref="SecretKey"/> is used instead of <see cref="IntegrationKey"/> for
    /// Worldline requests, and the integration is added as temporary one. 
    /// After a successful payment the integration will be upgraded to full one. If it fails, the integration 
    /// needs to be removed manually via <see cref="DeleteWorldlineIntegrationCommand"/>, otherwise
    /// a full integration with the same key will never be created
    /// </summary>
    public Optional<string> SecretKey { get; set; }
}
