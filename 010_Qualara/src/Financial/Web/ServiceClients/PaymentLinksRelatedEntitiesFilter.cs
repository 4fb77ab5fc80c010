namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link filter for related entities.
	/// </summary>
	public class PaymentLinksRelatedEntitiesFilter
	{
		/// <summary>
		/// Property containing identifier of related entity.
		/// </summary>
		public required List<int>? RelatedEntityIds { get; set; }

		/// <summary>
		/// Property containing system name of related entity.
		/// </summary>
		public required string? RelatedEntityTypeSystemName { get; set; }
	}

}
