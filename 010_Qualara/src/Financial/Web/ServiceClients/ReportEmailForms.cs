/*
 * Wraps a read-only list of entity report email forms; with no constructor, the list starts null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ReportEmailForms
{
	public IReadOnlyList<EntityReportEmailForm> EmailForms { get; set; }
}
