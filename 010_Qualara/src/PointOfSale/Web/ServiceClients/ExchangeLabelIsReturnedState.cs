/*
 * Exchange label return state; NotReturned is 2, so 0 is neither.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ExchangeLabelIsReturnedState
{
    Returned = 1,
    NotReturned = 2,
}
