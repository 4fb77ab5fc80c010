/*
 * Email address together with its EmailKind, without an id.
 */
using Qualara.Core.Contract.Api.Emails;

namespace Qualara.Actors.Web.ServiceClients
{
    public class EmailAndKind
    {
        public string Address { get; set; }

        public EmailKind Kind { get; set; }
    }
}
