/*
 * Amount result keyed by a GlobalId; the request-based constructors copy the request's id, so
 * callers can pair each result with its request.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Budget.Models
{
    [PublicModel]
    public class TotalAmountItem
    {
        public Guid GlobalId { get; private set; }

        public decimal Amount { get; private set; }

        /// <summary>
        /// Leaves GlobalId as Guid.Empty and Amount as zero.
        /// </summary>
        public TotalAmountItem() { }

        /// <summary>
        /// Chains to the Guid constructor first, then sets the same two values again in the body.
        /// </summary>
        public TotalAmountItem(ITotalAmountRequestItem requestItem, decimal amount) : this(requestItem.GlobalId, amount)
        {
            GlobalId = requestItem.GlobalId;
            Amount = amount;
        }

        public TotalAmountItem(DailyAmountRequestItem requestItem, decimal amount) : this(requestItem.GlobalId, amount) { }

        public TotalAmountItem(Guid globalId, decimal amount)
        {
            GlobalId = globalId;
            Amount = amount;
        }
    }
}
