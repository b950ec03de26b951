/*
 * Asset that maps ball types to prefabs; GetPrefab returns the first entry with the requested
 * type, or null when none matches, so later duplicate entries are never used.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallPrefabsConfig : ScriptableObject
{
    public List<BallPrefabConfig> prefabs;

    public Ball GetPrefab(BallType ballType)
    {
        foreach (var prefab in prefabs)
        {
            if(prefab.ballType == ballType)
            {
                return prefab.prefab;
            }
        }
        return null;
    }
}

[System.Serializable]
public class BallPrefabConfig
{
    public BallType ballType;
    public Ball prefab;
}
