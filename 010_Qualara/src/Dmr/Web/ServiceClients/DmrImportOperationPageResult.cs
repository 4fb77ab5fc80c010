/*
 * Page of DMR import requisitions from GetDmrImportRequisitions; Entries starts as an empty list
 * rather than null, while OverallEntryCount stays null unless set.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Dmr.Web.ServiceClients;

public class DmrImportOperationPageResult: IPageResult<DmrImportRequisition>
{
    public IList<DmrImportRequisition> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
    public DmrImportOperationPageResult()
    {
        Entries = new List<DmrImportRequisition>();
    }
}
