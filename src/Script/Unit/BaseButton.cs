/*
 * Base for buttons; OnClick does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class BaseButton : MonoBehaviour
{
	public virtual void OnClick()
	{
	}
}
