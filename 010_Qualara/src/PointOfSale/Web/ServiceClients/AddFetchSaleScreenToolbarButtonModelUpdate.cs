/*
 * Holds the values for adding a toolbar button that carries a fetch position. Only FetchPosition
 * and GlobalId must be set; every styling field is an Optional value that may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenToolbarLayout' button.
/// </summary>
public class AddFetchSaleScreenToolbarButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
{
        /// <summary>
        /// Unlike ColumnSpan and RowSpan in the grid button updates, these Optional fields carry an
        /// explicit `= default`. That gives the same value the property would have without any
        /// initializer.
        /// </summary>
        public Optional<int> BackgroundColor { get; set; } = default;
            
        public Optional<string> CustomCaption { get; set; } = default;
            
        public required int FetchPosition { get; set; }
            
        public required System.Guid GlobalId { get; set; }
            
        public Optional<int> IconMediaItemId { get; set; } = default;
            
        public Optional<int> TextColor { get; set; } = default;
            
        public Optional<string> Tooltip { get; set; } = default;
            
        public Optional<int> WidthPercent { get; set; } = default;
}
