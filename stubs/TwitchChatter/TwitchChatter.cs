// Stand-in for the TwitchChatter asset: a chat client whose lines come from the host (TwitchChatClient.Receive) instead of the network.
using System.Collections.Generic;
using UnityEngine;

namespace TwitchChatter
{
    public struct TwitchChatMessage
    {
        public string userName;
        public string chatMessagePlainText;
    }

    public delegate void TwitchChatListener(ref TwitchChatMessage message);

    public class TwitchChatClient : MonoBehaviour
    {
        private static readonly List<TwitchChatClient> joinedClients = new List<TwitchChatClient>();
        private readonly List<TwitchChatListener> listeners = new List<TwitchChatListener>();

        public GameObject chatWindow;
        public GameObject gameplayWindow;

        public string Channel { get; private set; }

        public void JoinChannel(string channelName)
        {
            Channel = channelName;
            if (!joinedClients.Contains(this))
                joinedClients.Add(this);
        }

        /// <summary>
        /// A listener already added is not added twice.
        /// </summary>
        public void AddChatListener(TwitchChatListener listener)
        {
            if (!listeners.Contains(listener))
                listeners.Add(listener);
        }

        /// <summary>
        /// Delivers one chat line to the listeners of every client that has joined a channel.
        /// </summary>
        public static void Receive(string userName, string text)
        {
            foreach (TwitchChatClient client in joinedClients.ToArray())
            {
                foreach (TwitchChatListener listener in client.listeners.ToArray())
                {
                    TwitchChatMessage message = new TwitchChatMessage { userName = userName, chatMessagePlainText = text };
                    listener(ref message);
                }
            }
        }

        private void OnDestroy()
        {
            joinedClients.Remove(this);
        }
    }
}
