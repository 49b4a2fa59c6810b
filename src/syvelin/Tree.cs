/*
 * Keeps parent and child links in step on both sides: AddChild sets both, SetParent goes through
 * the new parent's AddChild, and both removal methods clear the parent link of each child they
 * take out of the list.
 */
using System.Collections.Generic;

namespace syvelin
{
    /// <summary>A node of a tree: the scene graph and the UPnP graph are built from it.</summary>
    public class Tree
    {
        public List<Tree> children = new List<Tree>();
        public Tree parent = null;

        public void AddChild(Tree child)
        {
            child.parent = this;
            children.Add(child);
        }

        public void SetParent(Tree newParent)
        {
            newParent.AddChild(this);
        }

        public Tree GetChildByIndex(int index)
        {
            return children[index];
        }

        public void RemoveChild(Tree child)
        {
            // A child not found in this list keeps its current parent link.
            if (children.Remove(child)) child.parent = null;
        }

        public void RemoveAllChildren()
        {
            foreach (Tree child in children) child.parent = null;
            children.Clear();
        }
    }
}
