using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Returns a UiSegment identified by its id.
/// </summary>
public class GetProductDashboardTabRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// The id of the UiSegment to return/
    /// </summary>
    public required int TabId { get; set; }
    /* DO NOT add ToString! */
}
