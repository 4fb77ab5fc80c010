/*
 * Request for one date that gets a fresh random GlobalId, which a TotalAmountItem built from it
 * copies.
 */
using System;

namespace Qualara.Core.Contract.Budget.Models
{
    public class DailyAmountRequestItem
    {
        public Guid GlobalId { get; }

        public DateTimeOffset Date { get; }

        public DailyAmountRequestItem(DateTimeOffset date)
        {
            GlobalId = Guid.NewGuid();
            Date = date;
        }
    }
}
