/*
 * Converts between JSON text and objects, chosen by generic type or by a runtime Type.
 */
using System;

namespace jalriNor.Datas.Json
{
    public interface JsonLib
    {
        T JsonToObject<T>(string json);

        object JsonToObject(string json, Type type);

        string ObjectToJson<T>(T t);
    }
}
