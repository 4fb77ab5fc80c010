using Qualara.PointOfSale.OfflinePos.Shared.Payments;

namespace Qualara.PointOfSale.OfflinePos.App.Payments;

/// <summary>A card payment taken on the device itself (Softpay), where the platform has it.</summary>
public interface ISoftPos
{
    bool IsSupported { get; }

    Task<TerminalResult> PayAsync(SoftpaySettings settings, decimal amount, CancellationToken cancellation);
}
