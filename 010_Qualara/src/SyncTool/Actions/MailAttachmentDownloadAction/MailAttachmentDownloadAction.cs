using System.Globalization;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;

namespace Qualara.SyncTool.Actions.MailAttachmentDownloadAction;

/// <summary>
/// Downloads attachments and OneDrive links from new mails via IMAP.
/// Only messages after last run are processed (per mailbox/folder, persisted between jobs).
/// They can optionally be moved to another folder after download (parameter: MoveToFolder).
/// </summary>
public class MailAttachmentDownloadAction : BaseAction
{
    public override string ActionName { get; } = "Mail attachment download";
    private const int DefaultFirstSyncDays = 7;

    public const string ParamHost = "Host";
    public const string ParamPort = "Port";
    public const string ParamUseSsl = "UseSsl";
    public const string ParamUserName = "UserName";
    public const string ParamPassword = "Password";
    public const string ParamAttachmentPath = "AttachmentPath";
    public const string ParamFirstSyncDays = "FirstSyncDays";
    public const string ParamFolder = "Folder";
    public const string ParamFromFilter = "FromFilter";
    public const string ParamSubjectFilter = "SubjectFilter";
    public const string ParamMoveToFolder = "MoveToFolder";
    public const string ParamAttachmentExtensions = "AttachmentExtensions";
    /// <summary>
    /// If set, OneDrive/SharePoint share links found in the mail body are downloaded to AttachmentPath too.
    /// Only works for links shared as "Anyone with the link"; requires outbound internet access.
    /// </summary>
    public const string ParamDownloadOneDriveLinks = "DownloadOneDriveLinks";

    public MailAttachmentDownloadAction(ModelController modelController) : base(modelController)
    {
        SupportExecute = true;
    }

    public override string GetLocalizedActionName()
    {
        return Properties.Resource.ResourceManager.GetString("ActionMailAttachmentDownload") ?? "Hent mail-vedhæftninger";
    }

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        parameters.Add(new ParameterInfo { ParameterName = ParamHost });
        parameters.Add(new ParameterInfo { ParameterName = ParamPort, ParameterValue = "993" });
        parameters.Add(new ParameterInfo { ParameterName = ParamUseSsl, ParameterValue = "true" });
        parameters.Add(new ParameterInfo { ParameterName = ParamUserName });
        parameters.Add(new ParameterInfo { ParameterName = ParamPassword });
        parameters.Add(new ParameterInfo { ParameterName = ParamAttachmentPath });
        parameters.Add(new ParameterInfo { ParameterName = ParamFirstSyncDays, ParameterValue = DefaultFirstSyncDays.ToString(CultureInfo.InvariantCulture) });
        parameters.Add(new ParameterInfo { ParameterName = ParamFolder });
        parameters.Add(new ParameterInfo { ParameterName = ParamFromFilter });
        parameters.Add(new ParameterInfo { ParameterName = ParamSubjectFilter });
        parameters.Add(new ParameterInfo { ParameterName = ParamMoveToFolder });
        parameters.Add(new ParameterInfo { ParameterName = ParamAttachmentExtensions });
        parameters.Add(new ParameterInfo
        {
            ParameterName = ParamDownloadOneDriveLinks,
            ParameterValue = "false"
        });
        return parameters;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var step = Model.Settings.GetSelectedStepSettings();
        string? host = step.GetParameterValue(ParamHost)?.Trim();
        string? userName = step.GetParameterValue(ParamUserName)?.Trim();
        string? password = step.GetParameterValue(ParamPassword);
        string? attachmentPath = step.GetParameterValue(ParamAttachmentPath)?.Trim();
        bool useSsl = ParseBool(step.GetParameterValue(ParamUseSsl), defaultValue: true);
        int port = ParseInt(step.GetParameterValue(ParamPort), useSsl ? 993 : 143);
        int firstSyncDays = ParseInt(step.GetParameterValue(ParamFirstSyncDays), DefaultFirstSyncDays);
        string? folderName = step.GetParameterValue(ParamFolder)?.Trim();
        string? fromFilter = step.GetParameterValue(ParamFromFilter)?.Trim();
        string? subjectFilter = step.GetParameterValue(ParamSubjectFilter)?.Trim();
        string? moveToFolder = step.GetParameterValue(ParamMoveToFolder)?.Trim();
        var allowedExtensions = ParseExtensions(step.GetParameterValue(ParamAttachmentExtensions));
        bool downloadOneDrive = ParseBool(step.GetParameterValue(ParamDownloadOneDriveLinks), defaultValue: false);

