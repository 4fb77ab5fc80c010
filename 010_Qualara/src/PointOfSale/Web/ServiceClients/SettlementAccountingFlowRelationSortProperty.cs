/*
 * CreatedAt, value 1, is the only sort property. Zero names none.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettlementAccountingFlowRelationSortProperty
{
    CreatedAt = 1,
}
