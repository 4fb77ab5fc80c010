/*
 * Selection modes numbered from 1, so the default value 0 names none of them.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public enum LocationSelectionKind
{
    Default = 1,
    Auto = 2,
    Ask = 3,
}
