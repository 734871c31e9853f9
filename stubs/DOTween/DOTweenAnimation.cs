// Stand-in for DOTween's DOTweenAnimation component: one tween set up in the scene (id, duration, delay,
// ease, loops, the kind of target and its end value, an onComplete event). autoPlay ones start on Start;
// the *ById calls act on every DOTweenAnimation with that id on the same GameObject.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { Move, LocalMove, Scale, Color, Fade }

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType;
		public bool isIndependentUpdate;
		public bool autoPlay = true;
		public float endValueFloat;                 // Fade: the alpha of the Graphic (Image, Text) on this GameObject
		public Vector3 endValueV3;                  // Move, LocalMove, Scale
		public Color endValueColor = Color.white;   // Color: of the Graphic on this GameObject
		public UnityEvent onComplete = new UnityEvent();

		Tween tween; // made on first play, kept after it completes so it can restart or play backwards

		void Start() { if (autoPlay) DOPlay(); }

		Tween Create()
		{
			Tweener t;
			switch (animationType)
			{
				case DOTweenAnimationType.Move: t = transform.DOMove(endValueV3, duration); break;
				case DOTweenAnimationType.LocalMove: t = transform.DOLocalMove(endValueV3, duration); break;
				case DOTweenAnimationType.Scale: t = transform.DOScale(endValueV3, duration); break;
				case DOTweenAnimationType.Color: t = GetComponent<Graphic>().DOColor(endValueColor, duration); break;
				default: t = GetComponent<Graphic>().DOFade(endValueFloat, duration); break;
			}
			t.target = this;
			t.autoKill = false;
			return t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetUpdate(isIndependentUpdate).OnComplete(() => onComplete?.Invoke());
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
