using System;
using UnityEngine;

/// <summary>
/// What a biome's level is made of and how it is laid out: its room, corridor, flange and door
/// prefabs, how many clusters and how large, and the chances and angles of placement. Distances
/// are in world units, angles in degrees, chances from 0 to 1.
/// </summary>
[Serializable]
public class BiomeSettings {
    public GameObject[] rooms;
    /// <summary>Short rooms that may stand between a room and the room added at its exit.</summary>
    public GameObject[] clusterCorridors;
    /// <summary>Pieces welded across the gap between two joined exits.</summary>
    public GameObject[] flanges;
    public GameObject[] doors;
    /// <summary>Closes an exit that leads nowhere: set in its opening, facing as the exit faces; its mesh is made solid.</summary>
    public GameObject blocker;
    /// <summary>The way out of the level (an ExitPortal): set in an open exit of the last cluster, where a next cluster would grow.</summary>
    public GameObject exitPortal;

    public int numClusters = 1;
    /// <summary>How far beyond an open exit of a cluster the next cluster grows.</summary>
    public float clusterDistance = 40f;
    public int targetClusterSize = 5;
    public int targetClusterNumLevels = 3;
    public int targetNumRoomsMax = 20;
    public int clusterLoopNumIterations;
    public float clusterLoopMinLength;
    public float clusterLoopMaxLength;
    public float clusterRoomCorridorChance;
    public float clusterAngleSnap = 90f;
    public float clusterRoomAngleSnap = 90f;
    public float clusterRandomTranslation;
    public float clusterRandomAngle;
    public float roomGap = 1f;
    public float doorChance;
    public float doorMargin;
}
