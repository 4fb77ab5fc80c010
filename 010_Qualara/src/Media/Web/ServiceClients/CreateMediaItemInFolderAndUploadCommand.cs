using System.Diagnostics;
using System.IO;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Upload;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createMediaItemInFolderAndUpload operation.</summary>
[DebuggerDisplay("'{MediaItemName}' - '{FileName}' - '{MediaType}' - Folder {FolderId}")]
public class CreateMediaItemInFolderAndUploadCommand : ICommand, IMultipartUploadCommand
{
  /// <summary> Get or set the FileName.</summary>
  public required string FileName { get; set; }
  /// <summary> Get or set the FileRepresentation.</summary>
  public required Stream FileRepresentation { get; set; }
  /// <summary> Get or set the FolderId.</summary>
  public required int FolderId { get; set; }
  /// <summary> Get or set the MediaItemName.</summary>
  public required string MediaItemName { get; set; }
  /// <summary> Get or set the MediaType.</summary>
  /// <value>
  /// enum: image,url,portrait,product,video,document
  /// </value>
  public required string MediaType { get; set; }
}
