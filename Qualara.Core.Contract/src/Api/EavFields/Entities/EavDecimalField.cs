/*
 * Decimal EAV field with optional bounds, default value, decimal places and a negative flag; null
 * means unset.
 */
namespace Qualara.Core.Contract.Api.EavFields.Entities;

[EavTypeSystemName("Decimal")]
public class EavDecimalField : EavField
{
    public decimal? MinValue { get; set; }

    public decimal? MaxValue { get; set; }

    public decimal? DefaultValue { get; set; }

    public int? DecimalPlaces { get; set; }

    public bool? AllowNegative { get; set; }
}
