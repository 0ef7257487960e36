/*
 * Simulates a carton filling line on screen. A 500 ms timer steps a state machine of boolean stage
 * flags. Each step moves a top-view and a side-view carton shape along the conveyors, opens a
 * valve that adds weight until a target is reached, then sends the carton out and brings on the
 * next. Click handlers change the fields the tick reads: plant on/off, fill rate, target weight,
 * and automatic or hand valve control. Each stage change passes its condition through flankepos on
 * its own flanke instance, and all state lives in this control's fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Visu2
{
    public partial class MainPage : UserControl
    {

        /// <summary>
        /// Colour pairs for on/off states: FARBE_EIN and FARBE_AUS fill the valve shape Schieber1
        /// (green or white), while BUTTON_AKTIV and BUTTON_N_AKTIV mark which button of a group is
        /// selected.
        /// </summary>
        private Color FARBE_EIN = Color.FromArgb(255, 0, 255, 0);
        private Color FARBE_AUS = Colors.White;
        private Color BUTTON_AKTIV = Color.FromArgb(255, 0, 255, 0);
        private Color BUTTON_N_AKTIV = Color.FromArgb(255, 245, 245, 245);

        /// <summary>
        /// Drives the whole simulation; its interval is set in the constructor, and it is started
        /// when the control has loaded.
        /// </summary>
        DispatcherTimer timerAnlage = new DispatcherTimer();

        /// <summary>
        /// Stage flags stepped by timerAnlage_Tick. anlageEin gates all movement, and wartePosEin
        /// marks that the next carton has reached the end of the first conveyor while the previous
        /// one is still being filled or carried out.
        /// </summary>
        private Boolean anlageEin = false;
        private Boolean dosierungEin = false;
        private Boolean wartePosEin = false;
        /// <summary>
        /// Starts true, so the first carton moves down the first conveyor as soon as the plant is
        /// switched on.
        /// </summary>
        private Boolean zuTransY1Ein = true;
        private Boolean zuTransY2Ein = false;
        private Boolean zuTransX1Ein = false;
        private Boolean zuTransX2Ein = false;
        private Boolean abTransEin = false;
        /// <summary>
        /// Set when the carton's Y reaches 320, the point where it leaves the second conveyor; it
        /// triggers the first sideways conveyor and is cleared when the carton leaves the line.
        /// </summary>
        private Boolean uebergabeOK = false;
        /// <summary>
        /// Written only by ventilOeffnen, together with Produkt's visibility, so the two stay in
        /// step.
        /// </summary>
        private Boolean ventilZuAuf = false;
        /// <summary>
        /// false means the valve is opened automatically during filling; true means it is run by
        /// hand with the Auf/Zu buttons.
        /// </summary>
        private Boolean ventilAutoHand = false;

        /// <summary>
        /// Carton position in pixels, used directly as the left and top margins of the carton
        /// shapes and compared against thresholds that trigger stage changes. Y is reset to 20 when
        /// filling starts, and X is reset to 65 when a carton leaves.
        /// </summary>
        private int kartonDSPosX = 65;
        private int kartonDSPosY = 20;
        /// <summary>
        /// Current weight in kg, target weight (adjustable from 5 to 15) and the amount added per
        /// tick while the valve is open (0.25, 0.5 or 1).
        /// </summary>
        private double gewicht = 0;
        private double sollgewicht = 10;
        private double menge = 0.5;

        /// <summary>
        /// One instance per stage transition; each transition in the tick feeds its condition to
        /// the flankepos of its own instance.
        /// </summary>
        private flanke flkDosierungEin = new flanke();
        private flanke flkAbTransEin = new flanke();
        private flanke flkZuTransY1Ein = new flanke();
        private flanke flkZuTransY2Ein = new flanke();
        private flanke flkZuTransX1Ein = new flanke();
        private flanke flkZuTransX2Ein = new flanke();
        private flanke flkWartePosEin = new flanke();
        private flanke flkuebergabeOK = new flanke();

        public MainPage()
        {
            InitializeComponent();

            timerAnlage.Tick += new EventHandler(timerAnlage_Tick);
            // Every per-tick step (10 px of movement, menge kg of weight) is measured in this 500
            // ms unit, so changing it changes all simulated speeds.
            timerAnlage.Interval = new TimeSpan(0, 0, 0, 0, 500);
        }

        /// <summary>
        /// The conveyor arrows are updated first. Then, with the plant on, all stage transitions
        /// are evaluated before the movement blocks run, so a flag set by a transition already
        /// moves the carton in the same tick. With the plant off nothing moves, and an open valve
        /// is closed.
        /// </summary>
        private void timerAnlage_Tick(object sender, EventArgs e)
        {
            //Förderbänder
            if ((zuTransY1Ein || zuTransY2Ein || abTransEin || dosierungEin) && !wartePosEin && anlageEin)
            {
                // The first conveyor's arrow is hidden while a carton waits at the wait position,
                // even if other stages are active.
                if (Pfeil01.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Pfeil01.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (Pfeil01.Visibility == System.Windows.Visibility.Visible)
                {
                    Pfeil01.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            // Pfeil02 and Pfeil03 share this condition, so both sideways arrows appear together.
            if ((zuTransX1Ein || zuTransX2Ein) && anlageEin)
            {
                if (Pfeil02.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Pfeil02.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (Pfeil02.Visibility == System.Windows.Visibility.Visible)
                {
                    Pfeil02.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            if ((zuTransX1Ein || zuTransX2Ein) && anlageEin)
            {
                if (Pfeil03.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Pfeil03.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (Pfeil03.Visibility == System.Windows.Visibility.Visible)
                {
                    Pfeil03.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            // Pfeil04 covers both the second sideways conveyor and the outgoing transport; Pfeil05
            // covers only the outgoing transport.
            if ((zuTransX2Ein || abTransEin) && anlageEin)
            {
                if (Pfeil04.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Pfeil04.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (Pfeil04.Visibility == System.Windows.Visibility.Visible)
                {
                    Pfeil04.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            if (abTransEin && anlageEin)
            {
                if (Pfeil05.Visibility == System.Windows.Visibility.Collapsed)
                {
                    Pfeil05.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                if (Pfeil05.Visibility == System.Windows.Visibility.Visible)
                {
                    Pfeil05.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            //Karton

            if (anlageEin)
            {
                // Evaluated before the Y2 transition below, so a carton that arrives while another
                // is being filled or carried out is held here instead. The flankepos call sits
                // left of &&, so it runs on every tick whatever the stage flags are.
                if (flkWartePosEin.flankepos((kartonDSPosY > 200)) && (dosierungEin || abTransEin))
                {
                    wartePosEin = true;
                }

                // Example: after switching at Y 210, the carton moves 10 px per tick, so Y reaches
                // 320 after 11 ticks.
                if (flkuebergabeOK.flankepos(kartonDSPosY >= 320))
                {
                    uebergabeOK = true;
                }

                // Example: starting at Y 20 and moving 10 px per tick, Y first exceeds 200 at 210,
                // after 19 ticks. If a carton is waiting, this is skipped, and the switch to the
                // second conveyor is made when the previous carton leaves.
                if (flkZuTransY2Ein.flankepos(kartonDSPosY > 200) && !wartePosEin)
                {
                    zuTransY2Ein = true;
                    zuTransY1Ein = false;
                }
                if (flkZuTransX1Ein.flankepos(uebergabeOK))
                {
                    zuTransX1Ein = true;
                    zuTransY2Ein = false;
                }
                // With X starting at 65 and rising 10 px per tick, X exceeds 190 at 195 after 13
                // ticks.
                if (flkZuTransX2Ein.flankepos((kartonDSPosX > 190)))
                {
                    zuTransX2Ein = true;
                    zuTransX1Ein = false;
                }
                // At X 525 the carton is at the filling point. Y is reset to 20 because from here
                // on the top-view shape stands for the next carton entering at the start of the
                // line.
                if (flkDosierungEin.flankepos(kartonDSPosX > 520))
                {
                    dosierungEin = true;
                    zuTransX2Ein = false;
                    kartonDSPosY = 20;
                }
                // Filling ends when the weight reaches the target. With a target of 10 and a rate
                // of 0.5, that takes 20 ticks, or 10 seconds.
                if (flkAbTransEin.flankepos(gewicht >= sollgewicht))
                {
                    abTransEin = true;
                    dosierungEin = false;
                }
                // At X 685 the carton has left. A waiting carton goes straight on to the second
                // conveyor with its Y kept; otherwise the first conveyor runs again.
                if (flkZuTransY1Ein.flankepos(kartonDSPosX > 680))
                {
                    if (!wartePosEin)
                    {
                        zuTransY1Ein = true;
                    }
                    else
                        if (wartePosEin)
                        {
                            zuTransY2Ein = true;
                            zuTransY1Ein = false;
                        }
                    // Clears the per-carton state for the next cycle. The weight label is reset
                    // here because elsewhere it is only rewritten while weight is being added.
                    wartePosEin = false;
                    uebergabeOK = false;
                    abTransEin = false;
                    kartonDSPosX = 65;
                    gewicht = 0;
                    lbGewicht.Content = gewicht.ToString("00.0") + " Kg";
                }

                // The top view moves down the first conveyor at X 65. The side view and the weight
                // label belong to the carton being filled, so they are hidden. A waiting carton
                // stays where it is.
                if (zuTransY1Ein)
                {
                    if (KartonSeitenansicht.Visibility == System.Windows.Visibility.Visible)
                    {
                        KartonSeitenansicht.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    if (!wartePosEin)
                    {
                        if (lbGewicht.Visibility == System.Windows.Visibility.Visible)
                        {
                            lbGewicht.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        if (KartonDraufsicht.Visibility == System.Windows.Visibility.Collapsed)
                        {
                            KartonDraufsicht.Visibility = System.Windows.Visibility.Visible;
                        }
                        kartonDSPosY += 10;
                        KartonDraufsicht.Margin = new Thickness(65, kartonDSPosY, 0, 0);
                    }
                }
                if (zuTransY2Ein)
                {
                    if (KartonSeitenansicht.Visibility == System.Windows.Visibility.Visible)
                    {
                        KartonSeitenansicht.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    if (lbGewicht.Visibility == System.Windows.Visibility.Visible)
                    {
                        lbGewicht.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    // On the second conveyor the top view keeps moving down at its current X, the
                    // side view sits below it at Y 550, and the lift table Hubtisch is shown.
                    kartonDSPosY += 10;
                    KartonDraufsicht.Margin = new Thickness(kartonDSPosX, kartonDSPosY, 0, 0);
                    KartonSeitenansicht.Margin = new Thickness(kartonDSPosX, 550, 0, 0);
                    if (Hubtisch.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        Hubtisch.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                if (zuTransX1Ein)
                {
                    if (KartonSeitenansicht.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        KartonSeitenansicht.Visibility = System.Windows.Visibility.Visible;
                    }
                    kartonDSPosX += 10;
                    // The top view is fixed at Y 320, the transfer line, while both views move
                    // right; the lift table is hidden again.
                    KartonDraufsicht.Margin = new Thickness(kartonDSPosX, 320, 0, 0);
                    KartonSeitenansicht.Margin = new Thickness(kartonDSPosX, 550, 0, 0);
                    if (Hubtisch.Visibility == System.Windows.Visibility.Visible)
                    {
                        Hubtisch.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                // Only the side view moves on this conveyor; the top view stays hidden until
                // filling starts.
                if (zuTransX2Ein)
                {
                    if (KartonDraufsicht.Visibility == System.Windows.Visibility.Visible)
                    {
                        KartonDraufsicht.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    kartonDSPosX += 10;
                    KartonSeitenansicht.Margin = new Thickness(kartonDSPosX, 550, 0, 0);
                }
                
                if (dosierungEin)
                {
                    // The rate and target buttons are disabled during filling, so menge and
                    // sollgewicht cannot change mid-fill. They are re-enabled on every tick
                    // outside filling.
                    MengeFensterLangsam.IsEnabled = false;
                    MengeFensterNormal.IsEnabled = false;
                    MengeFensterSchnell.IsEnabled = false;
                    MengeFensterMehr.IsEnabled = false;
                    MengeFensterWeniger.IsEnabled = false;
                    if (lbGewicht.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        lbGewicht.Visibility = System.Windows.Visibility.Visible;
                    }
                    if (KartonDraufsicht.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        KartonDraufsicht.Visibility = System.Windows.Visibility.Visible;
                    }
                    // During filling the top view shows the next carton coming down the first
                    // conveyor; it stops once it reaches the wait position.
                    if (!wartePosEin)
                    {
                        kartonDSPosY += 10;
                        KartonDraufsicht.Margin = new Thickness(65, kartonDSPosY, 0, 0);
                    }
                    //Ventil
                    if (!ventilAutoHand)
                    {
                        // Automatic mode opens the valve once. Produkt's visibility serves as the
                        // valve state because ventilOeffnen sets it together with ventilZuAuf.
                        if (Produkt.Visibility == System.Windows.Visibility.Collapsed)
                        {
                            ventilOeffnen(true);
                        }
                    }
                    else
                        if (ventilAutoHand)
                        {
                            if (lbGewicht.Visibility == System.Windows.Visibility.Collapsed)
                            {
                                lbGewicht.Visibility = System.Windows.Visibility.Visible;
                            }
                            // In hand mode the current valve state is applied again on each tick,
                            // which only refreshes the button and valve colours.
                            if (ventilZuAuf)
                            {
                                ventilOeffnen(true);
                            }
                            else
                            {
                                ventilOeffnen(false);
                            }
                        }
                }
                else
                {
                    MengeFensterLangsam.IsEnabled = true;
                    MengeFensterNormal.IsEnabled = true;
                    MengeFensterSchnell.IsEnabled = true;
                    MengeFensterMehr.IsEnabled = true;
                    MengeFensterWeniger.IsEnabled = true;
                }
                // During outgoing transport the side view moves right, an open valve is closed,
                // and the next carton keeps moving down unless it is waiting.
                if (abTransEin)
                {
                    kartonDSPosX += 10;
                    KartonSeitenansicht.Margin = new Thickness(kartonDSPosX, 550, 0, 0);
                    if (KartonDraufsicht.Visibility == System.Windows.Visibility.Collapsed)
                    {
                        KartonDraufsicht.Visibility = System.Windows.Visibility.Visible;
                    }
                    if (Produkt.Visibility == System.Windows.Visibility.Visible)
                    {
                        ventilOeffnen(false);
                    }
                    if (!wartePosEin)
                    {
                        kartonDSPosY += 10;
                        KartonDraufsicht.Margin = new Thickness(65, kartonDSPosY, 0, 0);
                    }
                }

                // Weight grows on every tick the valve is open, in either mode. Nothing more is
                // added once it reaches 15, the highest possible target.
                if (ventilZuAuf)
                {
                    if (gewicht < 15)
                    {
                        gewicht += menge;
                        // The "00.0" format pads to two digits, so 7.5 shows as 07.5 Kg.
                        lbGewicht.Content = gewicht.ToString("00.0") + " Kg";
                    }
                }
            }
            else
            {
                // Switching the plant off closes an open valve but keeps all stage flags and
                // positions, so switching it on again continues from the same point.
                if (Produkt.Visibility == System.Windows.Visibility.Visible)
                {
                    ventilOeffnen(false);
                }
            }
        }

        /// <summary>
        /// true opens the valve and false closes it. The call highlights the matching Auf/Zu
        /// button, colours Schieber1 with FARBE_EIN or FARBE_AUS, and sets ventilZuAuf and
        /// Produkt's visibility together. Every call creates new brushes.
        /// </summary>
        private void ventilOeffnen(Boolean auf)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            SolidColorBrush sb3 = new SolidColorBrush();
            if (auf)
            {
                sb2.Color = BUTTON_AKTIV;
                ventilAuf.Background = sb2;
                sb1.Color = BUTTON_N_AKTIV;
                ventilZu.Background = sb1;
                sb3.Color = FARBE_EIN;
                Schieber1.Fill = sb3;
                ventilZuAuf = true;
                Produkt.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                sb2.Color = BUTTON_N_AKTIV;
                ventilAuf.Background = sb2;
                sb1.Color = BUTTON_AKTIV;
                ventilZu.Background = sb1;
                sb3.Color = FARBE_AUS;
                Schieber1.Fill = sb3;
                ventilZuAuf = false;
                Produkt.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only clears anlageEin and swaps the button highlight; the timer keeps ticking, and with
        /// the plant off each tick only closes the valve.
        /// </summary>
        private void anlageAus_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_N_AKTIV;
            anlageFensterEin.Background = sb2;
            sb1.Color = BUTTON_AKTIV;
            anlageFensterAus.Background = sb1;
            anlageEin = false;
        }

        private void anlageEin_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_AKTIV;
            anlageFensterEin.Background = sb2;
            sb1.Color = BUTTON_N_AKTIV;
            anlageFensterAus.Background = sb1;
            anlageEin = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the simulation timer; the plant on/off buttons only change anlageEin, not the
            // timer.
            timerAnlage.Start();
        }

        /// <summary>
        /// The three rate buttons act as a group: each highlights itself, greys the other two and
        /// sets menge per tick to 0.25, 0.5 or 1 kg. That is 0.5, 1 or 2 kg per second.
        /// </summary>
        private void MengeFensterLangsam_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_AKTIV;
            MengeFensterLangsam.Background = sb2;
            sb1.Color = BUTTON_N_AKTIV;
            MengeFensterNormal.Background = sb1;
            MengeFensterSchnell.Background = sb1;
            menge = 0.25;
        }

        private void MengeFensterNormal_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_AKTIV;
            MengeFensterNormal.Background = sb2;
            sb1.Color = BUTTON_N_AKTIV;
            MengeFensterLangsam.Background = sb1;
            MengeFensterSchnell.Background = sb1;
            menge = 0.5;
        }

        private void MengeFensterSchnell_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_AKTIV;
            MengeFensterSchnell.Background = sb2;
            sb1.Color = BUTTON_N_AKTIV;
            MengeFensterNormal.Background = sb1;
            MengeFensterLangsam.Background = sb1;
            menge = 1;
        }

        /// <summary>
        /// The target moves in 1 kg steps within 5 to 15. Starting from 10, five presses reach 15,
        /// after which Mehr does nothing.
        /// </summary>
        private void MengeFensterMehr_Click(object sender, RoutedEventArgs e)
        {
            if (sollgewicht < 15)
            {
                sollgewicht++;
                MengeAusgabe.Content = sollgewicht.ToString("00.0") + " Kg";
            }
        }

        /// <summary>
        /// Stops at 5; from the start value of 10, five presses reach it.
        /// </summary>
        private void MengeFensterWeniger_Click(object sender, RoutedEventArgs e)
        {
            if (sollgewicht > 5)
            {
                sollgewicht--;
                MengeAusgabe.Content = sollgewicht.ToString("00.0") + " Kg";
            }
        }

        /// <summary>
        /// Clicking the valve shape opens the valve window; ventilSchliessen_Click hides it again.
        /// </summary>
        private void Schieber1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Ventilfenster.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Switches to automatic valve control and hides the hand panel ventilSchieber1Hand. The
        /// valve's state is not changed here; the next tick opens it if filling is active.
        /// </summary>
        private void ventilAuto_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_N_AKTIV;
            ventilHand.Background = sb2;
            sb1.Color = BUTTON_AKTIV;
            ventilAuto.Background = sb1;
            ventilAutoHand = false;
            ventilSchieber1Hand.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ventilHand_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush sb1 = new SolidColorBrush();
            SolidColorBrush sb2 = new SolidColorBrush();
            sb2.Color = BUTTON_AKTIV;
            ventilHand.Background = sb2;
            sb1.Color = BUTTON_N_AKTIV;
            ventilAuto.Background = sb1;
            ventilAutoHand = true;
            ventilSchieber1Hand.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Closing by hand works only in hand mode.
        /// </summary>
        private void ventilZu_Click(object sender, RoutedEventArgs e)
        {
            if (ventilAutoHand)
            {
                ventilOeffnen(false);
            }
        }

        /// <summary>
        /// Opening by hand also requires filling to be active, so the valve cannot be opened before
        /// a carton is at the filling point.
        /// </summary>
        private void ventilAuf_Click(object sender, RoutedEventArgs e)
        {
            if (ventilAutoHand && dosierungEin)
            {
                ventilOeffnen(true);
            }
        }

        private void ventilSchliessen_Click(object sender, RoutedEventArgs e)
        {
            Ventilfenster.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
