/*
 * Allocation kinds, with explicit values 1, 2 and 3.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingAllocationKind
    {
        ThreeMonth = 1,
        TwelveMonth = 2,
        FourQuarter = 3
    }
}