        if (string.IsNullOrWhiteSpace(host))
            throw new InvalidOperationException($"'{ParamHost}' is required.");
        if (string.IsNullOrWhiteSpace(userName))
            throw new InvalidOperationException($"'{ParamUserName}' is required.");
        if (string.IsNullOrWhiteSpace(password))
            throw new InvalidOperationException($"'{ParamPassword}' is required.");
        if (string.IsNullOrWhiteSpace(attachmentPath))
            throw new InvalidOperationException($"'{ParamAttachmentPath}' is required.");

        Directory.CreateDirectory(attachmentPath);

        bool moveProcessed = !string.IsNullOrWhiteSpace(moveToFolder);

        // Last processed UID is stored per step; the per-mailbox/folder key is read as fallback.
        string mailboxKey = $"MailLastUid:{host}:{userName}:{(string.IsNullOrWhiteSpace(folderName) ? "INBOX" : folderName)}";
        // The step GUID keeps two steps on the same mailbox and folder from sharing progress. The
        // mailbox-wide key is only read as a fallback and never written here.
        string stepKey = $"{mailboxKey}:{step.Guid:N}";
        int downloadedMessages = 0;
        int checkedMessages = 0;
        int messagesWithAttachments = 0;
        int movedMessages = 0;

        using var client = new ImapClient();
        client.Connect(host, port, useSsl, cancellationToken);
        try
        {
            client.Authenticate(userName, password, cancellationToken);

            var folder = string.IsNullOrWhiteSpace(folderName) ? client.Inbox : client.GetFolder(folderName);

            // When processed mails are moved, re-downloads are prevented by the move itself.
            // Other (non-matching) mails stay untouched and are retried on every run. Without the move option the state logic is used.
            folder.Open(moveProcessed ? FolderAccess.ReadWrite : FolderAccess.ReadOnly, cancellationToken);
            uint lastUid = 0;
            var query = moveProcessed
                ? ApplyFilters(SearchQuery.All, fromFilter, subjectFilter)
                : BuildSearchQuery(stepKey, mailboxKey, folder.UidValidity, firstSyncDays, fromFilter, subjectFilter, out lastUid);
            // Processing in ascending UID order keeps highestUid and the saved state tied to the
            // newest mail actually fetched. IMAP answers "UID n:*" with the newest mail even when
            // its UID is below n, so only the UIDs above the saved one are kept.
            var uids = folder.Search(query, cancellationToken).Where(u => u.Id > lastUid).OrderBy(u => u.Id).ToList();
            Model.Logger.Info($"[MailAttachmentDownload] {uids.Count} new message(s) in '{folder.FullName}' on {host} for {userName}.");

            // This counts every fetched mail, including ones with no matching attachment. Such
            // mails are therefore not looked at again once the state is saved.
            uint highestUid = 0;
            var downloadedUids = new List<UniqueId>();
            // Batches of 50 UIDs keep each FETCH command and its response bounded. Cancellation is
            // also checked between batches.
            foreach (var batch in Chunk(uids, 50))
            {
                cancellationToken.ThrowIfCancellationRequested();
                foreach (var summary in folder.Fetch(batch, MessageSummaryItems.Envelope | MessageSummaryItems.BodyStructure | MessageSummaryItems.InternalDate | MessageSummaryItems.UniqueId, cancellationToken))
                {
                    checkedMessages++;
                    if (summary.UniqueId.Id > highestUid)
                        highestUid = summary.UniqueId.Id;

                    var attachments = summary.Attachments.Where(a => IsAllowedExtension(a.FileName, allowedExtensions)).ToList();

                    int savedInMessage = 0;
                    foreach (var attachment in attachments)
                    {
                        // The extension is checked again on the downloaded part, because its file
                        // name may differ from the one in the body structure summary.
                        if (folder.GetBodyPart(summary.UniqueId, attachment, cancellationToken) is MimePart mimePart && mimePart.Content != null && IsAllowedExtension(mimePart.FileName, allowedExtensions))
                        {
                            SaveAttachment(attachmentPath, summary, mimePart);
                            downloadedMessages++;
                            savedInMessage++;
                        }
                    }

                    if (downloadOneDrive)
                    {
                        int downloadedLinks = DownloadOneDriveLinksInBody(folder, summary, attachmentPath, allowedExtensions, cancellationToken);
                        downloadedMessages += downloadedLinks;
                        savedInMessage += downloadedLinks;
                    }

                    // A mail is only moved when at least one file was written, from an attachment
                    // or from a link.
                    if (savedInMessage > 0)
                    {
                        messagesWithAttachments++;
                        if (moveProcessed)
                            downloadedUids.Add(summary.UniqueId);
                    }
                }
            }

            // The move runs once after all batches. If the run fails before this point, nothing is
            // moved.
            if (moveProcessed && downloadedUids.Count > 0)
            {
                var target = GetOrCreateFolder(client, folder, moveToFolder!, cancellationToken);
                folder.MoveTo(downloadedUids, target, cancellationToken);
                movedMessages = downloadedUids.Count;
            }

            // The state format is "<UidValidity>:<highestUid>". It is written only without the
            // move option, and only when at least one mail was fetched, so an empty run keeps the
            // old state.
            if (!moveProcessed && highestUid > 0)
                SetState(stepKey, $"{folder.UidValidity}:{highestUid}");
        }
        finally
        {
            // The finally block also disconnects after an authentication or fetch failure.
            client.Disconnect(true, cancellationToken);
        }

