using UnityEngine;

public class TestTouch : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Unity calls this only when the mouse is pressed over this object's collider.
    /// </summary>
    public void OnMouseDown () {
        Debug.Log(9999999999999999999);
    }


}
