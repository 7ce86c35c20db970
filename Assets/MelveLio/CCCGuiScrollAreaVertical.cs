/*
 * Keeps a chain of GUI elements scrollable inside a fixed rectangle, driven by pointer drags with
 * inertia, optional grid snapping and optional clipping. Each added element is parented to the one
 * before it and placed one element-height below, so moving the first element's local position
 * scrolls the whole chain. ScreenUpdate turns pointer motion into a per-frame displacement in
 * CalculateScrollSpeed and lets HandleSnapping add a pull toward a grid line or target. It then
 * hands the result to MoveElements, which clamps the content's edges against the visible
 * rectangle. Children report presses and drags through ChildButtonPressed and ChildButtonDragging,
 * and scrolling is frozen while either is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MelveLio
{
[dralaviaCreateWrapper]
public class CCCGuiScrollAreaVertical : CGuiElement {

	[FlagsAttribute]
	public enum EScrollFlags { HOR = 1, VER = 2}
	[SerializeField]
	public EScrollFlags m_eScrollFlags = EScrollFlags.HOR;

	[SerializeField]
	public bool				 SwipeScrollingEnabled		= true;
	public float			 m_AutoScrollSpeed			= 1;
	public bool				 m_AutoScrollEnabled		= false;

	/// <summary>
	/// Last column index seen by HandleSnapping.
	/// </summary>
	private int				m_LastElement				= 0;

	public GameObject FirstScrolledElement {
		get { return m_FirstScrolledElement; }
		set { m_FirstScrolledElement = value; }
	}

	/// <summary>
	/// Set by ScrollToElement and GoToElement; while true, HandleSnapping eases toward
	/// m_vTargetPosition instead of the nearest grid line.
	/// </summary>
	private bool m_bHasTargetPosition = false;
	private Vector3 m_vTargetPosition = Vector3.zero;

	/// <summary>
	/// Elements in display order, mirroring the parent chain: each node's object is the transform
	/// parent of the next node's object.
	/// </summary>
	private CDralaviaLinkedList<GameObject>		m_ObjectList				= new CDralaviaLinkedList<GameObject>();

	private GameObject						m_ScrollAreaObj				= null;
	private CGuiElement						m_ScrollAreaElement			= null;

	/// <summary>
	/// float.MinValue in all three components marks that there is no previous sample, so the first
	/// frame of a press only records the position.
	/// </summary>
	private Vector3							m_vLastMousePos				= new Vector3(float.MinValue, float.MinValue, float.MinValue);

	/// <summary>
	/// Root of the element chain; its localPosition holds the current scroll offset.
	/// </summary>
	[SerializeField]
	private GameObject						m_FirstScrolledElement		= null;

	/// <summary>
	/// World-space viewport rectangle; its x and y are the bottom-left corner because the anchor is
	/// shifted back by half the size.
	/// </summary>
	private Rect							m_VisibleScrollArea			= new Rect();

	private Vector3 m_vMouseSpeedAbs;
	/// <summary>
	/// Drag velocity in units per second, kept after release so inertia can continue from it.
	/// </summary>
	private Vector3 m_vMouseSpeedNormalized;
	/// <summary>
	/// Time accumulated over frames whose movement was below the jitter threshold, used to average
	/// slow drags.
	/// </summary>
	private float m_fDeltaT;
	/// <summary>
	/// Grid cell width and height for snapping; a non-positive component turns snapping off on that
	/// axis.
	/// </summary>
	private Vector2 m_vSnapDimensions = new Vector2(-1, -1);
	private int m_NumElements = 0;
	[SerializeField]
	public float m_fSpeedMax = 1000;
	/// <summary>
	/// Inertia weight from 0 to 1: it is 1 while dragging and drops by the elapsed time after
	/// release, so coasting fades out within a second.
	/// </summary>
	private float m_fSpeedFactor = 0;
	[SerializeField]
	private bool m_bSnapActive = false;
	[SerializeField]
	private bool m_bUseClippingPlane = false;
	[SerializeField]
	private bool m_bPermanentlyRecalculateScrollArea = false;
	/// <summary>
	/// Starts true so the first Update computes the clipping rectangle; RecalculateScrollArea sets
	/// it again.
	/// </summary>
	private bool m_bClippingPlaneDirty = true;
	private CClippingSettings m_ClippingSettings = null;

	/// <summary>
	/// Set from outside through ChildButtonPressed; ScreenUpdate stops all scrolling while this or
	/// ChildButtonDragging is true.
	/// </summary>
	bool m_ChildButtonPressed = false;

	public bool UseClippingPlane {
		get { return m_bUseClippingPlane; }
		set { m_bUseClippingPlane = value; }
	}

	public bool SnapActive {
		get { return m_bSnapActive; }
		set { m_bSnapActive = value; }
	}

	bool m_ChildButtonDragging = false;

	public bool ChildButtonPressed {
		get { return m_ChildButtonPressed; }
		set { m_ChildButtonPressed = value; }
	}

	public bool ChildButtonDragging {
		get { return m_ChildButtonDragging; }
		set { m_ChildButtonDragging = value; }
	}

	// Use this for initialization
	public override void Start() {
		base.Start();

		// Init the saved active childobjects
		_Init();
	}

	/// <summary>
	/// Finds the child element named ScrollAreaInput as the hit-test region for drags and seeds the
	/// list with only the configured first element, so further elements must come through the
	/// append or prepend methods. The clipping settings object is created only here, and only if
	/// the clipping plane is enabled at that moment.
	/// </summary>
	private void _Init() {
		if(gameObject != null && gameObject.transform != null) {
			m_ScrollAreaElement = CUnityUtils.FindScript<CGuiElement>(gameObject, "ScrollAreaInput");
		}

		m_ObjectList.Clear();
		if(m_FirstScrolledElement != null)
			m_ObjectList.AddLast(m_FirstScrolledElement);

		// If anchor plus position is (0,0) and Size is (200,100), the rectangle spans x from -100
		// to 100 and y from -50 to 50.
		Vector3 vAnchor = GetRelativeAnchor() + transform.position;
		vAnchor.x -= Size.x * 0.5f;
		vAnchor.y -= Size.y * 0.5f;

		m_VisibleScrollArea = new Rect(vAnchor.x, vAnchor.y, Size.x, Size.y);

		if(m_bUseClippingPlane) {
			m_ClippingSettings = new CClippingSettings(this);
		}
	}

	public void OnDestroy() {
		if(m_ClippingSettings != null) {
			m_ClippingSettings.Deinit();
		}
	}

	public void ApplyClippingSettings() {
		if(m_ClippingSettings != null) {
			m_ClippingSettings.ConfigureChildren();
		}
	}

	/// <summary>
	/// Same rectangle computation as _Init, for when the area moves or resizes; it also marks the
	/// clipping rectangle for recomputation in the next Update.
	/// </summary>
	public void RecalculateScrollArea() {
		Vector3 vAnchor = GetRelativeAnchor() + transform.position;
		vAnchor.x -= Size.x * 0.5f;
		vAnchor.y -= Size.y * 0.5f;

		m_VisibleScrollArea = new Rect(vAnchor.x, vAnchor.y, Size.x, Size.y);

		m_bClippingPlaneDirty = true;
	}

	public Rect GetVisibleScrollArea() {
		return m_VisibleScrollArea;
	}

	/// <summary>
	/// The copy is not added to the list, and the list must hold at least one element.
	/// </summary>
	public GameObject CloneLastElement() {
		return (GameObject)GameObject.Instantiate(m_ObjectList.Last.Value);
	}

	/// <summary>
	/// Returns the live list itself, so changes made through it skip the re-parenting that the
	/// append and remove methods do.
	/// </summary>
	public LinkedList<GameObject> GetNodeList() {
		return m_ObjectList;
	}

	/// <summary>
	/// Hangs the new element under the current last one, one last-element height lower, so it moves
	/// with the scroll offset; for example, a last element 40 high puts it at local (0,-40). On an
	/// empty list it goes directly under this object at the origin and becomes the scrolled root.
	/// </summary>
	public LinkedListNode<GameObject> AppendElement(GameObject _Element) {
		LinkedListNode<GameObject>	Last		= m_ObjectList.Last;
		if(Last != null) {
			_Element.transform.parent			= Last.Value.transform;
			CGuiElement					LastGui	= Last.Value.GetComponent<CGuiElement>();
			if(LastGui != null)
				_Element.transform.localPosition	= new Vector3(0, -LastGui.Size.y, 0);
			else {
				CDralaviaDebug.LogError("Non Gui Element in Scroll Area: " + _Element.name);
			}
		}
		else {
			_Element.transform.parent			= this.transform;
			_Element.transform.localPosition	= Vector3.zero;
		}

		if(m_ObjectList.Count == 0)
			m_FirstScrolledElement = _Element;

		return m_ObjectList.AddLast(_Element);
	}

	/// <summary>
	/// Inserts between _AfterThis and its successor: the new element hangs under _AfterThis, and
	/// the old successor is re-parented under the new element at minus its height, so every later
	/// element shifts down by exactly that height.
	/// </summary>
	public LinkedListNode<GameObject> AppendElementAfter(GameObject _Element, LinkedListNode<GameObject> _AfterThis) {
		if(_AfterThis != null) {
			_Element.transform.parent			= _AfterThis.Value.transform;
			CGuiElement					LastGui	= _AfterThis.Value.GetComponent<CGuiElement>();
			if(LastGui != null)
				_Element.transform.localPosition	= new Vector3(0, -LastGui.Size.y, 0);
			else {
				CDralaviaDebug.LogError("Non Gui Element in Scroll Area: " + _Element.name);
			}

			if(_AfterThis.Next != null) {
				_AfterThis.Next.Value.transform.parent = _Element.transform;
				CGuiElement	NextGui	= _Element.GetComponent<CGuiElement>();
				if(NextGui != null)
					_AfterThis.Next.Value.transform.localPosition	= new Vector3(0, -NextGui.Size.y, 0);
				else {
					CDralaviaDebug.LogError("Non Gui Element in Scroll Area: " + _Element.name);
				}
			}
		}

		if(m_ObjectList.Count == 0)
			CDralaviaDebug.LogError("Problems with m_ObjectList: Cannot add after an object in an empty list!");

		return m_ObjectList.AddAfter(_AfterThis, _Element);
	}

	/// <summary>
	/// Puts the new element in the old first element's place (same parent, local origin) and hangs
	/// the old first under it. When the new element has a CGuiElement, the old first's local
	/// position, which held the scroll offset, becomes (0, minus new height), so the content shows
	/// from the top again. An empty list falls back to AppendElement.
	/// </summary>
	public LinkedListNode<GameObject> PrependElement(GameObject _Element) {
		if(m_ObjectList.Count > 0) {
			LinkedListNode<GameObject>	First		= m_ObjectList.First;
			Transform FirstParent					= First.Value.transform.parent;

			if(First != null) {
				CGuiElement	NextGui	= _Element.GetComponent<CGuiElement>();
				if(NextGui != null)
					First.Value.transform.localPosition	= new Vector3(0, -NextGui.Size.y, 0);
			}
			else {
				CDralaviaDebug.LogError("Non Gui Element in Scroll Area: " + _Element.name);
			}

			First.Value.transform.parent			= _Element.transform;
			_Element.transform.parent				= FirstParent;
			_Element.transform.localPosition		= Vector3.zero;

			m_FirstScrolledElement					= _Element;

			return m_ObjectList.AddFirst(_Element);
		}
		else {
			return AppendElement(_Element);
		}
	}

	/// <summary>
	/// The list must not be empty.
	/// </summary>
	public LinkedListNode<GameObject> PrepareLastElementForCloning() {
		GameObject lastElement	= m_ObjectList.Last.Value;
		PrepareElementForCloning(lastElement);

		return m_ObjectList.Last;
	}

	public void PrepareElementForCloning(GameObject go) {
	}

	public GameObject RemoveElement(GameObject _Element) {
		LinkedListNode<GameObject> node = m_ObjectList.Find(_Element);
		return RemoveElement(node);
	}

	/// <summary>
	/// The successor takes over the removed element's parent and local position, closing the gap
	/// and, if the removed element was the root, keeping the scroll offset. The removed object is
	/// detached but not destroyed; a null node yields null.
	/// </summary>
	public GameObject RemoveElement(LinkedListNode<GameObject> node) {
		if(node != null) {
			GameObject ReturnValue = node.Value;

			if(node.Next != null) {
				node.Next.Value.transform.parent            = ReturnValue.transform.parent;
				node.Next.Value.transform.localPosition     = ReturnValue.transform.localPosition;
				if(m_FirstScrolledElement == ReturnValue)
					m_FirstScrolledElement = node.Next.Value;
			}

			ReturnValue.transform.parent = null;

			m_ObjectList.Remove(node);

			return ReturnValue;
		}
		else
			return null;
	}

	public void RemoveElementAndDestroy(GameObject _Element) {
		GameObject RemovedElement = RemoveElement(_Element);
		GameObject.Destroy(RemovedElement);
	}

	public void RemoveElementAndDestroyImmediate(GameObject _Element) {
		GameObject RemovedElement = RemoveElement(_Element);
		GameObject.DestroyImmediate(RemovedElement);
	}

	/// <summary>
	/// Squared velocity weighted by the inertia factor, compared with 200: a velocity of 100
	/// units/s gives 10000, so the area counts as scrolling until the factor falls to 0.02.
	/// </summary>
	public bool IsScrolling() {
		float Probe					= m_vMouseSpeedNormalized.sqrMagnitude;
		Probe						*= m_fSpeedFactor;
		return (Probe > 200);
	}

	// Update is called once per frame
	public override void Update () {
		base.Update();

		// When enabled, the viewport rectangle follows the object every frame and the clipping
		// rectangle is rebuilt every frame too.
		if(m_bPermanentlyRecalculateScrollArea) {
			RecalculateScrollArea();
		}

		// The clipping rectangle is recomputed only when marked dirty, while the clipping update
		// itself runs every frame.
		if(m_bUseClippingPlane) {
			if(m_bClippingPlaneDirty) {
				m_ClippingSettings.CalculateClippingRect();
				m_bClippingPlaneDirty = false;
			}
			m_ClippingSettings.Update();
		}
	}

	public override void ScreenUpdate() {
		base.ScreenUpdate();

		if(IsVisible() == false || Enabled == false)
			return;

		if(SwipeScrollingEnabled == false)
			return;

		// Releasing the button anywhere ends a child drag, even if the child never reports it.
		if(Input.GetButton("Fire1") == false) {
			ChildButtonDragging = false;
		}

		// While a child button is held or dragging, inertia is cut to zero and the content is not
		// moved or boundary-checked at all.
		if(m_ChildButtonPressed || ChildButtonDragging) {
			m_fSpeedFactor							= 0;
		}
		else {
			// A new press discards the old sample and velocity, so no jump or leftover inertia
			// carries over.
			if(Input.GetButtonDown("Fire1")) {
				m_vLastMousePos							= new Vector3(float.MinValue, float.MinValue, float.MinValue);
				m_vMouseSpeedAbs						= Vector3.zero;
				m_vMouseSpeedNormalized					= Vector3.zero;
			}

			bool bMouseOver							= false;
			CInputManager inputManager				= CInputManager.Instance;
			// Dragging counts only when an input manager exists and the pointer is over the
			// ScrollAreaInput element; otherwise the area just coasts.
			if(inputManager != null && m_ScrollAreaElement != null) {
				if(m_ScrollAreaElement.HitTest(Input.mousePosition)) {
					bMouseOver						= true;
				}
			}

			Vector3 vMouseSpeedNormalized			= CalculateScrollSpeed(bMouseOver);

			// Snapping adds its pull to the drag displacement before the move, so MoveElements
			// clamps the combined result.
			HandleSnapping(ref vMouseSpeedNormalized);
			HandleAutoScroll(ref vMouseSpeedNormalized);
			MoveElements(vMouseSpeedNormalized, false);
		}
	}

	/// <summary>
	/// With VER set, this huge forced upward displacement is always clamped by the top-edge rule,
	/// leaving the first element's top edge on the viewport top.
	/// </summary>
	public void MoveToTop() {
		MoveElements(new Vector3(0, 100000000, 0), true);
	}

	/// <summary>
	/// With VER set, the bottom-edge rule clamps this, leaving the last element's bottom edge on
	/// the viewport bottom.
	/// </summary>
	public void MoveToBottom() {
		MoveElements(new Vector3(0, -100000000, 0), true);
	}

	/// <summary>
	/// Zero displacement forced through MoveElements, so only the edge clamping runs.
	/// </summary>
	public void CheckBoundaries() {
		MoveElements(Vector3.zero, true);
	}

	/// <summary>
	/// Subtracts vSpeed from the root's local position after clamping each enabled axis: a move
	/// that would leave a gap between the content edge and the viewport edge is replaced by a
	/// correction that sets that edge on the boundary and stops inertia. Moves with squared length
	/// of 0.1 or less are ignored unless forced.
	/// </summary>
	private void MoveElements(Vector3 vSpeed, bool _bForce) {
		if(m_FirstScrolledElement != null && m_ObjectList.Count > 0) {
			if(vSpeed.sqrMagnitude > 0.1 || _bForce) {

				GameObject	First			= m_ObjectList.First.Value;
				CGuiElement FirstGui		= First.GetComponent<CGuiElement>();

				GameObject	Last	= m_ObjectList.Last.Value;
				CGuiElement LastGui			= Last.GetComponent<CGuiElement>();

				// Calculate the top left position of the first element
				Vector3 vFirstElementPos	= First.transform.position;
				Vector3 vFirstElementAnchor	= FirstGui.GetRelativeAnchor();
				vFirstElementAnchor.x		-= FirstGui.Size.x * 0.5f;
				vFirstElementAnchor.y		+= FirstGui.Size.y * 0.5f;
				vFirstElementPos			+= vFirstElementAnchor;

				// Calculate the bottom right position of the last element
				Vector3 vLastElementPos		= LastGui.gameObject.transform.position;
				Vector3 vLastElementAnchor	= LastGui.GetRelativeAnchor();
				vLastElementAnchor.x		-= LastGui.Size.x * 0.5f;
				vLastElementAnchor.y		+= LastGui.Size.y * 0.5f;
				vLastElementPos				+= vLastElementAnchor;
				vLastElementPos.x			+= LastGui.Size.x;
				vLastElementPos.y			-= LastGui.Size.y;

				float fBoundCorrection;

				// The first element's left edge may not move right of the viewport's left side,
				// and the last element's right edge may not move left of its right side.
				if((m_eScrollFlags & EScrollFlags.HOR) != 0) {
					if(vFirstElementPos.x - vSpeed.x > m_VisibleScrollArea.xMin) {
						vSpeed.x				= 0;
						m_fSpeedFactor			= 0;

						fBoundCorrection		= vFirstElementPos.x - m_VisibleScrollArea.xMin;
						m_FirstScrolledElement.transform.localPosition = m_FirstScrolledElement.transform.localPosition - new Vector3(fBoundCorrection, 0, 0);
					}
					else if(vLastElementPos.x - vSpeed.x < m_VisibleScrollArea.xMax) {
						vSpeed.x				= 0;
						m_fSpeedFactor			= 0;

						fBoundCorrection		= m_VisibleScrollArea.xMax - vLastElementPos.x;
						m_FirstScrolledElement.transform.localPosition = m_FirstScrolledElement.transform.localPosition + new Vector3(fBoundCorrection, 0, 0);
					}
				}

				if((m_eScrollFlags & EScrollFlags.VER) != 0) {
					if(vFirstElementPos.y - vSpeed.y < m_VisibleScrollArea.yMax) {
						vSpeed.y				= 0;
						m_fSpeedFactor			= 0;

						// Example: viewport top 100, first element top 105, displacement y 10
						// gives 95 < 100, so the correction 100 - 105 = -5 lowers the root by 5
						// onto the top edge and the y motion is dropped.
						fBoundCorrection		= m_VisibleScrollArea.yMax - vFirstElementPos.y;
						m_FirstScrolledElement.transform.localPosition = m_FirstScrolledElement.transform.localPosition + new Vector3(0, fBoundCorrection, 0);
					}
					else if(vLastElementPos.y - vSpeed.y > m_VisibleScrollArea.yMin && (m_eScrollFlags & EScrollFlags.VER ) != 0) {
						vSpeed.y				= 0;
						m_fSpeedFactor			= 0;

						fBoundCorrection		= vLastElementPos.y - m_VisibleScrollArea.yMin;
						m_FirstScrolledElement.transform.localPosition = m_FirstScrolledElement.transform.localPosition - new Vector3(0, fBoundCorrection, 0);
					}
				}

				m_FirstScrolledElement.transform.localPosition	-= vSpeed;
			}
		}
	}

	private void HandleAutoScroll(ref Vector3 _MouseSpeedNormalized) {
	}

	/// <summary>
	/// Without a target, adds up to 300 units per second toward the nearest grid line on each axis.
	/// With a target, adds the remaining distance times the frame time, so each frame covers that
	/// fraction of the gap and eases in: local x 0, target -200 and 0.02 s give 4, moving x to -4.
	/// Once a target is set, every later frame takes the target branch.
	/// </summary>
	private void HandleSnapping(ref Vector3 _MouseSpeedNormalized) {
		if(m_bSnapActive) {
			int SnapElement						= GetSelectedElementX();

			if(SnapElement != m_LastElement) {
				// The selected element has changed
				m_LastElement					= SnapElement;
			}

			Vector3 v = Vector3.zero;
			Vector3 vDiff = Vector3.zero;
			if(!m_bHasTargetPosition) {
				v								= new Vector3(GetSnapX() * 300, GetSnapY() * 300, 0);
				v								*= CUtils.DeltaTimeUnaffected;
			}
			else {
				vDiff							= m_FirstScrolledElement.transform.localPosition - m_vTargetPosition;
				vDiff							*= CUtils.DeltaTimeUnaffected;
			}

			_MouseSpeedNormalized						+= v + vDiff;
		}
	}

	/// <summary>
	/// Returns this frame's displacement. While the button is held over the area, pointer movement
	/// since the previous sample (old minus new, so the content follows the pointer after
	/// MoveElements subtracts it) becomes a velocity. Otherwise the stored velocity keeps coasting
	/// under the decaying speed factor.
	/// </summary>
	private Vector3 CalculateScrollSpeed(bool bMouseOver) {
		// Largest move allowed this frame: m_fSpeedMax 1000 at 0.02 s per frame allows 20 units,
		// so a 30-unit drag is cut to 20 and stored as 1000 units/s.
		float fSpeedMax				= m_fSpeedMax * CUtils.DeltaTimeUnaffected;

		if(bMouseOver && Input.GetButton("Fire1")) {
			if(m_vLastMousePos.x != float.MinValue || m_vLastMousePos.y != float.MinValue || m_vLastMousePos.z != float.MinValue) {
				Vector3 MouseDifAbs				= m_vLastMousePos - Input.mousePosition;

				// Axes not enabled in m_eScrollFlags are zeroed, so a vertical-only area ignores
				// sideways drags.
				if((m_eScrollFlags & EScrollFlags.VER) == 0)
					MouseDifAbs.y					= 0;

				if((m_eScrollFlags & EScrollFlags.HOR) == 0)
					MouseDifAbs.x					= 0;

				// Moves of one unit or less are treated as jitter; the content holds still under them.
				if(MouseDifAbs.sqrMagnitude > 1) {
					m_vMouseSpeedAbs			= MouseDifAbs;

					if(m_vMouseSpeedAbs.sqrMagnitude > fSpeedMax * fSpeedMax) {
						m_vMouseSpeedAbs.Normalize();
						m_vMouseSpeedAbs		= m_vMouseSpeedAbs * fSpeedMax;
					}

					// Time from still frames is included, so a 3-unit move after 0.1 s of still
					// frames gives 30 units/s; a near-zero sum falls back to this frame's time.
					if(m_fDeltaT < 0.0001f)
						m_fDeltaT					= CUtils.DeltaTimeUnaffected;
					m_vMouseSpeedNormalized		= m_vMouseSpeedAbs / m_fDeltaT;
					m_fDeltaT					= 0;

					m_fSpeedFactor				= 1;
				}
				else {
					m_fDeltaT					+= CUtils.DeltaTimeUnaffected;
					// Holding the pointer still zeroes the weight, so lifting it after a pause
					// causes no coasting.
					m_fSpeedFactor				= 0;
				}
			}
			m_vLastMousePos						= Input.mousePosition;
		}
		else if(m_fSpeedFactor > 0) {
			// Not dragging: the weight drops by elapsed time and reaches zero at most one second
			// after release.
			m_fSpeedFactor -= CUtils.DeltaTimeUnaffected;
			if(m_fSpeedFactor < 0)
				m_fSpeedFactor = 0;
		}

		return m_vMouseSpeedNormalized * CUtils.DeltaTimeUnaffected * m_fSpeedFactor;
	}

	protected void OnDrawGizmosSelected() {
		DrawOwnGizmos(Color.red);
	}

	protected void OnDrawGizmos() {
		DrawOwnGizmos(Color.grey);
	}

	/// <summary>
	/// Editor-only outline of the viewport rectangle at the object's depth, drawn only for the
	/// camera this element reports through GetCamera.
	/// </summary>
	private void DrawOwnGizmos(Color _GizmoColor) {
		if(CDralaviaAppInfo.IsInEditor() == false)
			return;

		if(Size.x <= 0 && Size.y <=0)
			return;

		// only draw for supposed camera
		Camera camera = Camera.current;
		if (camera != GetCamera())
			return;

		Vector3[] vertices = new Vector3[4];
		
		Color prevColor					= Gizmos.color;

		vertices[0]							= new Vector3(m_VisibleScrollArea.xMin, m_VisibleScrollArea.yMin, transform.position.z);
		vertices[1]							= new Vector3(m_VisibleScrollArea.xMax, m_VisibleScrollArea.yMin, transform.position.z);
		vertices[2]							= new Vector3(m_VisibleScrollArea.xMax, m_VisibleScrollArea.yMax, transform.position.z);
		vertices[3]							= new Vector3(m_VisibleScrollArea.xMin, m_VisibleScrollArea.yMax, transform.position.z);

		Gizmos.color						= Color.red;
		Gizmos.DrawLine(vertices[0], vertices[1]);
		Gizmos.DrawLine(vertices[1], vertices[2]);
		Gizmos.DrawLine(vertices[2], vertices[3]);
		Gizmos.DrawLine(vertices[3], vertices[0]);
	}

	/// <summary>
	/// Until this is called both components are -1, which disables snapping.
	/// </summary>
	public void SetSnapDimensions(Vector2 _SnapDimensions) {
		m_vSnapDimensions					= _SnapDimensions;
	}

	/// <summary>
	/// Sets a grid target that HandleSnapping eases toward while SnapActive is true; columns run
	/// toward negative x and rows toward positive y, so cell 100x50 and element (2,3) give target
	/// (-200,150).
	/// </summary>
	public void ScrollToElement(int x, int y) {
		m_bHasTargetPosition = true;
		m_vTargetPosition = new Vector3(x * -m_vSnapDimensions.x, y * m_vSnapDimensions.y, 0);
	}

	/// <summary>
	/// Same target, but the root jumps there at once; boundary clamping only applies on the next
	/// move.
	/// </summary>
	public void GoToElement(int x, int y) {
		m_bHasTargetPosition = true;
		m_vTargetPosition = new Vector3(x * -m_vSnapDimensions.x, y * m_vSnapDimensions.y, 0);
		if(m_FirstScrolledElement)
			m_FirstScrolledElement.transform.localPosition = m_vTargetPosition;
	}

	/// <summary>
	/// Shifting by half a cell puts grid lines at fractional part 0.5 of fProbe, where the pull is
	/// zero.
	/// </summary>
	private float GetSnapX() {
		if(m_FirstScrolledElement != null && m_vSnapDimensions.x > 0) {
			float fProbe		= (m_FirstScrolledElement.transform.localPosition.x + m_vSnapDimensions.x * 0.5f) / m_vSnapDimensions.x;
			return CalcScaledSnapValue(fProbe);
		}
		return 0;
	}

	private float GetSnapY() {
		if(m_FirstScrolledElement != null && m_vSnapDimensions.y > 0) {
			float fProbe		= (m_FirstScrolledElement.transform.localPosition.y + m_vSnapDimensions.y * 0.5f) / m_vSnapDimensions.y;
			return CalcScaledSnapValue(fProbe);
		}
		return 0;
	}

	/// <summary>
	/// Maps the fractional part f to (f - 0.5) * 4 clamped to [-1,1]. Example: cell 100 and local x
	/// 20 give probe 0.7 and 0.8, that is 240 units/s that MoveElements subtracts, pulling x back
	/// to 0. At x 60 the probe is 1.1 and the result -1 pushes x up to 100.
	/// </summary>
	private float CalcScaledSnapValue(float fValue) {
		float fFloor	= Mathf.Floor(fValue);
		float fFrac		= fValue - fFloor;
		float fResult	= (0.5f - fFrac) * 4.0f;
		if(fResult > 1)
			fResult	= 1;
		else if(fResult < -1)
			fResult	= -1;
		return -fResult;
	}

	/// <summary>
	/// Column nearest the root, negated because later columns lie at negative x: cell 100 and local
	/// x -180 give probe -1.3, floor -2, column 2.
	/// </summary>
	public int GetSelectedElementX() {
		if(m_FirstScrolledElement != null) {
			float fProbe	= (m_FirstScrolledElement.transform.localPosition.x + m_vSnapDimensions.x * 0.5f) / m_vSnapDimensions.x;
			return -Mathf.FloorToInt(fProbe);
		}

		return -1;
	}

	/// <summary>
	/// Row nearest the root, not negated because rows lie at positive y: cell 50 and local y 130
	/// give probe 3.1, row 3.
	/// </summary>
	public int GetSelectedElementY() {
		if(m_FirstScrolledElement != null) {
			float fProbe	= (m_FirstScrolledElement.transform.localPosition.y + m_vSnapDimensions.y * 0.5f) / m_vSnapDimensions.y;
			return Mathf.FloorToInt(fProbe);
		}

		return -1;
	}

	/// <summary>
	/// The clipping settings exist only if the clipping plane was enabled at Start.
	/// </summary>
	public bool IsVisible(CGuiElement _GuiElement) {
		return m_ClippingSettings.CheckElementVisible(_GuiElement);
	}
}
}
