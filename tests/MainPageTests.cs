using System.IO;
using System.Windows;
using Stubs;
using Visu2;
using Xunit;

namespace Visu2.Tests
{
    public class MainPageTests
    {
        private readonly App app = new App();
        private readonly PluginHost wirt;

        public MainPageTests()
        {
            wirt = new PluginHost(app, TextWriter.Null);
        }

        private FrameworkElement Element(string name)
        {
            return (FrameworkElement)((MainPage)app.RootVisual).FindName(name);
        }

        [Fact]
        public void LineOnRunsTheFirstBoxDownConveyorOne()
        {
            wirt.Befehl("click anlageFensterEin");
            wirt.Befehl("wait 9.5");

            Assert.Equal(20 + 190, Element("KartonDraufsicht").Margin.Top);
        }
    }
}
