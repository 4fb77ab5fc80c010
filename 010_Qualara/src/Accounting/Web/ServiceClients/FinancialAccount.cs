/*
 * Financial account implementing IAccount and IPolymorphicModel. It carries its number, code and
 * names, booking and VAT settings, enable flags, and links to closing, allocation and standard
 * accounts.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialAccount Id={Id}")]
public class FinancialAccount : IAccount, IPolymorphicModel
{
    public FinancialAccount()
    {
        FilterImportEntriesMatchesByOrganizationalUnits = new List<FilterImportEntriesMatchesByOrganizationalUnit>();
    }
    public AccountKind AccountKind { get; set; }
    /// <summary>
    /// AllocationAccount has no matching id property, unlike ClosingAccount, StandardAccount and
    /// VatType, which each pair a navigation property with a nullable id.
    /// </summary>
    public FinancialAccount AllocationAccount { get; set; }
    public FinancialAccountBookingMode BookingMode { get; set; }
    public FinancialAccount ClosingAccount { get; set; }
    public int? ClosingAccountId { get; set; }
    public string Code { get; set; }
    /// <summary>
    /// Nullable; when null, no organizational unit is named here for created import entries.
    /// </summary>
    public int? CreateImportEntriesInOrganizationalUnitId { get; set; }
    public string Description { get; set; }
    public string DisplayName { get; set; }
    public IList<FilterImportEntriesMatchesByOrganizationalUnit> FilterImportEntriesMatchesByOrganizationalUnits { get; set; }
    public AccountGuidance Guidance { get; set; }
    public int Id { get; set; }
    public bool IsActorRequired { get; set; }
    /// <summary>
    /// IsDeleted and IsEnabled are separate flags, so a deleted account can still have IsEnabled
    /// set.
    /// </summary>
    public bool IsDeleted { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsEnabledForManualEntries { get; set; }
    public int MetadataRecordId { get; set; }
    public int Number { get; set; }
    public PaymentEntriesGenerationMode PaymentEntriesGenerationMode { get; set; }
    public FinancialAccountPurposeKind? PurposeKind { get; set; }
    public bool ShowMovementsInDrafts { get; set; }
    public StandardAccount StandardAccount { get; set; }
    public int? StandardAccountId { get; set; }
    public StandardAccountSyncInfo StandardAccountSyncInfo { get; set; }
    public bool SuppressVatIfContraAccount { get; set; }
    public bool UsePageBreak { get; set; }
    public VatType VatType { get; set; }
    public int? VatTypeId { get; set; }
}
