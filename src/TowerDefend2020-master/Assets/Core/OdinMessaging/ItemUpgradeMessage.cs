/*
 * Read-only message with an upgrade id, a level, and the position UpgradeController moves its
 * marker to.
 */
using UnityEngine;

public class ItemUpgradeMessage : BaseMessage
{
	public readonly int id;
	public readonly int level;
	public readonly Vector3 position;

	public ItemUpgradeMessage(int id, int level, Vector3 position)
	{
		this.id = id;
		this.level = level;
		this.position = position;
	}
}
