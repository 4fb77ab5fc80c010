/*
 * Caption set for one entity kind. Its singular, plural and new entity captions are read from the
 * LocalizableCaptionResource that the inherited GetLocalizedOrDefault returns.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("LocalizableCaption Id={Id}")]
    public class LocalizableCaption : LocalizableBase<LocalizableCaptionResource>
    {
        /// <summary>
        /// Each caption property calls GetLocalizedOrDefault again, and the ?. operator makes it
        /// return null when that call returns null.
        /// </summary>
        public string CustomNewEntityCaption => GetLocalizedOrDefault()?.CustomNewEntityCaption;
        public LocalizableCaptionEntityKind EntityKind { get; set; }
        public int Id { get; set; }
        public string PluralCaption => GetLocalizedOrDefault()?.PluralCaption;
        public string SingularCaption => GetLocalizedOrDefault()?.SingularCaption;
    }
}
