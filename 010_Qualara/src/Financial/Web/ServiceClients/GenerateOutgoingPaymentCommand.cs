/*
 * Command to generate outgoing payments for the listed purchase invoices under one agent profile,
 * using per-organizational-unit settings.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateOutgoingPaymentCommand : ICommand
	{
		public required int AgentProfileId { get; set; }

		/// <summary>
		/// File generation options and planned settlements are wrapped in Optional, so callers can
		/// leave them out.
		/// </summary>
		public Optional<OutgoingPaymentFileGenerationOptions> FileGenerationOptions { get; set; }

		public required IReadOnlyList<OrganizationalUnitSettings> OrganizationalUnitSettings { get; set; }

		public Optional<PurchaseInvoicesPlannedSettlements> PlannedSettlements { get; set; }

		public required IReadOnlyList<int> PurchaseInvoicesIds { get; set; }
	}
}
