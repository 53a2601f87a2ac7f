/*
 * Plays the game's music and sound effects through a single AudioSource and drives a mute button.
 * PlayMenu and PlayAmbiance swap the looping music clip, while the other Play methods layer a
 * one-shot clip over whatever loop is running. Muting changes the global AudioListener volume, so
 * it silences every source, not just this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : Singleton<AudioManager>
{
    public AudioClip MenuLoop, AmbianceLoop;
    public AudioSource Source;

    public Button MuteButton;
    public Image MuteButtonImage;
    public Sprite SoundOff, SoundOn;

    public AudioClip ValidAction;
    public AudioClip InvalidAction;
    public AudioClip ButtonPress;
    public AudioClip[] ClientImpatient;
    public AudioClip[] ClientLeave;
    public AudioClip Cooking;
    public AudioClip FoodCooked;
    public AudioClip FoodGiven;
    public AudioClip OrderAppears;
    public AudioClip OrderDisappears;
    public AudioClip []TakeOrder;
    public AudioClip TakeOrderBeep;
    public AudioClip GameOver;

    protected override void Awake()
    {
        base.Awake();
        MuteButton.onClick.AddListener(ToggleHandle);

        PlayMenu();
    }

    public void PlayMenu()
    {
        Source.clip = MenuLoop;
        Source.loop = true;
        Source.volume = 1;
        Source.Play();
    }

    public void PlayAmbiance()
    {
        Source.clip = AmbianceLoop;
        Source.loop = true;
        // Ambiance runs at half volume, and PlayOneShot is scaled by the source volume, so effects
        // played during ambiance also come out at half strength.
        Source.volume = 0.5f;
        Source.Play();
    }

    public void PlayAction(bool valid)
    {
        if (valid)
        {
            Source.PlayOneShot(ValidAction, 1);
        }
        else
        {
            Source.PlayOneShot(InvalidAction, 1);
        }
    }
    public void PlayCooking()
    {
        Source.PlayOneShot(Cooking, 1);
    }
    public void PlayCooked()
    {
        Source.PlayOneShot(FoodCooked, 1);
    }
    public void PlayGiven()
    {
        Source.PlayOneShot(FoodGiven, 1);
    }
    public void PlayNewOrder()
    {
        Source.PlayOneShot(OrderAppears, 1);
    }
    public void PlayOrderDisapear()
    {
        Source.PlayOneShot(OrderDisappears, 1);
    }

    public void PlayButtonPress()
    {
        Source.PlayOneShot(ButtonPress, 1);
    }
    public void PlayClientImpatientAlert()
    {
        // Integer Random.Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2;
        // the array needs at least one clip.
        Source.PlayOneShot(ClientImpatient[Random.Range(0, ClientImpatient.Length)], 1);
    }
    public void PlayClientLeaveAlert()
    {
        Source.PlayOneShot(ClientLeave[Random.Range(0, ClientLeave.Length)], 1);
    }
    public void PlayTakeOrder()
    {
        Source.PlayOneShot(TakeOrder[Random.Range(0, TakeOrder.Length)], 1);
    }
    public void PlayTakeOrderBeep()
    {
        Source.PlayOneShot(TakeOrderBeep, 1);
    }
    public void PlayGameOver()
    {
        // Stops the music loop so the game over clip is not heard over the looping track.
        Source.Stop();
        Source.PlayOneShot(GameOver, 1);
    }

    private void ToggleHandle()
    {
        // Flips the global volume between 0 and 1 and swaps the button sprite to match; any
        // nonzero volume counts as unmuted and goes to 0.
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            MuteButtonImage.sprite = SoundOn;
        }
        else
        {
            AudioListener.volume = 0;
            MuteButtonImage.sprite = SoundOff;
        }
    }
}
