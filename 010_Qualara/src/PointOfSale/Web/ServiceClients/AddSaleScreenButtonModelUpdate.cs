/*
 * Carries the data for adding a plain sale-screen grid button. Caption, command kind, row and
 * column are required, while the spans and colors are Optional and may be left at their defaults.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddSaleScreenButtonModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
    {
        public required string Caption { get; set; }
        public Optional<int> Color { get; set; }
        public required int Column { get; set; }
        public Optional<int> ColumnSpan { get; set; }
        public required SaleScreenButtonCommandKind Command { get; set; }
        public required int Row { get; set; }
        public Optional<int> RowSpan { get; set; }
        public Optional<int> TextColor { get; set; }
    }
}
