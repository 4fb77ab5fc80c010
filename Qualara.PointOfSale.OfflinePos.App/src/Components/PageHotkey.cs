/*
 * A RegisterHotkey variant that carries a target PosPage value.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

public sealed record PageHotkey(PosPage Page) : RegisterHotkey;
