/*
 * A lesson action that highlights board squares. Parse fills the squares, colour and clear flag
 * from XML attributes, and OnExecute optionally clears all markers, sets a marker on each square,
 * then reports completion.
 */
using SharpChess.Model;
using Dralavia.Xml;

namespace Schach_und_Matt
{
	namespace Lesson
	{
		namespace Action
		{
			internal class CBoardMarkerAction: CAction
			{
				SharpChess.Model.Square[] m_squares = null;
				EMarkerColor m_color = EMarkerColor.NONE;
				bool m_bClearInitially = true;
				
				public CBoardMarkerAction()
					: base(EAction.BOARD_MARKER)
				{
				}
				
				public CBoardMarkerAction(SharpChess.Model.Square[] aSquares, EMarkerColor aColor)
					: this(aSquares, aColor, true)
				{
				}
				
				public CBoardMarkerAction(SharpChess.Model.Square[] aSquares, EMarkerColor aColor, bool aClearInitially)
					: this()
				{
					m_squares = aSquares;
					m_color = aColor;
					m_bClearInitially = aClearInitially;
				}
				
				public override void Parse(CLessonContext aContext, XmlElement aActionElement)
				{
					// A single square attribute takes precedence over squares; with neither,
					// m_squares keeps its constructed value and only clearing happens.
					if(aActionElement.HasAttribute("square"))
					{
						m_squares = new SharpChess.Model.Square[1];
						m_squares[0] = CSuMUtils.ParseSquare(aActionElement.GetAttribute("square"));
					}
					else if(aActionElement.HasAttribute("squares"))
					{
						m_squares = CSuMUtils.ParseSquares(aActionElement.GetAttribute("squares"));
					}
					
					if(aActionElement.HasAttribute("type"))
					{
						m_color = CSuMUtils.ParseMarkerColor(aActionElement.GetAttribute("type"));
					}
					
					if(aActionElement.HasAttribute("clear"))
					{
						string clearString = aActionElement.GetAttribute("clear");
						// bool.Parse accepts true or false in any letter case and throws on other
						// text.
						m_bClearInitially = bool.Parse(clearString);
					}
				}
				
				protected override void OnExecute()
				{
					CDralaviaDebug.Log("BoardMarkerAction executing.");

					if(m_bClearInitially)
					{
						context.boardLogic.boardGui.ClearAllBoardMarkers();
					}
					
					if(m_squares != null)
					{
						foreach(SharpChess.Model.Square square in m_squares)
						{
							context.boardLogic.boardGui.SetBoardMarker(square, m_color);
						}
					}

					// Completion is dispatched within the same call, unlike the animated move
					// action.
					DispatchSelfCompleted();
				}
			}
		}
	}
}
