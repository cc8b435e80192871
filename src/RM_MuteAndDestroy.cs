/*
 * Fades this object's AudioSource linearly from its starting volume over timeForMute seconds, then
 * destroys the whole object. For example, volume 1 over 0.1 s drops by 10 per second.
 */
using UnityEngine;


public class RM_MuteAndDestroy : MonoBehaviour {

    private AudioSource _audioSource;
    private float _startVolume;
    private float _delta;
    private float _timer;
    public float timeForMute = 0.1f;

    void Start ()
    {
        _audioSource = transform.GetComponent<AudioSource>();
        _startVolume = _audioSource.volume;
        _timer = 0;
    }

    void Update ()
    {
        _timer += Time.deltaTime;
        if (_timer < timeForMute)
        {
            _audioSource.volume -= Time.deltaTime * _startVolume / timeForMute;
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
