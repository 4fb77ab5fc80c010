using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link record as exchanged with the business service. The related entity is named by
	/// both a numeric id and a type system name, so the pair identifies what the link pays for. The
	/// debugger shows only the id.
	/// </summary>
	[DebuggerDisplay("PaymentLink Id={Id}")]
	public class PaymentLink
	{
		/// <summary>
		/// Created at and by identification.
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		/// <summary>
		/// Payment link id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Whether payment request should be paid instantly.
		/// </summary>
		public bool InstantCapture { get; set; }

		/// <summary>
		/// Viva wallet reference of payment link.
		/// </summary>
		public Guid LinkExternalId { get; set; }

		/// <summary>
		/// Current state of payment link.
		/// </summary>
		public PaymentLinkState LinkState { get; set; }

		/// <summary>
		/// Organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Payment link amount.
		/// </summary>
		public decimal PaymentAmount { get; set; }

		/// <summary>
		/// Payment description.
		/// </summary>
		public string PaymentDescription { get; set; }

		/// <summary>
		/// Property containing identifier of related entity.
		/// </summary>
		public int RelatedEntityId { get; set; }

		/// <summary>
		/// Identifier system name of related entity.
		/// </summary>
		public string RelatedEntityIdentifier { get; set; }

		/// <summary>
		/// Property containing system name of related entity.
		/// </summary>
		public string RelatedEntityTypeSystemName { get; set; }

		/// <summary>
		/// Updated at and by identification.
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }

		/// <summary>
		/// Payment link url.
		/// </summary>
		public string Url { get; set; }

	}

}
