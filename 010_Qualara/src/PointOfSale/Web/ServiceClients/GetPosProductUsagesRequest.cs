using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// DEPRECATED! Use see GetProductReferencesRequest instead.
// Returns the list of PosProductUsages. If no usages are defined the result is an empty list.
public class GetPosProductUsagesRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Optional kinds to check; when left out, no kind filter is sent.
    /// </summary>
    public ApiContract.Optional<IList<PosProductUsageKind>> CheckUsageKinds { get; set; }

    /// <summary>
    /// Required product ids whose usages are checked.
    /// </summary>
    public required IList<int> ProductIds { get; set; }
}
