// Generated
#nullable disable

using System;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds the settings for one related item: an optional price or price percent, a quantity range, a
/// relation type and a source grouped product.
/// </summary>
public class RelatedItemData
{
    public bool? IsPrintNeeded { get; set; }

    public decimal? Price { get; set; }

    public decimal? PricePercent { get; set; }

    public decimal? RelationMaxQuantity { get; set; }

    public decimal? RelationMinQuantity { get; set; }

    public int? RelationTypeId { get; set; }

    /// <summary>
    /// Not nullable, so it reads false unless it is set.
    /// </summary>
    public bool ShouldScaleWithMainProductQuantity { get; set; }

    public int? SourceGroupedProductId { get; set; }

    public Guid? Uuid { get; set; }
}
