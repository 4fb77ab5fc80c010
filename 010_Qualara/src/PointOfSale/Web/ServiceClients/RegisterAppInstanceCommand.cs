/*
 * Command that registers a running app instance for an OuId. It carries installation, instance and
 * connection ids, the machine name, app and terminal app versions, and app status pairs.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RegisterAppInstanceCommand : ICommand
{
    /// <summary>
    /// AppStatuses is a list of string pairs rather than a dictionary, so the same key may appear
    /// more than once.
    /// </summary>
    public required List<KeyValuePair<string, string>> AppStatuses { get; set; }

    public required string AppVersion { get; set; }

    public required string ConnectionId { get; set; }

    public required string InstallationId { get; set; }

    public required string InstanceId { get; set; }

    public required string MachineName { get; set; }

    public required int OuId { get; set; }

    public required string TerminalAppName { get; set; }

    public required string TerminalAppVersion { get; set; }
}
