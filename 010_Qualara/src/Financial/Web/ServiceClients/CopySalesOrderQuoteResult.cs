/*
 * Carries a quote id as the result of copying a quote.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopySalesOrderQuoteResult
    {

        public int QuoteId { get; set; }
    }
}
