/*
 * Defines dotted lowercase file extension constants and two checks built on them. One tests
 * whether a file name has a PDF extension. The other tests whether an extension is one of the
 * image types listed as convertible to PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Extensions;

namespace Qualara.Core.Common
{
    [PublicModel]
    public static class FileExtensions
    {
        public static readonly string Pdf = ".pdf";
        public static readonly string Png = ".png";
        public static readonly string Jpg = ".jpg";
        public static readonly string Jpeg = ".jpeg";
        public static readonly string Bmp = ".bmp";
        public static readonly string Webp = ".webp";
        public static readonly string Heic = ".heic";
        public static readonly string Heif = ".heif";
        public static readonly string Gif = ".gif";
    }

    public class FileNameUtil
    {
        public static bool IsPdf(string fileName)
        {
            // Null or blank names return false. Path.GetExtension keeps the dot and takes only the
            // last extension, so "Scan.PDF" matches but "scan.pdf.zip" does not.
            return !String.IsNullOrWhiteSpace(fileName) &&
                   String.Equals(Path.GetExtension(fileName), FileExtensions.Pdf, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public static class ImageFileExtensions
    {
        /// <summary>
        /// Only png, jpg, jpeg and bmp are listed, not webp, heic, heif or gif. The entries include
        /// the leading dot, so callers pass ".png" rather than "png".
        /// </summary>
        private static readonly IList<string> _convertToPdfSupported = new List<string>
        {
            FileExtensions.Png, FileExtensions.Jpg,
            FileExtensions.Jpeg, FileExtensions.Bmp
        };
        

        public static bool IsConvertToPdfSupported(string fileExtension) => 
            _convertToPdfSupported.Any(it => it.EqualsIgnoreCase(fileExtension));
    }
}
