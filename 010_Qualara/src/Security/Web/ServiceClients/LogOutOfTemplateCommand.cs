/*
 * An ICommand carrying no fields, so its type alone names the request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class LogOutOfTemplateCommand
        : ICommand
    {
    }
}
