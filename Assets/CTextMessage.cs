/*
 * Destroys its GameObject once a countdown set through Timer runs out; setting zero is ignored and
 * starts no countdown.
 */
using UnityEngine;

public class CTextMessage : MonoBehaviour
{
	private bool	bTimer = false;
	private float	m_timer = 0.0f;
	public float Timer
	{
		set
		{
			if( value != 0.0f )
			{
				m_timer = value;
				bTimer = true;
			}
		}
		get {return m_timer;}
	}

	void Update()
	{
		if( bTimer )
		{
			m_timer -= Time.deltaTime;
			
			if( m_timer <= 0.0f )
			{
				Destroy(this.gameObject);
			}
		}
	}
}
