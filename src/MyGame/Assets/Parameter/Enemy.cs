/*
 * A value type carrying only an integer enemy id.
 */
namespace Parameter
{
	public struct Enemy
	{
		public int id;
	}
}
