/*
 * Replays a DOTween path every time the object is enabled and clears the trail once the path
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class Director : MonoBehaviour
{
	public TrailRenderer t;
	public DOTweenPath myPath;

	void Start()
	{
		t.sortingLayerName = "tower n enemy";
	}

	public void OnComplete()
	{
		t.Clear();
	}

	void OnEnable()
	{
		myPath.DORestart();
	}
}
