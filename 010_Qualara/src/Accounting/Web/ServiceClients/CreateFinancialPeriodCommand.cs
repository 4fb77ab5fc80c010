/*
 * Command that creates a financial period from required start and end dates and a split kind, and
 * returns an int. The type holds both dates as given and has no ordering check of its own.
 * CheckPeriodOverlapsResult is the separate shape for overlap outcomes.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateFinancialPeriodCommand : ICommandWithResult<int>
    {
        public required DateTimeOffset EndDate { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
        public List<IModelUpdateContract<FinancialPeriod>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required FinancialPeriodSplitKind SplitKind { get; set; }
        public required DateTimeOffset StartDate { get; set; }

        public CreateFinancialPeriodCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<FinancialPeriod>>();
        }
    }
}
