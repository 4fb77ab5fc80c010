/*
 * A result with a ResultKind value and a requisition id held in Optional, unlike the plain int in
 * ResetCostPriceResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetNotCountedResult
	{
		public Optional<int> RequisitionId { get; set; }
		public ResetNotCountedResultKind ResultKind { get; set; }
	}
}
