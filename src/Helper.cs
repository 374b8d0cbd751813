using System;

namespace MoneyRunner
{
    /*Hilfsklasse, wie der Name schon sagt, es so etwas wie ne ecke Schublade, wo man Dinge reinsteckt, und dann überall Damit etwas machen kann*/
    /*Klasse ist static, kann man also aus jeder Klasse heraus verwenden ohne Instanz-objekt.*/
    public static class Helper
    {
        /// <summary>
        /// One shared Random for the whole game. Separate instances created at nearly the same
        /// moment could produce the same sequence.
        /// </summary>
        public static Random rand = new Random();
        /*Gibt ein Double in eine Zeit-String umgerechnet wieder*/
        public static string doubleToTime(double time)
        {
            // Examples: 3725.5 gives "01:02:05.50", 75.25 gives "01:15.25", and 42 gives
            // "00:42.00". Hours appear only above 3600 seconds and minutes only above 60.
            string result = "";
            if (time > 3600)
            {
                int h = (int)(time/3600);
                result += h.ToString("00") + ":";
                time -= h*3600;
                int m = (int)(time/60);
                result += m.ToString("00")+ ":";
                time-=m*60;
                result += time.ToString("00.00");
            }
            else if (time > 60)
            {
                int m = (int)(time / 60);
                result += m.ToString("00") + ":";
                time -= m * 60;
                result += time.ToString("00.00");
            }
            else
            {
                result += "00:"+time.ToString("00.00");
            }
            return result;
        }
        //Gibt ein Zufälliges Double von min bis max zurück
        public static double getDoubleRandom(double min, double max)
        {
            
            // NextDouble lies in [0, 1), so the result lies in [min, max). For example, min 2 and
            // max 5 gives a value from 2 up to but not including 5.
            return (rand.NextDouble()*(max-min))+min;
        }
        //Gibt eine zufällige ganze Zahl von min bis ausschließlich max als Double zurück. 
        public static double getRandom(int min, int max)
        {
            // Random.Next excludes max, so (0, 3) yields 0, 1 or 2. If min equals max it returns
            // min, and if max is below min it throws ArgumentOutOfRangeException.
            return rand.Next(min, max);
        }
    }
}
