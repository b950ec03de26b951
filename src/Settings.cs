/*
 * Holds the music, sound, notification and advertisement options, loads them from PlayerPrefs and
 * writes changes back at once. LoadFromPrefs is the only way to build an instance, since the
 * constructor is private; it first moves older unprefixed Music and Sound keys to
 * Settings-prefixed ones. Setters save and raise updated only on a real change. Advertisement
 * counts as off when the stored string equals an MD5 hex digest derived from the first run date.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class Settings
{
    public Action<Settings> updated;

    private bool music;
    private bool sound;
    private bool notifications;
    private DateTime firstRunDate;
    private string advReferenceString;
    private string advertisement;

    Settings() { }

    public static Settings LoadFromPrefs(DateTime firstAppRunDate)
    {
        // The old key overwrites any Settings.Music value, and deleting it makes this move happen
        // only once.
        if (PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Settings.Music", PlayerPrefs.GetInt("Music", 1));
            PlayerPrefs.DeleteKey("Music");
        }
        if (PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Settings.Sound", PlayerPrefs.GetInt("Sound", 1));
            PlayerPrefs.DeleteKey("Sound");
        }

        // Initializers go through the property setters; fields start false, so a true value
        // triggers PlayerPrefs.Save, but updated is still null and no event fires.
        Settings s = new Settings
        {
            firstRunDate = firstAppRunDate,
            Sound = (PlayerPrefs.GetInt("Settings.Sound", 1) == 1),
            Music = (PlayerPrefs.GetInt("Settings.Music", 1) == 1),
            Notifications = (PlayerPrefs.GetInt("Settings.Notifications", 1) == 1),
            advertisement = PlayerPrefs.GetString("Settings.Advertisement", string.Empty)
        };
        return s;
    }

    public bool Music
    {
        get { return music; }
        set
        {
            // Skipping equal values avoids needless writes and duplicate updated events.
            if (music != value)
            {
                music = value;
                PlayerPrefs.SetInt("Settings.Music", music ? 1 : 0);
                PlayerPrefs.Save();
                if (updated != null) updated(this);
            }
        }
    }


    public bool Sound
    {
        get { return sound; }
        set
        {
            if (sound != value)
            {
                sound = value;
                PlayerPrefs.SetInt("Settings.Sound", sound ? 1 : 0);
                PlayerPrefs.Save();
                if (updated != null) updated(this);
            }
        }
    }


    public bool Notifications
    {
        get { return notifications; }
        set
        {
            if (notifications != value)
            {
                notifications = value;
                PlayerPrefs.SetInt("Settings.Notifications", notifications ? 1 : 0);
                PlayerPrefs.Save();
                if (updated != null) updated(this);
            }
        }
    }

    /// <summary>
    /// Cached after first use; the digest depends on firstRunDate.ToString, whose format follows
    /// the current culture.
    /// </summary>
    string AdvReferenceString
    {
        get
        {
            if (String.IsNullOrEmpty(advReferenceString))
            {
                string shortStr = firstRunDate.ToString() + "advTurnOff";
                advReferenceString = GenerateMD5(shortStr);
            }
            return advReferenceString;
        }
    }

    public bool Advertisement
    {
        // Advertising stays on until the stored string matches the reference digest, so an empty
        // stored string means on.
        get { return (advertisement != AdvReferenceString); }
        set
        {
            // Only switching off is handled; setting true is ignored, so the stored off state is
            // never reverted here.
            if (!value && Advertisement)
            {
                advertisement = AdvReferenceString;
                PlayerPrefs.SetString("Settings.Advertisement", advertisement);
                PlayerPrefs.Save();
                Debug.Log("adv: " + advertisement);
                if (updated != null) updated(this);
            }
        }
    }

    /// <summary>
    /// Returns the 32-character uppercase hex form of the MD5 of the text's UTF-8 bytes.
    /// </summary>
    string GenerateMD5(string text)
    {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));

        // Отобразим хеш в формате шестнадцатеричной строки
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    public bool IsSilent
    {
        get { return (!Sound && !Music); }
    }
}
