/*
 * Carries the data for adding a toolbar button that shows a new sale. AutoDiscard and GlobalId are
 * required. The caption, icon, tooltip, colors and width are Optional wrappers that an initializer
 * may omit.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddShowNewSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public required bool AutoDiscard { get; set; }
        public Optional<int> BackgroundColor { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
