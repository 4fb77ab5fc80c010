/*
 * Result model holding a read-only list of ActorEmails entries.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsEmailsResult
    {
        public System.Collections.Generic.IReadOnlyList<ActorEmails> ActorEmails { get; set; }
    }
}
