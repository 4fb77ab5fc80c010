/*
 * Pairs a gift card Id with its required web code string.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardWebCodeData
{
	public int Id { get; set; }

	public required string WebCode { get; set; }
}
