// Stand-in for Syncfusion.Drawing.Color: an RGB colour with the members the program's controllers use.
namespace Syncfusion.Drawing
{
    public struct Color
    {
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        private Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public static Color FromArgb(int r, int g, int b) => new Color(r, g, b);
        public static Color White => new Color(255, 255, 255);
        public static Color Red => new Color(255, 0, 0);
    }
}
