using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateParkSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
    {
        public Optional<string?> Caption { get; set; }

        public Optional<int> Color { get; set; }

        /// <summary>
        /// The zero-based index of the column.
        /// </summary>
        public required int Column { get; set; }

        public Optional<int> ColumnSpan { get; set; }

        /// <summary>
        /// Applied only when it is set.
        /// </summary>
        public Optional<int> ParkPosition { get; set; }

        /// <summary>
        /// The zero-based index of the row.
        /// </summary>
        public required int Row { get; set; }

        public Optional<int> RowSpan { get; set; }

        public Optional<int> TextColor { get; set; }
    }
}
