using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Command for posting purchase delivery into the accounting finance system in the stood kind of complex business cycle API call.
	/// </summary>
	public class ProcessPurchaseDeliveryCommand
		: ICommand
	{
		/// <summary>
		/// Property containing identifier of the record being created.
		/// </summary>
		public required int PurchaseDeliveryId { get; set; }

	}

}
