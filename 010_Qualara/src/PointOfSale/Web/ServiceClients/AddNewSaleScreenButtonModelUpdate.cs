/*
 * Holds the settings for adding a grid button whose only extra setting is the AutoDiscard flag.
 * Unlike the fetch and park variants, it carries no position number.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenButtonLayout'.
/// </summary>
public class AddNewSaleScreenButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
{
        /// <summary>
        /// Because the property is required, a caller must state false explicitly rather than rely
        /// on the bool default.
        /// </summary>
        public required bool AutoDiscard { get; set; }
            
        public required string Caption { get; set; }
            
        public Optional<int> Color { get; set; } = default;
            
        public required int Column { get; set; }
            
        public Optional<int> ColumnSpan { get; set; }
            
        public required SaleScreenButtonCommandKind Command { get; set; }
            
        public required int Row { get; set; }
            
        public Optional<int> RowSpan { get; set; }
            
        public Optional<int> TextColor { get; set; } = default;
}
