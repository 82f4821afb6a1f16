// The app's resource ids, as Xamarin's Resource.designer.cs: made from Resources/ by Debian's aapt
// ("aapt package -m -J <dir> -S Resources -M <manifest>"), with the C# names the code uses.
namespace welmetro.vissengids.droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int arrow_left = 0x7f020000;
            public const int arrow_right = 0x7f020001;
            public const int bg_vismaat = 0x7f020002;
            public const int btn_check = 0x7f020003;
            public const int btn_check_o = 0x7f020004;
            public const int i_close = 0x7f020005;
            public const int i_menu = 0x7f020006;
            public const int i_scanner = 0x7f020007;
            public const int i_search = 0x7f020008;
            public const int i_vismaat = 0x7f020009;
            public const int icon_bin = 0x7f02000a;
            public const int icon_intro = 0x7f02000b;
            public const int icon_warning = 0x7f02000c;
            public const int image_crp_frame = 0x7f02000d;
            public const int image_soltara = 0x7f02000e;
            public const int Splash = 0x7f02000f;
        }

        public partial class String
        {
            public const int app_name = 0x7f030000;
        }

        public partial class Style
        {
            public const int MyTheme = 0x7f040000;
            public const int MyTheme_BrandedLaunch = 0x7f040001;
        }
    }
}
