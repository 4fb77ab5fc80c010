/*
 * Boolean permissions for the sale screen, one for each allowed action, kept as independent flags.
 * They cover customers, discounts, prices, refunds, the state of in-progress payments, and viewing
 * processed sales.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenPermissions {
        public bool IsChangeAgentProfileAllowed { get; set; }
        public bool IsChangeSaleGlobalDiscountAllowed { get; set; }
        public bool IsChangeSaleItemManualDiscountAllowed { get; set; }
        public bool IsCreateCustomerAllowed { get; set; }
        public bool IsCreateNewSaleAllowed { get; set; }
        public bool IsDirectRefundAllowed { get; set; }
        public bool IsMarkInProgressPaymentsAsCancelledOrFailedAllowed { get; set; }
        public bool IsMarkInProgressPaymentsAsCompletedAllowed { get; set; }
        public bool IsSelectCustomerAllowed { get; set; }
        public bool IsSetCustomPriceAllowed { get; set; }
        public bool IsViewProcessedSalesAllowed { get; set; }
        /// <summary>
        /// The organizational unit and user that these flags were resolved for.
        /// </summary>
        public int OrganizationalUnitId { get; set; }
        public int UserId { get; set; }
    }
}
