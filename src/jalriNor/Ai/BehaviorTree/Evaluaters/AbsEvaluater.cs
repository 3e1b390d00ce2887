/*
 * Base condition for behavior-tree nodes: subclasses decide Evaluate for an input, and each holds
 * a reference to its owning node.
 */
using jalriNor.Ai.BehaviorTree.Nodes;

namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    /// <summary>
    /// 性：行为条件
    /// 作：行为节点对应的条件
    /// </summary>
    public abstract class AbsEvaluater<TInput>
    {
        protected AbsNode<TInput> node;

        public abstract bool Evaluate(TInput input);

        /// <summary>
        /// Virtual so that EvaluaterList can pass the assignment down to its children.
        /// </summary>
        public virtual AbsNode<TInput> Node
        {
            get {
                return node;
            }
            set {
                node = value;
            }
        }
        
    }
}
