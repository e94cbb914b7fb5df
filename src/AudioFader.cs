/*
 * Plays a looping clip on an AudioSource that Init adds, so Init must run before any other call.
 * FadeIn starts at zero and rises to the music volume over fadeTime seconds. FadeOut falls to zero
 * and then destroys the whole object.
 */
using UnityEngine;

public class AudioFader : MonoBehaviour {

    private AudioSource source;

    public void Init (AudioClip clip) {
        source        = gameObject.AddComponent<AudioSource>();
        source.clip   = clip;
        source.loop   = true;
    }

    private float fadeTime  = 2.0f;
    private float dir       = 1.0f;

	public void FadeIn() {

        source.volume = 0.0f;

        enabled = true;

        source.Play();
	}

    public void Play() {
        source.volume = CSoundManager.MusicVolume;
        source.Play();
    }

    public void FadeOut() {

        dir = -1.0f;

        enabled = true;

    }

	// Update is called once per frame
	void Update () {
        if (dir > 0) {
            // With fadeTime 2, a 0.5 s frame adds 0.25 to the volume.
            source.volume += Time.deltaTime / fadeTime;

            if (source.volume >= CSoundManager.MusicVolume) {
                source.volume = CSoundManager.MusicVolume;
                enabled = false;
            }
        }
        else {
            source.volume -= Time.deltaTime / fadeTime;
            if (source.volume <= 0.0f) {
                source.volume = 0.0f;
                Destroy(gameObject);
            }
        }
	}
}
