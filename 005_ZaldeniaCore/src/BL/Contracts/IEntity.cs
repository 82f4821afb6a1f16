namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// Marks a class that is stored in the database; every such class of a loaded assembly gets a
    /// table.
    /// </summary>
    public interface IEntity
    {
    }
}
