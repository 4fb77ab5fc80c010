/*
 * Wraps a required HTML string as a page result.
 */
namespace Qualara.Core.Contract.Api.Html;

public class HtmlPage
{
    public required string Html { get; set; }
}
