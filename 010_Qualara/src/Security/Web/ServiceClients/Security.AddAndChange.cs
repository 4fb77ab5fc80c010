/*
 * Request, command, model-update and message contracts for the security API. They only hold data
 * and have no behavior of their own. C# requires every property marked required to be set in each
 * object initializer, while Optional properties may be left out. Each model update implements
 * IModelUpdateContract<T> for the model it changes, and ChangeEntityPermissionsCommand collects a
 * list of them for one entity.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Push;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.System.Tenant;
using System;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Names permission types by system name. The type allows an empty list, and nothing here
    /// removes duplicate names.
    /// </summary>
    public class AddPermissionTypesModelUpdate : IModelUpdateContract<EntityType>
    {
        public required IList<string> PermissionSystemNames { get; set; }
    }
    public class AddPermissionTypeToEntityTypeCommand : ICommandWithResult<Unit>
    {
        public required string EntityTypeSystemName { get; set; }

        public required string PermissionTypeSystemName { get; set; }
    }
    public class AddUserOnBehalfModelUpdate : IModelUpdateContract<User>
    {
        public Optional<string> SecurityCode { get; set; }

        public required int UserOnBehalfId { get; set; }
    }

    /// <summary>
    /// Carries the full message envelope around one UserId: creation time, event type, sender
    /// module, tenant and serialized message id. AllSessionsLoggedOutMessagePayload below carries
    /// only that UserId.
    /// </summary>
    public class AllSessionsLoggedOut : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }

        public string EventType { get; set; }

        public string SenderModule { get; set; }

        public int SerializedMessageId { get; set; }

        public TenantDescriptor Tenant { get; set; }

        public int UserId { get; set; }
    }
    public class AllSessionsLoggedOutMessagePayload : IPushMessagePayload
    {
        public int UserId { get; set; }
    }
    public class ArchiveOrganizationalUnitCommand : ICommandWithResult<Unit>
    {
        public required int OrganizationalUnitId { get; set; }
    }
    public class AreAllowedRequest : IRequest
    {
        public required IList<EntityReferenceWithUnit> EntitiesWithUnits { get; set; }

        public bool IncludeChildEntities { get; set; }

        public required IList<string> PermissionTypeSystemNames { get; set; }

        public Optional<int> TrusteeId { get; set; }
    }
    public class ChangeEntityPermissionsCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<TrusteeReference>
    {
        public required EntityReference EntityReference { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add updates without creating it. A command built
        /// with no updates still has a non-null list.
        /// </summary>
        public List<IModelUpdateContract<Entity>> ModelUpdates { get; set; } = new List<IModelUpdateContract<Entity>>();
    }
    public class ChangeGroupModelUpdate : IModelUpdateContract<Group>
    {
        public Optional<string> Description { get; set; }

        public Optional<string> DisplayName { get; set; }

        public Optional<string> Name { get; set; }
    }
    public class ChangeOnBehalfUserModelUpdate : IModelUpdateContract<User>
    {
        public Optional<string> SecurityCode { get; set; }

        public required int UserOnBehalfReferenceId { get; set; }
    }
    public class ChangeOrganizationalUnitModelUpdate : IModelUpdateContract<OrganizationalUnit>
    {
        public Optional<string> Description { get; set; }

        public Optional<string> DisplayName { get; set; }

        /// <summary>
        /// Wraps a nullable int, so a null parent id is a value the update can carry, separate from
        /// leaving the property unset.
        /// </summary>
        public Optional<int?> ParentUnitId { get; set; }
    }
    public class ChangePasswordCommand : ICommand
    {
        public required string CurrentPassword { get; set; }

        public required string NewPassword { get; set; }

        public required int UserId { get; set; }
    }
    public class ChangePermissionsCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<TrusteeReference>
    {
        public required EntityReference EntityReference { get; set; }

        public Optional<PermissionValue> NewValue { get; set; }

        public required string PermissionTypeSystemName { get; set; }

        public required TrusteeReference Trustee { get; set; }
    }
    public class ChangePermissionTypeModelUpdate : IModelUpdateContract<PermissionType>
    {
        /// <summary>
        /// DisplayName is required here, whereas the group and unit updates make their text fields
        /// Optional.
        /// </summary>
        public required string DisplayName { get; set; }
    }
}
