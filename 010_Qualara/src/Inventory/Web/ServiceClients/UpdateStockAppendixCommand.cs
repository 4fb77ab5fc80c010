/*
 * Command returning Unit for the stock appendix with the given AppendixId. Its only other member
 * is an Optional source identifier.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockAppendixCommand : ICommandWithResult<Unit>
    {
        public required int AppendixId { get; set; }
        public Optional<string> SourceIdentifier { get; set; }
    }
}
