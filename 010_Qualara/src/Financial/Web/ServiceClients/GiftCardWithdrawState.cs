/*
 * Two withdrawal states, Ok and Discarded; the default value 0 matches neither.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GiftCardWithdrawState
{
    Ok = 1,
    Discarded = 2
}
