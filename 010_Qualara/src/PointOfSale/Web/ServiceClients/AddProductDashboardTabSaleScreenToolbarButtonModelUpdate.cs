/*
 * Carries the data for adding a toolbar button that opens a product dashboard tab. Only GlobalId
 * and the tab system name are required, and every styling member is an Optional wrapper.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddProductDashboardTabSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<int> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public required string ProductDashboardTabSystemName { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
