/*
 * System names of logical printers. These consts are compiled into callers, so changing a value
 * requires rebuilding those callers.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
    public static class LogicalPrinterSystemNames
    {
        public const string A4 = "A4";
        public const string ExchangeLabel = "exchange_label";
        public const string Labels = "labels";
        public const string Receipt = "receipt";
    }
}
