/*
 * Same pair as GiftCardCreationSource, but with non-nullable EntityId and EntityType.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardCreationSourceModel
{
	public int EntityId { get; set; }

	public string EntityType { get; set; } = default!;
}
