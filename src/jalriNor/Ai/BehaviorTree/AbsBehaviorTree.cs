/*
 * Base MonoBehaviour that runs a behavior tree in a coroutine started from Awake. Each pass
 * evaluates rootNode into tempNode and steps one enumerator. If tempNode differs from currentNode,
 * it steps the transition enumerator; otherwise it steps the tick enumerator. When the needed
 * enumerator is missing or finished, it either switches to the new node or waits a frame. Yielded
 * values equal to SKIP are not passed to Unity, so the loop runs again in the same frame.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Ai.BehaviorTree.Nodes;

namespace jalriNor.Ai.BehaviorTree
{
    public abstract class AbsBehaviorTree<TInput> : MonoBehaviour
    {
        public static int SKIP = 0;

        public TInput input;

        public AbsGroupNode<TInput> rootNode;

        public AbsNode<TInput> currentNode;

        public IEnumerator currentTickCoroutine;

        public IEnumerator currentTransitionCoroutine;

        public bool started = false;

        private AbsNode<TInput> tempNode;


        public virtual void Awake()
        {
            this.StartBt();
        }

        public virtual void StartBt()
        {
            this.started = true;
            StartCoroutine("MainLoop");
        }

        public virtual void StopBt()
        {
            this.started = false;
            StopCoroutine("MainLoop");
        }

        public virtual IEnumerator MainLoop()
        {
            // Three frames pass before the first evaluation.
            yield return null;
            yield return null;
            yield return null;
            while (started)
            {
                if (rootNode == null)
                {
                    // Throwing here ends the MainLoop coroutine.
                    throw new BehaviorTreeException("rootNode can not be null!");
                }
                else
                {
                    rootNode.EvaluateNode(input, out tempNode);
                    // Trace: currentNode is A and the root picks B. A's transition enumerator is
                    // stepped once per pass until MoveNext returns false, and A's tick is not
                    // stepped meanwhile. The third branch then makes B current and builds B's Tick
                    // and Transition. On the first switch the transition enumerator is null, so
                    // the switch happens at once.
                    if (tempNode != null && currentNode != tempNode &&
                        currentTransitionCoroutine != null && currentTransitionCoroutine.MoveNext())
                    {
                        object current = currentTransitionCoroutine.Current;

                        // Equals here is true only for a boxed int 0, so null or WaitForSeconds
                        // values still reach Unity.
                        if (!AbsBehaviorTree<TInput>.SKIP.Equals(current))
                        {
                            yield return current;
                        }
                    }
                    else if ((tempNode == null || currentNode == tempNode) && 
                        currentTickCoroutine != null && currentTickCoroutine.MoveNext())
                    {
                        object current = currentTickCoroutine.Current;

                        if (!AbsBehaviorTree<TInput>.SKIP.Equals(current))
                        {
                            yield return current;
                        }
                    }
                    else if (currentNode != tempNode && tempNode != null)
                    {
                        currentNode = tempNode;
                        currentTickCoroutine = currentNode.Tick(input);
                        currentTransitionCoroutine = currentNode.Transition(input);
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }
			yield return null;
        }
    }
}
