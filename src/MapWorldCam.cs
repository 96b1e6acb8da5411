/*
 * Adds nothing to WorldCamBase, so it only registers its cameras with a parent controller.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using CielaSpike;

public class MapWorldCam : WorldCamBase
{
}
