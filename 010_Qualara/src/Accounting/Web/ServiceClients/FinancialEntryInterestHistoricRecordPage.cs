/*
 * Returns one page of interest history records under the shared IPageResult contract. Entries
 * starts empty, and OverallEntryCount may stay null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialEntryInterestHistoricRecordPage : IPageResult<FinancialEntryInterestHistoricRecord>
{
    public IList<FinancialEntryInterestHistoricRecord> Entries { get; set; } = new List<FinancialEntryInterestHistoricRecord>();
    public int? OverallEntryCount { get; set; }
}
