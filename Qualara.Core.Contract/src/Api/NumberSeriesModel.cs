/*
 * Pairs a number series with a TopLevelOuId value and passes through the series' name and id.
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public record NumberSeriesModel(NumberSeriesEntity NumberSeries, int TopLevelOuId)
{
	public string SystemName => NumberSeries.SystemName;
	public int Id => NumberSeries.Id;
}
