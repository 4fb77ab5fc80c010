using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command that submits a signature for the link identified by LinkExternalId. ReportId is required
/// but int?, so it must be assigned even when null.
/// </summary>
public class SubmitSignatureCommand : ICommand
{
    public required Guid LinkExternalId { get; set; }
    public required int? ReportId { get; set; }
    public required string SignatureImageBase64 { get; set; }
    public required string TenantName { get; set; }
}
