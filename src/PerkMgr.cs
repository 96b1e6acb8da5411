/*
 * Keeps the game's perks, split into regular perks and minis loaded lazily from the inherited
 * prefab table, and counts how many copies each player has applied. A perk is offered only when it
 * is visible, under its copy cap and unlocked according to the injected unlock manager. Random
 * selection draws untried indices until enough acceptable perks are found, and a multi-perk draw
 * reserves its final slot for a basic perk unless one was already chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerkMgr : ManagerBase, IUnlockablesMgr, IPerkMgr
{
	/// <summary>
	/// Per player, a map from perk id to the number of times applied; entries appear on the first
	/// OnApplyPerk.
	/// </summary>
	private Dictionary<IPlayer_Mediator,Dictionary<string,int>> _appliedPerks = new Dictionary<IPlayer_Mediator, Dictionary<string, int>>();
	private List<Perk> _perkList;
	private Dictionary<string,Perk> _perks;
	private List<Perk> _miniList;
	private Dictionary<string,Perk> _minis;

	private IUnlockMgr _unlockMgr;

	protected override string SUB_PATH { get { return "Perks"; }}
	protected override string ACTORS_PATH { get { return string.Empty; }}
	protected override UnlockCat _unlockCategory { get { return UnlockCat.PERK; } } //	Necessary for IUnlockablesMgr

	private List<Perk> perkList
	{
		get
		{
			if (_perkList == null)
			{
				_perkList = new List<Perk>();
				foreach (var item in perks) _perkList.Add(item.Value);
			}
			return _perkList;
		}
	}

	private Dictionary<string,Perk> perks
	{
		get
		{
			if (_perks == null)
			{
				_perks = new Dictionary<string,Perk>();
				// Each prefab is loaded and filtered by its mini flag; minis does the same pass
				// for the other half, so every loaded id lands in exactly one dictionary.
				foreach (var item in prefabs)
				{
					Perk p = Resources.Load<Perk>(item.Value.path);
					if (!p.mini) //	Not a mini
					{
						_perks.Add(item.Key, p);
					}
				}
			}
			return _perks;
		}
	}

	private List<Perk> miniList
	{
		get
		{
			if (_miniList == null)
			{
				_miniList = new List<Perk>();
				foreach (var item in minis) _miniList.Add(item.Value);
			}
			return _miniList;
		}
	}

	private Dictionary<string,Perk> minis
	{
		get
		{
			if (_minis == null)
			{
				_minis = new Dictionary<string,Perk>();
				foreach (var item in prefabs)
				{
					Perk p = Resources.Load<Perk>(item.Value.path);
					if (p.mini) //	A mini
					{
						_minis.Add(item.Key, p);
					}
				}
			}
			return _minis;
		}
	}

	//	INJECTED
	[Inject]
	public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

	private IUnlockMgr unlockMgr { get { if (_unlockMgr == null) _unlockMgr = injectionBinder.GetInstance<IUnlockMgr>(); return _unlockMgr; } }

	public GameObject Spawn(string perkID)
	{
		Perk p;
		// Regular perks are checked before minis; an unknown id throws.
		if (perks.TryGetValue(perkID, out p) || minis.TryGetValue(perkID, out p))
		{
			return GameObject.Instantiate(p.gameObject);
		}
		throw new System.IndexOutOfRangeException("Perk " + perkID + " not found");
	}

	public void OnApplyPerk(string perkID, IPlayer_Mediator player)
	{
		// Creates the player's table on first use, then starts the count at 1 or increments it.
		if (!_appliedPerks.ContainsKey(player)) _appliedPerks.Add(player, new Dictionary<string, int>());
		Dictionary<string, int> appliedPerks = _appliedPerks[player];
		if (!appliedPerks.ContainsKey(perkID)) appliedPerks.Add(perkID, 1);
		else appliedPerks[perkID] += 1;
	}

	public List<IPerk> GetPerks()
	{
		List<IPerk> l = new List<IPerk>();
		foreach (Perk p in perkList)
		{
			if (p.visible) l.Add(p);
		}
		foreach (Perk p in miniList)
		{
			if (p.visible) l.Add(p);
		}
		return l;
	}

	public List<IPerk> GetRndPerks(int count, int level, IPlayer_Mediator player)
	{
		List<IPerk> l = new List<IPerk>();
		// Shared across all slots, so each index is tried at most once per call and the result can
		// be shorter than count when perks run out.
		List<int> indicesTried = new List<int>();
		bool basicPerk = false;
		for (int i = 0; i < count; i++)
		{
			while (indicesTried.Count < perkList.Count)
			{
				// The inner retry loop ends because the outer loop guarantees an untried index
				// remains.
				int randomIndex = Random.Range(0, perkList.Count);
				while (indicesTried.Contains(randomIndex)) randomIndex = Random.Range(0, perkList.Count);
				indicesTried.Add(randomIndex);
				IPerk p = perkList[randomIndex];
				if (!l.Contains(p) && CanApplyPerk(p.perkID, player))
				{
					if (p.basic)
					{
						basicPerk = true;
					}
					// Last-slot rule: e.g. with count 3 and no basic perk among the first two,
					// non-basic candidates are skipped and only a basic one fills the third slot.
					if (!basicPerk && i == (count - 1))
					{
						continue;
					}
					l.Add(p);
					break;
				}
			}
		}

		return l;
	}

	public IPerk GetRndMiniPerk(IPlayer_Mediator player)
	{
		List<int> indicesTried = new List<int>();
		while (indicesTried.Count < miniList.Count)
		{
			int randomIndex = Random.Range(0, miniList.Count);
			while (indicesTried.Contains(randomIndex)) randomIndex = Random.Range(0, miniList.Count);
			indicesTried.Add(randomIndex);
			IPerk p = miniList[randomIndex];
			if (CanApplyPerk(p.perkID, player))
			{
				return p;
			}
		}
		// Null when every mini has been tried and none can be applied.
		return null;
	}

	public bool IsPerkMini(string perkID)
	{
		Perk p;
		if (perks.TryGetValue(perkID, out p) || minis.TryGetValue(perkID, out p))
		{
			return p.mini;
		}
		return false;
	}

	public bool IsPerkVisible(string perkID)
	{
		Perk p;
		if (perks.TryGetValue(perkID, out p) || minis.TryGetValue(perkID, out p))
		{
			return p.visible;
		}
		return false;
	}

	public int CurrentCopies(string perkID, IPlayer_Mediator player)
	{
		Dictionary<string, int> appliedPerks = null;
		if (_appliedPerks.TryGetValue(player, out appliedPerks) && appliedPerks.ContainsKey(perkID))
		{
			return appliedPerks[perkID];
		}
		return 0;
	}

	private bool CanApplyPerk(string perkID, IPlayer_Mediator player)
	{
		Perk p = null;
		if (perks.TryGetValue(perkID, out p) || minis.TryGetValue(perkID, out p))
		{
			if (!p.visible) return false;	//	Handling dev/admin perks
			// A maxCopies of zero or less means no cap; e.g. a cap of 2 with 2 applied refuses a
			// third.
			if (p.maxCopies > 0 && _appliedPerks.ContainsKey(player) && _appliedPerks[player].ContainsKey(perkID) &&
				_appliedPerks[player][perkID] >= p.maxCopies) return false;
			return IsUnlocked(perkID);
		}
		return false;
	}


	//	IUnlockablesMgr
	public bool IsUnlocked(string perkID)
	{
		// Unlock state is looked up by the prefab entry's guid under the perk category.
		return unlockMgr.IsUnlocked(UnlockCat.PERK, prefabs[perkID].guid);
	}
	public bool IsUnlocked(IPerk p) { return IsUnlocked(p.perkID); }

	public void Unlock(string perkID) { }
	
}
