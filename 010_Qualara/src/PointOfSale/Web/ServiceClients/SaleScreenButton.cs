/*
 * One button on a sale screen grid. Row and Column place it, and RowSpan and ColumnSpan size it.
 * It points back to its layout both as an object and as LayoutId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleScreenButton Id={Id}")]
    public class SaleScreenButton {
        /// <summary>
        /// Colors are nullable ints, so either one may be left unset.
        /// </summary>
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
        public int? TextColor { get; set; }
    }
}
