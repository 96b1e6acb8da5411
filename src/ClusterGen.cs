using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds room clusters as coroutines that the caller drives with MoveNext, so work is spread over
/// frames; nested coroutines are pumped inline and their yields are passed up unchanged.
/// </summary>
public class ClusterGen {
	
	private BiomeSettings biomeSettings;
	private SUBGEN2Config subgenConfig;
	private CorridorGen corridorGen;
	private BiomeGen biomeGen;
	private SUBGEN2 subgen;
	
	public ClusterGen(BiomeSettings biomeSettings, SUBGEN2Config subgenConfig, BiomeGen biomeGen, SUBGEN2 subgen) {
		this.biomeSettings = biomeSettings;
		this.subgenConfig = subgenConfig;
		this.biomeGen = biomeGen;
		this.subgen = subgen;
	}
	
	/// <summary>
	/// The finished Cluster is written to clusterReturn.otherValue only after every room has been
	/// added, so the caller must not read it before this enumerator is exhausted.
	/// </summary>
	public IEnumerator GenerateCluster(Vector3 position, RoomExit otherClusterExit, Boxed clusterReturn) {
		//Generate room cluster
		GameObject cluster = new GameObject("cluster");
		cluster.transform.parent = SUBGEN2.GET.world.transform;
		cluster.transform.position = position;
		var c = cluster.AddComponent<Cluster>();

		//Yield execution here so that we don't slow down the main thread too much
		yield return null;
		
		//Make corridor generator for this cluster
		corridorGen = new CorridorGen(biomeSettings, subgenConfig, biomeGen);

		//Yield execution here so that we don't slow down the main thread too much
		yield return null;

		// The first call has no parent exit and forces nothing; the root room is placed at
		// position and its own recursion grows the rest of the cluster up to targetClusterSize.
		var coroutine = AddRoomToCluster(null, biomeSettings.targetClusterSize, 0, position, otherClusterExit, c, false, true, null, new Boxed()); // Starts others rooming the cluster
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		//Yield execution here so that we don't slow down the main thread too much
		yield return null;

		//Set the returned item as our cluster
		clusterReturn.otherValue = c;
	}
	
