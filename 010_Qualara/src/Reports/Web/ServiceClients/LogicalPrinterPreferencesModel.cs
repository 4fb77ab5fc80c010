/*
 * Preferences of one logical printer: whether it is configured, and a nullable physical printer
 * name.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class LogicalPrinterPreferencesModel
	{
		public bool IsConfigured { get; set; }
		public LogicalPrinter LogicalPrinter { get; set; }
		public string? PhysicalPrinterName { get; set; }
	}
}
