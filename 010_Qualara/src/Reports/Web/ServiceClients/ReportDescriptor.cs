/*
 * Lightweight view of a report that holds only its id and display name.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class ReportDescriptor
	{
		public string DisplayName { get; set; }
		public int Id { get; set; }
	}
}
