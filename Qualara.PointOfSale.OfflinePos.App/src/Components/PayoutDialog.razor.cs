/*
 * Collects an amount, a free-text reason and a payment option for money paid out of the till, and
 * hands all three to the parent through OnSaved. The Amount parameter seeds the amount once; after
 * that the three values live in private fields that the bindings update, and each update rerenders
 * the form. The save button stays disabled until the amount is above zero and the description has
 * non-blank text, and Save relies on that.
 */
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
///	Registrerer en udbetaling fra kasseapparatet. Man vælger betalingsformen og skriver
///	hvad pengene er brugt til.
/// </summary>
public class PayoutDialog : ComponentBase
{
	private decimal? _amount;
	private string _description = "";
	/// <summary>
	/// Holds the SystemName chosen in the select; it starts as "cash", and if no listed option
	/// carries that name, Save falls back to the first option.
	/// </summary>
	private string _optionSystemName = "cash";

	/// <summary>	Betalingsformerne der kan vælges imellem. </summary>
	[Parameter, EditorRequired] public IReadOnlyList<PaymentOption> PaymentOptions { get; set; } = Array.Empty<PaymentOption>();

	/// <summary>	Beløbet dialogen starter med. </summary>
	[Parameter] public decimal? Amount { get; set; }

	/// <summary>	Kaldes med beløb, forklaring og valgt betalingsform når der bekræftes. </summary>
	[Parameter, EditorRequired] public EventCallback<(decimal Amount, string Description, PaymentOption PaymentOption)> OnSaved { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private UiErrors Errors { get; set; }
	[Inject] private Texts T { get; set; }

	/// <summary>	Kun betalingsformer af typen Cash eller NotIntegrated; findes ingen, bruges kontant. </summary>
	private IEnumerable<PaymentOption> Options => (PaymentOptions.Where(it => it.Type is Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash or Qualara.Accounting.Web.ServiceClients.PaymentOptionType.NotIntegrated)).DefaultIfEmpty(new PaymentOption("cash", "Kontant", Qualara.Accounting.Web.ServiceClients.PaymentOptionType.Cash, 0, true));

	/// <summary>
	/// Sequence numbers are fixed per call site, so every option rendered in the loop reuses the
	/// same ones.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		// Keeps clicks inside the dialog from bubbling up to the overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Udbetaling"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\r\n\t\t");

		builder.OpenElement(8, "label");
		builder.AddAttribute(9, "class", "pos-label");
		builder.AddContent(10, T["Beløb"]);
		builder.OpenComponent<AmountInput>(11);
		builder.AddComponentParameter(12, "AutoFocus", true);
		builder.AddComponentParameter(13, "Value", _amount);
		// Each change from AmountInput replaces _amount, which is null when the field is empty;
		// the callback rerenders so the save button's disabled state follows.
		builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => { _amount = value; }));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\r\n\t\t");

		builder.OpenElement(16, "label");
		builder.AddAttribute(17, "class", "pos-label");
		builder.AddContent(18, T["Hvad er pengene brugt til?"]);
		builder.OpenElement(19, "input");
		builder.AddAttribute(20, "data-scan", "field");
		builder.AddAttribute(21, "class", "pos-field");
		builder.AddAttribute(22, "placeholder", T["Fx kaffe, frimærker, rengøring"]);
		builder.AddAttribute(23, "value", BindConverter.FormatValue(_description));
		// Updates _description on every keystroke rather than on change, so the save button
		// enables as soon as text is typed.
		builder.AddAttribute(24, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => { _description = value; }, _description));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(25, "\r\n\t\t");

		builder.OpenElement(26, "label");
		builder.AddAttribute(27, "class", "pos-label");
		builder.AddContent(28, T["Betalt med"]);
		builder.AddMarkupContent(29, "\r\n\t\t\t");
		builder.OpenElement(30, "select");
		builder.AddAttribute(31, "class", "pos-field");
		builder.AddAttribute(32, "value", BindConverter.FormatValue(_optionSystemName));
		builder.AddAttribute(33, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { _optionSystemName = value; }, _optionSystemName));
		builder.SetUpdatesAttributeName("value");
		foreach (var option in Options)
		{
			builder.OpenElement(34, "option");
			builder.AddAttribute(35, "value", option.SystemName);
			builder.AddContent(36, option.DisplayName);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(37, "\r\n\t\t");

		builder.OpenElement(38, "div");
		builder.AddAttribute(39, "class", "pos-actions");
		builder.OpenElement(40, "button");
		builder.AddAttribute(41, "class", "pos-secondary");
		builder.AddAttribute(42, "data-hotkey", "Escape");
		builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(44, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(45, "\r\n\t\t\t");
		builder.OpenElement(46, "button");
		builder.AddAttribute(47, "class", "pos-primary");
		// Disabled when the amount is null, zero or negative (null > 0 is false, so its negation
		// is true) or when the description is empty or whitespace.
		builder.AddAttribute(48, "disabled", !(_amount > 0) || string.IsNullOrWhiteSpace(_description));
		builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
		builder.AddContent(50, T["Registrér udbetaling"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Copies the parameter only at initialisation; later changes to Amount from the parent do not
	/// reach the field.
	/// </summary>
	protected override void OnInitialized() => _amount = Amount;

	private async Task Save()
	{
		// Matches the selected SystemName. When nothing matches, for example the initial "cash"
		// against options with other names, the first option is used. Options is never empty
		// because of DefaultIfEmpty.
		var option = Options.FirstOrDefault(it => it.SystemName == _optionSystemName) ?? Options.First();
		// The null-forgiving read depends on the disabled button blocking a null amount; trimming
		// keeps surrounding whitespace out of the saved description.
		await OnSaved.InvokeAsync((_amount!.Value, _description.Trim(), option));
	}
}
