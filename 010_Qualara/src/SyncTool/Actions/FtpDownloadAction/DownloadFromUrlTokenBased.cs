/*
 * Downloads one file over HTTP with a token in the Authorization header and saves it in the
 * current working directory under the last segment of the URL. Run is the entry point and simply
 * calls Download. Progress messages go to NLog and are also appended to JobResult, which callers
 * read afterwards. On failure the exception text is added to JobResult and logged, and the
 * exception is rethrown.
 */
using System;
using System.IO;
using System.Net;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;

namespace Qualara.SyncTool.Actions.FtpDownloadAction
{
    public class DownloadFromUrlTokenBased : ISupportCommandAction
    {
        public string JobResult { get; set; }
        private string _token;
        private string _url;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public DownloadFromUrlTokenBased(string url, string token)
        {
            _url = url;
            _token = token;
        }

        /// <summary>
        /// Reads the Url and Token parameters from the model controller.
        /// </summary>
        public DownloadFromUrlTokenBased(ModelController modelController)
        {
            _url = modelController.GetParameterValue("Url", true);
            _token = modelController.GetParameterValue("Token", false);
        }

        public void Run()
        {
            Download();
        }

        private void Download()
        {
            try
            {
                LogInfo($"Downloading File with uri=[{_url}].");
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(Path.GetFileName(_url) ?? "");
                HttpWebRequest request = WebRequest.CreateHttp(_url);
                // The server receives the header as Authorization: Token followed by the token.
                request.Headers.Add("Authorization", "Token " + _token);
                var httpWebResponse = (HttpWebResponse)request.GetResponse();

                using (var responseStream = httpWebResponse.GetResponseStream() )
                {
                    if (responseStream != null)
                    {
                        using (var sr = new StreamReader(responseStream, System.Text.Encoding.UTF8))
                        {
                            // The body is decoded as UTF-8 text and written back through a
                            // StreamWriter with Encoding.UTF8, which writes a byte order mark; an
                            // existing file of the same name is overwritten.
                            using (StreamWriter sw = new StreamWriter(File.Create(fileInfo.FullName), System.Text.Encoding.UTF8))
                            {
                                sw.Write(sr.ReadToEnd());
                                sw.Close();
                            }
                            sr.Close();
                        }
                        LogInfo($"File saved as [{fileInfo.FullName}].");
                    }
                    else
                    {
                        // A null stream is only logged: no file is written and no exception is
                        // raised.
                        LogInfo($"Cannot obtain stream from [{_url}].");
                    }
                }
            }
            catch (System.Exception exception)
            {
                JobResult += Environment.NewLine + exception;
                _logger.Error(exception);
                throw;
            }
        }

        private void LogInfo(string logMessage)
        {
            _logger.Info(logMessage);
            JobResult += logMessage + Environment.NewLine;
        }
    }
}
