/*
 * Builds a physics rope as a chain of segment objects with rigidbodies, colliders and joints, laid
 * along control points that are first expanded into catenary points wherever a span carries slack.
 * Awake removes leftover children and calls regenerateRope, which deletes old segments, builds new
 * ones through generateCatnaryRope and generateRope, and records the starting segment count.
 * RefreshProperties compares each setting with its stored prev copy and reapplies only what
 * changed. Each FixedUpdate passes rate to changeLength, which lengthens or shortens the rope at
 * its first segment by rescaling, inserting or removing segments, then adds the gravity
 * correction. Each LateUpdate rebuilds one continuous tube mesh by sampling Bezier curves through
 * the segment positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhysicsTools{

// Requires components:
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]

public class Rope: MonoBehaviour
{


	//-----------------------------------------------------------
	//--------------------------VARIABLES------------------------
	//-----------------------------------------------------------
	public RopeGameplayType ropeGameplayType;
	/// <summary>
	/// When false, getStartJtSpring returns zero spring and damper, whatever startJtSpring holds.
	/// </summary>
	public bool
		startJointSpringy = false;
	/// <summary>
	/// Stored start spring; setStartJointSpring writes it and pushes the effective value to
	/// springJoint.
	/// </summary>
	public  SerializedSoftJointLimitSpring startJtSpring;
	/// <summary>
	/// When false, getEndJtSpring returns zero spring and damper, whatever endJtSpring holds.
	/// </summary>
	public bool
		endJointSpringy = false;
	/// <summary>
	/// Last applied values. RefreshProperties calls changeToKinematic or HideChildrenObjects only
	/// when these differ from the public fields, and those methods update them.
	/// </summary>
	bool
		prevKinematic = true,
		prevHideChildren = true;
	/// <summary>
	/// Stored end spring, applied to the last segment's next joint by setEndJointSpring.
	/// </summary>
	public SerializedSoftJointLimitSpring endJtSpring;
	/// <summary>
	/// Last parsed bone string. When strStaticBones differs from it, RefreshProperties reparses the
	/// list and forces a regeneration.
	/// </summary>
	string
		prevStrStaticBones = "";
	/// <summary>
	/// Comma-separated indices and inclusive ranges, parsed by setStaticBoneList; for example
	/// "1,3-5" gives {1,3,4,5}.
	/// </summary>
	public string strStaticBones = "";
	/// <summary>
	/// Every object in this list is destroyed with DestroyImmediate by clearOrphan, which
	/// deleteRope runs only for immediate deletion.
	/// </summary>
	[HideInInspector]
	public List<UnityEngine.Object> lstComponentsCreated = new List<UnityEngine.Object>();
	
	public PhysicMaterial
		ropeMaterial;
	/// <summary>
	/// Destroyed by deleteRope together with springJoint's joint component.
	/// </summary>
	GameObject
		springHolder;
	/// <summary>
	/// When set, its joint is the one setStartJointSpring retunes and the first one getTension
	/// reads.
	/// </summary>
	Joint
		springJoint;
	
	/// <summary>
	/// Clones of the control points last passed to setControlPoints, kept so per-point edits can be
	/// detected.
	/// </summary>
	List<ControlPoint>
		prevControlPoints = new List<ControlPoint>();
	
	[System.Serializable]
	public enum RendererType
	{
		/// <summary>
		/// Continuous draws the single tube mesh on this object, Segment draws each segment's own
		/// mesh, and None hides both; see setRendererType.
		/// </summary>
		None,Continuous,Segment
	};
	
	/// <summary>
	/// Only FLOAT is tested here: generateOverallMesh still draws a FLOAT rope while the fake
	/// straight line is enabled.
	/// </summary>
	public enum RopeGameplayType
	{
		NORMAL,
		ICE,
		FLOAT
	};
	
	/// <summary>
	/// Last renderer type applied; RefreshProperties calls setRendererType only when rendererType
	/// differs.
	/// </summary>
	RendererType
		prevRendererType = RendererType.Continuous;
	public bool HideChildren = true;
	[System.Serializable]
	public enum LOGGING { NONE, INFO, DEBUG };
	/// <summary>
	/// A message prints only when its level is at or below this value. With INFO, DEBUG messages
	/// are dropped; with NONE, every call made here is silent.
	/// </summary>
	public LOGGING loggingType = LOGGING.INFO;

	[System.Serializable]
	public enum RopeType
	{
		Procedural,
		FromBones
	};

	/// <summary>
	/// FromBones makes Awake switch rendering to None, lets setControlPoints skip its minimum-count
	/// check, and lets changeToKinematic leave static bones alone.
	/// </summary>
	public RopeType ropeType = RopeType.Procedural;
	/// <summary>
	/// World point used as the first trajectory point of the tube mesh. Awake defaults it to the
	/// first control point's object, and getTrajectory reads it whenever a point list starts.
	/// </summary>
	public Transform startPosition;
	/// <summary>
	/// Length change requested on every FixedUpdate through changeLength. Zero only recomputes the
	/// total length.
	/// </summary>
	public float rate = 0;
	GameObject
		prevFirstBone = null,
		prevLastBone = null;
	/// <summary>
	/// Segment indices whose kinematic state changeToKinematic leaves untouched for FromBones
	/// ropes.
	/// </summary>
	HashSet<int> staticBones = new HashSet<int>();
	
	public GameObject firstBone = null;
	public GameObject lastBone = null;
	
	/// <summary>
	/// Gate for Broken, Created and Deleted; while it is false, no event fires even if there are
	/// subscribers.
	/// </summary>
	public bool sendRopeEvents = false;
	
	//--------------------------for visuals--------------------------
	public Material continuousMaterial = null;
	/// <summary>
	/// Assigned in Awake. It carries the continuous tube mesh and is toggled by enableRendering.
	/// </summary>
	public MeshRenderer meshRenderer = null;
	public MeshFilter meshFilter = null;
	
	
	//--------------------------rope properties--------------------------
	
	// number of control points making rope
	public  int numControlPoints = 2;
	
	// position of control points
	public List<ControlPoint> controlPoints = new List<ControlPoint>();
	/// <summary>
	/// applyGravity adds -(1 - gravity) times each segment's weight, so 1 keeps normal gravity, 0
	/// cancels it and 2 doubles it. FixedUpdate skips the step at -1.
	/// </summary>
	[Range (0.0f, 10.0f)]
	// gravity
	public float gravity = 1.0f;
	
	// to make nodes kinematic or not
	public  bool kinematic = true;
	
	// render type
	public RendererType rendererType = RendererType.Continuous;
	

	//-------------------------link rendering------------------------------
	public LinkMesh linkMesh = new LinkMesh();
	
	// do we need colliders on segments
	public  bool useColliders = true;
	
	// pysics joint properties
	public float radiusFactor = 1.0f;
	/// <summary>
	/// Scales the extra distance that getTrajectory adds before the first segment and after the
	/// last one.
	/// </summary>
	public float segmentBordersScaleFactor = 1.0f;
	/// <summary>
	/// When true, the ends of the trajectory are pushed out by the first segment's collider radius
	/// times segmentBordersScaleFactor.
	/// </summary>
	public bool useSegmentBordersOffset = false;

	/// <summary>
	/// Supplies breakingForce, twistOffsetDeg and offsetScale to segment placement, joint creation
	/// and anchor fixing.
	/// </summary>
	public JointProperties jointProp = new JointProperties();
	
	// Defines the properties of segment
	// shape, radius, local offsets : offset for segments needed to make efficient use of joints(see joint properties)
	public SegmentProperties.Type segPropertyType = SegmentProperties.Type.BOX;
	/// <summary>
	/// Only one of these two is active, chosen by segPropertyType through getSegmentProperties.
	/// </summary>
	public SegmentPropertiesBox segPropertiesBox = new SegmentPropertiesBox();
	public SegmentPropertiesCylinder segPropertiesCylinder = new SegmentPropertiesCylinder();
	
	// segments are gameObjects with collider, rigidbody, joints
	public List < Segment > lstSegments = new List<Segment>();

	/// <summary>
	/// When positive, CalculateTotalLength regenerates the rope once the centre-to-centre length
	/// exceeds the summed collider length by more than this. Values of zero or below disable the
	/// check.
	/// </summary>
	public float ropeStretchThreshold = -1.0f;
	/// <summary>
	/// Segment count right after regenerateRope; changeLength uses the difference from the current
	/// count to choose the twist of inserted segments.
	/// </summary>
	int initialNumSegemnts = 0;

	void OnEnable() { 
	}
	
	/// <summary>
	/// Reused between frames; generateOverallMesh reallocates the buffers only when the required
	/// size changes.
	/// </summary>
	Mesh mesh = null;
	Vector3 [] vertexBuffer = null;
	Vector2 [] uv = null;
	int [] indexBuffer = null;
	Vector4 []tangents = null;
	/// <summary>
	/// Vertices per cross-section ring; with 3 the tube is a triangular prism.
	/// </summary>
	int numCirclePt = 3;

	/// <summary>
	/// Holds no value set in this class.
	/// </summary>
	public float totalLengthGet;
	public float tensionGet;
	/// <summary>
	/// Set by CalculateTotalLength as the distance from the first control object through every
	/// segment centre to the second control object; generateRope leaves it at the sum of centre
	/// spacings.
	/// </summary>
	public float totalLength;
	/// <summary>
	/// Sum over segments of collider height times y scale, multiplied by the VR hands scale when VR
	/// is on.
	/// </summary>
	public float totalLengthColliders;
	/// <summary>
	/// World length that maps to one unit of the tube texture's V coordinate.
	/// </summary>
	public float textureLength = 0.33f;

	// this rope is also an event generator
	// list of all the events
	/// <summary>
	/// Occurs when rope is broken.
	/// </summary>
	public event BrokenHandler Broken;
	public delegate void BrokenHandler(object sender);
	
	/// <summary>
	/// Occurs when rope is created.
	/// </summary>
	public event CreateHandler Created;
	public delegate void CreateHandler(object sender);
	
	/// <summary>
	/// Occurs when rope is deleted.
	/// </summary>
	public event DeleteHandler Deleted;
	public delegate void DeleteHandler(object sender);
	
	//-----------------------------------------------------------
	//--------------------------GETTERS/SETTERS------------------
	//-----------------------------------------------------------
	
	public void setStartJointSpring(SoftJointLimitSpring sp)
	{
		// The 0.01 linear limit makes the spring act as soon as the anchors drift more than 0.01
		// apart. With no springJoint, only the stored value changes.
		startJtSpring = (SerializedSoftJointLimitSpring) sp;
		if(this.springJoint != null)
		{
			ConfigurableJoint cj = (ConfigurableJoint)this.springJoint.joint;
			if(cj != null)
			{
				cj.linearLimitSpring = this.getStartJtSpring();
				cj.linearLimit = new SoftJointLimit() {limit = 0.01f};
			}
		}
	}
	
	public void setEndJointSpring(SoftJointLimitSpring sp)
	{
		this.endJtSpring = (SerializedSoftJointLimitSpring)sp;
		if(this.lstSegments.Count > 0)
		{
			// The end spring lives on the last segment's next joint. When that joint is null, only
			// the stored value changes.
			ConfigurableJoint cj = this.lstSegments[this.lstSegments.Count - 1].next == null ? null : (ConfigurableJoint)this.lstSegments[this.lstSegments.Count - 1].next.joint;
			if(cj != null)
			{
				cj.linearLimitSpring = this.getEndJtSpring();
				cj.linearLimit = new SoftJointLimit() {limit = 0.01f};
			}
		}
	}

	/// <summary>
	/// Any type other than BOX falls back to the cylinder properties.
	/// </summary>
	public PhysicsTools.SegmentPropertiesBase getSegmentProperties()
	{
		switch(segPropertyType)
		{
		case SegmentProperties.Type.BOX:
			return segPropertiesBox;
		case SegmentProperties.Type.CYLINDER:
			return segPropertiesCylinder;
		}		
		return segPropertiesCylinder;
	}

	/// <summary>
	/// Changes the colliders of existing segments only; ropeMaterial is not updated.
	/// </summary>
	public void setPhysicsMaterial(PhysicMaterial mat)
	{
		foreach(Segment seg in lstSegments)
		{
			seg.capsuleCollider.sharedMaterial = mat;
		}
	}
	
	//--------------For Debugging------------------
	void Debug(string msg, LOGGING type)
	{
		// Compares enum order, NONE < INFO < DEBUG.
		if(type <= loggingType)
			UnityEngine.Debug.Log(msg,this);
	}
	
	//------------------------------------------------------------
	//-------------------------Event Generation-------------------
	//------------------------------------------------------------
	void OnJointBreak(float breakForce)
	{
		// Broken is raised only when events are enabled. The force value is not passed to
		// handlers.
		if(sendRopeEvents && Broken != null)
		{
			Broken(this);
		}
	}
	
	/// <summary>
	/// The next generateOverallMesh uses this value to spread V coordinates.
	/// </summary>
	public void setContinuousMaterialMapping(float f)
	{
		this.textureLength = f;
	}
	
	public void setFirstBone(GameObject bone)
	{
		firstBone = bone;
	}
	
	public void setLastBone(GameObject bone)
	{
		lastBone = bone;
	}
	
	public List<Segment> getSegments()
	{
		return this.lstSegments;
	}

	/// <summary>
	/// The trimmed string is stored in both strStaticBones and prevStrStaticBones, so
	/// RefreshProperties sees no pending change afterwards.
	/// </summary>
	public void setStaticBoneList(string str) // 1,2,3-5
	{
		this.staticBones.Clear();
		str = str.Trim();

		if(str != string.Empty)
		{
			string[] words = str.Split(',');

			foreach(string s in words)
			{
				// A single number adds one index, and "3-5" adds 3, 4 and 5. A reversed range such
				// as "5-3" adds nothing, entries with two or more dashes are ignored, and text
				// that is not a number makes int.Parse throw.
				string[] words1 = s.Split('-');

				if(words1.Length == 1)
				{
					this.staticBones.Add(int.Parse(words1[0]));
				}
				else if(words1.Length == 2)
				{
					int start = int.Parse(words1[0]);
					int end = int.Parse(words1[1]);

					for(int i = start; i <= end; ++i)
					{
						this.staticBones.Add(i);
					}
				}
			}
		}

		this.strStaticBones = str;
		this.prevStrStaticBones = str;
	}
	
	//---------------------setControlPoints-----------------------
	//set a new list of control point for rope
	//It will return TRUE if new list is applied
	//It will return FALSE is new list is the same as control points
	public bool setControlPoints(List<ControlPoint> lstControlPoints)
	{
		// The list passed in is padded or trimmed in place to numControlPoints, so the caller's
		// list changes too.
		if(numControlPoints < 2 && ropeType == RopeType.Procedural)
		{
			throw (new System.ArgumentException("Control points should be more than 1"));
		}
		
		// bDif becomes true if the count had to change, or if any point differs from the stored
		// clone at the same index; points beyond the previous count are not compared.
		bool bDif = false;
		
		// check whether size is different
		if(numControlPoints != lstControlPoints.Count)
		{
			// clear/append to ctrl point list
			while(lstControlPoints.Count < numControlPoints)
				lstControlPoints.Add(new ControlPoint());
			while(lstControlPoints.Count > numControlPoints)
				lstControlPoints.RemoveAt(lstControlPoints.Count-1);
			bDif = true;
		}
		
		for(int i=0; i<lstControlPoints.Count; i++)
		{
			if(i < prevControlPoints.Count)
			{
				if(!lstControlPoints[i].compare(prevControlPoints[i]))
				{
					bDif = true;
					break;
				}
			}
		}
		
		// store control points
		prevControlPoints.Clear();
		// Clones are stored so that later edits to the caller's objects still show up as
		// differences on the next call.
		for(int i=0; i<lstControlPoints.Count; i++)
		{
			prevControlPoints.Add(lstControlPoints[i].clone());
		}
		
		if(bDif)
		{
			// When called from RefreshProperties, lstControlPoints is controlPoints itself.
			// Clearing it here is still fine because prevControlPoints already holds clones of
			// every point.
			controlPoints.Clear();
			for(int i=0; i<prevControlPoints.Count; i++)
				controlPoints.Add(prevControlPoints[i].clone());
		}
		
		this.numControlPoints = lstControlPoints.Count;
		
		return bDif;
	}
	
	public SoftJointLimitSpring getStartJtSpring()
	{
		// Builds a fresh struct on each call, so a non-springy start yields zero spring and
		// damper.
		SoftJointLimitSpring spr = new SoftJointLimitSpring();
		if(startJointSpringy)
		{
			spr.spring = startJtSpring.spring;
			spr.damper = startJtSpring.damper;
		}
		else
		{
			spr.spring = spr.damper = 0;
		}
		return spr;
	}
	
	public SoftJointLimitSpring getEndJtSpring()
	{
		// Same as the start spring, gated by endJointSpringy.
		SoftJointLimitSpring spr  = new SoftJointLimitSpring();
		if(endJointSpringy)
		{
			spr.spring = endJtSpring.spring;
			spr.damper = endJtSpring.damper;
		}
		else
		{
			spr.spring = spr.damper = 0;
		}
		return spr;
	}
	
	public void RefreshJointSpring()
	{
		// Reapplies both stored springs to the live joints, for example after toggling either
		// springy flag.
		setStartJointSpring((SoftJointLimitSpring)startJtSpring);
		setEndJointSpring((SoftJointLimitSpring)endJtSpring);
	}
	
	public void RefreshProperties(bool bForce)
	{
		Debug("Refreshing Properties Force = "+bForce, LOGGING.INFO);
		// The order matters. Control points and static bones are checked first because
		// regeneration replaces every segment; visibility, kinematic state and renderer type are
		// applied afterwards.
		bool bRegenerate = bForce;
		
		// At least two control points are required. Smaller counts are raised to 2 here, because
		// setControlPoints would otherwise throw for a procedural rope.
		if(numControlPoints < 2)
			numControlPoints = 2;
		
		// Passing controlPoints itself lets setControlPoints resize it to numControlPoints and
		// report any edit.
		bool bContDif = setControlPoints(controlPoints);
		bRegenerate = bRegenerate || bContDif;
		
		if(this.prevStrStaticBones != this.strStaticBones)
		{
			this.setStaticBoneList(this.strStaticBones);
			bRegenerate = true;
		}
		
		if(bRegenerate)
			regenerateRope(true);
		
		if(prevHideChildren != HideChildren)
			HideChildrenObjects(HideChildren);
		
		if(prevKinematic != kinematic)
			changeToKinematic(kinematic);
		
		if(prevRendererType != rendererType)
			setRendererType(rendererType);

		// The link mesh is pushed to every segment on each refresh, whether or not the rope was
		// regenerated.
		linkMesh.update();
		setLinkMesh(this.linkMesh);
	
		// Only the continuous mode needs the tube mesh, so it is rebuilt right away.
		if(this.rendererType == RendererType.Continuous)
			generateOverallMesh();

		Debug("Refreshing Properties Done", LOGGING.INFO);
	}
	
	//--------------------MANAGING PHYSICS PROPERTIES
	public void setBreakingForce(float force)
	{
		Debug("Setting breaking force to "+force, LOGGING.INFO);
		// Only joints stored as a segment's next, between segments, are changed; the end
		// attachment joints keep their force. A force of zero is treated as unbreakable and
		// becomes 1e10.
		foreach(Segment seg in lstSegments)
		{
			if(seg.next != null)
			{
				if(force != 0)
					seg.next.joint.breakForce = force;
				else
					seg.next.joint.breakForce = 1e10f;
			}
		}
		jointProp.breakingForce = force;
		Debug("Setting breaking force done", LOGGING.INFO);
	}
	
	//------------MANAGING REDRENING PROPERTIES
	//enables/disables cylinder rendering
	public void setRendererType(RendererType rType)
	{
		Debug("Setting Renderer Type to "+rType.ToString(), LOGGING.INFO);
		// Each mode switches the tube renderer and every segment renderer together.
		switch(rType)
		{
		case RendererType.Continuous:
			enableRendering(true);
			enableSegmentRendering(false);
			break;
		case RendererType.Segment:
			enableRendering(false);
			enableSegmentRendering(true);
			break;
		case RendererType.None:
			enableRendering(false);
			enableSegmentRendering(false);
			break;
		}
		
		// Both fields are set so RefreshProperties sees no pending change.
		rendererType = rType;
		prevRendererType = rType;
	}
	
	public void setLinkMesh(LinkMesh lMesh)
	{
		// Segment meshes and materials are replaced only when the link mesh has a mesh, but
		// linkMesh is stored even when null.
		if(lMesh != null && lMesh.getMesh() != null)
		{
			foreach(Segment seg in lstSegments)
			{
				seg.meshFilter.sharedMesh = lMesh.getMesh();
				seg.meshRenderer.sharedMaterial = lMesh.meshMaterial;
			}

		}
		linkMesh = lMesh;
	}
	
	//--------------------PHYSICS-----------------------
	public void applyGravity(float f)
	{
		// With f = 0.5, each segment gets -0.5 times mass times gravity, leaving half the normal
		// pull. At -1 nothing is added.
		if(f!=-1)
		{
			foreach(Segment seg in lstSegments)
			{
				seg.body.AddForce(-(1.0f-f) * seg.body.mass * Physics.gravity);
			}
		}
	}
	
	public void updateMass(float m)
	{
		// Mass per segment is massPerUnitLength times the nominal segment length; for example, 0.2
		// and 0.5 give 0.1. Segments stretched or shrunk by changeLength get the same mass.
		getSegmentProperties().massPerUnitLength = m;
		float massPerSegment = getSegmentProperties().massPerUnitLength * getSegmentProperties().length;
		
		foreach (Segment seg in lstSegments)
		{
			seg.body.mass = massPerSegment;
		}
	}
	
	//to show/hide generated granular components
	private void HideChildrenObjects(bool bHide)
	{
		// HideInHierarchy hides the segment objects from the hierarchy view only; they still
		// simulate and render.
		foreach (Segment seg in lstSegments)
		{
			if(bHide)
				seg.seg.hideFlags = HideFlags.HideInHierarchy;
			else
				seg.seg.hideFlags = HideFlags.None;
		}
		prevHideChildren = bHide;
	}
	
	// LineRenderer and Mesh Trajectory
	// Create a number of trajectory for different meshes
	public List<List <PosOri> > getTrajectory()
	{
		// Builds point lists for the tube mesh. The first list starts at startPosition, then takes
		// one point per segment centre. A segment with no next joint closes its list with a point
		// one length past its centre and starts a new list. The last list ends one length plus the
		// border offset past the last segment used.
		List<List <PosOri> > poss = new List<List <PosOri> >();

		var segmentBordersScaleFactor = this.segmentBordersScaleFactor;

		// The border offset is the first segment's collider radius scaled by
		// segmentBordersScaleFactor, or zero when disabled or when there are no segments.
		var slackDistFromBegingScale = this.useSegmentBordersOffset && this.lstSegments.Count > 0 ? this.lstSegments[0].capsuleCollider.radius : 0.0f;
		slackDistFromBegingScale *= segmentBordersScaleFactor;

		var segment2TrajectoryRatio = 1.0f;

		var maxSegmentsInTrajectory = this.lstSegments.Count;

		// With fast rope drawing on, at most 30 segments feed the mesh, so the tube ends early on
		// long ropes.
		if(maxSegmentsInTrajectory > 30 && GameController.Instance.useFastRopeDraw)
		{
			maxSegmentsInTrajectory = 30;
		}

		var currTrajectory = new List<PosOri>();

		int count = 0;

		if(this.lstSegments.Count > 0)
		foreach(Segment seg in this.lstSegments)
		{
			if(currTrajectory.Count == 0)
			{
				// The point is computed below the segment, then its position is replaced by
				// startPosition, so only the segment's rotation is kept.
				PosOri po = new PosOri(seg.seg.transform.TransformPoint(new Vector3(0.0f, -this.getSegmentProperties().length - slackDistFromBegingScale, 0.0f)), seg.seg.transform.rotation);
				po.pos = this.startPosition.position;
				currTrajectory.Add(po);
			}
			
		
			PosOri pos = new PosOri(seg.seg.transform.position, seg.seg.transform.rotation);
			currTrajectory.Add(pos);
			
			// A missing next joint splits the rope into separate tube pieces, unless the cap on
			// segments has been reached.
			if(seg.next == null && count < maxSegmentsInTrajectory - 1)
			{
				PosOri romo = new PosOri(seg.seg.transform.TransformPoint(new Vector3(0.0f, this.getSegmentProperties().length * segment2TrajectoryRatio, 0.0f)), seg.seg.transform.rotation);
				currTrajectory.Add(romo);
				poss.Add(currTrajectory);

				currTrajectory = new List<PosOri>();
			}
			
			count++;
			
			// The check follows the increment, so the centre at index maxSegmentsInTrajectory is
			// still added before the loop stops.
			if(count > maxSegmentsInTrajectory)
				break;
		}

		if(lstSegments.Count > 0) {
			// End Point
			PosOri lastMo = new PosOri(this.lstSegments[Mathf.Min(maxSegmentsInTrajectory, this.lstSegments.Count) - 1].seg.transform.TransformPoint(new Vector3(0.0f, this.getSegmentProperties().length + slackDistFromBegingScale, 0.0f)), this.lstSegments[0].seg.transform.rotation);
			currTrajectory.Add (lastMo);
		}

		// The final list is always added, so the result holds at least one list; with no segments
		// that list is empty, which generateOverallMesh checks.
		poss.Add(currTrajectory);
		
		return poss;
	}
	
	
	/// <summary>
	/// Appends one tube section for a trajectory into the shared buffers, starting at lastVertId
	/// and lastIndexID and advancing both, and adds the section's sampled length to lengthCovered.
	/// </summary>
	void generateMeshForTrajectory(List<PosOri> trajectory, Bezier interpolator, float totalLen, ref float lengthCovered, ref int lastVertId, ref int lastIndexID)
	{
		//get a circular crossection
		float rad = segPropertyType==SegmentProperties.Type.BOX?segPropertiesBox.width:segPropertiesCylinder.radius;
		rad *= radiusFactor;
		// 2π divided by the ring count; with 3 points the ring vertices lie 120 degrees apart.
		float angle = 6.28318f/numCirclePt;
		// store unit vertices in local frame of each control point
		Vector3 [] arrCircPts = new Vector3[numCirclePt];
		Vector3 [] arrCircPtNrms = new Vector3[numCirclePt];
		for(int i=0; i<numCirclePt; i++)
		{
			
			// Unit circle in XZ plane
			arrCircPts[i] = new Vector3((float)(rad*System.Math.Cos(i*angle)),0,(float)(rad*System.Math.Sin(i*angle)));
			
			// normals are same as unit vector of pts
			arrCircPtNrms[i] = new Vector3((float)(-rad*System.Math.Sin(i*angle)),0,(float)(rad*System.Math.Cos(i*angle)));
			arrCircPtNrms[i].Normalize();
		}
		
		int newVertId = lastVertId;
		
		Vector3 prevDir = new Vector3(0,0,1);
		Vector3 notUsed = new Vector3((float)1.0,(float)1.0,(float)1.0);
		// Samples below y = 0 narrow the ring to 30%, and the last 8 samples of a fly line narrow
		// it to 20%. The y entry has no effect because ring points have y = 0.
		Vector3 scaled = new Vector3((float)0.3,(float)1.0,(float)0.3);
		Vector3 scaledFly = new Vector3((float)0.2,(float)1.0,(float)0.2);

		// create vertex points my multiplying matrix
		float lengthCovered1 = 0;
		Vector3 prevPos = trajectory[0].pos;
		// Four samples per trajectory point; for example, 5 points give 20 samples spaced
		// length/19 apart.
		int numPts = trajectory.Count*4;
		// The step is set from the length of this trajectory, so its samples are spread evenly
		// along it.
		float delLen = interpolator.TotalLength()/(numPts-1);
		for(int i=0; i<numPts; i++)
		{
			Vector3 pos;
			// The first sample is the trajectory start and does not advance the interpolator;
			// every later sample calls getNext with delLen.
			if(i==0)
				pos = trajectory[0].pos;
			else
				pos = interpolator.getNext(delLen).pos;
			
			Vector3 dir;
			
			if(i!=0)
			{				
				dir = pos-prevPos;
				dir.Normalize();
			}
			else
			{
				dir = prevDir;

				// The first ring faces the second trajectory point, or +Z when the trajectory has
				// only one point.
				if(i == 0 && trajectory.Count > 1)
				{
					dir = (trajectory[1].pos - pos);
					dir.Normalize();
				}
				
			}
			
			Vector3 delLenVec = pos-prevPos;
			prevPos = pos;
			
			Quaternion q = Utility.createOrientation(dir);
			
			for(int ptI=0; ptI<numCirclePt; ptI++)
			{
				// Build Point
				Matrix4x4 mat = new Matrix4x4();

				if(GameController.Instance.fishingPlayer.currentHands.fishingLine.lineType == FishingLine.LineType.FLY && i >= numPts - 8)
				{ 
					mat.SetTRS(pos, q, scaledFly);
				}
				else
				{
					mat.SetTRS(pos, q, pos.y < 0.0f ? scaled : notUsed);
				}
				
				// Vertices are stored in this object's local space because this object's renderer
				// draws the mesh.
				vertexBuffer[newVertId] = (base.transform.InverseTransformPoint (mat.MultiplyPoint(arrCircPts[ptI])));
				
				// Build Tangent
				Vector3 temp = mat.MultiplyVector(arrCircPtNrms[ptI]);
				temp = base.transform.InverseTransformDirection(temp);

				// The w value of -1 sets the bitangent sign.
				tangents[newVertId] = new Vector4(temp.x, temp.y, temp.z, -1.0f);
				
				// Build UVs
				uv[newVertId] = new Vector2(ptI*1.0f/numCirclePt,(totalLen-lengthCovered1)/textureLength);
				newVertId++;
			}
			// The distance moved since the previous sample is the straight chord, not the curve
			// length.
			lengthCovered1 += delLenVec.magnitude;
		}
		
		bool bReuseVertices = true;
		if(bReuseVertices)
		{
			// IndexBuffer
			
			int lastIndexId = lastIndexID;
			// Each pair of consecutive rings gets two triangles per side. With 3 points,
			// lastVertId 0 and side 2, the triangles are (2,5,0) and (0,5,3), where the modulo
			// wraps back to the first vertex of the ring.
			for(int i=0; i<numPts-1; i++)
			{
				int i0 = i;
				int i1 = i + 1;
				
				for(int tri = 0; tri<numCirclePt; tri++)
				{
					// Dividing lastVertId by numCirclePt turns the section's first vertex into a
					// ring index. Every section writes whole rings, so this division is exact.
					int triplet0 = i0 + lastVertId/numCirclePt;
					int triplet1 = i1 + lastVertId/numCirclePt;
					
					indexBuffer[lastIndexId++] = triplet0*numCirclePt + tri;
					indexBuffer[lastIndexId++] = triplet1*numCirclePt + tri;
					indexBuffer[lastIndexId++] = triplet0*numCirclePt + (tri+1)%numCirclePt;
					
					indexBuffer[lastIndexId++] = triplet0*numCirclePt + (tri+1)%numCirclePt;
					indexBuffer[lastIndexId++] = triplet1*numCirclePt+tri;
					indexBuffer[lastIndexId++] = triplet1*numCirclePt+(tri+1)%numCirclePt;
				}
			}
			lastIndexID = lastIndexId;
		}
		
		// Only this section's length is added, and lastVertId moves to the first free vertex for
		// the next section.
		lengthCovered += lengthCovered1;
		lastVertId = newVertId;
	}
	
	public void generateOverallMesh()
	{
		// While the game's fishing player and optimal generator exist, the mesh is left unchanged
		// if the fake straight line is shown on a non-FLOAT rope or the underwater camera is on.
		if(GameController.Instance.fishingPlayer && GameController.Instance.optimalRopeGenerator)
		{
			if (GameController.Instance.fishingPlayer.currentHands.fakeStraightLine.enabled
				&& ropeGameplayType!=RopeGameplayType.FLOAT)
				return;

			if(GameController.Instance.fishingPlayer.underwaterCamera.isTurnedOn)
				return;
		}

		List< List<PosOri> > tra = getTrajectory();
		if(tra[0].Count <= 0)
			return;
		int numVer=0;
		int numInd=0;
		bool bUseVertexBuffer = false;
		foreach(List<PosOri> lpm in tra)
		{
			// Each list gives four samples per point, and each gap between samples needs
			// numCirclePt*2 triangles. A 5-point list gives 20 samples, 60 vertices, 114 triangles
			// and 342 indices.
			int numRunPts =lpm.Count*4;
			numVer += numRunPts;
			
			numInd +=  (numRunPts-1)*(numCirclePt*2);
		}
		int arrSize = numCirclePt*numVer;
		
		// Buffers are reallocated only when the size changes, so a rope of steady length reuses
		// them every frame.
		if(vertexBuffer == null || arrSize != vertexBuffer.Length)
		{
			// need to regenerate this stuff
			if(vertexBuffer != null)
			{
				// Records whether the vertex count grew, which decides below whether vertices or
				// triangles are assigned first; equal sizes leave it false.
				bUseVertexBuffer = (arrSize > vertexBuffer.Length);
			}
			else
			{
				bUseVertexBuffer = true;
			}
			vertexBuffer = new Vector3[arrSize];
			tangents = new Vector4[arrSize];
			uv = new Vector2[arrSize];
		}
		
		if(indexBuffer == null || numInd*3 != indexBuffer.Length)
		{
			indexBuffer = new int[numInd*3];
		}
		
		// create total length
		
		int lastIndexID = 0;
		int newVertId = 0;
		
		// Every interpolator is built before any mesh section, because each section's UVs need the
		// combined length of all trajectories.
		List<Bezier> interpolators = new List<Bezier>();
		float totalLen = 0;
		foreach(List<PosOri> track in tra)
		{
			interpolators.Add(new Bezier(track));
			totalLen += interpolators[interpolators.Count-1].TotalLength();
		}
		
		float lengthCovered = 0;
		for(int i=0; i<tra.Count; i++)
		{
			generateMeshForTrajectory(tra[i],interpolators[i], totalLen, ref lengthCovered, ref newVertId, ref lastIndexID);
		}
		
		// One Mesh instance is created and reused for the lifetime of the component.
		if(mesh == null) mesh = new Mesh();
		if(bUseVertexBuffer)
		{
			// When growing, vertices go first so the new triangles never index past the vertex
			// array.
			mesh.vertices = vertexBuffer;
			mesh.triangles = indexBuffer;
		}
		else
		{
			// triangles should be set first because mesh class can handle index buffer bigger
			// than vertex buffer but it cant handle vice verca
			mesh.triangles = indexBuffer;
			mesh.vertices = vertexBuffer;
		}
		
		
		
		mesh.uv = uv;
		
		// Normals are recalculated from the triangles before tangents are set.
		mesh.RecalculateNormals();
		mesh.tangents = tangents;
		
		meshFilter.sharedMesh = mesh;
		meshRenderer.sharedMaterial = continuousMaterial;
		// A 10000-unit box around this object keeps the renderer from being culled however far the
		// segments move.
		mesh.bounds = new Bounds(this.transform.position, new Vector3(10000,10000,10000));
	}
	//-------------------------------------------------------------
	//------------------GENERATE/DELETE ROPE-----------------------
	//-------------------------------------------------------------
	
	public void regenerateRope(bool bDestroyImmediate)
	{
		// Always builds through generateCatnaryRope so slack in the control points is honoured.
		// The link mesh is reapplied to the new segments and the start count is reset for
		// changeLength.
		deleteRope(bDestroyImmediate);
		generateCatnaryRope(controlPoints.ToArray());
		this.setLinkMesh(this.linkMesh);

		this.initialNumSegemnts = this.lstSegments.Count;
	}

	public void generateRope(ControlPoint [] arrPoints)
	{
		// While this is false, points without an object are taken relative to this rope's
		// transform.
		bool bInitWorldPosViaTransform = false;
		
		List<Vector3> arrVecPts = new List<Vector3>(arrPoints.Length);
		for(int i=0; i<arrPoints.Length; i++)
		{
			arrVecPts.Add(arrPoints[i].localPos);
			if(arrPoints[i].obj != null)
			{
				arrVecPts[i] = arrPoints[i].obj.transform.TransformPoint(arrPoints[i].localPos);
			}
			else
			{
				arrVecPts[i] = bInitWorldPosViaTransform ? arrPoints[i].localPos : base.gameObject.transform.TransformPoint(arrPoints[i].localPos);
			}
		}

		SCapsulePos capsPos = new SCapsulePos();
			
		bool bDone = false;
		int last = 0;
		
		bool bJustAttached = false;
		Segment prevSeg = null;
		
		Quaternion twistOffset = Quaternion.identity;
		
		// Add Capsules as required
		Quaternion twistAngle = Quaternion.AngleAxis(jointProp.twistOffsetDeg,new Vector3(0,1,0));

		// Accumulates the distance between consecutive segment centres as segments are placed.
		totalLength = 0.0f;
		Vector3 prevSegPos = arrVecPts[0];

		int noCollider = 0;
		while(!bDone)
		{
			int t = last;
			// getNextCapsulePos moves last on to the next control point once the current one is
			// reached, and reports the walk finished at the last point.
			bDone = getNextCapsulePos(capsPos, arrVecPts, ref last, getSegmentProperties(), jointProp, false);
			
			Segment newseg = null;
			// A zero length ends the walk without creating a segment.
			if(capsPos.fLen > 0)
			{
				newseg = createSegment(capsPos.fLen, capsPos.vPos, capsPos.vDir);
				if(useColliders && noCollider >= 0)
				{
					if(newseg.capsuleCollider)
						newseg.capsuleCollider.enabled = true;
					noCollider = 0;
				}
				else
				{
					if(newseg.capsuleCollider)
						newseg.capsuleCollider.enabled = false;
					noCollider++;
				}
				
				// add Segments
				this.lstSegments.Add(newseg);
				
				// Each new joint gets one more step of twist than the previous one; for
				// twistOffsetDeg 15 the joints get 15, 30, 45 degrees and so on.
				if(prevSeg != null)
				{
					this.totalLength = this.totalLength + (capsPos.vPos - prevSegPos).magnitude;
					prevSegPos = capsPos.vPos;

					// create link between new and old capsules
					prevSeg.next = createSegmentJoint(prevSeg, newseg, twistOffset);
					newseg.prev = prevSeg.next;
				}
			
				GameObject attachGameObj = null;
				Vector3 attachPt = new Vector3(0,0,0);
				bool bAttach = false;

				// The first segment attaches to point 0 if that point is attached. Later, a
				// segment that reaches a new control point attaches to it if it is attached.
				if(!bJustAttached && t==0)
				{
					if(arrPoints[t].attached)
					{
						attachGameObj = arrPoints[t].obj;
						attachPt = arrPoints[t].localPos;
						bAttach = true;
					}
				}
				else if(t!=last && last<arrPoints.Length)
				{
					if(arrPoints[last].attached)
					{
						attachGameObj = arrPoints[last].obj;
						attachPt = arrPoints[last].localPos;
						bAttach = true;
					}
				}
			
				if(bAttach)
				{
					attachPt = attachGameObj!=null?attachGameObj.transform.TransformPoint(attachPt):(bInitWorldPosViaTransform ? attachPt : base.gameObject.transform.TransformPoint(attachPt));
					int attachConnectedAxis = -1;
					
					Joint join = new Joint(newseg.seg, attachGameObj, attachPt, 
						newseg.seg.transform.TransformDirection(0,1,0),
						jointProp, this, attachConnectedAxis);
					
					// Only the start attachment is stored as the segment's prev; attachments to
					// later points are created but not linked into the segment.
					if(t==0)
						newseg.prev = join;
					
					bJustAttached = true;
				}
				
				prevSeg = newseg;
				twistOffset = twistAngle*twistOffset;
			}
			else
			{
				bDone = true;
			}
		}
		// With a single segment, its joint to the final control point is stored as prev, replacing
		// any start reference.
		if(lstSegments.Count == 1)
		{
			GameObject attachGameObj = arrPoints[last].obj;
			Vector3 attachPt = arrPoints[last].localPos;
			int attachConnectedAxis = -1;

			var seg = lstSegments[0];
			Joint join = new Joint(seg.seg, attachGameObj, attachPt, 
				seg.seg.transform.TransformDirection(0,1,0),
				jointProp, this, attachConnectedAxis);

			seg.prev = join;
		}
		// A last segment without a ConfigurableJoint component gets one tying it to the final
		// control point, whether or not that point is flagged attached.
		if(lstSegments.Count > 0 && lstSegments[lstSegments.Count - 1].seg.GetComponent<ConfigurableJoint>() == null)
		{
			GameObject attachGameObj = arrPoints[last].obj;
			Vector3 attachPt = arrPoints[last].localPos;
			int attachConnectedAxis = -1;
			
			Segment seg = lstSegments[lstSegments.Count - 1];
			Joint join = new Joint(seg.seg, attachGameObj, attachPt, 
			                       seg.seg.transform.TransformDirection(0,1,0),
			                       jointProp, this, attachConnectedAxis);
		}

		if(this.sendRopeEvents && Created != null)
		{
			Created(this);
		}
	}
	
	/// <summary>
	/// Replaces each span whose start point has slackFraction above 1 with points on a catenary
	/// whose length is the span times slackFraction, then builds the rope from the expanded list.
	/// </summary>
	public void generateCatnaryRope(ControlPoint [] arrPoints)
	{
		Debug("Generating Catenary Rope "+arrPoints,LOGGING.INFO);
		// With fewer than two points nothing is built; when called from regenerateRope, the old
		// segments are already gone.
		if(arrPoints.Length < 2)
			return;

		List<ControlPoint> arrRealPoints = new List<ControlPoint>();

		Vector3 prevP = arrPoints[0].obj!=null?arrPoints[0].obj.transform.TransformPoint(arrPoints[0].localPos):arrPoints[0].localPos;
		arrRealPoints.Add(arrPoints[0]);

		for(int i=1; i<arrPoints.Length; i++)
		{
			Vector3 p = arrPoints[i].obj!=null?arrPoints[i].obj.transform.TransformPoint(arrPoints[i].localPos):arrPoints[i].localPos;
			ControlPoint point = arrPoints[i - 1];
			if(point.slackFraction > 1.0f)
			{
				Vector3 diff = p - prevP;
				float diffVal = diff.magnitude;

				var segmentProperties = this.getSegmentProperties();

				// The last argument is the span divided by the segment length, truncated; for
				// example, 2.0 / 0.25 gives 8.
				List<Vector3> catPoints = Utility.getCatenaryPts (prevP, p, diffVal*point.slackFraction,(int)(diffVal/segmentProperties.length));

				// Starting at 1 skips the first catenary point, which repeats prevP already in the
				// list.
				for(int j=1; j<catPoints.Count; j++)
				{
					ControlPoint np = new ControlPoint();
					np.attached = false;
					np.obj = null;
					np.localPos = catPoints[j];
					// The last catenary point takes over the end control point's attachment and
					// object, converted back into that object's local space because generateRope
					// transforms it again.
					if(j == catPoints.Count - 1)
					{
						np.attached = arrPoints[i].attached;
						np.obj = arrPoints[i].obj;
						np.localPos = np.obj!=null?np.obj.transform.InverseTransformPoint(np.localPos):np.localPos;
					}
					arrRealPoints.Add(np);
				}
			}
			else
			{
				arrRealPoints.Add(arrPoints[i]);
			}
			
			prevP = p;
		}

		generateRope(arrRealPoints.ToArray());

		Debug("Generating Catenary Rope done",LOGGING.INFO);
	}
	
	public void deleteRope(bool bDestroyImmediate)
	{
		if(this.lstSegments != null)
		{
			foreach (Segment seg in lstSegments)
			{
				// Destroy defers removal to the end of the frame, while DestroyImmediate removes
				// at once. Immediate removal matters when a new rope is built in the same call.
				if(bDestroyImmediate)
					GameObject.DestroyImmediate(seg.seg);
				else
					GameObject.Destroy(seg.seg);
			}
			this.lstSegments.Clear();
		}
		if(springJoint != null)
			GameObject.Destroy(springJoint.joint);
		if(springHolder != null)
			GameObject.Destroy(springHolder);
		
		// Extra created objects are cleared only on immediate deletion.
		if(bDestroyImmediate)
			clearOrphan();
		
		if (sendRopeEvents && Deleted != null)
		{
			Deleted(this);
		}
	}
	//---------------------------------------
	
	public float getLength()
	{
		return this.totalLength;
	}

	public float getLengthColliders()
	{
		return this.totalLengthColliders;
	}
	
	/// <summary>
	/// Tension is approximated as the anchor gap minus the 0.01 limit, times spring stiffness; a
	/// 0.05 gap with spring 100 gives 4. A gap under 0.01 gives a negative value, and with neither
	/// joint it returns 0.
	/// </summary>
	public float getTension()
	{
		// spring joint
		if(springJoint!=null && springJoint.joint != null)
		{
			ConfigurableJoint j = (ConfigurableJoint)springJoint.joint;
			
			// this implementation will be changed for connectedBody!=null
			Vector3 connected = j.connectedAnchor;
			Rigidbody cb = j.connectedBody;
			
			Vector3 attach = j.anchor;
			Rigidbody ab = lstSegments[0].body;
			
			if(cb != null)
			{
				connected = cb.transform.TransformPoint(connected);
			}
			
			if(ab != null)
			{
				attach = ab.transform.TransformPoint(attach);
			}
			
			float restLength=(connected-attach).magnitude-0.01f;
			float tension = restLength*(j.linearLimitSpring.spring);

			return tension;
			
		}
		else if(lstSegments.Count > 0 && lstSegments[0].prev != null)
		{
			// Without a spring joint, the first segment's start joint is read and treated as a
			// ConfigurableJoint.
			UnityEngine.Joint j = lstSegments[0].prev.joint;
			Vector3 connected = j.connectedAnchor;
			Rigidbody cb = j.connectedBody;
			
			Vector3 attach = j.anchor;
			Rigidbody ab = lstSegments[0].body;
			
			if(cb != null)
			{
				connected = cb.transform.TransformPoint(connected);
			}
			
			if(ab != null)
			{
				attach = ab.transform.TransformPoint(attach);
			}
			
			float restLength = (connected - attach).magnitude - 0.01f;
			float tension = restLength*(((ConfigurableJoint)j).linearLimitSpring.spring);
			return tension;
		}
		return 0.0f;
	}
	
	public void breakRope(float fraction)
	{
		Debug("Breaking Rope from Fraction: "+fraction,LOGGING.INFO);
		// With 10 segments and fraction 0.5, num is 5 and the joint between segments 5 and 6 is
		// removed. Fractions reaching the last segment or below zero change nothing.
		int num = (int)((float)lstSegments.Count*fraction);
		if(num<lstSegments.Count-1 && num >= 0)
		{
			Debug("Breaking Rope from segment: "+num,LOGGING.DEBUG);
			if(lstSegments[num].next != null)
			{
				UnityEngine.Object.Destroy(lstSegments[num].next.joint);
				lstSegments[num].next = null;
				lstSegments[num + 1].prev = null;
			}
		}
		Debug("Breaking Rope done",LOGGING.INFO);
	}
	
	public void setLength(float newLength)
	{
		// Converts the target length into a change from the current totalLength.
		newLength -= this.getLength();
		this.changeLength(newLength);
	}
	
	/// <summary>
	/// Changes length only at the first segment, the start end. It either rescales that segment,
	/// inserts new segments before it, or removes it and the ones after it, and then recomputes the
	/// totals.
	/// </summary>
	public void changeLength(float deltaLen)
	{
		if(this.lstSegments.Count < 1 || deltaLen == 0)
		{
			this.CalculateTotalLength();
			return;
		}
		
		// Half the request goes into the first segment's y scale; for example, rate 0.02 adds
		// 0.01.
		deltaLen *= ((float) 1 / 2);
		
		int i = 0;
		
		Segment seg = lstSegments[i];
		
		SegmentPropertiesBase segprop = this.getSegmentProperties();
		
		Vector3 target = seg.seg.transform.localScale;
		if(target.y > 0.0f)
			target.y += deltaLen;
		// The scale never drops below 0.01.
		if(target.y < 0.01f)
			target.y = 0.01f;

		// minSegSclFac is the scale a segment gets when new ones are inserted, and maxSegSclFac is
		// the anchor multiplier passed to FixAnchors.
		float minSegSclFac =(1.0f / 2);
		float maxSegSclFac = (1.0f / 1);
		
		float minStretchLen = 0.0f;
		float minSqueezeLen = 0.0f; 
		
		{
			minStretchLen = segprop.length * minSegSclFac;
			// The squeeze length is twice the cylinder radius, or twice the box width for the box
			// type.
			minSqueezeLen = (segprop is SegmentPropertiesCylinder ? ((SegmentPropertiesCylinder) (segprop)).radius : segPropertiesBox.width) * 2.0f;
		}
		
		// Growth branch. With length 0.5 and radius 0.05, it is taken once the target scale
		// exceeds (0.5 + 0.1) * 0.5 = 0.3; the first segment is then reset to half length.
		if(target.y > (segprop.length + minSqueezeLen) * minSegSclFac)
		{
			Vector3 sca = seg.seg.transform.localScale;
			sca.y = minStretchLen;
			seg.seg.transform.localScale = sca;
			
			float returnStretchLen = 0.0f;
			
			// keep clipping back segment length, until reach desired target
			deltaLen = -segprop.length + target.y / minSegSclFac;
			while(deltaLen > 0.0f)
			{
				returnStretchLen = Mathf.Clamp(deltaLen, 0.01f, minStretchLen);
				// The existing first segment slides forward along its own up axis to make room
				// behind it.
				seg.seg.transform.position += seg.seg.transform.TransformDirection(0 ,1, 0) * (returnStretchLen);
				
				// Box collider mid value is twisted, fixing with connected anchor 
				
				if(seg.next != null)
				{
					if (seg.next.joint.connectedBody != seg.body)
					{
						// The existing segment's joint to its next neighbour gets its anchor at
						// +(1 - offsetScale) on whichever side of the joint belongs to this
						// segment.
						seg.next.joint.anchor = new Vector3(0.0f, (1.0f - this.jointProp.offsetScale) * 1.0f, 0.0f);
					}
					else
					{
						seg.next.joint.connectedAnchor = new Vector3(0.0f, (1.0f - this.jointProp.offsetScale) * 1.0f, 0.0f);
					}
				}
				
				// The new segment starts behind the old one and is twice the piece long.
				Vector3 vecSegPos = seg.seg.transform.position - seg.seg.transform.TransformDirection(0 ,1, 0) * (returnStretchLen + segprop.length / 2);
				
				Segment newseg = createSegment(returnStretchLen*2.0f, vecSegPos, seg.seg.transform.TransformDirection(0 ,1, 0));

				// Twist continues the sequence used by generateRope based on how many segments
				// were added; adding 36000 before the modulo keeps the angle non-negative. For
				// example, 15 degrees with a count one above the start count gives -30, which
				// becomes 330.
				float twistOffsetDeg = jointProp.twistOffsetDeg * (-1 + this.initialNumSegemnts - this.lstSegments.Count);
				twistOffsetDeg = (twistOffsetDeg + 36000) % 360;

				Quaternion twistAngle = Quaternion.AngleAxis(twistOffsetDeg, new Vector3(0, 1, 0));
			
				newseg.seg.transform.rotation = newseg.seg.transform.rotation * twistAngle;
				
				// The new segment takes over the start attachment, with the same connected body
				// and world anchor. The old segment is linked to it by attachJoint, and the old
				// start joint is destroyed. The first segment must have a prev joint here.
				Rigidbody ab = seg.prev.joint.connectedBody;
				Vector3 ap = seg.prev.joint.connectedAnchor;
				Vector3 attach = (ab ? ab.transform.TransformPoint(ap) : ap);
				
				Joint join = new Joint(newseg.seg, (ab != null ? ab.gameObject : null), attach, 
				                       newseg.seg.transform.TransformDirection(0,1,0),
				                       jointProp, this, -1);
				
				newseg.prev = join;

				Joint attachJoint = new Joint(newseg, seg, jointProp, getSegmentProperties(), Quaternion.identity);
				
				newseg.next = attachJoint;
				Joint tjoin = seg.prev;
				seg.prev = attachJoint;
				
				// Inserting at index 0 keeps the list ordered from start to end.
				lstSegments.Insert(0,newseg);
				GameObject.Destroy(tjoin.joint);
				
				FixAnchors(newseg, maxSegSclFac);
				
				seg = newseg;
				
				deltaLen -= returnStretchLen;
			}

			this.CalculateTotalLength();
		}
		else if (target.y < minSqueezeLen * minSegSclFac)
		{
			// Shrink branch, taken when the target scale falls below the radius, for example 0.05.
			// Each pass removes the current first segment and hands its start attachment to the
			// next one.
			while (deltaLen < 0.0f)
			{
				// i stays 0, so at least two segments are needed. Otherwise an error is logged,
				// and during fishing the line breaks.
				if(lstSegments.Count < i + 1 + 1)
				{
					// Not enough segments left to shorten the rope
					UnityEngine.Debug.LogError("!!! changeLength lstSegments size error index !!!: " + i);

					if (GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.FISHING || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING)
						GameController.Instance.fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/LINE_BROKE_TENSION"));
					return;
				}

				Segment nextseg = lstSegments[i + 1];

				Vector3 sca = nextseg.seg.transform.localScale;
				sca.y = minStretchLen;
				nextseg.seg.transform.localScale = sca;

				seg.seg.transform.position += seg.seg.transform.TransformDirection(0, -1, 0) * (target.y / minSegSclFac);
				
				Rigidbody ab = seg.prev.joint.connectedBody;
				Vector3 ap = seg.prev.joint.connectedAnchor;
				Vector3 attach = (ab ? ab.transform.TransformPoint(ap) : ap);
				
				Joint join = new Joint(nextseg.seg, (ab != null ? ab.gameObject : null), attach, 
				                       nextseg.seg.transform.TransformDirection(0,1,0),
				                       jointProp, this, -1);
				
				nextseg.prev = join;
				
				// deltaLen grows by the removed segment's y scale; with -0.03 and a scale of 0.04,
				// one removal ends the loop.
				deltaLen += seg.seg.transform.localScale.y;
				
				lstSegments.Remove(seg);
				
				GameObject.Destroy(seg.seg);
				
				FixAnchors(nextseg, maxSegSclFac);
				
				seg = nextseg;
			}

			this.CalculateTotalLength();
		}
		else
		{
			// Otherwise only the first segment's scale changes, and its anchors follow.
			seg.seg.transform.localScale = target;
			
			FixAnchors(seg, maxSegSclFac);

			this.CalculateTotalLength();
		}
	}
	
	/// <summary>
	/// Puts the start joint's anchor at -(1 - offsetScale) and the end joint's at +(1 -
	/// offsetScale) along local y, times anchorMult; offsetScale 0.1 gives ±0.9. The anchor or the
	/// connectedAnchor is set, depending on which side of the joint this segment's body is on.
	/// </summary>
	public void FixAnchors(Segment seg, float anchorMult)
	{
		Joint j1 = seg.prev;
		Joint j2 = seg.next;
		
		if (j1 != null)
		{
			if (j1.joint.connectedBody != seg.body)
			{
				j1.joint.anchor = new Vector3(0.0f, (-1.0f + this.jointProp.offsetScale) * anchorMult, 0.0f);
			}
			else
			{
				j1.joint.connectedAnchor = new Vector3(0.0f, (-1.0f + this.jointProp.offsetScale) * anchorMult, 0.0f);
			}
		}
		
		if (j2 != null)
		{
			if (j2.joint.connectedBody != seg.body)
			{
				j2.joint.anchor = new Vector3(0.0f, (1.0f - this.jointProp.offsetScale) * anchorMult, 0.0f);
			}
			else
			{
				j2.joint.connectedAnchor = new Vector3(0.0f, (1.0f - this.jointProp.offsetScale) * anchorMult, 0.0f);
			}
		}
	}
	
	void clearOrphan()
	{
		Debug("Clear Orphan", LOGGING.INFO);
		if(lstComponentsCreated!=null)
		{
			foreach(UnityEngine.Object obj in lstComponentsCreated)
			{
				// DestroyImmediate removes each object at once, and the list is cleared.
				UnityEngine.Object.DestroyImmediate(obj);
			}
			lstComponentsCreated.Clear();
		}
		Debug("Clear Orphan done", LOGGING.INFO);
	}
	
	void Awake()
	{
		this.meshRenderer = this.GetComponent<MeshRenderer>();
		this.meshFilter = this.GetComponent<MeshFilter>();

		// controlPoints needs at least one entry here because index 0 is read.
		if(this.startPosition == null && this.controlPoints[0].obj)
		{
			this.startPosition = this.controlPoints[0].obj.transform;
		}

		// remove gameobjects
		List<GameObject> arrCurr = new List<GameObject>();
		for(int i=0; i<this.transform.childCount; i++)
		{
			// Children carrying the __rope__ marker that createSegment puts in segment names are
			// left from an earlier rope. Destroy removes them at the end of the frame.
			if(this.transform.GetChild(i).name.Contains("__rope__"))
			{
				arrCurr.Add(this.transform.GetChild(i).gameObject);
			}
		}

		foreach(GameObject go in arrCurr)
		{
			GameObject.Destroy(go);
		}

		// in case of script play new rope
		lstSegments = new List<Segment>();

		// Bone ropes draw nothing of their own.
		if(ropeType == RopeType.FromBones)
			rendererType = RendererType.None;

		regenerateRope(true);
		setRendererType(rendererType);
	}
	
	void Start()
	{
	}
	
	void FixedUpdate()
	{
		// Runs every physics step, so rate is a change per step, not per second.
		changeLength(rate);
		if(gravity!=-1)
		{
			applyGravity(gravity);
		}
	}

	void LateUpdate()
	{
		// The mesh is rebuilt after physics and animation have moved the segments for this frame.
		generateOverallMesh();
	}
	
	void checkBrokenJoints()
	{
		foreach(Segment seg in this.lstSegments)
		{
			// A joint destroyed by breaking compares equal to null, so the stale links are
			// cleared.
			if(seg.prev != null && seg.prev.joint == null)
			{
				seg.prev = null;
			}
			if(seg.next != null && seg.next.joint == null)
			{
				seg.next = null;
			}
		}
	}
	
	void checkStabilization()
	{
		foreach(Segment seg in lstSegments)
		{
			// Adds m·v² and |I|·ω². Above 25 times mass, which is a speed of 5 with no spin, the
			// segment's motion is zeroed.
			float energy = seg.body.velocity.sqrMagnitude*seg.body.mass
							+ seg.body.inertiaTensor.magnitude*seg.body.angularVelocity.sqrMagnitude;
			if(energy > seg.body.mass*25.0f)
			{ // stop it
				seg.body.velocity = new Vector3(0.0f, 0.0f, 0.0f);
				seg.body.angularVelocity = new Vector3(0, 0, 0);
			}
		}
	}
	
	//--------------PHYSICS-----------------------
	public void changeToKinematic(bool b)
	{
		// i matches the segment's index in lstSegments, which is what staticBones holds.
		int i = 0;
		foreach(Segment seg in lstSegments)
		{
			if(ropeType == RopeType.Procedural 
				|| (ropeType == RopeType.FromBones && !staticBones.Contains(i)))
				{
					seg.body.isKinematic = b;	
				}

			i++;			
		}
		kinematic = b;
		prevKinematic = b;
	}
	
	void enableRendering(bool b)
	{
		Debug("Enable Rendering "+b, LOGGING.INFO);
		// Switches the continuous tube renderer on this object.
		meshRenderer.enabled = b;
		Debug("Enable Rendering done", LOGGING.INFO);
	}
	
	void enableSegmentRendering(bool b)
	{
		Debug("Enable Segment Rendering "+b, LOGGING.INFO);
		
		// Switches every existing segment's own renderer.
		foreach(Segment seg in lstSegments)
		{
			seg.meshRenderer.enabled = b;
			
		}
		Debug("Enable Segment Rendering done", LOGGING.INFO);
	}
	
	//-----------------------------------------------------------
	//-------------------------UTILITY---------------------------
	//-----------------------------------------------------------
	
	bool getNextCapsulePos(SCapsulePos capPose, List<Vector3> vecPts, ref int last,
                     SegmentPropertiesBase segProp, JointProperties jointProp, bool bExtraSegPosAtStart)
	{
		// Advances capPose to the next segment. The start moves forward by the previous length
		// times (1 - offsetScale), so segments overlap; with length 0.5 and offsetScale 0.2 the
		// step is 0.4. The pose then points toward vecPts[last+1]. A point closer than one length
		// moves last on, and reaching the final point shortens fLen to the remaining gap and
		// finishes.
		capPose.vPrevPos = capPose.vPos;
		capPose.vPrevDir = capPose.vDir;
		
		if(bExtraSegPosAtStart)
		{
			capPose.vPos += capPose.vDir*capPose.fLen*(1.0f-jointProp.offsetScale);
			capPose.vDir *= -1.0f;
		}
	
		bool isFinished = false;
		// A zero direction marks the first call, which starts at vecPts[last].
		if(capPose.vDir.magnitude != 0)
		{
			// get Segment Offset
			Vector3 dirOffset=capPose.vDir;

			// update position
			capPose.vPos += dirOffset*capPose.fLen*(1.0f-jointProp.offsetScale);


		}
		else
		{
			// first capsule
			capPose.vPos = vecPts[last];
		}
		
		// get new direction
		int next = last+1;
		if(next >= 0 && next < vecPts.Count)
		{
			Vector3 nxtDir = vecPts[next]-capPose.vPos;
			
			float magnitude = nxtDir.magnitude;
			nxtDir.Normalize();
			
			// segment length is fixed
			float arclen = segProp.length;
			capPose.fLen = arclen;
			capPose.vDir = nxtDir;	
			
			// update after you are done
			if(magnitude < segProp.length)
			{
				last = next;
				next = last+1;

				if(last==0 || last==vecPts.Count-1)
				{
					capPose.fLen = magnitude;
					isFinished = true;
				}
			}
		}
		
		if(bExtraSegPosAtStart)
		{
			capPose.vPos += capPose.vDir*capPose.fLen;
			capPose.vDir *= -1.0f;	
		}
		return isFinished;
	}

	Segment createBoneSegment(float len, Vector3 pos, Vector3 dir, GameObject bone)
	{
		Quaternion q = Utility.createOrientation(dir);
		
		Segment seg = new BoneSegment("segment-"+lstSegments.Count + "__rope__", len,  pos+dir*len/2, q, getSegmentProperties(), this, bone);
		seg.seg.transform.parent = base.gameObject.transform;
		
		return seg;
	}


	Segment createSegment(float len, Vector3 pos, Vector3 dir)
	{
		// pos is the segment's start; its centre is placed half a length along dir.
		Quaternion q = Utility.createOrientation(dir);
		
		Segment seg = new Segment("segment-"+lstSegments.Count + "__rope__", len,  pos+dir*len/2, q, getSegmentProperties(), this);
		seg.seg.transform.parent = base.gameObject.transform;

		// Segment renderers get the water interaction material and cast no shadows only when the
		// game controller exists; otherwise they start hidden.
		if(GameController.Instance)
		{
			seg.meshRenderer.enabled = true;

            seg.meshRenderer.material = GameController.Instance.waterInteractiveMaterial;

			seg.meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        else
        {
			seg.meshRenderer.enabled = false;
        }

		// totalLength is still growing while generateRope runs, so only segments within the first
		// 105 units of the rope get a water interaction component.
		if(this.totalLength <= 105f)
		{
			seg.waterInteractive = seg.seg.AddComponent<UltimateWater.WaterInteractive>();
			seg.waterInteractive.Multiplier = 1.5f;
		}

		return seg;		
	}
	
	Joint createSegmentJoint(Segment seg1, Segment seg2, Quaternion twistOffset)
	{
		Joint join = new Joint(seg1,
			seg2,
			jointProp,
			getSegmentProperties(),
			twistOffset);
		
		return join;
	}

	public void CalculateTotalLength()
	{
		// controlPoints[0] and controlPoints[1] must both have objects, since their positions
		// bound the measured path.
		this.totalLength = 0;
		this.totalLengthColliders = 0;
		for(int i = 0; i < this.lstSegments.Count; i++)
		{
			totalLengthColliders += lstSegments[i].seg.transform.localScale.y * lstSegments[i].capsuleCollider.height;

			if(i == 0)
			{
				this.totalLength += (this.lstSegments[i].seg.transform.position - this.controlPoints[0].obj.transform.position).magnitude;
			} 

			if(i == this.lstSegments.Count - 1)
			{
				this.totalLength += (this.lstSegments[i].seg.transform.position - this.controlPoints[1].obj.transform.position).magnitude;
			}

			if(i > 0)
			{
				this.totalLength += (this.lstSegments[i].seg.transform.position - this.lstSegments[i - 1].seg.transform.position).magnitude;
			}
		}

		// In VR the collider length is scaled by the hands' y scale.
		if(VRManager.IsVROn())
		{
			totalLengthColliders *= GameController.Instance.fishingPlayer.vrHandsParent.transform.localScale.y;
		}

		// The check compares the stretched path with the collider length and rebuilds the whole
		// rope once the gap passes the threshold.
		if(ropeStretchThreshold > 0 && this.totalLength - this.totalLengthColliders > this.ropeStretchThreshold)
		{
			this.regenerateRope(true);
			UnityEngine.Debug.LogError("Rope stretch regenerate");
		}
	}
}
}
