/*
 * One part of the partial InventoryAttributeValueFilter: InventoryAttributeId is a plain int,
 * while every other member wraps its condition in Optional, with ranges for date, decimal and int
 * values and string patterns for text, memo and URL values.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Upload;

namespace Qualara.Inventory.Web.ServiceClients
{
    public partial class InventoryAttributeValueFilter
    {
        public Optional<NullableBoolFilterOptions> BooleanOptions { get; set; }

        public Optional<bool> BoolValue { get; set; }

        public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> DateValueRange { get; set; }

        public Optional<Qualara.Core.Contract.Api.Range<decimal?>> DecimalValueRange { get; set; }
        public Optional<System.Collections.Generic.IList<int>> EntityIdValues { get; set; }

        public Optional<Qualara.Core.Contract.Api.Range<int?>> IntValueRange { get; set; }

        /// <summary>
        /// Unlike the Optional members, this defaults to 0 if never assigned.
        /// </summary>
        public int InventoryAttributeId { get; set; }

        public Optional<string> MemoValuePattern { get; set; }

        public Optional<NullableEntityIdsFilter> NullableEntityIdsFilter { get; set; }

        public Optional<string> StringValuePattern { get; set; }

        public Optional<string> UrlValuePattern { get; set; }
    }
}
