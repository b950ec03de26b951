/*
 * Editor-time pass, run from the component's context menu, that rebuilds the digit layout of every
 * ScoreCountLabel found anywhere under the listed objects. For each label it resets the child
 * digit scales, clones the dec digit into a new "hundred" digit, and lays out the three digits
 * left to right at x 0, 0.5 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class FixEffect : MonoBehaviour {

    public List<GameObject> gameObjects;


    [ContextMenu("FixEffects")]
    public void FixEffects() {

        foreach (var go in gameObjects) {

            //Try Find label
            ScoreCountLabel[] labels = go.GetComponentsInChildren<ScoreCountLabel>();
            foreach (var label in labels) {


                // Scales are reset before the clone is taken, so the copy made below also starts
                // at unit scale.
                label.plus.transform.localScale = Vector3.one;
                label.single.transform.localScale = Vector3.one;
                label.dec.transform.localScale = Vector3.one;
                label.centerHelper.transform.localScale = Vector3.one;


                var hundred = Instantiate(label.dec);

                hundred.gameObject.name = "hundred";
                // The clone is placed under dec's parent so that it shares the same local space as
                // the other digits.
                hundred.transform.SetParent(label.dec.transform.parent);
                hundred.transform.localScale = Vector3.one;
                // The y and z of single are reused for every digit so that all three stay on one
                // line and only x differs.
                hundred.transform.localPosition = new Vector3(0,label.single.transform.localPosition.y,label.single.transform.localPosition.z); 

                label.dec.transform.localPosition = new Vector3(.5f, label.single.transform.localPosition.y, label.single.transform.localPosition.z);
                label.single.transform.localPosition = new Vector3(1f, label.single.transform.localPosition.y, label.single.transform.localPosition.z);
                label.hundred = hundred;
            
            
            }
        
        }
    }
}
