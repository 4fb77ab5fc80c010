using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class StartSaleCardPaymentCommand : ICommand
    {
        /// <summary>
        /// The agent profile used to possibly utilize non-standard authentication data (security code, cryptos) during payment
        /// Currently this is a legacy optimization, and may be removed in the future.
        /// </summary>
        public required int AgentProfileId { get; set; }

        public required decimal Amount { get; set; }

        /// <summary>
        /// When omitted, the default authentication type for the reader applies.
        /// </summary>
        public Optional<CardReaderAuthenticationType> AuthenticationType { get; set; }

        public required string DisplayName { get; set; }

        public required string PaymentOptionSystemName { get; set; }

        public required int SaleId { get; set; }

        /// <summary>
        /// Optional; when no security code is sent, none is passed to the payment.
        /// </summary>
        public Optional<string> SecurityCode { get; set; }

        public required PaymentType Type { get; set; }
    }
}
