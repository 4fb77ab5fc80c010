/*
 * Request carrying a required decimal Amount and a required ForeignCurrencyId. It also has an
 * Optional DateTimeOffset named DateTime, which callers may leave unset.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetMoneyAmountConvertedToDefaultCurrencyRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required decimal Amount { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> DateTime { get; set; }
    public required int ForeignCurrencyId { get; set; }
}
