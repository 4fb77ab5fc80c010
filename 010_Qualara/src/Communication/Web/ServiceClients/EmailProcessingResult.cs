/*
 * Outcome of processing an email: kind, error text and a nullable requisition id.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class EmailProcessingResult
{
	public string Error { get; set; }

	public EmailProcessingResultKind Kind { get; set; }

	public int? SendEmailRequisitionId { get; set; }
}
