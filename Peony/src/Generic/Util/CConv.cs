/*
 * Parses text into float, double, int or bool and returns the caller's default whenever the
 * conversion throws. Each method wraps one Convert call in a try block, so malformed or
 * out-of-range text never escapes as an exception.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace Generic.Util
{
    public class CConv
    {
        #region Methods to convert from String Types to Data Types
        
        /// <summary>
        /// Converts a String to float
        /// </summary>
        public static float StringToFloat(String strValue, float defaultVal)
        {
            try
            {
                // Parsing uses the current culture's decimal separator. Text beyond float range
                // but within double range becomes infinity after the cast rather than the default,
                // and a null string yields 0.
                float t = (float)Convert.ToDouble(strValue);
                return t;
            }
            catch (Exception ex)
            {
                String tmp = ex.Message;
                return defaultVal;
            }
        }

        public static double StringToDouble(String strValue, double defaultVal)
        {
            try
            {
                double t = Convert.ToDouble(strValue);
                return t;
            }
            catch (Exception ex)
            {
                String tmp = ex.Message;
                return defaultVal;
            }
        }
      
        /// <summary>
        /// Converts a String to int
        /// </summary>
        public static int StringToInteger(String strValue, int defaultVal)
        {
            try
            {
                // A null string yields 0, while "1.5" or a value above int.MaxValue throws and
                // returns defaultVal.
                int t = Convert.ToInt32(strValue);
                return t;
            }
            catch (Exception ex)
            {
                String tmp = ex.Message;
                return defaultVal;
            }
        }

        /// <summary>
        /// Converts a String to bool
        /// "1" = true
        /// </summary>
        public static bool StringToBoolean(String strValue, bool defaultVal)
        {
            try
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, so "1" is checked
                // first. "0" throws there and falls back to defaultVal, and null gives false.
                if (strValue == "1")
                    return true;

                bool t = Convert.ToBoolean(strValue);
                return t;
            }
            catch (Exception ex)
            {
                String tmp = ex.Message;
                return defaultVal;
            }

        }
        
        #endregion
    }
}
