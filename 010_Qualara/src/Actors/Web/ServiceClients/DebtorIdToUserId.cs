/*
 * Pairs a debtor id with a user id that may be absent.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class DebtorIdToUserId
    {
        public int DebtorId { get; set; }

        public Optional<int> UserId { get; set; }
    }
}
