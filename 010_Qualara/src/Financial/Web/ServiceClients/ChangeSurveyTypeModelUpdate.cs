/*
 * Updates the display name and printing-support flag of a SurveyType; both are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSurveyTypeModelUpdate : IModelUpdateContract<SurveyType>
    {
        public Optional<string> DisplayName { get; set; }

        public Optional<bool> IsPrintingSupported { get; set; }
    }
}
