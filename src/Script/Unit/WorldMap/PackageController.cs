/*
 * Popup type for packages; Close does nothing, and everything else comes from BasePopup.
 */
using UnityEngine;

namespace WorldMap
{
	public class PackageController : BasePopup
{
	public void Close()
	{
	}
}
}
