/*
 * Result pairing a nullable decimal rate with a GetExchangeRateByIsoCodeResultCode value; Rate
 * stays null unless assigned.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetExchangeRateByIsoCodeResult
{
    public decimal? Rate { get; set; }
    public GetExchangeRateByIsoCodeResultCode ResultCode { get; set; }
}
