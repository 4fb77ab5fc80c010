/*
 * Root component at "/", which shows the login page until the session is logged in and then an app
 * shell. The shell has a header (back button, user name, journal counts, online state), the page
 * selected by _page, and a bottom tab bar. Navigation is purely local: the header, the tabs and
 * the home page's OnOpen callback all call Go, which only sets _page, and the EventCallback that
 * invoked it triggers the rerender. Session and journal Changed events are subscribed in
 * OnInitialized and removed in Dispose. Each notification goes through InvokeAsync, so the
 * rerender runs on the renderer's context.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

[Route("/")]
public class MobileApp : ComponentBase, IDisposable
{
    /// <summary>
    /// Only Go assigns this field, so the page chosen before a logout is shown again after the next
    /// login.
    /// </summary>
    private MobilePage _page = MobilePage.Home;

    /// <summary>
    /// Labels are translation keys marked with Texts.K and translated at render time through
    /// T[label]. Journal and GoodsReceipt have no tab. In this component, Journal is reached
    /// through the header pill and GoodsReceipt only through the home page's OnOpen callback.
    /// </summary>
    private static readonly (MobilePage Page, string Icon, string Label)[] Tabs =
    [
        (MobilePage.SalesOrders, "file", Texts.K("Ordrer")),
        (MobilePage.Tasks, "wrench", Texts.K("Opgaver")),
        (MobilePage.MyDay, "calendar", Texts.K("Min dag")),
        (MobilePage.StockCount, "scan", Texts.K("Optælling")),
        (MobilePage.Home, "more", Texts.K("Mere")),
    ];

    [Inject] private JournalRunner Runner { get; set; } = null!;
    [Inject] private ChangeJournal Journal { get; set; } = null!;
    [Inject] private SaperaSession Session { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos mobile");

        // Each render helper is wrapped in a region, so it can number its frames from 0 without
        // clashing with the others.
        builder.OpenRegion(2);
        RenderHeader(builder);
        builder.CloseRegion();

        builder.OpenRegion(3);
        RenderMain(builder);
        builder.CloseRegion();

        if (Session.IsLoggedIn)
        {
            builder.OpenRegion(4);
            RenderTabBar(builder);
            builder.CloseRegion();
        }

        builder.CloseElement();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "pos-header");

        // The back button appears only away from Home and while logged in. It always returns to
        // Home, not to the page visited before.
        if (_page != MobilePage.Home && Session.IsLoggedIn)
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "class", "pos-icon-button mobile-back");
            builder.AddAttribute(4, "title", T["Tilbage"]);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Go(MobilePage.Home)));
            AddIcon(builder, 6, "chevron-left", 24);
            builder.CloseElement();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pos-brand");
        builder.AddContent(9, "Sapera ");
        builder.OpenElement(10, "span");
        builder.AddContent(11, T["mobil"]);
        builder.CloseElement();
        builder.CloseElement();

        if (Session.Login is { } login)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "pos-store");
            builder.AddContent(14, login.UserName);
            builder.CloseElement();
        }

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "pos-status");
        if (Session.IsLoggedIn)
        {
            // The pill appears only when any count is positive. For example, waiting 2, failed 1,
            // held 0 renders "2 venter · 1 kræver handling" with the warn class. Waiting 0, held 3
            // renders only "3 kræver handling", because both the first part and the separator are
            // empty.
            var (waiting, failed, held) = Journal.Counts();
            if (waiting + failed + held > 0)
            {
                builder.OpenElement(17, "button");
                builder.AddAttribute(18, "class", "pos-pill pos-pill-button " + (failed + held > 0 ? "pos-pill-warn" : ""));
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Go(MobilePage.Journal)));
                builder.AddContent(20, waiting > 0 ? T.Format("{0} venter", waiting) : "");
                builder.AddContent(21, failed + held > 0
                    ? (waiting > 0 ? " · " : "") + T.Format("{0} kræver handling", failed + held)
                    : "");
                builder.CloseElement();
            }

            builder.OpenElement(22, "span");
            // Online state is read on each render; the Session.Changed subscription is what makes
            // the pill update.
            builder.AddAttribute(23, "class", "pos-pill " + (Session.IsOnline ? "pos-pill-ok" : "pos-pill-offline"));
            builder.AddContent(24, Session.IsOnline ? T["Online"] : T["Offline"]);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderMain(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "main");
        builder.AddAttribute(1, "class", "mobile-main");
        // Before login, _page is ignored and only the login page is shown.
        if (!Session.IsLoggedIn)
        {
            builder.OpenComponent<LoginPage>(2);
            builder.CloseComponent();
        }
        else
        {
            // Each page has its own sequence number, so switching pages disposes the old component
            // and creates a new one, losing its state. A _page value without a case renders an
            // empty main.
            switch (_page)
            {
                case MobilePage.Home:
                    builder.OpenComponent<HomePage>(3);
                    // The home page navigates by calling back into Go with the chosen page.
                    builder.AddComponentParameter(4, "OnOpen", EventCallback.Factory.Create<MobilePage>(this, Go));
                    builder.CloseComponent();
                    break;
                case MobilePage.Journal:
                    builder.OpenComponent<JournalPage>(5);
                    builder.CloseComponent();
                    break;
                case MobilePage.SalesOrders:
                    builder.OpenComponent<SalesOrdersPage>(6);
                    builder.CloseComponent();
                    break;
                case MobilePage.GoodsReceipt:
                    builder.OpenComponent<GoodsReceiptPage>(7);
                    builder.CloseComponent();
                    break;
                case MobilePage.StockCount:
                    builder.OpenComponent<StockCountPage>(8);
                    builder.CloseComponent();
                    break;
                case MobilePage.Tasks:
                    builder.OpenComponent<TasksPage>(9);
                    builder.CloseComponent();
                    break;
                case MobilePage.MyDay:
                    builder.OpenComponent<MyDayPage>(10);
                    builder.CloseComponent();
                    break;
            }
        }
        builder.CloseElement();
    }

    private void RenderTabBar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "mobile-tabbar");
        // All buttons in the loop share sequence numbers 2 to 7, which the diff matches by
        // position. Each iteration's deconstructed page is a fresh local, so every click lambda
        // captures its own page.
        foreach (var (page, icon, label) in Tabs)
        {
            builder.OpenElement(2, "button");
            // The "Mere" tab is highlighted on Home because its entry maps to MobilePage.Home.
            builder.AddAttribute(3, "class", "mobile-tab " + (_page == page ? "mobile-tab-on" : ""));
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Go(page)));
            AddIcon(builder, 5, icon, 22);
            builder.OpenElement(6, "span");
            builder.AddContent(7, T[label]);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private static void AddIcon(RenderTreeBuilder builder, int sequence, string name, int size)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<Icon>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "Size", size);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        // Both services can change state without user input here (login, connectivity, journal
        // progress), so the component redraws on their events.
        Session.Changed += Refresh;
        Journal.Changed += Refresh;
    }

    public void Dispose()
    {
        // Without unsubscribing, the services would keep this disposed component alive and call
        // StateHasChanged on it.
        Session.Changed -= Refresh;
        Journal.Changed -= Refresh;
    }

    /// <summary>
    /// Only assigns the field. The rerender comes from the EventCallback that invoked Go, which is
    /// why Go is always called through one.
    /// </summary>
    private void Go(MobilePage page) => _page = page;

    /// <summary>
    /// Events may be raised off the renderer's context, so StateHasChanged is dispatched through
    /// InvokeAsync. The returned task is not awaited.
    /// </summary>
    private void Refresh() => InvokeAsync(StateHasChanged);
}
