/*
 * Asset holding a four-part version number and formatting it as display text or a three-part
 * bundle version.
 */
using UnityEngine;

public class GameVersion : ScriptableObject
{
    public int major;
    public int minor;
    public int build;
    public int revision;

    public string FullText
    {
        get
        {
            return "Version: " + major + "." + minor + "." + build + " Build: " + revision;
        }
    }

    /// <summary>
    /// Leaves out revision: major 1, minor 2, build 3 gives "1.2.3".
    /// </summary>
    public string BundleVersion
    {
        get
        {
            return major + "." + minor + "." + build;
        }
    }
}
