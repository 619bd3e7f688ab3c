/// <summary>
/// Empty base for messages; MessagingSystem routes each one by its exact runtime type.
/// </summary>
public class BaseMessage
{
}
