/*
 * Customer-type codes held as int constants rather than an enum, numbered from 1.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public static class CustomerKinds
{
    public const int Person = 1;
    public const int Organization = 2;
}
