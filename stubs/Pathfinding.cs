// Small working replacement for the path-finding library (Pathfinding): a grid of square nodes,
// nearest-node queries, connected areas and a destination setter that walks its object along
// walkable nodes. A node is unwalkable where an enabled collider on the Obstacle layer covers it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        internal int x, y;
    }

    public struct NNInfo
    {
        public GraphNode node;
    }

    public class NNConstraint
    {
        public bool constrainWalkability = true;

        public static NNConstraint Default => new NNConstraint();
    }

    // The grid: node (0, 0) lies at the object's position, nodes are nodeSize apart.
    public class AstarPath : MonoBehaviour
    {
        public static AstarPath active { get; private set; }
        public int width = 20;
        public int depth = 12;
        public float nodeSize = 1f;

        public AstarPath()
        {
            active = this;
        }

        internal Vector3 Center(int x, int y)
        {
            return transform.position + new Vector3(x * nodeSize, y * nodeSize, 0);
        }

        // Which nodes are walkable, read now.
        internal bool[,] Walkable()
        {
            var walkable = new bool[width, depth];
            var obstacles = Physics2D.OverlapCircleAll(transform.position, float.MaxValue, 1 << LayerMask.NameToLayer("Obstacle"));
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < depth; y++)
                {
                    walkable[x, y] = !obstacles.Any(o => ((BoxCollider2D)o).Contains(Center(x, y)));
                }
            }
            return walkable;
        }

        public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
        {
            GraphNode best = null;
            float bestDistance = float.MaxValue;
            bool[,] walkable = constraint.constrainWalkability ? Walkable() : null;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < depth; y++)
                {
                    float distance = Vector3.Distance(Center(x, y), position);
                    if (distance < bestDistance && (!constraint.constrainWalkability || walkable[x, y]))
                    {
                        best = new GraphNode { x = x, y = y };
                        bestDistance = distance;
                    }
                }
            }
            return new NNInfo { node = best };
        }

        // Steps from the goal over walkable nodes: how many steps each reached node lies from it.
        internal Dictionary<(int, int), int> StepsTo(GraphNode goal, bool[,] walkable)
        {
            var steps = new Dictionary<(int, int), int> { [(goal.x, goal.y)] = 0 };
            var open = new Queue<(int, int)>();
            open.Enqueue((goal.x, goal.y));
            while (open.Count > 0)
            {
                var (x, y) = open.Dequeue();
                foreach (var next in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
                {
                    if (!steps.ContainsKey(next) && next.Item1 >= 0 && next.Item2 >= 0 && next.Item1 < width && next.Item2 < depth && walkable[next.Item1, next.Item2])
                    {
                        steps[next] = steps[(x, y)] + 1;
                        open.Enqueue(next);
                    }
                }
            }
            return steps;
        }
    }

    public static class PathUtilities
    {
        // Both nodes walkable and in one connected area.
        public static bool IsPathPossible(GraphNode a, GraphNode b)
        {
            bool[,] walkable = AstarPath.active.Walkable();
            return a != null && b != null && walkable[a.x, a.y] && walkable[b.x, b.y]
                && AstarPath.active.StepsTo(b, walkable).ContainsKey((a.x, a.y));
        }
    }

    // While a target is set, walks its object there at a steady speed along walkable nodes, then
    // straight onto the target's exact position.
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
        public float speed = 3f;

        void Update()
        {
            AstarPath grid = AstarPath.active;
            if (target == null || grid == null)
            {
                return;
            }
            var any = new NNConstraint { constrainWalkability = false };
            GraphNode here = grid.GetNearest(transform.position, any).node;
            GraphNode goal = grid.GetNearest(target.position, any).node;
            Vector3 next = target.position;
            if (here.x != goal.x || here.y != goal.y)
            {
                var steps = grid.StepsTo(goal, grid.Walkable());
                if (!steps.TryGetValue((here.x, here.y), out int left))
                {
                    return;
                }
                var (x, y) = steps.Keys.First(n => steps[n] == left - 1 && Math.Abs(n.Item1 - here.x) + Math.Abs(n.Item2 - here.y) == 1);
                next = grid.Center(x, y);
            }
            Vector3 way = next - transform.position;
            float length = Vector3.Distance(next, transform.position);
            float step = speed * Time.deltaTime;
            transform.position = length <= step ? next : transform.position + way * (step / length);
        }
    }

    public class Seeker : MonoBehaviour
    {
    }

    public class Path
    {
        public bool error;
    }
}
