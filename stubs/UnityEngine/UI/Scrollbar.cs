// Stand-in for UnityEngine.UI.Scrollbar (engine host, not served by any registry): keeps its value; nothing is drawn.
namespace UnityEngine.UI {
    public class Scrollbar : Selectable {
        [SerializeField] float m_Value;
        /// <summary>The handle's place from 0 to 1, kept within that range.</summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}
