/*
 * Queues messages and delivers them in Update, in queue order, to every handler attached for the
 * message's exact runtime type. A listener for a base type therefore receives no subclass
 * messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate bool MessageHandlerDelegate(BaseMessage message);

public class MessagingSystem : SingletonMonoBehaviour<MessagingSystem>
{
	Dictionary<Type, List<MessageHandlerDelegate>> listeners = new Dictionary<Type, List<MessageHandlerDelegate>>();
	Queue<BaseMessage> messageQueue = new Queue<BaseMessage>();

	public void AttachListener(Type type, MessageHandlerDelegate handler)
	{
		if (!listeners.ContainsKey(type))
		{
			listeners.Add(type, new List<MessageHandlerDelegate>());
		}
		listeners[type].Add(handler);
	}

	public void QueueMessage(BaseMessage message)
	{
		messageQueue.Enqueue(message);
	}

	void Update()
	{
		// A message queued by a handler is delivered in this same loop, and the handlers' bool
		// results are ignored.
		while (messageQueue.Count > 0)
		{
			BaseMessage message = messageQueue.Dequeue();
			if (listeners.ContainsKey(message.GetType()))
			{
				foreach (MessageHandlerDelegate handler in listeners[message.GetType()].ToArray())
				{
					handler(message);
				}
			}
		}
	}
}
