/*
 * Plays the game's background music and sound effects through a set of Unity AudioSources.
 * InitializeSoundsAndMusic reads the saved switches and calls StartOrStopMusic and
 * StartOrStopSounds. Music runs in two coroutines that share firstOrSecond, musicCounter and
 * maxMusicCounter. PlayMusic replays the current song a set number of times, then waits on
 * ChangePlayingSong, which fades out, swaps between the two songs and fades back in. Gameplay code
 * calls the named Play methods, which map events to clip ids for PlayAudioClip. A separate looping
 * coroutine varies the bunny walk pitch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Read only in InitializeSoundsAndMusic, for the saved allSounds, music and sounds switches.
    /// </summary>
    public GameFlowManager GFM;
    
    // audios setup
    public AudioSource musicSource;
    /// <summary>
    /// Four effect sources form a small pool, so up to four effects can overlap; PlayAudioClip
    /// takes the first one that is idle.
    /// </summary>
    public AudioSource soundSource1;
    public AudioSource soundSource2;
    public AudioSource soundSource3;
    public AudioSource soundSource4;
    public AudioSource bunnySoundSource;
	/// <summary>
	/// Plays whatever clip is assigned to it in the Inspector; no clip id is involved.
	/// </summary>
	public AudioSource buttonsSource;
    
    public AudioClip[] musicClips;
    /// <summary>
    /// Indexed by clip id: 0 and 1 are the bunny walking loops (see BunnyWalking), then the ids
    /// given by the constants below.
    /// </summary>
    public AudioClip[] audioClips;

    // Song creation variables
    bool firstOrSecond;

    // sounds consts
    [HideInInspector]
    public const int moveTileSound = 9; // -> 9-11
    [HideInInspector]
    public const int tileCreationSound = 8; // -> 8
    [HideInInspector]
    public const int waterSound = 6; // -> 6-7
    [HideInInspector]
    public const int tileSound = 15; // -> 15

    // Bunny walking variables
    bool fastSlowBunnyWalk;
    /// <summary>
    /// Stops a second BunnyWalking coroutine from starting; StopBunnySound clears it, which also
    /// ends that coroutine's loop.
    /// </summary>
    bool bunnyIsWalking;

    // music variables
    int musicCounter;
    /// <summary>
    /// How many times the current song plays before ChangePlayingSong switches: 3 for
    /// musicClips[0], 2 for musicClips[1].
    /// </summary>
    int maxMusicCounter;

    // how to stop IEnumerator - coroutine
    IEnumerator playingMusicCoroutine;

    // all the init of AudioManager
	public IEnumerator InitializeSoundsAndMusic()
    {
        musicCounter = 0;
        // The enumerator object is kept so that StopCoroutine can stop the exact coroutine that
        // StartCoroutine started.
        playingMusicCoroutine = PlayMusic();

        // music and sound controll init
        if (GFM.allSounds == false)
        {
            // When allSounds is off, it overrides the separate music and sound switches.
            StartOrStopMusic(false);
            StartOrStopSounds(false);
        }
        else if (GFM.allSounds == true)
        {
            StartOrStopMusic(GFM.music);
            StartOrStopSounds(GFM.sounds);
        }

        Debug.Log("Audio set to loaded values.");
        // The single yield lets callers wait on this with yield return.
        yield return null;
    }

    // start or stop music general function
    public void StartOrStopMusic(bool startOrStop)
    {
        // init music volume ot 0 - nicer start
        musicSource.volume = 0f;

        // start or stop music
        if (startOrStop)
        {
            // Unmutes and starts the PlayMusic loop; the volume starts at 0 and ChangePlayingSong
            // fades it in.
            musicSource.mute = false;
            // play music
            StartCoroutine(playingMusicCoroutine);
        }
        else
        {
            musicSource.mute = true;
            // stop playing music
            StopCoroutine(playingMusicCoroutine);
            // The loop is stopped before the source, so it can't call Play again. Both branches
            // then pick a random first song and run ChangePlayingSong; when stopping, that song
            // loads while muted.
            musicSource.Stop();
        }

        // setting of song change
        if (UnityEngine.Random.value > 0.5f)
            firstOrSecond = true;
        else
            firstOrSecond = false;

        // start the song
        StartCoroutine(ChangePlayingSong());
    }

    // playing the music with counter variable
    IEnumerator PlayMusic()
    {
        // When started, this runs up to its first yield at once, so it reads firstOrSecond before
        // StartOrStopMusic re-randomizes it; ChangePlayingSong then overwrites maxMusicCounter.
        musicSource.loop = false;
        if (firstOrSecond)
            maxMusicCounter = 3;
        else
            maxMusicCounter = 2;

        while (true)
        {
            musicSource.loop = false;
            // Replays the loaded clip until it has finished maxMusicCounter times, checking
            // isPlaying once per frame; for example, musicClips[1] with a maximum of 2 plays
            // twice.
            while (musicCounter < maxMusicCounter)
            {
                musicSource.Play();
                while (musicSource.isPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
                musicCounter++;
            }

            // Waiting here means the next song is loaded and musicCounter is reset to 0 before the
            // loop checks the counter again.
            yield return StartCoroutine(ChangePlayingSong());
        }
    }

    // start or stop sounds general function
    public void StartOrStopSounds(bool startOrStop)
    {
        // Mutes or unmutes the effect, bunny and button sources only; the music source is left
        // alone.
        if (startOrStop)
        {
            soundSource1.mute = false;
            soundSource2.mute = false;
            soundSource3.mute = false;
            soundSource4.mute = false;
			buttonsSource.mute = false;
            bunnySoundSource.mute = false;
        }
        else
        {
            soundSource1.mute = true;
            soundSource2.mute = true;
            soundSource3.mute = true;
            soundSource4.mute = true;
			buttonsSource.mute = true;
            bunnySoundSource.mute = true;
        }
    }

    // function to play audio/sound clip
    public void PlayAudioClip(int idOfClip)
    {
        // if soundsource is turned on
        if (soundSource1.enabled == true && soundSource2.enabled == true && soundSource3.enabled == true)
        {
            // if all are not playing
            if (!soundSource1.isPlaying)
            {
                // play clip in soundSource1
                soundSource1.clip = audioClips[idOfClip];
                // Nothing plays unless the first three sources are enabled; muting doesn't block
                // it. The first source not playing wins: with sources 1 and 2 busy, the clip goes
                // to soundSource3. Clip ids 7 to 9 play at 0.75 volume and the rest at full
                // volume; the same rule repeats for each source.
                if (idOfClip >= 7 && idOfClip <= 9)
                    soundSource1.volume = 0.75f;
                else
                    soundSource1.volume = 1f;

                soundSource1.Play();
            }
            else if (!soundSource2.isPlaying)
            {
                // play clip in soundSource2
                soundSource2.clip = audioClips[idOfClip];
                if (idOfClip >= 7 && idOfClip <= 9)
                    soundSource2.volume = 0.75f;
                else
                    soundSource2.volume = 1f;

                soundSource2.Play();
            }
            else if (!soundSource3.isPlaying)
            {
                // play clip in soundSource3
                soundSource3.clip = audioClips[idOfClip];
                if (idOfClip >= 7 && idOfClip <= 9)
                    soundSource3.volume = 0.75f;
                else
                    soundSource3.volume = 1f;
                soundSource3.Play();
            }
            else if (!soundSource4.isPlaying)
            {
                // play clip in soundSource4
                soundSource4.clip = audioClips[idOfClip];
                if (idOfClip >= 7 && idOfClip <= 9)
                    soundSource4.volume = 0.75f;
                else
                    soundSource4.volume = 1f;

                soundSource4.Play();
            }
            else
            {
                // all busy -> restart soundSource1 with the clip
                soundSource1.Stop();
                // When all four are busy, soundSource1 is cut off and reused, so the newest sound
                // still plays.
                soundSource1.clip = audioClips[idOfClip];
                if (idOfClip >= 7 && idOfClip <= 9)
                    soundSource1.volume = 0.75f;
                else
                    soundSource1.volume = 1f;

                soundSource1.Play();
            }
        }

    }

    // play button sound
	public void PlayButtonSound()
	{
		buttonsSource.Play ();
	}

    // different audio functions --> easier for code than giving it the knowledge behind the clips
    // in game sounds -> 
    // 1. tile creation
    public void PlayTileCreationSound()
    {
        // Plays audioClips[8].
        PlayAudioClip(tileCreationSound);
    }

    // 2. tile moving clips
    public void PlayTileSwipeSound()
    {
        // The int overload of Random.Range excludes its maximum, so the id is 9, 10 or 11.
        int clipId = UnityEngine.Random.Range(moveTileSound, moveTileSound + 3);
        PlayAudioClip(clipId);
    }

    // 3. fail clips
    // 4. water\tile fail 
    public void PlayFailSound(bool waterOrTile)
    {
        if (waterOrTile)
        {
            // Picks id 6 or 7; id 7 plays at 0.75 volume in PlayAudioClip.
            int clipId = UnityEngine.Random.Range(waterSound, waterSound + 2);
            PlayAudioClip(clipId);
        }
        else
        {
            // Tile failure always plays id 15.
            PlayAudioClip(tileSound);
        }
    }

    // bunny sounds control
    // bunny walking
    public void PlayBunnySound(bool fastOrSlow)
    {
        // Updating the flag alone changes the pitch range of a BunnyWalking that is already
        // running, from its next frame on.
        fastSlowBunnyWalk = fastOrSlow;

        bunnySoundSource.loop = true;
        // Only one walking coroutine runs; later calls just change speed and loop.
        if (!bunnyIsWalking)
        {
            bunnyIsWalking = true;
            StartCoroutine(BunnyWalking());
        }
    }

    // bunny stop sound
    public void StopBunnySound()
    {
        // Clearing bunnyIsWalking makes BunnyWalking leave its loop on the next frame.
        bunnySoundSource.loop = false;
        bunnySoundSource.Stop();
        bunnyIsWalking = false;
    }

    // bunny walk coroutine running
    IEnumerator BunnyWalking()
    {
        // Picks clip 0 or 1 and keeps it for the whole walk; clip 1 is pitched 0.3 higher.
        int bunnyClip = UnityEngine.Random.Range(0, 2);
        bunnySoundSource.clip = audioClips[bunnyClip];
        bunnySoundSource.Play();

        while (bunnyIsWalking)
        {
            if (fastSlowBunnyWalk)
            {
                // The pitch is re-rolled every frame. Clip 0: fast 0.9 to 1.1, slow 0.7 to 0.9.
                // Clip 1: fast 1.2 to 1.4, slow 1.0 to 1.2.
                bunnySoundSource.pitch = UnityEngine.Random.Range(0.9f + bunnyClip * 0.3f, 1.1f + bunnyClip * 0.3f);
            }
            else
            {
                bunnySoundSource.pitch = UnityEngine.Random.Range(0.7f + bunnyClip * 0.3f, 0.9f + bunnyClip * 0.3f);
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    // music changing source or clip -> based on firstOrSecond variable
    public IEnumerator ChangePlayingSong()
    {
        // Fades out by 0.04 per frame; from 0.65 this takes about 15 frames, then the volume snaps
        // to 0.
        while (musicSource.volume > 0.05f)
        {
            musicSource.volume -= 0.04f;
            yield return null;
        }
        musicSource.volume = 0f;

        // firstOrSecond names the song to load now and is flipped, so successive calls alternate
        // between musicClips[0] (3 plays) and musicClips[1] (2 plays).
        if (firstOrSecond)
        {
            firstOrSecond = false;
            maxMusicCounter = 3;
            // Resetting the counter shared with PlayMusic restarts its play count for the new
            // song.
            musicCounter = 0;
            musicSource.Stop();
            musicSource.clip = musicClips[0];
            musicSource.Play();
            // From 0, the volume passes 0.6 after 15 steps of 0.04 and is then set to 0.65.
            while (musicSource.volume < 0.6f)
            {
                musicSource.volume += 0.04f;
                yield return null;
            }
            musicSource.volume = 0.65f; // source volume
        }
        else
        {
            firstOrSecond = true;
            maxMusicCounter = 2;
            musicCounter = 0;
            musicSource.Stop();
            musicSource.clip = musicClips[1];
            musicSource.Play();
            while (musicSource.volume < 0.6f)
            {
                musicSource.volume += 0.04f;
                yield return null;
            }
            musicSource.volume = 0.65f; // source volume
        }

        yield return null;
    }
}
