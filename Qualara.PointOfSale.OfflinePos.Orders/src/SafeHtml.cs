using System;

using Ganss.Xss;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Sanitizer for the add-note rich text: it is HTML from the server, so it must
/// be scrubbed before markup rendering. Allow-list based (AngleSharp): scripts,
/// event handlers, javascript: URLs and style blocks are dropped, and links are
/// constrained to http/https/mailto. One exception to the URL filter: data:
/// image URIs on img tags, so embedded images still render.
/// </summary>
public static class SafeHtml
{
	/// <summary>
	/// One shared instance, configured once on first use of the class.
	/// </summary>
	private static readonly HtmlSanitizer Sanitizer = Create();

	/// <summary>
	/// Null or empty input returns an empty string and never reaches the sanitizer.
	/// </summary>
	public static string Clean(string html) =>
		string.IsNullOrEmpty(html) ? "" : Sanitizer.Sanitize(html);

	private static HtmlSanitizer Create()
	{
		var s = new HtmlSanitizer();

		// javascript: and other active schemes are off
		s.AllowedSchemes.Clear();
		s.AllowedSchemes.Add("http");
		s.AllowedSchemes.Add("https");
		s.AllowedSchemes.Add("mailto");

		// data:image/* so embedded document images render
		s.FilterUrl += (_, e) =>
		{
			// Leading whitespace is trimmed before the prefix check, and the scheme match ignores
			// case. Data URIs on any other tag, or of non-image type, keep whatever the sanitizer
			// decided.
			if (e.OriginalUrl.TrimStart().StartsWith(
					"data:image/", StringComparison.OrdinalIgnoreCase)
				&& e.Tag?.TagName == "IMG")
				e.SanitizedUrl = e.OriginalUrl;
		};

		return s;
	}
}
