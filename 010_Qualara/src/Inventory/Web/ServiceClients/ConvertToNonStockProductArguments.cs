/*
 * Argument carrying only the date for converting a product to non-stock.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ConvertToNonStockProductArguments
    {
        public DateTimeOffset ConversionDate { get; set; }
    }
}
