/*
 * Keys shared by BaseApplication and the screens it starts: the Intent extra that carries a
 * navigation's id, and the request code of a navigation started for a result.
 */
namespace Zaldenia.Android.Base
{
    public static class Constants
    {
        public const string NAVIGATIONGUID = "NAVIGATIONGUID";
        public const int NAVIGATION = 1000;
    }
}
