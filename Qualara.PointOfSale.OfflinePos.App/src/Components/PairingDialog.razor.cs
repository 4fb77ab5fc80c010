/*
 * Lets the operator choose which cash register this device stands for and registers the device
 * with the server. The register list comes from the local snapshot catalog when the dialog
 * initializes, and each register is drawn as a button. Clicking one sends the device id and
 * register id to the registration client, stores the returned block through DeviceIdentity, tries
 * to save the agent settings and then invokes OnClose. A network failure or timeout leaves the
 * dialog open with a translated error, and the `_busy` flag disables every button while a request
 * is running.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The operator picks which Sapera cash register this device represents.
/// The registration request requires a connection to Sapera.
/// </summary>
public class PairingDialog : ComponentBase
{
	[Inject] private DeviceRegistrationClient Registration { get; set; } = null!;
	[Inject] private DeviceIdentity Identity { get; set; } = null!;
	[Inject] private SnapshotCatalog Catalog { get; set; } = null!;
	[Inject] private AgentSettings AgentSettings { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter] public bool CanCancel { get; set; }
	[Parameter] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Filled only once, in OnInitialized, so a catalog sync while the dialog is open is not shown
	/// until the dialog is created again.
	/// </summary>
	private IReadOnlyList<CashRegisterInfo> _registers = [];
	private string? _error;
	/// <summary>
	/// True only while Pair runs, which disables every register button so a second registration
	/// cannot start during the first.
	/// </summary>
	private bool _busy;

	protected override void OnInitialized()
	{
		_registers = Catalog.LoadCashRegisters();
	}

	/// <summary>
	/// Blazor re-renders after the first await and again when the task completes, so buttons show
	/// as disabled during the request and are enabled again afterwards.
	/// </summary>
	private async Task Pair(CashRegisterInfo register)
	{
		_busy = true;
		_error = null;

		try
		{
			// Identity.Pair runs only after this call returns, so a failed registration leaves the
			// device's current pairing unchanged.
			var block = await Registration.RegisterAsync(Identity.DeviceId, register.Id);
			Identity.Pair(register, block);

			// The pairing is already stored on the device; a failed Sapera save is only logged, and the
			// next sync writes it again.
			try { await AgentSettings.SaveCashRegisterAsync(); }
			catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex, "Pair"); }

			// Reached only on success, so the dialog closes only after a completed pairing.
			// Exception types other than the two caught below propagate, after finally has reset
			// `_busy`.
			await OnClose.InvokeAsync();
		}
		catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
		{
			// The message stays on screen until the next Pair call clears `_error`.
			_error = T["Opsætningen kræver forbindelse til Sapera. Prøv igen, når kassen er online."];
		}
		finally
		{
			_busy = false;
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-overlay");
		__builder.OpenElement(2, "div");
		__builder.AddAttribute(3, "class", "pos-dialog");
		__builder.OpenElement(4, "h2");
		__builder.AddContent(5, T["Hvilken kasse er denne enhed?"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(6, "\r\n\t\t");
		__builder.OpenElement(7, "p");
		__builder.AddAttribute(8, "class", "pos-hint");
		__builder.AddContent(9, T["Vælg kassen i Sapera, som enhedens salg skal høre til. Opsætningen kræver forbindelse: kassen får sin egen serie af bonnumre, som kun den bruger."]);
		__builder.CloseElement();
		__builder.AddMarkupContent(10, "\r\n\t\t");
		__builder.OpenElement(11, "div");
		__builder.AddAttribute(12, "class", "pos-operators");
		foreach (CashRegisterInfo register in _registers)
		{
			__builder.OpenElement(13, "button");
			// Highlights the register this device is currently paired with, so reopening the
			// dialog shows the current choice.
			__builder.AddAttribute(14, "class", "pos-operator " + (register.Id == Identity.CashRegisterId ? "pos-chosen" : ""));
			__builder.AddAttribute(15, "disabled", !register.IsEnabled || _busy);
			__builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Pair(register)));
			__builder.OpenElement(17, "span");
			__builder.AddContent(18, register.Name);
			__builder.CloseElement();
			__builder.AddMarkupContent(19, "\r\n\t\t\t\t\t");
			__builder.OpenElement(20, "small");
			// Disabled registers show the disabled note. Enabled ones show the signing note only
			// when signed transactions are supported, and otherwise show nothing.
			__builder.AddContent(21, register.IsEnabled ? register.IsSignedTransactionsSupported ? T["SAF-T-signering slået til"] : "" : T["Deaktiveret i Sapera"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}

		if (_registers.Count == 0)
		{
			__builder.OpenElement(22, "p");
			__builder.AddAttribute(23, "class", "pos-message");
			__builder.AddContent(24, T["Butikken har ingen kasser i Sapera. Opret en kasse i Sapera og synkronisér."]);
			__builder.CloseElement();
		}

		__builder.CloseElement();

		if (_error is not null)
		{
			__builder.OpenElement(25, "p");
			__builder.AddAttribute(26, "class", "pos-error");
			__builder.AddContent(27, _error);
			__builder.CloseElement();
		}

		// Without CanCancel there is no cancel button, so the dialog can only be closed by a
		// successful pairing.
		if (CanCancel)
		{
			__builder.OpenElement(28, "div");
			__builder.AddAttribute(29, "class", "pos-actions");
			__builder.OpenElement(30, "button");
			__builder.AddAttribute(31, "class", "pos-secondary");
			__builder.AddAttribute(32, "data-hotkey", "Escape");
			__builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
			__builder.AddContent(34, T["Annullér"]);
			__builder.CloseElement();
			__builder.CloseElement();
		}

		__builder.CloseElement();
		__builder.CloseElement();
	}
}
