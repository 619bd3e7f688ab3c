/*
 * Cycles the line renderer through myMaterial on a timer, one material every animSpeed seconds,
 * wrapping back to the first.
 */
using UnityEngine;

public class LineRender : MonoBehaviour
{
    public LineRenderer myLineRenderer;
    public Material[] myMaterial;
    public float animSpeed;
    int i;
    // Start is called before the first frame update
    void Start()
    {
        myLineRenderer.sortingLayerName = "bullet";
        InvokeRepeating("ChangeTexture", 0, animSpeed);
    }

    private void ChangeTexture() {

        myLineRenderer.material = myMaterial[i];
        i++;

        // With three materials, i runs 0, 1, 2 and then wraps to 0.
        if(i == myMaterial.Length) {
            i = 0;
        }
    }
}
