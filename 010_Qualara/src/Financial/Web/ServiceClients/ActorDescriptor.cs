/*
 * Loose actor reference whose id, full name and identification may each be null.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ActorDescriptor
    {
        public int? ActorId { get; set; }
        public string? FullName { get; set; }
        public string? Identification { get; set; }
    }
}
