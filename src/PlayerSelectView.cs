/*
 * Holds scene references for the player-select screen in an "Original" set and a "Redux" set. Only
 * the original ship parent and ship info are exposed. The difficulty accessors return null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectView : MonoBehaviour {

	[SerializeField, Header("Original")] Transform _shipBtnParent;
	[SerializeField] LangText _shipInfo;
	
	[SerializeField, Header("Redux")] Transform _shipBtnParentRedux;
	[SerializeField] LangText _shipInfoRedux;
	
	[SerializeField] Transform _difficultyBtnParentRedux;
	[SerializeField] LangText _difficultyInfoRedux;
	[SerializeField] LangText _difficultyHeaderRedux;

	public Transform shipBtnParent { get {return _shipBtnParent; }  }
	public LangText shipInfo { get {return _shipInfo; }  }
	public Transform difficultyBtnParent { get {return null; }  }
	public LangText difficultyHeader { get {return null; }  }
	public LangText difficultyInfo { get {return null; }  }

}
