/*
 * Declares four immutable positional records with value equality for order data: child orders,
 * subscription and rental rows, and per-tab flags saying which order tabs hold data.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record ChildOrder(int Id, string Identifier, string Subject, string State, decimal Total);
/// <summary>
/// Number and AppendixNumber are nullable, so a row may have neither.
/// </summary>
public sealed record OrderSubscriptionRow(string Subscription, int? Number, DateTimeOffset From, DateTimeOffset To, bool IsBillwerk, int? AppendixNumber);
public sealed record OrderRentalRow(int InstanceId, DateTimeOffset RentedFrom, DateTimeOffset RentedTo, DateTimeOffset BusyFrom, DateTimeOffset BusyTo, string Subscription, int? Number);
public sealed record OrderTabsWithData(bool Tasks, bool Worklogs, bool Sms, bool Mails, bool Children, bool Surveys, bool Shipments, bool PaymentLinks);
