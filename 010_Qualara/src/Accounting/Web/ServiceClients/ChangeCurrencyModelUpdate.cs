/*
 * Update for a currency's names, ISO code, major and minor unit display texts and positive display
 * pattern; only DisplayName and SystemName accept null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeCurrencyModelUpdate : IModelUpdateContract<Currency>
	{		
		public Optional<string?> DisplayName { get; set; }
		public Optional<string> IsoCode { get; set; }
		public Optional<string> MajorUnitsDisplayValue { get; set; }
		public Optional<string> MinorUnitsDisplayValue { get; set; }
		public Optional<CurrencyPositivePattern> PositivePattern { get; set; }
		public Optional<string?> SystemName { get; set; }
    }
}
