/*
 * Holds a collection of regex replacement entries and round-trips it through indented XML with a
 * DataContractSerializer for this type. Null or whitespace text yields a new instance with an
 * empty collection. Because the serializer is bound to this type's contract, text produced by
 * RegExAdditionalParameterInfo has a different root element and is rejected by ReadObject here.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   [DataContract]
   public class RegExReplaceAdditionalParameterInfo
   {
      public string GetObjectAsString()
      {
         var dcSerializer = GetSerializer();
         var xmlWriterSettings = GetXmlWriterSettings();
         using var stringWriter = new StringWriter();
         using var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);
         dcSerializer.WriteObject(xmlWriter, this);
         xmlWriter.Flush();
         return stringWriter.ToString();
      }

      /// <summary>
      /// Two-space indentation and CRLF line breaks; NewLineHandling.Replace rewrites line breaks
      /// within text to CRLF as well.
      /// </summary>
      private XmlWriterSettings GetXmlWriterSettings()
      {
         return new XmlWriterSettings
         {
            Indent = true,
            IndentChars = "  ",
            NewLineChars = "\r\n",
            NewLineHandling = NewLineHandling.Replace
         };
      }

      private static DataContractSerializer GetSerializer()
      {
         return new DataContractSerializer(typeof(RegExReplaceAdditionalParameterInfo));
      }

      public static RegExReplaceAdditionalParameterInfo GetInstance(string streamedData)
      {
         if (string.IsNullOrWhiteSpace(streamedData))
            return new RegExReplaceAdditionalParameterInfo();

         var dcSerializer = GetSerializer();
         // UTF-16 bytes, matching the StringWriter-based output of GetObjectAsString.
         using var memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(streamedData));
         return (RegExReplaceAdditionalParameterInfo)dcSerializer.ReadObject(memoryStream);
      }

      [DataMember]
      public ObservableCollection<ReplaceRegularExpressionMeta> ReplaceRegularExpressionMetas
      {
         get;
         set;
      } = new ObservableCollection<ReplaceRegularExpressionMeta>();
   }
}
