/*
 * Menu logic base that stores a CMenuLogic reference for callers to set and read through
 * menuLogic; its load, start and remove overrides only forward to CLogicGuiBase.
 */
using UnityEngine;
using MelveLio;

namespace Schach_und_Matt
{
    public class CMenuBaseLogic : CLogicGuiBase
    {
        private CMenuLogic m_MenuLogic = null;

        public override void OnLoad()
        {
            base.OnLoad();
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override CLogicResult OnRemove()
        {
            return base.OnRemove();
        }

        public CMenuLogic menuLogic
        {
            get
            {
                return m_MenuLogic;
            }

            set
            {
                m_MenuLogic = value;
            }
        }
    }
}
