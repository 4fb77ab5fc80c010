/*
 * Requests a reserve appendix and is answered with a CreateReserveAppendixResult; every field is
 * Optional, so the command can be built with nothing set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateReserveAppendixCommand : ICommandWithResult<CreateReserveAppendixResult>
    {
        public Optional<string> Description { get; set; }
        public Optional<StockAppendixSourceInfo> StockAppendixSource { get; set; }        
        public Optional<int> UserDefinedAppendixNumber { get; set; }
    }

    /// <summary>
    /// Carries only the id of the created appendix.
    /// </summary>
    public class CreateReserveAppendixResult
    {
        public int AppendixId { get; set; }
    }
}
