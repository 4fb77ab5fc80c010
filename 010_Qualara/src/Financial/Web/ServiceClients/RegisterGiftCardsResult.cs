// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Collects one result per registered gift card. The constructor starts the list empty, so it is
/// never null on a new instance.
/// </summary>
public class RegisterGiftCardsResult
{
    public System.Collections.Generic.IList<RegisterGiftCardResult> GiftCards { get; set; }

    public RegisterGiftCardsResult()
    {
        this.GiftCards = new System.Collections.Generic.List<RegisterGiftCardResult>();
    }
}
