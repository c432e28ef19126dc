/*
 * Plays indexed and single-clip audio sources and fades out a looping one, with Update running the
 * fade.
 */
using UnityEngine;

public class PlayAudioSources : MonoBehaviour {
    public AudioSource[] Sources;

    public AudioSource UniqueSource;
    public AudioSource UniqueSource2;


    public AudioSource LoopSource;
    bool StopLoop;
    public float StopLoopFadeSpeed = 0.3f;

    void Update() {
        if(LoopSource == null) {
            this.enabled = false;
        }


        if (StopLoop) {
            // The fade runs per frame: with the default 0.3, full volume reaches zero after four
            // frames and the source stops.
            LoopSource.volume -= StopLoopFadeSpeed;
            if(LoopSource.volume <= 0.01f) {
                StopLoop = false;
                LoopSource.Stop();

            }

        }
    }



    public void PlaySource(int Index) {
        // Loop and pitch are reset on each call because another method may have left this source
        // looping or pitched.
        Sources[Index].loop = false;
        Sources[Index].pitch = 1;
        Sources[Index].Play();
    }
    public void PlaySourceWithPitchVariance(int Index) {
        Sources[Index].loop = false;
        Sources[Index].pitch = Random.Range(0.87f,1.1f);
        Sources[Index].Play();
    }
    public void PlaySourceAndLoop(int Index) {
        Sources[Index].loop = true;
        Sources[Index].pitch = 1;
        Sources[Index].Play();
    }
    public void StopSource(int Index) {
        Sources[Index].loop = false;
        Sources[Index].pitch = 1;
        Sources[Index].Stop();
    }


    //Additions

    public void Shake_AlternativeCall(float shake) {
        HedgeCamera.Shakeforce += shake;
    }





    public void PlaySample(AudioClip clip) {
        UniqueSource.clip = clip;
        UniqueSource.Play();
    }
    public void PlaySample2(AudioClip clip) {
        UniqueSource2.clip = clip;
        UniqueSource2.Play();
    }
    public void PlaySampleLoop(AudioClip clip) {
        LoopSource.loop = true;
        LoopSource.clip = clip;
        LoopSource.Play();

        // Clearing StopLoop and restoring the volume cancels any fade that StopSampleLoop started.
        StopLoop = false;
        LoopSource.volume = 1;
        }

    public void StopSampleLoop(){
        // Only requests the fade; Update lowers the volume and stops the source.
        StopLoop = true;
    }

}
