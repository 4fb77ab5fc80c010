using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Failures come back in ResultCode and ErrorMessage rather than only as exceptions.
    /// </summary>
    public class StartSaleMobilePayPaymentCommand : ICommandWithResult<StartSaleMobilePayPaymentResult>
    {
        /// <summary>
        /// The agent profile used to potentially utilize non-standard authentication data (security code, cryptos) during payment
        /// Currently this is a legacy optimization, and may be removed in the future.
        /// </summary>
        public required int AgentProfileId { get; set; }

        public required decimal Amount { get; set; }

        public required string PaymentOptionDisplayName { get; set; }

        public required string PaymentOptionSystemName { get; set; }

        public required int SaleId { get; set; }
    }

    public class StartSaleMobilePayPaymentResult
    {
        /// <summary>
        /// Null when there is no payment in progress for the sale.
        /// </summary>
        public MobilePayPaymentInfo? ActivePayment { get; set; }

        public string? ErrorMessage { get; set; }

        public Guid? MobilePayPaymentId { get; set; }

        public StartSaleMobilePayPaymentResultCode ResultCode { get; set; }
    }
}
