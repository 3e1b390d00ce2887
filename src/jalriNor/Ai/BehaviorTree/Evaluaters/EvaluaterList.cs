/*
 * Base for conditions built from several child evaluaters. It holds the child list, lets more be
 * appended, and pushes its Node assignment into every child.
 */
using System.Collections.Generic;
using jalriNor.Ai.BehaviorTree.Nodes;

namespace jalriNor.Ai.BehaviorTree.Evaluaters
{
    public abstract class EvaluaterList<TInput> : AbsEvaluater<TInput>
    {
        protected List<AbsEvaluater<TInput>> evaluaters;

        public EvaluaterList(List<AbsEvaluater<TInput>> evaluaters)
        {
            // The caller's list is stored, not copied, so later changes to that list show up here.
            this.evaluaters = evaluaters;
        }

        public EvaluaterList(params AbsEvaluater<TInput>[] evaluaters)
        {
            // The params array is copied into a new list; calling with no arguments gives an empty
            // list.
            this.evaluaters = new List<AbsEvaluater<TInput>>(evaluaters);
        }
        
        /// <summary>
        /// 往Evaluaters里添加单个Evaluater
        /// </summary>
        public void AddEvaluater(AbsEvaluater<TInput> evaluater)
        {
            if (evaluaters == null)
            {
                evaluaters = new List<AbsEvaluater<TInput>>();
            }
            evaluaters.Add(evaluater);
        }

        public override AbsNode<TInput> Node
        {
            get {
                return node;
            }
            set {
                node = value;
                // Every child receives the same node, and this recurses through nested lists. A
                // child added by AddEvaluater after this point keeps its old Node until Node is
                // set again.
                foreach (AbsEvaluater<TInput> evaluater in evaluaters)
                {
                    evaluater.Node = Node;
                }
            }
        }
        
    } // class EvaluaterList
}
