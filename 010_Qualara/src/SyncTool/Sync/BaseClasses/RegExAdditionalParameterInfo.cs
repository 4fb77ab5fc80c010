/*
 * Holds the list of regex scopes and converts it to and from indented XML text with
 * DataContractSerializer. GetObjectAsString writes through an XmlWriter over a StringWriter;
 * GetInstance reads that text back, returning an empty instance for null or whitespace input.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   [DataContract]
   public class RegExAdditionalParameterInfo
   {
      [DataMember]
      public ObservableCollection<RegExScope> RegExScopes { get; set; } =
         new ObservableCollection<RegExScope>();

      public string GetObjectAsString()
      {
         var dcSerializer = GetSerializer();
         var xmlWriterSettings = GetXmlWriterSettings();
         using var stringWriter = new StringWriter();
         using var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);
         dcSerializer.WriteObject(xmlWriter, this);
         // Flush before reading the StringWriter: XmlWriter buffers, and the using disposals run
         // only after the return value is taken.
         xmlWriter.Flush();
         return stringWriter.ToString();
      }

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
         return new DataContractSerializer(typeof(RegExAdditionalParameterInfo));
      }

      public static RegExAdditionalParameterInfo GetInstance(string streamedData)
      {
         if (string.IsNullOrWhiteSpace(streamedData))
            return new RegExAdditionalParameterInfo();

         var dcSerializer = GetSerializer();
         // Encoding.Unicode yields UTF-16 bytes, matching the utf-16 declaration that XmlWriter
         // writes when its target is a StringWriter.
         using var memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(streamedData));
         return (RegExAdditionalParameterInfo)dcSerializer.ReadObject(memoryStream);
      }
   }
}
