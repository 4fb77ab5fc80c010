/*
 * Carries the optional names and id that point a draft at a Business Central journal.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
	public class BCMicrosoftCloudJournalReference
	{
		public string? BatchName { get; set; }
		public string? Description { get; set; }
		public string? JournalId { get; set; }
		public string? TemplateName { get; set; }
	}
}
