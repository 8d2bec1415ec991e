/*
 * Abstract drop target that keeps a list of snapped DraggableObjects. TryToSnap admits an object
 * only when capacity and the allowed list permit, and can centre it on the area. UnSnap releases
 * an object through SnapBack. Subclasses react in ObjectAdded and ObjectRemoved, which run after
 * each change to the list.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public abstract class DraggableObjectDropArea : MonoBehaviour {
	
	#region public members	
	[SerializeField]
	protected List<DraggableObject> m_AllowedObjects;
	
	[Header("Max contained objects, 0 = infinite")]
	[SerializeField]
	protected int m_MaxObjects;
	
	[SerializeField]
	protected DropAreaPositioningMethod m_PositioningMethod;
	
	[Header("MaxObjects fixed to 1 when this is enabled")]
	[SerializeField]
	protected bool m_NewObjectReplacesOld;
	#endregion
	
	#region protected members
	protected List<DraggableObject> m_ContainedObjects = new List<DraggableObject>();
	#endregion
	
	#region object lifecycle	
	private void Start () {
		if(m_NewObjectReplacesOld) {
			m_MaxObjects = 1;
		}
	}
	
	#endregion

	#region public methods	
	public bool TryToSnap(DraggableObject p_DraggableObject) {
		// With replacement on, a full area evicts its oldest piece first for a piece it allows, so
		// the new one gets the single slot; the evicted piece snaps back.
		if (m_NewObjectReplacesOld && m_ContainedObjects.Count == m_MaxObjects &&
			(m_AllowedObjects.Count == 0 || m_AllowedObjects.Contains(p_DraggableObject))) {
			this.UnSnap(m_ContainedObjects[0]);
		}
		
		// A limit of 0 or less accepts any object and skips the allowed list; otherwise there must
		// be room and the object must be allowed, with an empty allowed list allowing everything.
		if (m_MaxObjects <= 0 || 
			(m_ContainedObjects.Count < m_MaxObjects &&
			 (m_AllowedObjects.Count == 0 ||
			 (m_AllowedObjects.Count > 0 && m_AllowedObjects.Contains(p_DraggableObject))))
		   ) {
			
			m_ContainedObjects.Add(p_DraggableObject);
			
			if(m_PositioningMethod != DropAreaPositioningMethod.None) {
				PositionObject(p_DraggableObject);
			}
			
			ObjectAdded(p_DraggableObject); //call child function
			
			return true;
		}
		return false;
	}
	
	public void UnSnap(DraggableObject p_DraggableObject) {
		if(m_ContainedObjects.Contains(p_DraggableObject)) {
			m_ContainedObjects.Remove(p_DraggableObject);
			p_DraggableObject.SnapBack();
			ObjectRemoved(p_DraggableObject);
		}
	}
	
	public Vector3 GetRandomFreePositionForCollider(BoxCollider p_Other) {
		BoxCollider bc = (BoxCollider)this.collider;
		// Picks x and y within 75% of the collider's world half-size around the area, with z
		// offset 0: x extent 2 gives an offset between -1.5 and 1.5.
		return this.transform.position + new Vector3(Random.Range(bc.bounds.extents.x*0.75f, -bc.bounds.extents.x*0.75f), Random.Range(bc.bounds.extents.y*0.75f, -bc.bounds.extents.y*0.75f), 0);
	}
	
	#endregion
	
	//
	// PROTECTED METHODS ////////////////////////
	//
	
	private void PositionObject(DraggableObject p_DraggableObject) {
		// Only Center moves the object; any other method leaves it where it was dropped.
		switch(m_PositioningMethod) {
		case(DropAreaPositioningMethod.Center):
			p_DraggableObject.transform.position = this.transform.position;
			break;
		}
	}
		
	protected abstract void ObjectAdded(DraggableObject p_DraggableObject);
	
	protected abstract void ObjectRemoved(DraggableObject p_DraggableObject);

	public virtual void Reset() {
		// Iterates a copy because UnSnap removes from m_ContainedObjects, which a foreach over the
		// list itself would reject; every contained object must be a DraggableNumberField for the
		// copy to succeed.
		DraggableNumberField[] ctObjects = new DraggableNumberField[m_ContainedObjects.Count];
		m_ContainedObjects.CopyTo(ctObjects);
		foreach(DraggableNumberField f in ctObjects) {
			UnSnap(f);
		}
	}

}
