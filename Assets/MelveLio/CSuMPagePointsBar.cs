/*
 * Row of page indicator dots. SetNumPages rebuilds one dot per page from a resource prefab, spaces
 * the dots evenly and centres the row. SetPageActive moves the highlight by toggling each dot's
 * Point_active child. m_lastPage remembers the highlighted index, so only the old and new dots
 * need changing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelveLio
{
	[dralaviaCreateWrapperAttribute] 
	public class CSuMPagePointsBar : CGuiElement {
		int m_numPages;
		int m_lastPage;
		
		List<CGuiElement> m_pagePoints;
		
		public CSuMPagePointsBar() : base() {
		}
		
		public int numPages {
			get { return m_numPages; }
		}
		
		public void SetNumPages(int aValue) {
			m_numPages = aValue;
			// A value no page can have, so the SetPageActive(0) reached from RebuildUI is not
			// skipped as unchanged.
			m_lastPage = int.MinValue;
			RebuildUI();
		}
		
		public int GetActivePage() {
			return m_lastPage;
		}
		
		public bool SetPageActive(int aIdx) {
			// Returns false when nothing changes. An out-of-range index is still stored but lights
			// no dot.
			if(m_lastPage == aIdx) return false;
			
			if(0 <= m_lastPage && m_lastPage < m_numPages) {
				GameObject active = m_pagePoints[m_lastPage].transform.FindChild("Point_active").gameObject;
				active.active = false;
			}
			
			if(0 <= aIdx && aIdx < m_numPages) {
				GameObject active = m_pagePoints[aIdx].transform.FindChild("Point_active").gameObject;
				active.active = true;
			}			
			
			m_lastPage = aIdx;
			return true;
		}
		
		public void RebuildPageActive(int aIdx) {
			// Hide all
			for(int i=0;i<m_numPages;i++) {
				GameObject active = m_pagePoints[i].transform.FindChild("Point_active").gameObject;
				active.active = false;
			}
			
			SetPageActive(aIdx);
		}
		
		private void RebuildUI() {
			UnityEngine.Transform holder = base.transform.FindChild("PagePointsHolder");
			int numChildren = holder.childCount;
			// Children from the last one down to index 1 are destroyed; the child at index 0 is
			// kept.
			for(int i=numChildren-1;i>0;i--) {
				Destroy(holder.GetChild(i).gameObject);
			}
			
			m_pagePoints= new List<CGuiElement>();
		
			float pointSize = 0.0f;
			
			for(int i=0;i<m_numPages;i++) {
				GameObject newPt = (GameObject) Instantiate(Resources.Load(CSuMConstants.SWIPE_PAGE_POINT, typeof(GameObject)));

				if(i==0) {
					// The spacing is the first dot's image width plus 5, and it is reused for all
					// dots.
					pointSize = newPt.GetComponent<CGuiImage>().Size.x + 5; // Add some spacing margin
				}
				
				newPt.transform.parent = holder;
				newPt.transform.localPosition = new Vector3(i*pointSize, 0, 0);
				CUnityUtils.SetLayerRecursive(newPt, gameObject.layer);
				m_pagePoints.Add( newPt.GetComponent<CGuiElement>());
			}
			
			
			
			// With 3 pages and spacing s: 3s/2 - s/2 = s. The holder moves to -s, so the dots
			// placed at 0, s and 2s end up at -s, 0 and s, centred on the bar.
			float holderWidth = m_numPages * pointSize / 2f;
			holderWidth -= pointSize / 2f; // Adjust to first element's center
			
			CDralaviaDebug.Log("holderX: " + holderWidth);
			holder.localPosition = new Vector3(-holderWidth, 0, 0);
			RebuildPageActive(0);
		}
		
		
		
	}
} // namespace
