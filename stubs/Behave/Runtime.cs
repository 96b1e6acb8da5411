// Stand-in for the behaviour-tree runtime (outside code, not served by any registry). The trees are
// designer data: a test or the scene gives a Tree its leaves, each an action with the string and
// float parameters a designer would set (and the context a path is kept under); the tree runs them
// as a sequence. The library holds the designed trees by name and gives each agent its own instance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Behave.Runtime {
    public enum BehaveResult { Running, Success, Failure }

    /// <summary>An action leaf; the tree passes itself, so the leaf can read its parameters.</summary>
    public interface IActionClass {
        bool OnForward(Tree sender);
        BehaveResult Init(Tree sender);
        BehaveResult Tick(Tree sender);
        void Reset(Tree sender);
    }

    public class Tree {
        internal readonly List<(IActionClass action, string text, float number, string context)> _leaves = new List<(IActionClass, string, float, string)>();
        int _current;
        bool _entered;

        /// <summary>The string parameter of the leaf being run.</summary>
        public string ActiveStringParameter { get; private set; }
        /// <summary>The float parameter of the leaf being run.</summary>
        public float ActiveFloatParameter { get; private set; }
        /// <summary>The context of the leaf being run.</summary>
        public string ActiveContext { get; private set; }

        /// <summary>The leaves in order.</summary>
        public IEnumerable<IActionClass> actions { get { return _leaves.Select(l => l.action); } }

        public void Add(IActionClass action, string stringParameter, float floatParameter, string context = "") {
            _leaves.Add((action, stringParameter, floatParameter, context));
        }

        /// <summary>
        /// Runs the leaves in order from the one left running last time. A leaf being entered gets
        /// Init and, if that succeeds, Tick; a leaf still running gets Tick. A leaf that ends gets
        /// Reset; a failure ends the run (the next Tick starts from the first leaf), a success
        /// moves on. Success when every leaf has succeeded.
        /// </summary>
        public BehaveResult Tick() {
            for (; _current < _leaves.Count; _current++) {
                var leaf = _leaves[_current];
                ActiveStringParameter = leaf.text;
                ActiveFloatParameter = leaf.number;
                ActiveContext = leaf.context;
                BehaveResult result = BehaveResult.Success;
                if (!_entered) {
                    _entered = true;
                    result = leaf.action.Init(this);
                }
                if (result == BehaveResult.Success) result = leaf.action.Tick(this);
                if (result == BehaveResult.Running) return result;
                leaf.action.Reset(this);
                _entered = false;
                if (result == BehaveResult.Failure) {
                    _current = 0;
                    return result;
                }
            }
            _current = 0;
            return BehaveResult.Success;
        }
    }

    /// <summary>The designed trees, by name, as the designer's library holds them.</summary>
    public static class Library {
        static readonly Dictionary<string, Tree> _designs = new Dictionary<string, Tree>();

        public static void Design(string name, Tree design) { _designs[name] = design; }

        /// <summary>A new instance of the named design: its own action objects, with the design's parameters.</summary>
        public static Tree InstantiateTree(string name) {
            var tree = new Tree();
            foreach (var l in _designs[name]._leaves) tree.Add((IActionClass)Activator.CreateInstance(l.action.GetType()), l.text, l.number, l.context);
            return tree;
        }
    }
}
