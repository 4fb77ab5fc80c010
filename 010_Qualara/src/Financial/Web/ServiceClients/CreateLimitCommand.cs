/*
 * Command to create a limit, answered with an int through ICommandWithResult<int>. Amount,
 * DisplayName, LevelId, SystemName and UserOrGroup are required in initializers. ModelUpdates
 * carries further changes to the Limit model.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreateLimitCommand : ICommandWithResult<int>
    {
        public required PercentOrFixed Amount
        {
            get;
            set;
        }

        public required string DisplayName
        {
            get;
            set;
        }

        public required int LevelId
        {
            get;
            set;
        }

        public List<IModelUpdateContract<Limit>> ModelUpdates
        {
            get;
            set;
        }

        public required string SystemName
        {
            get;
            set;
        }

        public required UserOrGroup UserOrGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Starts ModelUpdates as an empty list so callers can add to it at once; the public setter
        /// can still replace it.
        /// </summary>
        public CreateLimitCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Limit>>();
        }
    }
    #endregion
}
