/*
 * Describes a change to one product attribute value on a purchase product instance draft.
 * ProductAttributeId is a plain int that selects the attribute. Every typed value slot is wrapped
 * in Optional. The string, memo and URL slots wrap a nullable string, so their inner value may be
 * null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetPurchaseProductInstanceDraftAttributeValueUpdate : IPurchaseProductInstanceDraftAttributeValueUpdate
    {
        public Optional<DateTimeOffset> DateValue { get; set; }
        public Optional<decimal> DecimalValue { get; set; }
        public Optional<int> EntityIdValue { get; set; }
        public Optional<int> IntValue { get; set; }
        public Optional<string?> MemoValue { get; set; }
        public int ProductAttributeId { get; set; }
        public Optional<string?> StringValue { get; set; }
        public Optional<string?> UrlValue { get; set; }
    }
}
