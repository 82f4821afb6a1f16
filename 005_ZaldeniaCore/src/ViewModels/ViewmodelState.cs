/*
 * Marks whether a view model is new or recycled.
 */
namespace Zaldenia.Core.ViewModels
{
    public enum ViewmodelState { New, Recycled }
}
