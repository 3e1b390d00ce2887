/*
 * Behavior tree node kinds spaced by hundreds, from RootNode at 0 to ActionNode at 600.
 */
namespace jalriNor.Ai.BehaviorTree.Nodes
{
	public enum NodeType
	{
		RootNode = 0,
		SelectorNode = 100,
		SequenceNode = 200,
		ParallelNode = 300,
		DecoratorNode = 400,
		ConditionNode = 500,
		ActionNode = 600
	}
}
