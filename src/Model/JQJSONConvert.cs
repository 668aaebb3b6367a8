/*
 * Wraps Json.NET's JsonConvert to turn an object into JSON text and JSON text back into a given
 * type U.
 */
using Newtonsoft.Json;

namespace DeviceDecode.Model
{
    public class JQJSONConvert<T>
    {
        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static U FromJSON<U>(string json)
        {
            return JsonConvert.DeserializeObject<U>(json);
        }
    }
}
