// Stand-in for NGUI's TweenColor: moves an object's colour from `from` to `to` over `duration`
// seconds, frame by frame with Time.deltaTime, then switches itself off. The colour is that of a
// UIWidget on the object if there is one, otherwise a SpriteRenderer's colour, otherwise the
// Renderer's material colour.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	float mElapsed;

	/// <summary>
	/// Starts a colour tween on the object (reusing its TweenColor if it has one) from its current
	/// colour to `color` over `duration` seconds. A duration of zero or less sets the colour at once.
	/// </summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null) tween = go.AddComponent<TweenColor>();
		tween.from = tween.currentColor;
		tween.to = color;
		tween.duration = duration;
		tween.mElapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f)
		{
			tween.currentColor = color;
			tween.enabled = false;
		}
		return tween;
	}

	/// <summary>The colour the tween drives (widget, sprite renderer or material colour).</summary>
	public Color currentColor
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.color;
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null) return sprite.color;
			Renderer ren = GetComponent<Renderer>();
			if (ren != null && ren.material != null) return ren.material.color;
			return Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) { widget.color = value; return; }
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null) { sprite.color = value; return; }
			Renderer ren = GetComponent<Renderer>();
			if (ren != null && ren.material != null) ren.material.color = value;
		}
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float f = (duration > 0f) ? Mathf.Clamp01(mElapsed / duration) : 1f;
		// Within a hundred-thousandth of a second of the end counts as the end, so that frames of
		// fixed length that add up to the duration finish it despite rounding.
		if (mElapsed >= duration - 1e-5f) f = 1f;
		currentColor = (f >= 1f) ? to : Color.Lerp(from, to, f);
		if (f >= 1f) enabled = false;
	}
}
