using System.Collections;

namespace jalriNor.Ai.BehaviorTree.Nodes
{
    /// <summary>
    /// A behaviour: Tick runs while the node is chosen, Transition runs when another node takes over.
    /// </summary>
    public abstract class AbsNode<TInput>
    {
        public abstract IEnumerator Tick(TInput input);

        public abstract IEnumerator Transition(TInput input);
    }
}
