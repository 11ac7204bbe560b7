using System;
using UnityEngine.Purchasing;

/// <summary>
/// The geo-IP lookup's answer; field names match its JSON.
/// </summary>
[Serializable]
public class GeoJson
{
    public string @as;
    public string continent;
    public string country;
    public string countryCode;
}

/// <summary>
/// The country list of the "Content" resource, wrapped as { "Data": [...] }.
/// </summary>
[Serializable]
public class RootCountryObject
{
    public CountryData[] Data;

    [Serializable]
    public class CountryData
    {
        public string iso_2;
        public string continent;
        public string name_en;
    }
}

public class IAPDetails
{
    public PhoenixIAPModel.TypePurchase Type;
    public int CoinIndex;
    public string ProductId;
    public string TotalCoins;
    public string Android_ProductId;
    public ProductType Android_ProductType;
    public string iOS_ProductId;
    public ProductType iOS_ProductType;
}
