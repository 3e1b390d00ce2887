/*
 * Condition that is true only when all child evaluaters are true.
 */
using System.Collections.Generic;

namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    public class EvaluaterAND<TInput> : EvaluaterList<TInput>
    {
        public EvaluaterAND(List<AbsEvaluater<TInput>> evaluaters) 
            : base(evaluaters)
        {
        }

        public EvaluaterAND(params AbsEvaluater<TInput>[] evaluaters)
            : base(evaluaters)
        {
        }

        /// <summary>
        /// Every child is evaluated even after one returns false, because &amp;= does not
        /// short-circuit. An empty list gives true.
        /// </summary>
        override public bool Evaluate(TInput input)
        {
            bool result = true;
            foreach (AbsEvaluater<TInput> evaluater in evaluaters)
            {
                result &= evaluater.Evaluate(input);
            }

            return result;
        }

    }
}
