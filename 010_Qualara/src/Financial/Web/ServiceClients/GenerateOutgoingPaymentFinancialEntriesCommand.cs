/*
 * Command to generate financial entries for the outgoing payments with the listed ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateOutgoingPaymentFinancialEntriesCommand : ICommand
	{
		public required IReadOnlyList<int> OutgoingPaymentIds { get; set; }
	}
}
