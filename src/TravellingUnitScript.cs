using DefaultNamespace.TravellingUnit;
using UnityEngine;

/// <summary>
/// The object of a group of units in flight, made by MakeTurn.sendUnits; it follows the units.
/// </summary>
public class TravellingUnitScript : MonoBehaviour
{
    public TravellingUnitObject travellingObject;

    void Update()
    {
        transform.position = travellingObject.position;
    }
}
