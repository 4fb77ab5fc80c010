/*
 * A toolbar button on the sale screen, ordered by Order within its layout and linked to it by
 * Layout and LayoutId. Next to CommandKind it holds one details object per command family: fetch,
 * line discount, park, payment, dashboard tab, cost-as-sales price and new sale screen. Nothing
 * here ties which details object is filled to the chosen CommandKind. GlobalId is a Guid kept
 * apart from the int Id.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleScreenToolbarButton Id={Id}")]
    public class SaleScreenToolbarButton {
        public int? BackgroundColor { get; set; }
        public SaleScreenButtonCommandKind CommandKind { get; set; }
        public string CustomCaption { get; set; }
        /// <summary>
        /// Each details object is a separate nullable reference, so any number of them may be set
        /// at once.
        /// </summary>
        public SaleScreenButtonFetchSaleDetails FetchSaleDetails { get; set; }
        public Guid GlobalId { get; set; }
        public int? IconMediaItemId { get; set; }
        public int Id { get; set; }
        public SaleScreenToolbarLayout Layout { get; set; }
        public int LayoutId { get; set; }
        public SaleScreenButtonLineDiscountDetails LineDiscountDetails { get; set; }
        /// <summary>
        /// Order is an int with no uniqueness check here, so two buttons may share a value.
        /// </summary>
        public int Order { get; set; }
        public SaleScreenButtonParkSaleDetails ParkSaleDetails { get; set; }
        public SaleScreenButtonPaymentDetails PaymentDetails { get; set; }
        public SaleScreenButtonProductDashboardTabDetails ProductDashboardTabDetails { get; set; }
        public SaleScreenButtonSetCostPriceAsSalesPriceDetails SetCostPriceAsSalesPriceDetails { get; set; }
        public SaleScreenButtonShowNewSaleScreenDetails ShowNewSaleScreenDetails { get; set; }
        public int? TextColor { get; set; }
        public string Tooltip { get; set; }
        /// <summary>
        /// An optional width percentage, with no range enforced here.
        /// </summary>
        public int? WidthPercent { get; set; }
    }
}
