/*
 * A result whose only member is a settable integer requisition id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetCostPriceResult
	{
		public int RequisitionId { get; set; }
	}
}
