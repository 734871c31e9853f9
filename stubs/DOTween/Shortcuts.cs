// Stand-in for DOTween's shortcut tweens (DG.Tweening.ShortcutExtensions) on transforms and UI graphics.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float L(float a, float b, float p) => a + (b - a) * p;
		static Vector3 L(Vector3 a, Vector3 b, float p) => new Vector3(L(a.x, b.x, p), L(a.y, b.y, p), L(a.z, b.z, p));
		static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f; // shortest way round

		public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 s = default;
			return Tweens.Make(t, duration, () => s = t.localScale, p => t.localScale = L(s, endValue, p));
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 s = default;
			return Tweens.Make(t, duration, () => s = t.localPosition, p => t.localPosition = L(s, endValue, p));
		}

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 s = default; Quaternion q = default;
			if (mode == RotateMode.LocalAxisAdd)
				return Tweens.Make(t, duration, () => q = t.localRotation, p => t.localRotation = q * Quaternion.Euler(endValue * p));
			// Every mode but LocalAxisAdd takes this shortest-way path, so FastBeyond360 and
			// WorldAxisAdd turn like Fast here, unlike DOTween, where the first can spin past 360
			// degrees and the second adds around world axes.
			return Tweens.Make(t, duration, () => s = t.eulerAngles,
				p => t.eulerAngles = new Vector3(s.x + Turn(s.x, endValue.x) * p, s.y + Turn(s.y, endValue.y) * p, s.z + Turn(s.z, endValue.z) * p));
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			float s = 0f;
			return Tweens.Make(g, duration, () => s = g.color.a, p => { Color c = g.color; c.a = L(s, endValue, p); g.color = c; });
		}

		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
		{
			Color s = default;
			return Tweens.Make(g, duration, () => s = g.color,
				p => g.color = new Color(L(s.r, endValue.r, p), L(s.g, endValue.g, p), L(s.b, endValue.b, p), L(s.a, endValue.a, p)));
		}
	}
}
