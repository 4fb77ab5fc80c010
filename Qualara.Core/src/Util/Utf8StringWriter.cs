using System.IO;
using System.Text;

namespace Qualara.Core.Util
{
    /// <summary>
    /// Auxiliary class for initialization of <see cref="StringWriter"/>
    /// using UTF8 encoding.
    /// </summary>
    public sealed class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// A StringWriter reports UTF-16 by default. Reporting UTF-8 makes XML writers put utf-8 in
        /// the declaration.
        /// </summary>
        public override Encoding Encoding { get { return Encoding.UTF8; } }
    }
}
