/*
 * Result of a financial period deletion: a result code plus the kinds of usage found, with the
 * usage list starting empty rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteFinancialPeriodResult
{
    public DeleteResultCode DeleteResultCode { get; set; }

    public IList<FinancialPeriodUsageKind> UsageKinds { get; set; }

    public DeleteFinancialPeriodResult()
    {
        UsageKinds = new List<FinancialPeriodUsageKind>();
    }
}
