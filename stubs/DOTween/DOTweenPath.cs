// Stand-in for DOTween Pro's DOTweenPath (DG.Tweening): a component that moves its object along the waypoints set in the inspector.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public float duration = 1f;
		public PathType pathType = PathType.CatmullRom;
		public PathMode pathMode = PathMode.Full3D;
		public List<Vector3> wps = new List<Vector3>();
		public UnityEvent onComplete = new UnityEvent();

		bool placed;
		Vector3 origin;

		void Start()
		{
			if (!placed)
				DORestart();
		}

		// Back to where the path starts, and along it again.
		public void DORestart()
		{
			if (!placed)
			{
				origin = transform.position;
				placed = true;
			}
			transform.DOKill();
			transform.position = origin;
			transform.DOPath(wps.ToArray(), duration, pathType, pathMode, 10, null).SetEase(Ease.Linear).OnComplete(() => onComplete.Invoke());
		}
	}
}
