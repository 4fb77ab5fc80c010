/*
 * Says whether snippet content is plain text or HTML.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel]
public enum TextSnippetContentKind
{
    PlainText = 1,
    Html = 2,
}
