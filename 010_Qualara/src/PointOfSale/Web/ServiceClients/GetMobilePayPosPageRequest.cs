/*
 * Paged request for MobilePayPos entries, optionally narrowed by organizational unit ids and store
 * ids. Count and Offset are required, so they must be set when the object is created.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a page of MobilePayPos with a total search-pattern-matching entry count.
public class GetMobilePayPosPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    /// <summary>
    /// A nullable bool, so it can be left unset as well as set to true or false.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public ApiContract.Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public ApiContract.Optional<IList<int>> StoreIds { get; set; }
}
