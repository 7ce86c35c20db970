/*
 * Scrolls a chain of GUI elements inside a fixed rectangle by mouse drag, with inertia, border
 * clamping and optional snapping to a grid. Elements sit in a linked list and each is parented to
 * the one before it, offset by that element's width, so moving the first element's local position
 * moves the whole chain. On each call, ScreenUpdate reads the mouse and turns the drag into a
 * speed in CalculateScrollSpeed, then adds snap pull in HandleSnapping. MoveElements then clamps
 * the head and tail against the visible rectangle before applying that speed. Start must run first
 * so _Init can build the list and the visible rectangle, and Update keeps the optional clipping
 * settings in step with that rectangle.
 */
namespace MelveLio
{
	using System.Collections.Generic;
    using System;
    using UnityEngine;

	[dralaviaCreateWrapper]
	public class CCCGuiScrollAreaHorizontal : CGuiElement
	{
    	// use this enum as flags! For horizontal and vertical scrolling
		[System.Flags]
        public enum EScrollFlags
		{
            /// <summary>
            /// The values are single bits, so HOR | VER (3) enables both axes, and MoveElements and
            /// CalculateScrollSpeed test each bit separately.
            /// </summary>
            HOR = 1, VER = 2
		};
        /// <summary>
        /// CalculateScrollSpeed zeroes drag on a disabled axis, and MoveElements clamps only the
        /// enabled axes.
        /// </summary>
        [SerializeField]
        public EScrollFlags m_eScrollFlags = EScrollFlags.HOR;

        /// <summary>
        /// Caps the per-frame drag delta after CalculateScrollSpeed multiplies it by frame time, so
        /// at 1000 and 0.016 s a single frame's drag is limited to 16 units.
        /// </summary>
        [SerializeField]
        public float m_fSpeedMax = 1000;

        /// <summary>
        /// When false, ScreenUpdate returns before any drag, inertia or snapping is processed.
        /// </summary>
        [SerializeField]
        public bool SwipeScrollingEnabled = true;

		// auto scroll and snap
		public float m_AutoScrollSpeed = 1.0f;
		public bool m_AutoScrollEnabled = false;
		/// <summary>
		/// Set by HandleSnapping to the index that GetSelectedElementX reports.
		/// </summary>
		private int m_LastElement = 0;
		/// <summary>
		/// Set by ScrollToElement and GoToElement, and nothing here clears it. Once it is true,
		/// HandleSnapping pulls toward m_vTargetPosition instead of the nearest grid cell.
		/// </summary>
		private bool m_bHasTargetPosition = false;
		private Vector3 m_vTargetPosition = Vector3.zero;
    
		// start & end
        private GameObject m_ScrollAreaObj;
        /// <summary>
        /// Child named ScrollAreaInput, found in _Init. A drag only counts while the mouse passes
        /// its HitTest.
        /// </summary>
        private CGuiElement m_ScrollAreaElement;
    
        /// <summary>
        /// Head of the chain. MoveElements moves only this transform, and the other elements follow
        /// because each is parented to its predecessor.
        /// </summary>
        [SerializeField]
        private GameObject m_FirstScrolledElement;
        /// <summary>
        /// Elements in scroll order. MoveElements clamps the left edge of the first node and the
        /// right edge of the last.
        /// </summary>
        private CDralaviaLinkedList<GameObject> m_ObjectList = new CDralaviaLinkedList<GameObject>();

		// Clipping
        private Rect m_VisibleScrollArea;    // scroll within this area
        /// <summary>
        /// Created in _Init only if m_bUseClippingPlane is set at that time, and used by Update,
        /// ApplyClippingSettings and IsVisible.
        /// </summary>
        private CClippingSettings m_ClippingSettings;

