/*
 * Carries the data for adding a grid button that sets sales prices from cost prices. It has a
 * required percentage to add and a required flag for asking for that percentage.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSetCostPriceAsSalesPriceSaleScreenButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
    {
        public required decimal AdditionalValueInPercent { get; set; }
        public required bool AskAdditionalValueInPercent { get; set; }
        public required string Caption { get; set; }
        public Optional<int> Color { get; set; }
        public required int Column { get; set; }
        public Optional<int> ColumnSpan { get; set; }
        public required SaleScreenButtonCommandKind Command { get; set; }
        public required int Row { get; set; }
        public Optional<int> RowSpan { get; set; }
        /// <summary>
        /// Scope is required and selects which SaleScreenOperationScope the operation acts on.
        /// </summary>
        public required SaleScreenOperationScope Scope { get; set; }
        public Optional<int> TextColor { get; set; }
    }
}
