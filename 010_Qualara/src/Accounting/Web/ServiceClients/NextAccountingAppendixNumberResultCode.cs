/*
 * Next appendix number outcomes: Success 1, OutOfRange 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum NextAccountingAppendixNumberResultCode
{
    Success = 1,
    OutOfRange,
}
