/*
 * Shows a score of up to three digits using digit sprites. It hides leading digits, lays out the
 * visible digits left to right, and moves a helper transform so the number can be kept centered.
 */
using UnityEngine;

public class ScoreCountLabel : MonoBehaviour
{
    
    public Color color;
    public Sprite plusSprite;
    public Sprite[] numbersSprites;
    public int testVal;

    public SpriteRenderer single;
    public SpriteRenderer dec;
    public SpriteRenderer hundred;
    public SpriteRenderer plus;

    public Transform centerHelper;

    /// <summary>
    /// Tints all digit renderers and the plus sign with the configured color.
    /// </summary>
    public void Awake() {
        single.color = color;
        dec.color = color;
        hundred.color = color;
        plus.color = color;
    }

    /// <summary>
    /// Scores above 999 show as 999. For 305, hundred shows 3, dec moves to hundred's right edge
    /// and shows 0, and single follows dec and shows 5.
    /// </summary>
    public void SetScore(int score) {
        if (score > 999) {
            score = 999;
        }

        single.sprite = numbersSprites[score % 10];

        int hundCount = score / 100;
        if (hundCount == 0)
        {
            hundred.enabled = false;
            // With no hundreds, the tens digit takes the hundreds slot.
            dec.transform.position = hundred.transform.position;
        }
        else {
            hundred.enabled = true;
            hundred.sprite = numbersSprites[(score % 1000) / 100];
            Vector3 decPos = dec.transform.position;
            decPos.x = hundred.bounds.max.x;
            dec.transform.position = decPos;
        }

        int decCount = score / 10;
        if (decCount == 0)
        {
            dec.enabled = false;
            // A single-digit score moves the ones digit to the hundreds slot. Example: 7 shows
            // only "7" in the first slot.
            single.transform.position = hundred.transform.position;
        }
        else {
            dec.enabled = true;
            dec.sprite = numbersSprites[(score % 100) / 10];
            Vector3 singlePos = single.transform.position;
            singlePos.x = dec.bounds.max.x;
            single.transform.position = singlePos;
        }

        Centering();
    }

    /// <summary>
    /// Places the helper left of its origin by the width of the leading visible digits so the
    /// number stays centred.
    /// </summary>
    void Centering() {
        if (hundred.enabled)
        {
            centerHelper.localPosition = Vector3.left * (dec.bounds.size.x + hundred.bounds.size.x);
        }
        else if (dec.enabled)
        {
            centerHelper.localPosition = Vector3.left * (dec.bounds.size.x);
        }
        else
        {
            centerHelper.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Inspector context-menu action that displays testVal.
    /// </summary>
    [ContextMenu("Test val")]
    void TestVal() {
        SetScore(testVal);
    }
}
