using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Command for posting purchase invoice in the accounting finance system in the stood kind of complex business cycle API call.
	/// </summary>
	public class ProcessPurchaseInvoiceCommand
		: ICommand
	{
		/// <summary>
		/// Property containing identifier of the record being created.
		/// </summary>
		public required int PurchaseInvoiceId { get; set; }
	}

}
