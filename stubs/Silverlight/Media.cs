// Stands in for Silverlight's System.Windows.Media types that the page uses, and for two namespaces that it only names; they paint nothing.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }

    public static class Colors
    {
        public static Color White => Color.FromArgb(255, 255, 255, 255);
    }

    public abstract class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Empty: the page only names this namespace.
    /// </summary>
    public class Storyboard
    {
    }
}

namespace System.Windows.Ink
{
    /// <summary>
    /// Empty: the page only names this namespace.
    /// </summary>
    public class StrokeCollection
    {
    }
}
