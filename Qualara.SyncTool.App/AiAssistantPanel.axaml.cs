/*
 * Hosts a chat panel where the user talks to an assistant agent that can run import, conversion,
 * setup and source-database tools. Initialize builds the chat client and tool packs once from
 * settings. Every message path (typed text, picked files or folders, attached PDFs) ends in
 * SendMessageAsync, which runs the agent turn on a worker thread while SetBusy locks the controls.
 * AddLine appends a rendered bubble from any thread and asks for a scroll to the bottom.
 * Conversation history can be saved beside a settings file and later restored, which rebuilds the
 * transcript.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.Ai.SourceDb;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Qualara.SyncTool.UI.Avalonia
{
    /// <summary>
    /// The in-app AI helper. It helps the user build an import or conversion template;
    /// the agent starts in conversion mode and is told whether the current user is an
    /// administrator.
    /// </summary>
    public partial class AiAssistantPanel : UserControl
    {
        /// <summary>Credential-store key for the Anthropic API key.</summary>
        private const string ApiKeyCredentialName = "QualaraSyncTool:AnthropicApi";

        /// <summary>
        /// One client with a five-minute timeout, shared by every panel instance and handed to the
        /// chat client.
        /// </summary>
        private static readonly HttpClient SharedHttpClient = new() { Timeout = TimeSpan.FromMinutes(5) };

        /// <summary>
        /// Filter for the "pick file" button; only the extensions listed here show in the picker.
        /// </summary>
        private static readonly FilePickerFileType DataFileType = new("Data files")
        {
            Patterns = ["*.csv", "*.txt", "*.tsv", "*.xls", "*.xlsx"]
        };

        /// <summary>File-type filter for PDF pickers.</summary>
        private static readonly FilePickerFileType PdfFileType = new("PDF")
        {
            Patterns = ["*.pdf"],
            MimeTypes = ["application/pdf"]
        };

        /// <summary>Per-PDF size cap (25 MB).</summary>
        private const long MaxPdfBytes = 26_214_400;

        /// <summary>Cap on how many PDFs one pick attaches.</summary>
        private const int MaxAttachedPdfs = 20;

        /// <summary>Cap on the total PDF bytes of one pick (40 MB).</summary>
        private const long MaxTotalPdfBytes = 40 * 1024 * 1024;

        private static readonly IBrush BubbleBackground = new SolidColorBrush(Color.Parse("#F5F5F5"));
        private static readonly IBrush RoleForeground = new SolidColorBrush(Color.Parse("#777777"));

        /// <summary>
        /// Picks the label above a bubble; System marks local notices such as errors, intros and
        /// stop messages.
        /// </summary>
        private enum Role { User, Assistant, System }

        private ModelController? _modelController;
        private AssistantAgent? _agent;
        private ImportAssistantAgent? _importExecutor;
        /// <summary>
        /// Set only while a turn runs, so Stop has something to cancel; null when idle.
        /// </summary>
        private CancellationTokenSource? _turnCts;
        /// <summary>
        /// True during a turn; guards every entry point that would start a second turn or change
        /// the attachments.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Set once the intro lines are shown or a history is loaded, so OnActivated never adds the
        /// intro twice.
        /// </summary>
        private bool _greeted;
        /// <summary>
        /// _scrollPending keeps layout passes snapping to the bottom; _snapPosted stops a second
        /// idle callback being queued.
        /// </summary>
        private bool _scrollPending;
        private bool _snapPosted;
        /// <summary>
        /// Blank space kept as the last transcript child so the newest bubble doesn't sit flush
        /// against the bottom edge.
        /// </summary>
        private readonly Control _bottomSpacer = new Panel { Height = 36 };

        public AiAssistantPanel()
        {
            InitializeComponent();
            // While a scroll request is pending, every layout pass re-snaps, since the extent
            // keeps changing as bubbles measure.
            TranscriptScroll.LayoutUpdated += (_, _) =>
            {
                if (_scrollPending) SnapToBottom();
            };
            Transcript.PropertyChanged += (_, e) =>
            {
                if (e.Property == BoundsProperty && _scrollPending) SnapToBottom();
            };
            // Tunnel routing lets the panel see Enter before the text box processes it, so Enter
            // can send instead of adding a newline.
            InputBox.AddHandler(InputElement.KeyDownEvent, InputBox_OnKeyDown, RoutingStrategies.Tunnel);
        }

        /// <summary>Snap the transcript to the bottom.</summary>
        private void SnapToBottom()
        {
            // Largest valid offset, clamped at zero when the content is shorter than the viewport;
            // with extent 1200 and viewport 400 the offset becomes 800.
            var max = Math.Max(0, TranscriptScroll.Extent.Height - TranscriptScroll.Viewport.Height);
            TranscriptScroll.Offset = new Vector(TranscriptScroll.Offset.X, max);
        }

        /// <summary>Request a scroll to the bottom: snapped on every layout pass until the
        /// dispatcher reaches context-idle priority, because markdown bubbles grow taller after
        /// the first pass.</summary>
        private void RequestScrollToBottom()
        {
            _scrollPending = true;
            // Repeated requests during the same burst share one posted callback; they only renew
            // the pending flag.
            if (_snapPosted) return;
            _snapPosted = true;
            Dispatcher.UIThread.Post(() =>
            {
                // At context-idle priority layout has settled, so one last snap is done and
                // pending snaps end.
                _snapPosted = false;
                SnapToBottom();
                _scrollPending = false;
            }, DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// True when there is a conversation to carry over — lets the window ask before
        /// discarding it.
        /// </summary>
        public bool HasConversation => _agent?.HasConversation == true;

        /// <summary>
        /// Saves the current conversation's history next to an .ssd ("&lt;ssd&gt;.aihistory.json").
        /// </summary>
        public async Task SaveHistoryBesideAsync(string ssdPath)
        {
            // No-op without an agent or a path; "orders.ssd" is saved as
            // "orders.ssd.aihistory.json". Write errors reach the caller.
            if (_agent == null || string.IsNullOrEmpty(ssdPath)) return;
            await File.WriteAllTextAsync(ssdPath + HistorySuffix, _agent.ExportHistory());
        }

        private const string HistorySuffix = ".aihistory.json";

        /// <summary>
        /// Asks the window for the .ssd path the conversation history is saved beside
        /// ("Save session"); returns null or empty when the user cancels.
        /// </summary>
        public Func<Task<string?>>? RequestSaveSsd;

        /// <summary>Bind to the app settings. Safe to call more than once — only the first call wins.</summary>
        public void Initialize(ModelController modelController)
        {
            // Because _agent stays null when the client isn't configured, a later call tries again
            // and shows the notice again.
            if (_agent != null || modelController == null) return;
            _modelController = modelController;

            // The key, model and token limit are resolved from environment variables first, then
            // settings (see the Resolve methods).
            var llmClient = new AnthropicChatClient(
                SharedHttpClient,
                ResolveApiKey(modelController),
                ResolveModel(modelController),
                modelController.GetConfigValue("AnthropicBaseUrl"),
                ResolveMaxTokens(modelController));
            if (!llmClient.IsConfigured)
            {
                AddLine(Role.System, Text("AiAssistantNotConfigured"));
                return;
            }

            // The import tools call back into this panel for confirmation, which shows a dialog on
            // the UI thread.
            var functions = new ImportAssistantTools(modelController)
            {
                // Asks the user before a non-shadow import run.
                ConfirmNonShadowRun = ConfirmNonShadowRunAsync
            };
            // The same import agent backs both the import and conversion packs, so they share its
            // tools.
            _importExecutor = new ImportAssistantAgent(llmClient, functions);
            // ConfirmWrite asks before the agent writes to a platform's settings.
            var setupTools = new SetupAssistantTools(modelController) { ConfirmWrite = ConfirmSetupWriteAsync };
            var setupPack = new SetupToolPack(setupTools);
            var packs = new IToolPack[]
            {
                new ImportToolPack(_importExecutor),
                new ConversionToolPack(_importExecutor, setupPack),
                setupPack,
                new SourceDbToolPack(new SourceDbSession(() => Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    "Downloads")) { Sapera = new SaperaSetupSource(modelController) })
            };
            // The administrator check is a delegate, so it reads the current model value on every
            // use rather than once here.
            _agent = new AssistantAgent(llmClient, packs,
                () => modelController.Model.IsAdministrator,
                "conversion",
                new DocumentReader(null),
                null);
        }

        /// <summary>Asks on the UI thread before the agent may switch to a non-shadow import run.</summary>
        private Task<bool> ConfirmNonShadowRunAsync()
        {
            // Bridges the agent's await to a dialog: called from the worker thread that runs the
            // turn, it posts the dialog to the UI thread and completes the task with the answer.
            var tcs = new TaskCompletionSource<bool>();
            Dispatcher.UIThread.Post(async () =>
            {
                try
                {
                    var platform = _modelController?.ActiveSessionInfo.TargetPlatform ?? "?";
                    // Without a Window owner the answer is false, so the run is refused rather
                    // than left waiting.
                    bool ok = TopLevel.GetTopLevel(this) is Window owner
                        && await Dialogs.ShowYesNoAsync(owner,
                            string.Format(Localizer.Instance["AiAssistantNonShadowPromptFormat"], platform),
                            Localizer.Instance["AiAssistantNonShadowTitle"]);
                    tcs.SetResult(ok);
                }
                catch { tcs.SetResult(false); }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Setup-pack confirm: before the agent writes to the active platform's config, the user sees
        /// a summary and approves.
        /// </summary>
        private Task<bool> ConfirmSetupWriteAsync(string summary)
        {
            // Same UI-thread bridge as ConfirmNonShadowRunAsync; the summary from the setup tools
            // comes first, followed by a question that names the target platform ("?" when none).
            var tcs = new TaskCompletionSource<bool>();
            Dispatcher.UIThread.Post(async () =>
            {
                try
                {
                    var platform = _modelController?.ActiveSessionInfo.TargetPlatform ?? "?";
                    string question = summary + "\n\nVil du skrive disse ændringer til '" + platform + "'?";
                    bool ok = TopLevel.GetTopLevel(this) is Window owner
                        && await Dialogs.ShowYesNoAsync(owner, question, "Bekræft ændringer");
                    tcs.SetResult(ok);
                }
                catch { tcs.SetResult(false); }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Called by the window when the AI tab is shown. The first activation shows intro lines
        /// based on the active step and, when its .ssd exists, prefills the input — the user
        /// confirms with Enter; nothing auto-sends.
        /// </summary>
        public void OnActivated()
        {
            // Runs only on the first activation once an agent exists; later tab switches do
            // nothing.
            if (_agent == null || _greeted) return;
            _greeted = true;

            var step = _modelController?.Settings.ActiveStepSettings;
            bool hasActionHint = !string.IsNullOrWhiteSpace(step?.ActionName);
            string? ssdHint = step?.FullPath;
            // The .ssd hint counts only when the file exists on disk, so a stale path falls back
            // to the action-only intro.
            bool hasSsdHint = !string.IsNullOrWhiteSpace(ssdHint)
                              && System.IO.File.Exists(ssdHint);
            if (hasActionHint && hasSsdHint)
            {
                AddLine(Role.System, string.Format(
                    Localizer.Instance["AiAssistantContextIntroFormat"],
                    step!.LocalizedActionName, System.IO.Path.GetFileName(ssdHint!)));
                // An existing draft in the input box is never overwritten by the suggested reply.
                if (string.IsNullOrEmpty(InputBox.Text))
                    InputBox.Text = Localizer.Instance["AiAssistantYesSetItUp"];
            }
            else if (hasActionHint)
            {
                AddLine(Role.System, string.Format(
                    Localizer.Instance["AiAssistantActionOnlyIntroFormat"], step!.LocalizedActionName));
            }
            else
            {
                AddLine(Role.System, Text("AiAssistantNoSelectionIntro"));
            }
        }

        private async void Send_OnClick(object? sender, RoutedEventArgs e)
        {
            await SendFromInputAsync();
        }

        /// <summary>Enter sends, shift+enter inserts a newline.</summary>
        private async void InputBox_OnKeyDown(object? sender, KeyEventArgs e)
        {
            // Shift+Enter is left unhandled so the text box inserts the newline itself.
            if (e.Key != Key.Enter) return;
            if (e.KeyModifiers.HasFlag(KeyModifiers.Shift)) return;
            e.Handled = true;
            await SendFromInputAsync();
        }

        private async void PickFile_OnClick(object? sender, RoutedEventArgs e)
        {
            string? path = await PickPathAsync(folder: false);
            // Only the path goes into the message; the file itself is not attached.
            if (!string.IsNullOrEmpty(path)) await SendMessageAsync(string.Format(Localizer.Instance["AiAssistantFileChosenFormat"], path));
        }

        private async void PickFolder_OnClick(object? sender, RoutedEventArgs e)
        {
            string? path = await PickPathAsync(folder: true);
            if (string.IsNullOrEmpty(path)) return;

            string attachedNote = "";
            // Both the confirm dialog and attaching are skipped when no PDFs are found, there is
            // no agent or a turn is running; the folder message is still sent.
            var pdfPaths = SafeEnumeratePdfs(path);
            if (pdfPaths.Count > 0 && _agent != null && !_busy
                && TopLevel.GetTopLevel(this) is Window owner
                && await Dialogs.ShowYesNoAsync(owner,
                    string.Format(Text("AiAssistantAttachFolderPdfsConfirmFormat"), pdfPaths.Count),
                    Text("AiAssistantAttachFolderPdfsConfirmTitle")))
            {
                // Attachments happen before the message so the agent already has them when the
                // folder message arrives.
                var (attachedNames, skipped) = await AttachPdfsAsync(pdfPaths);
                if (attachedNames.Count > 0)
                {
                    attachedNote = " " + string.Format(Text("AiAssistantPdfsAttachedFormat"),
                        attachedNames.Count, string.Join(", ", attachedNames));
                    if (skipped > 0)
                        attachedNote += " " + string.Format(Text("AiAssistantPdfsSomeSkippedFormat"), skipped);
                }
            }

            await SendMessageAsync(string.Format(Localizer.Instance["AiAssistantFolderChosenFormat"], path) + attachedNote);
        }

        /// <summary>"Upload PDF" button: one or more PDFs are attached to the agent's background
        /// documents, and a message line records the attachment so both the model and the
        /// transcript show it. Several files can be picked at once.</summary>
        private async void PickPdf_OnClick(object? sender, RoutedEventArgs e)
        {
            // Attaching during a turn would change the agent's documents mid-turn, so the button
            // does nothing then.
            if (_busy || _agent == null) return;
            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel == null) return;
            var files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = Text("AiAssistantUploadPdf"),
                AllowMultiple = true,
                FileTypeFilter = [PdfFileType]
            });
            if (files.Count == 0) return;
            // Picked items without a local file path are dropped before reading.
            var paths = files.Select(f => f.TryGetLocalPath()).Where(p => !string.IsNullOrEmpty(p)).Select(p => p!).ToList();
            var (attachedNames, skipped) = await AttachPdfsAsync(paths);
            // Nothing attached (all too large, empty, unreadable or dropped) gives one notice and
            // no message to the agent.
            if (attachedNames.Count == 0)
            {
                AddLine(Role.System, Text("AiAssistantPdfTooLarge"));
                return;
            }
            // One file names it alone; several list the count and names, plus a skipped count when
            // any were left out.
            string note = attachedNames.Count == 1
                ? string.Format(Text("AiAssistantPdfAttachedFormat"), attachedNames[0])
                : string.Format(Text("AiAssistantPdfsAttachedFormat"),
                    attachedNames.Count, string.Join(", ", attachedNames));
            if (skipped > 0)
                note += " " + string.Format(Text("AiAssistantPdfsSomeSkippedFormat"), skipped);
            await SendMessageAsync(note);
        }

        /// <summary>
        /// Reads the given PDF paths within the per-pick caps and attaches them to the agent.
        /// Read failures become transcript lines; files over the caps are counted as skipped.
        /// </summary>
        private async Task<(List<string> AttachedNames, int Skipped)> AttachPdfsAsync(IReadOnlyList<string> paths)
        {
            var attachedNames = new List<string>();
            int skipped = 0;
            long totalBytes = 0;
            foreach (var path in paths)
            {
                // The count cap is checked before reading, so files past the twentieth are counted
                // as skipped without touching the disk.
                if (attachedNames.Count >= MaxAttachedPdfs) { skipped++; continue; }
                byte[] bytes;
                try { bytes = await File.ReadAllBytesAsync(path); }
                catch (Exception ex) { AddLine(Role.System, ex.Message); skipped++; continue; }
                // Empty files, files over 25 MB and files that would push the pick past 40 MB are
                // skipped, and later smaller files can still fit: with 20, 15 and 10 MB in order,
                // the first two attach (35 MB) and the third is skipped.
                if (bytes.Length == 0 || bytes.Length > MaxPdfBytes || totalBytes + bytes.Length > MaxTotalPdfBytes)
                {
                    // One huge file shouldn't sink the rest of the pick.
                    skipped++;
                    continue;
                }
                // The bang is safe here because both callers check _agent before attaching.
                _agent!.AttachBackgroundDocument(bytes, "application/pdf", Path.GetFileName(path));
                attachedNames.Add(Path.GetFileName(path));
                totalBytes += bytes.Length;
            }
            return (attachedNames, skipped);
        }

        /// <summary>
        /// The PDFs directly in a folder, sorted by name; an empty list when the folder can't be read.
        /// </summary>
        private static List<string> SafeEnumeratePdfs(string folder)
        {
            // Only the folder's top level is searched; names are ordered ignoring case so the
            // attach order is stable. Any enumeration error yields an empty list.
            try { return Directory.EnumerateFiles(folder, "*.pdf", SearchOption.TopDirectoryOnly).OrderBy(p => p, StringComparer.OrdinalIgnoreCase).ToList(); }
            catch { return new List<string>(); }
        }

        /// <summary>
        /// Saves the whole conversation as "&lt;ssd&gt;.aihistory.json" beside the .ssd path
        /// the window asks the user for.
        /// </summary>
        private async void SaveSession_OnClick(object? sender, RoutedEventArgs e)
        {
            // A running turn, no agent or an empty conversation all show the same "nothing to
            // save" notice.
            if (_busy || _agent == null || !_agent.HasConversation)
            {
                AddLine(Role.System, Text("AiAssistantNothingToSave"));
                return;
            }
            // Without a window callback, or when the user cancels, nothing is written and no
            // notice is shown.
            if (RequestSaveSsd == null) return;
            string? ssdPath = await RequestSaveSsd();
            if (string.IsNullOrEmpty(ssdPath)) return;

            string historyPath = ssdPath + HistorySuffix;
            try
            {
                await File.WriteAllTextAsync(historyPath, _agent.ExportHistory());
                AddLine(Role.System, string.Format(Text("AiAssistantHistorySavedFormat"),
                    Path.GetFileName(historyPath)));
            }
            catch (Exception ex)
            {
                AddLine(Role.System, ex.Message);
            }
        }

        private async void LoadSession_OnClick(object? sender, RoutedEventArgs e)
        {
            if (_busy || _agent == null) return;

            // Loading doesn't ask for a path: it looks beside the model's current settings file,
            // so it finds what Save wrote only when that settings file is the .ssd chosen there.
            string? settingFile = _modelController?.Model.SettingFile;
            string? historyPath = string.IsNullOrEmpty(settingFile) ? null : settingFile + HistorySuffix;
            if (historyPath == null || !File.Exists(historyPath))
            {
                AddLine(Role.System, Text("AiAssistantNoHistoryFound"));
                return;
            }
            try
            {
                string json = await File.ReadAllTextAsync(historyPath);
                _agent.RestoreHistory(json);
                // Marks the panel as greeted so a later first activation doesn't add intro lines
                // on top of the restored conversation.
                _greeted = true;
                RerenderTranscriptFromHistory();
                AddLine(Role.System, string.Format(Text("AiAssistantHistoryLoadedFormat"),
                    Path.GetFileName(historyPath)));
            }
            catch (Exception ex)
            {
                AddLine(Role.System, ex.Message);
            }
        }

        /// <summary>Rebuilds the transcript from the text blocks of the agent's history.</summary>
        private void RerenderTranscriptFromHistory()
        {
            Transcript.Children.Clear();
            if (_agent == null) return;
            foreach (var message in _agent.History)
            {
                // Only non-empty text blocks are shown; messages made only of other block types
                // are skipped entirely.
                string content = string.Join("\n", message.Content
                    .Where(b => b.Type == "text" && !string.IsNullOrEmpty(b.Text))
                    .Select(b => b.Text));
                if (string.IsNullOrWhiteSpace(content)) continue;
                // Every role other than User is shown with the assistant label.
                AddLine(message.Role == ChatRole.User ? Role.User : Role.Assistant, content);
            }
        }

        private async Task<string?> PickPathAsync(bool folder)
        {
            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel == null) return null;

            if (folder)
            {
                var folders = await topLevel.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
                {
                    Title = Localizer.Instance["AiAssistantPickFolder"],
                    AllowMultiple = false
                });
                // Returns null when nothing is picked or the chosen item has no local path.
                return folders.Count > 0 ? folders[0].TryGetLocalPath() : null;
            }

            var files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = Localizer.Instance["AiAssistantPickFile"],
                AllowMultiple = false,
                FileTypeFilter = [DataFileType]
            });
            return files.Count > 0 ? files[0].TryGetLocalPath() : null;
        }

        private async Task SendFromInputAsync()
        {
            string? text = InputBox.Text?.Trim();
            if (string.IsNullOrEmpty(text)) return;
            // The box is cleared before the turn starts, so the text lives on only in the
            // transcript bubble.
            InputBox.Text = "";
            await SendMessageAsync(text);
        }

        private void Stop_OnClick(object? sender, RoutedEventArgs e)
        {
            _turnCts?.Cancel();
        }

        private async Task SendMessageAsync(string message)
        {
            // Blank messages, a missing agent or a running turn make this a silent no-op; callers
            // rely on that guard.
            if (_busy || _agent == null || string.IsNullOrWhiteSpace(message)) return;

            AddLine(Role.User, message);
            SetBusy(true);
            _turnCts = new CancellationTokenSource();
            var token = _turnCts.Token;
            try
            {
                // The agent runs on a pool thread so the UI stays responsive; its status callback
                // may fire there, which AddLine handles by posting to the UI thread.
                var result = await Task.Run(() => _agent.SendAsync(
                    message,
                    token,
                    status => AddLine(Role.Assistant, status)), token);

                // An empty reply still gets a bubble with an ellipsis so the turn visibly ends.
                AddLine(Role.Assistant, string.IsNullOrWhiteSpace(result.ReplyText) ? "…" : result.ReplyText);
            }
            catch (OperationCanceledException)
            {
                // Stop cancels the token, which ends the turn here with a "stopped" notice instead
                // of an error.
                AddLine(Role.System, Text("AiAssistantStopped"));
            }
            catch (ChatContextTooLargeException)
            {
                AddLine(Role.System, Text("AiAssistantContextTooLarge"));
            }
            catch (Exception ex)
            {
                AddLine(Role.System, ex.Message);
            }
            finally
            {
                // The token source is cleared before re-enabling so Stop cannot cancel a disposed
                // source after the turn.
                _turnCts.Dispose();
                _turnCts = null;
                SetBusy(false);
            }
        }

        /// <summary>
        /// Swaps Send for Stop, shows the progress bar and disables every control that could start
        /// or change a turn; focus returns to the input when the turn ends.
        /// </summary>
        private void SetBusy(bool busy)
        {
            _busy = busy;
            ThinkingBar.IsVisible = busy;
            SendButton.IsVisible = !busy;
            StopButton.IsVisible = busy;
            InputBox.IsEnabled = !busy;
            PickFileButton.IsEnabled = !busy;
            PickFolderButton.IsEnabled = !busy;
            PickPdfButton.IsEnabled = !busy;
            SaveSessionButton.IsEnabled = !busy;
            LoadSessionButton.IsEnabled = !busy;
            if (!busy) InputBox.Focus();
        }

        private void AddLine(Role role, string text)
        {
            // Builds a bubble holding a small role label above the markdown-rendered text.
            void Add()
            {
                var block = new StackPanel();
                block.Children.Add(new TextBlock
                {
                    Text = RoleLabel(role),
                    FontWeight = FontWeight.Bold,
                    FontSize = 11,
                    Foreground = RoleForeground,
                    Margin = new Thickness(0, 0, 0, 2)
                });
                block.Children.Add(MarkdownRenderer.Render(text));

                var bubble = new Border
                {
                    Margin = new Thickness(0, 3),
                    Padding = new Thickness(8, 6),
                    CornerRadius = new CornerRadius(6),
                    Background = BubbleBackground,
                    Child = block
                };

                Transcript.Children.Add(bubble);
                // Removing and re-adding the spacer keeps it after the new bubble.
                Transcript.Children.Remove(_bottomSpacer);
                Transcript.Children.Add(_bottomSpacer);
                RequestScrollToBottom();
            }

            // Safe to call from worker threads: off the UI thread the bubble is posted rather than
            // built directly.
            if (Dispatcher.UIThread.CheckAccess())
                Add();
            else
                Dispatcher.UIThread.Post(Add);
        }

        private static string ResolveApiKey(ModelController modelController)
        {
            // Lookup order is environment variable, then settings, then the credential store; the
            // first non-blank value wins and a store failure yields an empty key.
            string env = Environment.GetEnvironmentVariable("ANTHROPIC_API_KEY") ?? "";
            if (!string.IsNullOrWhiteSpace(env)) return env;

            string fromConfig = modelController.GetConfigValue("AnthropicApiKey");
            if (!string.IsNullOrWhiteSpace(fromConfig)) return fromConfig;

            try { return CredentialManager.GetPassword(ApiKeyCredentialName) ?? ""; }
            catch { return ""; }
        }

        private static string ResolveModel(ModelController modelController)
        {
            string env = Environment.GetEnvironmentVariable("ANTHROPIC_MODEL") ?? "";
            // A blank environment variable falls back to the configured model name.
            return string.IsNullOrWhiteSpace(env) ? modelController.GetConfigValue("AnthropicModel") : env;
        }

        private static int ResolveMaxTokens(ModelController modelController)
        {
            // A blank environment value (after trimming) falls back to settings; anything that
            // doesn't parse to a positive integer gives 0, so "abc" or "-5" give 0 and "4096"
            // gives 4096.
            string? text = Environment.GetEnvironmentVariable("ANTHROPIC_MAX_TOKENS")?.Trim();
            if (string.IsNullOrEmpty(text)) text = modelController.GetConfigValue("AnthropicMaxTokens");

            return int.TryParse(text, out int value) && value > 0 ? value : 0;
        }

        private static string Text(string key) => Localizer.Instance[key];

        /// <summary>
        /// Any role other than User and Assistant gets the system label.
        /// </summary>
        private static string RoleLabel(Role role) => role switch
        {
            Role.User => Localizer.Instance["AiRoleUser"],
            Role.Assistant => Localizer.Instance["AiRoleAssistant"],
            _ => Localizer.Instance["AiRoleSystem"],
        };
    }
}
