/*
 * Describes a filter on the values of one EAV field: EavFieldId picks the field and is the only
 * settable member, while each typed criterion is Optional, so an unset criterion can be told apart
 * from a set one.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.EavFields.Models;

/// <summary>
/// EavFieldValue restrictions which may be sent alongside requests.
/// </summary>
[UsedImplicitly(ImplicitUseKindFlags.InstantiatedNoFixedConstructorSignature, ImplicitUseTargetFlags.WithInheritors)]
public interface IEavFieldValueFilter
{
    int EavFieldId { get; set; }

    Optional<string> StringValuePattern { get; }
    
    Optional<string> MemoValuePattern { get; }
    
    /// <summary>
    /// The range bounds are int?, so either bound may be null.
    /// </summary>
    Optional<Range<int?>> IntValueRange { get; }
    
    Optional<Range<decimal?>> DecimalValueRange { get; }
    
    Optional<NullableDateRangeFilter> DateValueFilter { get; }
    
    /// <summary>
    /// Each list criterion holds int ids of catalog items or options, not the display values.
    /// </summary>
    Optional<IList<int>> SingleCatalogItemIds { get; }
    
    Optional<IList<int>> MultipleCatalogItemsId { get; }
    Optional<IList<int>> OptionIds { get; }
    
    Optional<BoolFilterOptions> BooleanValueOptions { get; }
}
