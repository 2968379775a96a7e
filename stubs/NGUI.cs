// Stand-in for NGUI, an asset-store UI package: only the widgets and members the game calls. Nothing
// is drawn; panels, labels and sliders keep their values and tweens move their transforms.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float panelAlpha = 1f;

	public float alpha
	{
		get { return panelAlpha; }
		set { panelAlpha = System.Math.Clamp(value, 0f, 1f); }
	}
}

public class UISlider : MonoBehaviour
{
	float sliderValue;

	public float value
	{
		get { return sliderValue; }
		set { sliderValue = System.Math.Clamp(value, 0f, 1f); }
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
}

// Moves from 'from' to 'to' (Play) or back (PlayReverse) over duration, after delay.
public abstract class UITweener : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public float delay;
	float factor;
	float direction;
	float waited;

	public void Play() { Begin(1f); }
	public void PlayReverse() { Begin(-1f); }

	void Begin(float newDirection)
	{
		direction = newDirection;
		waited = 0f;
	}

	protected void Update()
	{
		if(direction == 0f)
			return;
		waited += Time.deltaTime;
		if(waited < delay)
			return;
		factor = System.Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
		Apply(Vector3.Lerp(from, to, factor));
		if(factor == 0f || factor == 1f)
			direction = 0f;
	}

	protected abstract void Apply(Vector3 value);
}

public class TweenPosition : UITweener
{
	protected override void Apply(Vector3 value) { transform.localPosition = value; }
}

public class TweenScale : UITweener
{
	protected override void Apply(Vector3 value) { transform.localScale = value; }
}

// Springs its object's localPosition to target, then disables itself.
public class SpringPanel : MonoBehaviour
{
	public static SpringPanel instance;
	public Vector3 target;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, 10f * Time.deltaTime);
		Vector3 left = target - transform.localPosition;
		if(left.x * left.x + left.y * left.y + left.z * left.z < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}
