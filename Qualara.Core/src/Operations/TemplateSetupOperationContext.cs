/*
 * Carries a template name. BeginScope stores it in the operation context as an Optional, using the
 * default Optional when no template context is given.
 */
using Qualara.Core.Authentication;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Data.Settings;
namespace Qualara.Core.Operations
{
    public class TemplateSetupOperationContext
    {
        public TemplateSetupOperationContext(string templateName)
        {
            TemplateName = templateName;
        }

        public string TemplateName { get; }
    }
}
