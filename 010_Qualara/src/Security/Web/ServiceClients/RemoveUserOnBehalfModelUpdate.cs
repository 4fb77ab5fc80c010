/*
 * User update naming one on-behalf reference by its required integer id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class RemoveUserOnBehalfModelUpdate
        : IModelUpdateContract<User>
    {
        public required int UserOnBehalfReferenceId { get; set; }
    }
}
