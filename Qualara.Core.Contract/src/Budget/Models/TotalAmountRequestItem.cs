/*
 * Amount request over a date range. Its id is either supplied by the caller or generated.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Budget.Models
{
    [PublicModel]
    public class TotalAmountRequestItem : ITotalAmountRequestItem
    {
        public Guid GlobalId { get; set; }

        public Range<DateTimeOffset> DateRange { get; set; }

        public TotalAmountRequestItem(DateTimeOffset dateFrom, DateTimeOffset dateTo, Guid? globalId = default)
        {
            // A null argument (the default) generates a new Guid; any supplied value is kept,
            // including Guid.Empty.
            GlobalId = globalId == default ? Guid.NewGuid() : globalId.GetValueOrDefault();
            DateRange = Range<DateTimeOffset>.Create(dateFrom, dateTo);

        }
    }
}
