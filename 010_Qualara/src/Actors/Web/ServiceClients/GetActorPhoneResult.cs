/*
 * Per-actor phone result; PhoneNumbers starts as an empty list, so it is non-null unless replaced.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorPhoneResult
    {
        public int ActorId { get; set; }

        public List<string> PhoneNumbers { get; set; } = new List<string>();
        
        public GetActorPhoneResultKind ResultKind { get; set; }
    }
}
