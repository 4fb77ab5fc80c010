using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// SortInfo variant of the text snippet page query (GetTextSnippetPageRequest); both fields fall back to their enum defaults when not
    /// set.
    /// </summary>
    [GenerateAbstractionMethodMapping(MappingType = MappingType.LambdaExpression)]
    [GeneratePropertyMappingToVariantPolymorphicParent(PropertyName = "SortInfo", ParentType = typeof(GetTextSnippetPageRequest))]
    public class TextSnippetSortInfo
    {
        public SortDirection SortDirection { get; set; }
        public TextSnippetSortProperty SortProperty { get; set; }
    }
}
