/*
 * Display lengths for a snackbar: Short, Long or Infinite.
 */
namespace Zaldenia.Core
{
    public enum SnackbarDuration
    {
        Short,
        Long,
        Infinite
    }
}
