/*
 * Dispatch states, where BookingInProgress is 4, placed after Discarded.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DispatchState
    {
        Draft = 1,
        Dispatched,
        Discarded,
        BookingInProgress
    }
}
