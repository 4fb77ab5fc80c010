/*
 * Hands out the next number in a series and checks whether a value lies in its range.
 */
namespace Qualara.Core.NumberSeries
{
	public interface INumberSeriesCounter
	{
		int GetNextValue();

		bool IsValueInRange(int value);
	}
}
