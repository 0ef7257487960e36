// Stands in for Silverlight's DispatcherTimer: it ticks on the clock of the host that runs the page, not in real time.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private TimeSpan faellig;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            faellig = Uhr.Aktuell.Jetzt + Interval;
            Uhr.Aktuell.Timer.Add(this);
        }

        /// <summary>
        /// A host's own clock: time passes only when the host waits.
        /// </summary>
        internal class Uhr
        {
            /// <summary>
            /// The clock of the host that is running on this thread; a timer started there ticks on it.
            /// </summary>
            [ThreadStatic]
            internal static Uhr Aktuell;

            internal TimeSpan Jetzt;
            internal List<DispatcherTimer> Timer = new List<DispatcherTimer>();

            /// <summary>
            /// Each started timer ticks once for each whole Interval that passes, in the order they fall due.
            /// </summary>
            internal void Warten(TimeSpan dauer)
            {
                TimeSpan ende = Jetzt + dauer;
                DispatcherTimer naechster;
                while ((naechster = Timer.Where(t => t.faellig <= ende).MinBy(t => t.faellig)) != null)
                {
                    Jetzt = naechster.faellig;
                    naechster.faellig += naechster.Interval;
                    naechster.Tick?.Invoke(naechster, EventArgs.Empty);
                }
                Jetzt = ende;
            }
        }
    }
}
