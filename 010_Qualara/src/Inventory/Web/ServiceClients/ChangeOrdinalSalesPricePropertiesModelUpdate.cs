/*
 * Single optional flag change for an ordinal sales price type, with no required member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeOrdinalSalesPricePropertiesModelUpdate
    : IModelUpdateContract<SalesPriceType>
{
    public Optional<bool> UpdateRootLevelAmountOnChange { get; set; }
}
