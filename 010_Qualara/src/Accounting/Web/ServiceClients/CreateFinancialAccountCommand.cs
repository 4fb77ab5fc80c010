/*
 * Command that creates a financial account with a required kind, number and display name, and
 * returns an int. MetadataRecordId and OrganizationalUnitId are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateFinancialAccountCommand : ICommandWithResult<int>
    {
        public required AccountKind AccountKind { get; set; }
        /// <summary>
        /// Neither required nor initialised, so it stays null unless a caller sets it.
        /// </summary>
        public string Description { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// These plain bools default to false, so omitting them sends false.
        /// </summary>
        public bool IsEnabled { get; set; }
        public bool IsEnabledForManualEntries { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
        public List<IModelUpdateContract<FinancialAccount>> ModelUpdates { get; set; }
        public required int Number { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }

        public CreateFinancialAccountCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<FinancialAccount>>();
        }
    }
}
