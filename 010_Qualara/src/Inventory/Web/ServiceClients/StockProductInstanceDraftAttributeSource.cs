/*
 * Supplies one product attribute value for an instance draft, keyed by ProductAttributeId, with
 * one Optional slot for each value type. It implements ISetProductAttributeValueModelUpdateBase
 * and IPolymorphicModel.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockProductInstanceDraftAttributeSource : ISetProductAttributeValueModelUpdateBase, IPolymorphicModel
    {
        public Optional<bool> BoolValue { get; set; }

        public Optional<DateTimeOffset> DateValue { get; set; }

        public Optional<decimal> DecimalValue { get; set; }

        public Optional<int> EntityIdValue { get; set; }

        public Optional<int> IntValue { get; set; }

        /// <summary>
        /// The memo, string and URL slots wrap a nullable string, so the wrapped value itself may
        /// be null.
        /// </summary>
        public Optional<string?> MemoValue { get; set; }

        /// <summary>
        /// Defines the product attribute identifier.
        /// </summary>
        public int ProductAttributeId { get; set; }

        public Optional<string?> StringValue { get; set; }

        public Optional<string?> UrlValue { get; set; }
    }
}
