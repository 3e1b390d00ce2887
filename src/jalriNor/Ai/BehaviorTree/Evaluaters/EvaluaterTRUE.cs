/*
 * Constant condition: Evaluate returns true for any input without reading it.
 */
namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    public class EvaluaterTRUE<TInput> : AbsEvaluater<TInput>
    {
        public EvaluaterTRUE()
        {

        }

        public override bool Evaluate(TInput input)
        {
            return true;
        }
    } // class EvaluaterTRUE
}
