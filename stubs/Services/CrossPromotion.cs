// Stand-in for the cross-promotion and locale plug-ins: the promotion's state, the EU privacy check,
// the image cache and the machine's locale.
using System;
using System.Globalization;
using UnityEngine;

namespace Percent
{
    public class CrossPromotion : MonoBehaviour
    {
        public enum Status
        {
            HIDE,
            SHOW
        }

        public delegate void StateChange(Status state);

        public event StateChange onStateChange;

        static readonly string[] euRegions =
        {
            "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT",
            "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB"
        };

        internal void SetState(Status state)
        {
            onStateChange?.Invoke(state);
        }

        public static bool isEURegion()
        {
            return Array.IndexOf(euRegions, Util.getRegion()) >= 0;
        }

        public static void showPrivacyWindow()
        {
            Console.WriteLine("ad: privacy window shown");
        }
    }

    public class ImageTool
    {
        public void deleteAllCache()
        {
            Console.WriteLine("log: image cache deleted");
        }
    }
}

public static class PreciseLocale
{
    /// <summary>
    /// The two-letter region of the machine's locale (LANG), as the device reports it; a locale
    /// with no region, such as C or a bare language, gives an empty one.
    /// </summary>
    public static string GetRegion()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        return culture.IsNeutralCulture || culture.Name.Length == 0 ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName;
    }
}
