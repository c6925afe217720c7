// Stand-in for Firebase Cloud Messaging: the push service issues a new registration token to the
// first subscriber of TokenReceived, and the host (example/, tests/) delivers messages through
// Deliver, on the player's thread.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        static readonly object gate = new object();
        static EventHandler<TokenReceivedEventArgs> tokenReceived;
        static string token;

        // The first subscriber is handed a new token at once; later ones get none.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                bool first;
                lock (gate)
                {
                    tokenReceived += value;
                    first = token == null && value != null;
                    if (first)
                    {
                        token = Guid.NewGuid().ToString();
                    }
                }
                if (first)
                {
                    value(null, new TokenReceivedEventArgs(token));
                }
            }
            remove
            {
                lock (gate)
                {
                    tokenReceived -= value;
                }
            }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // Stand-in only: a push message arrives.
        public static void Deliver(FirebaseMessage message)
        {
            EventHandler<MessageReceivedEventArgs> handlers = MessageReceived;
            if (handlers != null)
            {
                handlers(null, new MessageReceivedEventArgs(message));
            }
        }

        // Stand-in only: forgets subscribers and the issued token (a run starts).
        public static void Reset()
        {
            lock (gate)
            {
                tokenReceived = null;
                MessageReceived = null;
                token = null;
            }
        }
    }

    public class FirebaseMessage
    {
        public FirebaseMessage()
        {
            Data = new Dictionary<string, string>();
        }

        public bool NotificationOpened { get; set; }

        public IDictionary<string, string> Data { get; set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }
}
