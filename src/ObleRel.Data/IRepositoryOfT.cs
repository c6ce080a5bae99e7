using System.Collections.Generic;

namespace ObleRel.Data
{
    /// <summary>
    /// One store of records of a kind; changes stay in memory until SaveChanges.
    /// </summary>
    public interface IRepository<T>
    {
        IEnumerable<T> Collection { get; }
        void Add(T entity);
        void Update(T entity);
        void Delete(T entity);
        void SaveChanges();
    }
}
