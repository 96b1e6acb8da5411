using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Room : Pathnode
{
	#region Vars

	#region Room Definition Data

	public bool						 isDiorama;
	public bool isRoom = true;
	public GameObject				 mainMesh;

	//the map_light mesh
	public GameObject				 mapMesh;
	public List<Material[]>		 _mapMeshSharedMats						= new List<Material[]>();
	private Color activeMapMeshColor = new Color(0, 0.3f, 0.25f);
	private	Mesh					 mapMeshInstance
	{get{ if(_mapMeshInstance == null) { _mapMeshInstance = mapMesh.GetComponent<MeshFilter>().mesh; } return _mapMeshInstance; } }
	private Mesh _mapMeshInstance;

	public RoomExit					 zAlignedExit;

	// Room exits not aligned with z axis, each needs a blockedExit added (if the room lies
	// at a node)
	public List<RoomExit>			 otherExits								= new List<RoomExit>();
	public bool isClusterCorridor;

	//reference to the mapspace parent
	[HideInInspector]
	public Room						parentRoom;

	public MeshCollider				 mainCol
	{get{if(_mainCol == null){ _mainCol = mainMesh.GetComponentInChildren<MeshCollider>(); } return _mainCol;} }
	private MeshCollider _mainCol;

	// This stuff is all set by the node navigation generation, it won't be here initially
	public List<GameObject>			 tempPathnodes							= new List<GameObject>();

	//collection of pathnode placeholder data structs made during room handling
	public List<PathnodePlaceholder> placeholderPathnodes					= new List<PathnodePlaceholder>();

	//list of scene Pathnode objects created from the placeholders
	public List<GameObject>			 pathnodes								= new List<GameObject>();
	public List<GameObject>			 traversedNodes							= new List<GameObject>();

	#endregion //Room Definition Data

	// Critical path rooms are data used by SUBGEN for generating linear progression through
	// the public Room.  All others can ignore these.
	[HideInInspector]
	public bool						 criticalPathRoom;

	[HideInInspector]
	public int						 criticalPathRoomIndex;

	[HideInInspector]
	public float					 criticalPathRoomProgress				= 1.0f;

	[HideInInspector]
	public int						 criticalPathLevel;

	[HideInInspector]
	public float					 roomScore;

	[Tooltip("Force the max number of spawns in this room. Leave at zero for no effect")]
	public int						 forceMaxSpawns;

	[Tooltip("Force the spawn density of this room lower or higher by this factor")]
	public float					 forceDensityFactor						= 1.0f;

	// Reference to the Zone that the room belongs to
	[HideInInspector]
	public Zone						 zone;

	[HideInInspector]
	public bool						 zoneLocked;

	//reference to the environmental theming object if used
	public BiomeGen biomeGen;

	private float pathnodeGridSize;
	private float pathnodeSize;
	//filled in by the room itself after generation to track special pickups that
	//should not be doubled in spawning (e.g. fragments)
	[HideInInspector]
	public List<GameObject>			 spawnedPickups							= new List<GameObject>();

	public bool disableSpawning;
	[HideInInspector]
	public bool deadEnd;
	[HideInInspector]
	public bool isEventRoom;
	[HideInInspector]
	public DoorKeyColour keyColour;

	//the reference to the hulls object so that you can hide the hulls with infinite pocket
	public GameObject hulls;

	//all the Spawners that the room can safely spawn (NOT AN ITEMSPAWNER; USE MOBSPAWNER)
	public MobSpawner[]				 manualMobs;
	public MobSpawner[] manualMobs2;

	//all of the collider barriers used to stop AIs leaving to short a path due to
	//generation irregulairities is stuffed into this
	[HideInInspector]
	public GameObject[]				 pathnodeColliderIgnore;

	//all the colliders used for prop stuff to be disabled (just a pickup switch really)
	[HideInInspector]
	public List<Collider>			 disabledPropColliders					= new List<Collider>();

	//list of any MARKERS in them
	[HideInInspector]
	public List<GameObject>			 markers								= new List<GameObject>();

	//list of EVENT
	[HideInInspector]
	public bool eventRoomAdded;
	[HideInInspector]
	public List<MobSpawner>			 eventMobs								= new List<MobSpawner>();
	private Door eventDoor {
		get {
			if(_eventDoor == null) {
				_eventDoor = GetComponentInChildren<Door>();
			}
			return _eventDoor;
		}
	}
	private Door _eventDoor;
	[HideInInspector]
	public GameObject eventCrate;
	[HideInInspector]
	public bool eventRoomActivated;
	[HideInInspector]
	public bool eventRoomDeactivated;
	[HideInInspector]
	private List<IAIInterface> spawnedEventMobs						= new List<IAIInterface>();
	[HideInInspector]
	private List<IAIInterface> killedEventMobs						= new List<IAIInterface>();

	public Biome biome;
	public List<GameObject>			 triggers								= new List<GameObject>();

	private Dictionary<DoorKeyColour, List<int>> mapKeyExitVerts;
	private List<IChassis_Mediator>	 _containedPlayers						= new List<IChassis_Mediator>();

	//set true after it's been revealed by the player
	private bool roomHasBeenEntered;

	//the children in the room that need enabling and disabling
	private EnableOnRoomEnter[] childrenToTrigger
	{get{if(_childrenToTrigger == null){ _childrenToTrigger = GetComponentsInChildren<EnableOnRoomEnter>(); } return _childrenToTrigger;} }
	private EnableOnRoomEnter[] _childrenToTrigger;
	private MapItem[] mapItems
	{get{if(_mapItems == null){ _mapItems = GetComponentsInChildren<MapItem>(true); } return _mapItems; } }
	private MapItem[] _mapItems;

	//all the renderers in the thing
	private Renderer[]				 _meshRenderers;

	//a space for the TELEPORTER to set localized reference to the target loc
	public Vector3 					localTeleportTarget;

	//the local room the TELEPORTER will target specifically for the AI for safety
	[NonSerialized]
	public Room							teleportRoom;
	[NonSerialized]
	public Teleporter 					teleporter;


	#region DEBUG

	[HideInInspector]
	public List<GameObject>			 blockedExits							= new List<GameObject>();

	[HideInInspector]
	public List<LootBox>			 chests									= new List<LootBox>();

	[Header("DEBUG")]
	public Int32					 testSpawnNode							= -1;

	#endregion //DEBUG

	#endregion  //Vars

	#region Init

	public Vector3 x
	{
		get;
		private set;
	}

	public Vector3 y
	{
		get;
		private set;
	}

	public Vector3 z
	{
		get;
		private set;
	}

	public bool isReactorRoom;
	[HideInInspector]
	public DoorKeySpawn key;
	[HideInInspector]
	public GameObject reactor;

	public Bounds bounds { get; private set; }
	public Vector3 center { get; private set; }
	public Vector3 extents { get; private set; }
	public float radius { get; private set; }
	
	public void Init()
	{
		mapKeyExitVerts = GetMapExitVertices();

		// The mesh bounds are local to mainMesh. Centre and extents are moved into world space and
		// the Bounds is rebuilt from them. For example, local extents (5,2,5) at scale 2 become
		// (10,4,10), giving a radius of about 14.7. A turned mesh keeps its extents' sizes.
		bounds = mainMesh.GetComponent<MeshFilter>().sharedMesh.bounds;

		center = mainMesh.transform.TransformPoint(bounds.center);
		extents = mainMesh.transform.TransformVector(bounds.extents);
		extents = new Vector3(Mathf.Abs(extents.x), Mathf.Abs(extents.y), Mathf.Abs(extents.z));
		radius = extents.magnitude;
		bounds = new Bounds(center, extents * 2);
	}

	[HideInInspector]
	public Boolean isChallengeRoom;
	
	private IEnumerator Start()
	{
		// The prefab's teleporter, off until the event is cleared.
		teleporter = GetComponentInChildren<Teleporter>(true);
		if (mapMesh) {
			// The map mesh stays hidden until a player enters the room or sees one of its
			// visnodes.
			mapMesh.SetActive(false);
			// Index 0 holds the root renderer's materials. The child list that follows includes
			// the root again, and RoomExited restores materials by walking the same list from
			// index 1, so both loops must enumerate renderers in the same order.
			_mapMeshSharedMats.Add(mapMesh.GetComponent<Renderer>().sharedMaterials);
			foreach(var r in mapMesh.GetComponentsInChildren<Renderer>(true)) {
				_mapMeshSharedMats.Add(r.sharedMaterials);
			}

			// The vertex colours are cleared one frame later, after the mesh instance is first
			// taken.
			yield return null;

			Color[] vc = new Color[mapMeshInstance.vertexCount];
			for(int a = 0; a < vc.Length; a++) {
				// A clear colour gives every vertex alpha 0, so nothing shows until VisnodeSeen
				// sets alpha to 1.
				vc[a] = Color.clear;
			}

			mapMeshInstance.colors = vc;
		}
		
		var renderers = new List<Renderer>();
		var mapRenderers = mapMesh ? mapMesh.GetComponentsInChildren<Renderer>(true).ToList() : new List<Renderer>();
		foreach(var r in GetComponentsInChildren<Renderer>(true)) {
			// Only renderers enabled at start are collected, and map renderers are left out, so
			// SetVisibility never shows or hides the map.
			if(r.enabled && !mapRenderers.Contains(r)) {
				renderers.Add(r);
			}
		}

		_meshRenderers = renderers.ToArray();
	}
	
	#endregion //Init

	#region Renderers And Visibility

	//enables solid or transparent renderer and sets the appropriate variance factor
	public void SetVisibility(bool visible)
	{
		for(int a = 0; a < _meshRenderers.Length; a++) {
			// Entries may have been destroyed since Start, so null entries are skipped.
			if(_meshRenderers[a] == null) {
				continue;
			}
			_meshRenderers[a].enabled = visible;
		}
	}

	#endregion //Renderers and Visibility

	#region Event Room

	public void ToggleEventDoorColliders(bool on) {
		if(eventDoor) {
			eventDoor.ToggleColliders(on);
		}
	}

	public bool ActivateEventRoom(IPlayer_Mediator player) {
		// Activation needs the player to be inside this room and happens only once. The event door
		// is locked until DeactivateEventRoom clears permaLock.
		if(_containedPlayers.Contains((IChassis_Mediator)player) && !eventRoomActivated) {
			eventRoomActivated = true;
			eventCrate.GetComponentInChildren<EnemyShieldShell>().ToggleShield(true);
			eventDoor.Lock();
			StartCoroutine(ActivateEventSpawns());
			return true;
		}
		return false;
	}

	IEnumerator ActivateEventSpawns() {
		foreach(var eventMob in eventMobs) {
			var enemyPortal = Prefabs.Fetch("EnemyPortal");
			enemyPortal.transform.position = eventMob.transform.position;
			enemyPortal.transform.parent = this.transform;
			// The portal stops after the same 2 second delay the mob waits before spawning, so the
			// mob appears as the portal closes.
			enemyPortal.GetComponent<EnemyPortal>().DelayedStop(2.0f);
			// The spawner names this room, which so hears of its mob (OnMobSpawned).
			eventMob.room = this;
			eventMob.DelayedSpawn(2.0f);
			// Spawns are staggered by 0.1 to 0.5 seconds so the mobs do not all appear on one
			// frame.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
		}
		yield break;
	}

	public void DeactivateEventRoom() {
		// This runs only once. OnMobDie calls it when the last registered event mob dies.
		if(!eventRoomDeactivated) {
			eventRoomDeactivated = true;
			eventCrate.GetComponent<LootBoxLocked>().Unlock();
			eventCrate.GetComponentInChildren<EnemyShieldShell>().ToggleShield(false);
			eventDoor.permaLock = false;
			if(teleporter) {
				teleporter.gameObject.SetActive(true);
			}
		}
	}

	
	#endregion //Event Room

	#region Various

	//rescale lights after world scale has been set;
	public void ScaleLights(float worldScale)
	{
		var lights = GetComponentsInChildren<Light>();
		foreach(var ll in lights) {
			// Ranges are multiplied, so calling this twice scales them twice.
			ll.range *= worldScale;
		}
	}
	
	public void InitMarkers()
	{
		for(Int32 i = 0; i < gameObject.transform.childCount; ++i)
		{
			GameObject t = gameObject.transform.GetChild(i).gameObject;

			// Only direct children are checked, and the name match ignores case.
			if(t.name.ToLower().Contains("marker"))
			{
				markers.Add(t);
			}
		}
	}
	
	public void DisablePropColliders()
	{
		for(Int32 i = 0; i < gameObject.transform.childCount; ++i)
		{
			GameObject t = gameObject.transform.GetChild(i).gameObject;

			if(t.name.ToLower().Contains("prop"))
			{
				Collider[] colliders = t.GetComponentsInChildren<Collider>();
				foreach(Collider c in colliders)
				{
					// Triggers and colliders that are already off are left alone, so
					// EnablePropColliders turns on exactly the colliders this method turned off.
					if(!c.isTrigger && c.enabled)
					{
						c.enabled = false;
						disabledPropColliders.Add(c);
					}
				}
			}
		}
	}

	public void EnablePropColliders()
	{
		foreach(Collider c in disabledPropColliders)
		{
			c.enabled = true;
		}
	}

	public void TogglePathnodeColliderIgnore(bool val) {
		foreach(var p in pathnodeColliderIgnore) {
			
			p.SetActive(val);
		}
	}
	
	// This is used to block off navmesh exits in the corridor room system.
	public void AddBlockedExitColliders()
	{
		if(zAlignedExit.blockedExit != null)
		{
			zAlignedExit.blockedExit.GetComponentInChildren<MeshFilter>().gameObject.AddComponent<MeshCollider>().convex = true;
		} 

		foreach(RoomExit exit in otherExits)
		{
			if(exit.blockedExit != null)
			{
				exit.blockedExit.GetComponentInChildren<MeshFilter>().gameObject.AddComponent<MeshCollider>().convex = true;
			} 
		}
	}

	// This is to protect against the pathnodes in instantiated prefabs disappearing due to nav scene 
	// re-saving.  Pathnode Placeholders are not GameObjects, but they stored the local position
	// of a Pathnode, and the id of its neighbours to reconstruct them after nav scene saving is done.
	public void ConvertPathnodesToPlaceholders()
	{
		// Each placeholder id equals its index in placeholderPathnodes. The teleport fallback in
		// SetTeleportTarget indexes the list by id and relies on this.
		int id = 0 ;
		Dictionary<Pathnode, PathnodePlaceholder> placeholderLookup = new Dictionary<Pathnode, PathnodePlaceholder>();

		foreach(GameObject pathnode in pathnodes)
		{
			PathnodePlaceholder p = new PathnodePlaceholder();
			p.id = id;
			p.localPosition = mainMesh.transform.InverseTransformPoint(pathnode.transform.position);
			placeholderLookup.Add(pathnode.GetComponent<Pathnode>(), p);
			placeholderPathnodes.Add(p);
			id++;
		}

		// A second pass is needed because every node must already have an id before its neighbours
		// can be looked up. A neighbour missing from pathnodes throws KeyNotFoundException.
		foreach(GameObject pathnode in pathnodes)
		{
			Pathnode p = pathnode.GetComponent<Pathnode>();
			PathnodePlaceholder placeholder = placeholderLookup[p];
			foreach(Pathnode neighbour in p.neighbours)
			{
				placeholder.neighbours.Add(placeholderLookup[neighbour].id);
			}
		}

		// Exits store placeholder ids so RevertPlaceholders can reattach them to the recreated
		// nodes.
		zAlignedExit.pathnodePlaceholderId = placeholderLookup[zAlignedExit.pathnode.GetComponent<Pathnode>()].id;
		foreach(RoomExit exit in otherExits)
		{
			exit.pathnodePlaceholderId = placeholderLookup[exit.pathnode.GetComponent<Pathnode>()].id;
		}
	}

	// Revert the temporary placeholder pathnodes back to real ones
	public void RevertPlaceholders()
	{
		if(placeholderPathnodes.Count > 0)
		{
			UnityEngine.Object pathnodePrefab = Resources.Load("SUBGEN2Prefabs/Pathnode");

			Dictionary<int, Pathnode> idLookup = new Dictionary<int, Pathnode>();
			// All nodes are created before any are linked, so every neighbour id resolves in the
			// second loop.
			foreach(PathnodePlaceholder placeholder in placeholderPathnodes)
			{
				GameObject node = (GameObject)Instantiate(pathnodePrefab);
			 	node.transform.parent = mainMesh.transform;    
			 	node.transform.localPosition = placeholder.localPosition; 
			 	pathnodes.Add(node); 
			 	idLookup.Add(placeholder.id, node.GetComponent<Pathnode>());
			}

			foreach(PathnodePlaceholder placeholder in placeholderPathnodes)
			{
				Pathnode pathnode = idLookup[placeholder.id];
				foreach(int id in placeholder.neighbours)
				{
					pathnode.neighbours.Add(idLookup[id]);
				}
			}

			// We need to reset the z-aligned exit, as it is normally replaced by a blocked exit 
			// that isn't rendered (You just notice when you don't have a connected corridor).
			zAlignedExit.pathnode = idLookup[zAlignedExit.pathnodePlaceholderId].gameObject;
			// The node is moved back under its exit so it follows the exit transform as it did
			// when created.
			zAlignedExit.pathnode.transform.parent = zAlignedExit.exit.transform;       
		 	zAlignedExit.pathnode.gameObject.name = "PathnodeZ";

		 	foreach(RoomExit exit in otherExits)
		 	{
		 		exit.pathnode = idLookup[exit.pathnodePlaceholderId].gameObject;
		 		exit.pathnode.transform.parent = exit.exit.transform;       
		 		exit.pathnode.gameObject.name = "PathnodeO";	
		 	}
		}
	}

	public IEnumerator AddPathnodes(float gridSize, float nodeSize)
	{
		UnityEngine.Object pathnodePrefab = Resources.Load("SUBGEN2Prefabs/Pathnode");
		
		pathnodeGridSize = gridSize;
		pathnodeSize = nodeSize;

		// Create pathnodes at exits
		GameObject zNode = (GameObject)Instantiate(pathnodePrefab);
		zNode.name = "PathnodeZ";
		zNode.transform.parent = zAlignedExit.exit.transform;
		// Exit nodes sit two node sizes behind the exit's forward direction, on the room side of
		// the doorway.
		zNode.transform.position = zAlignedExit.exit.transform.position + zAlignedExit.exit.transform.forward * -pathnodeSize * 2.0f;
		zAlignedExit.pathnode = zNode;
		tempPathnodes.Add(zNode);

	 	// The yields in this method spread instantiation over frames, one node per frame.
	 	yield return null;

		foreach(RoomExit otherExit in otherExits)
		{
			GameObject oNode = (GameObject)Instantiate(pathnodePrefab);
			oNode.name = "PathnodeO";
			oNode.transform.parent = otherExit.exit.transform;
			oNode.transform.position = otherExit.exit.transform.position + otherExit.exit.transform.forward * -pathnodeSize * 2.0f; 
		 	otherExit.pathnode = oNode;
		 	tempPathnodes.Add(oNode);
			yield return null;
		}
	 
	 	// Create inner pathnode grid
		
		float nodeGridSize = gridSize;
		Bounds mainMeshBounds = mainMesh.GetComponent<MeshFilter>().sharedMesh.bounds;
	 	// The step is gridSize divided by the mesh's world scale, so the spacing in world units is
	 	// gridSize. For example, gridSize 4 at scale 2 gives a step of 2 local units, which is 4
	 	// world units. Nodes start at the bounds minimum, and the maximum is excluded.
	 	for(float x = mainMeshBounds.min.x; x < mainMeshBounds.max.x; x += Mathf.Abs(nodeGridSize / mainMesh.transform.lossyScale.x))
	 	{
	 		for(float y = mainMeshBounds.min.y; y < mainMeshBounds.max.y; y += Mathf.Abs(nodeGridSize / mainMesh.transform.lossyScale.y))
	 		{
		 		for(float z = mainMeshBounds.min.z; z < mainMeshBounds.max.z; z += Mathf.Abs(nodeGridSize / mainMesh.transform.lossyScale.z))
		 		{
							GameObject node = (GameObject)Instantiate(pathnodePrefab);
					 		node.transform.parent = mainMesh.transform;       
					 		node.transform.localPosition = new Vector3(x, y, z);    									
						 	tempPathnodes.Add(node);

			 		yield return null;
		  		}
	  		}
	 	}
    }
    

    // SUBGEN2 - Utilise a Coroutine to link the nodes since doing it all at one frame appears
    // to lock Unity badly on awakening the level.
 	public IEnumerator LinkPathnodes(float linkSize)
 	{
 		Door[] doors = gameObject.GetComponentsInChildren<Door>();
 		List<GameObject> disabledDoors = new List<GameObject>();
 		foreach(Door door in doors)
 		{
 			// Door objects are switched off while linking so their colliders do not block the line
 			// tests. They are switched back on at the end, even when linking throws.
 			door.transform.parent.gameObject.SetActive(false);
 			disabledDoors.Add(door.transform.parent.gameObject);
 		} 

		IEnumerator e = LinkPathnode(zAlignedExit.pathnode, linkSize, true);
		bool success = true;
		while(success)
		{
			// The enumerator is advanced by hand inside try, because C# does not allow a yield
			// inside a try block that has a catch. An exception stops linking from this exit
			// without stopping the whole coroutine.
			try
			{
				success = e.MoveNext();
			}
			catch
			{
				Debug.LogWarning("LINK PATHNODES FAILED for " + name);
				break;												
			}
		yield return e.Current;
		}

	 	// Each extra exit starts its own flood fill. Nodes already reached from the z exit are
	 	// skipped through traversedNodes.
	 	foreach(RoomExit other in otherExits)
		{
			IEnumerator e2 = LinkPathnode(other.pathnode, linkSize, true);
			bool success2 = true;
			while(success2)
			{
				try
				{
			 		success2 = e2.MoveNext();
			 	}
				catch(Exception ex)
				{
					Debug.LogWarning("LINK PATHNODES FAILED for " + name + "\n" + ex.Message + "\n" + ex.StackTrace + "\n");
					break;												
				}
				yield return e2.Current;
			}
		}

 		foreach(GameObject disabledDoor in disabledDoors)
 		{
 			disabledDoor.SetActive(true);
 		} 

 	}
 	
 	public IEnumerator LinkPathnode(GameObject node, float linkSize, bool recursive)
	{           
			// We're using the link size not of the pathnode but of the level's smaller pathnodes. Using the 1.0f pathnode
			// size leads to leaks through thin level geometry seams
			
	 		if(!traversedNodes.Contains(node) && tempPathnodes.Contains(node))
			{
				yield return null;
		  		traversedNodes.Add(node);
	 	
				yield return null;	 
		  		// Move from temporary pathnodes to perm.
 				node.name = "Pathnode " + pathnodes.Count;
 				pathnodes.Add(node); 
 	
				yield return null;	 
				// The search radius is gridSize times linkSize. With a grid of 4 and the recursive
				// 1.1, the radius is 4.4, which reaches straight neighbours (4) but not diagonal
				// ones (about 5.66).
				Collider[] nodes = Physics.OverlapSphere(node.transform.position, pathnodeGridSize * linkSize, LayerMask.GetMask("Pathnode"));
		
				yield return null;
				foreach(Collider c in nodes)
				{
					// Pathnode colliders sit on a child object, so the node itself is the
					// collider's parent.
					if(c != node.GetComponentInChildren<SphereCollider>() && 
					   !node.GetComponent<Pathnode>().neighbours.Contains(c.transform.parent.gameObject.GetComponent<Pathnode>()))
					{
						// Check line of sight and only link if found without penetrating worldgeometry 
						// (i.e. leaking into another room).  A vertical extent of one unit is enough 
						// for the ai to be able to walk from one node to another reasonably easily

						yield return null;
						int mask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Environment", "StaticProps", 
					"Props", "PlayerShields", "EnemyShields", "IgnorePickups", 
					"DoorTrigger", "Transparent", "Map");
						RaycastHit hitInfo;
						// The tests are cast in both directions because a cast starting inside or
						// behind a one-sided surface can miss it going one way.
						if( !Physics.Linecast(node.transform.position, c.gameObject.transform.position, mask) &&
							!Physics.Linecast(c.gameObject.transform.position, node.transform.position, mask)	&&		
							// Raycast spherically as well due to the cataclysmic results of the ai being able to go through 
							// doors because due to being close to the edge of mesh/collider geometry
							!Physics.SphereCast(node.transform.position, pathnodeSize * 0.5f, c.gameObject.transform.position - node.transform.position, out hitInfo, Vector3.Distance(node.transform.position, c.gameObject.transform.position),	mask) &&
							!Physics.SphereCast(c.gameObject.transform.position, pathnodeSize * 0.5f, node.transform.position - c.gameObject.transform.position, out hitInfo,	Vector3.Distance(node.transform.position, c.gameObject.transform.position), mask))
						{

							yield return null;
							node.GetComponent<Pathnode>().ConnectWith(c.transform.parent.gameObject.GetComponent<Pathnode>());
							yield return null;

							// Neighbours not yet made permanent are flooded from depth-first,
							// using the fixed 1.1 link size.
							if(recursive && !pathnodes.Contains(c.transform.parent.gameObject))
							{
								IEnumerator e = LinkPathnode(c.transform.parent.gameObject, 1.1f, true);
								
								while(e.MoveNext())
								{	
									yield return e.Current;
								} 
			
								yield return null;								
							}
						}
					}
				}			
			}
	}

	#endregion //Various

	#region Triggers

	private void OnTriggerEnter(Collider col) { Trigger(col); }

	public void Trigger(Collider col)
	{
		// Colliders are resolved to the object one level below the root, where the chassis
		// interface is expected.
		IChassis_Mediator c = Ext_MB_GetInterface.GetInterface<IChassis_Mediator>(Ext_Transform_RootMinusOne.RootMinusOne(col.transform).gameObject);

		if(c != null)
		{
			// The room axes are read at entry time, so they follow the current transform.
			x = transform.right;
			y = transform.up;
			z = transform.forward;

			c.EnterRoom(this);
			// AI and NONE chassis trigger room entry but never reveal the map.
			if(mapMesh && c.playerID != PlayerID.AI && c.playerID != PlayerID.NONE) {
				mapMesh.SetActive(true);
			}
		}
	}
	
	public void RoomEntered(IChassis_Mediator player)
	{

		// Reading materials creates per-renderer instances. RoomExited destroys these instances
		// and restores the shared materials.
		foreach(var mat in mapMesh.GetComponent<Renderer>().materials) {
			mat.SetColor("_Color", activeMapMeshColor);
		}
		
		foreach(var r in mapMesh.GetComponentsInChildren<Renderer>(true)) {
			foreach(var mat in r.materials) {
				mat.SetColor("_Color", activeMapMeshColor);
			}
		}

		// The same player is never added twice, and a null player is not added but still triggers
		// the colour change.
		if(player != null && !_containedPlayers.Contains(player))
		{
			_containedPlayers.Add(player);
		}
		//trigger the staticTriggers which enable the dynamic stuff.
		//triggers the self actiavtion for the ones that do want to set themselves active
		if(_containedPlayers.Count > 0) {
			foreach(var c in childrenToTrigger) {
				c.Enable(this);
			}
		}
		// Exit colours are written once, on the first entry. Corridors get none, because
		// GetMapExitVertices returns nothing for them.
		if(!roomHasBeenEntered && !isClusterCorridor) {
			//the map item colors
			var colors = mapMeshInstance.colors;
			foreach(var kvp in mapKeyExitVerts) {
				Color color = Color.clear;
				switch(kvp.Key) {
					case DoorKeyColour.NONE:
						color = Color.black;
						break;
					case DoorKeyColour.GREEN:
						color = new Color(0.0f, 1.0f, 0.25f);
						break;
					case DoorKeyColour.RED:
						color = new Color(1.0f, 0.05f, 0.05f);
						break;
					case DoorKeyColour.YELLOW:
						color = new Color(0.7f, 0.7f, 0.07f);
						break;
					case DoorKeyColour.BLUE:
						color = new Color(0.1f, 0.1f, 1.0f);
						break;
				}

				// Alpha stays 0 so the exit keeps its colour but stays hidden until a visnode
				// reveals it.
				color.a = 0;

				for(int a = 0; a < kvp.Value.Count; a++) {
					// Indices past the instance's vertex count are skipped instead of throwing.
					if(kvp.Value[a] < colors.Length) {
						colors[kvp.Value[a]] = color;
					}
				}
			}
			mapMeshInstance.colors = colors;
		}
		if(!roomHasBeenEntered && !isClusterCorridor) {
			key = base.gameObject.GetComponentInChildren<DoorKeySpawn>();
			if(key) {
				key.key.transform.parent.GetComponent<MapItem>().MakeVisible();
			}
			//handle exit blockers
			if(zAlignedExit.blockedExit != null)
			{
				blockedExits.Add(zAlignedExit.blockedExit);
			}
			else if(zAlignedExit.connectingExit != null
			&& zAlignedExit.connectingExit.blockedExit != null) {
				blockedExits.Add(zAlignedExit.connectingExit.blockedExit);
			}

			foreach(RoomExit roomExit in otherExits)
			{
				if(roomExit.blockedExit != null)
				{
					blockedExits.Add(roomExit.blockedExit);
				}
				else if(roomExit.connectingExit != null
				&& roomExit.connectingExit.blockedExit != null) {
					blockedExits.Add(roomExit.connectingExit.blockedExit);
				}
			}
			if(isReactorRoom) {
				var mobs = gameObject.GetComponentsInChildren<MobSpawner>();
				foreach(var mob in mobs) {
					// Only the first spawner whose name contains "reactor" (ignoring case) is
					// kept.
					if(mob.gameObject.name.ToLower().Contains("reactor")) {
						reactor = mob.gameObject;
						break;
					}
				}
			}
			//handle chests.
			LootBox[] chests = gameObject.GetComponentsInChildren<LootBox>();
			this.chests.AddRange(chests);

			// The challenge flag is copied from isEventRoom only when the room is first entered.
			isChallengeRoom = isEventRoom;
		}
		roomHasBeenEntered = true;
	}

	public void RoomExited(IChassis_Mediator player)
	{
		// The instances are destroyed and the shared materials restored so the room drops back to
		// its inactive map colour.
		foreach(var m in mapMesh.GetComponent<Renderer>().materials) {
			Destroy(m);
		}
		mapMesh.GetComponent<Renderer>().sharedMaterials = _mapMeshSharedMats[0];
		int index = 1;
		foreach(var r in mapMesh.GetComponentsInChildren<Renderer>(true)) {
			foreach(var m in r.materials) {
				Destroy(m);
			}
			r.sharedMaterials = _mapMeshSharedMats[index];
			index++;
		}

		if(_containedPlayers.Contains(player)) {
			_containedPlayers.Remove(player);
		}

		// Children are disabled only when the last tracked player leaves.
		if(_containedPlayers.Count == 0) {
			foreach(var c in childrenToTrigger) {
				c.Disable(this);
			}
		}
	}

	public void OnMobSpawned(IAIInterface mob) {
		if(isEventRoom) {
			spawnedEventMobs.Add(mob);
		}
	}
	public void OnMobDie(IAIInterface mob) {
		//event.
		if(isEventRoom) {
			// Only mobs registered through OnMobSpawned count toward clearing the room.
			if(spawnedEventMobs.Contains(mob)) {
				spawnedEventMobs.Remove(mob);
				killedEventMobs.Add(mob);
				if(spawnedEventMobs.Count == 0) {
					DeactivateEventRoom();
				}
			}
		}
	}
	public void VisnodeSeen(Visnode vn, IChassis_Mediator player) {
		if(mapMesh && player.playerID != PlayerID.AI && player.playerID != PlayerID.NONE) {
			mapMesh.SetActive(true);
		}

		Color[] prev = mapMeshInstance.colors;
		// Either only this visnode's vertices or every vertex get alpha 1. The RGB set by
		// RoomEntered is kept.
		if(!vn.all) {
			foreach(var i in vn.mapVerts) {
				prev[i].a = 1.0f;

			}
		} else {
			for(int a = prev.Length, b = 0; b < a; b++) {
				prev[b].a = 1.0f;
			}
		}
		mapMeshInstance.colors = prev;
	}
	#endregion

	#region Navigation and Destination

	// Another (albeit marginally more clunky) way of creating a map exits -- this one lets us do it all via script, 
	// not touching the prefab. Would be preferable to do it in the prefab is possible, however
	public Dictionary<DoorKeyColour, List<Int32>> GetMapExitVertices()
	{
		// Corridors have no exit markings, and RoomEntered never colours them.
		if(isClusterCorridor)
			return new Dictionary<DoorKeyColour, List<Int32>>();
		
		// Vertices are keyed by position, so every vertex sharing a position, such as seams split
		// for normals or UVs, gets the same colour. The first exit to claim a position keeps it.
		Dictionary<Vector3, DoorKeyColour> verticesAndColour = new Dictionary<Vector3, DoorKeyColour>();
		Mesh mesh = mapMesh.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] verts = mesh.vertices;
		
		Door firstDoor;
		
		if(zAlignedExit.door != null)
			firstDoor = zAlignedExit.door.GetComponentInChildren<Door>();
		else if(zAlignedExit.connectingExit != null && zAlignedExit.connectingExit.door != null)
			firstDoor = zAlignedExit.connectingExit.door.GetComponentInChildren<Door>();
		else
			firstDoor = null;
		
		DoorKeyColour zAlignedColour = DoorKeyColour.GREEN;
		// Blocked exits are coloured NONE (black on the map). Open exits use the door's key
		// colour, and an unkeyed door or no door gives GREEN.
		if(zAlignedExit.blockedExit != null || (zAlignedExit.connectingExit != null && zAlignedExit.connectingExit.blockedExit != null))
			zAlignedColour = DoorKeyColour.NONE;
		else if(firstDoor != null)
		{
			if(firstDoor.keyColour != DoorKeyColour.NONE) zAlignedColour = firstDoor.keyColour;
			else zAlignedColour = DoorKeyColour.GREEN;
		}

		foreach(Int32 vertIndex in zAlignedExit.vertices)
		{
			if(!verticesAndColour.ContainsKey(verts[vertIndex]))
				verticesAndColour.Add(verts[vertIndex], zAlignedColour);
		}

		foreach(RoomExit otherExit in otherExits)
		{
			Door door;
			if(otherExit.door != null)
				door = otherExit.door.GetComponentInChildren<Door>();
			else if(otherExit.connectingExit != null && otherExit.connectingExit.door != null)
				door = otherExit.connectingExit.door.GetComponentInChildren<Door>();
			else
				door = null;
			
			DoorKeyColour colour = DoorKeyColour.GREEN;
			if(otherExit.blockedExit != null || (otherExit.connectingExit != null && otherExit.connectingExit.blockedExit != null))
				colour = DoorKeyColour.NONE;
			else if(door != null)
			{
				if(door.keyColour != DoorKeyColour.NONE) colour = door.keyColour;
				else colour = DoorKeyColour.GREEN;
			}
			
			foreach(Int32 vertIndex in otherExit.vertices)
			{
				if(!verticesAndColour.ContainsKey(verts[vertIndex]))
					verticesAndColour.Add(verts[vertIndex], colour);
			}	
		}
		
		// There a lot neater ways of doing this but this will get the job done.
		Dictionary<DoorKeyColour, List<Int32>> dictionary = new Dictionary<DoorKeyColour, List<int>>();
		// Every enum value gets a list, possibly empty, so indexing by colour later never misses.
		foreach(DoorKeyColour k in Tools.EnumValues<DoorKeyColour>())
		{
			dictionary.Add(k, new List<Int32>());
		}

		for(Int32 i = 0; i < verts.Length; ++i)
		{
			if(verticesAndColour.ContainsKey(verts[i]))
				dictionary[verticesAndColour[verts[i]]].Add(i);
		}
		return dictionary;
	}

	public override bool GetLocked()
	{
		try
		{
			// A destroyed object or a locked zone counts as locked, and any failure in the check
			// is also treated as locked.
			return gameObject == null || zoneLocked;
		}
		catch
		{
			return true;
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(GetTeleportTarget(), 2.0f);
	}

	public void SetTeleportTarget()
	{
		// A temporary collider lets the checks and wall raycasts below hit this room's mesh. It is
		// removed at the end of the method.
		mainMesh.AddComponent<MeshCollider>();

		// Get Room mesh centroid as the ideal target
		Vector3 centroid = Vector3.zero;
		Vector3[] vertices = mainMesh.GetComponent<MeshFilter>().sharedMesh.vertices;
		// The centroid is the plain average of the world-space vertices, not an area-weighted
		// centre.
		foreach(Vector3 v in vertices)  centroid += mainMesh.transform.TransformPoint(v);
		centroid /= vertices.Length;

		Vector3 target = centroid;
		float closest = float.MaxValue;

		// Find the PathnodePlaceholder that lies closest to the centroid
		foreach(PathnodePlaceholder p in placeholderPathnodes)
		{
			Vector3 candidate = mainMesh.transform.TransformPoint(p.localPosition);
			// Only placeholders with 2 units of clear space around them are candidates.
			if(!Physics.CheckSphere(candidate, 2.0f, LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Environment", "StaticProps", 
					"Props", "PlayerShields", "EnemyShields", "IgnorePickups", 
					"DoorTrigger", "Transparent", "Map")))
			{
				float dist = Vector3.Distance(candidate, centroid);
				if(dist < closest)
				{
					target = candidate;
					closest = dist;
				}
			}
		}

		// Worst case fallback. Shouldn't normally need to be used -- only if the pathnodes are broken or nonexistent
		if(closest == float.MaxValue && placeholderPathnodes.Count > 0)
		{
			target = mainMesh.transform.TransformPoint(placeholderPathnodes[zAlignedExit.pathnodePlaceholderId].localPosition);
		}
		else
		{
			// Raycast test
			List<Vector3> results = new List<Vector3>();

			// Casting toward all six walls and averaging the hit points re-centres the target
			// between opposite walls. A ray that hits nothing contributes the target itself.
			results.Add(WallHitTest(target, Vector3.up));
			results.Add(WallHitTest(target, Vector3.down));
			results.Add(WallHitTest(target, Vector3.left));
			results.Add(WallHitTest(target, Vector3.right));
			results.Add(WallHitTest(target, Vector3.forward));
			results.Add(WallHitTest(target, Vector3.back));

			Vector3 average = Vector3.zero;
			foreach(Vector3 v in results)
				average = average + v;

			average = average / results.Count;

			target = average;
		}
		
		// The target is stored in room-local space, so GetTeleportTarget follows the room if it
		// moves.
		localTeleportTarget = gameObject.transform.InverseTransformPoint(target);
		DestroyImmediate(mainMesh.GetComponent<MeshCollider>());
	}

	public Vector3 GetTeleportTarget() {
		return gameObject.transform.TransformPoint(localTeleportTarget);
	}

	public Vector3 WallHitTest(Vector3 position, Vector3 direction)
	{
		RaycastHit hit;
		// When nothing is hit, the start position is returned unchanged.
		if(Physics.Raycast(position, direction, out hit, float.MaxValue, 
					LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Environment", "StaticProps", 
					"Props", "PlayerShields", "EnemyShields", "IgnorePickups", 
					"DoorTrigger", "Transparent", "Map")))
			return hit.point;
		else
			return position;

	}

	#endregion //Navigation and Destination
}
