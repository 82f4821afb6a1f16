/*
 * Named colour palette for the Android UI. Each getter parses its hex string into a new Color on
 * every access, so nothing is cached between reads.
 */
using Android.Graphics;

namespace welmetro.vissengids.droid
{
    public static class Colors
    {
        public static Color StatusBar => Color.ParseColor("#306EA6");
        public static Color BlueDark => Color.ParseColor("#234E7D");
        public static Color Blue => Color.ParseColor("#3884C0");
        public static Color BlueButton => Color.ParseColor("#3A9ACD");
        public static Color BlueLight => Color.ParseColor("#C2D4EB");
        public static Color Grey => Color.ParseColor("#909090");
        public static Color GreyLight => Color.ParseColor("#F5F5F5");
        public static Color Green => Color.ParseColor("#009900");
        public static Color Yellow => Color.ParseColor("#FFCE00");
        public static Color Red => Color.ParseColor("#EB2806");
    }
}
