/*
 * Command that delivers a card signature check result for the operation with the given id.
 */
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ProcessCardSignatureCheckResultCommand : ICommand
{
    public required CardSignatureCheckResut CheckResut { get; set; }
    public required string OperationId { get; set; }
}
