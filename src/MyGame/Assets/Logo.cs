using UnityEngine;

public class Logo : MonoBehaviour {
    public float delayTime;
    float countTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Fires "light" once every delayTime seconds; with delayTime 0 or less it fires every
        // frame.
        if (countTime >= delayTime)
        {
            countTime = 0;
            Animator myAnim = GetComponent<Animator>();
            myAnim.SetTrigger("light");
        }
        else
        {
            countTime += Time.deltaTime;
        }
	
	}
}
