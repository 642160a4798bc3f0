/*
 * Wraps two AudioSources on one object, one for music and one for effects, and tracks whether
 * music is playing. Enemies check playSpeedcore so that techno starts only once. CameraFollow
 * reads playing so the fail sound plays only once, and it pauses and resumes both sources.
 */
using UnityEngine;

public class MusicPlayer: MonoBehaviour {
  
  public AudioClip calmMusic;
  public AudioClip technoMusic;
  public AudioClip failSound;
  public bool playSpeedcore {get; set;}
  public bool playing {get; set;}

  private AudioSource musicPlayer;
  private AudioSource fxPlayer;

  void Awake () {
    playSpeedcore = false;
    playing = true;
    AudioSource[] audioSources = GetComponents<AudioSource>();
    // The order of the components decides their roles, so at least two are required.
    musicPlayer = audioSources[0];
    fxPlayer = audioSources[1];
  }

  public void playCalmMusic() {
    fxPlayer.enabled = false;
    musicPlayer.clip = calmMusic;
    musicPlayer.Play();
    playing = true;
  }

  public void playTechnoMusic() {
    fxPlayer.enabled = false;
    musicPlayer.clip = technoMusic;
    musicPlayer.Play();
    playSpeedcore = true;
    playing = true;
  }

  public void playFailSound() {
    musicPlayer.clip = failSound;
    musicPlayer.Play();
  }

  public void stopCurrentMusic() {
    musicPlayer.Stop();
    playing = false;
  }

  public void pauseCurrentMusic() {
    if(fxPlayer.enabled && fxPlayer.isPlaying) {
      fxPlayer.Pause();
    }
    musicPlayer.Pause();
    playing = false;
  }

  public void resumeCurrentMusic() {
    if(fxPlayer.enabled) {
      fxPlayer.Play();
    }
    // When the clip is the fail sound, resume leaves it alone, so unpausing after a loss does not
    // replay it.
    if(musicPlayer.clip != failSound) {
      musicPlayer.Play();
      playing = true;
    }
  }
}
