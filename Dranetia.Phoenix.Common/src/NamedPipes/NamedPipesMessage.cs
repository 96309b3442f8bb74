using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dranetia.Phoenix.Common.NamedPipes
{
    /// <summary>
    /// A message between the client and the toolbox over their named pipe. On the pipe each message is one line
    /// of JSON: the message's type name and its fields.
    /// </summary>
    public abstract class NamedPipesMessage
    {
        /// <summary>The pipe connection the message came in on (set by the receiving end, not sent).</summary>
        [JsonIgnore]
        public string ConnectionID { get; set; }

        internal string ToLine() => new JObject { ["Type"] = GetType().Name, ["Body"] = JObject.FromObject(this) }.ToString(Formatting.None);

        /// <summary>The message a line holds, or null when it names no message type of the loaded assemblies.</summary>
        internal static NamedPipesMessage FromLine(string line)
        {
            JObject envelope = JObject.Parse(line);
            string typeName = (string)envelope["Type"];
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(SafeTypes)
                .FirstOrDefault(t => t.Name == typeName && typeof(NamedPipesMessage).IsAssignableFrom(t) && !t.IsAbstract);
            return type == null ? null : (NamedPipesMessage)envelope["Body"].ToObject(type);
        }

        private static Type[] SafeTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }

    /// <summary>Asks the toolbox to show a device (by data source, device id, address or serial number).</summary>
    public class SelectDeviceMessage : NamedPipesMessage
    {
        public string DataSourceID { get; set; }

        public string DeviceID { get; set; }

        public string IPAddress { get; set; }

        public string SerialNumber { get; set; }
    }

    /// <summary>A plain text message.</summary>
    public class GenericMessage : NamedPipesMessage
    {
        public string Message { get; set; }
    }
}
