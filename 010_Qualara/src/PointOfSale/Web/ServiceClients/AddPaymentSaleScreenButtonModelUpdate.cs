/*
 * Carries the data for adding a payment button to a cell of a sale-screen button grid, linked to a
 * payment option by its system name.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddPaymentSaleScreenButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
    {
        public required bool AutomaticallyCompleteSale { get; set; }
        public required string Caption { get; set; }
        public Optional<int> Color { get; set; }
        /// <summary>
        /// Row and Column are required and place the button. RowSpan and ColumnSpan are Optional,
        /// so an initializer may omit them, leaving each at its Optional type's default.
        /// </summary>
        public required int Column { get; set; }
        public Optional<int> ColumnSpan { get; set; }
        public required SaleScreenButtonCommandKind Command { get; set; }
        public required bool IsDirect { get; set; }
        public required string PaymentOptionSystemName { get; set; }
        public required int Row { get; set; }
        public Optional<int> RowSpan { get; set; }
        public required bool ShowSaleCompletedScreen { get; set; }
        public Optional<int> TextColor { get; set; }
    }
}
