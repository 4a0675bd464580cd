/*
 * Holds unit, resolution and device-code constants, plus IsTrialVersion, which always returns
 * false.
 */
namespace GalneVia.Doc
{
    class CCA
    {
        private const int PRODUCT_FULLVERSION = 1;
        private const int PRODUCT_TRIALVERSION = 0;

        public const string PRODUCT_VERSION = "1.2.04";
        private const int PRODUCT_RELEASE = 1;
        
        public const double NATIVE_UNIT = 100;
        public const double INCH = 100;
        public const int SCREEN_RESOLUTION = 96;

        public const int DEVICE_SCREEN = 0;
        public const int DEVICE_PRINTER = 1;
        
        public static bool IsTrialVersion()
        {
            return false;
        }        
    }    
}
