/*
 * One registry per closed generic type, reached through Instance, with at most one
 * MessageHandler<T> for each name. Keys are the string form of T, then "@", then the name. Publish
 * calls the handler registered under that key with the given object.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR
{
    public class MessageAggregator<T>
    {
        public static readonly MessageAggregator<T> Instance = new MessageAggregator<T>();
        private readonly Dictionary<string, MessageHandler<T>> _messages = new Dictionary<string, MessageHandler<T>>();

        private MessageAggregator()
        {
        }

        public void Subscribe(string name, MessageHandler<T> handler)
        {
            var key = typeof(T).ToString()+"@"+name;
            // Only the first handler for a name is kept; later Subscribe calls with the same name
            // are ignored.
            if (!_messages.ContainsKey(key)) _messages.Add(key, handler);
        }


        public void UnSubscribe(string name, MessageHandler<T> handler)
        {
            var key = typeof(T).ToString() + "@" + name;
            // Removal goes by name only. The handler argument is not compared, so any call with
            // the name removes whatever is registered.
            if (_messages.ContainsKey(key)) _messages.Remove(key);
        }


        public void Publish(string name,object obj)
        {
            var key = typeof(T).ToString() + "@" + name;
            // Nothing happens when no handler is registered under the name or the stored handler
            // is null.
            if (_messages.ContainsKey(key) && _messages[key] != null)
            {
                _messages[key](obj);
            }
        }
    }
}
