/*
 * Opens a fixed site address when called, for example from a UI button.
 */
using UnityEngine;

public class VisitSiteScript : MonoBehaviour
{
    public void VisitSite()
    {
        Application.OpenURL("https://bot-arena.example/");
    }
}
