/*
 * Imports rows read from a data retriever into a destination in batches. The public Process opens
 * the report files, runs the batch loop and always closes the files. Each loop pass reads a source
 * batch keyed by identifier and fetches the matching destinations. It sorts each row as unchanged,
 * modified, to be deleted or new, then persists the changes through abstract and virtual hooks
 * that subclasses supply. Run-wide state links the passes: the identifiers already handled, the
 * running processed count, the modification infos of the current batch and an optional snapshot of
 * destination identifiers taken before the first batch.
 */
using AngleSharp.Common;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.Extensions;
using NLog;
using SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using IOrganizationalUnitApiServiceClient = Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient;
using IStockSetupApiServiceClient = Qualara.Inventory.Web.ServiceClients.IStockSetupApiServiceClient;

namespace Qualara.SyncTool.Sync.BaseClasses;

/// <summary>
///     Same as BaseEntityImport but more memory and time efficient.
///     Handles Sapera IProcessEntity and SaperaEntity
/// </summary>
/// <typeparam name="TSource">OLB data reader version of SaperaEntity</typeparam>
/// <typeparam name="TDestination">TDestination: SaperaEntity</typeparam>
public abstract class BaseEntityImportV2<TSource, TDestination, TBaseModificationInfo, TImportOptions>
    : BaseSaperaSync, IDisposable
    where TSource : new()
    where TBaseModificationInfo : BaseModificationInfo, new()
    where TImportOptions : BaseImportOptions, new()
{
    /// <summary>
    /// Run-wide timer behind the per-row progress log; it starts at the first non-empty batch and
    /// stops after the final phase.
    /// </summary>
    private readonly Stopwatch _stopWatch = new();

    protected readonly TImportOptions _importOptions;
    /// <summary>
    /// Source reader created in the constructor; CloseConnection disposes it when the last batch is
    /// read, on cancellation and in the finally block of the batch loop.
    /// </summary>
    protected IDataRetriever<TSource> _oleDbDataRetriever;
    /// <summary>
    /// Identifiers that existed in the destination before the first batch, or null when no snapshot
    /// was taken; a null value turns off the skip-existing shortcut and the delete-others reuse.
    /// </summary>
    private Dictionary<string, int> _destinationIdentifiersBeforeProcessing = [];
    /// <summary>
    /// Running fetch totals keyed by operation label ("GetSourceList", "GetDestinationList"), so
    /// each timing line can report the cumulative count.
    /// </summary>
    private readonly ConcurrentDictionary<string, int> _totalFetched = new();

    /// <summary>
    /// Set by Init from the session's organizational unit; UseOrganizationalUnit can switch it
    /// later.
    /// </summary>
    protected int OrganizationalUnitId { get; private set; }

    /// <summary>
    /// The stock unit configured for OrganizationalUnitId, or OrganizationalUnitId itself when the
    /// stock setup has no entry for it.
    /// </summary>
    protected int StockOrganizationalUnitId { get; private set; }

    protected string OrganizationalUnitDisplayName { get; private set; }

    protected IList<OrganizationalUnit> OrgUnits { get; private set; }

    /// <summary>
    /// Chunk size used to split new source rows before ProcessNewEntities; it is separate from the
    /// reader's ChunkSize in the import options.
    /// </summary>
    protected int _chunkSize = 100;

    /// <summary>
    /// Modification infos of the current batch, keyed case-insensitively by identifier; cleared at
    /// the start of every batch and looked up when persist results come back.
    /// </summary>
    protected readonly Dictionary<string, TBaseModificationInfo> _currentModificationInfos = new(StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Every identifier handled so far in the run (skipped as existing, modified, deleted or
    /// unchanged); uses the default case-sensitive comparer, unlike _currentModificationInfos.
    /// </summary>
    protected readonly HashSet<string> _processedIdentifiers = [];
    /// <summary>
    /// Whole-second component of the timer at the last progress log line; used with
    /// _previousLoggedSecGroup to throttle LogTiming.
    /// </summary>
    private int _previewsElapsedSeconds;
    private int _previousLoggedSecGroup;
    /// <summary>
    /// Rows handled so far; added to in bulk for existing and new rows and incremented one by one
    /// with Interlocked for changed and deleted rows.
    /// </summary>
    private int _processedCount;
    private IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
    private IStockSetupApiServiceClient _stockSetupApiServiceClient;

    /// <summary>
    /// Takes the query from the import options when it is set, otherwise from the active step
    /// settings. The reader reads everything in one chunk (int.MaxValue) when ProcessAllInOneBatch
    /// is set.
    /// </summary>
    protected BaseEntityImportV2(ModelController modelController, TImportOptions importOptions)
        : base(modelController)
    {
        _importOptions = importOptions;
        ResolveApiClients();
        var query = !string.IsNullOrEmpty(_importOptions.Query)
            ? _importOptions.Query
            : modelController.Model.Settings.ActiveStepSettings.Query;
        _oleDbDataRetriever = DataRetrieverFactory.Create<TSource>(ModelController, query, 0,
            _importOptions.ProcessAllInOneBatch ? int.MaxValue : _importOptions.ChunkSize);
    }

    /// <summary>
    ///     Get destination list, all in one call
    /// </summary>
    /// <param name="identifiersToFetch">List of identifier to fetch the correct destinations</param>
    /// <returns>Destination list</returns>
    protected abstract IList<TDestination> GetDestinationList(HashSet<string> identifiersToFetch);

    /// <summary>
    /// Reads the next source batch keyed by identifier; moreRows is false once the reader has
    /// returned its last batch, which ends the loop in Process.
    /// </summary>
    protected abstract Dictionary<string, TSource> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource);

    /// <summary>
    /// Identifiers of every destination entity with an int value; the base returns null, which
    /// turns off the snapshot and the delete-others pass.
    /// </summary>
    protected virtual Dictionary<string, int> GetDestinationIdentifiers()
    {
        return null;
    }

    /// <summary>
    /// When false, the run guard is not asked to stop runs whose created rows are not recognised in
    /// later batches.
    /// </summary>
    protected virtual bool FindsExistingRows => true;

    /// <summary>
    /// True only when a snapshot exists, updates are not allowed and the identifier was in the
    /// destination before processing began.
    /// </summary>
    protected bool IsSkippedAsExisting(string sourceIdentifier)
    {
        return _destinationIdentifiersBeforeProcessing != null && !_importOptions.AllowUpdate &&
               _destinationIdentifiersBeforeProcessing.ContainsKey(sourceIdentifier);
    }

    /// <summary>
    ///     IdentifierSeparator is used to combine and split OU and cc identifier into two parts
    /// </summary>
    public const char DefaultIdentifierSeparator = '@';

    /// <summary>
    /// Read from the active step's DebugEnabled parameter in Init; when set, every source batch is
    /// written to the log.
    /// </summary>
    private bool _debugEnabled;

    /// <summary>
    /// Disposes the reader and ignores any exception thrown while doing so.
    /// </summary>
    public virtual void Dispose()
    {
        try
        {
            _oleDbDataRetriever?.Dispose();
        }
        catch
        {
            // ignored
        }
    }

    protected void Info(string info)
    {
        Logger.Info(info);
    }

    protected void Trace(string info)
    {
        Logger.Trace(info);
    }


    /// <summary>
    /// Reports one error in three places: the model controller's error list, the selected action's
    /// job result with an "ERROR: " prefix, and the log.
    /// </summary>
    protected void Error(string error)
    {
        ModelController.AddError(error);
        Model.SelectedAction.AddToJobResult("ERROR: " + error);
        Logger.Error(error);
    }

    private void Error(Exception exception)
    {
        Error(exception.ToString());
    }

    /// <summary>
    /// Resolves the organizational unit and stock setup clients from the container; both must be
    /// available before Init runs.
    /// </summary>
    private void ResolveApiClients()
    {
        _organizationalUnitApiServiceClient = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
        _stockSetupApiServiceClient = AppContainer.Resolve<Qualara.Inventory.Web.ServiceClients.IStockSetupApiServiceClient>();
    }

    /// <summary>
    /// Loads every organizational unit and keeps the list for UseOrganizationalUnit, then resolves
    /// the session's unit by an exact display-name match.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        _debugEnabled = Model.Settings
            .GetActiveStepBooleanParameterValue(BaseImportActionParameterNames.DebugEnabled);

        var result = _organizationalUnitApiServiceClient.GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue();
        OrgUnits = result;
        // SingleOrDefault throws when two units share the display name; when none matches, the
        // ArgumentException stops the run before any row is read.
        var ou = result.SingleOrDefault(ou => ou.DisplayName == ActiveSessionInfo.OrganizationalUnit) ?? throw new ArgumentException("OrganizationalUnit " + ActiveSessionInfo.OrganizationalUnit + " cannot be found");
        OrganizationalUnitId = ou.Id;
        OrganizationalUnitDisplayName = ou.DisplayName;

        var stockSetup = _stockSetupApiServiceClient.GetStockSetup(new Qualara.Inventory.Web.ServiceClients.GetStockSetupRequest()).UnwrapValue();
        // Example: unit 7 with a stock setting pointing at 3 gives StockOrganizationalUnitId 3;
        // unit 7 with no setting gives 7.
        StockOrganizationalUnitId = stockSetup.StockOuSettings.SingleOrDefault(ou => ou.OrganizationalUnitId == OrganizationalUnitId)?.StockOrganizationalUnitId ?? OrganizationalUnitId;
    }

    /// <summary>
    /// Matches the trimmed name case-insensitively, so displayName must not be null.
    /// StockOrganizationalUnitId is left unchanged.
    /// </summary>
    protected void UseOrganizationalUnit(string displayName)
    {
        var ou = OrgUnits.SingleOrDefault(it => string.Equals(it.DisplayName, displayName.Trim(), StringComparison.CurrentCultureIgnoreCase)) ?? throw new ArgumentException("OrganizationalUnit " + displayName + " cannot be found");
        OrganizationalUnitId = ou.Id;
        OrganizationalUnitDisplayName = ou.DisplayName;
    }

    /// <summary>
    /// Example: "OU1@CC5" gives ("OU1", "CC5"); "OU1" or "a@b@c" give one or three parts and throw.
    /// </summary>
    protected (string, string) SplitIdentifierInParts(string identifier)
    {
        var parts = identifier.Split(DefaultIdentifierSeparator);
        if (parts.Length != 2)
        {
            throw new Exception("Not expected number of identifier parts");
        }

        return (parts[0], parts[1]);
    }

    /// <summary>
    /// Inverse of SplitIdentifierInParts: ("OU1", "CC5") gives "OU1@CC5". Parts that contain '@'
    /// will not split back into two.
    /// </summary>
    protected string CombineIdentifierParts(string identifierPart1, string identifierPart2)
    {
        return $"{identifierPart1}{DefaultIdentifierSeparator}{identifierPart2}";
    }

    /// <summary>
    ///     Return the identifier for the destination entity. This should be comparable with the TSource identifier
    /// </summary>
    /// <param name="dest">TDestination entity</param>
    /// <returns>Identifier for TDestination entity</returns>
    protected abstract string GetDestinationIdentifier(TDestination dest);

    /// <summary>
    ///     Return the identifier for the source entity. This should be used with comparable dest identifier
    /// </summary>
    /// <param name="src">Source entity</param>
    /// <returns>Identifier for source entity</returns>
    protected abstract string GetSourceIdentifier(TSource src);

    /// <summary>
    ///     Return the list of identifiers from a source entry. This will allow to add
    ///     previous aggregated status information
    ///     Note that source entities matching destinations are not aggregated.
    ///     New data, each entry is checked for aggregation.
    /// </summary>
    /// <param name="src">Source entity</param>
    /// <returns>Identifier for source entity</returns>
    protected virtual List<string> GetSourceIdentifiersBeforeAggregation(TSource src)
    {
        return
        [
            GetSourceIdentifier(src)
        ];
    }

    /// <summary>
    /// Compares a source row with its destination and fills the info; IsModified on the info
    /// decides whether the row goes to the update list.
    /// </summary>
    protected abstract void GetModificationInfo(TSource source, TDestination destination,
        TBaseModificationInfo baseModificationInfo);

    /// <summary>
    /// Registers the info under the source identifier, replacing any earlier info for that key;
    /// overrides also use this hook to collect new values for the report.
    /// </summary>
    protected virtual void GetNewValues(TSource source, TBaseModificationInfo baseModificationInfo)
    {
        var identifier = GetSourceIdentifier(source);
        _currentModificationInfos[identifier] = baseModificationInfo;
    }

    /// <summary>
    /// Runs once per chunk of new rows after their statuses are set; a failed result stops that
    /// chunk from being persisted.
    /// </summary>
    protected virtual OperationResult BeforePersist(HashSet<TSource> newEntities)
    {
        return new OperationResult();
    }

    /// <summary>
    /// Persists a group of new rows and returns one result per row. Each key must be a source
    /// identifier registered in _currentModificationInfos, because ProcessNewEntities looks results
    /// up by that key.
    /// </summary>
    protected abstract Dictionary<string, OperationResult> PersistNew(IList<TSource> sources);


    /// <summary>An import that does not override this cannot update: each changed row is reported as an error.</summary>
    protected virtual OperationResult PersistUpdated(TBaseModificationInfo modificationModel, TSource source,
        TDestination destination) => NotSupported("Updating");

    /// <summary>An import that does not override this cannot delete: each row to delete is reported as an error.</summary>
    protected virtual OperationResult Delete(TDestination destination) => NotSupported("Deleting");

    /// <summary>
    /// Builds a failed result whose single MethodNotFound error names the operation and the
    /// concrete import type.
    /// </summary>
    private OperationResult NotSupported(string what)
    {
        var result = new OperationResult();
        result.Add(new Error(ErrorCode.MethodNotFound, $"{what} is not supported by {GetType().Name}.", ""));
        return result;
    }

    /// <summary>
    /// Prepares the supported columns, logs them, opens the comparison file and runs the import.
    /// The finally block closes the summary, detail and comparison files and archives logs even
    /// when the run throws or is cancelled.
    /// </summary>
    public int Process()
    {
        // Column support comes from the step's destination/source mappings plus any indirectly
        // mapped columns that the import action reports.
        _importOptions.InitializeSupportedColumns(Model.Settings.ActiveStepSettings.DestinationSourceMappings.ToHashSet(), ModelController.GetImportAction()?.GetIndirectlyMappedColumns());
        var dictListFormat = string.Join(Environment.NewLine, Model.SupportedColumns.Select(sc => sc.ToDictionary()));
        Logger.Debug(dictListFormat);
        try
        {
            // A run without the UI's data table (scheduled, console) starts its counts and counts its total here, as the UI
            // does before a run.
            if (!Model.SelectedAction.SupportUiDataTable)
            {
                Model.ResetRunCounts();
                Model.AddTotalCount(ModelController.GetSourceCount());
            }
            ModelController.OpenCompareFile();
            ModelController.WriteHeaderToCompareFile(_importOptions.SupportedColumns);
            var onlyCompare = Model.OnlyCompare;
            return Process(onlyCompare);
        }
        finally
        {
            ModelController.WriteAndCloseSummaryFile();
            ModelController.WriteAndCloseDetailFile();
            ModelController.CloseCompareFile();
            ModelController.CleanupOldCompareFiles();
            LogFileArchiver.ArchiveOldLogs(Model.Logger);
        }
    }


    /// <summary>
    /// Removes rows whose identifier was already read in an earlier batch and repeated identifiers
    /// within the batch, keeping the first row of each group and reporting the others as skipped
    /// "Duplicate". Rows with an empty identifier are also dropped, but without a skip report. A
    /// null list is returned as null.
    /// </summary>
    protected virtual List<TSource> RemoveDuplicates(List<TSource> sourceList, HashSet<string> readIdentifiers)
    {
        // Fetch all rows within this batch and not matching source entries
        if (sourceList == null)
        {
            return null;
        }

        // Rows whose identifier is already in readIdentifiers are all treated as duplicates.
        var handled = sourceList.Where(sl => readIdentifiers.Contains(GetSourceIdentifier(sl))).ToList();

        // Example: rows A1, A2, B, C1 with C already read give handled = [C1] and
        // duplicatesNotHandledYet = [A1, A2].
        var duplicatesNotHandledYet = sourceList
            .Except(handled)
            .GroupBy(GetSourceIdentifier)
            .Where(grp => grp.Count() > 1)
            .SelectMany(a => a.ToList())
            .ToList();
        // The first row of each identifier group, here A1, B and C1; subtracting these keeps the
        // first row of each repeated group.
        var uniqueEntries = sourceList.GroupBy(GetSourceIdentifier).Select(a => a.First());

        // Continuing the example: [A1, A2] minus [A1, B, C1] is [A2], and with handled added this
        // gives [A2, C1]. Except and Union compare rows with TSource's own equality.
        var duplicates = duplicatesNotHandledYet.Except(uniqueEntries).Union(handled).ToList();

        foreach (var duplicate in duplicates)
        {
            var modificationInfo = new TBaseModificationInfo
                { Identifier = GetSourceIdentifier(duplicate), ImportOptions = _importOptions };
            GetNewValues(duplicate, modificationInfo);
            ModelController.SelectedAction.IncrementSkippedCount(modificationInfo, "Duplicate");
        }

        // Continuing the example, the result is [A1, B].
        return sourceList.Except(duplicates).Where(entry => !string.IsNullOrEmpty(GetSourceIdentifier(entry))).ToList();
    }


    /// <summary>
    ///     Merge operation result into another
    /// </summary>
    /// <remarks>
    ///     Currently the function does not merge the skip counter, assuming it is handled by the caller function
    /// </remarks>
    /// <param name="operationResult">Result to merge into</param>
    /// <param name="mergeWith">Content to merge with</param>
    protected void MergeOperationResult(OperationResult operationResult, OperationResult mergeWith)
    {
        // Appends errors and warnings only; the Skipped value of mergeWith is not carried over.
        operationResult.AddRange(mergeWith.Errors);

        operationResult.Warnings.AddRange(mergeWith.Warnings);
    }


    /// <summary>
    /// Formats an error as "code message data"; a null error gives an empty string.
    /// </summary>
    protected virtual string GetError(Error? error)
    {
        return error != null ? $"{error.ErrorCode} {error.Message} {error.Data}" : "";
    }


    protected virtual OperationResult AfterPersist()
    {
        return new OperationResult();
    }

    protected virtual IList<TDestination> Sort(List<TDestination> selectList)
    {
        return selectList;
    }

    protected virtual void StartSync()
    {
    }

    protected virtual OperationResult CompleteSync()
    {
        return new OperationResult();
    }

    /// <summary>
    /// Number of new rows handed to PersistNew in one call.
    /// </summary>
    protected virtual int PersistBatchSize => 10;

    protected virtual int GetBatchSize()
    {
        return _chunkSize;
    }

    /// <summary>
    /// Runs Init and StartSync, then repeats the batch loop until the reader has no more rows.
    /// After the loop it handles delete-others, CompleteSync and the failure summaries. Any
    /// exception in the loop, cancellation included, is reported through Error and rethrown, and
    /// the connection is closed in every case.
    /// </summary>
    private int Process(bool onlyCompare)
    {
        // Entries of the form "identifier: error" for updates and deletes, and bare identifiers
        // for creates, collected for the failure summary at the end.
        List<string> failedToBeCreated = [];
        List<string> failedToBeUpdated = [];

        HashSet<string> allIdentifiersInSource = [];
        // Destinations returned for a batch that had no matching source row; any that never show
        // up in a later batch are reported as skipped after the loop.
        Dictionary<string, TBaseModificationInfo> toBeDeleted = [];
        var errorsAccumulator = "";

        try
        {
            Init(); // Fetching OrgUnit, Action etc
            StartSync();

            Model.Information = Resource.StatusFetchingDestinationIdentifiers;
            // A snapshot is taken only when updates are disallowed or other rows are to be
            // deleted, and only for more than 1000 rows in all. Example: TotalCount 5000 with
            // AllowUpdate false fetches the identifiers, and 800 rows leave it null.
            _destinationIdentifiersBeforeProcessing = !_importOptions.AllowUpdate || _importOptions.AllowDeleteOthers
                ? Model.TotalCount <= 1000 ? null : GetDestinationIdentifiers()
                : null;
            Model.Information = Resource.StatusFetchingDestinationIdentifiersDone;

            bool moreRows;
            do
            {
                ThrowIfCancelRequest(Model.CancellationToken);

                // Copies the errors and warnings of the previous batch's infos into the model
                // before the Clear below drops them.
                StoreCurrentWarningAndErrorsForSummaryFile();

                _currentModificationInfos.Clear();

                var currentSourceList = GetSourceListInternal(out moreRows, allIdentifiersInSource);

                // Source identifiers across all batches; used to resolve pending deletes and to
                // find destinations missing from the source.
                allIdentifiersInSource.AddRange(currentSourceList.ToDistinctList(sl => sl.Key));

                // Closing here, after the last batch, frees the reader before the long persist
                // phase.
                if (!moreRows) CloseConnection();

                if (currentSourceList.Any())
                {
                    _stopWatch.Start();

                    Dictionary<string, SourceDestinationMap<TSource, TDestination>> toBeChanged = [];
                    Dictionary<string, SourceDestinationMap<TSource, TDestination>> toBeDeletedEntities = [];

                    Dictionary<TDestination, TBaseModificationInfo> toBeModified = [];

                    var identifiersToFetch = currentSourceList.Keys.ToHashSet();

                    // With a snapshot and no updates allowed, rows that already exist are marked
                    // unchanged and processed without a destination fetch; all other rows in the
                    // batch fall through to creation.
                    if (_destinationIdentifiersBeforeProcessing != null && !_importOptions.AllowUpdate)
                    {
                        // Existing entities; skip them without fetching from the destination.
                        var existing = currentSourceList.Keys.Where(k => _destinationIdentifiersBeforeProcessing.ContainsKey(k))
                            .ToList();
                        foreach (var exist in existing)
                        {
                            ModelController.UpdateUnchangedEntityStatus(new TBaseModificationInfo
                                { Identifier = exist });
                            Logger.Debug("Force modified false: Skip " + exist);
                        }

                        _processedIdentifiers.AddRange(existing);
                        _processedCount += existing.Count;
                    }
                    else
                    {
                        // The destination fetch is limited to the identifiers in this batch.
                        foreach (var destination in GetDestinationListInternal(identifiersToFetch))
                        {
                            ThrowIfCancelRequest(Model.CancellationToken);

                            var destinationIdentifier = GetDestinationIdentifier(destination);

                            TBaseModificationInfo baseModificationInfo = new()
                                { ImportOptions = _importOptions, Identifier = destinationIdentifier };
                            // A destination whose identifier has no row in this batch is held in
                            // toBeDeleted. TryAdd keeps the first info when the same identifier
                            // comes back in later batches.
                            if (!currentSourceList.TryGetValue(destinationIdentifier, out var source))
                            {
                                // skip deleted entries for now, we have that option to process them in 'delete other sections'
                                toBeDeleted.TryAdd(destinationIdentifier, baseModificationInfo);
                                continue;
                            }

                            // Add returns false for an identifier handled earlier in the run, so
                            // each destination is changed only once.
                            if (!_processedIdentifiers.Add(destinationIdentifier))
                                continue; // duplicates, so ignore

                            // In delete mode, a destination that matches a source row is queued
                            // for deletion instead of being compared.
                            if (_importOptions.IsDelete)
                            {
                                AddAsModified(source, baseModificationInfo, toBeDeletedEntities,
                                    destinationIdentifier, destination, toBeModified, "to be deleted");
                            }
                            else
                            {
                                GetModificationInfo(source, destination, baseModificationInfo);

                                // If same source is listed several times in source list and destination is modified, then the modification must only happen once.
                                if (!_currentModificationInfos.ContainsKey(destinationIdentifier))
                                    _currentModificationInfos.Add(destinationIdentifier, baseModificationInfo);

                                // A modified row is reported as unchanged when updates are not
                                // allowed.
                                if (baseModificationInfo.IsModified && _importOptions.AllowUpdate)
                                    AddAsModified(source, baseModificationInfo, toBeChanged,
                                        destinationIdentifier, destination, toBeModified, "modified");
                                else
                                    AddAsUnchanged(source, baseModificationInfo, destination);
                            }
                        }
                    }

                    if (!onlyCompare)
                    {
                        // In delete mode the continue below moves straight to the next batch, so
                        // rows without a destination are never created and the run guard is not
                        // consulted.
                        if (_importOptions.IsDelete)
                        {
                            foreach (var destinations in toBeDeletedEntities.Values)
                                ProcessToBeDeletedEntities(destinations, toBeModified, failedToBeUpdated);
                            continue;
                        }
                        else if (_importOptions.AllowUpdate)
                        {
                            foreach (var destinations in toBeChanged.Values)
                                ProcessChangedEntities(destinations, toBeModified, failedToBeUpdated);
                        }
                    }

                    // Action is data driven and is repeated until no rows are returned.
                    // If created rows are not recognised, the retriever may hand the same rows to us again each iteration
                    // and the action never stops, so the run guard can stop the run.
                    if (!onlyCompare && FindsExistingRows)
                    {
                        var stopMessage = Model.RunGuard?.UnrecognisedCreatedRows(currentSourceList.Keys, _processedIdentifiers);
                        if (stopMessage != null)
                            Model.StopRun(stopMessage);
                    }

                    // Rows not yet handled count as new. They are de-duplicated by TSource
                    // equality and split into _chunkSize groups, 100 by default.
                    foreach (var savChunk in currentSourceList.Values.Where(src => !_processedIdentifiers.Contains(GetSourceIdentifier(src))).Distinct().ToHashSet().Split(_chunkSize))
                    {
                        ThrowIfCancelRequest(Model.CancellationToken);
                        ProcessNewEntities(onlyCompare, savChunk, failedToBeCreated);
                    }
                }
            } while (moreRows);

            // Only held destinations whose identifier appeared in no source batch are reported;
            // the rest were handled when their batch arrived.
            foreach (var (destinationIdentifier, modificationInfo) in toBeDeleted.Where(it => !allIdentifiersInSource.Contains(it.Key)))
                ModelController.SelectedAction.IncrementSkippedCount(modificationInfo,
                    "Couldn't resolve destination identifier " + destinationIdentifier + " in source list");
        }
        catch (Exception exception)
        {
            Error(exception);
            throw;
        }
        finally
        {
            CloseConnection();
        }


        // The snapshot is reused when it exists; otherwise identifiers are fetched now. The base
        // GetDestinationIdentifiers returns null, which skips the pass.
        var destinationIdentifiers = _importOptions.AllowDeleteOthers && !onlyCompare
            ? _destinationIdentifiersBeforeProcessing ?? GetDestinationIdentifiers()
            : null;
        if (destinationIdentifiers != null)
        {
            // The retriever is already disposed by now (CloseConnection); fetch the destinations directly by their identifiers.
            var toDelete = destinationIdentifiers.Keys.Except(allIdentifiersInSource).ToHashSet();
            // A failed delete is reported and the loop moves on to the next destination.
            foreach (var destination in GetDestinationList(toDelete))
            {
                var deleteResult = Delete(destination);
                if (!deleteResult.IsSuccess)
                    Error("Failed to delete " + GetDestinationIdentifier(destination) + ": " +
                          GetError(deleteResult.Errors.FirstOrDefault()));
            }
        }

        if (errorsAccumulator.Length > 0) Error("All errors " + errorsAccumulator);

        _stopWatch.Stop();
        CompleteSync();

        // Log failures
        if (failedToBeCreated.Any())
            Error("The following entities could not be created: " + Environment.NewLine +
                  FailedKeys(failedToBeCreated));

        if (failedToBeUpdated.Any())
            Error("The following entities could not be updated: " + Environment.NewLine +
                  FailedKeys(failedToBeUpdated));

        Info("Done");
        return errorsAccumulator.Length;
    }

    /// <summary>
    /// Upper limit on the keys listed in a failure summary.
    /// </summary>
    private const int MaxFailedKeys = 100;

    /// <summary>
    ///     Joins the keys of a failed persist for the job status. Long lists are capped with the
    ///     remainder pointed at the comparison file.
    /// </summary>
    private static string FailedKeys(List<string> keys)
    {
        // Example: 150 keys list the first 100, then "… +50 more (150 in all, see the comparison
        // file)".
        var listed = string.Join(Environment.NewLine, keys.Take(MaxFailedKeys));
        return keys.Count <= MaxFailedKeys
            ? listed
            : $"{listed}{Environment.NewLine}… +{keys.Count - MaxFailedKeys} more "
              + $"({keys.Count} in all, see the comparison file)";
    }

    /// <summary>
    /// Deletes one destination and records its status. Exceptions are reported and swallowed, but
    /// cancellation is checked outside the try and still propagates. The processed count goes up
    /// whether the delete fails or succeeds.
    /// </summary>
    private void ProcessToBeDeletedEntities(SourceDestinationMap<TSource, TDestination> sourceDestinationMap,
        Dictionary<TDestination, TBaseModificationInfo> toBeDeleted, List<string> failedToBeUpdated)
    {
        ThrowIfCancelRequest(Model.CancellationToken);

        var identifier = GetSourceIdentifier(sourceDestinationMap.Source);

        try
        {
            // AddAsModified stored the info under this destination instance, so the lookup finds
            // the info for the same row.
            toBeDeleted.TryGetValue(sourceDestinationMap.Destination, out var baseModificationInfo);

            Model.Information = Resource.StatusDeletingEntries;
            OperationResult operationResult = Delete(sourceDestinationMap.Destination);
            if (!operationResult.IsSuccess)
            {
                var error = GetError(operationResult.Errors.FirstOrDefault());
                ModelController.UpdateErrorEntityStatus(baseModificationInfo, error);

                failedToBeUpdated.Add(GetDestinationIdentifier(sourceDestinationMap.Destination) + ": " + error);
            }
            else
            {
                foreach (var warning in operationResult.Warnings)
                    baseModificationInfo.AddWarning(baseModificationInfo.Identifier, warning);

                ModelController.UpdatePersistedEntityStatus(baseModificationInfo, operationResult.Skipped);
            }

            LogWarningsAndInfos(operationResult, identifier);
            LogTiming(_processedCount);
        }
        catch (Exception exception)
        {
            Error("Failed to update" + exception);
        }
        finally
        {
            Interlocked.Increment(ref _processedCount);
        }
    }

    /// <summary>
    /// Persists one update and records its status under each pre-aggregation identifier of the
    /// source row. Exceptions are reported and swallowed, while cancellation, checked outside the
    /// try, propagates.
    /// </summary>
    private void ProcessChangedEntities(SourceDestinationMap<TSource, TDestination> sourceDestinationMap,
        Dictionary<TDestination, TBaseModificationInfo> modifications, List<string> failedToBeUpdated)
    {
        ThrowIfCancelRequest(Model.CancellationToken);

        var identifier = GetSourceIdentifier(sourceDestinationMap.Source);

        try
        {
            // Keyed by the destination instance that AddAsModified stored alongside the source.
            modifications.TryGetValue(sourceDestinationMap.Destination, out var baseModificationInfo);
            Model.Information = Resource.StatusPersistingUpdateEntries;
            var updateSaperaEntityResult =
                PersistUpdated(baseModificationInfo, sourceDestinationMap.Source, sourceDestinationMap.Destination);
            Model.Information = Resource.StatusPersistingUpdateEntriesEllipsis;

            if (!updateSaperaEntityResult.IsSuccess)
            {
                var error = GetError(updateSaperaEntityResult.Errors.FirstOrDefault());
                ModelController.UpdateErrorEntityStatus(baseModificationInfo, error);

                failedToBeUpdated.Add(GetDestinationIdentifier(sourceDestinationMap.Destination) + ": " + error);
            }
            else
            {
                // The info's Identifier is switched to each pre-aggregation identifier in turn so
                // that every source row gets a status, then restored.
                var identifierTemp = baseModificationInfo.Identifier;
                foreach (var val in GetSourceIdentifiersBeforeAggregation(sourceDestinationMap.Source))
                {
                    baseModificationInfo.Identifier = val;
                    foreach (var warning in updateSaperaEntityResult.Warnings)
                        baseModificationInfo.AddWarning(baseModificationInfo.Identifier, warning);

                    ModelController.UpdatePersistedEntityStatus(baseModificationInfo,
                        updateSaperaEntityResult.Skipped);
                }

                baseModificationInfo.Identifier = identifierTemp;
            }

            LogWarningsAndInfos(updateSaperaEntityResult, identifier);
            LogTiming(_processedCount);
        }
        catch (Exception exception)
        {
            Error("Failed to update" + exception);
        }
        finally
        {
            Interlocked.Increment(ref _processedCount);
        }
    }

    /// <summary>
    /// Builds the info for every row in a chunk, marking rows as new when creation is allowed and
    /// as skipped otherwise. Unless only comparing, it then runs BeforePersist, the persist in
    /// PersistBatchSize groups and AfterPersist.
    /// </summary>
    private void ProcessNewEntities(bool onlyCompare, List<TSource> newEntitiesChuck, List<string> failedToBeCreated)
    {
        ThrowIfCancelRequest(Model.CancellationToken);

        HashSet<TSource> newSaperaEntities = [];

        // ToHashSet removes rows that are equal under TSource's own equality; two distinct rows
        // with the same identifier both remain, and the later one's info replaces the earlier.
        foreach (var chunkEntry in newEntitiesChuck.ToHashSet()) // duplicates are removed
        {
            TBaseModificationInfo baseModificationInfo = new()
                { ImportOptions = _importOptions, IsNew = true, Identifier = GetSourceIdentifier(chunkEntry) };

            // Handle duplicates - keep the last one.
            _currentModificationInfos[GetSourceIdentifier(chunkEntry)] = baseModificationInfo;

            // Called after the info is registered, so an override can fill it in place.
            GetNewValues(chunkEntry, baseModificationInfo);

            if (_importOptions.AllowCreate)
            {
                ModelController.UpdateNewEntityStatus(baseModificationInfo);
                newSaperaEntities.Add(chunkEntry);
            }
            else
            {
                ModelController.AddSkipped(baseModificationInfo);
            }
        }

        // A compare-only run stops after the statuses and persists nothing.
        if (onlyCompare) return;

        var beforePersistResult = BeforePersist(newSaperaEntities);
        if (!beforePersistResult.IsSuccess)
        {
            foreach (var ex in beforePersistResult.Errors)
                Error($"Before persist: {ex.ErrorCode}: {ex.Message}");
        }
        else
        {
            ProcessNewEntities(newSaperaEntities, failedToBeCreated);
        }

        // Runs whether BeforePersist succeeded or not.
        AfterPersist();
    }

    /// <summary>
    /// Persists new rows in groups of PersistBatchSize and turns each per-identifier result into a
    /// persisted or error status.
    /// </summary>
    private void ProcessNewEntities(HashSet<TSource> newSaperaEntities, List<string> failedToBeCreated)
    {
        foreach (var persistChunk in newSaperaEntities.Split(PersistBatchSize))
        {
            ThrowIfCancelRequest(Model.CancellationToken);
            var items = persistChunk.ToList();

            // Counted before the persist, so rows in a group that throws are still counted.
            _processedCount += items.Count;

            Model.Information = Resource.StatusSavingNewEntries;

            Dictionary<string, OperationResult> results;
            try
            {
                // When PersistNew throws, the whole group is recorded as one error and skipped;
                // its rows keep the "new" status set earlier.
                results = PersistNew(items.ToList());
            }
            catch (Exception exception)
            {
                ModelController.AddError(exception);
                continue;
            }

            Model.Information = Resource.StatusSavingNewEntriesEllipsis;
            foreach (var saperaResult in results)
            {
                var identifier = saperaResult.Key;

                if (saperaResult.Value.IsSuccess)
                {
                    // The indexer throws KeyNotFoundException if PersistNew returns a key that was
                    // not registered for this batch.
                    var baseModificationInfo = _currentModificationInfos[identifier];
                    foreach (var warning in saperaResult.Value.Warnings)
                        baseModificationInfo.AddWarning(warning);

                    ModelController.UpdatePersistedEntityStatus(baseModificationInfo, saperaResult.Value.Skipped);
                }
                else
                {
                    var baseModificationInfo = _currentModificationInfos[identifier];
                    foreach (var error in saperaResult.Value.Errors) baseModificationInfo.AddError(error.Message);

                    ModelController.UpdateErrorEntityStatus(_currentModificationInfos[identifier],
                        string.Join(",",
                            saperaResult.Value.Errors.ToList(e => e.Message + " " + e.Data)));
                    failedToBeCreated.Add(identifier);
                }

                LogWarningsAndInfos(saperaResult.Value, identifier);
                LogTiming(_processedCount);
            }
        }
    }

    /// <summary>
    /// Gives every pre-aggregation identifier an unchanged status. Only the first carries no
    /// message, and the rest note that the first row in the group handled them. The info's
    /// Identifier ends up as the last identifier.
    /// </summary>
    private void AddAsUnchanged(TSource src, TBaseModificationInfo modificationInfo, TDestination dest)
    {
        var first = true;
        foreach (var identifier in GetSourceIdentifiersBeforeAggregation(src))
        {
            modificationInfo.Identifier = identifier;
            modificationInfo.AdditionalMessage = first ? "" : "Handled in first row in group";
            ModelController.UpdateUnchangedEntityStatus(modificationInfo);
            first = false;
        }
        Logger.Debug($"{GetDestinationIdentifier(dest)} is unchanged. Modification: {modificationInfo} ");
    }

    /// <summary>
    /// Reports every pre-aggregation identifier as modified, then pairs source and destination
    /// under the identifier and stores the info under the destination instance. Both Add calls
    /// throw on a repeated key, which the _processedIdentifiers check in the caller prevents.
    /// </summary>
    private void AddAsModified(TSource src, TBaseModificationInfo modificationInfo,
        Dictionary<string, SourceDestinationMap<TSource, TDestination>> saperaEntities, string identifier,
        TDestination dest, Dictionary<TDestination, TBaseModificationInfo> modifications, string modifiedText)
    {
        var first = true;
        foreach (var identifierVal in GetSourceIdentifiersBeforeAggregation(src))
        {
            modificationInfo.Identifier = identifierVal;
            modificationInfo.AdditionalMessage = first ? "" : "Handled in first row in group";
            ModelController.UpdateModifiedEntityStatus(modificationInfo, modifiedText);
            first = false;
        }

        saperaEntities.Add(identifier, new SourceDestinationMap<TSource, TDestination>
            { Source = src, Destination = dest });
        modifications.Add(dest, modificationInfo);
    }

    /// <summary>
    /// Turns each identifier's errors and warnings into "identifier: a,b" lines in the model's
    /// lists.
    /// </summary>
    private void StoreCurrentWarningAndErrorsForSummaryFile()
    {
        foreach (var val in _currentModificationInfos.Values)
        {
            foreach (var keyValuePair in val.Errors)
                Model.Errors.Add(keyValuePair.Key + ": " + string.Join(",", keyValuePair.Value));

            foreach (var keyValuePair in val.Warnings)
                Model.Warnings.Add(keyValuePair.Key + ": " + string.Join(",", keyValuePair.Value));
        }
    }

    /// <summary>
    /// Can run several times in one run: after the last batch, on cancellation and in the final
    /// block. Exceptions from disposing are ignored.
    /// </summary>
    protected virtual void CloseConnection()
    {
        try
        {
            _oleDbDataRetriever?.Dispose();
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Closes the reader before throwing OperationCanceledException, so a cancelled run does not
    /// keep the source open.
    /// </summary>
    protected void ThrowIfCancelRequest(CancellationToken cancellationToken)
    {
        if (!cancellationToken.IsCancellationRequested) return;
        Info("Stopped on user request");
        CloseConnection();
        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Warnings go to the log as warnings with the identifier and " update warning: "; infos go
    /// through Info.
    /// </summary>
    private void LogWarningsAndInfos(OperationResult operationResult, string identifier)
    {
        foreach (var warning in operationResult.Warnings.Select(warning =>
                     identifier + " update warning: " + warning))
            Logger.Warn(warning);

        foreach (var info in operationResult.Info.Select(info => identifier + " " + info))
            Info(info);
    }

    /// <summary>
    /// Writes at most one progress line per change of ten-second group. Example: elapsed seconds 27
    /// gives group (27 - 7) / 10 = 2, and nothing more is logged while the group stays 2.
    /// </summary>
    private void LogTiming(long processedCount)
    {
        var elapsedSeconds = _stopWatch.Elapsed.Seconds;
        var secGroup = (elapsedSeconds - elapsedSeconds % 10) / 10;
        if (secGroup == _previousLoggedSecGroup) return; // do not spam logs
        if (_previewsElapsedSeconds == elapsedSeconds) return; // do not spam logs

        _previousLoggedSecGroup = secGroup;

        // The average is the timer's total milliseconds divided by rows processed, and 0 before
        // any row is processed.
        var avgMilliSecPerProcess = processedCount > 0 ? (decimal)_stopWatch.ElapsedMilliseconds / processedCount : 0m;
        // Format time as hh:mm:ss:fff
        TimeSpan t = TimeSpan.FromMilliseconds(_stopWatch.ElapsedMilliseconds);
        var individualTime = $"{t.Hours:D2}h:{t.Minutes:D2}m:{t.Seconds:D2}s:{t.Milliseconds:D3}ms";

        _previewsElapsedSeconds = elapsedSeconds;
        Logger.Debug(
            $"====>>> Processed {processedCount} in {individualTime} secs. Avg {Math.Round(avgMilliSecPerProcess, 0)} ms. ");
    }

    /// <summary>
    /// Fetches the destinations for the given identifiers and logs how long the fetch took and how
    /// many came back.
    /// </summary>
    private IList<TDestination> GetDestinationListInternal(HashSet<string> identifiers)
    {
        const string logMessage = "GetDestinationList";
        var now = StartStopWatch();
        var list = GetDestinationList(identifiers);
        LogTiming(now, list.Count, logMessage);
        return list;
    }

    /// <summary>
    /// Reads one source batch and reports the rows that the reader could not process. Any exception
    /// is reported and rethrown, which ends the run.
    /// </summary>
    private Dictionary<string, TSource> GetSourceListInternal(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        const string logMessage = "GetSourceList";
        var now = StartStopWatch();
        try
        {
            // Handle entities with invalid identifiers by recording them with modified info
            OleDbDataReaderExtensions.ModelController.Value = ModelController;
            // The shared ModelController.Value is set first so that reader extensions can record
            // rows with invalid identifiers.
            var list = GetSourceList(out moreRows, allIdentifiersInSource);

            if (_debugEnabled)
            {
                Logger.Info($"IsDebugLog enabled: {_debugEnabled}");
                Logger.Info("Result from GetSourceList. START.");
                foreach (var keyVal in list)
                    Logger.Info(keyVal);
                Logger.Info("Result from GetSourceList. END.");
            }

            // Rows the reader rejected are counted as skipped "Validation error"; new values are
            // collected only for rows whose identifier is not null.
            foreach (var entity in _oleDbDataRetriever.NotProcessedEntities)
            {
                var modificationInfo = new TBaseModificationInfo
                    { Identifier = GetSourceIdentifier(entity), ImportOptions = _importOptions };
                if (GetSourceIdentifier(entity) != null) GetNewValues(entity, modificationInfo);
                ModelController.SelectedAction.IncrementSkippedCount(modificationInfo, "Validation error");
            }

            LogTiming(now, list.Count, logMessage);
            return list;
        }
        catch (Exception e)
        {
            Error($"GetSourceList failed: {e}");
            throw;
        }
    }

    /// <summary>
    /// Returns a new stopwatch that is already running, for timing a single fetch.
    /// </summary>
    private static Stopwatch StartStopWatch()
    {
        var now = new Stopwatch();
        now.Start();
        return now;
    }

    /// <summary>
    /// Stops the given watch and logs and shows one timing line with the running total for that
    /// label. Example: a first GetSourceList of 100 rows shows total 100, and a next one of 50
    /// shows 150.
    /// </summary>
    private void LogTiming(Stopwatch stopWatch, int fetchedCount, string logMessage, int? remainingCount = null)
    {
        // On the first call for a label the total starts at 0; totalSoFar is 0 in that case.
        if (!_totalFetched.TryGetValue(logMessage, out var totalSoFar))
            _totalFetched.TryAdd(logMessage, 0);

        stopWatch.Stop();
        var entityName = typeof(TSource).Name;
        var elapsedMs = stopWatch.ElapsedMilliseconds;
        var avgMs = fetchedCount == 0 ? 0m : (decimal)elapsedMs / fetchedCount;
        var opLabel = BuildOpLabel(logMessage);
        // An empty fetch uses the shorter format with the entity type and elapsed milliseconds.
        var infoLine = fetchedCount <= 0
            ? string.Format(Resource.FetchTimingEmptyFormat, opLabel, entityName, elapsedMs)
            : string.Format(Resource.FetchTimingFormat, opLabel, fetchedCount,
                FormatSeconds(elapsedMs), FormatAvgMs(avgMs), totalSoFar + fetchedCount);
        Info(infoLine);
        Model.Information = infoLine;

        // The remaining-time estimate is the average milliseconds times the remaining count.
        if (remainingCount.HasValue)
            Info(string.Format(Resource.FetchRemainingFormat, opLabel, remainingCount.Value,
                FormatSeconds((long)(avgMs * remainingCount.Value))));
        // Saves the new total only when the stored value is still totalSoFar.
        _totalFetched.TryUpdate(logMessage, totalSoFar + fetchedCount, totalSoFar);
    }

    /// <summary>
    /// Pads the localized operation name to the longer of the two operation names so that timings
    /// line up, then appends the action's localized name when one is available. Example: with the
    /// fallback names, the width is 18, from "GetDestinationList".
    /// </summary>
    private string BuildOpLabel(string logMessage)
    {
        var rm = Resource.ResourceManager;
        // Padding aligns times into the column, to see progress
        var opKeyPaddedWidth = Math.Max((rm.GetString("Op_GetSourceList") ?? "GetSourceList").Length, (rm.GetString("Op_GetDestinationList") ?? "GetDestinationList").Length);
        var padded = (rm.GetString("Op_" + logMessage) ?? logMessage).PadRight(opKeyPaddedWidth);

        var entitiesList = TryGetImportedEntityName();
        return string.IsNullOrWhiteSpace(entitiesList)
            ? padded
            : padded + " (" + entitiesList + ")";
    }

    /// <summary>
    ///     Gets a localized name for the Entity that is imported; matches what UI shows user
    /// </summary>
    /// <returns>Localized name of the selected action, or an empty string</returns>
    private string TryGetImportedEntityName()
    {
        // Any failure while getting the localized name gives an empty name, so logging never ends
        // the run.
        try
        {
            return ModelController?.SelectedAction?.GetLocalizedActionName() ?? "";
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Under ten seconds keeps up to two decimals, as 1234 ms gives "1.23"; from ten seconds on it
    /// rounds to a whole number, as 12600 ms gives "13".
    /// </summary>
    private static string FormatSeconds(long milliseconds)
    {
        var seconds = (decimal)milliseconds / 1_000;
        return seconds < 10 ? seconds.ToString("0.##") : Math.Round(seconds).ToString("0");
    }

    /// <summary>
    /// Under 1 ms keeps up to two decimals, as 0.456 gives "0.46"; from 1 ms on it rounds to a
    /// whole number, as 12.4 gives "12".
    /// </summary>
    private static string FormatAvgMs(decimal avgMs)
    {
        return avgMs < 1 ? avgMs.ToString("0.##") : Math.Round(avgMs).ToString("0");
    }
}
