using System;

namespace jalriNor.Ai.BehaviorTree
{
    /// <summary>
    /// Thrown by MainLoop when rootNode is null. Both constructors just hand the message and inner
    /// exception to ApplicationException.
    /// </summary>
    public class BehaviorTreeException : ApplicationException
    {
        public BehaviorTreeException(string message) : base(message)
        {
        }

        public BehaviorTreeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
