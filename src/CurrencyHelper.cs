using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Currency symbols for store prices that come with an ISO 4217 code only (Android billing).
/// </summary>
public static class CurrencyHelper
{
    private static Dictionary<string, string> symbols;

    /// <summary>
    /// For example "KRW" gives "₩" and "EUR" gives "€". A code no known region uses comes back
    /// unchanged, so the price still shows its currency.
    /// </summary>
    public static string GetCurrencySymbol(string currencyCode)
    {
        if (string.IsNullOrEmpty(currencyCode))
            return string.Empty;

        if (symbols == null)
            symbols = collectSymbols();

        string symbol;
        if (symbols.TryGetValue(currencyCode.ToUpperInvariant(), out symbol))
            return symbol;
        return currencyCode;
    }

    /// <summary>
    /// Built once from the regions the system knows; the first region found for a code gives its
    /// symbol.
    /// </summary>
    private static Dictionary<string, string> collectSymbols()
    {
        var result = new Dictionary<string, string>();
        foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            if (culture.LCID == CultureInfo.InvariantCulture.LCID)
                continue;

            RegionInfo region = new RegionInfo(culture.Name);
            if (!result.ContainsKey(region.ISOCurrencySymbol))
                result.Add(region.ISOCurrencySymbol, region.CurrencySymbol);
        }
        return result;
    }
}
