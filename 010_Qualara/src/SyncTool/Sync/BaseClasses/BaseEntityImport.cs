/*
 * Runs a generic one-way sync. A batch of source records keyed by identifier is compared against
 * destination entities that are fetched in offset-based pages. Changed matches are written back,
 * and sources with no destination match are created once the last page has been read. Subclasses
 * supply fetching, identity, comparison, mapping and persistence, and can hook StartSync, Sort,
 * BeforePersist, AfterPersist and CompleteSync. The outer loop repeats while GetSourceList reports
 * more rows, and the inner loop repeats until the destination offset reaches the total count.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Container;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;

namespace SyncTool.Sync.BaseClasses;

/// <summary>
/// TDestination needs a parameterless constructor because snapshots and new entities are created
/// with new TDestination().
/// </summary>
public abstract class BaseEntityImport<TSource, TDestination,TModificationModel>
    where TDestination : new()
{
    /// <summary>
    /// Page size for destination fetches and insert batches; it is public and mutable, so set it
    /// before calling SyncToSapera.
    /// </summary>
    public int ChunkSize = 200;
    protected readonly IAppContainer _appContainer;
    public readonly Logger Logger = LogManager.GetCurrentClassLogger();

    protected BaseEntityImport(string targetPlatform, ModelController modelController)
    {
        _appContainer =
            ContainerFactory.Create(targetPlatform);
    }

    /// <summary>
    /// Holds every destination identifier seen in any page; a source whose identifier is in here is
    /// filtered out of the inserts.
    /// </summary>
    protected readonly HashSet<string> _processedIdentifiers = new();

    private readonly ConcurrentDictionary<string, int> _totalFetched = new();
    /// <summary>
    /// The seconds part at which progress was last logged, so each ten-second mark logs at most
    /// once.
    /// </summary>
    private volatile int _previewsElapsedSeconds;
    /// <summary>
    /// Counts update and insert attempts, including failed ones, and feeds the progress average.
    /// </summary>
    private volatile int _processedCount;
    private readonly Stopwatch _stopWatch = new();
    private volatile int _unchangedCount;

    /// <summary>
    /// Returns the number of failed inserts; failed updates are only logged, so a run whose only
    /// failures are updates returns 0.
    /// </summary>
    public int SyncToSapera()
    {
        var failedInsertIdentifiers = new List<string>();
        var failedUpdateIdentifiers = new List<string>();
        StartSync();

        _stopWatch.Start();

        bool moreRows;
        do
        {
            var sourceList = GetSourceListInternal(out moreRows);
            // moreChunk is the destination offset and overallCount is the total reported by
            // GetDestinationList; both reset so that each source batch is compared against the
            // whole destination set.
            var moreChunk = 0;
            var overallCount = 0;
            // Collects insert error messages for one summary log; they are concatenated with no
            // separator.
            var errorDetails = "";
            do
            {
                var dstSrcMap =
                    new Dictionary<string, SourceDestinationMap<TSource, TDestination>>();

                // Maps each matched destination to a snapshot built from its source with
                // sourceClone true; IsModified and the persist methods receive this map.
                Dictionary<TDestination, TDestination> targetMapBeforeProcessing = new();
                Dictionary<TDestination,TModificationModel> modifications = new();

                foreach (var destination in GetDestinationListInternal(ref moreChunk, ChunkSize, ref overallCount))
                {
                    var destinationIdentifier = GetDestinationIdentifier(destination);
                    // Recorded for each fetched destination, matched or not, so the insert step
                    // skips any source whose identifier already exists.
                    _processedIdentifiers.Add(destinationIdentifier);

                    if (!sourceList.TryGetValue(destinationIdentifier, out var source))
                    {
                        continue;
                    }

                    var targetBeforeProcessing = new TDestination();
                    UpdateTarget(targetMapBeforeProcessing, source, targetBeforeProcessing, true);
                    targetMapBeforeProcessing.Add(destination, targetBeforeProcessing);

                    // The destination is overwritten from its source only after this check, so
                    // IsModified still sees the stored values.
                    if (IsModified(targetMapBeforeProcessing, source, destination, out var modificationModel))
                    {
                        // Add throws if two destinations in one page share an identifier.
                        dstSrcMap.Add(destinationIdentifier,
                            new SourceDestinationMap<TSource, TDestination>
                            {
                                Source = source, Destination = destination
                            });
                        modifications.Add(destination, modificationModel);
                        UpdateTarget(targetMapBeforeProcessing, source, destination, false);
                    }
                    else
                    {
                        _unchangedCount++;
                    }
                }

                var watchPersist = new Stopwatch();
                watchPersist.Start();

                foreach (var updateMap in dstSrcMap.Values)
                {
                    Interlocked.Increment(ref _processedCount);

                    try
                    {
                        // PersistUpdated gets the whole modification and snapshot maps and looks
                        // up its entry by the destination instance.
                        var updateResult = PersistUpdated(modifications, targetMapBeforeProcessing, updateMap.Destination);

                        if (updateResult.IsSuccess)
                        {
                            Logger.Debug(
                                $"{GetDestinationIdentifier(updateMap.Destination)} updated successfully {modifications[updateMap.Destination]}");
                        }
                        else
                        {
                            failedUpdateIdentifiers.Add(GetDestinationIdentifier(updateMap.Destination));
                            foreach (var error in updateResult.Errors)
                            {
                                var message =
                                    $"{GetDestinationIdentifier(updateMap.Destination)} update failed: {error.ErrorCode}: {error.Message} {error.Data}";
                                // Errors containing either keyword are logged as warnings instead
                                // of errors, but the identifier still counts as a failed update.
                                var warningKeywords = new List<string>()
                                {
                                    "ProductBareCodes",
                                    "There is another product bar code"
                                };
                                if (warningKeywords.Any(keyword => error.Message.Contains(keyword)))
                                {
                                    Logger.Warn(message);
                                }
                                else
                                {
                                    Logger.Error(message);
                                }
                            }
                        }

                        LogTiming(_processedCount);
                    }
                    catch (Exception exception)
                    {
                        // An exception is logged and the loop goes on; that identifier is not
                        // added to the failed-update list.
                        Logger.Error("Failed to update" + exception);
                    }
                }

                watchPersist.Stop();

                if (dstSrcMap.Count > 0)
                {
                    // Whole milliseconds per queued update, e.g. 1050 ms over 4 updates logs Avg
                    // 262; skipped when nothing was queued, which avoids division by zero.
                    var persistAverage = watchPersist.ElapsedMilliseconds / dstSrcMap.Count;
                    Logger.Debug($"Avg {persistAverage}");
                }

                // Inserts happen only once moreChunk has reached overallCount, that is, after the
                // last page, when every destination identifier is known. With 450 destinations and
                // ChunkSize 200, the offsets go 200, 400, then 450, and only the third pass
                // inserts.
                foreach (var srcList in sourceList.Values.Where(src => moreChunk >= overallCount && !_processedIdentifiers.Contains(GetSourceIdentifier(src))).ToHashSet().Split(ChunkSize))
                {
                    Dictionary<string, SourceDestinationMap<TSource, TDestination>> targetsMap = new();
                    var sourceSet = srcList.ToHashSet();
                    var beforePersistResult = BeforePersist(sourceSet);

                    foreach (var src in sourceSet)
                    {
                        var destination = new TDestination();
                        // A false result from UpdateTarget or a null identifier drops the source
                        // with an error log; it is not counted as a failed insert.
                        var foundIdentifier = UpdateTarget(targetMapBeforeProcessing, src, destination, false) &&
                                              GetDestinationIdentifier(destination) != null;

                        if (!foundIdentifier)
                        {
                            Logger.Error("Could not update identifier Source " + GetSourceIdentifier(src));
                        }
                        else
                        {
                            // Add throws if two sources produce the same destination identifier
                            // within one batch.
                            targetsMap.Add(GetDestinationIdentifier(destination),
                                new SourceDestinationMap<TSource, TDestination>
                                {
                                    Destination = destination,
                                    Source = src
                                });
                        }
                    }

                    // A failed BeforePersist skips the whole batch, so nothing is inserted or
                    // listed as failed, yet AfterPersist still runs.
                    if (!beforePersistResult.IsSuccess)
                    {
                        foreach (var error in beforePersistResult.Errors)
                        {
                            Logger.Error($"Before persist: {error.ErrorCode}: {error.Message}");
                        }

                        AfterPersist();
                        continue;
                    }

                    foreach (var target in Sort(targetsMap.Values.ToList(sm => sm.Destination)))
                    {
                        Interlocked.Increment(ref _processedCount);

                        // PersistNew has no try/catch around it, so an exception here ends
                        // SyncToSapera.
                        var insertResult = PersistNew(modifications, target);

                        if (insertResult.IsSuccess)
                        {
                            Logger.Debug(GetDestinationIdentifier(target) + ": created successfully");
                        }
                        else
                        {
                            failedInsertIdentifiers.Add(GetDestinationIdentifier(target));

                            foreach (var error in insertResult.Errors)
                            {
                                var message =
                                    $"{GetDestinationIdentifier(target)}: {error.ErrorCode}: {error.Message} {error.Data}";
                                Logger.Error(message);
                                errorDetails += message;
                            }
                        }

                        LogTiming(_processedCount);
                    }

                    AfterPersist();
                }

                if (errorDetails.Any())
                {
                    Logger.Error("All errors " + errorDetails);
                }
            } while (moreChunk < overallCount);

            _stopWatch.Stop();
            CompleteSync();
        } while (moreRows);

        if (!failedInsertIdentifiers.Any() && !failedUpdateIdentifiers.Any())
        {
            return failedInsertIdentifiers.Count;
        }

        Logger.Error("The following entities could not be created: " + Environment.NewLine +
                     string.Join(Environment.NewLine, failedInsertIdentifiers));

        Logger.Error("The following entities could not be updated: " + Environment.NewLine +
                     string.Join(Environment.NewLine, failedUpdateIdentifiers));


        return failedInsertIdentifiers.Count;
    }

    /// <summary>
    /// Sets the insert order; the base keeps the given order.
    /// </summary>
    protected virtual IList<TDestination> Sort(List<TDestination> selectList)
    {
        return selectList;
    }

    protected virtual OperationResult BeforePersist(HashSet<TSource> newEntities) => new();
    protected virtual OperationResult AfterPersist() => new();

    protected virtual void StartSync()
    {
    }

    protected virtual OperationResult CompleteSync() => new();

    /// <summary>
    /// Returns sources keyed by identifier; hasMoreRows true makes SyncToSapera fetch another batch
    /// and scan the destinations again.
    /// </summary>
    protected abstract Dictionary<string, TSource> GetSourceList(out bool hasMoreRows);
    /// <summary>
    /// Returns the page that starts at offset and must set overallCount to the total destination
    /// count, which ends the paging loop.
    /// </summary>
    protected abstract IList<TDestination> GetDestinationList(int offset, ref int overallCount);

    protected abstract string GetDestinationIdentifier(TDestination dest);
    protected abstract string GetSourceIdentifier(TSource src);

    /// <summary>
    /// Returns true when the destination differs from its source; modificationModel is stored and
    /// later handed to PersistUpdated and PersistNew.
    /// </summary>
    protected abstract bool IsModified(
        Dictionary<TDestination,TDestination> targetMapBeforeProcessing,
        TSource externalCustomer, TDestination actor, out TModificationModel modificationModel);

    /// <summary>
    /// Copies source data into destination, and with sourceClone true fills the comparison
    /// snapshot; for new entities a false result skips the source.
    /// </summary>
    protected abstract bool UpdateTarget(Dictionary<TDestination, TDestination> targetMapBeforeProcessing,
        TSource source, TDestination destination, bool sourceClone);

    protected abstract OperationResult PersistNew(Dictionary<TDestination, TModificationModel> modifications, TDestination newEntity);

    protected abstract OperationResult PersistUpdated(Dictionary<TDestination, TModificationModel> modifications,
        Dictionary<TDestination,TDestination> targetMapBeforeProcessing, TDestination productCategory);

    protected abstract OperationResult Delete(TDestination newEntity);


    /// <summary>
    /// Elapsed.Seconds is the 0–59 seconds part, so logging fires only at parts 0, 10 … 50 that
    /// differ from the last one logged. At 80000 ms with 120 processed it logs Avg 667 ms.
    /// </summary>
    private void LogTiming(long processedCount)
    {
        var current = _stopWatch.Elapsed.Seconds;

        if (current % 10 != 0)
        {
            return;
        }

        if (_previewsElapsedSeconds == current)
        {
            return;
        }

        var average = processedCount > 0 ? _stopWatch.ElapsedMilliseconds / (decimal)processedCount : 0;

        var ts = TimeSpan.FromMilliseconds(_stopWatch.ElapsedMilliseconds);

        var timeString = $"{ts.Hours:D2}h:{ts.Minutes:D2}m:{ts.Seconds:D2}s:{ts.Milliseconds:D3}ms";

        _previewsElapsedSeconds = current;
        Logger.Debug($"====>>> Processed {processedCount} in {timeString} secs. Avg {Math.Round(average, 0)} ms. ");
    }

    /// <summary>
    /// If one call returned every row, offset jumps to the total; otherwise it moves by chunkSize
    /// and is clamped to overallCount. For a total of 0, offset stays 0 and the caller stops after
    /// one pass.
    /// </summary>
    private IList<TDestination> GetDestinationListInternal(ref int offset, int chunkSize, ref int overallCount)
    {
        var stopWatch = StartStopWatch();

        var result = GetDestinationList(offset, ref overallCount);

        if (overallCount == result.Count)
        {
            offset = result.Count;
        }
        else
        {
            offset += chunkSize;
        }

        if (offset > overallCount && overallCount > 0)
        {
            offset = overallCount;
        }


        LogTiming(stopWatch, result.Count, "GetDestinationList", overallCount - offset);
        return result;
    }


    private Dictionary<string, TSource> GetSourceListInternal(out bool moreRows)
    {
        var stopWatch = StartStopWatch();

        var result = GetSourceList(out moreRows);

        LogTiming(stopWatch, result.Count, "GetSourceList");
        return result;
    }

    private static Stopwatch StartStopWatch()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        return stopwatch;
    }

    /// <summary>
    /// Keeps a running total per label, and a new label starts at 0. For 200 rows in 1600 ms it
    /// logs 1 seconds and Avg. 8 ms, and with 250 remaining it estimates 2 secs.
    /// </summary>
    private void LogTiming(Stopwatch stopWatch, int fetchedCount, string logMessage, int? remainingCount = null)
    {
        if (!_totalFetched.TryGetValue(logMessage, out var current))
        {
            _totalFetched.TryAdd(logMessage, 0);
        }

        stopWatch.Stop();

        var sourceName = typeof(TSource).Name;

        var avg = fetchedCount == 0 ? 0 : stopWatch.ElapsedMilliseconds / (decimal)fetchedCount;

        Logger.Debug(fetchedCount > 0
            ? $"{logMessage} fetched {fetchedCount} in {stopWatch.ElapsedMilliseconds / 1000} seconds. Avg. {Math.Round(avg)} ms. Total fetched {current + fetchedCount}"
            : $"{logMessage}<{sourceName}> fetched 0 rows in {stopWatch.ElapsedMilliseconds} ms.");

        if (remainingCount.HasValue)
        {
            Logger.Debug(
                $"{logMessage} remaining {remainingCount.Value} estimated duration {Math.Round(avg * remainingCount.Value / 1000.0m)} secs.");
        }

        // TryUpdate succeeds only if the stored total still equals current.
        _totalFetched.TryUpdate(logMessage, current + fetchedCount, current);
    }
}
