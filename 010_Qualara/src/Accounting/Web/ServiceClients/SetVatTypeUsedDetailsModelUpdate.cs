/*
 * Model update on a VatType that sets a required account id and a required rate.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetVatTypeUsedDetailsModelUpdate : IModelUpdateContract<VatType>
{
    public required int AccountId { get; set; }
    public required decimal Rate { get; set; }
}
