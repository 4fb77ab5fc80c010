/*
 * One page of Dmr import requisitions as an IPageResult, with a nullable overall entry count;
 * Entries starts as an empty list.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Dmr.Web.ServiceClients;

public class DmrImportOperationPageResult : IPageResult<DmrImportRequisition>
{
    public DmrImportOperationPageResult()
    {
        Entries = new List<DmrImportRequisition>();
    }

    public IList<DmrImportRequisition> Entries { get; set; }

    public int? OverallEntryCount { get; set; }
}
