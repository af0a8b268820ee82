/*
 * Keeps a tree of nested nodes, each holding a StringBuilder and a flag saying whether it held an
 * image. StartNode opens a node under the currently open one, or as a new root if none is open.
 * EndNode sets the flag on the open node and moves back to its parent. Calls must pair up so that
 * the open node follows the nesting. CurrentBranchContainsImage asks whether the open node or any
 * node beneath it was marked. Dispose walks every root and clears its subtree.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Mibemex.UIControls
{
    internal class RTFImageTracker : IDisposable
    {
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing, so the tree is only walked once.
            if (!disposedValue)
            {
                DeleteTree();
                disposedValue = true;
            }
        }

        // This code added by Visual Studio to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DeleteTree()
        {
            foreach (Node item in Roots)
            {
                // CleanUp empties the StringBuilders that callers passed to StartNode, so their
                // text is cleared as well.
                item.CleanUp();
            }
        }



        private List<Node> Roots = new List<Node>();
        /// <summary>
        /// Null means no node is open, so the next StartNode call creates a root.
        /// </summary>
        private Node CurrentNode = null;
        private bool disposedValue;

        public bool CurrentBranchContainsImage
        {
            get
            {
                bool result = false;
                if (CurrentNode != null)
                {
                    // This also counts children that have already closed, while the open node's
                    // own HasImage is still false until its EndNode call.
                    result = CurrentNode.ContainsImage;
                }
                return result;
            }
        }



        public void StartNode(StringBuilder content)
        {
            Node NewNode = new Node(content);

            if (CurrentNode != null)
            {
                //we are nested, push down one
                NewNode.Parent = CurrentNode;
                CurrentNode.Children.Add(NewNode);
            }
            // Parent is only set when a node was open, so an unnested node becomes a root.
            if (NewNode.Parent == null)
            {
                Roots.Add(NewNode);
            }
            CurrentNode = NewNode;
        }

        public void EndNode(bool HasImage)
        {
            if (CurrentNode != null)
            {
                CurrentNode.HasImage = HasImage;
                if (CurrentNode.Parent != null)
                {
                    //the parent has a child that completes
                    CurrentNode = CurrentNode.Parent;
                }
                else
                {
                    // Once a root closes, nothing is open, and any further EndNode calls are
                    // ignored.
                    CurrentNode = null;
                }
            }
        }


        private class Node
        {
            public Node(  StringBuilder _Content)
            {

                Content = _Content;
                HasImage = false;
            }


            public Node Parent = null;
            public StringBuilder Content;
            public List<Node> Children = new List<Node>();

            public bool HasImage;

            public bool ContainsImage
            {
                get
                {
                    bool result = false;
                    if (this.HasImage)
                    {
                        result = true;
                    }
                    else
                    {
                        // The search recurses as deep as the nesting. For root→child→grandchild
                        // with only the grandchild marked, the root still reports true.
                        foreach (Node item in Children)
                        {
                            if (item.ContainsImage)
                            {
                                result = true;
                                break;
                            }
                        }

                    }
                    return result;
                }
            }

            public void CleanUp()
            {
                foreach (Node item in Children)
                {
                    item.CleanUp();
                }
                Children.Clear();
                Parent = null;
                // Content is the caller's own builder object, so this clears the caller's text.
                Content.Clear();
            }
        }
    }
}
