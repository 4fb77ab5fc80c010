/*
 * Carries a calendar feed's info together with a URI that may be null.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CreatedCalendarFeed(Uri? Address, CalendarFeedInfo Feed);
