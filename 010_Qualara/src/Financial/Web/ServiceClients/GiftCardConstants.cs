/*
 * WebCodeLength is a const, so its value is compiled into callers, which must be rebuilt after it
 * changes.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class GiftCardConstants
{
    public const int WebCodeLength = 19;
}
