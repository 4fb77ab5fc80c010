/*
 * Request for a page of Dmr import requisitions: Offset and Count set the window, SortInfo orders
 * it, and IncludeOverallEntryCount asks for the total.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Dmr.Web.ServiceClients;

public class GetDmrImportRequisitionsRequest : IRequest, IGetEntryPageRequestBase
{
    public GetDmrImportRequisitionsRequest()
    {
        // Starts SortInfo empty, so a new request has no sort keys.
        SortInfo = new List<DmrImportOperationSortInfo>();
    }

    public required int Count { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public IList<DmrImportOperationSortInfo> SortInfo { get; set; }
}
