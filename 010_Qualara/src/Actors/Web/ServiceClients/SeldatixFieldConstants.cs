/*
 * Groups field and layout-group names as string constants, pairing system names without spaces
 * with display names that may contain them.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Actors.Web.ServiceClients
{
    public static class SeldatixFieldConstants
    {
        public const string CustomerIdentifierField = "CustomerIdentifier";
        /// <summary>
        /// For example, MemberPictureDisplayName is "Member Picture" while MemberPictureSystemName
        /// is "MemberPicture"; keep the pair in step.
        /// </summary>
        public const string MemberPictureDisplayName = "Member Picture";
        public const string MemberPictureSystemName = "MemberPicture";
        public const string SeldatixEntityIdDisplayName = "Seldatix id";
        public const string SeldatixEntityIdField = "SeldatixId";
        public const string SeldatixMemberLayoutGroupDescription = "Layout for Member role";
        public const string SeldatixMemberLayoutGroupSystemName = "MemberLayout";
    }
}