		// physics
        private Vector3 m_vLastMousePos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        /// <summary>
        /// Last accepted drag delta, clamped to the speed limit. m_vLastMousePos above holds
        /// float.MinValue on all axes to mean no previous sample, so the first frame of a drag only
        /// records the position.
        /// </summary>
        private Vector3 m_vMouseSpeedAbs = new Vector3();
        /// <summary>
        /// Drag velocity per second, computed as m_vMouseSpeedAbs divided by the time since the
        /// previous accepted delta. Inertia keeps reusing it after release.
        /// </summary>
        private Vector3 m_vMouseSpeedNormalized = new Vector3();
        /// <summary>
        /// Time accumulated over frames whose movement was too small to count, so a slow drag
        /// yields a lower velocity.
        /// </summary>
        private float m_fDeltaT = 0.0f;
        /// <summary>
        /// Grid cell size for snapping. The negative defaults make GetSnapX and GetSnapY return 0
        /// until SetSnapDimensions supplies positive values.
        /// </summary>
        private Vector2 m_vSnapDimensions = new Vector2(-1, -1);
        /// <summary>
        /// Inertia factor from 0 to 1. It is set to 1 on each accepted drag delta, lowered by frame
        /// time after release, and zeroed whenever a border clamp fires.
        /// </summary>
        private float m_fSpeedFactor = 0.0f;
        /// <summary>
        /// While either child flag is set, ScreenUpdate zeroes inertia and moves nothing.
        /// </summary>
        private bool m_ChildButtonPressed = false;
    	private bool m_ChildButtonDragging = false;
        private int m_NumElements;
    
        /// <summary>
        /// Enables HandleSnapping's pull toward the nearest grid cell or toward a target position.
        /// </summary>
        [SerializeField]
        private bool m_bSnapActive = false;

        /// <summary>
        /// Read in _Init to create m_ClippingSettings and in Update to refresh them.
        /// </summary>
        [SerializeField]
        private bool m_bUseClippingPlane = false;

        /// <summary>
        /// When set, Update rebuilds the visible rectangle on every call, so changes to position or
        /// Size take effect without calling RecalculateScrollArea.
        /// </summary>
        [SerializeField]
        private bool m_bPermanentlyRecalculateScrollArea = false;

        public GameObject FirstScrolledElement
        {
            get
            {
                return m_FirstScrolledElement;
            }
            set
            {
                m_FirstScrolledElement = value;
            }
        }

        public bool UseClippingPlane
        {
            get
            {
                return m_bUseClippingPlane;
            }
            set
            {
                m_bUseClippingPlane = value;
            }
        }

       	public bool SnapActive
        {
            get
            {
                return m_bSnapActive;
            }
            set
            {
                m_bSnapActive = value;
            }
        }

        /// <summary>
        /// Only set by callers; ScreenUpdate reads it but never clears it.
        /// </summary>
        public bool ChildButtonPressed
        {
            get
            {
                return m_ChildButtonPressed;
            }
            set
            {
                m_ChildButtonPressed = value;
            }
        }

        /// <summary>
        /// ScreenUpdate clears this whenever Fire1 is not held, so a flag set during a press lasts
        /// only until release.
        /// </summary>
        public bool ChildButtonDragging
        {
            get
            {
                return m_ChildButtonDragging;
            }
            set
            {
                m_ChildButtonDragging = value;
            }
        }

		/// <summary>
		/// base.Start runs first, then _Init builds the list and the visible rectangle that
		/// ScreenUpdate and MoveElements depend on.
		/// </summary>
		public override void Start()
		{
			base.Start();
			_Init();
		}
    
        /// <summary>
        /// Releases the clipping settings if they were created.
        /// </summary>
        public void OnDestroy()
        {
            if (m_ClippingSettings != null)
            {
                m_ClippingSettings.Deinit();
            }
        }

