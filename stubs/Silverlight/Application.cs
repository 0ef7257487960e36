// Stands in for Silverlight's Application: the start of a program and the reading of its XAML.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;

        internal void StartMelden()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        /// <summary>
        /// Builds the tree of the XAML that the component's assembly embeds under the path after
        /// ";component/" in the URI, with the component itself as its root.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string pfad = resourceLocator.OriginalString.Split(";component/")[1];
            // The assembly named in the URI is ignored here and the XAML comes from the
            // component's own assembly, whereas Silverlight loads it from the assembly the URI
            // names.
            XElement wurzel = XElement.Load(component.GetType().Assembly.GetManifestResourceStream(pfad));
            UserControl seite = (UserControl)component;
            seite.Namen = new OrderedDictionary<string, FrameworkElement>();
            Aufbauen(wurzel, seite, seite);
        }

        private static void Aufbauen(XElement xml, FrameworkElement element, UserControl seite)
        {
            // Only x:Name, Margin, Visibility, Content and event names take effect here; any other
            // attribute is skipped, whereas Silverlight sets every property the XAML names.
            foreach (XAttribute attribut in xml.Attributes())
            {
                string wert = attribut.Value;
                EventInfo ereignis = element.GetType().GetEvent(attribut.Name.LocalName);
                if (attribut.Name == x + "Name")
                {
                    seite.Namen[wert] = element;
                }
                else if (attribut.Name == "Margin")
                {
                    // Exactly four comma-separated numbers are needed here; Silverlight also
                    // accepts one or two.
                    double[] z = Array.ConvertAll(wert.Split(','), t => double.Parse(t, CultureInfo.InvariantCulture));
                    element.Margin = new Thickness(z[0], z[1], z[2], z[3]);
                }
                else if (attribut.Name == "Visibility")
                {
                    element.Visibility = Enum.Parse<Visibility>(wert);
                }
                else if (attribut.Name == "Content")
                {
                    ((ContentControl)element).Content = wert;
                }
                else if (ereignis != null)
                {
                    ereignis.AddEventHandler(element, Delegate.CreateDelegate(ereignis.EventHandlerType, seite, wert));
                }
            }
            foreach (XElement kindXml in xml.Elements())
            {
                FrameworkElement kind = (FrameworkElement)Activator.CreateInstance(Typ(kindXml.Name));
                kind.Parent = element;
                if (element is Grid grid)
                {
                    grid.Children.Add(kind);
                }
                else
                {
                    ((UserControl)element).Content = kind;
                }
                Aufbauen(kindXml, kind, seite);
            }
        }

        /// <summary>
        /// The default namespace means System.Windows.Controls or System.Windows.Shapes; a
        /// clr-namespace prefix names its namespace, whatever assembly it gives.
        /// </summary>
        private static Type Typ(XName name)
        {
            Assembly laufzeit = typeof(Application).Assembly;
            if (name.NamespaceName.StartsWith("clr-namespace:"))
            {
                return laufzeit.GetType(name.NamespaceName.Substring(14).Split(';')[0] + "." + name.LocalName);
            }
            return laufzeit.GetType("System.Windows.Controls." + name.LocalName) ?? laufzeit.GetType("System.Windows.Shapes." + name.LocalName);
        }
    }
}
