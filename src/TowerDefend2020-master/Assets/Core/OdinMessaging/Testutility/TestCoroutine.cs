/*
 * Tests left-button presses and releases against this object's RectTransform as seen from the main
 * camera. A release inside calls OnClick, while a press or release outside calls the matching
 * outside handler; all three handlers are empty.
 */
using UnityEngine;

public class TestCoroutine : MonoBehaviour
{
    public virtual void Update()
    {
        UpdateHideIfClickedOutside();
    }

    void UpdateHideIfClickedOutside()
    {
        if (Input.GetMouseButtonDown(0) && gameObject.activeSelf == true)
        {
            // A press inside the rectangle does nothing; only a release inside counts as a click.
            if (RectTransformUtility.RectangleContainsScreenPoint(gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
            {
            }
            else
            {
                OnClickOutsideDown();
            }
        }

        if (Input.GetMouseButtonUp(0) && gameObject.activeSelf == true)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(gameObject.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
            {
                OnClick();
            }
            else
            {
                OnClickOutsideUp();
            }
        }
    }

    void OnClickOutsideUp()
    {

    }

    void OnClickOutsideDown()
    {

    }

    void OnClick()
    {

    }

}
