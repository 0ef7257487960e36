/*
 * Drives the page through the stub plug-in host with the same text commands an operator would
 * type, then reads visibility, margins, contents and colours straight off the named elements to
 * check the result. Time moves only by "wait", in steps of the page's 0.5 s tick, so each expected
 * value follows from a count of ticks. If the page lacks a name, Element gives null and the other
 * helpers throw rather than fail an assertion. The last test checks the edge detector flanke on
 * its own.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Stubs;
using Xunit;

namespace Visu2.Tests
{
    /// <summary>
    /// Each test starts App through the host and works the page as the operator would; the page's
    /// timer ticks every 0.5 s, so "wait 38.5" is 77 ticks, when the first box starts filling.
    /// </summary>
    public class MainPageTests
    {
        /// <summary>
        /// These strings use the format of Color.ToString, which writes two hex digits each for
        /// alpha, red, green and blue. AKTIV is expected on a selected button and on Schieber1
        /// while a box fills, and N_AKTIV on a button that is not selected.
        /// </summary>
        private const string AKTIV = "#FF00FF00";
        private const string N_AKTIV = "#FFF5F5F5";

        private readonly App app = new App();
        private readonly PluginHost wirt;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own App, page and host
        /// clock. The host also makes its clock the current one for the thread, so the page's timer
        /// ticks on it.
        /// </summary>
        public MainPageTests()
        {
            wirt = new PluginHost(app, TextWriter.Null);
        }

        /// <summary>
        /// Output goes to TextWriter.Null, so a click on a hidden, disabled or unknown element does
        /// nothing here, and the test sees only its effect on the page.
        /// </summary>
        private void Befehle(params string[] zeilen)
        {
            foreach (string zeile in zeilen)
            {
                wirt.Befehl(zeile);
            }
        }

        private FrameworkElement Element(string name)
        {
            // FindName looks the name up among those LoadComponent collected for the page; an
            // unknown name gives null.
            return (FrameworkElement)((MainPage)app.RootVisual).FindName(name);
        }

        /// <summary>
        /// Looks only at the element's own Visibility, whereas the host's click check also walks up
        /// the parents.
        /// </summary>
        private bool Sichtbar(string name)
        {
            return Element(name).Visibility == Visibility.Visible;
        }

        private string Farbe(string name)
        {
            // Controls carry their colour in Background and shapes in Fill. A null brush gives
            // null through ?., while an element that is neither throws at the Shape cast.
            Brush pinsel = Element(name) is Control control ? control.Background : ((Shape)Element(name)).Fill;
            return ((SolidColorBrush)pinsel)?.Color.ToString();
        }

        private object Inhalt(string name)
        {
            return ((ContentControl)Element(name)).Content;
        }

        [Fact]
        public void LineOnRunsTheFirstBoxDownConveyorOne()
        {
            // 9.5 s is 19 ticks, and the expected Top is a start at 20 plus 19 ticks of 10.
            Befehle("click anlageFensterEin", "wait 9.5");

            Assert.Equal(20 + 190, Element("KartonDraufsicht").Margin.Top);
        }

        [Fact]
        public void LineOffStopsAllAndShutsTheValveAndOnGoesOn()
        {
            Befehle("click anlageFensterEin", "wait 40");
            Assert.True(Sichtbar("Pfeil01"));
            Assert.True(Sichtbar("Produkt"));
            Assert.Equal(AKTIV, Farbe("anlageFensterEin"));
            Assert.Equal(N_AKTIV, Farbe("anlageFensterAus"));
            // These are the positions mid-run, kept to show that switching off freezes them.
            double oben = Element("KartonDraufsicht").Margin.Top;
            double links = Element("KartonSeitenansicht").Margin.Left;

            Befehle("click anlageFensterAus", "wait 5");
            Assert.False(Sichtbar("Pfeil01"));
            Assert.False(Sichtbar("Produkt"));
            Assert.Equal(oben, Element("KartonDraufsicht").Margin.Top);
            Assert.Equal(links, Element("KartonSeitenansicht").Margin.Left);
            Assert.Equal(AKTIV, Farbe("anlageFensterAus"));
            Assert.Equal(N_AKTIV, Farbe("anlageFensterEin"));

            Befehle("click anlageFensterEin", "wait 0.5");
            // One tick after switching on again moves the box 10 from where it stood, so switching
            // off keeps the position rather than resetting it.
            Assert.Equal(oben + 10, Element("KartonDraufsicht").Margin.Top);
            Assert.True(Sichtbar("Produkt"));
        }

        [Fact]
        public void BoxRunsOverTheLiftAndConveyorTwoToTheFillingStation()
        {
            // 10 s is 20 ticks, and 20 + 20 × 10 puts the box at 220 on the lift.
            Befehle("click anlageFensterEin", "wait 10");
            Assert.True(Sichtbar("Hubtisch"));
            Assert.Equal(220, Element("KartonDraufsicht").Margin.Top);

            Befehle("wait 6");
            Assert.False(Sichtbar("Hubtisch"));
            Assert.True(Sichtbar("KartonSeitenansicht"));
            // The stub Thickness keeps only Left and Top, so this equality compares just those
            // two.
            Assert.Equal(new Thickness(85, 320, 0, 0), Element("KartonDraufsicht").Margin);
            Assert.True(Sichtbar("Pfeil02"));
            Assert.True(Sichtbar("Pfeil03"));

            Befehle("wait 6.5");
            Assert.False(Sichtbar("KartonDraufsicht"));
            Assert.True(Sichtbar("Pfeil04"));
            Assert.Equal(215, Element("KartonSeitenansicht").Margin.Left);
            Assert.False(Sichtbar("Produkt"));

            // This makes 38.5 s in all, the 77th tick, when filling starts and Produkt shows.
            Befehle("wait 16");
            Assert.Equal(525, Element("KartonSeitenansicht").Margin.Left);
            Assert.True(Sichtbar("Produkt"));
        }

        [Fact]
        public void AutomaticFillStopsAtTheTargetWhileTheNextBoxWaits()
        {
            Befehle("click anlageFensterEin", "wait 38.5");
            Assert.True(Sichtbar("Produkt"));
            Assert.Equal(AKTIV, Farbe("Schieber1"));
            Assert.True(Sichtbar("lbGewicht"));
            // The first filling tick adds 0.5 at the default speed, and the next tick, 0.5 s
            // later, makes 1.0.
            Assert.Equal("00.5 Kg", Inhalt("lbGewicht"));
            Befehle("wait 0.5");
            Assert.Equal("01.0 Kg", Inhalt("lbGewicht"));

            // At 0.5 a tick the weight reaches 10.0 at 48 s. By 49.5 s the fill has stopped, and
            // the next box waits at Top 210 before the lift.
            Befehle("wait 10.5");
            Assert.Equal("10.0 Kg", Inhalt("lbGewicht"));
            Assert.False(Sichtbar("Produkt"));
            Assert.True(Sichtbar("Pfeil05"));
            Assert.False(Sichtbar("Pfeil01"));
            Assert.Equal(210, Element("KartonDraufsicht").Margin.Top);

            // The next box stays at 210 until 56.5 s. Then it moves onto the lift and the weight
            // display starts again from 00.0.
            Befehle("wait 6.5");
            Assert.Equal(210, Element("KartonDraufsicht").Margin.Top);
            Assert.False(Sichtbar("Hubtisch"));
            Befehle("wait 0.5");
            Assert.Equal(220, Element("KartonDraufsicht").Margin.Top);
            Assert.True(Sichtbar("Hubtisch"));
            Assert.Equal("00.0 Kg", Inhalt("lbGewicht"));
        }

        [Theory]
        [InlineData("MengeFensterLangsam", "00.5 Kg", "00.8 Kg")]
        [InlineData("MengeFensterNormal", "01.0 Kg", "01.5 Kg")]
        [InlineData("MengeFensterSchnell", "02.0 Kg", "03.0 Kg")]
        public void FillSpeedSetsTheStepAndIsLockedWhileFilling(string knopf, string zweiTicks, string dreiTicks)
        {
            // 39 s gives two filling ticks, so the expected values follow each step: Langsam adds
            // 0.25 a tick, with 0.75 shown as 00.8; Normal adds 0.5; Schnell adds 1.0.
            Befehle("click " + knopf, "click anlageFensterEin", "wait 39");
            Assert.Equal(AKTIV, Farbe(knopf));
            foreach (string anderer in new[] { "MengeFensterLangsam", "MengeFensterNormal", "MengeFensterSchnell" })
            {
                Assert.Equal(anderer == knopf ? AKTIV : N_AKTIV, Farbe(anderer));
            }
            Assert.Equal(zweiTicks, Inhalt("lbGewicht"));

            // While a box fills, all five buttons are disabled, so these clicks change neither the
            // step nor the 10.0 Kg target.
            Befehle("click MengeFensterSchnell", "click MengeFensterLangsam", "click MengeFensterMehr", "wait 0.5");
            foreach (string gesperrt in new[] { "MengeFensterLangsam", "MengeFensterNormal", "MengeFensterSchnell", "MengeFensterMehr", "MengeFensterWeniger" })
            {
                Assert.False(((Control)Element(gesperrt)).IsEnabled);
            }
            Assert.Equal(dreiTicks, Inhalt("lbGewicht"));
            Assert.Equal("10.0 Kg", Inhalt("MengeAusgabe"));
        }

        [Fact]
        public void TargetWeightStaysBetweenFiveAndFifteenAndEndsTheNextFill()
        {
            // The target starts at 10.0 and moves 1 a click, kept between 5 and 15. The fifth
            // Weniger reaches 5 and the sixth stays there; eleven Mehr from 5 stop at 15; four
            // Weniger then give 11.
            Befehle("click MengeFensterWeniger", "click MengeFensterWeniger", "click MengeFensterWeniger",
                "click MengeFensterWeniger", "click MengeFensterWeniger", "click MengeFensterWeniger");
            Assert.Equal("05.0 Kg", Inhalt("MengeAusgabe"));
            for (int i = 0; i < 11; i++)
            {
                Befehle("click MengeFensterMehr");
            }
            Assert.Equal("15.0 Kg", Inhalt("MengeAusgabe"));
            Befehle("click MengeFensterWeniger", "click MengeFensterWeniger", "click MengeFensterWeniger", "click MengeFensterWeniger");
            Assert.Equal("11.0 Kg", Inhalt("MengeAusgabe"));

            // From 00.5 at 38.5 s at 0.5 a tick, the weight reaches 11.0 at 49 s while Produkt
            // still shows. By the next tick the fill has stopped.
            Befehle("click anlageFensterEin", "wait 49");
            Assert.True(Sichtbar("Produkt"));
            Befehle("wait 0.5");
            Assert.False(Sichtbar("Produkt"));
            Assert.Equal("11.0 Kg", Inhalt("lbGewicht"));
        }

        [Fact]
        public void ValveWindowOpensOnTheValveAndTakesClicksOnlyWhileOpen()
        {
            Befehle("click ventilHand");
            Assert.False(Sichtbar("ventilSchieber1Hand"));

            Befehle("click Schieber1");
            Assert.True(Sichtbar("Ventilfenster"));
            Befehle("click ventilSchliessen");
            Assert.False(Sichtbar("Ventilfenster"));
        }

        [Fact]
        public void HandModeOpensTheValveOnlyByHandWhileABoxFills()
        {
            Befehle("click Schieber1", "click ventilHand");
            Assert.Equal(AKTIV, Farbe("ventilHand"));
            Assert.Equal(N_AKTIV, Farbe("ventilAuto"));
            Assert.True(Sichtbar("ventilSchieber1Hand"));
            Befehle("click ventilAuf");
            Assert.False(Sichtbar("Produkt"));

            // In hand mode the line runs but nothing fills by itself, so after 40 s the weight is
            // still 00.0.
            Befehle("click anlageFensterEin", "wait 40");
            Assert.False(Sichtbar("Produkt"));
            Assert.Equal("00.0 Kg", Inhalt("lbGewicht"));
            // Each second with the valve open is two ticks of 0.5. Closing it holds the weight at
            // 1.0.
            Befehle("click ventilAuf", "wait 1");
            Assert.True(Sichtbar("Produkt"));
            Assert.Equal("01.0 Kg", Inhalt("lbGewicht"));
            Befehle("click ventilZu", "wait 1");
            Assert.False(Sichtbar("Produkt"));
            Assert.Equal("01.0 Kg", Inhalt("lbGewicht"));

            // Back on automatic, Produkt shows again on the next tick, since the box is still
            // below its 10.0 target.
            Befehle("click ventilAuto", "wait 0.5");
            Assert.False(Sichtbar("ventilSchieber1Hand"));
            Assert.True(Sichtbar("Produkt"));
            Befehle("click anlageFensterAus", "wait 0.5", "click ventilAuf");
            Assert.False(Sichtbar("Produkt"));
        }

        [Fact]
        public void FlankeIsTrueOnlyWhenTheSignalRises()
        {
            flanke flanke = new flanke();

            // The first call rises from an initial false. true after true gives false, as does
            // false, and true after false rises again.
            Assert.True(flanke.flankepos(true));
            Assert.False(flanke.flankepos(true));
            Assert.False(flanke.flankepos(false));
            Assert.True(flanke.flankepos(true));
        }
    }
}
