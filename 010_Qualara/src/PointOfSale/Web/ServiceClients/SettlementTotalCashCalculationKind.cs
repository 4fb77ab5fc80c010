/*
 * Not a flags enum. 3 is its own member, even though it equals 1 | 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettlementTotalCashCalculationKind
{
    Undefined = 0,
    
    BanknotesAndCoins = 1,

    Manual = 2,
    
    BanknotesAndCoinsOrManual = 3
}
