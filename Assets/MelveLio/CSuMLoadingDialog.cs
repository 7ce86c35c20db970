/*
 * Loading dialog whose only addition to the base dialog is setting the localisation id of its
 * DlgText child.
 */
using UnityEngine;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute]
	public class CSuMLoadingDialog : CSuMDialogBase {
		
		public CSuMLoadingDialog() : base() {
		}
		
		
		public void SetText(int aLocaId) {
			CGuiTextComponent textComp = CUnityUtils.FindGameObject(gameObject, "DlgText").GetComponent<CGuiTextComponent>();
			textComp.LocaId = aLocaId;
		}

		
	} // end of class
} // end of namespace
