/*
 * Scrolls a child container by dragging with Fire1, with inertia, optional grid snapping, optional
 * auto-scroll and edge clamping. Start and Init look up the "ScrollArea" child and its
 * "ScrolledElements" child. Only Init also calls RecreateDimensions, which measures the content
 * bounds and the visible window; until then m_Dimensions is an empty rect. Each ScreenUpdate turns
 * pointer movement into a velocity, adds snap or target pull and auto-scroll, moves the
 * container's localPosition, and then pushes it back so content edges stay outside the window. The
 * ChildButtonPressed and ChildButtonDragging flags, set from outside, suspend all of this.
 */
using UnityEngine;
using System;
namespace MelveLio
{
	[dralaviaCreateWrapper]
	public class CCCGuiScrollArea : CGuiElement 
	{
        /// <summary>
        /// The "ScrollArea" child. Its CGuiElement is hit-tested against the mouse to decide
        /// whether a drag scrolls.
        /// </summary>
        private GameObject      m_ScrollAreaObj;
        private CGuiElement     m_ScrollAreaElem;
        /// <summary>
        /// The "ScrolledElements" child under ScrollArea. Its localPosition is the value that
        /// scrolling moves.
        /// </summary>
        private GameObject      m_ScrolledObj;
        /// <summary>
        /// Content bounds, measured relative to this object's world position. After measuring, only
        /// x and y change, through UpdateDimensions; width and height stay as measured.
        /// </summary>
        private Rect            m_Dimensions;
        /// <summary>
        /// The visible window: Size centred on GetRelativeAnchor(), with x and y as its minimum
        /// corner.
        /// </summary>
        private Rect            m_VisibleScrollArea;
        /// <summary>
        /// The x and y of m_Dimensions when it was measured. UpdateDimensions adds the container
        /// offset to this base.
        /// </summary>
        private Vector3         m_vStartDimensionRectPos;

        /// <summary>
        /// Per-second step added along one axis when auto-scroll is on and that axis has no other
        /// motion this frame.
        /// </summary>
        public float m_AutoScrollSpeed = 1.0f;
        public bool m_AutoScrollEnabled = false;
        private int     m_LastElement   = 0;
        /// <summary>
        /// When the content is narrower than the window, ScreenUpdate overwrites the container's x
        /// every frame. The Y flag does the same for height.
        /// </summary>
        public bool m_bAutoCenterIfNotEnoughElementsX = true;
        public bool m_bAutoCenterIfNotEnoughElementsY = true;
        /// <summary>
        /// Set by ScrollToElement and GoToElement. While snapping is active, it switches the pull
        /// from the nearest cell to m_vTargetPosition.
        /// </summary>
        bool            m_bHasTargetPosition    = false;
        Vector3         m_vTargetPosition       = Vector3.zero;
        /// <summary>
        /// Sentinel meaning "no previous sample". It is restored on every Fire1 press, so the first
        /// frame of a drag produces no movement.
        /// </summary>
        Vector3         m_vLastMousePos         = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        /// <summary>
        /// Cell size used for snapping and element indices. A component of zero or less makes
        /// GetSnapX or GetSnapY return 0 for that axis.
        /// </summary>
        Vector2         m_vSnapDimensions       = new Vector2(-1.0f, -1.0f);
        /// <summary>
        /// Multiplies the drag velocity. It is 1 right after a counted movement, decays by 1.2 per
        /// second after release (from 1 to 0 in about 0.83 s), and is zeroed at an edge or while
        /// the pointer holds still.
        /// </summary>
        float           m_fSpeedFactor          = 0.0f;
        bool            m_ChildButtonPressed    = false;
        bool            m_ChildButtonDragging   = false;

