/*
 * Pairs an id with the result code reported for it.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SetGiftCardWebCodesResultItem
{
    public int Id
    {
        get;
        set;
    }
    public SetGiftCardWebCodeResultCode ResultCode
    {
        get;
        set;
    }
}
