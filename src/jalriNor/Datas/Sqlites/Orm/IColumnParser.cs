/*
 * Contract for column values that are read back from a string.
 */
namespace jalriNor.Datas.Sqlites.Orm
{
    public interface IColumnParser
    {
        void FromString(string str);
    }
}
