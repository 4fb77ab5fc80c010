/*
 * A cash register with its display name, enabled flag, organizational unit, signing certificate
 * link, and creation and update info. SigningCertificate and SigningCertificateId are separate
 * properties, and nothing in this class keeps them in agreement. DisplayName starts as null until
 * assigned.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegister Id={Id}")]
public class CashRegister
{
    public ModificationInfo? CreatedInfo { get; set; }
    public string DisplayName { get; set; } = null!;
    public int Id { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsSignedTransactionsSupported { get; set; }
    public int OrganizationalUnitId { get; set; }
    public string? SettlementAccountingDraftIdentifier { get; set; }
    public CashRegisterCertificate? SigningCertificate { get; set; }
    public int? SigningCertificateId { get; set; }
    public ModificationInfo? UpdatedInfo { get; set; }
}
