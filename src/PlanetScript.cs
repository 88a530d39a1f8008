using System.Collections.Generic;
using DefaultNamespace;
using TMPro;
using UnityEngine;

/// <summary>
/// A planet in the arena: makes its Planet, shows its units, and takes the mouse and keyboard
/// input of the side that is a PhysicalPlayer. The actions run at the next turn.
/// </summary>
public class PlanetScript : MonoBehaviour
{
    // Shared by all planets: the person's selection.
    private static readonly HashSet<Planet> selected = new HashSet<Planet>();
    public InitialOwner InitialOwner;
    [SerializeField] private int startingUnits;
    [SerializeField] private GameObject upgradeArrow;
    public Planet planet;
    private TMP_Text unitsText;

    void Awake()
    {
        selected.Clear();
        planet = new Planet
        {
            position = transform.position,
            units = startingUnits,
            maxUnits = Constants.MAX_CAPACITY_BY_LEVEL[0],
            getsUnitInTurns = Constants.PRODUCTION_PER_TURN_BY_LEVEL[0],
        };
        unitsText = GetComponentInChildren<TMP_Text>();
    }

    void Update()
    {
        unitsText.text = planet.units.ToString();
        if (Input.GetKeyUp(KeyCode.Space) && IsPersonsPlanet())
        {
            selected.Add(planet);
        }
    }

    void OnMouseOver()
    {
        var isPersonsPlanet = IsPersonsPlanet();
        upgradeArrow.SetActive(isPersonsPlanet);
        if (Input.GetMouseButtonUp(0) && isPersonsPlanet)
        {
            selected.Add(planet);
        }
        else if ((Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) && selected.Count > 0)
        {
            var game = FindFirstObjectByType<MakeTurn>();
            var person = Person();
            foreach (var origin in selected)
            {
                person.actions.Add(new SendUnitAction(origin, planet, game, origin.units));
            }
            selected.Clear();
        }
    }

    void OnMouseExit()
    {
        upgradeArrow.SetActive(false);
    }

    /// <summary>Wired to the upgrade arrow's click.</summary>
    public void Upgrade()
    {
        var person = Person();
        person.actions.Add(new UpgradeAction(planet, person));
    }

    Player Person()
    {
        var game = FindFirstObjectByType<MakeTurn>();
        return game.player1 as PhysicalPlayer ?? game.player2 as PhysicalPlayer;
    }

    bool IsPersonsPlanet() => planet.owner != null && planet.owner == Person();
}
