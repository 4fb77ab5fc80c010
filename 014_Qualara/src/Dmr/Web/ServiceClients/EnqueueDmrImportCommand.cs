/*
 * Command to enqueue a Dmr import; it carries no data.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Dmr.Web.ServiceClients;

public class EnqueueDmrImportCommand : ICommand
{
}
