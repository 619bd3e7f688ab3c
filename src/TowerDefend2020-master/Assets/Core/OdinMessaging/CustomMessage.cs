/*
 * Immutable message payload holding one int and one float, fixed by the constructor.
 */
using UnityEngine;

public class CustomMessage : BaseMessage
{
    public readonly int _intValue;
    public readonly float _floatValue;

    public CustomMessage(int intVal, float floatVal)
    {
        _intValue = intVal;
        _floatValue = floatVal;
    }
}
