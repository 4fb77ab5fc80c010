/*
 * Model update on a VatType with a required account id and rate, plus an optional deduction rate
 * whose value may itself be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetVatTypeDetailsModelUpdate : IModelUpdateContract<VatType>
{
    public required int AccountId { get; set; }
    public Optional<decimal?> DeductionRate { get; set; }
    public required decimal Rate { get; set; }
}
