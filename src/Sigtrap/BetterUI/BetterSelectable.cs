/*
 * Adds per-direction auto-navigation tolerances and distance and sibling weights to a Unity UI
 * Selectable; they are serialized for the Inspector and exposed as properties that write straight
 * through.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sigtrap.BetterUI{
	/// <summary>
	/// A Selectable with its own auto-navigation tolerances and weights, which a BetterPanel above it
	/// may combine with the panel's.
	/// </summary>
	public class BetterSelectable : Selectable {
		/// <summary>
		/// Range only limits the Inspector slider to 0.1..1; the setters do not clamp, so code can
		/// store any value.
		/// </summary>
		[SerializeField][Range(0.1f, 1f)] float m_AutoNavTolUp = 1;
		[SerializeField][Range(0.1f, 1f)] float m_AutoNavTolDown = 1;
		[SerializeField][Range(0.1f, 1f)] float m_AutoNavTolLeft = 1;
		[SerializeField][Range(0.1f, 1f)] float m_AutoNavTolRight = 1;
		/// <summary>
		/// The Inspector allows 0..2 here; the setter below does not clamp.
		/// </summary>
		[SerializeField][Range(0f, 2f)] float m_AutoNavDistanceWeight = 1;
		/// <summary>
		/// Has no Range attribute, so any value, negative ones included, can be set.
		/// </summary>
		[SerializeField] float m_AutoNavSiblingWeight = 1;

		public float autoNavTolUp{ get{ return this.m_AutoNavTolUp; } set{ this.m_AutoNavTolUp = value; } }
		public float autoNavTolDown{ get{ return this.m_AutoNavTolDown; } set{ this.m_AutoNavTolDown = value; } }
		public float autoNavTolLeft{ get{ return this.m_AutoNavTolLeft; } set{ this.m_AutoNavTolLeft = value; } }
		public float autoNavTolRight{ get{ return this.m_AutoNavTolRight; } set{ this.m_AutoNavTolRight = value; } }
		public float autoNavDistanceWeight{ get{ return this.m_AutoNavDistanceWeight; } set{ this.m_AutoNavDistanceWeight = value; } }
		public float autoNavSiblingWeight{ get{ return this.m_AutoNavSiblingWeight; } set{ this.m_AutoNavSiblingWeight = value; } }
	}
}
