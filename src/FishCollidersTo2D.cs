/*
 * Mirrors each SphereCollider on this object with a CircleCollider2D on its own spawned prefab
 * instance. Start spawns one instance per sphere, so circle i always pairs with sphere i. Every
 * frame, Update moves each circle to where the sphere's centre appears on screen, placed on the
 * camera's near clip plane, and shrinks its radius by perspective. OnDestroy removes the spawned
 * objects.
 */
using UnityEngine;

public class FishCollidersTo2D  : MonoBehaviour {

	public  GameObject criclePrefab;

	private  SphereCollider[] sphereColliders;
	private  CircleCollider2D[] circleColliders;

	private Camera MainCamera;

	// Use this for initialization
	void Start () {
		MainCamera = Camera.main;
		sphereColliders = this.GetComponents<SphereCollider> ();
		
		circleColliders = new CircleCollider2D[sphereColliders.Length];
		
		for (int i = 0; i< sphereColliders.Length; i++) {
			GameObject cric = GameObject.Instantiate (criclePrefab);
			// An instance whose prefab has no CircleCollider2D leaves a null slot, and
			// Set2DColliders skips that slot.
			circleColliders.SetValue(cric.GetComponent<CircleCollider2D>(),i);
		}
		
	}
	
	/// <summary>
	/// Returns the distance between the near plane's two top corners, which is twice its half
	/// width. With fov 60, near 0.3 and aspect 16:9, half height is 0.3 × tan 30° ≈ 0.173 and the
	/// width is about 0.616.
	/// </summary>
	float nearClipPlaneWidth(){
		
		float vHalfFovRad = MainCamera.fieldOfView / 2.0f * Mathf.Deg2Rad;
		float aspect = MainCamera.aspect;
		
		float nearClipPlaneHalfHeight = MainCamera.nearClipPlane * Mathf.Tan(vHalfFovRad);
		
		float nearClipPlaneHalfWidth = nearClipPlaneHalfHeight * aspect;
		
		
		
		Vector3 VertexPos1 = Vector3.zero;   //（1）
		Vector3 cameraTransformPos = MainCamera.transform.position;
		Vector3 camRight = MainCamera.transform.right;
		Vector3 camUp = MainCamera.transform.up;
		Vector3 camForward = MainCamera.transform.forward;
		VertexPos1 = cameraTransformPos - camRight * nearClipPlaneHalfWidth;
		VertexPos1 += camUp * nearClipPlaneHalfHeight;
		VertexPos1 += camForward * MainCamera.nearClipPlane;
		
		
		Vector3 VertexPos2 = Vector3.zero;      //（2）
		VertexPos2 = cameraTransformPos + camRight * nearClipPlaneHalfWidth;
		VertexPos2 += camUp * nearClipPlaneHalfHeight;
		VertexPos2 += camForward * MainCamera.nearClipPlane;
		
		
		float nearClipPlaneWidth = Vector3.Distance(VertexPos1, VertexPos2);
		
		return nearClipPlaneWidth;
		
		
	}
	void OnDestroy () {
		if (circleColliders == null) return;
		for (int i = 0; i < circleColliders.Length; i++) {
			if (circleColliders[i] != null)
				Destroy (circleColliders[i].gameObject);
		}
	}
	// Update is called once per frame
	void Update () {

		Set2DColliders();
	}
	
	private void Set2DColliders(){
		for(int i=0;i<sphereColliders.Length;i++){
			Vector3 pos= this.transform.TransformPoint(sphereColliders[i].center);
			Vector3 registerPoint= MainCamera.WorldToScreenPoint(pos);
			
			
			float scaleFactor=this.transform.lossyScale.x;
			
			float girth= scaleFactor * sphereColliders[i].radius;//get realSphereradius   
			
			// Scales the world radius by the near distance over the object's z distance from the
			// camera. Radius 0.5 at lossyScale.x 2 gives girth 1; with near 0.3, object z 10 and
			// camera z 0, the circle radius is 0.03.
			float collider2DRadius=   girth* (MainCamera.nearClipPlane/(this.transform.position.z- MainCamera.transform.position.z));
			
			Vector3 resultPoint= MainCamera.ScreenToWorldPoint(new Vector3(registerPoint.x,registerPoint.y,MainCamera.nearClipPlane));
			
			if(circleColliders[i]!=null){
				circleColliders[i].transform.position=resultPoint;
				circleColliders[i].radius=collider2DRadius;
			}
			
		}  
		
		
	}
}
