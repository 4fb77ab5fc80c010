/*
 * A RegisterHotkey variant that carries a payment option name string.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

public sealed record PaymentHotkey(string PaymentOption) : RegisterHotkey;
