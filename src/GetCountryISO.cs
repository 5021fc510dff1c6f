using System.Globalization;
using UnityEngine;

/// <summary>
/// Country of the device, for the EU consent check. The native side reports the country code;
/// "empty" means it has none, and then the country of the locale is used. No native plugin ships
/// with this build, so it reports "empty" at once and the locale's country beside it.
/// </summary>
public class GetCountryISO : MonoBehaviour
{
    public const string EMPTY_CODE = "empty";

    /// <summary>
    /// Null until reported; App waits for it.
    /// </summary>
    public string CountryISOCode { get; private set; }

    /// <summary>
    /// Two-letter code of the locale's region, or "empty" for a locale without one.
    /// </summary>
    public string CountryISOCodeByLocale { get; private set; }

    void Awake()
    {
        this.CountryISOCode = EMPTY_CODE;
        this.CountryISOCodeByLocale = getLocaleCountry();
    }

    /// <summary>
    /// The invariant locale has the pseudo region "IV", which is no country.
    /// </summary>
    private static string getLocaleCountry()
    {
        RegionInfo region = RegionInfo.CurrentRegion;
        string code = region.TwoLetterISORegionName;
        if (string.IsNullOrEmpty(code) || code == "IV")
            return EMPTY_CODE;
        return code;
    }
}
