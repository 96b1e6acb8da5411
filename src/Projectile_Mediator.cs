/*
 * This Strange IoC mediator for a projectile view holds the injected view and adds no behaviour.
 */
using Polyglot;
using Rewired;
using TELDANEX.DistrictOne;
using strange.extensions.mediation.impl;
using UnityEngine;
using GameStateEvent = evt.GameStateEvent;

public class Projectile_Mediator : Mediator
{
    [Inject]
    public Projectile_View view { get; set; }

}
