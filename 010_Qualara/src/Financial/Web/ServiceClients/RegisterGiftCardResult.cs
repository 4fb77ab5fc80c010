// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Wraps one registered gift card.
/// </summary>
public class RegisterGiftCardResult
{
    public GiftCard GiftCard { get; set; }
}
