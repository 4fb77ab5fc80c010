/*
 * Model update on a VatType that sets three required values: an incoming account id, a reverse
 * account id and a rate.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetVatTypeEuDetailsModelUpdate : IModelUpdateContract<VatType>
{
    public required int IncomingAccountId { get; set; }
    public required decimal Rate { get; set; }
    public required int ReverseAccountId { get; set; }
}
