/*
 * Holds one discount row in typed fields. Nullable values keep an absent cell distinct from zero
 * or false, and the identifier lists stay as raw strings.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.DiscountsImportAction
{
    public class ExternalDiscount
    {
        public string SystemName;
        public string DisplayName;
        public decimal? Amount;
        public decimal? Percent;
        public bool? IsManual;
        public DateTime? FromDate;
        public DateTime? ToDate;
        public int? QuantityCondition;
        public string Kind;
        public string Tags;
        /// <summary>
        /// Both tag lists start empty, so callers can add IDs without null checks.
        /// </summary>
        public List<int> TagsToBeAdded = [];
        public List<int> TagsToBeRemoved = [];
        public string CategoryIdentifiers;
        public string DebtorCategories;
        public string CustomerIdentifiers;
        public string ProductIdentifiers;
    }
}
