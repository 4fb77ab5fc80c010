/*
 * Filter on the values of one EAV field, chosen by EavFieldId, with an optional criterion for each
 * value kind: text patterns, numeric ranges, a date filter, lists of catalog item and option ids,
 * and boolean options.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.EavFields.Models;

public class EavFieldValueFilter : IEavFieldValueFilter
{
    public int EavFieldId { get; set; }

    public Optional<string> StringValuePattern { get; }

    public Optional<string> MemoValuePattern { get; }

    public Optional<Range<int?>> IntValueRange { get; }

    public Optional<Range<decimal?>> DecimalValueRange { get; }

    public Optional<NullableDateRangeFilter> DateValueFilter { get; }

    public Optional<IList<int>> SingleCatalogItemIds { get; }

    public Optional<IList<int>> MultipleCatalogItemsId { get; }

    public Optional<IList<int>> OptionIds { get; }

    public Optional<BoolFilterOptions> BooleanValueOptions { get; }
}
