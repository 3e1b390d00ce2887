/*
 * Contract for types that take in a JSON string through a single Parse call.
 */
namespace jalriNor.Datas.Json
{
    public interface IJson
    {
        void Parse(string json);
    }
}
