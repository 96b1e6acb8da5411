// Stand-in for UnityEngine.LineRenderer (engine host, not served by any registry): keeps its points
// and colours; nothing is drawn.
using System;

namespace UnityEngine {
    /// <summary>Starts with two points at the origin, as the engine's does.</summary>
    public class LineRenderer : Renderer {
        [SerializeField] Vector3[] _positions = new Vector3[2];
        [SerializeField] Color _startColor = new Color(1f, 1f, 1f, 1f);
        [SerializeField] Color _endColor = new Color(1f, 1f, 1f, 1f);

        /// <summary>Points kept keep their place; new ones start at the origin.</summary>
        public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public void SetColors(Color start, Color end) { _startColor = start; _endColor = end; }
    }
}
