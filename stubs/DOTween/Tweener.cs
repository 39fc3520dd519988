// Stand-in for DOTween's Tweener: nothing is animated; the end value is applied once the duration has passed, then OnComplete runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		readonly Transform target;
		readonly float duration;
		readonly Action applyEnd;
		Action onComplete;
		float elapsed;
		bool playing;

		internal Tweener(Transform target, float duration, Action applyEnd)
		{
			this.target = target;
			this.duration = duration;
			this.applyEnd = applyEnd;
			Play();
		}

		public bool IsPlaying()
		{
			return playing;
		}

		public Tweener OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		/// <summary>
		/// DOTween rewinds the target to its start values on Restart, but here only the timer
		/// resets, so an end value already applied stays.
		/// </summary>
		public void Restart()
		{
			elapsed = 0f;
			Play();
		}

		void Play()
		{
			playing = true;
			TweenRunner.Add(this);
		}

		internal bool Step(float deltaTime)
		{
			if (!playing) return false;
			if (target == null)
			{
				playing = false;
				return false;
			}
			elapsed += deltaTime;
			if (elapsed < duration) return true;
			playing = false;
			applyEnd();
			if (onComplete != null) onComplete();
			return playing;
		}
	}

	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			if (instance == null)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<TweenRunner>();
			}
			if (!tweens.Contains(tween)) tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tweener tween in tweens.ToArray())
			{
				if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
			}
		}
	}
}
