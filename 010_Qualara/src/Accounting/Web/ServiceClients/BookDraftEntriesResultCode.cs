/*
 * Outcomes of booking draft entries, including a partly booked result.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum BookDraftEntriesResultCode
    {
        Success = 1,
        Fail,
        NothingToBook,
        ExportValidationError,
        PartlyBooked
    }
}
