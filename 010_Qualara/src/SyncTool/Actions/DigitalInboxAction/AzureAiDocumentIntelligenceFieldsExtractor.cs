/*
 * Sends a local PDF to Azure Document Intelligence and returns the finished analysis. The endpoint
 * and model come from the active step's parameters. The key comes from
 * Common.CredentialManager.ResolveSharedSecret, which is given an environment-variable name, a
 * credential name and a delegate that reads the step's AzureAiKey parameter. Optional
 * high-resolution OCR and a leading-page limit are set on the request before the call blocks until
 * Azure completes it.
 */
using Azure;
using Azure.AI.FormRecognizer.DocumentAnalysis;
using Qualara.Core.Contract.Extensions;
using System;
using System.IO;
using System.Linq;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class AzureAiDocumentIntelligenceFieldsExtractor
    {
        public AnalyzeResult ExtractDataFromPdf(string pdfFile, Sync.BaseClasses.Settings settings, int? numberOfPagesFromStart)
        {
            string endpoint = settings.GetActiveStepParameterValue("AzureAiEndPoint");
            string key = Common.CredentialManager.ResolveSharedSecret(
                "AZURE_AI_KEY",
                "QualaraSyncTool:AzureAiKey",
                () => settings.GetActiveStepParameterValue("AzureAiKey"));
            string model = settings.GetActiveStepParameterValue("AzureAiModel");

            // A blank or whitespace key stops here, before any client is built or the file is
            // opened.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new InvalidOperationException(
                    "Azure Document Intelligence key is not configured. Set the AZURE_AI_KEY environment variable, "
                    + "add a 'QualaraSyncTool:AzureAiKey' Windows Credential, or set the step's AzureAiKey parameter.");
            }

            var credential = new AzureKeyCredential(key);
            var client = new DocumentAnalysisClient(new Uri(endpoint), credential);

            // FileMode.Open throws if the file is missing; the stream stays open until the method
            // returns, after analysis has finished.
            using var stream = new FileStream(pdfFile, FileMode.Open);

            var options = new AnalyzeDocumentOptions();
            if (settings.GetActiveStepBooleanParameterValue("OcrHighResolution", false))
            {
                options.Features.Add(DocumentAnalysisFeature.OcrHighResolution);
            }

            // Null analyses all pages; for example 3 adds "1","2","3"; 0 adds nothing; a negative
            // value makes Enumerable.Range throw ArgumentOutOfRangeException.
            if (numberOfPagesFromStart != null)
            {
                var numberOfPagesSearched = Enumerable
                    .Range(1, numberOfPagesFromStart.Value)
                    .Select(p => p.ToString())
                    .ToList();
                options.Pages.AddRange(numberOfPagesSearched);
            }

            // WaitUntil.Completed blocks until the long-running operation ends, so Value holds the
            // final result.
            var operation = client.AnalyzeDocument(WaitUntil.Completed, model, stream, options);
            return operation.Value;
        }
    }
}
