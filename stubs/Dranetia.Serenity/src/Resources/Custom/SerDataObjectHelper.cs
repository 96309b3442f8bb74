// Stand-in for the video server's client SDK (Dranetia.Serenity): reads the JSON a data object carries.
namespace Dranetia.Serenity.Resources.Custom
{
    using System;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    public static class SerDataObjectHelper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new SdkContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
        };

        /// <summary>Reads an SDK resource from JSON; an SDK interface is read as the SDK class that implements it.</summary>
        public static T DeserializeSerDataObject<T>(this string json) =>
            string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, Settings);

        public static string SerializeSerDataObject(object value) => JsonConvert.SerializeObject(value, Settings);

        /// <summary>Maps ISerX to the SDK's SerX (or any SDK class) that implements it.</summary>
        private class SdkContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                if (objectType.IsInterface && objectType.Assembly == typeof(SerDataObjectHelper).Assembly)
                {
                    var impl = objectType.Assembly.GetExportedTypes()
                        .Where(t => t.IsClass && !t.IsAbstract && t.IsPublic && objectType.IsAssignableFrom(t))
                        .OrderBy(t => t.Name == objectType.Name.Substring(1) ? 0 : 1)
                        .FirstOrDefault();
                    if (impl != null)
                    {
                        return base.CreateContract(impl);
                    }
                }

                return base.CreateContract(objectType);
            }
        }
    }
}
