/*
 * Economy line kinds 1 to 13. The names and order are the same as in ProductInstanceEntryKind, so
 * matching members share a value.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ProductInstanceEconomyLineKind
{
    Income = 1,
    OverpricesAndDiscounts,
    Preparation,
    Warranty,
    AccruedCosts,
    Purchase,
    CapitalisedPreparation,
    PartSale,
    ValueAdjustment,
    PurchaseReductionOnOverprice,
    ConvertedValueAdjustment,
    MachineTransfer,
    SoldOut,
}
