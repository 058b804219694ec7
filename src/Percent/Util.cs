/*
 * Static helpers for device details. They report the platform name, a two-letter upper-case region
 * code and a two-way screen orientation. They also open a store link.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Percent {
    public class Util {
        internal static string getPlatform() {
            // This returns the same fixed string on every device.
            return "android";
        }

        internal static string getRegion() {
            /* 국가코드(2자리) 값 가져오기 :
                * EX) ID. IN. KR. JP.
                * 디바이스 locale 값 사용
                * 실패시 ‘ZZ’
                */
            string region = PreciseLocale.GetRegion();
            string regionRegExp = "^[A-Za-z]{2}$";
            // Only exactly two ASCII letters pass. For example, "kr" becomes "KR", while "en-US"
            // or an empty string becomes "ZZ".
            if (Regex.IsMatch(region, regionRegExp)) {
                region = region.ToUpper();
            } else {
                region = "ZZ";
            }

            return region;
        }

        internal static View.ScreenOrientation getScreenOrientation() {
            // VERTICAL is the default, so any orientation not listed below, such as AutoRotation,
            // also yields VERTICAL.
            View.ScreenOrientation orientation = View.ScreenOrientation.VERTICAL;
            switch (Screen.orientation) {
                case ScreenOrientation.LandscapeLeft:
                    orientation = View.ScreenOrientation.HORIZONTAL;
                    break;
                case ScreenOrientation.LandscapeRight:
                    orientation = View.ScreenOrientation.HORIZONTAL;
                    break;
                case ScreenOrientation.Portrait:
                    orientation = View.ScreenOrientation.VERTICAL;
                    break;
                case ScreenOrientation.PortraitUpsideDown:
                    orientation = View.ScreenOrientation.VERTICAL;
                    break;
            }

            return orientation;
        }

        internal static void goMarket(string marketUrl) {
            // The URL is handed to Application.OpenURL unchanged.
            Application.OpenURL(marketUrl);
        }
    }
}