	/// <summary>
	/// Each iteration may join one pair of unused exits with a corridor, so at most
	/// clusterLoopNumIterations loops are added; it stops early once fewer than two unused exits
	/// remain.
	/// </summary>
	public IEnumerator GenerateClusterLoops(Cluster cluster) {
		//Connect some exits to allow for loops in the cluster
		int numClusterLoopIterations = biomeSettings.clusterLoopNumIterations;
		for (int i = 0; i < numClusterLoopIterations; i += 1) {
			
			//Check that we have two unused exits
			if (cluster.unusedExits.Count < 2) { break; }
			
			//Pick a start exit
			RoomExit start = cluster.unusedExits[Rand.R(0, cluster.unusedExits.Count)];
			
			//Find exits that are within distance of the starting exit
			List<RoomExit> nearbyUnusedExits = new List<RoomExit>();

			//Yield execution here so that we don't slow down the main thread too much
			yield return null;

			// Candidates must lie strictly farther than clusterLoopMinLength and no farther than
			// clusterLoopMaxLength, and belong to a different room, so a corridor never loops back
			// onto its own room.
			foreach (RoomExit exit in cluster.unusedExits) {
				float dist = Vector3.Distance(start.exit.transform.position, exit.exit.transform.position);

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				if (	start != exit &&
						dist <= biomeSettings.clusterLoopMaxLength &&
						dist > biomeSettings.clusterLoopMinLength &&
						exit.room != start.room
					)
				{
					nearbyUnusedExits.Add(exit);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
			}
			
			//Pick a random end exit
			if (nearbyUnusedExits.Count > 0) {
				RoomExit end = nearbyUnusedExits[Rand.R(0, nearbyUnusedExits.Count)];

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				// corridorGen is created in GenerateCluster, so that method must have run on this
				// instance before loops are generated.
				var boxed = new Boxed();
				var coroutine = corridorGen.Generate(start, end, cluster.gameObject, boxed);
				while (coroutine.MoveNext()) { 
					yield return coroutine.Current;
				}
				
				//If corridor generation was succesfull remove exits from list of unused ends and mark to not generate in cluster generation
				if (start.room != end.room && boxed.boolValue) {

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					// Both exits are removed only when the corridor reports success; on failure
					// they stay available for later iterations or cluster joining.
					cluster.unusedExits.Remove(start);
					cluster.unusedExits.Remove(end);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

				}
			}
		}

		yield break;
	}
	
	/// <summary>
	/// Places one room at parentExit, or the root room when the cluster is empty, then recurses
	/// through its exits. force skips the size, level and room-count limits and also suppresses the
	/// door. The placed object, or null, is written to gameObjectReturn.otherValue at the end.
	/// </summary>
	public IEnumerator AddRoomToCluster(RoomExit parentExit, int maxClusterSize, int level, Vector3 position, RoomExit otherClusterExit, Cluster cluster, bool force, bool addSubRooms, GameObject roomPrefabOverride, Boxed gameObjectReturn) { //Generate a single room and it's sub-rooms for a cluster
		
		bool unusedExit = false;
		GameObject roomAdded = null;
		
		//Yield execution here so that we don't slow down the main thread too much
		yield return null;
		
		Room parentRoom = null;
		if (parentExit != null) {
			parentRoom = parentExit.room;
			// Instances carry "(Clone)" in their names; stripping it lets the prefab-name
			// comparisons below match the parent's prefab.
			parentRoom.name = parentRoom.name.Replace("(Clone)", string.Empty);

			//Yield execution here so that we don't slow down the main thread too much
			yield return null;
		}

		// Growth stops at whichever limit is hit first: cluster room count, recursion depth, or
		// the biome's total room count.
		if (force || (cluster.rooms.Count < maxClusterSize && level < biomeSettings.targetClusterNumLevels && biomeGen.GetNumRooms() < biomeSettings.targetNumRoomsMax)) { //Add a room
			
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;

			GameObject roomPrefab = biomeSettings.rooms[Rand.R(0, biomeSettings.rooms.Length)];
			
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;
			
			//Try to change the room prefab until it is different from the current parent room
			while (cluster.rooms.Count > 0 && roomPrefab.name == parentRoom.name) {
				roomPrefab = biomeSettings.rooms[Rand.R(0, biomeSettings.rooms.Length)];

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}

			//If we are a corridor try to change the room prefab until it is different from the parent corridor
			while (cluster.rooms.Count > 0 && parentRoom.isClusterCorridor && roomPrefab.name == parentRoom.name) {
				roomPrefab = biomeSettings.rooms[Rand.R(0, biomeSettings.rooms.Length)];

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}
			
			//Try to assign a new room prefab until it has not been used yet
			int usedRoomCheckIterations = 0;
			// Retries are capped by usedRoomCheckIterations; once all layouts are used, the last
			// pick is kept and may repeat a layout.
			while (subgen.usedRoomNames.Contains(roomPrefab.name)) {

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				roomPrefab = biomeSettings.rooms[Rand.R(0, biomeSettings.rooms.Length)];

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				usedRoomCheckIterations++;

				if (usedRoomCheckIterations > subgen.config.usedRoomCheckIterations) {
					break;
				}
			}

			// The picked name is recorded even if an override or corridor replaces it below, or
			// the room is later discarded for intersecting.
			subgen.usedRoomNames.Add(roomPrefab.name);

			//Yield execution here so that we don't slow down the main thread too much
			yield return null;
			
			//If we have a room prefab term then use that instead of the random one we picked
			if (roomPrefabOverride != null) {
				roomPrefab = roomPrefabOverride;
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			} else if (parentRoom != null && !parentRoom.isClusterCorridor && Rand.R(0f, 1f) <= biomeSettings.clusterRoomCorridorChance && level + 1 < biomeSettings.targetClusterNumLevels) {
				//Try to place a corridor between the current room and it's parent if we are allowed
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				roomPrefab = biomeSettings.clusterCorridors[Rand.R(0, biomeSettings.clusterCorridors.Length)];
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}

			GameObject subRoomContainer = null;
			
			GameObject room = Object.Instantiate(roomPrefab);
			var r = room.GetComponent<Room>();
			
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;
			yield return null;
			
			r.DisablePropColliders();
			
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;

			//Destroy the map mesh markers
			var mapMesh = r.mapMesh;
			if (mapMesh != null) {
				// Children are destroyed from the last index down because DestroyImmediate removes
				// them at once and would shift lower indices.
				for (int i = mapMesh.transform.childCount - 1; i >= 0; i--) {
					Object.DestroyImmediate(mapMesh.transform.GetChild(i).gameObject);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
			}

			//Set the exit's room to be the current room
			r.zAlignedExit.room = r;
			foreach (var otherExit in r.otherExits) {
				otherExit.room = r;
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}
			
			if (cluster.rooms.Count == 0) { //Setup first cluster room
				//Position the new room
				room.transform.position = position;
				room.transform.parent = cluster.gameObject.transform;
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
						
				// With no other cluster to face, every axis gets a random angle rounded to a
				// multiple of clusterAngleSnap; with snap 90, a roll of 130 gives 90.
				if (otherClusterExit == null) {
					//Give room random snapped rotation
					room.transform.rotation = Quaternion.Euler(	Mathf.Round(Rand.R(0f, 360f) / biomeSettings.clusterAngleSnap) * biomeSettings.clusterAngleSnap,
																Mathf.Round(Rand.R(0f, 360f) / biomeSettings.clusterAngleSnap) * biomeSettings.clusterAngleSnap,
																Mathf.Round(Rand.R(0f, 360f) / biomeSettings.clusterAngleSnap) * biomeSettings.clusterAngleSnap);
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				} else {
					//Add randomness to the rooms position and look at the other cluster
					room.transform.Translate(new Vector3(	Rand.R(-biomeSettings.clusterRandomTranslation, biomeSettings.clusterRandomTranslation),
															Rand.R(-biomeSettings.clusterRandomTranslation, biomeSettings.clusterRandomTranslation),
															Rand.R(-biomeSettings.clusterRandomTranslation, biomeSettings.clusterRandomTranslation))
															);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					// LookAt runs after the random translation so the room faces the target from
					// its final position; the extra random rotation then adds spread of up to
					// clusterRandomAngle degrees per axis.
					room.transform.LookAt(otherClusterExit.exit.transform.position);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					room.transform.Rotate(new Vector3(	Rand.R(-biomeSettings.clusterRandomAngle, biomeSettings.clusterRandomAngle),
														Rand.R(-biomeSettings.clusterRandomAngle, biomeSettings.clusterRandomAngle),
														Rand.R(-biomeSettings.clusterRandomAngle, biomeSettings.clusterRandomAngle))
												);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
			} else { //Setup rooms added to cluster (these need two additional container gameobjects that make proper rooming easier)
				// The container sits roomGap in front of the parent exit. It is first parented to
				// the exit so the 180 degree turn about local y is applied relative to the exit,
				// then moved under the cluster.
				subRoomContainer = new GameObject("sub_room");
				//Position parent anchor at parent exit
				subRoomContainer.transform.position = parentExit.exit.transform.position;
				//Translate the anchor away from the insertion point by the roomGap so that the new room won't intersect the parent room
				subRoomContainer.transform.position += parentExit.exit.transform.forward * biomeSettings.roomGap;

				//Only move z with parent exit every 90 degrees on y, face other way (into parent)
				subRoomContainer.transform.rotation = parentExit.exit.transform.rotation;
				subRoomContainer.transform.parent = parentExit.exit.transform;

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				subRoomContainer.transform.localRotation = Quaternion.Euler(subRoomContainer.transform.localRotation.eulerAngles.x, subRoomContainer.transform.localRotation.eulerAngles.y + 180f, subRoomContainer.transform.localRotation.eulerAngles.z); 
				// The random roll about the facing axis is snapped to clusterRoomAngleSnap so the
				// new room's exit can still line up with the parent exit.
				subRoomContainer.transform.Rotate(Vector3.forward, Mathf.Round(Rand.R(0f, 360f) / biomeSettings.clusterRoomAngleSnap ) * biomeSettings.clusterRoomAngleSnap); //Rotate anchor around the fwd direction (z) by a snapped angle
				subRoomContainer.transform.parent = cluster.gameObject.transform;

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				room.transform.parent = subRoomContainer.transform; //ORIENTATIONAL TRANSLATION_VECTOR (inverse translate)
				// Offsetting the room by the negative of its own exit's local position puts that
				// exit on the container's origin, so it meets the parent exit across the gap.
				room.transform.localPosition = -r.zAlignedExit.exit.transform.localPosition;
				room.transform.localRotation = Quaternion.identity;

				//Link the rooms together so they are oriented the same
				r.parentRoom = parentRoom;

				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}
			
			//Check if the room intersects
			bool intersected = false;
			if (cluster.rooms.Count == 0) {
				// The first room is tested with nothing excluded; later rooms exclude the parent
				// mesh, which they touch by design.
				intersected = CollisionCheck.Intersects(r, new GameObject[0]);
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			} else {
				intersected = CollisionCheck.Intersects(r, new GameObject[]{parentRoom.mainMesh});
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
			}
			
			if (!intersected) { //If this room doesn't intersect then add it to the cluster
				
				// The flange is placed at the new room's exit and its two exits are welded, by
				// vertex alignment, to the parent exit and to the new room's exit, closing the
				// roomGap.
				if (cluster.rooms.Count > 0) {
					//Instantiate a empty flange and connect the two rooms together
					GameObject roomFlange = Object.Instantiate(biomeSettings.flanges[Rand.R(0, biomeSettings.flanges.Length)]);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					Room f = roomFlange.GetComponent<Room>();
					roomFlange.transform.parent = room.transform;
					roomFlange.transform.localPosition = r.zAlignedExit.exit.transform.localPosition;
					roomFlange.transform.localRotation = r.zAlignedExit.exit.transform.localRotation;

					//Set old exits and new exit to this room
					f.zAlignedExit.room = f;
					f.otherExits[0].room = f;

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					//Connect the flange
					CorridorGen.AlignVertices(f.zAlignedExit, parentExit, true);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					CorridorGen.AlignVertices(f.otherExits[0], r.zAlignedExit, true);

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					//Make the flange vertices unique
					f.mapMesh.GetComponent<MeshFilter>().mesh = CorridorGen.MakeVerticesUnique(Object.Instantiate(f.mapMesh.GetComponent<MeshFilter>().sharedMesh));

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;

					//Add mesh collider to flange
					f.mainMesh.AddComponent<MeshCollider>();

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
				
				// Sub-rooms are stored as their container, since the container carries the
				// placement; the root room is stored directly.
				if (cluster.rooms.Count == 0) {
					//Add the room the the cluster's room list
					cluster.rooms.Add(room);
					roomAdded = room;

					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				} else {
					//Add the sub room the the cluster's room list
					cluster.rooms.Add(subRoomContainer);
					roomAdded = subRoomContainer;
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
				
				//Connect the parent room to this room
				if (parentRoom != null) {
					r.ConnectWith(parentRoom);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
				
				//Scale lights Main mesh and Transformation vector position
				r.ScaleLights(subgenConfig.worldScale);
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
				
				//Add generator to room for further neighbour generation
				r.biomeGen = biomeGen;
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;
				
				//Add mesh collider to room
				r.mainMesh.AddComponent<MeshCollider>();
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				r.InitMarkers();
				
				//Yield execution here so that we don't slow down the main thread too much
				yield return null;

				// The two exits are linked both ways; FitDoorToExit reads connectingExit to size
				// doors across both openings.
				if (parentExit != null) {
					r.zAlignedExit.connectingExit = parentExit;
					parentExit.connectingExit = r.zAlignedExit;
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
				
				//Add sub-rooms to room
				if (addSubRooms) {
					//Make the initial cluster room generate more rooms
					if (cluster.rooms.Count == 1 && parentExit == null && otherClusterExit == null) {
						// The same gameObjectReturn is passed down, so the value written by this
						// call at its end overwrites the children's values.
						var coroutine = AddRoomToCluster(r.zAlignedExit, maxClusterSize, level + 1, Vector3.zero, null, cluster, false, true, null, gameObjectReturn); //Start others rooming the cluster
						while (coroutine.MoveNext()) {
							yield return coroutine.Current;
						}
						//Yield execution here so that we don't slow down the main thread too much
						yield return null;
					}
					
					foreach (RoomExit exit in r.otherExits) {
						var coroutine = AddRoomToCluster(exit, maxClusterSize, level + 1, Vector3.zero, null, cluster, false, true, null, gameObjectReturn); //Start others rooming the cluster
						while (coroutine.MoveNext()) {
							yield return coroutine.Current;
						}
						//Yield execution here so that we don't slow down the main thread too much
						yield return null;
					}
				}
				
				//Add a door to the exit
				if (Rand.R(0f, 1f) <= biomeSettings.doorChance && parentExit != null && !force) {
					GameObject door = Object.Instantiate(biomeSettings.doors[Rand.R(0, biomeSettings.doors.Length)]);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
					
					door.transform.position = parentExit.exit.transform.position;
					//Translate the door to be in the center of the exits between the two rooms
					door.transform.position = (parentExit.exit.transform.position + r.zAlignedExit.exit.transform.position) * 0.5f;
					door.transform.rotation = parentExit.exit.transform.rotation;
					door.transform.parent = parentExit.exit.transform;
					parentExit.door = door;
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
					
					FitDoorToExit(door, parentExit, biomeSettings.doorMargin);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
			} else {
				//Room intersects do not add
				if (cluster.rooms.Count == 0) {
					// The root room is destroyed directly; a sub-room is destroyed through its
					// container, which owns it.
					Object.DestroyImmediate(room);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				} else {
					Object.DestroyImmediate(subRoomContainer);
					
					//Yield execution here so that we don't slow down the main thread too much
					yield return null;
				}
				//We coudn't place this room
				unusedExit = true;
			}
		} else {
			//We didn't need to make a room for this exit
			unusedExit = true;
		}
		
		//Add unused exit to the list of exits that can be used to connect clusters
		if (unusedExit && !cluster.unusedExits.Contains(parentExit)) {
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;

			cluster.unusedExits.Add(parentExit);
			
			//Yield execution here so that we don't slow down the main thread too much
			yield return null;
		}

		//Set return value
		gameObjectReturn.otherValue = roomAdded;
	}
	
	/// <summary>
	/// Scales the door so it covers the exit opening by doorMargin. When the door's and the hole's
	/// orientations differ it turns the door 90 degrees and measures again, for at most two passes,
	/// and stops early if either shape is square.
	/// </summary>
	public static void FitDoorToExit(GameObject door, RoomExit exit, float doorMargin) {
		bool doorPortrait = false;
		bool exitPortrait = false;
		bool square = false;
		
		bool firstIteration = true;
		int executionCount = 0;
		
		//Toggle the childrens' colliders so that we can get an accurate sizing
		Door doorComponent = door.GetComponentInChildren<Door>();
		BoxCollider bc = null;
		if (doorComponent != null) {
			doorComponent.ToggleColliders(true);
			
			// Colliders are switched on first, since the door's size is taken from a BoxCollider;
			// bc must exist or the measurement fails.
			bc = doorComponent.GetComponentInChildren<BoxCollider>();
		} else {
			bc = door.GetComponentInChildren<BoxCollider>();
		}
		
		
		//Iterate twice to attempt to correct the door aspect if we could not on first try
		while ((firstIteration || doorPortrait != exitPortrait) && !square && executionCount < 2) {
			executionCount++;
			
			firstIteration = false;
			
			//Find the door's bounding sizes XY in door localspace
			Vector3 p1 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(-bc.size.x, bc.size.y, -bc.size.z) * 0.5f)); 
			Vector3 p2 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(bc.size.x, bc.size.y, -bc.size.z) * 0.5f));
			Vector3 p3 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(-bc.size.x, -bc.size.y, -bc.size.z) * 0.5f));
			Vector3 p4 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(bc.size.x, -bc.size.y, -bc.size.z) * 0.5f));
			Vector3 p5 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(-bc.size.x, bc.size.y, bc.size.z) * 0.5f));
			Vector3 p6 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(bc.size.x, bc.size.y, bc.size.z) * 0.5f));
			Vector3 p7 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(-bc.size.x, -bc.size.y, bc.size.z) * 0.5f));
			Vector3 p8 = door.transform.InverseTransformPoint(bc.transform.TransformPoint(bc.center + new Vector3(bc.size.x, -bc.size.y, bc.size.z) * 0.5f));
			
			//Find X-axis size (width)
			float m = Mathf.Min(p1.x, p2.x, p3.x, p4.x, p5.x, p6.x, p7.x, p8.x);
			float n = Mathf.Max(p1.x, p2.x, p3.x, p4.x, p5.x, p6.x, p7.x, p8.x);
			
			//Find Y-axis size (height)
			float l = Mathf.Min(p1.y, p2.y, p3.y, p4.y, p5.y, p6.y, p7.y, p8.y);
			float o = Mathf.Max(p1.y, p2.y, p3.y, p4.y, p5.y, p6.y, p7.y, p8.y);
			
			float doorW = n - m;
			float doorH = o - l;

			// Despite the name, doorPortrait is true when the shape is wider than tall;
			// exitPortrait uses the same rule, so the two compare consistently.
			doorPortrait = doorW > doorH;
			if (doorW == doorH) { square = true; }
			
			//Find the door's bounding sizes XY in exits' room localspace
			Mesh exitMesh = exit.room.mainMesh.GetComponent<MeshFilter>().sharedMesh;
			
			m = float.MaxValue;
			n = float.MinValue;
			l = float.MaxValue;
			o = float.MinValue;
			
			Vector3[] vertices = exitMesh.vertices;
			foreach (int index in exit.vertices) {
				// Only the vertex indices listed for this exit are read, measured in door space so
				// they are comparable with doorW and doorH.
				Vector3 pt = door.transform.InverseTransformPoint(exit.room.mainMesh.transform.TransformPoint(vertices[index]));     
				m = Mathf.Min(m, pt.x);
				n = Mathf.Max(n, pt.x);
				l = Mathf.Min(l, pt.y);
				o = Mathf.Max(o, pt.y);
			}
			
			float holeW = n - m;
			float holeH = o - l;
			
			exitPortrait = holeW > holeH;
			if (holeW == holeH) { square = true; }
			
			//If the hole and door are not the same aspect then rotate the door 90 degrees to match it as best we can
			if (doorPortrait != exitPortrait) {
				// A quarter turn about the door's facing axis swaps width and height; the next
				// pass measures again and scales the door.
				door.transform.Rotate(Vector3.forward, 90f);
			} else {
				//Use the bounding box to find a scaling factor to make the door larger than the actual hole so no zfighting occurs
				float holeConnectedW = holeW;
				float holeConnectedH = holeH;
				if (exit.connectingExit != null && exit.connectingExit.room.mainMesh != null) {
					//If we have a connected exit then use both exits to compute door size
					Mesh connectedExitMesh = exit.connectingExit.room.mainMesh.GetComponent<MeshFilter>().sharedMesh;
					
					m = float.MaxValue;
					n = float.MinValue;
					l = float.MaxValue;
					o = float.MinValue;
					
					Vector3[] connectedVertices = connectedExitMesh.vertices;
					foreach (int index in exit.connectingExit.vertices) {
						Vector3 pt = door.transform.InverseTransformPoint(exit.connectingExit.room.mainMesh.transform.TransformPoint(connectedVertices[index]));     
						m = Mathf.Min(m, pt.x);
						n = Mathf.Max(n, pt.x);
						l = Mathf.Min(l, pt.y);
						o = Mathf.Max(o, pt.y);
					}
					
					holeConnectedW = n - m;
					holeConnectedH = o - l;
				}
				
				// The target size is the mean of both openings plus the margin. With holes 2 and
				// 2.2, a margin of 0.1 and doorW 1, xScale is 2.2. The larger of the two scales is
				// used on both axes, keeping the aspect ratio; z stays 1.
				float xScale = ((holeW + holeConnectedW) * 0.5f + doorMargin) / doorW; 
				float yScale = ((holeH + holeConnectedH) * 0.5f + doorMargin) / doorH;
				
				float scaleFactor = Mathf.Max(xScale, yScale);
				door.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1f);
			}
		}
	}
}
