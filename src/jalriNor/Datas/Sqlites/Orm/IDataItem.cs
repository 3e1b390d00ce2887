/*
 * Data record with a settable id of a generic type.
 */
namespace jalriNor.Datas.Sqlites.Orm
{
    public interface IDataItem<IdType>
    {
        IdType DataId { get; set; }
    }
}
