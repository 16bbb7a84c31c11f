// Stand-in for the Parse client (parse 1.7.0): the device licence server. It is a licence server's
// stand-in, so it always refuses: every call that would reach the server fails.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseClient
    {
        /// <summary>
        /// Ignores both arguments in this stub, unlike Parse, which keeps them for later server
        /// calls.
        /// </summary>
        public static void Initialize(string applicationId, string dotnetKey)
        {
        }

        internal static Task<T> Refuse<T>()
        {
            return Task.FromException<T>(new InvalidOperationException("The licence server refused the call."));
        }
    }

    public class ParseUser : ParseObject
    {
        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return ParseClient.Refuse<ParseUser>();
        }
    }

    public class ParseObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>();
        }

        public T Get<T>(string key)
        {
            return (T)values[key];
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        /// <summary>
        /// Adds no constraint here, unlike Parse, whose query then matches only objects with that
        /// key and value.
        /// </summary>
        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            return this;
        }

        public Task<T> FirstOrDefaultAsync()
        {
            return ParseClient.Refuse<T>();
        }
    }

    public class ParseFile
    {
        public Uri Url { get; private set; }
    }
}
