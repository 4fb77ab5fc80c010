/*
 * Supplies the current time, with its offset, through an interface instead of a static clock.
 */
using System;

namespace Qualara.Core.DateAndTime
{
	public interface ITimeService
	{
		DateTimeOffset GetNow();
	}
}
