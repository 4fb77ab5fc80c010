/*
 * Runs a card-terminal settlement from the POS screen, refusing to overlap other terminal work,
 * and keeps the merchant receipt from an approved settlement as the current receipt lines.
 */
using System;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Payments;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>POS-skærmen.</summary>
public partial class PosScreen
{
	/// <summary>Terminalafstemning. Gemmer udskriften fra en godkendt afstemning som seneste kvittering
	/// og melder resultatet.</summary>
	private async Task RunSettleAsync()
	{
		if (!Terminal.IsConfigured)
		{
			Toast(T["Kortterminalen er ikke sat op (⚙ Indstillinger)"]);
			return;
		}
		// Refuses to start while a settlement is already running or while _terminalPayment is set.
		if (_settling || _terminalPayment is not null)
		{
			Toast(T["Terminalen er i gang"]);
			return;
		}
		_settling = true;
		Toast(T["Terminalen afstemmer … det kan tage et par minutter"]);
		try
		{
			var result = await Terminal.SettleAsync();
			// Only an approved result with a non-empty merchant receipt replaces _receipt; for
			// example "A\r\nB\n\n" becomes ["A", "B", "{cut}"].
			if (result is { Outcome: TerminalOutcome.Approved, MerchantReceipt: { Length: > 0 } receipt })
				_receipt = [.. receipt.Replace("\r", "").TrimEnd('\n').Split('\n'), "{cut}"];
			Toast(result.Outcome == TerminalOutcome.Approved
				? T["Terminalafstemningen er gennemført"]
				: T.Format("Terminalafstemningen blev ikke gennemført: {0}", result.Message ?? ""));
		}
		finally
		{
			// Cleared even if SettleAsync throws, so a failed call does not block later
			// settlements.
			_settling = false;
		}
	}
}
