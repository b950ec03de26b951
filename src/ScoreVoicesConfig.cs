/*
 * Picks a random voice clip for a combo score from the first configured threshold the score
 * reaches. Entries are checked in list order and score starts at 0, so a combo score of 0 or less
 * gets no clip, and list order decides which threshold wins when several are reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreVoicesConfig : ScriptableObject {

    public List<ScoreVoiceConfig> scoreVoices;

    public AudioClip GetVoiceByScores(int comboScore)
    {
        var score = 0;
        foreach (var item in scoreVoices)
        {
            if (score < comboScore && comboScore >= item.score)
            {
                score = item.score;
                return item.sounds[UnityEngine.Random.Range(0, item.sounds.Length)];
            }
        }
        return null;
    }
}

[System.Serializable]
public class ScoreVoiceConfig
{
    public int score;
    public AudioClip[] sounds;
}
