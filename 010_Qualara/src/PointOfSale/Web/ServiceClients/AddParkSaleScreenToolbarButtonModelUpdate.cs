/*
 * Carries the data for adding a park button to a sale-screen toolbar layout. GlobalId and
 * ParkPosition are required, so every object initializer must set them. The colors, caption, icon,
 * tooltip and width are Optional wrappers.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddParkSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<int> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public required int ParkPosition { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
