/*
 * Holds one rich-text block placed in a survey layout, with its position, owning layout (by id and
 * optional object) and audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SurveyLayoutRichTextPosition Id={Id}")]
    public class SurveyLayoutRichTextPosition
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public int Id { get; set; }

        public SurveyLayout? Layout { get; set; }

        public int LayoutId { get; set; }

        /// <summary>
        /// Initialized to null! only to quiet nullable warnings, so Position is null until a caller
        /// assigns it.
        /// </summary>
        public SurveyItemPosition Position { get; set; } = null!;

        public required string RichText { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
