// Stand-in for MvvmCross.Plugin.Json.MvxJsonConverter (MvvmCross Json plugin, not served here):
// IMvxJsonConverter on Newtonsoft.Json.
using MvvmCross.Base;
using Newtonsoft.Json;

namespace MvvmCross.Plugin.Json
{
    public class MvxJsonConverter : IMvxJsonConverter
    {
        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise);
        }

        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText);
        }
    }
}
