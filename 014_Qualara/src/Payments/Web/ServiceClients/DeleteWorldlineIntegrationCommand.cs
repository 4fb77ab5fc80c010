using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes a Worldline Mpay24 integration with the given API key
/// </summary>
/// <remarks>
/// Handled by <see cref="DeleteWorldlineIntegrationCommandHandler"/>
/// </remarks>
public class DeleteWorldlineIntegrationCommand : ICommand
{
    /// <summary>
    /// <see cref="WorldlineIntegration.Id"/>
    /// </summary>
    public required int WorldlineIntegrationId { get; set; }
}
