/*
 * Describes a settable product attribute value update in which ProductAttributeId is a plain int,
 * while each value kind, from bool to URL, is wrapped separately in Optional<T>.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISetProductAttributeValueModelUpdateBase
{
    Optional<bool> BoolValue { get; set; }

    Optional<DateTimeOffset> DateValue { get; set; }

    Optional<decimal> DecimalValue { get; set; }

    Optional<int> EntityIdValue { get; set; }

    Optional<int> IntValue { get; set; }

    Optional<string> MemoValue { get; set; }

    int ProductAttributeId { get; set; }

    Optional<string> StringValue { get; set; }

    Optional<string> UrlValue { get; set; }
}
