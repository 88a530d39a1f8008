/*
 * Lists a planet's possible starting owners: either player, or none.
 */
using System;
using DefaultNamespace;
using UnityEngine;
using Random = UnityEngine.Random;

public enum InitialOwner
{
    Player1,
    Player2,
    NotOwned,
    
}
