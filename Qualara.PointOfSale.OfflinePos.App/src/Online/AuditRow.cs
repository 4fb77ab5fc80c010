using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>En revisionspost oversat til noget en samtale kan vise og bruge.</summary>
public sealed record AuditRow(DateTimeOffset At, string User, string Kind, string Field, string From, string To);