        /// <summary>
        /// Axes allowed to scroll. HOR | VER allows both.
        /// </summary>
        [SerializeField] public EScrollFlags m_eScrollFlags = EScrollFlags.HOR;
        /// <summary>
        /// Speed cap in units per second. ScreenUpdate multiplies it by frame time to cap each
        /// frame's drag delta.
        /// </summary>
        [SerializeField] public float m_fSpeedMax = 1000.0f;
        /// <summary>
        /// When true, only BoxColliders on child elements count toward the bounds. Otherwise each
        /// element's Size around its anchor is used.
        /// </summary>
        [SerializeField] public bool m_bBuildDimensionsFromCollidersOnly = false;
        [SerializeField] private bool  m_bSnapActive = false;




        [System.FlagsAttribute]
        public enum EScrollFlags
        {
            HOR = 1,
            VER = 2
        }






		public override void Start()
        {
            _Init();

			base.Start();
        }

        private void _Init()
        {
            Transform   tmp;

            if (gameObject != null && gameObject.transform != null)
            {
                tmp = gameObject.transform.FindChild("ScrollArea");
                if (tmp != null)
                {
                    m_ScrollAreaObj = tmp.gameObject;
                    m_ScrollAreaElem = m_ScrollAreaObj.GetComponent<CGuiElement>();
                }
            }

            if (m_ScrollAreaObj != null && m_ScrollAreaObj.transform != null )
            {
                tmp = m_ScrollAreaObj.transform.FindChild("ScrolledElements");
                if (tmp != null)
                {
                    m_ScrolledObj = tmp.gameObject;
                }
            }

        }

        /// <summary>
        /// Repeats the child lookup done at Start, then measures. If the container is not found,
        /// nothing is measured and m_Dimensions keeps its previous value.
        /// </summary>
        public void Init()
        {
            Transform   tmp;

            if (gameObject != null && gameObject.transform != null)
            {
                tmp = gameObject.transform.FindChild("ScrollArea");
                if (tmp != null)
                {
                    m_ScrollAreaObj = tmp.gameObject;
                    m_ScrollAreaElem = m_ScrollAreaObj.GetComponent<CGuiElement>();
                }
            }

            if (m_ScrollAreaObj != null && m_ScrollAreaObj.transform != null)
            {
                tmp = m_ScrollAreaObj.transform.FindChild("ScrolledElements");
                if (tmp != null)
                {
                    m_ScrolledObj = tmp.gameObject;
                }
            }

            if (m_ScrolledObj != null)
                RecreateDimensions();

        }


        /// <summary>
        /// Order matters here. The rectangles are rebuilt first, then content smaller than the
        /// window is centred, then one ScreenUpdate and ScreenPostUpdate apply clamping and
        /// positions at once. Clearing the child flags first keeps that ScreenUpdate from being
        /// skipped.
        /// </summary>
        public void RecreateDimensions()
        {
            ChildButtonDragging = false;
            ChildButtonPressed  = false;

            m_Dimensions = CreateDimensions();
            m_vStartDimensionRectPos.x = m_Dimensions.x;
            m_vStartDimensionRectPos.y = m_Dimensions.y;

            Vector3 vCenter = GetRelativeAnchor();

            // The anchor is the centre, so subtracting half of Size gives the minimum corner.
            // Example: anchor (0,0) and Size (400,300) give Rect(-200,-150,400,300).
            vCenter.x -= Size.x*0.5f;
            vCenter.y -= Size.y*0.5f;

            m_VisibleScrollArea = new Rect(vCenter.x, vCenter.y, Size.x, Size.y);

            Vector3     v;
            float       f;

            // Example: window y -150..150 and content y 0..100. The first shift is -(100-150), so
            // +50, which aligns the tops at 150. The second is -(300-100)/2, so -100. The content
            // ends at -50..50, centred in the window.
            if ( m_Dimensions.height < m_VisibleScrollArea.height )
            {
              v = m_ScrolledObj.transform.localPosition;
              f = m_Dimensions.yMax - m_VisibleScrollArea.yMax;
              v.y -= f;
              f = (m_VisibleScrollArea.height - m_Dimensions.height)*0.5f;
              v.y -= f;
              m_ScrolledObj.transform.localPosition = v;
            }
            // Same as the vertical case: right edges are aligned first, then the content moves
            // left by half the spare width.
            if (m_Dimensions.width < m_VisibleScrollArea.width)
            {
                v = m_ScrolledObj.transform.localPosition;
                f = m_Dimensions.xMax - m_VisibleScrollArea.xMax;
                v.x -= f;
                f = (m_VisibleScrollArea.width - m_Dimensions.width) * 0.5f;
                v.x -= f;
                m_ScrolledObj.transform.localPosition = v;
            }


            ScreenUpdate();
        
            ScreenPostUpdate(this);


        }

