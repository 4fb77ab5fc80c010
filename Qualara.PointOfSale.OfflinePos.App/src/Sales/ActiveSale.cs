/*
 * Immutable records pair a card operation id or an integer sale id with an amount, display name
 * and payment option.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Sales;

public sealed record PendingCardPayment(string OperationId, decimal Amount, string DisplayName, string PaymentOptionSystemName);

public sealed record PendingVipps(int SaperaSaleId, decimal Amount, string DisplayName, string PaymentOptionSystemName);
