/*
 * Wraps one entity instance and forwards reads and writes to a BaseDal. The lookups take the
 * wrapped entity's runtime type as the table, so that entity fixes the table for
 * GetEntityByCondition and GetEntityById.
 */
using BRARORIA.DAL.DBExtend;

namespace BRARORIA.BLL.Extend
{
    //基于一个实体的业务类，数据访问交给BaseDal
    public class BaseBussnies
    {
        private object entity;
        private BaseDal dal = new BaseDal();

        public BaseBussnies(object entity)
        {
            this.entity = entity;
        }

        //按条件取第一个实体，无结果时返回null
        public object GetEntityByCondition(string condition)
        {
            return dal.GetEntityByCondition(entity.GetType(), condition);
        }

        public object GetEntityById(string id)
        {
            return dal.GetEntityById(entity.GetType(), id);
        }

        public int Insert()
        {
            return dal.Insert(entity);
        }

        /// <summary>
        /// The parameterless Insert writes the wrapped entity; this overload writes the entity
        /// passed in, which need not be of the wrapped type.
        /// </summary>
        public int Insert(object entity)
        {
            return dal.Insert(entity);
        }

        public int Update(object entity)
        {
            return dal.Update(entity);
        }
    }
}
