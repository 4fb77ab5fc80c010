/*
 * Billwerk date pattern without a time zone offset, a 255-character handle limit, and page sizes
 * from 10 to 100.
 */
namespace Qualara.Payments.Web.ServiceClients;

public static class BillwerkConstants
{
    public const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

    public const int HandleMaxLength = 255;

    public const int MaxPageSize = 100;

    public const int MinPageSize = 10;
}
