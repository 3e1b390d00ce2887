using System.Collections.Generic;

namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    /// <summary>
    /// Condition that is true when any child evaluater is true.
    /// </summary>
    public class EvaluaterOR<TInput> : EvaluaterList<TInput>
    {
        public EvaluaterOR(List<AbsEvaluater<TInput>> evaluaters) 
            : base(evaluaters)
        {
        }

        public EvaluaterOR(params AbsEvaluater<TInput>[] evaluaters)
            : base(evaluaters)
        {
        }

        /// <summary>
        /// Returns at the first true child, so later children are not evaluated, unlike
        /// EvaluaterAND. An empty list gives false.
        /// </summary>
        override public bool Evaluate(TInput input)
        {
            foreach (AbsEvaluater<TInput> evaluater in evaluaters)
            {
                if (evaluater.Evaluate(input))
                {
                    return true;
                }
            }

            return false;
        }

    }
}
