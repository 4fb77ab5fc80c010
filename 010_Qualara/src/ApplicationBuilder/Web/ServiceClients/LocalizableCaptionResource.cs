/*
 * One resource holding the caption texts: custom new entity, plural and singular. The matching
 * LocalizableCaption properties read them, and the class derives from ResourceBase of its own
 * type.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("LocalizableCaptionResource Id={Id}")]
    public class LocalizableCaptionResource : ResourceBase<LocalizableCaptionResource>
    {
        public string CustomNewEntityCaption { get; set; }
        public string PluralCaption { get; set; }
        public string SingularCaption { get; set; }
    }
}
