using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for linking an available field to a role.
    /// </summary>
    public class AddRoleFieldUpdate : IModelUpdateContract<Role>
    {
        /// <summary>
        /// The id of the EAV field to link to the role.
        /// </summary>
        public required int FieldId { get; set; }

        /// <summary>
        /// Indicates whether the role/field link is mandatory.
        /// </summary>
        public required bool IsMandatory { get; set; }
    }
}
