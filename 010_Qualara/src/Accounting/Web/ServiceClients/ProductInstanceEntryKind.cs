/*
 * Entry kinds 1 to 13. The names and order are the same as in ProductInstanceEconomyLineKind, so
 * matching members share a value.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ProductInstanceEntryKind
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
