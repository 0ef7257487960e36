// Stands in for Silverlight's System.Windows.Media types that the page uses, and for two namespaces that it only names; they paint nothing.
namespace System.Windows.Media
{
    public struct Color
    {
        private byte a;
        private byte r;
        private byte g;
        private byte b;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { a = a, r = r, g = g, b = b };
        }

        public override string ToString()
        {
            return $"#{a:X2}{r:X2}{g:X2}{b:X2}";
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
