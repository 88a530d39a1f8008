/*
 * Ties a child slider to the first AudioSource found and keeps the chosen volume in the static
 * Global.volume.
 */
using UnityEngine;
using UnityEngine.UI;
using DefaultNamespace;

public class VolumeSetting : MonoBehaviour
{
    private AudioSource audioSource;
    private Slider slider;

    void Start()
    {
        slider = this.GetComponentInChildren<Slider>();
        audioSource = FindFirstObjectByType<AudioSource>();

        // Null means no volume was stored yet, so the slider keeps its own value.
        if (Global.volume != null)
        {
            slider.value = (float)Global.volume;            
        }
    }

    
    public void onValueChanged()
    {
        Global.volume = slider.value;
        audioSource.volume = slider.value;
    }
}
