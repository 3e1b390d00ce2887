namespace jalriNor.Ai.BehaviorTree.Nodes
{
    /// <summary>
    /// A node over child nodes that picks the one to run for the input.
    /// </summary>
    public abstract class AbsGroupNode<TInput> : AbsNode<TInput>
    {
        public abstract bool EvaluateNode(TInput input, out AbsNode<TInput> node);
    }
}
