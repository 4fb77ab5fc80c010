/*
 * Role update for three periods counted in days, named for archiving and for deletion.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeRoleSettingsModelUpdate : IModelUpdateContract<Role>
    {
        /// <summary>
        /// Optional&lt;int?&gt; keeps leaving a value unchanged apart from setting it to null.
        /// </summary>
        public Optional<int?> ArchiveStoragePeriodBeforeDeletionInDays { get; set; }

        public Optional<int?> NoUserPeriodBeforeArchiveInDays { get; set; }
        public Optional<int?> UserInactivityPeriodBeforeArchiveInDays { get; set; }
    }
}
