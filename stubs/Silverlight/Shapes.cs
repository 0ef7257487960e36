// Stands in for Silverlight's System.Windows.Shapes types that the page uses; they draw nothing.
using System.Windows.Media;

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public class Polygon : Shape
    {
    }

    public class Ellipse : Shape
    {
    }

    public class Rectangle : Shape
    {
    }

    public class Path : Shape
    {
    }
}
