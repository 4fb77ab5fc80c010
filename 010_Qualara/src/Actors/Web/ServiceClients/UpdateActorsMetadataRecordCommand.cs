/*
 * Command pairing a required EntityId with a list of ActorsMetadataRecord model update contracts;
 * it returns Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateActorsMetadataRecordCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<ActorsMetadataRecord>> ModelUpdates { get; set; }

        /// <summary>
        /// A command built without updates carries an empty list, not null.
        /// </summary>
        public UpdateActorsMetadataRecordCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorsMetadataRecord>>();
        }
    }
}
