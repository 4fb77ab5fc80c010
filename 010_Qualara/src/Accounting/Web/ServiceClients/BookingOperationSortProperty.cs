/*
 * Sort fields for booking operations, numbered 1 to 12 in the order declared, including export
 * timestamps and errors for e-conomic and InventioIt.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum BookingOperationSortProperty
    {
        DraftName = 1,
        UserName,
        Number,
        BookedAt,
        Count,
        Amount,
        AppendixNoMin,
        AppendixNoMax,
        ExportedToEconomicAt,
        ExportToEconomicErrorMessage,
        ExportedToInventioItAt,
        ExportToInventioItErrorMessage
    }
}
