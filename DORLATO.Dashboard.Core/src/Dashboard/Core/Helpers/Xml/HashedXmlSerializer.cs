/*
 * Caches XML deserialization results keyed by the exact XML text, so repeated requests for the
 * same content parse it once. The static constructor creates a shared instance.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Helpers.Xml
{
  public class HashedXmlSerializer
  {
    protected IDictionary<string, object> Dictionary {get; private set;}
    public static HashedXmlSerializer Instance {get; private set;}
    
    static HashedXmlSerializer()
    {
      Instance = new HashedXmlSerializer();
    }

    public HashedXmlSerializer()
    {
      Dictionary = new Dictionary<string, object>();
    }

    public T Get<T>(string content) where T : class
    {
      object obj;
      lock(Dictionary)
      {
        // Deserialization runs while the lock is held. Content that fails is cached as null, so it
        // is not retried.
        if(!Dictionary.TryGetValue(content, out obj))
        {
          obj = TryDeserialize<T>(content);
          Dictionary[content] = obj;
        }
      }
      // The cache ignores T, so text first read as one type returns null when later requested as
      // an unrelated type.
      return obj as T;
    }

    private static T TryDeserialize<T>(string content) where T : class
    {
      T configuration = null;
      try
      {
        configuration =
          XmlSerializerHelper.Deserialize<T>(content);
      }
      catch(Exception ex)
      {
        TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.Serialization, ex);
      }
      return configuration;
    }
  }
}
