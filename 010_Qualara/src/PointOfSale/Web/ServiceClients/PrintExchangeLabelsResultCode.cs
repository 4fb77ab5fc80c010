/*
 * Label print outcomes: Success is 1 and PrinterNotDefined is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PrintExchangeLabelsResultCode
	{
		Success = 1,
		PrinterNotDefined
	}
}
