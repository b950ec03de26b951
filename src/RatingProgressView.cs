/*
 * Shows a fractional rating as two filled images. The integer part picks the current sprite and
 * the next index picks the target sprite, and the fraction splits the width between them. A rise
 * in the integer part plays a short scale pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RatingProgressView : MonoBehaviour
{
	public float scaleTime = 0.5f;
	public float scaleRatio = 0.5f;

	public RectTransform rTransform;
	public Image currentRatingImage;
	public Image targetRatingImage;
	public AudioClip changeRatingSFX;
	public Sprite[] ratingSprites;

	private int currentRating = 0;

	/// <summary>
	/// Falls back to the current rating image's transform when no RectTransform was assigned.
	/// </summary>
	public RectTransform RectTransform	{
		get	{
			if (rTransform == null) {
				rTransform = currentRatingImage.rectTransform;
			}
			return rTransform;
		}
	}

	void Start() {
		currentRatingImage.type = Image.Type.Filled;
		currentRatingImage.fillMethod = Image.FillMethod.Horizontal;
		// Origin 1 fills from the right and origin 0 from the left, so the two fills meet at the
		// fraction boundary and together cover the width.
		currentRatingImage.fillOrigin = 1;
		targetRatingImage.type = Image.Type.Filled;
		targetRatingImage.fillMethod = Image.FillMethod.Horizontal;
		targetRatingImage.fillOrigin = 0;
	}

	public void UpdateValues(float ratingProgress) {
		// The cast truncates, so 2.7 gives index 2.
		int newRatingIndex = (int)ratingProgress;
		// Only a rise in the rating pulses; a drop just updates the stored value and sprites.
		if (currentRating < newRatingIndex) {
			// Stops any running pulse first, so a new pulse restarts from scale 1 instead of
			// overlapping the old one.
			StopAllCoroutines();
			StartCoroutine ("ChangeRating");
		}
		currentRating = newRatingIndex;

		// Clamping keeps both indices inside the sprite array, so at the top rating both images
		// use the last sprite.
		currentRatingImage.sprite = this.ratingSprites[Mathf.Clamp ((int)ratingProgress, 0, this.ratingSprites.Length - 1)];
		targetRatingImage.sprite = this.ratingSprites[Mathf.Clamp ((int)ratingProgress + 1, 0, this.ratingSprites.Length - 1)];
		// For 2.7 the current image uses sprite 2 filled to 0.3, and the target uses sprite 3
		// filled to 0.7.
		currentRatingImage.fillAmount = 1 - ratingProgress % 1;
		targetRatingImage.fillAmount = ratingProgress % 1;
	}

	IEnumerator ChangeRating() {
		float timer = 0;
		if (changeRatingSFX != null) {
			AudioSource.PlayClipAtPoint(changeRatingSFX, Vector3.zero);
		}
		while (true) {
			yield return new WaitForEndOfFrame();
			float progress = timer / scaleTime;
			// The sine goes 0→1→0 over scaleTime, so with the defaults the scale peaks at 1.5
			// halfway through.
			RectTransform.localScale = Vector3.one * (scaleRatio * Mathf.Sin (Mathf.PI * progress) + 1);
			// Unscaled time keeps the pulse running while Time.timeScale is 0.
			timer += Time.unscaledDeltaTime;
			if (timer >= scaleTime) {
				break;
			}
		}
		// The last frame can stop short of the end, so the scale is set back to exactly 1.
		RectTransform.localScale = Vector3.one;
	}
}
