using UnityEngine;

/// <summary>
/// Sound object that removes itself once its clip stops playing.
/// </summary>
public class AudioElement : MonoBehaviour
{
    private bool melodyPlayed = false;
    private float atenuacion = 0.2f;
    private float musicCut;

    void Update(){
        if (!gameObject.GetComponent<AudioSource>().isPlaying) {
            if(melodyPlayed && AudioManager.Instance.musicVolume == musicCut){
                // Dividing by the same factor undoes the cut made in MelodyPlayed, e.g. 0.16 / 0.2
                // brings the music back to 0.8; a volume the player chose meanwhile is kept.
                AudioManager.Instance.SetMusicVolume(AudioManager.Instance.musicVolume/atenuacion, true);
            }
            Destroy(gameObject);
        }
    }

    public void MelodyPlayed() {
        melodyPlayed = true;
        // Music drops to 20% while the melody plays.
        AudioManager.Instance.SetMusicVolume(musicCut = AudioManager.Instance.musicVolume * atenuacion);
    }
}
