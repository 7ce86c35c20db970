/*
 * Marks the pieces on a set of squares as pickable or not in the board GUI and completes
 * immediately. When the XML has no "enable" attribute, m_enable keeps its default of false, so the
 * listed pieces are made unpickable.
 */
using System;
using Dralavia.Xml;
using SharpChess.Model;

namespace Schach_und_Matt.Lesson.Action {
    class CEnablePieceAction : CAction {
        private Square[] m_squares;
        private bool m_enable;

        public CEnablePieceAction() : base( EAction.ENABLE_PIECE ) {
        }

        public CEnablePieceAction( Square[] aSquares, bool aEnable ) : this() {
            m_squares = aSquares;
            m_enable = aEnable;
        }

        public override void Parse( CLessonContext aContext, XmlElement aActionElement ) {
            m_squares = CSuMUtils.ParseSquares( aActionElement.GetAttributeSafe( "squares" ) );
            if( aActionElement.HasAttribute( "enable" ) ) {
                m_enable = Boolean.Parse( aActionElement.GetAttributeSafe( "enable" ) );
            }
        }

        protected override void OnExecute() {
            CDralaviaDebug.Log( "CEnablePieceAction executing." );

            // m_squares must be set by Parse or by the constructor, because foreach over a null
            // array throws.
            foreach( Square square in m_squares ) {
                context.boardLogic.boardGui.SetPiecePickable( square, m_enable );
            }

            DispatchSelfCompleted();
        }
    }
}
