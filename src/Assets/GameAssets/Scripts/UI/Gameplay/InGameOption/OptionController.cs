/*
 * Option popup that holds a reference to the pause button.
 */
namespace Gameplay
{
    public class OptionController : BasePopup
    {
        public ButtonPauseController pauseButton;
    }
}
