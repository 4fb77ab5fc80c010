/*
 * Shows a modal for moving the open register to another store. OnInitializedAsync loads the
 * selectable stores if the register is online. Each render then shows exactly one state, checked
 * in this order: a block while sales are unsent, an offline notice, a loading text, the
 * confirmation for a chosen store, or the store list. Confirming calls Change, which hands the
 * switch to Shell and may first copy the device login into the target store's data folder. A click
 * on the backdrop closes the dialog.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Vælg butik på den åbne kasse: kassen genstartes i den valgte butik. Et salg der ikke er sendt
/// endnu skal sendes, før man skifter.
/// </summary>
public class StoreChangeDialog : ComponentBase
{
	[Inject] PosDevice Device { get; set; } = default!;
	[Inject] PosDeviceOptions DeviceOptions { get; set; } = default!;
	[Inject] Outbox Outbox { get; set; } = default!;
	[Inject] RegisterAccess Access { get; set; } = default!;
	[Inject] RegisterStores Stores { get; set; } = default!;
	[Inject] UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;

	[Parameter, EditorRequired] public IDeviceSetupShell Shell { get; set; } = default!;
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	IReadOnlyList<RegisterStore>? _stores;
	RegisterStore? _chosen;
	string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the dark backdrop behind the dialog closes it through OnClose.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));

		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog store-change");
		// Stops clicks inside the dialog from reaching the backdrop's handler, which would
		// otherwise close it.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.AddContent(7, T["Skift butik"]);
		builder.CloseElement();

		// The unsent count is read on every render and checked before everything else, so neither
		// the list nor the confirm button appears while even one sale is unsent.
		var unsent = Outbox.CountUnsent();
		if (unsent > 0)
		{
			builder.OpenElement(8, "p");
			builder.AddAttribute(9, "class", "pos-error");
			builder.AddContent(10, T.Format("Kassen har {0} salg, der ikke er sendt endnu. Send dem, før kassen skifter butik.", unsent));
			builder.CloseElement();
		}
		else if (!Access.IsOnline)
		{
			builder.OpenElement(11, "p");
			builder.AddAttribute(12, "class", "pos-error");
			builder.AddContent(13, T["Skift af butik kræver forbindelse til Sapera."]);
			builder.CloseElement();
		}
		else if (_stores is null)
		{
			builder.OpenElement(14, "p");
			builder.AddAttribute(15, "class", "pos-muted");
			builder.AddContent(16, T["Henter butikker …"]);
			builder.CloseElement();
		}
		else if (_chosen is { } chosen)
		{
			// Zero registers only changes the text shown; Change performs the same switch either
			// way.
			if (chosen.CashRegisters > 0)
			{
				builder.OpenElement(17, "p");
				builder.AddContent(18, T.Format("Kassen genstarter i {0} og henter butikkens produkter. Vælg derefter en af butikkens kasser.", chosen.Name));
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(19, "p");
				builder.AddContent(20, T.Format("Appen genstarter i {0}. Butikken har ingen kasse, så der sælges ikke — ordrer, kunder og økonomi er der.", chosen.Name));
				builder.CloseElement();
			}

			builder.OpenElement(21, "div");
			builder.AddAttribute(22, "class", "pos-actions");

			builder.OpenElement(23, "button");
			builder.AddAttribute(24, "class", "pos-secondary");
			// Clearing the choice makes the next render show the store list again.
			builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _chosen = null));
			builder.AddContent(26, T["Tilbage"]);
			builder.CloseElement();

			builder.AddMarkupContent(27, "\n");

			builder.OpenElement(28, "button");
			builder.AddAttribute(29, "class", "pos-primary store-change-confirm");
			// Captures the local pattern variable, so the button confirms the store shown on this
			// render.
			builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Change(chosen)));
			builder.AddContent(31, T.Format("Skift til {0}", chosen.Name));
			builder.CloseElement();

			builder.CloseElement();
		}
		else
		{
			// Also reached after a failed load, where OnInitializedAsync sets _stores to an empty
			// list; the message and the empty container are both rendered.
			if (_stores.Count == 0)
			{
				builder.OpenElement(32, "p");
				builder.AddAttribute(33, "class", "pos-muted");
				builder.AddContent(34, T["Du har ikke adgang til andre butikker."]);
				builder.CloseElement();
			}

			builder.OpenElement(35, "div");
			builder.AddAttribute(36, "class", "mobile-lines setup-stores");
			foreach (var store in _stores)
			{
				// The store the device already runs in is matched by organizational unit id, then
				// highlighted and disabled so it cannot be chosen.
				var current = store.OrganizationalUnitId == DeviceOptions.OrganizationalUnitId;

				builder.OpenElement(37, "button");
				builder.AddAttribute(38, "class", "pos-customer store-change-store " + (current ? "pos-draft-on" : ""));
				builder.AddAttribute(39, "disabled", current);
				// Each foreach iteration has its own store variable, so each button selects its
				// own store.
				builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _chosen = store));

				builder.OpenElement(41, "strong");
				builder.AddContent(42, store.Name);
				builder.CloseElement();

				if (current)
				{
					builder.OpenElement(43, "span");
					builder.AddAttribute(44, "class", "pos-customer-meta");
					builder.AddContent(45, T["Denne butik"]);
					builder.CloseElement();
				}

				builder.CloseElement();
			}
			builder.CloseElement();
		}

		// A load error is shown below whichever state was rendered above.
		if (_error is not null)
		{
			builder.OpenElement(46, "p");
			builder.AddAttribute(47, "class", "pos-error");
			builder.AddContent(48, _error);
			builder.CloseElement();
		}

		builder.OpenElement(49, "div");
		builder.AddAttribute(50, "class", "pos-actions");
		builder.OpenElement(51, "button");
		builder.AddAttribute(52, "class", "pos-secondary");
		builder.AddAttribute(53, "data-hotkey", "Escape");
		builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(55, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// Offline, _stores stays null; the render shows the offline notice instead of the loading
		// text.
		if (!Access.IsOnline)
		{
			return;
		}

		try
		{
			_stores = await Stores.ListAsync();
		}
		catch (Exception x) when (x is not OutOfMemoryException)
		{
			_stores = [];
			// An OfflineException gets a fixed text; other errors go to Errors.Report, whose
			// returned string is shown.
			_error = x is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(x);
		}
	}

	/// <summary>Genstart af kassen i den valgte butik.</summary>
	void Change(RegisterStore store)
	{
		// The login is copied into the target store's data folder only when StoreSwitchInHeader is
		// off.
		if (!DeviceOptions.StoreSwitchInHeader)
		{
			Device.CopyLoginTo(store.DataFolder);
		}

		// The shell receives the unit id, name and data folder and carries out the restart.
		Shell.ChangeStore(store.OrganizationalUnitId, store.Name, store.DataFolder);
	}
}
