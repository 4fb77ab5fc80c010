/*
 * Builds an object's change history through the logged-in register's session. ListAsync sends the
 * owner kind and id to the matching audit endpoint and reads it page by page. It drops cutoff
 * markers, then fetches display names for the acting users in one batch call. Each log is
 * flattened into rows, newest first. The static helpers format each row's field label, record
 * label, blank values and event name.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Security.Web.ServiceClients;
using ExhaustiveMatching;

/// <summary>
/// Henter og sammenfatter historikken for et objekt over det indloggede registers session.
/// </summary>
public sealed class AuditLogs
{
    /// <summary>
    /// With MaxLogs 200 and PageSize 100, the loop requests at most two pages, at offsets 0 and
    /// 100, so at most 200 logs are read.
    /// </summary>
    private const int MaxLogs = 200;
    private const int PageSize = 100;

    /// <summary>
    /// Only its Session is used, and every service call in ListAsync goes through it.
    /// </summary>
    readonly RegisterAccess access;

    public AuditLogs(RegisterAccess access) => this.access = access;

    /// <summary>Historikken for et objekt; nyeste først. Listen hentes i sider, til der ikke er flere
    /// poster, eller til loftet er nået.</summary>
    public async Task<IReadOnlyList<AuditRow>> ListAsync(AuditOwner owner, int id)
    {
        // Paging and the user lookup all run in one CallAsync callback. The callback resolves each
        // service client from the clients it is given. The method name is passed along with the
        // callback.
        return await access.Session.CallAsync<IReadOnlyList<AuditRow>>(async clients =>
        {
            var all = new List<AuditLog>();
            for (var offset = 0; offset < MaxLogs; offset += PageSize) {
                // Every branch sends the same id, offset and PageSize to the owner's own endpoint;
                // the customer request also sets At to a new default value. An owner value outside
                // the listed cases throws through ExhaustiveMatch.Failed.
                var page = owner switch {
                               AuditOwner.SalesOrder
                                => (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAuditLogsAsync(new GetSalesOrderAuditLogsRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               AuditOwner.Product
                                => (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductAuditLogsPageAsync(new GetProductAuditLogsPageRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               AuditOwner.Customer
                                => (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorAuditLogsPageAsync(new GetActorAuditLogsPageRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize, At = new(),
                                })).UnwrapValue(),

                               AuditOwner.Invoice
                                => (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceAuditLogsAsync(new GetInvoiceAuditLogsRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               AuditOwner.PurchaseInvoice
                                => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoiceAuditLogsAsync(new GetPurchaseInvoiceAuditLogsRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               AuditOwner.StockDraft
                                => (await clients.Resolve<IStockDraftApiServiceAsyncClient>().GetStockDraftAuditLogsPageAsync(new GetStockDraftAuditLogsPageRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               AuditOwner.RecurringAppendix
                                => (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixTemplateAuditLogsPageAsync(new GetRecurringAppendixTemplateAuditLogsPageRequest
                                {
                                    HostEntityId = id, Offset = offset, Count = PageSize,
                                })).UnwrapValue(),

                               _ => throw ExhaustiveMatch.Failed(owner),
                           };
                all.AddRange(page.Entries);
                // A short page means the endpoint has no more entries. For example, pages of 100
                // and then 37 entries stop after the second request. A full last page ends anyway,
                // because the loop reaches the cap.
                if (page.Entries.Count < PageSize) break;
            }
            // Markers are removed only after paging, so they still count toward the page length
            // that decides whether another page is fetched.
            var logs = all.Where(it => it.Kind != AuditLogKind.CutoffMarker).ToList();
            // Returning here skips the user lookup when only markers or nothing came back.
            if (logs.Count == 0) return Array.Empty<AuditRow>();

            // Each acting user id is requested only once, however many logs it appears in.
            var actors = logs.Select(it => it.By).Distinct().ToList();
            // OfType drops results that hold no User, so those ids are left out of the dictionary
            // and fall back to a number below.
            var users = (await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(new GetUsersRequest { Ids = actors.ToOptional<IList<int>>() })).UnwrapValue()
                                      .Select(it => it.GetValueOrDefault()).OfType<User>()
                                      .ToDictionary(it => it.Id, it => it.DisplayName);

            return logs.OrderByDescending(it => it.At)
                       .SelectMany(log =>
                       {
                           // An id missing from the dictionary is shown as "#" plus the id, for
                           // example "#42".
                           var user = users.GetValueOrDefault(log.By) ?? $"#{log.By}";
                           // A null entry list is treated as empty.
                           var entries = log.Entries ?? new List<AuditLogEntry>();
                           // A log without field entries gives one row that names the record, with
                           // null old and new values; otherwise each entry gives one row for its
                           // column.
                           if (entries.Count == 0)
                               return new[] { new AuditRow(log.At, user, KindName(log.Kind), Record(log), null, null) };
                           return entries.Select(entry => new AuditRow(log.At, user, KindName(log.Kind), Field(log, entry.ColumnName), Blank(entry.OriginalValue), Blank(entry.NewValue)));
                       })
                       .ToList();
        }, nameof(ListAsync));
    }

    /// <summary>En feltlinje. Felter fra en anden optegnelse end værtens angives sammen med
    /// deres egen optegnelse.</summary>
    static string Field(AuditLog log, string? column)
        => log.TypeName is not null && log.TypeName != log.HostTypeName
               ? $"{column} {Texts.L("af")} {Record(log)}"
               : column ?? "";

    /// <summary>
    /// The type name falls back to the host type name, and " #id" is added only when a record id is
    /// present, for example "Line #7".
    /// </summary>
    static string Record(AuditLog log) => (log.TypeName ?? log.HostTypeName) + (log.RecordId is { } id ? $" #{id}" : "");

    /// <summary>
    /// Empty or whitespace-only values become null, so a row shows no value instead of blank text.
    /// </summary>
    static string? Blank(string? value) => string.IsNullOrWhiteSpace(value) ? null : value;

    /// <summary>Eventtypen i oversat og læsbar form.</summary>
    static string KindName(AuditLogKind kind) => Texts.L(kind switch {
                                                            AuditLogKind.Added => Texts.K("Oprettet"),
                                                            AuditLogKind.Updated => Texts.K("Ændret"),
                                                            AuditLogKind.Deleted => Texts.K("Slettet"),
                                                            _ => kind.ToString(),
                                                        });
}
