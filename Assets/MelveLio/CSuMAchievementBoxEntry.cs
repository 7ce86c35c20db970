/*
 * Fills one entry of an achievement list. The title and description setters find named child
 * objects, give their text component a localisation id and switch their text renderer to the
 * shared white text material. The completed setter shows or hides the done marker.
 */
using UnityEngine;
using Schach_und_Matt;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMAchievementBoxEntry : CGuiElement {
		public CSuMAchievementBoxEntry() : base(){
		}
		
		public override void Start() {
			base.Start();
		}
		
		public void SetAchievementTitle(int aLocaId) {
			CGuiTextComponent txtComponent = CUnityUtils.FindGameObject(gameObject, "TextAchievementTitle").GetComponent<CGuiTextComponent>();
			txtComponent.LocaId = aLocaId;
			CGuiTextBox txtBox = CUnityUtils.FindGameObject(gameObject, "TextAchievementTitle").GetComponent<CGuiTextBox>();
			txtBox.renderer.material = CGameManager.WhiteTextMaterial;
		}
		
		public void SetAchievementDesc(int aLocaId) {
			CGuiTextComponent txtComponent = CUnityUtils.FindGameObject(gameObject, "TextAchievementDesc").GetComponent<CGuiTextComponent>();
			txtComponent.LocaId = aLocaId;
			CGuiTextBox txtBox = CUnityUtils.FindGameObject(gameObject, "TextAchievementDesc").GetComponent<CGuiTextBox>();
			txtBox.renderer.material = CGameManager.WhiteTextMaterial;
		}
		
		public void SetAchievementCompleted(bool bCompleted) {
			// Render and input state are set together, so a hidden marker also takes no input.
			CGuiElement icon = CUnityUtils.FindGameObject(gameObject, "Achievement_Done").GetComponent<CGuiElement>();
			icon.RenderActive = bCompleted;
			icon.Enabled = bCompleted;
		}
	}
} // namespace
