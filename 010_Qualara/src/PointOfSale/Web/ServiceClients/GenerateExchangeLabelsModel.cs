using System;
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// GenerateExchangeLabelsModel requests Quantity labels of one Kind.
    /// </summary>
    public class GenerateExchangeLabelsModel
    {
        /// <summary>
        /// Specifies at which datetime the generated labels will become activated for use. <see cref="ActivationDate"/> takes
        /// effect for labels generated when <see cref="ExchangeLabelKind"/> is one of <see langword="Cash"/>,
        /// <see langword="Cashless"/> or <see langword="CustomerDiscount"/>.
        /// </summary>
        public Optional<DateTimeOffset> ActivationDate { get; set; }

        /// <summary>
        /// Specifies whether the generated labels should be printed right after generation or not.
        /// </summary>
        public Optional<bool> IsPrintNeeded { get; set; }

        /// <summary>
        /// Kind decides whether ActivationDate takes effect, as the summary above lists.
        /// </summary>
        public ExchangeLabelKind Kind { get; set; }

        /// <summary>
        /// Quantity is an int count of labels to generate for this entry.
        /// </summary>
        public int Quantity { get; set; }
    }
}
