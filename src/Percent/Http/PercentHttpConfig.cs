/*
 * Holds the string constants for building request URLs and reading responses. Paths are joined
 * from the host, version segments, single-letter resource codes and URL punctuation. Response
 * names are kept beside them for looking up status, headers and payload fields.
 */
using UnityEngine;

namespace Percent.Http {
    public class PercentHttpConfig {
        internal static readonly string HOST = "https://api.promo-service.example";
        /// <summary>
        /// These separators follow standard URL syntax: SLASH splits path segments, QUERY_STRING
        /// opens the query, EQUAL joins a key to its value, AND separates pairs, and COMMA can join
        /// several values under one key.
        /// </summary>
        internal static readonly string SLASH = "/";
        internal static readonly string QUERY_STRING = "?";
        internal static readonly string EQUAL = "=";
        internal static readonly string COMMA = ",";
        internal static readonly string AND = "&";

        /// <summary>
        /// This equals GET_REQ_V3 + SLASH + REQ_RESOURCE_LOG, that is "/v3" + "/" + "l", and is
        /// kept as a literal. Change both if the version segment changes.
        /// </summary>
        internal static readonly string GET_REQ_LOG = "/v3/l";
        internal static readonly string GET_REQ_V3 = "/v3";

        internal static readonly string REQ_RESOURCE_LOG = "l";
        /// <summary>
        /// Several codes share a value. IDENTIFIER and INSTALL are both "i", and PRICE and PAYMENT
        /// are both "p". Editing one leaves its twin unchanged.
        /// </summary>
        internal static readonly string REQ_RESOURCE_IDENTIFIER = "i";
        internal static readonly string REQ_RESOURCE_REFERRER = "r";
        internal static readonly string REQ_RESOURCE_INSTALL = "i";
        internal static readonly string REQ_RESOURCE_ACCESS = "a";
        internal static readonly string REQ_RESOURCE_AD = "ad";
        internal static readonly string REQ_RESOURCE_CLICK = "c";
        internal static readonly string REQ_RESOURCE_EXPOSE = "e";
        internal static readonly string REQ_RESOURCE_PRICE = "p";
        internal static readonly string REQ_RESOURCE_PAYMENT = "p";
        internal static readonly string REQ_RESOURCE_ID = "rid";

        /// <summary>
        /// Promotion type codes. PLAYABLE reuses "p" and IMAGE reuses "i", the same letters as some
        /// resource codes above.
        /// </summary>
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_IMAGE = "i";
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_SLIDE = "s";
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_VIDEO = "v";
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_PLAYABLE = "p";
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_BADGE = "b";

        internal static readonly string REQ_RESOURCE_PRIVACY_POLICY = "privacyPolicy";

        internal static readonly string RES_STATUS = "STATUS";
        /// <summary>
        /// "Location" is the standard HTTP header name that carries a redirect target.
        /// </summary>
        internal static readonly string RES_LOCATION = "Location";
        /// <summary>
        /// Lookups by these keys are case-sensitive, so they must match the response exactly, for
        /// example "badgePool" and not "BadgePool".
        /// </summary>
        internal static readonly string RES_PARAM_BADGE_POOL = "badgePool";
        internal static readonly string RES_PARAM_GAME_ID = "gameId";
        internal static readonly string RES_PARAM_ICON_URL = "iconUrl";
        internal static readonly string RES_PARAM_STORE_URL = "storeUrl";
        internal static readonly string RES_PARAM_CROSSPROMOTION_DATA = "cp";
        internal static readonly string RES_PARAM_CROSSPROMOTION_TYPE = "type";
        internal static readonly string RES_PARAM_RESOURCE_URL = "resourceUrls";
        internal static readonly string RES_PARAM_INTERSTITIAL_INTERVAL = "interstitialInterval";
        internal static readonly string RES_PARAM_EXTRA_DATA = "extraData";
        internal static readonly string RES_PARAM_RID = "rid";
        internal static readonly string RES_PARAM_COUNTRY_CODE = "cc";
        internal static readonly string RES_PARAM_PRIVACY_POLICY_VERSION = "version";
    }
}
