/*
 * Carries no data; only its type as an ICommand is sent.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Dmr.Web.ServiceClients
{
    public class EnqueueDmrImportCommand : ICommand
    {
    }
}
