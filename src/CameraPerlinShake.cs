using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera along Perlin noise for a short, fading moment. Runs on unscaled time, so it also
/// shakes while the game is frozen.
/// </summary>
public class CameraPerlinShake : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.4f;

    [SerializeField]
    private float _magnitude = 8f;

    [SerializeField]
    private float _frequency = 25f;

    private Vector3 _restPosition;

    void Awake()
    {
        _restPosition = transform.localPosition;
    }

    public void shakeScreen()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        for (float t = 0; t < _duration; t += Time.unscaledDeltaTime)
        {
            float strength = _magnitude * (1 - t / _duration);
            float x = Mathf.PerlinNoise(t * _frequency, 0) * 2 - 1;
            float y = Mathf.PerlinNoise(0, t * _frequency) * 2 - 1;
            transform.localPosition = _restPosition + new Vector3(x, y, 0) * strength;
            yield return null;
        }
        transform.localPosition = _restPosition;
    }
}
