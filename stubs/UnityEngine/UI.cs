// Stand-in for Unity's UI, TextMeshPro and web requests: the controls hold their values and fire
// onValueChanged when a value changes, as Unity's do; a request is a real HTTP GET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Component
    {
        /// <summary>
        /// Listeners get no argument, unlike Unity's Toggle, Slider and dropdown, whose
        /// onValueChanged passes the new value.
        /// </summary>
        public readonly UnityEvent onValueChanged = new UnityEvent();
        private bool on = true;

        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged.Invoke(); } }
        }
    }

    public class Slider : Component
    {
        public readonly UnityEvent onValueChanged = new UnityEvent();
        /// <summary>
        /// Starts at 1 and is never clamped, unlike Unity's Slider, which starts at its minimum of
        /// 0 and keeps to its range.
        /// </summary>
        private float current = 1;

        public float value
        {
            get => current;
            set { if (current != value) { current = value; onValueChanged.Invoke(); } }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>There is no layout here.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : Component
    {
        public class OptionData { public string text; }

        public readonly UnityEvent onValueChanged = new UnityEvent();
        public readonly List<OptionData> options = new List<OptionData>();
        private int current;

        public int value
        {
            get => current;
            set { if (current != value) { current = value; onValueChanged.Invoke(); } }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<string> names) => options.AddRange(names.Select(n => new OptionData { text = n }));
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private string url;
        public Result result = Result.InProgress;
        public readonly DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        /// <summary>Waits for the answer here, so the coroutine that yields it goes on at the next frame.</summary>
        public AsyncOperation SendWebRequest()
        {
            string error;
            try
            {
                using var response = client.GetAsync(url).Result;
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.StatusCode.ToString();
            }
            catch (AggregateException e)
            {
                result = Result.ConnectionError;
                error = e.GetBaseException().Message;
            }
            if (result != Result.Success) { Console.WriteLine("GET " + url + " failed: " + error); }
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text;
    }
}
