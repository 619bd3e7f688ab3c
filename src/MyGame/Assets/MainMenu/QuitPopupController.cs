/*
 * Quit popup with no behavior beyond BasePopup; UIManager and the Escape key toggle it.
 */
using UnityEngine;

namespace MainMenu {
public class QuitPopupController : BasePopup
{
}
}
