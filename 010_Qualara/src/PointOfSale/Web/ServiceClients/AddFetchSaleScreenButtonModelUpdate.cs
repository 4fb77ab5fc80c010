/*
 * Carries the settings for adding a grid button that holds a fetch position. Placement is set by
 * Row and Column, with optional spans, colors, a caption and the command kind.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenButtonLayout'.
/// </summary>
public class AddFetchSaleScreenButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
{
        public required string Caption { get; set; }
            
        public Optional<int> Color { get; set; } = default;
            
        public required int Column { get; set; }
            
        public Optional<int> ColumnSpan { get; set; }
            
        public required SaleScreenButtonCommandKind Command { get; set; }
            
        /// <summary>
        /// This is a required value, so the compiler rejects any object initializer that leaves it
        /// out. It is the field that sets this update apart from the other grid button updates.
        /// </summary>
        public required int FetchPosition { get; set; }
            
        public required int Row { get; set; }
            
        public Optional<int> RowSpan { get; set; }
            
        public Optional<int> TextColor { get; set; } = default;
}
