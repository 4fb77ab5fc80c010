/*
 * Outcome of outgoing payment generation: a result kind plus lists of created payment ids,
 * suppliers, invoice ids, identifiers not found or used, unconfigured units, booking-blocked
 * accounts and zero or negative lines.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateOutgoingPaymentResult
	{
		public IReadOnlyList<int> BookingBlockedFinancialAccountNumbers { get; set; }

		public string? CreditNoteIdentifier { get; set; }

		public required IReadOnlyList<int> InvoiceIds { get; set; }

		public GenerateOutgoingPaymentResultKind Kind { get; set; }

		public required IReadOnlyList<string> NotFoundInvoiceIdentifiers { get; set; }

		public List<int> OutgoingPaymentIds { get; set; }

		public List<int> SupplierIds { get; set; }

		public List<int> UnconfiguredOrganizationalUnitIds { get; set; }

		public List<string> UsedIdentifiers { get; set; }

		public IReadOnlyList<OutgoingPaymentExportZeroOrNegativeLine> ZeroOrNegativeLines { get; set; }

		/// <summary>
		/// Only four lists are created here; the two required lists come from the initializer, and
		/// the two other read-only lists stay null unless assigned.
		/// </summary>
		public GenerateOutgoingPaymentResult()
		{
			OutgoingPaymentIds = new List<int>();
			SupplierIds = new List<int>();
			UnconfiguredOrganizationalUnitIds = new List<int>();
			UsedIdentifiers = new List<string>();
		}
	}
}
