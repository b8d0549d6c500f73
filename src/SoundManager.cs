using UnityEngine;
using System.Collections.Generic;

public class SoundManager : NUSingletonMonoBehaviour<SoundManager>
{
	private struct loopInfo
	{
		public AudioSource source;
		public string path;
	}	
	
	private struct soundInfo
	{
		public AudioSource source;
		public float startTime;
		public int priority;
		public string path;
	}
	
	private const int NUM_CHANNELS = 10;
	private const int DEFAULT_PRIORITY = 50;
	private const float DEFAULT_PITCH = 1.0f;
	private const float REPEAT_SOUND_DELAY = 0.1f;


	private List<soundInfo> m_channels;
	private List<loopInfo> m_loopChannels;

	//stop playing anything new
	private bool m_bPaused = false;

	//to prevent the infamous hitting by second you
	private string m_lastSound;
	private float m_lastSoundTime = 0.0f;

	//funky mute for orientation work
	private bool m_loopMuted = false;

	//on startup, create a bunch of audiosources to use at any time
	
	public override void Awake()
	{
		m_channels = new List<soundInfo>();
		m_loopChannels = new List<loopInfo>();
		
		// Ten sources are made once; Play only reuses these, so no more than ten one-shots sound
		// together.
		for( int i = 0; i < NUM_CHANNELS; i++ )
		{
			soundInfo channel;
			
			channel.source = gameObject.AddComponent<AudioSource>();
			channel.startTime = 0.0f;
			channel.priority = DEFAULT_PRIORITY;
			channel.path = string.Empty;
			m_channels.Add( channel );
		}
		
		base.Awake();
	}

	//infinite loop someething

	public void StartLoop( string soundPath )
	{
		//make sure we're not looping him already
		foreach( loopInfo exist in m_loopChannels )
		{
			if( exist.path == soundPath )
				return;
		}
		loopInfo channel;
		
		// Each loop gets its own extra AudioSource, apart from the one-shot pool.
		channel.source = gameObject.AddComponent<AudioSource>();
		channel.path = soundPath;
		channel.source.loop = true;
		channel.source.clip = Resources.Load( soundPath ) as AudioClip;

		// While paused or muted, the loop still starts but silent, so unpausing can raise its volume.
		if( m_bPaused == true || m_loopMuted == true )
			channel.source.volume = 0.0f;

		channel.source.Play();
		m_loopChannels.Add( channel );
	}

	//change the pitch on a looping sound
	public void SetLoopPitch( string soundPath, float pitch )
	{
		foreach( loopInfo exist in m_loopChannels )
		{
			if( exist.path == soundPath )
			{
				exist.source.pitch = pitch;
				break;
			}
		}
	}

	//stop the looping sound
	public void StopLoop( string soundPath )
	{
		foreach( loopInfo exist in m_loopChannels )
		{
			if( exist.path == soundPath )
			{
				exist.source.Stop();
				Destroy( exist.source );
				m_loopChannels.Remove( exist );
				break;
			}
		}
	} 

	public void StopAllLooping()
	{
		while( m_loopChannels.Count > 0 )
		{
			m_loopChannels[0].source.Stop();
			Destroy( m_loopChannels[0].source );
			m_loopChannels.RemoveAt( 0 );			
		}

	}

	public void MuteLooping( bool mute )
	{
		m_loopMuted = mute;
		foreach( loopInfo exist in m_loopChannels )
		{
			if ( mute == true )
			{
				exist.source.volume = 0.0f;
			}
			else
			{
				// Unmuting while paused keeps the volume at zero until Pause(false).
				if( m_bPaused == false )
					exist.source.volume = 1.0f;
			}
		}
	}


	//play a one-shot sound
	public void Play( string soundPath )
	{
		Play( soundPath, DEFAULT_PITCH, DEFAULT_PRIORITY );
	}
	
	public void Play( string soundPath, float pitch )
	{
		Play( soundPath, pitch, DEFAULT_PRIORITY );
	}


	public void Play( string soundpath, float pitch, int priority )
	{
		if( m_bPaused == true )
			return;

		// The same path again within 0.1 real seconds is dropped. Real time keeps this check
		// working while timeScale is zero.
		if( m_lastSound == soundpath && ( ( Time.realtimeSinceStartup - m_lastSoundTime ) < REPEAT_SOUND_DELAY ))
			return;

		// This is recorded before any channel is chosen.
		m_lastSoundTime = Time.realtimeSinceStartup;
		m_lastSound = soundpath;


		//find the oldest channel.  candidates should not be using their source right now,
		//but that may not have been anybody and a low volume sound won't disrupt much

		int oldestChannel = -1;
		int lowestPriorityOldestChannel = -1;
		float lowestPriorityOldestChannelTime = -1.0f;
		
		// This also only works for non looping sounds so far
		
		int channelIndex = 0;
		// The first idle source wins outright. Failing that, the oldest busy channel whose
		// priority number is at or above the request is kept as a fallback, so a request at 30 may
		// take a channel at 50 but not one at 20.
		foreach( soundInfo candidate in m_channels )
		{
			if( candidate.source.isPlaying == false )
			{
				oldestChannel = channelIndex;
				break;
			}
			
			// Alternate approach - find the lowest priority channel, at an appropriate priority,
			// that's been around the longest.Second fallback.
			
			if( candidate.startTime < lowestPriorityOldestChannelTime || lowestPriorityOldestChannelTime == -1.0f )
			{
				if( candidate.priority >= priority )
				{
					lowestPriorityOldestChannel = channelIndex;
					lowestPriorityOldestChannelTime = candidate.startTime;
				}
			}
			
			channelIndex++;
		}

		if( oldestChannel == -1 && lowestPriorityOldestChannel >= 0 )
		{
			oldestChannel = lowestPriorityOldestChannel;
		}

		soundInfo newSound = new soundInfo();
		
		if ( oldestChannel >= 0 )
		{
			// KNOWN ISSUE: getting changes to sounds that didn't get stopped by the next frame
			//  these still won't work - inherent in the current approach of using
			//  arrays of acitve AudioSource objects for playing non-looping sound.
			
			m_channels[oldestChannel].source.Stop();
			
			newSound.source = m_channels[oldestChannel].source;
			newSound.source.clip = Resources.Load( soundpath ) as AudioClip;
			newSound.source.pitch = pitch;
			newSound.priority = priority;
			
			newSound.startTime = Time.realtimeSinceStartup;
			
			newSound.path = soundpath;
			m_channels[oldestChannel] = newSound;
			m_channels[oldestChannel].source.Play();
		}
	}	
	
	public void Stop( string soundPath )
	{
		// The channel stays in the pool; its stopped source is idle for the next Play.
		foreach( soundInfo exist in m_channels )
		{
			if( exist.path == soundPath )
			{
				exist.source.Stop();
				break;
			}
		}
	} 
	
	void Update()
	{
		
	}

	public bool IsPaused()
	{
		return m_bPaused;
	}

	public void Pause( bool pause )
	{
		m_bPaused = pause;

		foreach( soundInfo exist in m_channels )
		{
			// Pausing stops one-shots outright, but loops keep running at zero volume so they
			// resume where they were.
			if( pause == true )
				exist.source.Stop();
		}

		foreach( loopInfo exist in m_loopChannels )
		{
			if( pause == true )
				exist.source.volume = 0f;
			else if( m_loopMuted == false )
				exist.source.volume = 1f;
		}
	}
}
