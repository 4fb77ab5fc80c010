/*
 * A named cash register certificate with its list of revisions and its creation and update info.
 * The constructor starts Revisions as an empty list, while DisplayName and SystemName start as
 * null until set. The debugger display shows both Id and SystemName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegisterCertificate Id={Id} SystemName={SystemName}")]
public class CashRegisterCertificate
{
    public int AccountingMetadataRecordId { get; set; }
    public ModificationInfo? CreatedInfo { get; set; }
    public string DisplayName { get; set; } = null!;
    public int Id { get; set; }
    public IList<CashRegisterCertificateRevision> Revisions { get; set; }
    public string SystemName { get; set; } = null!;
    public ModificationInfo? UpdatedInfo { get; set; }
    public CashRegisterCertificate()
    {
        Revisions = new List<CashRegisterCertificateRevision>();
    }
}
