/*
 * Counts of the reports processed and of the reports found with missing content.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class InitReportingServicesStructureResult 
	{
		public int ProcessedReportsCount { get; set; }
		public int ReportsWithMissingContentCount { get; set; }
	}
}
