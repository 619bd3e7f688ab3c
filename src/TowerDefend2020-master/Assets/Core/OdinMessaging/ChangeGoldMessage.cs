/// <summary>
/// A message carrying one gold amount in its single field.
/// </summary>
public class ChangeGoldMessage : BaseMessage
{
	public int gold;
}
