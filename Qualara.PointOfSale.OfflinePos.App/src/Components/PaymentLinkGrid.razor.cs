/*
 * Shows a list of payment links as a generic DataGrid stored under the name
 * "SalesOrderPaymentLinks". The four columns are built once in OnInitialized, because their
 * captions come from the injected Texts. Each column gives its display text, and some also give a
 * typed Date or Number value and a filter kind. Rows pass straight through to the grid.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class PaymentLinkGrid : ComponentBase
{
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public IReadOnlyList<PaymentLinkRow> Rows { get; set; } = [];

	/// <summary>
	/// A fixed culture keeps output the same on any machine, for example 1234.5 formatted with N2
	/// becomes "1.234,50".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
	private IReadOnlyList<GridColumn<PaymentLinkRow>> _columns = [];

	protected override void OnInitialized()
	{
		_columns = [
			new GridColumn<PaymentLinkRow>
			{
				// CreatedAt is converted to local time before formatting, for example "05-03-2024
				// 14:07". A null timestamp gives empty text, while Date stays null.
				Key = "CreatedAt",
				Caption = T["Sendt"],
				Filter = GridFilterKind.DateRange,
				Text = (it) => it.CreatedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "",
				Date = (it) => it.CreatedAt
			},
			new GridColumn<PaymentLinkRow>
			{
				Key = "Amount",
				Caption = T["Beløb"],
				Text = (it) => it.Amount.ToString("N2", Danish),
				Number = (it) => it.Amount
			},
			new GridColumn<PaymentLinkRow>
			{
				Key = "State",
				Caption = T["Status"],
				Filter = GridFilterKind.Options,
				Text = (it) => it.State
			},
			new GridColumn<PaymentLinkRow>
			{
				Key = "Url",
				Caption = T["Link"],
				Text = (it) => it.Url ?? ""
			}
		];
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<DataGrid<PaymentLinkRow>>(0);
		__builder.AddComponentParameter(1, "Name", "SalesOrderPaymentLinks");
		__builder.AddComponentParameter(2, "Columns", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridColumn<PaymentLinkRow>>>(_columns));
		__builder.AddComponentParameter(3, "Rows", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<PaymentLinkRow>>(Rows));
		// Every row gets the same CSS class because the row argument is ignored.
		__builder.AddComponentParameter(4, "RowClass", (Func<PaymentLinkRow, string>)((PaymentLinkRow _) => "order-payment-link-row"));
		__builder.CloseComponent();
	}
}
