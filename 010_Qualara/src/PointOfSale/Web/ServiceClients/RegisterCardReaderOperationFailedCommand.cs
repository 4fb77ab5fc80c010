/*
 * Command reporting a failed card reader operation by id with its response code, an error message
 * that may be null and an Optional receipt.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RegisterCardReaderOperationFailedCommand : ICommand
{
    public string? ErrorMessage { get; set; }

    public required string OperationId { get; set; }

    public Optional<string> Receipt { get; set; }

    public required string ResponseCode { get; set; }
}
