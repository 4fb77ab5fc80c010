/*
 * Carries the same Description, HelpPageUrl and SystemName as HelpTag but has no Id field.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Metadata;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class HelpTagMetadataModel
    {
        public string Description { get; set; }
        public string HelpPageUrl { get; set; }
        public string SystemName { get; set; }
    }
}
