/*
 * Condition that inverts a single wrapped evaluater.
 */
namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    public class EvaluaterNOT<TInput> : AbsEvaluater<TInput>
    {
        protected AbsEvaluater<TInput> evaluater;

        public EvaluaterNOT(AbsEvaluater<TInput> evaluater)
        {
            this.evaluater = evaluater;
        }

        /// <summary>
        /// Setting Node on this wrapper does not reach the wrapped evaluater, because only
        /// EvaluaterList overrides Node.
        /// </summary>
        public override bool Evaluate(TInput input)
        {
            return !evaluater.Evaluate(input);
        }
    }
}
