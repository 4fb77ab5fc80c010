/*
 * Collects result items for the gift card web code command; the constructor starts the list empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SetGiftCardWebCodesResult
{
    public IList<SetGiftCardWebCodesResultItem> Items
    {
        get;
        set;
    }

    public SetGiftCardWebCodesResult()
    {
        Items = new List<SetGiftCardWebCodesResultItem>();
    }
}
