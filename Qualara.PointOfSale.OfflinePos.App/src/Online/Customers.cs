/*
 * Wraps the register's customer work against a remote actor service, plus a local customer
 * directory on the device. Almost every remote method runs its calls inside
 * `_access.Session.CallAsync`, resolves a typed service client, unwraps the response and turns
 * result codes into localized error text, where null means success. Sending messages and bulk
 * operations are started once and then polled every second for up to two minutes; after that, the
 * counts so far are returned with a "still running" text. Listing pages through the server 100
 * actors at a time, up to `MaxListed`, converting each actor with `Item` and filtering by
 * `StateFilter`; `FromDevice` and `Create` touch only the local `CustomerDirectory`.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Has no mutable state of its own; all remote calls share the session held by the injected
/// `RegisterAccess`.
/// </summary>
public sealed class Customers
{
    /// <summary>
    /// Supplies the session for every remote call and the organizational unit id sent with bulk
    /// operations.
    /// </summary>
    private readonly RegisterAccess _access;
    /// <summary>
    /// Local customer store, used only by `FromDevice` and `Create`.
    /// </summary>
    private readonly CustomerDirectory _directory;

    public Customers(RegisterAccess access, CustomerDirectory directory)
    {
        _access = access;
        _directory = directory;
    }

    /// <summary>Kundens bogførte saldo i Sapera.</summary>
    public async Task<decimal> BookedBalanceAsync(int actorId)
    {
        // Only `BookedAmount` is taken from the actor amount result; the rest of the result is
        // dropped.
        return await _access.Session.CallAsync(async clients =>
        {
            IActorFinancialSummaryApiServiceAsyncClient accounting =
                clients.Resolve<IActorFinancialSummaryApiServiceAsyncClient>();
            GetActorAmountResult result = (await accounting.GetActorAmountAsync(
                new GetActorAmountRequest { ActorId = actorId })).UnwrapValue();
            return result.BookedAmount;
        });
    }

    /// <summary>
    /// Caps the ids in one message filter; for example 250 ids are sent as batches of 100, 100 and
    /// 50.
    /// </summary>
    private const int MaxActorIdsPerFilter = 100;
    /// <summary>
    /// Number of entries requested per loyalty list and per financial entries page.
    /// </summary>
    private const int EntriesShown = 100;
    /// <summary>
    /// Lower bound that `EntriesAsync` applies to any nonzero entries offset.
    /// </summary>
    private const int SaperaPageMargin = 2;
    /// <summary>
    /// Actor page size for listing; a page shorter than this ends the paging loop.
    /// </summary>
    private const int PageSize = 100;

    /// <summary>Sender en Sapera-besked til de angivne kunder, højst 100 ad gangen.</summary>
    public async Task<(int Sent, int Failed, string? Error)> SendMessageAsync(
        IReadOnlyList<int> actorIds, bool email, string subject, string message)
    {
        // Counts add up across batches, so the caller gets totals even when a later batch stops
        // the loop. An empty id list sends nothing and returns (0, 0, null).
        int sent = 0, failed = 0;
        // Kunderne sendes i hold på højst 100 pr. filter.
        foreach (int[] batch in actorIds.Chunk(MaxActorIdsPerFilter))
        {
            (int ok, int fail, string? error) = await SendMessageBatchAsync(batch, email, subject, message);
            sent += ok;
            failed += fail;
            // The first batch that reports an error stops the loop, and the remaining batches are
            // never sent. The returned counts cover the batches processed so far, including the
            // failing one.
            if (error is not null)
            {
                return (sent, failed, error);
            }
        }
        return (sent, failed, null);
    }

    /// <summary>
    /// Sends one batch as a single command, checks the result kind, then polls the queued send
    /// until it finishes or the two-minute deadline passes.
    /// </summary>
    private async Task<(int Sent, int Failed, string? Error)> SendMessageBatchAsync(
        IReadOnlyList<int> actorIds, bool email, string subject, string message)
    {
        SendMessageToActorsResult result = await _access.Session.CallAsync(async clients =>
        {
            IActorCommunicationApiServiceAsyncClient api = clients.Resolve<IActorCommunicationApiServiceAsyncClient>();
            // For e-mail the text is HTML-encoded before the `<br>` replacement, so characters
            // such as `<` and `&` typed by the user show literally while the inserted `<br>` tags
            // stay markup. SMS text goes unchanged and never gets a subject.
            var command = new SendMessageToActorsCommand
            {
                MessageKind = email ? SendMessageToActorsKind.Email : SendMessageToActorsKind.SMS,
                // E-mail sendes som HTML: teksten pakkes ind i <p>, og linjeskift bliver til <br>.
                Message = email
                    ? "<p>" + System.Net.WebUtility.HtmlEncode(message).Replace("\n", "<br>") + "</p>"
                    : message,
                EmailSubject = email && subject is not null ? Optional.ToOptional(subject) : null,
                ActorsFilter = new Qualara.Actors.Web.ServiceClients.ActorFilter
                {
                    ActorIds = Optional.ToOptional<IList<int>>(actorIds.ToList())
                }
            };
            return (await api.SendMessageToActorsAsync(command)).UnwrapValue();
        });
        // Only Success goes on to polling; InvalidFilter and Disabled return an error with zero
        // counts. Any other kind throws through ExhaustiveMatch rather than being treated as
        // success.
        switch (result.Kind)
        {
            case SendMessageToActorsResultKind.InvalidFilter:
                return (0, 0, Texts.L("Sapera sender ikke til så mange kunder ad gangen. Søg mere præcist."));
            case SendMessageToActorsResultKind.Disabled:
                return (0, 0, Texts.L("SMS er slået fra i Sapera."));
            case SendMessageToActorsResultKind.Success:
                break;
            default:
                throw ExhaustiveMatch.Failed(result.Kind);
        }
        // Without a session id there is nothing to poll, so a successful result like this is still
        // reported as an error.
        if (result.SessionId is not Guid session)
        {
            return (0, 0, Texts.L("Sapera satte ikke beskeden i kø."));
        }

        // The deadline is checked only after each status call, so at least one status is always
        // fetched, even on a slow connection.
        DateTime until = DateTime.UtcNow + TimeSpan.FromMinutes(2);
        while (true)
        {
            CheckSendMessageToActorRequisitionsResult status = await _access.Session.CallAsync(async clients =>
                (await clients.Resolve<IActorCommunicationApiServiceAsyncClient>()
                    .CheckSendMessageToActorRequisitionsAsync(
                        new CheckSendMessageToActorRequisitionsRequest { SessionId = session }))
                .UnwrapValue());
            // No pending requisitions means the send is done; skipped and failed are reported
            // together as failed. For example, 40 sent, 3 failed and 2 skipped give (40, 5, null).
            if (status.PendingCount == 0)
            {
                return (status.SentCount, status.FailedCount + status.SkippedCount, null);
            }
            // After the deadline, the counts reached so far are returned with a text saying the
            // rest continues in the background. Nothing is cancelled on the server.
            if (DateTime.UtcNow > until)
            {
                return (status.SentCount, status.FailedCount + status.SkippedCount,
                    Texts.L("Sapera sender stadig. Resten sendes i baggrunden."));
            }
            // One-second pause between polls, so the loop makes roughly 120 status calls at most,
            // plus the time each call takes.
            await Task.Delay(TimeSpan.FromSeconds(1));
        }
    }

    /// <summary>Højst så mange kunder vises i en liste.</summary>
    public const int MaxListed = 300;

    /// <summary>Kunder fra kassens lokale kundekartotek: gennemsyn uden søgetekst, ellers søgeresultatet.</summary>
    public IReadOnlyList<CustomerListItem> FromDevice(string? search) => (string.IsNullOrWhiteSpace(search)
            ? _directory.Browse(MaxListed)
            : _directory.Search(search, MaxListed))
        .Select(it => new CustomerListItem(it.Id ?? 0, it.Name, null, it.Phone, it.Email, it.Address,
            it.PostalCode, it.City, null, it.DebtorCategory, it.Balance, it.LoyaltyPoints, it.Kind == CustomerKinds.Organization, it.LastSale) { LocalId = it.LocalId })
        .ToList();

    /// <summary>Aktivér/deaktivér kunden i Sapera.</summary>
    public async Task<string?> SetEnabledAsync(int customerId, bool enabled)
    {
        // The flag picks `EnableActorAsync` or `DisableActorAsync`; both return the same result
        // type, so one switch maps either.
        ChangeActorEnabledStateResult result = await _access.Session.CallAsync(async clients =>
        {
            IActorApiServiceAsyncClient api = clients.Resolve<IActorApiServiceAsyncClient>();
            return enabled
                ? (await api.EnableActorAsync(new EnableActorCommand { ActorId = customerId })).UnwrapValue()
                : (await api.DisableActorAsync(new DisableActorCommand { ActorId = customerId })).UnwrapValue();
        });
        // Known failure codes become localized texts, and an unknown code throws instead of
        // passing as success.
        return result.ResultCode switch
        {
            ChangeActorEnabledStateResultCode.Success => null,
            ChangeActorEnabledStateResultCode.NotSupported => Texts.L("Kunden kan ikke deaktiveres i Sapera."),
            ChangeActorEnabledStateResultCode.ActorIsArchived => Texts.L("Kunden er arkiveret i Sapera."),
            ChangeActorEnabledStateResultCode.ActorIsDeleted => Texts.L("Kunden er slettet i Sapera."),
            _ => throw ExhaustiveMatch.Failed(result.ResultCode)
        };
    }

    /// <summary>Sletter kunden i Sapera (kunden markeres som slettet).</summary>
    public async Task<string?> DeleteAsync(int customerId)
    {
        // Marks the actor as deleted through `DeleteActorCommand`, keyed by `EntityId`.
        var result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IActorApiServiceAsyncClient>().DeleteActorAsync(
                new DeleteActorCommand { EntityId = customerId })).UnwrapValue());
        // An actor that is already marked deleted returns null like Success, so repeating a delete
        // reports no error. EntityIsInUse tells the user to archive instead.
        return result.DeletedResultCode switch
        {
            Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode.Success => null,
            Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode.EntityIsInUse =>
                Texts.L("Kunden bruges i Sapera (salg, ordrer, posteringer) og kan ikke slettes. Arkivér den i stedet."),
            Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted => null,
            Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode.EntityNotFound =>
                Texts.L("Kunden findes ikke længere i Sapera."),
            _ => throw ExhaustiveMatch.Failed(result.DeletedResultCode)
        };
    }

    /// <summary>Kører en massehandling på mange kunder i ét Sapera-job og venter højst to minutter på den.</summary>
    public async Task<(int Failed, string? Error)> BulkAsync(ActorBulkOperationAction action, IReadOnlyList<int> customerIds)
    {
        // One operation covers all ids and is scoped to the register's organizational unit.
        CreateBulkOperationResult created = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IActorBulkOperationApiServiceAsyncClient>().CreateActorBulkOperationForIdsAsync(
                new CreateActorBulkOperationForIdsCommand { Action = action, Ids = customerIds.ToList(), OuId = Optional.ToOptional(_access.OrganizationalUnitId) }))
            .UnwrapValue());
        // Fails when the server reports no success or gives no operation id; the result code is
        // formatted into the text, and the failed count is 0.
        if (!created.IsSuccess || created.OperationId is not { } operation)
        {
            return (0, Texts.LF("Sapera startede ikke handlingen ({0}).", created.ResultCode));
        }
        DateTime until = DateTime.UtcNow + TimeSpan.FromMinutes(2);
        while (true)
        {
            // `GetValueOrDefault` can yield a null status. A null status never matches the
            // finished states, so it keeps polling until the deadline.
            BulkOperationStatus? status = await _access.Session.CallAsync(async clients =>
                (await clients.Resolve<IActorBulkOperationApiServiceAsyncClient>().GetActorBulkOperationStatusAsync(
                    new GetActorBulkOperationStatusRequest { OperationId = operation })).UnwrapValue().GetValueOrDefault());
            // Completed and Failed both end the wait. A Failed operation is reported only through
            // `FailedCount`, with no error text.
            if (status?.State is BulkOperationState.Completed or BulkOperationState.Failed)
            {
                return (status.FailedCount, null);
            }
            if (DateTime.UtcNow > until)
            {
                // On timeout with no status received, the failed count is reported as 0.
                return (status?.FailedCount ?? 0, Texts.L("Sapera arbejder stadig. Resten klares i baggrunden."));
            }
            await Task.Delay(TimeSpan.FromSeconds(1));
        }
    }

    /// <summary>Arkiverer eller genopretter mange kunder i ét kald.</summary>
    public Task ArchiveAsync(IReadOnlyList<int> customerIds, bool archive) =>
        _access.Session.CallAsync(async clients =>
        {
            // All ids go in a single archive or unarchive command, not one call per customer.
            IActorApiServiceAsyncClient api = clients.Resolve<IActorApiServiceAsyncClient>();
            if (archive)
            {
                (await api.ArchiveActorsAsync(new ArchiveActorsCommand { Ids = customerIds.ToList() })).UnwrapValue();
            }
            else
            {
                (await api.UnarchiveActorsAsync(new UnarchiveActorsCommand { Ids = customerIds.ToList() })).UnwrapValue();
            }
            // The returned value only gives `CallAsync` a result type; callers see a plain Task.
            return true;
        });

    /// <summary>Flytter kunden mellem Saperas tre trin: aktiv, arkiveret, slettet (slettede hentes tilbage med RevertActorDeletion).</summary>
    public Task MoveAsync(int customerId, CustomerState from, CustomerState to) => _access.Session.CallAsync(async clients =>
    {
        // One session call resolves the client and performs the single transition chosen below.
        IActorApiServiceAsyncClient api = clients.Resolve<IActorApiServiceAsyncClient>();
        // Only these three transitions are supported. Any other pair throws
        // InvalidOperationException, including a same-state move and any move into Deleted or from
        // Archived to Deleted.
        switch ((from, to))
        {
            case (CustomerState.Active, CustomerState.Archived):
                (await api.ArchiveActorsAsync(new ArchiveActorsCommand { Ids = [customerId] })).UnwrapValue();
                break;
            case (CustomerState.Archived, CustomerState.Active):
                (await api.UnarchiveActorsAsync(new UnarchiveActorsCommand { Ids = [customerId] })).UnwrapValue();
                break;
            case (CustomerState.Deleted, CustomerState.Active):
                (await api.RevertActorDeletionAsync(new RevertActorDeletionCommand { ActorId = customerId })).EnsureSuccess();
                break;
            default:
                throw new InvalidOperationException($"No move from {from} to {to}");
        }
        // Same as in `ArchiveAsync`: the value exists only to satisfy the generic `CallAsync`.
        return true;
    });

    /// <summary>Kundens optjente og brugte loyalitetspoint, nyeste først.</summary>
    public async Task<IReadOnlyList<LoyaltyEntry>> LoyaltyHistoryAsync(int customerId)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            // Received and spent points are fetched by two separate requests within one session
            // call, each limited to the first `EntriesShown` entries.
            ILoyaltyPointsApiServiceAsyncClient api = clients.Resolve<ILoyaltyPointsApiServiceAsyncClient>();
            IList<LoyaltyPointsReceivedRecord> received = (await api.GetReceivedLoyaltyPointsPageAsync(new GetReceivedLoyaltyPointsPageRequest
            {
                Offset = 0,
                Count = EntriesShown,
                CustomerId = Optional.ToOptional(customerId)
            })).UnwrapValue().Entries;

            IList<LoyaltyPointsSpendingRecord> spent = (await api.GetSpentLoyaltyPointsPageAsync(new GetSpentLoyaltyPointsPageRequest
            {
                Offset = 0,
                Count = EntriesShown,
                CustomerId = Optional.ToOptional(customerId)
            })).UnwrapValue().Entries;

            // Spent points are forced negative with -Math.Abs whatever their stored sign, so 50
            // and -50 both become -50; received points keep their sign. The merged list can hold
            // up to 200 entries, sorted by date with the newest first.
            return received.Select(it => new LoyaltyEntry(it.ChangeRecord.CreatedAt, it.ChangeRecord.Points,
                    it.PointsSourceKind == LoyaltyPointsSourceKind.WebShopSaleOrder
                        ? Texts.L("Optjent på webshopordre") : Texts.L("Optjent på salg")))
                .Concat(spent.Select(it => new LoyaltyEntry(it.ChangeRecord.CreatedAt, -Math.Abs(it.ChangeRecord.Points), Texts.L("Brugt på salg"))))
                .OrderByDescending(it => it.Date).ToList();
        });
    }

    public async Task<IReadOnlyList<CustomerEntry>> EntriesAsync(int customerId)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            IActorFinancialSummaryApiServiceAsyncClient api = clients.Resolve<IActorFinancialSummaryApiServiceAsyncClient>();
            // The first request asks for a single entry only to get the overall entry count.
            GetActorFinancialSummaryPageResult firstPage = (await api.GetActorFinancialSummaryPageAsync(
                new GetActorFinancialSummaryPageRequest
                {
                    ActorId = customerId,
                    Offset = 0,
                    Count = 1,
                    IncludeOverallEntryCount = true,
                    Filter = new ActorFinancialSummaryPageFilter()
                })).UnwrapValue();
            // A missing count is treated as zero, which leads to offset 0.
            int overall = firstPage.OverallEntryCount ?? 0;
            // Chooses the offset of the last `EntriesShown` entries. For example, 250 entries give
            // offset 150 (entries 150 to 249), and 80 entries give offset 0.
            int offset = Math.Max(0, overall - EntriesShown);
            // An offset of 1 is raised to 2. For example, 101 entries give offset 1, which becomes
            // 2, so the page starts at entry 2 and holds at most 99 entries.
            if (offset > 0 && offset < SaperaPageMargin)
            {
                offset = SaperaPageMargin;
            }

            var page = (await api.GetActorFinancialSummaryPageAsync(new GetActorFinancialSummaryPageRequest
            {
                ActorId = customerId,
                Offset = offset,
                Count = EntriesShown,
                Filter = new ActorFinancialSummaryPageFilter()
            })).UnwrapValue();
            // Blank invoice identifiers become null, and the page is returned in the reverse of
            // the order the server sent it.
            return page.Entries.Select(it => new CustomerEntry(it.FinancialDate, it.AppendixNo, string.IsNullOrWhiteSpace(it.InvoiceIdentifier) ? null : it.InvoiceIdentifier, it.Description, it.Amount, it.Balance, it.DueDate, it.IsDraft)).Reverse().ToList();
        });
    }

    /// <summary>Opretter kunden i kassens lokale kundekartotek.</summary>
    public CustomerInfo Create(string name, bool isCompany, string? phone, string? email) =>
        _directory.Create(name, isCompany ? CustomerKinds.Organization : CustomerKinds.Person, phone, email);

    /// <summary>
    /// Loads every address type and returns the id of the first one whose `SystemName` matches
    /// exactly; no match throws. Nothing is cached, so each call is a remote request.
    /// </summary>
    private async Task<int> AddressTypeAsync(string systemName)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var types = (await clients.Resolve<IActorAddressTypeApiServiceAsyncClient>()
                .GetActorAddressTypesAsync(new GetActorAddressTypesRequest())).UnwrapValue();
            return types.Select(it => it.GetValueOrDefault())
                    .FirstOrDefault(it => it?.SystemName == systemName)?.Id
                ?? throw new InvalidOperationException($"Sapera has no address type {systemName}");
        });
    }

    /// <summary>
    /// Collects model updates from the draft, then creates the actor with one `CreateActor` call.
    /// </summary>
    public async Task<CustomerInfo> CreateInSaperaAsync(CustomerDraft draft)
    {
        // The trimmed name goes into both the fieldset sent to the server and the returned
        // `CustomerInfo`.
        string name = draft.Name.Trim();
        var updates = new List<IModelUpdateContract<Actor>>();
        if (draft.IsCompany)
        {
            // The company identifier is sent trimmed, and only when it is not blank.
            updates.Add(new ChangeOrganizationFieldsetUpdate
            {
                OrganizationName = Optional.ToOptionalNullableRefType(name),
                OrganizationalIdentifier = string.IsNullOrWhiteSpace(draft.Cvr) ? null : Optional.ToOptionalNullableRefType(draft.Cvr.Trim())
            });
        }
        else
        {
            // Splits at the last space: "Anna Marie Jensen" gives first name "Anna Marie" and last
            // name "Jensen". A one-word name becomes the first name, with a null last name.
            int split = name.LastIndexOf(' ');
            updates.Add(new ChangePersonFieldsetUpdate
            {
                FirstName = Optional.ToOptionalNullableRefType(split > 0 ? name[..split].Trim() : name),
                LastName = Optional.ToOptionalNullableRefType(split > 0 ? name[(split + 1)..].Trim() : null)
            });
        }
        if (!string.IsNullOrWhiteSpace(draft.Email))
        {
            // A given e-mail is always made the primary address.
            updates.Add(new AddEmailUpdate { Address = draft.Email!.Trim(), MakePrimary = true });
        }
        if (!string.IsNullOrWhiteSpace(draft.Phone))
        {
            // Companies get an Office phone and persons an Sms phone.
            updates.Add(new AddPhoneModelUpdate { PhoneKind = draft.IsCompany ? PhoneKind.Office : PhoneKind.Sms, PhoneNumber = draft.Phone!.Trim() });
        }
        // An address is added only when both the street and the postal code are given; the city is
        // optional. Only this branch makes the extra address-type lookup call.
        if (!string.IsNullOrWhiteSpace(draft.Address) && !string.IsNullOrWhiteSpace(draft.PostalCode))
        {
            updates.Add(new AddAddressModelUpdate
            {
                AddressTypeId = await AddressTypeAsync(draft.IsCompany ? "Business" : "Home"),
                AddressLine1 = draft.Address!.Trim(),
                PostalCode = draft.PostalCode!.Trim(),
                PostalDistrict = string.IsNullOrWhiteSpace(draft.City) ? null : Optional.ToOptionalNullableRefType(draft.City!.Trim())
            });
        }
        // Kundenummeret sættes i Saperas nummerseriefelt CustomerIdentifier.
        if (!string.IsNullOrWhiteSpace(draft.Number))
        {
            updates.Add(new SetActorEavNumberSeriesFieldValueModelUpdate
            {
                FieldSystemName = "CustomerIdentifier",
                Value = draft.Number!.Trim()
            });
        }
        // The actor always gets the Customer role plus either CustomerOrganization or
        // CustomerPerson; the unwrapped result is the new id.
        int id = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IActorApiServiceAsyncClient>().CreateActorAsync(new CreateActorCommand
            {
                RoleNames = ["Customer", draft.IsCompany ? "CustomerOrganization" : "CustomerPerson"],
                ModelUpdates = updates
            })).UnwrapValue());
        // Built from draft values: phone and e-mail are returned untrimmed, unlike the values
        // sent, and the address and number are not included.
        return new CustomerInfo
        {
            Id = id,
            Name = name,
            Kind = draft.IsCompany ? CustomerKinds.Organization : CustomerKinds.Person,
            Phone = draft.Phone,
            Email = draft.Email
        };
    }

    /// <summary>
    /// Applies no enabled-state filter and uses the default state selection, which is active
    /// customers only.
    /// </summary>
    public async Task<IReadOnlyList<CustomerListItem>> ListAsync(string search) => await PageAsync(search, null, null);

    /// <summary>Henter én liste pr. valgt aktiveringstilstand og fletter dem sammen, sorteret efter navn.</summary>
    public async Task<IReadOnlyList<CustomerListItem>> ListAsync(string search, IReadOnlyCollection<ActorEnabledState> enabledStates,
        IReadOnlyCollection<CustomerState>? states = null)
    {
        var list = new List<CustomerListItem>();
        // Distinct and Order fetch each enabled state once, in enum order. Each fetch can return
        // up to `MaxListed` items, and an empty collection fetches nothing.
        foreach (var state in enabledStates.Distinct().Order())
        {
            // Each item is tagged with the enabled state it was fetched under.
            list.AddRange((await PageAsync(search, state, states)).Select(it => it with { EnabledState = state }));
        }
        // DistinctBy keeps the first occurrence, which comes from the earliest fetched state. The
        // list is then sorted by name, ignoring case under the current culture, and cut to
        // `MaxListed`.
        return list.DistinctBy(it => it.Id).OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).Take(MaxListed).ToList();
    }

    /// <summary>
    /// Pages by `PageSize` until a short page comes back or the offset reaches `MaxListed`; with
    /// 300 and 100 that is at most three requests.
    /// </summary>
    private async Task<IReadOnlyList<CustomerListItem>> PageAsync(string search, ActorEnabledState? enabledState,
        IReadOnlyCollection<CustomerState>? states)
    {
        (BoolFilterOptions? active, BoolFilterOptions archived, BoolFilterOptions deleted) = StateFilter(states);
        var list = new List<CustomerListItem>();
        int offset = 0;
        while (offset < MaxListed)
        {
            var page = await _access.Session.CallAsync(async clients =>
            {
                IActorApiServiceAsyncClient api = clients.Resolve<IActorApiServiceAsyncClient>();
                // Archived actors are included unless the archived filter is exactly No, and
                // `IsActiveOptions` is sent only when `StateFilter` returns a value for it. A
                // blank search sends no pattern; otherwise the search is trimmed.
                GetActorsPageRequest request = new()
                {
                    Offset = offset,
                    Count = PageSize,
                    RoleSystemName = Optional.ToOptional("Customer"),
                    SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
                    EnabledStates = enabledState is { } state
                        ? Optional.ToOptional<IList<ActorEnabledState>>([state]) : null,
                    IncludeArchived = Optional.ToOptional(archived != BoolFilterOptions.No),
                    IsActiveOptions = active is null ? null : Optional.ToOptional(active.Value),
                    IsArchivedOptions = Optional.ToOptional(archived),
                    IsDeletedOptions = Optional.ToOptional(deleted),
                    PropertiesToLoad = ActorProperties.Phones | ActorProperties.Emails | ActorProperties.Addresses
                };

                return (await api.GetActorsPageAsync(request)).UnwrapValue().Entries;
            });
            list.AddRange(page.Select(Item));
            // A page shorter than `PageSize` ends the loop. A last page of exactly 100 causes one
            // more request, which comes back shorter.
            if (page.Count < PageSize)
            {
                break;
            }
            offset += PageSize;
        }
        return list;
    }

    /// <summary>Oversætter de valgte kundetilstande til Saperas filtre for aktiv, arkiveret og slettet. Uden valg vises kun aktive kunder.</summary>
    internal static (BoolFilterOptions? Active, BoolFilterOptions Archived, BoolFilterOptions Deleted) StateFilter(
        IReadOnlyCollection<CustomerState>? states)
    {
        // A null or empty selection falls back to active customers only.
        IReadOnlyCollection<CustomerState> selected =
            states is { Count: > 0 } ? (IReadOnlyCollection<CustomerState>)states : [CustomerState.Active];
        bool active = selected.Contains(CustomerState.Active);
        bool archived = selected.Contains(CustomerState.Archived);
        bool deleted = selected.Contains(CustomerState.Deleted);
        // Archived and deleted selected without active is its own case: Active is No and both
        // other filters are None.
        if (!active && archived && deleted)
        {
            return (BoolFilterOptions.No, BoolFilterOptions.None, BoolFilterOptions.None);
        }
        // Example: {Active, Archived} gives (null, No|Yes, No). {Archived} alone
        // gives (null, None|Yes, None).
        BoolFilterOptions onlyActive = active ? BoolFilterOptions.No : BoolFilterOptions.None;
        // More cases: {Active} alone gives (null, No, No), and all three states give (null,
        // No|Yes, No|Yes).
        return (null, archived ? onlyActive | BoolFilterOptions.Yes : onlyActive,
            deleted ? onlyActive | BoolFilterOptions.Yes : onlyActive);
    }

    /// <summary>
    /// Converts one server actor into a list row, using only its first address, first phone and
    /// first e-mail.
    /// </summary>
    internal static CustomerListItem Item(Actor it)
    {
        Qualara.Core.Contract.Api.Addresses.Address? address = it.Addresses?.FirstOrDefault();
        string? organization = it.OrganizationFieldset?.OrganizationName;
        string person = $"{it.PersonFieldset?.FirstName} {it.PersonFieldset?.LastName}".Trim();
        // A non-blank organization name wins. Otherwise the name is "First Last" trimmed, so a
        // person with only last name "Jensen" gets "Jensen". If that is empty, `ActorText` is
        // used, then an empty string.
        string name = string.IsNullOrWhiteSpace(organization) ? (person.Length > 0 ? person : it.ActorText ?? "") : organization;
        // The trimmed identifier search text is kept only when it is not blank and differs from
        // the chosen name.
        string? matched = string.IsNullOrWhiteSpace(it.IdentifierSearch) || it.IdentifierSearch.Trim() == name ? null : it.IdentifierSearch.Trim();

        // The company flag is true only for a non-blank organization name. For the state, deleted
        // takes precedence over archived. `CreatedBy` and `UpdatedBy` are set only for a positive
        // `ModifiedBy` and are null otherwise.
        var item = new CustomerListItem(it.Id, name, matched,
            it.Phones?.FirstOrDefault()?.Phone?.Number, it.Emails?.FirstOrDefault()?.Email?.Address,
            string.IsNullOrWhiteSpace(address?.AddressLine1) ? null : address.AddressLine1,
            string.IsNullOrWhiteSpace(address?.PostalCode) ? null : address.PostalCode,
            string.IsNullOrWhiteSpace(address?.PostalDistrict) ? null : address.PostalDistrict,
            string.IsNullOrWhiteSpace(it.OrganizationFieldset?.OrganizationalIdentifier) ? null : it.OrganizationFieldset.OrganizationalIdentifier,
            it.AccountingDataRecord?.DebtorCategorySystemName, it.AccountingDataRecord?.AccountingTotalBookedAmount,
            it.FinancialDataRecord?.LoyaltyPointsCount,
            !string.IsNullOrWhiteSpace(organization), it.CreatedInfo?.ModifiedAt)
        {
            State = it.IsDeleted ? CustomerState.Deleted : it.IsArchived ? CustomerState.Archived : CustomerState.Active,
            HasActiveSubscription = it.FinancialDataRecord?.HasActiveSubscription == true, HasActiveRentalContract = it.FinancialDataRecord?.HasActiveRentalContract == true,
            LatestEntryDate = it.AccountingDataRecord?.LatestFinancialEntryDate, LatestStockEntryDate = it.InventoryDataRecord?.LatestStockEntryDate,
            ReminderKind = it.AccountingDataRecord?.CurrentReminderKind, NextReminderDate = it.AccountingDataRecord?.MinimumReminderDate,
            CreatedBy = it.CreatedInfo is { ModifiedBy: > 0 } created ? created.ModifiedBy : null, UpdatedAt = it.UpdatedInfo?.ModifiedAt,
            UpdatedBy = it.UpdatedInfo is { ModifiedBy: > 0 } updated ? updated.ModifiedBy : null
        };
        return item;
    }
}
