/*
 * Synchronous client contract for actor custom fields: create, remove, update, list the fields,
 * report where one is used, and list the available field types. Removal and usage lookup say
 * EavField while the rest say CustomField, yet all six share this one interface.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.EavFields.Entities;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorCustomFieldApiServiceClient
	{

        [MustUseReturnValue]
        Response<int> CreateActorCustomField(CreateActorCustomFieldCommand command);


        [MustUseReturnValue]
        Response<CommandResult<DeleteResultCode>> RemoveActorEavField(RemoveActorEavFieldCommand command);


        /// <summary>
        /// Update returns Response&lt;Unit&gt;, so the wrapper is the whole result, while create
        /// hands back an int.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateActorCustomField(UpdateActorCustomFieldCommand command);


        [MustUseReturnValue]
        Response <IList<IDataField>> GetActorCustomFields(GetActorCustomFieldsRequest request);


        [MustUseReturnValue]
        Response<GetResult<EntityUsage<ActorsEavFieldUsageKind>>> GetActorEavFieldUsage(GetActorEavFieldUsageRequest request);

        [MustUseReturnValue]
        Response<IList<FieldTypeDescriptor>> GetActorCustomFieldTypes(GetActorCustomFieldTypesRequest request);
    }
}
