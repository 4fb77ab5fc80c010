namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Command for posting purchase delivery in the accounting finance system in the stood kind of complex business cycle API call result.
	/// </summary>
	public class ProcessPurchaseDeliveryResult
	{
		/// <summary>
		/// Command error code.
		/// </summary>
		public ProcessPurchaseDeliveryResultCode Code { get; set; }
	}

}
