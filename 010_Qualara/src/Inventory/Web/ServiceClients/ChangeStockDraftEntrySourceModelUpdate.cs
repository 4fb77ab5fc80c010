/*
 * Model-update contract targeting StockDraftEntry, with a single Identifier member wrapped in
 * Optional so a caller may leave it unset.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockDraftEntrySourceModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockDraftEntry>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
}
