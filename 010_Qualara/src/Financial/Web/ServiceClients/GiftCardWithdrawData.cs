/*
 * Links a withdraw id to its gift card's id and identifier.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardWithdrawData
{
	public int GiftCardId { get; set; }

	public string GiftCardIdentifier { get; set; }

	public int WithdrawId { get; set; }
}
