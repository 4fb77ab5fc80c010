/*
 * Renders one labelled dropdown for each debtor account in Captions that Shown lets through. Each
 * dropdown offers inheriting from the category, no account, or any entry of Choices. Value turns
 * the current DebtorAccountChoice from Accounts into the select's value, and ChangeAsync turns a
 * picked value back into a choice and reports it with its account through OnChange. The component
 * stores no selection, so what is shown always comes from Accounts on the next render.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Debitorkonti pr. kategori. Hvilke rækker der vises, styres af den der bruger komponenten.
/// </summary>
public class DebtorAccountFields : ComponentBase
{
	/// <summary>
	/// Sentinel option value for inheriting, shared by Value and ChangeAsync; it must differ from
	/// every Choices Id as text, or picking that account would read back as inherit.
	/// </summary>
	private const string InheritValue = "inherit";

	/// <summary>
	/// Shared default used both for rows with no entry in Accounts and when the inherit option is
	/// picked.
	/// </summary>
	private static readonly DebtorAccountChoice Inherited = new DebtorAccountChoice(Inherit: true, AccountId: null);

	/// <summary>Konto og undertekst pr. række.</summary>
	private static readonly (DebtorAccount Account, string Caption)[] Captions =
	[
		(DebtorAccount.Sales, Texts.K("Salgskonto")),
		(DebtorAccount.SalesWithoutVat, Texts.K("Salgskonto uden moms")),
		(DebtorAccount.Discount, Texts.K("Rabatkonto")),
		(DebtorAccount.DiscountWithoutVat, Texts.K("Rabatkonto uden moms")),
		(DebtorAccount.ServiceSales, Texts.K("Servicesalgskonto")),
		(DebtorAccount.ServiceSalesWithoutVat, Texts.K("Servicesalgskonto uden moms")),
		(DebtorAccount.ReminderFee, Texts.K("Rykkergebyrkonto")),
	];

	/// <summary>Konti der kan vælges i hver række.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<PaymentTermChoice> Choices { get; set; } = Array.Empty<PaymentTermChoice>();

	/// <summary>Nuværende valg pr. debitorkonto.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyDictionary<DebtorAccount, DebtorAccountChoice> Accounts { get; set; } = default!;

	/// <summary>Hvilke rækker der vises. Udeladt viser de alle syv.</summary>
	[Parameter]
	public Func<DebtorAccount, bool>? Shown { get; set; }

	/// <summary>Kaldes med kontoen og det nye valg, når et valg ændres.</summary>
	[Parameter, EditorRequired]
	public EventCallback<(DebtorAccount Account, DebtorAccountChoice Choice)> OnChange { get; set; }

	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		#nullable disable
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-customer-card-row customer-debtor customer-debtor-accounts");
		// A null Shown shows every row, and rows always follow the order of Captions rather than
		// Accounts.
		foreach (var (account, caption) in Captions.Where(it => Shown?.Invoke(it.Account) ?? true))
		{
			// Falls back to Inherited both when the key is missing and when its stored value is
			// null.
			var choice = Accounts.GetValueOrDefault(account) ?? Inherited;

			__builder.OpenElement(2, "label");
			__builder.AddAttribute(3, "class", "pos-label");
			__builder.AddContent(4, T[caption]);
			__builder.AddMarkupContent(5, "\r\n\t\t\t");
			__builder.OpenElement(6, "select");
			__builder.AddAttribute(7, "class", "pos-field customer-debtor-account");
			__builder.AddAttribute(8, "data-account", (object)account);
			// Selects the option whose value equals Value(choice), e.g. AccountId 4010 selects the
			// option with value "4010".
			__builder.AddAttribute(9, "value", Value(choice));
			// The lambda captures this iteration's account, so each select reports its own row.
			__builder.AddAttribute(10, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (Func<ChangeEventArgs, System.Threading.Tasks.Task>)(e => ChangeAsync(account, e.Value?.ToString()))));
			__builder.OpenElement(11, "option");
			__builder.AddAttribute(12, "value", InheritValue);
			__builder.AddContent(13, T["Fra kategorien"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(14, "\r\n\t\t\t\t");
			__builder.OpenElement(15, "option");
			// An empty value stands for no account; ChangeAsync maps it to AccountId null.
			__builder.AddAttribute(16, "value");
			__builder.AddContent(17, T["(ingen)"]);
			__builder.CloseElement();
			foreach (var option in Choices)
			{
				__builder.OpenElement(18, "option");
				__builder.AddAttribute(19, "value", (object)option.Id);
				__builder.AddContent(20, option.Name);
				__builder.CloseElement();
			}
			__builder.CloseElement();
			__builder.CloseElement();
		}
		__builder.CloseElement();
#nullable restore
	}

	/// <summary>
	/// Inherit wins over AccountId; Inherit false with a null AccountId gives "", matching the
	/// "(ingen)" option.
	/// </summary>
	private static string Value(DebtorAccountChoice choice) => choice.Inherit ? InheritValue : choice.AccountId?.ToString(CultureInfo.InvariantCulture) ?? "";

	/// <summary>
	/// "inherit" gives Inherited, "4010" gives (false, 4010), and null or "" gives (false, null); a
	/// non-numeric value makes int.Parse throw before OnChange runs.
	/// </summary>
	private Task ChangeAsync(DebtorAccount account, string? value) =>
		OnChange.InvokeAsync((account, value == InheritValue ? Inherited : value is { Length: > 0 } id ? new DebtorAccountChoice(false, int.Parse(id, CultureInfo.InvariantCulture)) : new DebtorAccountChoice(false, null)));
}
