/*
 * Holds panel-wide auto-navigation tolerances and weights and combines each with a
 * BetterSelectable's own value according to m_NavigationMode. The four directional tolerances are
 * clamped to 0..1 after combining; the distance and sibling weights are returned unclamped.
 */
using UnityEngine;

namespace Sigtrap.BetterUI{
	// Extra settings for set of BetterSelectables - originally for hacky trigger/analog hybridicity but then cleaned up
	public class BetterPanel : MonoBehaviour {
		[SerializeField][Tooltip("Operation used to combine child nav tolerances with panel's tolerances")]
		AutoNavigationMode m_NavigationMode;

		/// <summary>
		/// The inspector limits tolerances to 0.1..1, which keeps DIVIDE away from zero for them;
		/// values set through the properties bypass that range.
		/// </summary>
		[SerializeField][Range(0.1f, 1f)][Tooltip("Horizontal auto-navigation tolerance when moving up")]
		float m_AutoNavTolUp = 1;
		[SerializeField][Range(0.1f, 1f)][Tooltip("Horizontal auto-navigation tolerance when moving down")]
		float m_AutoNavTolDown = 1;
		[SerializeField][Range(0.1f, 1f)][Tooltip("Vertical auto-navigation tolerance when moving left")]
		float m_AutoNavTolLeft = 1;
		[SerializeField][Range(0.1f, 1f)][Tooltip("Vertical auto-navigation tolerance when moving right")]
		float m_AutoNavTolRight = 1;

		[SerializeField][Range(0f, 2f)][Tooltip("Importance of distance vs direction")]
		float m_AutoNavDistanceWeight = 1;
		[SerializeField][Tooltip("How strongly to prioritize sibling elements")]
		float m_AutoNavSiblingWeight = 1;

		public enum AutoNavigationMode{
			IGNORE, OVERRIDE, MULTIPLY, DIVIDE, ADD, SUBTRACT
		}

		public float autoNavTolUp{ get{ return this.m_AutoNavTolUp; } set{ this.m_AutoNavTolUp = value; } }
		public float autoNavTolDown{ get{ return this.m_AutoNavTolDown; } set{ this.m_AutoNavTolDown = value; } }
		public float autoNavTolLeft{ get{ return this.m_AutoNavTolLeft; } set{ this.m_AutoNavTolLeft = value; } }
		public float autoNavTolRight{ get{ return this.m_AutoNavTolRight; } set{ this.m_AutoNavTolRight = value; } }
		public float autoNavSiblingWeight{ get{ return this.m_AutoNavSiblingWeight; } set{ this.m_AutoNavSiblingWeight = value; } }
		public float autoNavDistanceWeight{ get{ return this.m_AutoNavDistanceWeight; } set{ this.m_AutoNavDistanceWeight = value; } }

		/// <summary>
		/// With MULTIPLY, selectable 0.8 and panel 0.5 give 0.4; with ADD the 1.3 result clamps to
		/// 1, and with SUBTRACT 0.8 - 1 = -0.2 clamps to 0.
		/// </summary>
		public float AutoNavTolUp(BetterSelectable s){ return Mathf.Clamp01( GetTolerance(s.autoNavTolUp, autoNavTolUp) ); }
		public float AutoNavTolDown(BetterSelectable s){ return Mathf.Clamp01( GetTolerance(s.autoNavTolDown, autoNavTolDown) ); }
		public float AutoNavTolLeft(BetterSelectable s){ return Mathf.Clamp01( GetTolerance(s.autoNavTolLeft, autoNavTolLeft) ); }
		public float AutoNavTolRight(BetterSelectable s){ return Mathf.Clamp01( GetTolerance(s.autoNavTolRight, autoNavTolRight) ); }
		/// <summary>
		/// Weights skip Clamp01, so ADD or DIVIDE can take them past the inspector ranges, and a
		/// panel weight of 0 under DIVIDE yields an infinite or NaN result.
		/// </summary>
		public float AutoNavDistanceWeight(BetterSelectable s){ return GetTolerance(s.autoNavDistanceWeight, autoNavDistanceWeight); }
		public float AutoNavSiblingWeight(BetterSelectable s){ return GetTolerance(s.autoNavSiblingWeight, autoNavSiblingWeight); }

		/// <summary>
		/// s is the selectable's value and m the panel's; OVERRIDE ignores s entirely, while IGNORE
		/// and any unlisted mode return s unchanged.
		/// </summary>
		private float GetTolerance(float s, float m){
			switch(m_NavigationMode){
				case AutoNavigationMode.IGNORE:
					return s;
				case AutoNavigationMode.OVERRIDE:
					return m;
				case AutoNavigationMode.MULTIPLY:
					return s * m;
				case AutoNavigationMode.DIVIDE:
					return s / m;
				case AutoNavigationMode.ADD:
					return s + m;
				case AutoNavigationMode.SUBTRACT:
					return s - m;
				default:
					return s;
			}
		}
	}
}
