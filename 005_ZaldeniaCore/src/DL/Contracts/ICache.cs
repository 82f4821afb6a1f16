using System.Collections.Generic;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.DL.Contracts
{
    /// <summary>
    /// Read-through cache over the database. SaveItem(T) stands before SaveItem(T, bool), because
    /// the notification controller takes the first method of that name by reflection.
    /// </summary>
    public interface ICache
    {
        IEnumerable<T> GetItems<T>() where T : class, IEntity, new();
        void SaveItem<T>(T item) where T : class, IEntity, new();
        void SaveItem<T>(T item, bool forceInsert) where T : class, IEntity, new();
        void SaveItems<T>(IEnumerable<T> items) where T : IEntity, new();
        void SaveItems<T>(IEnumerable<T> items, bool insertAllItems) where T : IEntity, new();
        void DeleteItem<T>(T item) where T : class, IEntity, new();
        void DeleteItems<T>(IEnumerable<T> items) where T : IEntity, new();
        void ClearCache();
    }
}
