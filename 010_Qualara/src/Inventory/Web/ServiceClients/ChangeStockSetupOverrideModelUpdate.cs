/*
 * Model-update contract for StockSetupOverride in which each member is wrapped in Optional. The
 * draft-id members wrap int?, so null can be sent as a value for them.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockSetupOverrideModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockSetupOverride>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> AccountingDraftIdentifierForStockTransfer { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DraftForAddingFromProductInstanceId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DraftIdForAddFromProduct { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DraftIdForIncomingStockTransfer { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DraftIdForOutgoingStockTransfer { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DraftIdForPurchase { get; set; }
    /// <summary>
    /// MetadataRecordId is the only member here wrapping a non-nullable value type, so once it is
    /// set it always holds a number.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int> MetadataRecordId { get; set; }
    /// <summary>
    /// The two OverwrittenAutoBooking members wrap bool?, so each can carry true, false or null.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<bool?> OverwrittenAutoBookingForIncomingStockTransferAtCollection { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool?> OverwrittenAutoBookingForOutgoingStockTransferAtCollection { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> TransferDraftIdForClickAndCollect { get; set; }
}
