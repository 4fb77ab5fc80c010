/*
 * Command that targets one financial entry by id and declares ChangeFinancialEntryVatTypeResult as
 * its result type.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ClearFinancialEntryVatTypeCommand : ICommandWithResult<ChangeFinancialEntryVatTypeResult>
    {
        public required int FinancialEntryId { get; set; }
    }
}
