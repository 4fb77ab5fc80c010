/*
 * Holds the settings for adding a grid button tied to a park position. It also carries the
 * placement, span, color, caption and command fields that every grid button update here has.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenButtonLayout'.
/// </summary>
public class AddParkSaleScreenButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenButtonLayout>
{
        public required string Caption { get; set; }
            
        public Optional<int> Color { get; set; } = default;
            
        public required int Column { get; set; }
            
        public Optional<int> ColumnSpan { get; set; }
            
        public required SaleScreenButtonCommandKind Command { get; set; }
            
        /// <summary>
        /// This is a required value that the class does not check against Row, Column or any range,
        /// so any int passes straight through.
        /// </summary>
        public required int ParkPosition { get; set; }
            
        public required int Row { get; set; }
            
        public Optional<int> RowSpan { get; set; }
            
        public Optional<int> TextColor { get; set; } = default;
}
