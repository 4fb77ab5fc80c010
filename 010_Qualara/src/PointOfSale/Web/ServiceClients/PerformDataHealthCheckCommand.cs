/*
 * Command that asks to run the data health check with the given required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PerformDataHealthCheckCommand : ICommand
{
    public required int HealthCheckId { get; set; }
}
