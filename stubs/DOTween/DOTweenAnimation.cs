// Stand-in for DOTween's DOTweenAnimation component: one tween set up in the scene (id, duration, the kind
// of target, Scale or Fade, and its end value, an onComplete event). autoPlay ones start on Start;
// the *ById calls act on every DOTweenAnimation with that id on the same GameObject.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { Scale, Fade }

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public float duration = 1f;
		public bool isIndependentUpdate;
		public bool autoPlay = true;
		public float endValueFloat;                 // Fade: the alpha of the Graphic (Image, Text) on this GameObject
		public Vector3 endValueV3;                  // Scale
		public UnityEvent onComplete = new UnityEvent();

		Tween tween; // made on first play, kept after it completes so it can restart or play backwards

		void Start() { if (autoPlay) DOPlay(); }

		Tween Create()
		{
			Tweener t = animationType == DOTweenAnimationType.Scale ? transform.DOScale(endValueV3, duration) : GetComponent<Graphic>().DOFade(endValueFloat, duration);
			t.target = this;
			t.autoKill = false;
			return t.SetUpdate(isIndependentUpdate).OnComplete(() => onComplete?.Invoke());
		}

		bool Live => tween != null && !tween.killed;

		public void DOPlay()
		{
			if (!Live) tween = Create();
			else tween.paused = tween.backwards = false;
		}

		public void DORestart()
		{
			if (!Live) tween = Create();
			else tween.Restart();
		}

		public void DOPlayBackwards()
		{
			if (!Live) return;
			tween.backwards = true;
			tween.paused = tween.complete = false;
		}

		public void DOPlayById(string id) => ForEach(a => a.id == id, a => a.DOPlay());
		public void DORestartById(string id) => ForEach(a => a.id == id, a => a.DORestart());

		public void DOTogglePause() => ForEach(a => a.Live, a => a.tween.paused = !a.tween.paused);

		public void DOKill(bool complete = false) => ForEach(a => a.tween != null, a =>
		{
			Tween t = a.tween;
			a.tween = null;
			t.Kill(complete);
		});

		void ForEach(Func<DOTweenAnimation, bool> which, Action<DOTweenAnimation> act)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (which(a)) act(a);
		}
	}
}
