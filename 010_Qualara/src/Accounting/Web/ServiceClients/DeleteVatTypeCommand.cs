/*
 * Command that deletes one VAT type by id and is answered with a DeleteVatTypeResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteVatTypeCommand : ICommandWithResult<DeleteVatTypeResult>
{
    public required int VatTypeId { get; set; }
}
