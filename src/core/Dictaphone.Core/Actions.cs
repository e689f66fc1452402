/*
 * Supplies three fixed behaviours for a matched call: return a stored value, return null so a void
 * method returns at once, or throw a stored exception.
 */
using System;

namespace Dictaphone.Core
{
    // What a matched call does instead of running the real method.
    public interface IAction
    {
        object execute();
    }

    public class SimpleRetAction : IAction
    {
        object value;

        public SimpleRetAction(object value)
        {
            this.value = value;
        }

        public object execute()
        {
            return value;
        }
    }

    public class SimpleVoidAction : IAction
    {
        public object execute()
        {
            return null;
        }
    }

    public class SimpleThrowAction : IAction
    {
        Exception exception;

        public SimpleThrowAction(Exception exception)
        {
            this.exception = exception;
        }

        public object execute()
        {
            // The same exception instance is thrown on every matched call.
            throw exception;
        }
    }
}
