/*
 * Toolbar counterpart of the grid button that sets sales prices from cost prices. It keeps the
 * required percentage, ask flag and scope, but replaces row, column and caption with a GlobalId
 * and an Optional custom caption, icon, tooltip and width.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSetCostPriceAsSalesPriceSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public required decimal AdditionalValueInPercent { get; set; }
        public required bool AskAdditionalValueInPercent { get; set; }
        public Optional<int> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public required SaleScreenOperationScope Scope { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
