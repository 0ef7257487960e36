/*
 * Detects rising edges: each instance keeps the last sampled value, so flankepos returns true only
 * for a true sample that follows a false one, or for the first true call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Visu2
{
    public class flanke
    {
        private bool flankenmerker = false;
        public bool flankepos(bool signal)
        {
            if (signal == true)
            {
                if (signal == flankenmerker)
                {
                    return false;
                }
                else
                {
                    flankenmerker = signal;
                    return true;
                }
            }
            else
            {
                // Storing false here re-arms detection for the next true.
                flankenmerker = signal;
                return false;
            }
        }
    }
}
