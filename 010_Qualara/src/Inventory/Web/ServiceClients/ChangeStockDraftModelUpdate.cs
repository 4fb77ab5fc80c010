/*
 * Model-update contract for StockDraft in which every member is wrapped in Optional, so a caller
 * can fill in any subset of the draft's fields. ContraAccountNumber, EndDate,
 * OrganizationalUnitId, ProductLocationId, StartDate and UsedContraAccountNumber wrap nullable
 * types, so null is a valid wrapped value for them. AppendixNumberSeriesId and the bool members
 * wrap non-nullable types, so a set value always holds a number or a flag.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockDraftModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockDraft>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> AccountingDraftIdentifier { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> AppendixNumberSeriesId { get; set; }
    /// <summary>
    /// ContraAccountNumber and UsedContraAccountNumber are separate members of the same type;
    /// setting one here does not set the other.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int?> ContraAccountNumber { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
    /// <summary>
    /// EndDate and StartDate are set independently, and nothing in this class checks that StartDate
    /// comes before EndDate.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset?> EndDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> GenerateAccountingEntries { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsAutoBookPossible { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsHidden { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsNegativeStockAllowed { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsResetAllowedIfProductIsCountedInAnotherDraft { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> OrganizationalUnitId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> ProductLocationId { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset?> StartDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> UsedContraAccountNumber { get; set; }
}