        /// <summary>
        /// Returns the world-space bounding rect of every CGuiElement under the container except
        /// this one, offset from this object's position. It also stores the direct child count. If
        /// no element qualifies, the sentinels remain and the result is Rect(100000, 100000,
        /// -200000, -200000).
        /// </summary>
        private Rect CreateDimensions()
        {
            if (m_ScrolledObj != null)
            {
                Vector3     vCenter = gameObject.transform.position;

                CGuiElement[]           aGui = m_ScrolledObj.GetComponentsInChildren<CGuiElement>();
                // Counts direct children only, not nested elements. ScreenUpdate uses this count
                // to choose the auto-centre offset.
                m_NumElements = m_ScrolledObj.gameObject.transform.childCount;

                Vector3[]       avVerts = new Vector3[4];
                Vector3         vMin    = new Vector3(100000.0f, 100000.0f, 0);
                Vector3         vMax    = new Vector3(-100000.0f, -100000.0f, 0);
              

                foreach (CGuiElement gui in aGui)
                {
                    if (gui != null && gui != this)
                    {
                        if (m_bBuildDimensionsFromCollidersOnly)
                        {
                            // Elements without a collider, or with a collider that is not a
                            // BoxCollider, add nothing to the bounds in this mode.
                            Collider col = gui.GetCollider();

                            if (col != null)
                            {
                                BoxCollider box = col as BoxCollider;
                                if (box != null)
                                {
                                    if (box.gameObject != null && box.gameObject.transform != null)
                                    {
                                        Transform t = box.gameObject.transform;

                                        // Corners are built from the collider centre plus or minus
                                        // its extents, in the element's local space.
                                        // TransformPoint then includes each element's rotation and
                                        // scale.
                                        avVerts[0].x = box.center.x - box.extents.x;
                                        avVerts[0].y = box.center.y + box.extents.y;
                                        avVerts[0].z = box.center.z;

                                        avVerts[1].x = box.center.x + box.extents.x;
                                        avVerts[1].y = box.center.y + box.extents.y;
                                        avVerts[1].z = box.center.z;

                                        avVerts[2].x = box.center.x + box.extents.x;
                                        avVerts[2].y = box.center.y - box.extents.y;
                                        avVerts[2].z = box.center.z;

                                        avVerts[3].x = box.center.x - box.extents.x;
                                        avVerts[3].y = box.center.y - box.extents.y;
                                        avVerts[3].z = box.center.z;


                                        for (int i = 0; i < 4; i++)
                                        {
                                            Vector3 v = t.TransformPoint(avVerts[i]);

                                            // Offsets are taken from this object's world position,
                                            // not from its local axes.
                                            Vector3 vDist = (v - vCenter);

                                            if (vMin.x > vDist.x) vMin.x = vDist.x;
                                            if (vMin.y > vDist.y) vMin.y = vDist.y;

                                            if (vMax.x < vDist.x) vMax.x = vDist.x;
                                            if (vMax.y < vDist.y) vMax.y = vDist.y;

                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The anchor is treated as the element's centre. Moving left by half
                            // the width and up by half the height gives the top-left corner, and
                            // the other corners follow clockwise.
                            Vector3 p = gui.GetRelativeAnchor();
                            
                            p.x -= gui.Size.x*0.5f;
                            p.y += gui.Size.y*0.5f;

                            Transform t = gui.gameObject.transform;

                            avVerts[0].x = p.x;
                            avVerts[0].y = p.y;
                            avVerts[0].z = p.z;

                            avVerts[1].x = p.x + gui.Size.x;
                            avVerts[1].y = p.y;
                            avVerts[1].z = p.z;

                            avVerts[2].x = p.x + gui.Size.x;
                            avVerts[2].y = p.y - gui.Size.y;
                            avVerts[2].z = p.z;

                            avVerts[3].x = p.x;
                            avVerts[3].y = p.y - gui.Size.y;
                            avVerts[3].z = p.z;

                            for (int i = 0; i < 4; i++)
                            {
                                Vector3 v = t.TransformPoint(avVerts[i]);

                                Vector3 vDist = (v - vCenter);

                                if (vMin.x > vDist.x) vMin.x = vDist.x;
                                if (vMin.y > vDist.y) vMin.y = vDist.y;

                                if (vMax.x < vDist.x) vMax.x = vDist.x;
                                if (vMax.y < vDist.y) vMax.y = vDist.y;

                            }
                        }
                    }
                }
                return new Rect(vMin.x, vMin.y, vMax.x - vMin.x, vMax.y - vMin.y);
            }
            else
            {
                return new Rect(0, 0, 0, 0);
            }


        }

        /// <summary>
        /// Moves the rect to the base plus the offset and keeps its size. Example: base x -300 and
        /// container x -50 give x -350.
        /// </summary>
        public void UpdateDimensions(ref Rect _Dimensions, Vector3 _vPos)
        {
            _Dimensions.x = m_vStartDimensionRectPos.x + _vPos.x;
            _Dimensions.y = m_vStartDimensionRectPos.y + _vPos.y;

        }
        /// <summary>
        /// The squared per-second speed is weighted by the decaying factor and must exceed 200.
        /// Example: 20 units/s at factor 0.5 gives 400 * 0.5 = 200, which returns false.
        /// </summary>
        public bool IsScrolling()
        {
            float f = m_vMouseSpeedNormalized.sqrMagnitude*m_fSpeedFactor;
            
            return f > 200.0f;
        }

        
        /// <summary>
        /// This frame's drag delta in scaled units, capped at m_fSpeedMax times frame time.
        /// </summary>
        Vector3     m_vMouseSpeedAbs        = Vector3.zero;
        /// <summary>
        /// m_vMouseSpeedAbs divided by the time since the last counted movement, so this holds a
        /// per-second velocity.
        /// </summary>
        Vector3     m_vMouseSpeedNormalized = Vector3.zero;
        /// <summary>
        /// Accumulates frame time over frames whose movement was too small to count. A slow drag's
        /// delta is then spread over that whole interval.
        /// </summary>
        float       m_fDeltaT               = 0.0f;
        int         m_NumElements           = 0;

		
		public override void ScreenUpdate()
		{
            base.ScreenUpdate();
            if (!IsVisible() || !Enabled) return;

            // Releasing Fire1 ends a child drag automatically. ChildButtonPressed is cleared only
            // through its setter or RecreateDimensions.
            if (!Input.GetButton("Fire1"))
            {
                ChildButtonDragging = false;
            }

            // While a child button is pressed or dragging, the rest of the frame is skipped,
            // including auto-centring, snapping, auto-scroll and clamping.
            if (m_ChildButtonPressed || ChildButtonDragging)
            {
                m_fSpeedFactor = 0.0f;
               
            }
            else
            {

                // A fresh press drops the previous sample and velocity, so any inertia from an
                // earlier fling stops.
                if (Input.GetButtonDown("Fire1"))
                {
                    m_vLastMousePos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                    m_vMouseSpeedAbs = Vector3.zero;
                    m_vMouseSpeedNormalized = Vector3.zero;
                }



                bool hittest = false;
                CInputManager inputManager = CInputManager.Instance;
                // Without an input manager instance or a ScrollArea element, the hit test fails
                // and drags never scroll. Inertia, snapping and auto-scroll still run.
                if (inputManager != null && m_ScrollAreaElem != null)
                {
                    if (m_ScrollAreaElem.HitTest(Input.mousePosition))
                    {
                        hittest = true;
                    }
                }

                float MaxSpeed = m_fSpeedMax * CUtils.DeltaTimeUnaffected;


                if (m_bAutoCenterIfNotEnoughElementsX && m_Dimensions.width < m_VisibleScrollArea.width)
                {
                    Vector3 v = m_ScrolledObj.transform.localPosition;

                    // One direct child pins x to 0. More children pin it a quarter of the width to
                    // the left; for example, width 200 gives -50. This overrides the centring done
                    // in RecreateDimensions.
                    if (m_NumElements > 1)  v.x = m_Dimensions.width * (-0.25f);
                    else                    v.x = 0;

                    m_ScrolledObj.transform.localPosition = v;
                }

                if (m_bAutoCenterIfNotEnoughElementsY && m_Dimensions.height < m_VisibleScrollArea.height)
                {
                    Vector3 v = m_ScrolledObj.transform.localPosition;

                    // The vertical counterpart uses a positive quarter of the height. Example:
                    // height 120 gives +30.
                    if (m_NumElements > 1) v.y = m_Dimensions.height * 0.25f;
                    else                v.y = 0;
                    m_ScrolledObj.transform.localPosition = v;
                }

                  if (hittest  && Input.GetButton("Fire1"))
                {
                    Vector3 v = CUnityUtils.GetMousePosNormalized();

                    // Skips the first frame after a press, when the sentinel is still present.
                    if (m_vLastMousePos.x != float.MinValue || m_vLastMousePos.y != float.MinValue || m_vLastMousePos.z != float.MinValue)
                    {
                        // The delta is last minus current because the step is later subtracted
                        // from localPosition, so the content follows the pointer. Example: a
                        // sample change of +0.01 in x gives t.x = -7.68, and the content moves
                        // +7.68.
                        Vector3 t = (m_vLastMousePos - v) * 768.0f;

                        // Drops any axis that is not allowed or whose content already fits inside
                        // the window.
                        if ((m_eScrollFlags & EScrollFlags.VER) == 0 || m_Dimensions.height < m_VisibleScrollArea.height) t.y = 0;
                        if ((m_eScrollFlags & EScrollFlags.HOR) == 0 || m_Dimensions.width < m_VisibleScrollArea.width) t.x = 0;

                        // Movement of 1 unit or less counts as holding still. The frame time then
                        // accumulates and the factor drops to 0, so the content stops at once.
                        if (t.sqrMagnitude > 1.0f)
                        {
                            m_vMouseSpeedAbs = t;

                            // Clamps the length to MaxSpeed and keeps the direction.
                            if (m_vMouseSpeedAbs.sqrMagnitude > MaxSpeed*MaxSpeed)
                            {
                                m_vMouseSpeedAbs.Normalize();
                                m_vMouseSpeedAbs *= MaxSpeed;
                            }

                            // Right after a counted movement m_fDeltaT is 0, so this frame's time
                            // is used instead to avoid dividing by zero.
                            if (m_fDeltaT < 0.0001f) m_fDeltaT = CUtils.DeltaTimeUnaffected;

                            m_vMouseSpeedNormalized = m_vMouseSpeedAbs / m_fDeltaT;
                            m_fDeltaT = 0.0f;

                            m_fSpeedFactor = 1.0f;
                        }
                        else
                        {
                            m_fDeltaT += CUtils.DeltaTimeUnaffected;
                            m_fSpeedFactor = 0.0f;
                        }
                    }

                    m_vLastMousePos = v;

                }
                else if (m_fSpeedFactor > 0.0f)
                {
                    // Only the factor decays; the stored velocity stays until the next press or
                    // movement.
                    m_fSpeedFactor -= CUtils.DeltaTimeUnaffected*1.2f;
                    if (m_fSpeedFactor < 0.0f) m_fSpeedFactor = 0.0f;
                }
               
                Vector3 vScrollSpeed = m_vMouseSpeedNormalized* CUtils.DeltaTimeUnaffected * m_fSpeedFactor;

                // Adds a pull toward the nearest cell or, once a target is set, toward
                // m_vTargetPosition. The target pull is the remaining distance times frame time.
                // Example: 100 units away at 0.02 s moves 2 units, so the approach slows as it
                // nears.
                if (m_bSnapActive)
                {

                    int i = GetSelectedElementX();
                    if (m_LastElement != i)
                    {
                        m_LastElement = i;
                    }

                    Vector3 vSnap = Vector3.zero;

                    Vector3 targetCenter = Vector3.zero;

                    if (!m_bHasTargetPosition)
                    {
                        // The GetSnapX and GetSnapY values lie in -1..1, so the pull is at most
                        // 300 units per second per axis.
                        vSnap = new Vector3(GetSnapX() * 300, GetSnapY() * 300, 0);
                        vSnap *= CUtils.DeltaTimeUnaffected;
                    }
                    else
                    {
                        targetCenter = m_ScrolledObj.transform.localPosition - m_vTargetPosition;
                        targetCenter *= CUtils.DeltaTimeUnaffected;
                    }

                    vScrollSpeed = vScrollSpeed +vSnap + targetCenter;
                }


                // Auto-scroll fills an axis only when its step is exactly zero. HOR takes
                // priority, so with both flags set only x auto-scrolls.
                if (m_AutoScrollEnabled)
                {
                    if ((m_eScrollFlags & EScrollFlags.HOR) != 0)
                    {
                        if (vScrollSpeed.x == 0.0f)
                        {
                            vScrollSpeed.x = m_AutoScrollSpeed*CUtils.DeltaTimeUnaffected;
                        }
                    }
                    else if ((m_eScrollFlags & EScrollFlags.VER) != 0)
                    {
                        if (vScrollSpeed.y == 0.0f)
                        {
                            vScrollSpeed.y = m_AutoScrollSpeed * CUtils.DeltaTimeUnaffected;
                        }
                    }
                }

                if (m_ScrolledObj != null)
                {
                    // Steps with a squared length of 0.1 or less, about 0.316 units, are dropped.
                    // This stops tiny leftover drift.
                    if (vScrollSpeed.sqrMagnitude > 0.1) m_ScrolledObj.transform.localPosition -= vScrollSpeed;

                    // Updates the rect to the new offset before clamping reads its edges.
                    UpdateDimensions(ref m_Dimensions, m_ScrolledObj.transform.localPosition);

                    float f;

                    // Clamping applies only to oversized content on an allowed axis. A gap at
                    // either edge is closed and inertia is stopped. Example: window xMax 200 and
                    // content xMax 180 shift the content by +20.
                    if (m_Dimensions.width > m_VisibleScrollArea.width && (m_eScrollFlags & EScrollFlags.HOR) != 0)
                    {
                        if (m_Dimensions.xMax < m_VisibleScrollArea.xMax)
                        {
                            f = m_VisibleScrollArea.xMax - m_Dimensions.xMax;
                            m_ScrolledObj.transform.localPosition += new Vector3(f, 0.0f);
                            m_fSpeedFactor = 0.0f;
                            UpdateDimensions(ref m_Dimensions, m_ScrolledObj.transform.localPosition);
                        }
                        else if (m_Dimensions.xMin > m_VisibleScrollArea.xMin)
                        {
                            f = m_Dimensions.xMin - m_VisibleScrollArea.xMin;
                            m_ScrolledObj.transform.localPosition -= new Vector3(f, 0.0f);
                            m_fSpeedFactor = 0.0f;
                            UpdateDimensions(ref m_Dimensions, m_ScrolledObj.transform.localPosition);
                        }
                    }

                    // Vertical clamping works the same way: a gap at the top or bottom is closed
                    // and the factor is zeroed.
                    if (m_Dimensions.height > m_VisibleScrollArea.height && (m_eScrollFlags & EScrollFlags.VER) != 0)
                    {
                        if (m_Dimensions.yMax < m_VisibleScrollArea.yMax)
                        {
                            f = m_VisibleScrollArea.yMax - m_Dimensions.yMax;
                            m_ScrolledObj.transform.localPosition += new Vector3(0, f);
                            m_fSpeedFactor = 0.0f;
                            UpdateDimensions(ref m_Dimensions, m_ScrolledObj.transform.localPosition);
                        }
                        else if (m_Dimensions.yMin > m_VisibleScrollArea.yMin)
                        {
                            f = m_Dimensions.yMin - m_VisibleScrollArea.yMin;
                            m_ScrolledObj.transform.localPosition -= new Vector3(0, f);
                            m_fSpeedFactor = 0.0f;
                            UpdateDimensions(ref m_Dimensions, m_ScrolledObj.transform.localPosition);
                        }

                    }
                }
            }

		}


        /// <summary>
        /// In the editor, for the camera GetCamera returns, this draws the window in green and the
        /// content rect in red. Both rects pass through this object's TransformPoint.
        /// </summary>
        void OnDrawGizmos()
        {
            if (CDralaviaAppInfo.IsInEditor() && (Size.x > 0.0f || Size.y > 0.0f ))
            {
                if (Camera.current == GetCamera())
                {

                    Vector3[] avVerts = new Vector3[4];
                    Color OldCol = Gizmos.color;


                    Rect Dim = m_VisibleScrollArea;

                    avVerts[0] = transform.TransformPoint(Dim.xMin, Dim.yMin, 0.0f);
                    avVerts[1] = transform.TransformPoint(Dim.xMax, Dim.yMin, 0.0f);
                    avVerts[2] = transform.TransformPoint(Dim.xMax, Dim.yMax, 0.0f);
                    avVerts[3] = transform.TransformPoint(Dim.xMin, Dim.yMax, 0.0f);

                    Gizmos.color = Color.green;

                    Gizmos.DrawLine(avVerts[0], avVerts[1]);
                    Gizmos.DrawLine(avVerts[1], avVerts[2]);
                    Gizmos.DrawLine(avVerts[2], avVerts[3]);
                    Gizmos.DrawLine(avVerts[3], avVerts[0]);


                    avVerts[0] = transform.TransformPoint(m_Dimensions.xMin, m_Dimensions.yMin, 0.0f);
                    avVerts[1] = transform.TransformPoint(m_Dimensions.xMax, m_Dimensions.yMin, 0.0f);
                    avVerts[2] = transform.TransformPoint(m_Dimensions.xMax, m_Dimensions.yMax, 0.0f);
                    avVerts[3] = transform.TransformPoint(m_Dimensions.xMin, m_Dimensions.yMax, 0.0f);

                    Gizmos.color = Color.red;

                    Gizmos.DrawLine(avVerts[0], avVerts[1]);
                    Gizmos.DrawLine(avVerts[1], avVerts[2]);
                    Gizmos.DrawLine(avVerts[2], avVerts[3]);
                    Gizmos.DrawLine(avVerts[3], avVerts[0]);

                    Gizmos.color = OldCol;

                }
            }
        }

        /// <summary>
        /// Targets are computed when ScrollToElement or GoToElement is called, so set the cell size
        /// before calling them.
        /// </summary>
        public void SetSnapDimensions(Vector2 _SnapDimensions)
        {           
            m_vSnapDimensions = _SnapDimensions;          
        }

        /// <summary>
        /// Target for cell (x,y). x is negated so that higher columns move the content left.
        /// Example: cell size (200,100) and cell (3,1) give (-600,100,0). ScreenUpdate moves the
        /// content there gradually, and only while snapping is active.
        /// </summary>
        public void ScrollToElement(int x, int y)
        {
            m_bHasTargetPosition = true;
            m_vTargetPosition = new Vector3(x*-m_vSnapDimensions.x, y*m_vSnapDimensions.y, 0);
        }

        /// <summary>
        /// Same target as ScrollToElement, but the container jumps there immediately, z included.
        /// The target stays set, so active snapping keeps holding it.
        /// </summary>
        public void GoToElement(int x, int y)
        {
            m_bHasTargetPosition = true;
            m_vTargetPosition = new Vector3(x * -m_vSnapDimensions.x, y * m_vSnapDimensions.y, 0);
            if ( m_ScrolledObj )
                m_ScrolledObj.transform.localPosition = m_vTargetPosition;
        }

        private float GetSnapX()
        {
            if ( m_ScrolledObj != null && m_vSnapDimensions.x > 0 )
            {

                // Position measured in cells, shifted by half a cell. Example: cell 200 and x -130
                // give (-130+100)/200 = -0.15.
                float v = (m_ScrolledObj.transform.localPosition.x + m_vSnapDimensions.x * 0.5f)/ m_vSnapDimensions.x;
                return CalcScaledSnapValue(v);

            }
            else return 0;
        }
        private float GetSnapY()
        {
            if (m_ScrolledObj != null && m_vSnapDimensions.y > 0)
            {

                float v = (m_ScrolledObj.transform.localPosition.y + m_vSnapDimensions.y * 0.5f) / m_vSnapDimensions.y;
                return CalcScaledSnapValue(v);

            }
            else return 0;
        }

        float CalcScaledSnapValue(float fValue)
        {
            // Takes the fractional part ff in 0..1 and returns the clamped value of 4 * (ff -
            // 0.5). It is linear within a quarter cell of a cell boundary and saturates at 1 or -1
            // beyond. Example: -0.15 gives ff 0.85 and a result of 1. The step is subtracted, so x
            // moves toward -200, its nearer multiple.
            float fInt = Mathf.Floor(fValue);
            float ff   = fValue - fInt;
	        float fT = 4.0f *(0.5f - ff);

            if (fT > 1.0f) fT = 1.0f;
            else if (fT < -1.0f) fT = -1.0f;

		    return -fT;
        }

        public int GetSelectedElementX()
        {
            if (m_ScrolledObj != null)
            {
                // Uses the same half-cell shift as GetSnapX, negated to match ScrollToElement.
                // Example: x -600 and cell 200 give floor(-2.5) = -3, so index 3.
                float v = (m_ScrolledObj.transform.localPosition.x + m_vSnapDimensions.x * 0.5f) / m_vSnapDimensions.x;
                return -Mathf.FloorToInt(v);
            }
            else return -1;
        }

        public int GetSelectedElementY()
        {
            if (m_ScrolledObj != null)
            {

                // Not negated, since ScrollToElement stores y positively. Example: y 100 and cell
                // 100 give floor(1.5) = 1.
                float v = (m_ScrolledObj.transform.localPosition.y + m_vSnapDimensions.y * 0.5f) / m_vSnapDimensions.y;

                return Mathf.FloorToInt(v);
            }
            else return -1;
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
        /// While true, ScreenUpdate skips all scrolling. It is not cleared when the button is
        /// released.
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
        /// ScreenUpdate resets this to false on any frame where Fire1 is not held.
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

    }
}
