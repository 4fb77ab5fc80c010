using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Details of one signature invitation. ResultCode reports how the lookup went. IsExpired, IsSigned
/// and State are plain stored fields and are not computed here from ExpiresAt.
/// </summary>
public class SignatureInvitationDetailsResult
{
    /// <summary>
    /// AvailableReports starts empty, so an invitation with no reports yields an empty list rather
    /// than null.
    /// </summary>
    public SignatureInvitationDetailsResult()
    {
        AvailableReports = new List<EntityDescriptor>();
    }

    public IList<EntityDescriptor> AvailableReports { get; set; }
    public string CompanyName { get; set; }
    public string CustomerName { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    public bool IsExpired { get; set; }
    public bool IsSigned { get; set; }
    /// <summary>
    /// Nullable, so the invitation may carry no chosen report.
    /// </summary>
    public int? ReportId { get; set; }
    public SignatureInvitationDetailsResultCode ResultCode { get; set; }
    public int SalesOrderId { get; set; }
    public string SalesOrderIdentifier { get; set; }
    public int SignatureInvitationId { get; set; }
    public SignatureInvitationState State { get; set; }
}
