// Stands in for the Silverlight browser plug-in: it starts an application and works its page by
// text commands, on a clock of its own. The host program in stubs/Host and the tests both run it.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Stubs
{
    public class PluginHost
    {
        private readonly DispatcherTimer.Uhr uhr = new DispatcherTimer.Uhr();
        private readonly TextWriter aus;
        private readonly FrameworkElement seite;

        /// <summary>
        /// Raises the application's Startup, then Loaded on its RootVisual.
        /// </summary>
        public PluginHost(Application app, TextWriter aus)
        {
            this.aus = aus;
            DispatcherTimer.Uhr.Aktuell = uhr;
            app.StartMelden();
            seite = (FrameworkElement)app.RootVisual;
            seite.GeladenMelden();
        }

        /// <summary>
        /// Runs one command a line until the input ends.
        /// </summary>
        public void Lauf(TextReader ein)
        {
            string zeile;
            while ((zeile = ein.ReadLine()) != null)
            {
                Befehl(zeile);
            }
        }

        /// <summary>
        /// click NAME, wait SECONDS or show.
        /// </summary>
        public void Befehl(string zeile)
        {
            string[] teile = zeile.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (teile.Length == 2 && teile[0] == "click")
            {
                Klicken(teile[1]);
            }
            else if (teile.Length == 2 && teile[0] == "wait" && double.TryParse(teile[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double sekunden))
            {
                uhr.Warten(TimeSpan.FromSeconds(sekunden));
            }
            else if (zeile.Trim() == "show")
            {
                foreach (var (name, element) in seite.Namen)
                {
                    if (Sichtbar(element))
                    {
                        aus.WriteLine(Zeile(name, element));
                    }
                }
            }
            else
            {
                aus.WriteLine($"not a command: {zeile}");
            }
        }

        private void Klicken(string name)
        {
            FrameworkElement element = (FrameworkElement)seite.FindName(name);
            if (element == null)
            {
                aus.WriteLine($"{name}: no element of that name");
            }
            else if (!Sichtbar(element))
            {
                aus.WriteLine($"{name}: not visible");
            }
            else if (element is Button knopf)
            {
                if (knopf.IsEnabled)
                {
                    knopf.ClickMelden();
                }
                else
                {
                    aus.WriteLine($"{name}: not enabled");
                }
            }
            else
            {
                element.KlickMelden();
            }
        }

        private static bool Sichtbar(FrameworkElement element)
        {
            for (; element != null; element = element.Parent)
            {
                if (element.Visibility != Visibility.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Name, left and top of the Margin, the Content and the colour of Background or Fill.
        /// </summary>
        private static string Zeile(string name, FrameworkElement element)
        {
            string zeile = $"{name} {element.Margin.Left},{element.Margin.Top}";
            if (element is ContentControl inhalt && inhalt.Content != null)
            {
                zeile += $" {inhalt.Content}";
            }
            Brush farbe = element is Control control ? control.Background : (element as Shape)?.Fill;
            if (farbe is SolidColorBrush pinsel)
            {
                zeile += $" {pinsel.Color}";
            }
            return zeile;
        }
    }
}
