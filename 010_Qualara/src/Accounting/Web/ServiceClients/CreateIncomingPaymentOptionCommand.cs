/*
 * Command that creates an incoming payment option bound to a financial account and an
 * organizational unit, and returns an int. Display name, system name, payment option type and the
 * settlement flag are required. A foreign currency id is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateIncomingPaymentOptionCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public required int FinancialAccountId { get; set; }
        public Optional<int> ForeignCurrencyId { get; set; }
        public List<IModelUpdateContract<IncomingPaymentOption>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
        /// <summary>
        /// Being required, this bool must be set explicitly instead of falling back to false.
        /// </summary>
        public required bool ShouldBeCountedAtSettlement { get; set; }
        public required string SystemName { get; set; }
        public required PaymentOptionType Type { get; set; }

        public CreateIncomingPaymentOptionCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<IncomingPaymentOption>>();
        }
    }
}