        /// <summary>
        /// Resets the element list to hold just the serialized first element, then derives the
        /// visible rectangle from anchor, position and Size.
        /// </summary>
        private void _Init()
        {
            // find scroll area
            if (this.gameObject != null && this.gameObject.transform != null)
            {
                m_ScrollAreaElement = gameObject.FindScript<CGuiElement>("ScrollAreaInput");
            }
        
            // clear list
            m_ObjectList.Clear();

            // add first scrolled element to scroll area
            if (m_FirstScrolledElement != null)
                m_ObjectList.AddLast(m_FirstScrolledElement);
    
            // set up clipping rect
            Vector3 rel = GetRelativeAnchor() + this.transform.position;
            // Anchor plus position is the centre, so half the size is subtracted to reach the
            // lower-left corner. A centre of (200, 100) with Size (300, 80) gives Rect(50, 60,
            // 300, 80).
            rel.x = rel.x-Size.x*0.5f;
            rel.y = rel.y-Size.y*0.5f;
            m_VisibleScrollArea = new Rect(rel.x, rel.y, Size.x, Size.y);

            // The clipping settings exist only if this flag is set now; setting UseClippingPlane
            // later does not create them.
            if (m_bUseClippingPlane)
            {
                m_ClippingSettings = new CClippingSettings(this);
            }
        }

        /// <summary>
        /// Does nothing when clipping was not set up in _Init.
        /// </summary>
        public void ApplyClippingSettings()
        {
            if (m_ClippingSettings != null)
            {
                m_ClippingSettings.ConfigureChildren();
            }
        }

        /// <summary>
        /// Same rectangle calculation as _Init. Marking the clipping plane dirty makes the next
        /// Update recompute the clip rect from the new bounds.
        /// </summary>
        public void RecalculateScrollArea()
        {
            Vector3 rel = GetRelativeAnchor() + this.transform.position;
            rel.x = rel.x-Size.x*0.5f;
            rel.y = rel.y-Size.y*0.5f;
            m_VisibleScrollArea = new Rect(rel.x, rel.y, Size.x, Size.y);

            m_bClippingPlaneDirty = true;
        }

        public Rect GetVisibleScrollArea()
        {
            return m_VisibleScrollArea;
        }

		/// <summary>
		/// Returns a copy of the last element without adding it to the chain; AppendElement places
		/// it. The list must not be empty.
		/// </summary>
		public GameObject CloneLastElement()
		{
            return (GameObject) UnityEngine.Object.Instantiate(m_ObjectList.Last.Value);
		}

        /// <summary>
        /// Returns the live list itself, so adding or removing through it skips the reparenting
        /// that AppendElement and RemoveElement perform.
        /// </summary>
        public LinkedList<GameObject> GetNodeList()
		{
			return m_ObjectList;
		}

      	/// <summary>
      	/// Parents the element to the current last element and places it one width to the right, so
      	/// after an element of width 120 it sits at local (120, 0, 0).
      	/// </summary>
      	public LinkedListNode<GameObject> AppendElement(GameObject _Element)
		{
        	LinkedListNode<GameObject> node = m_ObjectList.Last;
        	if (node != null)
            {
                _Element.transform.parent = node.Value.transform;
				CGuiElement lastElement = node.Value.GetComponent<CGuiElement>();
				if (lastElement != null)
				{
                	_Element.transform.localPosition = new Vector3(lastElement.Size.x, 0, 0);
				}
				else
				{
					// In this case the new element keeps whatever local position it already had.
					CDralaviaDebug.LogError("Non Gui Element in Scroll Area: " + _Element.name);
				}
            }
            else
            {
                // With an empty list, the element becomes the head: it sits at the scroll area's
                // origin and is stored as m_FirstScrolledElement below.
                _Element.transform.parent = this.transform;
                _Element.transform.localPosition = Vector3.zero;
            }
        
            if (m_ObjectList.Count == 0)
                m_FirstScrolledElement = _Element;
        
			return m_ObjectList.AddLast(_Element);
		}

        /// <summary>
        /// The list must not be empty. Passes the last object to PrepareElementForCloning and
        /// returns its node.
        /// </summary>
        public LinkedListNode<GameObject> PrepareLastElementForCloning()
        {
            GameObject container = m_ObjectList.Last.Value;
            PrepareElementForCloning(container);

            return m_ObjectList.Last;
        }
        
		public void PrepareElementForCloning(GameObject go)
		{
        }

