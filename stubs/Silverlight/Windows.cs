// Stands in for Silverlight's System.Windows types that the page uses; it draws nothing.
using System.Collections.Generic;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
        }

        /// <summary>
        /// Only left and top place an element here; the host shows no size.
        /// </summary>
        public double Left { get; }
        public double Top { get; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }

        public event Input.MouseButtonEventHandler MouseLeftButtonDown;

        internal void KlickMelden()
        {
            MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names of the tree that Application.LoadComponent built under this element, in XAML order.
        /// </summary>
        internal OrderedDictionary<string, FrameworkElement> Namen;

        public Thickness Margin { get; set; }

        public FrameworkElement Parent { get; internal set; }

        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            return Namen.GetValueOrDefault(name);
        }

        internal void GeladenMelden()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }
}
