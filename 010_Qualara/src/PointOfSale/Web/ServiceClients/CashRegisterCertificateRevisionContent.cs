/*
 * Protected certificate data for one revision, stored as a Base64 string, with a link back to the
 * revision and creation and update info. Both the revision and the string start as null until set.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegisterCertificateRevisionContent Id={Id}")]
public class CashRegisterCertificateRevisionContent
{
    public CashRegisterCertificateRevision CertificateRevision { get; set; } = null!;
    public ModificationInfo? CreatedInfo { get; set; }
    public int Id { get; set; }
    public string ProtectedCertificateBase64 { get; set; } = null!;
    public ModificationInfo? UpdatedInfo { get; set; }
}