        /// <summary>
        /// Passes a null node on when the element is not in the list, so the result is null.
        /// </summary>
        public GameObject RemoveElement(GameObject _Element)
        {
            LinkedListNode<GameObject> node = m_ObjectList.Find(_Element);
            return RemoveElement(node);
        }

        /// <summary>
        /// Unlinks a node while keeping the chain contiguous. The successor inherits the removed
        /// element's parent and local position, so it and every element after it shift into the
        /// freed slot.
        /// </summary>
        public GameObject RemoveElement(LinkedListNode<GameObject> node)
        {
            if (node != null)
            {
                GameObject go = node.Value;

                // set next element's parent to this one
                if (node.Next != null)
                {
                    node.Next.Value.transform.parent = go.transform.parent;
                    node.Next.Value.transform.localPosition = go.transform.localPosition;
                }

                // The successor takes over as move handle when the handle itself is removed.
                if (go == m_FirstScrolledElement)
                    m_FirstScrolledElement = (node.Next != null) ? node.Next.Value : null;

                // Detached so it no longer moves with the scroll area; the caller receives it.
                go.transform.parent = null;
                // remove entry from list
                m_ObjectList.Remove(node);
                return go;
            }

            return null;
        }

        /// <summary>
        /// Destroy defers destruction until the end of the frame, but the element has already left
        /// the chain.
        /// </summary>
        public void RemoveElementAndDestroy(GameObject _Element)
        {
			GameObject go = RemoveElement(_Element);
            GameObject.Destroy(go);
        }
    	
        /// <summary>
        /// DestroyImmediate destroys the element within this call.
        /// </summary>
        public void RemoveElementAndDestroyImmediate(GameObject _Element)
        {
            GameObject go = RemoveElement(_Element);
            GameObject.DestroyImmediate(go);
        }

		#region public
	
        /// <summary>
        /// Compares the squared velocity, scaled by the inertia factor, against 200. A drag of 750
        /// units per second at factor 1 gives 562500 and counts as scrolling; after a border hit
        /// the factor is 0, so it never counts.
        /// </summary>
        public bool IsScrolling()
        {
            float fSpeed = m_vMouseSpeedNormalized.sqrMagnitude*m_fSpeedFactor;
            return (fSpeed > 200);
        }

		/// <summary>
		/// The rectangle is rebuilt first, so a dirty clip rect is recalculated from the new bounds
		/// on the same call.
		/// </summary>
		public override void Update()
		{
			base.Update();

            if (m_bPermanentlyRecalculateScrollArea)
            {
                RecalculateScrollArea();
            }

			if (m_bUseClippingPlane)
			{
            	if (m_bClippingPlaneDirty)
            	{
                	m_ClippingSettings.CalculateClippingRect();
                	m_bClippingPlaneDirty = false;
            	}
            	m_ClippingSettings.Update();
		    }
		}
	
		/// <summary>
		/// Stops inertia while a child button is pressed or dragging. Otherwise it combines mouse
		/// drag, snapping and auto scroll into one speed and moves the chain.
		/// </summary>
		public override void ScreenUpdate()
        {
			base.ScreenUpdate();

			if (!IsVisible() || Enabled == false) return;
	
            if(!SwipeScrollingEnabled) return;

            if (!Input.GetButton("Fire1"))
			{
				ChildButtonDragging = false;
			}

            // any button press kills movement
            {
                if (m_ChildButtonPressed || ChildButtonDragging)
                {
                    m_fSpeedFactor = 0;
                }
                else
                {
                    if (Input.GetButtonDown("Fire1"))
                    {
                        // Resetting the last position on a new press makes the first frame only
                        // record the mouse, so content does not jump by the distance since the
                        // previous drag.
                        m_vLastMousePos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                        m_vMouseSpeedAbs = Vector3.zero;
                        m_vMouseSpeedNormalized = Vector3.zero;
                    }
            
                    // scroll via drag in scroll area
                    {
						var bMouseOver = false;
						// check if mouse is over scroll area
                        
						//Get the input manager instance
						CInputManager im = CInputManager.Instance;

						//We need this because we dont want to enable dragging if we currently have no input manager
                        //AND we dont want to start dragging, if we are hovering outside the scroll area input
                        if (im != null && m_ScrollAreaElement != null)
                        {
                            // bMouseOver stays false without an input manager or input area, so
                            // CalculateScrollSpeed then only applies inertia.
                            if (m_ScrollAreaElement.HitTest(Input.mousePosition))
                            {
                                bMouseOver = true;
                            }
                        }

                        // Snap pull is added on top of the drag speed, so it acts during a drag as
                        // well as after release.
                        Vector3 vSpeed = CalculateScrollSpeed(bMouseOver);
                        HandleSnapping(ref vSpeed);
                        HandleAutoScroll(ref vSpeed);

                        MoveElements(vSpeed, false);
                    }
                }
            }
        }
    
