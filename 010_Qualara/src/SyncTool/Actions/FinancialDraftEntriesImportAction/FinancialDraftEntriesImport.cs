using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.Security.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction
{
    public class FinancialDraftEntriesImport : BaseEntityImportV2<ExternalDraftEntry, DraftEntryExt, BaseModificationInfo, FinancialDraftEntriesImportOptions>
    {
        private readonly IActorApiServiceClient _actorsClient;
        private readonly IDraftApiServiceClient _draftClient;
        private readonly IDraftEntryApiServiceClient _draftEntryClient;
        private Draft _draft;
        private Dictionary<int, FinancialAccount> _financialAccounts; // key  is Account.Number
        private Dictionary<string, int> _vatTypeIdsByCode;
        private int? _appendixNo = null;
        private readonly IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
        private Dictionary<string, int> _organizationalUnitsDisplayNameIdMap;
        private readonly IProductInstanceApiServiceClient _productInstanceClient;

        // Entries are added in chunks of this many per call: fewer round trips, but a bad mapping
        // only makes the chunk it is in fail.
        private const int EntriesPerCall = 100;

        // How many chunks Sapera may refuse in a row before the rest of the run adds its entries
        // one by one: a chunk adds its entries atomically per the draft API, so a bad mapping is
        // refused whole - but one unlucky chunk is not a bad mapping.
        private const int BulkFailuresBeforeOneByOne = 3;
        private readonly HashSet<string> _unknownVatTypeCodes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        // Actor id per identifier and role - the Debtor roles (customers) by themselves and the
        // Creditor roles (suppliers) by themselves; one GetActorsByIdentifier over all identifiers
        // could return the wrong role's actor when a number belongs to a customer and a supplier
        private readonly Dictionary<string, int> _debtorActorCache = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _creditorActorCache = new Dictionary<string, int>();
        // Counts of rows whose references are missing, summed over all chunks of the source
        private int _rowsChecked;
        private int _rowsWithoutAccount;
        private int _rowsWithoutContraAccount;
        private int _rowsWithoutActor;
        // Product instance (machine) the entries refer to, by identifier -> (instance id, serial number):
        // many rows share a machine and there can be thousands of entries
        private readonly Dictionary<string, (int Id, string SerialNumber)> _productInstances = new Dictionary<string, (int, string)>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _unknownProductInstances = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _previousAlternativeAppendixNoMappedToAppendixNo = new Dictionary<string, int>(); // AltAppendixNo returned for next Apendix no if same as previous entry
        // Resuming a stopped run in the draft that got part of it
        private bool _checkedForEarlierRun;
        private string _resumeVoucher;      // the voucher the run left in its last appendix
        private int _resumeAppendixNo;
        private int _resumeEntriesLeft;     // its entries the draft already has; rows of it are skipped until those run out
        private int _skippedRows;
        private readonly HashSet<string> _skippedVouchers = new HashSet<string>(); // vouchers whose draft-found appendix no isn't known yet - look it up before using it
        // Entries are read back one appendix page at a time
        private const int ResumePageSize = 100;
        // Chunks Sapera refused in a row - the rest of the run adds its entries one by one
        private int _bulkFailures;
        // Appendix numbers are taken from a cursor that follows the numbers already in the draft,
        // one per source group
        private int? _nextAppendixNo;

        public FinancialDraftEntriesImport(ModelController modelController, FinancialDraftEntriesImportOptions baseImportOptions) : base(modelController, baseImportOptions)
        {
            _draftClient = AppContainer.Resolve<IDraftApiServiceClient>();
            _draftEntryClient = AppContainer.Resolve<IDraftEntryApiServiceClient>();
            _actorsClient = AppContainer.Resolve<IActorApiServiceClient>();
            _productInstanceClient = AppContainer.Resolve<IProductInstanceApiServiceClient>();
            _organizationalUnitApiServiceClient = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
            _chunkSize = EntriesPerCall;
        }

        // Entries are added by chunk, so 100 per read/persist batch
        protected override int PersistBatchSize => _chunkSize;

        protected override void Init()
        {
            base.Init();

            _organizationalUnitsDisplayNameIdMap = _organizationalUnitApiServiceClient
                .GetOrganizationalUnits(new GetOrganizationalUnitsRequest { IncludeArchived = false.ToOptional() })
                .UnwrapValue().ToDictionary(ou => ou.DisplayName, ou => ou.Id);

            // Each import object is fresh, but reset the caches so a re-run that reuses
            // the import object doesn't hit stale actor references from a previous run
            _debtorActorCache.Clear();
            _creditorActorCache.Clear();

            // no paging here: fetched once per import at Init, not per batch

            IFinancialAccountApiServiceClient financialAccountClient = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
            // org unit scope from the import options
            _financialAccounts = financialAccountClient.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(OrganizationalUnitId) })
                .UnwrapValues().Where(fa => !fa.IsDeleted).ToDictionary(fa => fa.Number, fa => fa);

            IVatTypeApiServiceClient vatTypeApiServiceClient = AppContainer.Resolve<IVatTypeApiServiceClient>();
            // org unit scope from the import options
            _vatTypeIdsByCode = vatTypeApiServiceClient.GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = Optional.New(OrganizationalUnitId) })
                .UnwrapValue().Where(vt => !string.IsNullOrWhiteSpace(vt.Code))
                .GroupBy(vt => vt.Code.Trim(), StringComparer.InvariantCultureIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First().Id, StringComparer.InvariantCultureIgnoreCase);
            _unknownVatTypeCodes.Clear(); // tracked per import; GetSourceList can run again in continuous-sync mode

            List<Draft> drafts = _draftClient.GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue().Where(d => d.Identifier == _importOptions.DraftIdentifier).ToList();

            // If only one draft has the identifier, it is used whatever its unit. With several,
            // exactly one must belong to this import's unit, or SingleOrDefault throws.
            _draft = drafts.Count == 1 ? drafts.Single() : drafts.SingleOrDefault(d => d.OrganizationalUnitId.HasValue && d.OrganizationalUnitId.Value == OrganizationalUnitId);

            if (_draft == null)
            {
                throw new Exception($"Cannot find draft with Identifier {_importOptions.DraftIdentifier}");
            }
        }

        protected override Dictionary<string, ExternalDraftEntry> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            List<string> nonExistingFinancialAccounts = new List<string>();

            // The mapper adds to nonExistingFinancialAccounts while rows are read, so the check
            // below sees every unknown account of this chunk.
            List<ExternalDraftEntry> financialSourceData = _oleDbDataRetriever.Process(MapFinancialSourceData, out moreRows);

            financialSourceData = RemoveDuplicates(financialSourceData, allIdentifiersInSource);

            if (nonExistingFinancialAccounts.Any() && !_importOptions.IgnoreNonFinancialAccounts)
            {
                throw new Exception(string.Join(Environment.NewLine, nonExistingFinancialAccounts));
            }

            List<string> debtorsIdentifiers = financialSourceData.Where(res => GetEntryKind(res.Kind) == EntryKind.Debtor && !string.IsNullOrEmpty(res.ActorIdentifier))
                .Select(res => res.ActorIdentifier).Distinct().ToList();
            List<string> creditorIdentifiers = financialSourceData.Where(res => GetEntryKind(res.Kind) == EntryKind.Creditor && !string.IsNullOrEmpty(res.ActorIdentifier))
                .Select(res => res.ActorIdentifier).Distinct().ToList();

            FetchProductInstances(financialSourceData);

            IList<KeyedResult<string, Actor>> debtorsResult = FetchActors(debtorsIdentifiers, "Customer");
            IList<KeyedResult<string, Actor>> creditorsResult = FetchActors(creditorIdentifiers, "Supplier");

            // The caches are rebuilt per source chunk and hold only this chunk's identifiers.
            _debtorActorCache.Clear();
            _creditorActorCache.Clear();
            foreach (IList<KeyedResult<string, Actor>> roleIdentifiersToActorsMap in new[] { debtorsResult, creditorsResult })
            {
                // ReferenceEquals tells the two lists apart, even when both are empty.
                Dictionary<string, int> actorCache = ReferenceEquals(roleIdentifiersToActorsMap, debtorsResult) ? _debtorActorCache : _creditorActorCache;
                foreach (KeyedResult<string, Actor> keyedResult in roleIdentifiersToActorsMap)
                {
                    Actor actor = keyedResult.ResultCode == GetResultCode.Success ? keyedResult.UnwrapValue() : null;
                    if (actor == null)
                    {
                        continue;
                    }

                    // A second result for the same identifier and role keeps the first id. A
                    // different id is reported as a warning, not an error.
                    if (actorCache.TryGetValue(keyedResult.Key, out int existingId))
                    {
                        //if I already have another actor with same identifier and role -> Critical
                        if (actor.Id != existingId)
                        {
                            Model.Warnings.Add($"Actor {keyedResult.Key} already exists with different id (current id {existingId} new id {actor.Id}");
                        }

                        continue;
                    }

                    actorCache.Add(keyedResult.Key, actor.Id);
                }
            }

            CountMissingReferences(financialSourceData, nonExistingFinancialAccounts.Count, moreRows);

            // Rows are ordered by appendix number so rows of one appendix arrive together. Rows
            // without one (null) sort first.
            return financialSourceData.OrderBy(de => de.AppendixNo).ToDictionary(de => de.Id.ToString(), de => de);


            bool MapFinancialSourceData(IDataRecord reader, ExternalDraftEntry draftEntry)
            {
                draftEntry.Id = reader.GetIntOrDefault("Id");
                draftEntry.FinancialDate = reader.GetDateTimeOrDefault("FinancialDate");
                draftEntry.DueDate = reader.GetDateTimeOrNull("DueDate");
                draftEntry.AppendixNo = reader.GetIntOrNull("AppendixNo");
                draftEntry.AltAppendixNo = reader.GetStringOrNull("AltAppendixNo");
                draftEntry.Description = reader.GetStringOrNull("Description") ?? "n/a";
                draftEntry.Amount = reader.GetDecimalOrDefault("Amount");
                draftEntry.Kind = reader.GetStringOrNull("Kind");
                draftEntry.AccountNumber = reader.GetIntOrDefault("AccountNumber");
                draftEntry.ActorIdentifier = reader.GetStringOrNull("ActorIdentifier");

                // A missing kind becomes debtor when an actor is given and financial otherwise. An
                // actor number without a kind is therefore always looked up as a customer.
                if (string.IsNullOrEmpty(draftEntry.Kind))
                {
                    if (!string.IsNullOrEmpty(draftEntry.ActorIdentifier))
                    {
                        draftEntry.Kind = "d";
                    }
                    else
                    {
                        draftEntry.Kind = "f"; //no actor specified
                    }
                }

                draftEntry.ContraAccountNumber = reader.GetIntOrNull("ContraAccount");
                draftEntry.OrganizationalUnit = reader.GetStringOrNull("OrganizationalUnit");
                draftEntry.VatType = reader.GetStringOrNull("VatType")?.Trim();
                draftEntry.ClosingEntryKind = reader.GetStringOrNull("ClosingEntryKind")?.Trim(); // file mode only; a column query's select doesn't have it
                draftEntry.ProductInstance = reader.GetStringOrNull("ProductInstance")?.Trim(); // the machine's serial number; file mode only
                draftEntry.ProductInstanceEntryKind = reader.GetStringOrNull("ProductInstanceEntryKind")?.Trim(); // file mode only
                draftEntry.InvoiceIdentifier = reader.GetStringOrNull("InvoiceIdentifier")?.Trim(); // file mode only

                // Rows with a zero amount or an unknown account are rejected here. Only the
                // unknown accounts are reported, and IgnoreNonFinancialAccounts decides whether
                // they stop the run.
                bool valid = draftEntry.Amount != 0;

                bool accountExists = _financialAccounts.ContainsKey(draftEntry.AccountNumber);

                if (!accountExists)
                {
                    nonExistingFinancialAccounts.Add($"Non financial account {draftEntry.AccountNumber} has amount {draftEntry.Amount} ");
                }


                return valid && accountExists;
            }

            // Batched IN lookups by identifier: unbounded identifier lists must be split (cap 100)
            IList<KeyedResult<string, Actor>> FetchActors(List<string> identifiers, string role) =>
                identifiers.Split(EntriesPerCall)
                    .SelectMany(chunk => _actorsClient
                        .GetActorsByIdentifiersCompat(
                            new GetActorsByIdentifiersRequest { Identifiers = chunk, RoleSystemName = role })
                        .UnwrapValue())
                    .ToList();
        }

        protected override IList<DraftEntryExt> GetDestinationList(HashSet<string> identifiersToFetch) => new List<DraftEntryExt>();

        protected override string GetDestinationIdentifier(DraftEntryExt dest) => dest.Id.ToString();

        protected override string GetSourceIdentifier(ExternalDraftEntry src) => src.Id.ToString();

        protected override void GetModificationInfo(ExternalDraftEntry source, DraftEntryExt destination, BaseModificationInfo baseModificationInfo)
        {
        }

        // Source kind (used for `Kind` column): f[inance], d[ebtor], c[reditor].
        private static EntryKind GetEntryKind(string kind)
        {
            if (kind == null)
            {
                return EntryKind.Financial; // no kind: default to financial
            }

            // Matching ignores case and surrounding spaces, and an unknown kind throws. k counts
            // as creditor along with c.
            switch (kind.Trim().ToLowerInvariant())
            {
                case "f":
                case "financial":
                case "finance":
                case "finans":
                case "gl":
                    return EntryKind.Financial;
                case "d":
                case "debtor":
                case "debitor":
                case "customer":
                case "kunde":
                    return EntryKind.Debtor;
                case "c":
                case "k":
                case "creditor":
                case "supplier":
                case "vendor":
                case "kreditor":
                case "leverandør":
                    return EntryKind.Creditor;
                default:
                    // This throws while the row is being mapped or persisted, so one bad kind
                    // stops that batch.
                    throw new Exception($"Entry kind {kind} not supported. Use f, d or c for financial, debtor or creditor");
            }
        }

        // "How far did it get": once per run, asks the draft whether it already holds entries of the
        // first voucher this run would add (same voucher, account and contra account). If so, an
        // earlier run got here and the reason to stop is returned; otherwise null.
        private string AlreadyInDraft(IList<ExternalDraftEntry> source)
        {
            // The check runs once per run, on the first row that has a voucher. Rows without a
            // voucher can't be matched in the draft, so they are passed over here.
            ExternalDraftEntry first = _checkedForEarlierRun ? null : source.FirstOrDefault(it => !string.IsNullOrWhiteSpace(it.AltAppendixNo));
            if (first == null)
            {
                return null;
            }

            _checkedForEarlierRun = true;
            int entryCount = _draftEntryClient.GetDraftEntriesPage(new GetDraftEntriesPageRequest
            {
                DraftId = Optional.New(_draft.Id),
                AlternativeAppendixNumberPattern = first.AltAppendixNo.ToOptional(),
                FinancialAccountIds = AccountIds(first.AccountNumber),
                ContraFinancialAccountIds = first.ContraAccountNumber is int contraAccountNumber ? AccountIds(contraAccountNumber) : null,
                Offset = 0,
                Count = 1,
                IncludeOverallEntryCount = true
            }).UnwrapValue().OverallEntryCount.GetValueOrDefault();

            // Only the overall count matters. Count = 1 keeps the page itself small.
            if (entryCount <= 0)
            {
                return null;
            }

            return $"The draft '{_draft.Identifier}' has {entryCount} entries of voucher {first.AltAppendixNo} already, the first one this run would add: an earlier run got here, and running again adds every row twice. Empty the draft (or use a new one) first, or set ResumeInDraft to continue the stopped run.";
        }

        // The id of the account with this number, as a filter; no filter when the account is unknown
        private Optional<IList<int>> AccountIds(int accountNumber) =>
            _financialAccounts.TryGetValue(accountNumber, out FinancialAccount account)
                ? Optional.New<IList<int>>(new List<int> { account.Id })
                : null;

        // Resuming a stopped run: pointing the import at that draft and running again would add every
        // row twice, so it asks the draft first which voucher its last appendix holds and how many of
        // its entries are there; the source's rows the draft already has are skipped.
        private void StartResume()
        {
            try
            {
                int nextAppendixNo = GetNextAppendixNumber();
                if (LastAppendixNoWithEntries(nextAppendixNo) is not int lastAppendixNumber)
                {
                    Model.StopRun($"ResumeInDraft: the draft '{_draft.Identifier}' has no entries below appendix {nextAppendixNo}, so there is nothing to resume from.");
                    return;
                }

                List<DraftEntry> entries = EntriesOfAppendix(lastAppendixNumber);

                // LastAppendixNoWithEntries has already checked this appendix. EntriesOfAppendix
                // applies a stricter filter, though, so an appendix holding only VAT, system or
                // voucherless entries would leave this list empty.
                _resumeVoucher = entries[0].AlternativeAppendixNumber;
                _resumeAppendixNo = lastAppendixNumber;
                // Only entries carrying the first entry's voucher are counted. This is how many
                // source rows of that voucher IsCreatedAlready must skip before adding resumes.
                _resumeEntriesLeft = entries.Count(it => it.AlternativeAppendixNumber == _resumeVoucher);
                Model.AddWarning($"Resuming in the draft '{_draft.Identifier}': its last voucher is {_resumeVoucher} (appendix {lastAppendixNumber}, {_resumeEntriesLeft} entries). The source's rows up to its {_resumeEntriesLeft}. row are skipped.");
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Model.StopRun($"ResumeInDraft: finding where the stopped run got to failed, so nothing is added: {ex.Message}");
            }
            finally
            {
                // This runs on every path, so a StopRun above ends the batch before PersistNew
                // adds anything.
                ThrowIfCancelRequest(Model.CancellationToken);
            }
        }

        // The highest appendix below nextAppendixNo that holds entries, found one page of numbers
        // at a time.
        private int? LastAppendixNoWithEntries(int nextAppendixNo)
        {
            for (int top = nextAppendixNo - 1; top > 0; top -= ResumePageSize)
            {
                // Pages run downward from just below the next free number, at most ResumePageSize
                // numbers each, and are never below 1. With nextAppendixNo 250, the pages are
                // 150..249, then 50..149, then 1..49, the last one 49 long because of Math.Min.
                List<int> page = Enumerable.Range(Math.Max(1, top - ResumePageSize + 1), Math.Min(ResumePageSize, top)).ToList();
                // One cheap request per page skips whole empty ranges. Only a page that has
                // entries is walked number by number, from the top down, so the first hit is the
                // highest appendix with entries.
                if (!HasEntries(page))
                {
                    continue;
                }

                for (int appendixNo = top; appendixNo >= page[0]; appendixNo--)
                {
                    if (EntriesOfAppendix(appendixNo).Count > 0)
                    {
                        return appendixNo;
                    }
                }
            }

            return null;
        }

        private bool HasEntries(IList<int> appendixNumbers) =>
            _draftEntryClient.GetDraftEntriesPage(new GetDraftEntriesPageRequest
            {
                DraftId = Optional.New(_draft.Id),
                AppendixNumbers = Optional.New(appendixNumbers),
                Offset = 0,
                Count = 1
            }).UnwrapValue().Entries.Count > 0;

        // All booking entries of an appendix - VAT, system and voucherless entries are left out.
        private List<DraftEntry> EntriesOfAppendix(int appendixNo)
        {
            List<DraftEntry> entries = new List<DraftEntry>();

            for (int offset = 0; ; offset += ResumePageSize)
            {
                IList<DraftEntry> page = _draftEntryClient.GetDraftEntriesPage(new GetDraftEntriesPageRequest
                {
                    DraftId = Optional.New(_draft.Id),
                    AppendixNumbers = Optional.New<System.Collections.Generic.IList<int>>(new List<int> { appendixNo }),
                    Offset = offset,
                    Count = ResumePageSize
                }).UnwrapValue().Entries;

                entries.AddRange(page.Where(it => !it.IsVatEntry && !it.IsSystem && !string.IsNullOrWhiteSpace(it.AlternativeAppendixNumber)));

                if (page.Count < ResumePageSize)
                {
                    return entries;
                }
            }
        }

        // If this file's voucher is what the interrupted run left in the draft, its rows are skipped
        // until that number is used up - the run carries on after its last entry.
        private bool IsCreatedAlready(ExternalDraftEntry row)
        {
            // This uses the same rounding as PersistNew's zero check, so rows the earlier run
            // dropped are not counted against _resumeEntriesLeft.
            if (Math.Round(row.Amount, 2, MidpointRounding.AwayFromZero) == 0.0m)
            {
                return true; // the run skipped these too (amount 0)
            }

            // Rows of other vouchers before the resume voucher are taken to be in the draft whole.
            // Their vouchers are remembered so that a later row of the same voucher can join the
            // existing appendix.
            if (row.AltAppendixNo != _resumeVoucher)
            {
                if (!string.IsNullOrWhiteSpace(row.AltAppendixNo))
                {
                    _skippedVouchers.Add(row.AltAppendixNo);
                }

                _skippedRows++;
                return true; // a voucher the draft already has whole
            }

            // The resume voucher is mapped to the appendix found in the draft. Once skipping ends,
            // its remaining rows then continue in that appendix instead of opening a new one.
            _previousAlternativeAppendixNoMappedToAppendixNo[_resumeVoucher] = _resumeAppendixNo;
            _skippedVouchers.Remove(_resumeVoucher);
            _resumeEntriesLeft--;
            _skippedRows++;
            if (_resumeEntriesLeft > 0)
            {
                return true;
            }

            // The last row already in the draft is still skipped. Clearing _resumeVoucher makes
            // the next row the first one added.
            Model.AddWarning($"Resumed after {_skippedRows} rows the draft has already; the run goes on after voucher {_resumeVoucher}'s last entry.");
            _resumeVoucher = null;
            return true;
        }

        // The appendix a voucher was given in the draft - read back one page, so a skip
        // costs one request however long the resumed part of the file is.
        private int? AppendixNoInDraft(string voucher)
        {
            IList<DraftEntry> entries = _draftEntryClient.GetDraftEntriesPage(new GetDraftEntriesPageRequest
            {
                DraftId = Optional.New(_draft.Id),
                AlternativeAppendixNumberPattern = voucher.ToOptional(),
                PropertiesToLoad = DraftEntryPropertiesToLoad.Appendix.ToOptional(),
                Offset = 0,
                Count = ResumePageSize
            }).UnwrapValue().Entries;

            // The pattern can match more than this voucher, so the exact number is compared. Only
            // the first page is read, which is enough to find the one appendix.
            return entries.FirstOrDefault(it => it.AlternativeAppendixNumber == voucher)?.Appendix?.AppendixNo;
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalDraftEntry> source)
        {
            Dictionary<string, OperationResult> result = new Dictionary<string, OperationResult>();
            // Without ResumeInDraft, a draft that already has this run's first voucher stops the
            // run before anything is added, so no row is added twice.
            if (AlreadyInDraft(source) is string earlierRun)
            {
                if (_importOptions.ResumeInDraft)
                {
                    StartResume();
                }
                else
                {
                    Model.StopRun(earlierRun);
                    // The cancellation check turns the stop into an exit before rows are
                    // collected.
                    ThrowIfCancelRequest(Model.CancellationToken);
                }
            }
            // Nothing else is read per source row: the draft's next appendix number comes from a
            // cursor (below) and the product instances are fetched once in GetSourceList.

            // Book what is already in the draft before this batch is added (FindsExistingRows is false,
            // and CompleteSync books once the run ends)
            BookIfNeeded(new OperationResult());

            // Collect the valid rows, then add them in chunks: one CreateDraftEntries per chunk
            // instead of a round trip per entry. A refused chunk is retried one entry at a time
            // (the API adds a request's entries atomically), so each entry still gets its own
            // success or failure; after a few refused chunks the remaining ones are written one
            // by one. Done lazily: a run where every chunk is accepted never contacts Sapera per entry.
            List<(OperationResult OperationResult, DraftEntryCreateSource Entry)> batch = new List<(OperationResult, DraftEntryCreateSource)>();
            foreach (ExternalDraftEntry entry in source)
            {
                // rows an interrupted run already added to the draft are skipped
                if (_resumeVoucher != null && IsCreatedAlready(entry))
                {
                    continue;
                }

                // Source uses 0 to indicate a missing appendix
                if (entry.AppendixNo == 0)
                {
                    entry.AppendixNo = null;
                }

                // files carry a voucher column of their own, the DB statement doesn't
                bool hasVoucherNo = !string.IsNullOrWhiteSpace(entry.AltAppendixNo);

                // the draft found this voucher's header already (a replay / a file the draft already
                // has) - look its appendix no up once, so this run's rows join the existing header
                // instead of starting a second header with the same voucher number
                if (hasVoucherNo && _skippedVouchers.Remove(entry.AltAppendixNo) &&
                    AppendixNoInDraft(entry.AltAppendixNo) is int appendixNo)
                {
                    _previousAlternativeAppendixNoMappedToAppendixNo[entry.AltAppendixNo] = appendixNo;
                }

                // A voucher seen before goes back to the appendix it was given. A new voucher
                // starts at null, so it gets a fresh number below. A row without a voucher keeps
                // the previous row's appendix.
                _appendixNo = hasVoucherNo && _previousAlternativeAppendixNoMappedToAppendixNo.TryGetValue(entry.AltAppendixNo, out int mappedAppendixNo)
                    ? mappedAppendixNo
                    : (hasVoucherNo ? null : _appendixNo); // no voucher: the draft's own next appendix number

                OperationResult operationResult = new OperationResult();
                // each appendix number used by the entries is moved forward to the next group's
                if (_importOptions.AutoIncAppendixBasedOnAltAppendixNo)
                {
                    // Only a new voucher takes a number from the cursor. The mapping is written
                    // here so the voucher's later rows, in this batch or the next, land in the
                    // same appendix.
                    _appendixNo = _appendixNo ?? TakeNextAppendixNumber();
                    if (hasVoucherNo)
                    {
                        _previousAlternativeAppendixNoMappedToAppendixNo[entry.AltAppendixNo] = _appendixNo.Value;
                    }
                }
                else if (_appendixNo == null && (entry.AppendixNo == null || entry.AppendixNo == 0))
                {
                    _appendixNo = _appendixNo ?? TakeNextAppendixNumber();
                }
                else
                {
                    // The source row's own appendix number wins over the one carried from the
                    // previous row.
                    _appendixNo = entry.AppendixNo ?? _appendixNo;
                    if (_appendixNo is int appendixNoUsed && _nextAppendixNo is int nextAppendixNo && appendixNoUsed >= nextAppendixNo)
                    {
                        // This keeps the cursor ahead of any appendix number a row brings itself.
                        // If the cursor is 43 and a row uses 50, the cursor moves to 51, so later
                        // groups never get 50 again. A row numbered below the cursor leaves it
                        // alone. The cursor only moves here once TakeNextAppendixNumber has seeded
                        // it.
                        _nextAppendixNo = appendixNoUsed + 1; // one past the highest used, so rows with their own and other groups carry on clear of it
                    }
                }

                entry.AppendixNo = _appendixNo;

                //Set fields agains available financial account(s)
                EntryKind entryKind = GetEntryKind(entry.Kind);
                // Only debtor and creditor rows look up an actor, each in its own role's cache. An
                // unknown identifier gives null, and the entry is posted without an actor.
                int? actorId  = entryKind is EntryKind.Debtor or EntryKind.Creditor ? LookupActor(entry.ActorIdentifier, GetEntryKind(entry.Kind)) : null;
                // The mapper already rejected rows with unknown accounts, so this guards against a
                // source list that did not come through the mapper.
                int? accountId = _financialAccounts.TryGetValue(entry.AccountNumber, out FinancialAccount account) ? account?.Id : null;
                if (accountId == null)
                {
                    throw new Exception($"Account {entry.AccountNumber} does not exist");
                }

                // A contra account number with no matching account is dropped silently.
                // CountMissingReferences counts these rows.
                int? contraAccountId = entry.ContraAccountNumber != null && _financialAccounts.TryGetValue(entry.ContraAccountNumber.Value, out FinancialAccount contraAccount) ? contraAccount?.Id : null;

                // An empty or unknown unit name falls back to the import's own organizational
                // unit. Names are matched exactly as the map's keys were built.
                int organizationalUnitId = !string.IsNullOrEmpty(entry.OrganizationalUnit) && _organizationalUnitsDisplayNameIdMap.TryGetValue(entry.OrganizationalUnit, out int ouId) ? ouId : OrganizationalUnitId;

                // entries such as 0,00 are not valid and will fail the import, skip them
                decimal amount = Math.Round(entry.Amount, 2, MidpointRounding.AwayFromZero);
                // A zero amount after rounding to two places (for example 0.004) is left out of
                // both the result and the batch. The row has still used up or set the appendix
                // number above.
                if (amount == 0.00m)
                {
                    continue;
                }

                (int Id, string SerialNumber)? productInstance = LookupProductInstance(entry.ProductInstance);

                // the entry says which side the machine's value is on (debitor/creditor)
                ProductInstanceEntryKind? productInstanceEntryKind = productInstance == null ? null : GetProductInstanceEntryKind(entry.ProductInstanceEntryKind);
                DraftEntryCreateSource draftEntryAsSource = new DraftEntryCreateSource
                {
                    AccountId = accountId.Value,
                    ContraAccountId = contraAccountId != null ? contraAccountId.Value.ToOptional() : null,
                    Amount = amount,
                    AppendixNo = entry.AppendixNo ?? 0, // read from the source entry
                    FinancialDate = entry.FinancialDate,
                    DueDate = entry.DueDate.ToOptional(),
                    Description = entry.Description,
                    EntryTypeKind = entryKind,
                    OrganizationalUnitId = organizationalUnitId,
                    ActorId = actorId.ToOptional(),
                    VatTypeId = ResolveVatTypeId(entry, account)?.ToOptional(),
                    AlternativeAppendixNumber = entry.AltAppendixNo != null ? entry.AltAppendixNo.ToOptional() : null,
                    ClosingEntryKind = GetClosingEntryKind(entry.ClosingEntryKind)?.ToOptional(),
                    ProductInstanceId = productInstance?.Id.ToOptional(),
                    ProductInstanceSerialNumber = productInstance?.SerialNumber is string machine && machine.Length > 0 ? machine.ToOptional() : null,
                    ProductInstanceEntryKind = productInstanceEntryKind?.ToOptional(),
                    InvoiceIdentifier = string.IsNullOrWhiteSpace(entry.InvoiceIdentifier) ? null : entry.InvoiceIdentifier.ToOptional()
                };

                result.Add(entry.Id.ToString(), operationResult);
                batch.Add((operationResult, draftEntryAsSource));
            }

            Create(batch);
            return result;
        }

        // Adds a batch of entries - one API call for the whole batch while every call is
        // accepted, one per entry (which reports into its own OperationResult) once Sapera
        // has refused BulkFailuresBeforeOneByOne batches in a row.
        private void Create(IList<(OperationResult OperationResult, DraftEntryCreateSource Entry)> batch)
        {
            if (batch.Count == 0)
            {
                return;
            }

            if (_bulkFailures < BulkFailuresBeforeOneByOne)
            {
                Response<CreateDraftEntriesResult> response = _draftEntryClient.CreateDraftEntries(new CreateDraftEntriesCommand
                {
                    DraftId = _draft.Id,
                    Entries = batch.Select(it => it.Entry).ToList()
                });
                // Any accepted batch resets the count, so only consecutive refusals switch the run
                // to one by one.
                if (!response.IsFailed)
                {
                    _bulkFailures = 0;
                    return;
                }

                // The warning fires only on the failure that reaches the limit. Later batches skip
                // the bulk branch altogether, because the counter no longer falls below the limit.
                if (++_bulkFailures == BulkFailuresBeforeOneByOne)
                {
                    Model.AddWarning($"Sapera refused {BulkFailuresBeforeOneByOne} batches of entries in a row ({response.ErrorOrValue.Error.Message}): the rest of the run adds them one by one.");
                }

                // this batch failed as a whole - add it entry by entry so each entry still gets
                // its own verdict
            }

            // This is reached when the bulk call was refused or the limit is already reached. Each
            // entry's error goes into its own OperationResult, which was already added to
            // PersistNew's result.
            foreach (var (operationResult, entry) in batch)
            {
                ThrowIfCancelRequest(Model.CancellationToken);
                Response<int> response = _draftEntryClient.CreateDraftEntry(OneEntry(entry));
                if (response.IsFailed)
                {
                    operationResult.Add(response.ErrorOrValue.Error);
                }
            }
        }

        private CreateDraftEntryCommand OneEntry(DraftEntryCreateSource entry) => new CreateDraftEntryCommand
        {
            DraftId = _draft.Id,
            AccountId = entry.AccountId,
            ContraAccountId = entry.ContraAccountId,
            Amount = entry.Amount,
            AppendixNo = entry.AppendixNo,
            FinancialDate = entry.FinancialDate,
            DueDate = entry.DueDate,
            Description = entry.Description,
            EntryTypeKind = entry.EntryTypeKind,
            OrganizationalUnitId = entry.OrganizationalUnitId,
            ActorId = entry.ActorId,
            VatTypeId = entry.VatTypeId,
            AlternativeAppendixNumber = entry.AlternativeAppendixNumber,
            ClosingEntryKind = entry.ClosingEntryKind,
            ProductInstanceId = entry.ProductInstanceId,
            ProductInstanceSerialNumber = entry.ProductInstanceSerialNumber,
            ProductInstanceEntryKind = entry.ProductInstanceEntryKind,
            InvoiceIdentifier = entry.InvoiceIdentifier
        };

        // The next appendix number, taken from a cursor that follows the numbers already in the
        // draft - here from the API's own next number on first use, afterwards straight along the
        // groups.
        private int TakeNextAppendixNumber()
        {
            // The first call seeds the cursor from the draft's own counter and every call after
            // that just counts up without asking again. If the draft reports 42, this call returns
            // 42 and leaves the cursor at 43, and the next call returns 43.
            int appendixNo = _nextAppendixNo ?? (_nextAppendixNo = GetNextAppendixNumber()).Value;
            _nextAppendixNo = _nextAppendixNo + 1;
            return appendixNo;
        }

        // The vat type code of the row if any (files); the DB statement doesn't carry one.
        // Use the row's vat code if we have one, otherwise fall back to what the posting account
        // itself uses (if the option is enabled)
        private int? ResolveVatTypeId(ExternalDraftEntry entry, FinancialAccount account)
        {
            // A code on the row takes precedence, and an unknown code means no VAT, warned once
            // per code. The account's own VAT type applies only when the row has no code and
            // UseVatTypeFromAccount is on.
            if (!string.IsNullOrEmpty(entry.VatType))
            {
                if (_vatTypeIdsByCode.TryGetValue(entry.VatType, out int vatTypeId))
                {
                    return vatTypeId;
                }

                if (_unknownVatTypeCodes.Add(entry.VatType))
                {
                    Model.Warnings.Add($"VAT code {entry.VatType} does not exist - entries with this VAT code are imported without VAT");
                }

                return null;
            }

            if (!_importOptions.UseVatTypeFromAccount)
            {
                return null;
            }

            return account?.VatTypeId;
        }

        // the identifier was resolved per role in GetSourceList against an actor with that
        // role, so a customer number and a supplier number that collide keep their own actor
        private int? LookupActor(string actorIdentifier, EntryKind entryKind)
        {
            // Financial rows and rows without an identifier never carry an actor.
            if (string.IsNullOrEmpty(actorIdentifier) || entryKind == EntryKind.Financial)
            {
                return null;
            }

            Dictionary<string, int> actorCache = entryKind == EntryKind.Debtor ? _debtorActorCache : _creditorActorCache;
            return actorCache.TryGetValue(actorIdentifier, out int actorId) ? actorId : null;
        }

        // Fetched once in GetSourceList (split by 200 identifiers per request) and
        // looked up again in PersistNew in memory
        private void FetchProductInstances(IEnumerable<ExternalDraftEntry> entries)
        {
            IEnumerable<string> identifiers = entries.Select(it => it.ProductInstance)
                .Where(it => !string.IsNullOrEmpty(it) && !_productInstances.ContainsKey(it) && !_unknownProductInstances.Contains(it))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            // The identifier lists are split into requests of 200. Identifiers already resolved or
            // known to be missing are not asked for again in later chunks.
            foreach (List<string> chunk in identifiers.Split(200))
            {
                IList<KeyedResult<string, ProductInstance>> results = _productInstanceClient.GetProductInstancesByIdentifiers(
                    new GetProductInstancesByIdentifiersRequest { Identifiers = chunk.ToList() })
                    .UnwrapValue();

                foreach (KeyedResult<string, ProductInstance> keyedResult in results)
                {
                    // A missing machine is warned about once and remembered, so its entries get no
                    // machine instead of failing.
                    if (keyedResult.ResultCode == GetResultCode.Success && keyedResult.UnwrapValue() is ProductInstance machine)
                    {
                        _productInstances[keyedResult.Key] = (machine.Id, machine.SerialNumber);
                    }
                    else if (_unknownProductInstances.Add(keyedResult.Key))
                    {
                        // not fatal: the entry is imported without the machine rather than failing
                        Model.AddWarning($"Machine {keyedResult.Key} is not in Sapera: its entries are imported without the machine.");
                    }
                }
            }
        }

        // The machine the row refers to - (id, serial number) from Sapera, by serial number
        private (int Id, string SerialNumber)? LookupProductInstance(string identifier) =>
            !string.IsNullOrEmpty(identifier) && _productInstances.TryGetValue(identifier, out (int Id, string SerialNumber) productInstance)
                ? productInstance
                : null;

        /// <summary>
        /// The price account's debtor/creditor means - the file names it; the booking
        /// account's own debtor/creditor can't say which one - it's both
        /// </summary>
        private static ProductInstanceEntryKind? GetProductInstanceEntryKind(string kind) =>
            string.IsNullOrWhiteSpace(kind) ? null
                : Enum.TryParse(kind.Trim(), ignoreCase: true, out ProductInstanceEntryKind parsed) && Enum.IsDefined(parsed) ? parsed
                : throw new Exception($"Product instance entry kind {kind} not supported. Use one of {string.Join(", ", Enum.GetNames<ProductInstanceEntryKind>())}");

        /// <summary>
        /// A row with a closing entry kind marks it to be moved into separate appendices at booking time
        /// </summary>
        private static ClosingEntryKind? GetClosingEntryKind(string kind)
        {
            if (string.IsNullOrWhiteSpace(kind))
            {
                return null;
            }

            // The English or short forms and the digits 1 and 2 are accepted. Anything else stops
            // the row with an exception.
            switch (kind.Trim().ToLowerInvariant())
            {
                case "primo":
                case "opening":
                case "1":
                    return ClosingEntryKind.Primo;
                case "ultimo":
                case "closing":
                case "2":
                    return ClosingEntryKind.Ultimo;
                default:
                    throw new Exception($"Closing entry kind {kind} not supported. Use Primo or Ultimo (or leave it empty)");
            }
        }

        // The next unused appendix number in the draft - the cursor used by PersistNew needs one
        // actual number, from Sapera's own counter
        private int GetNextAppendixNumber()
        {
            return _draftClient.GetNextAppendixNumber(new GetNextAppendixNumberRequest { DraftId = _draft.Id }).UnwrapValue().NextAppendixNumber;
        }

        protected override OperationResult CompleteSync()
        {
            OperationResult operationResult = new OperationResult();
            StepSettings step = Model.Settings.ActiveStepSettings;
            BookIfNeeded(operationResult);

            if (!(_importOptions.DeleteSource && step.FileMode))
            {
                return operationResult;
            }

            // In compare-only mode, or when the file is gone, an error is added instead of
            // deleting.
            if (!Model.OnlyCompare && File.Exists(step.FullPath))
            {
                File.Delete(step.FullPath);
            }
            else
            {
                ModelController.AddError(string.Format(Resource.ErrCouldNotDeleteFile, step.FullPath));
            }

            return operationResult;
        }

        private void BookIfNeeded(OperationResult operationResult)
        {
            if (!_importOptions.AutoBook)
            {
                return;
            }

            // A refused booking is reported into the caller's result without throwing. Here it
            // runs both before each batch and at the end.
            Response<StartDraftBookingResult> response = _draftClient.StartDraftBooking(new StartDraftBookingCommand() { DraftId = _draft.Id });

            if (response.IsFailed)
            {
                operationResult.Add(response.ErrorOrValue.Error);
            }
        }

        // Existing rows are never found (FindsExistingRows), so nothing is ever updated
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationInfo, ExternalDraftEntry source, DraftEntryExt destination) => throw new NotSupportedException();

        /// <summary>
        /// Nothing is ever deleted from the draft, because destination rows are never listed.
        /// </summary>
        protected override OperationResult Delete(DraftEntryExt newEntity) => new OperationResult();

        // "Which entries were there" is not something this table can ever be asked
        protected override bool FindsExistingRows => false;

        // Counts the rows whose references don't match: if too many did, the run is stopped -
        // mostly accounts/actors/machines that don't exist here yet, so the booking would post
        // without amounts, partners and machines.
        private void CountMissingReferences(List<ExternalDraftEntry> rows, int rowsWithoutAccount, bool moreRows)
        {
            // Rows the mapper rejected for their account are added back, so the share is taken
            // over all rows read, not only the kept ones.
            _rowsChecked += rows.Count + rowsWithoutAccount;
            _rowsWithoutAccount += rowsWithoutAccount;
            _rowsWithoutContraAccount += rows.Count(it => it.ContraAccountNumber.HasValue && !_financialAccounts.ContainsKey(it.ContraAccountNumber.Value));
            _rowsWithoutActor += rows.Count(it => GetEntryKind(it.Kind) is EntryKind.Debtor or EntryKind.Creditor
                && !string.IsNullOrEmpty(it.ActorIdentifier) && LookupActor(it.ActorIdentifier, GetEntryKind(it.Kind)) == null);

            // The checks run in order and the first non-null reason wins: account, then contra
            // account, then actor. The totals cover every chunk so far, so one bad chunk can stop
            // the run on its own.
            if ((Model.RunGuard?.MissingReferences(_rowsChecked, _rowsWithoutAccount, "financial account", "left out (IgnoreNonFinancialAccounts), so their amounts are missing")
                ?? Model.RunGuard?.MissingReferences(_rowsChecked, _rowsWithoutContraAccount, "contra account", "posted without their contra account")
                ?? Model.RunGuard?.MissingReferences(_rowsChecked, _rowsWithoutActor, "customer/supplier", "posted without the customer/supplier")) is string reason)
            {
                Model.StopRun(reason);
            }

            // Warnings come only once, with the totals, after the last chunk.
            if (moreRows)
            {
                return; // this is only one chunk of the source - the totals are reported after the last one
            }

            if (_rowsWithoutAccount > 0)
            {
                Model.AddWarning($"{_rowsWithoutAccount} rows have a financial account Sapera doesn't have and were left out (IgnoreNonFinancialAccounts): their amounts are missing.");
            }

            if (_rowsWithoutContraAccount > 0)
            {
                Model.AddWarning($"{_rowsWithoutContraAccount} rows have a contra account Sapera doesn't have and were posted without it.");
            }

            if (_rowsWithoutActor > 0)
            {
                Model.AddWarning($"{_rowsWithoutActor} rows have a customer/supplier Sapera doesn't have and were posted without it.");
            }
        }
    }
}
