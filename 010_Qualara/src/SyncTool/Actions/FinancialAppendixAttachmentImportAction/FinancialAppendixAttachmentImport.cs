/*
 * Imports attachment files for financial appendixes. Each source row gives an alternative appendix
 * number and a file path, and each row not yet present in the destination is uploaded as a media
 * item and linked to the matching appendix. Source and destination records share the key
 * "number#file name", built the same way on both sides so they can be matched. GetDestinationList
 * looks up each appendix by its alternative number and caches it in _sourceToDestAppendix, which
 * PersistNew then reads. An appendix must therefore have been fetched there before its new
 * attachments can be stored. Updates and deletions are not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.FinancialAppendixAttachmentImportAction;

/// <summary>
/// The same record type serves as both source and destination, because existing destination
/// attachments are mapped back into it.
/// </summary>
public class FinancialAppendixAttachmentImport : BaseEntityImportV2<ExternalFinancialAppendixAttachment, 
    ExternalFinancialAppendixAttachment, BaseModificationInfo, BaseOleDbImportOptions>
{
    private readonly IAppendixApiServiceClient _appendixApiServiceClient;
    private readonly IAccountingAppendixAttachmentApiServiceClient _accountingAppendixAttachmentApiServiceClient;
    private readonly IMediaItemApiServiceAsyncClient _mediaItemApiServiceClient;

    /// <summary>
    /// Maps an alternative appendix number to the destination appendix found for it; the first
    /// appendix found for a number is kept.
    /// </summary>
    private readonly Dictionary<string, Appendix> _sourceToDestAppendix = new();
        
    /// <summary>
    /// The API clients are resolved from the container rather than passed in, so they must be
    /// registered before the import is built.
    /// </summary>
    public FinancialAppendixAttachmentImport(ModelController modelController, BaseOleDbImportOptions importOptions)
        : base(modelController, importOptions)
    {
        _appendixApiServiceClient = AppContainer.Resolve<IAppendixApiServiceClient>();
        _accountingAppendixAttachmentApiServiceClient = AppContainer.Resolve<IAccountingAppendixAttachmentApiServiceClient>();
        _mediaItemApiServiceClient = AppContainer.Resolve<IMediaItemApiServiceAsyncClient>();
    }

    protected override Dictionary<string, ExternalFinancialAppendixAttachment> GetSourceList(out bool moreRows, 
        HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;

        // The callback fills one record per data row, and its return value marks whether the row
        // is usable.
        var appendixAttachments = _oleDbDataRetriever.Process(new ProcessRecord<ExternalFinancialAppendixAttachment>((
                IDataRecord reader, ExternalFinancialAppendixAttachment financialAppendixAttachment) =>
            {
                financialAppendixAttachment.AltAppendixNumber =
                    reader.GetStringOrDefault("AltAppendixNumber", "");

                financialAppendixAttachment.AttachmentFilePath =
                    reader.GetStringOrDefault("AttachmentFilePath", "");

                // The name is taken from the path, so a row with "scans/receipt.pdf" gets the name
                // "receipt.pdf".
                financialAppendixAttachment.AttachmentName = Path.GetFileName(financialAppendixAttachment.AttachmentFilePath);

                // A path that is empty or ends in a separator yields no file name, so the callback
                // returns false for that row.
                return !string.IsNullOrWhiteSpace(financialAppendixAttachment.AttachmentName) 
                       && !string.IsNullOrEmpty(financialAppendixAttachment.AttachmentFilePath);
            }
        ), out moreRows);

        appendixAttachments = RemoveDuplicates(appendixAttachments, allIdentifiersInSource);

        // Keys use GetSourceIdentifier, so they have the same form as the destination keys.
        return appendixAttachments.ToDictionary(GetSourceIdentifier, de => de);
    }

    protected override IList<ExternalFinancialAppendixAttachment> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // Each identifier "A17#receipt.pdf" is split into the appendix number "A17" and the name
        // "receipt.pdf", then grouped by number so each appendix is queried only once.
        var groupedById = identifiersToFetch.Select(combinedIdentifier =>
        {
            var parts = combinedIdentifier.Split('#');
            return new KeyValuePair<string, string>(parts[0], parts[1]);
        })
            .GroupBy(grp => grp.Key).ToDictionary(grp => grp.Key, grp => grp.Select(elm => elm.Value).ToList());

        var results = new List<ExternalFinancialAppendixAttachment>();

        // Only the appendix numbers are used for the lookups. Every attachment of a found
        // appendix, up to _chunkSize, is returned, not just the names that were asked for.
        foreach (var altAppendixNumberIdsInChunk in groupedById.Keys)
        {
            var valuesFilter = new NullableStringValuesFilter() { Values = new[] { altAppendixNumberIdsInChunk }.ToOptionalIfAny() }; 

            // SingleOrDefault gives null when no appendix has this alternative number and throws
            // when more than one does.
            var appendix = _appendixApiServiceClient.GetAppendixPage(new GetAppendixPageRequest()
            {
                FinancialEntriesAlternativeAppendixNumbersFilter = valuesFilter.ToOptional(),
                Offset = 0,
                Count =  _chunkSize,
            }).UnwrapValue().Entries.SingleOrDefault();

            // An unknown appendix number adds no destination records and no cache entry, so
            // PersistNew skips its sources.
            if (appendix != null)
            {
                if (!_sourceToDestAppendix.ContainsKey(altAppendixNumberIdsInChunk))
                {
                    _sourceToDestAppendix.Add(altAppendixNumberIdsInChunk, appendix);
                }

                var destAttachments = _accountingAppendixAttachmentApiServiceClient.GetAccountingAppendixAttachmentPage(
                        new GetAccountingAppendixAttachmentPageRequest
                        {
                            AppendixIds = new[] { appendix.Id }.ToOptionalIfAny(),
                            Offset = 0,
                            Count =  _chunkSize,
                        })
                    .UnwrapValue().Entries;
                
                // Each existing attachment becomes a record keyed by the appendix number and the
                // stored file name, matching the source key form.
                foreach (var attachmentName in destAttachments.Select(dst => dst.FileName).ToList())
                {
                    results.Add(new ExternalFinancialAppendixAttachment(){ AltAppendixNumber = altAppendixNumberIdsInChunk, AttachmentName= attachmentName});
                }
            }
        }

        return results.ToList();
    }

    protected override string GetDestinationIdentifier(ExternalFinancialAppendixAttachment dest)
    {
        // For example, "A17" and "receipt.pdf" give "A17#receipt.pdf".
        return dest.AltAppendixNumber + "#" + dest.AttachmentName;
    }

    protected override string GetSourceIdentifier(ExternalFinancialAppendixAttachment src)
    {
        // Must stay identical in form to GetDestinationIdentifier, or no source will ever match an
        // existing attachment.
        return src.AltAppendixNumber + "#" + src.AttachmentName;
    }

    /// <summary>
    /// No fields are compared; records are matched by identifier alone.
    /// </summary>
    protected override void GetModificationInfo(ExternalFinancialAppendixAttachment source, ExternalFinancialAppendixAttachment destination, BaseModificationInfo baseModificationInfo)
    {
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalFinancialAppendixAttachment> sources)
    {
        // Results are keyed by source identifier. Dictionary.Add throws if two sources share an
        // identifier.
        var operationResultByIdentifier = new Dictionary<string, OperationResult>();

        foreach (var appendixAttachment in sources)
        {
            var operationResult = new OperationResult();
            // The entry is added before any work, so a skipped source still reports an empty
            // result.
            operationResultByIdentifier.Add(GetSourceIdentifier(appendixAttachment), operationResult);

            // Sources whose appendix was not cached by GetDestinationList are left with no error
            // and no attachment.
            if (_sourceToDestAppendix.TryGetValue(appendixAttachment.AltAppendixNumber, out var appendix))
            {
                // A null media id means the file is missing or has an unsupported extension; no
                // attachment is created for it.
                var mediaId = CreateMediaImage(appendixAttachment.AttachmentName, appendixAttachment.AttachmentFilePath);
                if (mediaId == null)
                {
                    operationResult.Add(new Error(ErrorCode.NotExists, $"Could not create media item {appendixAttachment.AttachmentName} from {appendixAttachment.AttachmentFilePath}", ""));
                    continue;
                }

                // FileName and Title both come from the path's file name, since AttachmentName was
                // derived from it in GetSourceList.
                var response = _accountingAppendixAttachmentApiServiceClient.CreateAccountingAppendixAttachment(
                    new CreateAccountingAppendixAttachmentCommand()
                    {
                        AppendixId = appendix.Id,
                        FileName = Path.GetFileName(appendixAttachment.AttachmentFilePath),
                        Title = appendixAttachment.AttachmentName,
                        MediaItemId = mediaId ?? default,
                        MimeType = GetMediaType(appendixAttachment.AttachmentFilePath).ToOptionalIfNotEmpty()
                    });

                if (response.IsFailed)
                {
                    operationResult.Add(response.Error);
                }
            }
        }

        return operationResultByIdentifier;
    }

    /// <summary>
    /// Returns null when the file is missing or its extension has no known media type. Otherwise it
    /// uploads the file and returns the new media item id.
    /// </summary>
    private int? CreateMediaImage(string fileName, string filePath)
    {
        if (!File.Exists(filePath))
        {
            return null;
        }

        var displayFileName = Path.GetFileName(filePath);
        var mediaType = GetMediaType(filePath);
        if (string.IsNullOrEmpty(mediaType))
        {
            return null;
        }

        // The stream stays open until the method returns, which is after the upload result has
        // been read.
        using var stream = File.OpenRead(filePath);
        var createMediaItemTask = _mediaItemApiServiceClient
            .CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand()
            {
                FileName = displayFileName,
                MediaItemName = fileName,
                FileRepresentation = stream,
                MediaType = mediaType
            });

        // Reading Result blocks until the upload finishes. A failed upload throws here instead of
        // returning null, so it is not reported through PersistNew's error path.
        if (createMediaItemTask.IsFaulted || createMediaItemTask.Result.IsFailed)
        {
            throw new Exception($"Could not create media item {fileName} Error: {createMediaItemTask.Result.Error}");
        }

        return createMediaItemTask.Result.UnwrapValue();
    }

    private static string GetMediaType(string filePath)
    {
        // The extension is lower-cased first, so ".PDF" gives "application/pdf". A file with no
        // extension or an unlisted one gives null.
        string mediaType = Path.GetExtension(filePath)?.ToLower() switch
        {
            ".jpg" => "image/jpeg",
            ".jpeg" => "image/jpeg",
            ".gif" => "image/gif",
            ".tif" => "image/tiff",
            ".webp" => "image/webp",
            ".png" => "image/png",
            ".pdf" => "application/pdf",
            ".rtf" => "application/rtf",
            ".zip" => "application/zip",
            _ => null
        };
        return mediaType;
    }


    /// <summary>
    /// Attachments are never updated by this import; calling this throws.
    /// </summary>
    protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, 
        ExternalFinancialAppendixAttachment source, ExternalFinancialAppendixAttachment destination)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Existing attachments are never removed by this import; calling this throws.
    /// </summary>
    protected override OperationResult Delete(ExternalFinancialAppendixAttachment destination)
    {
        throw new NotSupportedException();
    }

}