        /// <summary>
        /// A huge negative speed always puts the head past the left border, so the clamp aligns the
        /// head's left edge with the area's left edge.
        /// </summary>
        public void MoveToTop()
        {
            MoveElements(new Vector3(-100000000, 0, 0), true);
        }
    
        /// <summary>
        /// A huge positive speed cannot trip the left clamp, so the tail clamp aligns the last
        /// element's right edge with the right border.
        /// </summary>
        public void MoveToBottom()
        {
            MoveElements(new Vector3(100000000, 0,  0), true);
        }
    
        /// <summary>
        /// With zero speed and force set, only the border clamps apply, pulling content back when
        /// it is out of range.
        /// </summary>
        public void CheckBoundaries()
        {
            MoveElements(new Vector3(), true);
        }
		#endregion

        #region protected and private
        /// <summary>
        /// Moves the head by -vSpeed after clamping, and ignores speeds whose squared length is 0.1
        /// or less unless _bForce is set. A move that would leave a gap at either border instead
        /// sets the head exactly on that border and zeroes both speed and inertia.
        /// </summary>
        private void MoveElements(Vector3 vSpeed, bool _bForce)
        {
            if (m_FirstScrolledElement != null && m_ObjectList.Count > 0)
            {
                // move elements
                if (vSpeed.sqrMagnitude > 0.1 || _bForce)
                {
                    GameObject goHead = m_ObjectList.First.Value;
                    CGuiElement headElement = goHead.GetComponent<CGuiElement>();
                    GameObject goTail = m_ObjectList.Last.Value;
                    CGuiElement tailElement = goTail.GetComponent<CGuiElement>();
                
                    // border conditions
                    Vector3 handle = goHead.transform.position;
                    // The handle is the head's top-left corner: its centre minus half the width,
                    // plus half the height.
                    Vector3 rel = headElement.GetRelativeAnchor();
                    rel.x = rel.x-headElement.Size.x*0.5f;
                    rel.y = rel.y+headElement.Size.y*0.5f;
                    handle += rel;
                    Vector3 tail = tailElement.transform.position;
                    rel = tailElement.GetRelativeAnchor();
                    rel.x = rel.x - tailElement.Size.x*0.5f;
                    rel.y = rel.y + tailElement.Size.y*0.5f;
                    tail += rel;
                    // The tail is the last element's bottom-right corner, one full width right and
                    // one full height down from its top-left.
                    tail.x += tailElement.Size.x;
                    tail.y -= tailElement.Size.y;
                
                    // hor
                    if ((m_eScrollFlags & EScrollFlags.HOR) != 0)
                    {
                        float diff;
                        // Content moves by -vSpeed, so this is the left edge after the move. With
                        // xMin 0, handle.x -5 and vSpeed.x -10 it gives 5 > 0, diff is -5, and the
                        // head shifts right by 5 to sit on 0.
                        if (handle.x-vSpeed.x > m_VisibleScrollArea.xMin)
                        {
                            vSpeed.x = 0;
                            m_fSpeedFactor = 0;
                            diff = (handle.x-m_VisibleScrollArea.xMin);
                            m_FirstScrolledElement.transform.localPosition -= new Vector3(diff,0,0);
                        }
                        else
                        {
                            // Otherwise the right edge after the move is tested, and the head
                            // shifts right by the gap so the tail ends exactly at xMax.
                            if (tail.x-vSpeed.x < m_VisibleScrollArea.xMax)
                            {
                                vSpeed.x = 0;
                                m_fSpeedFactor = 0;
                                diff = (m_VisibleScrollArea.xMax-tail.x);
                                m_FirstScrolledElement.transform.localPosition += new Vector3(diff,0,0);
                            }
                        }
                    }
                    // ver
                    if ((m_eScrollFlags & EScrollFlags.VER) != 0)
                    {
                        float diff;
                        // The vertical case tests the top edge against yMax and the bottom edge
                        // against yMin, with y growing upward.
                        if (handle.y-vSpeed.y < m_VisibleScrollArea.yMax)
                        {
                            vSpeed.y = 0;
                            m_fSpeedFactor = 0;
                            diff = (m_VisibleScrollArea.yMax-handle.y);
                            m_FirstScrolledElement.transform.localPosition += new Vector3(0,diff,0);
                        }
                        else
                        {
                            if (tail.y-vSpeed.y > m_VisibleScrollArea.yMin && (m_eScrollFlags & EScrollFlags.VER) != 0)
                            {
                                vSpeed.y = 0;
                                m_fSpeedFactor = 0;
                                diff = (tail.y-m_VisibleScrollArea.yMin);
                                m_FirstScrolledElement.transform.localPosition -= new Vector3(0,diff,0);
                            }
                        }
                    }
                    // move
                    m_FirstScrolledElement.transform.localPosition -= vSpeed;
                }
            }
        }
            
