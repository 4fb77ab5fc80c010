using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Column and Row are required and locate the button; every other member is optional and is
    /// applied only when it is set.
    /// </summary>
    public class UpdateFetchSaleScreenButtonModelUpdate : IModelUpdateContract<SaleScreenButtonLayout>
    {
        /// <summary>
        /// Optional of a nullable string, so a set null clears the caption while an unset value
        /// leaves it as it is.
        /// </summary>
        public Optional<string?> Caption { get; set; }

        public Optional<int> Color { get; set; }

        /// <summary>
        /// The zero-based index of the column.
        /// </summary>
        public required int Column { get; set; }

        public Optional<int> ColumnSpan { get; set; }

        public Optional<int> FetchPosition { get; set; }

        /// <summary>
        /// The zero-based index of the row.
        /// </summary>
        public required int Row { get; set; }

        public Optional<int> RowSpan { get; set; }

        public Optional<int> TextColor { get; set; }
    }
}
