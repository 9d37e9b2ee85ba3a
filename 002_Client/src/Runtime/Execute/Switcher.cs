/*
 * Walks a chain of decision nodes. Each node is evaluated together with its or-alternatives, and
 * the walk follows trued or falsed until a link is null.
 */
using ElsaFen.Datable;

namespace ElsaFen.Execute
{
    public class Switcher
    {
        public SwitchNode root { get; set; }

        /// <summary>
        /// 从 root 开始判断：节点(或它的 or 链中任一节点)为真走 trued，否则走 falsed，直到没有下一个节点
        /// </summary>
        public void Excuted()
        {
            var node = root;
            while (node != null)
            {
                var test = node;
                var result = test.Excuted();
                while (!result && test.or != null)
                {
                    test = test.or;
                    result = test.Excuted();
                }

                // The branch is taken from node, not from the or-node that succeeded, so the
                // or-nodes' own trued and falsed links are never followed. The links must reach
                // null somewhere, or the walk does not end.
                node = result ? node.trued : node.falsed;
            }
        }
    }

    public class SwitchNode : IDatable
    {
        public string name { get; set; }
        public SwitchNode trued { get; set; }
        public SwitchNode or { get; set; }
        public SwitchNode falsed { get; set; }

        /// <summary>
        /// 执行节点并给出判断结果，默认为真
        /// </summary>
        public virtual bool Excuted()
        {
            return true;
        }

        public void Dispose()
        {
        }
    }
}
