/*
 * An item with a GlobalId and a date range, for total-amount requests.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Core.Contract.Budget.Models
{
    public interface ITotalAmountRequestItem
    {
        Guid GlobalId { get; }

        Range<DateTimeOffset> DateRange { get; }
    }
}
