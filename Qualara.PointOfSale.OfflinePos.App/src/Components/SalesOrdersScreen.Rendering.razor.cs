/*
 * Builds the sales orders screen by hand as a Blazor render tree. BuildRenderTree draws one page
 * section in either list mode (heading, order list and the card of the chosen order) or editor
 * mode, and then draws the overlay dialogs after that section. Each Render helper reads component
 * state that event handlers elsewhere in the class set, such as _detail, _ticked, _busy, _editing
 * and the nullable dialog fields. Blazor re-renders after each callback, so these methods redraw
 * from the updated fields. Buttons that need the server stay in place but are disabled while
 * Access.IsOnline is false.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The sales orders screen: a searchable list of orders with bulk actions, a card for
/// the chosen order with its lines, notes and actions, the order editor, and the dialogs those
/// actions open.</summary>
public partial class SalesOrdersScreen : ComponentBase , IDisposable
{
    /// <summary>
    /// Fixed Danish culture for the dispatch quantities and invoice totals, so the decimal comma
    /// does not depend on the device culture: 1.5 shows as "1,5" and 1234.5 as "1.234,50" with N2.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Renders the whole screen by hand. Each sequence number must stay unique and constant for its
    /// call site, because the diff matches frames by these numbers. Reusing or reordering them
    /// makes Blazor rebuild elements or mix up component state across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Marks the start of each render for Stall, so renders of this screen can be told apart
        // from other work.
        Stall.Mark("SalesOrdersScreen render");
        // Each helper owns its own block of sequence numbers: the section uses 0–2, RenderHead
        // 3–60, RenderHints 61–86, RenderPendingChanges 87–115, RenderEditor 116–357, RenderOrders
        // 358–437 plus 834–836, and the dialogs 837 and up. A new frame must take an unused number
        // inside its helper's block, or the diff will match it against an unrelated frame.
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pos-page");
        // The overload without a value adds a bare attribute that marks the element but carries no
        // value.
        builder.AddAttribute(2, "data-new-tab");
        // While the editor is open the heading, search and create buttons are hidden. Hints and
        // pending changes stay visible in both modes.
        if (!_editing)
            RenderHead(builder);
        // Hints come before the editor or list in both modes, so errors, messages and the offline
        // note stay at the top whichever mode is active.
        RenderHints(builder);
        RenderPendingChanges(builder);
        // Only one of the editor and the list-plus-card view is built per render. Switching
        // _editing therefore removes the other mode's components and their internal state.
        if (_editing)
            RenderEditor(builder);
        else
            RenderOrders(builder);
        builder.CloseElement();
        // Dialogs are emitted after the section closes, so the overlays sit beside the page rather
        // than inside its layout.
        RenderDialogs(builder);
    }

    /// <summary>
    /// Draws the heading row in list mode: the plural caption with a help link, the search form,
    /// and a trailing group of toggle, bulk-invoice, refresh, settings and create controls.
    /// </summary>
    private void RenderHead(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pos-page-head");
        builder.OpenElement(5, "h2");
        // _plural is the plural caption used for the heading, and it is also used, lower-cased, in
        // the offline note and the bulk mail title.
        builder.AddContent(6, _plural);
        builder.OpenComponent<HelpLink>(7);
        builder.AddComponentParameter(8, "Tag", "ScreenSalesOrderList");
        builder.CloseComponent();
        builder.CloseElement();
        // Whitespace markup is kept between elements so inline elements keep the same spacing as
        // in the markup layout.
        builder.AddMarkupContent(9, "\r\n\t\t\t");
        builder.OpenElement(10, "form");
        builder.AddAttribute(11, "class", "pos-line-edit");
        // Submitting the search form, for example with Enter, reloads the list using the current
        // _search.
        builder.AddAttribute(12, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, ReloadAsync));
        builder.OpenElement(13, "input");
        builder.AddAttribute(14, "class", "pos-field pos-search-input");
        builder.AddAttribute(15, "data-hotkey", "Alt+S");
        builder.AddAttribute(16, "placeholder", T["Nummer, kunde, serienummer …"]);
        builder.AddAttribute(17, "autocomplete", "off");
        builder.AddAttribute(18, "data-scan", "field");
        // FormatValue and the binder on the next attribute form the hand-written equivalent of a
        // two-way bind on the input event.
        builder.AddAttribute(19, "value", BindConverter.FormatValue(_search));
        // Binds on every keystroke, so _search is always current when the form submits or F5
        // reloads.
        builder.AddAttribute(20, "oninput", EventCallback.Factory.CreateBinder(this, value => _search = value, _search));
        // Tells the renderer that the binder updates "value", so the field's value is not reset
        // while the user types.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n\t\t\t");
        builder.OpenElement(22, "span");
        builder.AddAttribute(23, "class", "pos-head-end");
        // The collect-here toggle only appears when _collectTypes is set. It is highlighted as
        // primary while the filter is on.
        if (_collectTypes)
        {
            builder.OpenElement(24, "button");
            // The class is built by concatenation. With the filter on, it reads "pos-primary
            // orders-to-collect", and with it off it reads "pos-secondary orders-to-collect".
            builder.AddAttribute(25, "class", (_toCollectHere ? "pos-primary" : "pos-secondary") + " orders-to-collect");
            // Online-only buttons stay visible but disabled offline, with a tooltip giving the
            // reason, so the layout does not shift when the connection drops.
            builder.AddAttribute(26, "disabled", !Access.IsOnline);
            builder.AddAttribute(27, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            // ToggleToCollectAsync flips the filter. Its value reaches the list through the
            // ToCollectHere parameter in RenderOrders.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleToCollectAsync));
            builder.AddContent(29, T["Til afhentning her"]);
            builder.CloseElement();
        }
        // The bulk invoicing button sits outside the _collectTypes check, so it is always drawn in
        // list mode and is only disabled when offline.
        builder.OpenElement(30, "button");
        builder.AddAttribute(31, "class", "pos-secondary orders-bulk-invoice");
        builder.AddAttribute(32, "disabled", !Access.IsOnline);
        builder.AddAttribute(33, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        // Only opens BulkInvoicingDialog. Closing it goes through CloseBulkInvoicingAsync.
        builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _bulkInvoicing = true));
        builder.OpenComponent<Icon>(35);
        builder.AddComponentParameter(36, "Name", "file");
        builder.CloseComponent();
        builder.AddContent(37, T["Samlet fakturering"]);
        builder.CloseElement();
        builder.AddMarkupContent(38, "\r\n\t\t\t\t");
        // Refresh calls the same ReloadAsync as the search form's submit, so both reload with the
        // current _search.
        builder.OpenElement(39, "button");
        builder.AddAttribute(40, "class", "pos-secondary pos-icon-button");
        builder.AddAttribute(41, "data-hotkey", "F5");
        builder.AddAttribute(42, "title", T["Opdatér"]);
        builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReloadAsync));
        builder.OpenComponent<Icon>(44);
        builder.AddComponentParameter(45, "Name", "refresh");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(46, "\r\n\t\t\t\t");
        // The settings gear is scoped by the device's organisational unit and the sales order
        // setting set.
        builder.OpenComponent<ScreenSettingsGear>(47);
        builder.AddComponentParameter(48, "Of", ScreenSettingSets.SalesOrder);
        builder.AddComponentParameter(49, "OrganizationalUnitId", Device.OrganizationalUnitId);
        // Passes the task type choices as a callback, so the settings gear loads them only when it
        // needs them.
        builder.AddComponentParameter(50, "Choices", new Func<string, Task<IReadOnlyList<ScreenSettingChoice>>>(TaskTypeChoicesAsync));
        builder.CloseComponent();
        builder.AddMarkupContent(51, "\r\n\t\t\t\t");
        // The create button has no online check, unlike most buttons here, so an order can be
        // started offline.
        builder.OpenElement(52, "button");
        builder.AddAttribute(53, "class", "pos-primary pos-icon-button pos-create");
        builder.AddAttribute(54, "data-hotkey", "Alt+N F1");
        builder.AddAttribute(55, "title", T["Opret"]);
        // Creating is blocked while another action is busy, so a new order cannot start partway
        // through an action.
        builder.AddAttribute(56, "disabled", _busy);
        // NewAsync starts a new order. The editor itself only appears once _editing is set and the
        // screen re-renders.
        builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NewAsync));
        builder.OpenComponent<Icon>(58);
        builder.AddComponentParameter(59, "Name", "plus");
        builder.AddComponentParameter(60, "Size", 26);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws, in order, the error text, the approved-day timer prompt, the current message and the
    /// offline note. Each block appears only when its own condition holds, so any mix of them can
    /// show at once.
    /// </summary>
    private void RenderHints(RenderTreeBuilder builder)
    {
        // _error and _message are plain strings that are drawn as text. A null value hides the
        // paragraph, but an empty string still renders an empty paragraph.
        if (_error != null)
        {
            builder.OpenElement(61, "p");
            builder.AddAttribute(62, "class", "pos-error");
            builder.AddContent(63, _error);
            builder.CloseElement();
        }
        // _approvedDayTimers is non-null only while timers on an already approved day are waiting
        // for a decision. Item1 holds those timers and its count is shown. Cancel just clears the
        // tuple and discards nothing.
        if (_approvedDayTimers is { } approved)
        {
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "pos-hint pos-timers-approved");
            builder.OpenElement(66, "p");
            // Only the count of timers is shown here. The timers themselves stay in Item1 until
            // the user deletes them or cancels.
            builder.AddContent(67, T.Format("{0} tidstagning(er) ligger på en dag, der allerede er godkendt, og kan ikke registreres.", approved.Item1.Count));
            builder.CloseElement();
            builder.AddMarkupContent(68, "\r\n\t\t\t");
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "pos-actions");
            builder.OpenElement(71, "button");
            builder.AddAttribute(72, "class", "pos-danger");
            builder.AddAttribute(73, "disabled", _busy);
            // The delete button is disabled while _busy, so it cannot start a second time while an
            // earlier action is still running.
            builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteApprovedDayTimersAsync));
            builder.AddContent(75, T["Slet tidstagningerne og fortsæt"]);
            builder.CloseElement();
            builder.AddMarkupContent(76, "\r\n\t\t\t\t");
            builder.OpenElement(77, "button");
            builder.AddAttribute(78, "class", "pos-secondary");
            // Cancel has no disabled attribute, so it stays usable while _busy and clears the
            // prompt at once.
            builder.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _approvedDayTimers = null));
            builder.AddContent(80, T["Annullér"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        if (_message != null)
        {
            builder.OpenElement(81, "p");
            builder.AddAttribute(82, "class", "pos-hint");
            builder.AddContent(83, _message);
            builder.CloseElement();
        }
        // The offline note uses the plural caption in lower case, for example "ordrer", in the
        // middle of a sentence.
        if (!Access.IsOnline)
        {
            builder.OpenElement(84, "p");
            builder.AddAttribute(85, "class", "mobile-offline-note pos-offline-note");
            // The invariant lower-casing keeps the caption's casing rules the same on every device
            // culture.
            builder.AddContent(86, T.Format("Offline — {0} vises som sidst hentet. Nye og rettede gemmes på kassen og sendes til Sapera, når der er forbindelse.", _plural.ToLowerInvariant()));
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Lists journal entries for orders that are not yet on Sapera. Nothing renders when there are
    /// none, so the section costs nothing in normal use.
    /// </summary>
    private void RenderPendingChanges(RenderTreeBuilder builder)
    {
        // ToList takes a single snapshot of the open entries, so the empty check and the loop both
        // see the same set, and the journal is enumerated only once per render.
        var changes = Changes.OpenEntries().Where(IsOrderChange).ToList();
        if (changes.Count == 0)
            return;

        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "pos-card-section pos-order-changes");
        builder.OpenElement(89, "h4");
        builder.AddContent(90, T["Venter på Sapera"]);
        builder.CloseElement();
        // Each entry becomes one row: its description, then a muted status text, then the buttons
        // that fit its state.
        foreach (var change in changes)
        {
            // A change belongs to the user who made it. With no current user, CurrentUser?.Id is
            // null and no change counts as mine.
            bool mine = change.BelongsTo(Changes.CurrentUser?.Id);
            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pos-sum-row");
            builder.OpenElement(93, "span");
            builder.AddContent(94, change.Description);
            builder.AddContent(95, " ");
            builder.OpenElement(96, "span");
            builder.AddAttribute(97, "class", "pos-muted");
            // A pending entry reads "venter" for its owner and names the other user otherwise. A
            // non-pending entry has failed, and its Message explains why.
            builder.AddContent(98, change.State != JournalState.Pending
                ? change.Message
                : mine ? T["venter"] : T.Format("venter på at {0} logger på", change.UserName));
            builder.CloseElement();
            builder.CloseElement();
            // Pending entries can only be taken over. Failed entries offer completing anyway or
            // dropping, and each of these has its own handler.
            if (change.State == JournalState.Pending)
            {
                // Take-over is offered only on another user's change and only when someone is
                // logged on to take it over.
                if (!mine && Changes.CurrentUser != null)
                {
                    builder.OpenElement(99, "button");
                    builder.AddAttribute(100, "class", "pos-link pos-order-take-over");
                    builder.AddAttribute(101, "disabled", _busy);
                    // The lambda captures this iteration's change. Since C# 5 a foreach variable
                    // is fresh on each pass, so each button acts on its own entry.
                    builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TakeOverAsync(change)));
                    builder.AddContent(103, T["Overtag"]);
                    builder.CloseElement();
                }
            }
            else
            {
                // The two buttons for a failed entry are wrapped in one span, so they sit together
                // at the end of the row.
                builder.OpenElement(104, "span");
                builder.OpenElement(105, "button");
                builder.AddAttribute(106, "class", "pos-link");
                builder.AddAttribute(107, "disabled", _busy);
                // Retry is given only the entry id, while Drop on the next button is given the
                // whole entry. The two handlers take different argument types.
                builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(change.Id)));
                builder.AddContent(109, T["Gennemfør alligevel"]);
                builder.CloseElement();
                builder.AddMarkupContent(110, "\r\n\t\t\t\t\t\t\t");
                builder.OpenElement(111, "button");
                builder.AddAttribute(112, "class", "pos-link");
                builder.AddAttribute(113, "disabled", _busy);
                // DropChange is synchronous, so the EventCallback re-renders the screen as soon as
                // it returns.
                builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DropChange(change)));
                builder.AddContent(115, T["Drop"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Editor mode. OrderEditPanel gets every lookup as a callback, so it never touches the
    /// catalogue, customers or journal directly.
    /// </summary>
    private void RenderEditor(RenderTreeBuilder builder)
    {
        // OrderEditPanel owns the form. This screen supplies data and behaviour to it only through
        // the parameters below, and it learns of results through Save, OnSaved and OnClosed.
        builder.OpenComponent<OrderEditPanel>(116);
        // Editing is passed to the panel next to _editId and _start. Together they tell the panel
        // what it is opening.
        builder.AddComponentParameter(117, "Editing", Editing);
        builder.AddComponentParameter(118, "OrderId", _editId);
        // AI text improvement is passed only with the Ai permission. A null callback tells the
        // panel to hide the feature.
        builder.AddComponentParameter(119, "ImproveText", Access.Permissions.Ai ? new Func<string, Task<string>>(this.Ai.ImproveTextAsync) : null);
        // MoreKeys hands the panel a hotkey string and is passed on unchanged.
        builder.AddComponentParameter(120, "MoreKeys", "Alt+I Alt+-");
        builder.AddComponentParameter(121, "OrganizationalUnitId", Device.OrganizationalUnitId);
        builder.AddComponentParameter(122, "Caption", _singular);
        // Delegates and lambdas are reference types that Blazor does not treat as unchanged, so
        // the panel gets a fresh parameter set on every render of this screen.
        builder.AddComponentParameter(123, "CustomerSearch", new Func<string, IReadOnlyList<CustomerInfo>>(SearchCustomers));
        // The full customer and product searches return tasks, because they run through the
        // pickers drawn below. The quick searches on the nearby lines return lists directly.
        builder.AddComponentParameter(124, "FullCustomerSearch", new Func<Task<CustomerInfo>>(PickCustomerAsync));
        builder.AddComponentParameter(125, "FullProductSearch", new Func<Task<ProductHit>>(PickProductAsync));
        // VatRate and CostPrice share one signature, an int plus an optional int returning an
        // optional decimal. A null result lets the panel tell "no value" apart from zero.
        builder.AddComponentParameter(126, "ProductVatRate", new Func<int, int?, decimal?>(VatRate));
        builder.AddComponentParameter(127, "ProductCostPrice", new Func<int, int?, decimal?>(CostPrice));
        // The profit display is allowed only for users who may see cost prices.
        builder.AddComponentParameter(128, "ShowProfitAllowed", Access.Permissions.SeeCostPrice);
        builder.AddComponentParameter(129, "ProductAvailable", new Func<int, int?, Task<decimal?>>(ProductAvailableAsync));
        // Images are attached through Orders directly. The panel passes an int, a string and the
        // raw bytes, and awaits the upload.
        builder.AddComponentParameter(130, "AttachImage", new Func<int, string, byte[], Task>(this.Orders.AttachAsync));
        builder.AddComponentParameter(131, "CreateCustomer", new Func<CustomerDraft, Task<CustomerInfo>>(CreateCustomerAsync));
        builder.AddComponentParameter(132, "ProductSearch", new Func<string, IReadOnlyList<ProductHit>>(SearchProducts));
        builder.AddComponentParameter(133, "ProductName", new Func<int, string>(ProductName));
        builder.AddComponentParameter(134, "Start", _start);
        // Save is a plain Func, so the panel can await it and read any exception it throws.
        // OnSaved is an EventCallback, which also re-renders this screen afterwards.
        builder.AddComponentParameter(135, "Save", new Func<OrderEdit, Task>(SaveAsync));
        builder.AddComponentParameter(136, "OnSaved", EventCallback.Factory.Create<OrderEdit>(this, SavedAsync));
        // CloseEditor takes no argument. Blazor turns it into a callback with no value, and the
        // screen re-renders after it runs.
        builder.AddComponentParameter(137, "OnClosed", EventCallback.Factory.Create(this, CloseEditor));
        // The panel calls this Action on a fresh OrderEdit, so defaults are filled in before the
        // user sees the form.
        builder.AddComponentParameter(138, "NewOrderDefaults", new Action<OrderEdit>(ApplyNewOrderDefaults));
        // Setting _customerCardFor opens CustomerCardDialog from RenderDialogs. Because dialogs
        // render after the section in both modes, the card appears over the editor.
        builder.AddComponentParameter(139, "OnOpenCustomer", EventCallback.Factory.Create<int>(this, id => _customerCardFor = id));
        builder.AddComponentParameter(140, "OnOpenInstance", EventCallback.Factory.Create<int>(this, OnOpenInstance));
        // The fragment parameters use sequence numbers spaced apart, because each fragment's own
        // content uses the numbers in between. A new frame here needs a number outside those
        // ranges.
        builder.AddAttribute(141, "Notices", new RenderFragment<int>(OrderWarnings));
        builder.AddAttribute(148, "Tools", new RenderFragment<int>(OrderSteps));
        builder.AddAttribute(246, "Common", new RenderFragment<int>(OrderCommonActions));
        builder.AddAttribute(277, "More", new RenderFragment<int>(MoreFragment));
        builder.AddAttribute(337, "Below", new RenderFragment<int>(BelowFragment));
        builder.CloseComponent();
        // The pickers and the create dialog render beside the editor, not instead of it. Each one
        // is open while its pending field is non-null.
        if (_customerPick != null)
        {
            builder.OpenComponent<CustomerPicker>(348);
            // The same handler settles both outcomes: a picked customer, or null from OnClose on
            // the next line.
            builder.AddComponentParameter(349, "OnPick", EventCallback.Factory.Create<CustomerListItem>(this, CustomerPicked));
            builder.AddComponentParameter(350, "OnClose", EventCallback.Factory.Create(this, () => CustomerPicked(null)));
            builder.CloseComponent();
        }
        if (_productPick != null)
        {
            // The product picker follows the same pattern with _productPick and ProductPicked.
            // Closing passes null.
            builder.OpenComponent<ProductPicker>(351);
            builder.AddComponentParameter(352, "OnPick", EventCallback.Factory.Create<ProductHit>(this, ProductPicked));
            builder.AddComponentParameter(353, "OnClose", EventCallback.Factory.Create(this, () => ProductPicked(null)));
            builder.CloseComponent();
        }
        // Item1 of _customerCreate is the draft that pre-fills the dialog.
        if (_customerCreate is { } create)
        {
            builder.OpenComponent<CustomerCreateDialog>(354);
            builder.AddComponentParameter(355, "Draft", create.Item1);
            // CustomerCreated gets the new customer on success, or null when the dialog is closed,
            // so the waiting create call always ends.
            builder.AddComponentParameter(356, "OnCreated", EventCallback.Factory.Create<CustomerInfo>(this, CustomerCreated));
            builder.AddComponentParameter(357, "OnClose", EventCallback.Factory.Create(this, () => CustomerCreated(null)));
            builder.CloseComponent();
        }
    }

    private void RenderOrders(RenderTreeBuilder builder)
    {
        // The outer div holds two columns: the list column, and the column for the chosen order's
        // card or the placeholder.
        builder.OpenElement(358, "div");
        // "pos-orders-open" switches the layout to list plus card while an order is open.
        builder.AddAttribute(359, "class", "pos-drafts pos-orders " + (_detail != null ? "pos-orders-open" : ""));
        builder.OpenElement(360, "div");
        builder.AddAttribute(361, "class", "pos-drafts-list");
        // Orders created offline are not on Sapera yet, so they are drawn above the server list
        // from the journal. They have no identifier or total, which leaves the total cell empty.
        foreach (var (entry, created) in Journal.PendingCreates())
        {
            builder.OpenElement(362, "button");
            builder.AddAttribute(363, "class", "pos-history-row pos-order-row pos-order-new");
            // Clicking a row for a new order reopens its journalled data in the editor through
            // EditCreated, not through OpenAsync, because the server has no id for it yet.
            builder.AddAttribute(364, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditCreated(created)));
            builder.OpenElement(365, "span");
            builder.AddAttribute(366, "class", "pos-history-number");
            builder.AddContent(367, T["Ny"]);
            builder.AddMarkupContent(368, " · ");
            // A new order may have no customer yet.
            builder.AddContent(369, created.Order.CustomerName ?? T["ingen kunde"]);
            builder.AddMarkupContent(370, "\r\n\t\t\t\t\t\t");
            builder.OpenElement(371, "span");
            builder.AddAttribute(372, "class", "pos-muted");
            builder.AddContent(373, created.Order.Subject);
            builder.AddMarkupContent(374, " · ");
            // An entry that is not pending was refused by Sapera and is marked "afvist".
            builder.AddContent(375, entry.State == JournalState.Pending ? T["venter på Sapera"] : T["afvist"]);
            builder.CloseElement();
            builder.CloseElement();
            // The empty total span keeps these rows in the same column layout as the server rows.
            builder.AddMarkupContent(376, "\r\n\t\t\t\t\t<span class=\"pos-history-total\"></span>");
            builder.CloseElement();
        }
        // The bulk action bar appears only while at least one row is ticked.
        if (_ticked.Count > 0)
            RenderTickedBar(builder);
        builder.OpenComponent<SalesOrderList>(424);
        // The list gets the current search text on every render. ReloadAsync is what forces a
        // refresh.
        builder.AddComponentParameter(425, "Search", _search);
        builder.AddComponentParameter(426, "ToCollectHere", _toCollectHere);
        // PrepareOffline asks the list to keep what it fetches, so the offline view can show
        // orders as last fetched.
        builder.AddComponentParameter(427, "PrepareOffline", true);
        builder.AddComponentParameter(428, "Checkable", true);
        // The list reports its whole selection each time it changes, and _ticked is replaced
        // outright rather than updated piece by piece.
        builder.AddComponentParameter(429, "OnCheckedChanged", EventCallback.Factory.Create<IReadOnlyList<SalesOrderListItem>>(this, ticked => _ticked = ticked));
        // RowClass and RowNote are called by the list per row to style the row and add trailing
        // text.
        builder.AddComponentParameter(430, "RowClass", new Func<SalesOrderListItem, string>(RowClass));
        builder.AddComponentParameter(431, "Trailing", new Func<SalesOrderListItem, string>(RowNote));
        // A single click loads the order into the card through OpenAsync. A double click skips the
        // card and opens the editor through EditFromList.
        builder.AddComponentParameter(432, "OnRowClick", EventCallback.Factory.Create<SalesOrderListItem>(this, order => OpenAsync(order.Id)));
        builder.AddComponentParameter(433, "OnRowDoubleClick", EventCallback.Factory.Create<SalesOrderListItem>(this, order => EditFromList(order.Id)));
        // Keeps a reference to the list. The card reads Listed and UserName from it, and the
        // reference is null until the list has rendered once.
        builder.AddComponentReferenceCapture(434, component => _list = (SalesOrderList)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(435, "\r\n\r\n\t\t");
        builder.OpenElement(436, "div");
        builder.AddAttribute(437, "class", "pos-drafts-lines");
        // Both branches draw inside the same lines column. The placeholder uses 834–836, above the
        // card's range, so the two branches never share a sequence number.
        if (_detail is { } detail)
        {
            RenderOrderCard(builder, detail);
        }
        else
        {
            builder.OpenElement(834, "p");
            builder.AddAttribute(835, "class", "pos-muted");
            // For example, with a singular caption of "Ordre" the placeholder reads "Vælg en
            // ordre.".
            builder.AddContent(836, T.Format("Vælg en {0}.", _singular.ToLowerInvariant()));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The bulk buttons need a connection. Ready and Work done are disabled unless at least one
    /// ticked order qualifies, and the handlers are expected to act only on orders that qualify.
    /// </summary>
    private void RenderTickedBar(RenderTreeBuilder builder)
    {
        // Draws the bar of bulk actions for the ticked orders: a count, then the Ready, Work done,
        // Print, Mail and Clear buttons.
        builder.OpenElement(377, "div");
        builder.AddAttribute(378, "class", "pos-card-actions orders-bulk");
        builder.OpenElement(379, "strong");
        builder.AddAttribute(380, "class", "orders-bulk-count");
        // The count is the total number ticked, including orders that the Ready or Work done
        // actions would skip.
        builder.AddContent(381, T.Format("{0} valgt", _ticked.Count));
        builder.CloseElement();
        builder.AddMarkupContent(382, "\r\n\t\t\t\t\t");
        builder.OpenElement(383, "button");
        builder.AddAttribute(384, "class", "pos-secondary orders-bulk-ready");
        // For example, if three orders are ticked and none passes CanSetReady, the button is
        // disabled. If one passes, it is enabled even though the other two do not.
        builder.AddAttribute(385, "disabled", _busy || !Access.IsOnline || !_ticked.Any(CanSetReady));
        builder.AddAttribute(386, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetTickedReadyAsync));
        builder.AddAttribute(387, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(388);
        builder.AddComponentParameter(389, "Name", "play");
        builder.CloseComponent();
        builder.AddContent(390, T["Sæt klar"]);
        builder.CloseElement();
        builder.AddMarkupContent(391, "\r\n\t\t\t\t\t");
        builder.OpenElement(392, "button");
        builder.AddAttribute(393, "class", "pos-secondary orders-bulk-done");
        builder.AddAttribute(394, "disabled", _busy || !Access.IsOnline || !_ticked.Any(CanMarkWorkDone));
        builder.AddAttribute(395, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MarkTickedWorkDoneAsync));
        builder.AddAttribute(396, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(397);
        builder.AddComponentParameter(398, "Name", "check-circle");
        builder.CloseComponent();
        builder.AddContent(399, T["Arbejde udført"]);
        builder.CloseElement();
        builder.AddMarkupContent(400, "\r\n\t\t\t\t\t");
        builder.OpenElement(401, "button");
        builder.AddAttribute(402, "class", "pos-secondary orders-bulk-print");
        // Print and mail have no per-order check. Any ticked order enables them once the device is
        // online and nothing is busy.
        builder.AddAttribute(403, "disabled", _busy || !Access.IsOnline);
        builder.AddAttribute(404, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintTickedAsync));
        builder.AddAttribute(405, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(406);
        builder.AddComponentParameter(407, "Name", "print");
        builder.CloseComponent();
        builder.AddContent(408, T["Udskriv"]);
        builder.CloseElement();
        builder.AddMarkupContent(409, "\r\n\t\t\t\t\t");
        builder.OpenElement(410, "button");
        builder.AddAttribute(411, "class", "pos-secondary orders-bulk-email");
        builder.AddAttribute(412, "disabled", _busy || !Access.IsOnline);
        // AskMailTickedAsync comes before the send. The confirmation drawn by RenderBulkMailDialog
        // appears while _bulkMail is set.
        builder.AddAttribute(413, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AskMailTickedAsync));
        builder.AddAttribute(414, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(415);
        builder.AddComponentParameter(416, "Name", "file");
        builder.CloseComponent();
        builder.AddContent(417, T["Send pr. mail"]);
        builder.CloseElement();
        builder.AddMarkupContent(418, "\r\n\t\t\t\t\t");
        builder.OpenElement(419, "button");
        builder.AddAttribute(420, "class", "pos-secondary orders-bulk-clear");
        // Clear depends only on _busy, so the selection can be cleared offline.
        builder.AddAttribute(421, "disabled", _busy);
        builder.AddAttribute(422, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearTickedAsync));
        builder.AddContent(423, T["Fjern markering"]);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the chosen order as a card: the head with identity, status, customer and meta, then
    /// task, fields, lines, time tracking, notes, warnings, actions, PDF preview and files.
    /// Sequence numbers 438–833 belong to this card and the two action helpers.
    /// </summary>
    private void RenderOrderCard(RenderTreeBuilder builder, SalesOrderDetail detail)
    {
        // The summary is the same kind of list item the list rows use. It is passed to
        // RenderOrderActions and used for state, identity and totals.
        var order = detail.Summary;
        // The list row can carry fields the detail lacks, such as the type name or the customer
        // number. It is null if the order is not in the loaded page.
        var listed = _list?.Listed?.FirstOrDefault(o => o.Id == order.Id);

        builder.OpenElement(438, "div");
        builder.AddAttribute(439, "class", "pos-card-section pos-order-head");
        builder.OpenElement(440, "button");
        builder.AddAttribute(441, "class", "pos-link pos-card-close");
        builder.AddAttribute(442, "title", T["Luk"]);
        // CloseCardAsync clears the card. RenderOrders then shows the placeholder again, and the
        // dialogs that depend on _detail close as well.
        builder.AddAttribute(443, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseCardAsync));
        builder.OpenComponent<Icon>(444);
        builder.AddComponentParameter(445, "Name", "x");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(446, "\r\n\t\t\t\t\t");
        builder.OpenElement(447, "div");
        builder.AddAttribute(448, "class", "pos-order-head-top");
        builder.OpenElement(449, "span");
        builder.AddAttribute(450, "class", "pos-order-number");
        // The number line reads as the singular caption, a space, then the identifier, built from
        // three separate content frames.
        builder.AddContent(451, _singular);
        builder.AddContent(452, " ");
        builder.AddContent(453, order.Identifier);
        builder.CloseElement();
        // The type name comes from the detail first and the list row second. The badge is left out
        // when neither has it.
        if ((order.TypeName ?? listed?.TypeName) is string typeName)
        {
            builder.OpenElement(454, "span");
            builder.AddAttribute(455, "class", "pos-badge");
            builder.OpenComponent<Icon>(456);
            builder.AddComponentParameter(457, "Name", "file");
            builder.AddComponentParameter(458, "Size", 14);
            builder.CloseComponent();
            builder.AddContent(459, typeName);
            builder.CloseElement();
        }
        // The chip's tone and icon both come from extension methods on the order state, so the
        // colour and icon always follow the state shown in the text.
        builder.OpenComponent<StatusChip>(460);
        builder.AddComponentParameter(461, "Text", order.StateName);
        builder.AddComponentParameter(462, "Tone", order.State.Tone());
        builder.AddComponentParameter(463, "IconName", order.State.Icon());
        builder.AddComponentParameter(464, "Class", "pos-order-state");
        builder.CloseComponent();
        builder.CloseElement();
        // With a customer actor the name is a button that opens the customer card. Otherwise it is
        // plain text, or "Ingen kunde".
        if (order.CustomerActorId is int cardFor)
        {
            builder.OpenElement(465, "button");
            builder.AddAttribute(466, "type", "button");
            builder.AddAttribute(467, "class", "pos-order-customer order-customer-open");
            builder.AddAttribute(468, "title", T["Åbn kunden"]);
            builder.AddAttribute(469, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _customerCardFor = cardFor));
            // The button shows CustomerNameOnly(order), while the plain branch shows CustomerName
            // directly with a fallback text.
            builder.AddContent(470, CustomerNameOnly(order));
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(471, "div");
            builder.AddAttribute(472, "class", "pos-order-customer");
            builder.AddContent(473, order.CustomerName ?? T["Ingen kunde"]);
            builder.CloseElement();
        }
        var identification = order.CustomerIdentification ?? listed?.CustomerIdentification;
        // Joins the customer number, phone and email that are present, for example "Kundenr. 1001
        // · 12345678". Both null and empty parts are dropped.
        var contact = new[]
        {
            identification != null ? T.Format("Kundenr. {0}", identification) : null,
            detail.Phone,
            detail.Email,
        }.Where(part => !string.IsNullOrEmpty(part)).ToList();
        // If the customer number, phone and email are all missing or empty, the whole contact line
        // is left out.
        if (contact.Count > 0)
        {
            builder.OpenElement(474, "div");
            builder.AddAttribute(475, "class", "pos-muted");
            builder.AddContent(476, string.Join(" · ", contact));
            builder.CloseElement();
        }
        // A null subject leaves out the div, but an empty subject still renders an empty div.
        if (order.Subject != null)
        {
            builder.OpenElement(477, "div");
            builder.AddAttribute(478, "class", "pos-order-subject");
            builder.AddContent(479, order.Subject);
            builder.CloseElement();
        }
        // The meta row always contains the creation date. The assignee, promise, instance, collect
        // location and quote link are added only when present.
        builder.OpenElement(480, "div");
        builder.AddAttribute(481, "class", "pos-order-meta");
        builder.OpenElement(482, "span");
        builder.OpenComponent<Icon>(483);
        builder.AddComponentParameter(484, "Name", "calendar");
        builder.AddComponentParameter(485, "Size", 15);
        builder.CloseComponent();
        // CreatedAt is converted to local time before formatting, so the date follows the till's
        // zone. Promised and task times below are formatted as they are stored.
        builder.AddContent(486, order.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy"));
        builder.CloseElement();
        // The assignee is shown only when the list can resolve the user id to a name.
        if (order.AssigneeUserId is int assignee && _list?.UserName(assignee) is string assigneeName)
        {
            builder.OpenElement(487, "span");
            builder.OpenComponent<Icon>(488);
            builder.AddComponentParameter(489, "Name", "user");
            builder.AddComponentParameter(490, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(491, assigneeName);
            builder.CloseElement();
        }
        // The promise uses the format inside the text: for example, 3 May at 14:30 renders as
        // "Lovet færdig 03-05-2024 14:30" in the value's own offset.
        if (order.PromisedAt is DateTimeOffset promised)
        {
            builder.OpenElement(492, "span");
            builder.AddAttribute(493, "title", T["Aftalt leveringsdato"]);
            builder.OpenComponent<Icon>(494);
            builder.AddComponentParameter(495, "Name", "clock");
            builder.AddComponentParameter(496, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(497, T.Format("Lovet færdig {0:dd-MM-yyyy HH:mm}", promised));
            builder.CloseElement();
        }
        // ProductInstance is shown as text here. Its id, ProductInstanceId, is what the files
        // section receives further down.
        if (order.ProductInstance != null)
        {
            builder.OpenElement(498, "span");
            builder.OpenComponent<Icon>(499);
            builder.AddComponentParameter(500, "Name", "tag");
            builder.AddComponentParameter(501, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(502, order.ProductInstance);
            builder.CloseElement();
        }
        // The collect location shows only for orders that support collection and are not collected
        // at this store. A null CollectAtName means the order's own store.
        if (_detail is { SupportsCollect: true, IsCollectedHere: false } collectDetail)
        {
            builder.OpenElement(503, "span");
            builder.AddAttribute(504, "class", "order-collect-at");
            builder.OpenComponent<Icon>(505);
            builder.AddComponentParameter(506, "Name", "building");
            builder.AddComponentParameter(507, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(508, T.Format("Afhentes i {0}", collectDetail.CollectAtName ?? T["ordrens egen butik"]));
            // The location can be changed only before the work is done and while nothing has been
            // collected.
            if (order.State is SalesOrderState.Draft or SalesOrderState.InProgress && !collectDetail.IsCollected)
            {
                builder.OpenElement(509, "button");
                builder.AddAttribute(510, "type", "button");
                builder.AddAttribute(511, "class", "pos-link order-collect-at-change");
                builder.AddAttribute(512, "disabled", _busy || !Access.IsOnline);
                // ChooseCollectAtAsync prepares the store list. The collect-at dialog appears
                // while _collectStores and _detail are both set.
                builder.AddAttribute(513, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChooseCollectAtAsync));
                builder.AddContent(514, T["Skift"]);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        // The quote link needs both a quote id and a host that handles OnOpenQuote. If the quote
        // identifier is missing, the raw id is shown instead.
        if (_detail?.QuoteId is int quoteId && OnOpenQuote.HasDelegate)
        {
            builder.OpenElement(515, "button");
            builder.AddAttribute(516, "data-opens");
            builder.AddAttribute(517, "type", "button");
            builder.AddAttribute(518, "class", "pos-link order-quote-link");
            // The quote id is copied into quoteId, so the callback sends the id from this render
            // to the host.
            builder.AddAttribute(519, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenQuote.InvokeAsync(quoteId)));
            builder.OpenComponent<Icon>(520);
            builder.AddComponentParameter(521, "Name", "file");
            builder.AddComponentParameter(522, "Size", 15);
            builder.CloseComponent();
            // If the quote identifier is missing, quote 512 shows as "Fra tilbud 512".
            builder.AddContent(523, T.Format("Fra tilbud {0}", _detail.QuoteIdentifier ?? quoteId.ToString()));
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // A queued edit is not yet visible in the card's data, so its subject is shown as a notice
        // until Sapera returns it.
        if (Journal.PendingEdit(order.Id) is { } pendingEdit)
        {
            builder.OpenElement(524, "p");
            builder.AddAttribute(525, "class", "pos-hint pos-order-pending");
            builder.AddContent(526, T.Format("Rettelser venter på Sapera (vises herunder, når Sapera har dem): {0}", pendingEdit.Change.Edited.Subject));
            builder.CloseElement();
        }
        // The task section appears if there is a description or a start time. A task that has only
        // an end time is not shown.
        if (detail.TaskDescription != null || detail.TaskStart.HasValue)
        {
            builder.OpenElement(527, "div");
            builder.AddAttribute(528, "class", "pos-card-section");
            builder.OpenElement(529, "h4");
            builder.OpenComponent<Icon>(530);
            builder.AddComponentParameter(531, "Name", "wrench");
            builder.AddComponentParameter(532, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(533, T["Opgave"]);
            // Task time reads, for example, " · 03-05 09:00" then "–11:30". The end is shown only
            // as a time, on the start's day.
            builder.AddContent(534, detail.TaskStart is DateTimeOffset taskStart ? $" · {taskStart:dd-MM HH:mm}" : "");
            // The end is shown even when there is no start, in which case it renders as a bare
            // "–11:30" after the heading.
            builder.AddContent(535, detail.TaskEnd is DateTimeOffset taskEnd ? $"–{taskEnd:HH:mm}" : "");
            builder.CloseElement();
            if (detail.TaskDescription != null)
            {
                builder.OpenComponent<HtmlEditor>(536);
                builder.AddComponentParameter(537, "Value", detail.TaskDescription);
                builder.AddComponentParameter(538, "Bare", true);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        // Fields are (label, value) pairs, one row each. The section is left out when the list is
        // empty.
        if (detail.Fields.Count > 0)
        {
            builder.OpenElement(539, "div");
            builder.AddAttribute(540, "class", "pos-card-section");
            foreach (var (label, value) in detail.Fields)
            {
                builder.OpenElement(541, "div");
                builder.AddAttribute(542, "class", "pos-sum-row");
                builder.OpenElement(543, "span");
                builder.AddContent(544, label);
                builder.CloseElement();
                builder.OpenElement(545, "span");
                builder.AddContent(546, value);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.OpenElement(547, "div");
        builder.AddAttribute(548, "class", "pos-card-section");
        builder.OpenElement(549, "h4");
        builder.OpenComponent<Icon>(550);
        builder.AddComponentParameter(551, "Name", "box");
        builder.AddComponentParameter(552, "Size", 15);
        builder.CloseComponent();
        builder.AddContent(553, T["Linjer"]);
        builder.CloseElement();
        // The empty notice and the loop are independent. With no lines the notice shows and the
        // loop draws nothing, and the total row still follows.
        if (detail.Lines.Count == 0)
        {
            builder.OpenElement(554, "p");
            builder.AddAttribute(555, "class", "pos-muted");
            builder.AddContent(556, T["Ingen linjer."]);
            builder.CloseElement();
        }
        foreach (var line in detail.Lines)
        {
            builder.OpenElement(557, "div");
            builder.AddAttribute(558, "class", "pos-sum-row");
            builder.OpenElement(559, "span");
            // "0.##" drops trailing zeros, so 2.50 shows as 2.5 and 3 as 3, in the current
            // culture.
            builder.AddContent(560, line.Quantity.ToString("0.##"));
            builder.AddMarkupContent(561, " × ");
            builder.AddContent(562, line.Name);
            builder.CloseElement();
            builder.OpenElement(563, "span");
            // Line amounts and the total use "N2" in the current culture, not Danish. So 1234.5
            // shows as "1,234.50" under en-US and as "1.234,50" under da-DK.
            builder.AddContent(564, line.Amount.ToString("N2"));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(565, "div");
        builder.AddAttribute(566, "class", "pos-sum-row");
        builder.OpenElement(567, "strong");
        builder.AddContent(568, T["I alt"]);
        builder.CloseElement();
        builder.OpenElement(569, "strong");
        // The total comes from the summary, not from adding up the drawn lines.
        builder.AddContent(570, order.Total.ToString("N2"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // Time tracking is shown only while work is still open, meaning Registered, Ready or
        // WorkDone.
        if (order.State is SalesOrderState.Draft or SalesOrderState.InProgress or SalesOrderState.WorkDone)
        {
            builder.OpenElement(571, "div");
            builder.AddAttribute(572, "class", "pos-card-section");
            builder.OpenElement(573, "h4");
            builder.OpenComponent<Icon>(574);
            builder.AddComponentParameter(575, "Name", "clock");
            builder.AddComponentParameter(576, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(577, T["Tidstagning"]);
            builder.CloseElement();
            builder.AddMarkupContent(578, "\r\n\t\t\t\t\t\t");
            // TimeTrackerPanel gets only the order id and manages its own timers.
            builder.OpenComponent<TimeTrackerPanel>(579);
            builder.AddComponentParameter(580, "SalesOrderId", order.Id);
            builder.CloseComponent();
            builder.CloseElement();
        }
        // Each note gets its own heading and a read-only HtmlEditor. The shared section is left
        // out only when both notes are null.
        if (detail.PublicNote != null || detail.InternalNote != null)
        {
            builder.OpenElement(581, "div");
            builder.AddAttribute(582, "class", "pos-card-section");
            if (detail.PublicNote != null)
            {
                builder.OpenElement(583, "h4");
                builder.OpenComponent<Icon>(584);
                builder.AddComponentParameter(585, "Name", "file");
                builder.AddComponentParameter(586, "Size", 15);
                builder.CloseComponent();
                builder.AddContent(587, T["Note"]);
                builder.CloseElement();
                builder.AddMarkupContent(588, "\r\n\t\t\t\t\t\t\t");
                builder.OpenComponent<HtmlEditor>(589);
                builder.AddComponentParameter(590, "Value", detail.PublicNote);
                builder.AddComponentParameter(591, "Bare", true);
                builder.CloseComponent();
            }
            if (detail.InternalNote != null)
            {
                builder.OpenElement(592, "h4");
                builder.OpenComponent<Icon>(593);
                builder.AddComponentParameter(594, "Name", "alert");
                builder.AddComponentParameter(595, "Size", 15);
                builder.CloseComponent();
                builder.AddContent(596, T["Intern note"]);
                builder.CloseElement();
                builder.AddMarkupContent(597, "\r\n\t\t\t\t\t\t\t");
                builder.OpenComponent<HtmlEditor>(598);
                builder.AddComponentParameter(599, "Value", detail.InternalNote);
                builder.AddComponentParameter(600, "Bare", true);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        // Each warning string becomes its own paragraph with an alert icon, shown under the notes.
        foreach (var warning in _warnings)
        {
            builder.OpenElement(601, "p");
            builder.AddAttribute(602, "class", "pos-warning order-warning");
            builder.OpenComponent<Icon>(603);
            builder.AddComponentParameter(604, "Name", "alert");
            builder.AddComponentParameter(605, "Size", 15);
            builder.CloseComponent();
            builder.AddContent(606, warning);
            builder.CloseElement();
        }
        // _working maps an order id to the names of users timing it now, shown comma-separated.
        if (_working.TryGetValue(order.Id, out var workers))
        {
            builder.OpenElement(607, "p");
            builder.AddAttribute(608, "class", "pos-hint order-working");
            builder.OpenComponent<Icon>(609);
            builder.AddComponentParameter(610, "Name", "play");
            builder.AddComponentParameter(611, "Size", 15);
            builder.CloseComponent();
            // For example, two workers render as "Anna, Bo arbejder på den nu".
            builder.AddContent(612, T.Format("{0} arbejder på den nu", string.Join(", ", workers)));
            builder.CloseElement();
        }
        // An order collected at this store gets the collect actions instead of the normal ones.
        // The normal actions do not apply to it here.
        if (_detail is { IsCollectedHere: true })
            RenderCollectActions(builder);
        else
            RenderOrderActions(builder, order);
        // _preview holds a URL for the printed PDF, shown inline under the actions.
        if (_preview is string preview)
        {
            // The preview sits after the actions and before the files section, and uses the
            // singular caption as its title.
            builder.OpenElement(819, "iframe");
            builder.AddAttribute(820, "class", "pos-pdf-preview");
            builder.AddAttribute(821, "src", preview);
            builder.AddAttribute(822, "title", _singular);
            builder.CloseElement();
        }
        // The files section loads from Sapera, so it is left out entirely offline rather than
        // shown empty.
        if (Access.IsOnline)
        {
            builder.OpenComponent<OrderFilesSection>(823);
            // The files section reports a document as a (kind, id) tuple, and OnOpenDocument
            // routes it on.
            builder.AddComponentParameter(824, "OnOpenDocument", EventCallback.Factory.Create<(DocumentKind, int)>(this, OnOpenDocument));
            builder.AddComponentParameter(825, "SalesOrderId", order.Id);
            builder.AddComponentParameter(826, "InstanceId", order.ProductInstanceId);
            builder.AddComponentParameter(827, "OrderIdentifier", order.Identifier);
            // A discarded order is flagged to the files section, which receives the state only
            // through this flag.
            builder.AddComponentParameter(828, "IsDiscarded", order.State == SalesOrderState.Discarded);
            builder.AddComponentParameter(829, "CustomerId", order.CustomerActorId);
            // The order id is captured, so a change in the files section refreshes the order this
            // card was drawn for.
            builder.AddComponentParameter(830, "OnOrderChanged", EventCallback.Factory.Create(this, () => RefreshDetailAsync(order.Id)));
            // The files section can open another order by id, which replaces the card through the
            // same OpenAsync used for list clicks.
            builder.AddComponentParameter(831, "OnOpenOrder", EventCallback.Factory.Create<int>(this, OpenAsync));
            // The active tab is kept in _orderTab, so the tab survives re-renders and changes of
            // order.
            builder.AddComponentParameter(832, "InitialTab", _orderTab);
            builder.AddComponentParameter(833, "OnTabChanged", EventCallback.Factory.Create<string>(this, tab => _orderTab = tab));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Actions for an order that is collected at this store.
    /// </summary>
    private void RenderCollectActions(RenderTreeBuilder builder)
    {
        // Draws the collect actions: specify serials, collect, or reject the collection; then the
        // inline serial chooser while it is open; and always a print button.
        builder.OpenElement(613, "div");
        builder.AddAttribute(614, "class", "pos-actions pos-order-actions");
        // Collection needs every serial-numbered item specified first. While any are missing, only
        // "Specificér serienumre" is offered and "Afhent" is hidden. The two conditions are
        // exclusive.
        if (_detail is { IsCollectedHere: true, IsCollected: false, MissingSerials.Count: > 0 })
        {
            builder.OpenElement(615, "button");
            builder.AddAttribute(616, "class", "pos-secondary order-specify-serials");
            builder.AddAttribute(617, "disabled", _busy || !Access.IsOnline);
            // StartSerials is synchronous and opens the chooser below by setting _serials.
            builder.AddAttribute(618, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartSerials));
            builder.AddAttribute(619, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(620);
            builder.AddComponentParameter(621, "Name", "barcode");
            builder.CloseComponent();
            builder.AddContent(622, T["Specificér serienumre"]);
            builder.CloseElement();
        }
        // A null MissingSerials counts as none missing.
        if (_detail is { IsCollectedHere: true, IsCollected: false } toCollect && (toCollect.MissingSerials == null || toCollect.MissingSerials.Count == 0))
        {
            builder.OpenElement(623, "button");
            builder.AddAttribute(624, "class", "pos-secondary order-collect");
            builder.AddAttribute(625, "disabled", _busy || !Access.IsOnline);
            // Collect and reject share CollectAsync, and the bool chooses between them: false
            // collects, true rejects.
            builder.AddAttribute(626, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CollectAsync(false)));
            builder.AddAttribute(627, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(628);
            builder.AddComponentParameter(629, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(630, T["Afhent"]);
            builder.CloseElement();
        }
        // Once collected, the only collect action left is rejecting the collection.
        if (_detail is { IsCollectedHere: true, IsCollected: true })
        {
            builder.OpenElement(631, "button");
            builder.AddAttribute(632, "class", "pos-secondary order-reject-collection");
            builder.AddAttribute(633, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(634, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CollectAsync(true)));
            builder.AddAttribute(635, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(636);
            builder.AddComponentParameter(637, "Name", "x");
            builder.CloseComponent();
            builder.AddContent(638, T["Afvis afhentning"]);
            builder.CloseElement();
        }
        // The serial chooser is open while _serials is non-null. It collects one instance per
        // missing item.
        if (_serials != null && _detail is { } serialDetail)
        {
            builder.OpenElement(639, "div");
            builder.AddAttribute(640, "class", "pos-card-section order-serials");
            // If MissingSerials is null, no selects are drawn, but the Cancel and Save buttons
            // below still appear.
            foreach (var missing in serialDetail.MissingSerials ?? Array.Empty<MissingSerial>())
            {
                builder.OpenElement(641, "label");
                builder.AddAttribute(642, "class", "order-serial");
                builder.AddContent(643, missing.Name);
                builder.AddMarkupContent(644, "\r\n\t\t\t\t\t\t\t\t\t\t");
                builder.OpenElement(645, "select");
                builder.AddAttribute(646, "class", "pos-field order-serial-choice");
                // data-item puts the item id on the select element itself, next to the id captured
                // in the change handler.
                builder.AddAttribute(647, "data-item", missing.ItemId);
                // The change handler passes the item id and the raw selected value. An empty value
                // comes from the placeholder option.
                builder.AddAttribute(648, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ChooseSerial(missing.ItemId, e.Value)));
                builder.OpenElement(649, "option");
                // The value attribute without a value on the placeholder gives that option an
                // empty value, so choosing it reports an empty selection.
                builder.AddAttribute(650, "value");
                builder.AddContent(651, T["Vælg serienummervare"]);
                builder.CloseElement();
                // Offers the instances the catalogue has for this product and variant. The empty
                // option means nothing is chosen yet.
                foreach (var instance in Catalog.Instances(missing.ProductId, missing.VariantId))
                {
                    builder.OpenElement(652, "option");
                    // Each option's value is the instance id, so the select reports the chosen
                    // instance id as text through ChangeEventArgs.
                    builder.AddAttribute(653, "value", instance.Id);
                    builder.AddContent(654, instance.Label);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(655, "div");
            builder.AddAttribute(656, "class", "pos-actions");
            builder.OpenElement(657, "button");
            builder.AddAttribute(658, "class", "pos-secondary");
            // Cancel sets _serials to null, which closes the chooser and discards any choices made
            // so far.
            builder.AddAttribute(659, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _serials = null));
            builder.AddContent(660, T["Annullér"]);
            builder.CloseElement();
            builder.AddMarkupContent(661, "\r\n\t\t\t\t\t\t\t\t\t");
            builder.OpenElement(662, "button");
            builder.AddAttribute(663, "class", "pos-primary order-serials-save");
            // Saving needs one choice per missing item. For example, 1 of 2 chosen keeps the
            // button disabled.
            builder.AddAttribute(664, "disabled", _busy || _serials.Count < (serialDetail.MissingSerials?.Count ?? 0));
            // SaveSerialsAsync saves the choices in _serials, and the button is only enabled once
            // the count check above is met.
            builder.AddAttribute(665, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveSerialsAsync));
            builder.AddContent(666, T["Gem"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // Print is outside all the collect checks, so every order collected here can still be
        // printed.
        builder.OpenElement(667, "button");
        builder.AddAttribute(668, "class", "pos-secondary");
        builder.AddAttribute(669, "disabled", _busy || !Access.IsOnline);
        builder.AddAttribute(670, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintAsync));
        builder.AddAttribute(671, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(672);
        builder.AddComponentParameter(673, "Name", "print");
        builder.CloseComponent();
        builder.AddContent(674, T["Udskriv"]);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Normal actions, shown according to the order state. The state checks here decide which
    /// transitions the user can start.
    /// </summary>
    private void RenderOrderActions(RenderTreeBuilder builder, SalesOrderListItem order)
    {
        // The state-specific buttons come first, then Edit, then the invoicing, payment, shipment
        // and output actions, in a fixed order that sets their order in the UI.
        builder.OpenElement(675, "div");
        builder.AddAttribute(676, "class", "pos-actions pos-order-actions");
        // Only a Draft order offers "Sæt klar", and only an InProgress order offers "Arbejde
        // udført", so the two buttons never show together.
        if (order.State == SalesOrderState.Draft)
        {
            builder.OpenElement(677, "button");
            builder.AddAttribute(678, "class", "pos-secondary");
            builder.AddAttribute(679, "data-hotkey", "Alt+K F8");
            builder.AddAttribute(680, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(681, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SetReadyAsync));
            builder.AddAttribute(682, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(683);
            builder.AddComponentParameter(684, "Name", "play");
            builder.CloseComponent();
            builder.AddContent(685, T["Sæt klar (påbegyndt)"]);
            builder.CloseElement();
        }
        if (order.State == SalesOrderState.InProgress)
        {
            builder.OpenElement(686, "button");
            builder.AddAttribute(687, "class", "pos-secondary");
            builder.AddAttribute(688, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(689, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, WorkDoneAsync));
            builder.AddAttribute(690, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(691);
            builder.AddComponentParameter(692, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(693, T["Arbejde udført"]);
            builder.CloseElement();
        }
        // Whether the order may be marked for bulk invoicing is decided by SalesOrders, not by the
        // state alone.
        if (SalesOrders.CanMarkReadyForBulkInvoicing(order))
        {
            builder.OpenElement(694, "button");
            builder.AddAttribute(695, "class", "pos-secondary order-bulk-ready");
            builder.AddAttribute(696, "disabled", _busy || !Access.IsOnline);
            // Online, the tooltip explains the action. Offline, it is replaced by the reason the
            // button is disabled.
            builder.AddAttribute(697, "title", Access.IsOnline ? T["Arbejde udført og klar til samlet fakturering"] : T["Kræver forbindelse"]);
            builder.AddAttribute(698, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReadyForBulkInvoicingAsync));
            builder.OpenComponent<Icon>(699);
            builder.AddComponentParameter(700, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(701, T["Samlet fakturering"]);
            builder.CloseElement();
        }
        builder.OpenElement(702, "button");
        builder.AddAttribute(703, "class", "pos-secondary");
        builder.AddAttribute(704, "data-hotkey", "Alt+R F2");
        // Editing is allowed offline, because edits are journalled, but not while the journal
        // blocks this order.
        builder.AddAttribute(705, "disabled", _busy || Journal.IsBlocked(order.Id));
        // Edit uses EditFromList, the same handler as a double click on a list row.
        builder.AddAttribute(706, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditFromList(order.Id)));
        builder.OpenComponent<Icon>(707);
        builder.AddComponentParameter(708, "Name", "edit");
        builder.CloseComponent();
        builder.AddContent(709, T["Ret"]);
        builder.CloseElement();
        // _invoicing works out which of Fakturér, Afslut and Lever apply. Blocked carries the text
        // explaining why none of them can be used.
        if (_invoicing.CanInvoice)
        {
            builder.OpenElement(710, "button");
            builder.AddAttribute(711, "class", "pos-secondary order-invoice");
            // This button and the complete button below share the hotkey "Alt+B F9".
            builder.AddAttribute(712, "data-hotkey", "Alt+B F9");
            builder.AddAttribute(713, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(714, "title", Access.IsOnline ? T["Laver en faktura af ordren (Saperas Fakturér)"] : T["Kræver forbindelse"]);
            // Invoice and complete share InvoiceAsync. The bool is true when the invoice action
            // also completes the order.
            builder.AddAttribute(715, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InvoiceAsync(false)));
            builder.OpenComponent<Icon>(716);
            builder.AddComponentParameter(717, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(718, T["Fakturér"]);
            builder.CloseElement();
        }
        if (_invoicing.CanComplete)
        {
            builder.OpenElement(719, "button");
            builder.AddAttribute(720, "class", "pos-secondary order-complete");
            builder.AddAttribute(721, "data-hotkey", "Alt+B F9");
            builder.AddAttribute(722, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(723, "title", Access.IsOnline ? T["Leverer, fakturerer og bogfører ordren på én gang (Saperas Afslut)"] : T["Kræver forbindelse"]);
            builder.AddAttribute(724, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InvoiceAsync(true)));
            builder.OpenComponent<Icon>(725);
            builder.AddComponentParameter(726, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(727, T["Afslut og fakturér"]);
            builder.CloseElement();
        }
        if (_invoicing.CanDispatch)
        {
            builder.OpenElement(728, "button");
            builder.AddAttribute(729, "class", "pos-secondary order-dispatch");
            builder.AddAttribute(730, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(731, "title", Access.IsOnline ? T["Laver en levering af ordren (Saperas Lever)"] : T["Kræver forbindelse"]);
            // The order id is captured, so the dispatch dialog opens for this card's order.
            builder.AddAttribute(732, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDispatchAsync(order.Id)));
            builder.OpenComponent<Icon>(733);
            builder.AddComponentParameter(734, "Name", "check-circle");
            builder.CloseComponent();
            builder.AddContent(735, T["Lever"]);
            builder.CloseElement();
        }
        // CanPay is a member of this class that decides whether the pay button appears. Once
        // shown, the button depends on _busy and the connection like the others.
        if (CanPay)
        {
            builder.OpenElement(736, "button");
            builder.AddAttribute(737, "class", "pos-secondary order-pay");
            builder.AddAttribute(738, "data-hotkey", "Alt+A F6");
            builder.AddAttribute(739, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(740, "title", Access.IsOnline ? T["Afslutter og fakturerer ordren hvis den ikke er det, og henter fakturaen ind på salget til betaling (Saperas Betal)"] : T["Kræver forbindelse"]);
            builder.AddAttribute(741, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PayAsync));
            builder.OpenComponent<Icon>(742);
            builder.AddComponentParameter(743, "Name", "cart");
            builder.CloseComponent();
            builder.AddContent(744, T["Betal"]);
            builder.CloseElement();
        }
        // OrderEanButton is only disabled while _busy. It reports its result through OnMessage
        // into _message, which RenderHints shows.
        builder.OpenComponent<OrderEanButton>(745);
        builder.AddComponentParameter(746, "SalesOrderId", order.Id);
        builder.AddComponentParameter(747, "Disabled", _busy);
        builder.AddComponentParameter(748, "OnMessage", EventCallback.Factory.Create<string>(this, message => _message = message));
        builder.CloseComponent();
        if (_detail is { CanTransferPayment: true })
        {
            builder.OpenElement(749, "button");
            builder.AddAttribute(750, "class", "pos-secondary order-transfer-payment");
            builder.AddAttribute(751, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(752, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenTransferAsync));
            builder.AddAttribute(753, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(754);
            builder.AddComponentParameter(755, "Name", "wallet");
            builder.CloseComponent();
            builder.AddContent(756, T["Overfør betaling til faktura"]);
            builder.CloseElement();
        }
        if (_detail is { CanCollectPayment: true })
        {
            builder.OpenElement(757, "button");
            builder.AddAttribute(758, "class", "pos-secondary order-collect-payment");
            builder.AddAttribute(759, "disabled", _busy || !Access.IsOnline);
            // This button only sets _confirmCollect. The payment is collected by
            // CollectPaymentAsync from the confirmation that RenderDialogs draws.
            builder.AddAttribute(760, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmCollect = true));
            builder.AddAttribute(761, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(762);
            builder.AddComponentParameter(763, "Name", "wallet");
            builder.CloseComponent();
            builder.AddContent(764, T["Hent betaling"]);
            builder.CloseElement();
        }
        // A payment link needs an order in Ready or WorkDone, no existing e-payment, and a
        // customer to send the link to.
        if (order.State is SalesOrderState.InProgress or SalesOrderState.WorkDone
            && _detail is { HasEPayment: false }
            && order.CustomerActorId.HasValue)
        {
            builder.OpenElement(765, "button");
            builder.AddAttribute(766, "class", "pos-secondary order-payment-link");
            builder.AddAttribute(767, "disabled", _busy || !Access.IsOnline);
            // StartPaymentLink takes the summary and opens the link dialog, which stays open while
            // _paymentLinkAmount is non-null.
            builder.AddAttribute(768, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartPaymentLink(order)));
            builder.AddAttribute(769, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(770);
            builder.AddComponentParameter(771, "Name", "wallet");
            builder.CloseComponent();
            builder.AddContent(772, T["Send betalingslink"]);
            builder.CloseElement();
        }
        // Shipments are offered only when _shipmondo is set and the order is Ready.
        if (_shipmondo && order.State == SalesOrderState.InProgress)
        {
            builder.OpenElement(773, "button");
            builder.AddAttribute(774, "class", "pos-secondary order-shipment-create");
            builder.AddAttribute(775, "disabled", _busy || !Access.IsOnline);
            // Both shipment buttons capture the order id, so they act on the order this card was
            // drawn for.
            builder.AddAttribute(776, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartShipmentAsync(order.Id)));
            builder.AddAttribute(777, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.AddContent(778, T["Opret forsendelse"]);
            builder.CloseElement();
            builder.AddMarkupContent(779, "\r\n\t\t\t\t\t\t\t");
            builder.OpenElement(780, "button");
            builder.AddAttribute(781, "class", "pos-secondary order-shipment-label");
            builder.AddAttribute(782, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(783, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintShipmentLabelAsync(order.Id)));
            builder.AddAttribute(784, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(785);
            builder.AddComponentParameter(786, "Name", "print");
            builder.CloseComponent();
            builder.AddContent(787, T["Udskriv forsendelseslabel"]);
            builder.CloseElement();
        }
        // The blocked text is drawn after the invoicing and shipment buttons, so it sits next to
        // them.
        if (_invoicing.Blocked is string blocked)
        {
            builder.OpenElement(788, "span");
            builder.AddAttribute(789, "class", "pos-muted order-invoice-blocked");
            builder.AddContent(790, blocked);
            builder.CloseElement();
        }
        builder.OpenElement(791, "button");
        builder.AddAttribute(792, "class", "pos-secondary");
        builder.AddAttribute(793, "data-hotkey", "Alt+U F10");
        builder.AddAttribute(794, "disabled", _busy || !Access.IsOnline);
        builder.AddAttribute(795, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PrintAsync));
        builder.AddAttribute(796, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(797);
        builder.AddComponentParameter(798, "Name", "print");
        builder.CloseComponent();
        builder.AddContent(799, T["Udskriv"]);
        builder.CloseElement();
        builder.AddMarkupContent(800, "\r\n\t\t\t\t\t\t");
        builder.OpenElement(801, "button");
        builder.AddAttribute(802, "class", "pos-secondary order-email");
        builder.AddAttribute(803, "data-hotkey", "Alt+E F11");
        builder.AddAttribute(804, "disabled", _busy || !Access.IsOnline);
        builder.AddAttribute(805, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenEmailAsync));
        builder.AddAttribute(806, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
        builder.OpenComponent<Icon>(807);
        builder.AddComponentParameter(808, "Name", "file");
        builder.CloseComponent();
        builder.AddContent(809, T["Send pr. mail"]);
        builder.CloseElement();
        // Fetching to the sale is allowed only while work is open. It is disabled while an edit is
        // queued, so the sale does not take lines Sapera does not have yet.
        if (order.State is SalesOrderState.Draft or SalesOrderState.InProgress or SalesOrderState.WorkDone)
        {
            builder.OpenElement(810, "button");
            builder.AddAttribute(811, "class", "pos-primary");
            builder.AddAttribute(812, "data-hotkey", "Alt+O Shift+F6");
            // For example, an order that is online, not busy and has a queued edit keeps the
            // button disabled until the edit leaves the journal.
            builder.AddAttribute(813, "disabled", _busy || !Access.IsOnline || Journal.PendingEdit(order.Id) != null);
            // The sale is fetched by the order's identifier, not by its id.
            builder.AddAttribute(814, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FetchToSaleAsync(order.Identifier)));
            builder.AddAttribute(815, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
            builder.OpenComponent<Icon>(816);
            builder.AddComponentParameter(817, "Name", "cart");
            builder.CloseComponent();
            builder.AddContent(818, T["Hent ind på salget"]);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Dialogs open while their state field is non-null and close by setting it back to null. Most
    /// also need _detail, so they close along with the card.
    /// </summary>
    private void RenderDialogs(RenderTreeBuilder builder)
    {
        // The dialogs use sequence numbers from 837 up, with a separate block for each: dispatch
        // 848–887, transfer 888–919, completion 920–942, collect payment 943–967, collect-at
        // 968–999, shipment 1000–1046, payment link 1047–1087, email 1088–1142 and bulk mail
        // 1143–1169.
        if (_customerCardFor is int customerId)
        {
            builder.OpenComponent<CustomerCardDialog>(837);
            builder.AddComponentParameter(838, "CustomerId", customerId);
            builder.AddComponentParameter(839, "OnClose", EventCallback.Factory.Create(this, () => _customerCardFor = null));
            // CustomerCardSavedAsync runs after the card saves, so the screen can reload what
            // shows that customer.
            builder.AddComponentParameter(840, "OnSaved", EventCallback.Factory.Create(this, CustomerCardSavedAsync));
            // Keying on the customer id makes a different customer get a new dialog instance
            // instead of reusing the old one's state.
            builder.SetKey(customerId);
            builder.CloseComponent();
        }
        // _askOperator holds the pending question about who creates the order. Force makes the
        // choice mandatory.
        if (_askOperator is { } askOperator)
        {
            builder.OpenComponent<OperatorDialog>(841);
            builder.AddComponentParameter(842, "Title", T["Hvem opretter ordren?"]);
            builder.AddComponentParameter(843, "ContinueAs", true);
            // When the operator choice is forced, the dialog cannot be cancelled.
            builder.AddComponentParameter(844, "CanCancel", !askOperator.Force);
            builder.AddComponentParameter(845, "ForceOperatorSelect", askOperator.Force);
            // OperatorChosen takes no argument. The dialog's choice is read elsewhere, and this
            // callback only signals that it has closed.
            builder.AddComponentParameter(846, "OnClose", EventCallback.Factory.Create(this, OperatorChosen));
            builder.AddComponentParameter(847, "OnCancel", EventCallback.Factory.Create(this, () => _askOperator = null));
            builder.CloseComponent();
        }
        // The dispatch dialog needs both the lines and the order id they belong to.
        if (_dispatchLines is { } dispatchLines && _dispatchOrder is int dispatchOrder)
            RenderDispatchDialog(builder, dispatchLines, dispatchOrder);
        // The transfer dialog needs the open card for its title, so it closes along with the card.
        if (_transferInvoices is { } invoices && _detail is { } transferDetail)
            RenderTransferDialog(builder, invoices, transferDetail);
        // _askCompletion is a tuple whose Item1 is the order summary and whose Item3 is the
        // invoicing result. Item2 is not used here.
        if (_askCompletion is { } completion)
        {
            builder.OpenElement(920, "div");
            builder.AddAttribute(921, "class", "pos-overlay");
            builder.OpenElement(922, "div");
            builder.AddAttribute(923, "class", "pos-dialog order-complete-dialog");
            // Stops clicks inside the dialog from reaching the overlay. In dialogs whose overlay
            // closes on click, this keeps a click in the content from closing it.
            builder.AddEventStopPropagationAttribute(924, "onclick", true);
            builder.OpenElement(925, "h2");
            // This title lower-cases with the current culture, while the other dialogs use
            // invariant lower-casing.
            builder.AddContent(926, T.Format("Skal {0} {1} afsluttes?", _singular.ToLower(CultureInfo.CurrentCulture), completion.Item1.Identifier));
            builder.CloseElement();
            // Item1 is the order being asked about. Item3 carries the invoice number if an invoice
            // was just made, and the sentence is left out without one.
            if (completion.Item3.InvoiceNumber is string invoiceNumber)
            {
                builder.OpenElement(927, "p");
                builder.AddContent(928, T.Format("Vi har nu oprettet faktura {0}.", invoiceNumber));
                builder.CloseElement();
            }
            builder.OpenElement(929, "div");
            builder.AddAttribute(930, "class", "pos-actions");
            builder.OpenElement(931, "button");
            builder.AddAttribute(932, "class", "pos-secondary order-complete-no");
            builder.AddAttribute(933, "data-hotkey", "Escape");
            builder.AddAttribute(934, "disabled", _busy);
            // No and Yes both go through AnswerCompletionAsync, and both are disabled while _busy,
            // so neither can be pressed twice during the follow-up work.
            builder.AddAttribute(935, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnswerCompletionAsync(false)));
            builder.AddContent(936, T["Nej"]);
            builder.CloseElement();
            builder.AddMarkupContent(937, "\r\n\t\t\t\t");
            builder.OpenElement(938, "button");
            builder.AddAttribute(939, "class", "pos-primary order-complete-yes");
            builder.AddAttribute(940, "disabled", _busy);
            builder.AddAttribute(941, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnswerCompletionAsync(true)));
            builder.AddContent(942, T["Ja"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // The confirmation needs both the flag and the open card. Closing the card hides it even
        // if _confirmCollect is still true.
        if (_confirmCollect && _detail is { } collectPayment)
        {
            builder.OpenElement(943, "div");
            builder.AddAttribute(944, "class", "pos-overlay");
            // Clicking outside cancels the collect-payment confirmation. The collect-at, shipment,
            // payment-link and email overlays have no such handler and close only through their
            // buttons.
            builder.AddAttribute(945, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmCollect = false));
            builder.OpenElement(946, "div");
            builder.AddAttribute(947, "class", "pos-dialog order-collect-dialog");
            // This dialog's overlay does have a close handler, so without the stop here any click
            // inside the dialog would cancel it.
            builder.AddEventStopPropagationAttribute(948, "onclick", true);
            builder.OpenElement(949, "h2");
            builder.AddContent(950, T.Format("Hent betalingen for {0} {1}?", _singular, collectPayment.Summary.Identifier));
            builder.CloseElement();
            builder.AddMarkupContent(951, "\r\n\t\t\t");
            builder.OpenElement(952, "p");
            builder.AddContent(953, T["Kunden har betalt ordren online. Sapera henter nu beløbet hos betalingsudbyderen."]);
            builder.CloseElement();
            builder.AddMarkupContent(954, "\r\n\t\t\t");
            builder.OpenElement(955, "div");
            builder.AddAttribute(956, "class", "pos-actions");
            builder.OpenElement(957, "button");
            builder.AddAttribute(958, "class", "pos-secondary");
            builder.AddAttribute(959, "data-hotkey", "Escape");
            builder.AddAttribute(960, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmCollect = false));
            builder.AddContent(961, T["Annullér"]);
            builder.CloseElement();
            builder.AddMarkupContent(962, "\r\n\t\t\t\t");
            builder.OpenElement(963, "button");
            builder.AddAttribute(964, "class", "pos-primary order-collect-yes");
            builder.AddAttribute(965, "disabled", _busy);
            // CollectPaymentAsync does the collection. Cancel is not disabled while _busy, but the
            // confirm button is.
            builder.AddAttribute(966, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CollectPaymentAsync));
            builder.AddContent(967, T["Hent betaling"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        // The collect-at dialog receives the store list together with the open card, whose
        // CollectAtUnitId marks the current choice.
        if (_collectStores is { } stores && _detail is { } collectAt)
            RenderCollectAtDialog(builder, stores, collectAt);
        // The shipment dialog depends only on _shipment and stays open even if the card closes.
        if (_shipment is { } shipment)
            RenderShipmentDialog(builder, shipment);
        if (_paymentLinkAmount != null && _detail is { } linkDetail)
            RenderPaymentLinkDialog(builder, linkDetail);
        if (_email is { } mail && _detail is { } mailDetail)
            RenderEmailDialog(builder, mail, mailDetail);
        if (_bulkMail is { } bulkMail)
            RenderBulkMailDialog(builder, bulkMail);
        // The audit log needs only the order id in _auditLogFor and is shown for the SalesOrder
        // owner type.
        if (_auditLogFor is int auditId)
        {
            builder.OpenComponent<AuditLogDialog>(1170);
            builder.AddComponentParameter(1171, "Owner", AuditOwner.SalesOrder);
            builder.AddComponentParameter(1172, "Id", auditId);
            builder.AddComponentParameter(1173, "OnClose", EventCallback.Factory.Create(this, () => _auditLogFor = null));
            builder.CloseComponent();
        }
        // _purchaseFor is a pair: Item1 is the sales order id and Item2 is the OnlyShort flag for
        // the dialog.
        if (_purchaseFor is { } purchase)
        {
            builder.OpenComponent<OrderPurchaseDialog>(1174);
            builder.AddComponentParameter(1175, "SalesOrderId", purchase.Item1);
            // Falls back to an empty identifier when no card is open.
            builder.AddComponentParameter(1176, "SalesOrderIdentifier", _detail?.Summary.Identifier ?? "");
            builder.AddComponentParameter(1177, "OnlyShort", purchase.Item2);
            builder.AddComponentParameter(1178, "OnClose", EventCallback.Factory.Create(this, () => _purchaseFor = null));
            builder.CloseComponent();
        }
        // _bulkInvoicing is a plain bool. The heading button sets it, and CloseBulkInvoicingAsync
        // clears it.
        if (_bulkInvoicing)
        {
            builder.OpenComponent<BulkInvoicingDialog>(1179);
            builder.AddComponentParameter(1180, "OnClose", EventCallback.Factory.Create(this, CloseBulkInvoicingAsync));
            // From the bulk dialog, an order or an invoice can be opened by id through their own
            // handlers.
            builder.AddComponentParameter(1181, "OnOpenOrder", EventCallback.Factory.Create<int>(this, OpenOrderFromBulkAsync));
            builder.AddComponentParameter(1182, "OnOpenInvoice", EventCallback.Factory.Create<int>(this, OpenInvoiceFromBulkAsync));
            builder.CloseComponent();
        }
        if (_appendicesFor is int appendicesId)
        {
            builder.OpenComponent<OrderAppendicesDialog>(1183);
            builder.AddComponentParameter(1184, "OrderId", appendicesId);
            // The caption includes the identifier only when the open card is the same order as the
            // appendices.
            builder.AddComponentParameter(1185, "Caption", _detail?.Summary.Id == appendicesId ? _singular + " " + _detail.Summary.Identifier : _singular);
            builder.AddComponentParameter(1186, "OnClose", EventCallback.Factory.Create(this, () => _appendicesFor = null));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Draws the dispatch dialog: one row per line with its remaining quantity and a quantity
    /// input, an error line, and Cancel and Lever buttons. Clicking the overlay or Cancel clears
    /// _dispatchLines, which on its own closes the dialog, because RenderDialogs needs both fields.
    /// </summary>
    private void RenderDispatchDialog(RenderTreeBuilder builder, IReadOnlyList<DispatchLine> lines, int dispatchOrder)
    {
        builder.OpenElement(848, "div");
        builder.AddAttribute(849, "class", "pos-overlay");
        builder.AddAttribute(850, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _dispatchLines = null));
        builder.OpenElement(851, "div");
        builder.AddAttribute(852, "class", "pos-dialog order-dispatch-dialog");
        builder.AddEventStopPropagationAttribute(853, "onclick", true);
        builder.OpenElement(854, "h2");
        builder.AddContent(855, T["Lever"]);
        builder.CloseElement();
        // Each row is a label wrapping the name, the remaining quantity, an optional error and the
        // input, so clicking the text focuses that input.
        foreach (var line in lines)
        {
            builder.OpenElement(856, "label");
            builder.AddAttribute(857, "class", "pos-label order-dispatch-line");
            builder.OpenElement(858, "span");
            builder.AddContent(859, line.Name);
            builder.AddContent(860, " ");
            builder.OpenElement(861, "span");
            builder.AddAttribute(862, "class", "pos-muted");
            // Remaining quantity in Danish format, for example 2.5 shows as "2,5 tilbage".
            builder.AddContent(863, T.Format("{0} tilbage", line.Remaining.ToString("0.##", Danish)));
            builder.CloseElement();
            builder.CloseElement();
            // Lines whose serial-numbered item is not chosen on the order show an error, and
            // DispatchQuantityChanged decides what such a line accepts.
            if (line.MissingInstance)
            {
                builder.OpenElement(864, "span");
                builder.AddAttribute(865, "class", "pos-error-text");
                builder.AddContent(866, T["Vælg serienummervaren på ordren først."]);
                builder.CloseElement();
            }
            builder.OpenElement(867, "input");
            builder.AddAttribute(868, "class", "pos-field pos-amount order-dispatch-quantity");
            builder.AddAttribute(869, "inputmode", "decimal");
            // Quantities are keyed by item id. A line with no entry shows 0.
            builder.AddAttribute(870, "value", _dispatchQuantities.GetValueOrDefault(line.ItemId).ToString("0.##", Danish));
            // onchange fires when the user commits the field, for example on blur or Enter, not on
            // each keystroke. SetDispatchQuantity gets the line and the raw text.
            builder.AddAttribute(871, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetDispatchQuantity(line, e)));
            builder.CloseElement();
            builder.CloseElement();
        }
        // _dispatchError is drawn under the rows and above the buttons. A null value hides it.
        if (_dispatchError != null)
        {
            builder.OpenElement(872, "p");
            builder.AddAttribute(873, "class", "pos-error");
            builder.AddContent(874, _dispatchError);
            builder.CloseElement();
        }
        builder.OpenElement(875, "div");
        builder.AddAttribute(876, "class", "pos-actions");
        builder.OpenElement(877, "button");
        builder.AddAttribute(878, "class", "pos-secondary");
        builder.AddAttribute(879, "data-hotkey", "Escape");
        builder.AddAttribute(880, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _dispatchLines = null));
        builder.AddContent(881, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(882, "\r\n\t\t\t\t");
        builder.OpenElement(883, "button");
        builder.AddAttribute(884, "class", "pos-primary order-dispatch-save");
        // Dispatch needs at least one positive quantity. An empty dictionary also disables it,
        // because All is true on no elements.
        builder.AddAttribute(885, "disabled", _busy || _dispatchQuantities.Values.All(quantity => quantity <= 0));
        // The order id captured from _dispatchOrder is passed on, so DispatchAsync acts on the
        // order the dialog was opened for.
        builder.AddAttribute(886, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DispatchAsync(dispatchOrder)));
        builder.AddContent(887, T["Lever"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the choice of invoice to move the order's payment to. Clicking the overlay or Cancel
    /// clears _transferInvoices to close it.
    /// </summary>
    private void RenderTransferDialog(RenderTreeBuilder builder, IReadOnlyList<InvoiceListItem> invoices, SalesOrderDetail detail)
    {
        builder.OpenElement(888, "div");
        builder.AddAttribute(889, "class", "pos-overlay");
        builder.AddAttribute(890, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _transferInvoices = null));
        builder.OpenElement(891, "div");
        builder.AddAttribute(892, "class", "pos-dialog order-transfer-dialog");
        builder.AddEventStopPropagationAttribute(893, "onclick", true);
        builder.OpenElement(894, "h2");
        builder.AddContent(895, T.Format("Overfør betalingen for {0} {1} til faktura", _singular, detail.Summary.Identifier));
        builder.CloseElement();
        // An empty invoice list shows a notice. The dialog remains open for cancelling.
        if (invoices.Count == 0)
        {
            builder.OpenElement(896, "p");
            builder.AddAttribute(897, "class", "pos-muted");
            builder.AddContent(898, T["Ordren har ingen fakturaer endnu."]);
            builder.CloseElement();
        }
        // Each invoice is a button that calls TransferPaymentAsync directly, so choosing an
        // invoice is the confirmation and there is no separate OK step.
        foreach (var invoice in invoices)
        {
            builder.OpenElement(899, "button");
            builder.AddAttribute(900, "class", "pos-notification-order order-transfer-invoice");
            builder.AddAttribute(901, "disabled", _busy);
            builder.AddAttribute(902, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TransferPaymentAsync(invoice)));
            builder.OpenElement(903, "span");
            builder.OpenElement(904, "strong");
            builder.AddContent(905, T.Format("Faktura {0}", invoice.Identifier));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(906, "\r\n\t\t\t\t\t");
            builder.OpenElement(907, "span");
            builder.AddContent(908, invoice.StateName);
            builder.CloseElement();
            builder.AddMarkupContent(909, "\r\n\t\t\t\t\t");
            builder.OpenElement(910, "span");
            // Totals use the Danish culture, so 99 shows as "99,00".
            builder.AddContent(911, invoice.Total.ToString("N2", Danish));
            builder.CloseElement();
            // The trailing empty span gives each invoice row the same four-cell layout as the list
            // rows.
            builder.AddMarkupContent(912, "\r\n\t\t\t\t\t<span></span>");
            builder.CloseElement();
        }
        builder.OpenElement(913, "div");
        builder.AddAttribute(914, "class", "pos-actions");
        builder.OpenElement(915, "button");
        builder.AddAttribute(916, "class", "pos-secondary");
        builder.AddAttribute(917, "data-hotkey", "Escape");
        builder.AddAttribute(918, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _transferInvoices = null));
        builder.AddContent(919, T["Annullér"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the choice of store where the order is collected. The order's own store comes first,
    /// followed by the given stores as (id, name) pairs.
    /// </summary>
    private void RenderCollectAtDialog(RenderTreeBuilder builder, IReadOnlyList<(int, string)> stores, SalesOrderDetail detail)
    {
        builder.OpenElement(968, "div");
        builder.AddAttribute(969, "class", "pos-overlay");
        builder.OpenElement(970, "div");
        builder.AddAttribute(971, "class", "pos-dialog order-collect-at-dialog");
        builder.AddEventStopPropagationAttribute(972, "onclick", true);
        builder.OpenElement(973, "h2");
        builder.AddContent(974, T["Afhentes i"]);
        builder.CloseElement();
        builder.AddMarkupContent(975, "\r\n\t\t\t");
        builder.OpenElement(976, "p");
        builder.AddAttribute(977, "class", "pos-muted");
        builder.AddContent(978, T["Varerne reserveres i den butik, ordren afhentes i, og butikken henter dem med Afhent."]);
        builder.CloseElement();
        builder.AddMarkupContent(979, "\r\n\t\t\t");
        builder.OpenElement(980, "div");
        builder.AddAttribute(981, "class", "pos-actions order-collect-at-stores");
        builder.OpenElement(982, "button");
        // The own-store choice maps to a null CollectAtUnitId. The current choice is drawn as
        // primary.
        builder.AddAttribute(983, "class", (detail.CollectAtUnitId is null ? "pos-primary" : "pos-secondary") + " order-collect-at-store");
        builder.AddAttribute(984, "disabled", _busy);
        // SetCollectAtAsync(null) chooses the order's own store, matching the null CollectAtUnitId
        // check on the line above.
        builder.AddAttribute(985, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetCollectAtAsync(null)));
        builder.AddContent(986, T["Ordrens egen butik"]);
        builder.CloseElement();
        foreach (var (id, name) in stores)
        {
            builder.OpenElement(987, "button");
            // Comparing a nullable id with an int is false when the id is null. For example, with
            // CollectAtUnitId 7 only store 7 is drawn as primary, and with null only the own-store
            // button is.
            builder.AddAttribute(988, "class", (detail.CollectAtUnitId == id ? "pos-primary" : "pos-secondary") + " order-collect-at-store");
            builder.AddAttribute(989, "disabled", _busy);
            builder.AddAttribute(990, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetCollectAtAsync(id)));
            builder.AddContent(991, name);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(992, "\r\n\t\t\t");
        builder.OpenElement(993, "div");
        builder.AddAttribute(994, "class", "pos-actions");
        builder.OpenElement(995, "button");
        builder.AddAttribute(996, "class", "pos-secondary");
        builder.AddAttribute(997, "data-hotkey", "Escape");
        // Cancel clears _collectStores without changing the order.
        builder.AddAttribute(998, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _collectStores = null));
        builder.AddContent(999, T["Annullér"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the shipment form for the order: a freight method select and a total weight field, or
    /// an error when no methods exist. It closes only through Cancel, which clears _shipment.
    /// </summary>
    private void RenderShipmentDialog(RenderTreeBuilder builder, ShipmentForm shipment)
    {
        builder.OpenElement(1000, "div");
        builder.AddAttribute(1001, "class", "pos-overlay");
        builder.OpenElement(1002, "div");
        builder.AddAttribute(1003, "class", "pos-dialog order-shipment-dialog");
        builder.AddEventStopPropagationAttribute(1004, "onclick", true);
        builder.OpenElement(1005, "h2");
        builder.AddContent(1006, T["Opret forsendelse"]);
        builder.CloseElement();
        builder.AddMarkupContent(1007, "\r\n\t\t\t");
        builder.OpenElement(1008, "p");
        builder.AddAttribute(1009, "class", "pos-muted");
        builder.AddContent(1010, T["Shipmondo laver forsendelsen til ordrens kunde og vælger selv udleveringssted."]);
        builder.CloseElement();
        // Without freight methods, the form is replaced by an error and saving is disabled.
        if (shipment.Methods.Count == 0)
        {
            builder.OpenElement(1011, "p");
            builder.AddAttribute(1012, "class", "pos-error");
            builder.AddContent(1013, T["Sapera har ingen fragtmetoder (oprettes i Sapera)."]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(1014, "label");
            builder.AddAttribute(1015, "class", "pos-label");
            builder.AddContent(1016, T["Fragtmetode"]);
            builder.AddMarkupContent(1017, "\r\n\t\t\t\t\t");
            builder.OpenElement(1018, "select");
            builder.AddAttribute(1019, "class", "pos-field order-shipment-method");
            // The select's value is set from shipment.MethodId, so the saved method stays selected
            // across re-renders.
            builder.AddAttribute(1020, "value", shipment.MethodId);
            // The handler receives the form object captured at this render along with the raw
            // selected value.
            builder.AddAttribute(1021, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ShipmentMethodChanged(shipment, e)));
            foreach (var method in shipment.Methods)
            {
                builder.OpenElement(1022, "option");
                builder.AddAttribute(1023, "value", method.Id);
                builder.AddContent(1024, method.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(1025, "\r\n\t\t\t\t");
            builder.OpenElement(1026, "label");
            builder.AddAttribute(1027, "class", "pos-label");
            builder.AddContent(1028, T["Samlet vægt (kg)"]);
            builder.OpenElement(1029, "input");
            builder.AddAttribute(1030, "class", "pos-field pos-amount order-shipment-weight");
            builder.AddAttribute(1031, "inputmode", "decimal");
            // Weight is kept as the text shown, and ShipmentWeightChanged updates the draft.
            builder.AddAttribute(1032, "value", shipment.Weight);
            builder.AddAttribute(1033, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ShipmentWeightChanged(shipment, e)));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(1034, "div");
        builder.AddAttribute(1035, "class", "pos-actions");
        builder.OpenElement(1036, "button");
        builder.AddAttribute(1037, "class", "pos-secondary");
        builder.AddAttribute(1038, "data-hotkey", "Escape");
        builder.AddAttribute(1039, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _shipment = null));
        builder.AddContent(1040, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(1041, "\r\n\t\t\t\t");
        builder.OpenElement(1042, "button");
        builder.AddAttribute(1043, "class", "pos-primary order-shipment-save");
        // Create is disabled while there are no freight methods, so a shipment cannot be sent
        // without a method.
        builder.AddAttribute(1044, "disabled", _busy || shipment.Methods.Count == 0);
        builder.AddAttribute(1045, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateShipmentAsync));
        builder.AddContent(1046, T["Opret forsendelse"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the confirmation for a payment link with the customer shown read-only and an editable
    /// amount. It has no overlay click handler, so it closes only through Cancel or the send flow.
    /// </summary>
    private void RenderPaymentLinkDialog(RenderTreeBuilder builder, SalesOrderDetail detail)
    {
        builder.OpenElement(1047, "div");
        builder.AddAttribute(1048, "class", "pos-overlay");
        builder.OpenElement(1049, "div");
        builder.AddAttribute(1050, "class", "pos-dialog order-payment-link-dialog");
        builder.AddEventStopPropagationAttribute(1051, "onclick", true);
        builder.OpenElement(1052, "h2");
        builder.AddContent(1053, T.Format("Send betalingslink for {0} {1}?", _singular, detail.Summary.Identifier));
        builder.CloseElement();
        builder.AddMarkupContent(1054, "\r\n\t\t\t");
        builder.OpenElement(1055, "p");
        builder.AddContent(1056, T["Sapera laver et link, kunden kan betale beløbet med, og sender det til kunden på mail eller SMS, som kunden foretrækker."]);
        builder.CloseElement();
        builder.AddMarkupContent(1057, "\r\n\t\t\t");
        builder.OpenElement(1058, "label");
        builder.AddAttribute(1059, "class", "pos-label");
        builder.AddContent(1060, T["Kunde"]);
        builder.OpenElement(1061, "input");
        builder.AddAttribute(1062, "class", "pos-field order-payment-link-customer");
        // The customer field is read-only. Changing the customer is not possible from this dialog.
        builder.AddAttribute(1063, "value", detail.Summary.CustomerName);
        builder.AddAttribute(1064, "readonly");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(1065, "\r\n\t\t\t");
        builder.OpenElement(1066, "label");
        builder.AddAttribute(1067, "class", "pos-label");
        builder.AddContent(1068, T["Beløb"]);
        builder.OpenElement(1069, "input");
        builder.AddAttribute(1070, "class", "pos-field pos-amount order-payment-link-amount");
        builder.AddAttribute(1071, "inputmode", "decimal");
        // _paymentLinkAmount is raw text, and non-null means the dialog is open. Clearing the
        // field sets it to "" and keeps the dialog open. Cancel sets it back to null.
        builder.AddAttribute(1072, "value", _paymentLinkAmount);
        builder.AddAttribute(1073, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _paymentLinkAmount = e.Value?.ToString()));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(1074, "\r\n\t\t\t");
        builder.OpenElement(1075, "div");
        builder.AddAttribute(1076, "class", "pos-actions");
        builder.OpenElement(1077, "button");
        builder.AddAttribute(1078, "class", "pos-secondary");
        builder.AddAttribute(1079, "data-hotkey", "Escape");
        builder.AddAttribute(1080, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _paymentLinkAmount = null));
        builder.AddContent(1081, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(1082, "\r\n\t\t\t\t");
        builder.OpenElement(1083, "button");
        builder.AddAttribute(1084, "class", "pos-primary order-payment-link-send");
        builder.AddAttribute(1085, "disabled", _busy);
        // SendPaymentLinkAsync reads the amount text from _paymentLinkAmount. Send depends only on
        // _busy, so an empty amount can still be submitted.
        builder.AddAttribute(1086, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendPaymentLinkAsync));
        builder.AddContent(1087, T["Send betalingslink"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the email form for the open order with editable To, Subject and Body, an error line,
    /// and Cancel and Send buttons.
    /// </summary>
    private void RenderEmailDialog(RenderTreeBuilder builder, InvoiceEmail mail, SalesOrderDetail detail)
    {
        builder.OpenElement(1088, "div");
        builder.AddAttribute(1089, "class", "pos-overlay");
        builder.OpenElement(1090, "div");
        builder.AddAttribute(1091, "class", "pos-dialog order-email-dialog");
        builder.AddEventStopPropagationAttribute(1092, "onclick", true);
        builder.OpenElement(1093, "h2");
        builder.AddContent(1094, T.Format("Send {0} {1}", _singular.ToLowerInvariant(), detail.Summary.Identifier));
        builder.CloseElement();
        builder.AddMarkupContent(1095, "\r\n\t\t\t");
        builder.OpenElement(1096, "label");
        builder.AddAttribute(1097, "class", "pos-label");
        builder.AddContent(1098, T["Til"]);
        builder.OpenElement(1099, "input");
        builder.AddAttribute(1100, "class", "pos-field order-email-to");
        builder.AddAttribute(1101, "data-scan", "field");
        builder.AddAttribute(1102, "value", mail.To);
        // The email fields write straight into the draft on change, so SendEmailAsync reads what
        // is currently typed.
        builder.AddAttribute(1103, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _email = mail with { To = e.Value?.ToString() ?? "" }));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(1104, "\r\n\t\t\t");
        builder.OpenElement(1105, "label");
        builder.AddAttribute(1106, "class", "pos-label");
        builder.AddContent(1107, T["Emne"]);
        builder.OpenElement(1108, "input");
        builder.AddAttribute(1109, "class", "pos-field order-email-subject");
        builder.AddAttribute(1110, "data-scan", "field");
        builder.AddAttribute(1111, "value", mail.Subject);
        // Each handler builds a new record from the mail captured at this render. Because every
        // change re-renders, the next handler captures the updated draft, so edits made one after
        // another to different fields add up.
        builder.AddAttribute(1112, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _email = mail with { Subject = e.Value?.ToString() ?? "" }));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(1113, "\r\n\t\t\t");
        builder.OpenElement(1114, "label");
        builder.AddAttribute(1115, "class", "pos-label");
        builder.AddContent(1116, T["Tekst"]);
        builder.OpenElement(1117, "textarea");
        builder.AddAttribute(1118, "data-scan", "field");
        builder.AddAttribute(1119, "class", "pos-field order-email-body");
        builder.AddAttribute(1120, "rows", "6");
        builder.AddAttribute(1121, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _email = mail with { Body = e.Value?.ToString() ?? "" }));
        // The textarea's text is set as child content, not as a value attribute, and its changes
        // still return through onchange.
        builder.AddContent(1122, mail.Body);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(1123, "\r\n\t\t\t");
        builder.OpenElement(1124, "p");
        builder.AddAttribute(1125, "class", "pos-muted");
        builder.AddContent(1126, T["Ordren vedhæftes som PDF (ordretypens udskrift), som når Sapera sender den."]);
        builder.CloseElement();
        // _emailError is shown inside the dialog, so a failed send leaves the form and its typed
        // content in place.
        if (_emailError != null)
        {
            builder.OpenElement(1127, "p");
            builder.AddAttribute(1128, "class", "pos-error");
            builder.AddContent(1129, _emailError);
            builder.CloseElement();
        }
        builder.OpenElement(1130, "div");
        builder.AddAttribute(1131, "class", "pos-actions");
        builder.OpenElement(1132, "button");
        builder.AddAttribute(1133, "class", "pos-secondary");
        builder.AddAttribute(1134, "data-hotkey", "Escape");
        builder.AddAttribute(1135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _email = null));
        builder.AddContent(1136, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(1137, "\r\n\t\t\t\t");
        builder.OpenElement(1138, "button");
        builder.AddAttribute(1139, "class", "pos-primary order-email-send");
        builder.AddAttribute(1140, "disabled", _busy);
        builder.AddAttribute(1141, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendEmailAsync));
        builder.AddContent(1142, T["Send"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws the confirmation for mailing the ticked orders. Each entry pairs an order with its
    /// prepared mail, and clicking the overlay or Cancel clears _bulkMail.
    /// </summary>
    private void RenderBulkMailDialog(RenderTreeBuilder builder, IReadOnlyList<(SalesOrderListItem, InvoiceEmail)> bulkMail)
    {
        builder.OpenElement(1143, "div");
        builder.AddAttribute(1144, "class", "pos-overlay");
        builder.AddAttribute(1145, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _bulkMail = null));
        builder.OpenElement(1146, "div");
        builder.AddAttribute(1147, "class", "pos-dialog orders-bulk-email-dialog");
        builder.AddEventStopPropagationAttribute(1148, "onclick", true);
        builder.OpenElement(1149, "h2");
        // The title counts every pair, including those that will be skipped for having no
        // recipient.
        builder.AddContent(1150, T.Format("Send {0} {1} pr. mail?", bulkMail.Count, _plural.ToLowerInvariant()));
        builder.CloseElement();
        builder.AddMarkupContent(1151, "\r\n\t\t\t");
        builder.OpenElement(1152, "p");
        builder.AddContent(1153, T["Hver ordre sendes med sin egen udskrift til kunden, med emne og tekst som Sapera udfylder dem."]);
        builder.CloseElement();
        // Orders without a recipient are counted and skipped when sending. For example, 5 ticked
        // with 2 missing sends 3.
        int withoutRecipient = bulkMail.Count(HasNoRecipient);
        if (withoutRecipient > 0)
        {
            builder.OpenElement(1154, "p");
            builder.AddAttribute(1155, "class", "pos-muted orders-bulk-no-address");
            builder.AddContent(1156, T.Format("{0} har ingen modtager og springes over.", withoutRecipient));
            builder.CloseElement();
        }
        builder.OpenElement(1157, "div");
        builder.AddAttribute(1158, "class", "pos-actions");
        builder.OpenElement(1159, "button");
        builder.AddAttribute(1160, "class", "pos-secondary");
        builder.AddAttribute(1161, "data-hotkey", "Escape");
        builder.AddAttribute(1162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _bulkMail = null));
        builder.AddContent(1163, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(1164, "\r\n\t\t\t\t");
        builder.OpenElement(1165, "button");
        builder.AddAttribute(1166, "class", "pos-primary orders-bulk-email-send");
        // Send is disabled when no order has a recipient, and also when the list is empty.
        builder.AddAttribute(1167, "disabled", _busy || bulkMail.All(HasNoRecipient));
        // MailTickedAsync sends the prepared mails. The orders counted above as having no
        // recipient are the ones skipped.
        builder.AddAttribute(1168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MailTickedAsync));
        builder.AddContent(1169, T["Send"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
