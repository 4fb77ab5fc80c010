using System;
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// Feedback tones. Volume is a per-till setting kept in the local outbox table.
/// </summary>
public sealed class Sounds(Outbox outbox)
{
    /// <summary>
    /// Changing this key orphans every till's stored volume, and each till falls back to the
    /// default.
    /// </summary>
    private const string VolumeKey = "beep_volume";

    /// <summary>0 = muted … 100 = full.</summary>
    public int Volume
    {
        // A missing or non-numeric setting gives 50; a stored 150 reads back as 100.
        get => int.TryParse(outbox.GetSetting(VolumeKey), NumberStyles.Integer,
                   CultureInfo.InvariantCulture, out var v)
            ? Math.Clamp(v, 0, 100)
            : 50;
        set => outbox.SetSetting(VolumeKey, Math.Clamp(value, 0, 100)
            .ToString(CultureInfo.InvariantCulture));
    }
}
