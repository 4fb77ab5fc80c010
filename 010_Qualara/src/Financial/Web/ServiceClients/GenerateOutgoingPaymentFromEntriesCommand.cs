/*
 * Command to generate outgoing payments from explicit payment entry details rather than invoice
 * ids, with an agent profile, per-unit settings and optional file generation options.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateOutgoingPaymentFromEntriesCommand : ICommand
	{
		public required int AgentProfileId { get; set; }

		public Optional<OutgoingPaymentFileGenerationOptions> FileGenerationOptions { get; set; }

		public required IReadOnlyList<OrganizationalUnitSettings> OrganizationalUnitSettings { get; set; }

		public required IReadOnlyList<OutgoingPaymentEntryDetails> PaymentEntriesDetails { get; set; }
	}
}
