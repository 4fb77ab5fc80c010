/*
 * Message asking for a named template to be dropped; Create sets the name, while the public
 * constructor leaves it null.
 */
using Qualara.Core.Contract.Service.Messaging;

namespace Qualara.Core.Templates
{
    public class TemplateDropRequested : Message
    {
        public TemplateDropRequested()
        {
        }

        public static TemplateDropRequested Create(string templateName) => new TemplateDropRequested
        {
            TemplateName = templateName
        };

        public string TemplateName { get; private set; }
    }
}
