/*
 * Reversal outcomes: Success 1, AlreadyReversed 2, NothingToReverse 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ReverseAppendixEntriesResultCode
{
    Success = 1,
    AlreadyReversed,
    NothingToReverse,
}
