/*
 * Page of Vipps agreements. Entries starts as an empty list, and OverallEntryCount is nullable for
 * when no total is supplied.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsAgreementPagedResult : IPageResult<VippsAgreement>
{
    public IList<VippsAgreement> Entries { get; set; } = new List<VippsAgreement>();

    public int? OverallEntryCount { get; set; }
}
