// Stand-in for Firebase Cloud Messaging: it issues a new registration token to the first
// subscriber of TokenReceived, and the host (example/, tests/) delivers push messages through
// Deliver. Used from the player's thread only.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        static EventHandler<TokenReceivedEventArgs> tokenReceived;
        static string token;

        // The first subscriber is handed a new token at once; later ones get none.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                if (token == null && value != null)
                {
                    token = Guid.NewGuid().ToString();
                    value(null, new TokenReceivedEventArgs(token));
                }
            }
            remove
            {
                tokenReceived -= value;
            }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // Stand-in only: a push message arrives.
        public static void Deliver(FirebaseMessage message)
        {
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }

        // Stand-in only: forgets subscribers and the issued token, as when a run starts.
        public static void Reset()
        {
            tokenReceived = null;
            MessageReceived = null;
            token = null;
        }
    }

    public class FirebaseMessage
    {
        public bool NotificationOpened { get; set; }

        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }
}
