/*
 * Carries one generated receipt as a single string.
 */
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedReceiptResult
    {
        public string Receipt { get; set; }
    }
}
