/*
 * Exchange label use state; NotUsed is 2, so 0 is neither.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ExchangeLabelIsUsedState
{
    Used = 1,
    NotUsed = 2,
}
