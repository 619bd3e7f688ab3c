/*
 * Credit popup with no behavior beyond BasePopup; UIManager shows and hides it.
 */
using UnityEngine;

namespace MainMenu
{
    public class CreditController : BasePopup
    {

    }
}
