/*
 * Carries the server's state text, and any value besides these two leaves both flags false.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

// Hvor en Vipps-betaling står.
public sealed record VippsState(string State, string Message)
{
    public bool IsWaiting => State == "waiting";
    public bool IsPaid => State == "paid";
}
