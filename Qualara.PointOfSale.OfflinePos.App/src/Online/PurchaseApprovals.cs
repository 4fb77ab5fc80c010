/*
 * Lists purchase-invoice approval requests for the register's organisational unit as flat rows,
 * and turns their states into display text. ListAsync reads the approval service in pages of 100
 * through the register session. It filters by unit and optionally by pending state and by the
 * signed-in approver, maps each entry to an ApprovalRequestRow and returns the rows with the
 * newest request first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>En godkendelsesvisning, platt mot server-modellen.</summary>
public sealed record ApprovalRequestRow(
    int Id,
    int InvoiceId,
    string Invoice,
    string? Supplier,
    string? SupplierReference,
    DateTimeOffset? InvoiceDate,
    decimal? ExpectedTotal,
    PurchaseInvoiceApprovalRequestState State,
    int ApproverUserId,
    int? RequestedByUserId,
    DateTimeOffset? RequestedAt,
    string? RequestComment,
    int? AnsweredByUserId,
    DateTimeOffset? AnsweredAt,
    string? AnswerComment);

/// <summary>
/// Godkännanden av inköpsfakturor för enheten, valfritt bara öppna eller bara egna ärenden.
/// </summary>
public sealed class PurchaseApprovals(RegisterAccess access)
{
    /// <summary>Tak per läsning.</summary>
    public const int MaxListed = 300;

    public async Task<IReadOnlyList<ApprovalRequestRow>> ListAsync(bool pendingOnly, bool mineOnly)
    {
        var rows = new List<ApprovalRequestRow>();
        // Offsets run 0, 100 and 200, so at most three pages and 300 rows are read. A fourth page
        // is never requested, even if more requests exist.
        for (var offset = 0; offset < MaxListed; offset += 100)
        {
            // The state filter stays null unless pendingOnly is set. The approver filter applies
            // only when mineOnly is set and the session has a user id, so with mineOnly but no
            // user id, requests for every approver come back.
            var page = await access.Session.CallAsync(async (IAppContainer clients) =>
                (await clients.Resolve<IPurchaseInvoiceApprovalApiServiceAsyncClient>()
                    .GetPurchaseInvoiceApprovalRequestsPageAsync(new GetPurchaseInvoiceApprovalRequestsPageRequest
                    {
                        OrganizationalUnitIds = new List<int> { access.OrganizationalUnitId }.ToOptional<IList<int>>(),
                        States = pendingOnly ? new List<PurchaseInvoiceApprovalRequestState> { PurchaseInvoiceApprovalRequestState.Pending }.ToOptional<IList<PurchaseInvoiceApprovalRequestState>>() : null,
                        ApproverUserIds = mineOnly && access.UserId is { } user ? new List<int> { user }.ToOptional<IList<int>>() : null,
                        Offset = offset,
                        Count = 100,
                    })).UnwrapValue().Entries, "ListAsync");
            // A missing invoice shows as "#" plus its id, and a whitespace-only supplier reference
            // or comment becomes null.
            rows.AddRange(page.Select(it => new ApprovalRequestRow(
                it.Id, it.PurchaseInvoiceId,
                it.PurchaseInvoice?.Identifier ?? $"#{it.PurchaseInvoiceId}",
                it.PurchaseInvoice?.Supplier?.FullName,
                string.IsNullOrWhiteSpace(it.PurchaseInvoice?.SupplierReference) ? null : it.PurchaseInvoice!.SupplierReference,
                it.PurchaseInvoice?.InvoiceDate,
                it.PurchaseInvoice?.ExpectedTotal,
                it.State, it.ApproverUserId,
                it.RequestedInfo?.By, it.RequestedInfo?.At,
                string.IsNullOrWhiteSpace(it.RequestComment) ? null : it.RequestComment,
                it.ResponseInfo?.By, it.ResponseInfo?.At,
                string.IsNullOrWhiteSpace(it.ResponseComment) ? null : it.ResponseComment)));
            // A short page ends reading early. With 250 requests, pages of 100, 100 and 50 are
            // read, and the loop stops after the third.
            if (page.Count < 100)
                break;
        }
        // Null request times compare lowest, so descending order puts them last.
        return rows.OrderByDescending(it => it.RequestedAt).ToList();
    }

    /// <summary>
    /// A state not listed here falls back to the enum member's name, untranslated.
    /// </summary>
    public static string StateName(PurchaseInvoiceApprovalRequestState state) => state switch
    {
        PurchaseInvoiceApprovalRequestState.Pending => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Afventer godkendelse"),
        PurchaseInvoiceApprovalRequestState.Approved => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Godkendt"),
        PurchaseInvoiceApprovalRequestState.Rejected => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Afvist"),
        PurchaseInvoiceApprovalRequestState.Cancelled => Qualara.PointOfSale.OfflinePos.Store.Localization.Texts.L("Annulleret"),
        _ => state.ToString(),
    };
}
