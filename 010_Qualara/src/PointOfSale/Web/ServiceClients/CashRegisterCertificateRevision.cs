/*
 * One numbered revision of a certificate, holding the PEM text, the file name, a link back to the
 * certificate, protected content and an IsCurrent flag. Certificate, Content and the strings start
 * as null until assigned. IsCurrent and VersionNumber are plain values that are set on each
 * revision.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegisterCertificateRevision Id={Id}")]
public class CashRegisterCertificateRevision
{
    public CashRegisterCertificate Certificate { get; set; } = null!;
    public string CertificateFileName { get; set; } = null!;
    public int CertificateId { get; set; }
    public string CertificatePem { get; set; } = null!;
    public CashRegisterCertificateRevisionContent Content { get; set; } = null!;
    public ModificationInfo? CreatedInfo { get; set; }
    public int Id { get; set; }
    public bool IsCurrent { get; set; }
    public ModificationInfo? UpdatedInfo { get; set; }
    public int VersionNumber { get; set; }
}
