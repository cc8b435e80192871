/*
 * Turns a JSON string into an RWSwithcerData, filling bundleId and loopCount and copying several
 * optional string fields straight into PlayerPrefs. Any exception makes it return null, which
 * RZ_RateLoader treats as a failed load and retries. Fields absent from the JSON leave the
 * defaults and existing preferences as they were.
 */
using UnityEngine;

public class RZ_JSONParser
{
    public static RWSwithcerData JSONParse(string jsonString)
    {
        RWSwithcerData data = new RWSwithcerData();
		try
		{
           
            var json = new JSONObject(jsonString, -2 ,false, false);

            if (json.HasField("BundleId"))
                data.bundleId = json["BundleId"].str;

            if (json.HasField("loopCount"))
                data.loopCount = (int)json["loopCount"].i;

            // updateDate is stored under FF2soonDate, with no slash, while A_discountLevel2
            // further down is stored under FF2/discountLevel2.
            if (json.HasField("updateDate"))
                PlayerPrefs.SetString("FF2soonDate", json["updateDate"].str);

            if (json.HasField("discount"))
                PlayerPrefs.SetString("FF2/discount", json["discount"].str);

            if (json.HasField("crossStart"))
                PlayerPrefs.SetString("FF2/crossStart", json["crossStart"].str);

            if (json.HasField("crossMap"))
                PlayerPrefs.SetString("FF2/crossMap", json["crossMap"].str);

            if (json.HasField("abcLanguages"))
                PlayerPrefs.SetString("FF2/abcLanguages", json["abcLanguages"].str);

            if (json.HasField("abc_boxLanguages"))
                PlayerPrefs.SetString("FF2/abc_boxLanguages", json["abc_boxLanguages"].str);

            if (json.HasField("alternativeCross"))
                PlayerPrefs.SetString("FF2/alternativeCross", json["alternativeCross"].str);

            if(json.HasField("A_discountLevel2"))
                PlayerPrefs.SetString("FF2/discountLevel2", json["A_discountLevel2"].str);
            
		}
		catch
		{
			// Preferences written before the exception remain saved even though null is returned.
			return null;
		}

		return data;
	}
}
