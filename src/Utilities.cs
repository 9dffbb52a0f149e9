using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Utilities
{
    static Sprite[] allSprites;

    public static void Log(string msg)
    {
        bool isLoggingEnabled = false;
#if UNITY_EDITOR
        isLoggingEnabled = true; // Log info only for editor debugging        
#elif DEBUG_BSL
        isLoggingEnabled = true;
#endif
        if (isLoggingEnabled)
        {
            Debug.Log(msg);
        }
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }

    public static void LogWarning(string msg)
    {
        Debug.LogWarning(msg);
    }

    public static void LogException(Exception exp)
    {
        Debug.LogException(exp);
    }

    public static bool IsDevice()
    {
        bool isDev = false;
#if UNITY_EDITOR
        isDev = true;
#elif UNITY_STANDALONE
        isDev = true;
#elif (UNITY_ANDROID || UNITY_IPHONE)
            isDev = true;
#endif
        return isDev;
    }

    public static void LoadHUDImages()
    {
        string resPath = GetResourcesFolder();
        allSprites = Resources.LoadAll<Sprite>(resPath + "HudImages");
        Log("respath " + resPath);
    }

    public static Sprite GetSpriteByName(string name)
    {
        for (int i = 0; i < allSprites.Length; i++)
        {
            if (allSprites[i].name == name)
            {
                return allSprites[i];
            }
        }

        return null;

    }
    public static bool GetPreferenceAsBool(string component, bool componentBool)
    {
        if (PlayerPrefs.HasKey(component))
        {
            if (PlayerPrefs.GetInt(component) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return componentBool;
    }

    public static void SetPreferenceAsBool(string component, bool componentValue)
    {
        if (componentValue == true)
        {
            PlayerPrefs.SetInt(component, 1);
        }
        else
        {
            PlayerPrefs.SetInt(component, 0);
        }
        PlayerPrefs.Save();
    }

    public static string GetPreferenceAsString(string component, string componentString)
    {
        if (PlayerPrefs.HasKey(component))
        {
            return PlayerPrefs.GetString(component);
        }
        return componentString;
    }

    public static void SetPreferenceAsString(string component, string componentString)
    {
        PlayerPrefs.SetString(component, componentString);
        PlayerPrefs.Save();
    }

    public static int GetPreferenceAsInt(string component)
    {
        if (PlayerPrefs.HasKey(component))
        {
            return (PlayerPrefs.GetInt(component));
        }
        return 0;

    }

    public static void SetPreferenceAsLong(string component, ulong componentValue)
    {
        PlayerPrefs.SetString(component, componentValue.ToString());
        PlayerPrefs.Save();
    }

    public static ulong GetPreferenceAsLong(string component)
    {
        if (PlayerPrefs.HasKey(component))
        {
            ulong num = 0;
            string str = PlayerPrefs.GetString(component);
            if (ulong.TryParse(str, out num))
            {
                return num;
            }
        }
        return 0;
    }


    public static void SetPreferenceAsInt(string component, int componentValue)
    {
        PlayerPrefs.SetInt(component, componentValue);
        PlayerPrefs.Save();
    }

    public static void DeletePreference(string component)
    {
        try
        {
            PlayerPrefs.DeleteKey(component);
        }
        catch (System.Exception ex)
        {
            LogException(ex);
        }
    }

    public static int UnixTimeNow(int plusSeconds = 0)
    {
        return (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds + plusSeconds;

    }

    public static string GetStringWithOutChar(string input, string replace, string with = "")
    {
        return input.Replace(replace, with);
    }

    public static System.DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        System.DateTime dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp);
        return dtDateTime;
    }

    public static int DaysBetween(System.DateTime d1, System.DateTime d2)
    {
        System.DateTime date1 = new System.DateTime(d1.Year, d1.Month, d1.Day);

        System.DateTime date2 = new System.DateTime(d2.Year, d2.Month, d2.Day);

        return (int)(date2.Subtract(date1).TotalDays);
    }

    public static string GetResourcesFolder()
    {
        return "xhdpi/";
    }

    public static bool IsSpriteValid(Image image)
    {
        if (image.IsActive())
        {
            return true;
        }
        return false;
    }

    public static string UppercaseFirst(string s)
    {
        // Check for empty string.
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        // Return char and concat substring.
        char[] a = s.ToCharArray();
        a[0] = char.ToUpper(a[0]);
        return new string(a);
    }
}
