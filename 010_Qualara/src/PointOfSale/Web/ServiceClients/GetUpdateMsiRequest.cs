using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Checks if an update of the QUALARA only is possible agains the given installation id, and if this is the case, returns the corresponding MSI of requested release-configurtion.
/// </summary>
public class GetUpdateMsiRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// The identification of the QUALARA installation; this is usually contained in AgentService.exe.config.Internal, where the other internally use variables are stored.
    /// </summary>
    public required string InstallationId { get; set; }
}
