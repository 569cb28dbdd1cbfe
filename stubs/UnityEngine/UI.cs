// Stand-in for the Unity engine: the uGUI pieces the game uses (Graphic, Text, Image) with CrossFadeAlpha kept as state.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		float fadeFrom = 1, fadeTo = 1, fadeStart, fadeTime;
		bool fadeUnscaled;
		// The alpha reaches the target once the duration has passed.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = Alpha();
			fadeTo = alpha;
			fadeUnscaled = ignoreTimeScale;
			fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
			fadeTime = duration;
		}
		internal float Alpha()
		{
			float t = (fadeUnscaled ? Time.unscaledTime : Time.time) - fadeStart;
			return fadeTime <= 0 || t >= fadeTime ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, t / fadeTime);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
