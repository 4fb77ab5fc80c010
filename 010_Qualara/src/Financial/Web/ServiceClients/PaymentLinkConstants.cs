namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link constant values.
	/// </summary>
	public class PaymentLinkConstants
	{
	}

}
