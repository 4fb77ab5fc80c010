/*
 * Result whose single flag, HasPossibleMatches, is false until it is set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult
    {
        public bool HasPossibleMatches { get; set; }
    }
}
