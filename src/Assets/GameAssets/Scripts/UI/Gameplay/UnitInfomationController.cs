/*
 * An empty popup type that keeps BasePopup's show and hide unchanged.
 */
namespace Unit.Shared
{
	public class UnitInfomationController : BasePopup
	{
	}
}
