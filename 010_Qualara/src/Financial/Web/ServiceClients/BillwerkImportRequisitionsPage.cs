/*
 * One page of customer import requisitions. The constructor starts Entries as an empty list, so it
 * is non-null after construction unless reassigned; OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class BillwerkImportRequisitionsPage : IPageResult<ImportBillwerkCustomerRequisition>
{
    public BillwerkImportRequisitionsPage()
    {
        Entries = new List<ImportBillwerkCustomerRequisition>();
    }

    public IList<ImportBillwerkCustomerRequisition> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
}
