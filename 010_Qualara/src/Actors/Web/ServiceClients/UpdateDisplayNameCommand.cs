/*
 * Command requiring both the new display name and the user id at creation.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateDisplayNameCommand : ICommand
    {
        public required string NewName { get; set; }

        public required int UserId { get; set; }
    }
}
