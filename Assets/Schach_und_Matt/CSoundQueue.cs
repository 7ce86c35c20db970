/*
 * Plays queued sound ids one at a time through CAudioManager. Update must be called repeatedly to
 * start the next sound and to notice when the current one ends. Clear stops the current sound and
 * drops everything waiting.
 */
using System.Collections.Generic;

namespace Schach_und_Matt
{
	class CSoundQueue
	{
		private Queue<string> m_queue = new Queue<string>();
		private string m_curPlayingSound = null;

		public CSoundQueue() 
		{
			Clear ();
		}
	
		public void AddPlay(string aSoundId ) 
		{
			m_queue.Enqueue( aSoundId );
		}

		public bool PlayIfEmpty( string aSoundId )
		{
			// Only the waiting queue is checked, so this still queues while a sound is playing.
			if( m_queue.Count == 0 )
			{
				AddPlay( aSoundId );
				return true;
			}

			return false;
		}
		
		public void ForcePlay( string aSoundId ) 
		{
			Clear();
			AddPlay( aSoundId );
		}

		public void ForcePlayIfNotAlreadyPlaying( string aSoundId ) 
		{
			// Only the current sound is compared; the same id waiting in the queue does not
			// prevent a restart.
			if( m_curPlayingSound != aSoundId )
			{
				ForcePlay( aSoundId );
			}
		}

		public void Clear() 
		{
			m_queue = new Queue<string>(); 

			if( m_curPlayingSound != null )
			{
				CAudioManager.Instance.Stop( m_curPlayingSound );
				m_curPlayingSound = null;
			}
		}

		public void Update() 
		{
			// Play next sound.
			if( m_curPlayingSound == null )
			{
				if( m_queue.Count > 0 )
				{
					m_curPlayingSound = m_queue.Dequeue();
					CAudioManager.Instance.Play( m_curPlayingSound );
				}
			}
			// End after sound ended
			else if( CAudioManager.Instance.IsPlaying( m_curPlayingSound ) == false )
			{
				// The slot is freed here and the next sound starts on the following call, one
				// update later.
				m_curPlayingSound = null;
			}
		}

		public int GetNumWaitingSounds()
		{
			return m_queue.Count;
		}
	}
}
