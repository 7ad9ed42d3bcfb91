/*
 * Exception carrying only a message, passed to the base constructor.
 */
using System;

namespace NorreRio
{
    public class ServerException : Exception
    {
        public ServerException(string message):base(message)
        {
        }
    }
}
