/*
 * Batch command taking a required list of names and one Optional organizational unit that applies
 * to the whole list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateCardIssuersCommand : ICommand
    {
        public required IList<string> Names { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
