using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Command that prints shipping label for sales order.
	/// </summary>
	public class PrintSaleOrderShippingLabelCommand
		: ICommandWithResult<PrintSaleOrderShippingLabelResult>
	{
		/// <summary>
		/// Specifies the business profile identifier.
		/// </summary>
		public required int AgentProfileId { get; set; }

		/// <summary>
		/// Property containing identifier of the recod being updated.
		/// </summary>
		public required int SaleOrderId { get; set; }

	}

}
