/*
 * Registers with the MessagingSystem singleton at Start for CustomMessage and logs both payload
 * values whenever one is delivered.
 */
using System;
using UnityEngine;

public class TestMessageListener : MonoBehaviour
{
    void Start()
    {
        SingletonMonoBehaviour<MessagingSystem>.Instance.AttachListener(typeof(CustomMessage), HandleMyCustomMessage);
    }

    private bool HandleMyCustomMessage(BaseMessage msg)
    {
        // The cast relies on this handler being attached only for CustomMessage.
        var customMsg = msg as CustomMessage;
        Debug.Log(String.Format("Got the message! {0}, {1}", customMsg._intValue, customMsg._floatValue));

        // return true to indicate success
        return true;
    }
}
