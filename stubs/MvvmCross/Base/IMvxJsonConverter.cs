// Stand-in for MvvmCross.Base.IMvxJsonConverter (MvvmCross package, not served here): the JSON
// converter the settings provider resolves to read and write its settings file.
namespace MvvmCross.Base
{
    public interface IMvxJsonConverter
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
    }
}
