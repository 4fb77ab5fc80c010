/*
 * Command that creates an accounting number series and returns an AccountingNumberSeriesResult.
 * Display name, integer identifier and start number are required, and the organizational unit is
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountingNumberSeriesCommand : ICommandWithResult<AccountingNumberSeriesResult>
    {
        public required string DisplayName { get; set; }
        public required int Identifier { get; set; }
        public List<IModelUpdateContract<AccountingNumberSeries>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        /// <summary>
        /// Required only forces assignment in the initializer, so zero or negative values still
        /// compile.
        /// </summary>
        public required int StartNumber { get; set; }

        public CreateAccountingNumberSeriesCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<AccountingNumberSeries>>();
        }
    }
}
