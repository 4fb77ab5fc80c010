/*
 * Pairs a source record with the destination entity matched or built for it.
 */
namespace SyncTool.Sync.BaseClasses;

public class SourceDestinationMap<TSource, TDestination>
{
    public TDestination Destination;
    public TSource Source;
}
