// Stand-in for the AzazelDev generic tree library, which no package registry serves: only the
// members TES4esp calls (a node holding its data and its list of children).
using System.Collections.Generic;

namespace AzazelDev.Collections.Trees
{
    public class Node<T>
    {
        public Node(T data)
        {
            Data = data;
            Children = new List<Node<T>>();
        }

        public T Data { get; set; }

        public List<Node<T>> Children { get; private set; }
    }
}
