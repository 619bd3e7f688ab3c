/*
 * Keeps one cloud transition object alive across scene loads, destroying later duplicates, and
 * plays its close or open animation; isCLosing lets menu buttons ignore clicks while the clouds
 * close.
 */
using UnityEngine;

public class ChangeSceneEffect : SingletonMonoBehaviour<ChangeSceneEffect>
{
    public Animator myAnim;
    public bool isCLosing;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(SingletonMonoBehaviour<ChangeSceneEffect>.Instance.gameObject);	
		if (SingletonMonoBehaviour<ChangeSceneEffect>.Instance.gameObject.GetInstanceID() != gameObject.GetInstanceID())
		{
			Destroy(gameObject);
			return;
		}


    }

    public void CloseCloud()
    {
        isCLosing = true;
        myAnim.Play("close");
    }

    public void OpenCloud()
    {
        isCLosing = false;
        myAnim.Play("open");
	}
}
