/*
 * Serves as the base logic for GUI-driven states. It owns a list of GUI screens, drives their
 * update and post-update each frame, and destroys their GameObjects when the logic ends. It also
 * turns raw button state callbacks into pressed and released events for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLogicGui :
	CLogic,
	IGuiCallbackReceiver
{
	// public

	public string GuiScene
	{
		get
		{
			return Scene;
		}
		set
		{
			Scene = value;
		}
	}

	public List<CGuiScreen> GuiScreens
	{
		get
		{
			return m_GuiScreens;
		}
		set
		{
			m_GuiScreens = value;
		}
	}

	// internal

	internal void AddScreen( CGuiScreen _GuiScreen )
	{
		// Remove drops one null per call and returns false once none is left, so this loop purges
		// every null entry before the new screen is appended.
		while( GuiScreens.Remove( null ) )
			continue;

		GuiScreens.Add( _GuiScreen );
	}

	public CLogicGui()
	{
		m_bScreenInit = false;
	}

	public override void OnParams( CLogicParams _Params )
	{
		base.OnParams( _Params );
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		foreach( CGuiScreen guiScreen in m_GuiScreens )
		{
			if( guiScreen != null )
				guiScreen.ScreenUpdate();
		}
	}

	public override void PostUpdate()
	{
		foreach( CGuiScreen guiScreen in m_GuiScreens )
		{
			if( guiScreen != null )
				guiScreen.ScreenPostUpdate();
		}
	}

	public override void OnEnd()
	{
		base.OnEnd();

		foreach( var guiScreen in GuiScreens )
		{
			if( guiScreen != null && guiScreen.gameObject != null )
				Object.Destroy( guiScreen.gameObject );
		}
	}

	virtual public void OnGuiEvent( string _EventName, bool _bEventBegin )
	{
	}

	virtual public void OnGuiButtonEvent( CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier )
	{
		// Pressed fires when the incoming state is PRESSED while the button's stored state is not.
		// Released fires only when leaving PRESSED with the pointer still over the button, so
		// sliding off before letting go gives no release.
		if( _eState == CStateObjects.EState.STATE_PRESSED && _Button.m_eState != CStateObjects.EState.STATE_PRESSED )
			OnGuiButtonPressed( _Button, _EventIdentifier );
		else
		{
			if( _eState != CStateObjects.EState.STATE_PRESSED && _Button.m_eState == CStateObjects.EState.STATE_PRESSED
				&& _Button.GetMouseOver() )
				OnGuiButtonReleased( _Button, _EventIdentifier );
		}
	}

	virtual public void OnGuiButtonPressed( CGuiButton _Button, string _EventIdentifier )
	{
	}

	virtual public void OnGuiButtonReleased( CGuiButton _Button, string _EventIdentifier )
	{
	}

	public CGuiElement FindElement( string _ElementName )
	{
		foreach( var guiScreen in GuiScreens )
		{
			if( guiScreen != null )
			{
				// Returns the match from the first screen in list order that contains one; the
				// result is null if that object has no CGuiElement.
				var GuiElement = CUnityUtils.FindGameObject( guiScreen.gameObject, _ElementName );

				if( GuiElement != null )
					return GuiElement.GetComponent<CGuiElement>();
			}
		}

		return null;
	}

	// private

	private List<CGuiScreen>	m_GuiScreens = new List<CGuiScreen>();    
}