        private void HandleAutoScroll(ref Vector3 vSpeed)
        {
			return; // we don't autoscroll
        }

        /// <summary>
        /// Without a target, the pull is GetSnapX and GetSnapY times 300 units per second toward
        /// the nearest cell. With a target, it is the offset to the target times frame time, so
        /// each frame closes that fraction of the remaining distance.
        /// </summary>
        private void HandleSnapping (ref Vector3 vSpeed)
        {
            if (m_bSnapActive)
            {
                int selected = GetSelectedElementX();
                if (m_LastElement != selected)
                {
                    m_LastElement = selected;
                }
            
                Vector3 vMouseSnap = Vector3.zero;
                Vector3 vTargetSnap = Vector3.zero;
            
                if (!m_bHasTargetPosition)
                {
                    vMouseSnap = new Vector3(GetSnapX()*300, GetSnapY()*300, 0);
                    vMouseSnap *= CUtils.DeltaTimeUnaffected;
                }
                else
                {
                    // use movement speed
                    vTargetSnap = m_FirstScrolledElement.transform.localPosition-m_vTargetPosition;
                    vTargetSnap *= CUtils.DeltaTimeUnaffected;
                }
            
                vSpeed += vMouseSnap+vTargetSnap;
            }
        }

        /// <summary>
        /// Returns this frame's movement. While the mouse is held over the input area, each delta
        /// over one unit is capped, turned into a per-second velocity and sets inertia to 1; after
        /// release inertia drops by frame time and reaches 0 after one second. A 12-unit drag at
        /// 0.016 s gives 750 per second and returns 12, and half a second after release it returns
        /// 6.
        /// </summary>
        private Vector3 CalculateScrollSpeed(bool bMouseOver)
        {
            // set speed limit
            float fSpeedLimit = m_fSpeedMax*CUtils.DeltaTimeUnaffected;
            if (bMouseOver && Input.GetButton("Fire1"))
            {
                // Skips the first sample after the sentinel reset, since there is no previous
                // position to subtract.
                if (m_vLastMousePos.x != float.MinValue ||
                    m_vLastMousePos.y != float.MinValue ||
                    m_vLastMousePos.z != float.MinValue)
                {
                    // Previous minus current, so dragging right gives a negative x speed and
                    // MoveElements moves content right.
                    Vector3 vSpeed = m_vLastMousePos - Input.mousePosition;
                    // only scroll in one dimension
                    if ((m_eScrollFlags & EScrollFlags.VER) == 0) vSpeed.y = 0;
                    if ((m_eScrollFlags & EScrollFlags.HOR) == 0) vSpeed.x = 0;

                    // ignore tiny movements
                    if (vSpeed.sqrMagnitude > 1)
                    {
                        m_vMouseSpeedAbs = vSpeed;
                        if (m_vMouseSpeedAbs.sqrMagnitude > fSpeedLimit * fSpeedLimit)
                        {
                            m_vMouseSpeedAbs.Normalize();
                            m_vMouseSpeedAbs *= fSpeedLimit;
                        }
                        // A near-zero accumulated time falls back to this frame's time to avoid
                        // dividing by zero. Small moves in earlier frames lengthen the time, so 4
                        // units over 0.032 s gives 125 per second.
                        if (m_fDeltaT < 0.0001f)
                            m_fDeltaT = CUtils.DeltaTimeUnaffected;
                        m_vMouseSpeedNormalized = m_vMouseSpeedAbs / m_fDeltaT;
                        m_fDeltaT = 0;
                        m_fSpeedFactor = 1.0f;
                    }
                    else
                    {
                        // Holding still stops movement at once but keeps accumulating time for the
                        // next counted delta.
                        m_fDeltaT += CUtils.DeltaTimeUnaffected;
                        m_fSpeedFactor = 0;
                    }
                }
                m_vLastMousePos = Input.mousePosition;
            }
            else if (m_fSpeedFactor > 0)
            {
                // friction
                m_fSpeedFactor -= CUtils.DeltaTimeUnaffected;
                if (m_fSpeedFactor < 0)
                    m_fSpeedFactor = 0;
            }
            return (m_vMouseSpeedNormalized * CUtils.DeltaTimeUnaffected * m_fSpeedFactor);
        }
		#endregion
    
