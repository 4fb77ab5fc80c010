/*
 * Settings for a payment button. All four are nullable, so each can be left unset on its own.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonPaymentDetails {
        public bool? AutomaticallyCompleteSale { get; set; }
        public bool? IsDirect { get; set; }
        public string PaymentOptionSystemName { get; set; }
        public bool? ShowSaleCompletedScreen { get; set; }
    }
}
