/*
 * Builds a physics rope from ChainScript objects hinged end to end, drawn by a LineRenderer that
 * runs through them. Awake sets the default sizes and mass, adds a hinge joint and sets up the
 * renderer. LocateRope turns two world points into a screen-space length and calls SetRopeLength
 * to rebuild the chains. It then places and hinges each chain along the line, and the first chain
 * hinges to this object's rigidbody. Update copies chain positions into the renderer every frame,
 * so chains and chainCount must stay in step.
 */
using UnityEngine;

[System.Serializable]
public class SimpleRopeScript : PhysicalObject2DScript {
    /*
    DEFAULT SCRIPT PROPERTIES
    */
    public float chainWidth;
    public float chainHeight;
    public float jointDistance;
    public float ropeLength;
    public float chainMass;
    public float segmentLength;
    public float worldSegmentLength;
    public int chainCount;
    public HingeJoint thisHingeJoint;
    
    private LineRenderer lineRenderer;
    private ChainScript[] chains;

    public override void Awake() {
        base.Awake();
        
        // Initial Value
        chainWidth = 10;
        chainHeight = 3;
        chainMass = 0.0005f;
        jointDistance = 0;
        UpdateSegmentLength();

        SetAnchorPoint(0.5f, 0.5f);
        thisRigidbody.mass = chainMass;

        thisHingeJoint = gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
        thisHingeJoint.axis = Vector3.forward;

        lineRenderer = AddObjectWithComponent(typeof(LineRenderer)) as LineRenderer;
        lineRenderer.useWorldSpace = false;
        lineRenderer.SetWidth(0.05f, 0.05f);

        lineRenderer.material = new Material( Shader.Find("SimpleAlpha") );
        lineRenderer.material.mainTexture = textureFactory.FindOrCreateTexture("tissue", "Texture/Game/");

        SetLayer(8);
    }

    public override void SetObjectVisible(bool value) {
        base.SetObjectVisible(value);
        lineRenderer.enabled = value;
    }

    public virtual void UpdateSegmentLength() {
        // Screen-space length of one segment is the chain width plus a joint gap at each end; with
        // the defaults this is 10 + 0*2 = 10.
        segmentLength = chainWidth + (jointDistance * 2);
        worldSegmentLength = Screen2D.OriginScreenToWorld(segmentLength);
    }

    public virtual void OnChangeLength(int newChainCount) {
        chainCount = newChainCount;
        if(newChainCount > 0) {
            // One vertex more than chains, because vertex 0 is this object's own origin.
            lineRenderer.SetVertexCount(chainCount+1);
        } else {
            lineRenderer.SetVertexCount(0);
        }
    }

    public virtual void SetRopeLength(float value) {
        ropeLength = value;
        
        // The chains of an earlier call are destroyed before the new ones are built.
        for(int i=0; i<chainCount; i++) {
            chains[i].Destroy();
        }
        // The division truncates, with a floor of one chain: a length of 35 and a segment of 10
        // gives 3 chains, and a length of 5 still gives 1.
        chainCount = (int) Mathf.Max(1, ropeLength / segmentLength);
        chains = new ChainScript[chainCount];

        for(int i=0; i<chainCount; i++) {
            chains[i] = AddObjectWithScript(typeof(ChainScript), false) as ChainScript;
            
            chains[i].SetContentSize2D(chainWidth, chainHeight);
            // New chains start physically inactive until SetPhysicalActive switches them on
            // together with this object.
            chains[i].SetObjectPhysicalActive(false);
            chains[i].thisRigidbody.mass = chainMass;
            chains[i].thisRigidbody.drag = 1;
            chains[i].thisRigidbody.angularDrag = 0;
            
            chains[i].SetZOrder(0xff);
        }
        
        OnChangeLength(chainCount);
    }

    public override void SetPhysicalActive(bool value) {
        SetObjectPhysicalActive(value);
        for(int i=0; i<chainCount; i++) {
            chains[i].SetObjectPhysicalActive(value);
        }
    }

    public virtual void LocateRope(Vector2 worldStart, Vector2 worldFinish) {
        Vector2 next = worldStart;
        // Half a segment in world units, pointing from start to finish, so a step of twice this
        // moves one whole segment.
        Vector2 normalizedDelta = (worldFinish - worldStart).normalized * (worldSegmentLength * 0.5f );
        
        float length = Screen2D.OriginWorldToScreen(Vector2.Distance(worldStart, worldFinish));
        // Every call builds a new chains array and new chain objects in place of the old ones.
        SetRopeLength(length);
        
        SetWorldPosition2D(next.x, next.y);
        thisTransform.rotation = Quaternion.identity;
        thisHingeJoint.anchor = Vector3.zero;
        
        float rotate = Mathf.Atan2( normalizedDelta.y, normalizedDelta.x ) * Mathf.Rad2Deg;
        
        // Stepping back half a segment puts chain 0's centre half a segment past the start and its
        // anchor exactly on the start. Each later anchor then falls on the previous chain's far
        // end.
        next -= normalizedDelta;
        
        int i;
        for(i=0; i<chainCount; i++) {
            chains[i].SetWorldPosition2D(next.x + (normalizedDelta.x *2), next.y + (normalizedDelta.y *2));
            chains[i].SetRotation2D(rotate);
            chains[i].SetWorldAnchorPoint( next + normalizedDelta );
            
            if(i > 0) {
                // Each chain hinges to the one before it; chain 0 is linked to this rigidbody
                // after the loop.
                chains[i].thisHingeJoint.connectedBody = chains[i-1].thisRigidbody;
            }
            next += (normalizedDelta *2);
        }
        
        chains[0].thisHingeJoint.connectedBody = this.thisRigidbody;
    }

    public virtual void Update() {
        if(chainCount > 0) {
            lineRenderer.SetPosition(0, Vector3.zero);
            for(int i=0; i<chainCount; i++) {
                // The renderer draws in local space, so vertex i+1 takes chain i's local position.
                lineRenderer.SetPosition(i+1, chains[i].thisTransform.localPosition);
            }
        }
    }

    public virtual ChainScript GetLastChain() {
        // Returns null before any chains exist.
        if (chainCount <= 0)
            return null;
        return chains[chainCount - 1];
    }

    public override void Main() {
    }
}
