/*
 * Model-update contract for StockMetadataRecord whose single member, DisplayName, is wrapped in
 * Optional so it can be left unset.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockMetadataRecordModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockMetadataRecord>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
}
