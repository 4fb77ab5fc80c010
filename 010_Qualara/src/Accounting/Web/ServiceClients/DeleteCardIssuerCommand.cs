/*
 * Command that deletes one card issuer by id and is answered with a DeleteCardIssuerResult.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteCardIssuerCommand : ICommandWithResult<DeleteCardIssuerResult>
{
    public required int CardIssuerId { get; set; }
}
