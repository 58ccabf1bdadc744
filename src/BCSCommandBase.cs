/*
 * Runs one device command. Execute checks its arguments, sends the subclass's Command and Method
 * with the parameter's index and value over the connection, then passes the JSON reply to the
 * subclass's ParseResponse. Subclasses supply only those three members.
 */
using System;

namespace BCSNet.Core
{
    using Newtonsoft.Json.Linq;

    internal abstract class BCSCommandBase<T>
    {
        protected abstract string Command { get; }
        protected abstract string Method { get; }

        protected abstract T ParseResponse(JObject response);

        public T Execute(IBCSConnection connection)
        {
            // With BCSCommandParam.Empty both Index and Value are null, so the URL gets no index
            // and no body is written.
            return this.Execute(connection, BCSCommandParam.Empty);
        }

        public T Execute(IBCSConnection connection, BCSCommandParam parameter)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            JObject response = this.SendMessage(connection, parameter);
            return this.ParseResponse(response);
        }

        private JObject SendMessage(IBCSConnection connection, BCSCommandParam parameter)
        {
            return connection.SendMessage(this.Command, this.Method, parameter.Index, parameter.Value);
        }
    }
}
