using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class SalesOrdersScreen : ComponentBase, IDisposable
{
	//  the confirmation currently asked for
	private enum OrderAction { Copy, MoveToDraft, Discard, Abort, MarkCompleted, Reopen }

	private RenderFragment OrderButtons(SalesOrderListItem order)
	{
		// Captured once so every click handler below acts on this order even if the row is rebuilt
		// for another one.
		var orderId = order.Id;
		return __builder => {
			//	audit log
			__builder.OpenElement( 0, "button" );
			__builder.AddAttribute( 1, "class", "ord-audit-log" );
			// Every button here needs a connection, so offline they stay visible but disabled,
			// with a title saying why.
			__builder.AddAttribute( 2, "disabled", !Access.IsOnline );
			__builder.AddAttribute( 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _auditLogFor = orderId ) );
			__builder.AddAttribute( 4, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
			__builder.OpenComponent<Icon>( 5 );
			__builder.AddComponentParameter( 6, "Name", "clock" );
			__builder.CloseComponent();
			__builder.AddContent( 7, T["Ændringslog"] );
			__builder.CloseElement();
			//	Step 1 done — the work is performed, and the order is ready to be
			//	invoiced in bulk with the rest of the customer's ready orders.
			if ( _detail?.Summary is { Id: var openId } open && openId == orderId && SalesOrders.CanMarkReadyForBulkInvoicing( open ) ) {
				__builder.OpenElement( 10, "button" );
				__builder.AddAttribute( 11, "class", "ord-step-bulk" );
				// Also disabled while another step is running, so a second click cannot start the
				// same step twice.
				__builder.AddAttribute( 12, "disabled", _busy || !Access.IsOnline );
				__builder.AddAttribute( 13, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, ReadyForBulkInvoicingAsync ) );
				__builder.AddAttribute( 14, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
				__builder.OpenComponent<Icon>( 15 );
				__builder.AddComponentParameter( 16, "Name", "check-circle" );
				__builder.CloseComponent();
				__builder.AddContent( 17, T["Arbejde udført og klar til samlet fakturering"] );
				__builder.CloseElement();
			}
			//	order → purchase request(s); reorder uses the same flow with another default
			if ( _detail?.Summary is { State: SalesOrderState.Draft or SalesOrderState.InProgress } bs && bs.Id == orderId ) {
				__builder.OpenElement( 20, "button" );
				__builder.AddAttribute( 21, "class", "ord-purchase" );
				__builder.AddAttribute( 22, "disabled", !Access.IsOnline );
				__builder.AddAttribute( 23, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _purchaseFor = ( orderId, OnlyShort: false ) ) );
				__builder.AddAttribute( 24, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
				__builder.OpenComponent<Icon>( 25 );
				__builder.AddComponentParameter( 26, "Name", "truck" );
				__builder.CloseComponent();
				__builder.AddContent( 27, T["Bestil"] );
				__builder.CloseElement();
				// Sequence numbers must stay fixed per position for diffing, so the whitespace
				// between the two buttons keeps its own number.
				__builder.AddMarkupContent( 28, "\r\n\t\t\t\t\t" );
				__builder.OpenElement( 29, "button" );
				__builder.AddAttribute( 30, "class", "ord-restock" );
				__builder.AddAttribute( 31, "disabled", !Access.IsOnline );
				__builder.AddAttribute( 32, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _purchaseFor = ( orderId, OnlyShort: true ) ) );
				__builder.AddAttribute( 33, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
				__builder.OpenComponent<Icon>( 34 );
				__builder.AddComponentParameter( 35, "Name", "truck" );
				__builder.CloseComponent();
				__builder.AddContent( 36, T["Genbestil"] );
				__builder.CloseElement();
			}
			// Hidden while any confirmation is pending, so only one confirmation is asked for at a
			// time; the click only records the action to confirm.
			if ( _detail is { } d && d.Summary.Id == orderId && SalesOrderActions.CanAbort( d.Summary ) && !_confirmAction.HasValue ) {
				__builder.OpenElement( 40, "button" );
				__builder.AddAttribute( 41, "class", "ord-abort" );
				__builder.AddAttribute( 42, "disabled", _busy || !Access.IsOnline );
				__builder.AddAttribute( 43, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _confirmAction = OrderAction.Abort ) );
				__builder.AddAttribute( 44, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
				__builder.OpenComponent<Icon>( 45 );
				__builder.AddComponentParameter( 46, "Name", "x" );
				__builder.CloseComponent();
				__builder.AddContent( 47, T["Afbryd"] );
				__builder.CloseElement();
			}
			//	appendices relevant to this order
			__builder.OpenElement( 50, "button" );
			__builder.AddAttribute( 51, "class", "ord-appendices" );
			__builder.AddAttribute( 52, "data-hotkey", "Alt+I" );
			__builder.AddAttribute( 53, "disabled", !Access.IsOnline );
			__builder.AddAttribute( 54, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _appendicesFor = orderId ) );
			__builder.AddAttribute( 55, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
			__builder.OpenComponent<Icon>( 56 );
			__builder.AddComponentParameter( 57, "Name", "file" );
			__builder.CloseComponent();
			__builder.AddContent( 58, T["Vis bilag"] );
			__builder.CloseElement();
			// Same rule as abort: open order only, allowed by the order rules, and no other
			// confirmation pending.
			if ( _detail is { } od && od.Summary.Id == orderId && SalesOrderActions.CanDiscard( od.Summary ) && !_confirmAction.HasValue ) {
				__builder.OpenElement( 60, "button" );
				__builder.AddAttribute( 61, "class", "ord-discard" );
				__builder.AddAttribute( 62, "disabled", _busy || !Access.IsOnline );
				__builder.AddAttribute( 63, "data-hotkey", "Alt+-" );
				__builder.AddAttribute( 64, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => _confirmAction = OrderAction.Discard ) );
				__builder.AddAttribute( 65, "title", Access.IsOnline ? null : T["Kræver forbindelse"] );
				__builder.OpenComponent<Icon>( 66 );
				__builder.AddComponentParameter( 67, "Name", "x" );
				__builder.CloseComponent();
				__builder.AddContent( 68, T["Kassér"] );
				__builder.CloseElement();
			}
		};
	}

	/// <summary>
	/// Renders nothing offline. Detail fields fall back to null or an empty identifier when no
	/// detail is loaded, so the panel can still get the order id.
	/// </summary>
	private RenderFragment DocumentFiles(int orderId) => __builder => {
		if ( Access.IsOnline ) {
			var detail = _detail?.Summary.Id == orderId ? _detail : null;
			__builder.OpenComponent<OrderFilesSection>( 0 );
			__builder.AddComponentParameter( 1, "OnOpenDocument", EventCallback.Factory.Create<(DocumentKind, int)>( this, OnOpenDocument ) );
			__builder.AddComponentParameter( 2, "SalesOrderId", orderId );
			__builder.AddComponentParameter( 3, "InstanceId", detail?.Summary.ProductInstanceId );
			__builder.AddComponentParameter( 4, "OrderIdentifier", detail?.Summary.Identifier ?? "" );
			// True only for a loaded detail in the discarded state; a missing detail counts as not
			// discarded.
			__builder.AddComponentParameter( 5, "IsDiscarded", detail?.Summary.State == SalesOrderState.Discarded );
			__builder.AddComponentParameter( 6, "CustomerId", detail?.Summary.CustomerActorId );
			// Changes made in the panel reload this order's detail so the buttons above reflect
			// its new state.
			__builder.AddComponentParameter( 7, "OnOrderChanged", EventCallback.Factory.Create( this, () => RefreshDetailAsync( orderId ) ) );
			__builder.AddComponentParameter( 8, "InitialTab", _orderTab );
			// The chosen tab is kept here and passed back as InitialTab, so it survives the panel
			// being rebuilt.
			__builder.AddComponentParameter( 9, "OnTabChanged", EventCallback.Factory.Create<string>( this, (string it) => _orderTab = it ) );
			__builder.CloseComponent();
		}
	};

	//  A missing or rejected purchase order for this one — edit it.
	//  Left out of the build (#if): it waits for ReuseMatching and CreateOrderStatus, which nothing defines,
	//  and nothing renders it.
#if OFFER_REUSE
	private RenderFragment OfferReuse(SalesOrderListItem order) => __builder => {
			// Renders nothing when there is no matching purchase order to reuse.
			if ( ReuseMatching( order.Id ) is { } reuse ) {
				__builder.OpenElement( 0, "button" );
				__builder.AddAttribute( 1, "type", "button" );
				__builder.AddAttribute( 2, "class", "pos-secondary sales-order-purchase-copy" );
				__builder.AddAttribute( 3, "disabled", _busy );
				__builder.AddAttribute( 4, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => EditCreated( reuse ) ) );
				__builder.OpenComponent<Icon>( 5 );
				__builder.AddComponentParameter( 6, "Name", "edit" );
				__builder.CloseComponent();
				// The text names the purchase order's document number and differs for a declined
				// one versus a missing one.
				__builder.AddContent( 7, T.Format( reuse.Status == CreateOrderStatus.Declined ? "Rediger den afviste bestilling (bilag {0})" : "Rediger den manglende bestilling (bilag {0})", reuse.DocumentNumber ) );
				__builder.CloseElement();
			}
	};
#endif
}
