/*
 * Command to create a financial attachment type from a required display name and system name,
 * returning a CreateResult.
 */
using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateFinancialAttachmentTypeCommand :  ICommandWithResult<CreateResult>
    {
        public required string DisplayName { get; set; }

        public required string SystemName { get; set; }
    }
}
