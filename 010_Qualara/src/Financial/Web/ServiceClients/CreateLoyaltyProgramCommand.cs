/*
 * Command to create a loyalty program, answered with an int through ICommandWithResult<int>.
 * Further changes to the LoyaltyProgram model go in ModelUpdates.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreateLoyaltyProgramCommand : ICommandWithResult<int>
    {
        public required string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Required yet nullable: an initializer must name FromDate but may set it to null, and
        /// ToDate works the same way.
        /// </summary>
        public required DateTimeOffset? FromDate
        {
            get;
            set;
        }

        public List<IModelUpdateContract<LoyaltyProgram>> ModelUpdates
        {
            get;
            set;
        }

        public required int OrganizationalUnitId
        {
            get;
            set;
        }

        public required string SystemName
        {
            get;
            set;
        }

        public required DateTimeOffset? ToDate
        {
            get;
            set;
        }

        /// <summary>
        /// ModelUpdates begins as an empty list rather than null, so updates can be added without
        /// allocating one.
        /// </summary>
        public CreateLoyaltyProgramCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<LoyaltyProgram>>();
        }
    }
    #endregion
}
