/*
 * Command that creates a predefined login option for the user given by UserId. It takes a required
 * display name and a list of PredefinedUserLoginOption model updates, and it returns an int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreatePredefinedUserLoginOptionCommand :
        ICommandWithResult<int>
    {
        public required string DisplayName
        {
            get;
            set;
        }

        public List<IModelUpdateContract<PredefinedUserLoginOption>> ModelUpdates
        {
            get;
            set;
        }

        public required int UserId
        {
            get;
            set;
        }

        public CreatePredefinedUserLoginOptionCommand()
        {
            ModelUpdates = [];
        }
    }
}
