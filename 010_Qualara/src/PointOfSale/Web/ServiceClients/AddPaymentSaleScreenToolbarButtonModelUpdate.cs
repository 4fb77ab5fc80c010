/*
 * Carries the data for adding a payment button to a sale-screen toolbar layout. Unlike the grid
 * variant it has no row or column. Instead it has a GlobalId, an icon, a tooltip and a width in
 * percent.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddPaymentSaleScreenToolbarButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
    {
        /// <summary>
        /// The three booleans and PaymentOptionSystemName are required, so each initializer must
        /// state them explicitly, even when a flag is false.
        /// </summary>
        public required bool AutomaticallyCompleteSale { get; set; }
        public Optional<int> BackgroundColor { get; set; }
        public required SaleScreenButtonCommandKind CommandKind { get; set; }
        public Optional<string> CustomCaption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> IconMediaItemId { get; set; }
        public required bool IsDirect { get; set; }
        public required string PaymentOptionSystemName { get; set; }
        public required bool ShowSaleCompletedScreen { get; set; }
        public Optional<int> TextColor { get; set; }
        public Optional<string> Tooltip { get; set; }
        public Optional<int> WidthPercent { get; set; }
    }
}
