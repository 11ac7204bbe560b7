/*
 * Loads the country table and works out the player's country and continent. SetData reads the
 * "Content" text resource, decrypts it, parses it into rootCountry and then calls GetGeoDetail.
 * GetGeoDetail fills countryDetail from storage, or from one network request, and then maps its
 * countryCode onto a name and a continent from that table. GetCountryNameByCountryCode needs
 * SetData to have run first.
 */
using AlneZo;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CountryModel
{
    internal static GeoJson countryDetail = new GeoJson();
    internal static RootCountryObject rootCountry = new RootCountryObject();
    internal static void SetData()
    {
        // Read File
        TextAsset file = Resources.Load("Content") as TextAsset;
        string Data = PhoenixSecurity.Decrypt(file.text, PhoenixSecurityKeys.locationKey);
        // JsonUtility cannot read a bare array at the top level, so the text is wrapped as the
        // value of a Data field to match RootCountryObject.
        Data = "{ \"Data\": " + Data + "}";
        rootCountry = JsonUtility.FromJson<RootCountryObject>(Data);

        GetGeoDetail();
    }

    public static void GetGeoDetail()
    {
        // Detail is fetched only while its @as field is unset, so once a stored or fetched detail
        // fills that field, later calls skip this part.
        if (countryDetail.@as == null)
        {
            string storedDetail = DatabaseScript.GetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KCountryDetail, string.Empty);
            if (storedDetail != string.Empty)
            {
                // Stored detail covers the case where there is no internet connection
                countryDetail = JsonUtility.FromJson<GeoJson>(storedDetail);
            }
            else
            {
                // When offline, the names are set to empty, and the next call tries storage and
                // then the network again.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // A blocking request; an answer is saved whole, while a failed request (an empty
                    // body) keeps the detail as it was and nothing is saved, so a later call asks again.
                    string GeoData = HttpScript.Instance.Get(WordleDetectiveTag.wordleDetective_CountryDetail);
                    if (GeoData != string.Empty)
                    {
                        countryDetail = JsonUtility.FromJson<GeoJson>(GeoData);

                        DatabaseScript.SetDataWithoutKey(PhoenixDatabaseKey.DatabaseKey.KCountryDetail, GeoData, true);
                    }
                }
                else
                {
                    countryDetail.continent = string.Empty;
                    countryDetail.country = string.Empty;
                }
                
            }
            
        }

        // Before SetData has filled rootCountry, no lookup happens and the names are left as they
        // are.
        if (rootCountry.Data != null)
        {
            
            if (countryDetail.countryCode != null)
            { 
                // Codes are compared without regard to case, so "ab" matches iso_2 "AB". When
                // several rows match, the first one wins.
                List<RootCountryObject.CountryData> findCountry = rootCountry.Data.Where(a => a.iso_2.ToUpper() == countryDetail.countryCode.ToUpper()).ToList();

                if (findCountry.Count > 0)
                {
                    countryDetail.continent = findCountry.ToList().First().continent;
                    countryDetail.country = findCountry.ToList().First().name_en;
                }
                else
                {
                    countryDetail.continent = string.Empty;
                    countryDetail.country = string.Empty;

                }
            }
            else
            {
                // Edge case unable to retrieve data to geoJson
                countryDetail.continent = string.Empty;
                countryDetail.country = string.Empty;
            }
        }
    }

    /// <summary>
    /// Requires rootCountry.Data to be filled by SetData. An unknown code returns an empty string.
    /// </summary>
    internal static string GetCountryNameByCountryCode(string countryCode)
    {
        string country = string.Empty;
        List<RootCountryObject.CountryData> findCountry = rootCountry.Data.Where(a => a.iso_2.ToUpper() == countryCode.ToUpper()).ToList();

        if (findCountry.Count > 0)
        {
            country = findCountry.ToList().First().name_en;
        }
        else
        {
            country = string.Empty;

        }

        return country;
    }
}