		#region Debug Draw
        protected void OnDrawGizmosSelected()
        {
			DrawOwnGizmos(Color.red);
        }
    
        protected void OnDrawGizmos()
        {
			DrawOwnGizmos(Color.gray);
        }
    
	    /// <summary>
	    /// In the editor, draws the visible rectangle in green for the element's own camera, and
	    /// only when the element has a size.
	    /// </summary>
	    private void DrawOwnGizmos(Color _GizmoColor)
        {
            if (CDralaviaAppInfo.IsInEditor() && (Size.x > 0 || Size.y > 0))
            {
                if (Camera.current == GetCamera())
                {
                    Vector3[] corners = new Vector3[4];
                    Color guiColor = Gizmos.color;
                    bool drawColor = false;
            
                    corners[0] = new Vector3(m_VisibleScrollArea.xMin, m_VisibleScrollArea.yMin, this.transform.position.z);
                    corners[1] = new Vector3(m_VisibleScrollArea.xMax, m_VisibleScrollArea.yMin, this.transform.position.z);
                    corners[2] = new Vector3(m_VisibleScrollArea.xMax, m_VisibleScrollArea.yMax, this.transform.position.z);
                    corners[3] = new Vector3(m_VisibleScrollArea.xMin, m_VisibleScrollArea.yMax, this.transform.position.z);
            
                    Gizmos.color = Color.green;
                    Gizmos.DrawLine(corners[0], corners[1]);
                    Gizmos.DrawLine(corners[1], corners[2]);
                    Gizmos.DrawLine(corners[2], corners[3]);
                    Gizmos.DrawLine(corners[3], corners[0]);
                }
            }
        }
		#endregion
    
		#region Snap

        /// <summary>
        /// Cell size used by snapping, ScrollToElement, GoToElement and the selected-index getters.
        /// </summary>
        public void SetSnapDimensions(Vector2 _SnapDimensions)
        {
            m_vSnapDimensions = _SnapDimensions;
        }

