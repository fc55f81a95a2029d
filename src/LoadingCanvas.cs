/*
 * Loading indicator that survives scene loads and pulses its image's alpha while enabled. Enabled
 * wraps the image's enabled flag and records when it was switched on, which sets the pulse phase.
 * Every change of active scene switches it off again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Prefab]
public class LoadingCanvas : GlobalBehaviour<LoadingCanvas> {

    public Image ImageComponent;
    public float Speed = 1;

    private float enableTime;
    
    private void Awake()
    {
        Enabled = false;

        SceneManager.activeSceneChanged += OnSceneChanged;

        DontDestroyOnLoad(this.gameObject);
    }

    public bool Enabled
    {
        get
        {
            return ImageComponent.enabled;
        }
        set
        {
            ImageComponent.enabled = value;
            if (value)
            {
                enableTime = Time.time;
            }
        }
    }

    void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;
    }

    private void OnSceneChanged(Scene from, Scene to)
    {
        Enabled = false;
    }
    
    private void Update()
    {
        if (Enabled)
        {
            // Alpha is (1 + sin(3π/2 + t·Speed)) / 2, which starts at 0 when enabled and peaks at
            // 1 after π/Speed seconds. With Speed 1 the full cycle takes about 6.28 s.
            float a = (1.0f + Mathf.Sin(3 * Mathf.PI / 2 + (Time.time - enableTime) * Speed)) / 2.0f;
            ImageComponent.color = new Color(1, 1, 1, a);
        }
    }
}
