using System.Text.Json;
using System.Text.Json.Serialization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// The ledger of already-calculated Danløn worklogs. Every written batch is appended as a
/// revision to the global <c>EventLog</c> service. Reading it back is <see cref="LoadBatches"/>.
/// </summary>
public class DanloenLedger
{
    /// <summary>The event-log type of the Danløn ledger records.</summary>
    private const string EventType = "DanloenPayPartsLedger";

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = false,
    };

    private readonly IEventLogApiServiceClient _eventLogApi;

    public DanloenLedger(IEventLogApiServiceClient eventLogApi)
    {
        _eventLogApi = eventLogApi;
    }

    /// <summary>
    /// All batches for a company, oldest revision first, with voided batches removed. Only a
    /// void entry may remove a batch - a new revision of the same period stacks on top of the
    /// old output instead of replacing it.
    /// </summary>
    public IList<DanloenLedgerBatch> LoadBatches(string companyId)
    {
        var eventLogRecords = EntityByPageRetriever.GetByPages<GetEventLogRecordPageRequest, EventLogRecord>(
            args => new GetEventLogRecordPageRequest
            {
                TypePattern = EventType.ToOptional(),
                SortInfo = new List<EventLogRecordSortInfo>(1)
                {
                    new()
                    {
                        // Records come sorted by creation time here, but the fold order below is
                        // by record id.
                        Property = EventLogRecordSortProperty.CreatedAt,
                        SortDirection = SortDirection.Ascending
                    }
                },
                Count = args.Count,
                Offset = args.Offset
            },
            request => _eventLogApi.GetEventLogRecordPage(request).UnwrapValue());

        var batches = new List<DanloenLedgerBatch>();
        var voided = new HashSet<string>();

        // Subject is matched by substring only to narrow the set; the batch's own CompanyId is
        // checked again below, so a company id that is a prefix of another does not pull in its
        // batches.
        foreach (var eventLogRecord in eventLogRecords
                     .Where(it => it.Type == EventType && it.Subject.Contains(companyId, StringComparison.Ordinal))
                     .OrderBy(it => it.Id))
        {
            var document = JsonSerializer.Deserialize<LedgerDocument>(
                _eventLogApi
                    .GetEventLogRecordContent(new GetEventLogRecordContentRequest { EventLogRecordId = eventLogRecord.Id })
                    .UnwrapGetResultValue().Content,
                JsonOptions);

            if (document is null)
            {
                // A record whose content deserializes to null stops the whole load rather than
                // being skipped, so one bad record blocks every company's ledger read.
                throw new InvalidOperationException(
                    $"Event log record {eventLogRecord.Id} is not a Danløn ledger record.");
            }

            if (document.Batch is { CompanyId: var recordCompanyId } batch && recordCompanyId == companyId)
            {
                batches.Add(batch);
            }

            if (document.VoidsBatchId is { } voidsBatchId)
            {
                voided.Add(voidsBatchId);
            }
        }

        // Voids are applied after all records are read, so a void removes its batch wherever it
        // sits in the log, even before the batch itself.
        return batches.Where(it => !voided.Contains(it.BatchId)).ToList();
    }

    /// <summary>Append one run's output as a new revision to the ledger.</summary>
    public void WriteBatch(int organizationalUnitId, DanloenLedgerBatch batch, string description)
    {
        Write(
            organizationalUnitId,
            $"Danløn {batch.CompanyId} {batch.PeriodFrom:yyyy-MM-dd} – {batch.PeriodTo:yyyy-MM-dd}",
            description,
            new LedgerDocument { Batch = batch });
    }

    /// <summary>
    /// Mark a batch as annulled, so a replaced period stops being counted.
    /// </summary>
    public void WriteVoid(int organizationalUnitId, DanloenLedgerBatch batch)
    {
        Write(
            organizationalUnitId,
            $"Danløn {batch.CompanyId} {batch.PeriodFrom:yyyy-MM-dd} – {batch.PeriodTo:yyyy-MM-dd} annulleret",
            $"Replaced before the payroll run: batch {batch.BatchId}",
            new LedgerDocument { VoidsBatchId = batch.BatchId });
    }

    /// <summary>
    /// Fold all batches into the paid state: for each worklog the entry of the latest batch (by
    /// revision order) that contains it. Entries with 0 minutes are taken over as well.
    /// </summary>
    public static Dictionary<int, DanloenLedgerEntry> Fold(IEnumerable<DanloenLedgerBatch> batches)
    {
        var paid = new Dictionary<int, DanloenLedgerEntry>();

        // Later batches overwrite earlier ones for the same worklog, so the input order decides
        // the result; LoadBatches returns oldest revision first, ordered by record id.
        foreach (var entry in batches.SelectMany(it => it.Worklogs))
        {
            // An entry with 0 minutes still replaces the earlier one, which is how a voided
            // payment stays recorded as paid-at-zero.
            paid[entry.WorklogId] = entry;
        }

        return paid;
    }

    /// <summary>
    /// Compare the desired state of a period with the paid state. Entries outside the period are
    /// left out on both sides - a voluntary shortening of a period must not void worklogs outside
    /// it.
    /// </summary>
    public static List<DanloenLedgerChange> ComputeChanges(
        IEnumerable<DanloenLedgerEntry> desired,
        IReadOnlyDictionary<int, DanloenLedgerEntry> paid,
        DateTime from,
        DateTime to)
    {
        // ToDictionary throws on a duplicate WorklogId, so desired must hold each worklog at most
        // once within the period.
        var desiredById = desired
            .Where(it => it.Date >= from && it.Date <= to)
            .ToDictionary(it => it.WorklogId);

        var changes = new List<DanloenLedgerChange>();

        foreach (var entry in desiredById.Values)
        {
            var previous = paid.GetValueOrDefault(entry.WorklogId);

            if (previous is null)
            {
                // A worklog never paid and desired at 0 minutes needs no payment, so it produces
                // no change.
                if (entry.Minutes != 0)
                {
                    changes.Add(new DanloenLedgerChange(entry, null));
                }

                continue;
            }

            if (!IsSamePayment(previous, entry))
            {
                changes.Add(new DanloenLedgerChange(entry, previous));
            }
        }

        // A paid worklog in the period that is no longer desired is voided with 0 minutes.
        foreach (var previous in paid.Values.Where(it => it.Date >= from && it.Date <= to && it.Minutes != 0 && !desiredById.ContainsKey(it.WorklogId)))
        {
            // The void keeps date, employee and code of the paid entry and only zeroes the
            // minutes, e.g. a paid 90 minutes becomes a change to 0 with the 90-minute entry as
            // Previous.
            changes.Add(new DanloenLedgerChange(previous with { Minutes = 0 }, previous));
        }

        return changes;
    }

    private static bool IsSamePayment(DanloenLedgerEntry previous, DanloenLedgerEntry entry)
    {
        // Codes compare case-insensitively, so a change only in code casing is not treated as a
        // new payment; the date is not compared, so moving a worklog within the period alone gives
        // no change.
        return previous.Minutes == entry.Minutes
               && previous.EmployeeId == entry.EmployeeId
               && string.Equals(previous.Code, entry.Code, StringComparison.OrdinalIgnoreCase);
    }

    private void Write(int organizationalUnitId, string subject, string description, LedgerDocument document)
    {
        _eventLogApi.CreateEventLogRecord(new CreateEventLogRecordCommand
            {
                OrganizationalUnitId = organizationalUnitId == 0 ? null : organizationalUnitId.ToOptional(),
                Type = EventType,
                Subject = subject,
                Description = description.ToOptional(),
                Content = JsonSerializer.Serialize(document, JsonOptions).ToOptional()
            })
            .EnsureSuccess();
    }

    private class LedgerDocument
    {
        [JsonPropertyName("batch")]
        public DanloenLedgerBatch? Batch { get; init; }

        [JsonPropertyName("voidsBatchId")]
        public string? VoidsBatchId { get; init; }

        /// <summary>
        /// Version is written with every document but not read back, so older and newer documents
        /// load the same way.
        /// </summary>
        [JsonPropertyName("version")]
        public int Version { get; init; } = 1;
    }
}
