/*
 * Declares one blocking query that computes item totals and returns them as GetResult<ItemTotals>
 * inside a Response.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialCalculationApiServiceClient
    {
		[MustUseReturnValue]
        Response<GetResult<ItemTotals>> GetItemTotals(GetItemTotalsRequest request);
    }
}
