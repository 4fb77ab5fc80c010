/*
 * Carries the data for adding a toolbar button that runs one command kind with no further
 * parameters. Only CommandKind and GlobalId are required; every other member is an Optional
 * wrapper.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSimpleSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        public Optional<int> BackgroundColor { get; set; }
        public required SaleScreenButtonCommandKind CommandKind { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
