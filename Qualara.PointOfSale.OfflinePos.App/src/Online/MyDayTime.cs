/*
 * Turns a list of task worklogs into day totals: minutes logged, booked and not booked, plus the
 * earliest start and latest end time across all entries.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Scheduling.Web.ServiceClients;

public sealed record MyDayTime(int Logged, int NotBooked, int Booked, DateTimeOffset? FirstLog, DateTimeOffset? LastLog)
{
	public static MyDayTime Of(IList<TaskWorklog> worklogs)
	{
		// A null list is treated as empty, so every sum is 0 and both log times are null.
		var list = worklogs ?? [];
		return new MyDayTime(
			Logged: list.Sum(it => it.TimeSpentMinutes),
			NotBooked: list.Sum(it => Math.Max(0, it.TimeSpentMinutes - it.BookedMinutes)),
			Booked: list.Sum(it => it.BookedMinutes),
			FirstLog: list.Select(it => (DateTimeOffset?)it.WorklogDate.Date.AddMinutes(it.StartTimeInMinutes ?? 0)).Min(),
			LastLog: list.Select(it => (DateTimeOffset?)it.WorklogDate.Date.AddMinutes(it.EndTimeInMinutes ?? it.StartTimeInMinutes ?? 0)).Max());
	}
}
