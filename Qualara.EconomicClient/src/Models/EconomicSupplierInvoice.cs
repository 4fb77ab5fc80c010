/*
 * Declares a supplier invoice entity that adds no members to the base.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSupplierInvoice: EconomicEntity
    {
    }
}
