/*
 * Reads rows from a file data source lazily and turns each into a new TResult through a
 * caller-supplied callback, returning the results in chunks across repeated Process calls. The
 * first call opens the stream, resolves the step's mappings into source ordinals and settles on
 * one cancellation token. Later calls resume the same enumerator, and the row-skip counter carries
 * over from call to call. The stream is disposed at end of file, on cancellation or on a read
 * error, and after that Process returns empty lists.
 */
using System.Data;
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.OleDbConnector;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Streams rows from a file (CSV / Excel / XML / fixed width) and yields manual-mapped entities.
/// </summary>
public sealed class FileDataRetriever<TResult> : IDataRetriever<TResult>, IDisposable
  where TResult : new()
{
  private readonly ModelController _modelController;
  private readonly IFileDataSource _dataSource;
  private readonly int _skipNumberOfRows;
  private readonly int? _chunkSize;

  private Model Model => _modelController.Model;
  /// <summary>
  /// Counts every row read, skipped or not, across all calls. With skip=2, rows 1 and 2 see values
  /// 0 and 1 (both below 2) and are skipped, and row 3 is the first one mapped.
  /// </summary>
  private int _seenAcrossCalls;
  private const int HeartbeatEveryNRows = 100;

  private IReadOnlyList<MappedColumn>? _mappedColumns;
  private IEnumerator<IDataRecord>? _enumerator;

  private CancellationTokenSource? _linkedTokenSource;
  private CancellationToken _streamToken;

  private bool _streamInitialized;
  private bool _streamCompleted;

  /// <summary>
  /// Replaced on every call, so it only holds entities the callback rejected during the most recent
  /// Process.
  /// </summary>
  public IReadOnlyCollection<TResult> NotProcessedEntities { get; private set; } = Array.Empty<TResult>();

  public FileDataRetriever(ModelController modelController, IFileDataSource dataSource,
    int skipNumberOfRows = 0, int? chunkSize = null)
  {
    _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
    _dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
    _skipNumberOfRows = skipNumberOfRows;
    _chunkSize = chunkSize;
  }

  /// <summary>
  /// moreRows is true whenever this call read at least one row, even if it also reached the end.
  /// The caller therefore makes one more call, which returns empty with moreRows false.
  /// </summary>
  public List<TResult> Process(ProcessRecord<TResult> processRecord, out bool moreRows)
  {
    if (processRecord == null)
      throw new ArgumentNullException(nameof(processRecord));

    moreRows = false;

    var toReturn = new List<TResult>();
    var notProcessedEntities = new HashSet<TResult>();

    if (_streamCompleted)
    {
      Model.Logger.Debug($"[FileDataRetriever:{Model.OpId}] Process() called after EOF; nothing more to read.");
      NotProcessedEntities = Array.Empty<TResult>();
      return toReturn;
    }

    EnsureStreamInitialized();

    if (_enumerator == null || _mappedColumns == null)
    {
      Model.Logger.Error($"[FileDataRetriever:{Model.OpId}] Stream not initialized.");
      NotProcessedEntities = Array.Empty<TResult>();
      return toReturn;
    }

    int producedThisCall = 0;
    int seenThisCall = 0;
    bool hasAnyRow = false;

    WatchdogRunner.Heartbeat(Model.OpId);

    try
    {
      while (true)
      {
        if (!_enumerator.MoveNext())
        {
          _streamCompleted = true;
          SafeDisposeStream();
          break;
        }

        hasAnyRow = true;

        // With the default of 100, this heartbeats at the 100th, 200th and later rows of this
        // call, skipped rows included.
        if (++seenThisCall % HeartbeatEveryNRows == 0)
          WatchdogRunner.Heartbeat(Model.OpId);

        if (_seenAcrossCalls++ < _skipNumberOfRows)
        {
          if (_streamToken.CanBeCanceled)
            _streamToken.ThrowIfCancellationRequested();
          continue;
        }

        // Some data sources reuse one record object and overwrite it for each row, so the callback
        // must read its values before the next MoveNext.
        var record = new MappedDataRecord(_enumerator.Current, _mappedColumns);
        var entity = new TResult();

        try
        {
          if (processRecord(record, entity))
            toReturn.Add(entity);
          else
            notProcessedEntities.Add(entity);
        }
        catch (Exception exception)
        {
          Model.IncrementErrorCount();
          Model.AddError(exception);
        }

        producedThisCall++;

        // With chunkSize 500, the loop stops after 500 attempted entities and leaves the
        // enumerator where it is for the next call. A null chunk size reads to the end.
        if (_chunkSize.HasValue && producedThisCall >= _chunkSize.Value)
        {
          Model.Logger.Debug($"[FileDataRetriever:{Model.OpId}] Chunk limit reached. produced={producedThisCall}, chunkSize={_chunkSize}. Keeping stream open.");
          break;
        }

        if (_streamToken.CanBeCanceled)
          _streamToken.ThrowIfCancellationRequested();
      }
    }
    catch (OperationCanceledException)
    {
      Model.Logger.Warn($"[FileDataRetriever:{Model.OpId}] Cancellation observed during streaming. Stream will be disposed.");
      SafeDisposeStream();
      _streamCompleted = true;
      throw;
    }
    catch (Exception exception)
    {
      Model.Logger.Error($"[FileDataRetriever:{Model.OpId}] Exception while streaming: {exception.Message}");
      Model.AddError(exception);
      SafeDisposeStream();
      _streamCompleted = true;
    }

    WatchdogRunner.Heartbeat(Model.OpId);

    NotProcessedEntities = notProcessedEntities;
    moreRows = hasAnyRow;

    Model.Logger.Debug($"[FileDataRetriever:{Model.OpId}] Process() returning. producedThisCall={producedThisCall}, moreRows={moreRows}, totalSeen={_seenAcrossCalls}, completed={_streamCompleted}");
    return toReturn;
  }

  private void EnsureStreamInitialized()
  {
    if (_streamInitialized) return;

    _streamToken = GetEffectiveToken();

    _mappedColumns = BuildMappedColumns();

    Model.Logger.Debug($"[FileDataRetriever:{Model.OpId}] Opening file stream (lazy). skip={_skipNumberOfRows}, chunkSize={_chunkSize?.ToString() ?? "∞"}, mappedColumns={_mappedColumns.Count}");

    _enumerator = _dataSource.StreamRows(_streamToken).GetEnumerator();

    _streamInitialized = true;

    WatchdogRunner.Heartbeat(Model.OpId);
  }

  private IReadOnlyList<MappedColumn> BuildMappedColumns()
  {
    return MappedColumnBuilder.Build(
      Model.Settings.ActiveStepSettings.DestinationSourceMappings,
      _dataSource.GetColumns(),
      sourceColumn => Model.Logger.Warn($"[FileDataRetriever:{Model.OpId}] Mapped source column '{sourceColumn}' not found in file; skipping."));
  }

  public void Dispose() => SafeDisposeStream();

  /// <summary>
  /// Each disposal step swallows its own exception so that one failure doesn't stop the rest.
  /// _streamCompleted is left untouched here.
  /// </summary>
  private void SafeDisposeStream()
  {
    try { _enumerator?.Dispose(); } catch { }
    _enumerator = null;

    try { _dataSource.Dispose(); } catch { }

    try { _linkedTokenSource?.Dispose(); } catch { }
    _linkedTokenSource = null;

    _streamInitialized = false;
  }

  /// <summary>
  /// Links the watchdog token and the model token only when both can be cancelled. The linked
  /// source is kept in a field so that SafeDisposeStream can release it. If anything throws, this
  /// falls back to the model's token alone.
  /// </summary>
  private CancellationToken GetEffectiveToken()
  {
    try
    {
      var tokens = new List<CancellationToken>(2);

      var wd = WatchdogRunner.CurrentToken;
      if (wd.CanBeCanceled) tokens.Add(wd);

      var modelToken = Model?.CancellationToken ?? CancellationToken.None;
      if (modelToken.CanBeCanceled) tokens.Add(modelToken);

      if (tokens.Count == 0) return CancellationToken.None;
      if (tokens.Count == 1) return tokens[0];

      _linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(tokens.ToArray());
      return _linkedTokenSource.Token;
    }
    catch
    {
      return Model?.CancellationToken ?? CancellationToken.None;
    }
  }
}
