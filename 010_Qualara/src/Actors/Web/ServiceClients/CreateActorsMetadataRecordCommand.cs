/*
 * Command to create an actors metadata record from a display name and a system name. CreateResult
 * is its result type, and further ActorsMetadataRecord updates go in ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorsMetadataRecordCommand : ICommandWithResult<CreateResult>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<ActorsMetadataRecord>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates is given an empty list here.
        /// </summary>
        public CreateActorsMetadataRecordCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorsMetadataRecord>>();
        }
    }
}
