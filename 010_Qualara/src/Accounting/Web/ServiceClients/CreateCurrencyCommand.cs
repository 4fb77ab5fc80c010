/*
 * Command that creates a currency and returns an int. Display name, system name, major and minor
 * unit display strings and the positive pattern are all required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateCurrencyCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public required string MajorUnitsDisplayValue { get; set; }
        public required string MinorUnitsDisplayValue { get; set; }
        public List<IModelUpdateContract<Currency>> ModelUpdates { get; set; }
        public required CurrencyPositivePattern PositivePattern { get; set; }
        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates is the only member with a default, and it starts as an empty list.
        /// </summary>
        public CreateCurrencyCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Currency>>();
        }
    }
}
