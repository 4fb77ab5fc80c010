/*
 * User update carrying a required read-only list of on-behalf ids.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class SetUsersOnBehalfOrderModelUpdate
        : IModelUpdateContract<User>
    {
        public required IReadOnlyList<int> UserOnBehalfIds { get; set; }
    }
}
