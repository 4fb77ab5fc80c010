using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class StartSaleVippsEPaymentCommand : ICommand
    {
        /// <summary>
        /// The agent profile used to potentially utilize non-standard authentication data (security code, cryptos) during payment
        /// Currently this is a legacy optimization, and may be removed in the future.
        /// </summary>
        public required int AgentProfileId { get; set; }

        public required decimal Amount { get; set; }

        public required PosVippsCustomerIdentification CustomerIdentification { get; set; }

        public required string PaymentOptionDisplayName { get; set; }

        public required string PaymentOptionSystemName { get; set; }

        public required int SaleId { get; set; }
    }

    /// <summary>
    /// Nothing in this file references this result; the command itself implements ICommand and
    /// returns no result.
    /// </summary>
    public class StartSaleVippsEPaymentResult
    {
        public string? ErrorMessage { get; set; }

        public StartSaleVippsEPaymentResultCode ResultCode { get; set; }

        public int SalePaymentId { get; set; }

        public int VippsEPaymentId { get; set; }
    }
}
