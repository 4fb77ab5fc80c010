/*
 * Field-less User update, so its type alone tells which change is meant.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class RemoveEmailUserModelUpdate
        : IModelUpdateContract<User>
    {
    }
}
