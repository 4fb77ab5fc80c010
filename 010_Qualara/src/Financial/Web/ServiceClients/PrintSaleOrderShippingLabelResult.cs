namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Command for sale order shipping label printing result.
	/// </summary>
	public class PrintSaleOrderShippingLabelResult
	{
		/// <summary>
		/// Printing result kind.
		/// </summary>
		public PrintShippingLabelResultKind ResultKind { get; set; }
	}

}
