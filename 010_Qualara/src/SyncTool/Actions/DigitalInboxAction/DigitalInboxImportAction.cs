/*
 * Imports PDF invoices that arrive as attachments of incoming e-mail messages and turns each into
 * a purchase invoice with the PDF attached, or hands the message over to manual processing.
 * BeforeProcess must run before ProcessInternal, because it loads the step settings into fields
 * and initializes the shared PDF extractor, and everything later reads both. In inbox mode,
 * pending messages are fetched per supplier e-mail and filtered by sender name. Each PDF
 * attachment is then downloaded to the working directory, parsed by one or more extraction
 * strategies and checked by ValidateParsedParsedResults before it is booked, forwarded, filed on
 * the supplier or moved to manual processing. In test mode with a test directory, local PDF files
 * are only parsed and reported. Log text for each message is collected in a ProcessingMessageInfo
 * and uploaded as log entries on that message.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

using QualaraResources = Qualara.Core.CoreResources;
using Path = System.IO.Path;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    /// <summary>
    /// The fields below are filled by Initialize and GetAndValidateSettings and read by the
    /// processing methods, so one instance carries them across every message handled in a run.
    /// </summary>
    public class DigitalInboxImportAction : BaseClasses.BaseAction
    {
        /// <summary>
        /// One extractor serves every parse of the run. BeforeProcess must initialize it before
        /// ParseAndProcessFile uses it, and its IsAiInvoiceExtractorAvailable decides whether the
        /// AI invoice extractor can be tried first.
        /// </summary>
        private readonly PurchaseInvoiceExtractor _pdfDataExtractor = new PurchaseInvoiceExtractor();

        /// <summary>
        /// Service clients are resolved once in Initialize. Each API call below goes through them
        /// and is checked with EnsureSuccess or UnwrapValue.
        /// </summary>
        private IMediaItemApiServiceClient _mediaItemApiServiceClient;
        private IIncomingEmailMessageApiServiceClient _incomingEmailMessageApiServiceClient;
        private IPurchaseInvoiceAttachmentApiServiceClient _purchaseInvoiceAttachmentApiServiceClient;
        private IActorAttachmentApiServiceClient _actorAttachmentApiServiceClient;
        private IActorAttachmentTypeApiServiceClient _actorAttachmentTypeApiServiceClient;
        private StepSettings _stepSettings;
        private string _directory;
        /// <summary>
        /// This name is used when the SupplierDocumentAttachmentTypeSystemName setting is blank.
        /// EnsureSupplierDocumentAttachmentTypeId looks up or creates the actor attachment type
        /// with this system name.
        /// </summary>
        private const string DefaultSupplierDocumentAttachmentTypeSystemName = "DigitalInbox.SupplierDocument";
        /// <summary>
        /// Assigned only in ProcessIncomingEmailMessages, so it stays null when test files are
        /// processed instead of the inbox.
        /// </summary>
        private SupplierProvider _supplierProvider;
        private bool _moveToManualProcessingOnFailure;
        /// <summary>
        /// GetAndValidateSettings replaces this initial glob with the step setting and puts *.pdf
        /// back when the setting is empty.
        /// </summary>
        private string _inputTestFilePattern = "*.pdf";
        private string _inputTestDirectory;
        private Settings _settings;
        private string _inputExcludeRegExPattern;
        private bool _moveToManualProcessingIfNoSupplierInvoiceNumber;
        private string _senderNameRegEx;
        private bool _moveToManualProcessingOnSenderNameNoMatch;
        private bool _attachNonBookableDocumentToSupplier;
        private string _supplierDocumentAttachmentTypeSystemName;

        public DigitalInboxImportAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            // The chunk size becomes the page size of each inbox query, so at most 100 pending
            // messages are fetched per supplier e-mail in one run.
            _chunkSize = 100;
        }

        public override string ActionName
        {
            get { return "Digital inbox import"; }
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionDigitalInboxImport;
        }

        /// <summary>
        /// Resolves the API clients from the container. The container must implement
        /// IQualaraAppContainer, otherwise each cast throws.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _mediaItemApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IMediaItemApiServiceClient>();
            _incomingEmailMessageApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IIncomingEmailMessageApiServiceClient>();
            _purchaseInvoiceAttachmentApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IPurchaseInvoiceAttachmentApiServiceClient>();
            _actorAttachmentApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IActorAttachmentApiServiceClient>();
            _actorAttachmentTypeApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IActorAttachmentTypeApiServiceClient>();
            ((IQualaraAppContainer)AppContainer).Resolve<IInventoryBarCodeApiServiceClient>();

            // EmailErrors is read even when no action is selected, but it is copied into
            // SupportEmail only when one is.
            var supportErrorsEmail = Model.Settings.ActiveStepSettings.GetBooleanParameterValue("EmailErrors");

            if (Model.SelectedAction != null)
            {
                Model.SupportEmail = supportErrorsEmail;
            }
        }
      
        protected override void BeforeProcess()
        {
            base.BeforeProcess();

            // Settings are loaded before the extractor is initialized because the extractor
            // receives the same Settings instance. A missing or nonexistent Directory throws here,
            // before any message is touched.
            GetAndValidateSettings();

            _pdfDataExtractor.Initialize(AppContainer, _settings);
        }

        private void GetAndValidateSettings()
        {
            _settings = Model.Settings;
            _stepSettings = Model.Settings.ActiveStepSettings;
            ProductsUtils.ApplyStepValidationRule(_stepSettings);

            // Test mode alone does not switch to test files. ProcessInternal also needs
            // InputTestDirectory to be set.
            IsTestMode = _settings.GetActiveStepBooleanParameterValue("IsTestMode");
            _inputTestDirectory = _settings.GetActiveStepParameterValue("InputTestDirectory");
            _inputTestFilePattern = _settings.GetActiveStepParameterValue("InputTestFilePattern");
            _inputExcludeRegExPattern = _settings.GetActiveStepParameterValue("InputExcludeFileRegEx");
            _senderNameRegEx = _settings.GetActiveStepParameterValue("SenderNameRegEx");
            _moveToManualProcessingOnSenderNameNoMatch = _settings.GetActiveStepBooleanParameterValue("MoveToManualProcessingOnSenderNameNoMatch");

            if (string.IsNullOrEmpty(_inputTestFilePattern))
            {
                _inputTestFilePattern = "*.pdf";
            }

            _moveToManualProcessingOnFailure = _settings.GetActiveStepBooleanParameterValue("MoveToManualProcessingOnFailure");
            _moveToManualProcessingIfNoSupplierInvoiceNumber = _settings.GetActiveStepBooleanParameterValue("MoveToManualProcessingIfNoSupplierInvoiceNumber");
            // True is passed as the default for this switch, so reminders and statements are filed
            // on the supplier unless the setting turns it off.
            _attachNonBookableDocumentToSupplier = _settings.GetActiveStepBooleanParameterValue("AttachNonBookableDocumentToSupplier", true);
            _supplierDocumentAttachmentTypeSystemName = _settings.GetActiveStepParameterValue("SupplierDocumentAttachmentTypeSystemName");
            if (string.IsNullOrWhiteSpace(_supplierDocumentAttachmentTypeSystemName))
            {
                _supplierDocumentAttachmentTypeSystemName = DefaultSupplierDocumentAttachmentTypeSystemName;
            }
            // Directory is where attachments are downloaded for parsing. It is checked once per
            // run, when the settings are read.
            _directory = _settings.GetActiveStepParameterValue("Directory");

            if (string.IsNullOrEmpty(_directory) || !Directory.Exists(_directory))
            {
                throw new ArgumentException("Directory: " + _directory + " does not exists");
            }
        }

        /// <summary>
        /// Union removes duplicates by ParameterInfo equality. The identifier-rule parameter is
        /// then appended with a default of false, after the base and digital inbox parameters.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            return base.GetParameters()
                .Union(DigitalInboxSettingsNames.GetParameters())
                .Append(new ParameterInfo
                {
                    ParameterName = BaseClasses.BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules,
                    ParameterValue = "false",
                    ParameterType = ParameterType.Boolean
                }).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // Test files replace the inbox only when a test directory is given. Test mode without
            // one still reads the inbox, but ProcessInboxMessageAttachment then stops after
            // parsing each attachment.
            if (IsTestMode && !string.IsNullOrEmpty(_inputTestDirectory))
            {
                ProcessTestFiles();
                // Errors collected during the run are placed in front of the per-file summaries
                // that ProcessTestFiles added to JobResult.
                JobResult = $"Errors: {Environment.NewLine}{string.Join(Environment.NewLine, Model.Errors)}{Environment.NewLine}{JobResult}";
                return;
            }

            ProcessIncomingEmailMessages();
        }

        /// <summary>
        /// Each file gets a fresh ProcessingMessageInfo with no e-mail message, so nothing is
        /// written back to the inbox. Only the default parse and the validation run on it.
        /// </summary>
        private void ProcessTestFiles()
        {
            JobResult = string.Empty;

            // AllDirectories makes the search recursive, and the exclusion regex is then matched
            // against the full path that is returned.
            var files = Directory.GetFiles(_inputTestDirectory, _inputTestFilePattern, SearchOption.AllDirectories);

            foreach (var file in files)
            {
                if (ShouldExcludeFile(file)) continue;

                var messageInfo = new ProcessingMessageInfo();
                ParseAndProcessFile(messageInfo, file, false);

                AddToJobResult($"{messageInfo}");
            }
        }

        /// <summary>
        /// A blank pattern excludes nothing. Otherwise a match anywhere in the string excludes the
        /// file, because Regex.Match is not anchored unless the pattern itself is.
        /// </summary>
        private bool ShouldExcludeFile(string testFile)
        {
            if (string.IsNullOrWhiteSpace(_inputExcludeRegExPattern)) return false;

            var fileMatch = Regex.Match(testFile, _inputExcludeRegExPattern);

            return fileMatch.Success;
        }

        private void ProcessIncomingEmailMessages()
        {
            // The supplier provider is built from the step settings. It supplies both the sender
            // e-mails to query and the supplier that invoices and supplier documents are linked
            // to.
            _supplierProvider = new SupplierProvider(AppContainer, _stepSettings);
            var customerEmails = _supplierProvider.CollectSupplierEmails();
            // A message returned for more than one supplier e-mail is kept once, grouped by its
            // Id.
            var allIncomingEmailMessages = customerEmails
                .SelectMany(GetIncomingEmailMessages)
                .GroupBy(m => m.Id)
                .Select(g => g.First())
                .ToList();

            var messagesForAutomaticProcessing = new List<IncomingEmailMessage>();
            foreach (var incomingEmailMessage in allIncomingEmailMessages)
            {
                // Messages whose sender name passes go on to parsing. The rest are moved to manual
                // processing or only reported and left pending, depending on
                // MoveToManualProcessingOnSenderNameNoMatch. A missing sender is passed on as a
                // null name.
                if (SenderNameMatcher.IsAutomaticProcessingAllowed(incomingEmailMessage.Sender?.Name, _senderNameRegEx))
                {
                    messagesForAutomaticProcessing.Add(incomingEmailMessage);
                    continue;
                }

                if (_moveToManualProcessingOnSenderNameNoMatch)
                {
                    MoveToManualProcessing(incomingEmailMessage, string.Format(Properties.Resource.SenderNameNoMatchMovedToManualProcessing, incomingEmailMessage.Sender?.Name, _senderNameRegEx));
                }
                else
                {
                    AddToJobResult(string.Format(Properties.Resource.SenderNameNoMatchLeftInAutomaticProcessing, incomingEmailMessage.Sender?.Name, _senderNameRegEx));
                }
            }

            Qualara.Actors.Web.ServiceClients.Actor supplier;
            // The supplier lookup comes after the sender filtering, so messages already moved for
            // a sender mismatch are not moved again. If no supplier is found, every remaining
            // message goes to manual processing with the supplier identifier in the reason, and
            // nothing is parsed.
            if (!_supplierProvider.TryGetSupplier(out supplier))
            {
                foreach (var incomingEmailMessage in messagesForAutomaticProcessing)
                {
                    MoveToManualProcessing(incomingEmailMessage, string.Format(Properties.Resource.SupplierNotFoundMovedToManualProcessing, _supplierProvider.SupplierIdentifier));
                }

                return;
            }

            foreach (var message in messagesForAutomaticProcessing)
            {
                var messageInfo = new ProcessingMessageInfo
                {
                    EmailMessage = message
                };

                ProcessInboxMessage(messageInfo);
            }
        }

        /// <summary>
        /// Builds a ProcessingMessageInfo just to carry the reason. The reason goes into the job
        /// result and is uploaded as a log entry on the message before the message is marked for
        /// manual processing.
        /// </summary>
        private void MoveToManualProcessing(IncomingEmailMessage email, string reason)
        {
            ProcessingMessageInfo messageInfo = new ProcessingMessageInfo { EmailMessage = email };
            messageInfo.AppendToLogInfo(reason);
            AddToJobResult(reason);
            AddCollectedLogInfoToInboxMessage(messageInfo);
            MoveToManualProcessing(messageInfo);
        }

        /// <summary>
        /// Requests only the first page (offset 0, up to _chunkSize entries) of messages pending
        /// automatic processing. Attachments are loaded in the same call so ProcessInboxMessage can
        /// filter them. Messages beyond this page are not fetched in this run.
        /// </summary>
        private IList<IncomingEmailMessage> GetIncomingEmailMessages(string supplierEmail)
        {
            var incomingEmailMessageStates = new List<IncomingEmailMessageState>{IncomingEmailMessageState.PendingAutomaticProcessing}.ToIList();
            var getIncomingEmailMessagePageRequest = new GetIncomingEmailMessagePageRequest
            {
                SenderEmailPattern = supplierEmail.ToOptional(),
                States = incomingEmailMessageStates.ToOptional(),
                Count = _chunkSize,
                PropertiesToLoad = IncomingEmailMessagePageEntryProperties.Attachments.ToOptional(),
                Offset = 0
            };

            return _incomingEmailMessageApiServiceClient.GetIncomingEmailMessagePage(getIncomingEmailMessagePageRequest)
                .UnwrapValue()
                .Entries;
        }

        /// <summary>
        /// Handles one message by trying its PDF attachments in order. A true result from
        /// ProcessInboxMessageAttachment ends the message. A false result records an error, marks
        /// the message as failed outside test mode, and moves on to the next attachment.
        /// </summary>
        private void ProcessInboxMessage(ProcessingMessageInfo processingMessageInfo)
        {
            var message = processingMessageInfo.EmailMessage;
            var fileName = string.Empty;
            IList<IncomingEmailMessageAttachment> attachments = null;
            try
            {
                // The extension check runs on the sanitized name. fileName lives outside the
                // lambda so that the error message can name the attachment being checked when the
                // filter throws.
                attachments = message.Attachments
                    .Where(attachment =>
                    {
                        fileName = GetValidFileName(attachment.FileName);

                        var fileInfo = new FileInfo(fileName);

                        return fileInfo.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase);
                    })
                    .ToList();
            }
            catch (Exception e)
            {
                Model.AddError(string.Format(Properties.Resource.ErrFile, fileName));
                Model.AddError(e);
            }

            // If there is no PDF attachment, or the filter threw, the whole message is marked for
            // manual processing without uploading a log entry.
            if (attachments == null || !attachments.Any())
            {
                MoveToManualProcessing(processingMessageInfo);
                return;
            }

            foreach (var attachment in attachments)
            {
                // The back-reference is needed because CreateForwardToCustomerInvoice hands
                // attachment.IncomingEmailMessage to the invoice factory.
                attachment.IncomingEmailMessage = message;

                // A single excluded attachment sends the whole message to manual processing, even
                // if an earlier attachment in the list has already been tried and failed.
                var excludeFileMatch = ShouldExcludeFile(GetValidFileName(attachment.FileName));
                if (excludeFileMatch)
                {
                    MoveToManualProcessing(processingMessageInfo);
                    return;
                }

                try
                {
                    if (ProcessInboxMessageAttachment(processingMessageInfo, attachment))
                    {
                        // The success line names the extraction provider when the result reports
                        // one, appending " (parsed by " plus the provider name after the message
                        // summary.
                        var parsedByProvider = processingMessageInfo.ParsedPdfResult?.ParsedByProvider;
                        var parsedBySuffix = string.IsNullOrEmpty(parsedByProvider)
                            ? string.Empty
                            : " (parsed by " + parsedByProvider + ")";
                        AddToJobResult($"{processingMessageInfo}{Environment.NewLine}processed successfully{parsedBySuffix}");
                        return;
                    }
                    else
                    {
                        var completeMessage = processingMessageInfo.ToString();
                        _modelController.Model.AddError(completeMessage + Environment.NewLine + "failed");

                        // In test mode the failure is only recorded as a model error, and the
                        // message state is left untouched.
                        if (!IsTestMode)
                        {
                            _incomingEmailMessageApiServiceClient.MarkIncomingEmailMessageAutomaticProcessingFailed(new MarkIncomingEmailMessageAutomaticProcessingFailedCommand
                            {
                                LogMessage = null,
                                MessageId = processingMessageInfo.EmailMessage.Id
                            }).EnsureSuccess();
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception from the attachment step is added to the model errors and the
                    // message log, and the message is marked as failed. The loop then continues
                    // with the next attachment.
                    Model.AddError(e);
                    processingMessageInfo.AppendToLogInfo(e.ToString());

                    _incomingEmailMessageApiServiceClient.MarkIncomingEmailMessageAutomaticProcessingFailed(new MarkIncomingEmailMessageAutomaticProcessingFailedCommand
                    {
                        LogMessage = null,
                        MessageId = processingMessageInfo.EmailMessage.Id
                    }).EnsureSuccess();
                }
            }
        }

        /// <summary>
        /// Null stays null. Any other name passes through MakeValidFileName, and every inbox or
        /// media file name goes through this before it is used in a path or compared.
        /// </summary>
        private static string GetValidFileName(string sourceFileName)
        {
            return sourceFileName?.MakeValidFileName();
        }

        /// <summary>
        /// Downloads the attachment's media item into outputDirectory under its sanitized stored
        /// file name and returns the full path. A null return means the stream could not be
        /// fetched, and the reason is then in the message log.
        /// </summary>
        private string SaveAttachmentPdfMediaFileLocally(ProcessingMessageInfo processingMessageInfo, IncomingEmailMessageAttachment emailMessageAttachment, string outputDirectory)
        {
            var getMediaItemRequest = new GetMediaItemRequest
            {
                Id = emailMessageAttachment.MediaItemId
            };
            var attachmentMediaItem = _mediaItemApiServiceClient.GetMediaItem(getMediaItemRequest).UnwrapValue();
            var attachmentPdfMediaFile = GetValidFileName(attachmentMediaItem.FileName);

            var getMediaItemStreamRequest = new GetMediaItemStreamRequest
            {
                Id = emailMessageAttachment.MediaItemId
            };
            var attachmentStreamReponse = _mediaItemApiServiceClient.GetMediaItemStream(getMediaItemStreamRequest);

            if (attachmentStreamReponse.IsFailed)
            {
                var errorMessage = $"Cannot fetch media item id {emailMessageAttachment.MediaItemId}";
                processingMessageInfo.AppendToLogInfo(errorMessage);
                return null;
            }

            var attachmentStream = attachmentStreamReponse.UnwrapValue().Stream;
            var localPdfMediaFile = Path.Combine(outputDirectory, attachmentPdfMediaFile);
            // The using declaration keeps the file open until the method returns, so the copy is
            // finished and the handle released before the caller parses the path.
            using var targetStream = File.OpenWrite(localPdfMediaFile);
            attachmentStream.CopyTo(targetStream);
            return localPdfMediaFile;
        }

        /// <summary>
        /// Returns true when the message has been dealt with: booked, flagged as a duplicate, or
        /// moved to manual processing. Returns false when the message stays pending and the caller
        /// should count it as failed. The finally block uploads the collected log outside test mode
        /// and deletes the downloaded copy on every path, including exceptions.
        /// </summary>
        private bool ProcessInboxMessageAttachment(ProcessingMessageInfo processingMessageInfo, IncomingEmailMessageAttachment emailMessageAttachment)
        {
            string attachmentPdfMediaFile = null;
            // The errors and warnings of the run's earlier messages, put back when this message's are cleared.
            var earlierErrors = Model.Errors.ToList();
            var earlierWarnings = Model.Warnings.ToList();
            try
            {
                attachmentPdfMediaFile = SaveAttachmentPdfMediaFileLocally(
                    processingMessageInfo, emailMessageAttachment, _directory);

                if (attachmentPdfMediaFile == null)
                {
                    return false;
                }

                var settings = _settings;
                // These switches are read for each attachment. Together they pick which parsers
                // run and in what order: Azure AI on, Azure AI as fallback, AI invoice extractor
                // enabled (default true), and AI invoice extractor preferred.
                var azureAiEnable = settings.GetActiveStepBooleanParameterValue("AzureAiEnable");
                var azureAiEnabledAsFallback = settings.GetActiveStepBooleanParameterValue("AzureAiEnabledAsFallback");
                var forwardIncomingInvoiceToEnabled = settings.GetActiveStepBooleanParameterValue("ForwardToEnable");
                var enableAiInvoiceExtractor = settings.GetActiveStepBooleanParameterValue("AiInvoiceExtractorFallbackEnable", true);
                var preferAiInvoiceExtractorOverAzureAi = settings.GetActiveStepBooleanParameterValue("AiInvoiceExtractorAsPrimary");

                ParsedPdfResult parsedPdfResult;
                // The AI invoice extractor goes first when it is enabled and available and is
                // either preferred or Azure AI is off. Azure AI is then tried once more as a
                // fallback, unless the result already asks for manual processing. Example:
                // extractor enabled and available, not preferred, and Azure AI on leads to the
                // else branch instead.
                if (enableAiInvoiceExtractor && _pdfDataExtractor.IsAiInvoiceExtractorAvailable
                    && (preferAiInvoiceExtractorOverAzureAi || !azureAiEnable))
                {
                    parsedPdfResult = ParseAndProcessFile(processingMessageInfo, attachmentPdfMediaFile, false, true);
                    parsedPdfResult.AddLogMessage("Parsed using AI invoice extractor (primary)");

                    if (!parsedPdfResult.Success && azureAiEnable && !parsedPdfResult.ToManualProcessing)
                    {
                        parsedPdfResult = ParseAndProcessFile(processingMessageInfo, attachmentPdfMediaFile, true, false);
                        parsedPdfResult.AddLogMessage("Re-tried using Azure AI (fallback)");
                    }
                }
                else
                {
                    // The default parse runs first. With Azure AI off but allowed as fallback, it
                    // is retried with forceUseAi, and then with the AI invoice extractor if that
                    // is enabled. A result flagged ToManualProcessing is not retried.
                    parsedPdfResult = ParseAndProcessFile(processingMessageInfo, attachmentPdfMediaFile, false);

                    if (!parsedPdfResult.Success && !azureAiEnable && azureAiEnabledAsFallback && !parsedPdfResult.ToManualProcessing)
                    {
                        parsedPdfResult = ParseAndProcessFile(processingMessageInfo, attachmentPdfMediaFile, true);
                        parsedPdfResult.AddLogMessage("Re-tried using AI result");
                    }

                    if (!parsedPdfResult.Success && enableAiInvoiceExtractor && !parsedPdfResult.ToManualProcessing)
                    {
                        parsedPdfResult = ParseAndProcessFile(processingMessageInfo, attachmentPdfMediaFile, false, true);
                        parsedPdfResult.AddLogMessage("Re-tried using AI invoice extractor");
                    }
                }

                // Test mode stops after parsing, so nothing is booked, filed on the supplier or
                // moved by this method.
                if (IsTestMode)
                {
                    return parsedPdfResult.Success;
                }

                // On a failed parse, a reminder or statement may first be filed on the supplier.
                // That step also sets the manual-processing reason that MoveToManualIfNeeded then
                // writes as a system note.
                if (!parsedPdfResult.Success)
                {
                    AttachSupplierDocumentIfNeeded(processingMessageInfo, emailMessageAttachment);
                    return MoveToManualIfNeeded(processingMessageInfo);
                }

                // The factory works from the result stored on processingMessageInfo, which is the
                // one from the last try of the last parse.
                var purchaseInvoiceFactory = new PurchaseInvoiceFactory(AppContainer, processingMessageInfo.ParsedPdfResult, _settings, _supplierProvider, processingMessageInfo.EmailMessage);
                // A duplicate supplier invoice is not treated as a failure. The message goes to
                // manual processing with a note, and returning true stops the caller from trying
                // further attachments.
                if (purchaseInvoiceFactory.IsDuplicateSupplierInvoice())
                {
                    processingMessageInfo.DuplicateInvoiceIdentifiers = purchaseInvoiceFactory.DuplicateInvoiceIdentifiers;
                    MoveDuplicateToManualProcessing(processingMessageInfo);
                    return true;
                }

                var forwardInvoiceTo = processingMessageInfo.ParsedPdfResult.ForwardInvoiceTo;
                // With forwarding on, a customer invoice must be created before the purchase
                // invoice. A missing target is logged on the message, and like a failed invoice
                // creation it ends in MoveToManualIfNeeded, whose result is returned as it stands.
                if (forwardIncomingInvoiceToEnabled)
                {
                    if (string.IsNullOrEmpty(forwardInvoiceTo))
                    {
                        var msg = string.Format(Properties.Resource.CustomerProvider_GetCustomer_Customer_not_found, forwardInvoiceTo);
                        var addIncomingEmailMessageLogEntryCommand = new AddIncomingEmailMessageLogEntryCommand { MessageId = processingMessageInfo.EmailMessage.Id, LogMessage = msg };
                        _incomingEmailMessageApiServiceClient.AddIncomingEmailMessageLogEntry(addIncomingEmailMessageLogEntryCommand).EnsureSuccess();
                        processingMessageInfo.AppendToLogInfo(msg);
                    }

                    var invoiceId = string.IsNullOrEmpty(forwardInvoiceTo)
                        ? null
                        : CreateForwardToCustomerInvoice(processingMessageInfo, emailMessageAttachment, forwardInvoiceTo);
                    if (invoiceId == null)
                    {
                        return MoveToManualIfNeeded(processingMessageInfo);
                    }
                }

                if (CreateAsPurchaseInvoiceWithAttachment(purchaseInvoiceFactory, processingMessageInfo, attachmentPdfMediaFile, emailMessageAttachment.MediaItemId))
                {
                    return true;
                }

                if (MoveToManualIfNeeded(processingMessageInfo))
                {
                    return true;
                }

                // Reaching this point means the message is left pending and the caller adds its
                // own "failed" error next. The errors and warnings raised while processing this
                // message are discarded here.
                _modelController.Model.ClearErrorsAndWarnings();
                earlierErrors.ForEach(Model.Errors.Add);
                earlierWarnings.ForEach(Model.Warnings.Add);
                return false;
            }
            catch (Exception e)
            {
                Model.AddError(e);
                processingMessageInfo.AppendToLogInfo(e.ToString());

                if (!IsTestMode)
                {
                    _incomingEmailMessageApiServiceClient.MarkIncomingEmailMessageAutomaticProcessingFailed(new MarkIncomingEmailMessageAutomaticProcessingFailedCommand
                    {
                        LogMessage = null,
                        MessageId = processingMessageInfo.EmailMessage.Id
                    }).EnsureSuccess();
                }
                return false;
            }
            finally
            {
                if (!IsTestMode)
                {
                    AddCollectedLogInfoToInboxMessage(processingMessageInfo);
                }

                DeleteLocalWorkingCopy(attachmentPdfMediaFile);
            }
        }

        /// <summary>
        /// Removes the downloaded working copy of the attachment.
        /// </summary>
        private void DeleteLocalWorkingCopy(string pdfFileName)
        {
            // A null or empty path means nothing was downloaded. A failed delete is only logged as
            // a warning, so cleanup in the finally block never replaces the real outcome with an
            // exception.
            if (string.IsNullOrEmpty(pdfFileName))
            {
                return;
            }

            try
            {
                if (File.Exists(pdfFileName))
                {
                    File.Delete(pdfFileName);
                }
            }
            catch (Exception ex)
            {
                Model.Logger.Warn("[DigitalInbox] Could not delete temp file '" + pdfFileName + "': " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the message when any one of three rules holds: the MoveToManualProcessingOnFailure
        /// setting is on, the parse result's own ToManualProcessing flag is set, or the supplier
        /// invoice number is missing while MoveToManualProcessingIfNoSupplierInvoiceNumber is on.
        /// The return value tells the caller whether the move happened.
        /// </summary>
        private bool MoveToManualIfNeeded(ProcessingMessageInfo processingMessageInfo)
        {
            var moveToManual = _moveToManualProcessingOnFailure ||
                               processingMessageInfo.ParsedPdfResult.ToManualProcessing ||
                               (_moveToManualProcessingIfNoSupplierInvoiceNumber &&
                                string.IsNullOrEmpty(processingMessageInfo.ParsedPdfResult.SupplierInvoiceNumber));

            if (moveToManual)
            {
                // A reason set during validation or by AttachSupplierDocumentIfNeeded becomes the
                // system note and joins the log. A blank reason is skipped.
                var reason = processingMessageInfo.ParsedPdfResult?.ManualProcessingReason;
                if (!string.IsNullOrWhiteSpace(reason))
                {
                    SetIncomingEmailMessageSystemNote(processingMessageInfo.EmailMessage.Id, reason);
                    processingMessageInfo.AppendToLogInfo(reason);
                }
                MoveToManualProcessing(processingMessageInfo);
            }

            return moveToManual;
        }

        /// <summary>
        /// Only marks the message through the API. The callers upload any log text or system note
        /// themselves.
        /// </summary>
        private void MoveToManualProcessing(ProcessingMessageInfo processingMessageInfo)
        {
            _incomingEmailMessageApiServiceClient.MarkIncomingEmailMessageForManualProcessing(
                new MarkIncomingEmailMessageForManualProcessingCommand
                {
                    MessageId = processingMessageInfo.EmailMessage.Id
                }).EnsureSuccess();
        }

        /// <summary>
        /// Runs only for failed parses classified as a reminder or statement, with the switch on
        /// and a supplier that can be resolved. It attaches the PDF's media item to the supplier
        /// actor. It does not move the message; it only sets ManualProcessingReason, which
        /// MoveToManualIfNeeded later writes as a note if it moves the message. Any exception is
        /// logged and swallowed, so the manual-processing path still runs.
        /// </summary>
        private void AttachSupplierDocumentIfNeeded(ProcessingMessageInfo processingMessageInfo, IncomingEmailMessageAttachment emailMessageAttachment)
        {
            if (!_attachNonBookableDocumentToSupplier)
            {
                return;
            }

            var documentType = processingMessageInfo.ParsedPdfResult?.DocumentType;
            if (!Qualara.SyncTool.Ai.AiDocumentTypes.IsReminderOrStatement(documentType))
            {
                return;
            }

            // Nothing is attached without a supplier provider and a resolved supplier.
            if (_supplierProvider == null || !_supplierProvider.TryGetSupplier(out var supplier))
            {
                return;
            }

            try
            {
                var attachmentTypeId = EnsureSupplierDocumentAttachmentTypeId();
                var title = BuildSupplierDocumentTitle(documentType, processingMessageInfo.EmailMessage, processingMessageInfo.ParsedPdfResult);
                _actorAttachmentApiServiceClient.CreateActorAttachment(new CreateActorAttachmentCommand
                {
                    ActorId = supplier.Id,
                    MediaItemId = emailMessageAttachment.MediaItemId,
                    FileName = GetValidFileName(emailMessageAttachment.FileName),
                    Title = title,
                    AttachmentTypeId = attachmentTypeId
                }).EnsureSuccess();

                var attachMessage = string.Format(Properties.Resource.SupplierDocumentAttachedToSupplier, title, _supplierProvider.SupplierIdentifier);
                processingMessageInfo.AppendToLogInfo(attachMessage);
                AddToJobResult(attachMessage);
                // Only the reason is set, not ToManualProcessing, so whether the message is
                // actually moved still depends on the other rules in MoveToManualIfNeeded.
                processingMessageInfo.ParsedPdfResult.ManualProcessingReason =
                    string.Format(Properties.Resource.SupplierDocumentSavedMovedToManual,
                        GetSupplierDocumentTypeLabel(documentType),
                        _supplierProvider.SupplierIdentifier);
            }
            catch (Exception ex)
            {
                processingMessageInfo.AppendToLogInfo("Could not attach supplier document to supplier '" + _supplierProvider.SupplierIdentifier + "': " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up the attachment type by system name on every call. When it is missing, the type
        /// is created with the localized display name. Either way its id is returned.
        /// </summary>
        private int EnsureSupplierDocumentAttachmentTypeId()
        {
            var types = _actorAttachmentTypeApiServiceClient.GetActorAttachmentTypes(new GetActorAttachmentTypesRequest()).UnwrapValue();
            var existing = types.FirstOrDefault(it => it.SystemName == _supplierDocumentAttachmentTypeSystemName);
            if (existing != null)
            {
                return existing.Id;
            }

            var command = new CreateActorAttachmentTypeCommand
            {
                SystemName = _supplierDocumentAttachmentTypeSystemName,
                DisplayName = Properties.Resource.SupplierDocumentAttachmentTypeDisplayName
            };
            return _actorAttachmentTypeApiServiceClient.CreateActorAttachmentType(command).UnwrapValue();
        }

        private static string BuildSupplierDocumentTitle(string documentType, IncomingEmailMessage emailMessage, ParsedPdfResult parsedPdfResult)
        {
            var typeLabel = GetSupplierDocumentTypeLabel(documentType);
            // The parsed invoice date is preferred over the e-mail date, and the date is formatted
            // invariantly as yyyy-MM-dd. Blank parts are dropped before joining with " - ", so a
            // missing date yields "label - subject". The title is then cut to 255 characters.
            var date = (parsedPdfResult?.InvoiceDate ?? emailMessage?.Date)?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var subject = emailMessage?.Subject;
            var title = new[] { typeLabel, date, subject }
                .Where(it => !string.IsNullOrWhiteSpace(it))
                .AsJoinedString(null, " - ");
            return TruncateLongString(title, 255);
        }

        /// <summary>
        /// Anything not recognized as a reminder gets the statement label. This matches the
        /// reminder-or-statement filter in AttachSupplierDocumentIfNeeded.
        /// </summary>
        private static string GetSupplierDocumentTypeLabel(string documentType)
        {
            return Qualara.SyncTool.Ai.AiDocumentTypes.Is(documentType, "reminder") ? Properties.Resource.AttachmentTitleReminder : Properties.Resource.AttachmentTitleStatement;
        }

        private void MoveDuplicateToManualProcessing(ProcessingMessageInfo processingMessageInfo)
        {
            // The note carries the parsed supplier invoice number and the identifiers of the
            // existing invoices the factory found. It is written as a system note, a log line and
            // a job result entry before the message is moved.
            var message = string.Format(Properties.Resource.DuplicateSupplierInvoiceMovedToManual,
                processingMessageInfo.ParsedPdfResult?.SupplierInvoiceNumber,
                processingMessageInfo.DuplicateInvoiceIdentifiers);
            SetIncomingEmailMessageSystemNote(processingMessageInfo.EmailMessage.Id, message);
            processingMessageInfo.AppendToLogInfo(message);
            AddToJobResult(message);
            MoveToManualProcessing(processingMessageInfo);
        }

        private void SetIncomingEmailMessageSystemNote(int messageId, string systemNote)
        {
            // The system note is cut to 2500 characters before it is sent.
            _incomingEmailMessageApiServiceClient.SetIncomingEmailMessageSystemNote(
                new SetIncomingEmailMessageSystemNoteCommand
                {
                    MessageId = messageId,
                    SystemNote = TruncateLongString(systemNote, 2500)
                }).EnsureSuccess();
        }

        private int? CreateForwardToCustomerInvoice(ProcessingMessageInfo processingMessageInfo, IncomingEmailMessageAttachment emailMessageAttachment, string forwardInvoiceTo)
        {
            // Resolves the forward-to customer from the parsed identifier. A null return means no
            // invoice was made, either because the customer was not found or because
            // InvoiceFactory returned none.
            var customerProvider = new CustomerProvider(AppContainer, _stepSettings, forwardInvoiceTo);
            if (customerProvider.Customer == null)
            {
                processingMessageInfo.AppendToLogInfo(string.Format(Properties.Resource.DigitalInboxImportAction_CreateForwardToCustomerInvoice_Cannot_resolve_forward_to_customer, customerProvider.CustomerIdentifier));
                return null;
            }

            var invoiceFactory = new InvoiceFactory(AppContainer, processingMessageInfo, customerProvider, emailMessageAttachment.IncomingEmailMessage, Model);
            return invoiceFactory.CreateInvoice();
        }

        /// <summary>
        /// Parses the PDF, auto-fills derived values, validates them, and stores the outcome in
        /// Success and on processingMessageInfo.ParsedPdfResult. With FirstTryWithFirstPageOnly on
        /// and the AI invoice extractor not forced, it tries a page count of 1, then 2, then none.
        /// It stops at the first success or as soon as validation asks for manual processing.
        /// </summary>
        private ParsedPdfResult ParseAndProcessFile(ProcessingMessageInfo processingMessageInfo, string pdfFileName, bool forceUseAi = false, bool forceUseAiInvoiceExtractor = false)
        {
            var flagMandatoryPaymentDueDate = _settings.GetActiveStepBooleanParameterValue("MandatoryPaymentDueDate");
            processingMessageInfo.LocalFile = pdfFileName;
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // A forced AI invoice extractor always reads the whole document in a single try.
            var firstTryWithFirstPageOnly = !forceUseAiInvoiceExtractor
                                            && _settings.GetActiveStepBooleanParameterValue("FirstTryWithFirstPageOnly");
            int? pageCount = firstTryWithFirstPageOnly ? 1 : null;
            ParsedPdfResult parsedPdfResult;

            do
            {
                // Each try replaces the result on processingMessageInfo, so callers see only the
                // last try. The log lines of every try are still appended to the message info.
                parsedPdfResult = processingMessageInfo.ParsedPdfResult = _pdfDataExtractor.GetParsedPdfResult(pdfFileName, processingMessageInfo, forceUseAi, pageCount, forceUseAiInvoiceExtractor);

                // This snapshot is taken before AutoFulfill and is logged only when LogDebugInfo
                // is on.
                var beforeAutoFill = parsedPdfResult.ToString();

                parsedPdfResult.AddLogMessage($"--- START ---");
                parsedPdfResult.AddLogMessage($"--- File: {pdfFileName} E-mail: {processingMessageInfo.EmailMessage?.Subject}{Environment.NewLine} ForceUseAi: {forceUseAi}{Environment.NewLine} FirstPageOnly: {pageCount} {Environment.NewLine}");
                parsedPdfResult.AutoFulfill();
                parsedPdfResult.AddLogMessage("TESTS:");

                ValidateParsedParsedResults(parsedPdfResult, out var sumOfItems, out var diff,
                    out var vatAmountValidated, out var matched, out var toManualProcessing,
                    out var manualProcessingReason);

                // The flag is set only when validation raises it. A value already set by the
                // extractor is left as it is.
                if (toManualProcessing)
                {
                    parsedPdfResult.ToManualProcessing = toManualProcessing;
                    parsedPdfResult.ManualProcessingReason = manualProcessingReason;
                }

                parsedPdfResult.AddLogMessage($"Expected Total: {parsedPdfResult.ExpectedTotal}  Vat: {parsedPdfResult.VatAmount} Expected Total Before Vat: {parsedPdfResult.ExpectedTotalBeforeVat} " +
                                              $"Sum of items: {sumOfItems} Shipping cost: {parsedPdfResult.ShippingCost} Marketing cost: {parsedPdfResult.MarketingCost} " +
                                              $"Environmental Fee: {parsedPdfResult.EnvironmentalFee} Express Fee: {parsedPdfResult.ExpressFee} Additional Fee: {parsedPdfResult.AdditionalFee} " +
                                              $"Discount: {parsedPdfResult.Discount} " + $"Diff: {diff} ToManualProcessing: {toManualProcessing} " +
                                              $"ManualProcessingReason: {manualProcessingReason}");
                // The mandatory fields are the supplier invoice number, invoice date and VAT
                // amount, plus the payment due date when MandatoryPaymentDueDate is on.
                var mandatoryFieldsProvided = !string.IsNullOrEmpty(parsedPdfResult.SupplierInvoiceNumber) &&
                                              parsedPdfResult.InvoiceDate.HasValue && parsedPdfResult.VatAmount.HasValue &&
                                              (!flagMandatoryPaymentDueDate || parsedPdfResult.PaymentDueDate.HasValue);
                // The invoice number read from the second page must be empty or equal to the first
                // one. A different number counts as several invoices in one PDF.
                var vatPage2Ok = parsedPdfResult.SupplierInvoiceNumber == parsedPdfResult.SupplierInvoiceNumberPage2 ||
                                 string.IsNullOrEmpty(parsedPdfResult.SupplierInvoiceNumberPage2);
                // Success needs all four checks to pass and validation not to have asked for
                // manual processing.
                var success = matched && vatAmountValidated && vatPage2Ok && mandatoryFieldsProvided && !toManualProcessing;
                if (success)
                {
                    parsedPdfResult.AddLogMessage("SUCCESS");
                    firstTryWithFirstPageOnly = false;
                }
                else
                {
                    // The page count escalates 1 → 2 → null (all pages), and then the loop ends. A
                    // validation that asks for manual processing ends it at once.
                    if (firstTryWithFirstPageOnly && !toManualProcessing)
                    {
                        switch (pageCount)
                        {
                            case 1:
                                pageCount = 2;
                                break;
                            case 2:
                                pageCount = null;
                                break;
                            default:
                                firstTryWithFirstPageOnly = false;
                                break;
                        }
                    }
                    else
                    {
                        firstTryWithFirstPageOnly = false;
                    }
                    
                    if (!vatAmountValidated)
                    {
                        parsedPdfResult.AddLogMessage("Vat failed. ExpectedBeforeVat + Vat is not equal to ExpectedTotal");
                    }

                    parsedPdfResult.AddLogMessage($"FAILED. Matched: {matched} VatMatched: {vatAmountValidated} MandatoryFieldsProvided: {mandatoryFieldsProvided} " +
                                                  $"IsSingleInvoice: {vatPage2Ok} ToManualProcessing: {toManualProcessing} " +
                                                  $"ManualProcessingReason: {manualProcessingReason}");
                    if (!vatPage2Ok)
                    {
                        parsedPdfResult.AddLogMessage("Pdf contains several invoices. It will be moved to manual processing");
                    }
                }

                stopWatch.Stop();
                parsedPdfResult.AddLogMessage($"Processing time: {stopWatch.ElapsedMilliseconds} ms.");
                parsedPdfResult.AddLogMessage($"--- END ---");

                // Success is stored after the log lines, so the logged result text reflects this
                // try.
                parsedPdfResult.Success = success;

                processingMessageInfo.AppendToLogInfo("JobId " + _modelController.Model.JobId + " OpId: " + _modelController.Model.OpId);
                processingMessageInfo.AppendToLogInfo($"AFTER AUTO-FILL {Environment.NewLine}{parsedPdfResult}{Environment.NewLine}");

                // Raw content and the pre-fill snapshot can be large, so they are logged only on
                // request.
                var logDebugInfoEnabled = _settings.GetActiveStepBooleanParameterValue("LogDebugInfo");
                if (logDebugInfoEnabled)
                {
                    processingMessageInfo.AppendToLogInfo($"BEFORE AUTO-FILL " + Environment.NewLine + beforeAutoFill + Environment.NewLine);
                    processingMessageInfo.AppendToLogInfo($"RAW PARSED DATA " + Environment.NewLine + parsedPdfResult.Content);
                }
            }
            while (firstTryWithFirstPageOnly);

            return parsedPdfResult;
        }

        /// <summary>
        /// Checks that the parsed amounts add up. It returns the sum of item amounts, a before-VAT
        /// difference (0 when a fee rule accepted the totals), the VAT check, the overall match,
        /// and whether validation demands manual processing and why. It may also clear ShippingCost
        /// on the result.
        /// </summary>
        internal static void ValidateParsedParsedResults(ParsedPdfResult parsedPdfResult, out decimal? sumOfItems, out decimal expectedBeforeVatInclFees, out bool isVatAmountValidated, out bool matched, out bool toManualProcessing, out string manualProcessingReason)
        {
            toManualProcessing = false;
            manualProcessingReason = string.Empty;

            var items = parsedPdfResult.Items.OfType<ParsedItemResult>().ToList();

            // A mismatch between before-VAT plus VAT and the total is only logged here and does
            // not affect any output. Credit documents skip this check.
            if (parsedPdfResult.ExpectedTotalBeforeVat != null && parsedPdfResult.VatAmount != null && parsedPdfResult.ExpectedTotal != null
                && string.IsNullOrEmpty(parsedPdfResult.CreditMode) && parsedPdfResult.ExpectedTotal - parsedPdfResult.VatAmount != parsedPdfResult.ExpectedTotalBeforeVat)
            {
                parsedPdfResult.AddLogMessage(
                    "Expected before vat + vat is not equal to expected after vat. Ignoring difference!. " +
                    "Before " + parsedPdfResult.ExpectedTotalBeforeVat + " Vat " + parsedPdfResult.VatAmount + " Expected Total " + parsedPdfResult.ExpectedTotal + " " +
                    "Diff " + (parsedPdfResult.ExpectedTotal - parsedPdfResult.VatAmount - parsedPdfResult.ExpectedTotalBeforeVat));
            }

            if (!items.Any())
            {
                parsedPdfResult.AddLogMessage("No items parsed");
            }

            // Any quantity above 2000 makes matched false.
            var negative = items.Any(pi => pi.Quantity > 2000);

            if (negative)
            {
                parsedPdfResult.AddLogMessage("Item with more than 2000 in qty indicates an error");
            }

            sumOfItems = items.Sum(parsedItem => parsedItem.ItemAmount);
            var sumOfItemsQty = items.Sum(parsedItem => parsedItem.UnitPrice * parsedItem.Quantity);
            var sumOfItemsNetPriceQty = items.Sum(parsedItem => parsedItem.NetPrice * parsedItem.Quantity);
            var discountEqualZero = string.IsNullOrEmpty(parsedPdfResult.CreditMode) && ((parsedPdfResult.ExpectedTotal ?? parsedPdfResult.ExpectedTotalBeforeVat) > 0);
            // Net prices above unit prices overall mean a negative discount. On a non-credit
            // document with a positive total (ExpectedTotal, or the before-VAT total when that is
            // missing), this sends the document to manual processing. Example: one line with unit
            // 10, net 12 and quantity 3 gives 36 > 30.
            if (sumOfItemsNetPriceQty > sumOfItemsQty && discountEqualZero)
            {
                toManualProcessing = true;
                manualProcessingReason = Properties.Resource.NegativDiscountNotSupported;
            }

            // Missing fees count as 0. The discount is added like the fees, so it lowers the sum
            // only when it was parsed as a negative value.
            var shippingCost = parsedPdfResult.ShippingCost ?? 0;
            var marketingCost = parsedPdfResult.MarketingCost ?? 0;
            var environmentalFee = parsedPdfResult.EnvironmentalFee ?? 0;
            var discount = parsedPdfResult.Discount ?? 0;
            var additionalFee = parsedPdfResult.AdditionalFee ?? 0;
            var expressFee = parsedPdfResult.ExpressFee ?? 0;
            var expectedTotal = parsedPdfResult.ExpectedTotal;
            var vatAmount = parsedPdfResult.VatAmount;
            var expectedTotalBeforeVat = parsedPdfResult.ExpectedTotalBeforeVat;

            // Rebuilds the net total from the items plus every fee and the discount, or uses 0
            // when sumOfItems is null.
            var expBeforeVatInclFees = (sumOfItems + shippingCost + marketingCost + environmentalFee + expressFee + additionalFee + discount) ?? 0.0m;

            // The difference compares magnitudes, so a credit note with both totals negative is
            // compared like a normal invoice.
            var diff = (Math.Abs(expectedTotalBeforeVat ?? 0) - Math.Abs(expBeforeVatInclFees));

            // True when the totals agree. Either both are non-negative (with a before-VAT total
            // present) or both are negative, and their magnitudes are within 3. Example: items
            // 100, shipping 10 and before-VAT 110 give diff 0 and true.
            var toleranceFailure = expectedTotalBeforeVat != null && expectedTotalBeforeVat >= 0 && expBeforeVatInclFees >= 0 &&
                                   Math.Abs(diff) < 3 || expectedTotalBeforeVat < 0 && expBeforeVatInclFees < 0 && Math.Abs(diff) < 3;

            // Shipping rule: an exact difference equal to the shipping cost is flagged. Example:
            // items 100, shipping 100 and before-VAT 100 give 200, diff -100, and -100 + 100 = 0.
            // Since shipping 100 ≥ 100, the shipping is dropped from the result, the sum becomes
            // 100, diff becomes 0 and the tolerance check passes.
            var failure = !toleranceFailure && diff + shippingCost == 0;
            if (failure && shippingCost >= Math.Abs(expectedTotalBeforeVat ?? 0))
            {
                parsedPdfResult.ShippingCost = null;
                expBeforeVatInclFees -= shippingCost;
                shippingCost = 0;
                diff = (Math.Abs(expectedTotalBeforeVat ?? 0) - Math.Abs(expBeforeVatInclFees));

                toleranceFailure = expectedTotalBeforeVat != null && expectedTotalBeforeVat >= 0 && expBeforeVatInclFees >= 0 &&
                                   Math.Abs(diff) < 3 || expectedTotalBeforeVat < 0 && expBeforeVatInclFees < 0 && Math.Abs(diff) < 3;

                failure = false;
            }

            // When shipping was smaller than the net total, the flag from the shipping rule stays
            // set. An exact match against the environmental fee sets it too. Example: items 100,
            // fee 5 and before-VAT 100 give diff -5, and -5 + 5 = 0.
            failure = failure || !toleranceFailure && diff + environmentalFee == 0;

            // An exact fee match is accepted: the agreement flag is forced true and the reported
            // difference becomes 0.
            if (failure)
            {
                toleranceFailure = true;
                expectedBeforeVatInclFees = 0;
            }
            else
            {
                expectedBeforeVatInclFees = diff;
            }

            // VAT check: |total| − |before-VAT| − |VAT| must be below 3, or below 3 after
            // subtracting the environmental fee. A negative remainder always passes. Example:
            // 137.5 − 110 − 27.5 = 0.
            var diffVat = Math.Abs(expectedTotal ?? 0) - Math.Abs(expectedTotalBeforeVat ?? 0) - Math.Abs(vatAmount ?? 0) ;
            isVatAmountValidated = diffVat < 3 || diffVat - environmentalFee < 3;

            // The purchase invoice factory computes a separate grand-total residual with a
            // triviality of 3. Its magnitude must not exceed 3.
            var totalResidual = PurchaseInvoiceFactory.ComputeExpectedTotalResidual(parsedPdfResult, sumOfItems ?? 0, 3m);
            var grandTotalConsistent = Math.Abs(totalResidual) <= 3m;
            if (!grandTotalConsistent)
            {
                parsedPdfResult.AddLogMessage(
                    $"Grand-total balance check failed (would fail at invoice creation). " +
                    $"ExpectedTotal {parsedPdfResult.ExpectedTotal} - items {sumOfItems} - vat {parsedPdfResult.VatAmount} - fees leaves residual {totalResidual} (triviality 3). " +
                    "Likely a fee counted twice (e.g. freight also read as VAT).");
            }

            // All four checks feed matched. The before-VAT difference enters only through the
            // agreement flag.
            matched = !negative && isVatAmountValidated && toleranceFailure && grandTotalConsistent;
        }

        private bool CreateAsPurchaseInvoiceWithAttachment(PurchaseInvoiceFactory purchaseInvoiceFactory,
            ProcessingMessageInfo processingMessageInfo,
            string attachmentPdfMediaFile, int mediaItemId)
        {
            try
            {
                // A null invoice from the factory gives false before anything is attached or
                // completed.
                var purchaseInvoice = purchaseInvoiceFactory.CreatePurchaseInvoice();
                if (purchaseInvoice == null)
                {
                    return false;
                }

                var parameters = new IncomingEmailExternalEntityReferenceModel
                {
                    EntityId = purchaseInvoice.Id,
                    EntityIdentifier = purchaseInvoice.Identifier.ToOptionalIfNotEmpty(),
                    EntityKind = IncomingEmailMessageEntityReferenceKind.PurchaseInvoice
                };

                var createPurchaseInvoiceAttachmentCommand = new CreatePurchaseInvoiceAttachmentCommand
                {
                    FileName = Path.GetFileName(attachmentPdfMediaFile),
                    MimeType = "application/pdf".ToOptional(),
                    Title = QualaraResources.DigitalInboxImportAction_CreateAsPurchaseInvoiceWithAttachment_Faktura,
                    OwnerId = purchaseInvoice.Id,
                    MediaItemId = mediaItemId
                };
                _purchaseInvoiceAttachmentApiServiceClient.CreatePurchaseInvoiceAttachment(createPurchaseInvoiceAttachmentCommand).EnsureSuccess();

                var completeIncomingEmailMessageCommand = new CompleteIncomingEmailMessageCommand
                {
                    MessageId = processingMessageInfo.EmailMessage.Id,
                    ExternalEntityReference = parameters.ToOptional()
                };
                // A completion result code other than Success is turned into an exception. Like
                // any exception after the invoice is created, it is logged on the message info and
                // becomes false.
                var completeIncomingEmailMessageResponse = _incomingEmailMessageApiServiceClient.CompleteIncomingEmailMessage(completeIncomingEmailMessageCommand).UnwrapValue();
                if (completeIncomingEmailMessageResponse.ResultCode != CompleteIncomingEmailMessageResultCode.Success)
                {
                    throw new Exception("Could not complete incoming message " + processingMessageInfo.EmailMessage.Subject);
                }
                return true;
            }
            catch (Exception e)
            {
                processingMessageInfo.AppendToLogInfo(e.ToString());
                return false;
            }
        }

        public static string TruncateLongString(string str, int maxLength)
        {
            // Null or empty strings are returned unchanged. Otherwise the first maxLength
            // characters are kept; for example, "abcdef" with 3 gives "abc".
            return string.IsNullOrEmpty(str) ? str : str.Substring(0, Math.Min(str.Length, maxLength));
        }

        private void AddCollectedLogInfoToInboxMessage(ProcessingMessageInfo processingMessageInfo)
        {
            if (string.IsNullOrWhiteSpace(processingMessageInfo.ToString()))
            {
                return;
            }

            // Line breaks of any style (\r\n, \r or \n) become <br> before upload. The text is
            // split by Split(20000000), and each piece is written to the console and added as a
            // separate log entry on the message.
            foreach (var log in Regex.Replace(processingMessageInfo.ToString(), "\\r\\n?|\\n", "<br>").ToCharArray().Split(20000000).Select(ca => new string(ca.ToArray())))
            {
                Console.WriteLine(log);
                _incomingEmailMessageApiServiceClient.AddIncomingEmailMessageLogEntry(new AddIncomingEmailMessageLogEntryCommand
                {
                    MessageId = processingMessageInfo.EmailMessage.Id,
                    LogMessage = log
                }).EnsureSuccess();
            }
        }
    }
}
