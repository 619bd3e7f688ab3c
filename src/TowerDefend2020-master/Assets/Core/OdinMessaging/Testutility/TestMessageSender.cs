using UnityEngine;

public class TestMessageSender : MonoBehaviour 
{
	public void Update()
    {
        // Sends one message per Space press, with the fixed test values 5 and 13.355.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // send a message through the center Messaging system
            // must use the Instance for the MessagingSystem if that is the design of the solution
            // use SingletonMonobehaviour::Instance
            SingletonMonoBehaviour<MessagingSystem>.Instance.QueueMessage(new CustomMessage(5, 13.355f));
        }
    }
}
