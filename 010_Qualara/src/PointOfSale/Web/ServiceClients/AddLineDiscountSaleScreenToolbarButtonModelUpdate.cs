/*
 * Describes a toolbar button tied to a line discount. GlobalId and LineDiscountType must be set,
 * while colors, caption, icon, tooltip and width may stay unset as Optional values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Instructions for creating a new 'SaleScreenToolbarLayout' button.
/// </summary>
public class AddLineDiscountSaleScreenToolbarButtonModelUpdate 
                     : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SaleScreenToolbarLayout>
{
        public Optional<int> BackgroundColor { get; set; } = default;
            
        public Optional<string> CustomCaption { get; set; } = default;
            
        public required System.Guid GlobalId { get; set; }
            
        public Optional<int> IconMediaItemId { get; set; } = default;
            
        public required LineDiscountType LineDiscountType { get; set; }
            
        public Optional<int> TextColor { get; set; } = default;
            
        public Optional<string> Tooltip { get; set; } = default;
            
        /// <summary>
        /// This class applies no range check, so nothing here limits the value to between 0 and
        /// 100.
        /// </summary>
        public Optional<int> WidthPercent { get; set; } = default;
}
