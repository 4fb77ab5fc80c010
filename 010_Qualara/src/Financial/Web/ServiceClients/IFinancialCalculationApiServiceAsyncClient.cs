/*
 * Adds a Task-based item totals query on top of IFinancialCalculationApiServiceClient, which
 * yields ItemTotals wrapped in GetResult and Response.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialCalculationApiServiceAsyncClient : IFinancialCalculationApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<GetResult<ItemTotals>>> GetItemTotalsAsync(GetItemTotalsRequest request);
	}
}
