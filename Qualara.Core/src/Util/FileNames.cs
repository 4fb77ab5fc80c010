/*
 * Replaces each character that Path.GetInvalidFileNameChars reports for the running platform with
 * an underscore, using a set built once in the static constructor for constant-time lookups.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Qualara.Core.Util
{
    public static class FileNames
    {
        private static readonly HashSet<char> _invalidFileNameCharSet;

        /// <summary>
        /// The length is kept; a/b becomes a_b, since '/' is invalid on every platform. A null name
        /// throws at name.Length.
        /// </summary>
        public static string ReplaceInvalidChars(string name)
        {
            StringBuilder stringBuilder = new StringBuilder(name.Length);

            foreach (char ch in name)
                stringBuilder.Append(_invalidFileNameCharSet.Contains(ch) ? '_' : ch);
            return stringBuilder.ToString();
        }

        static FileNames()
        {
            var hashSet = new HashSet<char>();

            // The list differs by platform, so the same name can be changed on one system and left
            // intact on another.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            for (var i = 0; i < invalidFileNameChars.Length; i++)
            {
                var invalidFileNameChar = invalidFileNameChars[i];
                hashSet.Add(invalidFileNameChar);
            }

            _invalidFileNameCharSet = hashSet;
        }
    }
}
