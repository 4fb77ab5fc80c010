namespace Qualara.SyncTool.Actions.DownloadUrlAction
{
    /// <summary>
    /// Downloads the content of an HTTP(S) URL and saves it to a local file.
    ///
    /// Configured via three parameters on the step:
    ///  - 'Url': the URL to download (HTTP/HTTPS only).
    ///  - 'OutputFile': the local file to save the download to, overwritten.
    ///  - 'TimeoutSeconds': how long to wait for a response (default 120).
    /// </summary>
    public class DownloadUrlAction : Qualara.SyncTool.Actions.BaseClasses.BaseExecuteAction
    {
        /// <summary>
        /// One shared client for every download: never disposed per job, so
        /// repeated downloads reuse connections instead of socket-exhausting.
        /// </summary>
        private static readonly System.Net.Http.HttpClient _http = new System.Net.Http.HttpClient();

        public override string ActionName { get; } = @"Download URL";


        public DownloadUrlAction(Qualara.SyncTool.Common.ModelController modelController)
            : base(modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Qualara.SyncTool.Properties.Resource.ActionDownloadUrl;
        }

        public override System.Collections.Generic.List<Qualara.SyncTool.Sync.BaseClasses.ParameterInfo> GetParameters()
        {
            System.Collections.Generic.List<Qualara.SyncTool.Sync.BaseClasses.ParameterInfo> parameterInfos = base.GetParameters();
            parameterInfos.Add(new Qualara.SyncTool.Sync.BaseClasses.ParameterInfo { ParameterName = @"Url" });
            parameterInfos.Add(new Qualara.SyncTool.Sync.BaseClasses.ParameterInfo { ParameterName = @"OutputFile" });
            parameterInfos.Add(new Qualara.SyncTool.Sync.BaseClasses.ParameterInfo { ParameterName = @"TimeoutSeconds", ParameterValue = @"120" });
            return parameterInfos;
        }

        protected override void ProcessInternal(System.Threading.CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            Qualara.SyncTool.Sync.BaseClasses.StepSettings stepSettings = Model.Settings.GetSelectedStepSettings();

            // SetParameters is applied to both Url and OutputFile before the blank checks, so a
            // value that only resolves to whitespace is rejected.
            string url = _modelController.SetParameters(stepSettings.GetParameterValue(@"Url"));
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new System.Exception(@"'Url' must be set to the URL to download.");
            }

            string outputFile = _modelController.SetParameters(stepSettings.GetParameterValue(@"OutputFile"));
            if (string.IsNullOrWhiteSpace(outputFile))
            {
                throw new System.Exception(@"'OutputFile' must be set to the local file to save the download to.");
            }

            // A missing or non-integer TimeoutSeconds falls back to 120 seconds.
            int timeoutSeconds = stepSettings.GetIntParameterValueOrNull(@"TimeoutSeconds") ?? 120;

            // Timeout window for the response headers, on top of the step
            // cancellation above.
            using System.Threading.CancellationTokenSource timeoutSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            // The linked source fires on either the timeout or job cancellation; only the header
            // wait uses it, so the body copy below has no timeout of its own.
            timeoutSource.CancelAfter(System.TimeSpan.FromSeconds(timeoutSeconds));

            using System.Net.Http.HttpRequestMessage request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
            System.Net.Http.HttpResponseMessage response;
            try
            {
                // ResponseHeadersRead returns once headers arrive, so the body is streamed to disk
                // rather than buffered in memory.
                response = _http.Send(request, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, timeoutSource.Token);
            }
            catch (System.OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                // Only the timeout fired (not the job being cancelled): say so
                // instead of surfacing a bare cancellation.
                throw new System.Exception($"No response from '{url}' within {timeoutSeconds} second(s).");
            }

            using (response)
            {
                // Any non-success status stops the step before the output file is created or
                // touched.
                if (!response.IsSuccessStatusCode)
                {
                    throw new System.Exception($"'{url}' answered HTTP {(int)response.StatusCode} ({response.StatusCode}).");
                }

                // A bare file name has no directory part, so nothing is created and the file goes
                // into the working directory.
                string outputDirectory = Path.GetDirectoryName(outputFile);
                if (!string.IsNullOrEmpty(outputDirectory))
                {
                    Directory.CreateDirectory(outputDirectory);
                }

                using (Stream source = response.Content.ReadAsStream(cancellationToken))
                using (FileStream target = new FileStream(outputFile, FileMode.Create, FileAccess.Write))
                {
                    source.CopyTo(target);
                    AddToJobResult($"Downloaded '{url}' ({target.Length} bytes) to '{outputFile}'.");
                }
            }
        }
    }
}