        /// <summary>
        /// Column targets are negative because moving content left reveals later elements, so
        /// column 3 with a width of 200 targets x = -600. HandleSnapping then eases the head toward
        /// it over several frames.
        /// </summary>
        public void ScrollToElement(int x, int y)
        {
            m_bHasTargetPosition = true;
            m_vTargetPosition = new Vector3(x*-m_vSnapDimensions.x, y*m_vSnapDimensions.y, 0);
        }
        
        /// <summary>
        /// Places the head on the target at once, and keeps the target set so that snapping, when
        /// active, holds it there.
        /// </summary>
        public void GoToElement(int x, int y)
        {
            m_bHasTargetPosition = true;
            m_vTargetPosition = new Vector3(x * -m_vSnapDimensions.x, y * m_vSnapDimensions.y, 0);
            if (m_FirstScrolledElement)
                m_FirstScrolledElement.transform.localPosition = m_vTargetPosition;
        }
    
        /// <summary>
        /// The half-cell offset makes the fractional part 0.5 when the head sits exactly on a
        /// column, so CalcScaledSnapValue returns 0 there.
        /// </summary>
        private float GetSnapX()
        {
            if (m_FirstScrolledElement != null && m_vSnapDimensions.x > 0)
            {
                float fValue = (m_FirstScrolledElement.transform.localPosition.x+m_vSnapDimensions.x*0.5f) / m_vSnapDimensions.x;
                return CalcScaledSnapValue(fValue);
            }
            return 0;
        }
        
        private float GetSnapY()
        {
            if (m_FirstScrolledElement != null && m_vSnapDimensions.y > 0)
            {
                float fValue = (m_FirstScrolledElement.transform.localPosition.y+m_vSnapDimensions.y*0.5f) / m_vSnapDimensions.y;
                return CalcScaledSnapValue(fValue);
            }
            return 0;
        }
        
        /// <summary>
        /// Maps the fractional part d to -(4*(0.5-d)), clamped to [-1, 1]. With 100-wide cells, x
        /// -30 gives d 0.2 and -1, moving right toward 0, while x -70 gives d 0.8 and 1, moving
        /// left toward -100. Within a quarter cell of the target the pull falls linearly to 0.
        /// </summary>
        private float CalcScaledSnapValue(float fValue)
        {
            float fRest = Mathf.Floor(fValue);
            float fDiff = fValue-fRest;
            float fScaled = 4*(0.5f-fDiff);
            if (fScaled > 1) fScaled = 1;
            else if (fScaled < -1) fScaled = -1;
            return -fScaled;
        }

        /// <summary>
        /// Index of the column nearest the head's origin, counting upward as content moves left. At
        /// x -70 with width 100, floor(-0.2) is -1 and the result is 1; with no head it returns -1.
        /// </summary>
        public int GetSelectedElementX()
        {
            if (m_FirstScrolledElement != null)
            {
                float fValue = (m_FirstScrolledElement.transform.localPosition.x+m_vSnapDimensions.x*0.5f) / m_vSnapDimensions.x;
                return -Mathf.FloorToInt(fValue);
            }
            
            return -1;
        }

        /// <summary>
        /// Same calculation as GetSelectedElementX on the y axis, using the row height.
        /// </summary>
        public int GetSelectedElementY()
        {
            if (m_FirstScrolledElement != null)
            {
                float fValue = (m_FirstScrolledElement.transform.localPosition.y+m_vSnapDimensions.y*0.5f) / m_vSnapDimensions.y;
                return -Mathf.FloorToInt(fValue);
            }
            
            return -1;
        }
		#endregion

        #region clipping and optimization

        /// <summary>
        /// Requires clipping settings created in _Init.
        /// </summary>
        public bool IsVisible(CGuiElement _GuiElement)
        {
            return m_ClippingSettings.CheckElementVisible(_GuiElement);
        }

        /// <summary>
        /// Starts true so the first Update with clipping computes the clip rect, and
        /// RecalculateScrollArea sets it again.
        /// </summary>
        private bool m_bClippingPlaneDirty = true;

        #endregion
	}
}
