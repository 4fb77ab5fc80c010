/*
 * Describes a document's file: download link, MIME type, name, size and last update time; all but
 * LastUpdated may be null.
 */
using System;

namespace Qualara.EconomicClient.Models;

public class EconomicDocumentFile
{
    public string? Download { get; set; }
        
    public string? MimeType { get; set; }
        
    public string? FileName { get; set; }
        
    public long? SizeBytes { get; set; }
        
    public DateTimeOffset LastUpdated { get; set; }
}