        string moveSummary = moveProcessed ? $" Flyttede {movedMessages} mail(s) til '{moveToFolder}'." : "";
        AddToJobResult($"Gennemgået {checkedMessages} ny(e) mail(s); {messagesWithAttachments} med (matchende) vedhæftninger; gemte {downloadedMessages} fil(er) i '{attachmentPath}'.{moveSummary}");
    }

    private static readonly HttpClient _http = CreateHttpClient();

    // Any http(s) URL in the mail body. URLs end at whitespace, quotes or HTML brackets.
    private static readonly Regex UrlRegex = new(@"https?://[^\s""'<>]+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// Downloads OneDrive/SharePoint links found in the mail body into <paramref name="attachmentPath"/>.
    /// Only anonymous share links work - links requiring login are skipped with a log entry.
    /// </summary>
    private int DownloadOneDriveLinksInBody(IMailFolder folder, IMessageSummary summary, string attachmentPath, HashSet<string> allowedExtensions, CancellationToken cancellationToken)
    {
        var body = summary.HtmlBody ?? summary.TextBody;
        // The HTML body is preferred over plain text. A mail with neither yields 0 links.
        if (body == null || folder.GetBodyPart(summary.UniqueId, body, cancellationToken) is not TextPart text)
            return 0;

        // HtmlDecode turns "&amp;" in HTML hrefs back into "&". Trailing sentence punctuation is
        // trimmed, so "…sharepoint.com/x)." becomes "…sharepoint.com/x". Duplicates are removed
        // without regard to case.
        var links = UrlRegex.Matches(text.Text ?? "")
            .Select(m => System.Net.WebUtility.HtmlDecode(m.Value).TrimEnd('.', ',', ';', ')'))
            .Where(IsOneDriveLink)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        int downloaded = 0;
        foreach (string link in links)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                if (DownloadOneDriveLink(link, attachmentPath, summary, allowedExtensions, cancellationToken))
                    downloaded++;
            }
            catch (Exception e) when (e is HttpRequestException or IOException || e is OperationCanceledException && !cancellationToken.IsCancellationRequested)
            {
                Model.Logger.Warn($"[MailAttachmentDownload] Could not download OneDrive link '{link}' in mail '{summary.Envelope?.Subject}': {e.Message}");
                AddToJobResult($"Kunne ikke hente OneDrive-link i mail '{summary.Envelope?.Subject}': {e.Message}");
            }
        }
        return downloaded;
    }

    private bool DownloadOneDriveLink(string link, string attachmentPath, IMessageSummary summary, HashSet<string> allowedExtensions, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, ToDirectDownloadUrl(link));
        // ResponseHeadersRead lets status, content type and file name be checked before the body
        // is read.
        using var response = _http.Send(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"HTTP {(int)response.StatusCode} ({response.StatusCode})");

        // A share link that is not 'Anyone with the link' redirects to a sign-in page (text/html).
        if (string.Equals(response.Content.Headers.ContentType?.MediaType, "text/html", StringComparison.OrdinalIgnoreCase))
            throw new HttpRequestException("linket kræver login (er ikke delt som 'Alle med linket')");

        // Real file name from the download response (Content-Disposition or final URL), generic name as fallback.
        string? fileName = (response.Content.Headers.ContentDisposition?.FileNameStar
            ?? response.Content.Headers.ContentDisposition?.FileName)?.Trim('"');
        if (string.IsNullOrWhiteSpace(fileName))
            fileName = Uri.UnescapeDataString(Path.GetFileName(response.RequestMessage?.RequestUri?.AbsolutePath ?? ""));

        // Every OneDrive file passes through the same extension filter as mail attachments.
        if (!IsAllowedExtension(fileName, allowedExtensions))
        {
            Model.Logger.Info($"[MailAttachmentDownload] Skipped OneDrive file '{fileName}' (extension not in '{ParamAttachmentExtensions}').");
            return false;
        }

        using var content = response.Content.ReadAsStream(cancellationToken);
        using var target = CreateTargetFile(attachmentPath, summary, fileName, "onedrive_download");
        content.CopyTo(target);

        Model.Logger.Info($"[MailAttachmentDownload] Downloaded OneDrive link '{link}' to '{target.Name}'.");
        return true;
    }

    /// <summary>
    /// True for OneDrive/SharePoint share links: personal 1drv.ms links, onedrive.live.com links and all SharePoint domains.
    /// </summary>
    private static bool IsOneDriveLink(string url)
    {
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            return false;
        var host = uri.Host.ToLowerInvariant();
        // Only exact hosts or *.sharepoint.com subdomains count. A bare "sharepoint.com" or a
        // look-alike such as "xsharepoint.com" does not.
        return host == "1drv.ms" || host == "onedrive.live.com" || host.EndsWith(".sharepoint.com");
    }

    /// <summary>
    /// OneDrive consumer links cannot simply be appended a 'download=1' parameter - they are encoded as
    /// u!&lt;base64url-without-padding&gt; which is resolved through api.onedrive.com/v1.0/shares.
    /// SharePoint links do support the plain 'download=1' parameter.
    /// </summary>
    private static string ToDirectDownloadUrl(string link)
    {
        var uri = new Uri(link);
        if (!uri.Host.EndsWith(".sharepoint.com", StringComparison.OrdinalIgnoreCase))
        {
            // This is base64url without padding: '=' is removed, '/' becomes '_' and '+' becomes
            // '-'. The whole original link is encoded.
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(link)).TrimEnd('=').Replace('/', '_').Replace('+', '-');
            return $"{OneDriveApiUrl}v1.0/shares/u!{encoded}/root/content";
        }
        // An existing download=1 is kept as is, so the parameter is never added twice.
        if (Regex.IsMatch(uri.Query, "[?&]download=1(&|$)", RegexOptions.IgnoreCase))
            return link;
        // "…/a?e=1" becomes "…/a?e=1&download=1", and "…/a" becomes "…/a?download=1".
        return link + (string.IsNullOrEmpty(uri.Query) ? "?" : "&") + "download=1";
    }

    /// <summary>The OneDrive API; the "OneDriveApiUrl" setting (key-value configuration) points it elsewhere.</summary>
    private static string OneDriveApiUrl => Qualara.Core.Config.KeyValueConfiguration.Instance.Dictionary.GetValueOrDefault("OneDriveApiUrl") ?? "https://api.onedrive.com/";

    private static HttpClient CreateHttpClient()
    {
        // Cookies set during the redirect chain are sent on later hops, which some share redirects
        // rely on. The client is static and shared by all runs.
        var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = true });
        client.Timeout = TimeSpan.FromMinutes(5);
        client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Windows NT 10.0; Win64; x64) MisaviaSyncTool");
        return client;
    }

    private void SaveAttachment(string folder, IMessageSummary summary, MimePart mimePart)
    {
        using var target = CreateTargetFile(folder, summary, mimePart.FileName, "attachment");
        mimePart.Content.DecodeTo(target);
    }

    /// <summary>
    /// Creates '&lt;mail date&gt;_&lt;name>' in <paramref name="folder"/>, falling back to
    /// '&lt;mail date&gt;_&lt;fallbackName>' when the mail gives no file name, and appending '_n' on collisions.
    /// Prefixing with the mail date groups downloads by day regardless of what the attachments are called.
    /// </summary>
    private static FileStream CreateTargetFile(string folder, IMessageSummary summary, string fileName, string fallbackName)
    {
        // The server receive time is preferred over the Date header, in the local time of the
        // machine, formatted as yyyyMMdd_HHmmss.
        string datePrefix = (summary.InternalDate ?? summary.Date).LocalDateTime.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        string safeName = datePrefix + "_" + SanitizeFileName(string.IsNullOrWhiteSpace(fileName) ? fallbackName : fileName);
        string path = Path.Combine(folder, safeName);
        int n = 1;
        // The counter is always applied to the base name, so a second collision gives "x_2.pdf",
        // not "x_1_2.pdf".
        while (File.Exists(path))
        {
            string name = Path.GetFileNameWithoutExtension(safeName);
            string ext = Path.GetExtension(safeName);
            path = Path.Combine(folder, $"{name}_{n++}{ext}");
        }
        // File.Create runs after the existence check, so a file created between the two calls
        // would be overwritten.
        return File.Create(path);
    }

    private static string SanitizeFileName(string name)
    {
        foreach (char c in Path.GetInvalidFileNameChars())
            name = name.Replace(c, '_');
        return name;
    }

    /// <summary>
    /// Parses 'AttachmentExtensions' into a case-insensitive set of allowed extensions.
    /// Entries are comma/semicolon/whitespace separated; values without a leading dot get one added; an empty result means allow everything.
    /// </summary>
    internal static HashSet<string> ParseExtensions(string? value)
    {
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (string.IsNullOrWhiteSpace(value))
            return result;

        // For example, "pdf, *.xml;TXT" gives {".pdf", "*.xml", ".txt"}. Pattern entries get no
        // leading dot.
        foreach (var raw in value.Split([' ', ',', ';'], StringSplitOptions.RemoveEmptyEntries))
        {
            string extension = raw.Trim().ToLowerInvariant();
            // A catch-all entry discards all other entries and returns the empty "allow
            // everything" set.
            if (extension == "*" || extension == "*.*")
                return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (!IsPattern(extension) && !extension.StartsWith('.'))
                extension = "." + extension;
            result.Add(extension);
        }
        return result;
    }

    /// <summary>
    /// True when the attachment should be saved: extension is in the allowed set, where entries may contain wildcards ('*', '?').
    /// An empty set allows everything.
    /// </summary>
    internal static bool IsAllowedExtension(string? fileName, HashSet<string> allowed)
    {
        if (allowed.Count == 0)
            return true;
        string name = Path.GetFileName(fileName ?? "");
        // A null or empty name is rejected whenever a filter is set.
        if (string.IsNullOrEmpty(name))
            return false;
        // Path.GetExtension returns only the last extension, so "a.tar.gz" gives ".gz". Multi-part
        // extensions need a pattern such as "*.tar.gz".
        string plainExtension = Path.GetExtension(name);
        if (!string.IsNullOrEmpty(plainExtension) && allowed.Contains(plainExtension))
            return true;
        // Patterns are matched against the whole file name. A pattern like "xml*" therefore only
        // matches names starting with "xml".
        return allowed.Where(IsPattern).Any(pattern => WildcardMatch(name, pattern));
    }

    private static bool IsPattern(string entry) => entry.IndexOfAny(['*', '?']) >= 0;

    private static bool WildcardMatch(string fileName, string pattern)
    {
        // "*.xml" becomes ^.*\.xml$, and '?' matches exactly one character.
        var regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
        return Regex.IsMatch(fileName, regex, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }

    private static IMailFolder GetOrCreateFolder(ImapClient client, IMailFolder sourceFolder, string name, CancellationToken cancellationToken)
    {
        try
        {
            return client.GetFolder(name);
        }
        catch (FolderNotFoundException)
        {
            // A new folder is created next to the source folder, or under the first personal
            // namespace when the source has no parent.
            var parent = sourceFolder.ParentFolder ?? client.GetFolder(client.PersonalNamespaces[0]);
            return parent.Create(name, isMessageFolder: true, cancellationToken: cancellationToken);
        }
    }

    private string? GetState(string key)
    {
        return Registry.GetString(Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant, ActiveSessionInfo.OrganizationalUnit, key);
    }

    private void SetState(string key, string value)
    {
        Registry.SetString(Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant, ActiveSessionInfo.OrganizationalUnit, key, value);
    }

    private SearchQuery BuildSearchQuery(string stateKey, string legacyStateKey, uint uidValidity, int firstSyncDays, string? fromFilter, string? subjectFilter, out uint lastUid)
    {
        return ApplyFilters(BuildNewMessagesQuery(stateKey, legacyStateKey, uidValidity, firstSyncDays, out lastUid), fromFilter, subjectFilter);
    }

    private static SearchQuery ApplyFilters(SearchQuery query, string? fromFilter, string? subjectFilter)
    {
        // Supports wildcards ('*' / '?'): each literal part is matched individually - contains semantics on the named field.
        foreach (string part in SplitWildcardFilter(fromFilter))
            query = query.And(SearchQuery.FromContains(part));
        foreach (string part in SplitWildcardFilter(subjectFilter))
            query = query.And(SearchQuery.SubjectContains(part));
        return query;
    }

    internal static IEnumerable<string> SplitWildcardFilter(string? filter)
    {
        return string.IsNullOrWhiteSpace(filter)
            ? []
            : filter.Split(['*', '?'], StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0);
    }

    private SearchQuery BuildNewMessagesQuery(string stateKey, string legacyStateKey, uint uidValidity, int firstSyncDays, out uint lastUid)
    {
        lastUid = 0;
        string? state = GetState(stateKey) ?? GetState(legacyStateKey);
        if (!string.IsNullOrWhiteSpace(state))
        {
            var parts = state.Split(':');
            // Stored progress only applies while UidValidity is unchanged. After a change, old
            // UIDs are meaningless and the date window is used again.
            if (parts.Length == 2 && uint.TryParse(parts[0], out uint savedUidValidity) && uint.TryParse(parts[1], out uint savedUid) && savedUidValidity == uidValidity)
                return SearchQuery.Uids(new UniqueIdRange(new UniqueId((lastUid = savedUid) + 1), UniqueId.MaxValue));
        }

        // No previous UID for this mailbox/folder/step yet - only take messages received within configured window.
        return SearchQuery.DeliveredAfter(DateTime.Now.AddDays(-Math.Max(1, firstSyncDays)));
    }

    private static IEnumerable<IList<UniqueId>> Chunk(IReadOnlyList<UniqueId> source, int size)
    {
        for (int i = 0; i < source.Count; i += size)
            yield return source.Skip(i).Take(size).ToList();
    }

    private static bool ParseBool(string? value, bool defaultValue)
    {
        if (string.IsNullOrWhiteSpace(value))
            return defaultValue;
        return bool.TryParse(value, out bool result)
            ? result
            : value.Trim() is "1" or "yes" or "ja";
    }

    private static int ParseInt(string? value, int defaultValue)
    {
        // Non-numeric input falls back to the default. For Port, the default is 993 with SSL and
        // 143 without.
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result)
            ? result
            : defaultValue;
    }
}
