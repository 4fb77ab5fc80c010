// Stand-in for the Qualara server's purchase invoice approvals (not in this repo): an approval asked of a user
// (requestPurchaseInvoiceApproval) is kept with its invoice, approver, comment and state (Pending), and the invoice names
// it as its last; approving, rejecting or cancelling it sets its state and the answer, by and when. The candidates are
// the users kept; an invoice's pending approval, an approval's model and the page are read from what is kept.
// A purchase order's approval (financial/purchaseOrder) moves the order's state: requestApprovalOnPurchaseOrder to
// PendingApproval, approvePurchaseOrder to Ordered, rejectPurchaseOrder back to Draft.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Approvals
{
    private const string Key = "financial/purchaseInvoiceApproval";
    private const int Pending = 1, Approved = 2, Rejected = 3, Cancelled = 4; // PurchaseInvoiceApprovalRequestState
    private const int Draft = 1, PendingApproval = 2, Ordered = 3; // PurchaseOrderState

    public static bool Answers(string service, string operation) => service == "purchaseInvoiceApproval" && operation is "requestPurchaseInvoiceApproval"
        or "approvePurchaseInvoice" or "rejectPurchaseInvoiceApproval" or "cancelPurchaseInvoiceApproval" or "getPendingPurchaseInvoiceApprovalRequest"
        or "getPurchaseInvoiceApprovalCandidates" or "getPurchaseInvoiceApprovalRequestModel" or "getPurchaseInvoiceApprovalRequestsPage"
        || service == "purchaseOrder" && operation is "requestApprovalOnPurchaseOrder" or "approvePurchaseOrder" or "rejectPurchaseOrder";

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        var type = shapes.Of("purchaseInvoiceApproval", operation);
        var approval = store.Find(Key, Shapes.Number(Shapes.Get(sent, "approvalRequestId")) ?? 0);
        var invoiceId = Shapes.Number(Shapes.Get(sent, "purchaseInvoiceId"));
        switch (operation)
        {
            case "requestApprovalOnPurchaseOrder" or "approvePurchaseOrder" or "rejectPurchaseOrder":
                var order = store.Find("financial/purchaseOrder", Shapes.Number(Shapes.Get(sent, "purchaseOrderId")) ?? 0)
                    ?? throw new RefusedException(5, "financial/purchaseOrder keeps no such order"); // NotExists
                order["state"] = operation.StartsWith("request") ? PendingApproval : operation.StartsWith("approve") ? Ordered : Draft;
                Store.Stamp(order, false);
                return null;
            case "requestPurchaseInvoiceApproval":
                var invoice = store.Find("financial/purchaseInvoice", invoiceId ?? 0);
                approval = store.Keep(Key, new JsonObject { ["purchaseInvoiceId"] = invoiceId, ["approverUserId"] = Shapes.Number(Shapes.Get(sent, "approverUserId")),
                    ["requestComment"] = Shapes.Unwrap(Shapes.Get(sent, "comment"))?.DeepClone(), ["state"] = Pending, ["requestedInfo"] = store.Trace(),
                    ["organizationalUnitId"] = invoice?["organizationalUnitId"]?.DeepClone() });
                Store.Stamp(approval, true, store.SignedIn);
                if (invoice is not null) invoice["lastApprovalRequestId"] = Store.IdOf(approval);
                return shapes.Answer(type, approval, null);
            case "approvePurchaseInvoice" or "rejectPurchaseInvoiceApproval" or "cancelPurchaseInvoiceApproval":
                if (approval is not null)
                {
                    approval["state"] = operation.StartsWith("approve") ? Approved : operation.StartsWith("reject") ? Rejected : Cancelled;
                    (approval["responseComment"], approval["responseInfo"]) = (Shapes.Unwrap(Shapes.Get(sent, "comment"))?.DeepClone(), store.Trace());
                    Store.Stamp(approval, false);
                }
                return shapes.Answer(type, approval, null);
            case "getPendingPurchaseInvoiceApprovalRequest":
                return shapes.Answer(type, Read(store, store.All(Key).LastOrDefault(a => Shapes.Number(a["purchaseInvoiceId"]) == invoiceId && Shapes.Number(a["state"]) == Pending)), null);
            case "getPurchaseInvoiceApprovalCandidates":
                return shapes.Answer(type, new JsonObject { ["approvers"] = new JsonArray(store.All("security/user").Select(u => (JsonNode)new JsonObject { ["userId"] = Store.IdOf(u) }).ToArray()) }, null);
            case "getPurchaseInvoiceApprovalRequestModel":
                return shapes.Answer(type, approval is null ? null : new JsonObject { ["approvalRequest"] = Read(store, approval) }, null);
            default:
                var found = store.Filter(Key, sent).Select(a => Read(store, a)!).ToList();
                return shapes.Answer(type, new JsonObject { ["entries"] = new JsonArray(GatewayApp.Page(found, sent).ToArray<JsonNode>()), ["overallEntryCount"] = found.Count }, null);
        }
    }

    /// <summary>An approval as read, with its invoice.</summary>
    private static JsonObject? Read(Store store, JsonObject? approval)
    {
        if (approval?.DeepClone() is not JsonObject read) return null;
        read["purchaseInvoice"] = store.Find("financial/purchaseInvoice", Shapes.Number(approval["purchaseInvoiceId"]) ?? 0)?.DeepClone();
        return read;
    }
}
