/*
 * Flat view of a product instance's relation to an actor: instance identifiers and serial number,
 * address text, owner, product and variant, usage flag, relation kind and sale time.
 */
namespace Qualara.Financial.Web.ServiceClients
{

	public class ProductInstanceActorRelation
	{
		public string AddressDisplayValue { get; set; }

		public string? DisplayName { get; set; }

		public int Id { get; set; }

		public string Identifier { get; set; }

		public bool IsUsed { get; set; }

		public string OwnerFullName { get; set; }

		public int? OwnerId { get; set; }

		public int ProductId { get; set; }

		public string ProductIdentifier { get; set; }

		public string? ProductOrVariantDisplayName { get; set; }

		public ProductInstanceActorRelationKind RelationKind { get; set; }

		public string SerialNumber { get; set; }

		public DateTimeOffset? SoldAt { get; set; }

		/// <summary>
		/// Nullable, so a relation need not name a variant, while ProductId is a plain int and
		/// always carries a value.
		/// </summary>
		public int? VariantId { get; set; }
	}

}
