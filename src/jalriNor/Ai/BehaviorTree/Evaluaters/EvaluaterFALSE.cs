/*
 * Constant condition: Evaluate returns false for any input without reading it.
 */
namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    public class EvaluaterFALSE<TInput> : AbsEvaluater<TInput>
    {
        public EvaluaterFALSE()
        {

        }

        public override bool Evaluate(TInput input)
        {
            return false;
        }
    } // class EvaluaterFALSE
}
