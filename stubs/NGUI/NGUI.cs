// Stand-in for NGUI's widgets: a label, a slider and a sprite, each printing what a player sees
// of it at the end of a frame in which that changed, and an alpha tween whose value moves
// between its two ends over its duration.
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	string shown;

	internal virtual string look { get { return null; } }

	protected void LateUpdate()
	{
		string now = look;
		if (now != shown) Engine.Log(name + " " + now);
		shown = now;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	internal override string look { get { return "text \"" + text + "\""; } }
}

public class UISlider : UIWidget
{
	public float value = 1;
	internal override string look { get { return "value " + value.ToString("0.00", CultureInfo.InvariantCulture); } }
}

public class UISprite : UIWidget
{
	public Color color = new Color(1, 1, 1, 1);
	internal override string look { get { return "color " + color; } }
}

// Plays forward from the start, as one added with AddComponent does.
public class TweenAlpha : MonoBehaviour
{
	public float from = 1, to = 1, duration = 1;
	float factor;
	int direction = 1;

	public float value { get { return from + (to - from) * factor; } }

	public void PlayForward() { direction = 1; }
	public void PlayReverse() { direction = -1; }

	void Update() { factor = Mathf.Clamp(factor + direction * Time.deltaTime / duration, 0, 1); }
}
