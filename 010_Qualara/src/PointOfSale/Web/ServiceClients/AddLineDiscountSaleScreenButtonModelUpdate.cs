/*
 * Has the same shape as the other grid button updates, except that LineDiscountType is the extra
 * required field where the others carry a position. Row, Column, Caption and Command must also be
 * set in the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenButtonLayout'.
/// </summary>
public class AddLineDiscountSaleScreenButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
{
        public required string Caption { get; set; }
            
        public Optional<int> Color { get; set; } = default;
            
        public required int Column { get; set; }
            
        public Optional<int> ColumnSpan { get; set; }
            
        public required SaleScreenButtonCommandKind Command { get; set; }
            
        /// <summary>
        /// This is a required value that the class stores as given, with no check against Command
        /// or any other field.
        /// </summary>
        public required LineDiscountType LineDiscountType { get; set; }
            
        public required int Row { get; set; }
            
        public Optional<int> RowSpan { get; set; }
            
        public Optional<int> TextColor { get; set; } = default;
}
