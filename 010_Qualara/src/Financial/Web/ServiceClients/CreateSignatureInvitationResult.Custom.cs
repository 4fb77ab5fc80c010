/*
 * Returned when a signature invitation is created: its id, link, expiry and send targets.
 * ResultKind is always present, while State and SelectedReportId are nullable.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CreateSignatureInvitationResult
{
    public DateTimeOffset ExpiresAt { get; set; }

    public CreateSignatureInvitationResultKind ResultKind { get; set; }

    public int? SelectedReportId { get; set; }

    public string SentToEmail { get; set; }

    public string SentToPhone { get; set; }

    public int SignatureInvitationId { get; set; }

    public SignatureInvitationState? State { get; set; }

    public string Url { get; set; }
}
