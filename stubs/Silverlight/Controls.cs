// Stands in for Silverlight's System.Windows.Controls types that the page uses; they draw nothing.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;

        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void ClickMelden()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Label : ContentControl
    {
    }

    public class UserControl : Control
    {
        /// <summary>
        /// Silverlight's UserControl.Content is protected; protected internal here lets
        /// LoadComponent set it.
        /// </summary>
        protected internal UIElement Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }
}
