/*
 * Contract for a typed entity store: CreateTables takes an assembly to build tables from, and the
 * generic members then read, save, delete, clear, recreate and count items per entity type T.
 * Reads need a class with a parameterless constructor, while saves only need IEntity.
 * StartTransaction and EndTransaction bracket a batch, and IsInTransaction reports whether one is
 * open.
 */
using System.Collections.Generic;
using System.Reflection;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.DL.Contracts
{
    public interface IDatabase
    {
        bool IsInTransaction { get; }

        void CreateTables(Assembly assembly);

        T GetItem<T>(object id) where T : class, IEntity, new();
        IEnumerable<T> GetItems<T>() where T : class, IEntity, new();
        IEnumerable<T> GetItems<T>(string query) where T : class, IEntity, new();
        IEnumerable<T> GetItems<T>(IEnumerable<string> ids) where T : class, IEntity, new();

        void SaveItem<T>(T item) where T : IEntity;
        void SaveItem<T>(T item, bool forceInsert) where T : IEntity;
        void SaveItems<T>(IEnumerable<T> items) where T : IEntity;
        void SaveItems<T>(IEnumerable<T> items, bool insertAllItems) where T : IEntity;

        int DeleteItem<T>(T item) where T : IEntity, new();
        void DeleteItems<T>(IEnumerable<T> items) where T : IEntity, new();
        void RecreateTable<T>() where T : IEntity, new();
        void ClearTable<T>() where T : IEntity, new();
        int CountTable<T>() where T : IEntity, new();

        void StartTransaction();
        void EndTransaction();
    }
}
