/*
 * Entity id and type, both nullable, that a gift card was created from.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardCreationSource
{
	public int? EntityId { get; set; }

	public string? EntityType { get; set; } = default!;
}
