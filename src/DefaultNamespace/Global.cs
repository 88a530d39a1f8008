/*
 * Static state shared across the game: the two selected bots, the volume, the pause flag, a
 * string-keyed value store and the list of planet-taken hooks.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace.UI;
using UnityEngine;

namespace DefaultNamespace
{
    public static class Global
    {
        /// <summary>
        /// The bots web service; the environment variable BOTS_SITE_URL points it elsewhere.
        /// </summary>
        public static string siteURL = Environment.GetEnvironmentVariable("BOTS_SITE_URL") ?? "https://bots.example/";
        /// <summary>
        /// Calls each registered hook in list order with the taken planet; with no hooks it does
        /// nothing.
        /// </summary>
        public static void triggerPlanetTaken(Planet planet)
        {
            foreach (var action in onPlanetTakenHook)
            {
                action(planet);
            }
        }

        public static Dictionary<string, string> values = new Dictionary<string, string>();
        public static List<Action<Planet>> onPlanetTakenHook = new List<Action<Planet>>();
        public static BotObj bot1;
        public static BotObj bot2;
        public static float? volume;
        public static bool paused;
    }
}
