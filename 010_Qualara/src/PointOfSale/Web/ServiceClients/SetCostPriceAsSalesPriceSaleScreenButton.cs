/*
 * A grid button for setting cost price as sales price. It has the same placement, color and layout
 * members as SaleScreenButton, plus percentage, ask flag and scope. Unlike
 * SaleScreenButtonSetCostPriceAsSalesPriceDetails, these three are non-nullable, so unset values
 * read as zero, false and the enum default.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SetCostPriceAsSalesPriceSaleScreenButton Id={Id}")]
    public class SetCostPriceAsSalesPriceSaleScreenButton {
        /// <summary>
        /// A plain decimal, so zero is indistinguishable from unset.
        /// </summary>
        public decimal AdditionalValueInPercent { get; set; }
        public bool AskAdditionalValueInPercent { get; set; }
        public int? BackgroundColor { get; set; }
        public string Caption { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; }
        public SaleScreenButtonCommandKind Command { get; set; }
        public int Id { get; set; }
        public SaleScreenButtonLayout Layout { get; set; }
        public int LayoutId { get; set; }
        public int Row { get; set; }
        public int RowSpan { get; set; }
        public SaleScreenOperationScope Scope { get; set; }
        public int? TextColor { get; set; }
    }
}
