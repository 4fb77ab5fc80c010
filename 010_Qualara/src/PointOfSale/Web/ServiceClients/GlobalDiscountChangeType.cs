/*
 * How a global discount changes: Remove, SetFixed or SetPercent.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum GlobalDiscountChangeType
{
    Remove = 1,
    SetFixed = 2,
    SetPercent = 3,
}
