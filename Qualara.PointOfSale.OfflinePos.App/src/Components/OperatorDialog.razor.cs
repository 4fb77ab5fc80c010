/*
 * Lets an operator sign in on the device, using the register's roster when logged in (refreshed
 * from the server first) and the snapshot catalog's roster otherwise. Picking a roster entry that
 * has a PIN hash only marks it as chosen until CheckPin verifies the entered PIN, while an entry
 * without one signs in at once. Signing in updates the device identity and then either resumes a
 * slot that ResumeAsync deferred or closes the dialog. The component subscribes to sale changes
 * when initialized and unsubscribes on dispose.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class OperatorDialog: ComponentBase, IDisposable
{
	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private DeviceIdentity Identity { get; set; } = null!;
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private SnapshotCatalog Catalog { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;

	IReadOnlyList<OperatorInfo> _operators = [];
	OperatorInfo? _chosen;
	string? _pin, _filter, _error;
	int? _pendingSlot;

	[Parameter] public bool CanCancel { get; set; }

	[Parameter] public string? Title { get; set; }

    [Parameter] public bool ContinueAs { get; set; }

    [Parameter] public EventCallback OnCancel { get; set; }

    [Parameter] public OperatorInfo? Preselected { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }

    [Parameter] public bool IsStartSale { get; set; }

    /// <summary>
    /// Always shows the full roster instead of offering a one-step continue.
    /// </summary>
    [Parameter] public bool ForceOperatorSelect { get; set; }

    [Parameter] public EventCallback<int> OnResume { get; set; }

    [Parameter] public EventCallback OnChangeRegister { get; set; }

	/// <summary>
	/// Matches names case-insensitively by substring after trimming the filter, so a blank or
	/// whitespace-only filter shows the whole roster.
	/// </summary>
	IEnumerable<OperatorInfo> Visible => string.IsNullOrWhiteSpace(_filter)
		? _operators : _operators.Where(it => it.Name.Contains(_filter!.Trim(), StringComparison.CurrentCultureIgnoreCase));

    /// <summary>
    /// Non-null only when logged in, the roster has exactly one entry, and that entry's user id is
    /// the logged-in user's.
    /// </summary>
    OperatorInfo? OnlySeller => Access.IsLoggedIn && _operators is [var only] && only.UserId == Access.UserId ? only : null;

	public void Dispose() => Sale.Changed -= OnSaleChanged;

	/// <summary>
	/// Rerenders through InvokeAsync so a change raised outside the renderer's dispatcher still
	/// updates the view safely.
	/// </summary>
	void OnSaleChanged() => InvokeAsync(StateHasChanged);

	protected override async Task OnInitializedAsync()
	{
		Sale.Changed += OnSaleChanged;
		_chosen = Preselected;
		_operators = Access.IsLoggedIn ? Access.Operators : Catalog.LoadOperators();

		// The roster is what the server says: a seller added there belongs on the register now,
		// not whenever the next full synchronisation gets around to it.
		if (Access.IsLoggedIn)
		{
			await Access.RefreshPermissionsAsync();
			_operators = Access.Operators;
		}

		// A sole seller without a PIN is signed in directly.
		if (!IsStartSale && !Identity.HasOperator && OnlySeller is { PinHash: null } only)
			await SignedInAsync(only);
	}

	async Task Choose(OperatorInfo user)
	{
		if (user.PinHash is not null) { _chosen = user; return; }

		await SignedInAsync(user);
	}

	async Task ResumeAsync(int slot)
	{
		// When ForceOperatorSelect is set, the slot is held rather than resumed now, and
		// SignedInAsync resumes it once an operator has signed in.
		if (ForceOperatorSelect) { _pendingSlot = slot; return; }

		await OnResume.InvokeAsync(slot);
	}

	async Task SignedInAsync(OperatorInfo user)
	{
		Identity.SignIn(user);
		// A deferred slot replaces the close callback, so resuming and closing never both run for
		// one sign-in.
		if (_pendingSlot is { } slot) await OnResume.InvokeAsync(slot);
		else await OnClose.InvokeAsync();
	}

    async Task CheckPin()
	{
		if (_chosen is not { } user) return;

		// A missing PIN is checked as an empty string, and a wrong PIN clears the input so the
		// operator starts over.
		if (!DeviceIdentity.IsPinCorrect(user, _pin ?? ""))
		{
			_error = T["Forkert kode"];
			_pin = null;
			return;
		}

		await SignedInAsync(user);
	}

	/// <summary>
	/// Takes the upper-cased first letter of at most two space-separated words, so "ada  mae lee"
	/// gives "AM" and an empty name gives "".
	/// </summary>
	static string Initials(string name) => new(name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2).Select(it => char.ToUpperInvariant(it[0])).ToArray());
}
