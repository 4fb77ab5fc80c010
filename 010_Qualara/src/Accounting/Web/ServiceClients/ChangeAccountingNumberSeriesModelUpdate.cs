/*
 * Update for a number series' display name, start number and end number; the end number's nullable
 * inner type lets null be sent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeAccountingNumberSeriesModelUpdate : IModelUpdateContract<AccountingNumberSeries>
    {
        public Optional<string> DisplayName { get; set; }
        public Optional<int?> EndNumber { get; set; }
        public Optional<int> StartNumber { get; set; }
    }
}
