/*
 * Command to create a custom actor field whose kind is named by FieldTypeSystemName. Further
 * settings go into ModelUpdates as IDataField updates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorCustomFieldCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public required string FieldTypeSystemName { get; set; }

        public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// Gives ModelUpdates an empty list, so it is not null after construction.
        /// </summary>
        public CreateActorCustomFieldCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<IDataField>>();
        }
    }
}
